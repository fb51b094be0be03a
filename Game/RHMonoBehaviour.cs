/*
 * Base component that fetches its own Transform and GameObject on first access and caches them. It
 * fetches again whenever the cached reference is unset or refers to a destroyed object, because
 * Unity's object-to-bool test is false in both cases. Subclasses can replace either cache through
 * the protected setters.
 */
using UnityEngine;

public class RHMonoBehaviour : MonoBehaviour
{

    protected Transform m_cacheTransform;
    public Transform cacheTransform
    {
        get
        {
            if (!m_cacheTransform)
            {
                m_cacheTransform = transform;
            }
            return m_cacheTransform;
        }
        protected set
        {
            m_cacheTransform = value;
        }
    }

    protected GameObject m_cacheGameObject;

    public GameObject cacheGameObject
    {
        get
        {
            if (!m_cacheGameObject)
            {
                m_cacheGameObject = gameObject;
            }
            return m_cacheGameObject;
        }
        protected set
        {
            m_cacheGameObject = value;
        }
    }
}
