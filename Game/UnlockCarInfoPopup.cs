/*
 * Announces a car the player has just unlocked (a first rare car after a merge or a draw): the
 * name and icon of the UnlockCarInfoPopupData's car, as CarInfoUI shows them.
 */
using UnityEngine;

public class UnlockCarInfoPopup : PopupUI
{
    public UILabel m_nameEngLabel;
    public UILabel m_nameLabel;
    public UISprite m_iconSprite;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
    {
        var data = popupData as UnlockCarInfoPopupData;
        if (data && data.CarData)
        {
            if (m_nameEngLabel)
            {
                m_nameEngLabel.text = data.CarData.name_eng;
            }

            if (m_nameLabel)
            {
                m_nameLabel.text = LangPack.langCode == LangPack.LangCode.en ? string.Empty : data.CarData.name;
            }

            MRUtil.SetCarSpriteAtlas(m_iconSprite, data.CarData.AtlasNum);
            Util.SetUISpriteFileName(m_iconSprite, data.CarData.IconFileName);
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }
}
