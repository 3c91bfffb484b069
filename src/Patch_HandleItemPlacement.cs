/*
 * Snaps placed items to a grid in two places. A Harmony postfix runs after the game's own
 * PlayerInventory.HandleItemPlacement and moves the held blueprint object onto the grid. A prefix
 * on the two server RPC methods rounds their incoming position argument before the server uses it.
 * Both read the grid size from the plugin singleton and round through Utils.AlignPositionToGrid.
 */
using HarmonyLib;
using System;


using UnityEngine;

namespace ProductAlignment
{
    // 游戏内拖拽物品时，每帧从玩家库存类取一次蓝图的运行时 transform 对象，
    // 然后直接强制设置蓝图的坐标！
    [HarmonyPatch(typeof(PlayerInventory), "HandleItemPlacement")]
    public static class Patch_HandleItemPlacement
    {
        // 使用HandleItemPlacement后置方法，修改itemBlueprint的实际位置
        private static void Postfix(PlayerInventory __instance)
        {
            // The field is looked up by name on every call; if it cannot be found, the error is
            // logged and the blueprint is left untouched.
            var field = AccessTools.Field(typeof(PlayerInventory), "itemBlueprint");
            if (field == null)
            {
                Productalignment.LogError("无法找到PlayerInventory.itemBlueprint字段");
                return;
            }

            GameObject blueprint = (GameObject)field.GetValue(__instance);
            // With no blueprint object there is nothing to move, so the method returns silently.
            if (blueprint == null)
            {
                // 合理范围内不打印日志，减少刷屏
                return;
            }

            float gridSize = Productalignment.Instance.GetGridSize();
            Transform bpTransform = blueprint.transform;

            // All three axes are snapped, and the logging check below compares all three.
            Vector3 alignedBPPos = Utils.AlignPositionToGrid(bpTransform.position, gridSize);
            // 只有真的对齐变动时才打印日志，减少日志量
            bool posChanged = !Mathf.Approximately(alignedBPPos.x, lastAlignedX) ||
                              !Mathf.Approximately(alignedBPPos.y, lastAlignedY) ||
                              !Mathf.Approximately(alignedBPPos.z, lastAlignedZ);

            // The position is written on every call, even when it is unchanged, so the game cannot
            // leave the blueprint between grid points.
            bpTransform.position = alignedBPPos;

            if (posChanged)
            {
                lastAlignedX = alignedBPPos.x;
                lastAlignedY = alignedBPPos.y;
                lastAlignedZ = alignedBPPos.z;
                Productalignment.LogInfo($"蓝图位置修正为：{alignedBPPos}");
            }
        }
        /// <summary>
        /// These start as NaN because Mathf.Approximately returns false against NaN, so the first
        /// snapped position always counts as a change and is logged.
        /// </summary>
        private static float lastAlignedX = float.NaN;
        private static float lastAlignedY = float.NaN;
        private static float lastAlignedZ = float.NaN;
    }

    // 服务器端RPC补丁，确保对齐后的正确放置
    [HarmonyPatch]
    public static class Patch_ServerPlaceItem
    {
        static System.Collections.Generic.IEnumerable<System.Reflection.MethodBase> TargetMethods()
        {
            Type type = typeof(PlayerInventory);
            // Harmony binds the prefix's ref position argument by name, so both RPC methods must
            // have a Vector3 parameter called position.
            yield return AccessTools.Method(type, "PlaceItemOnContainerServerRpc");
            yield return AccessTools.Method(type, "PlaceItemOnStandServerRpc");
        }

        // 将传入位置强制对齐
        static void Prefix(ref Vector3 position)
        {
            var gridSize = Productalignment.Instance.GetGridSize();
            // For example, with a grid of 0.05, a position x of 1.23 becomes 1.25.
            position = Utils.AlignPositionToGrid(position, gridSize);
            Productalignment.LogInfo($"服务器端物品放置位置修正为：{position}");
        }
    }


}
