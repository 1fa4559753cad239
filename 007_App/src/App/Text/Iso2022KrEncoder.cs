/*
 * Encodes UTF-16 chars as ISO-2022-KR bytes. Chars below 0x7F pass through as single bytes, and
 * chars found in Ksc5601Table are sent as two-byte codes between shift-out and shift-in bytes.
 * KrShiftState records three things: whether the designation escape is still unwritten (Initial),
 * whether output is in single-byte mode, and whether it is in double-byte mode. The escape is
 * written at most once per call, just before the first double-byte char. Both methods share this
 * state machine and differ in what unmappable chars become; each returns the number of bytes
 * written, or -1 when the buffer runs out.
 */
using System;
namespace App.Text
{
	internal class Iso2022KrEncoder
{
private static readonly byte EscapeByte = 0x1B;
private static readonly byte ShiftInByte = 0x0F;
private static readonly byte ShiftOutByte = 0x0E;
public static readonly string WebName = "iso-2022-kr";
public static readonly string HeaderName = "iso-2022-kr";
/// <summary>
/// Worst case for one char from Initial state: the four-byte escape, shift-out and two code bytes
/// make 7.
/// </summary>
public static readonly int MaxBytesPerChar = 7;
/// <summary>
/// Shift-in, '&amp;#', up to five digits and ';' make 9.
/// </summary>
public static readonly int HtmlMaxBytesPerChar = 9;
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
/// Built from framework code page 949; entries whose SevenBit result is negative get -1, and all
/// others get the Dbcs value.
/// </summary>
public static readonly UnicodeRange[] Ksc5601Table = FrameworkCodePage.Ranges(949, b => FrameworkCodePage.SevenBit(b) < 0 ? -1 : FrameworkCodePage.Dbcs(b));
public static int EncodeKr(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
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
Iso2022KrEncoder.KrShiftState state = Iso2022KrEncoder.KrShiftState.Initial;
int byteEnd = bytes.Length;
int charPos = charIndex - 1;
int bytePos = byteIndex;
// The second condition lets the pass after the last char run, so the closing shift-in and the
// count are produced even when the buffer is full.
while (bytePos < byteEnd || charPos + 1 >= charIndex + charCount)
{
charPos++;
if (charPos >= charIndex + charCount)
{
// Only double-byte mode needs closing, with one shift-in byte; a stream left in Initial or
// SingleByte ends as it is.
if (Iso2022KrEncoder.KrShiftState.DoubleByte == state)
{
if (bytePos == byteEnd)
{
return -1;
}
bytes[bytePos++] = Iso2022KrEncoder.ShiftInByte;
}
return bytePos - byteIndex;
}
char ch = chars[charPos];
// 0x7F itself is outside this range and goes through the table lookup.
if (ch < '\u007f')
{
if (Iso2022KrEncoder.KrShiftState.DoubleByte == state)
{
// Two bytes: shift-in plus the char.
if (byteEnd - bytePos < 2)
{
return -1;
}
bytes[bytePos++] = Iso2022KrEncoder.ShiftInByte;
state = Iso2022KrEncoder.KrShiftState.SingleByte;
}
bytes[bytePos++] = (byte)ch;
if (ch == '\0')
{
return bytePos - byteIndex;
}
}
else
{
char code;
if ((code = CodePageEncoding.LookupRange(Iso2022KrEncoder.Ksc5601Table, ch)) != CodePageEncoding.FallbackChar)
{
// Table codes below 0xA1A1 are not sent as double-byte; they become the replacement byte in
// single-byte mode.
if (code < '\ua1a1')
{
if (Iso2022KrEncoder.KrShiftState.DoubleByte == state)
{
if (byteEnd - bytePos < 2)
{
return -1;
}
bytes[bytePos++] = Iso2022KrEncoder.ShiftInByte;
state = Iso2022KrEncoder.KrShiftState.SingleByte;
}
bytes[bytePos++] = (byte)CodePageEncoding.ReplacementChar;
}
else
{
// This clears the top bit of each byte: table code 0xB0A1 becomes 0x3021, which is written as 0x21
// and then 0x30.
code = (char)(code - '\u8080');
// 7 is the escape (4), shift-out and two bytes; 3 is shift-out and two bytes; 2 applies when
// already in double-byte mode.
int needed = (Iso2022KrEncoder.KrShiftState.Initial == state) ? 7 : ((Iso2022KrEncoder.KrShiftState.SingleByte == state) ? 3 : 2);
if (byteEnd - bytePos < needed)
{
return -1;
}
if (Iso2022KrEncoder.KrShiftState.DoubleByte != state)
{
if (Iso2022KrEncoder.KrShiftState.SingleByte != state)
{
// Only reached from Initial, so the designation escape is written once per call.
bytes[bytePos++] = Iso2022KrEncoder.EscapeByte;
bytes[bytePos++] = 36;
bytes[bytePos++] = 41;
bytes[bytePos++] = 67;
}
bytes[bytePos++] = Iso2022KrEncoder.ShiftOutByte;
state = Iso2022KrEncoder.KrShiftState.DoubleByte;
}
// Masking with 0xFF keeps one byte each for the low and high halves of the code.
byte low = (byte)(code & 'ÿ');
byte high = (byte)(code >> 8 & 'ÿ');
bytes[bytePos++] = low;
bytes[bytePos++] = high;
}
}
else
{
if (Iso2022KrEncoder.KrShiftState.DoubleByte == state)
{
if (byteEnd - bytePos < 2)
{
return -1;
}
bytes[bytePos++] = Iso2022KrEncoder.ShiftInByte;
state = Iso2022KrEncoder.KrShiftState.SingleByte;
}
bytes[bytePos++] = (byte)CodePageEncoding.ReplacementChar;
}
}
}
return -1;
}
/// <summary>
/// Like EncodeKr, but unmapped chars and codes below 0xA1A1 become '&amp;#', the decimal value and
/// ';' in single-byte mode.
/// </summary>
public static int EncodeKrWithEntities(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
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
Iso2022KrEncoder.KrShiftState state = Iso2022KrEncoder.KrShiftState.Initial;
int byteEnd = bytes.Length;
int charPos = charIndex - 1;
int bytePos = byteIndex;
while (bytePos < byteEnd || charPos + 1 >= charIndex + charCount)
{
charPos++;
if (charPos >= charIndex + charCount)
{
if (Iso2022KrEncoder.KrShiftState.DoubleByte == state)
{
if (bytePos == byteEnd)
{
return -1;
}
bytes[bytePos++] = Iso2022KrEncoder.ShiftInByte;
}
return bytePos - byteIndex;
}
char ch = chars[charPos];
if (ch < '\u007f')
{
if (Iso2022KrEncoder.KrShiftState.DoubleByte == state)
{
if (byteEnd - bytePos < 2)
{
return -1;
}
bytes[bytePos++] = Iso2022KrEncoder.ShiftInByte;
state = Iso2022KrEncoder.KrShiftState.SingleByte;
}
bytes[bytePos++] = (byte)ch;
if (ch == '\0')
{
return bytePos - byteIndex;
}
}
else
{
char code;
if ((code = CodePageEncoding.LookupRange(Iso2022KrEncoder.Ksc5601Table, ch)) != CodePageEncoding.FallbackChar && code >= '\ua1a1')
{
code = (char)(code - '\u8080');
int needed = (Iso2022KrEncoder.KrShiftState.Initial == state) ? 7 : ((Iso2022KrEncoder.KrShiftState.SingleByte == state) ? 3 : 2);
if (byteEnd - bytePos < needed)
{
return -1;
}
if (Iso2022KrEncoder.KrShiftState.DoubleByte != state)
{
if (Iso2022KrEncoder.KrShiftState.SingleByte != state)
{
bytes[bytePos++] = Iso2022KrEncoder.EscapeByte;
bytes[bytePos++] = 36;
bytes[bytePos++] = 41;
bytes[bytePos++] = 67;
}
bytes[bytePos++] = Iso2022KrEncoder.ShiftOutByte;
state = Iso2022KrEncoder.KrShiftState.DoubleByte;
}
byte low = (byte)(code & 'ÿ');
byte high = (byte)(code >> 8 & 'ÿ');
bytes[bytePos++] = low;
bytes[bytePos++] = high;
}
else
{
// 9 covers a possible shift-in plus the longest reference, '&#65535;'.
if (byteEnd - bytePos < 9)
{
return -1;
}
// An Initial state stays Initial here, so a later double-byte char still gets the designation
// escape first.
if (Iso2022KrEncoder.KrShiftState.DoubleByte == state)
{
bytes[bytePos++] = Iso2022KrEncoder.ShiftInByte;
state = Iso2022KrEncoder.KrShiftState.SingleByte;
}
bytes[bytePos++] = 38;
bytes[bytePos++] = 35;
bytePos += HtmlEntityEncoding.WriteDecimalEntity(chars[charPos], bytes, bytePos);
bytes[bytePos++] = 59;
}
}
}
return -1;
}

private enum KrShiftState
{
Initial,
SingleByte,
DoubleByte
}
}
}
