/*
 * Turns rows of the buff data table into BuffData objects and builds a SkillType-keyed set of Buff
 * objects from them. BuffList either rebuilds the player's buffs from a saved JSON array and then
 * adds fresh buffs for table entries the save lacks, or creates every buff straight from the
 * static BuffTable.Datas list. GetJsonSaveData writes back the same array format that the string
 * constructor reads. BuffTable must therefore be loaded before a BuffList is built.
 */
using UnityEngine;
using System;

public class BuffData : RHEntity
{
    
    // 자세 버프 설명
    public string SubDescKey { get; protected set; }

    public SkillType SkillType { get; protected set;  }
    
    // 최대 성장할 수 있는 값
    public float MaxValue { get; protected set; }
    
    // {SkillType}의 Value에 곱해지는 값
    public float BaseValue { get; protected set; }
    
    // enchant 할때마다 올라가는 스킬의 value 값 
    public float EnchantIncrementLevel { get; protected set; }
    
    // 기본 강화 가격 ( enchant level 이 1일때의 가격)
    public int BaseEnchantPrice { get; protected set; }
                
    // enchant 할때마다 금액에 곱해짐
    public int IncrementEnchantPrice { get; protected set; }
    
    // 강화할때 차감되는 재화 ( 0 : 골드, 1 : donut )
    public WealthType WealthType { get; protected set; }
    
    // 최대 강화 단계
    public int MaxEnchant { get; protected set; }
    
    // 버프 아이콘 파일 이름
    public string IconFileName { get; protected set; }
    
    public enum EnchantData
    {
        OtherBuffEnchantPrice, // 다른 버프들의 강화 가격
        PartsBuffEnchantDiaPrice, // 부품 버프 강화 다이아 가격
        None
    }
    
    // 표기 비율 1 : 숫자 100, 2: x, 3: x 100
    public int ViewRate { get; protected set; }
    
    // 버프 보여질때의 format string (ex. 효과: +{0}% )
    // 데이터 formatting 때는 string.Format(format, 수치) 형태로 사용가능
    // key는 앞에 @을 붙이면 key로써 폴리글랏에서 치환되어진다.
    public string ViewFormat { get; protected set; }
    
    // 버프 수치 계산 방식 (ex. 1st 4 2nd = 1st + 2nd * 4)
    public Operator Operator { get; protected set; }

    // 탭
    public UpgradeTab UpgradeTab { get; protected set; }

    public bool UsePurchase { get; protected set; }

    public BuffData.EnchantData enchantData { get; protected set; }

	public int Index { get; protected set;  }
    
    /// <summary>
    /// Passes null to the base constructor and then runs Init, so the base class and setDatas see
    /// the data through the same path a later Update uses.
    /// </summary>
    public BuffData(JSONObject data = null) : base(null)
    {
        Init(data);
    }

    public override void Init (JSONObject data)
    {
        base.Init (data);
        
        setDatas(data);
    }

    public override void Update (JSONObject data)
    {
        base.Update (data);
        
        setDatas(data);
    }

    /// <summary>
    /// Shared by Init and Update. With null data every property keeps its current value, which on a
    /// fresh object is the type default.
    /// </summary>
    private void setDatas(JSONObject data)
    {
        if (data != null)
        {
            SubDescKey = data.GetString("SubDescKey");
            // The table stores enum columns as text, so SkillType, WealthType, Operator,
            // UpgradeTab and EnchantData are all parsed from strings.
            SkillType = Util.Parse<SkillType>(data.GetString("SkillType"));
            MaxValue = data.GetFloat("MaxValue");
            BaseValue = data.GetFloat("BaseValue");
            EnchantIncrementLevel = data.GetFloat("EnchantIncrementLevel");
            BaseEnchantPrice = data.GetInt("BaseEnchantPrice");
            IncrementEnchantPrice = data.GetInt("IncrementEnchantPrice");
            WealthType = Util.Parse<WealthType>(data.GetString("WealthType"));
            MaxEnchant = data.GetInt("MaxEnchant");
            IconFileName = data.GetString("IconFileName");
            ViewRate = data.GetInt("ViewRate");
            ViewFormat = data.GetString("ViewFormat");
            Operator = Util.Parse<Operator>(data.GetString("Operator"));
            UpgradeTab = Util.Parse<UpgradeTab>(data.GetString("UpgradeTab"));
            // True only when the column is exactly 1; 0, 2 or a missing value all give false.
            UsePurchase = (1 == data.GetInt("UsePurchase"));
            // Read from the column named EnchantData into the lower-case property.
            enchantData = Util.Parse<BuffData.EnchantData>(data.GetString("EnchantData"));
			Index = data.GetInt("Index");
		}
    }
}

