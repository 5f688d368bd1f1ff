using UnityEngine;

/// <summary>
/// Clicking on this button will equip a random item from the database.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Reads only the first database, which must exist.
		InvDatabase db = InvDatabase.list[0];
		if (db.items.Count == 0) return;

		int maxQuality = 12;
		int index = Random.Range(0, db.items.Count);
		InvBaseItem baseItem = db.items[index];
		// The list index, not the template's own ID, is passed as the item ID.
		InvGameItem item = new InvGameItem(index, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
