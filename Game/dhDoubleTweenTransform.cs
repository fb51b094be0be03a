/*
 * Plays a two-stage tween. Play moves the object from m_startTrans to m_midTrans. The first
 * FinishedTweenPosition call waits waitTimeSec and then runs playSecond, which moves it on to
 * m_endTrans. The second call hides the object.
 */
using UnityEngine;

public class dhDoubleTweenTransform : RHMonoBehaviour
{
    public TweenTransform m_tweenTransform;
    public Transform m_startTrans;
    public Transform m_midTrans;
    public Transform m_endTrans;
    public float waitTimeSec;

    bool m_isStartAction = true;

    public void Play()
    {
        m_isStartAction = true;
        if(m_tweenTransform)
        {
            // The tween is disabled while from and to are swapped, and PlayForward enables it
            // again.
            m_tweenTransform.enabled = false;
            m_tweenTransform.from = m_startTrans;
            m_tweenTransform.to = m_midTrans;
            m_tweenTransform.ResetToBeginning();
            m_tweenTransform.PlayForward();
        }
        cacheGameObject.SetActive(true);
    }
    public void Hide()
    {
        cacheGameObject.SetActive(false);
    }
    void playSecond()
    {
        if (IsInvoking("playSecond"))
        {
            // Clears any other pending call so the second stage starts only once.
            CancelInvoke("playSecond");
        }
        
        if (m_tweenTransform)
        {
            m_tweenTransform.from = m_midTrans;
            m_tweenTransform.to = m_endTrans;
            m_tweenTransform.ResetToBeginning();
            m_tweenTransform.PlayForward();
        }
        
    }
    public void FinishedTweenPosition()
    {
        if (m_isStartAction)
        {
            m_isStartAction = false;

            Invoke("playSecond", waitTimeSec);
        }
        else
        {
            Hide();
        }
    }
}
