/*
 * Shows the time attack ticket count as "count/max" and, while below the maximum, a countdown to
 * the next ticket. The handler is subscribed to Wealth's ticket change event only while the object
 * is enabled. OnEnable and Start both redraw immediately. When the countdown ends, Wealth
 * refreshes the tickets before the redraw.
 */
using UnityEngine;

public class TimeAttackTicketUI : RHMonoBehaviour
{
	#region Inspector
	public UILabel				m_valueLabel;
	public TimerUI				m_timerUI;

	[Header("Position")]
	public bool					isChangePosition;
	public Vector3	m_normalPosition	= Vector3.zero;
	public Vector3	m_timerPosition		= Vector3.zero;
	#endregion Inspector

	void OnEnable()
	{
		// Paired with the removal in OnDisable, so re-enabling never stacks duplicate handlers.
		Wealth.Instance.ChangeTimeAttackTicket 			+= Instance_ChangeTimeAttackTicket;

		Instance_ChangeTimeAttackTicket();
	}

	void Start()
	{
		if(m_timerUI)
		{
			m_timerUI.setTextType(TimerUI.TextType.HHMMSS);
			m_timerUI.stopTimer();
			m_timerUI.Reset();
			m_timerUI.setFinishedCallback(() =>
			{
				Wealth.Instance.RefreshTimeAttackTicket();

				Instance_ChangeTimeAttackTicket();
			});
		}

		Instance_ChangeTimeAttackTicket();
	}

	void OnDisable()
	{
		Wealth.Instance.ChangeTimeAttackTicket 			-= Instance_ChangeTimeAttackTicket;
	}

	void Instance_ChangeTimeAttackTicket()
	{
		if(m_valueLabel)
		{
			m_valueLabel.text								= string.Format("{0}/{1}", Wealth.Instance.TimeAttackTicket, Config.CONST_MAX_TIME_ATTACK_TICKET);
		}

		if(m_timerUI)
		{
			m_timerUI.stopTimer();
			m_timerUI.Reset();
			if(Config.CONST_MAX_TIME_ATTACK_TICKET > Wealth.Instance.TimeAttackTicket)
			{
				// The target time is the last ticket use plus the interval in hours, so a last use
				// at 10:00 with a 2-hour interval counts down to 12:00.
				m_timerUI.startTimer(Wealth.Instance.LastUseTimeAttackTicketTime.AddHours(ConfigTable.TimeAttackTicketIntervalHour), 1f);
			}

			m_timerUI.cacheGameObject.SetActive(Config.CONST_MAX_TIME_ATTACK_TICKET > Wealth.Instance.TimeAttackTicket);
		}

		if(isChangePosition)
		{
			// At or above the maximum the normal position is used; below it, the timer position is
			// used.
			cacheTransform.localPosition = Config.CONST_MAX_TIME_ATTACK_TICKET <= Wealth.Instance.TimeAttackTicket ? m_normalPosition : m_timerPosition;
		}
	}

	public void onClickInfo()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		FaqDetailPopupData temp = new FaqDetailPopupData(FaqTable.GetData(14));
		PopupUI.ShowPopup(PopupType.FaqDetailPopup, temp);
	}
}
