/*
 * Fills both rate labels from the standby reward buff, each with the buff value times its view
 * rate; without the buff, the labels keep their authored text.
 */
using UnityEngine;

public class StandbyModePopup : PopupUI {

    public UILabel m_goldRateLabel;
    public UILabel m_teamBadgeRateLabel;

	void Start () 
    {
        var buff = BuffManager.Instance.GetBuff(SkillType.StandbyModeRewardRateUp);
        if (buff)
        {
            if(m_goldRateLabel)
                m_goldRateLabel.text = string.Format(LangPack.Get("StandbyModePopupDesc_5"), buff.Value*buff.Data.ViewRate);
            if(m_teamBadgeRateLabel)
                m_teamBadgeRateLabel.text = string.Format(LangPack.Get("StandbyModePopupDesc_7"), buff.Value*buff.Data.ViewRate);
        }
	}
}
