/*
 * Keeps the player's owned cars in one list, saved as a JSON array under a single PlayerPrefs key
 * and rebuilt from it on load. Adding, removing or merging a car rewrites the whole save at once,
 * so the stored list follows each change. A new car goes through AddCar(Car), which updates
 * records, characters, quests and achievements. MergeCar removes two cars, builds the next tier
 * (or one tier further when a buff fires) and adds the result through that same path. GetEmptySlot
 * picks where a car may go by marking occupied slot indices per garage type and team. A
 * quick-merge flag turns on for the first qualifying car and stays on until the next load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using MiniJSON;

/**
 * 자동차 매니저.
 */
public class CarManager : DH_Singleton<CarManager>
{
	/// <summary>
	/// Set to true by checkOpenQuickMerge the first time a qualifying car appears; only LoadCarData
	/// sets it back to false.
	/// </summary>
	private bool					isOpenQuickMerge					= false;

	/// <summary>
	/// Cars returns this same list instance, so changes made through it by callers are not saved
	/// until SaveCarData runs.
	/// </summary>
	private List<Car>				m_cars								= new List<Car>();

	public List<Car> Cars
	{
		get
		{
			return m_cars;
		}
	}

	public void LoadCarData()
	{
		// Clearing the list and the flag first makes a reload replace the current cars rather than
		// append to them.
		m_cars.Clear();

		isOpenQuickMerge	= false;
		
		string carData		= PlayerPrefs.GetString(Config.SAVE_CAR_KEY, string.Empty);
		
		// An absent or empty save is treated as a first run: one car of ID 1 goes into the first
		// free slot, or into storage if none is free, and the key is written right away.
		if(0 < carData.Length)
		{
			// Each array element is cast to a string-keyed dictionary and passed to the Car
			// constructor; each loaded car can also open quick merge.
			List<object> list = Json.Deserialize(carData) as List<object>;
			foreach(Dictionary<string, object> data in list)
			{
				Car car	= new Car(data);	
				m_cars.Add(car);
				
				checkOpenQuickMerge(car);
			}
		}
		else
		{
			AddCar(1, -1, true, -1);
			
			SaveCarData();
		}
	}

	/// <summary>
	/// Builds the array from each car's getSaveData in list order and overwrites the whole key;
	/// every add, remove and merge path calls this.
	/// </summary>
	public void SaveCarData()
	{
		List<Dictionary<string, object>> list	= new List<Dictionary<string, object>>();
		
		for(int i = 0; i < m_cars.Count; i++)
		{
			list.Add(m_cars[i].getSaveData());
		}
		
		string carData	= Json.Serialize(list);
		PlayerPrefs.SetString(Config.SAVE_CAR_KEY, carData);
	}

	/// <summary>
	/// Linear filter on garage type and team. It returns a new list, so a caller can change it
	/// without touching m_cars.
	/// </summary>
	public List<Car> GetCars(GarageType type, int teamID)
	{
		List<Car> cars = new List<Car>();
		for(int i=0; i<m_cars.Count; i++)
		{
			if(m_cars[i].Data.Type == type && m_cars[i].Data.TeamID == teamID)
			{
				cars.Add(m_cars[i]);
			}
		}
		return cars;
	}

	/// <summary>
	/// Among cars with the given table ID, returns the one with the largest UniqueKey, or null if
	/// there is none. For keys 3, 7 and 5 it returns the car with key 7. The strict comparison
	/// keeps the first car on a tie.
	/// </summary>
	public Car GetHighUniqueKeyOneCar(int id)
	{
		Car highCar	= null;

		for(int i=0; i<m_cars.Count; i++)
		{
			if(m_cars[i].Data.id == id && (highCar == null || m_cars[i].UniqueKey > highCar.UniqueKey))
			{
				highCar	= m_cars[i];
			}
		}

		return highCar;
	}

