/*
 * Holds an entity's numeric id plus a name and a description in several languages, all filled from
 * one JSONObject row. The constructor, Init and Update all route through setDatas. setDatas reads
 * ID and one Name_* and Desc_* key per language, turns literal backslash-n sequences into real
 * line breaks, and stores an empty string for any absent key. The name and descript getters pick
 * the field that matches LangPack.langType on every read. Any language type not listed there falls
 * back to the base Name/Desc text.
 */
using System;
using UnityEngine;

[Serializable]
public class RHEntity : ListDataBase
{
    /// <summary>
    /// Backing store for id; the id property reads it through Get and writes it through Set.
    /// </summary>
    protected SGuard.CSecureVar<int> se_id = new SGuard.CSecureVar<int>();

    /// <summary>
    /// Only this class and subclasses can assign id; in this file that happens only in setDatas.
    /// </summary>
    public int id
    {
        get
        {
            var outData = se_id.Get();
            return outData;
        }
        protected set
        {
            se_id.Set(value);
        }
    }

    /// <summary>
    /// Base-language text, returned only when LangPack.langType is none of the seven types tested
    /// in name. All these fields stay null until setDatas runs with a non-null row.
    /// </summary>
    protected string m_name;
    protected string m_name_eng;
    protected string m_name_tha;
    protected string m_name_chi_s;
    protected string m_name_chi_t;
    protected string m_name_esp;
    protected string m_name_ger;
    protected string m_name_ita;

    /// <summary>
    /// Evaluated on every read, so changing LangPack.langType changes the result at once without
    /// reloading. There is no fallback to m_name for a blank language field. With langType GER and
    /// no Name_GER key in the row, this returns the empty string, not the base name.
    /// </summary>
    public virtual string name
    {
        get
        {
            if (LangPack.langType == LangPack.LangType.CHI_S)
            {
                return m_name_chi_s;
            }
            else if (LangPack.langType == LangPack.LangType.CHI_T)
            {
                return m_name_chi_t;
            }
            else if (LangPack.langType == LangPack.LangType.THA)
            {
                return m_name_tha;
            }
            else if (LangPack.langType == LangPack.LangType.ENG)
            {
                return m_name_eng;
            }
            else if (LangPack.langType == LangPack.LangType.ESP)
            {
                return m_name_esp;
            }
            else if (LangPack.langType == LangPack.LangType.GER)
            {
                return m_name_ger;
            }
            else if (LangPack.langType == LangPack.LangType.ITA)
            {
                return m_name_ita;
            }

            return m_name;
        }
    }

    /// <summary>
    /// English name regardless of the current language setting.
    /// </summary>
    public string name_eng
    {
        get
        {
            return m_name_eng;
        }
    }

    /// <summary>
    /// Unlike the name fields, these are public, so outside code can overwrite them without going
    /// through setDatas.
    /// </summary>
    public string m_desc;
    public string m_desc_eng;
    public string m_desc_tha;
    public string m_desc_chi_s;
    public string m_desc_chi_t;
    public string m_desc_esp;
    public string m_desc_ger;
    public string m_desc_ita;

    /// <summary>
    /// Same selection rule as name: an empty language field is returned as is, and m_desc is used
    /// only for unlisted language types.
    /// </summary>
    public virtual string descript
    {
        get
        {
            if (LangPack.langType == LangPack.LangType.CHI_S)
            {
                return m_desc_chi_s;
            }
            else if (LangPack.langType == LangPack.LangType.CHI_T)
            {
                return m_desc_chi_t;
            }
            else if (LangPack.langType == LangPack.LangType.THA)
            {
                return m_desc_tha;
            }
            else if (LangPack.langType == LangPack.LangType.ENG)
            {
                return m_desc_eng;
            }
            else if (LangPack.langType == LangPack.LangType.ESP)
            {
                return m_desc_esp;
            }
            else if (LangPack.langType == LangPack.LangType.GER)
            {
                return m_desc_ger;
            }
            else if (LangPack.langType == LangPack.LangType.ITA)
            {
                return m_desc_ita;
            }

            return m_desc;
        }
    }

    /// <summary>
    /// With the default null argument nothing is assigned: id is never set and every text field
    /// stays null rather than empty.
    /// </summary>
    public RHEntity(JSONObject data = null)
    {
        if (data != null)
        {
            Init(data);
        }
    }

