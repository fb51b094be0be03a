/*
 * A drop-down menu that shows or hides its content box and records the selected item index. The
 * "more" button toggles it and gets its icon rotated and title set; while open, that button can be
 * hidden. Items call selectButton and then Hide, and both ShowUI and Hide play the button sound.
 */
using UnityEngine;

public class dhUIDropDownMenu : MonoBehaviour {
	public GameObject m_moreButton;
	public GameObject m_contentBox;
	public dhUIDropDownMenuItem[] m_items;
	public dhUIDropDownMenuMoreItem m_moreOriginButton;
	public bool m_isHidingMoreButton = true;

	public enum Status {
		Show,
		Hide
	}
	
	/// <summary>
	/// The menu starts as Hide, so the first ToggleVisible shows it whatever the content box's
	/// actual active state.
	/// </summary>
	Status m_status = Status.Hide;
	int m_selectIndex = 0;
	public int SelectIndex
	{
		get
		{
			return m_selectIndex;
		}
		protected set
		{
			m_selectIndex = value;
		}
	}
	
	public delegate void dhUIDropDownDelegate(int index);
	dhUIDropDownDelegate m_selectCallback;
	
	public void setSelectCallback(dhUIDropDownDelegate callback) {
		m_selectCallback = callback;
	}

	void Start () {
		Debug.Log("=============dhUIDropDownMenu start ===============");
		if (m_moreButton) {
			// When m_moreButton is set, this replaces any inspector value. If the component is
			// absent, icon and title updates are skipped.
			m_moreOriginButton = m_moreButton.GetComponent<dhUIDropDownMenuMoreItem>();
		}

	}

	public void ShowUI() {
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, "btn_main");
		
		setVisible (true);
		m_status = Status.Show;
		
		if(m_moreOriginButton) {
			m_moreOriginButton.rotationIcon(m_status);
		}
	}
	
	public void Hide() {
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, "btn_main");
		setVisible (false);
		m_status = Status.Hide;
		
		if(m_moreOriginButton) {
			m_moreOriginButton.rotationIcon(m_status);
		}
	}
	
	public void ToggleVisible() {
		if (Status.Hide == m_status) {
			ShowUI();
		}
		else {
			Hide();
		}
	}
	
	/// <summary>
	/// Changes only active states; m_status and the icon change only through ShowUI and Hide.
	/// </summary>
	public void setVisible(bool visible) {
		if (m_isHidingMoreButton && m_moreButton) {
			m_moreButton.SetActive(!visible);
		}
		if (m_contentBox) {
			m_contentBox.SetActive(visible);
		}
	}
	
	public void setSelectString(string s) {
		if (m_moreOriginButton) {
			m_moreOriginButton.setTitle(s);
		}
	}
	
	public void selectButton(int index, string title) {
		// The index and title are stored before the callback, so SelectIndex already holds the new
		// index inside it. Reselecting the same index still fires the callback.
		m_selectIndex = index;
		
		setSelectString (title);
		
		if (m_selectCallback != null) {
			m_selectCallback(index);
		}
	}
}
