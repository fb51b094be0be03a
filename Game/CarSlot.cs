/*
 * Manages one garage grid slot that holds a car, a car box waiting to open, or nothing, and keeps
 * the slot's sprites, icons and Spine effects in step with that content. Content changes go
 * through SetCar, SetCarBox, OpenCarBox and Clear, and each of these ends by calling Refresh or by
 * showing the box animation. A box placed in the slot opens either when tapped or when a timer
 * started by SetCarBox runs out, whichever comes first. Touch input goes through onPress,
 * onRelease, onDragStart and onClick. A press held for one second opens the car info popup, and
 * once that has happened a drag started in the same press is not begun.
 */
using System;
using UnityEngine;

public class CarSlot : DragSpot
{
    /// <summary>
    /// Given to every car placed here through SetCar so the car records which slot holds it.
    /// </summary>
    public int SlotIndex;
    public int TeamID;

    [Header("")]
    public UISprite m_carSprite;
    public GameObject m_lockObject;
    public TweenScale m_tweenScale;
    public GameObject m_racingIconObject;
    public GradeUI m_gradeUI;
    public StatGradeUI m_statGradeUI;

    [Header("Effect")]
    public Spine.Unity.SkeletonAnimation m_mergeEffectSpine;
    public Spine.Unity.SkeletonAnimation m_appearCarEffectSpine;

    [Header("Box")]
    public Spine.Unity.SkeletonAnimation m_boxSpine;
    public Spine.Unity.SkeletonAnimation m_boxOpenEffectSpine;
    public Spine.Unity.SkeletonAnimation m_boxOpenEffectSpine2;

    [Header("Alert")]
    public GameObject m_alertObject;
    public UILabel m_alertLabel;

    [Header("Character")]
    public UISprite m_characterSprite;

    /// <summary>
    /// Called at the end of every onClick, after the slot has handled the box or the racing car
    /// itself.
    /// </summary>
    public Action<CarSlot> OnClick;
    private Car m_car;
    private CarBox m_carBox;
    /// <summary>
    /// Set by Show; the slot's lock overlay is switched on and off to match it.
    /// </summary>
    [HideInInspector]
    public bool isLock;
    /// <summary>
    /// True once the long-press timer has fired during the current press; it blocks onDragStart
    /// until the next onPress resets it.
    /// </summary>
    private bool m_isShowCarInfo;

    public Car car
    {
        get { return m_car; }
    }

    public bool isEmpty
    {
        // The slot counts as occupied while it holds either a car or an unopened box.
        get { return !m_car && !m_carBox; }
    }

    public void SetCar(Car car)
    {
        // Null is accepted and empties the car part of the slot; Refresh then hides the car
        // visuals.
        m_car = car;
        if (car)
        {
            car.SetSlotIndex(SlotIndex);
        }
        Refresh();
    }

    public void SetCarBox(CarBox box, bool appearAnimation)
    {
        // A null box only clears the reference; the box sprite and any pending auto-open timer are
        // left as they are.
        m_carBox = box;

        if (box)
        {
            ShowCarBox(box.Data.BoxType, appearAnimation);

            // Restarts the auto-open countdown, so a new box always gets the full
            // Config.AUTO_OPEN_CAR_BOX_SEC delay.
            if (IsInvoking("OpenCarBox"))
            {
                CancelInvoke("OpenCarBox");
            }

            Invoke("OpenCarBox", Config.AUTO_OPEN_CAR_BOX_SEC);
        }
    }

    public void OpenCarBox()
    {
        // Cancelling first stops the timed call from running a second time after a tap has already
        // opened the box.
        if (IsInvoking("OpenCarBox"))
        {
            CancelInvoke("OpenCarBox");
        }

        if (m_carBox)
        {
            if (m_carBox.Data)
            {
                // Achievement and quest progress are counted only when the box has data, because
                // they are keyed by that data's id.
                DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.OpenCarBox, 1, m_carBox.Data.id);
                DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.OpenCarBox, 1, m_carBox.Data.id);
            }
            // CarBoxManager turns the box into a car, and SetCar then stamps this slot's index on
            // that car and refreshes the slot.
            Car car = DH_Singleton<CarBoxManager>.Instance.OpenCarBox(m_carBox);
            SetCar(car);
            // Cleared after SetCar so that isEmpty and onClick no longer see the box.
            m_carBox = null;

            AnimationOpenBoxEffect();

