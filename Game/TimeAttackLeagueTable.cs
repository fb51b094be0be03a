/*
 * Defines the time-attack league floors and tracks the player's progress through them.
 * TimeAttackLeagueTable loads one TimeAttackLeagueData per floor into a static list and remembers
 * the floor with the highest id. TimeAttackLeagueManager keeps one TimeAttackLeagueStorage per
 * floor in a dictionary that it stores in PlayerPrefs as JSON after each change. From the
 * completed floors it finds the player's current floor and which cars are already used. A day
 * check on the stored last-enter time wipes this progress once per calendar day.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class TimeAttackLeagueData : RHEntity
{
    public int TimeAttackTrackID { get; protected set; }
    public float ElementalResistance { get; protected set; }
    public int Next { get; protected set; }

    /// <summary>
    /// Parsed from a '/'-separated string; an entry that does not parse becomes 0, so "3/x/4" gives
    /// [3, 0, 4].
    /// </summary>
    public int[] TrackGoalCounts { get; protected set; }
    /// <summary>
    /// Goal times in seconds, one per grade; CheckSuccessGrade and the result popups index into it.
    /// </summary>
    public float[] GoalTimes { get; protected set; }
    public int[] RewardPoolIDs { get; protected set; }

    /// <summary>
    /// Lazily sums TrackGoalCounts and caches the sum, with -1 meaning not yet computed; for
    /// "3/2/4" it returns 9. setDatas sets the cache back to -1 whenever it replaces the array.
    /// </summary>
    public int TotalLapCount
    {
        get
        {
            if (m_totalLapCount == -1)
            {
                m_totalLapCount = 0;
                for(int ii=0; ii < TrackGoalCounts.Length; ++ii)
                {
                    m_totalLapCount += TrackGoalCounts[ii];
                }
            }
            return m_totalLapCount;
        }
    }

    private int m_totalLapCount = -1;

    /// <summary>
    /// Passes null to the base constructor and then runs Init, so base.Init and setDatas see the
    /// data in the same order as a later Update.
    /// </summary>
    public TimeAttackLeagueData(JSONObject data = null)
        : base(null)
    {
        Init(data);
    }

    public override void Init(JSONObject data)
    {
        base.Init(data);
        setDatas(data);
    }

    public override void Update(JSONObject data)
    {
        base.Update(data);
        setDatas(data);
    }

    /// <summary>
    /// Does nothing on null data. An array is replaced only when its key is present, so an Update
    /// that lacks a key keeps the earlier array.
    /// </summary>
    private void setDatas(JSONObject data)
    {
        if (data == null)
        {
            return;
        }

        TimeAttackTrackID = data.GetInt("TimeAttackTrackID");
        ElementalResistance = data.GetFloat("ElementalResistance");
        Next = data.GetInt("Next");

        if (data.Get("TrackGoalCounts") != null)
        {
            var split = data.GetString("TrackGoalCounts").Split('/');
            TrackGoalCounts = new int[split.Length];
            m_totalLapCount = -1;
            for (int ii = 0; ii < split.Length; ++ii)
            {
                int value = 0;
                int.TryParse(split[ii], out value);
                TrackGoalCounts[ii] = value;
            }

        }

        if (data.Get("GoalTimes") != null)
        {
            var split = data.GetString("GoalTimes").Split('/');
            GoalTimes = new float[split.Length];
            for (int ii = 0; ii < split.Length; ++ii)
            {
                float value = 0;
                // Parsed with the invariant culture and thousands separators allowed, so "1,234.5"
                // reads as 1234.5 on any device. int.TryParse above uses the current culture.
                float.TryParse(split[ii], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
                GoalTimes[ii] = value;
            }
        }

        if (data.Get("RewardPoolIDs") != null)
        {
            var split = data.GetString("RewardPoolIDs").Split('/');
            RewardPoolIDs = new int[split.Length];
            for (int ii = 0; ii < split.Length; ++ii)
            {
                int value = 0;
                int.TryParse(split[ii], out value);
                RewardPoolIDs[ii] = value;
            }
        }
    }

    /// <summary>
    /// Returns 0 when index is past the end of GoalTimes.
    /// </summary>
    public float GetGoalTimeSec(int index)
    {
        if (GoalTimes.Length > index)
        {
            return GoalTimes[index];
        }
        return 0;
    }

    /// <summary>
    /// Returns the last index whose goal time is at least sec, or -1 if none is met. For GoalTimes
    /// {90, 60, 45} and sec 50, indexes 0 and 1 match and 2 does not, so the result is 1. For sec
    /// 100 the result is -1.
    /// </summary>
    public int CheckSuccessGrade(float sec)
    {
        int result = -1;
        for (int ii = 0; ii < GoalTimes.Length; ++ii)
        {
            if (sec <= GoalTimes[ii])
            {
                result = ii;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns 0 when index is past the end, the same as GetGoalTimeSec.
    /// </summary>
    public int GetTrackGoalCount(int index)
    {
        if (TrackGoalCounts.Length > index)
        {
            return TrackGoalCounts[index];
        }
        return 0;
    }
}

public class TimeAttackLeagueManager : DH_Singleton<TimeAttackLeagueManager>
{
    /// <summary>
    /// Floor id mapped to the stored result for that floor; this is the only progress state that is
    /// persisted.
    /// </summary>
    private Dictionary<int, TimeAttackLeagueStorage> m_timeAttacks = new Dictionary<int, TimeAttackLeagueStorage>();
    /// <summary>
    /// Car id mapped to true for cars already used on a completed floor. Only CalculateValidCars
    /// fills it.
    /// </summary>
    private Dictionary<int, bool> m_unvalidCarIds = new Dictionary<int, bool>();
    private System.DateTime m_lastEnterTime = System.DateTime.MinValue;

    public System.DateTime LastEnterTime
    {
        get
        {
            return m_lastEnterTime;
        }
    }

    /// <summary>
    /// Clears both maps and saves the now-empty list, which erases stored progress.
    /// </summary>
    public void Reset()
    {
        m_unvalidCarIds.Clear();
        m_timeAttacks.Clear();
        SaveTimeAttackData();
    }

    /// <summary>
    /// Rebuilds the used-car map from scratch out of Complete floors. Add, Finish and
    /// LoadTimeAttackData do not call it, so ValidCar reflects the state at the last call.
    /// </summary>
    public void CalculateValidCars()
    {
        m_unvalidCarIds.Clear();
        
        foreach (var each in m_timeAttacks)
        {
            if (each.Value.Status == CommonMissionStatus.Complete)
            {
                for (int ii = 0; ii < each.Value.UserCarIds.Count; ++ii)
                {
                    if (m_unvalidCarIds.ContainsKey(each.Value.UserCarIds[ii]))
                    {
                        m_unvalidCarIds[each.Value.UserCarIds[ii]] = true;
                    }
                    else
                    {
                        m_unvalidCarIds.Add(each.Value.UserCarIds[ii], true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cars missing from the map count as valid.
    /// </summary>
    public bool ValidCar(int carID)
    {
        if (m_unvalidCarIds.ContainsKey(carID))
        {
            return !m_unvalidCarIds[carID];
        }

        return true;
    }

    /// <summary>
    /// Highest floor id whose status is Complete, or 0 if none is. With {1: Complete, 2: Complete,
    /// 3: Fail} it returns 2.
    /// </summary>
    public int GetCompleteLastFloorID()
    {
        int lastID = 0;

        foreach (var each in m_timeAttacks)
        {
            if (lastID < each.Key && each.Value.Status == CommonMissionStatus.Complete)
            {
                lastID = each.Key;
            }
        }

        return lastID;
    }

    public TimeAttackLeagueData GetCompleteLastFloorData()
    {
        var data = TimeAttackLeagueTable.GetData(GetCompleteLastFloorID());
        return data;
    }

    /// <summary>
    /// Looks up the floor after the last completed one, such as 3 in the example above. It returns
    /// null when the table has no row with that id.
    /// </summary>
    public TimeAttackLeagueData GetProgressFloorData()
    {
        var data = TimeAttackLeagueTable.GetData(GetCompleteLastFloorID() + 1);
        return data;
    }

    /// <summary>
    /// Replaces any entry with the same id. A null argument still saves the current state.
    /// </summary>
    public void Add(TimeAttackLeagueStorage tals)
    {
        if(tals != null)
        {
            if( m_timeAttacks.ContainsKey(tals.id) )
            {
                m_timeAttacks[tals.id] = tals;
            }
            else
            {
                m_timeAttacks.Add(tals.id, tals);
            }
        }

        SaveTimeAttackData();
    }

    /// <summary>
    /// Ignores floors that have no entry and saves nothing in that case.
    /// </summary>
    public void Finish(int floor, int successGrade, CommonMissionStatus status)
    {
        if( m_timeAttacks.ContainsKey(floor) )
        {
            m_timeAttacks[floor].Finish(successGrade, status);
            SaveTimeAttackData();
        }
    }

    /// <summary>
    /// MiniJSON gives numbers back as long, which is why the storage constructor casts through
    /// long. An empty or missing save leaves the map empty.
    /// </summary>
    public void LoadTimeAttackData()
    {
        m_timeAttacks.Clear();
        
        var saveData = UnityEngine.PlayerPrefs.GetString(Config.SAVE_TIME_ATTACK_LEAGUE_KEY, string.Empty);
        if(0 < saveData.Length)
        {
            var deserialize = MiniJSON.Json.Deserialize(saveData) as List<object>;
            foreach( var data in deserialize)
            {
                var dictData = data as Dictionary<string, object>;
                var tals = new TimeAttackLeagueStorage(dictData);
                m_timeAttacks.Add(tals.id, tals);
            }
        }
    }

    public void SaveTimeAttackData()
    {
        var saveLists = new List<Dictionary<string, object>>();
        foreach( var each in m_timeAttacks)
        {
            saveLists.Add(each.Value.getSaveData());
        }

        var data = MiniJSON.Json.Serialize(saveLists);
        UnityEngine.PlayerPrefs.SetString(Config.SAVE_TIME_ATTACK_LEAGUE_KEY, data);
    }

    public void EnterTimeAttack()
    {
        m_lastEnterTime = System.DateTime.Now;
        SaveLastEnterTime();
    }

    /// <summary>
    /// If the stored string does not parse, TryParse leaves DateTime.MinValue, and CheckReset then
    /// clears progress. The value was written with the current culture's ToString, and TryParse
    /// reads it with that culture too.
    /// </summary>
    public void LoadLastEnterTime()
    {
        if(UnityEngine.PlayerPrefs.HasKey(Config.SVAE_TIME_ATTACK_LEAGUT_LAST_ENTER_TIME_KEY))
        {
            System.DateTime.TryParse(UnityEngine.PlayerPrefs.GetString(Config.SVAE_TIME_ATTACK_LEAGUT_LAST_ENTER_TIME_KEY), out m_lastEnterTime);
            CheckReset();
        }
    }

    public void SaveLastEnterTime()
    {
        UnityEngine.PlayerPrefs.SetString(Config.SVAE_TIME_ATTACK_LEAGUT_LAST_ENTER_TIME_KEY, m_lastEnterTime.ToString());
    }

    /// <summary>
    /// Compares local calendar dates. An entry at 23:50 yesterday followed by a check at 00:10
    /// today triggers the reset. EnterTimeAttack runs after Reset so that the stamp is today and
    /// the same day does not reset again.
    /// </summary>
    public void CheckReset()
    {
        if( LastEnterTime.Date < System.DateTime.Now.Date)
        {
            Reset();
            EnterTimeAttack();
            Wealth.Instance.ClearTicketResetCount();
        }
    }
}

/// <summary>
/// One floor's result: id, achieved grade, status and the cars used on it. This is the unit that is
/// saved to and loaded from PlayerPrefs.
/// </summary>
public class TimeAttackLeagueStorage : Nullable
{
    public int id { get; protected set; }
    public int GoalGrade { get; protected set; }
    private CommonMissionStatus m_status = CommonMissionStatus.None;
    public CommonMissionStatus Status
    {
        get
        {
            return m_status;
        }
    }
    private List<float> m_lapTimes = new List<float>();
    private List<int> m_useCarIds = new List<int>();
    public List<int> UserCarIds
    {
        get
        {
            return m_useCarIds;
        }
    }

    /// <summary>
    /// GoalGrade starts at -1 until Finish sets it. The caller's list is stored by reference rather
    /// than copied.
    /// </summary>
    public TimeAttackLeagueStorage(int id, CommonMissionStatus status, List<int> carIds)
    {
        this.id = id;
        GoalGrade = -1;
        m_status = status;
        this.m_useCarIds = carIds;
    }

    /// <summary>
    /// Reads the keys written by getSaveData, including "Staus". If UseCarIds is not a list, the
    /// car list stays empty.
    /// </summary>
    public TimeAttackLeagueStorage(Dictionary<string, object> dict)
    {
        id = (int)(long)dict["ID"];
        GoalGrade = (int)(long)dict["GoalGrade"];
        m_status = Util.Parse<CommonMissionStatus>((string)dict["Staus"]);

        var carIds = dict["UseCarIds"] as List<object>;
        if(carIds != null)
        {
            m_useCarIds.Clear();
            for( int ii=0; ii < carIds.Count; ++ii)
            {
                m_useCarIds.Add((int)(long)carIds[ii]);
            }
        }
    }

    public Dictionary<string, object> getSaveData()
    {
        var saveData = new Dictionary<string, object>();
        saveData.Add("ID", id);
        saveData.Add("GoalGrade", GoalGrade);
        saveData.Add("Staus", m_status.ToString());
        // Puts the live list into the dictionary, and SaveTimeAttackData serializes it straight
        // away.
        saveData.Add("UseCarIds", m_useCarIds);

        return saveData;
    }

    public void Finish(int successGrade, CommonMissionStatus status)
    {
        this.GoalGrade = successGrade;
        this.m_status = status;
    }
}


public class TimeAttackLeagueTable : Lorneren.DataTable
{
    private const string tableName = "TimeAttackLeague";

    /// <summary>
    /// Static, so every table instance and every caller share one list of floors.
    /// </summary>
    private static List<TimeAttackLeagueData> s_datas = new List<TimeAttackLeagueData>();
    public static List<TimeAttackLeagueData> Datas { get { return s_datas; } }

    /// <summary>
    /// The row with the highest id seen by InsertData; the popups treat it as the final league.
    /// </summary>
    private static TimeAttackLeagueData m_lastTimeAttackLeagueData = null;
    public static TimeAttackLeagueData LastTimeAttackLeagueData { get { return m_lastTimeAttackLeagueData; } }

    public void loadDatas()
    {
        LoadLocalFile(tableName, true);
    }

    /// <summary>
    /// Null input keeps the existing rows. Otherwise the list and the last-league row are rebuilt
    /// from datas in order.
    /// </summary>
    public override void InsertData(List<JSONObject> datas)
    {
        if (datas == null)
        {
            return;
        }

        Datas.Clear();
        m_lastTimeAttackLeagueData = null;

        for (int i = 0; i < datas.Count; ++i)
        {
            var data = new TimeAttackLeagueData(datas[i]);
            // Skips a row already in the list according to List.Contains.
            if(!Datas.Contains(data))
            {
                Datas.Add(data);
            }

            if (m_lastTimeAttackLeagueData == null || m_lastTimeAttackLeagueData.id < data.id)
            {
                m_lastTimeAttackLeagueData = data;
            }
        }
    }

    /// <summary>
    /// Linear search by id that returns null when nothing matches. For example, id 0 from
    /// GetCompleteLastFloorID with nothing completed gives null unless some row has id 0.
    /// </summary>
    public static TimeAttackLeagueData GetData(int id)
    {
        for (int ii = 0; ii < Datas.Count; ++ii)
        {
            if (Datas[ii].id == id)
            {
                return Datas[ii];
            }
        }
        return null;
    }
}
