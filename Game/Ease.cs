/*
 * Maps a progress value t, normally between 0 and 1, to an eased progress value. Each static
 * method is a stand-alone curve, and no state is shared between calls. Most curves give 0 at t=0
 * and 1 at t=1. Only cosIn and cosOut clamp t, so the other curves keep following their formulas
 * when t is outside 0 to 1.
 */
using UnityEngine;

public class Ease{
	private const float PI=3.14159265f;
	private const float PI2= PI * 0.5f;
	private const float EL=13.962635f;

	/// <summary>
	/// Breakpoints of the bounce curves on a 2.75 scale. Since 7.5625 is 2.75 squared, the first
	/// arc 7.5625*t*t reaches exactly 1 at t=B1. Each later arc dips to .75, .9375 or .984375 at
	/// B3, B5 or B6 and climbs back to 1 at its ends.
	/// </summary>
	private const float B1=1f/2.75f;
	private const float B2=2f/2.75f;
	private const float B3=1.5f/2.75f;
	private const float B4=2.5f/2.75f;
	private const float B5=2.25f/2.75f;
	private const float B6=2.625f/2.75f;
	
	#region Original Ease implimentation

	public static float shpocher(float t){

		// The slope is 3(2t-1)^2, so the curve rises fast, flattens to zero slope at t=0.5 and
		// rises fast again; t=0, 0.5 and 1 give 0, 0.5 and 1.
		return 4*Mathf.Pow (t,3)-6*Mathf.Pow(t,2)+3*t;
	}
	
	
	public static float linear(float t){
		return t;
	}
	

	/*=====Sinusoid=====*/
	public static float cosIn(float t){
		t=t>0f? t<1f? t: 1f:0f;
		// Follows the first quarter of a cosine, giving 1 at t=0 and 0 at t=1; cosOut mirrors it,
		// rising from 0 up to 1.
		return Mathf.Cos(PI*t/2f);
	}
	public static float cosOut(float t){
		t=t>0f? t<1f? t: 1f: 0f;
		return Mathf.Cos(PI*(1f-t)/2f);}
	

	public static float shake(float t,int i){

	// A cosine at i radians per unit of t, whose amplitude falls linearly from 1 at t=0 to 0 at
	// t=1.
	return Mathf.Cos(t*i)*(-t+1);

	}


	/*=====Ploynomial=====*/
	public static float quadIn(float t){ return t*t;}
	public static float quadOut(float t){return (-1f*t)*(t-2f);}
	public static float quadInOut(float t){
		// Two parabolas that meet at t=0.5, where both give 0.5. The pre-decrement turns t into
		// t-1, so the second half is 1-2(t-1)^2.
		return (t <= .5) ? t * t * 2 : 1 - (--t) * t * 2;}

	public static float cubeIn(float t) {return t*t*t;}

	public static float cubeOut(float t) {return 1 + (--t) * t * t;}

	public static float cubeInOut(float t) {return t <= 0.5 ? t * t * t * 4 : 1 + (--t) * t * t * 4;}

	public static float quartIn(float t) {return t*t*t*t;}

	public static float quartOut(float t) {return 1 - (--t) * t * t * t;}

	public static float quartInOut(float t) {
		// For t=0.75 the second branch sets t to -0.5, giving (1-0.0625)/2+0.5 = 0.96875.
		return t <= .5f ? t * t * t * t * 8 : (1 - (t = t * 2 - 2) * t * t * t) / 2 + .5f;}
	public static float quintIn(float t) {return t*t*t*t*t;}

	public static float quintOut(float t) {return --t * t * t * t * t + 1;}

	public static float quintInOut(float t) {
		// The condition doubles t in place, so both branches work on the doubled value, and the
		// second branch shifts it down by 2 more before taking the fifth power.
		return (t *= 2) < 1 ? t * t * t * t * t / 2 : ((t -= 2) * t * t * t * t + 2) / 2;}

	public static float sineIn(float t) {return -Mathf.Cos(PI2 * t) + 1;}

	public static float sineOut(float t) {return Mathf.Sin(PI2 * t);}

	public static float sineInOut(float t) {return -Mathf.Cos(PI * t) / 2 + .5f;}

	/*=====Bouncing======*/
	public static float bounceIn(float t) {
		t = 1 - t;
		// Mirrors bounceOut: t is flipped with 1-t and each arc is subtracted from 1, so the
		// bounces happen near the start.
		return (t < B1) ? 1-7.5625f * t * t :
			(t < B2) ? 1-(7.5625f * (t -= B3) * t + .75f) :
				(t < B4) ? 1-(7.5625f * (t -= B5) * t + .9375f): 1-(7.5625f * (t -= B6) * t + .984375f);}

