/*
 * Builds a row of page-indicator items under an NGUI grid and moves the single highlight as the
 * selected page changes. Show must run first: it creates one item per page, highlights the
 * starting index and stores the items, which Select, PreviousSelect and NextSelect then index
 * into.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaginationUI : MonoBehaviour
{
    public UIGrid m_grid;
    public GameObject m_item;

    List<PaginationItemUI> m_items = new List<PaginationItemUI>();

    int m_total;
    int m_selectIndex;

    public void Show(int total, int selectIdx)
    {
        m_total = total;
        m_selectIndex = selectIdx;

        if (null == m_item || null == m_grid)
            return;

        for (int i = 0; i < total; ++i)
        {
            var obj = Instantiate(m_item);
            obj.transform.parent = m_grid.transform;
            obj.transform.localScale = Vector3.one;

            var ui = obj.GetComponent<PaginationItemUI>();
            if (ui)
            {
                ui.Show(i == m_selectIndex);
                m_items.Add(ui);
            }
        }

        m_grid.Reposition();
    }

    public void Select(int index)
    {
        // Indexes outside 0 to total - 1, or equal to the current one, are ignored, so
        // PreviousSelect on page 0 or NextSelect on the last page does nothing.
        if (m_selectIndex != index && 0 <= index && m_total > index)
        {
            m_items[m_selectIndex].Unselect();
            m_items[index].Select();

            m_selectIndex = index;
        }
    }

    public void PreviousSelect()
    {
        Select(m_selectIndex - 1);
    }

    public void NextSelect()
    {
        Select(m_selectIndex + 1);
    }
}
