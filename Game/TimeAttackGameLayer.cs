/*
 * Runs a time-attack relay race. It shows the current league floor's track, and the player fills
 * deck slots from a start popup, which parks each chosen car at a waiting point. Closing the popup
 * moves the first car to the start line and runs the traffic lights, whose finish calls StartGame;
 * from then on Update advances the race clock. Cars run one after another in slot order, and each
 * car's goal-in callback counts laps, stages the next car, hands over when a car has done its
 * share and calls EndGame after the last one. EndGame grades the time, grants rewards and shows a
 * result popup whose closing resets everything for the next floor.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TimeAttackGameLayer : UI_Singleton<TimeAttackGameLayer>
{
    [HideInInspector]
    public float GoldPerSec = 0f;

    [Header("Car Sprites")]
    public Sprite[] m_carObjectSprites;

    [Header("Track Objects")]
    public TrackObject[] m_trackObjects;

    /// <summary>
    /// Pool of car objects created under m_carParent; entries whose Status is Cache are handed out
    /// again before any new one is created.
    /// </summary>
    private List<CarObject> m_carObjects = new List<CarObject>();

    private TrackObject m_selectTrackObject;
    public TrackObject SelectTrackObject { get { return m_selectTrackObject; } }

    /// <summary>
    /// The cars chosen in the start popup, keyed by deck slot index; the relay starts them from
    /// slot 0 upward, and m_deckCars.Count decides how many cars run.
    /// </summary>
    private Dictionary<int, Car> m_deckCars = new Dictionary<int, Car>();
    /// <summary>
    /// Scene object shown for each deck slot, kept per slot so swapping the car in a slot reuses
    /// the same object.
    /// </summary>
    private Dictionary<int, CarObject> m_deckCarObjects = new Dictionary<int, CarObject>();
    
    [Header("Other")]
    public TrafficLightsUI m_trafficLightsUI;
    public TweenAnimations m_startAnimations;
    public GameObject m_warningLightObject;

    public FlagUI m_flagUI;

    [Header("Car")]
    public GameObject m_carPrefabObject;
    public Transform m_carParent;

    [Header("Waiting Point")]
    public Transform[] TimeAttackWaitingPoints;
    public GameObject[] m_waitingPointCoverObjects;

    private TimeAttackStartPopup m_timeAttackStartPopup;

    /// <summary>
    /// Race clock in seconds; it advances only while m_isPlay is true.
    /// </summary>
    private float m_elapsedTime = 0f;

    private bool m_isPlay = false;
    public bool isPlay { get { return m_isPlay; } }

    /// <summary>
    /// Ensures the ten-second warning fires once per race; SetTimeAttackLeagueData clears it.
    /// </summary>
    private bool isPlayLast10SecSound = false;

    /// <summary>
    /// Slot index of the next car to start; it is incremented when a car starts, so m_pivotCar - 1
    /// is the car currently running.
    /// </summary>
    private int m_pivotCar = 0;
    /// <summary>
    /// Laps completed by all cars together, compared against TotalLapCount.
    /// </summary>
    private int m_goalInCount = 0;

    /// <summary>
    /// Race clock value at the previous goal crossing, so each lap time is m_elapsedTime minus
    /// this.
    /// </summary>
    private float m_preLapTime;

    private TimeAttackLeagueData m_currentTimeAttackLeagueData;

    /// <summary>
    /// Half-transparent ghost car started with the first deck car and hidden in EndGame.
    /// </summary>
    private CarObject m_dummyCarObject;

    /// <summary>
    /// Linear search by sprite name; returns null when no sprite matches.
    /// </summary>
    public Sprite GetCarSprite(string s)
    {
        for(int i = 0; i < m_carObjectSprites.Length; i++)
        {
            if(s.Equals(m_carObjectSprites[i].name))
                return m_carObjectSprites[i];
        }

        return null;
    }

    public void InitTracks()
    {
        for(int i = 0; i < m_trackObjects.Length; i++)
        {
            m_trackObjects[i].Init();
        }
    }

    public TrackObject GetTrackObject(int id)
    {
        for(int i = 0; i < m_trackObjects.Length; i++)
        {
            if(m_trackObjects[i].ID == id)
                return m_trackObjects[i];
        }
        
        return null;
    }

    /// <summary>
    /// Returns false and changes nothing when this track is already selected, so its cars stay
    /// where they are. Otherwise it hides the old track and every car before showing the new one,
    /// and returns true even when no track has the id, leaving m_selectTrackObject null.
    /// </summary>
    public bool EnterTrack(int id)
    {
        if(m_selectTrackObject)
        {
            if(m_selectTrackObject.ID == id)
                return false;

            m_selectTrackObject.Hide();
        }

        ClearTrack();

        m_selectTrackObject = GetTrackObject(id);

        if(m_selectTrackObject)
        {
            m_selectTrackObject.Show();
        }

        return true;
    }

    /// <summary>
    /// Only hides the car objects; the deck dictionaries are untouched, which is why
    /// SetTimeAttackLeagueData clears them separately.
    /// </summary>
    public void ClearTrack()
    {
        for(int i = 0; i < m_carObjects.Count; i++)
        {
            m_carObjects[i].Hide();
        }
    }

    /// <summary>
    /// Returns the first pooled car in Cache status, otherwise a newly created one, or null when
    /// the prefab or parent is unassigned.
    /// </summary>
    private CarObject getCacheCarObject()
    {
        for(int i = 0; i < m_carObjects.Count; i++)
        {
            if(m_carObjects[i].Status == CommonStatus.Cache)
                return m_carObjects[i];
        }

        return createCarObject();
    }

    private CarObject createCarObject()
    {
        if(m_carPrefabObject && m_carParent)
            return Util.CreateObject<CarObject>(m_carParent, m_carPrefabObject, m_carObjects);

        return null;
    }

    public Transform GetTimeAttackWaitingPoint(int index)
    {
        // An index past the end of the array yields null, and callers then skip placing the car.
        if(TimeAttackWaitingPoints.Length > index)
            return TimeAttackWaitingPoints[index];

        return null;
    }

    /// <summary>
    /// Activates every cover; showStartLineCar later deactivates the cover of the slot whose car
    /// moves to the start line.
    /// </summary>
    public void ClearWaitingPointCovers()
    {
        for(int i = 0; i < m_waitingPointCoverObjects.Length; i++)
        {
            m_waitingPointCoverObjects[i].SetActive(true);
        }
    }

    void Start() 
    {
        MRUser.Scene = Scene.TimeAttackGame;
        SoundManager.instance.PlayBgm(SoundManager.SoundType.bgm, SoundManager.bgmSoundName.bgm_timeattack.ToString(), 1f);

        // Tracks are initialised before the floor is loaded because loading enters and shows one
        // of them.
        InitTracks();

        SetLastTimeAttackFloor();
    }

    /// <summary>
    /// Cancels its own pending Invoke first, so a direct call does not leave a queued second call
    /// behind.
    /// </summary>
    void hideWarningLight()
    {
        if(IsInvoking("hideWarningLight"))
            CancelInvoke("hideWarningLight");

        if(m_warningLightObject)
            m_warningLightObject.SetActive(false);
    }

    /// <summary>
    /// Both result popups end here: reloading the progress floor resets the race and reopens the
    /// start popup for whatever floor the manager now reports.
    /// </summary>
    void onSuccessPopupClosed()
    {
        SetLastTimeAttackFloor();
    }

    void onFailPopupClosed()
    {
        SetLastTimeAttackFloor();
    }

    public void SetLastTimeAttackFloor()
    {
        SetTimeAttackLeagueData(DH_Singleton<TimeAttackLeagueManager>.Instance.GetProgressFloorData());
    }

    /// <summary>
    /// Resets all per-race state and the HUD, then enters the floor's track and opens the start
    /// popup. With null data no track is entered and no popup opens. The HUD stays hidden until the
    /// popup closes.
    /// </summary>
    public void SetTimeAttackLeagueData(TimeAttackLeagueData timeAttackLeagueData)
    {
        m_currentTimeAttackLeagueData = timeAttackLeagueData;

        m_pivotCar = 0;
        m_goalInCount = 0;
        m_preLapTime = 0f;
        m_elapsedTime = 0f;
        isPlayLast10SecSound = false;

        ClearTrack();

        m_deckCarObjects.Clear();
        m_deckCars.Clear();

        ClearWaitingPointCovers();

        if(m_flagUI)
            m_flagUI.Hide();

        if(m_warningLightObject)
            m_warningLightObject.SetActive(false);

        UI_Singleton<TimeAttackGameUI>.Instance.ClearPlayerTime();
        UI_Singleton<TimeAttackGameUI>.Instance.ClearLabTime();

        if(timeAttackLeagueData)
        {
            EnterTrack(timeAttackLeagueData.TimeAttackTrackID);

            showTimeAttackStartPopup(timeAttackLeagueData);
        }

        // With no league data the lap display falls back to a total of 6.
        UI_Singleton<TimeAttackGameUI>.Instance.SetLapCount(0, !timeAttackLeagueData ? 6 : timeAttackLeagueData.TotalLapCount);
        UI_Singleton<TimeAttackGameUI>.Instance.SetTimeAttackLeagueData(timeAttackLeagueData);
        UI_Singleton<TimeAttackGameUI>.Instance.Hide();
    }

    private void showTimeAttackStartPopup(TimeAttackLeagueData timeAttackLeagueData)
    {        
        // Opens a popup only when none is open; onDestoryCallback clears the reference on
        // destruction so the next call can open a fresh one.
        if(null == m_timeAttackStartPopup)
        {
            TimeAttackStartPopupData startData = new TimeAttackStartPopupData(timeAttackLeagueData, 
                (index, selectCar) => 
                {
                    // Every slot change in the popup comes here, including clearing a slot with a
                    // null car.
                    showDeckCarObjects(index, selectCar);
                });

            m_timeAttackStartPopup = PopupUI.ShowPopup(PopupType.TimeAttackStartPopup, startData,
                () => 
                {
                    // On close the first car goes to the start line, the HUD slides in, and the
                    // traffic lights start the race when their sequence finishes.
                    showStartLineCar();

                    UI_Singleton<TimeAttackGameUI>.Instance.Show();

                    if(m_trafficLightsUI)
                    {
                        m_trafficLightsUI.Play(() =>
                            {
                                Debug.Log("Finish");
                                StartGame();
                            });
                    }

                    if(m_startAnimations)
                    {
                        m_startAnimations.Play(2f);
                    }
                }) as TimeAttackStartPopup;

            m_timeAttackStartPopup.onDestoryCallback = 
                () => 
                {
                    m_timeAttackStartPopup = null;
                };
        }
    }

    /// <summary>
    /// Adds, replaces or clears the car in one deck slot. A non-null car is stored, given the
    /// slot's existing object or a pooled one, played in place and parked at that slot's waiting
    /// point with a goal-in callback attached.
    /// </summary>
    private void showDeckCarObjects(int index, Car car)
    {
        if(car)
        {
            // Deck 정보
            if(m_deckCars.ContainsKey(index))
                m_deckCars[index] = car;
            else
                m_deckCars.Add(index, car);

            CarObject cObj = null;

            // Deck CarObject
            if(m_deckCarObjects.ContainsKey(index))
            {
                cObj = m_deckCarObjects[index];
            }
            else
            {
                cObj = getCacheCarObject();

                m_deckCarObjects.Add(index, cObj);
            }
            
            // Without a waiting point for this index the object stays assigned to the slot but is
            // neither played nor placed.
            Transform pointTransform = GetTimeAttackWaitingPoint(index);
            if(cObj && pointTransform)
            {
                // Car 정보 세팅
                cObj.Play(m_selectTrackObject, car, GetCarSprite(car.Data.IngameSpriteName), false);

                // 타임어택 위치 세팅
                cObj.cacheTransform.position = pointTransform.position;

                // Goalin 콜백 세팅
                cObj.OnGoalinCallback = (goalCount) =>
                {
                    // Crossings are ignored before StartGame sets m_isPlay and after EndGame
                    // clears it.
                    if(m_isPlay)
                    {
                        ++m_goalInCount;

                        // Example: crossings at 20.5 s and 41.0 s give a lap time of 20.5 s.
                        float preLabTime = m_elapsedTime - m_preLapTime;

                        UI_Singleton<TimeAttackGameUI>.Instance.SetLapCount(m_goalInCount, m_currentTimeAttackLeagueData.TotalLapCount);
                        UI_Singleton<TimeAttackGameUI>.Instance.AddLapTimeText(m_goalInCount, preLabTime);
                        
                        // Example: with TotalLapCount 6 the last-lap announcement plays once the
                        // fifth lap is done.
                        if(m_currentTimeAttackLeagueData.TotalLapCount - 1 == m_goalInCount)
                        {
                            UI_Singleton<CasterManager>.Instance.Show(CasterTiriggerType.TimeAttackLastLap);
                        }

                        m_preLapTime = m_elapsedTime;

                        Debug.Log(string.Format("GoalCount: {0}", m_currentTimeAttackLeagueData.GetTrackGoalCount(m_pivotCar - 1)));

                        // The handover checks use m_pivotCar - 1, the car currently running.
                        // Example: with a share of 2 laps, goalCount 1 means one lap is left, so
                        // the next car moves to the start line after 0.2 seconds.
                        if(m_currentTimeAttackLeagueData.GetTrackGoalCount(m_pivotCar - 1) - 1 == goalCount)
                        {
                            showStartLineCarWithDelay(0.2f);
                        }
                        else
                        {
                            // The running car has finished its share: hand over to the next car or
                            // end the race.
                            if(m_currentTimeAttackLeagueData.GetTrackGoalCount(m_pivotCar - 1) == goalCount)
                            {
                                // m_pivotCar equals the number of cars already started, so being
                                // below Count means at least one car is still waiting.
                                if(m_pivotCar < m_deckCars.Count)
                                {
                                    cObj.StopBezierFollow();
                                    cObj.Hide();
                                    cObj.Car.EndSkill();

                                    playStartLineCar();

                                    cObj.PlayBezierFollow(m_selectTrackObject, m_currentTimeAttackLeagueData.GetTrackGoalCount(m_pivotCar - 1));  

                                    MRUtil.ShowTrackEffect(TrackEffectType.DustBoom, cObj.cacheTransform.position);
                                }
                                else
                                {
                                    // Every deck car has run its share, so the race is over.
                                    EndGame();
                                }   
                            }
                        }
                    }
                };
            }
        }
        else
        {
            // A null car clears the slot: its object is hidden, its skill ended, and the slot
            // removed from both dictionaries.
            if(m_deckCarObjects.ContainsKey(index))
            {
                CarObject cObj = m_deckCarObjects[index];

                if(cObj)
                {
                    cObj.Hide();
                    cObj.Car.EndSkill();
                }

                m_deckCarObjects.Remove(index);
            }

            m_deckCars.Remove(index);
        }
    }

    private void showStartLineCarWithDelay(float delay)
    {
        // StopAllCoroutines cancels an earlier pending move so only the latest runs; it also stops
        // any other coroutine running on this component.
        StopAllCoroutines();

        StartCoroutine(moveStartLineCarWithDelay(delay));
    }

    private IEnumerator moveStartLineCarWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        showStartLineCar();
    }

    /// <summary>
    /// Moves the car in slot m_pivotCar to the track's start point and uncovers its waiting point;
    /// an empty slot leaves everything as it is.
    /// </summary>
    private void showStartLineCar()
    {
        if(m_deckCarObjects.ContainsKey(m_pivotCar))
        {
            CarObject cObj = m_deckCarObjects[m_pivotCar];
            
            if(cObj)
            {
                cObj.cacheTransform.position = SelectTrackObject.StartingPointUI.cacheTransform.position;
            }

            if(m_waitingPointCoverObjects.Length > m_pivotCar)
            {
                m_waitingPointCoverObjects[m_pivotCar].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starts the car in slot m_pivotCar on the track for its share of laps, plus the ghost car
    /// when the first slot starts.
    /// </summary>
    private void playStartLineCar()
    {
        // 고스트 차량
        if(0 == m_pivotCar)
        {
            // Ghost speed is route points per lap divided by seconds per lap at the goal time of
            // index 2. Example: 30 routes, 90 s goal time, 3 laps gives 30 / 30 = 1.
            float ghostSpeed = SelectTrackObject.GetRouteCount() / (m_currentTimeAttackLeagueData.GetGoalTimeSec(2) / m_currentTimeAttackLeagueData.TotalLapCount);

            Car ghostCar = new Car(CarTable.GetData(1001), ghostSpeed, 1f, 1f);
            CarObject ghostCarObject = getCacheCarObject();
            
            if(ghostCarObject)
            {
                ghostCarObject.Play(m_selectTrackObject, ghostCar, GetCarSprite(ghostCar.Data.IngameSpriteName), true);
                // Alpha 0.5 draws the ghost half transparent.
                ghostCarObject.SetSpriteColor(new Color(1f, 1f, 1f, 0.5f));

                MRUtil.ShowTrackEffect(TrackEffectType.NightMareSmokeEffectObject, ghostCarObject);
            }

            m_dummyCarObject = ghostCarObject;
        }

        if(m_deckCarObjects.ContainsKey(m_pivotCar))
        {
            CarObject cObj = m_deckCarObjects[m_pivotCar];

            if(cObj)
            {
                cObj.PlayBezierFollow(m_selectTrackObject, 
                        m_currentTimeAttackLeagueData.GetTrackGoalCount(m_pivotCar), 
                        (route) => 
                        {
                            // On the final route point of the last lap, touch is disabled and the
                            // flag shown; the result popup coroutines turn touch back on.
                            if(m_goalInCount == m_currentTimeAttackLeagueData.TotalLapCount - 1 && m_selectTrackObject && m_selectTrackObject.GetRouteCount() - 1 == route)
                            {
                                UICamera.ValidTouch = false;

                                if(m_flagUI)
                                {
                                    m_flagUI.Show();
                                }
                            }
                        });

                MRUtil.ShowTrackEffect(TrackEffectType.CarStart, cObj.cacheTransform.position);
                MRUtil.ShowTrackEffect(TrackEffectType.TimeAttackMyCar, cObj);
            }

            // The index advances only when the slot holds a car, so the relay needs consecutive
            // slots from 0.
            ++m_pivotCar;

            // A one-lap share would need a goal count of 0 to trigger the one-lap-left check in
            // the goal-in callback, so the next car is staged here instead.
            if(m_currentTimeAttackLeagueData.GetTrackGoalCount(m_pivotCar - 1) - 1 == 0)
            {
                showStartLineCarWithDelay(0.2f);
            }
        }
    }

    void Update() 
    {
        if(m_isPlay)
        {
            m_elapsedTime += Time.deltaTime;

            UI_Singleton<TimeAttackGameUI>.Instance.SetPlayTime(m_elapsedTime);

            // Example: with a goal time of 60 s the warning sound and light start at 50 s, and the
            // light switches off 3 seconds later.
            if(m_currentTimeAttackLeagueData && !isPlayLast10SecSound && m_elapsedTime >= m_currentTimeAttackLeagueData.GetGoalTimeSec(0) - 10f)
            {
                isPlayLast10SecSound = true;

                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "last_10sec");

                if(m_warningLightObject)
                    m_warningLightObject.SetActive(true);

                Invoke("hideWarningLight", 3f);
            }
        }
    }

    public void StartGame()
    {
        UI_Singleton<CasterManager>.Instance.Show(CasterTiriggerType.TimeAttackStart);

        // The car start runs on every call, while recording the race as in progress happens only
        // on the first call of a race.
        playStartLineCar();

        if(false == m_isPlay)
        {
            m_isPlay = true;

            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "skill_power");

            // Deck car ids are collected in dictionary enumeration order for the stored progress
            // record.
            List<int> carIds = new List<int>();

            foreach(KeyValuePair<int, Car> d in m_deckCars)
            {
                carIds.Add(d.Value.Data.id);
            }

            DH_Singleton<TimeAttackLeagueManager>.Instance.Add(new TimeAttackLeagueStorage(m_currentTimeAttackLeagueData.id, 
                CommonMissionStatus.Progress, 
                carIds));

            DH_Singleton<TimeAttackLeagueManager>.Instance.EnterTimeAttack();
        }
    }

    /// <summary>
    /// Stops the clock, hides the ghost, and without league data stops there: no grade, no rewards,
    /// no popup, and touch is left as it is.
    /// </summary>
    public void EndGame()
    {
        if(m_warningLightObject)
            m_warningLightObject.SetActive(false);

        if(m_flagUI)
            m_flagUI.Play();

        DH_Singleton<MRUser>.Instance.SaveQuitTime();
        DH_Singleton<TimeAttackLeagueManager>.Instance.CheckReset();

        m_isPlay = false;

        UI_Singleton<TimeAttackGameUI>.Instance.SetPlayTime(m_elapsedTime);

        if(m_dummyCarObject)
        {
            m_dummyCarObject.Hide();
            m_dummyCarObject.Car.EndSkill();
        }

        if(!m_currentTimeAttackLeagueData)
            return;

        // A grade of -1 counts as a failure; any higher grade is a success.
        int successGrade = m_currentTimeAttackLeagueData.CheckSuccessGrade(m_elapsedTime);

        DH_Singleton<TimeAttackLeagueManager>.Instance.Finish(m_currentTimeAttackLeagueData.id, successGrade, successGrade > -1 ? CommonMissionStatus.Complete : CommonMissionStatus.Fail);

        Debug.Log(string.Format("Star {0}", successGrade));

        if(successGrade > -1)
        {
            // Grants the first successGrade + 1 reward pools, capped by the array length; grade 1
            // grants pools 0 and 1.
            for(int i = 0; i < successGrade + 1 && i < m_currentTimeAttackLeagueData.RewardPoolIDs.Length; i++)
            {
                RewardPoolData rewardPoolData = RewardPoolTable.GetData(m_currentTimeAttackLeagueData.RewardPoolIDs[i]);

                if(rewardPoolData)
                    MRUtil.ReceiveRewardPool(rewardPoolData);
            }

            // Floor id dominates and a faster time ranks higher within a floor. Example: id 3,
            // goal 60 s, time 45 s gives (1 - 0.75 + 3) * 1000 = 3250, saved only when above the
            // stored value.
            int HighRank = (int)((1f - (m_elapsedTime / m_currentTimeAttackLeagueData.GetGoalTimeSec(0)) + m_currentTimeAttackLeagueData.id) * 1000f);

            if (PlayerPrefs.GetInt(Config.SAVE_TIME_ATTACK_HIGH_RANK_KEY, 0) < HighRank)
                PlayerPrefs.SetInt(Config.SAVE_TIME_ATTACK_HIGH_RANK_KEY, HighRank);

            StartCoroutine(ShowSuccessPopup(0.4f, successGrade));
        }
        else
        {
            StartCoroutine(ShowFailPopup(0.4f));
        }
    }

    /// <summary>
    /// Daily analytics for the floor are recorded only when the manager accepts the key. Touch is
    /// re-enabled even without league data.
    /// </summary>
    private IEnumerator ShowSuccessPopup(float delay, int successGrade)
    {
        yield return new WaitForSeconds(delay);

        if(m_currentTimeAttackLeagueData)
        {
            if (DH_Singleton<AnalyticsManager>.Instance.isValid(string.Format("timeattack_stage{0}_clear", m_currentTimeAttackLeagueData.id)))
                DH_Singleton<AnalyticsManager>.Instance.Set(AnalyticsDateType.Daily, string.Format("timeattack_stage{0}_clear", m_currentTimeAttackLeagueData.id));

            TimeAttackResultSuccessPopupData popupData = new TimeAttackResultSuccessPopupData(m_elapsedTime, successGrade, m_currentTimeAttackLeagueData);

            PopupUI.ShowPopup(PopupType.TimeAttackResultSuccessPopup, popupData, onSuccessPopupClosed);
        }

        UICamera.ValidTouch = true;
    }

    /// <summary>
    /// Closing the popup calls onFailPopupClosed, which reloads the floor; touch is re-enabled
    /// either way.
    /// </summary>
    private IEnumerator ShowFailPopup(float delay)
    {
        yield return new WaitForSeconds(delay);

        if(m_currentTimeAttackLeagueData)
        {
            TimeAttackResultFailPopupData popupData = new TimeAttackResultFailPopupData(m_elapsedTime, m_currentTimeAttackLeagueData);

            PopupUI.ShowPopup(PopupType.TimeAttackResultFailPopup, popupData, () =>
            {
                onFailPopupClosed();
            });
        }

        UICamera.ValidTouch = true;
    }
}
