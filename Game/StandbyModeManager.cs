/*
 * Records the time of the last user action, asks the UI manager to schedule standby an hour later,
 * and holds at most one standby popup.
 */
using UnityEngine;
using System;

/// <summary>
/// 일정시간 조작이 없으면 대기모드로 전환
/// </summary>
public class StandbyModeManager : DH_Singleton<StandbyModeManager> {

    private DateTime m_lastActionTime = DateTime.MinValue;

    const float WAIT_HOUR = 1;

    public void Action()
    {
        m_lastActionTime = DateTime.Now;
        UI_Singleton<UIManager>.Instance.InvokeStandbyMode((int)WAIT_HOUR*60*60);
    }

    public void ReloadInvoke()
    {
        // 양쪽단말에서 게임시작해두고 오랜시간 방치시 간혹 게임이 종료되는 경우 시간확인
        if (m_lastActionTime != DateTime.MinValue && 
            DateTime.Now.AddHours(-WAIT_HOUR) < m_lastActionTime)
        {
            // Schedules only the time that is left: an action 40 minutes ago gives 20 minutes,
            // which is 1200 seconds.
            var span = m_lastActionTime.AddHours(WAIT_HOUR) - DateTime.Now;
            UI_Singleton<UIManager>.Instance.InvokeStandbyMode((int)span.TotalSeconds);
        }
    }

    private PopupUI m_popup = null;
    public bool IsStandbyMode{ get{ return m_popup; } }

    public void ShowStandbyModePopup()
    {
        if (!m_popup && MRUser.Scene == Scene.Game)
        {
            m_popup = PopupUI.ShowPopup(PopupType.StandbyModePopup, null, null, null, true);
            // Clearing the reference on destroy makes IsStandbyMode false and lets a later popup
            // open.
            m_popup.onDestoryCallback = () => m_popup = null;
        }
    }
}
