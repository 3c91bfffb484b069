/*
 * Plugin entry point. Awake stores the singleton, binds the GridSize setting, then applies every
 * Harmony patch in this assembly. The static log helpers go through that singleton and write
 * nothing until Awake has set it.
 */
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;

namespace ProductAlignment
{
    // 拖拽对齐的Mod核心（插件类）
    [BepInPlugin("DordaVik.Productalignment", "Productalignment", "1.0.0")]
    public class Productalignment : BaseUnityPlugin
    {
        public static Productalignment Instance;
        // 可配置的网格大小变量，用于物品对齐的最小单位
        public ConfigEntry<float> gridSize;

        private void Awake()
        {
            // This is set before PatchAll, so the patches can read the grid size through Instance.
            Instance = this;

            // 绑定配置项，min/max 范围限制
            gridSize = Config.Bind<float>("General", "GridSize", 0.05f,
                new ConfigDescription(
                    "物品放置对齐的网格大小，必须大于0。|| Grid size for item placement alignment. Must be > 0.",
                    new AcceptableValueRange<float>(0.01f, 100f)));

            Logger.LogInfo($"插件加载成功，放置间距为{gridSize.Value}");

            // 监听配置项变动事件
            gridSize.SettingChanged += (sender, args) =>
            {
                Logger.LogInfo($"配置项GridSize已修改，新值={gridSize.Value}");
            };

            var harmony = new Harmony("DordaVik.Productalignment");
            // PatchAll applies every HarmonyPatch class in this assembly, which includes both
            // placement patches.
            harmony.PatchAll();
            Logger.LogInfo("Harmony补丁已应用");
        }

        /// <summary>
        /// This reads the live config value, so a changed GridSize takes effect on the next
        /// placement call without reloading.
        /// </summary>
        public float GetGridSize() => gridSize.Value;

        // 日志控制
        public static void LogInfo(string msg) { Instance?.Logger.LogInfo(msg); }
        public static void LogWarning(string msg) { Instance?.Logger.LogWarning(msg); }
        public static void LogError(string msg) { Instance?.Logger.LogError(msg); }
    }
}
