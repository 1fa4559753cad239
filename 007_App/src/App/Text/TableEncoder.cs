/*
 * Encodes chars as ISO-8859-2 bytes using CharRanges, built from framework code page 28592. Chars
 * below U+00A1 are copied as their own byte value, and all others go through LookupSimpleRange,
 * whose result is cast to a byte. GetBytes writes whatever the lookup returns, while
 * GetBytesWithEntities turns a ReplacementChar result into '&#', the original char's decimal value
 * and ';'. Both stop at a null char and return the number of bytes written.
 */
using System;
namespace App.Text
{
	internal class TableEncoder
{
public static readonly string WebName = "iso-8859-2";
public static readonly string HeaderName = "iso-8859-2";
public static readonly int MaxBytesPerChar = 1;
public static readonly int HtmlMaxBytesPerChar = 8;
private static readonly char[] PrimaryChars;
private static readonly char[] SecondaryChars;
private static readonly CharRange[] CharRanges = FrameworkCodePage.SingleByte(28592);
public static int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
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
int bytePos = byteIndex;
int byteEnd = bytes.Length + 1;
int charPos = charIndex - 1;
// Index of the last char to encode; with charCount 0 it is charIndex - 1, and the first pass
// returns 0.
int lastChar = charIndex + charCount - 1;
while (bytePos < byteEnd)
{
charPos++;
if (charPos > lastChar)
{
return bytePos - byteIndex;
}
char c = chars[charPos];
if (c < '¡')
{
// A null char is written and ends encoding.
if (c == '\0')
{
bytes[bytePos++] = 0;
return bytePos - byteIndex;
}
bytes[bytePos++] = (byte)c;
}
else
{
// The cast keeps only the low 8 bits of the char that LookupSimpleRange returns.
bytes[bytePos++] = (byte)CodePageEncoding.LookupSimpleRange(TableEncoder.CharRanges, c);
}
}
return -1;
}
public static int GetBytesWithEntities(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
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
int bytePos = byteIndex;
int byteEnd = bytes.Length;
int charPos = charIndex - 1;
int lastChar = charIndex + charCount - 1;
// charPos >= lastChar lets the pass after the last char run and return the count even when the
// buffer is full.
while (bytePos < byteEnd || charPos >= lastChar)
{
charPos++;
if (charPos > lastChar)
{
return bytePos - byteIndex;
}
char c = chars[charPos];
if (c < '¡')
{
if (c == '\0')
{
bytes[bytePos++] = 0;
return bytePos - byteIndex;
}
bytes[bytePos++] = (byte)c;
}
else
{
c = CodePageEncoding.LookupSimpleRange(TableEncoder.CharRanges, c);
// Only a ReplacementChar result becomes a reference, and the digits come from chars[charPos]
// because c now holds the lookup result.
if (c != CodePageEncoding.ReplacementChar)
{
bytes[bytePos++] = (byte)c;
}
else
{
// byteEnd is the buffer length, so this leaves room for 8 bytes.
if (byteEnd - bytePos < 8)
{
return -1;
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
}
}
