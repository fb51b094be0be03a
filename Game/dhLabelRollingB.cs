/*
 * Counts a label from m_preValue toward m_value in Update, formatting through StringFormat.
 * m_preValue moves to the target only when a run finishes. Show(value) therefore restarts from the
 * last finished value, while Show(startValue, value) sets the start first.
 */
using UnityEngine;

public class dhLabelRollingB : MonoBehaviour {
	public float Speed = 1f;
	public string StringFormat = "{0}";
	
	bool isPlay;
	long m_value;
	long m_preValue;
	double m_increment;
	
	public UILabel m_label;

	public void Show(long startValue, long value) {
		m_preValue = startValue;
		Show (value);
	}

	public void Show(long value) {
		m_value = value;
		m_increment = 0;
		isPlay = true;
	}
	
	void Update() {
		if (!isPlay) {
			return;
		}
		
		long increment = m_value - m_preValue;
		
		// Adds Speed × 0.75 of the whole difference per second. For example, a difference of 100
		// at Speed 1 gains 75 per second and finishes after about 1.33 s.
		m_increment += increment * System.Convert.ToDouble (Speed * Time.deltaTime * .75f);
		
		// Positive differences finish once the offset reaches the difference, and others use the
		// mirrored test. A zero difference finishes on the first frame.
		if (0 < increment) {
			if(increment > m_increment)			
			{
				if((bool)m_label)
				{
					m_label.text = string.Format (StringFormat, m_preValue + (long)m_increment);
				}
			}
			else
			{
				isPlay = false;
				m_increment = 0;
				m_preValue = m_value;
				if((bool)m_label)
				{
					m_label.text = string.Format (StringFormat, m_value);
				}
			}
		}
		else
		{
			if(increment < m_increment)
			{
				if((bool)m_label)
				{
					m_label.text = string.Format (StringFormat, m_preValue + (long)m_increment);
				}
			}
			else
			{
				isPlay = false;
				m_increment = 0;
				m_preValue = m_value;
				
				if((bool)m_label)
				{
					m_label.text = string.Format (StringFormat, m_value);
				}
			}
			
		}
	}
}
