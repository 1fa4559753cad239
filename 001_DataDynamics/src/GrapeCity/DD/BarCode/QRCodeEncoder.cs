using System;
using System.Collections;
using System.Drawing;

namespace GrapeCity.DD.BarCode
{
	/// <summary>
	/// QR Code encoder of QRCodeBarCode. The data (code page 932 bytes) goes into one segment in
	/// the densest mode that holds all of it (numeric, alphanumeric, kanji or byte), gets
	/// Reed-Solomon error correction for the level, and is placed with the mask that scores the
	/// lowest penalty unless one is set. With structured append (structuredAppend) the data is cut into up to
	/// 16 symbols of one version and symbol symbolIndex of them is drawn. The quiet zone is 4 modules.
	/// </summary>
	internal abstract class QRCodeEncoder : BarCodeBase
	{
		/// <summary>Error level as in the format bits: 0 M, 1 L, 2 H, 3 Q.</summary>
		public int errorLevel;
		/// <summary>Version 1-40, -1 for the smallest that holds the data.</summary>
		public int requestedVersion = -1;
		/// <summary>Mask 0-7, -1 for the best.</summary>
		public int requestedMask = -1;
		/// <summary>Structured append: cut the data into several symbols.</summary>
		public bool structuredAppend;
		/// <summary>Index of the symbol of the series to draw.</summary>
		public int symbolIndex;

		private const int QuietModules = 4;
		private const string AlphaNumeric = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ $%*+-./:";

		// Error correction codewords per block and number of blocks, by level (L, M, Q, H) and
		// version.
		private static readonly byte[,] EccPerBlock =
		{
			{ 0, 7, 10, 15, 20, 26, 18, 20, 24, 30, 18, 20, 24, 26, 30, 22, 24, 28, 30, 28, 28, 28, 28, 30, 30, 26, 28, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 },
			{ 0, 10, 16, 26, 18, 24, 16, 18, 22, 22, 26, 30, 22, 22, 24, 24, 28, 28, 26, 26, 26, 26, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28 },
			{ 0, 13, 22, 18, 26, 18, 24, 18, 22, 20, 24, 28, 26, 24, 20, 30, 24, 28, 28, 26, 30, 28, 30, 30, 30, 30, 28, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 },
			{ 0, 17, 28, 22, 16, 22, 28, 26, 26, 24, 28, 24, 28, 22, 24, 24, 30, 28, 28, 26, 28, 30, 24, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 },
		};
		private static readonly byte[,] BlockCount =
		{
			{ 0, 1, 1, 1, 1, 1, 2, 2, 2, 2, 4, 4, 4, 4, 4, 6, 6, 6, 6, 7, 8, 8, 9, 9, 10, 12, 12, 12, 13, 14, 15, 16, 17, 18, 19, 19, 20, 21, 22, 24, 25 },
			{ 0, 1, 1, 1, 2, 2, 4, 4, 4, 5, 5, 5, 8, 9, 9, 10, 10, 11, 13, 14, 16, 17, 17, 18, 20, 21, 23, 25, 26, 28, 29, 31, 33, 35, 37, 38, 40, 43, 45, 47, 49 },
			{ 0, 1, 1, 2, 2, 4, 4, 6, 6, 8, 8, 8, 10, 12, 16, 12, 17, 16, 18, 21, 20, 23, 23, 25, 27, 29, 34, 34, 35, 38, 40, 43, 45, 48, 51, 53, 56, 59, 62, 65, 68 },
			{ 0, 1, 1, 2, 4, 4, 4, 5, 6, 8, 8, 11, 11, 16, 16, 18, 16, 19, 21, 25, 25, 25, 34, 30, 32, 35, 37, 40, 42, 45, 48, 51, 54, 57, 60, 63, 66, 70, 74, 77, 81 },
		};

		private int version;
		private int mask;
		private int size;
		private bool[,] dark;
		private bool[,] reserved;
		private int moduleSize;

		public int Version
		{
			get { return version; }
		}

