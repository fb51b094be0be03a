/*
 * Popup with a UIInput field. SetPopupInfo passes all its arguments to PopupUI unchanged.
 */
using UnityEngine;

public class CouponPopup : PopupUI
{
	public UIInput m_input;

	public override void SetPopupInfo (PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
	{
		base.SetPopupInfo (popupType, popupData, okAction, cancelAction, param);
	}
    
	public void onClick()
	{
	}

	bool validSubmit = true;
}
