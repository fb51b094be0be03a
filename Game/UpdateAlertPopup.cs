/*
 * Tells the player that the store holds a newer version of the game: the version of the
 * UpdateAlertPopupData.
 */
using UnityEngine;

public class UpdateAlertPopup : PopupUI
{
    public UILabel m_versionLabel;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
    {
        var data = popupData as UpdateAlertPopupData;
        if (data && m_versionLabel)
        {
            m_versionLabel.text = data.version;
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }
}