		public int Mask
		{
			get { return mask; }
		}

		/// <summary>
		/// Modules of the symbol, quiet zone left out, [row, column].
		/// </summary>
		public bool[,] Modules
		{
			get { return dark; }
		}

		#region Data

		private int Level
		{
			// Table rows are in L, M, Q, H order.
			get { return new int[] { 1, 0, 3, 2 }[errorLevel]; }
		}

		/// <summary>Mode indicator of the data: 1 numeric, 2 alphanumeric, 4 byte, 8 kanji.</summary>
		private int Mode()
		{
			bool numeric = true, alpha = true;
			foreach (byte b in encodedData)
			{
				numeric &= b >= '0' && b <= '9';
				alpha &= b < 128 && AlphaNumeric.IndexOf((char)b) >= 0;
			}
			if (numeric)
			{
				return 1;
			}
			if (alpha)
			{
				return 2;
			}
			if (encodedData.Length % 2 != 0)
			{
				return 4;
			}
			for (int i = 0; i < encodedData.Length; i += 2)
			{
				if (KanjiValue(i) < 0)
				{
					return 4;
				}
			}
			return 8;
		}

		/// <summary>13-bit value of the Shift JIS kanji at i, -1 when the pair isn't one.</summary>
		private int KanjiValue(int i)
		{
			int code = encodedData[i] << 8 | encodedData[i + 1];
			if (code >= 0x8140 && code <= 0x9FFC)
			{
				code -= 0x8140;
			}
			else if (code >= 0xE040 && code <= 0xEBBF)
			{
				code -= 0xC140;
			}
			else
			{
				return -1;
			}
			return (code >> 8) * 0xC0 + (code & 0xFF);
		}

		private static int CountBits(int mode, int ver)
		{
			int i = ver <= 9 ? 0 : ver <= 26 ? 1 : 2;
			switch (mode)
			{
				case 1: return 10 + 2 * i;
				case 2: return 9 + 2 * i;
				case 4: return i == 0 ? 8 : 16;
				default: return 8 + 2 * i;
			}
		}

		/// <summary>Bits of n characters (kanji: pairs) in the mode.</summary>
		private static int DataBits(int mode, int n)
		{
			switch (mode)
			{
				case 1: return n / 3 * 10 + (n % 3 == 0 ? 0 : n % 3 == 1 ? 4 : 7);
				case 2: return n / 2 * 11 + n % 2 * 6;
				case 4: return n * 8;
				default: return n * 13;
			}
		}

		private static int RawModules(int ver)
		{
			int result = (16 * ver + 128) * ver + 64;
			if (ver >= 2)
			{
				int align = ver / 7 + 2;
				result -= (25 * align - 10) * align - 55;
				if (ver >= 7)
				{
					result -= 36;
				}
			}
			return result;
		}

		private int DataCodewords(int ver)
		{
			return RawModules(ver) / 8 - EccPerBlock[Level, ver] * BlockCount[Level, ver];
		}

		/// <summary>Most characters of the mode one symbol of the version holds.</summary>
		private int Capacity(int mode, int ver)
		{
			int room = DataCodewords(ver) * 8 - 4 - CountBits(mode, ver) - (structuredAppend ? 20 : 0);
			int n = mode == 4 ? room / 8 : mode == 8 ? room / 13 : mode == 2 ? room / 11 * 2 + 1 : room / 10 * 3 + 2;
			while (n > 0 && DataBits(mode, n) > room)
			{
				n--;
			}
			// A count past its field can't be written.
			return Math.Max(0, Math.Min(n, (1 << CountBits(mode, ver)) - 1));
		}

		private static void Append(ArrayList bits, int value, int count)
		{
			for (int i = count - 1; i >= 0; i--)
			{
				bits.Add((value >> i & 1) != 0);
			}
		}

