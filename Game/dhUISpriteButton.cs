/*
 * Keeps a UIButton and its UISprite together on one component.
 */
using UnityEngine;

public class dhUISpriteButton : MonoBehaviour 
{
	public UIButton Button;
	public UISprite Sprite;
}
