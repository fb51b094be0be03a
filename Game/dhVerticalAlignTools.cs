/*
 * Stacks items downward from y = 0, spacing their centers by half-heights plus interval.
 */
using System.Collections.Generic;
using UnityEngine;

public class dhVerticalAlignTools
{
	public static void Set(List<dhVerticalAlignItem> list, float interval)
	{
		float totalHeight = 0f;

		for(int i=0; i<list.Count; ++i)
		{
			if(0 < i)
			{
				// With heights 20 and 40 and interval 10, the second center lands at -40.
				totalHeight += list[i].Height * 0.5f;
			}
			
			Vector3 v = list[i].cacheTransform.localPosition;
			v.y = -totalHeight;
			list[i].cacheTransform.localPosition = v;

			totalHeight += list[i].Height * 0.5f;

			totalHeight += interval;
		}
	}
}