		protected override void OnCodeConv()
		{
			base.OnCodeConv();
			if (errorLevel < 0 || errorLevel > 3)
			{
				throw new BarCodeException(BarCodeException.ErrorCode.InvalidErrorLevel);
			}
			if (requestedVersion != -1 && (requestedVersion < 1 || requestedVersion > 40))
			{
				throw new BarCodeException(BarCodeException.ErrorCode.InvalidVersion);
			}
			if (requestedMask < -1 || requestedMask > 7)
			{
				throw new BarCodeException(BarCodeException.ErrorCode.InvalidMask);
			}
			int mode = Mode();
			int unit = mode == 8 ? 2 : 1;
			int count = encodedData.Length / unit;
			// Smallest version (or the one set) whose symbols hold the data: one symbol, or at
			// most 16 with structured append.
			int perSymbol = 0, symbols = 0;
			for (version = requestedVersion == -1 ? 1 : requestedVersion; version <= (requestedVersion == -1 ? 40 : requestedVersion); version++)
			{
				perSymbol = Capacity(mode, version);
				symbols = perSymbol == 0 ? int.MaxValue : (count + perSymbol - 1) / perSymbol;
				if (symbols <= (structuredAppend ? 16 : 1))
				{
					break;
				}
			}
			if (version > (requestedVersion == -1 ? 40 : requestedVersion))
			{
				throw new BarCodeException(BarCodeException.ErrorCode.DataTooLong);
			}
			ArrayList bits = new ArrayList();
			int first = 0, n = count;
			if (structuredAppend)
			{
				if (symbolIndex < 0 || symbolIndex >= symbols)
				{
					throw new BarCodeException(BarCodeException.ErrorCode.InvalidGroupNo);
				}
				int parity = 0;
				foreach (byte b in encodedData)
				{
					parity ^= b;
				}
				Append(bits, 3, 4);
				Append(bits, symbolIndex, 4);
				Append(bits, symbols - 1, 4);
				Append(bits, parity, 8);
				first = symbolIndex * perSymbol;
				n = Math.Min(perSymbol, count - first);
			}
			Append(bits, mode, 4);
			Append(bits, n, CountBits(mode, version));
			AppendData(bits, mode, first * unit, n);
			int capacity = DataCodewords(version) * 8;
			Append(bits, 0, Math.Min(4, capacity - bits.Count));
			Append(bits, 0, (8 - bits.Count % 8) % 8);
			byte[] data = new byte[capacity / 8];
			for (int i = 0; i < data.Length; i++)
			{
				if (i * 8 < bits.Count)
				{
					for (int k = 0; k < 8; k++)
					{
						data[i] = (byte)(data[i] << 1 | ((bool)bits[i * 8 + k] ? 1 : 0));
					}
				}
				else
				{
					data[i] = (byte)((i - bits.Count / 8) % 2 == 0 ? 0xEC : 0x11);
				}
			}
			BuildMatrix(Interleave(data));
			labelText = displayText != null && displayText.Length > 0 ? displayText : "";
		}

		/// <summary>n characters of the mode from byte index start.</summary>
		private void AppendData(ArrayList bits, int mode, int start, int n)
		{
			int i = 0;
			while (i < n)
			{
				int p = start + i;
				switch (mode)
				{
					case 1:
						int digits = Math.Min(3, n - i), value = 0;
						for (int k = 0; k < digits; k++)
						{
							value = value * 10 + encodedData[p + k] - '0';
						}
						Append(bits, value, digits * 3 + 1);
						i += digits;
						break;
					case 2:
						if (n - i >= 2)
						{
							Append(bits, AlphaNumeric.IndexOf((char)encodedData[p]) * 45 + AlphaNumeric.IndexOf((char)encodedData[p + 1]), 11);
							i += 2;
						}
						else
						{
							Append(bits, AlphaNumeric.IndexOf((char)encodedData[p]), 6);
							i++;
						}
						break;
					case 4:
						Append(bits, encodedData[p], 8);
						i++;
						break;
					default:
						Append(bits, KanjiValue(start + i * 2), 13);
						i++;
						break;
				}
			}
		}

		#endregion

		#region Error correction

