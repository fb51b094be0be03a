/*
 * Keeps one button of a group selected and restyles every button when the selection changes, then
 * reports the index through changeCallback. Buttons are restyled either by swapping between two
 * sprite names or by tinting white or grey; type None leaves the look unchanged.
 */
using UnityEngine;
using System;

public class dhToggleButtons : MonoBehaviour {
	public enum Type
	{
		SpriteFileChange,
		SpriteColorChange,
		None,
	}
	public Type type;

	public string[] SpriteFileName = new string[2] {"btn_gray","btn_yellow_m"};
	public dhToggleButton[] m_buttons;

	/// <summary>
	/// -1 means nothing is selected yet, so the first Select of any index, even 0, applies styles
	/// and fires the callback. Reselecting the current index does nothing.
	/// </summary>
	int m_selectIndex = -1;

	public delegate void ToggleChangeDelegate(int index);
	public ToggleChangeDelegate changeCallback;

	public void Select(int index) {
		if (m_selectIndex != index) {
			m_selectIndex = index;
			
			for (int i = 0; i < m_buttons.Length; i++) {
				_setButtonStatus (m_buttons [i], index == i);
			}

			if(changeCallback != null) {
				changeCallback(index);
			}
		}
	}

	void _setButtonStatus(dhToggleButton button, bool select) {
		switch (type) {
		case Type.SpriteFileChange:
			// SpriteFileName[0] is the unselected sprite and [1] the selected one.
			if(button.Sprite.spriteName != SpriteFileName [select ? 1 : 0]) {
				button.Sprite.spriteName = SpriteFileName [select ? 1 : 0];
			}
			break;
		case Type.SpriteColorChange:
			Color color = select ? Color.white : new Color(195f / 255f, 195f / 255f, 195f / 255f);
			if(button.Sprite.color != color) {
				button.Sprite.color = color;
				button.Button.defaultColor = color;
			}
			
			break;
		}
	}
}
