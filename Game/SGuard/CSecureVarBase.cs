/*
 * Keeps one value scrambled across 20 byte slots. Each write XORs the bytes with a random
 * per-instance key into a newly chosen slot, then restores the previous slot to its random filler,
 * so the real bytes move around in memory. A read finds the active slot and XORs the key back out.
 * Writes also keep a copy under a second key, and while NotifyEvent is enabled reads compare
 * against that copy.
 */
using System;
using System.Runtime.InteropServices;


namespace SGuard
{
    public class CSecureVarBase
    {
		//-------------------------------------
		// Members
		//-------------------------------------
		protected DATA_STRG[]			m_pstStrg;

		public int						m_nDataType;
		protected int					m_nTypeSize;

		protected int					m_nActiveIndex;
		protected int					m_nOldIndex;

		protected byte []				m_abyDataXorKey;

		protected byte []				m_acVerifyStorage;          // for verification
		protected byte					m_byVerifXorKey;            // XOR


		protected WellRng m_WellRng;


		//-------------------------------------
		// Initialize member variables
		//-------------------------------------
		protected bool AllocMem()
		{
			// Allocate alloc
			m_pstStrg = new DATA_STRG[ 20 ];
			for( int i = 0; i < 20; i++ )
			{
				m_pstStrg[ i ].acStorage = new byte[ 8 ];
				m_pstStrg[ i ].acGarbage = new byte[ 8 ];
			}

			// Allocate verification array
			m_acVerifyStorage = new byte[ 8 ];

			return true;
		}


		//-------------------------------------
		// Get index of Active variable
		//-------------------------------------
		protected int GetCurrentStrgIndex()
		{
			// Tries the cached index first; if that slot is not active, it scans for any active
			// slot and falls back to slot 0.
			if( m_pstStrg[ m_nActiveIndex ].bActive == true )
			{
				return m_nActiveIndex;
			}

			for( int i = 0; i < 20; i++ )
			{
				if( m_pstStrg[ i ].bActive == true )
					return i;
			}

			return 0;
		}


		//-------------------------------------
		// Get random number in range
		//-------------------------------------
		protected int GetRandom( int nMin, int nMax )
		{
			// The uint draw modulo the span, plus nMin, gives a value from nMin to nMax inclusive;
			// for example, GetRandom(0, 19) maps a draw of 45 to 45 % 20 = 5.
			return (int)( WellRng.WELLRNG512() % ( nMax - nMin + 1 ) + nMin );
		}


		//-------------------------------------
		// Get index of TEMP variable
		//-------------------------------------
		protected void GetStrgIndexToSave( out int nIndex, out int nOldIndex )
		{
			nIndex		= 0;
			nOldIndex	= 0;

			int nActiveIndex	= GetCurrentStrgIndex();
			int nTryCount		= 0;
			int nRandomNo		= 0;

			// Prevent locking
            while ( ( ++nTryCount ) <= 10 )
			{
				// Up to 10 draws look for a slot that is neither the current nor the previous
				// active one. If all ten fail, the last draw is kept even if it equals the current
				// slot.
				nRandomNo = GetRandom( 0, 19 ); // index range : 0 ~ 19

				if( nRandomNo != nActiveIndex && nRandomNo != m_nOldIndex )
					break;
			}

			m_nOldIndex			= nActiveIndex;

			nOldIndex			= nActiveIndex;
			nIndex				= nRandomNo;
		}


		//-------------------------------------
		// Get tick count
		//-------------------------------------
		protected int GetTickTime()
		{
			return Environment.TickCount;
		}

		
		//-------------------------------------
		// Get data value
		//-------------------------------------
		protected void GetValue( byte [] pBuff, int nBuffSize )
		{
			if( nBuffSize == 0 || m_nTypeSize > 8 || ( nBuffSize > 8 && m_nTypeSize > nBuffSize ) )
				return;

			int nCurrIndex = GetCurrentStrgIndex();

			if( NotifyEvent.bEnable == true )
			{
				if( VerifyValue( nCurrIndex ) == false )
				{
					// Callback
					NotifyEvent.NotifyFalsification();
				}
			}

			for( int i = 0; i < m_nTypeSize; i++ )
			{
				pBuff[ i ] = (byte)( m_pstStrg[ nCurrIndex ].acStorage[ i ] ^ m_abyDataXorKey[ i ] );
			}
		}


