using UnityEngine;
using System;
using System.Collections.Generic;

public class MRUtil {
	public static bool isShowAd = false;

	public static ShopPopup ShopPopup { get { return m_shopPopup; } }
	public static string[] m_carSpriteAtlas = new string[] { "Car_Atlas", "Car_Atlas_2" };
	public static string[] m_iconNames = new string[] { "icon_track_slot_1", "garage_light", "quest_cash", "quest_gold", "icon_rare_box", string.Empty, string.Empty, string.Empty, "icon_ticket_timeattack" , "icon_victorygem" };
	public static string[] m_smallIconNames = new string[] { "icon_track_slot_1", "garage_light", "icon_bill", "icon_gold", "icon_rare_box", string.Empty, string.Empty, string.Empty, "icon_ticket_timeattack", "icon_victorygem" };
	public static int UseUniqueKey { get { ++m_uniqueKey; saveUniqueKey(); return m_uniqueKey; } }
	public static int UniqueKey { set { m_uniqueKey = value; } }
	public static void SetCarSpriteAtlas(UISprite sp, int atlasNum)
	{
		if (sp && m_carSpriteAtlas.Length > atlasNum && sp.atlas.name != m_carSpriteAtlas[atlasNum])
		{
			sp.atlas = ResourcesManager.LoadAtlas(m_carSpriteAtlas[atlasNum]);
		}
	}
	public static string GetWealthIcon(WealthType type, int id = 0) 
	{
		switch(type)
		{
		case WealthType.Gold:
			return "icon_gold";
		case WealthType.Dia:
			return "icon_bill";
		case WealthType.TeamBadge:
			var teamData = TeamTable.GetData(id);
			if (teamData) return teamData.BadgeIconFileName;
			else return null;
		}
		return null;
	}
	public static string GetRewardIcon(RewardType type, int id)
	{
		switch (type)
		{
		case RewardType.Car:
			var carData = CarTable.GetData(id);
			if (carData) return carData.IconFileName;
			else return null;
		case RewardType.TeamBadge:
			var teamData = TeamTable.GetData(id);
			if (teamData) return teamData.BadgeIconFileName;
			else return null;
		case RewardType.CarBox:
			var carBoxData = CarBoxTable.GetData(id);
			if (carBoxData) return carBoxData.IconFileName;
			else return null;
		case RewardType.Item:
			var itemData = ItemTable.GetData(id);
			if (itemData) return itemData.IconFileName;
			else return null;
		default:
			if (m_iconNames.Length > (int)type)
				return m_iconNames[(int)type];
			break;
		}
		return null;
	}
	public static string GetSmallRewardIcon(RewardType type, int id)
	{
		if((type == RewardType.Gold || type == RewardType.Diamond) && m_iconNames.Length > (int)type)
		{
			return m_smallIconNames[(int)type];
		}
		else
		{
			return GetRewardIcon(type,id);
		}
	}
	public static Vector3 GetRewardScale(RewardType type)
	{
		switch (type)
		{
		case RewardType.Car:
			return Vector3.one * 0.35f;
		case RewardType.TeamBadge:
		case RewardType.Gem:
			return Vector3.one;
		default:
			return Vector3.one * 0.6f;
		}
	}

	public static string GetPriceIcon(PriceType type)
	{
		switch (type)
		{
		case PriceType.Gold:
			return "icon_gold";
		case PriceType.Diamond:
			return "icon_bill";
		case PriceType.AD:
			return "icon_ad";
		}
		return null;
	}
	public static string GetRewardName(RewardType type, int id)
	{
		switch (type)
		{
		case RewardType.Car:
			var carData = CarTable.GetData(id);
			if (carData) return carData.name;
			else return null;
		case RewardType.CarBox:
			var carBoxData = CarBoxTable.GetData(id);
			if(carBoxData) return carBoxData.name;
			else return null;
		case RewardType.Item:
			var itemData = ItemTable.GetData(id);
			if(itemData) return itemData.name;
			else return null;
		default:
			return LangPack.Get(type.ToString());
		}
	}
	public static string GetRewardNameEng(RewardType type, int id)
	{
		switch (type)
		{
		case RewardType.Car:
			var carData = CarTable.GetData(id);
			if (carData) return carData.name_eng;
			else return null;
		case RewardType.CarBox:
			var carBoxData = CarBoxTable.GetData(id);
			if(carBoxData) return carBoxData.name_eng;
			else return null;
		case RewardType.Item:
			var itemData = ItemTable.GetData(id);
			if(itemData) return itemData.name_eng;
			else return null;
		default:
			return LangPack.Get(string.Format("{0}_eng", type));
		}
	}
	//돈부족해서 사는 팝업에서 사용
	public static string GetLackWealthText(WealthType type)
	{
		switch (type)
		{
		case WealthType.Gold:
			return LangPack.Get("ShopInducePopupDescGold");
		case WealthType.Dia:
			return LangPack.Get("ShopInducePopupDescCash");
		case WealthType.TeamBadge:
			return LangPack.Get("ShopInducePopupDescTeamBadge");
		}
		return string.Empty;
	}

