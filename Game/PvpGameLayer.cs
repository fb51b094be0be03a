/*
 * Runs a two-sided relay race in which each side's deck of cars races one car at a time on a
 * shared, randomly chosen track, and each car covers its share of laps from Config.PVP_GOALS
 * before the next car takes over. A start popup supplies both decks; the first car of each side is
 * then placed, the match animation and traffic lights run, and startGame launches both lead cars.
 * Each car's goal callback counts laps, updates the lap and leader UI, rolls skills, hands over to
 * the next car, and ends the game when a side reaches the total goal count. Route callbacks place
 * the next car on the start line just before a handover and raise the finish flag on the final
 * approach. The result is posted to the server, a result popup grants rewards, and closing it
 * resets state and reopens the start popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PvpGameLayer : MonoBehaviour
{
    /// <summary>
    /// Passed to GetFinishLineRouteNumber so that each side uses its own finish-line route on the
    /// shared track.
    /// </summary>
    private const int MY_TRACK_INDEX    = 0;
    private const int ENEMY_TRACK_INDEX = 1;

	[Header ("Other")]
	public TrafficLightsUI m_trafficLightsUI;
	public TweenAnimations m_startAnimations;

	public GameObject m_trackLightObject;
	public GameObject m_waitTrackObject;

	public FlagUI m_flagUI;

	public PvpLapEffectManager m_pvpLapEffectManager;

	[Header ("Track Objects")]
    public TrackObject[] m_trackObjects;

	/// <summary>
	/// Set only through EnterTrack and cleared by Reset; it stays null if EnterTrack gets an id
	/// that no track object has.
	/// </summary>
	private TrackObject m_selectTrackObject;
    public TrackObject SelectTrackObject
    {
        get { return this.m_selectTrackObject; }
    }

	[Header("Car Sprites")]
	public Sprite[] m_carObjectSprites;

    [Header ("Car")]
	public GameObject m_carPrefabObject;
	public Transform m_carParent;

	/// <summary>
	/// Keyed by deck slot index, which is the same index used for the pivots and for
	/// Config.PVP_GOALS; the next car is read at pivot + 1.
	/// </summary>
	private Dictionary<int, Car> m_myDecks;
	private Dictionary<int, Car> m_enemyDecks;

	/// <summary>
	/// A single counter shared by both sides, so each of the last three lap numbers before the
	/// total triggers the lap effect at most once, for whichever side gets there first.
	/// </summary>
	private int m_lapEffectNum             = Config.CONST_MAX_PVP_TOTAL_GOAL - 3;
    private int m_myGoalCount              = 0;
	private int m_enemyGoalCount           = 0;

	/// <summary>
	/// Car objects are created lazily per slot by showStartLineCar and kept across Reset, which
	/// only stops and hides them, so later matches reuse them.
	/// </summary>
	private Dictionary<int, CarObject> m_myDeckCarObjects    = new Dictionary<int, CarObject> ();
	private Dictionary<int, CarObject> m_enemyDeckCarObjects = new Dictionary<int, CarObject> ();

	/// <summary>
	/// Slot index of the car currently racing; -1 before the first car starts, and
	/// playMyCar/playEnemyCar increment it before they use it.
	/// </summary>
	private int m_myPivot    = -1;
	private int m_enemyPivot = -1;

	/// <summary>
	/// Accumulated only while m_isPlay is true and reset to zero by Reset; it is the race time
	/// shown in the win popup.
	/// </summary>
	private float m_elapsedTime;

	private bool m_isPlay;
	public bool isPlay
	{
		get { return this.m_isPlay; }
	}

	private PvpRankingRewardPopup m_pvpRankingRewardPopup;
	private PvpStartPopup m_pvpStartPopup;

    /// <summary>
    /// Every entry of m_trackObjects must be non-null, because Init is called on each one without a
    /// check.
    /// </summary>
    public void InitTracks()
    {
        for (int i = 0; i < this.m_trackObjects.Length; i++)
        {
            this.m_trackObjects[i].Init();
        }
    }

    /// <summary>
    /// Linear search by ID; returns the first match, or null when no track has that id.
    /// </summary>
    public TrackObject GetTrackObject(int id)
    {
        for (int i = 0; i < this.m_trackObjects.Length; i++)
        {
            if (this.m_trackObjects[i].ID == id)
            {
                return this.m_trackObjects[i];
            }
        }
        return null;
    }

	/// <summary>
	/// The waiting track is hidden even when the call returns false. A false result means the
	/// requested track is already selected and stays shown.
	/// </summary>
	public bool EnterTrack (int id)
	{
        if (this.m_waitTrackObject)
        {
            this.m_waitTrackObject.SetActive (false);
        }
        if (this.m_selectTrackObject)
        {
            if (this.m_selectTrackObject.ID == id)
            {
                return false;
            }
            this.m_selectTrackObject.Hide ();
        }
        // If no track has this id, the selection becomes null and nothing is shown, but the method
        // still returns true.
        this.m_selectTrackObject = this.GetTrackObject (id);
        if (this.m_selectTrackObject)
        {
            this.m_selectTrackObject.Show ();
        }
        return true;
	}

	/// <summary>
	/// Matches by exact sprite name and returns null on no match; s must not be null, because
	/// Equals is called on it.
	/// </summary>
	public Sprite GetCarSprite (string s)
	{
		for (int i = 0; i < this.m_carObjectSprites.Length; i++)
		{
            if(s.Equals(this.m_carObjectSprites[i].name))
			{
				return this.m_carObjectSprites [i];
			}
		}
		return null;
	}

	private void checkLapEffect (int lap)
	{
		// For example, with a total of 10 this passes only for laps 7, 8 and 9, and only when the
		// lap equals the next expected number; lap 10 ends the game instead.
		if (Config.CONST_MAX_PVP_TOTAL_GOAL != lap &&
			Config.CONST_MAX_PVP_TOTAL_GOAL - 3 <= lap &&
			this.m_lapEffectNum == lap)
		{
			this.m_lapEffectNum++;

			if (this.m_pvpLapEffectManager)
			{
				this.m_pvpLapEffectManager.Play (lap);
			}
		}
	}

	/// <summary>
	/// Every goal of the returned car runs its OnGoalinCallback, which drives lap counting,
	/// handover and the end of the game for the side chosen by my. Returns null when the prefab or
	/// parent is missing.
	/// </summary>
	private CarObject createCarObject (bool my = true)
	{
		if (this.m_carPrefabObject && this.m_carParent)
		{
			var carObject = Util.CreateObject<CarObject> (this.m_carParent, this.m_carPrefabObject);
			// goalCount is the car's own goal count, compared with its slot's share in PVP_GOALS;
			// m_myGoalCount and m_enemyGoalCount are the side's running totals across cars.
			carObject.OnGoalinCallback = (goalCount) =>
			{
				this.checkRank ();
				this.checkStringLineSkill (carObject);
				if (my)
				{
					this.m_myGoalCount++;

					UI_Singleton<PvpGameUI>.Instance.SetMyLap (this.m_myGoalCount);
					this.checkLapEffect (this.m_myGoalCount);

					if (Config.CONST_MAX_PVP_TOTAL_GOAL <= this.m_myGoalCount)
					{
						this.endGame (true);
					}
					else if (Config.PVP_GOALS.Length - 1 > this.m_myPivot && Config.PVP_GOALS [this.m_myPivot] == goalCount)
					{
						// Handover happens only when a later slot exists in PVP_GOALS and this car
						// has run its share; the finished car is stopped and hidden, and playMyCar
						// moves on to the car already placed by showStartLineCar.
						carObject.StopBezierFollow ();
						carObject.Hide ();

						this.playMyCar ();
						MRUtil.ShowTrackEffect (TrackEffectType.DustBoom, carObject.cacheTransform.position);
					}
				}
				else
				{
					this.m_enemyGoalCount++;

					UI_Singleton<PvpGameUI>.Instance.SetEnemyLap (this.m_enemyGoalCount);
					this.checkLapEffect (this.m_enemyGoalCount);

					if (Config.CONST_MAX_PVP_TOTAL_GOAL <= this.m_enemyGoalCount)
					{
						this.endGame (false);
					}
					else if (Config.PVP_GOALS.Length - 1 > this.m_enemyPivot && Config.PVP_GOALS [this.m_enemyPivot] == goalCount)
					{
						carObject.StopBezierFollow ();
						carObject.Hide ();

						this.playEnemyCar ();
						MRUtil.ShowTrackEffect (TrackEffectType.DustBoom, carObject.cacheTransform.position);
					}
				}
			};
			return carObject;
		}
		return null;
	}

	/// <summary>
	/// Updates the leader display only when both current slots have car objects.
	/// </summary>
	private void checkRank ()
	{
		if (this.m_myDeckCarObjects.ContainsKey (this.m_myPivot) && this.m_enemyDeckCarObjects.ContainsKey (this.m_enemyPivot))
		{
			// A side further along the relay leads outright (pivot 2 against 1 means mine leads
			// whatever the mileage); on equal pivots the greater BezierFollow mileage decides.
			UI_Singleton<PvpGameUI>.Instance.SetWinner (this.m_myPivot != this.m_enemyPivot ? this.m_myPivot > this.m_enemyPivot : this.m_myDeckCarObjects [this.m_myPivot].BezierFollow.Mileage > this.m_enemyDeckCarObjects [this.m_enemyPivot].BezierFollow.Mileage);
		}
	}

	/// <summary>
	/// Tracks are initialised before the start popup can call EnterTrack. The ranking reward popup
	/// is opened after the start popup.
	/// </summary>
	void Start ()
	{
        MRUser.Scene = Scene.Pvp;
        SoundManager.instance.PlayBgm (SoundManager.SoundType.bgm, SoundManager.bgmSoundName.bgm_vs.ToString ());

		this.InitTracks();
        this.showPvpStartPopup ();
		this.showPvpRankingRewardPopup ();
    }

	/// <summary>
	/// Called after a result popup closes, or straight away when no valid server result arrives. It
	/// restores the pre-match state but keeps the car objects, so their skills are ended here to
	/// stop them carrying into the next match.
	/// </summary>
	void Reset ()
	{
        if (this.m_waitTrackObject)
        {
            this.m_waitTrackObject.SetActive(true);
        }
        if (this.m_selectTrackObject)
        {
            this.m_selectTrackObject.Hide();
            this.m_selectTrackObject = null;
        }
		   
		this.m_myDecks.Clear ();
		this.m_enemyDecks.Clear ();

		foreach (var obj in this.m_myDeckCarObjects)
        {
			obj.Value.StopBezierFollow ();
            obj.Value.Hide ();
            obj.Value.Car.EndSkill ();
        }
		foreach (var obj in this.m_enemyDeckCarObjects)
		{
			obj.Value.StopBezierFollow ();
			obj.Value.Hide ();
			obj.Value.Car.EndSkill ();
		}

		// Back to -1 so that the next showStartLineCar places slot 0 and the first
		// playMyCar/playEnemyCar start slot 0.
		this.m_myPivot    = -1;
		this.m_enemyPivot = -1;

        this.m_myGoalCount              = 0;
		this.m_enemyGoalCount           = 0;
        this.m_elapsedTime              = 0.0f;
		this.m_lapEffectNum             = Config.CONST_MAX_PVP_TOTAL_GOAL - 3;
	}

	/// <summary>
	/// The play-time UI updates only while a race runs; endGame stops it by clearing m_isPlay.
	/// </summary>
	void Update ()
	{
		if (this.m_isPlay)
		{
			this.m_elapsedTime += Time.deltaTime;
			UI_Singleton<PvpGameUI>.Instance.SetPlayTime (this.m_elapsedTime);
		}
	}

	/// <summary>
	/// Each play call moves its pivot from -1 to 0 and starts that side's first car, which
	/// showStartLineCar must already have placed.
	/// </summary>
	private void startGame ()
	{
		this.m_isPlay = true;

		this.playMyCar ();
		this.playEnemyCar ();
	}

	/// <summary>
	/// Cars are stopped but not hidden, so they stay in place behind the flag until Reset hides
	/// them.
	/// </summary>
	private void endGame (bool win)
	{
		this.m_isPlay = false;

		if (this.m_flagUI)
		{
			this.m_flagUI.Play ();
		}
		if (this.m_trackLightObject)
		{
			this.m_trackLightObject.SetActive (true);
		}

		foreach (var obj in this.m_myDeckCarObjects)
        {
            obj.Value.StopBezierFollow();
        }
        foreach (var obj in this.m_enemyDeckCarObjects)
        {
            obj.Value.StopBezierFollow();
        }

		// The result request is sent after a 0.4 second delay.
		this.StartCoroutine (this.ShowSuccessPopup (0.4f, win));
	}

	/// <summary>
	/// Posts 1 for a win or 0 for a loss. Only a response with a true "success" and a non-null
	/// "result" object counts as valid; otherwise the layer resets and reopens the start popup at
	/// once.
	/// </summary>
	private IEnumerator ShowSuccessPopup (float delay, bool win)
	{
		yield return new WaitForSeconds (delay);

		MRWWW.instance.Send (Config.URL_PVP_RESULT, new Dictionary<string, object> () { { "result", win ? 1 : 0 } }, (success, json) =>
		{
			var shown = false;
			if (success && json != null && json.Get ("success") != null && json.GetBoolean ("success") && json.Get ("result") != null)
			{
				var result = json.GetJSONObject ("result");
				if (result != null)
				{
					shown = true;
					int winningStreak = 0;
					if (result.Get ("score") != null)
					{
						PvpManager.PVP_SCORE = result.GetInt ("score");
					}
					if (result.Get ("winningStreak") != null)
					{
						winningStreak = result.GetInt ("winningStreak");
					}
					if (win)
					{
						// The popup gets two scores: one derived by taking the win trophy amount
						// off the stored score, and the stored score itself. The fail popup below
						// derives its first score by adding the lose trophy amount.
						var popupData = new PvpResultWinPopupData (this.m_elapsedTime, PvpManager.PVP_SCORE - Config.PVP_REWARD_WIN_TROPHY, PvpManager.PVP_SCORE, winningStreak);
						PopupUI.ShowPopup (PopupType.PvpResultWinPopup, popupData, () =>
						{
							this.Reset();
							this.showPvpStartPopup();
						});

						// The streak is capped before badges are given. For example, a capped
						// streak of 4 adds 3 × PvpWinningStreakRewardBadge on top of the base win
						// badges; a streak of 0 or 1 adds nothing extra.
						winningStreak = Mathf.Min(ConfigTable.PvpMaxWinningStreakRewardCount, winningStreak);

						Wealth.Instance.AddTeamBadge(Config.CONST_NIGHTMARE_TEAM_ID, ConfigTable.PvpRewardNightmareTeamBadgeWin);
						if (1 < winningStreak)
						{
							Wealth.Instance.AddTeamBadge(Config.CONST_NIGHTMARE_TEAM_ID, (winningStreak - 1) * ConfigTable.PvpWinningStreakRewardBadge);
						}
					}
					else
					{
						var popupData = new PvpResultFailPopupData (PvpManager.PVP_SCORE + Config.PVP_REWARD_LOSE_TROPHY, PvpManager.PVP_SCORE);
						PopupUI.ShowPopup (PopupType.PvpResultFailPopup, popupData, () =>
						{
							this.Reset();
							this.showPvpStartPopup();
						});

						Wealth.Instance.AddTeamBadge(Config.CONST_NIGHTMARE_TEAM_ID, ConfigTable.PvpRewardNightmareTeamBadgeLose);
					}
				}
			}
			// Covers a failed request and any response that did not pass the checks above.
			if (!shown)
			{
				this.Reset ();
				this.showPvpStartPopup ();
			}
			// Touch is turned back on in every case; the route callbacks turn it off once a car
			// reaches the route before the finish line on its side's final lap.
			UICamera.ValidTouch = true;
		});
	}

	/// <summary>
	/// The next slot must already be in m_myDeckCarObjects, because it is read with the indexer.
	/// showStartLineCar adds it, at match start for slot 0 and on the route callback for later
	/// slots.
	/// </summary>
	private void playMyCar ()
	{
		this.m_myPivot++;

		var carObject = this.m_myDeckCarObjects [this.m_myPivot];

        // The callback fires with each route index the car reaches; the last argument is the
        // side's finish-line route.
        carObject.PlayBezierFollow (SelectTrackObject, Config.PVP_GOALS [this.m_myPivot], (route) =>
        {
			this.checkRank ();

			// This branch runs while the side has at least two goals left; otherwise the overall
			// final lap is under way and the flag branch below runs.
			if (Config.CONST_MAX_PVP_TOTAL_GOAL - 1 > this.m_myGoalCount)
			{
				// Works out how many goals the current car has made. For example, with PVP_GOALS
				// {3,3,4}, pivot 1 and 5 side goals: lap = 5 − 3 = 2, which equals 3 − 1, so the
				// car is on its last lap.
				var lap = this.m_myGoalCount;
				for (int i = 0; i < this.m_myPivot; i++)
				{
					lap -= Config.PVP_GOALS [i];
				}
				if (Config.PVP_GOALS [this.m_myPivot] - 1 == lap)
				{
					// The route just before the finish line, wrapped around: a finish route 0 on a
					// 12-route track gives 11. Reaching it on the car's last lap places the next
					// car on the start line in time for the handover.
					var finishLineRouteNumber = this.SelectTrackObject.GetFinishLineRouteNumber (MY_TRACK_INDEX) - 1;
					if (0 > finishLineRouteNumber)
					{
						finishLineRouteNumber += this.SelectTrackObject.GetRouteCount ();
					}
					if (finishLineRouteNumber == route)
					{
						this.showStartLineCar (true);
					}
				}
			}
			else
			{
				var finishLineRouteNumber = this.SelectTrackObject.GetFinishLineRouteNumber (MY_TRACK_INDEX) - 1;
				if (0 > finishLineRouteNumber)
				{
					finishLineRouteNumber += this.SelectTrackObject.GetRouteCount ();
				}
				if (finishLineRouteNumber == route)
				{
					// Touch stays disabled until the server result is handled in ShowSuccessPopup.
					UICamera.ValidTouch = false;

					if (this.m_flagUI)
					{
						this.m_flagUI.Show ();
					}
				}
			}
        }, this.SelectTrackObject.GetFinishLineRouteNumber(MY_TRACK_INDEX));

		MRUtil.ShowTrackEffect(TrackEffectType.TimeAttackMyCar, carObject);

		UI_Singleton<PvpGameUI>.Instance.SetMySelectCar (this.m_myPivot);
	}

	/// <summary>
	/// Mirrors playMyCar for the enemy side, but does not call checkRank on routes or show the
	/// TimeAttackMyCar effect.
	/// </summary>
	private void playEnemyCar ()
	{
		this.m_enemyPivot++;

		var carObject = this.m_enemyDeckCarObjects [this.m_enemyPivot];

		// Same last-lap arithmetic and wrapped pre-finish route as playMyCar, using the enemy
		// finish line.
		carObject.PlayBezierFollow (this.SelectTrackObject, Config.PVP_GOALS [this.m_enemyPivot], (route) =>
		{
			if (Config.CONST_MAX_PVP_TOTAL_GOAL - 1 > this.m_enemyGoalCount)
			{
				var lap = this.m_enemyGoalCount;
				for (int i = 0; i < this.m_enemyPivot; i++)
				{
					lap -= Config.PVP_GOALS [i];
				}
				if (Config.PVP_GOALS [this.m_enemyPivot] - 1 == lap)
				{
					var finishLineRouteNumber = this.SelectTrackObject.GetFinishLineRouteNumber (ENEMY_TRACK_INDEX) - 1;
					if (0 > finishLineRouteNumber)
					{
						finishLineRouteNumber += this.SelectTrackObject.GetRouteCount ();
					}
					if (finishLineRouteNumber == route)
					{
						this.showStartLineCar (false);
					}
				}
			}
			else
			{
				var finishLineRouteNumber = this.SelectTrackObject.GetFinishLineRouteNumber (ENEMY_TRACK_INDEX) - 1;
				if (0 > finishLineRouteNumber)
				{
					finishLineRouteNumber += this.SelectTrackObject.GetRouteCount ();
				}
				if (finishLineRouteNumber == route)
				{
					UICamera.ValidTouch = false;

					if (this.m_flagUI)
					{
						this.m_flagUI.Show ();
					}
				}
			}
		}, this.SelectTrackObject.GetFinishLineRouteNumber (ENEMY_TRACK_INDEX));

		UI_Singleton<PvpGameUI>.Instance.SetEnemySelectCar (this.m_enemyPivot);
	}

	/// <summary>
	/// Places the car for the side's next slot (pivot + 1) at its finish line without starting its
	/// run. At match start both pivots are -1, so slot 0 is placed.
	/// </summary>
	private void showStartLineCar (bool my)
	{
		Debug.Log (string.Format ("showStartLineCar my:{0} enemy:{1}", this.m_myPivot, this.m_enemyPivot));
		// Read with the dictionary indexer, so the deck must contain the pivot + 1 key.
		var car = !my ? this.m_enemyDecks [this.m_enemyPivot + 1] : this.m_myDecks [this.m_myPivot + 1];
		if (!car)
		{
			return;
		}

		CarObject carObject = null;
		var makeNew         = true;

		// An existing object for the slot is reused; otherwise a new one is created through
		// createCarObject with its goal callback.
		if (my)
		{
			if (this.m_myDeckCarObjects.ContainsKey (this.m_myPivot + 1))
			{
				makeNew = false;
				carObject = this.m_myDeckCarObjects [this.m_myPivot + 1];
			}
		}
		else
		{
			if (this.m_enemyDeckCarObjects.ContainsKey (this.m_enemyPivot + 1))
			{
				makeNew = false;
				carObject = this.m_enemyDeckCarObjects [this.m_enemyPivot + 1];
			}
		}

		if (makeNew)
		{
			carObject = this.createCarObject (my);
		}
		if (!carObject)
		{
			return;
		}

		// The car's sprite is looked up by the car data's IngameSpriteName.
		carObject.Play (this.SelectTrackObject, car, this.GetCarSprite(car.Data.IngameSpriteName), false, this.SelectTrackObject.GetFinishLineRouteNumber (my ? MY_TRACK_INDEX : ENEMY_TRACK_INDEX));

		// Only newly created objects are added, which keeps each slot key unique in the
		// dictionary.
		if (makeNew)
		{
			if (my)
			{
				this.m_myDeckCarObjects.Add (this.m_myPivot + 1, carObject);
			}
			else
			{
				this.m_enemyDeckCarObjects.Add (this.m_enemyPivot + 1, carObject);
			}
		}
	}

	/// <summary>
	/// Opens at most once at a time and only when MessageManager reports a PvP reward message. When
	/// the popup is destroyed, the field clears and the stored PvP score returns to
	/// Config.PVP_DEFAULT_TROPHY.
	/// </summary>
	private void showPvpRankingRewardPopup ()
	{
        if (!this.m_pvpRankingRewardPopup && DH_Singleton<MessageManager>.Instance.PvpRewardMessage)
        {
			this.m_pvpRankingRewardPopup = PopupUI.ShowPopup (PopupType.PvpRankingRewardPopup) as PvpRankingRewardPopup;
			// The reference is cleared here so that a later call can open the popup again.
			this.m_pvpRankingRewardPopup.onDestoryCallback = () =>
			{
				this.m_pvpRankingRewardPopup = null;
				PvpManager.PVP_SCORE = Config.PVP_DEFAULT_TROPHY;
			};
        }
	}

	/// <summary>
	/// Guarded so that only one start popup exists at a time. Before it opens, the game UI, play
	/// time, flag and selected track give way to the waiting track.
	/// </summary>
	private void showPvpStartPopup ()
	{
        if (!this.m_pvpStartPopup)
        {
            UI_Singleton<PvpGameUI>.Instance.Hide();
            UI_Singleton<PvpGameUI>.Instance.ClearPlayerTime();

			if (this.m_flagUI)
			{
				this.m_flagUI.Hide ();
			}
            if (this.m_waitTrackObject)
            {
                this.m_waitTrackObject.SetActive(true);
            }

			this.m_pvpStartPopup = PopupUI.ShowPopup (PopupType.PvpStartPopup) as PvpStartPopup;
            this.m_pvpStartPopup.onDestoryCallback = () =>
            {
                this.m_pvpStartPopup = null;
            };
            // Runs when the player starts a match: it picks the track, stores both decks, applies
            // the team buff and then runs the start sequence.
            this.m_pvpStartPopup.OnStart = (decks, Enenmy) =>
            {
				// Random.Range with int bounds excludes the maximum, so the track id is 7, 8 or 9.
				this.EnterTrack (Random.Range (7, 10));

                this.m_myDecks    = decks;
				this.m_enemyDecks = Enenmy.GetDeck();

				// The buff is applied only to cars in my deck whose TeamID matches the buff's
				// team; the enemy side gets its buff from the popup's enemy data.
				var teamBuff = MRUtil.CreateTeamBuf (this.m_myDecks, true);
				if (teamBuff)
				{
					foreach(var deck in this.m_myDecks)
					{
						if (teamBuff.TeamData.id == deck.Value.Data.TeamID)
						{
							deck.Value.SetExtraTeamBuff (teamBuff);
						}
					}
				}

				UI_Singleton<PvpGameUI>.Instance.SetMyLap (this.m_myGoalCount);
				UI_Singleton<PvpGameUI>.Instance.SetEnemyLap (this.m_enemyGoalCount);
                UI_Singleton<PvpGameUI>.Instance.Show();

				// Both slot-0 cars must be placed before startGame, which reads them from the car
				// object dictionaries.
				this.showStartLineCar (true);
                this.showStartLineCar(false);

				UI_Singleton<PvpGameUI>.Instance.SetMyDeck (decks, teamBuff);

                UI_Singleton<PvpGameUI>.Instance.SetEnemyDeck(this.m_enemyDecks, Enenmy.TeamBuff, Enenmy);

                // The race starts only from the traffic lights callback, so without
                // m_trafficLightsUI startGame is never called.
                UI_Singleton<PvpGameUI>.Instance.ShowMatchAnimation(() =>
                {
					if (this.m_trackLightObject)
					{
						this.m_trackLightObject.SetActive (false);
					}

                    UI_Singleton<PvpGameUI>.Instance.ShowPlayerStatsUI();

                    if (this.m_trafficLightsUI)
					{
                        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "get_ready_voice", false);
                        this.m_trafficLightsUI.Play(() =>
						{
                            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "audience", false);
                            this.startGame();
						});
					}
					if (this.m_startAnimations)
					{
						this.m_startAnimations.Play (2.0f);
					}
                }); 
            };
        }
	}

    /// <summary>
    /// Runs on every goal of a car. It may play a fire effect, then counts down an active skill or
    /// tries to start one, and finally calls DidStart.
    /// </summary>
    private void checkStringLineSkill (CarObject carObject)
    {
        if (!carObject)
        {
            return;
        }
        var car = carObject ? carObject.Car : null;

        // Skill effect
        if (car)
        {
            // Because && binds tighter than ||, in the Pvp scene this plays only when effects are
            // enabled and a 40% roll passes; in any other scene it always plays.
            if (MRUser.Scene == Scene.TimeAttackGame || MRUser.Scene != Scene.Pvp || DH_Singleton<MRUser>.Instance.EffectEnabled && UnityEngine.Random.value < 0.4f)
			{
				SoundManager.instance.PlaySound(SoundManager.SoundType.effect, UnityEngine.Random.value < 0.5f ? "line_start" : "line_start_2", false);
				MRUtil.ShowTrackEffect(TrackEffectType.CarFireDust, carObject.cacheTransform.position);
			}

			var skill = car.Skill;
			if (skill)
            {
                // In the TimeAttackGame and Pvp scenes an active skill counts down once per goal
                // and ends when SkillCountDown returns true; an inactive one may start by its
                // rate.
                if (MRUser.Scene == Scene.TimeAttackGame || MRUser.Scene == Scene.Pvp)
                {
                    if (car.isActiveSkill)
                    {
						switch (skill.SkillType)
                        {
                        case SkillType.TransformationBall:
                        {
                            var isEnd = car.SkillCountDown();
                            if (isEnd)
                            {
                                carObject.EndSkill (true);

                                // A roll below the skill's IncreaseRate shows the strike effect
                                // instead of the ball effect.
                                if (UnityEngine.Random.value < skill.IncreaseRate)
                                {
                                    MRUtil.ShowTrackEffect(TrackEffectType.StrikeEffect, carObject.cacheTransform.position);
                                }
                                else
                                {
                                    MRUtil.ShowTrackEffect(TrackEffectType.BallEffect, carObject.cacheTransform.position);
                                }
                                MRUtil.ShowTrackEffect(TrackEffectType.DustBoom, carObject.cacheTransform.position);
                            }
                        }
                        break;
                        case SkillType.CloneTechnique:
                        {
                            var isEnd = car.SkillCountDown();
                            if (isEnd)
                            {
                                carObject.EndSkill (true);
                                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "skill_gold", false);
                            }
                        }
                        break;
                        case SkillType.Phoenix:
                        case SkillType.IncreaseGold:
                        case SkillType.Dash:
                        case SkillType.Warp:
                        case SkillType.Dragon:
                            var isEnd4 = car.SkillCountDown ();
                            if (isEnd4)
                            {
                                carObject.EndSkill (true);
                            }
                            break;
                        }
                    }
                    else
                    {
                        // Only Phoenix, CloneTechnique, TransformationBall and Dragon can start
                        // here, and only while the car has not finished its lap.
                        if (!carObject.FinishLap)
                        {
                            if ((skill.SkillType == SkillType.Phoenix ||
                                skill.SkillType == SkillType.CloneTechnique ||
                                skill.SkillType == SkillType.TransformationBall
                                || skill.SkillType == SkillType.Dragon
                                ) && skill.CheckRate())
                            {
                                carObject.StartSkill();
                            }
                        }
                    }
                }
                else
                {
					// In other scenes only an inactive Warp skill can start, by its rate.
					if (!car.isActiveSkill && skill.SkillType == SkillType.Warp && skill.CheckRate ())
					{
						carObject.StartSkill ();
					}
                }
            }
        }

        // Called on every goal, whether or not a skill ran.
        carObject.DidStart();
    }
}
