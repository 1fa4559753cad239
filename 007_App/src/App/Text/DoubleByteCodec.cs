/*
 * Encodes UTF-16 text through UnicodeRanges, a range table built by FrameworkCodePage.Ranges for
 * code page 950. A table value with a zero low byte becomes one byte, its high byte; any other
 * value becomes two bytes, low byte first. Both methods return the number of bytes written, or -1
 * when the output runs out. The HTML variant writes a numeric character reference for an unmapped
 * char instead of a replacement byte.
 */
namespace App.Text {
    internal class DoubleByteCodec {
        public static readonly string CodePageWebName = "big5";
        public static readonly string CodePageIsoName = "big5";
        public static readonly int MaxBytesPerChar = 2;
        /// <summary>
        /// Worst case for the HTML variant: a reference such as &amp;#65535; is 8 bytes.
        /// </summary>
        public static readonly int HtmlMaxBytesPerChar = 8;
        public static readonly ushort[] MapTable01;
        public static readonly ushort[] MapTable02;
        public static readonly ushort[] MapTable03;
        public static readonly ushort[] MapTable04;
        public static readonly ushort[] MapTable05;
        public static readonly ushort[] MapTable06;
        public static readonly ushort[] MapTable07;
        public static readonly ushort[] MapTable08;
        public static readonly ushort[] MapTable09;
        public static readonly ushort[] MapTable10;
        public static readonly ushort[] MapTable11;
        public static readonly ushort[] MapTable12;
        public static readonly ushort[] MapTable13;
        public static readonly ushort[] MapTable14;
        public static readonly ushort[] MapTable15;
        public static readonly ushort[] MapTable16;
        public static readonly ushort[] MapTable17;
        public static readonly ushort[] MapTable18;
        public static readonly ushort[] MapTable19;
        public static readonly ushort[] MapTable20;
        public static readonly ushort[] MapTable21;
        public static readonly ushort[] MapTable22;
        public static readonly ushort[] MapTable23;
        public static readonly ushort[] MapTable24;
        public static UnicodeRange[] UnicodeRanges = FrameworkCodePage.Ranges(950, FrameworkCodePage.Dbcs);
        public static int GetBytesWithRanges(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex) {
            if (chars == null || bytes == null) {
                throw new System.ArgumentNullException(chars != null ? "bytes" : "chars");
            }
            if (charIndex < 0 || charCount < 0) {
                throw new System.ArgumentOutOfRangeException(charIndex >= 0 ? "charCount" : "charIndex");
            }
            if (chars.Length - charIndex < charCount) {
                throw new System.ArgumentOutOfRangeException("chars");
            }
            if (byteIndex < 0 || byteIndex > bytes.Length) {
                throw new System.ArgumentOutOfRangeException("byteIndex");
            }
            // Only one output byte per input char is guaranteed here; a two-byte char can still
            // run out of room later, which gives -1 rather than an exception.
            if (bytes.Length - byteIndex < charCount) {
                throw new System.ArgumentException("Output buffer is not large enough for the encoded characters.");
            }
            char mapped;
            int charPos = charIndex - 1;
            int byteEnd = bytes.Length;
            int bytePos = byteIndex;
            // Loops while output room remains, or when the next position is past the input, so a
            // run that fills the buffer exactly still reaches the count return instead of -1.
            while (bytePos < byteEnd || charPos + 1 >= charIndex + charCount) {
                charPos++;
                if (charPos >= charIndex + charCount) {
                    return bytePos - byteIndex;
                }
                mapped = chars[charPos];
                mapped = CodePageEncoding.LookupRange(UnicodeRanges, mapped);
                // A zero low byte marks a one-byte value; a miss returns FallbackChar, U+1A00,
                // which lands here and writes 0x1A.
                if ((mapped & 255) == 0) {
                    bytes[bytePos++] = (byte)(mapped >> 8);
                } else {
                    if (byteEnd - bytePos < 2) {
                        return -1;
                    }
                    byte lowByte = (byte)(mapped & 255);
                    byte highByte = (byte)(mapped >> 8 & 255);
                    // Low byte first: a table value 0x40A4 is written as A4 then 40.
                    bytes[bytePos++] = lowByte;
                    bytes[bytePos++] = highByte;
                }
            }
            // Reached only when output space runs out before the input ends.
            return -1;
        }
        public static int GetBytesWithHtmlFallback(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex) {
            if (chars == null || bytes == null) {
                throw new System.ArgumentNullException(chars != null ? "bytes" : "chars");
            }
            if (charIndex < 0 || charCount < 0) {
                throw new System.ArgumentOutOfRangeException(charIndex >= 0 ? "charCount" : "charIndex");
            }
            if (chars.Length - charIndex < charCount) {
                throw new System.ArgumentOutOfRangeException("chars");
            }
            if (byteIndex < 0 || byteIndex > bytes.Length) {
                throw new System.ArgumentOutOfRangeException("byteIndex");
            }
            if (bytes.Length - byteIndex < charCount) {
                throw new System.ArgumentException("Output buffer is not large enough for the encoded characters.");
            }
            char mapped;
            int charPos = charIndex - 1;
            int bytePos = byteIndex;
            int byteEnd = bytes.Length;
            while (bytePos < byteEnd || charPos + 1 >= charIndex + charCount) {
                charPos++;
                if (charPos >= charIndex + charCount) {
                    return bytePos - byteIndex;
                }
                mapped = chars[charPos];
                mapped = CodePageEncoding.LookupRange(UnicodeRanges, mapped);
                // Tested before the one-byte case, because FallbackChar also has a zero low byte
                // and would otherwise be written as the single byte 0x1A.
                if (mapped == CodePageEncoding.FallbackChar) {
                    // Needs room for the longest reference: '&#', up to five decimal digits of a
                    // 16-bit code, and ';'. Example: U+4E00 becomes &#19968;, which is 8 bytes.
                    if (bytes.Length - bytePos < 8) {
                        return -1;
                    }
                    bytes[bytePos++] = 38;
                    bytes[bytePos++] = 35;
                    // Writes the original char's code, since mapped now holds FallbackChar.
                    bytePos += HtmlEntityEncoding.WriteDecimalEntity(chars[charPos], bytes, bytePos);
                    bytes[bytePos++] = 59;
                } else if ((mapped & 255) == 0) {
                    bytes[bytePos++] = (byte)(mapped >> 8);
                } else {
                    if (byteEnd - bytePos < 2) {
                        return -1;
                    }
                    byte lowByte = (byte)(mapped & 255);
                    byte highByte = (byte)(mapped >> 8 & 255);
                    bytes[bytePos++] = lowByte;
                    bytes[bytePos++] = highByte;
                }
            }
            return -1;
        }
    }
}
