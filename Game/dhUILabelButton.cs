/*
 * Holds a button's UIButton, label and two sprites, and caches its Transform and GameObject on
 * first access.
 */
using UnityEngine;

public class dhUILabelButton : MonoBehaviour
{
	Transform m_cacheTransform = null;
	public Transform cacheTransform
	{
		get { 
			// The cache is refilled whenever it is empty, including after a setter stores null.
			if (!m_cacheTransform) 
			{
				m_cacheTransform = transform;
			}
			return m_cacheTransform;
		}
		protected set { m_cacheTransform = value; }
	}
	
	GameObject m_cacheGameObject = null;
	public GameObject cacheGameObject
	{
		get { 
			if (!m_cacheGameObject) 
			{
				m_cacheGameObject = gameObject;
			}
			return m_cacheGameObject;
		}
		protected set { m_cacheGameObject = value; }
	}


	public UIButton Button;
	public UILabel Label;
	public UISprite Sprite;
	public UISprite SelectSprite;
}
