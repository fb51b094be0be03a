/*
 * Once at Start, sets the object's world x to the left edge, centre or right edge of the main
 * orthographic camera's view width, measured from world x 0, and keeps y and z.
 */
using UnityEngine;

public class dhHorizontalAnchor : RHMonoBehaviour {
	public enum Side
	{
		Left,
		Center,
		Right
	}
	public Side side;
	float width, height;
	
	void Start () {
		height = 2f * Camera.main.orthographicSize;
		width = height * Camera.main.aspect;
		
		Set ();
	}
	
	void Set()
	{
		Vector3 v = cacheTransform.position;
		switch (side) {
		case Side.Left:
			v.x = width * -.5f;
			break;
		case Side.Center:
			v.x = 0;
			break;
		case Side.Right:
			v.x = width * .5f;
			break;
		}
		
		cacheTransform.position = v;
	}
}
