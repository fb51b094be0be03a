/*
 * Runs the time attack pre-race popup, from choosing a deck of minicars to starting the race.
 * SetPopupInfo fills the title, track, reward and deck cells from the league data and selects deck
 * slot 0. It also empties the deck and wires the inventory layers so that tapping a minicar calls
 * SelectInventoryCell. The deck lives in m_selectDeckCars, keyed by deck cell index, and every
 * change goes through SetDeck, which recomputes the team buff and then notifies the caller's
 * onChangeDeckCar callback. onClickStart needs at least three filled slots, then spends a ticket
 * or falls back to a reward video before startGame gives the buff to matching cars and closes the
 * popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TimeAttackStartPopup : PopupUI
{
	public UILabel m_titleLabel;
	public dhUIButton m_startButton;
		
	public StageProgressUI m_stageProgressUI;

	#region Slect Car

	[Header("Select Minicar")]
	public TimeAttackStartLayer[] m_layers;

	public dhToggleButtonsB m_menu;

	public SelectDeckCarCell[] m_desckCells;

	/// <summary>
	/// Keyed by deck cell Index. A removed car leaves its key mapped to null, so filled slots must
	/// be counted by value, not by Count.
	/// </summary>
	Dictionary<int, Car> m_selectDeckCars = new Dictionary<int, Car>();

	Action<int, Car> m_onChangeDeckCar;

	/// <summary>
	/// The deck slot the next inventory pick goes into. It stays null until SetPopupInfo selects
	/// slot 0, and while it is null inventory taps that would add a car are ignored.
	/// </summary>
	SelectDeckCarCell m_selectDeckCell;

	#endregion Slect Car

	#region Track

	[Header("Track")]
	public dhHorizontalLabelAlign m_nameAlign;

	public UILabel m_trackNameEngLabel;
	public UILabel m_trackNameKorLabel;

	public UISprite m_trackResistanceIconSprite;
	public UILabel m_trackResistanceNameLabel;
	public UILabel m_trackResistanceContentLabel;

	public UILabel m_trackPreviewNameEngLabel;
	public UILabel m_trackPreviewNameKorLabel;
	public GameObject m_trackPreviewObject;
	public UITexture m_trackPreviewTexture;

	#endregion Track

	#region Reward

	[Header("Reward")]
	public TimeAttackRewardCell[] m_rewardCell;

	#endregion Reward

	#region Team Buff

	[Header("Team Buff")]
	public GameObject m_emptyObject;
	public UISprite m_teamBuffIconSprite;
	public UILabel m_teamBuffValueLabel;

	/// <summary>
	/// Set by checkTeamBuff; null when no team has at least two distinct characters in the deck.
	/// </summary>
	TeamBuff			m_teamBuff;

	#endregion Team Buff

	void Start()
	{
		//Language
		List<UILabel> langLabelList = UnityProxy.FindComponents<UILabel>(gameObject);
		LanguageHelper.AddonLanguageExt(langLabelList);
	}

	TimeAttackStartPopupData m_popupData;

	public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
	{
		// Runs before the inventory layers are initialized further down.
		DH_Singleton<TimeAttackLeagueManager>.Instance.CalculateValidCars();

		// If popupData is of another type the cast gives null and all league-dependent setup is
		// skipped, but the deck reset, menu and layer setup below still run.
		TimeAttackStartPopupData tmpPopupData = m_popupData = popupData as TimeAttackStartPopupData;
		if(tmpPopupData != null)
		{
			m_onChangeDeckCar = tmpPopupData.onChangeDeckCar;

			if(tmpPopupData.timeAttackLeagueData != null)
			{
				if(m_titleLabel != null)
				{
					m_titleLabel.text = tmpPopupData.timeAttackLeagueData.name_eng;
				}

				setTrack(tmpPopupData.timeAttackLeagueData);

				// Runs once per TrackGoalCounts entry, so m_desckCells needs at least that many
				// cells. Slot 0 is selected so the first inventory pick has a target.
				for(int i = 0; i < tmpPopupData.timeAttackLeagueData.TrackGoalCounts.Length; i++)
				{
					m_desckCells[i].Init(SelectDeckCell, DeleteDeckCell);
					m_desckCells[i].Show(tmpPopupData.timeAttackLeagueData.TrackGoalCounts[i]);

					if(i == 0)
					{
						SelectDeckCell(m_desckCells[0]);
					}
				}

				// GoalTimes and RewardPoolIDs are read in parallel by index, so RewardPoolIDs and
				// m_rewardCell must be at least as long as GoalTimes.
				for(int i = 0; i < tmpPopupData.timeAttackLeagueData.GoalTimes.Length; i++)
				{
					m_rewardCell[i].Show(tmpPopupData.timeAttackLeagueData.GoalTimes[i], tmpPopupData.timeAttackLeagueData.RewardPoolIDs[i]);
				}

				if(m_startButton)
				{
					// Reflects ticket availability only at the moment the popup opens.
					// onClickStart still runs with no ticket and falls back to a reward video.
					m_startButton.Enabled = Wealth.Instance.ValidTimeAttackTicket;
				}

				if(m_stageProgressUI)
				{
					m_stageProgressUI.Show(tmpPopupData.timeAttackLeagueData.id);
				}
			}
		}

		// The deck is emptied on every open, but m_teamBuff and its UI are recomputed only on the
		// next SetDeck.
		m_selectDeckCars.Clear();

		if(m_menu)
		{
			m_menu.SetSelectIndex(0);
			m_menu.OnChange = (index) =>
			{
				SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

				selectLayer(index);
			};
		}

		for(int i = 0; i < m_layers.Length; i++)
		{
			// Each layer reports minicar taps to SelectInventoryCell.
			m_layers[i].Init(SelectInventoryCell);
		}

		selectLayer(0);

		// Clears the buff thumbnail; startGame later fills it with the chosen buff.
		UI_Singleton<BuffThumbnailUI>.Instance.Clear();
		
		base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
	}

	/// <summary>
	/// Shows only the layer at index and hides the rest, so an out-of-range index hides every
	/// layer.
	/// </summary>
	void selectLayer(int index)
	{
		for(int i = 0; i < m_layers.Length; i++)
		{
			if(i == index)
			{
				m_layers[i].Show();
			}
			else
			{
				m_layers[i].Hide();
			}
		}
	}

	/// <summary>
	/// A null car keeps the key but marks the slot empty. The buff is recomputed before the
	/// callback fires, so the callback sees the updated m_teamBuff state.
	/// </summary>
	public void SetDeck(int index, Car car)
	{
		if(m_selectDeckCars.ContainsKey(index))
		{
			m_selectDeckCars[index] = car;
		}
		else
		{
			m_selectDeckCars.Add(index, car);
		}

		checkTeamBuff();

		if(m_onChangeDeckCar != null)
		{
			m_onChangeDeckCar(index, car);
		}
	}

	/// <summary>
	/// Selecting the cell that is already selected does nothing. Passing null unselects the current
	/// cell and leaves no target slot.
	/// </summary>
	public void SelectDeckCell(SelectDeckCarCell selectDeckCell)
	{
		if(m_selectDeckCell != selectDeckCell)
		{
			if(m_selectDeckCell)
			{
				m_selectDeckCell.Unselect();
			}

			m_selectDeckCell = selectDeckCell;

			if(selectDeckCell)
			{
				selectDeckCell.Select();
			}
		}
	}

	/// <summary>
	/// Releases the inventory cell linked to the slot and records the slot as empty through
	/// SetDeck, which refreshes the buff and notifies the callback. The deck cell is cleared last.
	/// </summary>
	public void DeleteDeckCell(SelectDeckCarCell selectDeckCell)
	{
		if(selectDeckCell)
		{
			selectDeckCell.UnselectInventoryCell();

			SetDeck(selectDeckCell.Index, null);

			selectDeckCell.Clear();
		}
	}

	/// <summary>
	/// Cars are matched by Data.id rather than by instance, so any car with the same data id counts
	/// as already in the deck.
	/// </summary>
	public void SelectInventoryCell(SelectMinicarInventoryCell selectCell)
	{
		Car selectDeckCar = null;

		if(selectCell && selectCell.Car)
		{
			foreach(KeyValuePair<int, Car> temp in m_selectDeckCars)
			{
				if(temp.Value && temp.Value.Data.id == selectCell.Car.Data.id)
				{
					selectDeckCar = temp.Value;
					break;
				}
			}
		}

		if(selectDeckCar)	// 유닛목록에서 차량을 선택했을 때 이미 덱에 등록된 차량인 경우 덱에서 차량 삭제
		{
			if(selectCell)
			{
				selectCell.Unselect();
			}

			// Empties the deck cell holding that id and makes it the active slot, so the next pick
			// refills the same position.
			for(int i = 0; i < m_desckCells.Length; i++)
			{
				if(m_desckCells[i].Car && m_desckCells[i].Car.Data.id == selectDeckCar.Data.id)
				{
					DeleteDeckCell(m_desckCells[i]);

					SelectDeckCell(m_desckCells[i]);

					break;
				}
			}
		}
		else// 유닛목록에서 차량을 선택했을 때 덱에 편성
		{
			if(m_selectDeckCell)
			{
				m_selectDeckCell.UnselectInventoryCell();

				// The link is made even when selectCell is null, but the deck map is only updated
				// when selectCell is non-null.
				m_selectDeckCell.SetTimeAttackStartInventoryCell(selectCell);

				if(selectCell)
				{
					SetDeck(m_selectDeckCell.Index, selectCell.Car);
					selectCell.Select();
				}

				// Moves the selection to the first slot with no linked inventory cell. For
				// example, with slots 0 and 2 empty after filling slot 1, slot 0 becomes active.
				// When every slot is filled, the selection stays on the slot just filled.
				for(int i = 0; i < m_desckCells.Length; i++)
				{
					if(!m_desckCells[i].SelectInventoryCell)
					{
						SelectDeckCell(m_desckCells[i]);

						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// If the track id is not in BaseTrackTable, every track widget keeps its previous content.
	/// Null names become empty strings.
	/// </summary>
	void setTrack(TimeAttackLeagueData data)
	{
		BaseTrackData trackData = BaseTrackTable.GetData(data.TimeAttackTrackID);

		if(trackData != null)
		{
			if(m_trackNameEngLabel)
			{
				m_trackNameEngLabel.text = trackData.name_eng ?? "";
			}

			if(m_trackNameKorLabel)
			{
				// The localized name label is hidden only for the English language code; its text
				// is still set.
				m_trackNameKorLabel.cachedGameObject.SetActive(LangPack.langCode != LangPack.LangCode.en);
				m_trackNameKorLabel.text = trackData.name ?? "";
			}

			if(m_nameAlign)
			{
				m_nameAlign.Set();
			}

			if(m_trackPreviewNameEngLabel)
			{
				m_trackPreviewNameEngLabel.text = trackData.name_eng ?? "";
			}

			if(m_trackPreviewNameKorLabel)
			{
				m_trackPreviewNameKorLabel.cachedGameObject.SetActive(LangPack.langCode != LangPack.LangCode.en);
				m_trackPreviewNameKorLabel.text = trackData.name ?? "";
			}

			Util.SetUITexture(m_trackPreviewTexture, "Track", trackData.ImageFileName);

			Util.SetUISpriteFileName(m_trackResistanceIconSprite, trackData.TrackResistanceIconName, true);

			if(m_trackResistanceNameLabel)
			{
				// The key is built from the element value, so Elemental 2 looks up
				// "TrackElemental_2".
				m_trackResistanceNameLabel.text = LangPack.Get(string.Format("TrackElemental_{0}", trackData.Elemental));
			}

			if(m_trackResistanceContentLabel)
			{
				// ElementalResistance is a fraction turned into a percent, so 0.15 passes 15 to
				// the format string. The label is hidden when the resistance is 0 or less.
				m_trackResistanceContentLabel.text = string.Format(LangPack.Get("TrackResistanceDesc"), data.ElementalResistance * 100f);

				m_trackResistanceContentLabel.cachedGameObject.SetActive(0f < data.ElementalResistance);
			}
		}
	}

	/// <summary>
	/// Counts deck cars by character id and picks the first team in TeamTable order that has two or
	/// more of its characters present.
	/// </summary>
	void checkTeamBuff()
	{
		TeamBuff teamBuff = null;

		Dictionary<int, int> teamCountByCarTeam = new Dictionary<int, int>();
		Dictionary<int, int> teamCountByCar = new Dictionary<int, int>();

		foreach(KeyValuePair<int, Car> car in m_selectDeckCars)
		{
			if(car.Value)
			{
				int characterId = car.Value.Data.CharacterID;
				if(teamCountByCar.ContainsKey(characterId) == true)
				{
					teamCountByCar[characterId]++;
				}
				else
				{
					teamCountByCar.Add(characterId, 1);
				}

				int teamId = car.Value.Data.TeamID;
				if(teamCountByCarTeam.ContainsKey(teamId) == true)
				{
					teamCountByCarTeam[teamId]++;
				}
				else
				{
					teamCountByCarTeam.Add(teamId, 1);
				}
			}
		}

		Dictionary<int, bool> validTeamBuffTeamIDs = new Dictionary<int, bool>();
		
		for(int i = 0; i < TeamTable.Datas.Count; i++)
		{
			TeamData teamData = TeamTable.Datas[i];
			
			int teamCount = 0;
			
			// ContainsKey counts each character once. A team of A, B and C with a deck of A, A and
			// B gives teamCount 2 and earns a buff, while a deck of A, A and A gives 1 and does
			// not.
			for(int j = 0; j < teamData.TeamCharacterIDs.Length; j++)
			{
				if(teamCountByCar.ContainsKey(teamData.TeamCharacterIDs[j]))
				{
					teamCount++;
				}
			}
			
			if(2 <= teamCount)
			{
				validTeamBuffTeamIDs.Add(teamData.id, true);
				
				TeamBuff buff = DH_Singleton<TeamBuffManager>.Instance.GetTeamBuff(teamData.id);
				// The enchant level comes from the team buff the player already owns, or 0 when
				// there is none. The skill is then chosen by how many team characters matched.
				teamBuff = new TeamBuff(TeamTable.GetData(teamData.id), buff ? buff.EnchantLevel : 0);
				teamBuff.SetSkillData(teamCount);
				
				break;
			}
		}

		m_teamBuff = teamBuff;

		updateTeamBuffUI();
	}

	/// <summary>
	/// Shows the empty placeholder when there is no buff, and the icon and value otherwise.
	/// </summary>
	void updateTeamBuffUI()
	{
		if(m_emptyObject)
		{
			m_emptyObject.SetActive(!m_teamBuff);
		}

		if(m_teamBuffIconSprite)
		{
			m_teamBuffIconSprite.cachedGameObject.SetActive(m_teamBuff);
		}

		if(m_teamBuffValueLabel)
		{
			m_teamBuffValueLabel.cachedGameObject.SetActive(m_teamBuff);
		}

		if(m_teamBuff)
		{
			Util.SetUISpriteFileName(m_teamBuffIconSprite, m_teamBuff.TeamData.BuffIconFileName, true);

			if(m_teamBuffValueLabel)
			{
				// The rate is a fraction, so 0.125 shows as "12.5%" and 0.1 as "10%".
				m_teamBuffValueLabel.text = string.Format("{0:0.#}%", m_teamBuff.Skill.Rate * 100);
			}
		}
	}

	/// <summary>
	/// Each deck car gets the buff only if its TeamID equals the buff's team. Every other car gets
	/// null, which clears any buff left from an earlier run.
	/// </summary>
	void startGame()
	{
		foreach(KeyValuePair<int, Car> car in m_selectDeckCars)
		{
			if(car.Value)
			{
				car.Value.SetExtraTeamBuff( !m_teamBuff || m_teamBuff.TeamData.id != car.Value.Data.TeamID ? null : m_teamBuff);
			}
		}

		if(m_popupData && m_popupData.timeAttackLeagueData)
		{
			// The daily analytics flags are set only when isValid allows them.
			if(m_popupData.timeAttackLeagueData.id == 1 && DH_Singleton<AnalyticsManager>.Instance.isValid("timeattack_playuser"))
			{
				DH_Singleton<AnalyticsManager>.Instance.Set(AnalyticsDateType.Daily, "timeattack_playuser");
			}

			if(DH_Singleton<AnalyticsManager>.Instance.isValid(string.Format("timeattack_stage{0}_try",m_popupData.timeAttackLeagueData.id)))
			{
				DH_Singleton<AnalyticsManager>.Instance.Set(AnalyticsDateType.Daily, string.Format("timeattack_stage{0}_try",m_popupData.timeAttackLeagueData.id));
			}
		}

		UI_Singleton<BuffThumbnailUI>.Instance.ShowTeamBuff(m_teamBuff);

		OnClickOK();
	}

	#region Button Action

	public void onClickStart()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		// Counts non-null slots, so a deck of {0: car, 1: null, 2: car} gives 2 and shows the
		// lack-of-cars warning.
		int num = 0;
		foreach(KeyValuePair<int, Car> car in m_selectDeckCars)
		{
			if(car.Value != null)
			{
				num++;
			}
		}

		if(num >= 3)
		{
			if(Wealth.Instance.ValidTimeAttackTicket)
			{
				// The ticket use can still fail after the validity check; in that case a warning
				// is shown instead of starting.
				if(Wealth.Instance.UseTimeAttackTicket(1))
				{
					startGame();
				}
				else
				{
					UI_Singleton<AlertManager>.Instance.Show(AlertType.Warning, LangPack.Get("AlertWarningLackTimeAttackTicket"));
				}
			}
			else
			{
				// With no ticket, the race starts only if the reward video reports success; a
				// failure does nothing.
				UI_Singleton<AdvertisementManager>.Instance.ShowRewardBasedVideo(10, delegate(bool success)
				{
					if(success)
					{
						startGame();
					}
				});
			}
		}
		else
		{
			UI_Singleton<AlertManager>.Instance.Show(AlertType.Warning, LangPack.Get("AlertWarningLackDeckCar"));
		}
	}

	public void onClickBack()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		// Leaves through a scene transition rather than closing the popup.
		SceneTransitionManager.TransitionGameScene();
	}

	public void onClickTrackInfo()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		if(m_trackPreviewObject)
		{
			m_trackPreviewObject.SetActive(!m_trackPreviewObject.activeSelf);
		}
	}

	public void onClickCloseTrackPreview()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		if(m_trackPreviewObject)
		{
			m_trackPreviewObject.SetActive(false);
		}
	}

	/// <summary>
	/// onClick1 to onClick6 load fixed league ids 1 to 6 into the game layer and do not touch this
	/// popup's deck or UI.
	/// </summary>
	public void onClick1()
	{
		UI_Singleton<TimeAttackGameLayer>.Instance.SetTimeAttackLeagueData(TimeAttackLeagueTable.GetData(1));
	}
	
	public void onClick2()
	{
		UI_Singleton<TimeAttackGameLayer>.Instance.SetTimeAttackLeagueData(TimeAttackLeagueTable.GetData(2));
	}
	
	public void onClick3()
	{
		UI_Singleton<TimeAttackGameLayer>.Instance.SetTimeAttackLeagueData(TimeAttackLeagueTable.GetData(3));
	}

	public void onClick4()
	{
		UI_Singleton<TimeAttackGameLayer>.Instance.SetTimeAttackLeagueData(TimeAttackLeagueTable.GetData(4));
	}

	public void onClick5()
	{
		UI_Singleton<TimeAttackGameLayer>.Instance.SetTimeAttackLeagueData(TimeAttackLeagueTable.GetData(5));
	}

	public void onClick6()
	{
		UI_Singleton<TimeAttackGameLayer>.Instance.SetTimeAttackLeagueData(TimeAttackLeagueTable.GetData(6));
	}
	#endregion Button Action
}

/// <summary>
/// Carries the league data and the deck-change callback into SetPopupInfo.
/// </summary>
public class TimeAttackStartPopupData : PopupData
{
	public TimeAttackLeagueData timeAttackLeagueData = null;
	public Action<int, Car> onChangeDeckCar = null;

	public TimeAttackStartPopupData(TimeAttackLeagueData timeAttackLeagueData, Action<int, Car> onChangeDeckCar)
	{
		this.timeAttackLeagueData = timeAttackLeagueData;
		this.onChangeDeckCar = onChangeDeckCar;
	}
}
