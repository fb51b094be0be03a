/*
 * Refreshes the notification badges on menu buttons, each from its own source, and shows the
 * drop-down badge when any of them is active. Each Refresh method sets its badge and returns the
 * same flag, so Refresh can OR the flags together. Null badge references are skipped.
 */
using UnityEngine;

/// <summary>
/// 뱃지 관리자
/// </summary>
public class BadgeManager : UI_Singleton<BadgeManager>
{
	public GameObject m_dropDownBadge;
    public GameObject m_trackBadge;
	public GameObject m_shopBadge;
	public GameObject m_attendanceBadge;
	public GameObject m_achievementBadge;
    public GameObject m_carGuideBadge;
    public GameObject m_messageBadge;

    public GameObject m_timeAttackBadge;

    public GameObject m_pvpBadge;

	override public void Refresh()
	{
		base.Refresh();

		bool isAchievmentValid = RefreshAchievementBadge();

        // The non-short-circuit | makes every refresh run, so every badge is updated even after
        // one result is already true.
        isAchievmentValid = RefreshAttendanceBadge() | isAchievmentValid;

        isAchievmentValid = RefreshCarGuideBadge() | isAchievmentValid;

        isAchievmentValid = RefreshMessageBadge() | isAchievmentValid;

        isAchievmentValid = RefreshTimeAttackBadge() | isAchievmentValid;

        isAchievmentValid = RefreshPvpBadge() | isAchievmentValid;

        if (m_dropDownBadge)
            m_dropDownBadge.SetActive(isAchievmentValid);
	}

	/// <summary>
	/// 업적 뱃지 갱신
	/// </summary>
	public bool RefreshAchievementBadge()
	{
		bool isValid = DH_Singleton<AchievementManager>.Instance.IsRewardAchievement();

		if (m_achievementBadge)
            m_achievementBadge.SetActive(isValid);

		return isValid;
	}

	/// <summary>
	/// 출석 뱃지 갱신
	/// </summary>
	public bool RefreshAttendanceBadge()
	{
		bool isValid = DH_Singleton<AttendanceManager>.Instance.Valid;

		if (m_attendanceBadge)
            m_attendanceBadge.SetActive(isValid);

		return isValid;
	}

    /// <summary>
    /// 차량 도감 뱃지 갱신
    /// </summary>
    public bool RefreshCarGuideBadge()
    {
        bool isValid = DH_Singleton<RecordManager>.Instance.ValidRewardCollectCar();

        if (m_carGuideBadge)
            m_carGuideBadge.SetActive(isValid);

        return isValid;
    }

    /// <summary>
    /// 우편 뱃지 갱신
    /// </summary>
    public bool RefreshMessageBadge()
    {
        bool isValid = DH_Singleton<MessageManager>.Instance.isNew;

        if (m_messageBadge)
            m_messageBadge.SetActive(isValid);

        return isValid;
    }

    /// <summary>
    /// 타임어택 뱃지
    /// </summary>
    public bool RefreshTimeAttackBadge()
    {
        // The badge shows once the mode has been opened but not yet entered; both keys read 0 when
        // never saved.
        bool isValid = PlayerPrefs.GetInt(Config.SAVE_TIME_ATTACK_ENTER_KEY, 0) == 0 && PlayerPrefs.GetInt(Config.SAVE_TIME_ATTACK_OPEN_KEY, 0) != 0;

        if (m_timeAttackBadge)
            m_timeAttackBadge.SetActive(isValid);

        return isValid;
    }

    /// <summary>
    /// PVP 뱃지
    /// </summary>
    public bool RefreshPvpBadge()
    {
        // Same rule as the time attack badge, using the PvP keys.
        bool isValid = PlayerPrefs.GetInt(Config.SAVE_PVP_ENTER_KEY, 0) == 0 && PlayerPrefs.GetInt(Config.SAVE_PVP_OPEN_KEY, 0) != 0;

        if (m_pvpBadge)
            m_pvpBadge.SetActive(isValid);

        return isValid;
    }
}
