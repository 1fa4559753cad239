/*
 * Decodes bytes one to one into chars by looking up each byte value in CharTable, which the static
 * constructor fills with the keys 0 to 255.
 */
using System;
using System.Collections;
namespace App.Text
{
	internal class Latin1Decoder
{
public static readonly string WebName;
public static readonly string HeaderName;
public static readonly int MaxBytesPerChar;
private static readonly Hashtable CharTable = FrameworkCodePage.Decoding(28591);
/// <summary>
/// Returns the number of bytes decoded, which equals the chars written; unlike the encoders, it
/// throws when the char buffer runs out, possibly after writing part of the output.
/// </summary>
public static int DecodeBytes(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
{
if (bytes == null || chars == null)
{
throw new System.ArgumentNullException((chars == null) ? "chars" : "bytes");
}
if (byteIndex < 0 || byteCount < 0 || byteIndex > bytes.Length)
{
throw new System.ArgumentOutOfRangeException((byteIndex < 0) ? "byteIndex" : "byteCount");
}
if (byteIndex < 0 || byteIndex > bytes.Length)
{
throw new System.ArgumentOutOfRangeException("byteIndex is out of range");
}
if (byteCount < 0 || byteCount > bytes.Length - byteIndex)
{
throw new System.ArgumentOutOfRangeException("byteCount is out of range");
}
if (charIndex < 0 || charIndex > chars.Length)
{
throw new System.ArgumentOutOfRangeException("charIndex is out of range");
}
int charEnd = chars.Length;
int charPos = charIndex;
int count = 0;
// With byteCount 0 the loop never runs and -1 is returned.
while (byteCount > 0)
{
int value = (int)bytes[byteIndex++];
byteCount--;
count++;
if (charPos >= charEnd)
{
throw new System.ArgumentException("Not enough space in the char array");
}
chars[charPos++] = CodePageEncoding.LookupHashtable(Latin1Decoder.CharTable, value);
if (byteCount <= 0)
{
return count;
}
}
return -1;
}

static Latin1Decoder()
{
Latin1Decoder.WebName = "iso-8859-1";
Latin1Decoder.HeaderName = "iso-8859-1";
Latin1Decoder.MaxBytesPerChar = 1;
Latin1Decoder.CharTable = new Hashtable();
lock (Latin1Decoder.CharTable)
{
// Each byte value is stored as both key and value, so every possible byte has an entry.
for (int code = 0; code <= 255; code++)
{
Latin1Decoder.CharTable.Add(code, code);
}
}
}
}
}
