/*
 * Tests the plug-in against the stubbed game. One plug-in instance is loaded once, and its patches
 * stay in place for the whole run. Each test drives PlayerInventory frames or placement calls,
 * then reads the blueprint position or the captured console. The shared GridSize is changed in one
 * test and restored in its finally block.
 */
using System;
using System.IO;
using System.Linq;
using HarmonyLib;
using ProductAlignment;
using UnityEngine;
using Xunit;

// The tests share the console and the plug-in's GridSize, so none runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PluginTests
{
    // Harmony patches last for the whole process, so the plug-in is loaded once for all tests.
    // The static constructor loads it before any test runs.
    private static readonly Productalignment Plugin;

    /// <summary>
    /// AddComponent in the UnityEngine stub runs the plug-in's Awake, so binding and patching
    /// happen here.
    /// </summary>
    static PluginTests() { Plugin = new GameObject().AddComponent<Productalignment>(); }

    private static StringWriter CaptureConsole()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        return output;
    }

    private static void Frame(PlayerInventory inventory, float x, float y, float z)
    {
        inventory.aimPoint = new Vector3(x, y, z);
        inventory.HandleItemPlacement();
    }

    [Fact]
    public void LoadingBindsGridSizeAndAppliesPatches()
    {
        Assert.Equal(0.05f, Plugin.GetGridSize());
        Assert.Equal(3, Harmony.GetAllPatchedMethods().Count());
    }

    [Fact]
    public void FrameSnapsHeldBlueprintAndIgnoresEmptyHand()
    {
        var blueprint = new GameObject();
        var inventory = new PlayerInventory();
        inventory.HoldItem(blueprint);
        Frame(inventory, 1.23f, 0.51f, 4.56f);
        // Each coordinate snaps to the nearest multiple of 0.05: 1.23 / 0.05 = 24.6 rounds to 25,
        // giving 1.25; 0.51 gives 10.2, so 0.50; 4.56 gives 91.2, so 4.55.
        Assert.Equal("(1.25, 0.50, 4.55)", blueprint.transform.position.ToString());

        var output = CaptureConsole();
        Frame(new PlayerInventory(), 1.23f, 0.51f, 4.56f);
        Assert.Equal("", output.ToString());
    }

    [Fact]
    public void FrameLogsOnlyWhenAlignedPositionChanges()
    {
        var inventory = new PlayerInventory();
        inventory.HoldItem(new GameObject());
        // This frame sets the starting aligned position before capture, so only the changes after
        // it are counted.
        Frame(inventory, 1.25f, 0.5f, 4.5f);
        var output = CaptureConsole();
        Frame(inventory, 1.25f, 2.25f, 4.5f);
        Frame(inventory, 1.26f, 2.24f, 4.5f);
        // The second frame aligns to the same point as the first (1.26 snaps to 1.25 and 2.24 to
        // 2.25), so only one log line is expected.
        Assert.Single(output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void ServerPlacementsReceiveSnappedPosition()
    {
        var output = CaptureConsole();
        new PlayerInventory().PlaceItemOnStandServerRpc(new Vector3(1.23f, 0.51f, 4.56f));
        new PlayerInventory().PlaceItemOnContainerServerRpc(new Vector3(1.23f, 0.51f, 4.56f));
        Assert.Contains("Placed on stand at (1.25, 0.50, 4.55)", output.ToString());
        Assert.Contains("Placed on container at (1.25, 0.50, 4.55)", output.ToString());
    }

    [Fact]
    public void GridSizeSetAtRunTimeIsUsedAndKeptInRange()
    {
        try
        {
            var output = CaptureConsole();
            Plugin.gridSize.Value = 0.25f;
            Assert.Contains("新值=0.25", output.ToString());

            var blueprint = new GameObject();
            var inventory = new PlayerInventory();
            inventory.HoldItem(blueprint);
            Frame(inventory, 1.23f, 0.51f, 4.56f);
            // With 0.25 as the grid size, z = 4.56 / 0.25 = 18.24 snaps to 4.50, which differs
            // from the 4.55 given by the default grid.
            Assert.Equal("(1.25, 0.50, 4.50)", blueprint.transform.position.ToString());
            inventory.PlaceItemOnStandServerRpc(new Vector3(1.23f, 0.51f, 4.56f));
            Assert.Contains("Placed on stand at (1.25, 0.50, 4.50)", output.ToString());

            Plugin.gridSize.Value = 0f;
            // Setting zero reads back as 0.01, the lowest grid size allowed.
            Assert.Equal(0.01f, Plugin.GetGridSize());
        }
        finally
        {
            // Restores the default, since every other test expects 0.05 on the shared plug-in.
            Plugin.gridSize.Value = 0.05f;
        }
    }

    [Fact]
    public void AlignWithGridOfZeroUsesDefault()
    {
        Assert.Equal("(1.25, 0.50, 4.55)", Utils.AlignPositionToGrid(new Vector3(1.23f, 0.51f, 4.56f), 0f).ToString());
    }
}
