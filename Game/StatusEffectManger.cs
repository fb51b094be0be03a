/*
 * Plays two status overlays: a speed-up Spine animation with sounds, and a quick-merge banner that
 * hides itself after two seconds.
 */
using Spine.Unity;
using UnityEngine;


public class StatusEffectManger : UI_Singleton<StatusEffectManger>
{
    public SkeletonAnimation m_speedUpEffectSpine;
    public GameObject m_quickMergeStartObject;

    private bool isView = false;

    /// <summary>
    /// Runs only with effects enabled. The handlers are attached again on each call; the Spine
    /// event plays a second sound, and completion hides the object.
    /// </summary>
    public void ShowSpeedUpEffect()
    {
        if (DH_Singleton<MRUser>.Instance.EffectEnabled)
        {
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "speedup", false);

            if (m_speedUpEffectSpine)
            {
                m_speedUpEffectSpine.gameObject.SetActive(true);
                m_speedUpEffectSpine.Initialize(true);
                m_speedUpEffectSpine.state.SetAnimation(0, "animation", false);
                m_speedUpEffectSpine.state.Event += State_Event;
                m_speedUpEffectSpine.state.Complete += State_Complete;
            }
        }
    }

    private void State_Event(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "speed", false);
    }

    private void State_Complete(Spine.TrackEntry trackEntry)
    {
        if (m_speedUpEffectSpine)
        {
            m_speedUpEffectSpine.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// isView limits the sound and activation to the first call while the banner is shown. Each
    /// call queues another hide in 2 s. The first hide to fire cancels the rest, so the banner
    /// closes 2 s after the earliest queued call.
    /// </summary>
    public void ShowQuickMergeStart()
    {
        if (!isView)
        {
            isView = true;
            if (m_quickMergeStartObject) m_quickMergeStartObject.SetActive(true);

            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "merge_start", false);
        }

        Invoke("HideQuickMergeStart", 2.0f);
    }

    public void HideQuickMergeStart()
    {
        if (IsInvoking("HideQuickMergeStart"))
        {
            CancelInvoke("HideQuickMergeStart");
        }

        if (m_quickMergeStartObject) m_quickMergeStartObject.SetActive(false);

        isView = false;
    }
}
