/*
 * Encodes a range of UTF-16 chars as ISO-2022-JP bytes. The encoder tracks which character set the
 * output is switched to in a JpShiftState, and writes an escape sequence whenever a char needs a
 * different set. Both encoding methods share the validation, the Jis0208Table lookup and the state
 * machine. They differ only in what an unmappable char becomes: one replacement byte, or an ASCII
 * decimal character reference. Each call starts in ASCII and switches back to ASCII before it
 * returns a count, so separate calls do not depend on each other.
 */
using System;
namespace App.Text
{
	internal class Iso2022JpEncoder
{
private static readonly byte EscapeByte = 0x1B;
public static readonly string WebName = "iso-2022-jp";
public static readonly string HeaderName = "iso-2022-jp";
public static readonly int MaxBytesPerChar = 8;
/// <summary>
/// This is the longest unmappable-char output from a non-ASCII state: a three-byte escape,
/// '&amp;#', up to five digits for a char value of at most 65535, and ';', which makes 11.
/// </summary>
public static readonly int HtmlMaxBytesPerChar = 11;
private static readonly ushort[] MapBlock01;
private static readonly ushort[] MapBlock02;
private static readonly ushort[] MapBlock03;
private static readonly ushort[] MapBlock04;
private static readonly ushort[] MapBlock05;
private static readonly ushort[] MapBlock06;
private static readonly ushort[] MapBlock07;
private static readonly ushort[] MapBlock08;
private static readonly ushort[] MapBlock09;
private static readonly ushort[] MapBlock10;
private static readonly ushort[] MapBlock11;
private static readonly ushort[] MapBlock12;
private static readonly ushort[] MapBlock13;
private static readonly ushort[] MapBlock14;
private static readonly ushort[] MapBlock15;
private static readonly ushort[] MapBlock16;
private static readonly ushort[] MapBlock17;
private static readonly ushort[] MapBlock18;
private static readonly ushort[] MapBlock19;
private static readonly ushort[] MapBlock20;
private static readonly ushort[] MapBlock21;
private static readonly ushort[] MapBlock22;
/// <summary>
/// Table for the two-byte set, built from framework code page 51932; the selector gives -1 for
/// every byte form that is not exactly two bytes long.
/// </summary>
public static readonly UnicodeRange[] Jis0208Table = FrameworkCodePage.Ranges(51932, b => b.Length == 2 ? FrameworkCodePage.SevenBit(b) : -1);
// The framework's ISO-2022-JP reads JIS-Roman as ASCII, so no char maps there.
public static readonly UnicodeRange[] JisRomanTable = new UnicodeRange[0];
/// <summary>
/// Returns the number of bytes written from byteIndex, or -1 if the buffer fills before all chars
/// and the closing escape fit; after -1 the buffer holds partial output.
/// </summary>
public static int GetBytesJis(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
{
if (chars == null || bytes == null)
{
throw new System.ArgumentNullException((chars == null) ? "chars" : "bytes");
}
if (charIndex < 0 || charCount < 0)
{
throw new System.ArgumentOutOfRangeException((charIndex < 0) ? "charIndex" : "charCount");
}
if (chars.Length - charIndex < charCount)
{
throw new System.ArgumentOutOfRangeException("chars");
}
if (byteIndex < 0 || byteIndex > bytes.Length)
{
throw new System.ArgumentOutOfRangeException("byteIndex");
}
// This only guarantees one byte per char; escapes and two-byte codes can still exhaust the buffer,
// which is reported as -1 rather than thrown.
if (bytes.Length - byteIndex < charCount)
{
throw new System.ArgumentException("Output buffer is not large enough for the encoded characters.");
}
char ch;
int charPos = charIndex - 1;
Iso2022JpEncoder.JpShiftState state = Iso2022JpEncoder.JpShiftState.Ascii;
int bytePos = byteIndex;
int byteEnd = bytes.Length;
// The second condition keeps the loop alive for the pass that finds the input exhausted, so the
// closing escape and the count are still produced when the buffer is exactly full; with charCount
// 0 that first pass returns 0.
while (bytePos < byteEnd || charPos + 1 >= charIndex + charCount)
{
charPos++;
if (charPos >= charIndex + charCount)
{
// Output must end in ASCII, so ESC ( B closes it, and it needs 3 free bytes or the call fails.
if (Iso2022JpEncoder.JpShiftState.Ascii != state)
{
if (byteEnd - bytePos < 3)
{
return -1;
}
bytes[bytePos++] = Iso2022JpEncoder.EscapeByte;
bytes[bytePos++] = 40;
bytes[bytePos++] = 66;
}
// Example: 'a' and then a char with table code 0x2422, from byteIndex 0, gives 1 byte for 'a', 3
// for ESC $ B, 2 for the code and 3 for the closing ESC ( B, so 9 is returned.
return bytePos - byteIndex;
}
ch = chars[charPos];
if (ch < '\u0080')
{
if (Iso2022JpEncoder.JpShiftState.Ascii != state)
{
// Four bytes: ESC ( B plus the char itself.
if (byteEnd - bytePos < 4)
{
return -1;
}
bytes[bytePos++] = Iso2022JpEncoder.EscapeByte;
bytes[bytePos++] = 40;
bytes[bytePos++] = 66;
state = Iso2022JpEncoder.JpShiftState.Ascii;
}
bytes[bytePos++] = (byte)ch;
// A null char is written and then ends encoding; any chars after it are not encoded.
if (ch == '\0')
{
return bytePos - byteIndex;
}
}
else
{
byte low;
byte high;
byte single;
char code;
if ((code = CodePageEncoding.LookupRange(Iso2022JpEncoder.Jis0208Table, ch)) != CodePageEncoding.FallbackChar)
{
// Five bytes when ESC $ B must come before the two code bytes, otherwise two.
if (byteEnd - bytePos < ((Iso2022JpEncoder.JpShiftState.Jis0208 != state) ? 5 : 2))
{
return -1;
}
if (Iso2022JpEncoder.JpShiftState.Jis0208 != state)
{
bytes[bytePos++] = Iso2022JpEncoder.EscapeByte;
bytes[bytePos++] = 36;
bytes[bytePos++] = 66;
state = Iso2022JpEncoder.JpShiftState.Jis0208;
}
// The low byte of the table code goes out before the high byte; for code 0x2422 the bytes are 0x22
// then 0x24.
low = (byte)(code & 255);
high = (byte)((code >> 8) & 255);
bytes[bytePos++] = low;
bytes[bytePos++] = high;
}
else if ((code = CodePageEncoding.LookupRange(Iso2022JpEncoder.JisRomanTable, ch)) != CodePageEncoding.FallbackChar)
{
if (Iso2022JpEncoder.JpShiftState.JisRoman != state)
{
bytes[bytePos++] = Iso2022JpEncoder.EscapeByte;
bytes[bytePos++] = 40;
bytes[bytePos++] = 74;
state = Iso2022JpEncoder.JpShiftState.JisRoman;
}
single = (byte)(code >> 8);
bytes[bytePos++] = single;
}
else
{
// The fallback requires 8 free bytes, though it writes at most four: ESC ( B and one replacement
// byte.
if (bytes.Length - bytePos < 8)
{
return -1;
}
if (Iso2022JpEncoder.JpShiftState.Ascii != state)
{
bytes[bytePos++] = Iso2022JpEncoder.EscapeByte;
bytes[bytePos++] = 40;
bytes[bytePos++] = 66;
state = Iso2022JpEncoder.JpShiftState.Ascii;
}
bytes[bytePos++] = (byte)CodePageEncoding.ReplacementChar;
}
}
}
return -1;
}
/// <summary>
/// Same as GetBytesJis, except that an unmappable char becomes ASCII '&amp;#', its decimal value
/// and ';' instead of a replacement byte.
/// </summary>
public static int GetBytesJisWithEntities(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
{
if (chars == null || bytes == null)
{
throw new System.ArgumentNullException((chars == null) ? "chars" : "bytes");
}
if (charIndex < 0 || charCount < 0)
{
throw new System.ArgumentOutOfRangeException((charIndex < 0) ? "charIndex" : "charCount");
}
if (chars.Length - charIndex < charCount)
{
throw new System.ArgumentOutOfRangeException("chars");
}
if (byteIndex < 0 || byteIndex > bytes.Length)
{
throw new System.ArgumentOutOfRangeException("byteIndex");
}
if (bytes.Length - byteIndex < charCount)
{
throw new System.ArgumentException("Output buffer is not large enough for the encoded characters.");
}
char ch;
int charPos = charIndex - 1;
Iso2022JpEncoder.JpShiftState state = Iso2022JpEncoder.JpShiftState.Ascii;
int byteEnd = bytes.Length;
int bytePos = byteIndex;
while (bytePos < byteEnd || charPos + 1 >= charIndex + charCount)
{
charPos++;
if (charPos >= charIndex + charCount)
{
if (Iso2022JpEncoder.JpShiftState.Ascii != state)
{
if (byteEnd - bytePos < 3)
{
return -1;
}
bytes[bytePos++] = Iso2022JpEncoder.EscapeByte;
bytes[bytePos++] = 40;
bytes[bytePos++] = 66;
}
return bytePos - byteIndex;
}
ch = chars[charPos];
if (ch < '\u0080')
{
if (Iso2022JpEncoder.JpShiftState.Ascii != state)
{
if (byteEnd - bytePos < 4)
{
return -1;
}
bytes[bytePos++] = Iso2022JpEncoder.EscapeByte;
bytes[bytePos++] = 40;
bytes[bytePos++] = 66;
state = Iso2022JpEncoder.JpShiftState.Ascii;
}
bytes[bytePos++] = (byte)ch;
if (ch == '\0')
{
return bytePos - byteIndex;
}
}
else
{
byte low;
byte high;
byte single;
char code;
if ((code = CodePageEncoding.LookupRange(Iso2022JpEncoder.Jis0208Table, ch)) != CodePageEncoding.FallbackChar)
{
if (byteEnd - bytePos < ((Iso2022JpEncoder.JpShiftState.Jis0208 != state) ? 5 : 2))
{
return -1;
}
if (Iso2022JpEncoder.JpShiftState.Jis0208 != state)
{
bytes[bytePos++] = Iso2022JpEncoder.EscapeByte;
bytes[bytePos++] = 36;
bytes[bytePos++] = 66;
state = Iso2022JpEncoder.JpShiftState.Jis0208;
}
low = (byte)(code & 255);
high = (byte)((code >> 8) & 255);
bytes[bytePos++] = low;
bytes[bytePos++] = high;
}
else if ((code = CodePageEncoding.LookupRange(Iso2022JpEncoder.JisRomanTable, ch)) != CodePageEncoding.FallbackChar)
{
if (Iso2022JpEncoder.JpShiftState.JisRoman != state)
{
bytes[bytePos++] = Iso2022JpEncoder.EscapeByte;
bytes[bytePos++] = 40;
bytes[bytePos++] = 74;
state = Iso2022JpEncoder.JpShiftState.JisRoman;
}
single = (byte)(code >> 8);
bytes[bytePos++] = single;
}
else
{
if (bytes.Length - bytePos < 8)
{
return -1;
}
// 6 or 3 covers the optional ESC ( B plus '&', '#' and ';'; the digits come from the char's
// decimal value, so 12345 needs 3 + 5 = 8 bytes from ASCII state.
if (bytes.Length - bytePos < ((Iso2022JpEncoder.JpShiftState.Ascii != state) ? 6 : 3) + ((int)chars[charPos]).ToString().Length)
{
return -1;
}
// The reference must be in ASCII, so the set is switched back first; the checks above cover the
// escape and the whole reference.
if (Iso2022JpEncoder.JpShiftState.Ascii != state)
{
bytes[bytePos++] = Iso2022JpEncoder.EscapeByte;
bytes[bytePos++] = 40;
bytes[bytePos++] = 66;
state = Iso2022JpEncoder.JpShiftState.Ascii;
}
bytes[bytePos++] = 38;
bytes[bytePos++] = 35;
// The returned count moves bytePos past the digits so that ';' follows them.
bytePos += HtmlEntityEncoding.WriteDecimalEntity(chars[charPos], bytes, bytePos);
bytes[bytePos++] = 59;
}
}
}
return -1;
}

private enum JpShiftState
{
Ascii,
Jis0208,
JisRoman
}
}
}
