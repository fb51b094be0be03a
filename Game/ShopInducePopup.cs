/*
 * Warning popup that plays a warning sound and shows the description from its ShopInducePopupData
 * before the base popup setup runs.
 */
using UnityEngine;

public class ShopInducePopup : PopupUI
{
	#region member

  public UILabel m_descLabel;

	#endregion

	#region func

	public override void SetPopupInfo( PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null )
	{
    SoundManager.instance.PlaySound( SoundManager.SoundType.effect, "warning", false );
    // The "as" cast yields null for any other popup data type, and in that case the label keeps
    // its current text.
    ShopInducePopupData data = (popupData as ShopInducePopupData);
    if ( data && m_descLabel )
      m_descLabel.text = data.desc;

    base.SetPopupInfo( popupType, popupData, okAction, cancelAction, param );
  }
  #endregion
}
