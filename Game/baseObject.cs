/*
 * Base component that holds an active flag, a pause flag and a time scale for subclasses. Only the
 * time scale has a public setter, and timeScale and currentTimeScale both return that same value.
 */
using UnityEngine;

public class baseObject : MonoBehaviour
{
    protected bool m_isActive = false;
    protected bool m_isPause = false;
    private float m_timeScale = 1f;

    public bool isActive
    {
        get
        {
            return m_isActive;
        }
    }

    public bool isPause
    {
        get
        {
            return m_isPause;
        }
    }

    public float timeScale
    {
        get
        {
            return m_timeScale;
        }
    }

    public float currentTimeScale
    {
        get
        {
            return m_timeScale;
        }
    }

    public virtual void SetTimeScale(float time)
    {
        m_timeScale = time;
    }
}
