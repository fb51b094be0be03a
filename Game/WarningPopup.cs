/// <summary>
/// Shows a warning popup. When the passed data is a WarningPopupData, it copies the description and
/// button text into whichever labels are assigned. Every argument is then always handed to the base
/// PopupUI setup.
/// </summary>
public class WarningPopup : PopupUI
{
    public UILabel m_descLabel;
    public UILabel m_buttonLabel;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
    {
        WarningPopupData data = popupData as WarningPopupData;
        if (data != null)
        {
            if (m_descLabel)
                m_descLabel.text = data.desc;
            if (m_buttonLabel)
                m_buttonLabel.text = data.buttonText;
        }
        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }
}
