// Stand-in for the Unity engine, which is not rebuilt here: only the members that are called.
using System;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public static class Mathf
    {
        // A value halfway between two integers goes to the even one.
        public static float Round(float f) => (float)Math.Round(f);
        public static bool Approximately(float a, float b) => Math.Abs(a - b) < 1e-5f;
    }

    public class Transform
    {
        public Vector3 position;
    }

    public class MonoBehaviour
    {
    }

    public class GameObject
    {
        public readonly Transform transform = new Transform();

        // Creates the component and runs its Awake, as the engine does.
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var component = new T();
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }
    }
}
