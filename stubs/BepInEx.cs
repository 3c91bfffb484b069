// Stand-in for the BepInEx loader, which no registry serves: only the members that are called.
// Config entries live in memory; log lines go to the console.
using System;
using System.Reflection;
using UnityEngine;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        public readonly string Name;

        public BepInPlugin(string guid, string name, string version) { Name = name; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected readonly Configuration.ConfigFile Config = new Configuration.ConfigFile();
        protected readonly ManualLogSource Logger;

        protected BaseUnityPlugin() { Logger = new ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>().Name); }
    }

    public class ManualLogSource
    {
        private readonly string sourceName;

        public ManualLogSource(string sourceName) { this.sourceName = sourceName; }

        public void LogInfo(object data) { Console.WriteLine($"[Info   :{sourceName}] {data}"); }
        public void LogWarning(object data) { Console.WriteLine($"[Warning:{sourceName}] {data}"); }
        public void LogError(object data) { Console.WriteLine($"[Error  :{sourceName}] {data}"); }
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        /// <summary>
        /// Ignores section and key and keeps values in memory only, whereas real BepInEx loads and
        /// saves them in a config file.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription)
        {
            return new ConfigEntry<T>(defaultValue, configDescription.AcceptableValues);
        }
    }

    public class ConfigEntry<T>
    {
        private readonly AcceptableValueBase acceptableValues;
        private T value;

        internal ConfigEntry(T defaultValue, AcceptableValueBase acceptableValues)
        {
            value = defaultValue;
            this.acceptableValues = acceptableValues;
        }

        public event EventHandler SettingChanged;

        public T Value
        {
            get => value;
            set
            {
                // Clamps without a null check and raises SettingChanged even for an unchanged
                // value; real BepInEx skips a null range and raises the event only on a change.
                this.value = (T)acceptableValues.Clamp(value);
                SettingChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class ConfigDescription
    {
        public readonly AcceptableValueBase AcceptableValues;

        public ConfigDescription(string description, AcceptableValueBase acceptableValues) { AcceptableValues = acceptableValues; }
    }

    public abstract class AcceptableValueBase
    {
        public abstract object Clamp(object value);
    }

    public class AcceptableValueRange<T> : AcceptableValueBase where T : IComparable
    {
        private readonly T minValue, maxValue;

        public AcceptableValueRange(T minValue, T maxValue) { this.minValue = minValue; this.maxValue = maxValue; }

        public override object Clamp(object value)
        {
            return minValue.CompareTo(value) > 0 ? minValue : maxValue.CompareTo(value) < 0 ? maxValue : value;
        }
    }
}
