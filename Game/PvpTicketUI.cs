/*
 * Shows the PVP ticket count out of Config.CONST_MAX_PVP_TICKET and, while below the maximum, a
 * timer to the next ticket. It redraws on Wealth's ChangePvpTicket event while enabled and when
 * the timer ends, and it can move between two positions depending on whether the timer shows.
 */
using UnityEngine;


public class PvpTicketUI : RHMonoBehaviour
{
	public Vector3 m_normalPosition = Vector3.zero;
	public Vector3 m_timerPosition = Vector3.zero;

	public UILabel m_valueLabel;
	public TimerUI m_timerUI;

	[Header("Position")]
	public bool isChangePosition;

	void Start()
	{
		
		if(m_timerUI)
		{
			m_timerUI.setTextType(TimerUI.TextType.HHMMSS);
			m_timerUI.stopTimer();
			m_timerUI.Reset();
			// When the countdown ends, Wealth recomputes the tickets before the redraw, so the new
			// count is shown.
			m_timerUI.setFinishedCallback(delegate {
				
				Wealth.Instance.RefreshPvpTicket();
				Instance_ChangePvpTicket();
			});
		}
		
		// Start runs after OnEnable and the reset above cleared the timer, so this redraw restarts
		// it.
		Instance_ChangePvpTicket();
	}
	
	void OnEnable()
	{
		Wealth.Instance.ChangePvpTicket += Instance_ChangePvpTicket;
		Instance_ChangePvpTicket();
	}
	
	void OnDisable()
	{
		// Pairs with the subscription in OnEnable, so a disabled object gets no events and the
		// handler is not added twice.
		Wealth.Instance.ChangePvpTicket -= Instance_ChangePvpTicket;
	}

	void Instance_ChangePvpTicket ()
	{
		if(m_valueLabel)
			m_valueLabel.text = string.Format("{0}/{1}", Wealth.Instance.PvpTicket, Config.CONST_MAX_PVP_TICKET);
		
		if(m_timerUI)
		{
			m_timerUI.stopTimer();
			m_timerUI.Reset();
			
			if(Config.CONST_MAX_PVP_TICKET > Wealth.Instance.PvpTicket)
				m_timerUI.startTimer(Wealth.Instance.LastUsePvpTicketTime.AddHours(ConfigTable.PvpTicketIntervalHour),1.0f);
			
			m_timerUI.cacheGameObject.SetActive(Config.CONST_MAX_PVP_TICKET > Wealth.Instance.PvpTicket);
		}

		if(isChangePosition)
		{
			cacheTransform.localPosition = Config.CONST_MAX_PVP_TICKET <= Wealth.Instance.PvpTicket ? m_normalPosition : m_timerPosition;
		}
	}
	
	//===================================
	// Event Handling Methods
	//===================================
	
	public void onClickInfo()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);
		FaqDetailPopupData popupData = new FaqDetailPopupData(FaqTable.GetData(26));
		PopupUI.ShowPopup(PopupType.FaqDetailPopup, popupData, null, null, true);
	}
}
