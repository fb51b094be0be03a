/*
 * Holds the player's buffs, keyed by SkillType and loaded from PlayerPrefs under
 * Config.SAVE_BUFF_KEY. LoadBuffDatas reads the saved JSON array, adds fresh buffs for table rows
 * missing from it, and writes the save back when it changed, so BuffTable must be loaded first.
 * GetBuffList groups the same Buff objects by UpgradeTab on first use. SetBuffRemainTime and
 * AdFinishBuffTime work as a pair: the first records how many seconds the speed, double gold and
 * quick merge boosts have left, and the second hands those seconds back to MRUser.
 */
using UnityEngine;
using System;

using System.Linq;
using System.Collections.Generic;

public class BuffManager : DH_Singleton<BuffManager>
{
    public Dictionary<SkillType, Buff> Buffs { get { return  m_buffs; } }
    private Dictionary<SkillType, Buff> m_buffs = new Dictionary<SkillType, Buff>();

    /// <summary>
    /// Per-tab view of m_buffs, built lazily by GetBuffList and emptied only by LoadBuffDatas.
    /// </summary>
    private Dictionary<UpgradeTab, List<Buff>> m_buffList = new Dictionary<UpgradeTab, List<Buff>>();
    /// <summary>
    /// Seconds left on each timed boost, filled by SetBuffRemainTime.
    /// </summary>
    private Dictionary<TimeBuffType, double> m_buffRemainTimeDict = new Dictionary<TimeBuffType, double>();

    // local data에서 .Buffs를 읽어서 m_buffs로 변환
    public void LoadBuffDatas()
    {
        m_buffs.Clear();
        // Cleared so the next GetBuffList regroups the newly loaded Buff objects instead of
        // returning the old ones.
        m_buffList.Clear();

        string s = PlayerPrefs.GetString(Config.SAVE_BUFF_KEY, string.Empty);
        if (0 < s.Length)
        {
            var json = MiniJSON.Json.Deserialize(s) as List<object>;

            foreach (Dictionary<string, object> item in json)
            {
                Buff buff = new Buff(item);
                m_buffs.Add(buff.Data.SkillType, buff);
            }
           
            // BuffTable엔 있지만 Buffs에는 없음 <- 새로운 버프가 추가됐을때 로컬 데이터에 들어있지 않음
            // 때문에 빌드후에 BuffTable과 Buffs의 개수가 동일해지지 않는듯
            // 때문에 만약 BuffTable에만 있고 .Buffs에 없다면 .Buffs에 추가해준다. 
            var table = BuffTable.Datas;
            if (table.Count > m_buffs.Count)
            {
                for (int i = 0; i < table.Count; ++i)
                {
                    if (m_buffs.ContainsKey(table[i].SkillType) == false)
                    {
                        m_buffs.Add(table[i].SkillType, new Buff(table[i]));
                    }
                }

                // Saved only after a backfill, so the stored array includes the new buffs next
                // time.
                SaveBuffDatas();
            }

        }
        else
        {
            var table = BuffTable.Datas;
            for (int i = 0; i < table.Count; ++i)
            {
                m_buffs.Add(table[i].SkillType, new Buff(table[i]));
            }
            
            // On first run the freshly built buffs are written out at once.
            SaveBuffDatas();
        }
    }

    public void SaveBuffDatas()
    {
        // .Buffs를 string으로 변환하고, local data에 .Buffs로 저장
        PlayerPrefs.SetString(Config.SAVE_BUFF_KEY, GetJsonSaveData());
    }

    public string GetJsonSaveData()
    {
        // .Buffs를 string으로 변환
        List<Dictionary<string, object>> json = new List<Dictionary<string, object>>();
        foreach (KeyValuePair<SkillType, Buff> item in m_buffs)
        {
            json.Add(item.Value.getSaveData());
        }

        var s = MiniJSON.Json.Serialize(json);
        return s;
    }

    public Buff GetBuff(SkillType type)
    {
        return m_buffs.ContainsKey(type) ? m_buffs[type] : null;
    }

    public List<Buff> GetBuffList(UpgradeTab tab)
    {
        // Grouping happens only while the cache is empty; each buff is appended to the list for
        // its UpgradeTab.
        if (0 >= m_buffList.Count)
        {
            foreach (KeyValuePair<SkillType, Buff> item in m_buffs)
            {
                if(m_buffList.ContainsKey(item.Value.Data.UpgradeTab))
                {
                    m_buffList[item.Value.Data.UpgradeTab].Add(item.Value);
                }
                else
                {
                    List<Buff> b = new List<Buff>();
                    b.Add(item.Value);
                    m_buffList.Add(item.Value.Data.UpgradeTab, b);
                }
                
            }
        }

        // Null for a tab that has no buffs.
        return m_buffList.ContainsKey(tab) ? m_buffList[tab] : null;
    }

    public void SetBuffRemainTime()
    {
        m_buffRemainTimeDict.Clear();

        if (MRUser.Instance.isSpeedUp())
        {
            // Remaining time is measured against local DateTime.Now. A boost ending 90 seconds
            // from now is stored as 90, and one already past is skipped by the positive check.
            TimeSpan timeSpan = MRUser.Instance.SpeedUpEndTime - System.DateTime.Now;
            if (0 < timeSpan.TotalSeconds)
                m_buffRemainTimeDict.Add(TimeBuffType.Speed, timeSpan.TotalSeconds);
        }

        if (MRUser.Instance.isDoubleGoldBuff())
        {
            TimeSpan timeSpan = MRUser.Instance.DoubleGoldBuffEndTime - System.DateTime.Now;
            if(0 < timeSpan.TotalSeconds)
                m_buffRemainTimeDict.Add(TimeBuffType.DoubleGold, timeSpan.TotalSeconds);
        }

        if (MRUser.Instance.isQuickMerge())
        {
            TimeSpan timeSpan = MRUser.Instance.QuickMergeEndTime - System.DateTime.Now;
            if (0 < timeSpan.TotalSeconds)
                m_buffRemainTimeDict.Add(TimeBuffType.QuickMerge, timeSpan.TotalSeconds);
        }
    }

    /// <summary>
    /// Only boosts recorded by the last SetBuffRemainTime are reset. The dictionary is not cleared
    /// here, so a second call reapplies the same seconds.
    /// </summary>
    public void AdFinishBuffTime()
    {
        // 광고 시청시 속도 버프가 남아있었다면 위에서 저장한 남은 시간을 다시 넣어줌.
        if (m_buffRemainTimeDict.ContainsKey(TimeBuffType.Speed))
        {
            MRUser.Instance.SetSpeedUpTime(m_buffRemainTimeDict[TimeBuffType.Speed]);
        }

        if (m_buffRemainTimeDict.ContainsKey(TimeBuffType.DoubleGold))
        {
            MRUser.Instance.SetDoubleGoldBuffTime(m_buffRemainTimeDict[TimeBuffType.DoubleGold]);
        }

        if (m_buffRemainTimeDict.ContainsKey(TimeBuffType.QuickMerge))
        {
            MRUser.Instance.SetQuickMergeTime(m_buffRemainTimeDict[TimeBuffType.QuickMerge]);
        }
    }
}
