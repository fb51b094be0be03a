/*
 * Supplies random numbers from a WELL512-style generator whose 16-word state is held in static
 * fields shared by every caller. WELLINIT only picks a random starting index and leaves the
 * existing state words as they are.
 */
namespace SGuard
{
	public class WellRng
	{
		//----------------------------
		// Member values
		//----------------------------
		private const int WELLRNG512_TB_NUM = 16;

		private static uint[]			_state = { 414664567u, 2282248934u, 4279200368u, 1711684554u, 2405801727u, 4167216745u, 1634467795u, 376229701u, 3608007406u, 1308918612u, 956543938u, 2808555105u, 1231636301u, 1047427035u, 2932959818u, 3654703836u };
		private static uint				_index = 0;


		//----------------------------
		// Initialize random seed
		//----------------------------
		public static void WELLINIT()
		{
			var random	= new System.Random();
			_index		= (uint)random.Next( 0, WELLRNG512_TB_NUM );
		}


		//----------------------------
		// Generate random number
		//----------------------------
		public static uint WELLRNG512()
		{
			uint cState_i				= _state[ _index ];
			// Masking with 0x0F wraps indexes around the 16 state words; for example, at index 5
			// this reads word 2, since 18 & 15 is 2, and word 14 below.
			uint cState_m13				= _state[ ( ( _index + 13 ) & 0x0F ) ];

			uint z0						= cState_i ^ cState_m13 ^ ( cState_i << 16 ) ^ ( cState_m13 << 15 );
			uint cState_m9				= _state[ ( ( _index + 9 ) & 0x0F ) ];

			uint z1						= ( cState_m9 ^ ( cState_m9 >> 11 ) );
			cState_i					= _state[ _index ]	= ( z0 ^ z1 );

			uint z2						= cState_i ^ ( ( cState_i << 5 ) & 0xDA442D20 );

			// Adding 15 and masking moves the index back by one, so index 0 becomes 15. The word
			// at the new index is overwritten and returned.
			_index						= ( _index + 15 ) & 0x0F;
			cState_i					= _state[ _index ];

			_state[ _index ]			= cState_i ^ z0 ^ z2 ^ ( cState_i << 2 ) ^ ( z0 << 18 ) ^ ( z1 << 28 );
			return _state[ _index ];
		}
	}
}
