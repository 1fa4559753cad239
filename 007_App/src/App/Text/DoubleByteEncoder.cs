/*
 * Encodes a slice of a UTF-16 char array into a double-byte code page through a range table from
 * FrameworkCodePage.Ranges. Chars below 0x7F become one byte each, and others looked up in
 * DoubleByteTable become a two-byte pair written low byte first. Two variants differ only in how a
 * char the table cannot map is written: one writes the single byte ReplacementChar, the other an
 * HTML decimal entity. Both stop after a NUL. Each returns the count of bytes written from
 * byteIndex, or -1 when output room runs out first.
 */
using System;
namespace App.Text
{
    internal class DoubleByteEncoder
    {
        public static readonly string DoubleByteName = "ks_c_5601-1987";
        public static readonly string DoubleByteWebName = "ks_c_5601-1987";
        public static readonly int DoubleByteMaxByteCount = 2;
        public static readonly int DoubleByteMaxCharCount = 8;
        private static readonly ushort[] RangeData0;
        private static readonly ushort[] RangeData1;
        private static readonly ushort[] RangeData2;
        private static readonly ushort[] RangeData3;
        private static readonly ushort[] RangeData4;
        private static readonly ushort[] RangeData5;
        private static readonly ushort[] RangeData6;
        private static readonly ushort[] RangeData7;
        private static readonly ushort[] RangeData8;
        private static readonly ushort[] RangeData9;
        private static readonly ushort[] RangeData10;
        private static readonly ushort[] RangeData11;
        private static readonly ushort[] RangeData12;
        private static readonly ushort[] RangeData13;
        private static readonly ushort[] RangeData14;
        private static readonly ushort[] RangeData15;
        private static readonly ushort[] RangeData16;
        private static readonly ushort[] RangeData17;
        private static readonly ushort[] RangeData18;
        private static readonly ushort[] RangeData19;
        private static readonly ushort[] RangeData20;
        private static readonly ushort[] RangeData21;
        /// <summary>
        /// Shared by both methods and built once, when the class is first used, from the code page
        /// number and FrameworkCodePage.Dbcs. It is read through LookupRange, which returns
        /// FallbackChar for unmapped chars.
        /// </summary>
        public static readonly UnicodeRange[] DoubleByteTable = FrameworkCodePage.Ranges(949, FrameworkCodePage.Dbcs);
        /// <summary>
        /// Raw variant: an unmapped char costs one byte, and a mapped char above the ASCII range
        /// costs two.
        /// </summary>
        public static int EncodeDoubleByteRaw(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
        {
            // Step 1: Parameter checking.
            if (chars == null || bytes == null)
            {
                throw new ArgumentNullException((chars == null) ? "chars" : "bytes");
            }
            if (charIndex < 0 || charCount < 0)
            {
                throw new ArgumentOutOfRangeException((charIndex < 0) ? "charIndex" : "charCount");
            }
            if (chars.Length - charIndex < charCount)
            {
                throw new ArgumentOutOfRangeException("chars");
            }
            if (byteIndex < 0 || byteIndex > bytes.Length)
            {
                throw new ArgumentOutOfRangeException("byteIndex");
            }
            // This assumes one byte per char. Pairs can need more room, and the loop handles that
            // by returning -1.
            if (bytes.Length - byteIndex < charCount)
            {
                throw new ArgumentException("Output buffer is not large enough for the encoded characters.");
            }
            char c;
            int charPos = charIndex - 1;
            int bytePos = byteIndex;
            int len = bytes.Length;
            // The second test lets the pass after the last char run even when bytes is full, so
            // the count is returned rather than -1.
            for (int lastChar = charIndex + charCount - 1; bytePos < len || charPos >= lastChar; bytePos++)
            {
                charPos++;
                if (charPos > lastChar)
                {
                    return bytePos - byteIndex;
                }
                c = chars[charPos];
                // The bound is 0x7F, not 0x80, so char 0x7F itself goes through the table lookup.
                if (c < '\u007f')
                {
                    bytes[bytePos] = (byte)c;
                    // The NUL byte is already stored, so the +1 counts it. Any later chars in the
                    // slice are ignored.
                    if (c == '\0')
                    {
                        return bytePos + 1 - byteIndex;
                    }
                    continue;
                }
                else
                {
                    c = (char)CodePageEncoding.LookupRange(DoubleByteTable, c);
                    if (c != CodePageEncoding.FallbackChar)
                    {
                        // For example, a lookup result of 0xB0A1 gives lowByte 0xA1 and highByte
                        // 0xB0, in that write order.
                        byte lowByte = (byte)((int)c & 0xff);
                        byte highByte = (byte)((int)(c >> 8) & 0xff);
                        // With only one free slot, -1 is returned before either byte of the pair
                        // is written.
                        if (len - bytePos < 2)
                        {
                            return -1;
                        }
                        bytes[bytePos++] = lowByte;
                        // The high byte goes at bytePos+1, which is checked above, so a pair is
                        // never started in the last slot.
                        bytes[bytePos] = highByte;
                        continue;
                    }
                    // An unmapped char becomes one byte: the low 8 bits of ReplacementChar.
                    bytes[bytePos] = (byte)CodePageEncoding.ReplacementChar;
                    continue;
                }
            }
            // Reached only when output room ran out before the slice ended.
            return -1;
        }
        /// <summary>
        /// Same as EncodeDoubleByteRaw, except that a char LookupRange cannot map is written as
        /// '&amp;', '#', its decimal value and ';'.
        /// </summary>
        public static int EncodeDoubleByteWithEntities(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
        {
            // Step 1: Parameter checking.
            if (chars == null || bytes == null)
            {
                throw new ArgumentNullException((chars == null) ? "chars" : "bytes");
            }
            if (charIndex < 0 || charCount < 0)
            {
                throw new ArgumentOutOfRangeException((charIndex < 0) ? "charIndex" : "charCount");
            }
            if (chars.Length - charIndex < charCount)
            {
                throw new ArgumentOutOfRangeException("chars");
            }
            if (byteIndex < 0 || byteIndex > bytes.Length)
            {
                throw new ArgumentOutOfRangeException("byteIndex");
            }
            if (bytes.Length - byteIndex < charCount)
            {
                throw new ArgumentException("Output buffer is not large enough for the encoded characters.");
            }
            // Step 2: Actual transcoding.
            char c;
            int charPos = charIndex - 1;
            int bytePos = byteIndex;
            int len = bytes.Length;
            for (int lastChar = charIndex + charCount - 1; bytePos < len || charPos >= lastChar; bytePos++)
            {
                charPos++;
                if (charPos > lastChar)
                {
                    return bytePos - byteIndex;
                }
                c = chars[charPos];
                if (c < '\u007f')
                {
                    bytes[bytePos] = (byte)c;
                    if (c == '\0')
                    {
                        return bytePos + 1 - byteIndex;
                    }
                    continue;
                }
                else
                {
                    // c is replaced by the table code, so the entity below reads the source char
                    // from chars[charPos].
                    c = (char)CodePageEncoding.LookupRange(DoubleByteTable, c);
                    if (c != CodePageEncoding.FallbackChar)
                    {
                        byte lowByte = (byte)((int)c & 0xff);
                        byte highByte = (byte)((int)(c >> 8) & 0xff);
                        // Both bytes must fit. Otherwise -1 is returned with nothing of this char
                        // written.
                        if (len - bytePos < 2)
                        {
                            return -1;
                        }
                        bytes[bytePos++] = lowByte;
                        bytes[bytePos] = highByte;
                        continue;
                    }
                    // 8 bytes hold '&', '#', up to 5 digits for a char value up to 65535, and ';'.
                    // Less room returns -1 rather than writing part of an entity.
                    if (len - bytePos < 8)
                    {
                        return -1;
                    }
                    bytes[bytePos++] = 38;
                    bytes[bytePos++] = 35;
                    // The returned digit count moves bytePos to where ';' belongs.
                    bytePos += HtmlEntityEncoding.WriteDecimalEntity(chars[charPos], bytes, bytePos);
                    // Not advanced here; the for header's bytePos++ steps past the ';'.
                    bytes[bytePos] = 59;
                    continue;
                }
            }
            // Reached only when output room ran out before the slice ended.
            return -1;
        }
    }
}
