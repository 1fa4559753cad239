/*
 * Delegate shapes matching the array overloads of Encoding.GetBytes and Encoding.GetChars.
 */
namespace App.Text
{
	internal delegate int CharsToBytesEncoder( char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex );
	internal delegate int BytesToCharsDecoder( byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex );
}