		private static int Multiply(int x, int y)
		{
			// Russian peasant multiplication in GF(256) modulo x^8 + x^4 + x^3 + x^2 + 1.
			int z = 0;
			for (int i = 7; i >= 0; i--)
			{
				z = (z << 1) ^ ((z >> 7) * 0x11D);
				z ^= ((y >> i) & 1) * x;
			}
			return z;
		}

		private static byte[] Remainder(byte[] data, int offset, int length, int degree)
		{
			// Generator polynomial (x - 1)(x - 2)...(x - 2^(degree-1)), leading term dropped.
			int[] divisor = new int[degree];
			divisor[degree - 1] = 1;
			int root = 1;
			for (int i = 0; i < degree; i++)
			{
				for (int j = 0; j < degree; j++)
				{
					divisor[j] = Multiply(divisor[j], root);
					if (j + 1 < degree)
					{
						divisor[j] ^= divisor[j + 1];
					}
				}
				root = Multiply(root, 2);
			}
			byte[] result = new byte[degree];
			for (int k = 0; k < length; k++)
			{
				int factor = data[offset + k] ^ result[0];
				Array.Copy(result, 1, result, 0, degree - 1);
				result[degree - 1] = 0;
				for (int i = 0; i < degree; i++)
				{
					result[i] ^= (byte)Multiply(divisor[i], factor);
				}
			}
			return result;
		}

		/// <summary>
		/// Splits the data into the version's blocks (the short ones first), adds each block's
		/// error correction, and interleaves data then error correction codewords.
		/// </summary>
		private byte[] Interleave(byte[] data)
		{
			int blocks = BlockCount[Level, version];
			int ecc = EccPerBlock[Level, version];
			int raw = RawModules(version) / 8;
			int shortBlocks = blocks - raw % blocks;
			int shortLength = raw / blocks;
			byte[][] all = new byte[blocks][];
			for (int i = 0, k = 0; i < blocks; i++)
			{
				int length = shortLength - ecc + (i < shortBlocks ? 0 : 1);
				byte[] block = new byte[shortLength + 1];
				Array.Copy(data, k, block, 0, length);
				byte[] check = Remainder(data, k, length, ecc);
				Array.Copy(check, 0, block, shortLength + 1 - ecc, ecc);
				all[i] = block;
				k += length;
			}
			byte[] result = new byte[raw];
			int n = 0;
			for (int i = 0; i <= shortLength; i++)
			{
				for (int j = 0; j < blocks; j++)
				{
					// Short blocks have no codeword at the last data position.
					if (i != shortLength - ecc || j >= shortBlocks)
					{
						result[n++] = all[j][i];
					}
				}
			}
			return result;
		}

		#endregion

		#region Matrix

		private void SetFunction(int x, int y, bool on)
		{
			dark[y, x] = on;
			reserved[y, x] = true;
		}

		private void BuildMatrix(byte[] codewords)
		{
			size = version * 4 + 17;
			dark = new bool[size, size];
			reserved = new bool[size, size];
			for (int i = 0; i < size; i++)
			{
				SetFunction(6, i, i % 2 == 0);
				SetFunction(i, 6, i % 2 == 0);
			}
			Finder(3, 3);
			Finder(size - 4, 3);
			Finder(3, size - 4);
			int[] align = AlignmentPositions();
			for (int i = 0; i < align.Length; i++)
			{
				for (int j = 0; j < align.Length; j++)
				{
					// None where a finder pattern sits.
					if (!(i == 0 && j == 0 || i == 0 && j == align.Length - 1 || i == align.Length - 1 && j == 0))
					{
						for (int dy = -2; dy <= 2; dy++)
						{
							for (int dx = -2; dx <= 2; dx++)
							{
								SetFunction(align[i] + dx, align[j] + dy, Math.Max(Math.Abs(dx), Math.Abs(dy)) != 1);
							}
						}
					}
				}
			}
			FormatBits(0);
			VersionBits();
			PlaceCodewords(codewords);
			mask = requestedMask;
			if (mask == -1)
			{
				int best = int.MaxValue;
				for (int m = 0; m < 8; m++)
				{
					ApplyMask(m);
					FormatBits(m);
					int penalty = Penalty();
					if (penalty < best)
					{
						best = penalty;
						mask = m;
					}
					ApplyMask(m);
				}
			}
			ApplyMask(mask);
			FormatBits(mask);
		}

