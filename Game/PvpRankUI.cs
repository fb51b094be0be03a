/*
 * Fills a ranking row with rank badge, rank number, nickname and trophy count; Show reactivates
 * the row first, so a hidden row reappears on each call.
 */
using UnityEngine;

public class PvpRankUI : RHMonoBehaviour
{
	public UISprite m_iconSprite;
	public UILabel m_valueLabel;
	public AlignTools m_alignTools;
	
	public UILabel m_nickNameLabel;
	public UILabel m_trophyLabel;
	
	public void Show(int rank, string nickname, int trophy)
	{
		cacheGameObject.SetActive(true);
		
		if(m_iconSprite)
		{
			// The badge shows only for ranks below 4: rank 2 uses icon_pvp_ranking_2, while rank 5
			// hides it.
			m_iconSprite.cachedGameObject.SetActive(4 > rank);
			
			if(4 > rank)
				m_iconSprite.spriteName = string.Format("icon_pvp_ranking_{0}", rank);
		}
		
		if(m_valueLabel)
			m_valueLabel.text = (0 != rank ? string.Format("{0}", rank) : "-");
		
		if(m_alignTools)
			m_alignTools.SetAllign();
		
		if(m_nickNameLabel)
			m_nickNameLabel.text = nickname;
		
		if(m_trophyLabel)
			m_trophyLabel.text = string.Format("{0:#,##0}", trophy);
	}
	
	public void Hide()
	{
		cacheGameObject.SetActive(false);
	}
}
