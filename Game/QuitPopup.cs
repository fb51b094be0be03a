/**
 * @file	: QuitPopup.cs
 * @brief 	: 
 */

using UnityEngine;

public class QuitPopup : PopupUI
{
	// *******************************************************
	// 이벤트 핸들러 델리게이트 메서드
	// *******************************************************
	#region Event Handler
	public void onClickInstall()
	{
		// Plays the click sound and then closes the popup; the button does nothing else.
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);

		HideUI ();
	}
	#endregion
}
