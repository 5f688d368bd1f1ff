using UnityEngine;

/// <summary>
/// Inventory slot shows whatever item is currently equipped on the player.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// Observed item for this equipment slot.
	/// </summary>

	protected override InvGameItem observedItem
	{
		// Without equipment the slot always reads as empty.
		get { return (equipment != null) ? equipment.GetItem(slot) : null; }
	}

	/// <summary>
	/// Report to the equipment that we're replacing its item in the appropriate slot.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without equipment the incoming item is handed back unchanged.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