	public static float Operator(Operator oper, float x, float y)
	{
		switch (oper)
		{
		case global::Operator.Addition:
			return x + y;
		case global::Operator.Subtraction:
			return x - y;
		case global::Operator.Multiply:
			return x * y;
		case global::Operator.Division:
			return x / y;
		default:
			return -1;
		}
	}
	public static void ReceiveReward(RewardResult result)
	{
		if (result != null)
		{
			ReceiveReward(result.RewardType, result.ID, result.Value);
		}
	}
	public static void ReceiveReward(RewardType type, int id, int value, int fixedStatGrade = -1)
	{
		switch (type)
		{
        case RewardType.Item:
            break;
		case RewardType.TrackSlot:
			for (int i = 0; i < value; ++i)
			{
				TrackManager.Instance.AddTrackSlot(id);
			}
			break;
		case RewardType.GarageSlot:
			for (int i = 0; i < value; ++i)
			{
				MRUser.Instance.AddGarageSlot((GarageType)id);
			}
			//바로 적용되도록 브로드캐스트함
			UIRoot.Broadcast("ChangeGarageSlot");
			break;
		case RewardType.Diamond:
			Wealth.Instance.AddDiamond(value);
			break;
		case RewardType.Gold:
			Wealth.Instance.AddGold(value);
			break;
		case RewardType.CarBox:
			for (int i = 0; i < value; ++i)
			{
				CarBoxManager.Instance.AddCarBox(CarBoxTable.GetData(id));
			}
			break;
		case RewardType.Car:
			for (int i = 0; i < value; ++i)
			{
				var car = CarManager.Instance.AddCar(id, -1, true, fixedStatGrade);
				if (car && Scene.Game == MRUser.Scene)
				{
					var carSlot = UI_Singleton<GarageUI>.Instance.GetCarSlot(car.Data.Type, car.Data.TeamID, car.SlotIndex);
					if (carSlot)
					{
						carSlot.SetCar(car);
						carSlot.AnimationAppearCarEffect();
					}
				}
			}
			break;
		case RewardType.TeamBadge:
			Wealth.Instance.AddTeamBadge(id, value);
			break;
		case RewardType.TimeAttackTicket:
			Wealth.Instance.AddTimeAttackTicket(value);
			break;
		case RewardType.Gem:
			Wealth.Instance.AddGem(value);
			break;
		}
	}
	public static List<RewardResult> ReceiveRewardPool(RewardPoolData data, int count = 1, int extraCount = 0)
	{
		var result = new List<RewardResult>();
		if (data != null)
		{
			if (data.rewardProvideType == RewardProvideType.Random)
			{
				for (int i = 0; i < count; ++i)
				{
					var value = UnityEngine.Random.value;
					for (int j = 0; j < data.RewardRates.Length; ++j)
					{
						if (value < data.RewardRates[j])
						{
							ReceiveReward(data.RewardTypes[j], data.RewardIDs[j], data.RewardValues[j], data.FixedStatGrades[j]);
							bool add = false;
							for (int k = 0; k < result.Count; ++k)
							{
								if (result[k].RewardType == data.RewardTypes[j] && result[k].ID == data.RewardIDs[j])
								{
									result[k].Value += data.RewardValues[j];
									add = true;
									break;
								}
							}
							if (!add)
							{
								result.Add(new RewardResult(data.RewardTypes[j], data.RewardIDs[j], data.RewardValues[j]));
							}
							break;
						}
						else
						{
							value -= data.RewardRates[j];
						}
					}
				}
			}
			else if (data.rewardProvideType == RewardProvideType.Normal)
			{
				for (int i = 0; i < data.RewardTypes.Length; ++i)
				{
					if(data.RewardTypes[i] == RewardType.Item)
					{
						var itemData = ItemTable.GetData(data.RewardIDs[i]);
						if (!itemData) continue;

						var items = ReceiveRewardPool(RewardPoolTable.GetData(itemData.RewardPoolID), data.RewardValues[i], 0);
						for (int k = 0; k < items.Count; ++k)
						{
							//동일한 reward가 있는지 검사하여 보상을 모두 더해서 등록해줌
							bool add = false;
							for (int l = 0; l < result.Count; ++l)
							{
								if (result[l].RewardType == items[k].RewardType && result[l].ID == items[k].ID)
								{
									result[l].Value += items[k].Value;
									add = true;
									break;
								}
							}
							if (!add)
							{
								result.Add(new RewardResult(items[k].RewardType, items[k].ID, items[k].Value));
							}
						}
					}
					else
					{
						ReceiveReward(data.RewardTypes[i], data.RewardIDs[i], data.RewardValues[i]);
						bool add = false;
						for (int j = 0; j < result.Count; ++j)
						{
							if (result[j].RewardType == data.RewardTypes[i] && result[j].ID == data.RewardIDs[i])
							{
								result[j].Value += data.RewardValues[i];
								add = true;
								break;
							}
						}
						if (!add)
						{
							result.Add(new RewardResult(data.RewardTypes[i], data.RewardIDs[i], data.RewardValues[i]));
						}
					}
				}
			}
			else if (data.rewardProvideType == RewardProvideType.UnifiedRandom)
			{
				// 일단 기본 비율에 롤 랜덤*0.8 더함
				var resultRates = new float[data.RewardRates.Length];
                // 롤 랜덤*0.2 합
                float sumRate = 0;
				for (int i = 0; i < data.RewardRates.Length; ++i)
				{
					resultRates[i] = data.RewardRates[i] * .8f;
                    sumRate += (data.RewardRates[i] * .2f);
				}
                // 롤 랜덤*0.2 비율 적용. Fixed값 적용
                float remain = 1;
                for (int i = 0; i < resultRates.Length; i++)
                {
                    var rate = remain * (i != data.RewardRates.Length - 1 ? UnityEngine.Random.value : 1);
                    remain -= rate;
                    resultRates[i] += (sumRate * rate);
                    Debug.Log(resultRates[i]);
                }

				int total = (count * data.RewardValues[0] + extraCount);
				int totalProvide = 0;
                // 결과에서 비율 곱하기
                for (int i = 0; i < resultRates.Length; ++i)
				{
					var unifiedValue = Mathf.FloorToInt(total * resultRates[i]);
					totalProvide += unifiedValue;

                    // 값이 안맞으면 마지막에 1또는 2를 더해서 맞춤
                    if (i == (resultRates.Length - 1 ) && totalProvide < total)
                        unifiedValue += (total - totalProvide);

					ReceiveReward(data.RewardTypes[i], data.RewardIDs[i], unifiedValue);
					bool add = false;
					for (int j = 0; j < result.Count; ++j)
					{
						if (result[j].RewardType == data.RewardTypes[i] && result[j].ID == data.RewardIDs[i])
						{
							result[j].Value += unifiedValue;
							add = true;
							break;
						}
					}
					if (!add)
					{
						result.Add(new RewardResult(data.RewardTypes[i], data.RewardIDs[i], unifiedValue));
					}
				}
			}
		}
		return result;
	}
	public static PopupUI ShowShopPopup(ShopPopupData popupData, Action destoryAction = null)
	{
		if (null == m_shopPopup)
		{
			var popup = PopupUI.ShowPopup(PopupType.ShopPopup, popupData);
			m_shopPopup = popup as ShopPopup;
			m_shopPopup.onDestoryCallback = delegate()
			{
				MRUtil.DestoryShopPopup();
				if (destoryAction != null) destoryAction();
			};
			return popup;
		}
		else
		{
			if (popupData)
				m_shopPopup.SetTabMenu(popupData.TabMenu);
		}
		return null;
	}
	public static void DestoryShopPopup()
	{
		m_shopPopup = null;
	}
	public static void ShowOfflineRewardPopup()
	{
		if (MRUser.Instance.QuitTime > DateTime.MinValue && MRUser.Instance.ValidOfflineReward())
		{
			if (m_offlineRewardPopup)
			{
				m_offlineRewardPopup.HideUI();
			}
			m_offlineRewardPopup = PopupUI.ShowPopup(PopupType.OfflineRewardPopup);
			if(m_offlineRewardPopup != null)
			{
				m_offlineRewardPopup.onDestoryCallback = delegate()
				{
					m_offlineRewardPopup = null;
				};
			}
		}
		
	}

