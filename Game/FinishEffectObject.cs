/*
 * A pooled label that shows a wealth icon and amount at a position, then tweens it upward while
 * fading. Show moves it from Cache to Play and is ignored while it is already playing; Hide
 * deactivates it and returns it to Cache so it can be reused.
 */
using UnityEngine;

public class FinishEffectObject : RHMonoBehaviour
{
	#region Member Variable

	public AlignTools m_alignTools = null;
	public UISprite m_iconSprite = null;
	public UILabel m_valueLabel = null;
	public TweenAlpha[] m_tweenAlphas = null;
	public TweenPosition m_tweenPosition = null;
	public CommonStatus status = CommonStatus.Cache;

	#endregion

	#region Public Function

	public void Show(WealthType type, int id, int v, int additional, Vector3 pt)
	{
		if (status == CommonStatus.Play)
			return;

		status = CommonStatus.Play;
		cacheGameObject.SetActive(true);
		cacheTransform.position = pt;

		Util.SetUISpriteFileName(m_iconSprite, MRUtil.GetWealthIcon(type, id));
		if (m_valueLabel)
		{
			// When additional is 0 or less, only the value is shown; v=100 with additional=20
			// shows "100+20".
			m_valueLabel.text = additional <= 0 ? string.Format("{0}", v) : string.Format("{0}+{1}", v, additional);
		}

		if (m_alignTools)
		{
			m_alignTools.SetAllign();
		}

		if (m_tweenPosition)
		{
			// The tween goes from 30 to 80 units above the position just set, so every show starts
			// from its new spot.
			m_tweenPosition.from = cacheTransform.localPosition + new Vector3(0, 30);
			m_tweenPosition.to = cacheTransform.localPosition + new Vector3(0, 80);
			m_tweenPosition.ResetToBeginning();
			m_tweenPosition.PlayForward();
		}

		for (int i = 0; i < m_tweenAlphas.Length; i++)
		{
			m_tweenAlphas[i].ResetToBeginning();
			m_tweenAlphas[i].PlayForward();
		}
	}

	public void Hide()
	{
		cacheGameObject.SetActive(false);
		status = CommonStatus.Cache;
	}
	#endregion
}
