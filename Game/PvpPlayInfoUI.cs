/*
 * One player's panel during the race: cars in m_carList, nickname, trophies, lap counter, team
 * buff and a first or second place badge. Show resets the panel to the unselected, non-leading
 * state, then activates it and replays its tween. During the race, SetScale marks the leader and
 * SetSelectIndex marks the active car.
 */
using UnityEngine;

public class PvpPlayInfoUI : RHMonoBehaviour
{
    public CarUI[] m_carList;
    public UILabel m_trophyValueLabel;
    public UILabel m_nicknameLabel;
    public UILabel m_lapLabel;
    public UITweener m_tweener;
    public BuffThumbnailCell m_buffCell;

    [Header("Rank")]
    public GameObject m_rank1stObject;
    public GameObject m_rank2ndObject;

    //=================================================================================================================

    public static Vector3 NORMAL_SCALE = (Vector3.one * 0.9f);
    public static Vector3 WINNER_SCALE = (Vector3.one);

    //=================================================================================================================

    public void Reset()
    {
        cacheTransform.localScale = NORMAL_SCALE;

        if (m_rank1stObject)
        {
            m_rank1stObject.SetActive(false);
        }
        if (m_rank2ndObject)
        {
            m_rank2ndObject.SetActive(false);
        }

        for (int i = 0; i < m_carList.Length; ++i)
        {
            m_carList[i].SetVisibleExtraObject(false);

            m_carList[i].Unselect();
        }
    }

    public void Show()
    {
        Reset();

        cacheGameObject.SetActive(true);

        if (m_tweener)
        {
            m_tweener.ResetToBeginning();
            m_tweener.PlayForward();
        }
    }

    public void Hide()
    {
        cacheGameObject.SetActive(false);
    }

    public void Set(System.Collections.Generic.Dictionary<int, Car> deck, string nickname, int trophy)
    {
        int i = 0;

        // Cars fill slots in the dictionary's enumeration order, not by key. The deck must not
        // hold more entries than m_carList has slots, and slots past the deck keep whatever they
        // showed before.
        foreach (var c in deck)
        {
            m_carList[i].Show(c.Value);

            ++i;
        }

        if (m_nicknameLabel)
        {
            m_nicknameLabel.text = nickname;
        }

        if (m_trophyValueLabel)
        {
            m_trophyValueLabel.text = string.Format("{0}", trophy);
        }
    }

    public void SetTeamBuff(TeamBuff teamBuff)
    {
        if (m_buffCell)
        {
            m_buffCell.Show(teamBuff);
        }
    }

    public void SetLap(int lap)
    {
        if (m_lapLabel)
        {
            // Example with a total of 3: lap 2 shows "Lap 2/3".
            m_lapLabel.text = string.Format("Lap {0}/{1}", lap, Config.CONST_MAX_PVP_TOTAL_GOAL);
        }
    }

    public void SetScale(bool win)
    {
        this.cacheTransform.localScale = !win ? NORMAL_SCALE : WINNER_SCALE;

        if (m_rank1stObject)
        {
            m_rank1stObject.SetActive(win);
        }

        if (m_rank2ndObject)
        {
            m_rank2ndObject.SetActive(!win);
        }
    }

    public void SetSelectIndex(int index)
    {
        for (int i = 0; i < m_carList.Length; ++i)
        {
            // Cars before the chosen index get their extra object shown, the chosen one is
            // selected and the rest are unselected. Index 2 marks slots 0 and 1 and selects slot
            // 2, while -1 or an index past the end selects nothing.
            m_carList[i].SetVisibleExtraObject((i < index));

            if (index == i)
            {
                m_carList[i].Select();
            }
            else
            {
                m_carList[i].Unselect();
            }
        }
    }
}