            if (m_boxSpine)
            {
                m_boxSpine.gameObject.SetActive(false);
            }
        }
    }

    public void Clear()
    {
        // Only the car is cleared; a box still held by the slot stays in place.
        m_car = null;
        Refresh();
    }

    public void Show(Vector2 pt, Vector3 scale, bool isLock)
    {
        cacheGameObject.SetActive(true);
        cacheTransform.localPosition = pt;
        cacheTransform.localScale = scale;
        this.isLock = isLock;
        if (m_lockObject)
        {
            m_lockObject.SetActive(isLock);
        }
    }

    public void ShowAnimation(Vector3 toScale)
    {
        if (m_tweenScale)
        {
            m_tweenScale.to = toScale;
            m_tweenScale.ResetToBeginning();
            m_tweenScale.PlayForward();
        }
    }

    public void Hide()
    {
        cacheGameObject.SetActive(false);
    }

    public void ShowAlert(string s)
    {
        if (IsInvoking("HideAlert"))
        {
            CancelInvoke("HideAlert");
        }

        if (m_alertLabel)
        {
            m_alertLabel.text = s;
        }

        if (m_alertObject)
        {
            m_alertObject.SetActive(true);
        }

        // Each call restarts the one-second timer, so the newest alert always stays visible for a
        // full second.
        Invoke("HideAlert", 1);
    }

    public void HideAlert()
    {
        if (IsInvoking("HideAlert"))
        {
            CancelInvoke("HideAlert");
        }

        if (m_alertObject)
        {
            m_alertObject.SetActive(false);
        }
    }

    public void Refresh()
    {
        if (m_carSprite)
        {
            // The sprite is shown only when the car also has data; a car without data hides it.
            m_carSprite.cachedGameObject.SetActive(m_car && m_car.Data);

            if (m_car)
            {
                Color color = m_carSprite.color;
                // Cars in Limit status are drawn at 0.6 alpha and all other cars fully opaque;
                // onDragStart uses the same 0.6 fade while a car is being dragged.
                color.a = m_car.Status != CarStatus.Limit ? 1 : 0.6f;
                m_carSprite.color = color;
            }
        }

        if (m_racingIconObject)
        {
            // The racing icon marks a car whose status is Play, meaning it is out on the track.
            m_racingIconObject.SetActive(m_car && m_car.Status == CarStatus.Play);
        }

        if (m_car && m_car.Data)
        {
            Util.SetUISpriteFileName(m_carSprite, m_car.Data.IconFileName, true);
            m_carSprite.cachedTransform.localScale = Vector3.one * m_car.Data.IconScale;

            if (m_car.Character)
            {
                // The character sprite name is built from the character's data id, so id 3 gives
                // "upgrade_team_cha_3".
                Util.SetUISpriteFileName(m_characterSprite, string.Format("upgrade_team_cha_{0}", m_car.Character.Data.id), true);
            }

            if (m_gradeUI)
            {
                m_gradeUI.Show(m_car.Data.Grade);
            }
        }
        else
        {
            if (m_gradeUI)
            {
                m_gradeUI.Hide();
            }
        }

        if (m_characterSprite)
        {
            m_characterSprite.cachedGameObject.SetActive(m_car && m_car.Character);
        }

        if (m_statGradeUI)
        {
            // The stat grade badge appears only for cars whose stats are rolled randomly.
            if (m_car && m_car.Data.CarStatsType == CarStatsType.Random)
                m_statGradeUI.Show(MRUtil.GetCarStatGradeString(m_car.StatGrade));
            else
                m_statGradeUI.Hide();
        }
    }

    public void AnimationMergeEffect()
    {
        if (m_mergeEffectSpine)
        {
            m_mergeEffectSpine.gameObject.SetActive(true);
            m_mergeEffectSpine.Initialize(true);
            m_mergeEffectSpine.state.SetAnimation(0, "animation", false);
        }
    }

    public void AnimationOpenBoxEffect()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "box_open", false);

        if (m_boxOpenEffectSpine)
        {
            // This Spine object is shared with AnimationOpenSlotEffect, so its skin is set again
            // on every call.
            m_boxOpenEffectSpine.initialSkinName = "default";
            m_boxOpenEffectSpine.gameObject.SetActive(true);
            m_boxOpenEffectSpine.Initialize(true);
            m_boxOpenEffectSpine.state.SetAnimation(0, "animation", false);
        }

        if (m_boxOpenEffectSpine2)
        {
            m_boxOpenEffectSpine2.gameObject.SetActive(true);
            m_boxOpenEffectSpine2.Initialize(true);
            m_boxOpenEffectSpine2.state.SetAnimation(0, "animation", false);
        }
    }

    /// <summary>
    /// Picks the skin of the slot-open effect: Normal uses "normal", and every other value,
    /// including the default None, uses "hero".
    /// </summary>
    public GarageType Type = GarageType.None;
    public void AnimationOpenSlotEffect()
    {
        if (m_boxOpenEffectSpine)
        {
            m_boxOpenEffectSpine.initialSkinName = Type == GarageType.Normal ? "normal" : "hero";
            m_boxOpenEffectSpine.gameObject.SetActive(true);
            m_boxOpenEffectSpine.Initialize(true);
            m_boxOpenEffectSpine.state.SetAnimation(0, "animation", false);
        }
    }

    public void AnimationAppearCarEffect()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "car_appear", false);

        if (m_appearCarEffectSpine)
        {
            m_appearCarEffectSpine.gameObject.SetActive(true);
            m_appearCarEffectSpine.Initialize(true);
            m_appearCarEffectSpine.state.SetAnimation(0, "animation", false);
        }
    }

    public void ShowCarBox(BoxType type, bool appearAnimation)
    {
        if (m_boxSpine)
        {
            m_boxSpine.gameObject.SetActive(true);
            // Skins are named from one, so the box type's enum value plus one selects the skin; a
            // value of 0 gives "1".
            m_boxSpine.initialSkinName = ((int)type + 1).ToString();
            m_boxSpine.Initialize(true);
            // Every Spine event on the box track plays the "box" sound.
            m_boxSpine.state.Event += State_Event;

            if (appearAnimation)
            {
                // The appear clip plays once and the looping idle clip is queued to follow it;
                // without the animation the box goes straight to idle.
                m_boxSpine.state.SetAnimation(0, "appear", false);
                m_boxSpine.state.AddAnimation(0, "idle", true, 0);
            }
            else
            {
                m_boxSpine.state.SetAnimation(0, "idle", true);
            }
        }
    }

    void State_Event(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "box", false);
    }

    public void onClick()
    {
        // Tapping a box opens it at once, ahead of the auto-open timer.
        if (m_carBox)
        {
            OpenCarBox();
        }
        else if (car && car.Status == CarStatus.Play)
        {
            // A racing car is called back: its status goes to Wait, GameLayer removes its track
            // object, and the return animation starts from that object's position.
            car.SetStatus(CarStatus.Wait);
            CarObject carObj = UI_Singleton<GameLayer>.Instance.OutCar(car);

            if (carObj)
            {
                UI_Singleton<DragManager>.Instance.ShowReturnAnimation(this, carObj.cacheTransform.position);
            }
            Refresh();
        }

        if (OnClick != null)
        {
            OnClick(this);
        }
    }

    public void onDragStart()
    {
        if (IsInvoking("showCarInfo"))
        {
            CancelInvoke("showCarInfo");
        }

        // A drag begins only when the long-press popup has not fired during this press, the slot
        // has a car, and that car is not in Limit status.
        if (!m_isShowCarInfo && car && car.Status != CarStatus.Limit)
        {
            if (m_carSprite)
            {
                Color color = m_carSprite.color;
                color.a = 0.6f;
                m_carSprite.color = color;
            }

            UI_Singleton<DragManager>.Instance.ShowDragObject(this);
        }
    }

    public void onPress()
    {
        m_isShowCarInfo = false;
        Debug.Log("OnPress");
        // The info popup opens if the press lasts one second; onRelease and onDragStart cancel it
        // before then.
        Invoke("showCarInfo", 1);
    }

    public void onRelease()
    {
        Debug.Log("onRelease");

        if (IsInvoking("showCarInfo"))
        {
            CancelInvoke("showCarInfo");
        }
    }

    void showCarInfo()
    {
        if (IsInvoking("showCarInfo"))
        {
            CancelInvoke("showCarInfo");
        }

        // Set even when no popup opens, so a drag that follows a long press on any car is still
        // blocked.
        m_isShowCarInfo = true;

        // Only rare garage cars open the info popup.
        if (car && car.Data.Type == GarageType.Rare)
        {
            CarInfoPopupData data = new CarInfoPopupData(car);
            PopupUI.ShowPopup(PopupType.CarInfoPopup, data);
        }
    }
}
