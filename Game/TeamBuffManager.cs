/*
 * Keeps one TeamBuff per team id, saved in PlayerPrefs under Config.SAVE_TEAM_BUFF_KEY as a JSON
 * list of each buff's save data. The lookups see only the teams LoadTeamBuffDatas put in the map
 * and give null, false or nothing for any other team. ProcessingData and Clear change a buff's
 * skill data without saving, while OnEnchantTeamBuff saves when the enchant succeeds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;

public class TeamBuffManager : DH_Singleton<TeamBuffManager>
{
    private Dictionary<int, TeamBuff> m_teamBuffs = new Dictionary<int, TeamBuff>();

    public void ProcessingData(int teamID, int cnt)
    {
        if (m_teamBuffs.ContainsKey(teamID))
        {
            m_teamBuffs[teamID].SetSkillData(cnt);
        }
    }

    public void Clear()
    {
        // Resets every buff's skill data to zero in memory only; the saved list is not rewritten.
        foreach (KeyValuePair<int, TeamBuff> kv in m_teamBuffs)
        {
            kv.Value.SetSkillData(0);
        }
    }

    public void LoadTeamBuffDatas()
    {
        m_teamBuffs.Clear();

        string json = PlayerPrefs.GetString(Config.SAVE_TEAM_BUFF_KEY, string.Empty);

        if (0 < json.Length)
        {
            List<object> deserialized = Json.Deserialize(json) as List<object>;

            // Each saved entry becomes a buff keyed by its ID; a repeated ID makes Add throw.
            foreach (Dictionary<string, object> dict in deserialized)
            {
                TeamBuff data = new TeamBuff(dict);

                m_teamBuffs.Add(data.ID, data);
            }
        }

        // When the saved buffs match the table's team ids exactly, nothing is added or written.
        // Otherwise saved teams missing from the table are kept, and only absent table teams are
        // added.
        if (TeamTable.Datas.Count == m_teamBuffs.Count && TeamTable.Datas.TrueForAll(d => m_teamBuffs.ContainsKey(d.id))) return;

        List<TeamData> datas = TeamTable.Datas;

        for (int i = 0; datas.Count > i; ++i)
        {
            if (!m_teamBuffs.ContainsKey(datas[i].id))
            {
                m_teamBuffs.Add(datas[i].id, new TeamBuff(datas[i]));
            }
        }

        SaveTeamBuffDatas();
    }

    public void SaveTeamBuffDatas()
    {
        List<Dictionary<string, object>> datas = new List<Dictionary<string, object>>();

        foreach (KeyValuePair<int, TeamBuff> kv in m_teamBuffs)
        {
            datas.Add(kv.Value.getSaveData());
        }

        string json = MiniJSON.Json.Serialize(datas);

        PlayerPrefs.SetString(Config.SAVE_TEAM_BUFF_KEY, json);
    }

    public TeamBuff GetTeamBuff(int teamID)
    {
        return m_teamBuffs.ContainsKey(teamID) ? m_teamBuffs[teamID] : null;
    }

    public Skill GetTeamBuffSkill(int teamID, int cnt)
    {
        return m_teamBuffs.ContainsKey(teamID) ? m_teamBuffs[teamID].Skill : null;
    }

    public List<TeamBuff> GetActiveTeamBuffs()
    {
        List<TeamBuff> _teamBuffs = new List<TeamBuff>();

        foreach (KeyValuePair<int, TeamBuff> kv in m_teamBuffs)
        {
            if(kv.Value.IsActive)
            {
                _teamBuffs.Add(kv.Value);
            }
        }

        return _teamBuffs;
    }

    /// <summary>
    /// Only a successful OnEnchant is saved and makes GameLayer check team buffs again; an unknown
    /// team returns false.
    /// </summary>
    public bool OnEnchantTeamBuff(int teamID)
    {
        if(m_teamBuffs.ContainsKey(teamID) && m_teamBuffs[teamID].OnEnchant())
        {
            SaveTeamBuffDatas();

            UI_Singleton<GameLayer>.Instance.CheckTeamBuff();

            return true;
        }
        else
            return false;
    }
}
