/*
 * PVP start screen. The player builds a deck in SelectMinicarUI. onClickStart then chains a time
 * check, deck upload, enemy search and ticket or ad payment. After that, startGame asks the server
 * to begin and hands the chosen deck and enemy to OnStart. While the player picks, other inventory
 * cells with the same team and character as a deck car are covered.
 */
using UnityEngine;
using System.Collections.Generic;

public class PvpStartPopup : PopupUI
{
	public SelectMinicarUI m_selectMinicarUI;
	public dhUIButton m_startButton;
	
	/// <summary>
	/// Receives the selected deck by slot and the matched enemy once the server confirms the start.
	/// </summary>
	public System.Action<Dictionary<int, Car>, PvpUser> OnStart;
	
	public override void SetPopupInfo( PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
	{	
		if(m_selectMinicarUI)
		{
			m_selectMinicarUI.Init(Config.PVP_GOALS);
			
			m_selectMinicarUI.OnChangeDeckCar = (int index, Car selectCar, Car preCar) =>
			{
				// Uncovering runs before covering, so when both cars share team and character the
				// other cells end up covered.
				if(preCar)
				{
					List<SelectMinicarInventoryCell> cells = m_selectMinicarUI.GetInventoryCells(preCar.Data.TeamID - 1, preCar.Data.CharacterID);
					for(int i = 0; i < cells.Count; i++)
					{
						if(cells[i].Car != preCar)
						{
							PvpStartInventoryCell pvpCell = cells[i] as PvpStartInventoryCell;
							if(pvpCell)
								pvpCell.SetCoverVisible(false);
						}
					}
				}
				
				if(selectCar)
				{
					List<SelectMinicarInventoryCell> cells = m_selectMinicarUI.GetInventoryCells(selectCar.Data.TeamID - 1, selectCar.Data.CharacterID);
					for(int i = 0; i < cells.Count; i++)
					{
						if(cells[i].Car != selectCar)
						{
							PvpStartInventoryCell pvpCell = cells[i] as PvpStartInventoryCell;
							if(pvpCell)
								pvpCell.SetCoverVisible(true);
						}
					}
				}
			};
		}
		
		UI_Singleton<BuffThumbnailUI>.Instance.Clear();
		
		Refresh();
		
		base.SetPopupInfo( popupType, popupData, okAction, cancelAction, param);
	}
	
	public override void Refresh()
	{
		base.Refresh();
		
		// Re-evaluated on each Refresh, so the button follows the ticket state.
		if(m_startButton)
			m_startButton.Enabled = Wealth.Instance.ValidPvpTicket;
	}
	
	private void startGame(PvpUser enemy)
	{
		// Does nothing unless the enemy deck decodes from its PvpInfo.
		if(enemy && null != enemy.GetDeck())
		{
			MRWWW.instance.Send(Config.URL_PVP_START, new Dictionary<string, object>(), (bool success, JSONObject json) => {
				// The start counts only when success is true and result.ok equals 1; any other
				// reply leaves the popup open with no message.
				if(success && null != json && null != json.Get("success") && json.GetBoolean("success") && null != json.Get("result"))
				{
					JSONObject result = json.GetJSONObject("result");
					if(null != result && null != result.Get("ok") && 1 == result.GetInt("ok"))
					{
						if(null != OnStart && m_selectMinicarUI)
							OnStart(m_selectMinicarUI.GetSelectDecks, enemy);
						
						// Closes through the base OK handling after OnStart has received the deck.
						OnClickOK();
					}
				}
			});
		}
	}
	
	public void onClickStart()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);
		
		// At least 3 valid deck slots are required; with fewer, nothing happens.
		if(m_selectMinicarUI && 3 <= m_selectMinicarUI.GetValidCount())
		{
			MRUtil.ValidPvpTime(true, (bool pvpTimeSuccess) => {
				if(pvpTimeSuccess)
				{
					// Uploads the player's deck, buffs and team buff before the enemy search runs.
					MRUtil.SetPvpInfo(MRUtil.CreatePvpInfoB(m_selectMinicarUI.GetSelectDecks, DH_Singleton<BuffManager>.Instance, m_selectMinicarUI.TeamBuff), (bool success) => {
						if(success)
						{
							MRUtil.PvpFindEnemy(PvpManager.PVP_SCORE, true, (bool findEnemySuccess, PvpUser enemy) => {
								if(findEnemySuccess && null != enemy)
								{
									// A ticket is spent when one is available; otherwise a
									// rewarded video stands in, and startGame runs only if the ad
									// succeeds.
									if(Wealth.Instance.ValidPvpTicket)
									{
										if(Wealth.Instance.UsePvpTicket(1))
										{
											startGame(enemy);
										}
										else
										{
											UI_Singleton<AlertManager>.Instance.Show(AlertType.Warning, LangPack.Get("AlertWarningLackPvpTicket"));
										}
									}
									else
										UI_Singleton<AdvertisementManager>.Instance.ShowRewardBasedVideo(11, (bool adSuccess) => {
											if(adSuccess)
											{
												startGame(enemy);
											}
										});
								}
								else
								{
									UI_Singleton<AlertManager>.Instance.Show(AlertType.Warning, LangPack.Get("PvpFindEnemyFailDesc"));
								}
							});
						}
						else
						{
							UI_Singleton<AlertManager>.Instance.Show(AlertType.Warning, LangPack.Get("ServerConnectFail"));
						}
					});
				}
			});
		}
	}
	
	public void onClickBack()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);
		
		SceneTransitionManager.TransitionGameScene();
	}
	
	public void onClickRewardInfo()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);
		
		PopupUI.ShowPopup(PopupType.PvpRankingRewardInfoPopup, null, null, null, true);
	}
}
