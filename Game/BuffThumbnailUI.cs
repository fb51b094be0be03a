/*
 * Rebuilds the strip of buff icons each time Refresh runs. It shows or hides the double gold cell
 * and effect, hides every pooled team buff cell, then takes a cell for each active team buff and
 * repositions the grid. Cells are reused by their Cache status and are created from m_itemObject
 * only when none is free. Each OnChange handler just calls Refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffThumbnailUI : UI_Singleton<BuffThumbnailUI>
{
    private List<BuffThumbnailCell> m_cells = new List<BuffThumbnailCell>();

    public UIGrid m_grid;

	public GameObject m_itemObject;

    [Header("Gold")]
    public GoldBuffThumbnailCell m_goldBuffThumbnailCell;
    public GameObject m_goldBuffEffectObject;

    public void Init()
    {
        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

		if(m_goldBuffThumbnailCell)
        {
            if(MRUser.Instance.isDoubleGoldBuff())
            {
                m_goldBuffThumbnailCell.Show();
            }
            else
            {
                m_goldBuffThumbnailCell.Hide();
            }
        }

        if(m_goldBuffEffectObject)
        {
            var pre = m_goldBuffEffectObject.activeSelf;
            m_goldBuffEffectObject.SetActive(MRUser.Instance.isDoubleGoldBuff() && MRUser.Instance.EffectEnabled);

            // True only when the effect goes from hidden to shown, so the sound plays once per
            // activation rather than on every refresh.
            var now = (pre == false && m_goldBuffEffectObject.activeSelf);

            if (now)
            {
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "gold_double");
            }
        }

        // Hiding all cells first returns them to Cache status, so getBuffCell hands them out again
        // in order.
        for(int i = 0; i < m_cells.Count; ++i)
        {
            m_cells[i].Hide();
        }

        var activeTeamBuffs = TeamBuffManager.Instance.GetActiveTeamBuffs();
        for (int i = 0; i < activeTeamBuffs.Count; ++i)
        {
            BuffThumbnailCell cell = getBuffCell();
            if (cell)
            {
                cell.Show(activeTeamBuffs[i]);
            }
        }

        if (m_grid)
            m_grid.Reposition();
    }

    private BuffThumbnailCell getBuffCell()
    {
        for (int i = 0; i < m_cells.Count; ++i)
        {
            if (m_cells[i].Status == CommonStatus.Cache)
            {
                return m_cells[i];
            }
        }

		// With no free cell, a new one is made under the grid from m_itemObject, with m_cells
		// passed along. Without a grid or prefab the result is null and the buff is not shown.
		return (m_grid && m_itemObject) ? 
            Util.CreateObject<BuffThumbnailCell>(m_grid.transform, m_itemObject, m_cells) : null;
	}

    /// <summary>
    /// Adds one cell without hiding the others, so repeated calls keep adding icons until the next
    /// Refresh.
    /// </summary>
    public void ShowTeamBuff(TeamBuff buff)
    {
        if (buff)
        {
            BuffThumbnailCell cell = getBuffCell();
            if (cell)
            {
                cell.Show(buff);
            }

            if (m_grid)
            {
                m_grid.Reposition();
            }
        }
    }

    public void Clear()
    {
        for (int i = 0; i < m_cells.Count; ++i)
        {
            m_cells[i].Hide();
        }
    }

    // 이펙트 on / off
    void OnChangeEffectEnabled()
    {
        Refresh();
	}

    void OnChangeDoubleGoldBuff()
    {
        Refresh();
    }

    void OnChangeSpeedUp()
    {
        Refresh();
    }

    // UI에 보여지는 버프 on / off
    void OnChangeBuffUI()
    {
        Refresh();
    }
}
