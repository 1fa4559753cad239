/*
 * Implements a report text field that shows either literal text or a bound value, formatted
 * through an output format when one is set. Its look (font, colors, alignment, wrapping, class
 * name, CSS text) lives in one style-sheet item that the appearance properties read and write.
 * During layout the engine can call FlexSize to fit the height to the measured text, and CanCut
 * and CalcCut to place page breaks on whole lines. Render writes the text to a document page,
 * picking up at startPos when a control continues on a later page, while Draw paints it on a
 * Graphics surface. State persists as XML attributes or as a compact binary record, where
 * QuickLoad must read fields in the order QuickSave writes them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.Windows.Forms;
using System.IO;
using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.InternalC;
using System.ComponentModel;
using App.Styling;

namespace DataDynamics.ActiveReports
{
	[
	DefaultProperty("Text"),
	DefaultSize(1f, 0.2f)
	]
	public sealed class TextBox : ARControl, IPersistControl, IControlLayout
	{
		#region Nested types
		/// <summary>
		/// Bits of the uint that QuickSave writes ahead of the payload; a set bit means the
		/// matching value follows. HasCountNullValues carries no payload, since the bit is the
		/// value itself, and HasMultiLine is set only when MultiLine is false.
		/// </summary>
		enum SerializationFlags : uint
		{
			HasText =				0x1,
			HasStyle =				0x2,
			HasCountNullValues =	0x4,
			HasClassName =			0x10,
			HasDistinctField =		0x20,
			HasHyperLink =			0x40,
			HasMultiLine =			0x80,
			HasOutputFormat =		0x100,
			HasSummaryFunc =		0x200,
			HasSummaryGroup =		0x400,
			HasSummaryRunning =		0x800,
			HasSummaryType =		0x1000,
			HasBoundValue =			0x2000
		}
		#endregion

		/// <summary>
		/// Converts points to inches (1/72); used to turn the border compensation amounts into the
		/// insets applied to the text rectangle.
		/// </summary>
		private const float InchPerPoint = 1f / 72f;

		#region Instance fields.
		private string fText;
		private string fHyperLink;
		private bool fCountNullValues;
		private string fOutputFormat;
		private bool fMultiline;
		private bool rtl;
		private bool canGrow;
		private bool canShrink;
		private SummaryType fSummaryType;
		private SummaryFunc fSummaryFunc;
		private SummaryRunning fSummaryRunning;
		private string fSummaryGroup;
		private string fSummaryDistinct;
		/// <summary>
		/// Reused by FlexSize across calls so measuring does not allocate a new TextBlock each
		/// time.
		/// </summary>
		private TextBlock measureBlock;
		/// <summary>
		/// Holds every appearance setting; Style, ForeColor, BackColor, Font, WordWrap, the
		/// alignments and ClassName read and write through it, and fall back to fixed defaults when
		/// it is null.
		/// </summary>
		private OverrideStyle sheetItem;
		/// <summary>
		/// The last bound value; Value derives Text from it, and QuickSave persists it when its
		/// type code can be encoded.
		/// </summary>
		private object value;
		#endregion

		/// <summary>
		/// A new TextBox has the defaults ReadXml gives a layout without the attributes, on the
		/// "Normal" style.
		/// </summary>
		public TextBox()
		{
			fMultiline = true;
			canGrow = true;
			sheetItem = StyleRepository.Manager.CreateInstance("Normal");
		}

		#region Properties 
		[
        DefaultValue(""),
        Category("Data")
		]
        public string Text
        {
            get { return fText; }
            set 
			{ 
				fText = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
        }

		[
        DefaultValue(""),
        Category("Data")
		]
        public string HyperLink
        {
            get { return fHyperLink; }
            set 
			{ 
				fHyperLink = value;
				MarkDirty(true);
			}
        }

		[
        DefaultValue(false),
        Category("Data")
		]
        public bool CountNullValues
        {
            get { return fCountNullValues; }
            set { fCountNullValues = value; 
				MarkDirty(true);
			}
        }

		[
        DefaultValue(""),
        Category("Appearance")
		]
        public string OutputFormat
        {
            get { return fOutputFormat; }
            set 
			{ 
				fOutputFormat = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
        }

		[
        DefaultValue(true),
        Category("Behavior")
		]
        public bool MultiLine
        {
            get { return fMultiline; }
            set 
			{ 
				fMultiline = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
        }

		[
        DefaultValue(true),
        Category("Behavior")
		]
        public bool RightToLeft
        {
            get { return rtl; }
            set 
			{ 
				rtl = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
        }

		[
        DefaultValue(true),
        Category("Behavior")
		]
        public bool CanGrow
        {
            get { return canGrow; }
            set { canGrow = value; 
				MarkDirty(true);
			}
        }

		[
		Category("Behavior"),
        DefaultValue(false)
		]
        public bool CanShrink
        {
            get { return canShrink; }
            set { canShrink = value; 
				MarkDirty(true);
			}
        }

		[
		Category("Summary"),
        DefaultValue(SummaryType.None)
		]
        public SummaryType SummaryType
        {
            get { return fSummaryType; }
            set { fSummaryType = value; 
				MarkDirty(true);
			}
        }

		[
		Category("Summary"),
        DefaultValue(SummaryFunc.Sum)
		]
        public SummaryFunc SummaryFunc
        {
            get { return fSummaryFunc; }
            set { fSummaryFunc = value; 
				MarkDirty(true);
			}
        }

		[
        DefaultValue(SummaryRunning.None),
		Category("Summary")
		]
        public SummaryRunning SummaryRunning
        {
            get { return fSummaryRunning; }
            set { fSummaryRunning = value; 
				MarkDirty(true);
			}
        }

		[
		Category("Summary"),
        DefaultValue(null)
		]
		[
		TypeConverter("DataDynamics.ActiveReports.Design.SummaryGroupConverter")
		]
        public string SummaryGroup
        {
            get { return fSummaryGroup; }
            set { fSummaryGroup = value; 
				MarkDirty(true);
			}
        }

		[
		Category("Summary")
		]
		[
		TypeConverter("DataDynamics.ActiveReports.Design.ReportFieldNameConverter")
		]
        public string DistinctField
        {
            get { return fSummaryDistinct; }
            set
            {
                fSummaryDistinct = value;
                MarkDirty(true);
            }
        }
        #endregion

        #region Implementation of IControlLayout
        bool IControlLayout.SupportsFlexSize()
		{
			return true;
		}

		/// <summary>
		/// Returns true only when it changed size.Height. The measured height is compared with
		/// controlSize.Height, not with the incoming size, to choose between growing and shrinking.
		/// </summary>
		bool IControlLayout.FlexSize(GraphicsCache cache, ref SizeF size)
		{		
			//	The flex size is disabled. Therefore we do not apply changes to size.
			if (!canGrow && !canShrink) return false;

			SizeF newSize;
			// One point of padding on each side: the text is measured against the width minus 2/72
			// inch, and 2/72 inch is added back to the result.
			const float margin = 1f/72f;

			// Empty or null text measures as zero, so with CanShrink the control collapses to
			// height 0.
			if (Text == null || Text.Length == 0) 
				newSize = new SizeF(0,0);
			else
			{
				if (measureBlock == null) 
					measureBlock = new TextBlock();
				measureBlock.Text = this.Text;
				measureBlock.AddTextRun(0, measureBlock.Text.Length, this.Font, this.ForeColor);
				measureBlock.MultiLine = MultiLine;
				// Example: size.Width 2 gives a layout width of about 1.972; a measured height of
				// 0.5 becomes 0.5278, which exceeds a controlSize.Height of 0.2, so with CanGrow
				// the height becomes 0.5278.
				newSize = measureBlock.GetLayoutSize(cache,size.Width-margin*2);
                newSize.Width += margin*2;
                newSize.Height += margin*2;
            }

			if (newSize.Height > this.controlSize.Height && canGrow)
			{
				size.Height = newSize.Height;
				return true;
			}
			else if (newSize.Height <= this.controlSize.Height && canShrink)
			{
                if (newSize.Height == 0)
                    size.Height = 0;
                else
				    size.Height = newSize.Height;
				return true;
			}
        
			return false;
		}

		[
        DefaultValue("Normal"),
        Category("Data")
		]
		public string ClassName
		{
			get { return (sheetItem != null ? sheetItem.StyleName : string.Empty); }
			set 
			{ 
				if (sheetItem != null)
				{
					sheetItem.StyleName = value;
					RaiseViewChanged();
					MarkDirty(true);
				}
			}
		}

		[Category("Data")]
        [Browsable(false)]
		public object Value
		{
			get { return this.value; }
			set 
			{ 
				// When the previous value was a DateTime, an incoming double is read as an OLE
				// Automation date, so a numeric date keeps formatting as a date.
				if (this.value is DateTime && value is double)
				{
					double d = (double)(value);
					value = DateTime.FromOADate(d);
				}
				this.value = value;
				// A null value clears Text when no format is set; otherwise the format is applied
				// to the null or DBNull value, which lets the formatter decide what empty looks
				// like.
				if (this.value == null)
				{
					if (this.fOutputFormat == null || this.fOutputFormat.Length == 0)
						Text = null;
					else
					{
						this.value = value as System.DBNull;
						this.Text = ValueFormatter.Format(this.value, this.fOutputFormat);
					}
				}
				else
				{
					// Without an output format the value's ToString is shown unchanged.
					if (this.fOutputFormat == null || this.fOutputFormat.Length == 0)
						Text = value.ToString();
					else 
					{
						// A string that parses as a number under the current culture (for example
						// "12.5") is formatted as a double; text that does not parse (for example
						// "abc") is shown as it came.
						if (value is string)
						{
							try
							{
								double v;
								if (double.TryParse((string)value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out v))
									Text = ValueFormatter.Format(v, this.fOutputFormat);
								else
									Text = ((string)value);
							}
							catch(Exception)
							{
								Text = ((string)value);
							}
						}
						else
						{
							if (value is System.DBNull)
							{
								if (this.fOutputFormat == null || this.fOutputFormat.Length == 0)
									Text = null;
								else
								{
									this.value = value as System.DBNull;
									this.Text = ValueFormatter.Format(this.value, this.fOutputFormat);
								}
							}
							else
								Text = ValueFormatter.Format(value, this.fOutputFormat);
						}
					}
				}
			}
		}

		void IControlLayout.SetDefaultBoundValue(object val)
		{
			Value = val;
		}

		/// <summary>
		/// Only null, values whose type code is Empty or Object, and one further code are refused;
		/// for any other value the type code is returned through typeCode so that WriteValue can
		/// pick the matching encoding.
		/// </summary>
		private bool CanSaveValue(object Value, out TypeCode typeCode)
		{
			typeCode = TypeCode.Empty;
			if (Value == null) 
				return false;

			typeCode = Type.GetTypeCode(Value.GetType());
			switch(typeCode)
			{
				case TypeCode.Empty:
				case TypeCode.Object:
					return false;
			}
			return typeCode != (TypeCode)17;
		}

		/// <summary>
		/// Writes the type code as a short and then the value in that type's BinaryWriter encoding;
		/// ReadValue reads them back in the same order.
		/// </summary>
		private void WriteValue(BinaryWriter writer, object val, TypeCode typeCode)
		{
			writer.Write((short)typeCode);
			switch(typeCode)
			{
				// DBNull needs no payload; the code alone restores DBNull.Value.
				case TypeCode.DBNull:
					break;
				case TypeCode.Boolean:
					writer.Write((bool)val);
					break;
				case TypeCode.Single:
					writer.Write((float)val);
					break;
				case TypeCode.Double:
					writer.Write((double)val);
					break;
				case TypeCode.Decimal:
					writer.Write((decimal)val);
					break;
				case TypeCode.DateTime:
					// A DateTime is stored as seven Int32 parts, so it round-trips to whole
					// milliseconds, and the rebuilt value has Kind Unspecified.
					DateTime d = (DateTime)val;
					writer.Write(d.Year);
					writer.Write(d.Month);
					writer.Write(d.Day);
					writer.Write(d.Hour);
					writer.Write(d.Minute);
					writer.Write(d.Second);
					writer.Write(d.Millisecond);
					break;
				case TypeCode.Char:
					writer.Write((char)val);
					break;
				case TypeCode.String:
					writer.Write((string)val);
					break;
				case TypeCode.SByte:
					writer.Write((sbyte)val);
					break;
				case TypeCode.Int16:
					writer.Write((short)val);
					break;
				case TypeCode.Int32:
					writer.Write((int)val);
					break;
				case TypeCode.Int64:
					writer.Write((long)val);
					break;
				case TypeCode.Byte:
					writer.Write((byte)val);
					break;
				case TypeCode.UInt16:
					writer.Write((ushort)val);
					break;
				case TypeCode.UInt32:
					writer.Write((uint)val);
					break;
				case TypeCode.UInt64:
					writer.Write((ulong)val);
					break;
			}
		}

		/// <summary>
		/// Reads the short type code that WriteValue wrote first and decodes the payload that
		/// follows; any code not listed here returns null.
		/// </summary>
		private object ReadValue(BinaryReader reader)
		{
			TypeCode typeCode = (TypeCode)reader.ReadInt16();
			switch(typeCode)
			{
				case TypeCode.DBNull:
					return System.DBNull.Value;
				case TypeCode.Boolean:
					return reader.ReadBoolean();
				case TypeCode.Single:
					return reader.ReadSingle();
				case TypeCode.Double:
					return reader.ReadDouble();
				case TypeCode.Decimal:
					return reader.ReadDecimal();				
				case TypeCode.DateTime:
					int year = reader.ReadInt32();
					int month = reader.ReadInt32();
					int day = reader.ReadInt32();
					int hour = reader.ReadInt32();
					int minute = reader.ReadInt32();
					int second = reader.ReadInt32();
					int millisecond = reader.ReadInt32();
					return new DateTime(year, month, day, hour, minute, second, millisecond);
				case TypeCode.Char:
					return reader.ReadChar();
				case TypeCode.String:
					return reader.ReadString();
				case TypeCode.SByte:
					return reader.ReadSByte();
				case TypeCode.Int16:
					return reader.ReadInt16();
				case TypeCode.Int32:
					return reader.ReadInt32();
				case TypeCode.Int64:
					return reader.ReadInt64();
				case TypeCode.Byte:
					return reader.ReadByte();
				case TypeCode.UInt16:
					return reader.ReadUInt16();
				case TypeCode.UInt32:
					return reader.ReadUInt32();
				case TypeCode.UInt64:
					return reader.ReadUInt64();
			}
			return null;
		}

		void IControlLayout.QuickSave(BinaryWriter binWriter)
		{
			// Base control state goes first and must be read back by ReadState before the flags.
			WriteState(binWriter);
			
			uint flags = 0;

			if (this.fCountNullValues)
				flags |= (uint)SerializationFlags.HasCountNullValues;
			if (fText!=null && fText.Length>0)
				flags |= (uint)SerializationFlags.HasText;
			TypeCode typeCode = TypeCode.Empty; 
			if (this.value != null && this.CanSaveValue(this.value, out typeCode))
				flags |= (uint)SerializationFlags.HasBoundValue;
			// The style text is saved only when non-empty; QuickLoad sets Style to "" when the bit
			// is clear.
			string s = sheetItem.CssText;
			if (s.Length > 0)
				flags |= (uint)SerializationFlags.HasStyle;
			string className = this.ClassName;
			// "Normal" is the default class name, so it is omitted and restored by QuickLoad when
			// the bit is clear.
			if (className != null && className != "Normal" && className.Length > 0)
				flags |= (uint)SerializationFlags.HasClassName;
			if (fSummaryDistinct!=null && fSummaryDistinct.Length>0)
				flags |= (uint)SerializationFlags.HasDistinctField;
			if (fHyperLink!=null && fHyperLink.Length>0)
				flags |= (uint)SerializationFlags.HasHyperLink;
			if (!fMultiline)
				flags |= (uint)SerializationFlags.HasMultiLine;
			if (fOutputFormat != null && fOutputFormat.Length > 0)
				flags |= (uint)SerializationFlags.HasOutputFormat;
			if (fSummaryFunc != SummaryFunc.Sum) 
				flags |= (uint)SerializationFlags.HasSummaryFunc;
			if (fSummaryGroup != null && fSummaryGroup.Length > 0)
				flags |= (uint)SerializationFlags.HasSummaryGroup;
			if (fSummaryRunning != SummaryRunning.None) 
				flags |= (uint)SerializationFlags.HasSummaryRunning;
			if (fSummaryType != SummaryType.None) 
				flags |= (uint)SerializationFlags.HasSummaryType;
			// Payloads follow in a fixed order: text, style, class name, distinct field,
			// hyperlink, multiline, output format, the summary fields, then the bound value.
			// QuickLoad depends on this exact order.
			binWriter.Write(flags);

			if ((flags & (uint)SerializationFlags.HasText) != 0)
				binWriter.Write(fText);
			if ((flags & (uint)SerializationFlags.HasStyle) != 0)
				binWriter.Write(s);
			if ((flags & (uint)SerializationFlags.HasClassName) != 0) 
				binWriter.Write(className);
			if ((flags & (uint)SerializationFlags.HasDistinctField) != 0)
				binWriter.Write(fSummaryDistinct);
			if ((flags & (uint)SerializationFlags.HasHyperLink) != 0)
				binWriter.Write(fHyperLink);
			if ((flags & (uint)SerializationFlags.HasMultiLine) != 0)
				binWriter.Write(fMultiline);
			if ((flags & (uint)SerializationFlags.HasOutputFormat) != 0) 
				binWriter.Write(fOutputFormat);

			// Within the summary block the order is function, type, running, group; each enum is
			// stored as one byte.
			if ((flags & ((uint)SerializationFlags.HasSummaryFunc|(uint)SerializationFlags.HasSummaryGroup|(uint)SerializationFlags.HasSummaryRunning|(uint)SerializationFlags.HasSummaryType)) != 0)
			{
				if ((flags & (uint)SerializationFlags.HasSummaryFunc) != 0) 
					binWriter.Write((byte)fSummaryFunc);
				if ((flags & (uint)SerializationFlags.HasSummaryType) != 0) 
					binWriter.Write((byte)fSummaryType);
				if ((flags & (uint)SerializationFlags.HasSummaryRunning) != 0) 
					binWriter.Write((byte)fSummaryRunning);
				if ((flags & (uint)SerializationFlags.HasSummaryGroup) != 0) 
					binWriter.Write(fSummaryGroup);
			}
			// The bound value is written last, after all string fields, using the type code found
			// by CanSaveValue.
			if ((flags & (uint)SerializationFlags.HasBoundValue) != 0) 
				this.WriteValue(binWriter, this.value, typeCode);
		}

		/// <summary>
		/// Every field is assigned whether or not its bit is set, so nothing from the state before
		/// loading survives.
		/// </summary>
		void IControlLayout.QuickLoad(BinaryReader binReader)
		{
			ReadState(binReader);

			uint flags = binReader.ReadUInt32();
			if ((flags & (uint)SerializationFlags.HasCountNullValues) != 0)
				fCountNullValues = true;
			else
				fCountNullValues = false;
			if ((flags & (uint)SerializationFlags.HasText) != 0)
				fText = binReader.ReadString();
			else
				fText = null;
			if ((flags & (uint)SerializationFlags.HasStyle) != 0)
				this.Style = binReader.ReadString();
			else
				this.Style = "";
			if ((flags & (uint)SerializationFlags.HasClassName) != 0)
				ClassName = binReader.ReadString();
			else
				ClassName = "Normal";
			if ((flags & (uint)SerializationFlags.HasDistinctField) != 0)
				fSummaryDistinct = binReader.ReadString();
			else
				fSummaryDistinct = "";
			if ((flags & (uint)SerializationFlags.HasHyperLink) != 0)
				fHyperLink = binReader.ReadString();
			else
				fHyperLink = null;
			if ((flags & (uint)SerializationFlags.HasMultiLine) != 0)
				fMultiline = binReader.ReadBoolean();
			else
				fMultiline = true;
			if ((flags & (uint)SerializationFlags.HasOutputFormat) != 0)
				fOutputFormat = binReader.ReadString();
			else
				fOutputFormat = null;

			// Mirrors QuickSave: the summary fields are read only when one of their four bits is
			// set, otherwise all four go back to their defaults.
			if ((flags & ((uint)SerializationFlags.HasSummaryFunc|(uint)SerializationFlags.HasSummaryGroup|(uint)SerializationFlags.HasSummaryRunning|(uint)SerializationFlags.HasSummaryType)) != 0) 
			{
				if ((flags & (uint)SerializationFlags.HasSummaryFunc) != 0) 
					fSummaryFunc = (SummaryFunc)binReader.ReadByte();
				else
					fSummaryFunc = SummaryFunc.Sum;
				if ((flags & (uint)SerializationFlags.HasSummaryType) != 0) 
					fSummaryType = (SummaryType)binReader.ReadByte();
				else
					fSummaryType = SummaryType.None;
				if ((flags & (uint)SerializationFlags.HasSummaryRunning) != 0) 
					fSummaryRunning = (SummaryRunning)binReader.ReadByte();
				else
					fSummaryRunning = SummaryRunning.None;
				if ((flags & (uint)SerializationFlags.HasSummaryGroup) != 0) 
					fSummaryGroup = binReader.ReadString();
				else
					fSummaryGroup = null;
			}
			else 
			{
				fSummaryType = SummaryType.None;
				fSummaryFunc = SummaryFunc.Sum;
				fSummaryRunning = SummaryRunning.None;
				fSummaryGroup = null;
			}
			// The bound value comes last, matching its position in QuickSave; Value's formatting
			// is bypassed here, so Text is not recomputed.
			if((flags & (uint)SerializationFlags.HasBoundValue) != 0)
				this.value = this.ReadValue(binReader);
			else
				this.value = null;
		}

        void IControlLayout.SetStyleSheet(App.Styling.StyleSheet sheet)
		{
			sheetItem.ApplyParentStyleSheet(sheet);
		}

		[Category("Appearance")]
		public string Style
		{
			get
			{ 
				if (sheetItem != null)
					return sheetItem.CssText;
				return string.Empty;
			}
			set	
			{ 
				// Skipping an unchanged CSS text avoids needless view-change and dirty
				// notifications.
				if (sheetItem != null && sheetItem.CssText != value)
				{
					sheetItem.CssText = value;
					RaiseViewChanged();
					MarkDirty(true);
				}
			}
		}

		[
        DefaultValue(typeof(Color), "Black"),
        Category("Appearance")
		]
		public Color ForeColor
		{
			get
			{ 
				if (sheetItem != null)
					return sheetItem.Color;
				return Color.Black;
			}
			set	
			{ 
				if (sheetItem == null)
					return;
				
				sheetItem.Color = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
		}

		#region BackColor
		[
        DefaultValue(typeof(Color), "Transparent"),
        Category("Appearance")
		]
		public Color BackColor
		{
			get
			{ 
				if (sheetItem != null)
					return sheetItem.BackgroundColor;
				return Color.Transparent;
			}
			set	
			{ 
				if (sheetItem == null)
					return;
				
				sheetItem.BackgroundColor = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
		}
		#endregion

		[Category("Appearance")]
		public  Font Font
		{
			get
			{ 
				if (sheetItem != null)
					return sheetItem.Font3;
				return null;
			}
			set	
			{ 
				if (sheetItem == null)
					return;

				// Listeners get the old and new font before the style item is updated.
				RaisePropertyChanged("Font", sheetItem.Font3, value);

				sheetItem.Font3 = value;
				RaiseViewChanged();
				MarkDirty(true); 
			}
		}

		[
		Category("Behavior"),
        DefaultValue(true)
		]
		public  bool WordWrap
		{
			get
			{ 
				if (sheetItem != null)
				{
					// Only NoWrap counts as not wrapping; any other white-space setting reads as
					// wrapping.
					CssWhiteSpace style = sheetItem.WhiteSpace;
					if (style == CssWhiteSpace.NoWrap)
						return false;
					return true;
				}
				return true;
			}
			set	
			{ 
				if (sheetItem != null)
				{
					if (value)
						sheetItem.WhiteSpace = CssWhiteSpace.Wrap;
					else
						sheetItem.WhiteSpace = CssWhiteSpace.NoWrap;
					RaiseViewChanged();
					MarkDirty(true);
				}
			}
		}

		[
        DefaultValue(typeof(VerticalTextAlignment), "Top"),
        Category("Appearance")
		]
		public  VerticalTextAlignment VerticalAlignment
		{
			get
			{ 
				if (sheetItem != null)
                    return ARControl.ToVerticalTextAlignment(sheetItem.VerticalAlign);
				return VerticalTextAlignment.Top;
			}
			set	
			{ 
				if (sheetItem == null)
					return;
				
				sheetItem.VerticalAlign = ARControl.ToVerticalAlignmentCode(value);
				RaiseViewChanged();
				MarkDirty(true);
			}
		}

		[
		DefaultValue(typeof(TextAlignment), "Left"),
        Category("Appearance")
		]
		public TextAlignment Alignment
		{
			get
			{ 
				if (sheetItem != null)
                    return ARControl.ToTextAlignment(sheetItem.HorizontalAlign);
				return TextAlignment.Left;
			}
			set	
			{ 
				if (sheetItem == null)
					return;
				
				sheetItem.HorizontalAlign = ARControl.ToHorizontalAlignmentCode(value);
				RaiseViewChanged();
				MarkDirty(true);
			}
		}

		/// <summary>
		/// Paints the control at its location shifted by offsetP; the background is filled even
		/// when Text is null, and the method then returns without drawing text.
		/// </summary>
		void IControlLayout.Draw(IARControlSite controlSite, GraphicsCache cache, PointF offsetP)
		{
			Graphics g = cache.Graphics;

			RectangleF rect = new RectangleF(controlLocation, controlSize);
			rect.Offset(offsetP);

			controlSite.ToDeviceF(rect);

			Rectangle rRect = controlSite.ToDevice(rect);

			//fill background
			if (BackColor != Color.Transparent && BackColor != Color.Empty)
			{
				g.FillRectangle(new SolidBrush(BackColor), rRect);
			}

			if (Text == null)
				return;

			TextBlock te = new TextBlock();
			te.Text = this.Text;
			te.AddTextRun(0, te.Text.Length, this.Font, this.ForeColor);
			te.Alignment = Alignment;
			te.VerticalAlignment = VerticalAlignment;
			te.MultiLine = MultiLine;
			te.WordWrap = WordWrap;
			te.ClipText = rtl;
			// The text rectangle is inset on each side by the border compensation, converted from
			// points to inches, so the laid-out text stays inside the border.
			rect.Inflate((-InchPerPoint*BorderCompensationX), (-InchPerPoint*BorderCompensationY));
			te.Layout(cache, rect.Width);
			string[] lines = te.GetLines();
			if (lines == null) lines = new string[]{};
			// A lone line is drawn left-aligned rather than justified.
			if (lines.Length == 1 && te.Alignment == TextAlignment.Justify)
				te.Alignment = TextAlignment.Left;

			// Alignment may have changed after Layout, so the layout is marked stale before
			// drawing.
			te.LayoutValid = false;

			te.Draw(cache,rect);
		}

		/// <summary>
		/// Moves pos up to the bottom of the last whole line that fits above it. With Middle
		/// alignment it returns false when no line fits, and leaves pos alone when the text is
		/// empty; every other alignment always returns true.
		/// </summary>
		bool IControlLayout.CalcCut(ref float pos)
		{
			float margin = InchPerPoint*BorderCompensationY;
			if (VerticalAlignment == VerticalTextAlignment.Middle)
			{
				// The screen device context supplies the DPI used to turn the inch-based control
				// size into pixels for measurement and the results back into inches.
				Graphics g = Graphics.FromHwnd(IntPtr.Zero);
				
				float dpix = g.DpiX;
				float dpiy = g.DpiY;

				StringFormat stringFormat = StringFormat.GenericDefault.Clone() as StringFormat;
				stringFormat.LineAlignment = StringAlignment.Center;

				Region[] arl = new Region[0];
				if (Text != null && Text.Length > 0)
				{
					stringFormat.SetMeasurableCharacterRanges(new CharacterRange[]{new CharacterRange(0, Text.Length-1)});
					arl = g.MeasureCharacterRanges(
						Text, this.Font, RectangleF.FromLTRB(0f, 0f, Width*dpix, Height*dpiy), stringFormat);
				}

				if (arl.Length > 0)
				{
					// The one region covers all the lines: they start at its top, one line
					// height apart, and the cut goes under the last whole line above pos.
					float top = arl[0].GetBounds(g).Top/dpiy;
					float line = this.Font.GetHeight(dpiy)/dpiy;
					int count = (int)((pos - top)/line);
					if (count <= 0)
						return false;
					pos = top + count*line;
				}
				return true;
			}

			// lines should be integral
			Font font = this.Font;
			FontFamily family = font.FontFamily;
			
			int lineSpacing = family.GetLineSpacing( font.Style );

			float sizeInPoints = font.SizeInPoints;
		
			// Line height in inches is the family's line spacing over its em height, times the
			// point size over 72; a family whose spacing is 1.2 em at 12pt gives 1.2*12/72 = 0.2
			// inch.
			float lineHeight = (float)(lineSpacing) /
				(float)(family.GetEmHeight(font.Style)) * (sizeInPoints/72);

			// Example: pos 0.53 with a 0.03 margin and 0.2 line height gives 2 lines, so pos
			// becomes 0.43; when less than one line fits, pos becomes 0.
			int lines = (int)((pos - margin) / lineHeight);
			if (lines == 0)
				pos = 0;
			else
				pos = lines*lineHeight + margin; 
			return true;
		}

		/// <summary>
		/// Any position below the control's height is allowed; otherwise pos must match, within
		/// 0.00001, a whole-line boundary computed the same way as in CalcCut.
		/// </summary>
		bool IControlLayout.CanCut(float pos)
		{
			if ( pos > Height )
				return true;
			Font font = this.Font;
			FontFamily family = font.FontFamily;
			
			int lineSpacing = family.GetLineSpacing( font.Style );

			float sizeInPoints = font.SizeInPoints;

			float lineHeight = (float)(lineSpacing) /
				(float)(family.GetEmHeight(font.Style)) * (sizeInPoints/72);

			int lines = (int)((pos - InchPerPoint*BorderCompensationY)/lineHeight);

			float next;
			if (lines == 0)
				next = 0;
			else
				next = lines*lineHeight + InchPerPoint*BorderCompensationY;

			// Example: line height 0.2 and margin 0.03 make 0.43 acceptable, while 0.5 snaps to
			// 0.43 and is refused; a position above the first full line passes only at 0.
			float dist = Math.Abs((next)-(pos));
			if (dist < 0.00001f)
				return true;
			return false;
		}

		/// <summary>
		/// Renders the slice of the control from startPos to endPos onto a page; control info and
		/// the background cover only that slice, while layout uses the full control height.
		/// </summary>
		void IControlLayout.Render(GraphicsCache cache, Document.Page page, PointF pageOffset, float startPos, float endPos)
		{
			RectangleF realRect = RectangleF.Empty;
			realRect.X = controlLocation.X + pageOffset.X;
			realRect.Y = controlLocation.Y + pageOffset.Y + startPos;
			realRect.Width = controlSize.Width;
			realRect.Height = endPos - startPos;

			page.ControlInfoBegin(Document.ControlType.TextBox,Name,realRect);

			//fill background
			if (this.BackColor != Color.Transparent && BackColor != Color.Empty && controlSize.Height != 0)
			{
				page.BackColor = BackColor;
				page.FillRect(realRect);
			}
			// Null or empty text is replaced by a single space before layout, and the replacement
			// stays in the field, so Text reads " " afterwards.
			if (fText == null)
				fText = " ";
			if (fText!=null && fText.Length == 0)
				fText = " ";

			page.TextAngle = 0;
			page.ForeColor = this.ForeColor;
			page.Font = this.Font;

			TextBlock te = new TextBlock();
			te.Text = this.Text;
			te.AddTextRun(0, te.Text.Length, this.Font, this.ForeColor);
			te.Alignment = Alignment;
			te.VerticalAlignment = VerticalAlignment;
			te.MultiLine = MultiLine;
			te.Rotation = 0f;
            te.WordWrap = WordWrap;

			RectangleF rect = new RectangleF(pageOffset.X+controlLocation.X, pageOffset.Y + controlLocation.Y, controlSize.Width, controlSize.Height);

			rect.Inflate((-InchPerPoint*BorderCompensationX), (-InchPerPoint*BorderCompensationY));

			te.Layout(cache, rect.Width);
			string[] lines = te.GetLines();
			if (lines == null) lines = new string[]{};

            // Alignment goes to the page rather than into the text block, with a lone line again
            // falling back to Left.
            if (lines.Length == 1 && this.Alignment == TextAlignment.Justify)
                page.TextAlignment = TextAlignment.Left;
            else
                page.TextAlignment = Alignment;

            // A positive startPos means earlier pages already printed the top of this control, so
            // lines already shown must be skipped.
            if (startPos > 0)
			{
				float fh = StringHeight(this.Font);
				float offsety = 0;
				float len = fh*lines.Length;
				switch (VerticalAlignment)
				{
					case VerticalTextAlignment.Middle:
						// The offset says where the text block starts inside the rectangle, so
						// that line indexes can be counted from the real top of the text.
						offsety = (rect.Height-len)/2;
						break;
					case VerticalTextAlignment.Bottom:
						offsety = rect.Height-len;
						break;
				}

				// Example: line height 0.2, Top alignment and startPos 0.43 give first = 2, so of
				// 5 lines the last 3 are drawn.
				int first = (int)((startPos-offsety) / fh);
				if (first < 0)
					first = 0;
				// Every line was printed on earlier pages; the control info and background for
				// this slice have already been sent.
				if (first == lines.Length)
					return;
				int n = lines.Length - first;
				if (n > 0)
				{
					string[] ss = new string[n];
					Array.Copy(lines, first, ss, 0, n);
					if (page.TextAlignment == TextAlignment.Justify)
					{
						// The paragraphs of the lines not yet printed; the one the cut goes through
						// keeps only its text from the first line on.
						string[] done = te.GetUnWrappedText(first);
						string[] all = te.GetUnWrappedText(lines.Length);
						// k is the index of the paragraph that line first belongs to, which is the
						// last paragraph reached by the first first+1 lines.
						int k = te.GetUnWrappedText(first + 1).Length - 1;
						ss = new string[all.Length - k];
						Array.Copy(all, k, ss, 0, ss.Length);
						// The prefix is removed only when done already holds the printed part of
						// paragraph k; when the cut falls on a paragraph boundary, the paragraph
						// starts intact.
						if (k < done.Length)
							ss[0] = ss[0].Substring(done[k].Length);
					}
					// The remaining lines start at startPos and lose that much height, so the page
					// draws them below the part already printed.
					rect.Offset(0, startPos);
					lines = ss;
				}
				rect.Height -= startPos;
			}
			else if (page.TextAlignment == TextAlignment.Justify)
				lines = te.GetUnWrappedText(lines.Length);
			page.VerticalTextAlignment = VerticalAlignment;
            page.RightToLeft = rtl;
            page.WordWrap = WordWrap;

            if (HyperLink != null && HyperLink.Length!=0)
				page.DrawText(lines, rect.Left, rect.Top, rect.Width, rect.Height, HyperLink);
			else
				page.DrawText(lines, rect.Left, rect.Top, rect.Width, rect.Height);
		}
		#endregion

		#region IPersistControl Members

		/// <summary>
		/// Writes only attributes that differ from the defaults ReadXml restores, so a default
		/// control produces a short node. Text and OutputFormat are written whenever they are
		/// non-null, even when empty.
		/// </summary>
		bool IPersistControl.WriteXml(XmlElement controlNode)
		{
			ReportFormatHelper.AppendStringAttribute(controlNode, "Type", "AR.Field");
			WriteXmlNode(controlNode);
			ReportFormatHelper.AppendBoundsAttributes(controlNode, controlLocation, controlSize);

			if (fText != null)
				ReportFormatHelper.AppendStringAttribute(controlNode, "Text", fText);
			if (fHyperLink!=null && fHyperLink.Length!=0)
				ReportFormatHelper.AppendStringAttribute(controlNode, "HyperLink", fHyperLink);
			if (fOutputFormat != null)
				ReportFormatHelper.AppendStringAttribute(controlNode, "OutputFormat", fOutputFormat);
			if (!fMultiline)
				ReportFormatHelper.AppendBoolAttribute(controlNode, "Multiline", fMultiline);
			if (!canGrow)
				ReportFormatHelper.AppendBoolAttribute(controlNode, "CanGrow", canGrow);
			if (canShrink)
				ReportFormatHelper.AppendBoolAttribute(controlNode, "CanShrink", canShrink);
			if (rtl)
				ReportFormatHelper.AppendBoolAttribute(controlNode, "RightToLeft", rtl);
			if (sheetItem.StyleName != "Normal")
				ReportFormatHelper.AppendStringAttribute(controlNode, "ClassName", sheetItem.StyleName);
			string s = sheetItem.CssText;
			if (s != null && s.Length > 0)
				ReportFormatHelper.AppendStringAttribute(controlNode, "Style", s);

			if (fSummaryType != SummaryType.None) 
				ReportFormatHelper.AppendIntAttribute(controlNode, "SummaryType", (int)fSummaryType);
			if (fSummaryFunc != SummaryFunc.Sum) 
				ReportFormatHelper.AppendIntAttribute(controlNode, "SummaryFunc", (int)fSummaryFunc);
			if (fSummaryRunning != SummaryRunning.None) 
				ReportFormatHelper.AppendIntAttribute(controlNode, "SummaryRunning", (int)fSummaryRunning);
			if (fSummaryGroup != null) 
				ReportFormatHelper.AppendStringAttribute(controlNode, "SummaryGroup", fSummaryGroup);
			if (fSummaryDistinct != null) 
				ReportFormatHelper.AppendStringAttribute(controlNode, "SummaryDistinct", fSummaryDistinct);
			if (fCountNullValues) 
				ReportFormatHelper.AppendBoolAttribute(controlNode, "CountNullValues", this.fCountNullValues);
			return true;
		}

		/// <summary>
		/// Each field gets its default before its attribute is looked up, so the result does not
		/// depend on the control's prior state.
		/// </summary>
		bool IPersistControl.ReadXml(XmlNode controlNode)
		{
			if (!ReadXmlNode(controlNode))
				return false;

			fText = null;
			XmlAttributeReader.GetString(controlNode, "Text", ref fText);
			fHyperLink = "";
			XmlAttributeReader.GetString(controlNode, "HyperLink", ref fHyperLink);
			fOutputFormat = null;
			XmlAttributeReader.GetString(controlNode, "OutputFormat", ref fOutputFormat);
			fMultiline = true;
			XmlAttributeReader.GetBool(controlNode, "Multiline", ref fMultiline);
			canGrow = true;
			XmlAttributeReader.GetBool(controlNode, "CanGrow", ref canGrow);
			canShrink = false;
			XmlAttributeReader.GetBool(controlNode, "CanShrink", ref canShrink);
			rtl = false;
			XmlAttributeReader.GetBool(controlNode, "RightToLeft", ref rtl);

			int i = 0;

			fSummaryType = SummaryType.None;
			if (XmlAttributeReader.GetInt(controlNode, "SummaryType", ref i))
				fSummaryType = (SummaryType)i;
			fSummaryFunc = SummaryFunc.Sum;
			if (XmlAttributeReader.GetInt(controlNode, "SummaryFunc", ref i))
				fSummaryFunc = (SummaryFunc)i;
			fSummaryRunning = SummaryRunning.None;
			if (XmlAttributeReader.GetInt(controlNode, "SummaryRunning", ref i))
				fSummaryRunning = (SummaryRunning)i;
			fSummaryGroup = null;
			XmlAttributeReader.GetString(controlNode, "SummaryGroup", ref fSummaryGroup);
			fSummaryDistinct = null;
			XmlAttributeReader.GetString(controlNode, "SummaryDistinct", ref fSummaryDistinct);

			string itemClass = null;
			XmlAttributeReader.GetString(controlNode, "ClassName", ref itemClass);
			string itemStyle = null;
			XmlAttributeReader.GetString(controlNode, "Style", ref itemStyle);
			bool transparent=false;
			// BackStyle 1 means opaque: white unless a BackColor integer is present; any other
			// BackStyle value means transparent, and so does a node without BackStyle.
			if (XmlAttributeReader.GetInt(controlNode, "BackStyle", ref i))
			{
				if (i==1)
				{
					this.BackColor = Color.White;
					// This reuses i, so the BackStyle number is overwritten by the color value.
					if (XmlAttributeReader.GetInt(controlNode, "BackColor", ref i))
						this.BackColor = ReportFormatHelper.IntToColor(i);
				}
				else
				{
                    this.BackColor = Color.Transparent;
					transparent = true;
				}
			}
			else this.BackColor = Color.Transparent;
			// The class name and CSS text are applied after the background, so a Style attribute
			// can replace the color set above.
			sheetItem.StyleName = itemClass;
			if (itemStyle!=null)
				sheetItem.CssText = itemStyle;
			// A transparent BackStyle is applied again last, so a background in the Style text
			// cannot override it.
			if (transparent)
				BackColor=Color.Transparent;

			fCountNullValues = false;
			XmlAttributeReader.GetBool(controlNode, "CountNullValues", ref this.fCountNullValues);
			return true;
		}
		#endregion

        /// <summary>
        /// Same line-height formula as CalcCut and CanCut, in inches; Render uses it to count how
        /// many lines earlier pages consumed.
        /// </summary>
        private float StringHeight(Font f)
        {
            Font font = f;
            FontFamily family = font.FontFamily;

            int lineSpacing = family.GetLineSpacing(font.Style);

            float sizeInPoints = font.SizeInPoints;

            float lineHeight = (float)(lineSpacing) /
                (float)(family.GetEmHeight(font.Style)) * (sizeInPoints / 72);

            return lineHeight;
        }
    }
}