public class BuffList : Nullable
{
    public System.Collections.Generic.Dictionary<SkillType, Buff> Buffs { get { return m_buffs; } }

    private System.Collections.Generic.Dictionary<SkillType, Buff> m_buffs = new System.Collections.Generic.Dictionary<SkillType, Buff>();

    public BuffList(string s)
    {
        m_buffs.Clear();

        // A null or empty string means no save exists, so the else branch builds every buff from
        // the table in its starting state.
        if (s != null && 0 < s.Length)
        {
            System.Collections.Generic.List<object> json = MiniJSON.Json.Deserialize(s) as System.Collections.Generic.List<object>;

            foreach (System.Collections.Generic.Dictionary<string, object> item in json)
            {
                Buff buff = new Buff(item);
                // Entries are keyed by the SkillType of each buff's data, so two saved entries
                // with the same SkillType make Dictionary.Add throw.
                m_buffs.Add(buff.Data.SkillType, buff);
            }

            // BuffTable엔 있지만 Buffs에는 없음 <- 새로운 버프가 추가됐을때 로컬 데이터에 들어있지 않음
            // 때문에 빌드후에 BuffTable과 Buffs의 개수가 동일해지지 않는듯
            // 때문에 만약 BuffTable에만 있고 .Buffs에 없다면 .Buffs에 추가해준다. 
            var table = BuffTable.Datas;
            // Backfill runs only when the table has more rows than the save. For example, a table
            // of 6 and a save of 5 adds the one missing SkillType as a new Buff.
            if (table.Count > m_buffs.Count)
            {
                for (int i = 0; i < table.Count; ++i)
                {
                    if (m_buffs.ContainsKey(table[i].SkillType) == false)
                    {
                        m_buffs.Add(table[i].SkillType, new Buff(table[i]));
                    }
                }
            }
        }
        else
        {
            var table = BuffTable.Datas;
            for (int i = 0; i < table.Count; ++i)
            {
                m_buffs.Add(table[i].SkillType, new Buff(table[i]));
            }
        }
    }

    /// <summary>
    /// Builds every table buff at the same level by passing AllLevel to each Buff.
    /// </summary>
    public BuffList(int AllLevel)
    {
        m_buffs.Clear();

        var table = BuffTable.Datas;
        for (int i = 0; i < table.Count; ++i)
        {
            m_buffs.Add(table[i].SkillType, new Buff(table[i], AllLevel));
        }
    }

    /// <summary>
    /// Produces a JSON array of each buff's getSaveData dictionary, in the shape the string
    /// constructor reads.
    /// </summary>
    public string GetJsonSaveData()
    {
        System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> json = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
        foreach (System.Collections.Generic.KeyValuePair<SkillType, Buff> item in m_buffs)
        {
            json.Add(item.Value.getSaveData());
        }

        var s = MiniJSON.Json.Serialize(json);
        return s;
    }

    public Buff GetBuff(SkillType type)
    {
        // Returns null rather than throwing when the type is absent.
        return m_buffs.ContainsKey(type) ? m_buffs[type] : null;
    }
}
