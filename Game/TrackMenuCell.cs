/*
 * Plays a menu cell's position and width tweens again from the start when it is selected, and
 * shows or hides its in-use marker.
 */
using UnityEngine;

public class TrackMenuCell : MonoBehaviour 
{
	public TweenPosition 	m_tweenPosition;
	public TweenWidth		m_tweenWidth;
	public GameObject		m_useObject;
	public void Select()
	{
		if(m_tweenPosition)
		{
			m_tweenPosition.ResetToBeginning();
			m_tweenPosition.PlayForward();
		}
		if(m_tweenWidth)
		{
			m_tweenWidth.ResetToBeginning();
			m_tweenWidth.PlayForward();
		}
	}
	
	public void SetVisibleUse(bool b)
	{
		if(m_useObject)
		{
			m_useObject.SetActive(b);
		}
	}
}
