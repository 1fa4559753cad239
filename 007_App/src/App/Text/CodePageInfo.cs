/*
 * Describes one code page for CodePageEncoding and HtmlEntityEncoding: its names, the worst-case
 * bytes per char used to size buffers, and its encode delegate plus an optional decode delegate.
 */
using System;
namespace App.Text {
    internal class CodePageInfo {
        public CharsToBytesEncoder EncodeFunction;
        private string webName;
        private string isoName;
        /// <summary>
        /// Multiplied by a char count to size scratch and maximum buffers, so it must cover the
        /// longest output of one char, escapes and entities included.
        /// </summary>
        private int maxBytesPerChar;
        public BytesToCharsDecoder DecodeFunction;
        /// <summary>
        /// Encode-only entry: the encoder is required and DecodeFunction stays null, so decoding
        /// through this entry is not possible.
        /// </summary>
        public CodePageInfo(string webName, string isoName, CharsToBytesEncoder encoderFunc, int maxBytesPerChar) {
            if (webName == null) {
                throw new System.ArgumentNullException("webName");
            }
            if (webName == string.Empty) {
                throw new System.ArgumentException("encodingName must not be empty.");
            }
            if (encoderFunc == null) {
                throw new System.ArgumentNullException("encoderFunc");
            }
            this.webName = webName;
            this.isoName = isoName;
            EncodeFunction = encoderFunc;
            this.maxBytesPerChar = maxBytesPerChar;
            DecodeFunction = null;
        }
        /// <summary>
        /// Decoding entry: the decoder is required, but the encoder is stored without a null check.
        /// </summary>
        public CodePageInfo(string webName, string isoName, BytesToCharsDecoder decoderFunc, CharsToBytesEncoder encoderFunc, int maxBytesPerChar) {
            if (webName == null) {
                throw new System.ArgumentNullException("webName");
            }
            if (webName == string.Empty) {
                throw new System.ArgumentException("decodingName must not be empty.");
            }
            if (decoderFunc == null) {
                throw new System.ArgumentNullException("decoderFunc");
            }
            this.webName = webName;
            this.isoName = isoName;
            DecodeFunction = decoderFunc;
            EncodeFunction = encoderFunc;
            this.maxBytesPerChar = maxBytesPerChar;
        }
        public string WebName {
            get {
                return webName;
            }
        }
        public string IsoName {
            get {
                return isoName;
            }
        }
        public int MaxBytesPerChar {
            get {
                return maxBytesPerChar;
            }
        }
    }
}