		//-------------------------------------
		// To initialize variable
		//-------------------------------------
		protected void Initialize(Type t)
		{
			WellRng.WELLINIT();

			// bool and char are sized by hand because Marshal.SizeOf reports their marshaled
			// sizes, 4 and 1 by default, rather than the sizes used here.
			if( t.Equals( typeof(bool) ) )
			{
				m_nTypeSize = 1;
			}
			else if( t.Equals( typeof(char) ) )
			{
				m_nTypeSize = 2;
			}
			else
			{
				m_nTypeSize = Marshal.SizeOf( t );
			}

			m_nActiveIndex = 0;
			m_nOldIndex    = 0;

			m_abyDataXorKey = new byte[ 8 ];

			// Generate a XOR key randomly
			for( int i = 0; i < 8; i++ )
			{
				m_abyDataXorKey[ i ] = (byte)( GetRandom( 0, 255 ) );
			}


			m_byVerifXorKey = (byte)( GetRandom( 0, 255 ) );
			

			AllocMem();
			SetMemInit( m_nTypeSize );
		}


		//-------------------------------------
		// To set integrity check value
		//-------------------------------------
		protected void SetIntegrityCheckValue(int nActiveIndex)
		{
			// The check copy matches the active slot's stored bytes only as long as those bytes
			// change through SetValue alone.
			for( int i = 0; i < m_nTypeSize; i++ )
			{
				m_acVerifyStorage[ i ] = (byte)( m_pstStrg[ nActiveIndex ].acStorage[ i ] ^ m_byVerifXorKey );
			}
		}


		//-------------------------------------
		// Initialize the buffer
		//-------------------------------------
		protected void SetMemInit( int nTypeSize )
		{
			if( m_pstStrg == null || nTypeSize > 8 )
				return;

			for( int i = 0; i < 20; i++ )
			{
				for( int k = 0; k < nTypeSize; k++ )
				{
					byte byTempVal = (byte)( GetRandom( 0, 255 ) );

					// Initialize several memory blocks randomly
					m_pstStrg[ i ].acStorage[ k ] = byTempVal;
					// Storage and filler start identical, so a slot restored from its filler looks
					// the same as a slot that was never used.
					m_pstStrg[ i ].acGarbage[ k ] = byTempVal;
				}
			}

			// default active value
			m_pstStrg[ 0 ].bActive = true;

			byte[] acBuff = new byte[ 8 ];
			// Writes an all-zero buffer, so a new variable reads as zero, false or 0.0, and the
			// value normally moves off slot 0.
			SetValue( acBuff, acBuff.Length );
		}


		//-------------------------------------
		// To set the data
		//-------------------------------------
		protected bool SetValue( byte [] pBuff, int nBuffSize )
		{
			if( nBuffSize == 0 || ( nBuffSize > 8 && m_nTypeSize > nBuffSize ) )
				return false;

			int nSaveIndex, nOldIndex;
			GetStrgIndexToSave( out nSaveIndex, out nOldIndex );

			//-------------------------------------
			// Save data value to new variable
			//-------------------------------------
			for( int i = 0; i < m_nTypeSize; i++ )
			{
				m_pstStrg[ nSaveIndex ].acStorage[ i ] = (byte)( pBuff[ i ] ^ m_abyDataXorKey[ i ] );
			}

			m_nActiveIndex							= nSaveIndex;
			m_pstStrg[ nSaveIndex ].bActive			= true;

			//-------------------------------------
			// Initialize previous variable
			// And ...  // Buffer swap by block copy
			//-------------------------------------
			if( nSaveIndex != nOldIndex )
			{
				// The old slot's real bytes are overwritten with its filler before it is marked
				// inactive, so only one slot holds the XORed value. When the save and old indexes
				// are the same, this step is skipped so the new data survives.
				Buffer.BlockCopy(
						m_pstStrg[ nOldIndex ].acGarbage,
						0,
						m_pstStrg[ nOldIndex ].acStorage,
						0,
						m_nTypeSize
				);

				m_pstStrg[ nOldIndex ].bActive = false;
			}

			//-------------------------------------
			// Verification
			//-------------------------------------
			{
				// The check copy is written on every write so it is ready once verification is enabled.
				SetIntegrityCheckValue( nSaveIndex );
			}

			return true;
		}


		//-------------------------------------
		// To compare the current offset and original value
		//-------------------------------------
		protected bool VerifyValue( int nActiveIndex )
		{
			for( int i = 0; i < m_nTypeSize; i++ )
			{
				// Re-applies the verification key to the live bytes and compares each byte with
				// the stored copy; any difference fails the check.
				byte bVal = (byte)( m_pstStrg[ nActiveIndex ].acStorage[ i ] ^ m_byVerifXorKey );
				if( bVal != m_acVerifyStorage[ i ] )
					return false;
			}

			return true;
		}
    }
}
