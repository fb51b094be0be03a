/*
 * Holds the player's gold, diamonds, gems, per-team badges and two refillable ticket types in one
 * lazily created shared object, and stores each balance in PlayerPrefs as a string. The first
 * access to Instance builds the object and loads every balance, so callers never see unloaded
 * values. Every Use or Add method changes the in-memory value and then calls the matching Save
 * method. That Save method first raises the currency's change event and then writes the new value.
 * Ticket counts refill one at a time from a saved last-use time, which is checked on load and
 * before each use.
 */
using System.Collections.Generic;
using UnityEngine;
using SGuard;

/// <summary>
/// 플레이어의 보유 재산 클래스
/// </summary>
public class Wealth
{
    private static Wealth _instance;

    // 게임 기본 저장값
    private const string DEFAULT_CLAM = "0";
    private const string DEFAULT_DIAMOND = "0";
    private const string DEFAULT_GEM = "0";
    private const string DEFAULT_TIME_ATTACK_TICKET = "0";
    private const string DEFAULT_PVP_TICKET = "0";

    /// <summary>
    /// Creates the object and loads all saved balances on first access; later calls return the same
    /// object.
    /// </summary>
    public static Wealth Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = new Wealth();
                _instance.LoadLocalDatas();
            }

            return _instance;
        }
    }

    // 값이 바뀔 때의 이벤트 delegate
    public event System.Action ChangeGold;
    public event System.Action ChangeDiamond;
    public event System.Action ChangeGem;
	public event System.Action ChangeTimeAttackTicket;
    public event System.Action<int> OnChangeTeamBadge;
    public event System.Action ChangePvpTicket;
    
    /// <summary>
    /// 치트에 있을 수도 있으니 주의
    /// </summary>
    public long Gold
    {
        get { return se_gold.Get(); }
        set { se_gold.Set(value); }
    }

    public long Diamond
    {
        get { return se_diamond.Get(); }
        set { se_diamond.Set(value); }
    }

    public long Gem
    {
        get { return se_gem.Get(); }
        set { se_gem.Set(value); }
    }

	/// <summary>
	/// True while at least one ticket is held. It reads the stored count without refilling first,
	/// so a refill that is due shows only after RefreshTimeAttackTicket runs.
	/// </summary>
	public bool ValidTimeAttackTicket { get { return 0 < TimeAttackTicket; } }
    public long TimeAttackTicket
    {
        get { return se_timeAttackTicket.Get(); }
        set { se_timeAttackTicket.Set(value); }
    }
	public System.DateTime LastUseTimeAttackTicketTime { get { return m_lastUseTimeAttackTicketTime; } }
	public int TicketResetCount { get; protected set; }

	public bool ValidPvpTicket { get { return 0 < PvpTicket; } }
    public long PvpTicket
    {
        get { return se_pvpTicket.Get(); }
        set { se_pvpTicket.Set(value); }
    }
    public System.DateTime LastUsePvpTicketTime { get { return m_lastUsePvpTicketTime; } }

    protected CSecureVar<long> se_gold = new CSecureVar<long>(0);
    protected CSecureVar<long> se_diamond = new CSecureVar<long>(0);
    protected CSecureVar<long> se_gem = new CSecureVar<long>(0);
    
    // TimeAttack
    protected CSecureVar<long> se_timeAttackTicket = new CSecureVar<long>(0);
	System.DateTime m_lastUseTimeAttackTicketTime = System.DateTime.MinValue;

    // TeamBadge
    Dictionary<int, CSecureVar<long>> m_teamBadges = new Dictionary<int, CSecureVar<long>>();

    // PvpTicket
    protected CSecureVar<long> se_pvpTicket = new CSecureVar<long>(0);
    System.DateTime m_lastUsePvpTicketTime = System.DateTime.MinValue;

    /// <summary>
    /// Runs from Instance on first access. LoadTeamBadges reads TeamTable.Datas. The ticket loads
    /// call their Refresh methods, which may add a ticket, save and raise change events straight
    /// away.
    /// </summary>
    public void LoadLocalDatas()
    {
        LoadGoldData();
        LoadDiamondData();
        LoadTeamBadges();
		LoadTimeAttackTicketData();
		LoadTicketResetCount();
        LoadPvpTicketData();
        LoadGemData();
    }

    /// <summary>
    /// 재화 사용
    /// </summary>
    public bool Use(WealthType type, int id, int v)
    {
        // Dispatches by type. The id is used only for team badges, and any other type returns
        // false without changing anything.
        switch (type)
        {
            case WealthType.Gold: return UseGold(v);
            case WealthType.Dia: return UseDiamond(v);
            case WealthType.TeamBadge: return UseTeamBadge(id, v);
			case WealthType.TimeAttackTicket: return UseTimeAttackTicket(v);
            case WealthType.PvpTicket: return UsePvpTicket(v);
            case WealthType.Gem: return UseGem(v);
        }

        return false;
    }

    public void LoadGoldData()
    {
        // A missing key means a new player, who starts with 5000 gold. A saved value that fails to
        // parse loads as 0, because TryParse sets its out value to 0 on failure.
        if (PlayerPrefs.HasKey(Config.SAVE_GOLD_KEY))
        {
            var strGold = PlayerPrefs.GetString(Config.SAVE_GOLD_KEY, DEFAULT_CLAM);

            long goldValue = 0;
            long.TryParse(strGold, out goldValue);

            Gold = goldValue;
        }
        else
        {
            Gold = 5000;
        }
    }

    /// <summary>
    /// 보유한 게임머니를 저장합니다.
    /// </summary>
    public void SaveGoldData()
    {
        // The event fires before the write, but Gold already holds the new value, so listeners
        // such as WealthUI read the updated balance.
        if (ChangeGold != null)
            ChangeGold();

        PlayerPrefs.SetString(Config.SAVE_GOLD_KEY, Gold.ToString());
    }

    /// <summary>
    /// 게임머니를 사용했을 때 사용합니다 
    /// </summary>
    public bool UseGold(long v)
    {
        // Fails without changing anything when the balance is short. Diamonds and gems use the
        // same check, subtract and save pattern.
        if (Gold >= v)
        {
            Gold -= v;
            
            SaveGoldData();
            
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 게임머니를 추가했을 때 사용합니다
    /// </summary>
    public void AddGold(long v)
    {
        Gold += v;

        SaveGoldData();

        // The quest counter takes an int, so an amount above int.MaxValue wraps when cast in the
        // default unchecked context.
        QuestManager.Instance.AddQuestValue(QuestType.GainGold, (int)v);
    }

    public void LoadDiamondData()
    {
        // Unlike gold and gems, there is no else branch, so without a saved key Diamond keeps the
        // 0 it was built with.
        if (PlayerPrefs.HasKey(Config.SAVE_CASH_KEY))
        {
            var strDiamond = PlayerPrefs.GetString(Config.SAVE_CASH_KEY, DEFAULT_DIAMOND);

            long diamond = 0;
            long.TryParse(strDiamond, out diamond);

            Diamond = diamond;
        }
    }

    /// <summary>
    /// 보유한 캐쉬를 저장합니다.
    /// </summary>
    public void SaveDiamondData()
    {
        if (ChangeDiamond != null)
            ChangeDiamond();

        PlayerPrefs.SetString(Config.SAVE_CASH_KEY, Diamond.ToString());
    }

    /// <summary>
    /// 캐쉬를 사용했을 때 사용합니다 
    /// </summary>
    public bool UseDiamond(int v)
    {
        if (Diamond >= v)
        {
			Diamond -= v;
            
            SaveDiamondData();
            
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 캐쉬를 추가했을 때 사용합니다
    /// </summary>
    public void AddDiamond(int v)
    {
		Diamond += v;

        SaveDiamondData();
    }
    
    public void LoadGemData() 
    {
        if (PlayerPrefs.HasKey(Config.SAVE_GEM_KEY)) 
        {
            var strGem = PlayerPrefs.GetString(Config.SAVE_GEM_KEY, DEFAULT_GEM);
            long gem = 0;
            long.TryParse(strGem, out gem);
                
            Gem = gem;
        } 
        else 
        {
            Gem = 0;
        }
    }
    
    public void SaveGemData() 
    {
        if (ChangeGem != null)
            ChangeGem(); 
            
        PlayerPrefs.SetString(Config.SAVE_GEM_KEY, Gem.ToString());
    }
    
    public bool UseGem(long v) 
    {
        if (Gem >= v) 
        {
            Gem -= v;
            SaveGemData();
            return true;
        }
        else 
        {
            return false;
        }
    }
    
    public void AddGem(long v) 
    {
        Gem += v;
        SaveGemData();  
    }

	/// <summary>
	/// 시간 공격 이용권을 로드합니다.
	/// </summary>
	public void LoadTimeAttackTicketData()
    {
        if (PlayerPrefs.HasKey(Config.SAVE_TIME_ATTACK_TICKET_KEY))
        {
            var strTicket = PlayerPrefs.GetString(Config.SAVE_TIME_ATTACK_TICKET_KEY, DEFAULT_TIME_ATTACK_TICKET);

            long ticket = 0;
            long.TryParse(strTicket, out ticket);

			TimeAttackTicket = ticket;
        }
		// 최초시에는 무료
		else
		{
			TimeAttackTicket = 1;
		}

		if (PlayerPrefs.HasKey(Config.SAVE_USE_TIME_ATTACK_TICKET_TIME_KEY))
		{
			// When the parse fails, DateTime.TryParse sets the time to DateTime.MinValue, which
			// makes the next refresh treat a refill as long overdue.
			System.DateTime.TryParse(PlayerPrefs.GetString(Config.SAVE_USE_TIME_ATTACK_TICKET_TIME_KEY), out m_lastUseTimeAttackTicketTime);
		}

		RefreshTimeAttackTicket();
    }

	/// <summary>
	/// Adds at most one ticket per call, and only while below CONST_MAX_TIME_ATTACK_TICKET. The
	/// last-use time moves forward by exactly one interval rather than to now, so time already
	/// earned toward the next ticket is kept. Example with a 4-hour interval: last use 10:00, check
	/// at 19:00, one ticket is added and the time becomes 14:00. A second call then sees 5 hours,
	/// adds another ticket and moves the time to 18:00.
	/// </summary>
	public void RefreshTimeAttackTicket()
	{
		if (Config.CONST_MAX_TIME_ATTACK_TICKET > TimeAttackTicket)
		{
			var timeSpan = System.DateTime.Now - m_lastUseTimeAttackTicketTime;
			if (ConfigTable.TimeAttackTicketIntervalHour <= timeSpan.TotalHours)
			{
				// AddTimeAttackTicket already saves with the old time; the save below stores the
				// advanced time.
				AddTimeAttackTicket(1);
				m_lastUseTimeAttackTicketTime = m_lastUseTimeAttackTicketTime.AddHours(ConfigTable.TimeAttackTicketIntervalHour);

				SaveTimeAttackTicketData();
			}
		}
	}

    /// <summary>
    /// 시간 공격 이용권을 저장합니다.
    /// </summary>
    public void SaveTimeAttackTicketData()
    {
        if(ChangeTimeAttackTicket != null)
            ChangeTimeAttackTicket();

        // The time is written with DateTime.ToString and read back with DateTime.TryParse, both
        // using the current culture, so the text must round-trip under the same culture to load.
        PlayerPrefs.SetString(Config.SAVE_TIME_ATTACK_TICKET_KEY, TimeAttackTicket.ToString());

        PlayerPrefs.SetString(Config.SAVE_USE_TIME_ATTACK_TICKET_TIME_KEY, m_lastUseTimeAttackTicketTime.ToString());
    }

    /// <summary>
    /// 리그 이용권을 사용했을 때 사용합니다 
    /// </summary>
    public bool UseTimeAttackTicket(int v)
    {
		// Refreshes first so that a ticket that became due since the last check can be spent in
		// this call.
		RefreshTimeAttackTicket();

        if (TimeAttackTicket >= v)
        {
            TimeAttackTicket -= v;
            // Every use restarts the refill timer from now, so the next refill needs a full
            // interval after the latest use.
            m_lastUseTimeAttackTicketTime = System.DateTime.Now;

            SaveTimeAttackTicketData();

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 시간 공격 이용권을 추가했을 때 사용합니다
    /// </summary>
    public void AddTimeAttackTicket(int v)
    {
        TimeAttackTicket += v;

        SaveTimeAttackTicketData();
    }

    /// <summary>
    /// Spends ConfigTable.TimeAttackTicketResetPrice diamonds through UseDiamond, which raises
    /// ChangeDiamond and saves. Only on success is the reset count raised and saved.
    /// </summary>
    public bool ResetTimeAttackTicket()
    {
        if(Instance.UseDiamond(ConfigTable.TimeAttackTicketResetPrice))
        {
			TicketResetCount++;

			SaveTicketResetCount();

            return true;
        }

        return false;
    }

	public void ClearTicketResetCount()
	{
		TicketResetCount = 0;
		SaveTicketResetCount();
	}

	public void LoadTicketResetCount()
	{
		TicketResetCount = PlayerPrefs.GetInt(Config.SAVE_TIME_ATTACK_LEAGUE_TICKET_RESET_KEY, 0);
	}

	public void SaveTicketResetCount()
	{
		PlayerPrefs.SetInt(Config.SAVE_TIME_ATTACK_LEAGUE_TICKET_RESET_KEY, TicketResetCount);
	}

    public void LoadTeamBadges()
    {
        m_teamBadges.Clear();

        if (PlayerPrefs.HasKey(Config.SAVE_TEAM_BADGE_KEY))
        {
            var serialized = PlayerPrefs.GetString(Config.SAVE_TEAM_BADGE_KEY, string.Empty);
            // An empty saved string leaves the map empty. The TeamTable fill-in below runs only
            // when saved data is present.
            if (0 < serialized.Length)
            {
                // MiniJSON yields a list of string-keyed dictionaries and returns whole numbers as
                // long, hence the (int)(long) cast on ID. Value was saved as a string and is
                // parsed back, loading as 0 if unreadable. A repeated ID in the saved data makes
                // Dictionary.Add throw.
                List<object> datas = MiniJSON.Json.Deserialize(serialized) as List<object>;
                foreach (Dictionary<string, object> data in datas)
                {
                    long v = 0;
                    long.TryParse((string)data["Value"], out v);
                    m_teamBadges.Add((int)(long)data["ID"], new CSecureVar<long>(v));
                }

                // Teams that are in TeamTable but absent from the save get a zero balance, but
                // only when the saved map has fewer entries than the table.
                if (m_teamBadges.Count < TeamTable.Datas.Count)
                {
                    var teamDatas = TeamTable.Datas;
                    for (int i = 0; i < teamDatas.Count; ++i)
                    {
                        if (!m_teamBadges.ContainsKey(teamDatas[i].id))
                        {
                            m_teamBadges.Add(teamDatas[i].id, new CSecureVar<long>(0));
                        }
                    }
                }
            }
        }
        // 배지 초기화 및 최초 배지 세팅
        else
        {
            // On first run, every team listed in TeamTable starts with zero badges.
            var teamDatas = TeamTable.Datas;
            for (int i = 0; i < teamDatas.Count; ++i)
            {
                m_teamBadges.Add(teamDatas[i].id, new CSecureVar<long>(0));
            }
        }

        printTeamBadge();
    }

    public void SaveTeamBadges()
    {
        // Saved as a JSON array of objects, each with an integer ID and a string Value, which is
        // the shape LoadTeamBadges reads back.
        List<Dictionary<string, object>> datas = new List<Dictionary<string, object>>();
        foreach (var data in m_teamBadges)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("ID", data.Key);
            d.Add("Value", data.Value.Get().ToString());
            datas.Add(d);
        }

        var serialized = MiniJSON.Json.Serialize(datas);

        PlayerPrefs.SetString(Config.SAVE_TEAM_BADGE_KEY, serialized);
    }


    public long GetTeamBadge(int id)
    {
        if (m_teamBadges.ContainsKey(id))
            return m_teamBadges[id].Get();
        return 0;
    }

    public bool UseTeamBadge(int id, long v)
    {
        // Fails for an unknown id or a short balance. On success the new count is saved before
        // OnChangeTeamBadge fires, the reverse of the order in AddTeamBadge.
        if (true == m_teamBadges.ContainsKey(id) && v <= m_teamBadges[id].Get())
        {
            m_teamBadges[id].Set(m_teamBadges[id].Get() - v);

            SaveTeamBadges();
            printTeamBadge();

            if (null != OnChangeTeamBadge)
            {
                OnChangeTeamBadge(id);
            }

            return true;
        }

        return false;
    }

    public void AddTeamBadge(int id, int v)
    {
        // Quest progress is recorded before the badge is stored, even for an id not yet in the
        // map; such an id is then added with v as its balance.
        QuestManager.Instance.AddQuestValue(QuestType.GainTeamBadge, (int)v, id);
        if (true == m_teamBadges.ContainsKey(id))
        {
            m_teamBadges[id].Set(m_teamBadges[id].Get() + v);
        }
        else
        {
            m_teamBadges.Add(id, new CSecureVar<long>(v));
        }

        if (null != OnChangeTeamBadge)
        {
            OnChangeTeamBadge(id);
        }

        SaveTeamBadges();

    }

    private void printTeamBadge()
    {
    }

    public void LoadPvpTicketData()
    {
        // Uses the same load rules as the time-attack ticket: a first run starts with one free
        // ticket, and an unreadable time falls back to DateTime.MinValue.
        if (PlayerPrefs.HasKey(Config.SAVE_PVP_TICKET_KEY))
        {
            var strTicket = PlayerPrefs.GetString(Config.SAVE_PVP_TICKET_KEY, DEFAULT_PVP_TICKET);

            long ticket = 0;
            long.TryParse(strTicket, out ticket);

            PvpTicket = ticket;
        }
        // 최초시에는 무료
        else
        {
            PvpTicket = 1;
        }

        if (PlayerPrefs.HasKey(Config.SAVE_USE_PVP_TICKET_TIME_KEY))
        {
            System.DateTime.TryParse(PlayerPrefs.GetString(Config.SAVE_USE_PVP_TICKET_TIME_KEY), out m_lastUsePvpTicketTime);
        }

        RefreshPvpTicket();
    }

    /// <summary>
    /// Mirrors RefreshTimeAttackTicket with the PvP cap and interval: one ticket per call, with the
    /// timer advanced by one interval.
    /// </summary>
    public void RefreshPvpTicket()
    {
        if (Config.CONST_MAX_PVP_TICKET > PvpTicket)
        {
            var timeSpan = System.DateTime.Now - m_lastUsePvpTicketTime;
            if (ConfigTable.PvpTicketIntervalHour <= timeSpan.TotalHours)
            {
                AddPvpTicket(1);
                m_lastUsePvpTicketTime = m_lastUsePvpTicketTime.AddHours(ConfigTable.PvpTicketIntervalHour);

                SavePvpTicketData();
            }
        }
    }

    public void SavePvpTicketData()
    {
        if(ChangePvpTicket != null)
            ChangePvpTicket();

        PlayerPrefs.SetString(Config.SAVE_PVP_TICKET_KEY, PvpTicket.ToString());

        PlayerPrefs.SetString(Config.SAVE_USE_PVP_TICKET_TIME_KEY, m_lastUsePvpTicketTime.ToString());
    }

    /// <summary>
    /// PVP 이용권을 사용했을 때 사용합니다 
    /// </summary>
    public bool UsePvpTicket(int v)
    {
        RefreshPvpTicket();

        if (PvpTicket >= v)
        {
            PvpTicket -= v;
            // Unlike time-attack tickets, the refill timer restarts only when the count after this
            // use equals CONST_MAX_PVP_TICKET minus one. With a cap of 5, going from 5 to 4
            // restarts it, while going from 4 to 3 leaves the running timer alone.
            if (Config.CONST_MAX_PVP_TICKET - 1 == PvpTicket)
            {
                m_lastUsePvpTicketTime = System.DateTime.Now;
            }

            SavePvpTicketData();

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// PVP 이용권을 추가했을 때 사용합니다
    /// </summary>
    public void AddPvpTicket(int v)
    {
        PvpTicket += v;

        SavePvpTicketData();
    }
}
