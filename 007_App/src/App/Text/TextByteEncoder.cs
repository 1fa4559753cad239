/*
 * Converts characters to bytes through a Unicode range map. Each character is looked up in
 * CharMap, and the result is written as one byte when its low byte is zero, otherwise as two
 * bytes, low then high. The HTML variant writes a decimal character reference in place of any
 * single byte equal to the replacement value. Both methods return the number of bytes written, or
 * -1 when the output array fills before all input is encoded.
 */
using System;

namespace App.Text
{
	internal class TextByteEncoder
	{
		public static readonly string FallbackText = "shift_jis";
		public static readonly string DefaultText = "iso-2022-jp";
		public static readonly int ByteLimit = 2;
		public static readonly int CharLimit = 8;
		private static readonly ushort[] Table0;
		private static readonly ushort[] Table1;
		private static readonly ushort[] Table2;
		private static readonly ushort[] Table3;
		private static readonly ushort[] Table4;
		private static readonly ushort[] Table5;
		private static readonly ushort[] Table6;
		private static readonly ushort[] Table7;
		private static readonly ushort[] Table8;
		private static readonly ushort[] Table9;
		private static readonly ushort[] Table10;
		private static readonly ushort[] Table11;
		private static readonly ushort[] Table12;
		private static readonly ushort[] Table13;
		private static readonly ushort[] Table14;
		private static readonly ushort[] Table15;
		private static readonly ushort[] Table16;
		/// <summary>
		/// Lookup table passed to CodePageEncoding.LookupRange by both encode methods.
		/// </summary>
		public static readonly UnicodeRange[] CharMap = FrameworkCodePage.Ranges(932, FrameworkCodePage.Dbcs);
		/// <summary>
		/// Encodes a set of characters into the target byte array. Use for File encoding
		/// </summary>
		public static int EncodeCharsToBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
		{
			if (chars == null || bytes == null)
			{
				throw new ArgumentNullException((chars == null ? "chars" : "bytes"));
			}
			if (charIndex < 0 || charCount < 0)
				throw new ArgumentOutOfRangeException((charIndex < 0 ? "charIndex" : "charCount"));
			if (chars.Length - charIndex < charCount)
				throw new ArgumentOutOfRangeException("chars");
			if (byteIndex < 0 || byteIndex > bytes.Length)
				throw new ArgumentOutOfRangeException("byteIndex");
			// Reserves at least one byte per character. Two-byte results can still run out of
			// room, which shows up as -1 rather than an exception.
			if (bytes.Length - byteIndex < charCount)
				throw new System.ArgumentException("Output buffer is not large enough for the encoded characters.");

			char c;
			int i = charIndex - 1;
			int j = byteIndex;
			int bytesLength = bytes.Length;
			// Runs while output room remains. The second test lets the call finish when the last
			// character has been written and j equals the array length. If the array fills while
			// characters are left, the loop ends and -1 is returned.
			while (j < bytesLength || i + 1 >= charIndex + charCount)
			{
				i++;
				if (i >= charIndex+charCount)
				{
					return (j - byteIndex);
				}
				c = chars[i];

				c =  (char) CodePageEncoding.LookupRange(CharMap, c);

				// If this is not a double-byte value, then forget converting to the LLHH explicit notation
				//
				if (((int) c & 0xFF) == 0)
				{
					// Example: a mapped value of 0x4100 is written as the single byte 0x41.
					bytes[j++] = (byte) (((int) c) >> 8);
				}
				else
				{
					// Both bytes must fit. A mapped value of 0x1234 is written as 0x34, then 0x12.
					if (j + 1 >= bytesLength)
						return -1;
					byte ll = (byte) ((int) c & 0xFF);
					byte hh = (byte) (((int) c >> 8) & 0xFF);
					bytes[j++] = ll;
					bytes[j++] = hh;
				}
			}
			return -1;
		}
		public static int EncodeCharsToHtmlBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
		{
			if (chars == null || bytes == null)
			{
				throw new ArgumentNullException((chars == null ? "chars" : "bytes"));
			}
			if (charIndex < 0 || charCount < 0)
				throw new ArgumentOutOfRangeException((charIndex < 0 ? "charIndex" : "charCount"));
			if (chars.Length - charIndex < charCount)
				throw new ArgumentOutOfRangeException("chars");
			if (byteIndex < 0 || byteIndex > bytes.Length)
				throw new ArgumentOutOfRangeException("byteIndex");
			if (bytes.Length - byteIndex < charCount)
				throw new System.ArgumentException("Output buffer is not large enough for the encoded characters.");

			char c;
			int i = charIndex - 1;
			int j = byteIndex;
			int bytesLength = bytes.Length;
			while (j < bytesLength || i + 1 >= charIndex + charCount)
			{
				i++;
				if (i >= charIndex+charCount)
				{
					return (j - byteIndex);
				}
				c = chars[i];

				c =  (char) CodePageEncoding.LookupRange(CharMap, c);

				// If this is not a double-byte value, then forget converting to the LLHH explicit notation
				//
				if (((int) c & 0xFF) == 0)
				{
					c = (char) (((int) c) >> 8);

					// When the single byte equals ReplacementChar, the original character is
					// written instead as '&#', the bytes from
					// HtmlEntityEncoding.WriteDecimalEntity, and ';'.
					if (c != CodePageEncoding.ReplacementChar)
					{
						bytes[j++] = (byte) c;
					}
					else
					{
						// Room is checked for the three markup bytes plus one byte per decimal
						// digit of the character's code. For code 12354, that is 8 bytes from j.
						if (j + 3 + ((int) chars[i]).ToString(System.Globalization.CultureInfo.InvariantCulture).Length > bytesLength)
							return -1;
						bytes[j++] = (byte) '&';
						bytes[j++] = (byte) '#';
						j += HtmlEntityEncoding.WriteDecimalEntity(chars[i], bytes, j);
						bytes[j++] = (byte) ';';
					}
				}
				else
				{
					if (j + 1 >= bytesLength)
						return -1;
					byte ll = (byte) ((int) c & 0xFF);
					byte hh = (byte) (((int) c >> 8) & 0xFF);
					bytes[j++] = ll;
					bytes[j++] = hh;
				}
			}
			return -1;
		}

	}
}
