/*
 * Drives the time-attack HUD: the goal time, running clock, lap counter and a list of lap-time
 * cells, while tweeners slide the control panels in and out. TimeAttackGameLayer feeds it the
 * league data, the elapsed time on each frame and each completed lap.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeAttackGameUI : UI_Singleton<TimeAttackGameUI> 
{
    public UILabel m_goalTimeLabel;

    public UILabel m_playTimeLabel;
    public UILabel m_lapCountLabel;

    [Header("UI Control")]
    public UITweener[] m_uiControlTweener;

    [Header("Lap")]
    public ScrollViewGrid m_lapGrid;

    /// <summary>
    /// Lap cells already created; cells in Cache status are reused before new ones are made.
    /// </summary>
    private List<LapTimeCell> m_lapTimeCells = new List<LapTimeCell>();

    [Header("Goal")]
    public TimeAttackTimerUI m_timeAttackTimerUI;

    public void Show()
    {
        for(int i = 0; i < m_uiControlTweener.Length; i++)
        {
            m_uiControlTweener[i].PlayForward();
        }
    }

    public void Hide()
    {
        for(int i = 0; i < m_uiControlTweener.Length; i++)
        {
            m_uiControlTweener[i].PlayReverse();
        }
    }
    
    /// <summary>
    /// Example: a goal time of 75.5 s shows as "01:15.500". The timer widget receives the data even
    /// when it is null.
    /// </summary>
    public void SetTimeAttackLeagueData(TimeAttackLeagueData tald)
    {
        if(tald)
        {
            float goalTime = tald.GetGoalTimeSec(0);
            int m = (int)(goalTime / 60f);
            float s = goalTime % 60f;

            SetGoalTime(string.Format("{0:00}:{1:00.000}", m, s));
        }
        
        if(m_timeAttackTimerUI)
            m_timeAttackTimerUI.SetData(tald);
    }

    public void SetLapCount(int current, int max)
    {
        if(m_lapCountLabel)
            m_lapCountLabel.text = string.Format("LAP [12f965]{0}[-]/{1}", current, max);
    }

    /// <summary>
    /// The grid is repositioned after the cell is shown so its layout includes the new cell; the
    /// cell's animation plays after that.
    /// </summary>
    public void AddLapTimeText(int lap, float time)
    {
        LapTimeCell cell = GetLapTimeCell();

        if(cell)
        {
            cell.Show(lap, time);
        }

        if(m_lapGrid)
        {
            m_lapGrid.reposition();
        }

        if(cell)
            cell.Play();

        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "popup_open");
    }

    public void ClearLabTime()
    {
        for(int i = 0; i < m_lapTimeCells.Count; i++)
        {
            m_lapTimeCells[i].Hide();
        }
    }

    public LapTimeCell GetLapTimeCell()
    {
        for(int i = 0; i < m_lapTimeCells.Count; i++)
        {
            if(m_lapTimeCells[i].Status == CommonStatus.Cache)
                return m_lapTimeCells[i];
        }

        if(m_lapGrid)
            return Util.CreateObject<LapTimeCell>(m_lapGrid.cacheTransform, m_lapGrid.scrollViewItem, m_lapTimeCells);

        return null;
    }

    public void SetPlayTime(float time)
    {
        if(m_playTimeLabel)
        {
            // Example: 125.25 s shows as "02:05.250", while 42.1 s shows as "42.100".
            if(time / 60f > 1f)
            {
                m_playTimeLabel.text = string.Format("{0:00}:{1:00.000}", 
                        (int)(time / 60f), time % 60f);
            }
            else
            {
                m_playTimeLabel.text = string.Format("{0:00.000}", time % 60f);
            }
        }

        if(m_timeAttackTimerUI)
            m_timeAttackTimerUI.Set(time);
    }

    public void ClearPlayerTime()
    {
        // Matches the under-a-minute format used by SetPlayTime.
        if(m_playTimeLabel)
            m_playTimeLabel.text = "00.000";
    }

    public void SetGoalTime(string s)
    {
        if(m_goalTimeLabel)
            m_goalTimeLabel.text = s;
    }
}
