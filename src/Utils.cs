/*
 * Rounds each axis of a point to the nearest multiple of the grid size.
 */
using UnityEngine;

namespace ProductAlignment
{
    public static class Utils
    {
        // 将一个世界坐标点对齐到给定网格大小
        public static Vector3 AlignPositionToGrid(Vector3 pos, float gridSize)
        {
            // This guards against zero or negative sizes, which would make the division below
            // infinite or NaN.
            if (gridSize <= 0f)
            {
                Productalignment.LogWarning("GridSize无效，使用默认0.05");
                gridSize = 0.05f;
            }

            // Each axis is rounded on its own: 1.23 / 0.05 = 24.6, which rounds to 25, and 25 ×
            // 0.05 = 1.25.
            float alignedX = Mathf.Round(pos.x / gridSize) * gridSize;
            float alignedY = Mathf.Round(pos.y / gridSize) * gridSize;
            float alignedZ = Mathf.Round(pos.z / gridSize) * gridSize;
            return new Vector3(alignedX, alignedY, alignedZ);
        }
    }
}
