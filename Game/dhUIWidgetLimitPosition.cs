/*
 * Scrolls the object sideways by drag with inertia and keeps local x between minX and maxX. While
 * pressed, each drag delta is applied once and kept as a fling speed. That speed fades when the
 * finger pauses. On release, the fling speed is applied every frame and slowed by
 * m_decelerateSpeed per second until it reaches zero.
 */
using UnityEngine;

public class dhUIWidgetLimitPosition : MonoBehaviour 
{
	public float minX = -1280;
	public float maxX;

	Vector2 m_moveSpeed = Vector2.zero;
	Vector3 m_springMoveSpeed = Vector3.one;
	float m_decelerateSpeed = 50f;

	Transform m_cachedTransform;
	public Transform cachedTransform
	{
		get
		{
			if (m_cachedTransform == null)
			{
				m_cachedTransform = transform;
			}
			
			return m_cachedTransform;
		}
	}

	bool isPressed = false;

	private void Update()
	{
		if (isPressed)
		{
			// Little motion while held means the finger paused, so the stored fling speed decays
			// instead of being refreshed.
			if(Vector3.Magnitude(m_moveSpeed) < 0.1f)
			{
				if (Mathf.Sign(m_springMoveSpeed.x) > 0)
				{
					m_springMoveSpeed.x = Mathf.Max(0, m_springMoveSpeed.x - (m_decelerateSpeed * Time.deltaTime));
				}
				else
				{
					m_springMoveSpeed.x = Mathf.Min(0, m_springMoveSpeed.x + (m_decelerateSpeed * Time.deltaTime));
				}
				
				if (Mathf.Sign(m_springMoveSpeed.y) > 0)
				{
					m_springMoveSpeed.y = Mathf.Max(0, m_springMoveSpeed.y - (m_decelerateSpeed * Time.deltaTime));
				}
				else
				{
					m_springMoveSpeed.y = Mathf.Min(0, m_springMoveSpeed.y + (m_decelerateSpeed * Time.deltaTime));
				}
			}
			else
			{
                m_springMoveSpeed = m_moveSpeed;
			}
		}
		else
		{
			// Each component steps toward zero by m_decelerateSpeed × deltaTime and stops there. A
			// speed of 10 at 60 fps loses about 0.83 per frame and stops in about 12 frames.
			if (Mathf.Sign(m_moveSpeed.x) > 0)
			{
				m_moveSpeed.x = Mathf.Max(0, m_moveSpeed.x - (m_decelerateSpeed * Time.deltaTime));
			}
			else
			{
				m_moveSpeed.x = Mathf.Min(0, m_moveSpeed.x + (m_decelerateSpeed * Time.deltaTime));
			}
			
			if (Mathf.Sign(m_moveSpeed.y) > 0)
			{
				m_moveSpeed.y = Mathf.Max(0, m_moveSpeed.y - (m_decelerateSpeed * Time.deltaTime));
			}
			else
			{
				m_moveSpeed.y = Mathf.Min(0, m_moveSpeed.y + (m_decelerateSpeed * Time.deltaTime));
			}
		}

		
		// Only x moves, clamped to minX..maxX; with the field defaults, that range is -1280..0.
		cachedTransform.localPosition = new Vector3(Mathf.Clamp(cachedTransform.localPosition.x + m_moveSpeed.x, minX, maxX), cachedTransform.localPosition.y, cachedTransform.localPosition.z);

		if (isPressed)
		{
			// Clearing here makes each drag delta apply once, until the next OnDrag sets a new
			// one.
			m_moveSpeed = Vector2.zero;
		}
	}

	void OnPress(bool isPressed)
	{
		if (isPressed == false)
		{
			m_moveSpeed = m_springMoveSpeed;
		}
		else
		{
			m_springMoveSpeed = Vector3.zero;
		}

		this.isPressed = isPressed;
	}

    void OnDrag(Vector2 delta)
	{
		// A drag delta of 10 moves local x by 8.
		m_moveSpeed = delta * 0.8f;
	}
}
