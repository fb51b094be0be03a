/*
 * On start, equips each item listed in itemIDs onto this object's InvEquipment, adding that
 * component if needed, with a random quality and level. The component then removes itself.
 */
using UnityEngine;

/// <summary>
/// Make a list of your items in the inspector, then auto-equip them in the OnStart event.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment inv = GetComponent<InvEquipment>();
			if (inv == null) inv = gameObject.AddComponent<InvEquipment>();

			// Random.Range with int bounds excludes max, so quality is cast from 0 through 11.
			int max = 12;
			int i = 0;
			for (int b = itemIDs.Length; i < b; ++i)
			{
				int itemID = itemIDs[i];
				InvBaseItem bi = InvDatabase.FindByID(itemID);

				if (bi != null)
				{
					InvGameItem gi = new InvGameItem(itemID, bi);
					gi.quality = (InvGameItem.Quality)Random.Range(0, max);
					gi.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					inv.Equip(gi);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}
		// Runs even when itemIDs is empty, so the component always removes itself after its first
		// Start.
		Destroy(this);
	}
}
