/*
 * Counts down to the weekly PVP reset, 30 minutes before the next Sunday from MRUtil converted to
 * local time, and picks a new target once that moment passes.
 */
using System;
using UnityEngine;

public class PvpResetTimeUI : MonoBehaviour
{
	public UILabel m_resetTimeLabel;

	DateTime m_resetDate;

	//===================================
	// UnityEngine Methods
	//===================================
	void Start()
	{
		m_resetDate = MRUtil.GetNextSundayDateTimeUTC().ToLocalTime().AddMinutes(-30);
	}
	
	void FixedUpdate()
	{
		if(!m_resetTimeLabel)
			return;
		
		TimeSpan ts = m_resetDate - DateTime.Now;
		if(0 < ts.TotalSeconds)
		{
			// Under one day, or at seven days or more, this shows HH:MM:SS of the time within the
			// day; otherwise it uses the localized day format, e.g. 2 days and 3 hours.
			if(1 > ts.TotalDays || 7 <= ts.TotalDays)
				m_resetTimeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
			else
				m_resetTimeLabel.text = string.Format( LangPack.Get( "PvpResetTimeDay") , (int)ts.TotalDays, ts.Hours, ts.Minutes, ts.Seconds);
		}
		else
		{
			m_resetDate = MRUtil.GetNextSundayDateTimeUTC().ToLocalTime().AddMinutes(-30);
		}
	}
}
