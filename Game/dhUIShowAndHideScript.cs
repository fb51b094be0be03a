/*
 * Fades every alpha tween in and slides the position tween from 40 units below into place when
 * shown; hiding fades them out and slides on 40 units above, and FinishedCallback hides one second
 * later.
 */
using UnityEngine;

public class dhUIShowAndHideScript : MonoBehaviour
{
	public TweenAlpha[] m_tweenAlphas;
	public dhTweenPosition m_tweenPosition;


	public void Show()
	{
		gameObject.SetActive(true);

		foreach(TweenAlpha anim in m_tweenAlphas) {
			anim.PlayForward();
		}

		if(m_tweenPosition) {
			m_tweenPosition.from = new Vector3(0, -40, 0);
			m_tweenPosition.to = Vector3.zero;

			m_tweenPosition.Play();
		}
	}

	public void Hide()
	{
		foreach(TweenAlpha anim in m_tweenAlphas) {
			anim.PlayReverse();
		}

		if(m_tweenPosition) {
			m_tweenPosition.from = Vector3.zero;
			m_tweenPosition.to = new Vector3(0, 40, 0);

			m_tweenPosition.Play();
		}
	}

	public void FinishedCallback()
	{
		Invoke ("Hide", 1f);
	}
}
