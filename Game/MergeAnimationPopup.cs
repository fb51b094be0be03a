/*
 * Popup that plays a merge sequence. Setup plays a start sound, loads the car's merge skeleton,
 * slides the popup in with the position tween, and fills the labels with the car's id minus one
 * and its id. The first FinishedTweenPosition call starts the Spine animation, whose named events
 * trigger sounds. Its "end" event slides the popup 700 units right, and the next
 * FinishedTweenPosition call hides it.
 */
using UnityEngine;
using Spine.Unity;
using Spine;


public class MergeAnimationPopup : PopupUI
{
    public UILabel m_preLevelLabel;
    public UILabel m_currentLevelLabel;
    public SkeletonAnimation m_spine;
    public TweenPosition m_tweenPosition;
    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, System.Object param = null)
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "merge_start", false);

        MergeAnimationPopupData data = popupData as MergeAnimationPopupData;
        if (data != null && data.car != null)
        {
            if (m_spine != null)
            {
                // The skeleton path comes from the car's MergeSpineModel, as
                // Merge/{model}/skeleton_SkeletonData; Initialize(true) rebuilds the skeleton from
                // the new asset before the event handler is attached to its state.
                m_spine.skeletonDataAsset = ResourcesManager.LoadAsset<SkeletonDataAsset>(AssetManager.AssetBundleType.None, string.Format("Merge/{0}/skeleton_SkeletonData", data.car.Data.MergeSpineModel));
                m_spine.Initialize(true);
                m_spine.state.Event += State_Event;
            }

            if (m_tweenPosition != null)
            {
                m_tweenPosition.PlayForward();
            }

            if (m_preLevelLabel != null)
            {
                // A car with id 5 shows 4 here and 5 in the current label.
                m_preLevelLabel.text = string.Format("{0}", data.car.Data.id - 1);
            }

            if (m_currentLevelLabel != null)
            {
                m_currentLevelLabel.text = string.Format("{0}", data.car.Data.id);
            }
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    private void State_Event(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.ToString().Equals("sound_1"))
        {
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "wheel_out", false);
        }
        else if (e.ToString().Equals("sound_2"))
        {
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "box", false);
        }
        else if (e.ToString().Equals("sound_3"))
        {
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "merge_result", false);
        }
        else if (e.ToString().Equals("end"))
        {
            if (m_tweenPosition != null)
            {
                // Starting from the current position lets the exit slide continue from where the
                // entrance tween left the popup.
                m_tweenPosition.from = m_tweenPosition.cachedTransform.localPosition;
                m_tweenPosition.to = m_tweenPosition.from + new Vector3(700, 0);
                m_tweenPosition.ResetToBeginning();
                m_tweenPosition.PlayForward();
            }
        }
    }

    /// <summary>
    /// True until the first FinishedTweenPosition call, which starts the animation; later calls
    /// hide the popup instead.
    /// </summary>
    private bool isFrist = true;
    public void FinishedTweenPosition()
    {
        if (isFrist)
        {
            isFrist = false;

            if (m_spine != null)
            {
                m_spine.state.SetAnimation(0, "animation", false);
            }
        }
        else
        {
            HideUI();
        }
    }
}
