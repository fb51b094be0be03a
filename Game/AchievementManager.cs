/*
 * Owns the player's list of Achievement objects and keeps it in PlayerPrefs as a MiniJSON array of
 * the dictionaries each entry produces. loadAchievements must run after AchievementTable is
 * filled, since both the default list and restored entries look up table rows. Game events feed
 * AddAchievementValue, and claims come either from a cell or from OnAllRewardAchievements. Each
 * change is saved at once and refreshes the badges.
 */
using LitJson;

using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class AchievementManager : DH_Singleton<AchievementManager>
{
    #region interface
    public List<Achievement> Datas { get { return m_achievements; } }
    #endregion

    #region implements
    private List<Achievement> m_achievements = new List<Achievement>();
    #endregion

    #region functions

    /// <summary>
    /// With no save, one Achievement per table row is created and written at once. With a save,
    /// entries are restored and missing table rows are appended.
    /// </summary>
    public void loadAchievements()
    {
        // 리스트 싱크 로딩.
        m_achievements.Clear();

        // 저장된 데이터가 없으면.
        if (PlayerPrefs.HasKey(Config.SAVE_ACHIEVEMENTS_KEY) == false)
        {
            // 기본 퀘스트를 제공해준다.
            m_achievements.Clear();
            var datas = AchievementTable.Datas;
            for (int i = 0; i < datas.Count; i++)
            {
                m_achievements.Add(new Achievement(datas[i]));
            }
            saveAchievements();
        }
        else // 저장된 데이터가 있으면
        {
            m_achievements.Clear();
            // 파싱해준다.
            var jsonAchievements = PlayerPrefs.GetString(Config.SAVE_ACHIEVEMENTS_KEY, string.Empty);

            if (0 < jsonAchievements.Length)
            {
                // 파싱해준다.
                List<object> achievements = (MiniJSON.Json.Deserialize(jsonAchievements)) as List<object>;
                // Each array element is cast to a dictionary, so the saved JSON must hold objects
                // only.
                foreach (Dictionary<string, object> achievement in achievements)
                {
                    var loaded = new Achievement(achievement);
                    if (loaded.Data != null)
                    {
                        m_achievements.Add(loaded);
                    }
                }
            }

            // 저장된 데이터가 적으면
            if (m_achievements.Count < AchievementTable.Datas.Count)
            {
                // 새로 들어온 데이터를 추가해준다.
                var datas = AchievementTable.Datas;
                for (int j = 0; j < datas.Count; j++)
                {
                    var bExist = false;
                    for (int i = 0; i < m_achievements.Count; i++)
                    {
                        if(m_achievements[i].Data.Type == datas[j].Type &&
                            m_achievements[i].Data.TargetID == datas[j].TargetID)
                        {
                            bExist = true;
                            break;
                        }
                    }

                    if(bExist == false)
                    {
                        m_achievements.Add(new Achievement(datas[j]));
                    }
                }
            }
        }
    }

    public void saveAchievements()
    {
        // json으로 컨버팅. 직렬화.
        var achievementsToSave = new List<Dictionary<string, object>>();
        for (int i = 0; i < m_achievements.Count; i++)
        {
            achievementsToSave.Add(m_achievements[i].getSaveData());
        }

        var json = MiniJSON.Json.Serialize(achievementsToSave);
        PlayerPrefs.SetString(Config.SAVE_ACHIEVEMENTS_KEY, json);
    }


    /// <summary>
    /// 업적 카운팅.
    /// </summary>
    public void AddAchievementValue(AchievementType type, int value, int targetID = 0)
    {
        for (int i = 0; i < m_achievements.Count; i++)
        {
            // A TargetID of 0 or less counts the event for any target; otherwise only an equal
            // targetID counts. Every matching achievement advances, and the list is saved even
            // when none matched.
            if (m_achievements[i].Data.Type == type &&
                (0 >= m_achievements[i].Data.TargetID || m_achievements[i].Data.TargetID == targetID) 
                )
            {
                m_achievements[i].AddValue(value);
            }
        }
        saveAchievements();

        UI_Singleton<BadgeManager>.Instance.Refresh();
    }


    /// <summary>
    /// 수령 가능한 업적 보상이 있는지 체크.
    /// </summary>
    public bool IsRewardAchievement()
    {
        // Drives the claim-all button: true as soon as any entry is Complete.
        for (int i = 0; i<m_achievements.Count; i++)
        {
            if (m_achievements[i].status == Achievement.Status.Complete)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 보상이 가능한 모든 퀘스트 보상.
    /// </summary>
    public void OnAllRewardAchievements()
    {
        int reward = 0;
        for (int i = 0; i < m_achievements.Count; i++)
        {
            if (m_achievements[i].status == Achievement.Status.Complete)
            {
                // A completed entry may claim several levels here through onAllReward.
                reward += m_achievements[i].onAllReward();
            }
        }

        DH_Singleton<AchievementManager>.Instance.saveAchievements();
        // Diamonds are added once for the combined total, with a single popup, rather than once
        // per achievement.
        Wealth.Instance.AddDiamond(reward);
        UI_Singleton<BadgeManager>.Instance.Refresh();

        var popupData = new RewardPopupData(LangPack.Get("RewardPopupAchievementDesc"), "quest_cash", string.Format("{0}", reward));
        PopupUI.ShowPopup(PopupType.RewardPopup, popupData);
    }

    #endregion
}
