/*
 * Equips the listed item IDs once at start: each resolved ID becomes a game item with random
 * quality and level, equipped on this object's InvEquipment (added if absent), and then the
 * component removes itself.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to your game world will equip the items specified in the inspector.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equipment = GetComponent<InvEquipment>();
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			int maxQuality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];
				InvBaseItem template = InvDatabase.FindByID(itemID);

				if (template != null)
				{
					InvGameItem item = new InvGameItem(itemID, template);
					// Random.Range with int arguments excludes the upper bound, so quality indices
					// run from 0 to 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					item.itemLevel = NGUITools.RandomRange(template.minItemLevel, template.maxItemLevel);
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}
		Destroy(this);
	}
}
