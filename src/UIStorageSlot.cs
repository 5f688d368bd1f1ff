using UnityEngine;

/// <summary>
/// Inventory slot specifically used for shop-related items.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	/// <summary>
	/// Index of the storage slot this UI slot mirrors.
	/// </summary>
	public int slot;

	/// <summary>
	/// Observed item for this storage slot.
	/// </summary>

	protected override InvGameItem observedItem
	{
		get { return (storage != null) ? storage.GetItem(slot) : null; }
	}

	/// <summary>
	/// Report to the storage that we're replacing its item in the appropriate slot.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without storage the incoming item is handed back unchanged.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
