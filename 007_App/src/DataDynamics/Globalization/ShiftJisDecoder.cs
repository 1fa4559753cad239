using System;

namespace DataDynamics.Globalization
{
	public partial class ShiftJisDecoder
	{
		public static readonly string WebName;
		public static readonly string IsoName;
		public static readonly int MaxBytesPerChar;

		private static readonly System.Collections.Hashtable codeTable = App.Text.FrameworkCodePage.Decoding(932);
		/// <summary>
		/// Decodes bytes[byteIndex..byteIndex+byteCount) into chars from charIndex and returns the
		/// number of chars written; it returns -1 when byteCount is zero.
		/// </summary>
		public static int GetChars( Byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex )
		{
			if( bytes == null || chars == null )
				throw new ArgumentNullException( (chars != null) ? "bytes" : "chars" );
			if( byteIndex < 0 || byteCount < 0 || byteIndex > bytes.Length )
				throw new ArgumentOutOfRangeException( (byteIndex >= 0) ? "byteCount" : "byteIndex" );

			if( byteIndex < 0 || byteIndex > bytes.Length )
				throw new ArgumentOutOfRangeException( "byteIndex is out of range" );
			if( byteCount < 0 || byteCount > bytes.Length - byteIndex )
				throw new ArgumentOutOfRangeException( "byteCount is out of range" );
			if( charIndex < 0 || charIndex > chars.Length )
				throw new ArgumentOutOfRangeException( "charIndex is out of range" );

			int charCapacity = chars.Length;
			int charPos = charIndex;

			int charCount = 0;
			while( byteCount > 0 )
			{
				int code = (int)( bytes[ byteIndex++ ] );
				byteCount--;

				charCount++;
				// Capacity is checked before each byte, so a full array throws even when the
				// remaining bytes would decode to nothing more.
				if( charPos >= charCapacity )
					throw new ArgumentException( "Not enough space in teh char array" );

				if( code < 0x20 )	// Control character - no conversion
				{
					chars[ charPos++ ] = (char)code;
					continue;
				}

				// lead byte of a double-byte character, unless it is half-width katakana
				if( code >= 0x80 )
				{
					if( code < 0xa1 || code > 0xdf )
					{
						// A lead byte that ends the input gets the replacement char written before
						// the exception is thrown.
						if( byteCount == 0 )
						{
							chars[ charPos++ ] = ShiftJisTable.ReplacementChar;
							throw new Exception(" the second byte is missing");
						}
						int trailByte = (int)( bytes[ byteIndex++ ] );
						byteCount--;

						// Lead and trail bytes combine into one table key, e.g. 0x82 and 0xA0 give
						// 0x82A0.
						code = code << 8 | trailByte;
					}
				}
				chars[ charPos++ ] = ShiftJisTable.Lookup( codeTable, code );

				if( byteCount <= 0 )
					return charCount;
			}
			return ( charCount > 0 ) ? charCount : -1;
		}
	}
}
