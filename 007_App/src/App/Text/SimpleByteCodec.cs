/*
 * Encodes UTF-16 text one byte per char through SimpleCharRanges, a single-byte table built by
 * FrameworkCodePage.SingleByte for code page 850. A char with no table entry gets 0x1A from
 * LookupSimpleRange. The plain method writes that byte; the HTML method writes a numeric character
 * reference instead. Both return the bytes written or -1 when output runs out.
 */
using System;
namespace App.Text {
    internal class SimpleByteCodec {
        public static readonly string SimpleWebName = "ibm850";
        public static readonly string SimpleIsoName = "ibm850";
        public static readonly int SimpleMaxBytesPerChar = 1;
        public static readonly int SimpleHtmlMaxBytesPerChar = 8;
        private static readonly char[] SimpleCharTable1;
        private static readonly char[] SimpleCharTable2;
        private static readonly char[] SimpleCharTable3;
        private static readonly char[] SimpleCharTable4;
        /// <summary>
        /// Ranges of code points mapped directly to byte values; LookupSimpleRange scans them in
        /// order.
        /// </summary>
        public static readonly CharRange[] SimpleCharRanges = FrameworkCodePage.SingleByte(850);
        public static int GetBytesSimple(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex) {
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
            // For the plain method this check is enough: every char yields exactly one byte, so it
            // never returns -1.
            if (bytes.Length - byteIndex < charCount) {
                throw new System.ArgumentException("Output buffer is not large enough for the encoded characters.");
            }
            char mapped;
            int charPos = charIndex - 1;
            int bytePos = byteIndex;
            // One past the buffer length, so the loop runs once more after the last byte lands
            // exactly at the end and returns the count; the check above keeps every write in
            // range.
            int byteLimit = bytes.Length + 1;
            int lastChar = charIndex + charCount - 1;
            while (bytePos < byteLimit) {
                charPos++;
                if (charPos > lastChar) {
                    return bytePos - byteIndex;
                }
                mapped = chars[charPos];
                mapped = CodePageEncoding.LookupSimpleRange(SimpleCharRanges, mapped);
                // The cast keeps the low byte of the table value; an unmapped char writes 0x1A.
                bytes[bytePos++] = (byte)mapped;
            }
            return -1;
        }
        public static int GetBytesSimpleHtml(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex) {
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
            // Same bound as GetBytesSimple, but entities can use several bytes per char, so each
            // write checks its own room.
            int byteLimit = bytes.Length + 1;
            int bytePos = byteIndex;
            int lastChar = charIndex + charCount - 1;
            while (bytePos < byteLimit) {
                charPos++;
                if (charPos > lastChar) {
                    return bytePos - byteIndex;
                }
                mapped = chars[charPos];
                mapped = CodePageEncoding.LookupSimpleRange(SimpleCharRanges, mapped);
                // Any char whose table value is 0x1A, mapped or not, takes the entity path.
                if (mapped != CodePageEncoding.ReplacementChar) {
                    if (bytePos >= bytes.Length) {
                        return -1;
                    }
                    bytes[bytePos++] = (byte)mapped;
                } else {
                    // Room for the longest reference, '&#' plus five digits plus ';'. Example:
                    // U+20AC with no table entry becomes &#8364;, 7 bytes.
                    if (bytes.Length - bytePos < 8) {
                        return -1;
                    }
                    bytes[bytePos++] = 38;
                    bytes[bytePos++] = 35;
                    bytePos += HtmlEntityEncoding.WriteDecimalEntity(chars[charPos], bytes, bytePos);
                    bytes[bytePos++] = 59;
                }
            }
            return -1;
        }
    }
}
