/*
 * Tracks daily attendance as the last claim time and a claim count, both stored in PlayerPrefs and
 * updated on each claim.
 */
using System;
using UnityEngine;

public class AttendanceManager : DH_Singleton<AttendanceManager>
{
    // 마지막 수령 시간
    DateTime m_lastTime = DateTime.MinValue;
    public DateTime LastTime { get { return m_lastTime; } }

    public int Index { get; protected set; }

    /// <summary>
    /// True when the last claim was not today, including when nothing was ever claimed and the time
    /// is DateTime.MinValue.
    /// </summary>
    public bool Valid { get { return LastTime.Date != DateTime.Now.Date; } }

    public void OnReward()
    {
        m_lastTime = DateTime.Now;
        Index++;

        SaveData();

        UI_Singleton<BadgeManager>.Instance.Refresh();
    }

    public void LoadData()
    {
        if (PlayerPrefs.HasKey(Config.SAVE_ATTENDANCE_KEY))
        {
            DateTime.TryParse(PlayerPrefs.GetString(Config.SAVE_ATTENDANCE_KEY), out m_lastTime);
        }

        // While a claim is possible, the saved index wraps at 7, e.g. 7 becomes 0 and a new week
        // starts. After today's claim it stays at 7, so every cell still shows as claimed.
        if( Valid )
        {
            Index = PlayerPrefs.GetInt(Config.SAVE_ATTENDANCE_INDEX_KEY, 0) % 7;
        }
        else
        {
            Index = PlayerPrefs.GetInt(Config.SAVE_ATTENDANCE_INDEX_KEY, 0);
        }
    }

    // 출석 보상 데이터 저장
    public void SaveData()
    {
        PlayerPrefs.SetString(Config.SAVE_ATTENDANCE_KEY, m_lastTime.ToString());
        PlayerPrefs.SetInt(Config.SAVE_ATTENDANCE_INDEX_KEY, Index);
    }
}