    /// <summary>
    /// Called from the constructor, so an override runs before the subclass's own constructor body
    /// has executed.
    /// </summary>
    public virtual void Init(JSONObject data)
    {
        setDatas(data);
    }

    /// <summary>
    /// Re-reads every key. A key missing from the new row resets that text to empty instead of
    /// keeping the earlier value.
    /// </summary>
    public virtual void Update(JSONObject data)
    {
        setDatas(data);
    }

    /// <summary>
    /// A null row leaves all fields unchanged.
    /// </summary>
    void setDatas(JSONObject data)
    {
        if (data != null)
        {
            // A row without an ID key gets the id 9999.
            this.id = data.GetInt("ID", 9999);

            if (data.Get("Name") != null)
            {
                // Replace turns the two characters backslash and n into a newline, so table text
                // like "Line1\nLine2" displays on two lines.
                m_name = data.GetString("Name").Replace("\\n", "\n");
            }
            else
            {
                // Empty rather than null, so name returns "" for a language whose key is absent.
                m_name = string.Empty;
            }

            if (data.Get("Name_ENG") != null)
            {
                m_name_eng = data.GetString("Name_ENG").Replace("\\n", "\n");
            }
            else
            {
                m_name_eng = string.Empty;
            }

            if (data.Get("Name_THA") != null)
            {
                m_name_tha = data.GetString("Name_THA").Replace("\\n", "\n");
            }
            else
            {
                m_name_tha = string.Empty;
            }

            if (data.Get("Name_CHI_S") != null)
            {
                m_name_chi_s = data.GetString("Name_CHI_S").Replace("\\n", "\n");
            }
            else
            {
                m_name_chi_s = string.Empty;
            }

            if (data.Get("Name_CHI_T") != null)
            {
                m_name_chi_t = data.GetString("Name_CHI_T").Replace("\\n", "\n");
            }
            else
            {
                m_name_chi_t = string.Empty;
            }

            if (data.Get("Name_ESP") != null)
            {
                m_name_esp = data.GetString("Name_ESP").Replace("\\n", "\n");
            }
            else
            {
                m_name_esp = string.Empty;
            }

            if (data.Get("Name_GER") != null)
            {
                m_name_ger = data.GetString("Name_GER").Replace("\\n", "\n");
            }
            else
            {
                m_name_ger = string.Empty;
            }

            if (data.Get("Name_ITA") != null)
            {
                m_name_ita = data.GetString("Name_ITA").Replace("\\n", "\n");
            }
            else
            {
                m_name_ita = string.Empty;
            }



            // 설명
            if (data.Get("Desc") != null)
            {
                // Descriptions follow exactly the same read-or-empty pattern as the names above.
                m_desc = data.GetString("Desc").Replace("\\n", "\n");
            }
            else
            {
                m_desc = string.Empty;
            }

            if (data.Get("Desc_ENG") != null)
            {
                m_desc_eng = data.GetString("Desc_ENG").Replace("\\n", "\n");
            }
            else
            {
                m_desc_eng = string.Empty;
            }

            if (data.Get("Desc_THA") != null)
            {
                m_desc_tha = data.GetString("Desc_THA").Replace("\\n", "\n");
            }
            else
            {
                m_desc_tha = string.Empty;
            }

            if (data.Get("Desc_CHI_S") != null)
            {
                m_desc_chi_s = data.GetString("Desc_CHI_S").Replace("\\n", "\n");
            }
            else
            {
                m_desc_chi_s = string.Empty;
            }

            if (data.Get("Desc_CHI_T") != null)
            {
                m_desc_chi_t = data.GetString("Desc_CHI_T").Replace("\\n", "\n");
            }
            else
            {
                m_desc_chi_t = string.Empty;
            }

            if (data.Get("Desc_ESP") != null)
            {
                m_desc_esp = data.GetString("Desc_ESP").Replace("\\n", "\n");
            }
            else
            {
                m_desc_esp = string.Empty;
            }

            if (data.Get("Desc_GER") != null)
            {
                m_desc_ger = data.GetString("Desc_GER").Replace("\\n", "\n");
            }
            else
            {
                m_desc_ger = string.Empty;
            }

            if (data.Get("Desc_ITA") != null)
            {
                m_desc_ita = data.GetString("Desc_ITA").Replace("\\n", "\n");
            }
            else
            {
                m_desc_ita = string.Empty;
            }
        }
    }
}
