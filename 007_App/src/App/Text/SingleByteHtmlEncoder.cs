/*
 * Encodes a slice of a UTF-16 char array into single bytes for a code page whose table comes from
 * FrameworkCodePage.SingleByte. Chars below '¡' (U+00A1) are copied as their own byte value, and
 * higher chars go through LookupSimpleRange. EncodeRaw writes the lookup result as is.
 * EncodeWithEntities writes an HTML decimal entity instead when the result is ReplacementChar.
 * Both stop after a NUL and return the bytes written from byteIndex, or -1 if the output fills
 * first.
 */
using System;
namespace App.Text
{
    internal class SingleByteHtmlEncoder
    {
        public static readonly string Name = "iso-8859-5";
        public static readonly string WebName = "iso-8859-5";
        public static readonly int MaxByteCount = 1;
        public static readonly int MaxCharCount = 8;
        private static readonly char[] MapChars0;
        private static readonly char[] MapChars1;
        private static readonly char[] MapChars2;
        /// <summary>
        /// Shared by both methods and built once, when the class is first used. Unlike the other
        /// tables it is not readonly, so any code with access can replace it, and both methods
        /// would then use the new table.
        /// </summary>
        public static CharRange[] CodePageTable = FrameworkCodePage.SingleByte(28595);
        /// <summary>
        /// Raw variant: one byte per char, with no fallback for unmapped chars.
        /// </summary>
        public static int EncodeRaw(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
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
            // Each char needs at least one byte, so charCount slots must be free. A zero charCount
            // passes with byteIndex at bytes.Length.
            if (bytes.Length - byteIndex < charCount)
            {
                throw new ArgumentException("Output buffer is not large enough for the encoded characters.");
            }
            char c;
            // Starts one before the first char because the loop increments charPos at the top of
            // each pass.
            int charPos = charIndex - 1;
            int bytePos = byteIndex;
            int limit = bytes.Length + 1;
            for (int lastChar = charIndex + charCount - 1; bytePos < limit; bytePos++)
            {
                charPos++;
                // Every char is consumed. For example, byteIndex 0 and four chars give bytePos 4
                // and a result of 4.
                if (charPos > lastChar)
                {
                    return bytePos - byteIndex;
                }
                c = chars[charPos];
                // Chars up to U+00A0 are treated as mapping to their own value, so only U+00A1 and
                // above reach the table.
                if (c < '¡')
                {
                    if (c == '\0')
                    {
                        // The post-increment counts the NUL. Chars after it in the slice are never
                        // read.
                        bytes[bytePos++] = 0;
                        return bytePos - byteIndex;
                    }
                    bytes[bytePos] = (byte)c;
                    continue;
                }
                // The cast keeps only the low 8 bits of the lookup result.
                bytes[bytePos] = (byte)CodePageEncoding.LookupSimpleRange(CodePageTable, c);
                continue;
            }
            return -1;
        }
        /// <summary>
        /// Like EncodeRaw, but a char that maps to ReplacementChar becomes a decimal entity, so one
        /// char can take up to 8 bytes.
        /// </summary>
        public static int EncodeWithEntities(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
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
            int limit = bytes.Length + 1;
            for (int lastChar = charIndex + charCount - 1; bytePos < limit; bytePos++)
            {
                charPos++;
                if (charPos > lastChar)
                {
                    return bytePos - byteIndex;
                }
                // limit is one past the end, so this test returns -1 before any write at index
                // bytes.Length when chars remain.
                if (bytePos == bytes.Length)
                {
                    return -1;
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
                // c now holds the table code, so the entity below reads the source char from
                // chars[charPos] again.
                c = (char)CodePageEncoding.LookupSimpleRange(CodePageTable, c);
                if (c != CodePageEncoding.ReplacementChar)
                {
                    bytes[bytePos] = (byte)c;
                }
                else
                {
                    // '&', '#', up to 5 digits for a char value up to 65535, and ';' make at most
                    // 8 bytes. Less room returns -1 instead of writing part of an entity.
                    if (bytes.Length - bytePos < 8)
                    {
                        return -1;
                    }
                    // The bytes 38 and 35 are '&' and '#' in ASCII, the start of a numeric entity
                    // such as "&#8364;".
                    bytes[bytePos++] = 38;
                    bytes[bytePos++] = 35;
                    // The returned length moves bytePos to the slot for ';'.
                    bytePos += HtmlEntityEncoding.WriteDecimalEntity(chars[charPos], bytes, bytePos);
                    // bytePos stays on the ';' here; the for header's bytePos++ moves past it.
                    bytes[bytePos] = 59;
                }
            }
            // Reached only when the output ran out before the slice ended.
            return -1;
        }
    }
}
