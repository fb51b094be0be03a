/*
 * Vertical list of rows copied from m_ItemPrefab under this object. Init asks OnGetItemCount for
 * the number of rows, makes one row per item (each kept as a CListViewItem with its index) spaced
 * m_ItemHeight apart downward, and fills them. Refresh asks OnUpdateItem to fill every row again,
 * and rebuilds the rows first when the item count has changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CUIListView : MonoBehaviour
{
	public GameObject m_ItemPrefab;
	public float m_ItemHeight;

	public Action<int, GameObject> OnUpdateItem;
	public Func<int> OnGetItemCount;

	List<CListViewItem> m_items = new List<CListViewItem>();

	public void Init()
	{
		for (int i = 0; i < m_items.Count; ++i)
		{
			Destroy(m_items[i].m_GameObject);
		}
		m_items.Clear();

		int count = OnGetItemCount != null ? OnGetItemCount() : 0;
		for (int i = 0; i < count && m_ItemPrefab; ++i)
		{
			GameObject go = Instantiate(m_ItemPrefab);
			go.transform.parent = transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0f, -m_ItemHeight * i, 0f);
			go.SetActive(true);

			CListViewItem item = new CListViewItem();
			item.m_Index = i;
			item.m_GameObject = go;
			m_items.Add(item);
		}

		updateItems();
	}

	public void Refresh()
	{
		if (m_ItemPrefab && OnGetItemCount != null && OnGetItemCount() != m_items.Count)
		{
			Init();
		}
		else
		{
			updateItems();
		}
	}

	void updateItems()
	{
		for (int i = 0; i < m_items.Count && OnUpdateItem != null; ++i)
		{
			OnUpdateItem(m_items[i].m_Index, m_items[i].m_GameObject);
		}
	}
}
