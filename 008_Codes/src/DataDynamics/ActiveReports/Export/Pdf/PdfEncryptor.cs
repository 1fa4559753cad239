/*
 * Computes the values of the PDF standard security handler and encrypts strings and streams with
 * RC4. Prepare builds, once per key, a random file id, the P value, the owner entry, the file key
 * and the user entry; ID, Write and the object-key path call it first. Use128Bit must be set
 * before any of them, since setting it clears the key and the next Prepare makes a new id. Streams
 * take two calls: AddBlockData with object and generation to select the key, then AddBlockData
 * with the bytes.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using DataDynamics.JaldaFen.PdfEngine;

namespace DataDynamics.ActiveReports.Export.Pdf
{
	/// <summary>
	/// The permission bits handed to <see cref="PdfEncryptor"/>, those of <see cref="PdfPermissions"/>.
	/// </summary>
	[Flags]
	internal enum PdfEncryptionPermissions
	{
	}

	/// <summary>
	/// The PDF standard security handler: RC4 with a 40 bit key (revision 2) or a 128 bit key
	/// (revision 3), the key made from the user password, the owner entry and the file id.
	/// </summary>
	internal class PdfEncryptor
	{
		/// <summary>
		/// Fills each padded password after its own bytes up to 32, and in the 128-bit user entry
		/// it is hashed together with the file id.
		/// </summary>
		private static readonly byte[] Padding = {
			0x28, 0xBF, 0x4E, 0x5E, 0x4E, 0x75, 0x8A, 0x41, 0x64, 0x00, 0x4E, 0x56, 0xFF, 0xFA, 0x01, 0x08,
			0x2E, 0x2E, 0x00, 0xB6, 0xD0, 0x68, 0x3E, 0x80, 0x2F, 0x0C, 0xA9, 0xFE, 0x64, 0x53, 0x69, 0x7A };

		private readonly string ownerPassword;
		private readonly string userPassword;
		private readonly PdfEncryptionPermissions permissions;
		private bool use128Bit;
		private byte[] key, ownerEntry, userEntry, id, objectKey;
		/// <summary>
		/// The P entry: permission bits combined with fixed high bits; it is written to the
		/// dictionary and also hashed into the file key.
		/// </summary>
		private int pValue;

		public PdfEncryptor(string ownerPassword, string userPassword, PdfEncryptionPermissions permissions)
		{
			// Null passwords become empty, so Pad and the owner-password fallback never see null.
			this.ownerPassword = ownerPassword == null ? "" : ownerPassword;
			this.userPassword = userPassword == null ? "" : userPassword;
			this.permissions = permissions;
		}

		public bool Use128Bit
		{
			get { return use128Bit; }
			// Clearing the key makes the next Prepare rebuild everything at the new key length,
			// including a new id.
			set { use128Bit = value; key = null; }
		}

		internal byte[] ID
		{
			get { Prepare(); return id; }
		}

		private void Prepare()
		{
			if (key != null)
				return;
			// Key length in bytes: 5 for 40 bits, 16 for 128 bits.
			int n = use128Bit ? 16 : 5;
			MD5 md5 = MD5.Create();
			// A 16-byte MD5 of a new GUID and the clock ticks, so each preparation gives a
			// different id.
			id = md5.ComputeHash(Encoding.ASCII.GetBytes(Guid.NewGuid().ToString() + DateTime.Now.Ticks));
			// Example: 40 bits with permission bits 0x04 gives 0xFFFFFFC4, which as an int is -60
			// and is written that way.
			pValue = unchecked((int)(use128Bit ? 0xFFFFF0C0 : 0xFFFFFFC0)) | (int)permissions;

			// owner entry: the padded owner password (the user password when none) keys RC4 over the padded user password
			byte[] hash = md5.ComputeHash(Pad(ownerPassword.Length > 0 ? ownerPassword : userPassword));
			// With 128 bits the 16-byte digest is rehashed 50 more times before its first n bytes
			// become the RC4 key.
			if (use128Bit)
				for (int i = 0; i < 50; i++)
					hash = md5.ComputeHash(hash);
			ownerEntry = RC4Rounds(Sub(hash, n), Pad(userPassword));

			// file key
			byte[] seed = new byte[32 + 32 + 4 + id.Length];
			Array.Copy(Pad(userPassword), seed, 32);
			Array.Copy(ownerEntry, 0, seed, 32, 32);
			// P goes in as four bytes in BitConverter's machine order, after 32 bytes of padded
			// user password and 32 of owner entry and before the 16-byte id: 84 bytes in all.
			BitConverter.GetBytes(pValue).CopyTo(seed, 64);
			Array.Copy(id, 0, seed, 68, id.Length);
			hash = md5.ComputeHash(seed);
			// Each of the 50 extra rounds hashes only the first n bytes of the previous digest.
			if (use128Bit)
				for (int i = 0; i < 50; i++)
					hash = md5.ComputeHash(Sub(hash, n));
			key = Sub(hash, n);

			// user entry
			if (use128Bit)
			{
				// The 128-bit user entry is RC4Rounds over the MD5 of padding and id: 16 bytes,
				// with the other 16 of the 32 left zero.
				byte[] buf = new byte[32 + id.Length];
				Padding.CopyTo(buf, 0);
				id.CopyTo(buf, 32);
				userEntry = new byte[32];
				RC4Rounds(key, md5.ComputeHash(buf)).CopyTo(userEntry, 0);
			}
			else
			{
				// The 40-bit user entry is the 32 padding bytes encrypted once with the file key.
				userEntry = (byte[])Padding.Clone();
				RC4(key, userEntry);
			}
		}

		/// <summary>
		/// With 128 bits, after the first pass 19 more passes run, pass i keyed by every key byte
		/// XOR i. The input array itself is left unchanged.
		/// </summary>
		private byte[] RC4Rounds(byte[] rc4Key, byte[] data)
		{
			byte[] result = (byte[])data.Clone();
			RC4(rc4Key, result);
			if (use128Bit)
			{
				for (int i = 1; i <= 19; i++)
				{
					byte[] k = new byte[rc4Key.Length];
					for (int j = 0; j < k.Length; j++)
						k[j] = (byte)(rc4Key[j] ^ i);
					RC4(k, result);
				}
			}
			return result;
		}

		/// <summary>
		/// Takes at most 32 chars, each cut to its low byte, and fills the rest from Padding; an
		/// empty password gives Padding itself, and "abc" gives those 3 bytes then the first 29
		/// padding bytes.
		/// </summary>
		private static byte[] Pad(string password)
		{
			byte[] result = new byte[32];
			int len = Math.Min(32, password.Length);
			for (int i = 0; i < len; i++)
				result[i] = (byte)password[i];
			Array.Copy(Padding, 0, result, len, 32 - len);
			return result;
		}

		/// <summary>
		/// Copies the first length bytes; data must hold at least that many.
		/// </summary>
		private static byte[] Sub(byte[] data, int length)
		{
			byte[] result = new byte[length];
			Array.Copy(data, result, length);
			return result;
		}

		/// <summary>
		/// Key scheduling, then a keystream XOR in place; every call starts from a new state, so
		/// data split over two calls is not encrypted as one run.
		/// </summary>
		private static void RC4(byte[] rc4Key, byte[] data)
		{
			byte[] s = new byte[256];
			for (int i = 0; i < 256; i++)
				s[i] = (byte)i;
			for (int i = 0, j = 0; i < 256; i++)
			{
				j = (j + s[i] + rc4Key[i % rc4Key.Length]) & 255;
				byte t = s[i]; s[i] = s[j]; s[j] = t;
			}
			for (int k = 0, i = 0, j = 0; k < data.Length; k++)
			{
				i = (i + 1) & 255;
				j = (j + s[i]) & 255;
				byte t = s[i]; s[i] = s[j]; s[j] = t;
				data[k] ^= s[(s[i] + s[j]) & 255];
			}
		}

		/// <summary>
		/// Appends the low 3 bytes of the object id and the low 2 of the generation, low byte
		/// first, to the file key and hashes the result; object 0x012345 with generation 0 appends
		/// 45 23 01 00 00. The key is n + 5 bytes capped at 16: 10 for 40 bits, 16 for 128.
		/// </summary>
		private byte[] ObjectKey(int objectId, int generation)
		{
			Prepare();
			byte[] seed = new byte[key.Length + 5];
			key.CopyTo(seed, 0);
			seed[key.Length] = (byte)objectId;
			seed[key.Length + 1] = (byte)(objectId >> 8);
			seed[key.Length + 2] = (byte)(objectId >> 16);
			seed[key.Length + 3] = (byte)generation;
			seed[key.Length + 4] = (byte)(generation >> 8);
			return Sub(MD5.Create().ComputeHash(seed), Math.Min(key.Length + 5, 16));
		}

		/// <summary>Writes the encryption dictionary.</summary>
		internal void Write(PdfObjectWriter writer)
		{
			Prepare();
			// Only the 128-bit dictionary carries a /Length entry.
			writer.WputsNoNL(use128Bit ? "<< /Filter /Standard /V 2 /R 3 /Length 128 /O (" : "<< /Filter /Standard /V 1 /R 2 /O (");
			writer.WputBytes(PdfObjectWriter.PSFORMATSTRING(ownerEntry));
			writer.WputsNoNL(") /U (");
			writer.WputBytes(PdfObjectWriter.PSFORMATSTRING(userEntry));
			writer.Wprintf(") /P {0} >>", pValue);
		}

		/// <summary>Selects the key of an object for the data that follows.</summary>
		internal void AddBlockData(int objectId, int generation)
		{
			// Must come before the data call, which uses the key stored here; that key stays
			// selected until the next object.
			objectKey = ObjectKey(objectId, generation);
		}

		/// <summary>Encrypts stream data of the selected object in place.</summary>
		internal void AddBlockData(byte[] data)
		{
			// All of an object's stream data must be passed in one call, since RC4 restarts on
			// every call.
			RC4(objectKey, data);
		}

		/// <summary>Encrypts a string of an object and escapes it for a literal string.</summary>
		internal byte[] EncodeString(string text, int objectId, int generation, bool unicode)
		{
			byte[] data = StringBytes(text, unicode);
			// Each string gets its own object key, which leaves the selected stream key untouched.
			RC4(ObjectKey(objectId, generation), data);
			return PdfObjectWriter.PSFORMATSTRING(data);
		}

		internal static byte[] StringBytes(string text, bool unicode)
		{
			if (unicode)
			{
				// Example: "A" gives FE FF 00 41.
				byte[] body = Encoding.BigEndianUnicode.GetBytes(text);
				byte[] result = new byte[body.Length + 2];
				result[0] = 0xFE;
				result[1] = 0xFF;
				body.CopyTo(result, 2);
				return result;
			}
			// Without unicode, each char keeps only its low byte.
			byte[] bytes = new byte[text.Length];
			for (int i = 0; i < text.Length; i++)
				bytes[i] = (byte)text[i];
			return bytes;
		}
	}
}
