/*
 * Lines up the active entries of AlignItems side by side along local x, along local y, or both,
 * with a fixed gap between neighbours. OnEnable and all SetAllign overloads end in the
 * three-argument SetAllign, which starts the LateSetAlign coroutine. The coroutine waits until the
 * end of the frame, rebuilds m_activeAlignItems, and sums the active sizes. It then writes each
 * item's localPosition on the enabled axes, leaving the other coordinates unchanged. Every item,
 * active or not, gets alignTools pointed back at this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlignTools : RHMonoBehaviour {
	public enum Align
	{
		Left,
		Right,
		Center
	}

	/// <summary>
	/// Used whenever an overload is called without an explicit alignment, including on every
	/// enable.
	/// </summary>
	public Align defaultAlign;
	/// <summary>
	/// Each enabled axis is laid out on its own, so with both flags set items step diagonally.
	/// </summary>
	public bool alignVerticle;

	public List<AlignItem> AlignItems = new List<AlignItem> ();

	/// <summary>
	/// Default gap between neighbouring items' edges, not a border around the group.
	/// </summary>
	public float margin = 30f;

	public bool alignHorizontal = true;

	private float m_leftPosition;
	private float m_rightPosition;

	/// <summary>
	/// Scratch list, cleared and refilled on every layout pass, in AlignItems order.
	/// </summary>
	private List<AlignItem> m_activeAlignItems = new List<AlignItem> ();
	private bool m_inited;
	/// <summary>
	/// Records the gap used by the most recent pass.
	/// </summary>
	private float m_interval;

	public void OnEnable ()
	{
		SetAllign (defaultAlign, margin);
	}

	public void SetAllign ()
	{
		SetAllign (defaultAlign, margin);
	}

	public void SetAllign (Align type)
	{
		SetAllign (type, margin);
	}

	IEnumerator LateSetAlign (Align type, float interval, bool isUniform = false)
	{
		// SetAllign returns before anything moves; Width and Height are read only after this
		// yield.
		yield return new WaitForEndOfFrame ();

		//모든 간격값을 동일하게 가져간다
		float totalWidth = 0f;
		float totalHeight = 0f;
		m_interval = (interval);

		m_activeAlignItems.Clear ();
		// Inactive items are skipped for layout and totals but still receive alignTools below.
		for (int i = 0; i < AlignItems.Count; ++i) {
			if (AlignItems [i].IsActive) {
				m_activeAlignItems.Add (AlignItems [i]);
				totalWidth += AlignItems [i].Width;
				totalHeight += AlignItems [i].Height;	
			}
			AlignItems [i].alignTools = this;
		}

		int activeCount = m_activeAlignItems.Count;

		// With no active items nothing is moved.
		if (activeCount == 0)
			yield break;
		
		switch (type) {
		case Align.Left:
			if (alignHorizontal) {
				// Left anchors the first item's edge at 0 and grows positive; widths 100 and 50
				// with gap 10 give centres 50 and 50+75+10=135.
				float tempLeft = m_activeAlignItems [0].Width / 2;
				m_activeAlignItems [0].cachedTransform.localPosition = new Vector3 (tempLeft, m_activeAlignItems [0].cachedTransform.localPosition.y, m_activeAlignItems [0].cachedTransform.localPosition.z);
				for (int i = 1; i < activeCount; ++i) {
					
					tempLeft += (m_activeAlignItems [i - 1].Width + m_activeAlignItems [i].Width) / 2 + (interval);
					m_activeAlignItems [i].cachedTransform.localPosition = new Vector3 (tempLeft, m_activeAlignItems [i].cachedTransform.localPosition.y, m_activeAlignItems [i].cachedTransform.localPosition.z);

				}
			}
			if (alignVerticle) {
				// Same stacking on y, first item's lower edge at 0, later items above it.
				float tempLeft = m_activeAlignItems [0].Height / 2;
				m_activeAlignItems [0].cachedTransform.localPosition = new Vector3 (m_activeAlignItems [0].cachedTransform.localPosition.x, tempLeft, m_activeAlignItems [0].cachedTransform.localPosition.z);
				for (int i = 1; i < activeCount; ++i) {
					tempLeft += (m_activeAlignItems [i - 1].Height + m_activeAlignItems [i].Height) / 2 + (interval);
					m_activeAlignItems [i].cachedTransform.localPosition = new Vector3 (m_activeAlignItems [i].cachedTransform.localPosition.x, tempLeft, m_activeAlignItems [i].cachedTransform.localPosition.z);
				}
			}
			break;
		case Align.Center:
			if (alignHorizontal) {
				// Starts at minus half the whole span including gaps; widths 100 and 50 with gap
				// 30 give span 180, first centre -90+50=-40, second -40+75+30=65, so the row
				// covers -90..90.
				float tempLeft = -(totalWidth + (interval) * (Mathf.Max (0, activeCount - 1))) / 2;
				tempLeft += m_activeAlignItems [0].Width / 2;
				m_activeAlignItems [0].cachedTransform.localPosition = new Vector3 (tempLeft, m_activeAlignItems [0].cachedTransform.localPosition.y, m_activeAlignItems [0].cachedTransform.localPosition.z);
				
				for (int i = 1; i < activeCount; ++i) {
					tempLeft += (m_activeAlignItems [i - 1].Width + m_activeAlignItems [i].Width) / 2 + (interval);
					m_activeAlignItems [i].cachedTransform.localPosition = new Vector3 (tempLeft, m_activeAlignItems [i].cachedTransform.localPosition.y, m_activeAlignItems [i].cachedTransform.localPosition.z);
				}
			}

			if (alignVerticle) {
				float tempLeft = -(totalHeight + (interval) * (Mathf.Max (0, activeCount - 1))) / 2;
				tempLeft += m_activeAlignItems [0].Height / 2;
				m_activeAlignItems [0].cachedTransform.localPosition = new Vector3 (m_activeAlignItems [0].cachedTransform.localPosition.x, tempLeft, m_activeAlignItems [0].cachedTransform.localPosition.z);
				
				for (int i = 1; i < activeCount; ++i) {
					tempLeft += (m_activeAlignItems [i - 1].Height + m_activeAlignItems [i].Height) / 2 + (interval);
					m_activeAlignItems [i].cachedTransform.localPosition = new Vector3 (m_activeAlignItems [i].cachedTransform.localPosition.x, tempLeft, m_activeAlignItems [i].cachedTransform.localPosition.z);
				}
			}
			break;
		case Align.Right:
			if (alignHorizontal) {
				// Right works backwards from the last item, whose far edge sits at 0; a last width
				// of 50 puts it at -25, and a previous width of 100 with gap 30 puts that one at
				// -25-75-30=-130.
				float tempLeft = -m_activeAlignItems [m_activeAlignItems.Count - 1].Width / 2;
				m_activeAlignItems [m_activeAlignItems.Count - 1].transform.localPosition = new Vector3 (tempLeft, m_activeAlignItems [m_activeAlignItems.Count - 1].cachedTransform.localPosition.y, m_activeAlignItems [m_activeAlignItems.Count - 1].cachedTransform.localPosition.z);
				for (int i = m_activeAlignItems.Count - 2; i > -1; --i) {
					tempLeft -= (m_activeAlignItems [i + 1].Width + m_activeAlignItems [i].Width) / 2 + (interval);
					m_activeAlignItems [i].cachedTransform.localPosition = new Vector3 (tempLeft, m_activeAlignItems [i].cachedTransform.localPosition.y, m_activeAlignItems [i].cachedTransform.localPosition.z);
				}
			}

			if (alignVerticle) {
				// Vertical counterpart: the last item's upper edge sits at y=0 and earlier items
				// go further down.
				float tempLeft = -m_activeAlignItems [m_activeAlignItems.Count - 1].Height / 2;
				m_activeAlignItems [m_activeAlignItems.Count - 1].cachedTransform.localPosition = new Vector3 (m_activeAlignItems [m_activeAlignItems.Count - 1].cachedTransform.localPosition.x, tempLeft, m_activeAlignItems [m_activeAlignItems.Count - 1].cachedTransform.localPosition.z);
				for (int i = m_activeAlignItems.Count - 2; i > -1; --i) {
					tempLeft -= (m_activeAlignItems [i + 1].Height + m_activeAlignItems [i].Height) / 2 + (interval);
					m_activeAlignItems [i].cachedTransform.localPosition = new Vector3 (m_activeAlignItems [i].cachedTransform.localPosition.x, tempLeft, m_activeAlignItems [i].cachedTransform.localPosition.z);
				}
			}
			break;
		}
	}

	public void SetAllign (Align type, float interval, bool isUniform = false)
	{
		// Coroutines cannot start on an inactive object, so calls made then do nothing; the next
		// OnEnable lays out again with defaults.
		if (gameObject.activeInHierarchy) {
			StartCoroutine (LateSetAlign (type, interval, isUniform));
		}
	}
}