		private void Finder(int x, int y)
		{
			for (int dy = -4; dy <= 4; dy++)
			{
				for (int dx = -4; dx <= 4; dx++)
				{
					int distance = Math.Max(Math.Abs(dx), Math.Abs(dy));
					if (x + dx >= 0 && x + dx < size && y + dy >= 0 && y + dy < size)
					{
						SetFunction(x + dx, y + dy, distance != 2 && distance != 4);
					}
				}
			}
		}

		private int[] AlignmentPositions()
		{
			if (version == 1)
			{
				return new int[0];
			}
			int count = version / 7 + 2;
			int step = version == 32 ? 26 : (version * 4 + count * 2 + 1) / (count * 2 - 2) * 2;
			int[] result = new int[count];
			result[0] = 6;
			for (int i = count - 1, pos = size - 7; i >= 1; i--, pos -= step)
			{
				result[i] = pos;
			}
			return result;
		}

		/// <summary>
		/// The 15 format bits (level, mask, BCH code, masked with 101010000010010) in both
		/// copies, and the dark module.
		/// </summary>
		private void FormatBits(int m)
		{
			int data = errorLevel << 3 | m;
			int rem = data;
			for (int i = 0; i < 10; i++)
			{
				rem = (rem << 1) ^ ((rem >> 9) * 0x537);
			}
			int bits = (data << 10 | rem) ^ 0x5412;
			for (int i = 0; i <= 5; i++)
			{
				SetFunction(8, i, (bits >> i & 1) != 0);
			}
			SetFunction(8, 7, (bits >> 6 & 1) != 0);
			SetFunction(8, 8, (bits >> 7 & 1) != 0);
			SetFunction(7, 8, (bits >> 8 & 1) != 0);
			for (int i = 9; i < 15; i++)
			{
				SetFunction(14 - i, 8, (bits >> i & 1) != 0);
			}
			for (int i = 0; i < 8; i++)
			{
				SetFunction(size - 1 - i, 8, (bits >> i & 1) != 0);
			}
			for (int i = 8; i < 15; i++)
			{
				SetFunction(8, size - 15 + i, (bits >> i & 1) != 0);
			}
			SetFunction(8, size - 8, true);
		}

		private void VersionBits()
		{
			if (version < 7)
			{
				return;
			}
			int rem = version;
			for (int i = 0; i < 12; i++)
			{
				rem = (rem << 1) ^ ((rem >> 11) * 0x1F25);
			}
			int bits = version << 12 | rem;
			for (int i = 0; i < 18; i++)
			{
				bool on = (bits >> i & 1) != 0;
				SetFunction(size - 11 + i % 3, i / 3, on);
				SetFunction(i / 3, size - 11 + i % 3, on);
			}
		}

		/// <summary>
		/// Codewords in two-module columns from the bottom right, upward and downward in turn,
		/// skipping the vertical timing pattern.
		/// </summary>
		private void PlaceCodewords(byte[] codewords)
		{
			int i = 0;
			for (int right = size - 1; right >= 1; right -= 2)
			{
				if (right == 6)
				{
					right = 5;
				}
				for (int vert = 0; vert < size; vert++)
				{
					for (int j = 0; j < 2; j++)
					{
						int x = right - j;
						bool upward = ((right + 1) & 2) == 0;
						int y = upward ? size - 1 - vert : vert;
						if (!reserved[y, x] && i < codewords.Length * 8)
						{
							dark[y, x] = (codewords[i >> 3] >> (7 - (i & 7)) & 1) != 0;
							i++;
						}
					}
				}
			}
		}

