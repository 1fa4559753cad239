/*
 * Holds one cell-format entry as nine integers and exposes each bit range in them as a property,
 * then serializes the entry as a binary record. Font and number-format indices fill whole fields;
 * every other attribute lives in a slice of one of the seven packed fields, and most setters mask
 * out their slice before OR-ing in the shifted value, throwing when the value is too wide. Equals
 * and GetHashCode work on the raw fields, so callers can spot duplicate formats. WriteRecord
 * writes the fields as stored for V8; for V7 it reads the properties back and repacks them into
 * five words, narrowing border styles through XFDataBorderStyle.
 */
using System;
using System.IO;

namespace DataDynamics.SpreadBuilder.Style
{
	#region CellXF
	internal class XfRecord
	{
		#region Members
		internal ushort	FontIndex = 0;
		internal ushort	FormatIndex = 0;
		/// <summary>
		/// Bits 0-3 hold Locked, Hidden, IsStyle and Prefix123; bits 4-15 hold ParentStyleIndex.
		/// </summary>
		internal ushort	ProtectionFlags = 0;
		/// <summary>
		/// Bits 0-2 hold HorizontalAlignment, bit 3 WrapText, bits 4-6 VerticalAlignment, bit 7
		/// JustifyLast and bits 8-15 Rotation.
		/// </summary>
		internal ushort	AlignmentFlags = 0;
		/// <summary>
		/// Bits 0-3 hold IndentLevel, bit 4 ShrinkToFit, bit 5 MergeCells, bits 6-7 TextDirection,
		/// bits 8-9 OrientationFlags and bits 10-15 the six Uses flags.
		/// </summary>
		internal ushort	FillFlags = 0;
		/// <summary>
		/// Holds four 4-bit border styles, from the low nibble up: left, right, top, bottom.
		/// </summary>
		internal ushort	BorderStyles = 0;
		/// <summary>
		/// Bits 0-6 hold the left color, bits 7-13 the right color and bits 14-15
		/// DiagonalBorderStyleLow.
		/// </summary>
		internal ushort	LeftRightBorderColors = 0;
		/// <summary>
		/// Bits 0-6 hold the top color, 7-13 the bottom color, 14-20 the diagonal color, 21-24 the
		/// diagonal style, bit 25 DiagonalUpBorder and 26-31 FillPattern.
		/// </summary>
		internal uint	TopBottomDiagonalColors = 0u;
		/// <summary>
		/// Bits 0-6 hold the foreground color, 7-13 the background color, bit 14 FillPatternUsed
		/// and bit 15 CellStyleFlag.
		/// </summary>
		internal ushort	FillColors = 0;
		#endregion
		#region ctor/dtor

		public XfRecord()
		{
		}

		/// <summary>
		/// Copies all nine fields into a new instance, so later property changes on either object
		/// leave the other alone.
		/// </summary>
		internal XfRecord Clone()
		{
			XfRecord pCopy = new XfRecord();
            pCopy.FontIndex = FontIndex;
            pCopy.FormatIndex = FormatIndex;
            pCopy.ProtectionFlags = ProtectionFlags;
            pCopy.AlignmentFlags = AlignmentFlags;
            pCopy.FillFlags = FillFlags;
            pCopy.BorderStyles = BorderStyles;
            pCopy.LeftRightBorderColors = LeftRightBorderColors;
            pCopy.TopBottomDiagonalColors = TopBottomDiagonalColors;
            pCopy.FillColors = FillColors;

			return pCopy;
		}

