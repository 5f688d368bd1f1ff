// Replacement for the NGUI example inventory classes that EquipItems, EquipRandomItem,
// UIEquipmentSlot and UIStorageSlot use (written from those callers).
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }
    public int id;
    public string name;
    public Slot slot;
    public int minItemLevel = 1, maxItemLevel = 50;
}

public class InvGameItem
{
    public enum Quality { Q0, Q1, Q2, Q3, Q4, Q5, Q6, Q7, Q8, Q9, Q10, Q11 }
    public int baseItemID;
    public InvBaseItem baseItem;
    public Quality quality;
    public int itemLevel = 1;
    public InvGameItem(int id, InvBaseItem baseItem) { baseItemID = id; this.baseItem = baseItem; }
    public string name { get { return baseItem != null ? baseItem.name : null; } }
}

public class InvDatabase : MonoBehaviour
{
    public List<InvBaseItem> items = new List<InvBaseItem>();

    public static List<InvDatabase> list
    {
        get
        {
            List<InvDatabase> dbs = new List<InvDatabase>();
            foreach (GameObject go in Host.Objects) { InvDatabase db = go.GetComponent<InvDatabase>(); if (db != null) dbs.Add(db); }
            return dbs;
        }
    }

    /// <summary>
    /// Matches the whole id against each item's id in every database found in Host.Objects. NGUI's
    /// version takes the database from the upper 16 bits of the id and the item from the lower 16.
    /// </summary>
    public static InvBaseItem FindByID(int id)
    {
        foreach (InvDatabase db in list) foreach (InvBaseItem item in db.items) if (item.id == id) return item;
        return null;
    }
}

public class InvEquipment : MonoBehaviour
{
    readonly Dictionary<InvBaseItem.Slot, InvGameItem> equipped = new Dictionary<InvBaseItem.Slot, InvGameItem>();

    public InvGameItem Equip(InvGameItem item) { return Replace(item.baseItem.slot, item); }
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        InvGameItem prev = GetItem(slot);
        equipped[slot] = item;
        return prev;
    }
    public InvGameItem GetItem(InvBaseItem.Slot slot) { InvGameItem item; equipped.TryGetValue(slot, out item); return item; }
}

public class UIItemStorage : MonoBehaviour
{
    readonly Dictionary<int, InvGameItem> items = new Dictionary<int, InvGameItem>();
    public InvGameItem GetItem(int slot) { InvGameItem item; items.TryGetValue(slot, out item); return item; }
    public InvGameItem Replace(int slot, InvGameItem item)
    {
        InvGameItem prev = GetItem(slot);
        items[slot] = item;
        return prev;
    }
}

// A click swaps the item held on the cursor with the slot's; the label shows the slot's item.
public abstract class UIItemSlot : MonoBehaviour
{
    public static InvGameItem held;
    public UILabel label;

    static UIItemSlot() { World.OnReset += () => held = null; }

    protected abstract InvGameItem observedItem { get; }
    protected abstract InvGameItem Replace(InvGameItem item);

    void OnClick() { held = Replace(held); }

    void Update()
    {
        InvGameItem item = observedItem;
        if (label != null) label.text = item != null ? item.name : "";
    }
}
