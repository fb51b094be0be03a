// Stands in for NGUI: the widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel), UIPanel, UIDrawCall, UIAtlas and UISpriteData.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
	public abstract float alpha { get; set; }

	// No anchors exist without scene data, so there is nothing to update.
	public void UpdateAnchors () { }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color { get; set; } = Color.white;
	public int depth { get; set; }
	public int width { get; set; }
	public int height { get; set; }

	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}

public class UIBasicSprite : UIWidget
{
	public float fillAmount { get; set; } = 1f;
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get; set; }

	public UISpriteData GetAtlasSprite ()
	{
		if (atlas == null || atlas.spriteList == null) return null;
		return atlas.spriteList.Find(s => s.name == spriteName);
	}

	/// <summary>
	/// Sets only width and height, from the sprite plus its padding, and does nothing when no
	/// sprite of that name is found; NGUI's version also rounds the widget's position and scale.
	/// </summary>
	public void MakePixelPerfect ()
	{
		UISpriteData sd = GetAtlasSprite();
		if (sd == null) return;
		width = sd.width + sd.paddingLeft + sd.paddingRight;
		height = sd.height + sd.paddingTop + sd.paddingBottom;
	}
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture { get; set; }

	/// <summary>
	/// Copies only the texture's size; NGUI's version also rounds the widget's position.
	/// </summary>
	public void MakePixelPerfect ()
	{
		if (mainTexture == null) return;
		width = mainTexture.width;
		height = mainTexture.height;
	}
}

public class UILabel : UIWidget
{
	string m_text = "";

	public string text { get { return m_text; } set { m_text = value ?? ""; } }
	public Font trueTypeFont { get; set; }
	public Vector2 printedSize { get { return NGUIText.CalculatePrintedSize(m_text); } }

	// Nothing is drawn on a screen, so no link lies under any point.
	public string GetUrlAtPosition (Vector3 worldPos) { return null; }
}

public class UIPanel : UIRect
{
	float m_alpha = 1f;

	public UIDrawCall.Clipping clipping;
	public Vector4 baseClipRegion;
	public Vector2 clipOffset { get; set; }
	public Vector2 clipSoftness { get; set; }
	public int depth { get; set; }
	public int sortingOrder { get; set; }
	public override float alpha { get { return m_alpha; } set { m_alpha = Mathf.Clamp01(value); } }

	// The clip region moved by the clip offset (x, y: centre; z, w: size).
	public Vector4 finalClipRegion
	{
		get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); }
	}
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, SoftClip }
}

public class UISpriteData
{
	public string name;
	public int width;
	public int height;
	public int paddingLeft;
	public int paddingRight;
	public int paddingTop;
	public int paddingBottom;
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public List<UISpriteData> spriteList = new List<UISpriteData>();
}
