/*
 * Turns a linear progress value into an eased one for a chosen EasingType. A switch picks the in,
 * out or in-out shape, and the private Power and Sine helpers do the math. Ease adds a blend on
 * top: the sign of acceleration picks EaseIn or EaseOut, and its magnitude is the weight
 * MathHelper.Lerp uses against the linear value. EaseInOut with two types splits the range at 0.5
 * between two curves.
 */
using System;
using UnityEngine;

public static class Easing
{
    public static float Ease(double linearStep, float acceleration, EasingType type)
    {
        // Positive acceleration eases in, negative eases out, and zero keeps linearStep itself, so
        // Lerp then blends linearStep with itself.
        var start = acceleration > 0 ? EaseIn(linearStep, type) : (acceleration < 0 ? EaseOut(linearStep, type) : (float)linearStep);
        return MathHelper.Lerp(linearStep, start, Mathf.Abs(acceleration));
    }

    public static float EaseIn(double linearStep, EasingType type)
    {
        switch (type)
        {
            case EasingType.Step:
                // Step jumps from 0 to 1 at 0.5 and behaves the same in all three methods. Enum
                // values not listed in the switch throw.
                return linearStep < 0.5 ? 0 : 1;
            case EasingType.Linear:
                return (float)linearStep;
            case EasingType.Sine:
                return Sine.EaseIn(linearStep);
            case EasingType.Quadratic:
                return Power.EaseIn(linearStep, 2);
            case EasingType.Cubic:
                return Power.EaseIn(linearStep, 3);
            case EasingType.Quartic:
                return Power.EaseIn(linearStep, 4);
            case EasingType.Quintic:
                return Power.EaseIn(linearStep, 5);
            default:
                throw new ArgumentOutOfRangeException("type");
        }
    }

    public static float EaseInOut(double linearStep, EasingType type)
    {
        switch (type)
        {
            case EasingType.Step:
                return linearStep < 0.5 ? 0 : 1;
            case EasingType.Linear:
                return (float)linearStep;
            case EasingType.Sine:
                return Sine.EaseInOut(linearStep);
            case EasingType.Quadratic:
                return Power.EaseInOut(linearStep, 2);
            case EasingType.Cubic:
                return Power.EaseInOut(linearStep, 3);
            case EasingType.Quartic:
                return Power.EaseInOut(linearStep, 4);
            case EasingType.Quintic:
                return Power.EaseInOut(linearStep, 5);
            default:
                throw new ArgumentOutOfRangeException("type");
        }
    }

    public static float EaseInOut(double linearStep, EasingType easeInType, EasingType easeOutType)
    {
        // Each half calls the single-type EaseInOut. For Linear and every Power curve that gives
        // 0.5 at linearStep 0.5, so the two halves meet there.
        return linearStep < 0.5
            ?
            EaseInOut(linearStep, easeInType)
            :
            EaseInOut(linearStep, easeOutType);
    }

    public static float EaseOut(double linearStep, EasingType type)
    {
        switch (type)
        {
            case EasingType.Step:
                return linearStep < 0.5 ? 0 : 1;
            case EasingType.Linear:
                return (float)linearStep;
            case EasingType.Sine:
                return Sine.EaseOut(linearStep);
            case EasingType.Quadratic:
                return Power.EaseOut(linearStep, 2);
            case EasingType.Cubic:
                return Power.EaseOut(linearStep, 3);
            case EasingType.Quartic:
                return Power.EaseOut(linearStep, 4);
            case EasingType.Quintic:
                return Power.EaseOut(linearStep, 5);
            default:
                throw new ArgumentOutOfRangeException("type");
        }
    }

    #region Inner Classes

    private static class Power
    {
        public static float EaseIn(double s, int power)
        {
            return (float)Math.Pow(s, power);
        }

        public static float EaseInOut(double s, int power)
        {
            // Doubling s maps the first half to 0..1, which feeds a halved EaseIn. The second half
            // maps to 1..2 and is shifted back by 2 inside Math.Pow.
            s *= 2;
            int sign;
            if (s < 1)
            {
                return EaseIn(s, power) / 2;
            }
            else
            {
                // (s-2)^power is negative below 2 for odd powers only, so sign flips the even
                // case. For power 2 and linearStep 0.75, s=1.5 gives -0.5*(0.25-2) = 0.875.
                sign = power % 2 != 0 ? 1 : -1;
                return (float)(sign / 2.0 * (Math.Pow(s - 2, power) + sign * 2));
            }
        }

        public static float EaseOut(double s, int power)
        {
            // Uses the same sign trick: power 2 gives 1-(s-1)^2 and power 3 gives (s-1)^3+1, and
            // both reach 1 at s=1.
            var sign = power % 2 != 0 ? 1 : -1;
            return (float)(sign * (Math.Pow(s - 1, power) + sign));
        }
    }

    private static class Sine
    {
        public static float EaseIn(double s)
        {
            return (float)Math.Sin(s * MathHelper.HalfPi - MathHelper.HalfPi) + 1;
        }

        public static float EaseInOut(double s)
        {
            return (float)(Math.Sin(s * MathHelper.Pi - MathHelper.HalfPi) + 1) / 2;
        }

        public static float EaseOut(double s)
        {
            return (float)Math.Sin(s * MathHelper.HalfPi);
        }
    }

    #endregion Inner Classes
}
