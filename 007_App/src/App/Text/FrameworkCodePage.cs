using System;
using System.Collections;
using System.Text;
namespace App.Text {
    /// <summary>
    /// Fills the code-page tables of App.Text from the framework's own encodings: each byte
    /// sequence of one to three bytes that decodes to one char and encodes back to itself.
    /// The misses are CodePageEncoding's FallbackChar and ReplacementChar, written out here
    /// because CodePageEncoding's own initializer reads the tables being built.
    /// </summary>
    internal static class FrameworkCodePage {
        private static void Scan(int codePage, Action<byte[], char> found) {
            Encoding enc = Encoding.GetEncoding(codePage);
            for (int i = 0; i < 0x100 + 0x8000 + 94 * 94; i++) {
                byte[] b = i < 0x100 ? new byte[] { (byte)i } : i < 0x8100 ? new byte[] { (byte)(0x80 + ((i - 0x100) >> 8)), (byte)i } : new byte[] { 0x8F, (byte)(0xA1 + (i - 0x8100) / 94), (byte)(0xA1 + (i - 0x8100) % 94) };
                string s = enc.GetString(b);
                if (s.Length == 1 && s[0] < 0xFFFF && Convert.ToBase64String(enc.GetBytes(s)) == Convert.ToBase64String(b)) {
                    found(b, s[0]);
                }
            }
        }
        /// <summary>
        /// One range over U+0000..U+FFFE for LookupRange. pack gives the value of a char's bytes,
        /// or -1 to leave the char out (FallbackChar).
        /// </summary>
        public static UnicodeRange[] Ranges(int codePage, Func<byte[], int> pack) {
            ushort[] map = new ushort[0xFFFF];
            for (int i = 0; i < map.Length; i++) {
                map[i] = 0x1A00;
            }
            Scan(codePage, (b, c) => { if (pack(b) >= 0) map[c] = (ushort)pack(b); });
            return new UnicodeRange[] { new UnicodeRange(0, 0xFFFF, map) };
        }
        /// <summary>
        /// The form the double-byte encoders write: a single byte in the high half, two bytes
        /// lead low and trail high.
        /// </summary>
        public static int Dbcs(byte[] b) {
            return b.Length == 1 ? b[0] << 8 : b.Length == 2 ? b[1] << 8 | b[0] : -1;
        }
        /// <summary>
        /// The same for the last two bytes when both lie in 0xA1..0xFE, less 0x80 each (the
        /// 7-bit form of EUC, ISO-2022 and HZ).
        /// </summary>
        public static int SevenBit(byte[] b) {
            if (b.Length < 2) {
                return -1;
            }
            int lead = b[b.Length - 2], trail = b[b.Length - 1];
            return lead >= 0xA1 && trail >= 0xA1 ? (trail - 0x80) << 8 | (lead - 0x80) : -1;
        }
        /// <summary>
        /// One range over U+0000..U+FFFE for LookupSimpleRange; chars the code page lacks give
        /// ReplacementChar.
        /// </summary>
        public static CharRange[] SingleByte(int codePage) {
            char[] map = new char[0xFFFF];
            for (int i = 0; i < map.Length; i++) {
                map[i] = '\u001A';
            }
            Scan(codePage, (b, c) => { if (b.Length == 1) map[c] = (char)b[0]; });
            return new CharRange[] { new CharRange(0, 0xFFFF, map) };
        }
        /// <summary>
        /// Byte code (a single byte, or lead &lt;&lt; 8 | trail) to char code, both boxed ints,
        /// for LookupHashtable.
        /// </summary>
        public static Hashtable Decoding(int codePage) {
            Hashtable table = new Hashtable();
            Scan(codePage, (b, c) => { if (b.Length < 3) table[b.Length == 1 ? b[0] : b[0] << 8 | b[1]] = (int)c; });
            return table;
        }
    }
}
