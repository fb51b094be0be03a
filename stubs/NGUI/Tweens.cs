// Stands in for NGUI: UITweener and the tweens (TweenPosition, TweenAlpha, TweenScale, TweenFill, TweenWidth, TweenHeight, TweenTransform), and SpringPanel.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float delay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float m_factor;
	float m_delayLeft;
	bool m_forward = true;
	bool m_begun;

	// Puts the tweened value at the given point between from (0) and to (1).
	protected abstract void Sample (float factor);

	public void AddOnFinished (EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

	public void Play (bool forward)
	{
		m_forward = forward;
		enabled = true;
	}

	public void PlayForward () { Play(true); }
	public void PlayReverse () { Play(false); }

	public void ResetToBeginning ()
	{
		m_begun = false;
		m_factor = m_forward ? 0f : 1f;
		Sample(m_factor);
	}

	void Update ()
	{
		if (!m_begun)
		{
			m_begun = true;
			m_delayLeft = delay;
		}
		if (m_delayLeft > 0f)
		{
			m_delayLeft -= Time.deltaTime;
			return;
		}
		// Progress here is linear in Time.deltaTime: this stub has no animation curve, ease method
		// or loop style, and it follows Time.timeScale, which NGUI's tweens ignore by default.
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		m_factor = Mathf.Clamp01(m_factor + (m_forward ? step : -step));
		Sample(m_factor);
		if (m_forward ? m_factor >= 1f : m_factor <= 0f)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Transform cachedTransform { get { return transform; } }

	protected override void Sample (float f) { cachedTransform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample (float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample (float f)
	{
		// Only a UIRect is faded here, while NGUI's TweenAlpha also fades a SpriteRenderer or a
		// renderer's material.
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = Mathf.Lerp(from, to, f);
	}
}

public class TweenFill : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample (float f)
	{
		UIBasicSprite sprite = GetComponent<UIBasicSprite>();
		if (sprite != null) sprite.fillAmount = Mathf.Lerp(from, to, f);
	}
}

public class TweenWidth : UITweener
{
	public int from;
	public int to;

	protected override void Sample (float f)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.width = Mathf.RoundToInt(Mathf.Lerp(from, to, f));
	}
}

public class TweenHeight : UITweener
{
	public int from;
	public int to;

	protected override void Sample (float f)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.height = Mathf.RoundToInt(Mathf.Lerp(from, to, f));
	}
}

public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	protected override void Sample (float f)
	{
		// Nothing moves here unless both ends are set, while NGUI tweens from the starting pose
		// when from is null.
		if (from == null || to == null) return;
		Transform t = transform;
		t.position = from.position + (to.position - from.position) * f;
		t.rotation = Quaternion.Slerp(from.rotation, to.rotation, f);
		t.localScale = from.localScale + (to.localScale - from.localScale) * f;
	}
}

// Moves a scroll panel towards a target local position, shifting its clip offset the other way.
public class SpringPanel : MonoBehaviour
{
	Vector3 m_target;
	float m_strength;

	public static SpringPanel Begin (GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.m_target = pos;
		sp.m_strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update ()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		float step = Mathf.Clamp01(m_strength * Time.deltaTime);
		Vector3 after = before + (m_target - before) * step;
		if (Vector3.Distance(after, m_target) < 0.01f)
		{
			after = m_target;
			enabled = false;
		}
		t.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = panel.clipOffset - new Vector2(after.x - before.x, after.y - before.y);
	}
}
