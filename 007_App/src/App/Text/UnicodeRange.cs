/*
 * Holds one block of a code-point table: code point StartAddress+i maps to ConversionArray[i] for
 * each i below RangeLength, as read by LookupRange.
 */
namespace App.Text {
    internal class UnicodeRange {
        public ushort StartAddress;
        public ushort RangeLength;
        public ushort[] ConversionArray;
        public UnicodeRange(ushort startaddr, ushort length, ushort[] pconversionarray) {
            StartAddress = startaddr;
            RangeLength = length;
            ConversionArray = pconversionarray;
        }
    }
}
