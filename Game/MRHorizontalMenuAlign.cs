/*
 * Lays tab buttons out in a row centred on this object. The selected tab takes m_selectedWidth and
 * every other tab m_width, so the tabs left of the selected one move left and those right of it
 * move right to make room for it.
 */
using UnityEngine;

public class MRHorizontalMenuAlign : MonoBehaviour
{
	public Transform[] m_items;
	public float m_width;
	public float m_selectedWidth;

	public void Reposition(int selectedIndex)
	{
		float total = 0f;
		for (int i = 0; i < m_items.Length; ++i)
		{
			total += (i == selectedIndex) ? m_selectedWidth : m_width;
		}

		float x = -total * 0.5f;
		for (int i = 0; i < m_items.Length; ++i)
		{
			float width = (i == selectedIndex) ? m_selectedWidth : m_width;
			if (m_items[i])
			{
				Vector3 v = m_items[i].localPosition;
				v.x = x + width * 0.5f;
				m_items[i].localPosition = v;
			}
			x += width;
		}
	}
}
