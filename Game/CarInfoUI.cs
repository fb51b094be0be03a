/*
 * Fills a car detail panel from either table data (CarData) or an owned car (Car). The CarData
 * path follows the collection record: an uncollected car gets a darkened icon, zero stats and an
 * "off" racer icon. The Car path shows the instance's own stats and adds a stat grade sprite for
 * random-stat cars. Most widgets are checked for null before use.
 */
using UnityEngine;
using System;

public class CarInfoUI : RHMonoBehaviour
{
    public UILabel m_nameEngLabel;
    public UILabel m_nameLabel;
    public UILabel m_descLabel;
    public UISprite m_iconSprite;
    public GradeUI m_gradeUI;
    public UISprite m_statGradeSprite;

    [Header("Stat")]
    public StatCell m_speedStatCell;
    public StatCell m_corneringStatCell;
    public StatCell m_goldStatCell;
    public StatCell m_gearStatCell;
    [Header("Racer")]
    public UISprite m_racerIconSprite;
    [Header("Skill")]
    public dhHorizontalLabelAlign m_skillNameAlign;
    public UILabel m_skillEngNameLabel;
    public UILabel m_skillNameLabel;    
    public UILabel m_skillDescLabel;
        
    void Start()
    {
        var texts = UnityProxy.FindComponents<UILabel>(gameObject);
        LanguageHelper.AddonLanguageExt(texts);
    }

