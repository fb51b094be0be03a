/*
 * At start, pins the object's local y to the top edge, center or bottom edge of the UI root's
 * manual height. On narrow iPhone screens it adds an inset.
 */
using UnityEngine;

public class dhVerticalAnchor : RHMonoBehaviour 
{
	public enum Side
	{
		Top, // 천장
 
		Center,
		  
		Bottom, // 바닥
	}
	
	public Side side;

	void Start()
	{
		Set();
	}

	void Set()
	{
		float banner = 0;

		//iOS에서만 배너를 얻어옴
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Vector2 screenSize = NGUITools.screenSize;

			// A ratio under 0.5 is a screen more than twice as tall as wide; both edges then move
			// 45 units inward.
			if (screenSize.x / screenSize.y < 0.5f)
			{
				banner = -45f;
			}
		}

		Vector3 tempPos = cacheTransform.localPosition;

		switch(side)
		{
			case Side.Top:
			{
				tempPos.y = UI_Singleton<UIManager>.Instance.uiRoot.manualHeight * 0.5f + banner;
				break;
			}
			case Side.Center:
			{
				tempPos.y = 0f;
				break;
			}
			case Side.Bottom:
			{
				tempPos.y = (UI_Singleton<UIManager>.Instance.uiRoot.manualHeight * 0.5f + banner) * -1f;
				break;
			}
		}

		cacheTransform.localPosition = tempPos;
	}
}
