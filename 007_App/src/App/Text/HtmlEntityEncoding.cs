/*
 * Provides an encode-only Encoding whose delegates write chars the target code page lacks as HTML
 * numeric character references. It also holds the two byte-writing helpers those encoders share. A
 * constructor picks one CodePageInfo, by web name from CodePageTable or passed in directly. The
 * counting and encoding members forward to that entry's EncodeFunction. Every decoding member
 * throws NotImplementedException.
 */
using System;
using System.Text;
namespace App.Text {
    internal class HtmlEntityEncoding : System.Text.Encoding {
        /// <summary>
        /// Parallels CodePageEncoding.CodePages but points at the entity-writing encoders with
        /// larger per-char maximums; the first entry with a matching WebName wins.
        /// </summary>
        public static readonly CodePageInfo[] CodePageTable = new CodePageInfo[]{new CodePageInfo(TextByteEncoder.FallbackText, TextByteEncoder.DefaultText, new CharsToBytesEncoder(TextByteEncoder.EncodeCharsToHtmlBytes), TextByteEncoder.CharLimit), new CodePageInfo(Iso2022JpEncoder.WebName, Iso2022JpEncoder.HeaderName, new CharsToBytesEncoder(Iso2022JpEncoder.GetBytesJisWithEntities), Iso2022JpEncoder.HtmlMaxBytesPerChar), new CodePageInfo(Iso2022KrEncoder.WebName, Iso2022KrEncoder.HeaderName, new CharsToBytesEncoder(Iso2022KrEncoder.EncodeKrWithEntities), Iso2022KrEncoder.HtmlMaxBytesPerChar), new CodePageInfo(ExtendedDbcsCodec.ExtendedWebName, ExtendedDbcsCodec.ExtendedIsoName, new CharsToBytesEncoder(ExtendedDbcsCodec.GetBytesHtmlFallback), ExtendedDbcsCodec.ExtendedHtmlMaxBytesPerChar), new CodePageInfo(DoubleByteCodec.CodePageWebName, DoubleByteCodec.CodePageIsoName, new CharsToBytesEncoder(DoubleByteCodec.GetBytesWithHtmlFallback), DoubleByteCodec.HtmlMaxBytesPerChar), new CodePageInfo(ShiftJisCodec.ShiftJisWebName, ShiftJisCodec.ShiftJisIsoName, new CharsToBytesEncoder(ShiftJisCodec.GetBytesShiftStateHtml), ShiftJisCodec.ShiftJisHtmlMaxBytesPerChar), new CodePageInfo(SimpleByteCodec.SimpleWebName, SimpleByteCodec.SimpleIsoName, new CharsToBytesEncoder(SimpleByteCodec.GetBytesSimpleHtml), SimpleByteCodec.SimpleHtmlMaxBytesPerChar), new CodePageInfo(Latin1Encoder.WebName, Latin1Encoder.HeaderName, new CharsToBytesEncoder(Latin1Encoder.GetBytesLatin1WithEntities), Latin1Encoder.HtmlMaxBytesPerChar), new CodePageInfo(TableEncoder.WebName, TableEncoder.HeaderName, new CharsToBytesEncoder(TableEncoder.GetBytesWithEntities), TableEncoder.HtmlMaxBytesPerChar), new CodePageInfo(SingleByteHtmlEncoder.Name, SingleByteHtmlEncoder.WebName, new CharsToBytesEncoder(SingleByteHtmlEncoder.EncodeWithEntities), SingleByteHtmlEncoder.MaxCharCount), new CodePageInfo(SingleByteRawEncoder.AltName, SingleByteRawEncoder.AltWebName, new CharsToBytesEncoder(SingleByteRawEncoder.EncodeAltWithEntities), SingleByteRawEncoder.AltMaxCharCount), new CodePageInfo(AsciiEncoder.AsciiName, AsciiEncoder.AsciiWebName, new CharsToBytesEncoder(AsciiEncoder.EncodeAsciiWithEntities), AsciiEncoder.AsciiMaxCharCount), new CodePageInfo(DoubleByteEncoder.DoubleByteName, DoubleByteEncoder.DoubleByteWebName, new CharsToBytesEncoder(DoubleByteEncoder.EncodeDoubleByteWithEntities), DoubleByteEncoder.DoubleByteMaxCharCount)};
        private CodePageInfo codePage;
        /// <summary>
        /// Exact, case-sensitive match against CodePageTable; an unknown name throws
        /// ArgumentException.
        /// </summary>
        public HtmlEntityEncoding(string codePageInfoWebName) {
            foreach (CodePageInfo info in CodePageTable) {
                if (info.WebName == codePageInfoWebName) {
                    codePage = info;
                    return;
                }
            }
            throw new System.ArgumentException("No code page with the specified WebName was found.", "codePageInfoEncodingName");
        }
        public HtmlEntityEncoding(CodePageInfo codePage) {
            if (codePage == null) {
                throw new System.ArgumentNullException("codePage");
            }
            this.codePage = codePage;
        }
        /// <summary>
        /// Encodes into a worst-case scratch buffer and returns the count; for example, 4 chars
        /// with an 8-byte maximum use a 32-byte buffer. A -1 from the encoder is returned as it is.
        /// </summary>
        public override int GetByteCount(char[] chars, int index, int count) {
            byte[] buffer = new byte[codePage.MaxBytesPerChar * count];
            return codePage.EncodeFunction.Invoke(chars, index, count, buffer, 0);
        }
        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex) {
            return codePage.EncodeFunction.Invoke(chars, charIndex, charCount, bytes, byteIndex);
        }
        public override int GetMaxByteCount(int charCount) {
            return codePage.MaxBytesPerChar * charCount;
        }
        /// <summary>
        /// Decoding is not supported: this and the other byte-to-char members throw.
        /// </summary>
        public override int GetMaxCharCount(int byteCount) {
            throw new System.NotImplementedException("Decoder functions not implemented.");
        }
        public override int GetCharCount(byte[] bytes, int index, int count) {
            throw new System.NotImplementedException("Decoder functions not implemented.");
        }
        public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex) {
            throw new System.NotImplementedException("Decoder functions not implemented.");
        }
        /// <summary>
        /// Writes only the decimal digits of the UTF-16 code as ASCII and returns how many were
        /// written, at most five for a 16-bit value. Callers add '&amp;#' before and ';' after, and
        /// check the room first. Example: 'é' (U+00E9) writes '2','3','3' and returns 3.
        /// </summary>
        public static int WriteDecimalEntity(char ch, byte[] targetBuffer, int targetIndex) {
            ushort code = ch;
            string text = code.ToString();
            return System.Text.Encoding.ASCII.GetBytes(text, 0, text.Length, targetBuffer, targetIndex);
        }
        /// <summary>
        /// Escapes markup characters and returns the byte count, 1, 4 or 5. It returns -1 when the
        /// char is one of &amp; &lt; = &gt; and fewer than 5 bytes remain.
        /// </summary>
        public static int WriteNamedEntity(byte[] targetOutputBuffer, int startIndexInOutputBuffer, char inputChar) {
            // Only '&', '<', '=' and '>' get past this test. Any other char is written as one
            // byte, keeping only its low 8 bits, and the caller must leave at least one free byte
            // for it.
            if (inputChar > '>' || inputChar < '<' && inputChar != '&') {
                targetOutputBuffer[startIndexInOutputBuffer++] = (byte)inputChar;
                return 1;
            }
            // Checks for 5 free bytes before any escape; the longest escape is "&amp;".
            if (targetOutputBuffer.Length - startIndexInOutputBuffer < 5) {
                return -1;
            }
            char ch = inputChar;
            switch (ch) {
            // '=' lies between '<' and '>', so it passes the test above, but it is written
            // unchanged.
            case '=':
                targetOutputBuffer[startIndexInOutputBuffer++] = (byte)inputChar;
                return 1;
            case '<':
                // Writes the 4 ASCII bytes of &lt;.
                targetOutputBuffer[startIndexInOutputBuffer++] = 38;
                targetOutputBuffer[startIndexInOutputBuffer++] = 108;
                targetOutputBuffer[startIndexInOutputBuffer++] = 116;
                targetOutputBuffer[startIndexInOutputBuffer++] = 59;
                return 4;
            case '>':
                // Writes the 4 ASCII bytes of &gt;.
                targetOutputBuffer[startIndexInOutputBuffer++] = 38;
                targetOutputBuffer[startIndexInOutputBuffer++] = 103;
                targetOutputBuffer[startIndexInOutputBuffer++] = 116;
                targetOutputBuffer[startIndexInOutputBuffer++] = 59;
                return 4;
            // The default case can only be reached by '&', since the first test lets nothing else
            // through outside the cases; both write the 5 bytes of &amp;.
            case '&':
            default:
                targetOutputBuffer[startIndexInOutputBuffer++] = 38;
                targetOutputBuffer[startIndexInOutputBuffer++] = 97;
                targetOutputBuffer[startIndexInOutputBuffer++] = 109;
                targetOutputBuffer[startIndexInOutputBuffer++] = 112;
                targetOutputBuffer[startIndexInOutputBuffer++] = 59;
                return 5;
            }
        }
    }
}
