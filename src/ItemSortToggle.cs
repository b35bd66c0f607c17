using UnityEngine;

/// <summary>
/// Marks a sort toggle of the inventory screen with the order it stands for.
/// </summary>
public class ItemSortToggle : MonoBehaviour {
	public InventorySelector.SortType sortType;
}
