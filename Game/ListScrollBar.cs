/*
 * Moves the scroll bar thumb along one local axis so its offset from the parent's center reflects
 * a 0–1 scroll value.
 */
using UnityEngine;

public class ListScrollBar : MonoBehaviour {
	public enum ScrollDir
	{
		Horizontal = 0
		,Vertical
	}

	public ScrollDir scrollDir = ScrollDir.Vertical;
	
	public float scrollLength = 50f;

	Transform m_cachedTransform;
	public Transform cachedTransform
	{
		get {
			if (m_cachedTransform == null)
			{
				m_cachedTransform = transform;
			}
			
			return m_cachedTransform;
		}
	}

	// Set Scroll Bar Value
	// value is 0 - 1
	public void SetValue(float value)
	{
		float pos = 0f;

		// Maps 0 to +scrollLength/2 and 1 to −scrollLength/2 linearly: with length 50, 0.25 gives
		// 12.5 and 0.75 gives −12.5.
		if (value < 0.5f)
		{
			pos = (scrollLength / 2f) * (1 - value / 0.5f);
		}
		else
		{
			pos = ((-scrollLength) / 2f) * ((value - 0.5f) / 0.5f);
		}

		if (scrollDir == ScrollDir.Horizontal)
		{
			cachedTransform.localPosition = new Vector3(pos, 0, 0);
		}
		else
		{
			cachedTransform.localPosition = new Vector3(0, pos, 0);
		}
	}
}
