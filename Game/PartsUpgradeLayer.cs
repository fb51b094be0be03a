/*
 * Feeds the parts-tab buffs, sorted by their data index, to a list view that calls back for the
 * item count and to bind each row to a PartsUpagrdeCell. Init must run before the list asks for
 * items, since m_data stays null until then. Touch input is switched back on half a second after
 * Init and again when the layer is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

public class PartsUpgradeLayer : UpgradeLayer
{
    public UIScrollView     m_scrollView;
    public CUIListView      m_ListView;

    List<Buff>  m_data;

    public void OnUpdateItem(int index, GameObject go)
    {
        PartsUpagrdeCell cell = go.GetComponent<PartsUpagrdeCell>();

        if( cell)
            cell.Show(m_data[index], m_depth);
    }

    public int OnGetItemCount()
    {
        return m_data.Count;
    }

    public override void Init(int depth)
    {
        base.Init(depth);

        m_data = BuffManager.Instance.GetBuffList(UpgradeTab.Parts);

        m_data.Sort((xx, yy) =>
        {
            if (xx.Data.Index < yy.Data.Index) return -1;
            else if (xx.Data.Index > yy.Data.Index) return 1;

            return 0;
        });

        if( m_ListView != null)
        {
            m_ListView.OnUpdateItem = OnUpdateItem;
            m_ListView.OnGetItemCount = OnGetItemCount;
            m_ListView.Init();
        }

        Invoke("finishedEffect", 0.5f);
    }

    void Start()
    {
        // Clamps the scroll view inside its bounds after a 0.1-second delay instead of at once.
        Invoke("scrollAlign", 0.1f);
    }

    void scrollAlign()
    {
        if( m_scrollView)
        {
            m_scrollView.RestrictWithinBounds(false, false, true);
        }
    }

    void finishedEffect()
    {
        UICamera.ValidTouch = true;
    }

    void OnDestroy()
    {
        UICamera.ValidTouch = true;
    }
}
