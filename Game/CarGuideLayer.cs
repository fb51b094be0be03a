/*
 * Builds a garage collection guide page. CarGuideLayer.Start fills its preset cells with the cars
 * of one garage type. Each cell darkens its icon and sets its dots from whether RecordManager
 * reports the car as collected, and shows a badge while a collected car's reward is unclaimed.
 * Clicking a cell, or letting the slider settle on a page, goes through the select overloads.
 * These keep one highlighted cell and one selected CarData, show that car in CarInfoUI and refresh
 * the reward button. For the Rare type, a car may map to a flow list of car ids that the slider
 * pages through.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CarGuideInventoryCell : MonoBehaviour
{
    public UISprite m_iconSprite;
    public GameObject m_badgeObject;
    public GameObject m_selectObject;
    [Header("Dot")]
    public UISprite[] m_dotSprits;


    CarData m_data;
    public CarData CarData { get { return m_data; } }

    /// <summary>
    /// Car ids that drive the dots and the badge; when null or empty, only m_data's own id is
    /// checked.
    /// </summary>
    List<int> m_flowList;
    Action<CarGuideInventoryCell> m_onClickAction;

    const string DOT_ON_FILE_NAME = "guide_index_yellow_on";
    const string DOT_OFF_FILE_NAME = "guide_index_yellow_off";

    /// <summary>
    /// Stores the data, callback and flow list, then tints the icon and sets the dots; Refresh runs
    /// last so the badge reads the values just stored.
    /// </summary>
    public void Show(CarData data, Action<CarGuideInventoryCell> onClickAction, List<int> flowList = null)
    {
        var texts = UnityProxy.FindComponents<UILabel>(gameObject);
        LanguageHelper.AddonLanguageExt(texts);
        m_data = data;
        m_onClickAction = onClickAction;
        m_flowList = flowList;
        if (data)
        {
            MRUtil.SetCarSpriteAtlas(m_iconSprite, data.AtlasNum);
            Util.SetUISpriteFileName(m_iconSprite, data.IconFileName);
        }
        // With a flow list, only the first id decides the icon tint (0.1 grey when uncollected,
        // white otherwise), and every id sets its own dot; e.g. flow {5,7,9} with 5 and 9
        // collected gives a white icon and dots on, off, on.
        if (flowList != null && 0 < flowList.Count)
        {
            for (int i = 0; i < flowList.Count; ++i)
            {
                var collect = DH_Singleton<RecordManager>.Instance.GetCollectCar(flowList[i]);
                if (i == 0 && m_iconSprite)
                {
                    m_iconSprite.color = collect == null ? new Color(0.1f, 0.1f, 0.1f) : Color.white;
                }
                m_dotSprits[i].spriteName = collect == null ? DOT_OFF_FILE_NAME : DOT_ON_FILE_NAME;
            }
        }
        else
        {
            // Without a flow list, the cell's own car decides the tint.
            var collect = DH_Singleton<RecordManager>.Instance.GetCollectCar(data.id);
            if (m_iconSprite)
            {
                m_iconSprite.color = collect == null ? new Color(0.1f, 0.1f, 0.1f) : Color.white;
            }
        }
        Refresh();
    }


    /// <summary>
    /// The badge shows when a checked car is collected but its reward is not yet gained; with a
    /// flow list the loop stops at the first such id.
    /// </summary>
    public void Refresh()
    {
        bool isActiveBadge = false;
        if (m_flowList != null && 0 < m_flowList.Count)
        {
            for (int i = 0; i < m_flowList.Count; ++i)
            {
                var collect = DH_Singleton<RecordManager>.Instance.GetCollectCar(m_flowList[i]);
                if (collect != null && !collect.IsGainReward)
                {
                    isActiveBadge = true;
                    break;
                }
            }
        }
        else
        {
            if (m_data != null)
            {
                var collect = DH_Singleton<RecordManager>.Instance.GetCollectCar(m_data.id);
                isActiveBadge = collect != null && !collect.IsGainReward;
            }
        }



        if (m_badgeObject)
        {
            m_badgeObject.SetActive(isActiveBadge);
        }
    }

    public void Select()
    {
        if (m_selectObject)
        {
            m_selectObject.SetActive(true);
        }
    }

    public void Unselect()
    {
        if (m_selectObject)
        {
            m_selectObject.SetActive(false);
        }
    }

    /// <summary>
    /// Plays the button sound, then passes this cell to the callback given to Show; if no callback
    /// was given, only the sound plays.
    /// </summary>
    public void onClick()
    {

        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());
        if (m_onClickAction != null)
        {
            m_onClickAction(this);
        }
    }
}

public class CarGuideLayer : RHMonoBehaviour
{



    /// <summary>
    /// Chooses which garage's cars Start lays out; only GarageType.Rare loads the flow dictionary.
    /// </summary>
    public GarageType type = GarageType.None;
    public CarInfoUI m_carInfoUI;
    /// <summary>
    /// Filled in table order; cars past the cell count get no cell, and cells past the car count
    /// are left untouched.
    /// </summary>
    public CarGuideInventoryCell[] m_cells;

    [Header("Reward")]
    public dhUIButton m_rewardButton;
    public GameObject m_rewardCompleteCoverObject;
    public Spine.Unity.SkeletonAnimation m_rewardEffectSpine;

    [Header("Scroll")]
    public SliderScrollView m_sliderScrollView;
    /// <summary>
    /// The first car that gets a cell becomes the selection, so its info is shown before any click.
    /// </summary>
    void Start()
    {


        bool isSelect = false;
        {
            if (type == GarageType.Rare)
            {
                m_rareCarFlowDict = CarTable.GetRareCarFlow();
            }
            var datas = CarTable.GetDataWithGarageType(type);
            for (int i = 0; i < datas.Count; ++i)
            {
                if (m_cells.Length > i)
                {
                    // Cars with no flow entry get an empty list, which makes the cell fall back to
                    // its own id.
                    List<int> flowList = new List<int>();
                    if (m_rareCarFlowDict != null && m_rareCarFlowDict.ContainsKey(datas[i].id))
                    {
                        flowList = m_rareCarFlowDict[datas[i].id];
                    }
                    m_cells[i].Show(datas[i], (cell) => { select(cell); }, flowList);
                    if (!isSelect)
                    {
                        isSelect = true;
                        select(m_cells[i]);
                    }
                }
            }
        }
        if (m_sliderScrollView)
        {
            // Runs for a slider page with its index and object. The index picks an id from the
            // selected cell's flow list, and the page sprite gets that car's icon, darkened with
            // its first child shown while the car is uncollected. Nothing happens unless the
            // selected car has a flow entry.
            m_sliderScrollView.OnChange = (index, obj) =>
            {
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.wheel_out.ToString());
                if (m_selectCell && m_rareCarFlowDict.ContainsKey(m_selectCell.CarData.id) && obj)
                {
                    var data = CarTable.GetData(m_rareCarFlowDict[m_selectCell.CarData.id][index]);
                    if (data)
                    {
                        var sprite = obj.GetComponent<UISprite>();
                        if (sprite)
                        {
                            MRUtil.SetCarSpriteAtlas(sprite, data.AtlasNum);
                            Util.SetUISpriteFileName(sprite, data.IconFileName);
                            var collect = DH_Singleton<RecordManager>.Instance.GetCollectCar(data.id);
                            sprite.color = collect == null ? new Color(0.1f, 0.1f, 0.1f) : Color.white;
                            if (0 < sprite.cachedTransform.GetChildCount())
                            {
                                var child = sprite.cachedTransform.GetChild(0);
                                if (child)
                                {
                                    child.gameObject.SetActive(collect == null);
                                }
                            }
                        }
                    }
                }
            };

            // When scrolling settles, the car at that flow index becomes the selected CarData
            // while the highlighted cell stays the same, so the info panel and reward button
            // follow the scrolled car.
            m_sliderScrollView.OnFInishedChange = (index) =>
            {
                if (m_selectCell && m_rareCarFlowDict.ContainsKey(m_selectCell.CarData.id))
                {
                    var data = CarTable.GetData(m_rareCarFlowDict[m_selectCell.CarData.id][index]);
                    if (data)
                    {
                        select(data);

                    }
                }
            };

        }
    }

    /// <summary>
    /// After a slider change m_selectCarData can differ from m_selectCell.CarData; the info panel
    /// and the reward use m_selectCarData.
    /// </summary>
    CarData m_selectCarData;
    CarGuideInventoryCell m_selectCell;
    Dictionary<int, List<int>> m_rareCarFlowDict;
    /// <summary>
    /// Clicking the current cell again does nothing. Otherwise the old cell is unhighlighted, the
    /// new cell's car is shown and highlighted, and the slider is reset.
    /// </summary>
    void select(CarGuideInventoryCell cell)
    {
        if (m_selectCell != cell)
        {
            if (m_selectCell)
            {
                m_selectCell.Unselect();
            }
            select(cell.CarData);
            m_selectCell = cell;
            if (cell)
            {
                cell.Select();
            }
            if (m_sliderScrollView)
            {
                m_sliderScrollView.Reset();
            }
        }
    }
    /// <summary>
    /// Choosing the same CarData again does nothing, so the info panel is not redrawn.
    /// </summary>
    void select(CarData data)
    {
        if (m_selectCarData != data)
        {
            m_selectCarData = data;
            if (m_carInfoUI)
            {
                m_carInfoUI.Show(data);
            }            
            Refresh();        
        }
    }

    /// <summary>
    /// The cover shows once the reward is gained. The button shows the CollectRewardDia amount and
    /// is enabled only when the car is collected, its Value is above zero and the reward is not yet
    /// gained. With no selected car nothing changes.
    /// </summary>
    public void Refresh()
    {
        if (m_selectCarData)
        {
            var collect = DH_Singleton<RecordManager>.Instance.GetCollectCar(m_selectCarData.id);
            if (m_rewardCompleteCoverObject)
            {
                m_rewardCompleteCoverObject.SetActive(collect != null && collect.IsGainReward);
            }
            if (m_rewardButton)
            {
                m_rewardButton.SetValue(string.Format("{0}", m_selectCarData.CollectRewardDia));
                m_rewardButton.Enabled = collect != null && 0 < collect.Value && !collect.IsGainReward;
            }
        }
    }

    public void SetVisible(bool b)
    {
        cacheGameObject.SetActive(b);
    }

    /// <summary>
    /// Acts only if RecordManager accepts the claim. The button and the cell's badge are then
    /// refreshed from the new record state, and the Spine effect plays its "animation" once without
    /// looping.
    /// </summary>
    public void onClickReward()
    {
        if (m_selectCarData && DH_Singleton<RecordManager>.Instance.OnRewardCollectCar(m_selectCarData))
        {
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.buy.ToString());
            Refresh();
            if (m_selectCell)
            {
                m_selectCell.Refresh();
            }
            if (m_rewardEffectSpine)
            {
                m_rewardEffectSpine.gameObject.SetActive(true);
                m_rewardEffectSpine.Initialize(true);
                m_rewardEffectSpine.state.SetAnimation(0, "animation", false);
            }
        }
    }
}
