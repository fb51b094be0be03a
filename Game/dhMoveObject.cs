/*
 * Slides a dhTweenPosition between three preset local positions over m_duration seconds. Left and
 * Right move the tween's transform to the start point, set from and to, and play. With isHide the
 * panel leaves the centre toward that side; otherwise it enters the centre from the opposite side.
 */
using UnityEngine;

public class dhMoveObject : MonoBehaviour {
	public dhTweenPosition m_dhTweenPosition;
	public Vector3 m_leftPosition = new Vector3(-547f, 0, 0);
	public Vector3 m_centerPosition = Vector3.zero;
	public Vector3 m_rightPosition = new Vector3(547f, 0, 0);
	public Vector2 m_panelSize = new Vector2(508, 0);
	public float m_duration = 0.25f;

	System.Action finishCallback;

	/// <summary>
	/// The callback is stored on the tween, so it stays set for every later move until replaced.
	/// </summary>
	public void setMoveFinishCallback(System.Action callback) {
		if(m_dhTweenPosition)
		{
			m_dhTweenPosition.finishCallback = callback;
		}
	}

	public void Left(bool isHide) {
		if(m_dhTweenPosition)
		{
			m_dhTweenPosition.transform.localPosition = isHide ? m_centerPosition : m_rightPosition;
			m_dhTweenPosition.from = isHide ? m_centerPosition : m_rightPosition;
			m_dhTweenPosition.to = isHide ? m_leftPosition : m_centerPosition;
			m_dhTweenPosition.duration = m_duration;
			m_dhTweenPosition.Play();
		}
	}
	
	public void Right(bool isHide) {
		if(m_dhTweenPosition)
		{
			m_dhTweenPosition.transform.localPosition = isHide ? m_centerPosition : m_leftPosition;
			m_dhTweenPosition.from = isHide ? m_centerPosition : m_leftPosition;
			m_dhTweenPosition.to = isHide ? m_rightPosition : m_centerPosition;
			m_dhTweenPosition.duration = m_duration;
			m_dhTweenPosition.Play();
		}
	}
}
