/*
 * Shows one day of the attendance reward track and lets the player claim it. Show fills the cell
 * from the first reward entry and sets its covered and selectable state. onClick grants the
 * reward, opens the reward popup, advances AttendanceManager, then switches the cell to its
 * claimed look.
 */
using UnityEngine;

public class AttendanceCell : MonoBehaviour {

    public System.Action OnReward;

    public UILabel m_dayLabel;
    public GameObject m_coverObject;
    public GameObject m_buttonObject;

    [Header("Reward")]    // 리워드
    public UISprite m_rewardIconSprite;
    public UILabel m_rewardNameLabel;
    public UILabel m_rewardValueLabel;

    RewardPoolData m_data;
    int m_day;

	// Use this for initialization
	void Start () {
        var temp = UnityProxy.FindComponents<UILabel>( gameObject );
        LanguageHelper.AddonLanguageExt( temp );
    }
	
    /// <summary>
    /// Only element 0 of the reward arrays is shown. Car rewards use the car atlas at 0.35 scale
    /// and others the lobby atlas at 0.6. A covered cell dims its icon to dark grey. The value gets
    /// thousands separators, e.g. 12345 shows as 12,345. With null data only the day label, cover
    /// and button change.
    /// </summary>
    public void Show(RewardPoolData data, int day, bool cover, bool select)  
    {
        m_data = data;
        m_day = day;

        if (data != null)
        {
            if (data.RewardTypes[0] == RewardType.Car)
            {
                m_rewardIconSprite.atlas = ResourcesManager.LoadAtlas("Car_Atlas");
                m_rewardIconSprite.cachedTransform.localScale = Vector3.one * 0.35f;
            }
            else
            {
                m_rewardIconSprite.atlas = ResourcesManager.LoadAtlas("Lobby_Atlas");
                m_rewardIconSprite.cachedTransform.localScale = Vector3.one * 0.6f;
            }

            Util.SetUISpriteFileName( m_rewardIconSprite , MRUtil.GetRewardIcon( data.RewardTypes[0], data.RewardIDs[0] ), true );
            if( m_rewardIconSprite )	m_rewardIconSprite.color = cover ? new Color(0.2f,0.2f,0.2f): Color.white;

            if (m_rewardNameLabel) m_rewardNameLabel.text = MRUtil.GetRewardName(data.RewardTypes[0], data.RewardIDs[0]);
            if (m_rewardValueLabel) m_rewardValueLabel.text = string.Format("{0:#,##0}", data.RewardValues[0]);
        }

        if (m_dayLabel) m_dayLabel.text = string.Format("Day {0}", day);

        if (m_coverObject) m_coverObject.SetActive(cover);
        if (m_buttonObject) m_buttonObject.SetActive(select);
    }

    /// <summary>
    /// AttendanceManager.OnReward advances and saves the index, so the popup shows this cell
    /// covered when it next opens. A cell shown without data ignores clicks.
    /// </summary>
    public void onClick()
    {
        if(m_data != null)
        {
            MRUtil.ReceiveRewardPool(m_data, 1, 0);

            var rewardData = new RewardPopupData(m_data, LangPack.Get("RewardPopupDescAttendance"), "REWARD", true);
            PopupUI.ShowPopup(PopupType.RewardPopup, rewardData);

            AttendanceManager.Instance.OnReward();

            // 버튼 교체
            if (m_buttonObject) m_buttonObject.SetActive(false);
            if (m_coverObject) m_coverObject.SetActive(true);
            if (m_rewardIconSprite) m_rewardIconSprite.color = new Color(0.2f, 0.2f, 0.2f);
        }
    }
}