		private void ApplyMask(int m)
		{
			for (int y = 0; y < size; y++)
			{
				for (int x = 0; x < size; x++)
				{
					bool invert;
					switch (m)
					{
						case 0: invert = (x + y) % 2 == 0; break;
						case 1: invert = y % 2 == 0; break;
						case 2: invert = x % 3 == 0; break;
						case 3: invert = (x + y) % 3 == 0; break;
						case 4: invert = (x / 3 + y / 2) % 2 == 0; break;
						case 5: invert = x * y % 2 + x * y % 3 == 0; break;
						case 6: invert = (x * y % 2 + x * y % 3) % 2 == 0; break;
						default: invert = ((x + y) % 2 + x * y % 3) % 2 == 0; break;
					}
					if (invert && !reserved[y, x])
					{
						dark[y, x] = !dark[y, x];
					}
				}
			}
		}

		/// <summary>
		/// Penalty of the masked symbol: runs of five or more, 2x2 blocks, finder-like runs
		/// 1011101 beside four light modules, and the distance of the dark share from half.
		/// </summary>
		private int Penalty()
		{
			int result = 0, darkCount = 0;
			for (int pass = 0; pass < 2; pass++)
			{
				for (int a = 0; a < size; a++)
				{
					int run = 0;
					int pattern = 0;
					for (int b = 0; b < size; b++)
					{
						bool on = pass == 0 ? dark[a, b] : dark[b, a];
						bool previous = b > 0 && (pass == 0 ? dark[a, b - 1] : dark[b - 1, a]);
						run = b > 0 && on == previous ? run + 1 : 1;
						if (run == 5)
						{
							result += 3;
						}
						else if (run > 5)
						{
							result++;
						}
						pattern = (pattern << 1 | (on ? 1 : 0)) & 0x7FF;
						if (b >= 10 && (pattern == 0x05D || pattern == 0x5D0))
						{
							result += 40;
						}
						if (pass == 0)
						{
							darkCount += on ? 1 : 0;
							if (a > 0 && b > 0 && on == dark[a - 1, b] && on == dark[a, b - 1] && on == dark[a - 1, b - 1])
							{
								result += 3;
							}
						}
					}
				}
			}
			int total = size * size;
			return result + (Math.Abs(darkCount * 20 - total * 10) + total - 1) / total * 10 - 10;
		}

		#endregion

		#region Size and drawing

		protected override Size OnAdjustSize()
		{
			if (barWidth == -1)
			{
				barWidth = 250;
			}
			if (horizontalDpi != -1)
			{
				ConvertUnits();
			}
			int modules = size + QuietModules * 2;
			moduleSize = barWidth;
			if (requestedSize.Width != -1 && requestedSize.Width / modules > moduleSize)
			{
				moduleSize = requestedSize.Width / modules;
			}
			return new Size(modules * moduleSize, modules * moduleSize);
		}

		protected override void OnDrawImage(Graphics g)
		{
			int origin = QuietModules * moduleSize;
			for (int y = 0; y < size; y++)
			{
				for (int x = 0; x < size; x++)
				{
					if (dark[y, x])
					{
						int start = x;
						while (x + 1 < size && dark[y, x + 1])
						{
							x++;
						}
						FillBox(g, origin + start * moduleSize, origin + y * moduleSize, origin + (x + 1) * moduleSize, origin + (y + 1) * moduleSize);
					}
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// QR Code model 2, the encoder of QRCodeBarCode's ModeTwo.
	/// </summary>
	internal class QRCodeModel2Encoder : QRCodeEncoder
	{
	}

	/// <summary>
	/// QR Code model 1, chosen by every mode other than ModeTwo. Its symbol structure (no
	/// alignment patterns, extension patterns, its own error correction blocks) is not built by
	/// this engine, so it refuses the data.
	/// </summary>
	internal class QRCodeModel1Encoder : QRCodeEncoder
	{
		protected override void OnCodeConv()
		{
			throw new BarCodeException(BarCodeException.ErrorCode.InvalidModel);
		}
	}
}
