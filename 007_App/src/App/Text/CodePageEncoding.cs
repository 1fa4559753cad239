/*
 * Adapts table-driven code page functions to System.Text.Encoding. A constructor picks one
 * CodePageInfo, either by web name from the static CodePages table or passed in directly. Every
 * encode and decode member then forwards to that entry's delegates, so the selected entry is the
 * only state. The static lookup helpers map a UTF-16 unit through range or hash tables and return
 * a marker char on a miss. The encoders in this namespace test that marker to choose a replacement
 * byte or an entity. GetEncoder and GetDecoder wrap this instance in adapters that keep no state
 * of their own.
 */
using System;
using System.Text;
namespace App.Text {
    internal class CodePageEncoding : System.Text.Encoding {
        /// <summary>
        /// Byte value written for a char the target code page cannot represent; it equals the value
        /// LookupSimpleRange returns on a miss.
        /// </summary>
        public static readonly char ReplacementChar = '\u001A';
        /// <summary>
        /// Miss marker returned by LookupRange and LookupHashtable. It is U+1A00, so its low byte
        /// is 0 and its high byte equals ReplacementChar; DoubleByteCodec.GetBytesWithRanges
        /// therefore writes that byte for a miss without a separate check.
        /// </summary>
        public static readonly char FallbackChar = 'ᨀ';
        /// <summary>
        /// Searched in order by WebName, and the first match wins. Only the first two entries use
        /// the five-argument constructor and carry a DecodeFunction; the rest can encode but not
        /// decode.
        /// </summary>
        public static readonly CodePageInfo[] CodePages = new CodePageInfo[]{new CodePageInfo(TextByteEncoder.FallbackText, TextByteEncoder.DefaultText, new BytesToCharsDecoder(ByteCharDecoder.DecodeToChars), new CharsToBytesEncoder(TextByteEncoder.EncodeCharsToBytes), TextByteEncoder.ByteLimit), new CodePageInfo(Latin1Encoder.WebName, Latin1Encoder.HeaderName, new BytesToCharsDecoder(Latin1Decoder.DecodeBytes), new CharsToBytesEncoder(Latin1Encoder.GetBytesLatin1), Latin1Encoder.MaxBytesPerChar), new CodePageInfo(Iso2022JpEncoder.WebName, Iso2022JpEncoder.HeaderName, new CharsToBytesEncoder(Iso2022JpEncoder.GetBytesJis), Iso2022JpEncoder.MaxBytesPerChar), new CodePageInfo(Iso2022KrEncoder.WebName, Iso2022KrEncoder.HeaderName, new CharsToBytesEncoder(Iso2022KrEncoder.EncodeKr), Iso2022KrEncoder.MaxBytesPerChar), new CodePageInfo(ExtendedDbcsCodec.ExtendedWebName, ExtendedDbcsCodec.ExtendedIsoName, new CharsToBytesEncoder(ExtendedDbcsCodec.GetBytesReplacing), ExtendedDbcsCodec.ExtendedMaxBytesPerChar), new CodePageInfo(DoubleByteCodec.CodePageWebName, DoubleByteCodec.CodePageIsoName, new CharsToBytesEncoder(DoubleByteCodec.GetBytesWithRanges), DoubleByteCodec.MaxBytesPerChar), new CodePageInfo(ShiftJisCodec.ShiftJisWebName, ShiftJisCodec.ShiftJisIsoName, new CharsToBytesEncoder(ShiftJisCodec.GetBytesShiftState), ShiftJisCodec.ShiftJisMaxBytesPerChar), new CodePageInfo(SimpleByteCodec.SimpleWebName, SimpleByteCodec.SimpleIsoName, new CharsToBytesEncoder(SimpleByteCodec.GetBytesSimple), SimpleByteCodec.SimpleMaxBytesPerChar), new CodePageInfo(TableEncoder.WebName, TableEncoder.HeaderName, new CharsToBytesEncoder(TableEncoder.GetBytes), TableEncoder.MaxBytesPerChar), new CodePageInfo(SingleByteHtmlEncoder.Name, SingleByteHtmlEncoder.WebName, new CharsToBytesEncoder(SingleByteHtmlEncoder.EncodeRaw), SingleByteHtmlEncoder.MaxByteCount), new CodePageInfo(SingleByteRawEncoder.AltName, SingleByteRawEncoder.AltWebName, new CharsToBytesEncoder(SingleByteRawEncoder.EncodeRawTerminated), SingleByteRawEncoder.AltMaxByteCount), new CodePageInfo(AsciiEncoder.AsciiName, AsciiEncoder.AsciiWebName, new CharsToBytesEncoder(AsciiEncoder.EncodeAsciiRaw), AsciiEncoder.AsciiMaxByteCount), new CodePageInfo(DoubleByteEncoder.DoubleByteName, DoubleByteEncoder.DoubleByteWebName, new CharsToBytesEncoder(DoubleByteEncoder.EncodeDoubleByteRaw), DoubleByteEncoder.DoubleByteMaxByteCount)};
        /// <summary>
        /// The entry every member delegates to; GetDecoder may replace it with the table entry of
        /// the same web name.
        /// </summary>
        private CodePageInfo currentCodePage;
        private string currentWebName = null;
        /// <summary>
        /// Linear search with exact, case-sensitive comparison; an unknown name throws
        /// ArgumentException.
        /// </summary>
        public CodePageEncoding(string codePageInfoWebName) {
            foreach (CodePageInfo info in CodePages) {
                if (info.WebName == codePageInfoWebName) {
                    currentCodePage = info;
                    currentWebName = info.WebName;
                    return;
                }
            }
            throw new System.ArgumentException("No code page with the specified encoding name was found.", "codePageInfoEncodingName");
        }
        public CodePageEncoding(CodePageInfo codePage) {
            if (codePage == null) {
                throw new System.ArgumentNullException("codePage");
            }
            currentWebName = codePage.WebName;
            currentCodePage = codePage;
        }
        /// <summary>
        /// Counts by encoding into a scratch buffer sized for the worst case,
        /// MaxBytesPerChar*count, and returning the encoder's result. For example, 10 chars at 2
        /// bytes each use a 20-byte buffer, so counting costs a full encode. A -1 from the encoder
        /// is passed through unchanged.
        /// </summary>
        public override int GetByteCount(char[] chars, int index, int count) {
            byte[] buffer = new byte[currentCodePage.MaxBytesPerChar * count];
            return currentCodePage.EncodeFunction.Invoke(chars, index, count, buffer, 0);
        }
        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex) {
            return currentCodePage.EncodeFunction.Invoke(chars, charIndex, charCount, bytes, byteIndex);
        }
        public override int GetMaxByteCount(int charCount) {
            return currentCodePage.MaxBytesPerChar * charCount;
        }
        public override System.Text.Encoder GetEncoder() {
            return new CodePageEncoding.EncoderAdapter(this);
        }
        /// <summary>
        /// Assumes decoding yields at most one char per byte.
        /// </summary>
        public override int GetMaxCharCount(int byteCount) {
            return byteCount;
        }
        /// <summary>
        /// Decodes into a count-sized scratch array and returns the decoder's count, so it needs a
        /// current entry with a DecodeFunction.
        /// </summary>
        public override int GetCharCount(byte[] bytes, int index, int count) {
            char[] buffer = new char[count];
            return currentCodePage.DecodeFunction.Invoke(bytes, index, count, buffer, 0);
        }
        public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex) {
            return currentCodePage.DecodeFunction.Invoke(bytes, byteIndex, byteCount, chars, charIndex);
        }
        /// <summary>
        /// Makes the table entry with the current web name and a DecodeFunction current. An
        /// instance built from a CodePageInfo outside the table therefore decodes with the table's
        /// delegate. With no such entry it throws NotImplementedException.
        /// </summary>
        public override System.Text.Decoder GetDecoder() {
            foreach (CodePageInfo info in CodePages) {
                if (info.DecodeFunction != null && info.WebName == currentWebName) {
                    currentCodePage = info;
                    return new CodePageEncoding.DecoderAdapter(this);
                }
            }
            throw new System.NotImplementedException("Code page not implemented.");
        }
        /// <summary>
        /// Scans the ranges in order and returns the first hit, the converted value at offset
        /// uch-StartAddress. Example: a range starting at 0x4E00 with length 3 maps 0x4E02 through
        /// ConversionArray[2], while 0x4E03 falls through to later ranges and finally to
        /// FallbackChar. Testing start &lt;= uch first keeps the ushort subtraction from wrapping.
        /// </summary>
        public static char LookupRange(UnicodeRange[] ttb, ushort uch) {
            for (int count = ttb.Length, i = 0; i < count; i++) {
                ushort offset = ttb[i].StartAddress;
                if (offset <= uch) {
                    offset = (ushort)(uch - offset);
                    if (offset < ttb[i].RangeLength) {
                        return (char)ttb[i].ConversionArray[offset];
                    }
                }
            }
            return FallbackChar;
        }
        /// <summary>
        /// Same scan over CharRange tables, but a miss returns 0x1A rather than FallbackChar.
        /// </summary>
        public static char LookupSimpleRange(CharRange[] ttb, ushort uch) {
            for (int count = ttb.Length, i = 0; i < count; i++) {
                ushort offset = ttb[i].StartAddress;
                if (offset <= uch) {
                    offset = (ushort)(uch - offset);
                    if (offset < ttb[i].RangeLength) {
                        return ttb[i].ConversionChars[offset];
                    }
                }
            }
            return '\u001A';
        }
        /// <summary>
        /// The key is looked up as a boxed int, so a key stored as another numeric type does not
        /// match. The value must be a boxed int, because unboxing any other type throws
        /// InvalidCastException.
        /// </summary>
        public static char LookupHashtable(System.Collections.Hashtable table, int input) {
            if (table.ContainsKey(input)) {
                return (char)(int)table[input];
            }
            return FallbackChar;
        }
        /// <summary>
        /// Forwards to the owner and ignores flush; nothing carries over between calls, so each
        /// call is encoded as if it were the whole input.
        /// </summary>
        private class EncoderAdapter : System.Text.Encoder {
            private CodePageEncoding owner;
            public EncoderAdapter(CodePageEncoding encoding) {
                owner = encoding;
            }
            public override int GetByteCount(char[] chars, int index, int count, bool flush) {
                return owner.GetByteCount(chars, index, count);
            }
            public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex, bool flush) {
                return owner.GetBytes(chars, charIndex, charCount, bytes, byteIndex);
            }
        }
        /// <summary>
        /// Forwards to the owner; no partial byte sequence is kept between calls.
        /// </summary>
        private class DecoderAdapter : System.Text.Decoder {
            private CodePageEncoding owner;
            public DecoderAdapter(CodePageEncoding encoding) {
                owner = encoding;
            }
            public override int GetCharCount(byte[] bytes, int index, int count) {
                return owner.GetCharCount(bytes, index, count);
            }
            public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex) {
                return owner.GetChars(bytes, byteIndex, byteCount, chars, charIndex);
            }
        }
    }
}
