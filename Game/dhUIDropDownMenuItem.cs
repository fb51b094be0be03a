/*
 * One entry of a dhUIDropDownMenu. Show sets the selected flag and check icon, and a click sends
 * Index and the title to the menu and then hides the menu.
 */
using UnityEngine;

public class dhUIDropDownMenuItem : MonoBehaviour {
	bool m_isSelected = false;
	public bool IsSelected
	{
		get
		{
			return m_isSelected;
		}
	}
	public int Index = 0;
	
	public UISprite m_checkIconSprite;
	public UILabel m_titleLabel;
	public dhUIDropDownMenu m_dhUIDropDownMenu;
	
	public virtual void Show(bool selected) {
		m_isSelected = selected;
		
		if (m_checkIconSprite) {
			m_checkIconSprite.gameObject.SetActive(selected);
		}
	}
	
	public void onClickButton() {
		if (m_dhUIDropDownMenu) 
		{
			// A missing title label sends an empty title.
			m_dhUIDropDownMenu.selectButton (Index, (null == m_titleLabel) ? string.Empty : m_titleLabel.text);
			m_dhUIDropDownMenu.Hide();
		}
	}
}
