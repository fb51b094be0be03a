/*
 * Runs the main game scene: the track objects, a pool of car objects placed on the selected track,
 * and the values derived from them. Entering a track clears the placed cars and places the saved
 * cars again. Placing or removing a car updates the slot display, recounts team buffs and then
 * recomputes gold per second, in that order. Start loads the data, enters the saved track, starts
 * the car box drop timer and opens the launch popups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VoxelBusters.DesignPatterns;

public class GameLayer : UI_Singleton<GameLayer>
{
	#region Member Variable
	/// <summary>
	/// The sum over playing cars, rebuilt by UpdateTrackGoldPerSec after every change to the placed
	/// cars.
	/// </summary>
	[HideInInspector] public float GoldPerSec = 0;


    [Header("Car Sprites")]
	public Sprite[] m_carObjectSprites = null;

	[Header("Track Objects")]
	public TrackObject[] m_trackObjects = null;

	/// <summary>
	/// Set by EnterTrack; it stays null if no track object matches the id.
	/// </summary>
	private TrackObject m_selectTrackObject = null;
	public TrackObject SelectTrackObject
	{
		get { return m_selectTrackObject; }
	}

	[Header("Car")]
	public GameObject m_carPrefabObject = null;
	public Transform m_carParent = null;
	/// <summary>
	/// The car object pool; entries in Cache status are reused before a new one is built.
	/// </summary>
	private List<CarObject> m_carObjects = new List<CarObject>();

    /// <summary>
    /// The number of cars placed since the last ClearTrack. PlayCar compares it with the track's
    /// TotalTrackSlotCount; PlayRareCarCount counts only the Rare ones among them.
    /// </summary>
    private int m_playCarCount = 0;
    public int PlayRareCarCount = 0;
    #endregion

    #region Override Function
    /// <summary>
    /// A linear search by sprite name that returns null when nothing matches; s must not be null
    /// because Equals is called on it.
    /// </summary>
    public Sprite GetCarSprite(string s)
	{
		for (int i = 0; i < m_carObjectSprites.Length; i++)
		{
			if (s.Equals(m_carObjectSprites[i].name))
				return m_carObjectSprites[i];
		}
		return null;
	}

	public void InitTracks()
	{
		for (int i = 0; i < m_trackObjects.Length; i++)
		{
			m_trackObjects[i].Init();
		}
	}

	/// <summary>
	/// Returns the first track whose ID matches, or null.
	/// </summary>
	public TrackObject GetTrackObject(int id)
	{
		for (int i = 0; i < m_trackObjects.Length; i++)
		{
			if (m_trackObjects[i].ID == id)
				return m_trackObjects[i];
		}
		return null;
	}

	/// <summary>
	/// Returns false and changes nothing if that track is already selected. Otherwise it hides the
	/// old track, clears every car, shows the new one, then rebuilds slots, gold and saved cars.
	/// ClearTrack runs first so the counts start from zero before restartCarObjects places cars
	/// again.
	/// </summary>
	public bool EnterTrack(int id)
	{
		if (m_selectTrackObject)
		{
			if (m_selectTrackObject.ID == id)
				return false;
			m_selectTrackObject.Hide();
		}
		
		ClearTrack();

		m_selectTrackObject = GetTrackObject(id);
		if (m_selectTrackObject)
		{
			m_selectTrackObject.Show();
		}

		updateTrackSlotCount();
		UpdateTrackGoldPerSec();
        restartCarObjects();

		return true;
	}

	/// <summary>
	/// Only the placed objects and counters are reset; StorageManager's saved play keys are left as
	/// they are, so restartCarObjects can place those cars again.
	/// </summary>
	public void ClearTrack()
	{
		for (int i = 0; i < m_carObjects.Count; i++)
		{
			m_carObjects[i].Hide();
		}
		m_playCarCount = 0;
        PlayRareCarCount = 0;
        DH_Singleton<CarManager>.Instance.ClearCars();
	}
    #endregion

    /// <summary>
    /// Places the saved play cars again. A saved key is dropped if its index is beyond the track's
    /// slot total (with 3 slots and 5 keys, indexes 3 and 4 go) or if no car has that key. A car
    /// whose garage slot is not found is skipped but kept.
    /// </summary>
    private void restartCarObjects()
    {
        var list = DH_Singleton<StorageManager>.Instance.PlayCarKeys;
        var invalidKeys = new List<int>();
        for (int i = 0; i < list.Count; i++)
        {
            if (DH_Singleton<TrackManager>.Instance.selectTrack.TotalTrackSlotCount <= i)
            {
                invalidKeys.Add(list[i]);
                continue;
            }

            var car = DH_Singleton<CarManager>.Instance.GetCarWithKey(list[i]);
            if (car != null)
            {
                var garageCar = UI_Singleton<GarageUI>.Instance.GetCarSlotWithCarKey(car.Data.Type, car.Data.TeamID, list[i]);
                if (garageCar != null)
                {
                    // isSave is false because the key is already saved; saving it again would add
                    // it twice.
                    PlayCar(car, false);
                    car.SetStatus(CarStatus.Play);
                    garageCar.Refresh();
                }
            }
            else {
                invalidKeys.Add(list[i]);
            }
        }

        // Bad keys are gathered first and removed in one call once the walk over list is done.
        if (0 < invalidKeys.Count)
        {
            DH_Singleton<StorageManager>.Instance.RemovePlayCar(invalidKeys);
        }
    }

	#region Member Function

	/// <summary>
	/// Static data is loaded before user data, and both before InitTracks and EnterTrack use them.
	/// With no saved track, UpdateTrackGoldPerSec still runs, so the UI shows 0.
	/// </summary>
	void Start()
	{
		MRUser.Scene = Scene.Game;
        SoundManager.instance.PlayBgm(SoundManager.SoundType.bgm, SoundManager.bgmSoundName.bgm_ingame.ToString(), 1f);

        MRUser.LoadStaticDatas();
        DH_Singleton<MRUser>.Instance.LoadDatas();

		InitTracks();

		if (DH_Singleton<TrackManager>.Instance.selectTrack)
		{
			EnterTrack(DH_Singleton<TrackManager>.Instance.selectTrack.Data.id);
		}
		else
		{
			UpdateTrackGoldPerSec();
		}
		updateTrackSlotCount();

        StopCoroutine(CheckDropCarBox());
        StartCoroutine(CheckDropCarBox());

        //Help
        if (PlayerPrefs.GetInt(Config.SAVE_FIRST_ENTER_GAME_KEY, 0) == 0)
        {           
            HelpPopupData data = new HelpPopupData(true);
            PopupUI helpPopup = PopupUI.ShowPopup(PopupType.HelpPopup, data);
            if (helpPopup)
            {
                helpPopup.onDestoryCallback = () => {
                    //Attendance
                    PopupUI popup = PopupUI.ShowPopup(PopupType.AttendancePopup);
                    if (popup)
                    {                        
                        popup.onDestoryCallback = () => {
                            PlayerPrefs.SetInt(Config.SAVE_FIRST_ENTER_GAME_KEY, 1);
                        };
                    }
                };
            }

            PlayerPrefs.SetInt(Config.DATA_SAVE_LOAD_INFO_POPUP_COUNT, 1);
        }
        else
        {
            // Both branches show the same popups; the first also counts up the stored value, which
            // stops rising once it reaches 5.
            if (PlayerPrefs.GetInt(Config.DATA_SAVE_LOAD_INFO_POPUP_COUNT, 0) < 5)
            {
                if (DH_Singleton<AttendanceManager>.Instance.Valid)
                {
                    PopupUI.ShowPopup(PopupType.AttendancePopup);
                }

                MRUtil.ShowOfflineRewardPopup();

                PlayerPrefs.SetInt(Config.DATA_SAVE_LOAD_INFO_POPUP_COUNT, PlayerPrefs.GetInt(Config.DATA_SAVE_LOAD_INFO_POPUP_COUNT, 0)+1);
            }
            else
            {
                if (DH_Singleton<AttendanceManager>.Instance.Valid)
                {
                    PopupUI.ShowPopup(PopupType.AttendancePopup);
                }

                MRUtil.ShowOfflineRewardPopup();
            }
        }

        DH_Singleton<MRUser>.Instance.ShowServiceEndPopup();
        DH_Singleton<MRUser>.Instance.ShowCrossBannerPopup();

        MRUtil.ShowTimeAttackOpenPopup();
        MRUtil.ShowPvpOpenPopup();

        SingletonPattern<BillingManager>.Instance.init();
    }
	
	private void ChangeTrackSlot()
	{
		updateTrackSlotCount();
	}
		
	/// <summary>
	/// Needs both the shown track object and TrackManager's selected track; otherwise nothing is
	/// updated.
	/// </summary>
	private void updateTrackSlotCount()
	{
		if (m_selectTrackObject && DH_Singleton<TrackManager>.Instance.selectTrack)
		{
            m_selectTrackObject.SetStartingPointCount(m_playCarCount, DH_Singleton<TrackManager>.Instance.selectTrack.FreeTrackSlotCount, DH_Singleton<TrackManager>.Instance.selectTrack.PayTrackSlotCount);
        }
	}

	/// <summary>
	/// Only playing cars count, and PlayCar refuses to place a car without a selected track object,
	/// so m_selectTrackObject is set whenever this loop adds anything.
	/// </summary>
	public void UpdateTrackGoldPerSec()
	{
		GoldPerSec = 0;
		for (int i = 0; i < m_carObjects.Count; i++)
		{
			if (m_carObjects[i].Status == CommonStatus.Play)
			{
				GoldPerSec += m_selectTrackObject.GetTrackGoldPerSecWithCar(m_carObjects[i].Car);
			}
		}
		UI_Singleton<GameUI>.Instance.SetTrackGoldPerSec(GoldPerSec);
        DH_Singleton<MRUser>.Instance.SaveHighGoldPerSec(GoldPerSec);
    }

    /// <summary>
    /// Checks at once, then restarts the timer so the next check comes a full interval later.
    /// StopAllCoroutines stops every coroutine on this component.
    /// </summary>
    void RefreshDropCarBox()
    {
        DH_Singleton<CarBoxManager>.Instance.CheckDropCarbox();
        StopAllCoroutines();
        StartCoroutine(CheckDropCarBox());
        UI_Singleton<GarageUI>.Instance.RefreshSavedReward();
    }
    /// <summary>
    /// The first check comes only after one full DROP_CAR_BOX_NORMAL_TIME_SEC wait, then repeats
    /// forever.
    /// </summary>
    IEnumerator CheckDropCarBox()
    {
        while (true)
        {
            yield return new WaitForSeconds((float)Config.DROP_CAR_BOX_NORMAL_TIME_SEC);
            DH_Singleton<CarBoxManager>.Instance.CheckDropCarbox();
        }
    }
    #endregion

    #region Car Function

    /// <summary>
    /// Returns false if there is no track selection, the track is full (4 placed on 4 slots refuses
    /// a fifth), no track object is shown, or car is null. isSave false places the car without
    /// adding its key to storage.
    /// </summary>
    public bool PlayCar(Car car, bool isSave = true)
    {
        if (DH_Singleton<TrackManager>.Instance.selectTrack == null || DH_Singleton<TrackManager>.Instance.selectTrack.TotalTrackSlotCount <= m_playCarCount
		|| null == m_selectTrackObject || car == null)
			return false;

		if (car != null)
		{
			CarObject carObject = getCacheCarObject();
			if (carObject)
			{
				carObject.Play(m_selectTrackObject, car, GetCarSprite(car.Data.IngameSpriteName), true);
				m_playCarCount++;
				updateTrackSlotCount();

				DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.TrackStart, 1, car.Data.id);
                DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.TrackStart, 1, car.Data.id);

                if (UI_Singleton<GameLayer>.Instance.SelectTrackObject)
                {
                    MRUtil.ShowTrackEffect(TrackEffectType.CarStart, UI_Singleton<GameLayer>.Instance.SelectTrackObject.StartingPointUI.cacheTransform.position);
                }
                
                if (isSave)
                {
                    DH_Singleton<StorageManager>.Instance.AddPlayCar(car.UniqueKey);
                }

                if (car.Data.Type == GarageType.Rare)
                {
                    PlayRareCarCount++;
                }
            }
        }
		// Team buffs are recounted before gold, so the gold sum uses the team counts set on each
		// car.
		CheckTeamBuff();
		UpdateTrackGoldPerSec();
		return true;
	}

	/// <summary>
	/// Finds the pooled object holding this car (compared with ==), hides it, updates counts,
	/// buffs, gold and storage, and returns it. Returns null when the car is not on the track.
	/// </summary>
	public CarObject OutCar(Car car)
	{
		for (int i = 0; i < m_carObjects.Count; i++)
		{
			if (m_carObjects[i].Car == car)
			{
				m_carObjects[i].Hide();
				m_playCarCount--;
				updateTrackSlotCount();
				CheckTeamBuff();
				UpdateTrackGoldPerSec();
                if (car.Data.Type == GarageType.Rare)
                {
                    PlayRareCarCount--;
                }

                DH_Singleton<StorageManager>.Instance.RemovePlayCar(car.UniqueKey);

                return m_carObjects[i];
				
			}
		}
		return null;
	}

	private CarObject getCacheCarObject()
	{
		for (int i = 0; i < m_carObjects.Count; i++)
		{
			if (m_carObjects[i].Status == CommonStatus.Cache)
				return m_carObjects[i];
		}
		return createCarObject();
	}

	/// <summary>
	/// Returns null if the prefab or parent is not assigned.
	/// </summary>
	private CarObject createCarObject()
	{
		if (m_carPrefabObject && m_carParent)
			return Util.CreateObject<CarObject>(m_carParent, m_carPrefabObject, m_carObjects);
		else
			return null;
	}

	/// <summary>
	/// Counts playing cars per CharacterID and per TeamID (characterHasBuff is keyed by team). A
	/// team qualifies when at least two of its distinct TeamCharacterIDs have a playing car: a team
	/// of characters 7, 8, 9 with cars of 7, 7 and 8 counts 2 and qualifies, while 7 and 7 counts
	/// 1. Buffs are rebuilt from scratch, and only newly active ones trigger the effect and quest.
	/// </summary>
	public void CheckTeamBuff()
	{
		var characterHasBuff = new Dictionary<int, int>();
		var carForCharacter = new Dictionary<int, int>();

		for (int i = 0; i < m_carObjects.Count; i++)
		{
			if (m_carObjects[i].Status == CommonStatus.Play)
			{
				int characterID = m_carObjects[i].Car.Data.CharacterID;
				if (carForCharacter.ContainsKey(characterID))
				{
					carForCharacter[characterID] = carForCharacter[characterID] + 1;
				}
				else
				{
					carForCharacter.Add(characterID, 1);
				}

				int teamID = m_carObjects[i].Car.Data.TeamID;
				if (characterHasBuff.ContainsKey(teamID))
				{
					characterHasBuff[teamID] = characterHasBuff[teamID] + 1;
				}
				else
				{
					characterHasBuff.Add(teamID, 1);
				}
			}
		}

		Dictionary<int, bool> buffTemasDic = new Dictionary<int, bool>();
		for (int i = 0; i < TeamTable.Datas.Count; i++)
		{
			TeamData teamData = TeamTable.Datas[i];
			int count = 0;
			for (int j = 0; j < teamData.TeamCharacterIDs.Length; j++)
			{
				if (carForCharacter.ContainsKey(teamData.TeamCharacterIDs[j]))
				{
					count++;
				}
			}

			if (count >= 2)
			{
				buffTemasDic.Add(teamData.id, true);                
			}
		}

        // Active buff IDs are taken before Clear, so buffs that were already on are not announced
        // again.
        List<TeamBuff> findOn = DH_Singleton<TeamBuffManager>.Instance.GetActiveTeamBuffs();
        List<int> onBuffs = new List<int>();
        for (int i = 0; i < findOn.Count; i++)
        {
            if(findOn[i].IsActive)
            {
                onBuffs.Add(findOn[i].ID);
            }
        }

		DH_Singleton<TeamBuffManager>.Instance.Clear();

		foreach (KeyValuePair<int, bool> pair in buffTemasDic)
		{
			// A team gets its buff only if some playing car has that TeamID, and the buff is given
			// that team's car count.
			if (characterHasBuff.ContainsKey(pair.Key))
				DH_Singleton<TeamBuffManager>.Instance.ProcessingData(pair.Key, characterHasBuff[pair.Key]);
		}

        for(int i = 0; i < m_carObjects.Count; i++)
        {
            if(m_carObjects[i].Status == CommonStatus.Play && characterHasBuff.ContainsKey(m_carObjects[i].Car.Data.TeamID))
            {
                // Each playing car gets its team's car count; cars that are not playing keep their
                // old value.
                m_carObjects[i].Car.EqualsTeamCarCount = characterHasBuff[m_carObjects[i].Car.Data.TeamID];
            }
        }

        findOn = DH_Singleton<TeamBuffManager>.Instance.GetActiveTeamBuffs();
        for (int i = 0; i < findOn.Count; i++)
        {
            if(findOn[i].IsActive && !onBuffs.Contains(findOn[i].ID))
            {
                UI_Singleton<TeamBuffEffectManager>.Instance.Show(findOn[i].ID);
                DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.PlayTeamBuff, 1, findOn[i].ID);
            }
        }

        UIRoot.Broadcast("OnChangeBuffUI");
    }
    #endregion
}
