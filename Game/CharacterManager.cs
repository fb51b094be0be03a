/*
 * Keeps the list of owned characters and mirrors it to PlayerPrefs as a JSON array of ID and
 * EnchantLevel pairs. Lookups scan the list by row id. AddCharacter and SetCharacterLevels save
 * right after they change the list, and LoadCharacterData rebuilds the list from the stored
 * string.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterManager : DH_Singleton<CharacterManager>
{
    #region Fields
    
    public List<Character> m_characters = new List<Character>();
    
    #endregion
    #region Properties

    public List<Character> Characters { get { return m_characters; } }

    #endregion

    #region Methods

    public bool isCharacter(int id)
    {
        for (int i = 0; i < m_characters.Count; ++i)
        {
            if (m_characters[i].Data.id == id)
            {
                return true;
            }
        }

        return false;
    }

    public int GetCharacterCount()
    {
        int count = m_characters.Count;
        return count;
    }

    public Character GetCharacter(int id)
    {
        for (int i = 0; i < m_characters.Count; ++i)
        {
            if (m_characters[i].Data.id == id)
            {
                return m_characters[i];
            }
        }

        return null;
    }

    // 캐릭터를 새로 획득
    public bool AddCharacter(int id)
    {
        if (!isCharacter(id))
        {
            m_characters.Add(new Character(CharacterTable.GetData(id)));
            SaveCharacterData();
            return true;
        }

        return false;
    }

    // 팀에 포함되는 캐릭터를 가지고 있는지
    public bool IsTeamCharacers(TeamData data)
    {
        for (int i = 0; i < data.TeamCharacterIDs.Length; ++i)
        {
            if (isCharacter(data.TeamCharacterIDs[i]))
            {
                return true;
            }
        }

        return false;
    }

    public void SetCharacterLevels(int level)
    {
        for (int i = 0; i < m_characters.Count; ++i)
        {
            m_characters[i].SetEnchantLevel(level);
        }

        SaveCharacterData();
    }

    public void LoadCharacterData()
    {
        // Clearing first makes a second load replace the list instead of appending to it.
        m_characters.Clear();

        string json = PlayerPrefs.GetString(Config.SAVE_CHARACTER_KEY, string.Empty);
        // An empty string means nothing was saved, so the list stays empty.
        if (0 < json.Length)
        {
            List<object> characterData = MiniJSON.Json.Deserialize(json) as List<object>;

            foreach (var item in characterData)
            {
                Dictionary<string, object> characterDict = (Dictionary<string, object>)item;
                m_characters.Add(new Character(characterDict));
            }
        }
    }

    public void SaveCharacterData()
    {
        List<Dictionary<string, object>> characterData = new List<Dictionary<string, object>>();
        for (int i = 0; i < m_characters.Count; ++i)
        {
            characterData.Add(m_characters[i].getSaveData());
        }
        string json = MiniJSON.Json.Serialize(characterData);

        PlayerPrefs.SetString(Config.SAVE_CHARACTER_KEY, json);
    }

    #endregion
}
