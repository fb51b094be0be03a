/*
 * Plays a set of UITweeners together, from their start, once a delay has passed (the start
 * countdown animations of the race scenes).
 */
using System.Collections;
using UnityEngine;

public class TweenAnimations : MonoBehaviour
{
	public UITweener[] m_tweeners;

	public void Play(float delay)
	{
		StopAllCoroutines();
		StartCoroutine(play(delay));
	}

	IEnumerator play(float delay)
	{
		yield return new WaitForSeconds(delay);

		for (int i = 0; i < m_tweeners.Length; ++i)
		{
			if (m_tweeners[i])
			{
				m_tweeners[i].ResetToBeginning();
				m_tweeners[i].PlayForward();
			}
		}
	}
}
