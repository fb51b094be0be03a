/*
 * When clicked, picks a random item from the first InvDatabase in the list and equips it with a
 * random quality and level. Nothing happens without equipment or items.
 */
using UnityEngine;

/// <summary>
/// Quick script that will select a random item from NGUI's item database and assign it to the equipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment != null)
		{
			// Look for the standard inventory
			InvDatabase db = InvDatabase.list[0];

			if (db.items.Count > 0)
			{
				int max = 12;
				// Int Random.Range excludes Count, so index stays in range.
				int index = Random.Range(0, db.items.Count);
				InvBaseItem item = db.items[index];

				// The list index, not an item id, is passed as the first argument.
				InvGameItem gi = new InvGameItem(index, item);
				gi.quality = (InvGameItem.Quality)Random.Range(0, max);
				gi.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);
				equipment.Equip(gi);
			}
		}
	}
}
