/*
 * Grows or shrinks a UIGrid to count copies of a template widget, then repositions the grid. It
 * passes the grid's single-row or single-column size to an AlignItem. m_objects holds the copies,
 * and m_count holds the count from the last Show. When the template sits under the grid, it counts
 * as the first item.
 */
using System.Collections.Generic;
using UnityEngine;

public class dhUIWidgetAlign : MonoBehaviour 
{
	public UIGrid m_grid;
	public UIWidget m_item;

	public AlignItem m_alignItem;

	public Vector2 m_size = Vector2.zero;

	List<UIWidget> m_objects = new List<UIWidget>();

	int m_count = 1;

	public void Show(int count)
	{
		if (null == m_grid || null == m_item)
			return;

		if (m_count != 1 && m_count > count)
		{
			// Removes m_count - max(count, 1) copies from the front of the list. Going from 4 to 2
			// removes indices 1 and 0, leaving one copy plus the template.
			for (int i = m_count - Mathf.Max(count, 1) - 1; 0 <= i; --i)
			{
				DestroyImmediate(m_objects[i].gameObject);
				m_objects.RemoveAt(i);
			}

			m_count = count;
		}

		if (1 < count)
		{
			// If the template is not a child of the grid, copies are counted from 1, so count - 1
			// new copies are made.
			for (int i = (m_item.transform.parent != m_grid.transform ? 1 : m_count); i < count; ++i)
			{
				UIWidget item = Instantiate(m_item) as UIWidget;
				if (item)
				{
					item.transform.parent = m_grid.transform;
					item.transform.localScale = m_item.transform.localScale;
					m_objects.Add(item);
				}
			}
		}

		m_grid.Reposition();

		m_count = count;


		m_item.gameObject.SetActive(count != 0);

		// Other arrangements leave m_size at its previous value.
		switch (m_grid.arrangement)
		{
			case UIGrid.Arrangement.Horizontal:
			{
				m_size = new Vector2(m_grid.cellWidth * count, m_grid.cellHeight);
				break;
			}
			case UIGrid.Arrangement.Vertical:
			{
				m_size = new Vector2(m_grid.cellWidth, m_grid.cellHeight * count);
				break;
			}
		}

		if (m_alignItem)
		{
			m_alignItem.FixedSize = m_size;
		}
	}
}
