/*
 * Draws one trophy marker on the time attack timer bar. SetPositionX places the marker and Select
 * turns on its highlight. Off dims it when its goal time is passed, and Clear restores its normal
 * look.
 */
using UnityEngine;

public class TimeAttackTimerTrophyCell : RHMonoBehaviour
{
	public UISprite				m_bgSprite;
	public UILabel				m_label;

	public GameObject			m_selectObject;

	/// <summary>
	/// Only x changes; y and z keep their current values.
	/// </summary>
	public void SetPositionX(float x)
	{
		Vector3 position = cacheTransform.localPosition;
		position.x = x;
		cacheTransform.localPosition = position;
	}

	public void Select()
	{
		if(m_selectObject)
		{
			m_selectObject.SetActive(true);
		}
	}

	public void Off()
	{
		if(m_selectObject)
		{
			m_selectObject.SetActive(false);
		}

		Util.SetUISpriteFileName(m_bgSprite, "icon_time_attack_trophy_off", true);
		
		if(m_label)
		{
			m_label.color = Color.white;
		}
	}

	public void Clear()
	{
		if(m_selectObject)
		{
			m_selectObject.SetActive(false);
		}

		Util.SetUISpriteFileName(m_bgSprite, "icon_time_attack_trophy", true);

		if(m_label)
		{
			m_label.color = Color.black;
		}
	}
}
