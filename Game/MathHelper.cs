/*
 * Float π constants and an unclamped lerp computed in double: Lerp(2, 10, 0.25) returns 4.
 */
using System;
using UnityEngine;

public static class MathHelper
{
	public const float Pi = (float)Math.PI;
	public const float HalfPi = Pi * 0.5f;

    public static float Lerp(double from, double to, double step)
    {
        float result = (float)((to - from) * step + from);
        return result;
    }
}
