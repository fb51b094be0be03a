/*
 * Measures a model's horizontal extent and keeps a trigger CircleCollider2D matched to it. SetInfo
 * takes the size either from a Spine renderer's bounds or back from an existing collider. SetScale
 * rescales the stored size and offset and reapplies them to the collider, whose radius is 0.8
 * times the half width.
 */
using UnityEngine;

public class SkeletonRenderSize : MonoBehaviour {

	public Vector3 modelScale = Vector3.zero;
	public Vector2 modelOffset = Vector2.zero;
	public float modelHalfSize;
	
	private bool m_isflip = false;
	/// <summary>
	/// World x of the left edge, center and right edge: transform x plus the offset, minus or plus
	/// the half width.
	/// </summary>
	public float leftXPos { get { var newpos = cachedTransform.position; return newpos.x + modelOffset.x - modelHalfSize; } }
	public float rightXPos { get { var newpos = cachedTransform.position; return newpos.x + modelOffset.x + modelHalfSize; } }
	public float centerXPos { get { var newpos = cachedTransform.position; return newpos.x + modelOffset.x; } }
	private CircleCollider2D m_collider;
    protected Transform m_cachedTransform;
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

	public void SetInfo(Spine.Unity.SkeletonAnimation modelSkeleton)
	{
		modelScale.x = modelSkeleton.GetComponent<Renderer>().bounds.size.x;
		modelScale.y = modelSkeleton.GetComponent<Renderer>().bounds.size.y;
		modelScale.z = 1;
		modelHalfSize = modelScale.x / 2.0f;
		modelOffset = modelSkeleton.GetComponent<Renderer>().bounds.center - modelSkeleton.transform.position;
		// The offset is lowered by 0.1 after measuring. The collider is configured only when none
		// was cached, so later calls refresh the fields but not the collider.
		modelOffset.y -= 0.1f;
		if (m_collider == null)
		{
			m_collider = GetComponent<CircleCollider2D>();
			if (m_collider == null)
			{
				m_collider = gameObject.AddComponent<CircleCollider2D>();
				m_collider.isTrigger = true;
			}

			m_collider.offset = modelOffset;
			m_collider.radius = modelSkeleton.GetComponent<Renderer>().bounds.size.x / 2.0f * 0.8f;
		}
	}

	public void SetInfo(CircleCollider2D collider)
	{
		// Undoes the 0.8 factor: radius 0.8 gives width 2 and half width 1. Height stays as it was
		// and the collider is not cached.
		modelScale.x = collider.radius * 2 / 0.8f;
		modelScale.z = 1;
		modelHalfSize = modelScale.x / 2.0f;
		modelOffset = collider.offset;
	}
	
	public void SetScale (float scale, bool isFlip = false)
	{
		if (isFlip != m_isflip)
		{
			modelOffset.x *= -1;
		}

		// Values are multiplied in place, so calls compound: half width 1 scaled by 2 gives 2 and
		// radius 1.6, and scaling by 2 again gives 4.
		modelScale *= scale;
		modelOffset *= scale;
		modelHalfSize = modelScale.x / 2.0f;
		if (m_collider == null)
			m_collider = GetComponent<CircleCollider2D>();

		if (m_collider != null)
		{
			m_collider.offset = modelOffset;
			m_collider.radius = modelHalfSize * 0.8f;
		}
    }
}
