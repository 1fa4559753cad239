/*
 * Encodes UTF-16 text as a two-mode byte stream: ASCII mode and a double-byte mode, entered with
 * the escape ~{ and left with ~}. ShiftState is local to each call and starts in ASCII. Both
 * successful returns first leave double-byte mode, so each call's output is self-contained. Chars
 * of 128 and above are looked up in KanaRanges, built by FrameworkCodePage.Ranges for code page
 * 936. The two methods differ only for unmapped chars, which become a 0x1A byte or a numeric
 * character reference.
 */
using System;
using System.Text;
namespace App.Text {
    internal class ShiftJisCodec {
        private enum ShiftState {
            Ascii,
            DoubleByte
        }
        public static readonly string ShiftJisWebName = "hz-gb-2312";
        public static readonly string ShiftJisIsoName = "hz-gb-2312";
        /// <summary>
        /// Worst case per char: entering double-byte mode (2 bytes) plus the two-byte code.
        /// </summary>
        public static readonly int ShiftJisMaxBytesPerChar = 4;
        /// <summary>
        /// Worst case with entities: leaving double-byte mode (2 bytes) plus an 8-byte reference.
        /// </summary>
        public static readonly int ShiftJisHtmlMaxBytesPerChar = 10;
        private static ushort[] ShiftJisTable01;
        private static ushort[] ShiftJisTable02;
        private static ushort[] ShiftJisTable03;
        private static ushort[] ShiftJisTable04;
        private static ushort[] ShiftJisTable05;
        private static ushort[] ShiftJisTable06;
        private static ushort[] ShiftJisTable07;
        private static ushort[] ShiftJisTable08;
        private static ushort[] ShiftJisTable09;
        private static ushort[] ShiftJisTable10;
        private static ushort[] ShiftJisTable11;
        private static ushort[] ShiftJisTable12;
        private static ushort[] ShiftJisTable13;
        private static ushort[] ShiftJisTable14;
        private static ushort[] ShiftJisTable15;
        private static ushort[] ShiftJisTable16;
        private static ushort[] ShiftJisTable17;
        private static ushort[] ShiftJisTable18;
        private static ushort[] ShiftJisTable19;
        private static ushort[] ShiftJisTable20;
        private static ushort[] ShiftJisTable21;
        private static ushort[] ShiftJisTable22;
        private static ushort[] ShiftJisTable23;
        private static ushort[] ShiftJisTable24;
        private static ushort[] ShiftJisTable25;
        private static ushort[] ShiftJisTable26;
        private static ushort[] ShiftJisTable27;
        private static ushort[] ShiftJisTable28;
        private static ushort[] ShiftJisTable29;
        private static ushort[] ShiftJisTable30;
        /// <summary>
        /// Shared by both methods; each value is written as two bytes, low byte first.
        /// </summary>
        public static readonly UnicodeRange[] KanaRanges = FrameworkCodePage.Ranges(936, FrameworkCodePage.SevenBit);
        public static int GetBytesShiftState(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex) {
            ShiftState state = ShiftState.Ascii;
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
            // Only one byte per char is guaranteed here; escapes and two-byte codes are checked as
            // they are written and give -1 if they do not fit.
            if (bytes.Length - byteIndex < charCount) {
                throw new System.ArgumentException("Output buffer is not large enough for the encoded characters.");
            }
            char ch;
            int charPos = charIndex - 1;
            int bytePos = byteIndex;
            // limit and available only feed the NUL return, where bytePos - limit + available - 4
            // simplifies to bytePos - byteIndex. Example: byteIndex 2 and a 20-byte buffer give
            // available 18 and limit 16, so bytePos 9 gives 9-16+18-4 = 7 bytes.
            int available = bytes.Length - byteIndex;
            int limit = byteIndex + available - 4;
            int byteEnd = bytes.Length;
            // Continues while output room remains or the input is exhausted, so a buffer that is
            // full at the very end still reaches the closing logic.
            while (bytePos < byteEnd || charPos + 1 >= charIndex + charCount) {
                charPos++;
                if (charPos >= charIndex + charCount) {
                    // Closes double-byte mode with ~} so the output ends in ASCII mode; without
                    // room for those 2 bytes the call returns -1.
                    if (state != ShiftState.Ascii) {
                        if (byteEnd - bytePos < 2) {
                            return -1;
                        }
                        bytes[bytePos++] = 126;
                        bytes[bytePos++] = 125;
                    }
                    return bytePos - byteIndex;
                }
                ch = chars[charPos];
                // Below '~' are control and printable chars other than '~' and DEL, written as
                // themselves in ASCII mode; the 3-byte check covers ~} plus the char.
                if (ch < '~') {
                    if (state != ShiftState.Ascii && byteEnd - bytePos < 3) {
                        return -1;
                    }
                    if (state != ShiftState.Ascii) {
                        bytes[bytePos++] = 126;
                        bytes[bytePos++] = 125;
                        state = ShiftState.Ascii;
                    }
                    // NUL is written and ends the call early; the rest of the input is ignored.
                    if (ch == 0) {
                        bytes[bytePos++] = 0;
                        return bytePos - limit + available - 4;
                    }
                    bytes[bytePos++] = (byte)ch;
                } else if (ch < 128) {
                    if (byteEnd - bytePos < (state != ShiftState.Ascii ? 2 : 0) + (127 == ch ? 1 : 2)) {
                        return -1;
                    }
                    if (state != ShiftState.Ascii) {
                        bytes[bytePos++] = 126;
                        bytes[bytePos++] = 125;
                        state = ShiftState.Ascii;
                    }
                    if (127 == ch) {
                        bytes[bytePos++] = 127;
                    } else {
                        bytes[bytePos++] = 126;
                        bytes[bytePos++] = 126;
                    }
                } else {
                    ch = CodePageEncoding.LookupRange(KanaRanges, ch);
                    // Unmapped: leave double-byte mode if needed, then write 0x1A; the 3 bytes
                    // cover ~} plus that byte.
                    if (CodePageEncoding.FallbackChar == ch) {
                        if (state != ShiftState.Ascii && byteEnd - bytePos < 3) {
                            return -1;
                        }
                        if (state != ShiftState.Ascii) {
                            bytes[bytePos++] = 126;
                            bytes[bytePos++] = 125;
                            state = ShiftState.Ascii;
                        }
                        bytes[bytePos++] = (byte)CodePageEncoding.ReplacementChar;
                    } else {
                        // Needs 4 bytes when ~{ must come first and 2 when already in double-byte
                        // mode, so consecutive double-byte chars share one escape. Example: two
                        // mapped chars starting from ASCII mode write ~{ and then 2+2 bytes, 6
                        // bytes in all.
                        if (byteEnd - bytePos < (ShiftState.DoubleByte != state ? 4 : 2)) {
                            return -1;
                        }
                        if (ShiftState.DoubleByte != state) {
                            bytes[bytePos++] = 126;
                            bytes[bytePos++] = 123;
                            state = ShiftState.DoubleByte;
                        }
                        // Low byte first, then high byte, as in the other range-table encoders.
                        byte lowByte = (byte)(ch & 255);
                        byte highByte = (byte)(ch >> 8 & 255);
                        bytes[bytePos++] = lowByte;
                        bytes[bytePos++] = highByte;
                    }
                }
            }
            // Reached when the buffer fills before the input ends; no closing ~} is written in
            // that case.
            return -1;
        }
        /// <summary>
        /// Same state machine as GetBytesShiftState; only the unmapped-char branch differs.
        /// </summary>
        public static int GetBytesShiftStateHtml(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex) {
            ShiftState state = ShiftState.Ascii;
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
            char ch;
            int charPos = charIndex - 1;
            int bytePos = byteIndex;
            int available = bytes.Length - byteIndex;
            int limit = byteIndex + available - 4;
            int byteEnd = bytes.Length;
            while (bytePos < byteEnd || charPos + 1 >= charIndex + charCount) {
                charPos++;
                if (charPos >= charIndex + charCount) {
                    if (state != ShiftState.Ascii) {
                        if (byteEnd - bytePos < 2) {
                            return -1;
                        }
                        bytes[bytePos++] = 126;
                        bytes[bytePos++] = 125;
                    }
                    return bytePos - byteIndex;
                }
                ch = chars[charPos];
                if (ch < '~') {
                    if (state != ShiftState.Ascii && byteEnd - bytePos < 3) {
                        return -1;
                    }
                    if (state != ShiftState.Ascii) {
                        bytes[bytePos++] = 126;
                        bytes[bytePos++] = 125;
                        state = ShiftState.Ascii;
                    }
                    if (ch == 0) {
                        bytes[bytePos++] = 0;
                        // Same arithmetic as in GetBytesShiftState, equal to bytePos - byteIndex.
                        return bytePos - limit + available - 4;
                    }
                    bytes[bytePos++] = (byte)ch;
                } else if (ch < 128) {
                    if (byteEnd - bytePos < (state != ShiftState.Ascii ? 2 : 0) + (127 == ch ? 1 : 2)) {
                        return -1;
                    }
                    if (state != ShiftState.Ascii) {
                        bytes[bytePos++] = 126;
                        bytes[bytePos++] = 125;
                        state = ShiftState.Ascii;
                    }
                    if (127 == ch) {
                        bytes[bytePos++] = 127;
                    } else {
                        bytes[bytePos++] = 126;
                        bytes[bytePos++] = 126;
                    }
                } else {
                    ch = CodePageEncoding.LookupRange(KanaRanges, ch);
                    if (CodePageEncoding.FallbackChar == ch) {
                        // This check covers only the 2 bytes for leaving double-byte mode; room
                        // for the reference is checked separately below.
                        if (state != ShiftState.Ascii && byteEnd - bytePos < 2) {
                            return -1;
                        }
                        if (state != ShiftState.Ascii) {
                            bytes[bytePos++] = 126;
                            bytes[bytePos++] = 125;
                            state = ShiftState.Ascii;
                        }
                        // Room for the longest reference: '&#', five digits, ';'. Example: U+00E9
                        // is written as &#233;, 6 bytes. The reference is always written in ASCII
                        // mode.
                        if (bytes.Length - bytePos < 8) {
                            return -1;
                        }
                        bytes[bytePos++] = 38;
                        bytes[bytePos++] = 35;
                        // Uses the original char, since ch now holds FallbackChar.
                        bytePos += HtmlEntityEncoding.WriteDecimalEntity(chars[charPos], bytes, bytePos);
                        bytes[bytePos++] = 59;
                    } else {
                        if (byteEnd - bytePos < (ShiftState.DoubleByte != state ? 4 : 2)) {
                            return -1;
                        }
                        if (ShiftState.DoubleByte != state) {
                            bytes[bytePos++] = 126;
                            bytes[bytePos++] = 123;
                            state = ShiftState.DoubleByte;
                        }
                        byte lowByte = (byte)(ch & 255);
                        byte highByte = (byte)(ch >> 8 & 255);
                        bytes[bytePos++] = lowByte;
                        bytes[bytePos++] = highByte;
                    }
                }
            }
            return -1;
        }
    }
}
