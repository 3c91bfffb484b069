// The hosts' part: loads the plug-in as BepInEx does, then plays the game's frames and placements.
// Usage: <GridSize> <x,y,z>...
using System.Globalization;
using System.Linq;
using ProductAlignment;
using UnityEngine;

var plugin = new GameObject().AddComponent<Productalignment>();
plugin.gridSize.Value = float.Parse(args[0], CultureInfo.InvariantCulture);

var inventory = new PlayerInventory();
inventory.HoldItem(new GameObject());
foreach (string arg in args.Skip(1))
{
    float[] p = arg.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
    inventory.aimPoint = new Vector3(p[0], p[1], p[2]);
    inventory.HandleItemPlacement();
}
inventory.PlaceItemOnStandServerRpc(inventory.aimPoint);
inventory.PlaceItemOnContainerServerRpc(inventory.aimPoint);
