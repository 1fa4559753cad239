using System;

namespace Checksums
{
	/// <summary>
	/// Decoder of the key checker's assembly image that ReportLicenseProvider.ValidateAppSettingsKey
	/// loads. The product hides this decoding and it is not written here: Decrypt throws, so no
	/// app-settings key validates and the designer stays unlicensed (the check stays in force).
	/// </summary>
	internal sealed class KeyDecryptor
	{
		internal static byte[] Decrypt(byte[] data)
		{
			throw new NotSupportedException("The licence key decoder is not part of this build.");
		}
	}
}