    /// <summary>
    /// When data is null, the only effect is hiding the stat grade sprite.
    /// </summary>
    public void Show(CarData data)
    {
        if (data)
        {
            var collect = DH_Singleton<RecordManager>.Instance.GetCollectCar(data.id);

            if (m_nameEngLabel)
            {
                m_nameEngLabel.text = data.name_eng;
            }

            if (m_nameLabel)
            {
                // Under English the local name label is left blank, so only the English name
                // shows.
                m_nameLabel.text = LangPack.langCode == LangPack.LangCode.en ? string.Empty : data.name;
            }

            if (m_descLabel)
            {
                m_descLabel.text = data.descript;
            }

            MRUtil.SetCarSpriteAtlas(m_iconSprite, data.AtlasNum);
            Util.SetUISpriteFileName(m_iconSprite, data.IconFileName);

            if (m_iconSprite)
            {
                m_iconSprite.color = collect == null ? new Color(0.1f, 0.1f, 0.1f) : Color.white;

                // The icon's first child is shown only while the car is uncollected.
                if (0 < m_iconSprite.cachedTransform.GetChildCount())
                {
                    var child = m_iconSprite.cachedTransform.GetChild(0);
                    if (child)
                    {
                        child.gameObject.SetActive(collect == null);
                    }
                }
            }

            // Random-stat cars show the step 0 base value against the maximum from CarStatTable,
            // both zero until collected; fixed-stat cars show one base value.
            if (data.CarStatsType == CarStatsType.Random)
            {
                var statData = CarStatTable.GetData(data.StatID);
                if (statData)
                {
                    if (m_speedStatCell)
                    {
                        m_speedStatCell.Show(collect == null ? 0 : statData.GetBaseSpeed(0), collect == null ? 0 : statData.GetMaxBaseSpeed());
                    }

                    if (m_corneringStatCell)
                    {
                        m_corneringStatCell.Show(collect == null ? 0 : statData.GetBaseCornering(0), collect == null ? 0 : statData.GetMaxBaseCornering());
                    }

                    if (m_goldStatCell)
                    {
                        m_goldStatCell.Show(collect == null ? 0 : statData.GetBaseGold(0), collect == null ? 0 : statData.GetMaxBaseGold());
                    }

                    if (m_gearStatCell)
                    {
                        m_gearStatCell.Show(collect == null ? 0 : statData.GetBaseGear(0), collect == null ? 0 : statData.GetMaxBaseGear());
                    }
                }
            }
            else
            {
                if (m_speedStatCell)
                {
                    m_speedStatCell.Show(collect == null ? 0 : data.BaseSpeed);
                }

                if (m_corneringStatCell)
                {
                    m_corneringStatCell.Show(collect == null ? 0 : data.BaseCornering);
                }

                if (m_goldStatCell)
                {
                    m_goldStatCell.Show(collect != null ? data.BaseGold : 0);
                }

                if (m_gearStatCell)
                {
                    m_gearStatCell.Show(collect == null ? 0 : data.BaseGear);
                }
            }

            // Set only when the character exists: the "off" sprite until collected, otherwise a
            // name built from CharacterID, e.g. 3 gives upgrade_team_cha_3.
            var character = CharacterTable.GetData(data.CharacterID);
            if (character)
            {
                Util.SetUISpriteFileName(m_racerIconSprite, collect == null ? "upgrade_team_cha_off" : string.Format("upgrade_team_cha_{0}", data.CharacterID));
            }

            var skillData = SkillTable.GetData(data.SkillID);
            if (skillData && m_skillEngNameLabel)
            {
                m_skillEngNameLabel.text = skillData.name_eng;
            }

            if (skillData && m_skillNameLabel)
            {
                m_skillNameLabel.text = skillData.name;
            }

            // Realigns the skill name labels after their text is set; this runs even when
            // skillData is missing.
            if (m_skillNameAlign)
            {
                m_skillNameAlign.Set();
            }

            if (skillData && m_skillDescLabel)
            {
                m_skillDescLabel.text = skillData.Descript;
            }

            if (m_gradeUI)
            {
                m_gradeUI.Show(data.Grade);
            }
        }

        // This overload always hides the stat grade sprite; only Show(Car) can display it.
        if (m_statGradeSprite)
        {
            m_statGradeSprite.cachedGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns early on a null car. It never reads the collection record, so the icon tint and the
    /// icon's child keep whatever a previous Show(CarData) set.
    /// </summary>
    public void Show(Car car)
    {
        if (!car)
        {
            return;
        }

        if (m_nameEngLabel)
        {
            m_nameEngLabel.text = car.Data.name_eng;
        }

        if (m_nameLabel)
        {
            m_nameLabel.text = LangPack.langCode == LangPack.LangCode.en ? string.Empty : car.Data.name;
        }

        if (m_descLabel)
        {
            m_descLabel.text = car.Data.descript;
        }

        MRUtil.SetCarSpriteAtlas(m_iconSprite, car.Data.AtlasNum);
        Util.SetUISpriteFileName(m_iconSprite, car.Data.IconFileName);

        // Stats come from the Car instance, not from the table.
        if (m_speedStatCell)
        {
            m_speedStatCell.Show(car.BaseSpeed);
        }

        if (m_corneringStatCell)
        {
            m_corneringStatCell.Show(car.BaseCornering);
        }

        if (m_goldStatCell)
        {
            m_goldStatCell.Show(car.BaseGold);
        }

        if (m_gearStatCell)
        {
            m_gearStatCell.Show(car.BaseGear);
        }

        var character = CharacterTable.GetData(car.Data.CharacterID);
        if (character)
        {
            Util.SetUISpriteFileName(m_racerIconSprite, string.Format("upgrade_team_cha_{0}", car.Data.CharacterID));
        }

        var skillData = SkillTable.GetData(car.Data.SkillID);
        // The skill labels and the realign are updated only when the skill is found.
        if (skillData)
        {
            if (m_skillEngNameLabel)
            {
                m_skillEngNameLabel.text = skillData.name_eng;
            }
            if (m_skillNameLabel)
            {
                m_skillNameLabel.text = skillData.name;
            }

            if (m_skillNameAlign)
            {
                m_skillNameAlign.Set();
            }

            if (m_skillDescLabel)
            {
                m_skillDescLabel.text = skillData.Descript;
            }
        }

        if (m_gradeUI)
        {
            m_gradeUI.Show(car.Data.Grade);
        }

        // Shown only for Random stat cars, using a sprite name derived from car.StatGrade.
        if (m_statGradeSprite)
        {
            m_statGradeSprite.cachedGameObject.SetActive(car.Data.CarStatsType == CarStatsType.Random);
            if (car.Data.CarStatsType == CarStatsType.Random)
            {
                Util.SetUISpriteFileName(m_statGradeSprite, MRUtil.GetCarStatGradeSpirteName(car.StatGrade));
            }
        }
    }
}
