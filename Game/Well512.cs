/*
 * Produces pseudo-random uint values from 16 words of state shared by every caller, seeded once
 * from System.Random using the current tick count.
 */
using UnityEngine;

/// <summary>
/// 서버 부하 분산을 위해
/// 랜덤을 클라에서 생성한다
/// </summary>
public class Well512
{
	static uint[] state = new uint[16];
	static uint index = 0;

    static Well512()
    {
        System.Random rand = new System.Random((int)System.DateTime.Now.Ticks);
		for(int i = 0; i < 16; i++)
		{
			state[i] = (uint)rand.Next();
		}
    }

	internal static uint Next(int minValue, int maxValue)
	{
		return (uint)(Next() % (long)(maxValue - minValue) + minValue);
	}

	public static uint Next(uint maxValue)
	{
		// A maxValue of 0 throws DivideByZeroException.
		return Next() % maxValue;
	}

	public static uint Next()
	{
        uint a = state[index];
        uint c = state[(index+13)&15];
		uint b = a ^ c ^ (a<<16) ^ (c<<15);
		c = state[(index+9)&15];
		c ^= (c>>11);
		a = state[index] = b ^ c;
		uint d = a ^ ((a<<5)&0xda442d24U);
		// Steps the index back by one, wrapping 0 to 15.
		index = (index + 15) & 15;
		a = state[index];
		state[index] = a ^ b ^ d ^ (a<<2) ^ (b<<18) ^ (c<<28);
		return state[index];
	}
}