	#region Unique Key
	static int m_uniqueKey = 0;
	static ShopPopup m_shopPopup = null;
	static PopupUI m_offlineRewardPopup = null;

	public static void loadUniqueKey()
	{
		m_uniqueKey = PlayerPrefs.GetInt(Config.SAVE_UNIQUE_KEY, 0);
	}
	static void saveUniqueKey()
	{
		PlayerPrefs.SetInt(Config.SAVE_UNIQUE_KEY, m_uniqueKey);
	}

	#endregion

	#region 버전검사
	public static bool CheckVersion(string current, string limit)
	{
		return compareVersion(current, limit) >= 0;
	}

	private static int compareVersion(string a, string b)
	{
		var pa = (a != null && a.Contains(".")) ? a.Split('.') : new string[0];
		var pb = (b != null && b.Contains(".")) ? b.Split('.') : new string[0];
		for (int i = 0; i < Mathf.Max(pa.Length, pb.Length); ++i)
		{
			int x = 0, y = 0;
			if (i < pa.Length) int.TryParse(pa[i], out x);
			if (i < pb.Length) int.TryParse(pb[i], out y);
			if (x != y) return x.CompareTo(y);
		}
		return 0;
	}

	#endregion

	//백업용 데이터
	public static string GetDataBackUp()
	{
		var result = new Dictionary<string, object>();
		result.Add("SAVE_UNIQUE_KEY", PlayerPrefs.GetInt(Config.SAVE_UNIQUE_KEY));
        result.Add("SAVE_GARAGE_NORMAL_SLOT_KEY", PlayerPrefs.GetInt(Config.SAVE_GARAGE_NORMAL_SLOT_KEY));
		result.Add("SAVE_PLAYER_LEVEL_KEY", PlayerPrefs.GetInt(Config.SAVE_PLAYER_LEVEL_KEY));
		result.Add("SAVE_PLAYER_EXP_KEY", PlayerPrefs.GetInt(Config.SAVE_PLAYER_EXP_KEY));
        result.Add("SAVE_ATTENDANCE_INDEX_KEY", PlayerPrefs.GetInt(Config.SAVE_ATTENDANCE_INDEX_KEY));
        result.Add("SAVE_EFFECT_ENABLED_KEY", PlayerPrefs.GetInt(Config.SAVE_EFFECT_ENABLED_KEY));
        result.Add("SAVE_CAR_PURCHASE_PRICE_KEY", PlayerPrefs.GetInt(Config.SAVE_CAR_PURCHASE_PRICE_KEY, ConfigTable.BaseCarPurchasePrice));
        result.Add("SAVE_INTRO_COMPLETE_KEY", PlayerPrefs.GetInt(Config.SAVE_INTRO_COMPLETE_KEY));
		result.Add("SAVE_FIRST_ENTER_GAME_KEY", PlayerPrefs.GetInt(Config.SAVE_FIRST_ENTER_GAME_KEY, 0));
        result.Add("SAVE_FIRST_CAR_MERGE_KEY", PlayerPrefs.GetInt(Config.SAVE_FIRST_CAR_MERGE_KEY, 0));
        result.Add("INDUCE_REVIEW_POPUP_KEY", PlayerPrefs.GetInt(Config.INDUCE_REVIEW_POPUP_KEY, 0));
        result.Add("DATA_SAVE_LOAD_INFO_POPUP_COUNT", PlayerPrefs.GetInt(Config.DATA_SAVE_LOAD_INFO_POPUP_COUNT, 0));
        result.Add("SAVE_TIME_ATTACK_LEAGUE_TICKET_RESET_KEY", PlayerPrefs.GetInt(Config.SAVE_TIME_ATTACK_LEAGUE_TICKET_RESET_KEY, 0));
		result.Add("SAVE_USE_FIRST_QUICK_MERGE_KEY", PlayerPrefs.GetInt(Config.SAVE_USE_FIRST_QUICK_MERGE_KEY, 0));
		result.Add("SAVE_MODIFY_HIGH_GOLD_PER_KEY", PlayerPrefs.GetInt(Config.SAVE_MODIFY_HIGH_GOLD_PER_KEY, 0));
		result.Add("SAVE_TIME_ATTACK_HIGH_RANK_KEY", PlayerPrefs.GetInt(Config.SAVE_TIME_ATTACK_HIGH_RANK_KEY, 0));
		result.Add("SAVE_TIME_ATTACK_OPEN_KEY", PlayerPrefs.GetInt(Config.SAVE_TIME_ATTACK_OPEN_KEY, 0));
		result.Add("SAVE_TIME_ATTACK_ENTER_KEY", PlayerPrefs.GetInt(Config.SAVE_TIME_ATTACK_ENTER_KEY, 0));

		result.Add("SAVE_PURCHASE_NIGHTMARE_GACHA_COUNT_KEY", PlayerPrefs.GetInt(Config.SAVE_PURCHASE_NIGHTMARE_GACHA_COUNT_KEY, 0));
		result.Add("SAVE_FIRST_MERGE_NIGHTMARE_CAR_KEY", PlayerPrefs.GetInt(Config.SAVE_FIRST_MERGE_NIGHTMARE_CAR_KEY, 0));
		
        result.Add("SAVE_PVP_OPEN_KEY", PlayerPrefs.GetInt(Config.SAVE_PVP_OPEN_KEY, 0));
		result.Add("SAVE_PVP_ENTER_KEY", PlayerPrefs.GetInt(Config.SAVE_PVP_ENTER_KEY, 0));
        result.Add("SAVE_GAIN_GOLD_PER_SEC", PlayerPrefs.GetFloat(Config.SAVE_GAIN_GOLD_PER_SEC, 0));
        result.Add("SAVE_GOLD_KEY", PlayerPrefs.GetString(Config.SAVE_GOLD_KEY));
        result.Add("SAVE_CASH_KEY", PlayerPrefs.GetString(Config.SAVE_CASH_KEY));
        result.Add("SAVE_TEAM_BADGE_KEY", PlayerPrefs.GetString(Config.SAVE_TEAM_BADGE_KEY));
        result.Add("SAVE_TIME_ATTACK_TICKET_KEY", PlayerPrefs.GetString(Config.SAVE_TIME_ATTACK_TICKET_KEY));
        result.Add("SAVE_USE_TIME_ATTACK_TICKET_TIME_KEY", PlayerPrefs.GetString(Config.SAVE_USE_TIME_ATTACK_TICKET_TIME_KEY));
		result.Add("SAVE_PVP_TICKET_KEY", PlayerPrefs.GetString(Config.SAVE_PVP_TICKET_KEY));
		result.Add("SAVE_USE_PVP_TICKET_TIME_KEY", PlayerPrefs.GetString(Config.SAVE_USE_PVP_TICKET_TIME_KEY));
		result.Add("SAVE_GEM_KEY", PlayerPrefs.GetString(Config.SAVE_GEM_KEY));
        result.Add("SAVE_CAR_KEY", PlayerPrefs.GetString(Config.SAVE_CAR_KEY));
        result.Add("SAVE_TRACK_KEY", PlayerPrefs.GetString(Config.SAVE_TRACK_KEY));
        result.Add("SAVE_SELECT_TRACK_KEY", PlayerPrefs.GetInt(Config.SAVE_SELECT_TRACK_KEY, 1));
        result.Add("SAVE_CAR_BOX_KEY", PlayerPrefs.GetString(Config.SAVE_CAR_BOX_KEY));
        result.Add("SAVE_STORAGE_KEY", PlayerPrefs.GetString(Config.SAVE_STORAGE_KEY));
        result.Add("SAVE_DROP_CAR_BOX_TIME_KEY", PlayerPrefs.GetString(Config.SAVE_DROP_CAR_BOX_TIME_KEY));
		result.Add("SAVE_GARAGE_RARE_SLOT_KEY", PlayerPrefs.GetString(Config.SAVE_GARAGE_RARE_SLOT_KEY));
		result.Add("SAVE_CHARACTER_KEY", PlayerPrefs.GetString(Config.SAVE_CHARACTER_KEY));
        result.Add("SAVE_SPEED_UP_KEY", PlayerPrefs.GetString(Config.SAVE_SPEED_UP_KEY));
        result.Add("SAVE_TEAM_BUFF_KEY", PlayerPrefs.GetString(Config.SAVE_TEAM_BUFF_KEY));
        result.Add("SAVE_BUFF_KEY", PlayerPrefs.GetString(Config.SAVE_BUFF_KEY));
        result.Add("SAVE_DOUBLE_GOLD_BUFF_KEY", PlayerPrefs.GetString(Config.SAVE_DOUBLE_GOLD_BUFF_KEY));
        result.Add("SAVE_RECORD_KEY", PlayerPrefs.GetString(Config.SAVE_RECORD_KEY));
		result.Add("SAVE_RECORD_CAR_COLLECT_KEY", PlayerPrefs.GetString(Config.SAVE_RECORD_CAR_COLLECT_KEY));
		result.Add("SAVE_QUEST_KEY", PlayerPrefs.GetString(Config.SAVE_QUEST_KEY));
        result.Add("SAVE_QUICK_MERGE_KEY", PlayerPrefs.GetString(Config.SAVE_QUICK_MERGE_KEY));
        result.Add("SAVE_ACHIEVEMENTS_KEY", PlayerPrefs.GetString(Config.SAVE_ACHIEVEMENTS_KEY));
        result.Add("SAVE_ATTENDANCE_KEY", PlayerPrefs.GetString(Config.SAVE_ATTENDANCE_KEY));
        result.Add("SAVE_QUIT_TIME_KEY", PlayerPrefs.GetString(Config.SAVE_QUIT_TIME_KEY));
        result.Add("SAVE_ADVERTISEMENT_STORAGE_KEY", PlayerPrefs.GetString(Config.SAVE_ADVERTISEMENT_STORAGE_KEY));
        result.Add("SAVE_PLAY_CARS_KEY", PlayerPrefs.GetString(Config.SAVE_PLAY_CARS_KEY));
        result.Add("SAVE_SHOP_STORAGE_KEY", PlayerPrefs.GetString(Config.SAVE_SHOP_STORAGE_KEY));
        result.Add("SAVE_TIME_ATTACK_LEAGUE_KEY", PlayerPrefs.GetString(Config.SAVE_TIME_ATTACK_LEAGUE_KEY));
        result.Add("SVAE_TIME_ATTACK_LEAGUT_LAST_ENTER_TIME_KEY", PlayerPrefs.GetString(Config.SVAE_TIME_ATTACK_LEAGUT_LAST_ENTER_TIME_KEY));
		result.Add("SAVE_ANALYTICS_KEY", PlayerPrefs.GetString(Config.SAVE_ANALYTICS_KEY));


		string back_up = MiniJSON.Json.Serialize(result);
		return back_up;
	}
	//불러올 데이터
	public static void LoadBackupData(string json)
	{
		var data = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
		if (null != data)
		{
            PlayerPrefs.SetInt(Config.SAVE_UNIQUE_KEY, (int)(long)data["SAVE_UNIQUE_KEY"]);
            PlayerPrefs.SetInt(Config.SAVE_GARAGE_NORMAL_SLOT_KEY, (int)(long)data["SAVE_GARAGE_NORMAL_SLOT_KEY"]);

			PlayerPrefs.SetInt(Config.SAVE_PLAYER_LEVEL_KEY, (int)(long)data["SAVE_PLAYER_LEVEL_KEY"]);
			PlayerPrefs.SetInt(Config.SAVE_PLAYER_EXP_KEY, (int)(long)data["SAVE_PLAYER_EXP_KEY"]);

            PlayerPrefs.SetInt(Config.SAVE_ATTENDANCE_INDEX_KEY, (int)(long)data["SAVE_ATTENDANCE_INDEX_KEY"]);
            PlayerPrefs.SetInt(Config.SAVE_EFFECT_ENABLED_KEY, (int)(long)data["SAVE_EFFECT_ENABLED_KEY"]);
            PlayerPrefs.SetInt(Config.SAVE_CAR_PURCHASE_PRICE_KEY, (int)(long)data["SAVE_CAR_PURCHASE_PRICE_KEY"]);

            PlayerPrefs.SetInt(Config.SAVE_INTRO_COMPLETE_KEY, (int)(long)data["SAVE_INTRO_COMPLETE_KEY"]);
			PlayerPrefs.SetInt(Config.SAVE_FIRST_ENTER_GAME_KEY, (int)(long)data["SAVE_FIRST_ENTER_GAME_KEY"]);
            PlayerPrefs.SetInt(Config.SAVE_FIRST_CAR_MERGE_KEY, (int)(long)data["SAVE_FIRST_CAR_MERGE_KEY"]);
            if (data.ContainsKey("INDUCE_REVIEW_POPUP_KEY"))
                PlayerPrefs.SetInt(Config.INDUCE_REVIEW_POPUP_KEY, (int)(long)data["INDUCE_REVIEW_POPUP_KEY"]);
            if (data.ContainsKey("DATA_SAVE_LOAD_INFO_POPUP_COUNT"))
                PlayerPrefs.SetInt(Config.DATA_SAVE_LOAD_INFO_POPUP_COUNT, (int)(long)data["DATA_SAVE_LOAD_INFO_POPUP_COUNT"]);

            if (data.ContainsKey("SAVE_TIME_ATTACK_LEAGUE_TICKET_RESET_KEY"))
                PlayerPrefs.SetInt(Config.SAVE_TIME_ATTACK_LEAGUE_TICKET_RESET_KEY, (int)(long)data["SAVE_TIME_ATTACK_LEAGUE_TICKET_RESET_KEY"]);
			if (data.ContainsKey("SAVE_USE_FIRST_QUICK_MERGE_KEY"))
				PlayerPrefs.SetInt(Config.SAVE_USE_FIRST_QUICK_MERGE_KEY, (int)(long)data["SAVE_USE_FIRST_QUICK_MERGE_KEY"]);
			if (data.ContainsKey("SAVE_MODIFY_HIGH_GOLD_PER_KEY"))
				PlayerPrefs.SetInt(Config.SAVE_MODIFY_HIGH_GOLD_PER_KEY, (int)(long)data["SAVE_MODIFY_HIGH_GOLD_PER_KEY"]);
			if (data.ContainsKey("SAVE_TIME_ATTACK_HIGH_RANK_KEY"))
				PlayerPrefs.SetInt(Config.SAVE_TIME_ATTACK_HIGH_RANK_KEY, (int)(long)data["SAVE_TIME_ATTACK_HIGH_RANK_KEY"]);
			if (data.ContainsKey("SAVE_TIME_ATTACK_OPEN_KEY"))
				PlayerPrefs.SetInt(Config.SAVE_TIME_ATTACK_OPEN_KEY, (int)(long)data["SAVE_TIME_ATTACK_OPEN_KEY"]);
			if (data.ContainsKey("SAVE_TIME_ATTACK_ENTER_KEY"))
				PlayerPrefs.SetInt(Config.SAVE_TIME_ATTACK_ENTER_KEY, (int)(long)data["SAVE_TIME_ATTACK_ENTER_KEY"]);
			
			if (data.ContainsKey("SAVE_PURCHASE_NIGHTMARE_GACHA_COUNT_KEY"))
				PlayerPrefs.SetInt(Config.SAVE_PURCHASE_NIGHTMARE_GACHA_COUNT_KEY, (int)(long)data["SAVE_PURCHASE_NIGHTMARE_GACHA_COUNT_KEY"]);
			if (data.ContainsKey("SAVE_FIRST_MERGE_NIGHTMARE_CAR_KEY"))
				PlayerPrefs.SetInt(Config.SAVE_FIRST_MERGE_NIGHTMARE_CAR_KEY, (int)(long)data["SAVE_FIRST_MERGE_NIGHTMARE_CAR_KEY"]);

			if(data.ContainsKey("SAVE_PVP_OPEN_KEY"))
				PlayerPrefs.SetInt(Config.SAVE_PVP_OPEN_KEY, (int)(long)data["SAVE_PVP_OPEN_KEY"]);
			
			if (data.ContainsKey("SAVE_PVP_ENTER_KEY"))
				PlayerPrefs.SetInt(Config.SAVE_PVP_ENTER_KEY, (int)(long)data["SAVE_PVP_ENTER_KEY"]);
            PlayerPrefs.SetFloat(Config.SAVE_GAIN_GOLD_PER_SEC, Convert.ToSingle(data["SAVE_GAIN_GOLD_PER_SEC"]));
            PlayerPrefs.SetString(Config.SAVE_GOLD_KEY, (string)data["SAVE_GOLD_KEY"]);
            PlayerPrefs.SetString(Config.SAVE_CASH_KEY, (string)data["SAVE_CASH_KEY"]);
            PlayerPrefs.SetString(Config.SAVE_TEAM_BADGE_KEY, (string)data["SAVE_TEAM_BADGE_KEY"]);
            if (data.ContainsKey("SAVE_TIME_ATTACK_TICKET_KEY"))
                PlayerPrefs.SetString(Config.SAVE_TIME_ATTACK_TICKET_KEY, (string)data["SAVE_TIME_ATTACK_TICKET_KEY"]);
			if (data.ContainsKey("SAVE_USE_TIME_ATTACK_TICKET_TIME_KEY"))
				PlayerPrefs.SetString(Config.SAVE_USE_TIME_ATTACK_TICKET_TIME_KEY, (string)data["SAVE_USE_TIME_ATTACK_TICKET_TIME_KEY"]);

			if (data.ContainsKey("SAVE_PVP_TICKET_KEY"))
				PlayerPrefs.SetString(Config.SAVE_PVP_TICKET_KEY, (string)data["SAVE_PVP_TICKET_KEY"]);
			if (data.ContainsKey("SAVE_USE_PVP_TICKET_TIME_KEY"))
				PlayerPrefs.SetString(Config.SAVE_USE_PVP_TICKET_TIME_KEY, (string)data["SAVE_USE_PVP_TICKET_TIME_KEY"]);

			if (data.ContainsKey("SAVE_GEM_KEY"))
				PlayerPrefs.SetString(Config.SAVE_GEM_KEY, (string)data["SAVE_GEM_KEY"]);

			PlayerPrefs.SetString(Config.SAVE_CAR_KEY, (string)data["SAVE_CAR_KEY"]);
            PlayerPrefs.SetString(Config.SAVE_TRACK_KEY, (string)data["SAVE_TRACK_KEY"]);
            PlayerPrefs.SetInt(Config.SAVE_SELECT_TRACK_KEY, (int)(long)data["SAVE_SELECT_TRACK_KEY"]);
            PlayerPrefs.SetString(Config.SAVE_CAR_BOX_KEY, (string)data["SAVE_CAR_BOX_KEY"]);
            PlayerPrefs.SetString(Config.SAVE_STORAGE_KEY, (string)data["SAVE_STORAGE_KEY"]);
            PlayerPrefs.SetString(Config.SAVE_DROP_CAR_BOX_TIME_KEY, (string)data["SAVE_DROP_CAR_BOX_TIME_KEY"]);
			PlayerPrefs.SetString(Config.SAVE_GARAGE_RARE_SLOT_KEY, (string)data["SAVE_GARAGE_RARE_SLOT_KEY"]);
			PlayerPrefs.SetString(Config.SAVE_CHARACTER_KEY, (string)data["SAVE_CHARACTER_KEY"]);
            PlayerPrefs.SetString(Config.SAVE_SPEED_UP_KEY, (string)data["SAVE_SPEED_UP_KEY"]);
            PlayerPrefs.SetString(Config.SAVE_TEAM_BUFF_KEY, (string)data["SAVE_TEAM_BUFF_KEY"]);
            PlayerPrefs.SetString(Config.SAVE_BUFF_KEY, (string)data["SAVE_BUFF_KEY"]);
            PlayerPrefs.SetString(Config.SAVE_DOUBLE_GOLD_BUFF_KEY, (string)data["SAVE_DOUBLE_GOLD_BUFF_KEY"]);
            PlayerPrefs.SetString(Config.SAVE_RECORD_KEY, (string)data["SAVE_RECORD_KEY"]);
			PlayerPrefs.SetString(Config.SAVE_RECORD_CAR_COLLECT_KEY, (string)data["SAVE_RECORD_CAR_COLLECT_KEY"]);
			PlayerPrefs.SetString(Config.SAVE_QUEST_KEY, (string)data["SAVE_QUEST_KEY"]);
            PlayerPrefs.SetString(Config.SAVE_QUICK_MERGE_KEY, (string)data["SAVE_QUICK_MERGE_KEY"]);
            PlayerPrefs.SetString(Config.SAVE_ACHIEVEMENTS_KEY, (string)data["SAVE_ACHIEVEMENTS_KEY"]);
            PlayerPrefs.SetString(Config.SAVE_ATTENDANCE_KEY, (string)data["SAVE_ATTENDANCE_KEY"]);
            PlayerPrefs.SetString(Config.SAVE_QUIT_TIME_KEY, (string)data["SAVE_QUIT_TIME_KEY"]);
            PlayerPrefs.SetString(Config.SAVE_ADVERTISEMENT_STORAGE_KEY, (string)data["SAVE_ADVERTISEMENT_STORAGE_KEY"]);
            PlayerPrefs.SetString(Config.SAVE_PLAY_CARS_KEY, (string)data["SAVE_PLAY_CARS_KEY"]);
            PlayerPrefs.SetString(Config.SAVE_SHOP_STORAGE_KEY, (string)data["SAVE_SHOP_STORAGE_KEY"]);
            if (data.ContainsKey("SAVE_TIME_ATTACK_LEAGUE_KEY"))
                PlayerPrefs.SetString(Config.SAVE_TIME_ATTACK_LEAGUE_KEY, (string)data["SAVE_TIME_ATTACK_LEAGUE_KEY"]);
            if (data.ContainsKey("SVAE_TIME_ATTACK_LEAGUT_LAST_ENTER_TIME_KEY"))
                PlayerPrefs.SetString(Config.SVAE_TIME_ATTACK_LEAGUT_LAST_ENTER_TIME_KEY, (string)data["SVAE_TIME_ATTACK_LEAGUT_LAST_ENTER_TIME_KEY"]);
			if (data.ContainsKey("SAVE_ANALYTICS_KEY"))
				PlayerPrefs.SetString(Config.SAVE_ANALYTICS_KEY, (string)data["SAVE_ANALYTICS_KEY"]);
		}
	}

