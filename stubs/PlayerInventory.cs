// Stand-in for the game's PlayerInventory, as the game is not rebuilt here: the held item's
// blueprint follows the aim point, and the placement calls print where they place the item.
using System;
using UnityEngine;

public class PlayerInventory
{
    private GameObject itemBlueprint;
    public Vector3 aimPoint;

    public void HoldItem(GameObject blueprint) { itemBlueprint = blueprint; }

    // Run by the game every frame.
    public void HandleItemPlacement()
    {
        if (itemBlueprint != null)
        {
            itemBlueprint.transform.position = aimPoint;
        }
    }

    public void PlaceItemOnContainerServerRpc(Vector3 position) { Console.WriteLine($"Placed on container at {position}"); }
    public void PlaceItemOnStandServerRpc(Vector3 position) { Console.WriteLine($"Placed on stand at {position}"); }
}
