// Stands in for NGUI's example inventory: InvBaseItem, InvGameItem, InvDatabase and InvEquipment.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Head, Hands, Feet, Trinket }

	public int id;
	public Slot slot;
	public int minItemLevel;
	public int maxItemLevel;
}

public class InvGameItem
{
	// Twelve grades: EquipItems and EquipRandomItem draw one of 0..11.
	public enum Quality { Broken, Worn, Plain, Sturdy, Fine, Improved, Crafted, Superior, Rare, Enchanted, Epic, Legendary }

	public Quality quality;
	public int itemLevel;

	int m_id;
	InvBaseItem m_baseItem;

	public InvGameItem (int id, InvBaseItem bi)
	{
		m_id = id;
		m_baseItem = bi;
	}

	public InvBaseItem baseItem { get { return m_baseItem; } }
}

public class InvDatabase : MonoBehaviour
{
	public List<InvBaseItem> items = new List<InvBaseItem>();

	// Every database in the scene.
	public static InvDatabase[] list
	{
		get
		{
			List<InvDatabase> dbs = new List<InvDatabase>();
			foreach (Object obj in FindObjectsOfType(typeof(InvDatabase))) dbs.Add((InvDatabase)obj);
			return dbs.ToArray();
		}
	}

	public static InvBaseItem FindByID (int id)
	{
		foreach (InvDatabase db in list)
			foreach (InvBaseItem item in db.items)
				if (item.id == id) return item;
		return null;
	}
}

public class InvEquipment : MonoBehaviour
{
	Dictionary<InvBaseItem.Slot, InvGameItem> m_items = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	// Puts the item in its slot and gives back the item it replaced, if any.
	public InvGameItem Equip (InvGameItem item)
	{
		if (item == null || item.baseItem == null) return null;
		InvGameItem prev;
		m_items.TryGetValue(item.baseItem.slot, out prev);
		m_items[item.baseItem.slot] = item;
		return prev;
	}
}