	#region Effect
	static SkillEffectManager m_skillEffectManager = null;
	static TrackEffectManger m_trackEffectManger = null;
	public static void SetSkillEffectManager(SkillEffectManager manager)
	{
		m_skillEffectManager = manager;
	}
	public static void ShowSkillEffect(SkillData data)
	{
		if (m_skillEffectManager)
			m_skillEffectManager.Show(data);
	}
	public static void SetTrackEffectManger(TrackEffectManger manager)
	{
		m_trackEffectManger = manager;
	}
	public static void ShowTrackEffect(TrackEffectType type, CarObject carObject)
	{
		if (m_trackEffectManger)
			m_trackEffectManger.Show(type, carObject);
	}
	public static void ShowTrackEffect(TrackEffectType type, Vector3 pt)
	{
		if (m_trackEffectManger)
			m_trackEffectManger.Show(type, pt);
	}
	#endregion

	static string[] m_carGradeString = { "D", "C", "B", "A", "S", "SS", "SSS" };
	public static string GetCarStatGradeString(int grade)
	{
		if(-1 < grade && grade < m_carGradeString.Length)
		{
			return m_carGradeString[grade];
		}
		return string.Empty;
	}

	public static string GetCarStatGradeSpirteName(int grade)
	{
		var ret = string.Format("nightmare_rank_{0}", grade+1);
		return ret;
	}

