/*
 * Fills a popup with one character's team icon, car icon and Spine model when it opens, then plays
 * the character's text in stages. Every later step uses the character row that SetPopupInfo keeps
 * in m_data. FinishedOpenAnimation reveals the layer and schedules sounds, and
 * FinishedLineAnimation types the name and description. onClickCar opens the popup for the linked
 * car.
 */
using UnityEngine;

public class CharacterInfoPopup : PopupUI
{
    #region Fields

    public GameObject m_layerObject;
    public Spine.Unity.SkeletonAnimation m_characterSpine;
    [Header("Name")]
    public Typewriter m_nameEngTypewriter;
    public Typewriter m_nameKorTypewriter;
    public dhHorizontalLabelAlign m_nameAlign;
    [Header("Info")]
    public Typewriter m_infoTypewriter;
    public Typewriter m_descTypewriter_1;
    public Typewriter m_descTypewriter_2;
    [Header("Team")]
    public UISprite m_teamIconSprite;
    [Header("Car")]
    public UISprite m_carIconSprite;

    private CharacterData m_data;
    
    #endregion
    #region Methods

    override public void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "menu", false);

        // A popupData of any other type casts to null. Setup is then skipped, but the base popup
        // still opens.
        CharacterInfoPopupData data = popupData as CharacterInfoPopupData;
        if (data)
        {
            m_data = data.characterData;
            if (m_data)
            {
                TeamData team = TeamTable.GetData(m_data.TeamID);
                if (team)
                {
                    Util.SetUISpriteFileName(m_teamIconSprite, team.IconFileName);
                }

                CarData car = CarTable.GetData(m_data.CarID);
                if (car)
                {
                    // The car atlas is chosen from AtlasNum before the icon name is set on the
                    // sprite.
                    MRUtil.SetCarSpriteAtlas(m_carIconSprite, car.AtlasNum);
                    Util.SetUISpriteFileName(m_carIconSprite, car.IconFileName);
                }

                if (m_characterSpine)
                {
                    m_characterSpine.skeletonDataAsset = ResourcesManager.LoadAsset<Spine.Unity.SkeletonDataAsset>(AssetManager.AssetBundleType.None, "Character/" + m_data.Model + "/skeleton_SkeletonData");
                    m_characterSpine.initialSkinName = m_data.Skin;
                    // Initialize(true) rebuilds the skeleton even if one already exists, so
                    // reopening the popup for another character swaps both the model and the skin.
                    // Track 0 then loops the clip named animation.
                    m_characterSpine.Initialize(true);
                    m_characterSpine.state.SetAnimation(0, "animation", true);
                }
            }
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }



    private void playEffectSound()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "menu", false);
    }

    public void FinishedOpenAnimation()
    {
        if (m_layerObject)
        {
            m_layerObject.SetActive(true);
        }

        // Invoke finds playEffectSound by its name string, so renaming that method silences both
        // sounds without a compile error. The sounds fire 0.45 s and 1.5 s after this call.
        Invoke("playEffectSound", 0.45f);
        Invoke("playEffectSound", 1.5f);
    }

    /// <summary>
    /// Runs two chains side by side. The first types the English name, then the local name, then
    /// sets the alignment. The second types the INFO header, then the description, then the
    /// sub-description. Each step starts from the previous typewriter's callback, so a missing
    /// typewriter ends its chain there.
    /// </summary>
    public void FinishedLineAnimation()
    {
        if (m_data)
        {
            if (m_nameEngTypewriter)
            {
                m_nameEngTypewriter.Show(m_data.name_eng, () =>
                {
                    if (m_nameKorTypewriter)
                    {
                        // When the language is English, the second name line is given an empty
                        // string.
                        m_nameKorTypewriter.Show(LangPack.langCode == LangPack.LangCode.en ? string.Empty : m_data.name, null, 0.05f);
                    }

                    if (m_nameAlign)
                    {
                        m_nameAlign.Set();
                    }
                }, 0.05f);
            }

            if (m_infoTypewriter)
            {
                m_infoTypewriter.Show("INFO", () =>
                {
                    if (m_descTypewriter_1)
                    {
                        m_descTypewriter_1.Show(m_data.descript, () =>
                        {
                            if (m_descTypewriter_2)
                            {
                                // SubDesc holds a language-pack key and is translated here, while
                                // descript is shown as stored.
                                m_descTypewriter_2.Show(LangPack.Get(m_data.SubDesc), null, 0.01f);
                            }
                        }, 0.01f);
                    }
                }, 0.05f);
            }
        }
    }



    public void onClickCar()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);

        if (m_data)
        {
            CarData carData = CarTable.GetData(m_data.CarID);
            if (carData)
            {
                CarInfoPopupData data = new CarInfoPopupData(carData, false);
                PopupUI.ShowPopup(PopupType.CarInfoPopup, data, null, null, true);
            }
        }
    }

    #endregion
}
