using System;
using System.Drawing;
using System.Drawing.Imaging;

using NotifyModel;
namespace GrapeCity.DD.BarCode
{
	/// <summary>
	/// Encodes text as a stacked Code 49 symbol; OnCodeConv builds the codeword buffer,
	/// OnAdjustSize sizes it, OnDrawImage draws one group's rows.
	/// </summary>
	internal class Code49Encoder : BarCodeBase
	{
		/// <summary>
		/// Marker for "no second codeword" in CharCode.Table; also fills unused entries.
		/// </summary>
		private const byte SetF3 = 0xFF;
		private const byte NumberBase = 48;

		/// <summary>
		/// Maps each 7-bit character to one or two base-49 codewords; the table is indexed by the
		/// character code, so input must stay below 128.
		/// </summary>
		private struct CharCode
		{
			public byte PrimaryValue;
			public byte SecondaryValue;
			public CharCode(byte _val1, byte _val2)
			{
				this.PrimaryValue = _val1;
				this.SecondaryValue = _val2;
			}
			public static CharCode[] Table = new CharCode[]{
				new CharCode(44,38),new CharCode(43,10),new CharCode(43,11),new CharCode(43,12),new CharCode(43,13),
				new CharCode(43,14),new CharCode(43,15),new CharCode(43,16),new CharCode(43,17),new CharCode(43,18),
				new CharCode(43,19),new CharCode(43,20),new CharCode(43,21),new CharCode(43,22),new CharCode(43,23),
				new CharCode(43,24),new CharCode(43,25),new CharCode(43,26),new CharCode(43,27),new CharCode(43,28),
				new CharCode(43,29),new CharCode(43,30),new CharCode(43,31),new CharCode(43,32),new CharCode(43,33),
				new CharCode(43,34),new CharCode(43,35),new CharCode(43, 1),new CharCode(43, 2),new CharCode(43, 3),
				new CharCode(43, 4),new CharCode(43, 5),new CharCode(38,SetF3),new CharCode(43, 6),
				new CharCode(43, 7),new CharCode(43, 8),new CharCode(39,SetF3),new CharCode(42,SetF3),
				new CharCode(43, 9),new CharCode(43, 0),new CharCode(43,36),new CharCode(43,37),
				new CharCode(43,39),new CharCode(41,SetF3),new CharCode(43,40),new CharCode(36,SetF3),
				new CharCode(37,SetF3),new CharCode(40,SetF3),new CharCode( 0,SetF3),new CharCode( 1,SetF3),
				new CharCode( 2,SetF3),new CharCode( 3,SetF3),new CharCode( 4,SetF3),new CharCode( 5,SetF3),
				new CharCode( 6,SetF3),new CharCode( 7,SetF3),new CharCode( 8,SetF3),new CharCode( 9,SetF3),
				new CharCode(43,41),new CharCode(44, 1),new CharCode(44, 2),new CharCode(44, 3),
				new CharCode(44, 4),new CharCode(44, 5),new CharCode(44, 6),new CharCode(10,SetF3),
				new CharCode(11,SetF3),new CharCode(12,SetF3),new CharCode(13,SetF3),new CharCode(14,SetF3),
				new CharCode(15,SetF3),new CharCode(16,SetF3),new CharCode(17,SetF3),new CharCode(18,SetF3),
				new CharCode(19,SetF3),new CharCode(20,SetF3),new CharCode(21,SetF3),new CharCode(22,SetF3),
				new CharCode(23,SetF3),new CharCode(24,SetF3),new CharCode(25,SetF3),new CharCode(26,SetF3),
				new CharCode(27,SetF3),new CharCode(28,SetF3),new CharCode(29,SetF3),new CharCode(30,SetF3),
				new CharCode(31,SetF3),new CharCode(32,SetF3),new CharCode(33,SetF3),new CharCode(34,SetF3),
				new CharCode(35,SetF3),new CharCode(44, 7),new CharCode(44, 8),new CharCode(44, 9),
				new CharCode(44,0),new CharCode(44,36),new CharCode(44,37),
				new CharCode(44,10),new CharCode(44,11),new CharCode(44,12),new CharCode(44,13),
				new CharCode(44,14),new CharCode(44,15),new CharCode(44,16),new CharCode(44,17),
				new CharCode(44,18),new CharCode(44,19),new CharCode(44,20),new CharCode(44,21),
				new CharCode(44,22),new CharCode(44,23),new CharCode(44,24),new CharCode(44,25),
				new CharCode(44,26),new CharCode(44,27),new CharCode(44,28),new CharCode(44,29),
				new CharCode(44,30),new CharCode(44,31),new CharCode(44,32),new CharCode(44,33),
				new CharCode(44,34),new CharCode(44,35),new CharCode(44,39),new CharCode(44,40),
				new CharCode(44,41),new CharCode(44,42),new CharCode(44,38),new CharCode(SetF3,SetF3)
			};
		}
		/// <summary>
		/// Selects which of the pattern tables is used for each of the four word pairs in a row;
		/// the last row always uses entry 7.
		/// </summary>
		private struct RowPattern
		{
			public byte[] Bits;
			public RowPattern(byte b1, byte b2, byte b3, byte b4)
			{
				this.Bits = new byte[4];
				this.Bits[0] = b1;
				this.Bits[1] = b2;
				this.Bits[2] = b3;
				this.Bits[3] = b4;
			}
			public static RowPattern[] Patterns = new RowPattern[]
			{
				new RowPattern(0, 1, 1, 0),		//0
				new RowPattern(1, 0, 1, 0),		//1
				new RowPattern(0, 0, 1, 1),		//2
				new RowPattern(1, 1, 0, 0),		//3
				new RowPattern(0, 1, 0, 1),		//4
				new RowPattern(1, 0, 0, 1),		//5
				new RowPattern(0, 0, 0, 0),		//6
				new RowPattern(1, 1, 1, 1)		//7
			};
		}
		/// <summary>
		/// Weights for the symbol check words; row 8 entry 0 weights the row-count word, the others
		/// weight successive codeword pairs.
		/// </summary>
		private struct Coefficient
		{
			public byte Coefficient1, Coefficient2, Coefficient3;
			public Coefficient(byte _x, byte _y, byte _r)
			{
				this.Coefficient1 = _x;
				this.Coefficient2 = _y;
				this.Coefficient3 = _r;
			}
			public static Coefficient[][] Coefficients = {
				new Coefficient[]{new Coefficient(1,9,31), new Coefficient(9,31,26), new Coefficient(31,26,2), new Coefficient(26,2,12)},
				new Coefficient[]{new Coefficient(2,12,17), new Coefficient(12,17,23), new Coefficient(17,23,37), new Coefficient(23,37,18)},
				new Coefficient[]{new Coefficient(37,18,22), new Coefficient(18,22,6), new Coefficient(22,6,27), new Coefficient(6,27,44)},
				new Coefficient[]{new Coefficient(27,44,15), new Coefficient(44,15,43), new Coefficient(15,43,39), new Coefficient(43,39,11)},
				new Coefficient[]{new Coefficient(39,11,13), new Coefficient(11,13,5), new Coefficient(13,5,41), new Coefficient(5,41,33)},
				new Coefficient[]{new Coefficient(41,33,36), new Coefficient(33,36,8), new Coefficient(36,8,4), new Coefficient(8,4,32)},
				new Coefficient[]{new Coefficient(4,32,3), new Coefficient(32,3,19), new Coefficient(3,19,40), new Coefficient(19,40,25)},
				new Coefficient[]{new Coefficient(40,25,29), new Coefficient(25,29,10), new Coefficient(29,10,24), new Coefficient(10,24,30)},
				new Coefficient[]{new Coefficient(20,16,38), new Coefficient(),new Coefficient(), new Coefficient()}
			};

		}
		private int MaxRow;
		private int moduleHeight;
		private static ushort[][] patternTable;
		private int MaxGroup = 1;
		public bool Grouping = false;
		public int GroupNo = 0;