	public static DateTime GetNextSundayDateTimeUTC()
	{
#if UNITY_EDITOR
		DateTime recentDateTime = DateTime.UtcNow;
#else
		DateTime recentDateTime = Timef.time;

        if (DateTime.MinValue > recentDateTime)
        {
            Debug.LogError("NowErr");
            recentDateTime = DateTime.UtcNow;
        }
#endif
		DateTime dt = recentDateTime.AddHours(9); // UTC->GMT+9 한국식시간 => 일요일을 모름
		
		var cultureInfo = new System.Globalization.CultureInfo("ko-KR");
		System.DayOfWeek firstDay = cultureInfo.DateTimeFormat.FirstDayOfWeek;
		System.DayOfWeek today = cultureInfo.Calendar.GetDayOfWeek(dt);
        
		int days = today - firstDay - 7;
		DateTime dtt = dt.AddDays(-days + 1).Date;
		var result = dtt.AddHours(-9); //-9로 UTC로 한번 바꿔준다.

		return result;
	}

    public static TeamBuff CreateTeamBuf(Dictionary<int, Car> DeckCars, bool my)
    {
        TeamBuff teambuf = null;
        var count = new Dictionary<int, int>();
        var charcount = new Dictionary<int, int>();
        foreach (var car in DeckCars)
        {
            if (car.Value)
            { 
                var charid = car.Value.Data.CharacterID;
                if (charcount.ContainsKey(charid))
                    charcount[charid]++;
                else
                    charcount.Add(charid, 1);

                var teamid = car.Value.Data.TeamID;
                if (count.ContainsKey(teamid))
                    count[teamid]++;
                else
                    count.Add(teamid, 1);
            }
        }

        var teams = new Dictionary<int, bool>();
        for (int i = 0; i < TeamTable.Datas.Count; ++i)
        {
            TeamData teamData = TeamTable.Datas[i];
            
            // 등록 시킨다.
            int total = 0;
            for (int j = 0; j < teamData.TeamCharacterIDs.Length; ++j)
            {
                if (charcount.ContainsKey(teamData.TeamCharacterIDs[j]))
                    total++;
            }

            if (2 <= total)
            {
                teams.Add(teamData.id, true);
                // 팀 버프를 생성한다.
                var teambuff = DH_Singleton<TeamBuffManager>.Instance.GetTeamBuff(teamData.id);

                teambuf = new TeamBuff(TeamTable.GetData(teamData.id),
                                                my && teambuff ? teambuff.EnchantLevel : 0);
                teambuf.SetSkillData(total);
                break;
            }
        }

        return teambuf;
    }

