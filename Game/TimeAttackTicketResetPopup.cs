/*
 * Lets the player reset time attack tickets for a price, with a daily limit on resets. Refresh
 * shows the reset count and price and disables the button at the limit. A successful click logs
 * analytics, resets the league manager and closes the popup. If the reset fails, a shop popup
 * opens, and Refresh runs again after the shop closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeAttackTicketResetPopup : PopupUI
{
	public UILabel		m_descLabel;

	public dhUIButton	m_button;

	void Start ()
	{
		List<UILabel> langLabelList = UnityProxy.FindComponents<UILabel>(gameObject);
		LanguageHelper.AddonLanguageExt(langLabelList);

		Refresh();
	}
	
	public override void Refresh()
	{
		base.Refresh();

		if(m_descLabel)
		{
			// The limit is passed twice around the count, so with a limit of 3 and 1 reset used
			// the arguments are (3, 1, 3).
			m_descLabel.text		= string.Format(LangPack.Get("TimeAttackTicketResetPopupDesc_2"),  ConfigTable.TimeAttackTicketResetDayLimit, Wealth.Instance.TicketResetCount, ConfigTable.TimeAttackTicketResetDayLimit);
		}

		if(m_button)
		{
			m_button.SetValue(string.Format("{0}", ConfigTable.TimeAttackTicketResetPrice));
			m_button.Enabled = Wealth.Instance.TicketResetCount < ConfigTable.TimeAttackTicketResetDayLimit;
		}
	}

	public void onClick()
	{
		// Repeats the button's enable rule, so a click at the limit does nothing.
		if (Wealth.Instance.TicketResetCount >= ConfigTable.TimeAttackTicketResetDayLimit)
		{
			return;
		}

		if(Wealth.Instance.ResetTimeAttackTicket())
		{
			if(DH_Singleton<AnalyticsManager>.Instance.isValid("cash_timeattack_reset"))
			{
				DH_Singleton<AnalyticsManager>.Instance.Set(AnalyticsDateType.DailyCount, "cash_timeattack_reset");
			}

			DH_Singleton<TimeAttackLeagueManager>.Instance.Reset();
			
			OnClickOK();
		}
		else
		{
			ShopInducePopupData temp = new ShopInducePopupData(LangPack.Get("ShopInducePopupDescCash"));
			
			PopupUI.ShowPopup(PopupType.ShopInducePopup, temp, delegate() {

				ShopPopupData popupData = new ShopPopupData(ShopTabMenu.Other);
				
				MRUtil.ShowShopPopup(popupData, delegate() {
					
					Refresh();
					
				});
			});
		}
	}
}