		public Code49Encoder()
		{
		}

		protected override void OnCodeConv()
		{
			base.OnCodeConv();
			// Kept so the caption uses only the input characters, not the padding and check words
			// added later.
			int orgCodeConvLength = encodedData.Length;

			// Worst case is two codewords per character plus inserted row and group words, so four
			// per byte plus slack.
			byte[] tempCodeConv = new byte[encodedData.Length * 4 + 16];
			int codeConvPoint;
			int codeConvStrPoint;
			long swInt;
			int i, j;
			bool numFlag = true;
			j = 0;
			codeConvStrPoint = 0;
			for (i = 0; i < encodedData.Length; )
			{
				if (encodedData[codeConvStrPoint] < '0' || encodedData[codeConvStrPoint] > '9')
				{
					numFlag = false;
					break;
				}
				i++;
				codeConvStrPoint++;
			}

			// The all-numeric mode is used only for 5 to 81 digits; other lengths fall back to
			// per-character encoding.
			if (numFlag)
			{
				if (encodedData.Length < 5 || encodedData.Length > 81)
				{
					numFlag = false;
				}
			}
			codeConvStrPoint = 0;
			if (numFlag)
			{
				j += ConvErrStrNum(tempCodeConv, encodedData, j, codeConvStrPoint, encodedData.Length);
			}
			else
			{
				for (i = 0; i < encodedData.Length; i++)
				{
					if (encodedData[codeConvStrPoint] >= 128)
					{
						throw new BarCodeException(BarCodeException.ErrorCode.InvalidCharacter);
					}
					// Counts the digit run starting here; runs of five or more are packed
					// numerically between 0x30 shift words.
					for (codeConvPoint = codeConvStrPoint, swInt = i; swInt < encodedData.Length;)
					{
						if (encodedData[codeConvPoint] < '0' || encodedData[codeConvPoint] > '9')
						{
							break;
						}
						swInt++;
						codeConvPoint++;
					}
					if (swInt - i >= 5)
					{
						tempCodeConv[j++] = 0x30;
						j += ConvErrStrNum(tempCodeConv, encodedData, j, codeConvStrPoint, (int)(swInt - i));
						// Skips the consumed digits; the loop's own increments then step past the
						// last one.
						codeConvStrPoint += ((int)swInt - i - 1);
						i = (int)(swInt - 1);
						// A closing shift word is written only when more characters follow the
						// run.
						if (i + 1 < encodedData.Length)
						{
							tempCodeConv[j++] = 0x30;
						}
					}
					else
					{
						CharCode cha = CharCode.Table[encodedData[codeConvStrPoint]];
						tempCodeConv[j++] = cha.PrimaryValue;
						if (cha.SecondaryValue != SetF3)
						{
							tempCodeConv[j++] = cha.SecondaryValue;
						}
					}
					codeConvStrPoint++;
				}
			}
			int swByte;
			// More than 49 codewords need several symbols of up to 48 data words each, e.g. j =
			// 100 gives 3 groups.
			if (j > 49)
			{

				int sum= j / 48;
				int sum2;
				if (j % 48 == 0)
				{
					sum2 = 0;
				}
				else
				{
					sum2 = 1;
				}
				MaxGroup = sum + sum2;
				if(!Grouping){
					throw new BarCodeException(BarCodeException.ErrorCode.DataTooLong);
				}
				// The first group's start value is 1 + 2 + ... + (MaxGroup - 1); each later group
				// gets the next value.
				swInt = 1;
				for (i = 2; i < MaxGroup; i++)
				{
					swInt += i;
				}
				for (i = 0; i < MaxGroup; i++)
				{
					// Shifts the rest of the buffer right by one to make room for the group header
					// at the start of every 49-word block.
					ByteCopy(tempCodeConv, i * 49 + 1, i * 49, j - i * 49);
					tempCodeConv[i * 49] = (byte)swInt++;
					j++;
				}
			}
			// Pads with 0x30 to a multiple of 7 data words per row; swByte keeps the original
			// remainder for the padding rule below.
			swByte = j % 7;
			if (swByte != 0)
			{
				int diff = (7 - j % 7);
				for (i = 0; i < diff; i++)
				{
					tempCodeConv[j + i] = 0x30;
				}
				j = j + diff;
			}
			int moduleLen;
			moduleLen = j / 7;
			// Inserts a zero placeholder after every 7 data words, making 8-word rows; the row
			// check value is written there later.
			for (i = 0; i < moduleLen; i++)
			{
				ByteCopy(tempCodeConv, i * 8 + 8, i * 8 + 7, j - (i * 8 + 7));
				tempCodeConv[i * 8 + 7] = 0;
				j++;
			}
			// Each group but the last gets an extra 8-word row of 0x30, reserving space for its
			// check words.
			for (i = 0; i < MaxGroup - 1; i++)
			{
				ByteCopy(tempCodeConv, i * 64 + 64, i * 64 + 56, j - (i * 64 + 56));
				for (int l = 0; l < 8; l++)
				{
					tempCodeConv[i * 64 + 56 + l] = 0x30;
				}
				j += 8;
			}
			moduleLen = j / 8;
			// Adds one more row when the last group lacks space for its check words; the rule
			// depends on rows in use and on the padding count.
			if (moduleLen % 8 >= 6)
			{
				for (i = 0; i < 8; i++)
				{
					tempCodeConv[j + i] = 0x30;
				}
				j += 8;
			}
			else if ((swByte > 2) || (0 == swByte) || (moduleLen % 8 == 1))
			{
				for (i = 0; i < 8; i++)
				{
					tempCodeConv[j + i] = 0x30;
				}
				j += 8;
			}
			moduleLen = j / 8;
			// Fills each row's eighth word with the sum of its seven words mod 49, skipping the
			// last row of each group, which is filled below.
			for (i = 0; i < moduleLen; i++)
			{
				if (((i + 1) % 8 != 0) && ((i + 1) != moduleLen))
				{
					swInt = 0;
					codeConvStrPoint = i * 8;
					for (int k = 0; k < 7; k++)
					{
						swInt += tempCodeConv[codeConvStrPoint];
						codeConvStrPoint++;
					}
					tempCodeConv[codeConvStrPoint] = (byte)(swInt % 49);
				}
			}

			for (i = 0; i < MaxGroup; i++)
			{
				byte num7 = 0;
				// Mode value stored with the row count: 0 for characters, 2 numeric, 3 when
				// grouped.
				if (numFlag)
				{
					num7 = 2;
				}
				if (MaxGroup > 1)
				{
					num7 = 3;
				}
				byte swInt1 = 8;
				int swInt2;
				if ((i + 1) == MaxGroup)
				{
					// Row count of this group; the last group uses the remainder, where 0 means a
					// full 8 rows.
					swInt1 = (byte)(((moduleLen) % 8));
					if (swInt1 == 0)
					{
						swInt1 = 8;
					}
				}
				swInt2 = (swInt1 - 1) * 8 / 2;
				codeConvPoint = i * 64;
				// Row-count word: (rows - 2) * 7 + mode, e.g. 4 rows in numeric mode gives 16.
				tempCodeConv[codeConvPoint + swInt1 * 8 - 2] = (byte)((swInt1 - 2) * 7 + num7);
				// A third check pair is computed only for symbols with 7 or 8 rows.
				if (swInt1 > 6)
				{
					swInt = tempCodeConv[codeConvPoint + swInt1 * 8 - 2] * Coefficient.Coefficients[8][0].Coefficient3;
					codeConvStrPoint = codeConvPoint;
					for (int k = 0; k < swInt2; k++)
					{
						swInt += Coefficient.Coefficients[k / 4][k % 4].Coefficient3 * (tempCodeConv[codeConvStrPoint] * 49 + tempCodeConv[codeConvStrPoint + 1]);
						codeConvStrPoint += 2;
					}
					// Each check value is taken mod 2401 (49 squared) and stored as two base-49
					// words.
					swInt = swInt % 2401;
					tempCodeConv[codeConvPoint + swInt1 * 8 - 8] = (byte)(swInt / 49);
					tempCodeConv[codeConvPoint + swInt1 * 8 - 7] = (byte)(swInt % 49);
				}
				// Each following check includes the check pair just written, so these three
				// computations must stay in this order.
				swInt2++;
				swInt = 0;
				codeConvStrPoint = codeConvPoint;
				swInt = tempCodeConv[codeConvPoint + swInt1 * 8 - 2] * Coefficient.Coefficients[8][0].Coefficient2;
				for (int k = 0; k < swInt2; k++)
				{
					swInt += (Coefficient.Coefficients[k / 4][k % 4].Coefficient2 * (tempCodeConv[codeConvStrPoint] * 49 + tempCodeConv[codeConvStrPoint + 1]));
					codeConvStrPoint += 2;
				}
				swInt = swInt % 2401;
				tempCodeConv[codeConvPoint + swInt1 * 8 - 6] = (byte)(swInt / 49);
				tempCodeConv[codeConvPoint + swInt1 * 8 - 5] = (byte)(swInt % 49);
				swInt2++;

				swInt = 0;
				codeConvStrPoint = codeConvPoint;
				swInt = tempCodeConv[codeConvPoint + swInt1 * 8 - 2] * Coefficient.Coefficients[8][0].Coefficient1;
				for (int k = 0; k < swInt2; k++)
				{
					swInt += Coefficient.Coefficients[k / 4][k % 4].Coefficient1 * (tempCodeConv[codeConvStrPoint] * 49 + tempCodeConv[codeConvStrPoint + 1]);
					codeConvStrPoint += 2;
				}
				swInt = swInt % 2401;
				tempCodeConv[codeConvPoint + swInt1 * 8 - 4] = (byte)(swInt / 49);
				tempCodeConv[codeConvPoint + swInt1 * 8 - 3] = (byte)(swInt % 49);
				swInt = 0;
				// The last row's check is computed last, after all its check words are in place.
				codeConvStrPoint = codeConvPoint + swInt1 * 8 - 8;
				for (int k = 0; k < 7; k++)
				{
					swInt += tempCodeConv[codeConvStrPoint];
					codeConvStrPoint++;
				}
				tempCodeConv[codeConvStrPoint] = (byte)(swInt % 49);
			}
			buffer = new byte[j];
			Array.Copy(tempCodeConv, buffer, j);
			// A set display text replaces the caption; otherwise only printable ASCII from the
			// input is shown.
			if (displayText != "")
			{
				labelText = displayText;
			}
			else
			{
				labelText = "";
				for (i = 0; i < orgCodeConvLength; i++)
				{
					byte chTmp = encodedData[i];
					if (chTmp >= 32 && chTmp < 127)
					{
						labelText += (char)chTmp;
					}
				}
			}
		}

