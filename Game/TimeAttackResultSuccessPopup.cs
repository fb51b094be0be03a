/*
 * Shows the success result of a time-attack run. SetPopupInfo fills the title and time labels,
 * builds reward cells for every grade up to the one reached, and labels the next button depending
 * on whether this league is the final one. After 0.3 seconds a coroutine reveals one trophy per
 * grade reached, with fireworks when the final league is cleared. onClickNext sends the final
 * league through a ticket-reset popup before the OK handling; other leagues go straight to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimeAttackResultSuccessPopup : PopupUI
{
    public UILabel m_titleLabel;

    public UILabel m_goalTimeLabel;
    public UILabel m_recordTimeLabel;
    public Spine.Unity.SkeletonAnimation[] m_trophySpines;

    public dhDoubleTweenTransform m_allClearTweener;
    public dhUIButton m_nextButton;

    [Header("Reward")]
    public ScrollViewGrid m_grid;

    /// <summary>
    /// Stays -1 until SetPopupInfo gets valid data; at -1, showTrophys reveals no trophies.
    /// </summary>
    private int m_successGrade = -1;
    private TimeAttackLeagueData m_timeAttackLeagueData;

    private void Start()
    {
        var list = UnityProxy.FindComponents<UILabel>(gameObject);
        LanguageHelper.AddonLanguageExt(list);
    }

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "levelup", false);

        TimeAttackResultSuccessPopupData data = popupData as TimeAttackResultSuccessPopupData;

        if (data != null && data.TimeAttackLeagueData != null)
        {
            m_timeAttackLeagueData = data.TimeAttackLeagueData;
            m_successGrade = data.SuccessGrade;

            if (m_titleLabel)
            {
                m_titleLabel.text = data.TimeAttackLeagueData.name_eng;
            }

            if(m_goalTimeLabel)
            {
                m_goalTimeLabel.text = string.Format("{0:00}:{1:00.000}", 
                    (int)(data.TimeAttackLeagueData.GetGoalTimeSec(0) / 60), (data.TimeAttackLeagueData.GetGoalTimeSec(0) % 60));
            }

            if(m_recordTimeLabel)
            {
                // The elapsed time uses the same minutes:seconds.milliseconds format as the goal
                // label.
                m_recordTimeLabel.text = string.Format("{0:00}:{1:00.000}",
                    (int)(data.elapsedTime / 60), (data.elapsedTime % 60));
            }
            
            if(m_grid)
            {
                RewardResultList rewardList = new RewardResultList();
                // Inclusive upper bound: grade 2 collects the reward pools at indexes 0, 1 and 2,
                // so reaching a higher grade also pays the lower grades' rewards.
                for (int ii = 0; ii <= data.SuccessGrade; ++ii)
                {
                    var rewardPoolData = RewardPoolTable.GetData(data.TimeAttackLeagueData.RewardPoolIDs[ii]);
                    if (rewardPoolData != null)
                    {
                        for (int jj = 0; jj < rewardPoolData.RewardTypes.Length; ++jj)
                        {
                            rewardList.Add(rewardPoolData.RewardTypes[jj], rewardPoolData.RewardIDs[jj], rewardPoolData.RewardValues[jj]);
                        }
                    }
                }

                for (int ii = 0; ii < rewardList.List.Count; ++ii)
                {
                    var cell = Util.CreateObject<PlayerLevelUpCell>(m_grid.cacheTransform, m_grid.scrollViewItem, null);
                    if (cell)
                    {
                        // Each cell gets a later delay: 0.2 seconds for the first, then 0.3, 0.4,
                        // and so on.
                        cell.Show(rewardList.List[ii].RewardType, rewardList.List[ii].ID, rewardList.List[ii].Value, 0.2f + 0.1f * ii);
                    }
                }
                m_grid.reposition();
            }

            if (m_nextButton)
            {
                // Compares the league row by reference with the table's last row, while
                // showTrophys and onClickNext compare by id.
                m_nextButton.SetValue(data.TimeAttackLeagueData != TimeAttackLeagueTable.LastTimeAttackLeagueData ? "Next LEAGUE" : "Reset");
            }
        }

        // Scheduled even when the data is invalid; in that case m_successGrade stays -1 and no
        // trophy appears.
        Invoke("playTrophys", 0.3f);

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    private void playTrophys()
    {
        StartCoroutine(showTrophys(m_successGrade));
    }

    /// <summary>
    /// Reveals count + 1 trophies, one every 0.2 seconds, so m_trophySpines needs at least that
    /// many entries.
    /// </summary>
    private IEnumerator showTrophys(int count)
    {
        for (int ii = 0; ii < count + 1; ++ii)
        {
            yield return new WaitForSeconds(0.2f);

            var spine = m_trophySpines[ii];
            if (spine)
            {
                spine.gameObject.SetActive(true);
                spine.Initialize(true);

                // Plays "appear" once and then loops "idle".
                spine.state.SetAnimation(0, "appear", false);
                spine.state.AddAnimation(0, "idle", true, 0f);
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "trophy", false);
            }

            // Runs only on the first pass, so the all-clear tween and fireworks fire once when
            // this is the highest-id league.
            if (ii == 0 && m_timeAttackLeagueData != null && 
                TimeAttackLeagueTable.LastTimeAttackLeagueData != null && TimeAttackLeagueTable.LastTimeAttackLeagueData.id == m_timeAttackLeagueData.id)
            {
                if (m_allClearTweener)
                {
                    m_allClearTweener.Play();
                }
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "effect_fireworks", false);
            }
        }
    }

    public void onClickNext()
    {
        // Only the final league goes through the ticket-reset popup, and OK on that popup closes
        // this one through OnClickOK.
        if(m_timeAttackLeagueData != null && TimeAttackLeagueTable.LastTimeAttackLeagueData != null
            && TimeAttackLeagueTable.LastTimeAttackLeagueData.id == m_timeAttackLeagueData.id)
        {
            PopupUI.ShowPopup(
                PopupType.TimeAttackTicketResetPopup,
                null,
                () =>
                {
                    OnClickOK();
                },
                null,
                true);
        }
        else
        {
            OnClickOK();
        }
    }

    public void onClickBack()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        SceneTransitionManager.TransitionGameScene();
    }

    public void onClickRanking()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        MRUser.Instance.ReportLeaderBoard(Config.LEADERBOARD_TIMEATTACK_ID, PlayerPrefs.GetInt(Config.SAVE_TIME_ATTACK_HIGH_RANK_KEY, 0), isSucess => { });
    }
}

public class TimeAttackResultSuccessPopupData : PopupData
{
    public TimeAttackLeagueData TimeAttackLeagueData;
    public float elapsedTime;
    public int SuccessGrade = -1;

    public TimeAttackResultSuccessPopupData(float elapsedTime, int grade, TimeAttackLeagueData data)
    {
        this.elapsedTime = elapsedTime;
        SuccessGrade = grade;
        this.TimeAttackLeagueData = data;
    }
}