	public static float bounceOut(float t) {
		 return (t < B1) ? 7.5625f * t * t :
			(t < B2) ? 7.5625f * (t -= B3) * t + .75f :
				(t < B4) ? 7.5625f * (t -= B5) * t + .9375f : 7.5625f * (t -= B6) * t + .984375f;}

	public static float bounceInOut(float t) {
		if (t < .5f)
		{
			// The first half plays the mirrored bounce on a doubled time scale and halves it. The
			// second half plays bounceOut on a doubled scale, halved and lifted by 0.5.
			t = 1 - t * 2;
			return (t < B1) ? (1 - 7.5625f * t * t) / 2
				: (t < B2) ? (1 - (7.5625f *(t -= B3) * t + .75f)) / 2
					: (t < B4) ? (1 - (7.5625f * (t -= B5) * t + .9375f)) / 2
						: (1 - (7.5625f * (t -= B6) * t + .984375f)) / 2;
		}
		t = t * 2 - 1;
		return ((t < B1) ? 7.5625f * t * t / 2 + .5f
			: (t < B2) ? (7.5625f * (t -= B3) * t + .75f) / 2 + .5f
				: (t < B4) ? (7.5625f * (t -= B5) * t + .9375f) / 2 + .5f
					: (7.5625f * (t -= B6) * t + .984375f) / 2 + .5f);}

	/*=====Circial=====*/
	public static float circIn(float t) {return -(Mathf.Sqrt(1f - t*t) - 1f);}

	public static float circOut(float t) {return Mathf.Sqrt(1f - (t-1f)*(t-1f));}

	public static float circInOut(float t) {return t <= .5f ? (Mathf.Sqrt(1f - t * t * 4f) - 1f) / -2f : (Mathf.Sqrt(1f - ((t * 2f) - 2f) * ((t * 2f) - 2f)) + 1f) / 2f;}

	/*=====Exponential=====*/
	public static float expoIn(float t) {return Mathf.Pow(2, 10f * (t - 1f));}

	public static float expoOut(float t) {return -Mathf.Pow(2f, -10f * t) + 1f;}

	public static float expoInOut(float t) {return t < .5f ? Mathf.Pow(2f, 10f * (t * 2f - 1f)) / 2f : (-Mathf.Pow(2f, -10f * (t * 2f - 1f)) + 2f) / 2f;}

	/*=====Back=====*/
	public static float backIn(float t) {return t * t * (2.70158f * t - 1.70158f);}

	/// <summary>
	/// The back curves share the form of overshootEaseOut with s=1.70158, since 2.70158 is s+1.
	/// backIn dips below 0 first, to about -0.088 at t=0.5, and backOut overshoots to about 1.088
	/// there.
	/// </summary>
	public static float backOut(float t) {return (1f - (--t) * t * (-2.70158f * t - 1.70158f));}

	public static float backInOut(float t) {
		return (t *= 2f) < 1f ? t * t * (2.70158f * t - 1.70158f) / 2f : (1f - (t -= 2f) * t * (-2.70158f * t - 1.70158f)) / 2f + 1f/2f;}

	/*=====Elastic=====*/
	public static float elasticOut(float t) {
		// The elastic curves are fixed fifth-degree polynomials whose coefficients sum to 1, so
		// each returns 0 at t=0 and 1 at t=1; here 33-106+126-67+15 = 1.
		return 33f * t*t*t*t*t + -106f * t*t*t*t + 126f * t*t*t + -67f * t*t + 15f * t;
	}

	public static float elasticIn(float t) {
		return 33f * t*t*t*t*t + -59f * t*t*t*t + 32f * t*t*t + -5f * t*t;
	}

	public static float elasticInOut(float t) {
		return 71.25f * t*t*t*t*t + -176.5f * t*t*t*t + 145.5f * t*t*t + -43f * t*t + 3.75f * t;
	}

	// INTERPOLATORS
	public static float smoothstep( float t )
	{
		// Equal to 3t^2-2t^3, whose slope is zero at both t=0 and t=1.
		return t*t*(3.0f-2.0f*t);
	}
		
	public static float overshootEaseOut( float t, float s )
	{
		// Always gives 1 at t=1; a larger s makes a deeper dip below 0 before the climb.
		return (s+1)*t*t*t - s*t*t;
	}
	
	#endregion
}