		protected override Size OnAdjustSize()
		{
			int dataLen = buffer.Length;
			Size sz = new Size(0, 0);
			// GroupNo must name one of the groups produced by OnCodeConv.
			if (MaxGroup <= GroupNo || 0 > GroupNo)
			{
				throw new BarCodeException(BarCodeException.ErrorCode.InvalidGroupNo);
			}
			// Rows for the selected group, capped at 8 because each group takes 64 words.
			this.MaxRow = (dataLen - GroupNo * 64) / 8;
			if (MaxRow > 8)
			{
				MaxRow = 8;
			}
			// Width base in tenths of a module, with more added when the gaps are left to the
			// defaults.
			int base_cnt = 700;
			if (horizontalGap == -1)
			{
				base_cnt += 110;
			}

			if (barWidth == -1)
			{
				barWidth = 250;
			}
			int swRecNormalSize;

			if (horizontalDpi != -1)
			{
				ConvertUnits();
			}
			int swWidth = requestedSize.Width;
			if (horizontalGap != -1)
			{
				swWidth -= (horizontalGap + verticalGap);
			}
			if (swWidth < 0)
			{
				swWidth = 0;
			}
			if (requestedSize.Width != -1)
			{
				// Module width from the requested width; it is never allowed below barWidth.
				swRecNormalSize = (swWidth * 10 / base_cnt);
			}
			else
			{
				swRecNormalSize = barWidth;
			}
			if (swRecNormalSize < barWidth)
			{
				swRecNormalSize = barWidth;
			}
			barWidth = swRecNormalSize;
			if (horizontalGap == -1)
			{
				horizontalGap = barWidth * 10;
				verticalGap = barWidth;
			}
			// 64 data modules plus 6 for the start and stop bars.
			labelWidth = 64 * barWidth + 6 * barWidth;
			sz.Width = labelWidth + horizontalGap + verticalGap;
			if (textFont == null)
			{
				if (horizontalDpi == -1)
				{
					textFont = new Font("MS UI GOTHIC", barWidth * 10F / 1000, GraphicsUnit.Millimeter);
				}
				else
				{
					textFont = new Font("MS UI GOTHIC", barWidth * 10*1F, GraphicsUnit.Pixel);
				}
			}
			spacing = barWidth;
			if (horizontalDpi != -1)
			{
				spacing = spacing * verticalDpi / horizontalDpi;
			}
			if (spacing < 1)
			{
				spacing = 1;
			}
			if (narrowBarWidth != -1)
			{
				// With narrowBarWidth set, bars are one spacing high and the height is at least
				// narrowBarWidth.
				sz.Height = (MaxRow) * spacing + (MaxRow + 5) * spacing;
				if (sz.Height < narrowBarWidth)
				{
					sz.Height = narrowBarWidth;
				}
			}
			else
			{
				sz.Height = (MaxRow) * spacing * 8 + (MaxRow + 5) * spacing;
			}
			if (requestedSize.Width != -1)
			{
				if (sz.Height < requestedSize.Height)
				{
					int swHeight = requestedSize.Height;
					if (showText)
					{
						swHeight -= (MeasureLabel().Height + spacing);
					}
					if (sz.Height < swHeight)
					{
						sz.Height = swHeight;
					}
				}
			}
			// Rounds the height down to whole module heights, so the returned size matches what
			// OnDrawImage draws.
			moduleHeight = (sz.Height - (MaxRow + 5) * spacing) / MaxRow;
			sz.Height = moduleHeight* (MaxRow) + spacing * ( MaxRow + 5);
			if (showText)
			{
				DrawLabelIfEnabled();
				sz.Height += (MeasureLabel().Height + spacing);
			}

			return sz;
		}

