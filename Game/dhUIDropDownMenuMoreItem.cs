/*
 * The header button of a dhUIDropDownMenu: a click toggles the menu, setTitle shows the chosen
 * text, and rotationIcon turns the icon sprite.
 */
using UnityEngine;

public class dhUIDropDownMenuMoreItem : MonoBehaviour {
	public dhUIDropDownMenu m_dhUIDropDownMenu;

	public UISprite m_rotationIconSprite;
	public UILabel m_titleLabel;

	public void onClickButton() {
		if (m_dhUIDropDownMenu) {
			m_dhUIDropDownMenu.ToggleVisible();
		}
	}

	public void setTitle(string s) {
		if (m_titleLabel) {
			m_titleLabel.text = s;
		}
	}

	public void rotationIcon(dhUIDropDownMenu.Status status) {
		if (m_rotationIconSprite) {
			// Keeps the x and y angles and sets z to 180 degrees while shown and 0 while hidden.
			m_rotationIconSprite.transform.localRotation = Quaternion.Euler(
				m_rotationIconSprite.transform.localEulerAngles.x, 
				m_rotationIconSprite.transform.localEulerAngles.y, 
				(status == dhUIDropDownMenu.Status.Show ? 180.0f : 0.0f));
		}

	}
}
