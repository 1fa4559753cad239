/*
 * Converts text made of hex digit pairs into bytes, returned either as an array or as a memory
 * stream rewound to its start. Both methods fill a shared 256-entry lookup table on first use,
 * then read the text two digits at a time. Tab, newline, carriage return and space between pairs
 * are skipped. Any other non-digit ends the scan early, and a pair that is cut short or has a bad
 * second digit makes the whole result null.
 */
namespace DataDynamics.Utility {
	using System.IO;

	internal class HexCodec
	{
		private static bool initialized = false;
		/// <summary>
		/// Indexed by character code, it holds a digit value from 0 to 15, with 0xFF marking a
		/// non-digit.
		/// </summary>
		private static int[] hexValues = new int[256];

		private static void InitTable()
		{
			int i;
			for( i = 0; i < 256; i++ )
				hexValues[ i ] = 0xff;

			for( i = '0'; i <= '9'; i++ )
				hexValues[ i ] = 0+ i - '0';
			for( i = 'a'; i <= 'f'; i++ )
				hexValues[ i ] = 0xa + ( i - 'a' );
			for( i = 'A'; i <= 'F'; i++ )
				hexValues[ i ] = 0xa + ( i - 'A' );
		}

		public static byte[] HexToBytes(string buffer)
		{
			if( initialized == false )
			{
				InitTable();
				initialized = true;
			}

			// The array is sized as if every character were a digit, so skipped whitespace or an
			// early stop leaves the unused tail as zero bytes.
			byte[]			data = new byte[buffer.Length/2];
			
			byte b, b1;
			int			len = 0, i = 0, i2, length;
			bool		stop = false;

			length = buffer.Length;
			while( i < length && !stop )
			{
				b = (byte)buffer[ i ];
				b1 = (byte)hexValues[ b ];
				if( b1 == 0xFF )
				{
					switch( b )
					{
					case (int)'\t':
					case (int)'\n':
					case (int)'\r':
					case (int)' ':
						i++;
						break;

					default:
						stop = true;
						break;
					}
					continue;
				}

				// For example, "3F" gives 3 shifted to 0x30, plus 0xF, which makes 0x3F.
				b1 <<= 4;
				// A first digit that is the last character leaves the pair incomplete, so the
				// result is null.
				if( ++i >= length )
					return null;
				b = (byte)buffer[ i ];
				i2 = hexValues[ b ];
				if( i2 == 0xFF )
					return null;
				b1 += (byte)i2;

				data[ len++ ] = b1;

				i++;
			}

			return data;
		}

		public static MemoryStream HexToStream(string buffer)
		{
			if( initialized == false )
			{
				InitTable();
				initialized = true;
			}

			MemoryStream		stm = new MemoryStream();
			
			byte b, b1;
			int			i = 0, i2, length;
			bool		stop = false;

			length = buffer.Length;
			while( i < length && !stop )
			{
				b = (byte)buffer[i];
				b1 = (byte)hexValues[ b ];
				if( b1 == 0xFF )
				{
					switch( b )
					{
					case (int)'\t':
					case (int)'\n':
					case (int)'\r':
					case (int)' ':
						i++;
						break;

					default:
						stop = true;
						break;
					}
					continue;
				}

				b1 <<= 4;
				if( ++i >= length )
					return null;
				b = (byte)buffer[ i ];
				i2 = hexValues[ b ];
				if( i2 == 0xFF )
					return null;
				b1 += (byte)i2;

				stm.WriteByte(b1);
				i++;
			}
			// The stream is rewound so callers read from the first decoded byte.
			stm.Seek(0, SeekOrigin.Begin);
			return stm;
		}
	}
}
