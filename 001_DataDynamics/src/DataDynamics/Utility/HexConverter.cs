using System.IO;

namespace DataDynamics.Utility {
	internal class HexConverter {
		private static bool g_TableInitialized = false;
		private static int[] g_HexTable = new int[256];

		private static void InitTable() {
			int i;
			// 0xff marks a character that is not a hex digit.
			for (i = 0; i < 256; ++i) g_HexTable[i] = 0xff;
			for (i = '0'; i <= '9'; ++i) g_HexTable[i] = i - '0';
			for (i = 'a'; i <= 'f'; ++i) g_HexTable[i] = i - 'a' + 10;
			for (i = 'A'; i <= 'F'; ++i) g_HexTable[i] = i - 'A' + 10;
		}

		public static byte[] DecodeHex(string buffer) {
			if (!g_TableInitialized) {
				InitTable();
				g_TableInitialized = true;
			}
			// Sized for every character being a digit; whitespace or an early stop leaves trailing
			// zero bytes in the array.
			byte[] buf = new byte[buffer.Length / 2];
			byte c, b;
			int i;
			int ix = 0;
			int len = buffer.Length;
			int bx = 0;
			while (ix < len) {
				c = (byte) buffer[ix];
				// Each character is cast to byte, so only its low 8 bits index the table.
				b = (byte) g_HexTable[c];
				if (b == 0xff) {
					switch (c) {
						case 0xA: // newline
						case 0xD: // return
						case 9:   // tab
						case 0x20: //space
							++ix;
							continue;
						default:
							// Any other non-hex character ends decoding, returning what was
							// decoded so far.
							ix = len;
							break;
					}
				} else {
					b <<= 4;
					// Expects the second digit of the pair right after the first; a lone digit at
					// the end reads past the string and throws.
					c = (byte) buffer[++ix];
					i = g_HexTable[c];
					// A pair whose second character is not a hex digit, including whitespace,
					// makes the whole result null.
					if (i == 0xff) {
						return null;
					}
					b += (byte) i;
					buf[bx++] = b;
					++ix;
				}
			}
			return buf;
		}

		public static MemoryStream DecodeHexToStream(string buffer) {
			if (!g_TableInitialized) {
				InitTable();
				g_TableInitialized = true;
			}
			MemoryStream buf = new MemoryStream();
			byte c, b;
			int i;
			int ix = 0;
			int len = buffer.Length;
			while (ix < len) {
				c = (byte) buffer[ix];
				b = (byte) g_HexTable[c];
				if (b == 0xff) {
					switch (c) {
						case 0xA: // newline
						case 0xD: // return
						case 9:   // tab
						case 0x20: //space
							++ix;
							continue;
						default:
							ix = len;
							break;
					}
				} else {
					b <<= 4;
					c = (byte) buffer[++ix];
					i = g_HexTable[c];
					if (i == 0xff) {
						return null;
					}
					b += (byte) i;
					buf.WriteByte(b);
					++ix;
				}
			}
			// Rewound so the caller can read the decoded bytes from the start.
			buf.Seek(0, SeekOrigin.Begin);
			return buf;
		}
	}
}