	/// <summary>
	/// Same filter as GetCars, but only counts, so no list is allocated.
	/// </summary>
	public int GetCarCount(GarageType type, int teamID)
	{
		int count = 0;
		for(int i=0; i<m_cars.Count; i++)
		{
			if(m_cars[i].Data.Type == type && m_cars[i].Data.TeamID == teamID)
			{
				count++;
			}
		}
		return count;
	}

	public bool IsOpenQuickMerge()
	{
		return isOpenQuickMerge;
	}

	/// <summary>
	/// Once the flag is set, this returns early, so RefreshQuickMerge runs at most once per load.
	/// </summary>
	private void checkOpenQuickMerge(Car car)
	{
		if(isOpenQuickMerge)
		{
			return;
		}

		if(car != null && car.Data != null)
		{
			// Quick merge opens for any car that has a team, has a skill, or has a table ID above
			// 10. For example, ID 11 with team 0 and skill 0 opens it.
			if(car.Data.TeamID > 0 || car.Data.SkillID > 0 || car.Data.id > 10)
			{
				isOpenQuickMerge	= true;

				UI_Singleton<GameUI>.Instance.RefreshQuickMerge();
			}
		}
	}

	/**
	 * 유니크 키로 차를 찾는다.
	 * @param key 유니크 키
	 * @return 자동차
	 */
	public Car GetCarWithKey(int key)
	{
		for(int i=0; i<m_cars.Count; i++)
		{
			if(key == m_cars[i].UniqueKey)
			{
				return m_cars[i];
			}
		}
		// Null when no car has this key; the search stops at the first match.
		return null;
	}

	/**
	 * 자동차를 추가한다.
	 * @param id 자동차 ID
	 * @param slotIndex 슬롯 인덱스
	 * @param save 저장 여부
	 * @return 자동차
	 */
	public Car AddCar(int id, int slotIndex = -1, bool save = false, int fixedStatGrade = -1)
	{
		// An ID unknown to CarTable returns null, and nothing is stored or queued.
		CarData carData		= CarTable.GetData(id);
		if(carData != null)
		{
			int emptySlot	= -1;

			// A negative slotIndex asks GetEmptySlot for a slot in the car's own garage type and
			// team. A given index is used as it is.
			if(slotIndex < 0)
			{
				emptySlot	= GetEmptySlot(carData.Type, carData.TeamID, true, false);
			}
			else
			{
				emptySlot	= slotIndex;
			}

			if(emptySlot > -1)
			{
				Car car		= new Car(carData, emptySlot, fixedStatGrade);	
				AddCar(car);
				
				return car;
			}
			else if(save)
			{
				DH_Singleton<StorageManager>.Instance.EnqueueStorageData(new StorageData(StorageType.Car, new Car(carData, -1, fixedStatGrade), null));
			}
		}
		return null;
	}

