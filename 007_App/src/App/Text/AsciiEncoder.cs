/*
 * Encodes a slice of a UTF-16 char array into single bytes through a code-page table from
 * FrameworkCodePage.SingleByte. There are two variants: one writes whatever byte the table lookup
 * returns, and the other writes an HTML decimal entity when the lookup yields
 * CodePageEncoding.ReplacementChar. Both check their arguments the same way, then walk chars and
 * bytes in step. Chars below 0x80 pass straight through, and a NUL ends encoding early. Each
 * returns the count of bytes written from byteIndex, or -1 when output room runs out first.
 */
using System;
namespace App.Text
{
    internal class AsciiEncoder
    {
        public static readonly string AsciiName = "koi8-r";
        public static readonly string AsciiWebName = "koi8-r";
        public static readonly int AsciiMaxByteCount = 1;
        public static readonly int AsciiMaxCharCount = 8;
        private static readonly char[] MapChars0;
        private static readonly char[] MapChars1;
        private static readonly char[] MapChars2;
        private static readonly char[] MapChars3;
        private static readonly char[] MapChars4;
        /// <summary>
        /// Built once, when the class is first used, from the code page number given. Both methods
        /// search it through LookupSimpleRange, and only for chars at or above 0x80.
        /// </summary>
        public static readonly CharRange[] AsciiCodePageTable = FrameworkCodePage.SingleByte(20866);
        /// <summary>
        /// Maps chars[charIndex .. charIndex+charCount) to bytes from byteIndex, one byte per char,
        /// with no fallback.
        /// </summary>
        public static int EncodeAsciiRaw(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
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
            // Written as a subtraction so a large charIndex plus charCount cannot overflow. It
            // rejects a slice that runs past the end of chars.
            if (chars.Length - charIndex < charCount)
            {
                throw new ArgumentOutOfRangeException("chars");
            }
            if (byteIndex < 0 || byteIndex > bytes.Length)
            {
                throw new ArgumentOutOfRangeException("byteIndex");
            }
            // Each char takes at least one byte, so charCount free slots are required. With
            // charCount 0 this passes even when byteIndex equals bytes.Length.
            if (bytes.Length - byteIndex < charCount)
            {
                throw new ArgumentException("Output buffer is not large enough for the encoded characters.");
            }
            char c;
            // Starts one before the first char because the loop pre-increments charPos at the top
            // of each pass.
            int charPos = charIndex - 1;
            int bytePos = byteIndex;
            int limit = bytes.Length + 1;
            // bytePos advances once per pass in the for header, so the loop falls through to -1
            // only if it reaches limit before every char is consumed.
            for (int lastChar = charIndex + charCount - 1; bytePos < limit; bytePos++)
            {
                charPos++;
                // Every char is consumed. For example, byteIndex 2 and three chars leave bytePos
                // at 5, which returns 3.
                if (charPos > lastChar)
                {
                    return bytePos - byteIndex;
                }
                c = chars[charPos];
                if (c < '\u0080')
                {
                    // A NUL is stored and encoding stops at once, so any chars after it in the
                    // slice are ignored. The post-increment makes the count include the NUL.
                    if (c == '\0')
                    {
                        bytes[bytePos++] = 0;
                        return bytePos - byteIndex;
                    }
                    bytes[bytePos] = (byte)c;
                    continue;
                }
                // The cast keeps only the low 8 bits of the lookup result, whatever it is.
                bytes[bytePos] = (byte)CodePageEncoding.LookupSimpleRange(AsciiCodePageTable, c);
                continue;
            }
            return -1;
        }
        /// <summary>
        /// Like EncodeAsciiRaw, but a char the table maps to ReplacementChar becomes '&amp;', '#',
        /// its decimal value and ';', so one char can take several bytes.
        /// </summary>
        public static int EncodeAsciiWithEntities(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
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
            // Keeps looping while output room remains, or once the last char is reached, so the
            // next pass can return the count even when bytes is full.
            for (int lastChar = charIndex + charCount - 1; bytePos < limit || charPos >= lastChar; bytePos++)
            {
                charPos++;
                if (charPos > lastChar)
                {
                    return bytePos - byteIndex;
                }
                c = chars[charPos];
                if (c < '\u0080')
                {
                    if (c == '\0')
                    {
                        bytes[bytePos++] = 0;
                        return bytePos - byteIndex;
                    }
                    bytes[bytePos] = (byte)c;
                    continue;
                }
                // c now holds the looked-up code, not the source char, which is why the entity
                // below reads chars[charPos] again.
                c = (char)CodePageEncoding.LookupSimpleRange(AsciiCodePageTable, c);
                if (c != CodePageEncoding.ReplacementChar)
                {
                    bytes[bytePos] = (byte)c;
                }
                else
                {
                    // An entity takes '&' and '#' (2 bytes), at most 5 digits for a char value up
                    // to 65535, and ';' (1 byte), so 8 covers the largest case. With less room the
                    // method returns -1 rather than writing part of an entity.
                    if (limit - bytePos < 8)
                    {
                        return -1;
                    }
                    bytes[bytePos++] = 38;
                    bytes[bytePos++] = 35;
                    // Adding the returned length moves bytePos just past the digits.
                    bytePos += HtmlEntityEncoding.WriteDecimalEntity(chars[charPos], bytes, bytePos);
                    // bytePos is not advanced here; the for header's bytePos++ steps past the ';'.
                    bytes[bytePos] = 59;
                }
            }
            // Reached only when output room ran out before the slice ended.
            return -1;
        }
    }
}
