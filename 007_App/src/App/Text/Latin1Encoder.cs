/*
 * Encodes chars as ISO-8859-1 bytes, writing chars up to U+00FF as their own byte value.
 * GetBytesLatin1 replaces higher chars with the replacement byte, while GetBytesLatin1WithEntities
 * writes them as '&#', the decimal value and ';'. Both return the byte count.
 */
using System;
namespace App.Text
{
	internal class Latin1Encoder
{
public static readonly string WebName = "iso-8859-1";
public static readonly string HeaderName = "iso-8859-1";
public static readonly int MaxBytesPerChar = 1;
/// <summary>
/// '&amp;#', at most five digits and ';'.
/// </summary>
public static readonly int HtmlMaxBytesPerChar = 8;
private static readonly char[] CharMap;
public static int GetBytesLatin1(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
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
char c;
// Each char yields exactly one byte here, so the entry check guarantees room for the whole range.
int bytePos = byteIndex;
int byteEnd = bytes.Length + 1;
int charPos = charIndex - 1;
while (bytePos < byteEnd)
{
charPos++;
if (charPos >= charIndex + charCount)
{
return bytePos - byteIndex;
}
c = chars[charPos];
if (c <= 'ÿ')
{
// A null char is written and ends encoding; later chars are not processed.
if (c == '\0')
{
bytes[bytePos++] = 0;
return bytePos - byteIndex;
}
bytes[bytePos++] = (byte)c;
}
else
{
bytes[bytePos++] = (byte)CodePageEncoding.ReplacementChar;
}
}
return -1;
}
public static int GetBytesLatin1WithEntities(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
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
int charPos = charIndex;
int bytePos = byteIndex;
// The second condition lets the final pass return the count even when the buffer is exactly full.
while (bytePos < bytes.Length || charPos >= charIndex + charCount)
{
if (charPos >= charIndex + charCount)
{
return bytePos - byteIndex;
}
char c = chars[charPos];
if (c >= '\u0100')
{
// U+20AC has value 8364 and becomes the 7 bytes '&#8364;'; 8 covers the five-digit maximum.
if (bytes.Length - bytePos < 8)
{
return -1;
}
bytes[bytePos++] = 38;
bytes[bytePos++] = 35;
bytePos += HtmlEntityEncoding.WriteDecimalEntity(c, bytes, bytePos);
bytes[bytePos++] = 59;
}
else
{
// Unlike GetBytesLatin1, this copies a null char and keeps encoding.
bytes[bytePos++] = (byte)c;
}
charPos++;
}
return -1;
}
}
}
