/*
 * Fades the UITexture's alpha over `time` seconds and then runs a one-shot callback. FadeIn goes
 * from alpha 0 to 1 and FadeOut from 1 to 0. Both do nothing without m_texture; otherwise they
 * store the callback, activate the object and start the Fade coroutine. After a fade out, onFinish
 * also deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class dhFadeManager : MonoBehaviour {
	public UITexture m_texture;
	public float time = 1.2f;
	
	private System.Action m_callback;
	private GameObject m_gameObejct;
	private float to;
	private float from;
	private bool isFadeOut;
	
	/// <summary>
	/// `to` is the starting alpha and `from` the ending one. For example, with time 1.2, t at 0.6
	/// gives the midpoint 0.5.
	/// </summary>
	private IEnumerator Fade() {
		m_texture.color = new Color(m_texture.color.r, m_texture.color.g, m_texture.color.b, to);
		
		for (float t = 0f; t < time; t += Time.deltaTime) {
			float f = Mathf.Lerp(to, from, t / time);
			
			m_texture.color = new Color(m_texture.color.r, m_texture.color.g, m_texture.color.b, f);
			yield return null;
		}
		
		onFinish();
	}
	
	public void FadeIn(System.Action callback) {
		if (m_texture) {
			isFadeOut = false;
			m_callback = callback;
			to = 0f;
			from = 1f;
			if(null == m_gameObejct)
			{
				m_gameObejct = gameObject;
			}
			m_gameObejct.SetActive(true);
			StartCoroutine("Fade");
		}
	}
	
	public void FadeOut(System.Action callback) {
		if (m_texture) {
			isFadeOut = true;
			m_callback = callback;
			to = 1f;
			from = 0f;
			if(null == m_gameObejct)
			{
				m_gameObejct = gameObject;
			}
			m_gameObejct.SetActive(true);
			StartCoroutine("Fade");
		}
	}
	
	public void onFinish() {
		if (isFadeOut) {
			gameObject.SetActive(false);
		}

		// The callback is cleared before it is called, so a callback that starts another fade
		// keeps the new callback it sets.
		var call = m_callback;
		m_callback = null;

		if (null == call)
			return;

		call();
	}
}
