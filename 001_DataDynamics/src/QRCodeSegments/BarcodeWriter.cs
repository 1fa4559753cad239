using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace QRCodeSegments
{
	/// <summary>
	/// Bar code writer behind the Barcode control. A linear style (below 24) is encoded here into
	/// a <see cref="SegmentBuilder"/>: bar and space widths (AppendAlternating, '1'-'4' modules,
	/// starting with a bar), single modules (AppendBits) or 4-state bars (AppendQuaternary: 0 full,
	/// 1 ascender, 2 descender, 3 tracker), while the characters of the symbol, check characters
	/// included, go to its text (Write). The stacked and matrix styles are drawn by the
	/// GrapeCity.DD.BarCode engine (BarcodeWriter.Engine.cs). One module is 0.012 inch times Wide;
	/// with Wide 0 the symbol fills the width it is given.
	/// </summary>
	internal partial class BarcodeWriter
	{
		[Serializable]
		public class WriterDataException : ApplicationException
		{
			public WriterDataException(string message) : base(message)
			{
			}

			public WriterDataException(string message, Exception innerException) : base(message, innerException)
			{
			}

			protected WriterDataException(SerializationInfo info, StreamingContext context) : base(info, context)
			{
			}
		}

		/// <summary>
		/// Same order as BarCodeDirection.
		/// </summary>
		public enum WriterDirection
		{
			LeftToRight,
			RightToLeft,
			TopToBottom,
			BottomToTop,
		}

		/// <summary>
		/// Same names and values as BarCodeStyle.
		/// </summary>
		public enum WriterStyle
		{
			Ansi39 = 0,
			Ansi39x = 1,
			Code_2_of_5 = 2,
			Code25intlv = 3,
			Code25mat = 4,
			Code_93 = 5,
			Code93x = 6,
			Code_128_A = 7,
			Code_128_B = 8,
			Code_128_C = 9,
			Code_128auto = 10,
			UCCEAN128 = 11,
			Codabar = 12,
			MSI = 13,
			Code_11 = 14,
			EAN_8 = 15,
			EAN_13 = 16,
			UPC_A = 17,
			UPC_E0 = 18,
			UPC_E1 = 19,
			PostNet = 20,
			Planet = 21,
			RM4SCC = 22,
			JapanesePostal = 23,
			QRCode = 24,
			Code49 = 25,
			Pdf417 = 26,
		}

		public int Wide;
		public WriterDirection Turn;
		public Color ForeColor = Color.Black;
		/// <summary>Empty draws no background.</summary>
		public Color BackColor = Color.Empty;
		public WriterStyle Type;
		// PDF417: -1 is automatic.
		public int Column = -1;
		public int Row = -1;
		public int ErrorLevel = -1;
		public int Truncated;
		// QR Code: QuietZone carries the error level (0 M, 1 L, 2 H, 3 Q).
		public int Model = 2;
		public int Mask = -1;
		public int Version = -1;
		public bool Connection;
		public int ConnectionNumber;
		public int QuietZone;
		// Code 49.
		public int Group;
		public bool Grouping;

		private bool checkDigit = true;
		// Blank modules kept before and after the bars of the last encoded symbol.
		private int quietLeft;
		private int quietRight;

		public void WriteCheckDigit(bool checkDigit)
		{
			this.checkDigit = checkDigit;
		}

		private bool IsLinear
		{
			get { return (int)Type < 24; }
		}

		private bool IsVertical
		{
			get { return Turn == WriterDirection.TopToBottom || Turn == WriterDirection.BottomToTop; }
		}

		#region Drawing

		/// <summary>
		/// Width of a linear symbol in modules, quiet zones included; one module is 0.012 inch at
		/// a Wide of 1; 0 for a stacked or matrix symbol, which is scaled into its bounds.
		/// </summary>
		public float GetMultiplier(RectangleF bounds, string text)
		{
			if (!IsLinear)
			{
				return 0;
			}
			float modules;
			Bars(text, out modules);
			return modules;
		}

		/// <summary>
		/// Size in inches the symbol takes when drawn left to right, Empty when the text can't be
		/// encoded. A linear symbol keeps the height it is given.
		/// </summary>
		public SizeF GetWidthHeight(string text, SizeF size)
		{
			if (text == null || text.Length == 0)
			{
				return SizeF.Empty;
			}
			try
			{
				if (!IsLinear)
				{
					Image image = SymbolImage(text);
					return new SizeF(image.Width / image.HorizontalResolution, image.Height / image.VerticalResolution);
				}
				float modules;
				Bars(text, out modules);
				return new SizeF(modules * 0.012f * Math.Max(Wide, 1), IsVertical ? size.Width : size.Height);
			}
			catch (WriterDataException)
			{
				return SizeF.Empty;
			}
		}

		public void DrawTheBarCode(Graphics g, RectangleF bounds, string text)
		{
			if (BackColor != Color.Empty)
			{
				using (Brush back = new SolidBrush(BackColor))
				{
					g.FillRectangle(back, bounds);
				}
			}
			if (!IsLinear)
			{
				// The engine's picture is drawn whole: the symbol, its quiet zones and, on an
				// unlicensed engine, its sample banner.
				Image image = SymbolImage(text);
				InterpolationMode mode = g.InterpolationMode;
				g.InterpolationMode = InterpolationMode.NearestNeighbor;
				g.DrawImage(image, Fit(image, bounds));
				g.InterpolationMode = mode;
				return;
			}
			using (Brush brush = new SolidBrush(ForeColor))
			{
				foreach (RectangleF bar in Layout(bounds, text, g.DpiX))
				{
					g.FillRectangle(brush, bar);
				}
			}
		}

		/// <summary>
		/// Largest rectangle of the image's shape at the top left of the bounds.
		/// </summary>
		private static RectangleF Fit(Image image, RectangleF bounds)
		{
			float scale = Math.Min(bounds.Width / image.Width, bounds.Height / image.Height);
			return new RectangleF(bounds.X, bounds.Y, image.Width * scale, image.Height * scale);
		}

		/// <summary>
		/// Bars of a linear symbol placed in the bounds along the writer's direction; unitsPerInch
		/// gives the module size when Wide is set, otherwise the symbol fills the bounds' length.
		/// </summary>
		internal ArrayList Layout(RectangleF bounds, string text, float unitsPerInch)
		{
			float modules;
			ArrayList bars = Bars(text, out modules);
			bool vertical = IsVertical;
			float length = vertical ? bounds.Height : bounds.Width;
			float thickness = vertical ? bounds.Width : bounds.Height;
			float unit = Wide > 0 ? Wide * 0.012f * unitsPerInch : length / modules;
			ArrayList result = new ArrayList(bars.Count);
			foreach (RectangleF bar in bars)
			{
				float along = bar.X * unit, width = bar.Width * unit;
				float across = bar.Y * thickness, height = bar.Height * thickness;
				switch (Turn)
				{
					case WriterDirection.RightToLeft:
						result.Add(new RectangleF(bounds.X + length - along - width, bounds.Y + thickness - across - height, width, height));
						break;
					case WriterDirection.TopToBottom:
						result.Add(new RectangleF(bounds.X + thickness - across - height, bounds.Y + along, height, width));
						break;
					case WriterDirection.BottomToTop:
						result.Add(new RectangleF(bounds.X + across, bounds.Y + length - along - width, height, width));
						break;
					default:
						result.Add(new RectangleF(bounds.X + along, bounds.Y + across, width, height));
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Bars of the encoded text in symbol space: x and width in modules from the left edge of
		/// the quiet zone, y and height as parts of the bar height.
		/// </summary>
		private ArrayList Bars(string text, out float modules)
		{
			SegmentBuilder segments = Encode(text);
			bool postal = Type == WriterStyle.PostNet || Type == WriterStyle.Planet;
			ArrayList bars = new ArrayList();
			float x = quietLeft;
			for (int i = 0; i < segments.Count(); i++)
			{
				SegmentBuilder.Segment segment = segments.Get(i);
				if (segment.Mode == SegmentBuilder.SegmentMode.Quaternary)
				{
					// Tracker is the middle third, ascender and descender add the third above or
					// below; a short POSTNET/PLANET bar is the lower two fifths.
					float top = segment.Digit == 0 || segment.Digit == 1 ? 0f : postal ? 0.6f : 1f / 3;
					float bottom = segment.Digit == 0 || segment.Digit == 2 ? 1f : 2f / 3;
					bars.Add(new RectangleF(x, top, 1, bottom - top));
					x += 2;
					continue;
				}
				bool bar = segment.Mode == SegmentBuilder.SegmentMode.Binary ? segment.BitValue : segment.IsHigh;
				int width = segment.Mode == SegmentBuilder.SegmentMode.Binary ? 1 : segment.Value + 1;
				if (bar)
				{
					RectangleF last = bars.Count > 0 ? (RectangleF)bars[bars.Count - 1] : RectangleF.Empty;
					if (bars.Count > 0 && last.Right == x)
					{
						bars[bars.Count - 1] = new RectangleF(last.X, 0, last.Width + width, 1);
					}
					else
					{
						bars.Add(new RectangleF(x, 0, width, 1));
					}
				}
				x += width;
			}
			modules = x + quietRight;
			return bars;
		}

		#endregion

		#region Encoding

		/// <summary>
		/// Encodes the text of a linear style, or throws WriterDataException when the style can't
		/// encode it.
		/// </summary>
		internal SegmentBuilder Encode(string text)
		{
			if (text == null || text.Length == 0)
			{
				throw new WriterDataException("No data to encode");
			}
			SegmentBuilder sb = new SegmentBuilder();
			quietLeft = quietRight = 10;
			switch (Type)
			{
				case WriterStyle.Ansi39:
				case WriterStyle.Ansi39x:
					EncodeCode39(sb, text, Type == WriterStyle.Ansi39x);
					break;
				case WriterStyle.Code_2_of_5:
				case WriterStyle.Code25mat:
					Encode2of5(sb, Digits(text), Type == WriterStyle.Code25mat);
					break;
				case WriterStyle.Code25intlv:
					EncodeInterleaved(sb, Digits(text));
					break;
				case WriterStyle.Code_93:
				case WriterStyle.Code93x:
					EncodeCode93(sb, text, Type == WriterStyle.Code93x);
					break;
				case WriterStyle.Code_128_A:
				case WriterStyle.Code_128_B:
				case WriterStyle.Code_128_C:
				case WriterStyle.Code_128auto:
				case WriterStyle.UCCEAN128:
					EncodeCode128(sb, text);
					break;
				case WriterStyle.Codabar:
					EncodeCodabar(sb, text);
					break;
				case WriterStyle.MSI:
					EncodeMsi(sb, Digits(text));
					break;
				case WriterStyle.Code_11:
					EncodeCode11(sb, text);
					break;
				case WriterStyle.EAN_8:
				case WriterStyle.EAN_13:
				case WriterStyle.UPC_A:
					EncodeEan(sb, Digits(text));
					break;
				case WriterStyle.UPC_E0:
				case WriterStyle.UPC_E1:
					EncodeUpcE(sb, Digits(text));
					break;
				case WriterStyle.PostNet:
				case WriterStyle.Planet:
					EncodePostNet(sb, Digits(text));
					break;
				case WriterStyle.RM4SCC:
					EncodeRm4scc(sb, text.ToUpperInvariant());
					break;
				case WriterStyle.JapanesePostal:
					EncodeJapanPost(sb, text.ToUpperInvariant());
					break;
				default:
					throw new WriterDataException("Not a linear bar code style: " + Type);
			}
			return sb;
		}

		private static WriterDataException BadCharacter(char ch, WriterStyle style)
		{
			return new WriterDataException(string.Format("Character '{0}' can't be encoded in {1}", ch, style));
		}

		private string Digits(string text)
		{
			foreach (char ch in text)
			{
				if (ch < '0' || ch > '9')
				{
					throw BadCharacter(ch, Type);
				}
			}
			return text;
		}

		/// <summary>
		/// Appends widths for one symbol character; the character set is the index into table.
		/// </summary>
		private static void Widths(SegmentBuilder sb, string widths)
		{
			sb.AppendAlternating(widths);
		}

		/// <summary>
		/// Narrow/wide patterns given as 'n'/'w' letters become widths of 1 and 3 modules.
		/// </summary>
		private static string NarrowWide(string pattern)
		{
			return pattern.Replace('n', '1').Replace('w', '3');
		}

		// Code 39: characters in value order, then the start/stop character.
		private const string Code39Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%*";
		private static readonly string[] Code39Patterns =
		{
			"nnnwwnwnn", "wnnwnnnnw", "nnwwnnnnw", "wnwwnnnnn", "nnnwwnnnw", "wnnwwnnnn", "nnwwwnnnn", "nnnwnnwnw",
			"wnnwnnwnn", "nnwwnnwnn", "wnnnnwnnw", "nnwnnwnnw", "wnwnnwnnn", "nnnnwwnnw", "wnnnwwnnn", "nnwnwwnnn",
			"nnnnnwwnw", "wnnnnwwnn", "nnwnnwwnn", "nnnnwwwnn", "wnnnnnnww", "nnwnnnnww", "wnwnnnnwn", "nnnnwnnww",
			"wnnnwnnwn", "nnwnwnnwn", "nnnnnnwww", "wnnnnnwwn", "nnwnnnwwn", "nnnnwnwwn", "wwnnnnnnw", "nwwnnnnnw",
			"wwwnnnnnn", "nwnnwnnnw", "wwnnwnnnn", "nwwnwnnnn", "nwnnnnwnw", "wwnnnnwnn", "nwwnnnwnn", "nwnwnwnnn",
			"nwnwnnnwn", "nwnnnwnwn", "nnnwnwnwn", "nwnnwnwnn",
		};

		/// <summary>
		/// Full ASCII as pairs of Code 39 characters: '$' + letter for 1-26, '%' + letter for
		/// 0, 27-31, 59-64, 91-96 and 123-127, '/' + letter for the punctuation 33-47 and 58,
		/// '+' + letter for the lower case.
		/// </summary>
		private static string FullAscii(char ch)
		{
			if (ch > 127)
			{
				return null;
			}
			if ((ch >= 'A' && ch <= 'Z') || (ch >= '0' && ch <= '9') || ch == ' ' || ch == '-' || ch == '.')
			{
				return ch.ToString();
			}
			if (ch == 0)
			{
				return "%U";
			}
			if (ch <= 26)
			{
				return "$" + (char)('A' + ch - 1);
			}
			if (ch <= 31)
			{
				return "%" + (char)('A' + ch - 27);
			}
			if (ch <= 47 || ch == ':')
			{
				return "/" + (ch == ':' ? 'Z' : (char)('A' + ch - 33));
			}
			if (ch <= 63)
			{
				return "%" + (char)('F' + ch - 59);
			}
			if (ch == '@')
			{
				return "%V";
			}
			if (ch <= 95)
			{
				return "%" + (char)('K' + ch - 91);
			}
			if (ch == '`')
			{
				return "%W";
			}
			if (ch <= 'z')
			{
				return "+" + (char)('A' + ch - 'a');
			}
			return "%" + (char)('P' + ch - 123);
		}

		private void EncodeCode39(SegmentBuilder sb, string text, bool fullAscii)
		{
			string symbols = text;
			if (fullAscii)
			{
				symbols = "";
				foreach (char ch in text)
				{
					string pair = FullAscii(ch);
					if (pair == null)
					{
						throw BadCharacter(ch, Type);
					}
					symbols += pair;
				}
			}
			int sum = 0;
			foreach (char ch in symbols)
			{
				int value = Code39Chars.IndexOf(ch);
				if (value < 0 || value == 43)
				{
					throw BadCharacter(ch, Type);
				}
				sum += value;
			}
			if (checkDigit)
			{
				symbols += Code39Chars[sum % 43];
			}
			symbols = "*" + symbols + "*";
			foreach (char ch in symbols)
			{
				// Each character is followed by a narrow gap.
				Widths(sb, NarrowWide(Code39Patterns[Code39Chars.IndexOf(ch)]) + "1");
				sb.Write(ch);
			}
		}

		// Digits 0-9 of the 2 of 5 family: five elements, two wide.
		private static readonly string[] TwoOfFive = { "nnwwn", "wnnnw", "nwnnw", "wwnnn", "nnwnw", "wnwnn", "nwwnn", "nnnww", "wnnwn", "nwnwn" };

		/// <summary>
		/// Mod 10 check digit with weights 3 and 1 from the rightmost digit (2 of 5, EAN/UPC,
		/// POSTNET's plain sum aside).
		/// </summary>
		private static int Mod10(string digits)
		{
			int sum = 0;
			for (int i = 0; i < digits.Length; i++)
			{
				sum += (digits[digits.Length - 1 - i] - '0') * (i % 2 == 0 ? 3 : 1);
			}
			return (10 - sum % 10) % 10;
		}

		/// <summary>
		/// Industrial 2 of 5 draws the five elements as bars with narrow gaps; Matrix 2 of 5 as
		/// bar, space, bar, space, bar.
		/// </summary>
		private void Encode2of5(SegmentBuilder sb, string digits, bool matrix)
		{
			if (checkDigit)
			{
				digits += Mod10(digits);
			}
			Widths(sb, matrix ? "411111" : "313111");
			foreach (char ch in digits)
			{
				string pattern = NarrowWide(TwoOfFive[ch - '0']);
				if (matrix)
				{
					Widths(sb, pattern + "1");
				}
				else
				{
					foreach (char w in pattern)
					{
						Widths(sb, w + "1");
					}
				}
				sb.Write(ch);
			}
			Widths(sb, matrix ? "41111" : "31113");
		}

		/// <summary>
		/// Interleaved 2 of 5: pairs of digits, the first in the bars and the second in the
		/// spaces; an odd count gets a leading zero.
		/// </summary>
		private void EncodeInterleaved(SegmentBuilder sb, string digits)
		{
			if ((digits.Length + (checkDigit ? 1 : 0)) % 2 != 0)
			{
				digits = "0" + digits;
			}
			if (checkDigit)
			{
				digits += Mod10(digits);
			}
			Widths(sb, "1111");
			for (int i = 0; i < digits.Length; i += 2)
			{
				string bars = NarrowWide(TwoOfFive[digits[i] - '0']);
				string spaces = NarrowWide(TwoOfFive[digits[i + 1] - '0']);
				for (int k = 0; k < 5; k++)
				{
					Widths(sb, bars[k].ToString() + spaces[k]);
				}
				sb.Write(digits[i]);
				sb.Write(digits[i + 1]);
			}
			Widths(sb, "311");
		}

		// Code 93: the 43 Code 39 characters, then the shifts ($) (%) (/) (+) as 43-46.
		private static readonly string[] Code93Patterns =
		{
			"131112", "111213", "111312", "111411", "121113", "121212", "121311", "111114", "131211", "141111",
			"211113", "211212", "211311", "221112", "221211", "231111", "112113", "112212", "112311", "122112",
			"132111", "111123", "111222", "111321", "121122", "131121", "212112", "212211", "211122", "211221",
			"221121", "222111", "112122", "112221", "122121", "123111", "121131", "311112", "311211", "321111",
			"112131", "113121", "211131", "121221", "312111", "311121", "122211",
		};

		private void EncodeCode93(SegmentBuilder sb, string text, bool fullAscii)
		{
			ArrayList values = new ArrayList();
			foreach (char ch in text)
			{
				// Code 93 has shift characters of its own, so $ % / + stand for themselves.
				string symbols = fullAscii && "$%/+".IndexOf(ch) < 0 ? FullAscii(ch) : ch.ToString();
				if (symbols == null)
				{
					throw BadCharacter(ch, Type);
				}
				for (int i = 0; i < symbols.Length; i++)
				{
					// In full ASCII the shift letters $ % / + of a pair become the shift characters.
					int value = symbols.Length == 2 && i == 0 ? 43 + "$%/+".IndexOf(symbols[0]) : Code39Chars.IndexOf(symbols[i]);
					if (value < 0 || value == 43 && symbols.Length == 1)
					{
						throw BadCharacter(ch, Type);
					}
					values.Add(value);
				}
				sb.Write(ch);
			}
			// Two check characters: C with weights 1-20, then K with weights 1-15 over C too.
			values.Add(WeightedSum(values, 20) % 47);
			values.Add(WeightedSum(values, 15) % 47);
			Widths(sb, "111141");
			foreach (int value in values)
			{
				Widths(sb, Code93Patterns[value]);
			}
			Widths(sb, "1111411");
		}

		/// <summary>
		/// Sum of the values times weights 1, 2, ... maxWeight, 1, ... from the rightmost value.
		/// </summary>
		private static int WeightedSum(ArrayList values, int maxWeight)
		{
			int sum = 0;
			for (int i = 0; i < values.Count; i++)
			{
				sum += (int)values[values.Count - 1 - i] * (i % maxWeight + 1);
			}
			return sum;
		}

		// Code 128 values 0-105 and the stop pattern.
		private static readonly string[] Code128Patterns =
		{
			"212222", "222122", "222221", "121223", "121322", "131222", "122213", "122312", "132212", "221213",
			"221312", "231212", "112232", "122132", "122231", "113222", "123122", "123221", "223211", "221132",
			"221231", "213212", "223112", "312131", "311222", "321122", "321221", "312212", "322112", "322211",
			"212123", "212321", "232121", "111323", "131123", "131321", "112313", "132113", "132311", "211313",
			"231113", "231311", "112133", "112331", "132131", "113123", "113321", "133121", "313121", "211331",
			"231131", "213113", "213311", "213131", "311123", "311321", "331121", "312113", "312311", "332111",
			"314111", "221411", "431111", "111224", "111422", "121124", "121421", "141122", "141221", "112214",
			"112412", "122114", "122411", "142112", "142211", "241211", "221114", "413111", "241112", "134111",
			"111242", "121142", "121241", "114212", "124112", "124211", "411212", "421112", "421211", "212141",
			"214121", "412121", "111143", "111341", "131141", "114113", "114311", "411113", "411311", "113141",
			"114131", "311141", "411131", "211412", "211214", "211232", "2331112",
		};

		private const int CodeA = 101, CodeB = 100, CodeC = 99, Shift = 98, Fnc1 = 102, StartA = 103;

		/// <summary>
		/// Value of a character in code set A (0) or B (1), -1 when the set lacks it.
		/// </summary>
		private static int Code128Value(char ch, int set)
		{
			if (ch >= ' ' && ch <= '_')
			{
				return ch - ' ';
			}
			if (set == 0)
			{
				return ch < ' ' ? ch + 64 : -1;
			}
			return ch >= '`' && ch <= 127 ? ch - ' ' : -1;
		}

		private static int DigitRun(string text, int start)
		{
			int end = start;
			while (end < text.Length && text[end] >= '0' && text[end] <= '9')
			{
				end++;
			}
			return end - start;
		}

		/// <summary>
		/// Code 128 in the style's code set; the auto styles start in C for four or more leading
		/// digits, switch to C for runs of six (four at the end) and between A and B as the
		/// characters need, with a shift for a single one. UCC/EAN-128 starts with FNC1 and drops
		/// the parentheses around application identifiers.
		/// </summary>
		private void EncodeCode128(SegmentBuilder sb, string text)
		{
			ArrayList values = new ArrayList();
			bool gs1 = Type == WriterStyle.UCCEAN128;
			if (gs1)
			{
				text = text.Replace("(", "").Replace(")", "");
			}
			int set;
			if (Type == WriterStyle.Code_128_A || Type == WriterStyle.Code_128_B)
			{
				set = Type == WriterStyle.Code_128_A ? 0 : 1;
			}
			else if (Type == WriterStyle.Code_128_C || DigitRun(text, 0) >= 4 || DigitRun(text, 0) == text.Length && text.Length % 2 == 0)
			{
				set = 2;
			}
			else
			{
				set = NextAorB(text, 0);
			}
			values.Add(StartA + set);
			if (gs1)
			{
				values.Add(Fnc1);
			}
			bool fixedSet = Type == WriterStyle.Code_128_A || Type == WriterStyle.Code_128_B || Type == WriterStyle.Code_128_C;
			int i = 0;
			while (i < text.Length)
			{
				int run = DigitRun(text, i);
				if (set == 2)
				{
					if (run >= 2)
					{
						values.Add((text[i] - '0') * 10 + text[i + 1] - '0');
						sb.Write(text[i++]);
						sb.Write(text[i++]);
						continue;
					}
					if (fixedSet)
					{
						throw new WriterDataException(run == 1 ? "Code 128 C needs an even number of digits" : BadCharacter(text[i], Type).Message);
					}
					set = NextAorB(text, i);
					values.Add(set == 0 ? CodeA : CodeB);
				}
				if (!fixedSet && (run >= 6 || run >= 4 && i + run == text.Length))
				{
					if (run % 2 != 0)
					{
						AddAorB(sb, values, text[i++], set);
					}
					set = 2;
					values.Add(CodeC);
					continue;
				}
				int value = Code128Value(text[i], set);
				if (value < 0)
				{
					if (fixedSet || text[i] > 127)
					{
						throw BadCharacter(text[i], Type);
					}
					int other = 1 - set;
					if (i + 1 < text.Length && Code128Value(text[i + 1], other) >= 0 && Code128Value(text[i + 1], set) < 0)
					{
						set = other;
						values.Add(set == 0 ? CodeA : CodeB);
					}
					else
					{
						values.Add(Shift);
						AddAorB(sb, values, text[i++], other);
						continue;
					}
				}
				AddAorB(sb, values, text[i++], set);
			}
			int sum = (int)values[0];
			for (int k = 1; k < values.Count; k++)
			{
				sum += (int)values[k] * k;
			}
			values.Add(sum % 103);
			foreach (int value in values)
			{
				Widths(sb, Code128Patterns[value]);
			}
			Widths(sb, Code128Patterns[106]);
		}

		private void AddAorB(SegmentBuilder sb, ArrayList values, char ch, int set)
		{
			values.Add(Code128Value(ch, set));
			sb.Write(ch);
		}

		/// <summary>
		/// A (0) when a control character comes before the next lower-case letter, else B (1).
		/// </summary>
		private static int NextAorB(string text, int start)
		{
			for (int i = start; i < text.Length; i++)
			{
				if (text[i] < ' ')
				{
					return 0;
				}
				if (text[i] >= '`')
				{
					return 1;
				}
			}
			return 1;
		}

		private const string CodabarChars = "0123456789-$:/.+ABCD";
		private static readonly string[] CodabarPatterns =
		{
			"nnnnnww", "nnnnwwn", "nnnwnnw", "wwnnnnn", "nnwnnwn", "wnnnnwn", "nwnnnnw", "nwnnwnn", "nwwnnnn", "wnnwnnn",
			"nnnwwnn", "nnwwnnn", "wnnnwnw", "wnwnnnw", "wnwnwnn", "nnwnwnw", "nnwwnwn", "nwnwnnw", "nnnwnww", "nnnwwwn",
		};

		/// <summary>
		/// Codabar: the text's own start and stop letters (A-D) are kept, A is put around a text
		/// that has none.
		/// </summary>
		private void EncodeCodabar(SegmentBuilder sb, string text)
		{
			text = text.ToUpperInvariant();
			if (CodabarChars.IndexOf(text[0]) < 16)
			{
				text = "A" + text + "A";
			}
			for (int i = 0; i < text.Length; i++)
			{
				int value = CodabarChars.IndexOf(text[i]);
				bool startStop = i == 0 || i == text.Length - 1;
				if (value < 0 || (value >= 16) != startStop)
				{
					throw BadCharacter(text[i], Type);
				}
				Widths(sb, NarrowWide(CodabarPatterns[value]) + "1");
				sb.Write(text[i]);
			}
		}

		/// <summary>
		/// MSI: each digit as four bits, a 1 bit a wide bar and narrow space, a 0 the reverse;
		/// the check digit is the mod 10 of doubled alternate digits (Luhn).
		/// </summary>
		private void EncodeMsi(SegmentBuilder sb, string digits)
		{
			quietLeft = quietRight = 12;
			if (checkDigit)
			{
				int sum = 0;
				for (int i = 0; i < digits.Length; i++)
				{
					int d = (digits[digits.Length - 1 - i] - '0') * (i % 2 == 0 ? 2 : 1);
					sum += d / 10 + d % 10;
				}
				digits += (10 - sum % 10) % 10;
			}
			sb.AppendBits("110");
			foreach (char ch in digits)
			{
				for (int bit = 3; bit >= 0; bit--)
				{
					sb.AppendBits(((ch - '0') >> bit & 1) != 0 ? "110" : "100");
				}
				sb.Write(ch);
			}
			sb.AppendBits("1001");
		}

		private const string Code11Chars = "0123456789-*";
		private static readonly string[] Code11Patterns = { "nnnnw", "wnnnw", "nwnnw", "wwnnn", "nnwnw", "wnwnn", "nwwnn", "nnnww", "wnnwn", "wnnnn", "nnwnn", "nnwwn" };

		/// <summary>
		/// Code 11 with the C check character (weights 1-10) and, for ten or more characters,
		/// the K character (weights 1-9 over C too).
		/// </summary>
		private void EncodeCode11(SegmentBuilder sb, string text)
		{
			ArrayList values = new ArrayList();
			foreach (char ch in text)
			{
				int value = Code11Chars.IndexOf(ch);
				if (value < 0 || value > 10)
				{
					throw BadCharacter(ch, Type);
				}
				values.Add(value);
			}
			int checks = !checkDigit ? 0 : text.Length >= 10 ? 2 : 1;
			for (int c = 0; c < checks; c++)
			{
				values.Add(WeightedSum(values, c == 0 ? 10 : 9) % 11);
			}
			values.Insert(0, 11);
			values.Add(11);
			foreach (int value in values)
			{
				Widths(sb, NarrowWide(Code11Patterns[value]) + "1");
				sb.Write(Code11Chars[value]);
			}
		}

		// EAN/UPC left-hand odd parity (L) patterns; R is L inverted and G is R reversed.
		private static readonly string[] EanL = { "0001101", "0011001", "0010011", "0111101", "0100011", "0110001", "0101111", "0111011", "0110111", "0001011" };
		// Parity of the six left digits of EAN-13 by its first digit (G is even parity), also
		// the UPC-E parity by the check digit for number system 0.
		private static readonly string[] EanParity = { "LLLLLL", "LLGLGG", "LLGGLG", "LLGGGL", "LGLLGG", "LGGLLG", "LGGGLL", "LGLGLG", "LGLGGL", "LGGLGL" };

		private static string EanDigit(char digit, char parity)
		{
			string l = EanL[digit - '0'];
			if (parity == 'L')
			{
				return l;
			}
			char[] r = new char[7];
			for (int i = 0; i < 7; i++)
			{
				r[i] = l[i] == '0' ? '1' : '0';
			}
			if (parity == 'G')
			{
				Array.Reverse(r);
			}
			return new string(r);
		}

		/// <summary>
		/// Adds the check digit to a text one digit short of the full length, or checks the one
		/// given.
		/// </summary>
		private string WithCheckDigit(string digits, int length)
		{
			if (digits.Length != length && digits.Length != length - 1)
			{
				throw new WriterDataException(string.Format("{0} needs {1} digits, or {2} with its check digit", Type, length - 1, length));
			}
			int expected = Mod10(digits.Substring(0, length - 1));
			if (digits.Length == length - 1)
			{
				return digits + expected;
			}
			if (digits[length - 1] - '0' != expected)
			{
				throw new WriterDataException(string.Format("Wrong check digit for {0}: {1} expected", Type, expected));
			}
			return digits;
		}

		private void EncodeEan(SegmentBuilder sb, string digits)
		{
			int length = Type == WriterStyle.EAN_8 ? 8 : Type == WriterStyle.EAN_13 ? 13 : 12;
			digits = WithCheckDigit(digits, length);
			foreach (char ch in digits)
			{
				sb.Write(ch);
			}
			// UPC-A is EAN-13 with a leading 0, so all six left digits are L.
			string full = Type == WriterStyle.UPC_A ? "0" + digits : digits;
			string parity = full.Length == 13 ? EanParity[full[0] - '0'] : "LLLL";
			string left = full.Length == 13 ? full.Substring(1, 6) : full.Substring(0, 4);
			string right = full.Substring(full.Length - left.Length);
			quietLeft = Type == WriterStyle.EAN_13 ? 11 : Type == WriterStyle.EAN_8 ? 7 : 9;
			quietRight = Type == WriterStyle.UPC_A ? 9 : 7;
			sb.AppendBits("101");
			for (int i = 0; i < left.Length; i++)
			{
				sb.AppendBits(EanDigit(left[i], parity[i]));
			}
			sb.AppendBits("01010");
			foreach (char ch in right)
			{
				sb.AppendBits(EanDigit(ch, 'R'));
			}
			sb.AppendBits("101");
		}

		/// <summary>
		/// UPC-E: six digits zero-suppressed from a UPC-A of number system 0 (UPC_E0) or 1
		/// (UPC_E1); the check digit of that UPC-A sets the parity of the six digits.
		/// </summary>
		private void EncodeUpcE(SegmentBuilder sb, string digits)
		{
			if (digits.Length != 6 && digits.Length != 7)
			{
				throw new WriterDataException(Type + " needs 6 digits, or 7 with its check digit");
			}
			char system = Type == WriterStyle.UPC_E1 ? '1' : '0';
			string d = digits.Substring(0, 6);
			string upcA;
			switch (d[5])
			{
				case '0':
				case '1':
				case '2':
					upcA = d.Substring(0, 2) + d[5] + "0000" + d.Substring(2, 3);
					break;
				case '3':
					upcA = d.Substring(0, 3) + "00000" + d.Substring(3, 2);
					break;
				case '4':
					upcA = d.Substring(0, 4) + "00000" + d[4];
					break;
				default:
					upcA = d.Substring(0, 5) + "0000" + d[5];
					break;
			}
			upcA = system + upcA;
			string check = WithCheckDigit(upcA + digits.Substring(6), 12).Substring(11);
			foreach (char ch in system + d + check)
			{
				sb.Write(ch);
			}
			// Number system 1 takes the inverse parity pattern.
			string parity = EanParity[check[0] - '0'];
			quietLeft = 9;
			quietRight = 7;
			sb.AppendBits("101");
			for (int i = 0; i < 6; i++)
			{
				sb.AppendBits(EanDigit(d[i], (parity[i] == 'L') == (system == '0') ? 'G' : 'L'));
			}
			sb.AppendBits("010101");
		}

		/// <summary>
		/// POSTNET (5, 9 or 11 digits) and PLANET (11 or 13): five bars a digit, two tall in
		/// POSTNET and two short in PLANET, between tall frame bars; the check digit brings the
		/// digit sum to a multiple of ten.
		/// </summary>
		private void EncodePostNet(SegmentBuilder sb, string digits)
		{
			bool planet = Type == WriterStyle.Planet;
			int n = digits.Length;
			if (planet ? n != 11 && n != 13 : n != 5 && n != 9 && n != 11)
			{
				throw new WriterDataException(planet ? "PLANET needs 11 or 13 digits" : "POSTNET needs 5, 9 or 11 digits");
			}
			int sum = 0;
			foreach (char ch in digits)
			{
				sum += ch - '0';
			}
			digits += (10 - sum % 10) % 10;
			quietLeft = quietRight = 6;
			sb.AppendQuaternary("0");
			foreach (char ch in digits)
			{
				// The POSTNET weights 7 4 2 1 0 put two tall bars in each digit.
				string pattern = PostNetPatterns[ch - '0'];
				foreach (char bar in pattern)
				{
					sb.AppendQuaternary((bar == '1') != planet ? "0" : "2");
				}
				sb.Write(ch);
			}
			sb.AppendQuaternary("0");
		}

		private static readonly string[] PostNetPatterns = { "11000", "00011", "00101", "00110", "01001", "01010", "01100", "10001", "10010", "10100" };

		private const string Rm4sccChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		// Which two of the four bars rise (by row 1-6) or descend (by column 1-6).
		private static readonly string[] Rm4sccHalves = { "0011", "0101", "0110", "1001", "1010", "1100" };

		/// <summary>
		/// RM4SCC: each character is a cell of a 6 by 6 table, its row setting the ascenders and
		/// its column the descenders of four bars; the check character sits at the row and
		/// column sums mod 6. Starts with an ascender, ends with a full bar.
		/// </summary>
		private void EncodeRm4scc(SegmentBuilder sb, string text)
		{
			quietLeft = quietRight = 4;
			int rows = 0, columns = 0;
			foreach (char ch in text)
			{
				int value = Rm4sccChars.IndexOf(ch);
				if (value < 0)
				{
					throw BadCharacter(ch, Type);
				}
				rows += value / 6 + 1;
				columns += value % 6 + 1;
			}
			int row = (rows % 6 + 5) % 6, column = (columns % 6 + 5) % 6;
			text += Rm4sccChars[row * 6 + column];
			sb.AppendQuaternary("1");
			foreach (char ch in text)
			{
				int value = Rm4sccChars.IndexOf(ch);
				string up = Rm4sccHalves[value / 6], down = Rm4sccHalves[value % 6];
				for (int i = 0; i < 4; i++)
				{
					sb.AppendQuaternary(up[i] == '1' ? (down[i] == '1' ? "0" : "1") : (down[i] == '1' ? "2" : "3"));
				}
				sb.Write(ch);
			}
			sb.AppendQuaternary("0");
		}

		// Japan Post customer code: digits, '-', then the control codes CC1-CC8.
		private static readonly string[] JapanPostPatterns =
		{
			"144", "114", "132", "312", "123", "141", "321", "213", "231", "411",
			"414", "324", "342", "234", "432", "243", "423", "441", "111",
		};

		/// <summary>
		/// Japan Post customer bar code: 20 characters after the start bars, letters A-J, K-T,
		/// U-Z each as a control code CC1-CC3 and a digit, padded with CC4, then a mod 19 check
		/// character and the stop bars. Each character is three bars (1 full, 2 ascender,
		/// 3 descender, 4 tracker).
		/// </summary>
		private void EncodeJapanPost(SegmentBuilder sb, string text)
		{
			ArrayList values = new ArrayList();
			foreach (char ch in text)
			{
				if (ch >= '0' && ch <= '9')
				{
					values.Add(ch - '0');
				}
				else if (ch == '-')
				{
					values.Add(10);
				}
				else if (ch >= 'A' && ch <= 'Z')
				{
					values.Add(11 + (ch - 'A') / 10);
					values.Add((ch - 'A') % 10);
				}
				else
				{
					throw BadCharacter(ch, Type);
				}
			}
			if (values.Count > 20)
			{
				values.RemoveRange(20, values.Count - 20);
			}
			while (values.Count < 20)
			{
				values.Add(14);
			}
			int sum = 0;
			foreach (int value in values)
			{
				sum += value;
			}
			values.Add((19 - sum % 19) % 19);
			foreach (char ch in text)
			{
				sb.Write(ch);
			}
			quietLeft = quietRight = 4;
			JapanBars(sb, "13");
			foreach (int value in values)
			{
				JapanBars(sb, JapanPostPatterns[value]);
			}
			JapanBars(sb, "31");
		}

		private static void JapanBars(SegmentBuilder sb, string bars)
		{
			foreach (char bar in bars)
			{
				sb.AppendQuaternary(((char)(bar - 1)).ToString());
			}
		}

		#endregion

		#region Stacked and matrix styles

		partial void CreateSymbolImage(string text, ref Image image);

		/// <summary>
		/// Picture of a stacked or matrix symbol drawn by the engine.
		/// </summary>
		private Image SymbolImage(string text)
		{
			Image image = null;
			CreateSymbolImage(text, ref image);
			if (image == null)
			{
				throw new WriterDataException(Type + " needs the GrapeCity.DD.BarCode engine, which this build leaves out");
			}
			return image;
		}

		#endregion
	}
}
