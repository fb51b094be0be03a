/*
 * Shows the failure result of a time-attack run: it plays the lose sounds, then shows the league
 * name, the first goal time and the run's elapsed time. TimeAttackResultFailPopupData carries the
 * run time and league row into SetPopupInfo. The buttons retry through the popup's OK handling, go
 * back to the game scene, or report the stored high rank to a leaderboard.
 */
using UnityEngine;

public class TimeAttackResultFailPopup : PopupUI 
{
    public UILabel m_titleLabel;

    public UILabel m_goalTimeLabel;
    public UILabel m_recordTimeLabel;

    private void Start()
    {
        var list = UnityProxy.FindComponents<UILabel>(gameObject);
        LanguageHelper.AddonLanguageExt(list);
    }

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "result_lose", false);
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "voice_v", false);

        TimeAttackResultFailPopupData data = popupData as TimeAttackResultFailPopupData;
        // When the data is missing or has no league, the labels are left unchanged but the base
        // popup still opens.
        if (data != null && data.TimeAttackLeagueData != null)
        {
            if (m_titleLabel)
            {
                m_titleLabel.text = data.TimeAttackLeagueData.name_eng;
            }

            if (m_goalTimeLabel)
            {
                // Formats as minutes:seconds.milliseconds from GoalTimes[0]; 75.5 seconds gives
                // 01:15.500.
                m_goalTimeLabel.text = string.Format("{0:00}:{1:00.000}",
                    (int)(data.TimeAttackLeagueData.GetGoalTimeSec(0) / 60), (data.TimeAttackLeagueData.GetGoalTimeSec(0) % 60));
            }

            if (m_recordTimeLabel)
            {
                m_recordTimeLabel.text = string.Format("{0:00}:{1:00.000}",
                    (int)(data.elapsedTime / 60), (data.elapsedTime % 60));
            }
        }

        // Runs after the labels are filled, so they are ready when the base popup is shown.
        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    public void onClickRetry()
    {
        OnClickOK();
    }

    public void onClickBack()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        SceneTransitionManager.TransitionGameScene();
    }

    public void onClickRanking()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        // Sends the high rank stored under SAVE_TIME_ATTACK_HIGH_RANK_KEY, or 0 if none, and
        // ignores the result.
        MRUser.Instance.ReportLeaderBoard(Config.LEADERBOARD_TIMEATTACK_ID, PlayerPrefs.GetInt(Config.SAVE_TIME_ATTACK_HIGH_RANK_KEY, 0), isSucess => {});
    }
}

public class TimeAttackResultFailPopupData : PopupData
{
    public TimeAttackLeagueData TimeAttackLeagueData;
    public float elapsedTime;

    public TimeAttackResultFailPopupData(float elapsedTime, TimeAttackLeagueData data)
    {
        this.elapsedTime = elapsedTime;
        this.TimeAttackLeagueData = data;
    }
}