	public static DateTime PVP_RANKING_SERVER_CHECK_MIN_TIME = new DateTime(2000, 1, 1, 14, 30, 0, 0, DateTimeKind.Utc);
	public static DateTime PVP_RANKING_SERVER_CHECK_MAX_TIME = new DateTime(2000, 1, 1, 15, 30, 0, 0, DateTimeKind.Utc);

	public static void ShowPvpRankingPopup()
	{
		DH_Singleton<PvpManager>.Instance.GetPvpRanking(() => {
			PopupUI.ShowPopup(PopupType.PvpRankingPopup);
		});
	}

    public static void ShowTimeAttackOpenPopup()
    {
		if (0 == PlayerPrefs.GetInt(Config.SAVE_TIME_ATTACK_OPEN_KEY)
			&& 3 <= RecordManager.Instance.GetCollectRareCarCount()
			)
		{
			SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "lock_open");
			PopupUI.ShowPopup(PopupType.TimeAttackOpenPopup);

			PlayerPrefs.SetInt(Config.SAVE_TIME_ATTACK_OPEN_KEY, 1);
			UI_Singleton<BadgeManager>.Instance.Refresh();	// 팝업 닫히고 메인씬에서 갱신
		}
    }
	
	public static void ShowPvpOpenPopup()
	{
	}

	public static void GetNickname(Action finishedCallback)
	{
	}
    static int m_pvpFindEnemyCount = 0;

    public static string CreatePvpInfo(Dictionary<int, Car> pvpDeck, BuffManager buffManager)
    {
        // 차 List
        var cars = new Dictionary<int, Dictionary<string, object>>();
        foreach (var car in pvpDeck)
        {
            cars.Add(car.Key, car.Value.getSaveData(false));
        }

        return MiniJSON.Json.Serialize(cars);
    }

    public static Dictionary<int, Car> DeserializePvpInfo(string s, bool isEnemy)
    {
        var cars = new Dictionary<int, Car>();
        var data = MiniJSON.Json.Deserialize(s) as Dictionary<string, object>;

        foreach (var pvpCarStr in data)
        {

            cars.Add(int.Parse(pvpCarStr.Key), new Car((Dictionary<string, object>)pvpCarStr.Value, isEnemy, (BuffList)null));
        }

        return cars;
    }

    // 버프나 파츠가 다를 수 있으니, 이건 확인 후에 쓰자
    public static string CreatePvpInfoB(Dictionary<int, Car> pvpDeck, BuffManager buffManager, TeamBuff teamBuff)
    {
        var myinfo = new Dictionary<string, object>();

        // 차 List
        var cars = new Dictionary<int, Dictionary<string, object>>();
        foreach (var car in pvpDeck)
        {
            cars.Add(car.Key, car.Value.getSaveData(true));
        }
        myinfo.Add("Cars", cars);

        if (buffManager != null)
        {
            myinfo.Add("Buff", buffManager.GetJsonSaveData());
        }

        if (teamBuff)
        {
            myinfo.Add("TeamBuff", teamBuff.getSaveData(true));
        }
        return MiniJSON.Json.Serialize(myinfo);
    }

	public static string CreatePvpNpcPvpInfo(PvpNpcData data)
	{
        var myinfo = new Dictionary<string, object>();
        if (data)
        {
            var cars = new Dictionary<int, Dictionary<string, object>>();
			var char_ids = new List<int>();
            for (int i=0;i<data.CarIds.Length;++i)
            {
				var carData = CarTable.GetData(data.CarIds[i]);
				if (carData)
				{
					var car = new Car(carData, data.StatGrades[i], new Character(CharacterTable.GetData(carData.CharacterID), data.CharacterUpgradeLevel));
					if (car) {
						cars.Add(i, car.getSaveData(true));
					}
					if (!char_ids.Contains(carData.CharacterID))
						char_ids.Add(carData.CharacterID);
				}
            }
            myinfo.Add("Cars", cars);

            var buff = new BuffList(data.PartsUpgradeLevel);
            if (buff)
            {
                myinfo.Add("Buff", buff.GetJsonSaveData());
            }

			var teams = new Dictionary<int, bool>();
			for (int i = 0; i < TeamTable.Datas.Count; ++i)
			{
				TeamData teamData = TeamTable.Datas[i];
				
				// 등록 시킨다.
				int total = 0;
				for (int j = 0; j < teamData.TeamCharacterIDs.Length; ++j)
				{
					if (char_ids.Contains(teamData.TeamCharacterIDs[j]))
						total++;
				}

				if (2 <= total)
				{
					teams.Add(teamData.id, true);
					// 팀 버프를 생성한다.
					var teambuf = new TeamBuff(TeamTable.GetData(teamData.id), data.TeamUpgradeLevel);
					teambuf.SetSkillData(total);
					if (teambuf)
					{
						myinfo.Add("TeamBuff", teambuf.getSaveData(true));
					}
					break;
				}
			}
        }
		var result = MiniJSON.Json.Serialize(myinfo);
		return result;
	}

	public static void CreatePvpNpcs()
	{
		List<Dictionary<string, object>> npcs = new List<Dictionary<string, object>>();
		for (int i=0;i<PvpNpcTable.Datas.Count;++i)
		{
			var value = new Dictionary<string, object>();
			value.Add("uid", string.Format("PvpNpc__{0}", i));
			value.Add("nickName", PvpNpcTable.Datas[i].Nickname);
			value.Add("pvpInfo", CreatePvpNpcPvpInfo(PvpNpcTable.Datas[i]));
			value.Add("score", PvpNpcTable.Datas[i].Trophy);
			npcs.Add(value);
		}

		MRWWW.instance.Send(Config.URL_PVP_CREATE_NPC, new Dictionary<string, object>() { { "npcs", npcs } }, (success, json) => {
			if (success && json != null
				&& json.Get("success") != null && json.GetBoolean("success")
				&& json.Get("result") != null)
			{
				var result = json.GetJSONObject("result");
				if (result != null && result.Get("enemys") == null)
				{
				}
			}
		});
	}

	public static void DeletePvpNpcs()
	{
		for (int i = 0; i < PvpNpcTable.Datas.Count; ++i)
		{
			MRWWW.instance.Send(Config.URL_PVP_DELETE_NPC, new Dictionary<string, object>() { { "uid", string.Format("PvpNpc__{0}", i) } }, null);
		}
	}

	public static Dictionary<int, Car> DeserializePvpInfoB(string s, bool isEnemy, out TeamBuff outTeamBuff)
    {
        var data = MiniJSON.Json.Deserialize(s) as Dictionary<string, object>;

        TeamBuff cTeambuff = null;
        if (data != null && data.ContainsKey("TeamBuff"))
        {
            cTeambuff = new TeamBuff((Dictionary<string, object>)data["TeamBuff"]);
        }

        outTeamBuff = cTeambuff;

        if (data != null && data.ContainsKey("Cars"))
        {
            // 버프
            BuffList buff = null;
            if (data.ContainsKey("Buff"))
            {
                buff = new BuffList((string)data["Buff"]);
            }

            var cLs = data["Cars"] as Dictionary<string, object>;

            var cars = new Dictionary<int, Car>();
            foreach (var data_car in cLs)
            {
                var car = new Car((Dictionary<string, object>)data_car.Value, isEnemy, buff);
                if (cTeambuff && cTeambuff.TeamData.id == car.Data.TeamID)
                {
                    car.SetExtraTeamBuff(cTeambuff);
                }

                cars.Add(int.Parse(data_car.Key), car);
            }

            return cars;
        }
        else
        {
            return null;
        }
    }

	public static void SetPvpInfo(string pvpinfo, Action<bool> finishedCallback)
	{
		MRWWW.instance.Send(Config.URL_SET_PVPINFO, new Dictionary<string, object>() { { "pvpInfo", pvpinfo } },
		(success, json) => {
			bool result = false;
			if (success && json != null
				&& json.Get("success") != null && json.GetBoolean("success")
				&& json.Get("result") != null)
			{
				var getresult = json.GetJSONObject("result");
				if (getresult != null && getresult.Get("pvpInfo") != null)
				{
					var getpvpinfo = getresult.GetString("pvpInfo");
					result = true;
					//게시 성공
				}
			}

			if (null != finishedCallback) finishedCallback(result);
		});
	}

    public static void PvpFindEnemy(int myScore, bool isFirst, Action<bool, PvpUser> finishedCallback)
    {
		if(isFirst)
		{
			m_pvpFindEnemyCount = 0;
		}

        MRWWW.instance.Send(Config.URL_FIND_ENEMY, new Dictionary<string, object>() { { "minScore", Mathf.Max(0, myScore - ConfigTable.PvpMatchScores[m_pvpFindEnemyCount]) }, { "maxScore", myScore + ConfigTable.PvpMatchScores[m_pvpFindEnemyCount] }, { "listCount", 1 }, { "data",false } },
        (success, json) =>
        {
            bool result = false;
            PvpUser rivalUser = null;
            if (success)
            {
                if (json != null
                    && json.Get("success") != null && json.GetBoolean("success")
                    && json.Get("result") != null)
                {
                    var getresult = json.GetJSONObject("result");
                    if (getresult != null && getresult.Get("enemys") != null)
                    {
                        var enemylist = getresult.GetJSONList("enemys");
                        if (null != enemylist && 0 < enemylist.Count)
                        {
                            rivalUser = new PvpUser(enemylist[0]);
                            result = true;
							//게시 성공
							if(null != finishedCallback && null != rivalUser)
								finishedCallback(result, rivalUser);
                        }
                    }
                }

				if(false == result && null == rivalUser)
				{
					if (null != finishedCallback && ConfigTable.PvpMatchScores.Length - 1 < m_pvpFindEnemyCount)
					{
						finishedCallback(result, rivalUser);
					}
					else
					{
						PvpFindEnemy(myScore, false, finishedCallback);
					}
				}
            }
            else if (null != finishedCallback)
            {
                finishedCallback(false, null);
            }
        });
        m_pvpFindEnemyCount++;
    }


    public static void GetUserInfo( Action<bool> finishedCallback)
    {
		if (null == finishedCallback)
            return;

		finishedCallback(false);
    }

	public static void SetPvpResult(bool win)
    {
        MRWWW.instance.Send(Config.URL_PVP_RESULT, new Dictionary<string, object>() { { "result",( win ? 1 : 0) } },
        (success, json) =>
        {
			if( success 
				&& json != null
                    && json.Get("success") != null && json.GetBoolean("success")
                    && json.Get("result") != null )
			{
				var getResult = json.GetJSONObject("result");
				if (getResult != null)
				{
					if (getResult.Get("score") != null)
					{
						PvpManager.PVP_SCORE = getResult.GetInt("score");
					}
					if (getResult.Get("winningStreak") != null)
					{
						PvpManager.WINNIG_STREAK = getResult.GetInt("winningStreak");
					}
				}
			}
		});
    }

    // pvp 시간 체크
    public static void ValidPvpTime(bool isAlert, Action<bool> callback)
    {
        MRWWW.instance.GetServerTime((success) =>
        {
            var now = Timef.time.ToUniversalTime();
            if (now.DayOfWeek == DayOfWeek.Sunday)
            {
                var timeMin = new DateTime(now.Year, now.Month, now.Day, PVP_RANKING_SERVER_CHECK_MIN_TIME.Hour, PVP_RANKING_SERVER_CHECK_MIN_TIME.Minute, PVP_RANKING_SERVER_CHECK_MIN_TIME.Second, PVP_RANKING_SERVER_CHECK_MIN_TIME.Millisecond, DateTimeKind.Utc);
                var timeMax = new DateTime(now.Year, now.Month, now.Day, PVP_RANKING_SERVER_CHECK_MAX_TIME.Hour, PVP_RANKING_SERVER_CHECK_MAX_TIME.Minute, PVP_RANKING_SERVER_CHECK_MAX_TIME.Second, PVP_RANKING_SERVER_CHECK_MAX_TIME.Millisecond, DateTimeKind.Utc);
                if (timeMin < now && timeMax > now)
                {
                    if (isAlert)
                    {
                        var data = new WarningPopupData(LangPack.Get("PvpServerCheckDescWarningAlert"), "OK");
                        PopupUI.ShowPopup(PopupType.WarningPopup, data);
                    }

                    if (null != callback)
                        callback(false);

                    return;
                }
            }

            if(null != callback)
                callback(success);
        });
    }
}
