/*
 * Encodes a slice of a UTF-16 char array into single bytes for a code page whose table comes from
 * FrameworkCodePage.SingleByte. Chars below '¡' (U+00A1) are copied as their own byte value, and
 * higher chars are looked up in AltCodePageTable. EncodeRawTerminated writes the lookup result as
 * is. EncodeAltWithEntities replaces a ReplacementChar result with an HTML decimal entity. Both
 * end at a NUL and return the bytes written from byteIndex, or -1 when the output runs out first.
 */
using System;
namespace App.Text
{
    internal class SingleByteRawEncoder
    {
        public static readonly string AltName = "iso-8859-6";
        public static readonly string AltWebName = "iso-8859-6";
        public static readonly int AltMaxByteCount = 1;
        public static readonly int AltMaxCharCount = 8;
        private static readonly char[] MapChars0;
        private static readonly char[] MapChars1;
        /// <summary>
        /// Built once, when the class is first used, and read by both methods through
        /// LookupSimpleRange.
        /// </summary>
        public static readonly CharRange[] AltCodePageTable = FrameworkCodePage.SingleByte(28596);
        /// <summary>
        /// Raw variant: one byte per char, with no fallback for unmapped chars. The slice is read
        /// from charIndex up to charIndex+charCount, or up to the first NUL.
        /// </summary>
        public static int EncodeRawTerminated(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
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
            // One byte per char means charCount free slots are needed. Zero chars pass even with
            // byteIndex at bytes.Length.
            if (bytes.Length - byteIndex < charCount)
            {
                throw new ArgumentException("Output buffer is not large enough for the encoded characters.");
            }
            char c;
            // Pre-incremented at the top of each pass, so it starts one before the first char.
            int charPos = charIndex - 1;
            int bytePos = byteIndex;
            int limit = bytes.Length + 1;
            for (int lastChar = charIndex + charCount - 1; bytePos < limit; bytePos++)
            {
                charPos++;
                if (charPos > lastChar)
                {
                    // All chars are consumed. For example, byteIndex 3 and two chars give bytePos
                    // 5, which returns 2.
                    return bytePos - byteIndex;
                }
                c = chars[charPos];
                // Chars up to U+00A0 map to their own value, so only U+00A1 and above reach the
                // table.
                if (c < '¡')
                {
                    if (c == '\0')
                    {
                        // The NUL is counted by the post-increment, and encoding stops there.
                        bytes[bytePos++] = 0;
                        return bytePos - byteIndex;
                    }
                    bytes[bytePos] = (byte)c;
                    continue;
                }
                // Only the low 8 bits of the lookup result are kept.
                bytes[bytePos] = (byte)CodePageEncoding.LookupSimpleRange(AltCodePageTable, c);
                continue;
            }
            return -1;
        }
        /// <summary>
        /// Like EncodeRawTerminated, but a ReplacementChar result becomes '&amp;', '#', the char's
        /// decimal value and ';'.
        /// </summary>
        public static int EncodeAltWithEntities(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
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
            int limit = bytes.Length;
            // Runs while room remains, or once the last char is reached, so that a full buffer
            // still lets the next pass return the count.
            for (int lastChar = charIndex + charCount - 1; bytePos < limit || charPos >= lastChar; bytePos++)
            {
                charPos++;
                if (charPos > lastChar)
                {
                    return bytePos - byteIndex;
                }
                c = chars[charPos];
                if (c < '¡')
                {
                    if (c == '\0')
                    {
                        bytes[bytePos++] = 0;
                        return bytePos - byteIndex;
                    }
                    bytes[bytePos] = (byte)c;
                    continue;
                }
                // c is overwritten with the table code, so the entity reads chars[charPos] for the
                // source value.
                c = (char)CodePageEncoding.LookupSimpleRange(AltCodePageTable, c);
                if (c != CodePageEncoding.ReplacementChar)
                {
                    bytes[bytePos] = (byte)c;
                }
                else
                {
                    // 2 bytes for '&#', up to 5 digits for a char value up to 65535, and 1 for ';'
                    // make 8. Less room returns -1 with no partial entity written.
                    if (limit - bytePos < 8)
                    {
                        return -1;
                    }
                    bytes[bytePos++] = 38;
                    bytes[bytePos++] = 35;
                    // Adding the returned length puts bytePos on the slot for ';'.
                    bytePos += HtmlEntityEncoding.WriteDecimalEntity(chars[charPos], bytes, bytePos);
                    // Not advanced here; the for header's bytePos++ steps past the ';'.
                    bytes[bytePos] = 59;
                }
            }
            // Reached only when the output filled before the slice ended.
            return -1;
        }
    }
}