	public void AddCar(Car car)
	{
		// Null is ignored before any save or record update happens.
		if(car == null)
		{
			return;
		}

		m_cars.Add(car);
		
		checkOpenQuickMerge(car);

		// 리스트에 저장
		SaveCarData();

		// A rare car counts toward the GainRareCar record and unlocks its character. The car
		// refreshes its character only when AddCharacter reports a change.
		if(car.Data.Type == GarageType.Rare)
		{
			DH_Singleton<RecordManager>.Instance.Add(RecordType.GainRareCar, 1);
		}
		
		if(car.Data.Type == GarageType.Rare)
		{
			if(DH_Singleton<CharacterManager>.Instance.AddCharacter(car.Data.CharacterID))
			{
				car.RefreshCharacter();
			}
		}
		
		// Every added car is marked as collected, including merge results and cars loaded through
		// AddCar(int).
		DH_Singleton<RecordManager>.Instance.CollectCar(car.Data.id, 1);
		
		// Rare and normal gains feed separate quest and achievement types, both keyed by the car's
		// table ID.
		if(car.Data.Type == GarageType.Rare)
		{
			DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.CarRareGain, 1, car.Data.id);
			DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.CarRareGain, 1, car.Data.id);
		}
		else
		{
			DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.CarGain, 1, car.Data.id);
			DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.CarGain, 1, car.Data.id);
		}
	}

	/**
	 * 차를 합성한다.
	 * @param baseCar 기준 차
	 * @param meterialCar 합성되는 차
	 * @param isAuto 자동 여부
	 * @param isTierUpBuff 다음 단계 확률 증가 버프 여부
	 * @return 차
	 */
	public Car MergeCar(Car baseCar, Car meterialCar, bool isAuto, out bool isTierUpBuff)
	{
		// Set before any check so that every return path leaves the out value defined.
		isTierUpBuff	= false;

		if(baseCar && meterialCar)
		{
			// 다음 단계의 차를 가져온다. (일반 차에 대한 조합은 레어 카 슬롯 차지하지 않도록 조치)
			int careNextID	= baseCar.Data.NextID;
			// A NextID of -1 marks the end of a normal chain; the merge then produces the rare car
			// ID taken from ConfigTable.
			if(baseCar.Data.NextID == -1)
			{
				careNextID	= ConfigTable.GetMergeRareCarID();
			}

			CarData careNextData	= CarTable.GetData(careNextID);
			if(careNextData)
			{
				// 버프 발동 확률
				if(baseCar.Data.id <= Config.BUFF_MAX_MERGE_CAR_TIER_UP_ID)
				{
					// For base IDs up to the config cap, the buff's Value acts as a probability.
					// With Value 0.2, a roll below 0.2 moves the result one more step along
					// NextID. If that step has no data, null is returned before any car is
					// removed.
					Buff tierUpBuff			= DH_Singleton<BuffManager>.Instance.GetBuff(SkillType.DoubleEvolutionFusion);
					if(tierUpBuff && UnityEngine.Random.value < tierUpBuff.Value)
					{
						careNextData	= CarTable.GetData(careNextData.NextID);
						isTierUpBuff	= true;
						if(careNextData == null)
						{
							return null;
						}
					}
				}

				// 빈 공간이 없는 경우 합성 할 수 없다.
				int slotIndex	= baseCar.SlotIndex;
				// Only a change into the Rare type needs a new slot, in the result team's rare
				// garage, with the lack alert shown. Any other result takes the base car's slot,
				// which is freed when the base car is removed. With no rare slot, both cars are
				// kept.
				bool isRareSlotDicrease = false;
				if(baseCar.Data.Type != careNextData.Type)
				{
					if(careNextData.Type == GarageType.Rare)
					{
						slotIndex	= GetEmptySlot(GarageType.Rare, careNextData.TeamID, true, true);
						if(slotIndex == -1)
						{
							return null;
						}
						isRareSlotDicrease = true;
					}
				}

				// 자동차 합성 시 전 단계의 sthat 중 랜덤과 합성했다면 합성시 높은 sthat 무작위 배정
				int baseStatGrade	= -1;
				// When both inputs have Random stats, ConfigTable picks the grade from their two
				// grades. Otherwise -1 is passed to the Car constructor.
				if(meterialCar.Data.CarStatsType == CarStatsType.Random && baseCar.Data.CarStatsType == CarStatsType.Random)
				{
					baseStatGrade	= ConfigTable.GetMergeRareRandomStatGrade(meterialCar.StatGrade, baseCar.StatGrade);
				}
				
				// Both inputs are removed before the new car is built, and each removal writes the
				// save.
				RemoveCar(meterialCar);
				RemoveCar(baseCar);
				Car newCar		= new Car(careNextData, slotIndex, baseStatGrade);
				
				// Experience comes from the result's MergeExp and is granted for auto merges too.
				DH_Singleton<MRUser>.Instance.AddExp(newCar.Data.MergeExp);

				// 합성 연출
				if(!isAuto)
				{
					if(newCar.Data.Type == GarageType.Normal)
					{
						// This runs before AddCar marks the result as collected, so the check
						// tells whether this merge is the first time the ID was reached.
						if(!DH_Singleton<RecordManager>.Instance.isCollectCar(newCar.Data.id))
						{
							if(1 < newCar.Data.id && DH_Singleton<AnalyticsManager>.Instance.isValid(string.Format("level_car_{0}", newCar.Data.id)))
							{
								DH_Singleton<AnalyticsManager>.Instance.Set(AnalyticsDateType.One, string.Format("level_car_{0}", newCar.Data.id), null);
							}
							
							MergeAnimationPopupData popupData	= new MergeAnimationPopupData(newCar);
							PopupUI popup						= PopupUI.ShowPopup(PopupType.MergeAnimationPopup, popupData);
							if(newCar.Data.id == 10)
							{
								popup.onDestoryCallback				= ()=>
								{
									ShopData item           = ShopTable.GetData(12);
									if(item && DH_Singleton<ShopStorageManager>.Instance.Valid(item))
									{
									}
								};
							}
						}
					}
					else
					{
						// Computed before AddCar adds the character, so it reflects whether the
						// team lacked characters before this merge. The info popup opens only
						// after the rare animation popup is destroyed.
						bool isFirst	= !DH_Singleton<CharacterManager>.Instance.IsTeamCharacers(TeamTable.GetData(newCar.Data.TeamID));
						
						RareMergeAnimationPopupData popupData	= new RareMergeAnimationPopupData(newCar);
						PopupUI popup							= PopupUI.ShowPopup(PopupType.RareMergeAnimationPopup, popupData);
						if(popup)
						{
							popup.onDestoryCallback				= ()=>
							{
								CarInfoPopupData dataInfo		= new CarInfoPopupData(newCar, isFirst);
								PopupUI.ShowPopup(PopupType.CarInfoPopup, dataInfo);
							};
						}
					}
				}

				// 추가
				AddCar(newCar);
				// After a merge into the rare garage, the garage UI switches to the new car's
				// team.
				if(isRareSlotDicrease)
				{
					UI_Singleton<GarageUI>.Instance.SelectMenu(careNextData.TeamID);
				}
				
				return newCar;
			}
		}
		return null;
	}

	/**
	 * 자동차를 제거한다.
	 * @param car 자동차
	 */
	public void RemoveCar(Car car)
	{
		// Removes by reference. The save is rewritten even if the car was not in the list.
		m_cars.Remove(car);
		
		SaveCarData();
	}

	/// <summary>
	/// Puts every car back to Wait without removing any, then redraws the garage; nothing is saved
	/// here.
	/// </summary>
	public void ClearCars()
	{
		for(int i=0; i<m_cars.Count; i++)
		{
			m_cars[i].SetStatus(CarStatus.Wait);
		}
		
		UI_Singleton<GarageUI>.Instance.Refresh();
	}

	/**
	 * 빈 슬롯 인덱스를 찾는다.
	 * @param type 차고 타입
	 * @param isUse 사용 여부 (true : -1이 아닐 때 알림 보임 // false : 없어도 알림 보이지 않음)
	 * @param isViewLackAlert 스트릭 획득 시 부족에 대한 알림 노출 여부
	 * @return 슬롯 없을 경우 : -1 // 슬롯 있을 경우 : index
	 */
	public int GetEmptySlot(GarageType type, int teamID, bool isUse = true, bool isViewLackAlert = false)
	{
		// isSlot marks occupied indices. For Normal, its size is the user's normal slot count, and
		// car boxes of the same type take their slot indices when those fit in the array.
		bool[] isSlot	= null;

		switch(type)
		{
			case GarageType.Normal:
				{
					isSlot			= new bool[DH_Singleton<MRUser>.Instance.GarageNormalSlotCount];
					List<CarBox> carBoxList		= DH_Singleton<CarBoxManager>.Instance.CarBoxs;
					for(int i=0; i<carBoxList.Count; i++)
					{
						if(carBoxList[i].GarageType == type && isSlot.Length > carBoxList[i].SlotIndex)
						{
							isSlot[carBoxList[i].SlotIndex]	= true;
						}
					}
				}
				break;
				
			case GarageType.Rare:
				{
					// 각 팀별 레어 차 갯수 파악
					Dictionary<int, int>  rareCarInTeam	= new Dictionary<int, int>();
					// Counts rare cars per team across all teams, not just the requested one.
					for(int i=0; i<Cars.Count; i++)
					{
						if(Cars[i].Data.Type == GarageType.Rare)
						{
							if(rareCarInTeam.ContainsKey(Cars[i].Data.TeamID))
							{
								rareCarInTeam[Cars[i].Data.TeamID]++;
							}
							else
							{
								rareCarInTeam.Add(Cars[i].Data.TeamID, 1);
							}
						}
					}

					// 팀 갯수가 다찼는지 확인
					// 가득찬 팀이 있다라면 슬롯 획득 실패
					for(int i=0; i<TeamTable.Datas.Count; i++)
					{
						int slotCount = DH_Singleton<MRUser>.Instance.GetGarageSlotCount(GarageType.Rare, TeamTable.Datas[i].id);
						// A team with no rare cars, or with fewer cars than slots, is skipped. The
						// first full team makes the method return -1 for any requested team. For
						// example, team 2 holding 3 rare cars in 3 slots blocks a request for team
						// 1.
						if(!rareCarInTeam.ContainsKey(TeamTable.Datas[i].id) || slotCount > rareCarInTeam[TeamTable.Datas[i].id])
						{
							continue;
						}
						
						if(isViewLackAlert)
						{
							TeamData aTeam	= TeamTable.GetData(TeamTable.Datas[i].id);
							if(aTeam)
							{
								UI_Singleton<AlertManager>.Instance.Show(AlertType.Warning, string.Format(LangPack.Get("AlertWarningRareGarageSlotTeam"), aTeam.name));
							}
						}

						return -1;
					}

					isSlot	= new bool[DH_Singleton<MRUser>.Instance.GetGarageSlotCount(type, teamID)];
				}
				break;
		}
		// Cars of the same type and team mark the slots they hold.
		for(int i=0; i<Cars.Count; i++)
		{
			if(Cars[i].Data.Type == type && Cars[i].Data.TeamID == teamID)
			{
				isSlot[Cars[i].SlotIndex]	= true;
			}
		}

		int count				= 0;
		int index				= -1;
		// Finds the lowest free index and counts how many slots are free.
		for(int i=0; i<isSlot.Length; i++)
		{
			if(isSlot[i] == false)
			{
				if(index == -1)
				{
					index = i;
				}

				count++;
			}
		}

		// When exactly one slot is free (say 4 of 5 taken) and isUse is set, a 10% roll shows the
		// garage-full caster. The returned index is the same either way.
		if(-1 < index && count == 1 && isUse && 0.1f > UnityEngine.Random.value)
		{
			UI_Singleton<CasterManager>.Instance.Show(CasterTiriggerType.CarageFull);
		}
		
		return index;
	}
	
	public int GetValidFusionCarID()
	{
		// Counts waiting normal cars with IDs below 10, then returns the smallest ID held at least
		// twice, or -1. With waiting IDs 3, 5, 5, 7, 7 it returns 5.
		Dictionary<int, int> countInType = new Dictionary<int, int>();
		
		for(int i=0; i<m_cars.Count; i++)
		{
			if(10 > m_cars[i].Data.id && GarageType.Normal == m_cars[i].Data.Type && CarStatus.Wait == m_cars[i].Status)
			{
				if(countInType.ContainsKey(m_cars[i].Data.id))
				{
					countInType[m_cars[i].Data.id]++;
				}
				else
				{
					countInType.Add(m_cars[i].Data.id, 1);
				}
			}
		}
		
		int minIndex = -1;
		foreach(KeyValuePair<int, int> typeCount in countInType)
		{
			if(2 <= typeCount.Value && (minIndex == -1 || minIndex > typeCount.Key))
			{
				minIndex = typeCount.Key;
			}
		}
		
		return minIndex;
	}
}
