/*
 * Drives the drone's flight. Play tweens it from StartTrans to WaitTrans over 13 seconds, and the
 * first FinishedTweenPosition call schedules Hide one minute later. Hide tweens it from WaitTrans
 * to HideTrans over 5 seconds, and the next FinishedTweenPosition call deactivates it and sets
 * status back to Cache so DecorationManager can launch it again. Tapping the drone opens its
 * popup, whose callback ends the flight early.
 */
using UnityEngine;

public class DecorationObject : RHMonoBehaviour
{
    public Transform StartTrans;
    public Transform WaitTrans;
    public Transform HideTrans;

    public TweenPosition m_tweenPosition;

    public CommonStatus status = CommonStatus.Cache;

    public void Hide()
    {
        if (IsInvoking("Hide"))
        {
            CancelInvoke("Hide");
        }

        if (m_tweenPosition)
        {
            // Moving the transform onto each anchor and reading localPosition turns the anchors'
            // world points into the parent-local coordinates the tween uses; ResetToBeginning then
            // puts the object back at from.
            cacheTransform.position = HideTrans.TransformPoint(0, 0, 0);
            m_tweenPosition.to = cacheTransform.localPosition;

            cacheTransform.position = WaitTrans.TransformPoint(0, 0, 0);
            m_tweenPosition.from = cacheTransform.localPosition;
            m_tweenPosition.duration = 5f;
            m_tweenPosition.ResetToBeginning();
            m_tweenPosition.PlayForward();
        }
    }

    /// <summary>
    /// Tells FinishedTweenPosition whether the tween that just ended was the arrival at WaitTrans
    /// or the exit to HideTrans.
    /// </summary>
    bool m_isHide = false;
    public void Play()
    {
        status = CommonStatus.Play;
        m_isHide = false;

        if (m_tweenPosition)
        {
            cacheTransform.position = WaitTrans.TransformPoint(0, 0, 0);
            m_tweenPosition.to = cacheTransform.localPosition;

            cacheTransform.position = StartTrans.TransformPoint(0, 0, 0);
            m_tweenPosition.from = cacheTransform.localPosition;
            m_tweenPosition.duration = 13;
            m_tweenPosition.ResetToBeginning();
            m_tweenPosition.PlayForward();
        }

        cacheGameObject.SetActive(true);
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "drone", true);
    }

    public void FinishedTweenPosition()
    {
        if (!m_isHide)
        {
            Invoke("Hide", 1 * 60);
            m_isHide = true;
        }
        else
        {
            status = CommonStatus.Cache;
            cacheGameObject.SetActive(false);
            SoundManager.instance.StopSound(SoundManager.SoundType.effect, "drone");
        }
    }

    public void onClick()
    {
        SoundManager.instance.StopSound(SoundManager.SoundType.effect, "drone");
        PopupUI.ShowPopup(PopupType.DronePopup, null, () =>
        {
            // Cancels the pending Hide before the drone is cached, then counts the tap toward
            // quests and achievements.
            if (IsInvoking("Hide"))
            {
                CancelInvoke("Hide");
            }

            status = CommonStatus.Cache;
            cacheGameObject.SetActive(false);

            DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.DroneTouch, 1);
            DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.DroneTouch, 1);
        }, null, true);
    }
}
