/*
 * A member of a dhToggleButtons group. A click plays the main button sound and selects this
 * button's index in the group.
 */
using UnityEngine;

public class dhToggleButton : dhUISpriteButton {
	public int index;
	public dhToggleButtons toggleButtons;

	public void onClick() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString ());
		if(null != toggleButtons) {
			toggleButtons.Select(index);
		}
	}

}
