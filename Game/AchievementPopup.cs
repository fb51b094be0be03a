/*
 * Popup that lists every achievement in a CUIListView, completed ones first, with a claim-all
 * button. SetPopupInfo sorts the manager's list, hooks the list view's item and count callbacks,
 * then refreshes the button state. Each visible row is drawn by an AchievementCell. After a single
 * claim the cell calls back into Refresh, so the claim-all button's state stays current.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 팝업.
/// </summary>
public class AchievementPopup : PopupUI
{
    #region interface
    public UIScrollView m_scrollView;
    public dhUIButton m_allButton;
    public CUIListView m_ListView;

    #endregion

    #region implements
    private List<Achievement> m_data;
    #endregion

    #region override
    private void Start()
    {
        List<UILabel> list = UnityProxy.FindComponents<UILabel>(gameObject);
        LanguageHelper.AddonLanguageExt(list);
    }
    #endregion

    #region interface
    public void OnUpdateItem(int index, GameObject go)
    {
        var cell = go.GetComponent<AchievementCell>();
        if (cell != null)
        {
            // Cells draw at LowDepth + 4. Refresh is passed so a single claim re-checks the
            // claim-all button.
            cell.Show(m_data[index], LowDepth+4, Refresh);
        }
    }

    public int OnGetItemCount()
    {
        var count = m_data.Count;
        return count;
    }

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param=null)
    {
        // This is the manager's own list, not a copy, so the sort below also reorders it and the
        // order in which it is saved.
        m_data = DH_Singleton<AchievementManager>.Instance.Datas;

        // Complete entries come first, then ascending table ID. For example, IDs 3 (Complete), 1
        // and 2 sort as 3, 1, 2.
        m_data.Sort((xx,yy) => {
            if(xx.status == Achievement.Status.Complete && yy.status != Achievement.Status.Complete)
            {
                return -1;
            }
            else if(xx.status != Achievement.Status.Complete && yy.status == Achievement.Status.Complete)
            {
                return 1;
            }
            else if(xx.Data.id > yy.Data.id)
            {
                return 1;
            }
            else if (xx.Data.id < yy.Data.id)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        });

        if (m_ListView != null)
        {
            // The callbacks are assigned before Init so they are in place when the view is built.
            m_ListView.OnUpdateItem = OnUpdateItem;
            m_ListView.OnGetItemCount = OnGetItemCount;
            m_ListView.Init();
        }


        // Deferred 0.1 seconds through Unity's Invoke, so the bounds are restricted after this
        // setup has finished.
        Invoke("scrollAlign", 0.1f);
        
        Refresh();
        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    public override void Refresh()
    {
        base.Refresh();
        if (m_allButton)
        {
            m_allButton.Enabled = DH_Singleton<AchievementManager>.Instance.IsRewardAchievement();
        }
    }

    #endregion

    #region functions
    private void scrollAlign()
    {
        if(m_scrollView)
        {
            m_scrollView.RestrictWithinBounds(false, false, true);
        }
    }
    #endregion

    public void onClickOnAllReward()
    {
        DH_Singleton<AchievementManager>.Instance.OnAllRewardAchievements();
        // All rows are redrawn because claim-all can change the values, goals and statuses of many
        // achievements at once.
        m_ListView.Refresh();
        Refresh();
    }
}
