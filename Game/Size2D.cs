/*
 * Width and height, with an inclusive test of whether a point lies in the rectangle from the
 * origin.
 */
using UnityEngine;

public class Size2D : Nullable
{
	public float width;
	public float height;

	public Size2D(float width, float height)
	{
		this.width = width;
		this.height = height;
	}

	public bool Comprise(Vector3 pt)
	{
		if (0 <= pt.x && 0 <= pt.y && width >= pt.x && height >= pt.y)
			return true;
		return false;
	}
}
