/*
 * Shows a current/max value as text and as a progress bar fill.
 */
using UnityEngine;
 
public class dhUILabelProgressBar : MonoBehaviour 
{
	public UILabel m_valueLabel;
	public UIProgressBar m_progressBar;

	public void ShowUI(float current, int max)
	{
		if(m_valueLabel) {
			// The label truncates current, so 3.9 shows as 3; the bar uses float division, so 3 of
			// 4 fills 0.75.
			m_valueLabel.text = string.Format("{0}/{1}", (int)current, max);
		}
		if(m_progressBar) {
			m_progressBar.Set(current / max);
		}
	}
}
