/*
 * Gives a typed interface to the scrambled storage in CSecureVarBase. Set turns the value into its
 * BitConverter bytes, and SetValue keeps the first type-size bytes. Get reads those bytes back
 * into a zeroed 8-byte buffer, chooses a BitConverter decoder by type size, and converts the
 * result to T with Convert.ChangeType. Initialize must run before either call, and both
 * constructors run it.
 */
using System;

namespace SGuard
{
    public class CSecureVar<T> : CSecureVarBase where T : IConvertible
    {
        //-------------------------------------
        // Constructors
        //-------------------------------------
        public CSecureVar()
        {
            Initialize( typeof( T ) );
        }


		/// <summary>
		/// Stores value right after Initialize, which replaces the zero that initialization wrote.
		/// </summary>
		public CSecureVar(T value)
		{
			Initialize(typeof(T));

			Set(value);
		}


		//-------------------------------------
		// Change to T struct from byte array
		//-------------------------------------
		public T ConvertBool(byte[] acBuff)
		{
			return (T)Convert.ChangeType( BitConverter.ToBoolean( acBuff, 0 ), typeof( T ) );
		}


		public T ConvertDouble(byte[] acBuff)
		{
			return (T)Convert.ChangeType( BitConverter.ToDouble( acBuff, 0 ), typeof( T ) );
		}


		public T ConvertFloat(byte[] acBuff)
		{
			return (T)Convert.ChangeType( BitConverter.ToSingle( acBuff, 0 ), typeof( T ) );
		}


		public T ConvertInt16(byte[] acBuff)
		{
			if( typeof( T ).Equals( typeof( char ) ) )
				return (T)Convert.ChangeType( BitConverter.ToUInt16( acBuff, 0 ), typeof( T ) );
			return (T)Convert.ChangeType( BitConverter.ToInt16( acBuff, 0 ), typeof( T ) );
		}


		public T ConvertInt32(byte[] acBuff)
		{
			if( typeof( T ).Equals( typeof( uint ) ) )
				return (T)Convert.ChangeType( BitConverter.ToUInt32( acBuff, 0 ), typeof( T ) );
			return (T)Convert.ChangeType( BitConverter.ToInt32( acBuff, 0 ), typeof( T ) );
		}


		public T ConvertInt64(byte[] acBuff)
		{
			if( typeof( T ).Equals( typeof( ulong ) ) )
				return (T)Convert.ChangeType( BitConverter.ToUInt64( acBuff, 0 ), typeof( T ) );
			return (T)Convert.ChangeType( BitConverter.ToInt64( acBuff, 0 ), typeof( T ) );
		}


		//-------------------------------------
		// Get value
		//-------------------------------------
		public T Get()
		{
			// GetValue fills only the first m_nTypeSize bytes, so the rest stay zero and a wider
			// decoder reads a zero-extended value; for example, a byte of 200 becomes C8 00, which
			// ToInt16 reads as 200.
			byte[] acBuff = new byte[ 8 ];
			GetValue( acBuff, acBuff.Length );

			switch( m_nTypeSize )
			{
				case 1:
					if( typeof( T ).Equals( typeof( bool ) ) )
					{
						return ConvertBool( acBuff );
					}
					else
					{
						// for single byte
						if( typeof( T ).Equals( typeof( sbyte ) ) )
							return (T)Convert.ChangeType( (sbyte)acBuff[ 0 ], typeof( T ) );
						return ConvertInt16( acBuff );
					}
				case 2:

					// for short & char
					return ConvertInt16( acBuff );

				case 4:
					if( typeof( T ).Equals( typeof( float ) ) )
					{
						return ConvertFloat( acBuff );
					}
					else
					{
						// for int
						return ConvertInt32( acBuff );
					}

				case 8:
					if( typeof( T ).Equals( typeof( double ) ) )
					{
						return ConvertDouble( acBuff );
					}
					else
					{
						// for long
						return ConvertInt64( acBuff );
					}

				default:

					// for structure type
					return ConvertInt64( acBuff );
			}
		}


		//-------------------------------------
		// Set value
		//-------------------------------------
		public bool Set(T value)
		{
			// A type wider than 8 bytes cannot fit the 8-byte slots, so nothing is stored and
			// false is returned.
			if( m_nTypeSize > 8 )
				return false;

			byte[] acBuff;

			// Integers are widened to 64 bits first. For an int of -1 all eight bytes are 0xFF, only
			// the first four are kept, and ToInt32 reads them back as -1.
			if( typeof( T ).Equals( typeof( float ) ) )
			{
				// for float 
				acBuff = BitConverter.GetBytes( Convert.ToSingle( value ) );
			}
			else if( typeof( T ).Equals( typeof( double ) ) )
			{
				// for double 
				acBuff = BitConverter.GetBytes( Convert.ToDouble( value ) );
			}
			else
			{
				// for integer 
				if( typeof( T ).Equals( typeof( ulong ) ) )
					acBuff = BitConverter.GetBytes( Convert.ToUInt64( value ) );
				else
					acBuff = BitConverter.GetBytes( Convert.ToInt64( value ) );
			}

			return SetValue( acBuff, acBuff.Length );
		}
	}
}
