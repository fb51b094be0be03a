/*
 * One poolable effect combining optional tweens, a Spine animation and a particle system. Show
 * marks it Play and restarts every part, while Hide sets the Cache status that TrackEffectManger
 * looks for when reusing, deactivates it and notifies OnHide.
 */
using System;
using UnityEngine;

public class TrackEffectObject : RHMonoBehaviour
{
    public CommonStatus status = CommonStatus.Cache;

    public TrackEffectType Type = TrackEffectType.None;
    public VAnchor VAnchor = VAnchor.Bottom;
    [Header("Spine")]
    public Spine.Unity.SkeletonAnimation m_spine;
    public string m_animationName = "animation";
    public bool SpineLoop;

    [Header("Tween")]
    public UITweener[] m_tweeners;

    [Header("Particle")]
    public ParticleSystem m_particle;

    [HideInInspector]
    public Action<TrackEffectObject> OnHide;

    public void Show(Vector3 pt)
    {
        cacheTransform.position = pt;
        Show();
    }

    public void Show()
    {
        status = CommonStatus.Play;

        for(int i=0; i<m_tweeners.Length; ++i)
        {
            m_tweeners[i].ResetToBeginning();
            m_tweeners[i].PlayForward();
        }
        
        cacheGameObject.SetActive(true);
      
        if (m_spine)
        {
            m_spine.Initialize(true);

            m_spine.state.SetAnimation(0, m_animationName, SpineLoop);

            // Only a non-looping animation hides itself on completion; a looping one with no
            // particle stays visible until Hide is called.
            if (!SpineLoop)
            {
                m_spine.state.Complete += State_Complete;
            }
        }

        if (m_particle)
        {
            m_particle.Play();
            // Hide is scheduled after one particle cycle, and Hide cancels that schedule if it is
            // called earlier.
            Invoke("_hide", m_particle.duration);
        }
    }

    void _hide()
    {
        Hide(false);
    }

    public void Hide(bool clear = false)
    {
        if (IsInvoking("_hide"))
        {
            CancelInvoke("_hide");
        }
        status = CommonStatus.Cache;
        cacheGameObject.SetActive(false);

        // Passing clear as true hides the effect without notifying OnHide.
        if (!clear && OnHide != null) OnHide(this);
    }

    private void State_Complete(Spine.TrackEntry trackEntry)
    {
        Hide(false);
    }
}
