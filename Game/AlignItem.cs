/*
 * Reports the width and height of a UI or sprite element for layout, reading the size from the
 * component that matches Type. Each size is raised to at least FixedSize and then multiplied by
 * the local scale, so FixedSize acts as a minimum.
 */
using UnityEngine;

public class AlignItem : MonoBehaviour
{
	public AlignTools alignTools;

	public enum ItemType
	{
		Sprite,
		Label,
		Collider,
		SpriteTable,
		Texture,
		Fixed,
		SpriteRenderer,
		totalCheckType,
	}

	public ItemType Type;

	private Collider m_collider;

	public Collider colliderCached
	{
		get
		{
			// Unity's overloaded null check also treats a destroyed component as missing, so the
			// lookup repeats until a collider exists.
			if (!m_collider)
			{
				m_collider = GetComponent<Collider>();
			}
			return m_collider;
		}
	}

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
		set
		{
			m_cachedTransform = value;
		}
	}

	public Vector2 FixedSize = Vector2.zero;

	public bool IsActive
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	public float Width
	{
		get
		{
			float width = 0;
			switch (this.Type)
			{
				case ItemType.Collider:
					width = gameObject.GetComponent<BoxCollider2D>().size.x;
					break;
				case ItemType.Label:
					width = gameObject.GetComponent<UILabel>().printedSize.x;
					break;
				case ItemType.Sprite:
					width = gameObject.GetComponent<UISprite>().width;
					break;
				case ItemType.SpriteTable:
					width = gameObject.GetComponent<SpriteTable>().TotalWidth;
					break;
				case ItemType.Texture:
					width = gameObject.GetComponent<UITexture>().width;
					break;
				case ItemType.Fixed:
					width = this.FixedSize.x;
					break;
				case ItemType.SpriteRenderer:
					{
						var item = gameObject.GetComponent<SpriteRenderer>();
						if (item && item.sprite && item.sprite.texture)
						{
							// Texture pixels are divided by 100, so a texture 256 pixels wide
							// gives 2.56 before scaling.
							width = item.sprite.texture.width / 100f;
						}
					}
					break;
			}
			// Example: a label printed 80 wide, with FixedSize.x 100 and scale 0.5, gives max(80,
			// 100) × 0.5 = 50. Types without a case, such as totalCheckType, start from 0 and so
			// take FixedSize.x.
			width = Mathf.Max(width, FixedSize.x);
			return width * this.transform.localScale.x;
		}
	}

	public float Height
	{
		get
		{
			float height = 0;
			// SpriteTable has no height case, so its height comes only from FixedSize.y.
			switch (this.Type)
			{
				case ItemType.Collider:
					// Uses the attached Collider's world-space bounds when one exists, otherwise
					// the BoxCollider2D size.
					height = colliderCached ? colliderCached.bounds.size.y : gameObject.GetComponent<BoxCollider2D>().size.y;
					break;
				case ItemType.Label:
					height = gameObject.GetComponent<UILabel>().printedSize.y;
					break;
				case ItemType.Sprite:
					height = gameObject.GetComponent<UISprite>().height;
					break;
				case ItemType.Texture:
					height = gameObject.GetComponent<UITexture>().height;
					break;
				case ItemType.Fixed:
					height = this.FixedSize.y;
					break;
				case ItemType.SpriteRenderer:
					{
						var item = gameObject.GetComponent<SpriteRenderer>();
						if (item && item.sprite && item.sprite.texture)
						{
							height = item.sprite.texture.height / 100f;
						}
					}
					break;
			}
			height = Mathf.Max(height, FixedSize.y);
			return height * this.transform.localScale.y;
		}
	}
}
