/*
 * Encodes UTF-16 text using three range tables built by FrameworkCodePage.Ranges for code page
 * 51932. Chars below 128 are copied as they are. Other chars are tried against RangeSetB (two
 * bytes), then RangeSetC (0x8F plus two bytes), then RangeSetA (0x8E plus one byte), and the first
 * hit decides the output. A NUL is written and ends encoding early. Both methods return the bytes
 * written or -1 when space runs out; they differ only in what an unmapped char becomes, the byte
 * 0x1A or a numeric character reference.
 */
namespace App.Text {
    internal class ExtendedDbcsCodec {
        public static readonly string ExtendedWebName = "euc-jp";
        public static readonly string ExtendedIsoName = "euc-jp";
        /// <summary>
        /// Largest output per char in the plain encoder: three bytes for a RangeSetC hit.
        /// </summary>
        public static readonly int ExtendedMaxBytesPerChar = 3;
        /// <summary>
        /// The entity fallback can write up to 8 bytes for one char.
        /// </summary>
        public static readonly int ExtendedHtmlMaxBytesPerChar = 8;
        private static readonly ushort[] ExtendedTable01;
        private static readonly ushort[] ExtendedTable02;
        private static readonly ushort[] ExtendedTable03;
        private static readonly ushort[] ExtendedTable04;
        private static readonly ushort[] ExtendedTable05;
        private static readonly ushort[] ExtendedTable06;
        private static readonly ushort[] ExtendedTable07;
        private static readonly ushort[] ExtendedTable08;
        private static readonly ushort[] ExtendedTable09;
        private static readonly ushort[] ExtendedTable10;
        private static readonly ushort[] ExtendedTable11;
        private static readonly ushort[] ExtendedTable12;
        private static readonly ushort[] ExtendedTable13;
        private static readonly ushort[] ExtendedTable14;
        private static readonly ushort[] ExtendedTable15;
        private static readonly ushort[] ExtendedTable16;
        private static readonly ushort[] ExtendedTable17;
        private static readonly ushort[] ExtendedTable18;
        private static readonly ushort[] ExtendedTable19;
        private static readonly ushort[] ExtendedTable20;
        private static readonly ushort[] ExtendedTable21;
        private static readonly ushort[] ExtendedTable22;
        private static readonly ushort[] ExtendedTable23;
        private static readonly ushort[] ExtendedTable24;
        private static readonly ushort[] ExtendedTable25;
        private static readonly ushort[] ExtendedTable26;
        private static readonly ushort[] ExtendedTable27;
        private static readonly ushort[] ExtendedTable28;
        private static readonly ushort[] ExtendedTable29;
        private static readonly ushort[] ExtendedTable30;
        private static readonly ushort[] ExtendedTable31;
        private static readonly ushort[] ExtendedTable32;
        private static readonly ushort[] ExtendedTable33;
        private static readonly ushort[] ExtendedTable34;
        private static readonly ushort[] ExtendedTable35;
        /// <summary>
        /// Keeps only two-byte sequences led by 0x8E and stores the second byte in the high byte,
        /// so the encoder can write 0x8E followed by value&gt;&gt;8. Example: 8E B1 is stored as
        /// 0xB100 and written back as 8E B1.
        /// </summary>
        public static readonly UnicodeRange[] RangeSetA = FrameworkCodePage.Ranges(51932, b => b.Length == 2 && b[0] == 0x8E ? b[1] << 8 : -1);
        /// <summary>
        /// Two-byte sequences in the packed form SevenBit returns; the encoder adds 128 to each
        /// stored byte, low byte first.
        /// </summary>
        public static readonly UnicodeRange[] RangeSetB = FrameworkCodePage.Ranges(51932, b => b.Length == 2 ? FrameworkCodePage.SevenBit(b) : -1);
        /// <summary>
        /// Three-byte sequences stored the same way; the encoder writes them after a 0x8F lead
        /// byte.
        /// </summary>
        public static readonly UnicodeRange[] RangeSetC = FrameworkCodePage.Ranges(51932, b => b.Length == 3 ? FrameworkCodePage.SevenBit(b) : -1);
        public static int GetBytesReplacing(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex) {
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
            // Only one output byte per input char is guaranteed; longer sequences are checked as
            // they are written.
            if (bytes.Length - byteIndex < charCount) {
                throw new System.ArgumentException("Output buffer is not large enough for the encoded characters.");
            }
            char ch, mapped;
            int charPos = charIndex - 1;
            int byteEnd = bytes.Length;
            int bytePos = byteIndex;
            // Runs while output room remains, or once the input is exhausted, so the count is
            // returned even when the buffer is exactly full; otherwise the loop exits to -1.
            while (bytePos < byteEnd || charPos + 1 >= charIndex + charCount) {
                charPos++;
                if (charPos >= charIndex + charCount) {
                    return bytePos - byteIndex;
                }
                ch = chars[charPos];
                if (ch < 128) {
                    // The loop condition guarantees one free byte here.
                    bytes[bytePos++] = (byte)ch;
                    // A NUL is written and stops encoding; chars after it are neither read nor
                    // counted.
                    if (ch == 0) {
                        return bytePos - byteIndex;
                    }
                } else {
                    // RangeSetB is tried first, so a char present in several tables takes the
                    // two-byte form.
                    mapped = CodePageEncoding.LookupRange(RangeSetB, ch);
                    if (mapped != CodePageEncoding.FallbackChar) {
                        // Every space check comes before its writes, so a -1 never leaves half a
                        // sequence.
                        if (byteEnd - bytePos < 2) {
                            return -1;
                        }
                        // Each stored byte is raised by 128 (mod 256), low byte first. Example: a
                        // stored 0x2130 is written as B0 A1.
                        bytes[bytePos++] = (byte)(mapped + 128);
                        bytes[bytePos++] = (byte)((mapped >> 8) + 128);
                    } else {
                        mapped = CodePageEncoding.LookupRange(RangeSetC, ch);
                        if (mapped != CodePageEncoding.FallbackChar) {
                            if (byteEnd - bytePos < 3) {
                                return -1;
                            }
                            // 0x8F leads the three-byte form; the two stored bytes follow, raised
                            // by 128 as in the two-byte form.
                            bytes[bytePos++] = 143;
                            bytes[bytePos++] = (byte)(mapped + 128);
                            bytes[bytePos++] = (byte)((mapped >> 8) + 128);
                        } else {
                            mapped = CodePageEncoding.LookupRange(RangeSetA, ch);
                            if (mapped != CodePageEncoding.FallbackChar) {
                                if (byteEnd - bytePos < 2) {
                                    return -1;
                                }
                                bytes[bytePos++] = 142;
                                bytes[bytePos++] = (byte)(mapped >> 8);
                            } else {
                                // A char found in none of the tables becomes the single byte 0x1A.
                                bytes[bytePos++] = (byte)CodePageEncoding.ReplacementChar;
                            }
                        }
                    }
                }
            }
            // Reached when output space runs out before the input ends; bytes already written stay
            // in the buffer.
            return -1;
        }
        /// <summary>
        /// Same lookup order and loop as GetBytesReplacing; only the final miss branch differs.
        /// </summary>
        public static int GetBytesHtmlFallback(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex) {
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
            char ch, mapped;
            int charPos = charIndex - 1;
            int bytePos = byteIndex;
            int byteEnd = bytes.Length;
            while (bytePos < byteEnd || charPos + 1 >= charIndex + charCount) {
                charPos++;
                if (charPos >= charIndex + charCount) {
                    return bytePos - byteIndex;
                }
                ch = chars[charPos];
                if (ch < 128) {
                    bytes[bytePos++] = (byte)ch;
                    if (ch == 0) {
                        return bytePos - byteIndex;
                    }
                } else {
                    mapped = CodePageEncoding.LookupRange(RangeSetB, ch);
                    if (mapped != CodePageEncoding.FallbackChar) {
                        if (byteEnd - bytePos < 2) {
                            return -1;
                        }
                        bytes[bytePos++] = (byte)(mapped + 128);
                        bytes[bytePos++] = (byte)((mapped >> 8) + 128);
                    } else {
                        mapped = CodePageEncoding.LookupRange(RangeSetC, ch);
                        if (mapped != CodePageEncoding.FallbackChar) {
                            if (byteEnd - bytePos < 3) {
                                return -1;
                            }
                            bytes[bytePos++] = 143;
                            bytes[bytePos++] = (byte)(mapped + 128);
                            bytes[bytePos++] = (byte)((mapped >> 8) + 128);
                        } else {
                            mapped = CodePageEncoding.LookupRange(RangeSetA, ch);
                            if (mapped != CodePageEncoding.FallbackChar) {
                                if (byteEnd - bytePos < 2) {
                                    return -1;
                                }
                                bytes[bytePos++] = 142;
                                bytes[bytePos++] = (byte)(mapped >> 8);
                            } else {
                                // Unlike the other shortfalls, which return -1, too little room
                                // for an 8-byte reference throws ApplicationException.
                                if (bytes.Length - bytePos < 8) {
                                    throw new System.ApplicationException("The output buffer is not large enough to output the encoded bytes.");
                                }
                                bytes[bytePos++] = 38;
                                bytes[bytePos++] = 35;
                                // Decimal digits of the UTF-16 code, placed between '&#' and ';'.
                                // Example: U+2603 becomes &#9731;, which is 7 bytes.
                                bytePos += HtmlEntityEncoding.WriteDecimalEntity(ch, bytes, bytePos);
                                bytes[bytePos++] = 59;
                            }
                        }
                    }
                }
            }
            return -1;
        }
    }
}