		protected override void OnDrawImage(Graphics g)
		{
			int lineTop = contentSize.Height;
			int x = 0;
			if (showText)
			{
				lineTop = moduleHeight * MaxRow + (MaxRow + 1) * spacing + spacing;
				DrawLabel(g, horizontalGap, lineTop, textAlignment == Side.Default ? Side.Bottom : textAlignment);
			}
			int barLen, row, word;
			// Each group takes 64 words, so the selected group starts at GroupNo * 64.
			int dataPoint = GroupNo * 64;
			int y = spacing * 2;
			int left = 0;
			for (row = 0; row < MaxRow; row++)
			{
				x = left + horizontalGap;
				// The first and final separators span the full width including the gaps; inner
				// separators span the label only.
				if (row == 0)
				{
					FillBox(g, left, y, left + labelWidth + horizontalGap + verticalGap, y + spacing);
				}
				else
				{
					FillBox(g, x, y, x + labelWidth, y + spacing);
				}
				y += spacing;
				FillBox(g, x, y, x + ApplyScale(barWidth), y + moduleHeight);
				x += barWidth * 2;
				RowPattern pattern = RowPattern.Patterns[row + 1 == MaxRow ? 7 : row];
				for (word = 0; word < 4; word++)
				{
					// Two codewords form one index in 0..2400 into the chosen table; the 16-bit
					// value is read from the high bit, with runs of 1 drawn as bars.
					ushort bits = patternTable[pattern.Bits[word]][buffer[dataPoint] * 49 + buffer[dataPoint + 1]];
					ushort mask = 32768;
					while (mask != 0)
					{
						barLen = 0;
						for (; (bits & mask) != 0 && mask != 0; mask >>= 1)
						{
							barLen++;
						}
						barLen *= barWidth;
						FillBox(g, x, y, x + ApplyScale(barLen), y + moduleHeight);
						x += barLen;
						barLen = 0;
						for (; (bits & mask) == 0 && mask != 0; mask >>= 1)
						{
							barLen++;
						}
						barLen *= barWidth;
						x += barLen;
					}
					dataPoint += 2;
				}
				FillBox(g, x, y, x + ApplyScale(barWidth * 4), y + moduleHeight);
				y += moduleHeight;
			}
			FillBox(g, left, y, left + labelWidth + horizontalGap + verticalGap, y + spacing);
		}