		/// <summary>
		/// Compares the nine raw fields. An argument of another type fails the cast, and a null
		/// argument throws on the first field access; the catch returns false in both cases.
		/// </summary>
		public override bool Equals(object obj)
		{
			try
			{
				XfRecord pp = (XfRecord)obj;

				if (pp.FontIndex != FontIndex)
					return false;
				if (pp.FormatIndex != FormatIndex)
					return false;
				if (pp.ProtectionFlags != ProtectionFlags)
					return false;
				if (pp.AlignmentFlags != AlignmentFlags)
					return false;
				if (pp.FillFlags != FillFlags)
					return false;
				if (pp.BorderStyles != BorderStyles)
					return false;
				if (pp.LeftRightBorderColors != LeftRightBorderColors)
					return false;
				if (pp.TopBottomDiagonalColors != TopBottomDiagonalColors)
					return false;
				if (pp.FillColors != FillColors)
					return false;

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Two nulls are equal and a null never equals an instance; otherwise the result comes from
		/// Equals.
		/// </summary>
		public static bool AreEqual(XfRecord valA, XfRecord valB)
		{
			if (object.ReferenceEquals(null, valA))
			{
				if (object.ReferenceEquals(null, valB))
					return true;
				else
					return false;
			}
			return valA.Equals(valB);
		}

		public static bool AreNotEqual(XfRecord valA, XfRecord valB)
		{
			if (object.ReferenceEquals(null, valA))
			{
				if (object.ReferenceEquals(null, valB))
					return false;
				else
					return true;
			}
			return valA.Equals(valB) != true;
		}

		/// <summary>
		/// XORs the nine fields; only TopBottomDiagonalColors can exceed 16 bits. Equal records
		/// produce equal inputs and so equal hashes.
		/// </summary>
		public override int GetHashCode()
		{
			long nRet =	FontIndex ^
						FormatIndex ^
						ProtectionFlags ^
						AlignmentFlags ^
						FillFlags ^
						BorderStyles ^
						LeftRightBorderColors ^
						TopBottomDiagonalColors ^
						FillColors;

			return (int)nRet;
		}

		#endregion
		#region XF Properties

		/// <summary>
		/// Each bool property sets its bit with OR or clears it by AND with the inverted mask,
		/// leaving every other bit alone.
		/// </summary>
		internal bool Locked
		{
			get
			{
				return ((ProtectionFlags & 0x0001) != 0);
			}
			set
			{
				if (value)
				{
					ProtectionFlags |= 0x0001;
				}
				else
				{
					ProtectionFlags &= 0xFFFE;
				}
			}
		}

		internal bool Hidden
		{
			get
			{
				return ((ProtectionFlags & 0x0002) != 0);
			}
			set
			{
				if (value)
				{
					ProtectionFlags |= 0x0002;
				}
				else
				{
					ProtectionFlags &= 0xFFFD;
				}
			}
		}

		internal bool IsStyle
		{
			get
			{
				return ((ProtectionFlags & 0x0004) != 0);
			}
			set
			{
				if (value)
				{
					ProtectionFlags |= 0x0004;
				}
				else
				{
					ProtectionFlags &= 0xFFFB;
				}
			}
		}

		internal bool Prefix123
		{
			get
			{
				return ((ProtectionFlags & 0x0008) != 0);
			}
			set
			{
				if (value)
				{
					ProtectionFlags |= 0x0008;
				}
				else
				{
					ProtectionFlags &= 0xFFF7;
				}
			}
		}

		/// <summary>
		/// Occupies bits 4-15, which gives the 4095 limit, and the 0x000F mask keeps the four flag
		/// bits. For example, 3 is stored as 0x0030, and with Locked set the field reads 0x0031.
		/// </summary>
		internal ushort ParentStyleIndex
		{
			get
			{
				return (ushort)(ProtectionFlags >> 4);
			}
			set
			{
				if ((value > 4095) || (value < 0))
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT12", "value must fit into 12 bits."));
				}

				ushort tmp;
				tmp = (ushort)(value << 4);
				ProtectionFlags &= 0x000F;
				ProtectionFlags |= tmp;
			}
		}

		/// <summary>
		/// Values above 7 throw before the field is touched.
		/// </summary>
		internal FillPatternKind HorizontalAlignment
		{
			get
			{
				return (FillPatternKind)(AlignmentFlags & 0x0007);
			}
			set
			{
				if ((ushort)value > 7)
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT3", "value must fit into 3 bits."));
				}

				AlignmentFlags &= 0xFFF8;
				AlignmentFlags |= (ushort)value;
			}
		}

