/*
 * Copies the three texts onto their labels when the data is a CommonYesNoPopupData, then always
 * hands everything to the base setup.
 */
using UnityEngine;

public class CommonYesNoPopup : PopupUI
{
	public UILabel m_titleLabel;
	public UILabel m_descLabel;
	public UILabel m_subDescLabel;

	public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
	{
		// Any other data type, or null, leaves every label as it was.
		CommonYesNoPopupData info = popupData as CommonYesNoPopupData;
		if(info != null)
		{
			if(m_titleLabel) m_titleLabel.text = info.title;
			if(m_descLabel) m_descLabel.text = info.desc;
			if(m_subDescLabel) m_subDescLabel.text = info.subDesc;
		}

		base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
	}
}
