/*
 * Popup for browsing tracks, entering one, upgrading its gold and team-badge stats, and buying
 * paid track slots. Start links the menu so that menu index i shows track id i+1, and Refresh
 * redraws every panel from m_selectTrack. That browsed track is separate from TrackManager's
 * selected track until Enter is pressed. Each purchase handler spends currency through Wealth,
 * applies the upgrade, redraws and plays a Spine effect. When the spend fails, it opens a shop
 * prompt instead, and closing the shop calls Refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Lorneren;
using Spine.Unity;

public class TrackPopup : PopupUI
{
	[Header("Menu")]
	public TrackMenuCell[]			m_menuCells;
	public dhToggleButtonsB			m_menu;
	
	[Header("Name")]
	public dhHorizontalLabelAlign	m_nameAlign;
	public UILabel 					m_engNameLabel;
	public UILabel 					m_nameLabel;
	
	[Header("Track Slot")]
	public UILabel 					m_trackSlotLabel;
	public dhUIButton 				m_trackSlotButton;
	
	[Header("Upgrade")]
	public StatCell		m_goldStatCell;
	public StatCell		m_teamBadgeStatCell;

	public dhUIButton   m_goldButton;
	public dhUIButton   m_teamBadgeButton;
	
	public GameObject	m_upgradeContentObject;
	
	[Header("Content")]
	public dhUIButton	m_enterButton;
	public UITexture	m_trackTexture;
	
	[Header("Team")]
	public UILabel 		m_teamNameLabel;
	
	[Header("Lock")]
	public GameObject	m_lockObject;
	public UILabel 		m_lockLabel;
	public GameObject	m_lockDescObject;
	
    [Header("Other")]
    public UILabel 		m_trackBuffLabel;
    public UILabel		m_trackDescLabel;
    public GameObject	m_trackInfoObject;
    
	[Header("Effect")]
	public SkeletonAnimation m_goldEffectSpine;
	public SkeletonAnimation m_teamBadgeEffectSpine;
	public SkeletonAnimation m_trackSlotEffectSpine;
	
	[Header("Track Resistance")]
    public UISprite		m_trackResistanceIconSprite;
    public GameObject	m_trackResistanceContentObject;
    public UILabel 		m_trackResistanceContentLabel;

	/// <summary>
	/// The track being browsed; it can differ from TrackManager.selectTrack, which changes only in
	/// onClickEnter.
	/// </summary>
	Track m_selectTrack;

	public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
	{
		// Effects get one above the popup's low depth before the base setup runs, so they sort
		// above its contents.
		Util.SetSpineDepth(m_goldEffectSpine, LowDepth + 1);
		Util.SetSpineDepth(m_teamBadgeEffectSpine, LowDepth + 1);
		Util.SetSpineDepth(m_trackSlotEffectSpine, LowDepth + 1);
		
		base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
	}

	void Start()
	{
		List<UILabel> list = UnityProxy.FindComponents<UILabel>(gameObject);
		LanguageHelper.AddonLanguageExt(list);
		
		if(m_menu)
		{
			if(TrackManager.Instance.selectTrack)
			{
				// Menu indexes start at 0 and track ids start at 1, so track id 3 is menu index 2.
				m_menu.SetSelectIndex(TrackManager.Instance.selectTrack.Data.id - 1);
			}
			m_menu.OnChange = delegate(int index){
				SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "select_track", false);
				// A menu index with no matching cell still switches the track, but plays no cell
				// animation.
				if(index < m_menuCells.Length)
				{
					m_menuCells[index].Select();
				}
				// GetTrack returns null for an id with no track, and Refresh then treats the popup
				// as locked.
				m_selectTrack = TrackManager.Instance.GetTrack(index + 1);
				Refresh();
			};
		}
		
		m_selectTrack = TrackManager.Instance.selectTrack;
		if(m_selectTrack)
		{
			for (int i = 0; i < m_menuCells.Length; i++)
			{
				// The in-use marker goes only on the entered track's cell and is set once here,
				// not on each menu change.
				m_menuCells[i].SetVisibleUse(i == (m_selectTrack.Data.id - 1));
			}
		}
		
		Refresh();
	}
	
	public override void Refresh()
	{
		base.Refresh();
		
		updateName();
		updateTrackSlot();
		updateUpgrade(true);
		
		// Starts locked, so a null track shows the lock view.
		bool isLock = true;
		if(m_selectTrack)
		{
			Util.SetUITexture(m_trackTexture, "Track", m_selectTrack.Data.ImageFileName);
			
			TeamData td = TeamTable.GetData(m_selectTrack.Data.TeamID);
			if(td)
			{
				if(m_teamNameLabel)
				{
					m_teamNameLabel.text = "TEAM ["+td.Color+"]"+td.name_eng+"[-]";
				}
				
				// Owning any single character of the track's team unlocks it.
				for (int i = 0; i < td.TeamCharacterIDs.Length; i++)
            	{
            		if(CharacterManager.Instance.isCharacter(td.TeamCharacterIDs[i]))
            		{
            			isLock = false;
            			break;
            		}
            	}
            	if(isLock && m_lockLabel)
            	{
	            	m_lockLabel.text = string.Format(LangPack.Get("TrackPopupLockDesc"), td.name_eng);
	            }
			}
			else
			{
				// A track whose team is not in TeamTable is never locked.
				isLock = false;
			}
			
			//#Track Resistance
			Util.SetUISpriteFileName(m_trackResistanceIconSprite, m_selectTrack.Data.TrackResistanceIconName, true);
			if(m_trackResistanceIconSprite)
			{
				m_trackResistanceIconSprite.cachedGameObject.SetActive(!isLock);
			}
			if(m_trackResistanceContentObject)
			{
				// The resistance detail panel closes on every refresh; onClickTrackResistance
				// opens it.
				m_trackResistanceContentObject.SetActive(false);
			}
			if(m_trackResistanceContentLabel)
			{
				// Resistance is shown as a percentage: 0.15 is passed as 15.
				m_trackResistanceContentLabel.text = string.Format(LangPack.Get("TrackResistanceDesc"), m_selectTrack.Data.ElementalResistance * 100.0f);
			}
		}
		
		if(m_teamNameLabel)
		{
			// The team name shows only for tracks whose TeamID is greater than 0.
			m_teamNameLabel.cachedGameObject.SetActive(m_selectTrack && 0 < m_selectTrack.Data.TeamID);
		}
		if(m_trackTexture)
		{
			m_trackTexture.cachedGameObject.SetActive(!isLock);
		}
		if(m_lockObject)
		{
			m_lockObject.SetActive(isLock);
		}
		
		if(m_enterButton)
		{
			// Enter is hidden for the track already entered: browsing track 2 while track 2 is
			// selected shows no button.
			m_enterButton.cacheGameObject.SetActive(!isLock && !(m_selectTrack.Data.id == TrackManager.Instance.selectTrack.Data.id));
		}
		if(m_upgradeContentObject)
		{
			m_upgradeContentObject.SetActive(!isLock);
		}
		if(m_lockDescObject)
		{
			m_lockDescObject.SetActive(isLock);
		}
		if(m_trackBuffLabel)
		{
			m_trackBuffLabel.text = LangPack.Get(string.Format("TrackBuff_{0}", m_selectTrack.Data.id));
		}
		if(m_trackDescLabel)
		{
			m_trackDescLabel.text = LangPack.Get(string.Format("TrackDesc_{0}", m_selectTrack.Data.id));
		}
	}
	
	/// <summary>
	/// The reset flag goes to StatCell.Show; Refresh passes true, and a completed purchase passes
	/// false.
	/// </summary>
	void updateUpgrade(bool reset)
	{
		if(m_selectTrack)
		{
			if(m_goldStatCell)
			{
				m_goldStatCell.MaxValue = m_selectTrack.Data.MaxGainGold;
				m_goldStatCell.Show(m_selectTrack.GoldValue, m_selectTrack.GetNextEnchantGoldValue(), reset);
			}
			if(m_goldButton)
			{
				m_goldButton.Enabled = !m_selectTrack.IsMaxEnchantGold;
				m_goldButton.SetIconSpriteName(MRUtil.GetWealthIcon(m_selectTrack.Data.UpgradeWealthType, m_selectTrack.Data.TeamID));
				// "#,##0" groups thousands, so 12500 shows as "12,500".
				m_goldButton.SetValue(string.Format("{0:#,##0}", m_selectTrack.GetEnchantGoldPrice()));
			}
			
			if(m_teamBadgeStatCell)
			{
				m_teamBadgeStatCell.MaxValue = m_selectTrack.Data.MaxGainTeamBadge;
				m_teamBadgeStatCell.Show(m_selectTrack.TeamBadgeValue, m_selectTrack.GetNextEnchantTeamBadgeValue(), reset);
			}
			if(m_teamBadgeButton)
			{
				m_teamBadgeButton.Enabled = !m_selectTrack.IsMaxEnchantTeamBadge;
				m_teamBadgeButton.SetIconSpriteName(MRUtil.GetWealthIcon(m_selectTrack.Data.UpgradeWealthType, m_selectTrack.Data.TeamID));
				m_teamBadgeButton.SetValue(string.Format("{0:#,##0}", m_selectTrack.GetEnchantTeamBadgePrice()));
			}
		}
	}
	
	void updateTrackSlot()
	{
		bool isMax = false;
		if(m_selectTrack)
		{
			if(m_trackSlotLabel)
			{
				// Shows the bought paid-slot count inside a colour tag, over the fixed maximum.
				m_trackSlotLabel.text = string.Format("([0ffffc]{0}[-]/{1})", m_selectTrack.PayTrackSlotCount, Config.MAX_TRACK_PAY_SLOT);
			}
			
			// The buy button is disabled once the paid count reaches Config.MAX_TRACK_PAY_SLOT.
			isMax = m_selectTrack.PayTrackSlotCount >= Config.MAX_TRACK_PAY_SLOT;
		}
		
		if(m_trackSlotButton)
		{
			m_trackSlotButton.SetValue(string.Format("{0}", ConfigTable.TrackSlotPrice));
			m_trackSlotButton.Enabled = !isMax;
		}
	}
	
	void updateName()
	{
		if(m_selectTrack)
		{
			if(m_engNameLabel)
			{
				m_engNameLabel.text = m_selectTrack.Data.name_eng;
			}
			if(m_nameLabel)
			{
				// The local-language name is hidden in English, where it would repeat the English
				// name above it.
				m_nameLabel.cachedGameObject.SetActive(LangPack.langCode != LangPack.LangCode.en);
				m_nameLabel.text = m_selectTrack.Data.name;
			}
			if(m_nameAlign)
			{
				m_nameAlign.Set();
			}
		}
	}

	public void onClickEnter()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
		if(m_selectTrack)
		{
			// The popup closes before the selection changes, and SelectTrack then enters the
			// track.
			HideUI();
			TrackManager.Instance.SelectTrack(m_selectTrack.Data.id);
		}
	}
	
	public void onClickBuyTrackSlot()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "upgrade", false);
		// Validity is checked before UseDiamond, so no diamonds are spent on a slot that cannot be
		// added.
		if(!m_selectTrack || !m_selectTrack.ValidBuyTrackSlot(false))
		{
			return;
		}
		
		bool used = Wealth.Instance.UseDiamond(ConfigTable.TrackSlotPrice);
		if(used)
		{
			// false marks the slot as a paid one.
			TrackManager.Instance.AddTrackSlot(m_selectTrack.Data.id, false);
			updateTrackSlot();
			if(m_trackSlotEffectSpine)
			{
				// Activating, then reinitializing the skeleton, replays the one-shot animation
				// from the start on every purchase.
				m_trackSlotEffectSpine.gameObject.SetActive(true);
				m_trackSlotEffectSpine.Initialize(true);
				m_trackSlotEffectSpine.state.SetAnimation(0, "animation", false);
			}
		}
		else
		{
			ShopInducePopupData popupData = new ShopInducePopupData(LangPack.Get("ShopInducePopupDescCash"));
			// The shop callback runs Refresh so the popup reflects any currency bought.
			PopupUI.ShowPopup(PopupType.ShopInducePopup, popupData, delegate {
				ShopPopupData data = new ShopPopupData(ShopTabMenu.Other);
				MRUtil.ShowShopPopup(data, delegate {
					Refresh();
				});
			}, null, true);
		}
	}
	
	public void onClickUpgradeGold()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "upgrade", false);
		if(!m_selectTrack)
		{
			return;
		}
		
		int price = m_selectTrack.GetEnchantGoldPrice();
		// A price of 0 or less ends the handler without spending anything.
		if(price <= 0)
		{
			return;
		}
		
		bool used = Wealth.Instance.Use(m_selectTrack.Data.UpgradeWealthType, m_selectTrack.Data.TeamID, price);
		if(used)
		{
			m_selectTrack.EnchantGold();
			updateUpgrade(false);
			if(m_goldEffectSpine)
			{
				m_goldEffectSpine.gameObject.SetActive(true);
				m_goldEffectSpine.Initialize(true);
				m_goldEffectSpine.state.SetAnimation(0, "animation", false);
			}
			
			// Only the gold upgrade refreshes GameLayer's gold-per-second figure; the team-badge
			// handler does not.
			UI_Singleton<GameLayer>.Instance.UpdateTrackGoldPerSec();
		}
		else
		{
			ShopInducePopupData popupData = new ShopInducePopupData(MRUtil.GetLackWealthText(m_selectTrack.Data.UpgradeWealthType));
			PopupUI.ShowPopup(PopupType.ShopInducePopup, popupData, delegate {
				ShopPopupData data = new ShopPopupData(ShopTabMenu.Other);
				MRUtil.ShowShopPopup(data, delegate {
					Refresh();
				});
			}, null, true);
		}
	}

	public void onClickUpgradeTeamBadge()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "upgrade", false);
		if(!m_selectTrack)
		{
			return;
		}
		
		int price = m_selectTrack.GetEnchantTeamBadgePrice();
		if(price <= 0)
		{
			return;
		}
		
		bool used = Wealth.Instance.Use(m_selectTrack.Data.UpgradeWealthType, m_selectTrack.Data.TeamID, price);
		if(used)
		{
			m_selectTrack.EnchantTeamBadge();
			updateUpgrade(false);
			if(m_teamBadgeEffectSpine)
			{
				m_teamBadgeEffectSpine.gameObject.SetActive(true);
				m_teamBadgeEffectSpine.Initialize(true);
				m_teamBadgeEffectSpine.state.SetAnimation(0, "animation", false);
			}
		}
		else
		{
			ShopInducePopupData popupData = new ShopInducePopupData(MRUtil.GetLackWealthText(m_selectTrack.Data.UpgradeWealthType));
			PopupUI.ShowPopup(PopupType.ShopInducePopup, popupData, delegate {
				ShopPopupData data = new ShopPopupData(ShopTabMenu.Other);
				MRUtil.ShowShopPopup(data, delegate {
					Refresh();
				});
			}, null, true);
		}
	}
	
	public void onClickTrackInfo()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
		if(m_trackInfoObject)
		{
			m_trackInfoObject.SetActive(true);
		}
	}
	
	public void onClickTrackInfoClose()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
		if(m_trackInfoObject)
		{
			m_trackInfoObject.SetActive(false);
		}
	}
	
	public void onClickTrackResistance()
	{
		// The detail panel toggles only for tracks that have an element.
		if(m_selectTrack && m_selectTrack.Data.Elemental != Elemental.None && m_trackResistanceContentObject)
		{
			m_trackResistanceContentObject.SetActive(!m_trackResistanceContentObject.activeSelf);
		}
	}
}
