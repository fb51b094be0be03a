/*
 * Pairs a list item's index with the GameObject that displays it.
 */
using UnityEngine;

public class CListViewItem
{
	public int m_Index;
	public GameObject m_GameObject;
}
