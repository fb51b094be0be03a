/*
 * Shows the scores before and after a match and the change, coloring the current score and arrows
 * by whether it went up.
 */
using UnityEngine;

public class PvpTrophyUI : MonoBehaviour
{
	Color[] m_labelColors = new Color[] {Util.hexToColor("ec4943"), Util.hexToColor("0ffffc")};
	string[] m_arrowNames = new string[] {"arrow_pvp", "arrow_level"};
	
	public UILabel m_preScoreLabel;
	public UILabel m_currentScoreLabel;
	public UILabel m_varScoreLabel;
	
	public UISprite[] m_arrowSprites;
	
	public void Show(int preScore, int currentScore)
	{
		int varScore = currentScore - preScore;
		// Only a positive change counts as an increase: 1200 to 1185 gives -15 and uses index 0,
		// and so does no change.
		bool increase = 0 < varScore;
		if(m_currentScoreLabel)
			m_currentScoreLabel.color = m_labelColors[increase ? 1 : 0];

		for(int i = 0; i < m_arrowSprites.Length; i++)
			Util.SetUISpriteFileName(m_arrowSprites[i], m_arrowNames[increase ? 1 : 0], true);

		if(m_varScoreLabel)
			m_varScoreLabel.text = string.Format("{0}", varScore);
		
		if(m_preScoreLabel)
			m_preScoreLabel.text = string.Format("{0}", preScore);
		
		if(m_currentScoreLabel)
			m_currentScoreLabel.text = string.Format("{0}", currentScore);
	}
}
