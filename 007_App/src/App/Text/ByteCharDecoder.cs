/*
 * Decodes a byte range into chars using a table built from the framework's decoding data for code
 * page 932. Bytes below 32 are copied through unchanged, and other bytes are looked up either
 * alone or as two-byte codes.
 */
using System;
using System.Collections;

namespace App.Text
{
	internal partial class ByteCharDecoder
	{
		public static readonly string ErrorTextFirst;

		public static readonly string ErrorTextSecond;

		public static readonly int ErrorCode;

		/// <summary>
		/// Built once, when the class is first used, and shared by every call.
		/// </summary>
		private static readonly Hashtable ByteMap = FrameworkCodePage.Decoding(932);

		public static int DecodeToChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
		{
			if (bytes == null || chars == null)
			{
				throw new ArgumentNullException((chars != null) ? "bytes" : "chars");
			}
			if (byteIndex < 0 || byteCount < 0 || byteIndex > bytes.Length)
			{
				throw new ArgumentOutOfRangeException((byteIndex >= 0) ? "byteCount" : "byteIndex");
			}
			if (byteIndex < 0 || byteIndex > bytes.Length)
			{
				throw new ArgumentOutOfRangeException("byteIndex is out of range");
			}
			if (byteCount < 0 || byteCount > bytes.Length - byteIndex)
			{
				throw new ArgumentOutOfRangeException("byteCount is out of range");
			}
			if (charIndex < 0 || charIndex > chars.Length)
			{
				throw new ArgumentOutOfRangeException("charIndex is out of range");
			}
			int charCapacity = chars.Length;
			int charPos = charIndex;
			// Goes up by one for each char written, whether it came from one byte or two, and is
			// the value returned.
			int charCount = 0;
			while (byteCount > 0)
			{
				int code = bytes[byteIndex++];
				byteCount--;
				charCount++;
				// Checked before each write, so a full array throws instead of overrunning; chars
				// already written stay in place.
				if (charPos >= charCapacity)
				{
					throw new ArgumentException("Not enough space in the char array");
				}
				if (code < 32)
				{
					chars[charPos++] = (char)code;
				}
				else
				{
					// Lead bytes from 128 to 160 and above 223 take a trail byte, while 161 to 223
					// stand alone.
					if (code >= 128 && (code < 161 || code > 223))
					{
						if (byteCount == 0)
						{
							chars[charPos++] = CodePageEncoding.FallbackChar;
							throw new Exception(" the second byte is missing");
						}
						int trailByte = bytes[byteIndex++];
						byteCount--;
						// The lead byte becomes the high byte of the key, so 0x81 followed by 0x40
						// gives 0x8140.
						code = (code << 8) | trailByte;
					}
					chars[charPos++] = CodePageEncoding.LookupHashtable(ByteCharDecoder.ByteMap, code);
					if (byteCount <= 0)
					{
						return charCount;
					}
				}
			}
			return charCount;
		}
	}
}