		internal bool WrapText
		{
			get
			{
				return (0 != (AlignmentFlags & 0x0008));
			}
			set
			{
				if (value)
				{
					AlignmentFlags |= 0x0008;
				}
				else
				{
					AlignmentFlags &= 0xFFF7;
				}
			}
		}

		/// <summary>
		/// The getter masks 0x0070 and shifts right by 4; the setter clears with 0xFF8F and shifts
		/// left by 4, so 2 is stored as 0x0020.
		/// </summary>
		internal ProtectionKind VerticalAlignment
		{
			get
			{
				ushort n = (ushort)(AlignmentFlags & 0x0070);
				return (ProtectionKind)(n >> 4);
			}
			set
			{
				if ((ushort)value > 7)
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT3", "Value must fit into 3 bits."));
				}

				AlignmentFlags &= 0xFF8F;
				ushort v = (ushort)((ushort)value << 4);
				AlignmentFlags |= v;
			}
		}

		internal bool JustifyLast
		{
			get
			{
				return (0 != (AlignmentFlags & 0x0080));
			}
			set
			{
				if (value)
				{
					AlignmentFlags |= 0x0080;
				}
				else
				{
					AlignmentFlags &= 0xFF7F;
				}
			}
		}

		/// <summary>
		/// Any value from 0 to 255 is stored, but the V7 writer can express only 0, 90, 180 and
		/// 255.
		/// </summary>
		internal ushort Rotation
		{
			get
			{
				return (ushort)(AlignmentFlags >> 8);
			}
			set
			{
				if (value > 255)
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT1BYTE", "Value must fit into one byte."));
				}

				AlignmentFlags &= 0x00FF;
				ushort n = (ushort)(value << 8);
				AlignmentFlags |= n;
			}
		}

		internal ushort IndentLevel
		{
			get
			{
				return (ushort)(FillFlags & 0x000F);
			}
			set
			{
				if ((value > 15) || (value < 0))
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT4", "Value must fit into four bits."));
				}

				FillFlags &= 0xFFF0;
				FillFlags |= value;
			}
		}

		internal bool ShrinkToFit
		{
			get
			{
				return (0 != (FillFlags & 0x0010));
			}
			set
			{
				if (value)
				{
					FillFlags |= 0x0010;
				}
				else
				{
					FillFlags &= 0xFFEF;
				}
			}
		}

		internal bool MergeCells
		{
			get
			{
				return (0 != (FillFlags & 0x0020));
			}
			set
			{
				if (value)
				{
					FillFlags |= 0x0020;
				}
				else
				{
					FillFlags &= 0xFFDF;
				}
			}
		}

		/// <summary>
		/// The setter shifts value itself before OR-ing, so 3 becomes 0x00C0.
		/// </summary>
		internal ushort TextDirection
		{
			get
			{
				ushort n = (ushort)(FillFlags & 0x00C0);
				return (ushort)(n >> 6);
			}
			set
			{
				if ((value > 3) || (value < 0))
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT2", "Value must fit into two bits."));
				}

				FillFlags &= 0xFF3F;
				value <<= 6;
				FillFlags |= value;
			}
		}

		internal ushort OrientationFlags
		{
			get
			{
				ushort n = (ushort)(FillFlags & 0x0300);
				return (ushort)(n >> 8);
			}
			set
			{
				if ((value > 3) || (value < 0))
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT2", "Value must fit into two bits."));
				}

				FillFlags &= 0xFCFF;
				ushort n = (ushort)(value << 8);
				FillFlags |= n;
			}
		}

		/// <summary>
		/// UsesNumberFormat through UsesProtection take bits 10 to 15 in that order, and the V7
		/// writer copies them to the same positions.
		/// </summary>
		internal bool UsesNumberFormat
		{
			get
			{
				return (0 != (FillFlags & 0x0400));
			}
			set
			{
				if (value)
				{
					FillFlags |= 0x0400;
				}
				else
				{
					FillFlags &= 0xFBFF;
				}
			}
		}

		internal bool UsesFont
		{
			get
			{
				return (0 != (FillFlags & 0x0800));
			}
			set
			{
				if (value)
				{
					FillFlags |= 0x0800;
				}
				else
				{
					FillFlags &= 0xF7FF;
				}
			}
		}

		internal bool UsesAlignment
		{
			get
			{
				return (0 != (FillFlags & 0x1000));
			}
			set
			{
				if (value)
				{
					FillFlags |= 0x1000;
				}
				else
				{
					FillFlags &= 0xEFFF;
				}
			}
		}

		internal bool UsesBorder
		{
			get
			{
				return (0 != (FillFlags & 0x2000));
			}
			set
			{
				if (value)
				{
					FillFlags |= 0x2000;
				}
				else
				{
					FillFlags &= 0xDFFF;
				}
			}
		}

		internal bool UsesPattern
		{
			get
			{
				return (0 != (FillFlags & 0x4000));
			}
			set
			{
				if (value)
				{
					FillFlags |= 0x4000;
				}
				else
				{
					FillFlags &= 0xBFFF;
				}
			}
		}

		internal bool UsesProtection
		{
			get
			{
				return (0 != (FillFlags & 0x8000));
			}
			set
			{
				if (value)
				{
					FillFlags |= 0x8000;
				}
				else
				{
					FillFlags &= 0x7FFF;
				}
			}
		}

		/// <summary>
		/// The enum is converted to ushort and must be at most 15 to fit the low nibble.
		/// </summary>
		internal BorderLineStyle LeftBorderStyle
		{
			get
			{
				return (BorderLineStyle)(BorderStyles & 0x000F);
			}
			set
			{
				ushort n = (ushort)value;
				if (n > 15 || n < 0)
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT4", "Value must fit into four bits."));
				}

				BorderStyles &= 0xFFF0;
				BorderStyles |= n;
			}
		}

		internal BorderLineStyle RightBorderStyle
		{
			get
			{
				ushort n = (ushort)(BorderStyles & 0x00F0);
				return (BorderLineStyle)(n >> 4);
			}
			set
			{
				ushort n = (ushort)value;
				if (n > 15)
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT4", "Value must fit into four bits."));
				}

				ushort m = (ushort)(n << 4);
				BorderStyles &= 0xFF0F;
				BorderStyles |= m;
			}
		}

		internal BorderLineStyle TopBorderStyle
		{
			get
			{
				ushort n = (ushort)(BorderStyles & 0x0F00);
				return (BorderLineStyle)(n >> 8);
			}
			set
			{
				ushort n = (ushort)value;
				if (n > 15)
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT4", "Value must fit into four bits."));
				}

				ushort m = (ushort)(n << 8);
				BorderStyles &= 0xF0FF;
				BorderStyles |= m;
			}
		}

		/// <summary>
		/// The getter needs no mask, because shifting right by 12 drops the lower three nibbles.
		/// </summary>
		internal BorderLineStyle BottomBorderStyle
		{
			get
			{
				return (BorderLineStyle)(BorderStyles >> 12);
			}
			set
			{
				ushort n = (ushort)value;
				if (n > 15)
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT4", "Value must fit into four bits."));
				}

				ushort m = (ushort)(n << 12);
				BorderStyles &= 0x0FFF;
				BorderStyles |= m;
			}
		}

		/// <summary>
		/// Uses the low seven bits, so any value above 127 throws.
		/// </summary>
		internal ushort LeftBorderColor
		{
			get
			{
				return (ushort)(LeftRightBorderColors & 0x007F);
			}
			set
			{
				if ((value > 127) || (value < 0))
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT7", "Value mus fit into 7 bits."));
				}

				LeftRightBorderColors &= 0xFF80;
				LeftRightBorderColors |= value;
			}
		}

		/// <summary>
		/// Uses mask 0x3F80 and a shift of 7, so 10 is stored as 0x0500. The 0xC07F clear mask
		/// keeps the left color and the top two bits.
		/// </summary>
		internal ushort RightBorderColor
		{
			get
			{
				ushort n = (ushort)(LeftRightBorderColors & 0x3F80);
				return (ushort)(n >> 7);
			}
			set
			{
				if ((value > 127) || (value < 0))
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT7", "Value mus fit into 7 bits."));
				}

				LeftRightBorderColors &= 0xC07F;

				ushort n;
				n = (ushort)(value << 7);
				LeftRightBorderColors |= n;
			}
		}

		/// <summary>
		/// The getter returns the top two bits of LeftRightBorderColors, so the range is 0 to 3.
		/// </summary>
		internal ushort DiagonalBorderStyleLow
		{
			get
			{
				return (ushort)(LeftRightBorderColors >> 14);
			}
			set
			{
				if ((value > 3) || (value < 0))
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT2", "Value must fit into two bits."));
				}

				ushort n;
				n = (ushort)(value << 14);
				LeftRightBorderColors |= n;
			}
		}

		internal ushort TopBorderColor
		{
			get
			{
				return (ushort)(TopBottomDiagonalColors & 0x0000007Fu);
			}
			set
			{
				if ((value > 127) || (value < 0))
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT7", "Value must fit into 7 bits."));
				}

				TopBottomDiagonalColors &= 0xFFFFFF80u;
				TopBottomDiagonalColors |= value;
			}
		}

		internal ushort BottomBorderColor
		{
			get
			{
				uint n = TopBottomDiagonalColors & 0x00003F80u;
				return (ushort)(n >> 7);
			}
			set
			{
				if ((value > 127) || (value < 0))
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT7", "Value must fit into 7 bits."));
				}

				TopBottomDiagonalColors &= 0xFFFFC07Fu;

				uint n;
				n = (uint)value << 7;
				TopBottomDiagonalColors |= n;
			}
		}

		/// <summary>
		/// Occupies bits 14-20 of the 32-bit word, so 5 is stored as 0x00014000.
		/// </summary>
		internal ushort DiagonalBorderColor
		{
			get
			{
				uint n = TopBottomDiagonalColors & 0x001FC000u;
				return (ushort)(n >> 14);
			}
			set
			{
				if ((value > 127) || (value < 0))
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT7", "Value must fit into 7 bits."));
				}

				uint n = (uint)value << 14;
				TopBottomDiagonalColors &= 0xFFE03FFFu;
				TopBottomDiagonalColors |= n;
			}
		}

		/// <summary>
		/// Occupies bits 21-24, and values up to 15 pass the range check.
		/// </summary>
		internal ushort DiagonalBorderStyle
		{
			get
			{
				uint n = TopBottomDiagonalColors & 0x01E00000u;
				return (ushort)(n >> 21);
			}
			set
			{
				if ((value > 15) || (value < 0))
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT7", "Value must fit into 7 bits."));
				}

				uint n = (uint)value << 21;
				TopBottomDiagonalColors |= n;
			}
		}

		internal bool DiagonalUpBorder
		{
			get
			{
				return (0u != (TopBottomDiagonalColors & 0x02000000u));
			}
			set
			{
				if (value)
				{
					TopBottomDiagonalColors |= 0x02000000u;
				}
				else
				{
					TopBottomDiagonalColors &= 0xFDFFFFFFu;
				}
			}
		}

		/// <summary>
		/// The top six bits need no mask on read, because the shift by 26 drops the rest; 1 is
		/// stored as 0x04000000.
		/// </summary>
		internal ushort FillPattern
		{
			get
			{
				return (ushort)(TopBottomDiagonalColors >> 26);
			}
			set
			{
				if (value > 63 || value < 0)
				{
					throw new System.ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT6", "Value must fit into 6 bits."));
				}

				uint n = (uint)value << 26;
				TopBottomDiagonalColors &= 0x03FFFFFFu;
				TopBottomDiagonalColors |= n;
			}
		}

		/// <summary>
		/// Occupies bits 0-6 of FillColors, and the 0xFF80 clear mask keeps the background color
		/// and both flags.
		/// </summary>
		internal ushort FillForegroundColor
		{
			get
			{
				return (ushort)(FillColors & 0x007F);
			}
			set
			{
				if ((value > 127) || (value < 0))
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT7", "Value mut fit into 7 bits."));
				}

				FillColors &= 0xFF80;
				FillColors |= value;
			}
		}

		internal ushort FillBackgroundColor
		{
			get
			{
				ushort n = (ushort)(FillColors & 0x3F80);
				return (ushort)(n >> 7);
			}
			set
			{
				if ((value > 127) || (value < 0))
				{
					throw new ArgumentOutOfRangeException("value", Localizer.ResourceStrings.GetStringDef("VALUEMUSTFIT7", "Value mut fit into 7 bits."));
				}

				ushort n;
				n = (ushort)(value << 7);
				FillColors &= 0xC07F;
				FillColors |= n;
			}
		}

		internal bool FillPatternUsed
		{
			get
			{
				return (0 != (FillColors & 0x4000));
			}
			set
			{
				if (value)
				{
					FillColors |= 0x4000;
				}
				else
				{
					FillColors &= 0xBFFF;
				}
			}
		}

		internal bool CellStyleFlag
		{
			get
			{
				return (0 != (FillColors & 0x8000));
			}
			set
			{
				if (value)
				{
					FillColors |= 0x8000;
				}
				else
				{
					FillColors &= 0x7FFF;
				}
			}
		}
		#endregion
		#region Serialization

		/// <summary>
		/// Writes type 0xE0 and a payload size that matches what follows. For V8 that is 20 bytes:
		/// seven ushorts, one uint and one more ushort. For V7 it is 16 bytes: three ushorts plus
		/// five repacked ushorts. FontIndex, FormatIndex and ProtectionFlags are written the same
		/// way in both layouts.
		/// </summary>
		internal void WriteRecord(BinaryWriter binWriter, BiffVersion fileVersion)
		{
			binWriter.Write((ushort)0xE0);
			if(fileVersion == BiffVersion.V8)
			{
				binWriter.Write((ushort)0x14);
			}else
			{
				binWriter.Write((ushort)0x10);
			}
			binWriter.Write(FontIndex);
			binWriter.Write(FormatIndex);
			binWriter.Write(ProtectionFlags);
			if(fileVersion == BiffVersion.V7)
			{
                // The V7 alignment word holds horizontal alignment in bits 0-2, wrap in bit 3 and
                // vertical alignment in bits 4-6, with bit 7 left clear, so JustifyLast is not
                // carried.
                ushort w = (ushort)HorizontalAlignment;
				ushort tmp = 0;
				tmp |= (ushort)w;
				if( WrapText )
				{
					tmp |= (ushort)8;
				}else
				{
					tmp &= 0xFFF7;
				}

				w = (ushort)VerticalAlignment;
				w = (ushort)(w<<4);
				tmp |= (ushort)w;

				tmp &= 0xFF7F;

				// Rotation shrinks to a two-bit code at bits 8-9: 0 gives 0, 255 gives 1, 90 gives
				// 2, 180 gives 3, and any other value gives 0, so 45 is written the same as 0.
				w = Rotation;
				if( w == 0 )
				{
					w = (ushort)0;
				}else if( w == 255 )
				{
					w = (ushort)1;
				}else if( w == 180 )
				{
					w = (ushort)3;
				}else if( w == 90 )
				{
					w = (ushort)2;
				}else
				{
					w = (ushort)0;
				}
				w = (ushort)(w<<8);
				tmp |= (ushort)(w);

				// The six Uses flags keep their FillFlags bit positions. IndentLevel, ShrinkToFit,
				// MergeCells, TextDirection and OrientationFlags have no place in this word.
				if( UsesNumberFormat )
				{
					tmp |= (ushort)1024;
				}else
				{
					tmp &= 0xFBFF;
				}

				if( UsesFont )
				{
					tmp |= (ushort)2048;
				}else
				{
					tmp &= 0xF7FF;
				}

				if( UsesAlignment )
				{
					tmp |= (ushort)4096;
				}else
				{
					tmp &= 0xEFFF;
				}

				if( UsesBorder )
				{
					tmp |= (ushort)8192;
				}else
				{
					tmp &= 0xDFFF;
				}
				if( UsesPattern )
				{
					tmp |= (ushort)16384;
				}else
				{
					tmp &= 0xBFFF;
				}
				if( UsesProtection )
				{
					tmp |= (ushort)32768;
				}else
				{
					tmp &= 0x7FFF;
				}
			
				binWriter.Write((ushort)tmp);
				
				// The fill word holds the foreground color in bits 0-6, the background color in
				// 7-13 and FillPatternUsed in bit 14; CellStyleFlag is not written.
				tmp = (ushort)0;

				w = FillForegroundColor;
				tmp |= (ushort)w;

				w = FillBackgroundColor;
				w = (ushort)(w<<7);
				tmp |= (ushort)w;

				if( FillPatternUsed )
				{
					tmp |= (ushort)16384;
				}else
				{
					tmp &= 0xBFFF;
				}

				binWriter.Write((ushort)tmp);

				// This word holds FillPattern in bits 0-5, the narrowed bottom border style at bit
				// 6, and the bottom color in bits 9-15.
				tmp = 0;
				
				w = FillPattern;
				tmp |= (ushort)w;

				w = XFDataBorderStyle( BottomBorderStyle );
				w = (ushort)(w<<6);
				tmp |= (ushort)w;

				w = BottomBorderColor;
				w = (ushort)(w<<9);
				tmp |= (ushort)w;

				binWriter.Write((ushort)tmp);

				// This word holds the top, left and right styles at bits 0, 3 and 6, and the top
				// color in bits 9-15.
				tmp = 0;

				w = XFDataBorderStyle( TopBorderStyle );
				tmp |= (ushort)w;

				w = XFDataBorderStyle( LeftBorderStyle );
				w = (ushort)(w<<3);
				tmp |= (ushort)w;

				w = XFDataBorderStyle( RightBorderStyle );
				w = (ushort)(w<<6);
				tmp |= (ushort)w;

				w = TopBorderColor;
				w = (ushort)(w<<9);
				tmp |= (ushort)w;

				binWriter.Write((ushort)tmp);

				// The last word holds the left color in bits 0-6 and the right color in 7-13; the
				// diagonal fields are not written in the V7 layout.
				tmp = 0;
				w = LeftBorderColor;
				tmp |= (ushort)w;

				w = RightBorderColor;
				w = (ushort)(w<<7);
				tmp |= (ushort)w;

				binWriter.Write((ushort)tmp);
			}else
			{
				binWriter.Write(AlignmentFlags);
				binWriter.Write(FillFlags);
				binWriter.Write(BorderStyles);
				binWriter.Write(LeftRightBorderColors);
				binWriter.Write(TopBottomDiagonalColors);
				binWriter.Write(FillColors);
			}
		}

        /// <summary>
        /// Passes the eight listed styles through as their numeric value and turns any other style
        /// into 3 before it goes into the V7 border slots.
        /// </summary>
        private static ushort XFDataBorderStyle(BorderLineStyle biff8BorderStyle)
        {
            BorderLineStyle nBorder = biff8BorderStyle;

            switch (nBorder)
            {
                case BorderLineStyle.None:
                case BorderLineStyle.Thin:
                case BorderLineStyle.Medium:
                case BorderLineStyle.Dashed:
                case BorderLineStyle.Dotted:
                case BorderLineStyle.Thick:
                case BorderLineStyle.Double:
                case BorderLineStyle.Hair:
                    return (ushort)biff8BorderStyle;
                default:
                    return 0x03;
            }
        }
        #endregion
    }
    #endregion
}
