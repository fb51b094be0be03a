/*
 * Plays a one-shot Spine summon animation for a car, tints a two-part background with the car's
 * merge colors, and closes itself when the animation finishes. SetPopupInfo loads the car's
 * skeleton, subscribes State_Event and State_Complete, and starts track 0. Spine events then
 * trigger sounds, the effect skeleton and sometimes the background tween. m_car carries the car
 * from setup to the event handler. The background tween starts at setup when the car's CollectView
 * is false, or at the effect_start event when it is true.
 */
using System;
using UnityEngine;

/// <summary>
/// 레어카 소환 애니메이션 팝업
/// </summary>
public class RareMergeAnimationPopup : PopupUI
{
    /// <summary>
    /// Spine 애니메이션
    /// </summary>
    public Spine.Unity.SkeletonAnimation m_spine;

    /// <summary>
    /// Effect Spine 애니메이션 (머지 획득 팝업 블록 이펙트)
    /// </summary>
	public Spine.Unity.SkeletonAnimation m_effectSpine;

    #region BG Color

    [Header("BG Color")]
    public UISprite m_bgTopSprite;
    public UISprite m_bgBottomSprite;
    public UITweener[] m_bgTweeners;

    #endregion

    /// <summary>
    /// Set in SetPopupInfo and read in State_Event to decide whether effect_start also starts the
    /// background tween.
    /// </summary>
    private Car m_car;

    /// <summary>
    /// 팝업 정보 설정
    /// </summary>
    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "hero_merge_start");

        RareMergeAnimationPopupData data = popupData as RareMergeAnimationPopupData;
        // If popupData is not RareMergeAnimationPopupData or has no car, none of the setup below
        // runs, but the start sound and the base setup still happen.
        if (data != null && data.car)
        {
            m_car = data.car;

            #region Spine
            if (m_spine)
            {
                m_spine.gameObject.SetActive(true);

                // With AssetBundleType.None, ResourcesManager.LoadAsset skips asset bundles and
                // falls back to a cached Resources.Load of this path, e.g. model "A" loads
                // "Merge/A/skeleton_SkeletonData".
                m_spine.skeletonDataAsset = ResourcesManager.LoadAsset<Spine.Unity.SkeletonDataAsset>(AssetManager.AssetBundleType.None, "Merge/" + data.car.Data.MergeSpineModel + "/skeleton_SkeletonData");
                m_spine.initialSkinName = data.car.Data.MergeSpineSkin;
                // Initialize(true) rebuilds the skeleton from the new data asset and skin, so it
                // must follow both assignments and come before state is used.
                m_spine.Initialize(true);
                m_spine.state.Event += State_Event;
                m_spine.state.Complete += State_Complete;
                // Loop is false, so Complete fires once when the clip ends, and State_Complete
                // then hides the popup.
                m_spine.state.SetAnimation(0, data.car.Data.MergeSpineAnimation, false);
            }
            #endregion

            #region BG Color
            if (m_bgTopSprite)
	        {
                m_bgTopSprite.color = data.car.Data.MergeColorTop;
	        }

            if (m_bgBottomSprite)
	        {
                m_bgBottomSprite.color = data.car.Data.MergeColorBottom;
	        }
            
            if (data.car && data.car.Data.CollectView == false)
            {
                startBgColorAnimation();
            }
            #endregion
        }

        // Runs even when no car data was given.
        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    /// <summary>
    /// 스파인 애니메이션 완료시 팝업 종료
    /// </summary>
    private void State_Complete(Spine.TrackEntry trackEntry)
    {
        HideUI();
    }

    /// <summary>
    /// 스파인 애니메이션 이벤트 체크. 이펙트 및 사운드 호출 처리
    /// </summary>
    private void State_Event(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        // The event's string form is compared with each known name, and unknown names do nothing;
        // sound_hit and sound_box both play box_open.
        if (e.ToString().Equals("sound_hit"))
        {
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "box_open");
        }
        else if (e.ToString().Equals("sound_iron"))
        {
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "hero_merge_iron");
        }
        else if (e.ToString().Equals("sound_result"))
        {
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "hero_merge_result");
        }
        else if (e.ToString().Equals("sound_throw"))
        {
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "hero_merge_throw");
        }
        else if (e.ToString().Equals("sound_merge_1"))
        {
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "merge_1");
        }
        else if (e.ToString().Equals("sound_wheel"))
        {
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "wheel_out");
        }
        else if (e.ToString().Equals("sound_box"))
        {
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "box_open");
        }
        else if (e.ToString().Equals("sound_thunder"))
        {
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "merge_thunder");
        }
        else if (e.ToString().Equals("effect_start"))
        {
            // Unit Effect Play
            if (m_effectSpine)
            {
                m_effectSpine.gameObject.SetActive(true);
                // Re-initializing before SetAnimation restarts the effect skeleton from its first
                // frame on every effect_start.
                m_effectSpine.Initialize(true);
                m_effectSpine.state.SetAnimation(0, "animation", false);
            }

            // Background Color Change
            if (m_car && m_car.Data.CollectView)
            {
                // Collection-view cars get the thunder sound and the background tween at this
                // point, because SetPopupInfo skipped the tween for them.
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "merge_thunder");
                
                startBgColorAnimation();
            }
            else
            {
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "hero_merge_result");
            }
        }
    }

    /// <summary>
    /// 배경 색상이 변경되는 에니메이션 시작
    /// </summary>
    private void startBgColorAnimation()
    {
        if (m_bgTopSprite)
        {
            // Activates both background sprites so the tweened colors are visible.
            m_bgTopSprite.cachedGameObject.SetActive(true);
        }

        if (m_bgBottomSprite)
        {
            m_bgBottomSprite.cachedGameObject.SetActive(true);
        }

        int i = 0;
        while (i < m_bgTweeners.Length)
        {
            // ResetToBeginning before PlayForward makes each tweener restart from its start value
            // even if it has already run.
            m_bgTweeners[i].ResetToBeginning();
            m_bgTweeners[i].PlayForward();

            i++;
        }
    }
}
