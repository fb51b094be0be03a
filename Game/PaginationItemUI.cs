/*
 * A page indicator whose selected state is kept in m_selected and mirrored by showing or hiding
 * m_selectSprite.
 */
using UnityEngine;

public class PaginationItemUI : MonoBehaviour
{
	public UISprite m_selectSprite;
	private bool m_selected = false;
	
	public bool isSelect {
		get {
			return m_selected;
		}
	}
	
	public void Show(bool selected){
		m_selected = selected;
		updateSelectSprite ();
	}
	
	public void Select(){
		m_selected = true;
		updateSelectSprite ();
	}
			   
	public void Unselect(){
		m_selected = false;
		updateSelectSprite ();
	}
	
	/// <summary>
	/// Without a sprite, only the flag changes.
	/// </summary>
	private void updateSelectSprite(){
		if ( m_selectSprite )
			m_selectSprite.gameObject.SetActive(m_selected);
	}
}
