/*
 * Shows one team buff in a UI slot: without a buff only the empty placeholder is visible, and with
 * one the icon and value label appear instead.
 */
using UnityEngine;

public class TeamBuffUI : RHMonoBehaviour {

	public GameObject m_emptyObject;
	public UISprite m_teamBuffIconSprite;
	public UILabel m_teamBuffValueLabel;

	public void Show( TeamBuff buff ) 
	{
		if( m_emptyObject )
		{
			m_emptyObject.SetActive( !buff );
		}

		if( m_teamBuffIconSprite )
		{
			m_teamBuffIconSprite.cachedGameObject.SetActive( buff );
		}

		if( m_teamBuffValueLabel )
		{
			m_teamBuffValueLabel.cachedGameObject.SetActive( buff );
		}

		if( buff )
		{
			Util.SetUISpriteFileName( m_teamBuffIconSprite, buff.TeamData.BuffIconFileName );
			if( m_teamBuffValueLabel )
			{
				// Rate is a fraction, so 0.125 shows as "12.5%"; the "0.#" format keeps at most
				// one decimal, so 0.1 shows as "10%".
				m_teamBuffValueLabel.text = string.Format( "{0:0.#}%", buff.Skill.Rate * 100.0f );
			}
		}
	}

}
