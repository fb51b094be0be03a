/*
 * At Start, requests the GameObject named AtlasName. If the callback gets one with a UIAtlas, it
 * adds a UISprite using that atlas and Depth, sized to Size, or pixel-perfect when Size is zero.
 */
using UnityEngine;

public class UISpriteExt : MonoBehaviour
{
	public string AtlasName;
	public Vector2 Size;
	public int Depth;
	
	// Use this for initialization
	void Start ()
	{
		if (!string.IsNullOrEmpty (AtlasName)) {
			AssetBundleExt.LoadAsset<GameObject> (AtlasName, go => {
				if (go == null)
					return;
				UIAtlas atlas = go.GetComponent<UIAtlas> ();
				if (atlas == null)
					return;
				UISprite sprite = gameObject.AddComponent<UISprite> ();
				sprite.atlas = atlas;
				sprite.depth = Depth;
				if (Size != Vector2.zero) {
					sprite.width = (int)Size.x;
					sprite.height = (int)Size.y;
				} else {
					sprite.MakePixelPerfect ();
				}
			});
		}
	}
}
