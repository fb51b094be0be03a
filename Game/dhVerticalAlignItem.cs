/*
 * Carries the height that dhVerticalAlignTools uses when stacking items.
 */
using UnityEngine;

public class dhVerticalAlignItem : RHMonoBehaviour
{
	public float Height;
}