		/// <summary>
		/// Packs decimal digits into base-48 words: 5 digits into 3 words, 3 into 2, 1 into 1, and
		/// 4 into 3 with 100000 added. A 7-digit tail is split 4 + 3 so no 2-digit remainder is
		/// left. Returns the number of words written.
		/// </summary>
		private int ConvErrStrNum(byte[] dest, byte[] src, int destIdx, int srcIdx, int len)
		{
		   int var = 0;
		   long swInt;
		   int i = 0;
		   while (i <len )
		   {
				if(len-i== 7)
				{
					swInt =StrToInt(src, i+ srcIdx, 4);
					i = i+ 4;
					swInt += 100000L;
					IntToStr(dest, swInt, var+destIdx, 3);
					var = var+3;
					swInt = StrToInt(src, i+ srcIdx, 3);
					i += 3;
					IntToStr(dest, swInt, var+destIdx, 2);
					var = var+2;
					continue;
				} else if(len-i >=5 ){
					swInt = StrToInt(src, i+ srcIdx, 5);
					i = i+5;
					IntToStr(dest,swInt, var+destIdx, 3);
					var = var+3;
					continue;
				}
				switch(len-i)
				{
					case 1:
						dest[destIdx+var]= (byte)(src[i+srcIdx]-0x30);
						var = var+1;
						i = i+1;
						continue;
					case 3:
						swInt =StrToInt(src, i+ srcIdx, 3);
						i = i+ 3;
						IntToStr(dest, swInt, var+destIdx, 2);
						var = var+2;
						continue;
					case 4:
						swInt =StrToInt(src, i+ srcIdx, 4);
						i = i+ 4;
						swInt += 100000L;
						IntToStr(dest, swInt, var+destIdx, 3);
						var = var+3;
						continue;
					default:
						continue;
				}
			}
			return var;
		}
		private long ipow( long val, int idx){
			long rst = 1;
			for( int i = 0; i < idx; i ++){
				rst *= val;
			}
			return rst;
		}
		private long StrToInt(byte[] val, int idx , int len){
			long num=0;
			for(int j=0;j<len;j++){
				num *=  10;
				byte b = (byte)val[j+idx];
				if( b < '0' || b > '9'){
					throw new BarCodeException(BarCodeException.ErrorCode.InvalidNumber);
				}
				num += b - '0';
			}
			return num;
		}
		/// <summary>
		/// Writes val as len base-48 digits, most significant first, e.g. 100 with len 2 gives 2,
		/// 4.
		/// </summary>
		private void IntToStr(byte[]dest, long val, int idx, int len){
			long swInt2;
		    swInt2 = ipow(48, len -1);
			for(int i=0;i<len;i++) {
				val -= (dest[i+idx] = (byte)(val / swInt2)) * swInt2;
				swInt2 /= 48;
			}
		}

		/// <summary>
		/// Copies within one array; the loop runs backwards when moving right so overlapping ranges
		/// are not overwritten before they are read.
		/// </summary>
		private void ByteCopy( byte[] val, int idxDest, int idxSrc, int len)
		{
			if(idxDest < idxSrc)
			{
				for(int i=0; i<len; i++)
				{
					val[idxDest+i] = val[idxSrc + i];
				}
			} else if (idxDest > idxSrc) {
				for(int i= len-1; i>= 0; i--)
					val[idxDest+i] = val[idxSrc + i];
			}
			return;
		}

		private void ByteCry2( byte[] val, int idx, int len, byte ch)
		{
			for(int i=0; i<len; i++)
				val[idx+i] = ch;
			return;
		}
	}


}
