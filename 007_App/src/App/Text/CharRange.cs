/*
 * Holds one block of a single-byte table: code point StartAddress+i maps to ConversionChars[i] for
 * each i below RangeLength.
 */
namespace App.Text {
    internal class CharRange {
        public ushort StartAddress;
        public ushort RangeLength;
        public char[] ConversionChars;
        public CharRange(ushort startaddr, ushort length, char[] pconversionarray) {
            StartAddress = startaddr;
            RangeLength = length;
            ConversionChars = pconversionarray;
        }
    }
}
