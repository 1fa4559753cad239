/*
 * Draws and renders a text label whose look comes from an OverrideStyle, and saves it to a binary
 * stream and to XML. Draw paints it in the designer through a TextBlock. Render lays out the same
 * TextBlock and sends the resulting lines to a Page. CanCut and CalcCut snap a page-break position
 * to a whole number of font lines. Most appearance properties read and write the shared m_style
 * object, while text, angle, hyperlink, multiline and right-to-left sit in fields. QuickSave and
 * QuickLoad use a flags word so that only non-default values are stored.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.InternalC;
using App.Styling;

namespace DataDynamics.ActiveReports
{	
	[DefaultProperty("Text"),
	DefaultSize(1f,.2f)]
	public sealed class Label : ARControl, IPersistControl, IControlLayout
	{		
		/// <summary>
		/// The last value bound through Value or SetDefaultBoundValue; Text holds its string form.
		/// </summary>
		private object _boundValue;
		private string _text;
		private bool _multiline=true;
		private string _hyperLink; 
		/// <summary>
		/// Read by both drawing paths and tested against 900 and 2700 in Render.
		/// </summary>
		private int _angle;
		/// <summary>
		/// Starts as an instance of the "Normal" style; ClassName, Style, colors, font, alignment
		/// and wrapping all live here.
		/// </summary>
		private OverrideStyle m_style;
		private bool _rightToLeft=false;

        public Label()
        {
            m_style = StyleRepository.Manager.CreateInstance("Normal");
        }

		#region DrawAPI
		void IControlLayout.Draw(IARControlSite controlSite, GraphicsCache cache, PointF offsetP)
		{
			Graphics g = cache.Graphics;

			// The control's own rectangle, moved by the caller's offset before it is turned into a
			// device rectangle for the background.
			RectangleF availRect = new RectangleF(controlLocation, controlSize);

			availRect.Offset(offsetP);

			controlSite.ToDeviceF(availRect);
			Rectangle devRect = controlSite.ToDevice(availRect);

			// draw backcolor
			if (BackColor != Color.Transparent && BackColor != Color.Empty)
			{
				g.FillRectangle( new SolidBrush(BackColor), devRect);
			}

			// Null text leaves only the background; an empty string still goes through layout.
			if (_text == null) return;

			TextBlock ci = new TextBlock();
			ci.Text = _text;
			ci.AddTextRun(0, ci.Text.Length, this.Font, this.ForeColor);
			ci.Alignment = this.Alignment;
			ci.VerticalAlignment = this.VerticalAlignment;
			ci.MultiLine = this.MultiLine;
			// Integer division, so 900 becomes 90 and 905 also becomes 90.
			ci.Rotation = this._angle / 10;
			ci.WordWrap = this.WordWrap;
			ci.ClipText = _rightToLeft;

			RectangleF textRect = new RectangleF(availRect.X, availRect.Y, availRect.Width, availRect.Height);
			// Shrinks the box on each side by the border compensation times a fixed factor, so
			// text does not run under the border.
			textRect.Inflate(-0.013888889f * BorderCompensationX, -0.013888889f * BorderCompensationY);
			ci.Layout(cache, textRect.Width);

			string[] lines = ci.GetLines();
			if (lines == null) lines = new string[0];
			// A single justified line would be stretched across the whole width, so it is drawn
			// left-aligned instead.
			if (lines.Length == 1 && this.Alignment == TextAlignment.Justify)
			{
				ci.Alignment = TextAlignment.Left;
			}
			// Forces Draw to lay out again, so the alignment change above takes effect.
			ci.LayoutValid = false;
			ci.Draw(cache, textRect);
		}
		#endregion

		#region RenderAPI
		void IControlLayout.Render(GraphicsCache cache, Page page, PointF pageOffset, float startPos, float endPos)
		{
			RectangleF info = RectangleF.Empty;
			info.X = controlLocation.X + pageOffset.X;
			info.Y = controlLocation.Y + pageOffset.Y + startPos;
			info.Width = controlSize.Width;
			info.Height = endPos - startPos;
			page.ControlInfoBegin(ControlType.ARLabel, Name, info);
			
			// draw backcolor
			if (BackColor != Color.Transparent && BackColor != Color.Empty && controlSize.Height != 0)
			{
				page.BackColor = BackColor;
				page.FillRect(info);
			}

			// Null or empty text is replaced by one space, written straight to the field without
			// RaiseViewChanged or MarkDirty, so Text reads " " after rendering.
			if (_text == null) _text = " ";

			if (_text != null && _text.Length == 0) 
			{
				_text = " ";
			}

			// The page angle is set negative and is reset to zero at the end of the method, so
			// later controls are not rotated.
			page.TextAngle = -this._angle;
			
			page.ForeColor = ForeColor;
			page.Font = Font;
			
			TextBlock ci = new TextBlock();
			ci.Text = _text;
			ci.AddTextRun(0, ci.Text.Length, this.Font, this.ForeColor);
			ci.Alignment = this.Alignment;
			ci.VerticalAlignment = this.VerticalAlignment;
			ci.MultiLine = this.MultiLine;
			ci.Rotation = this._angle / 10;
			ci.WordWrap = this.WordWrap;
			ci.ClipText = _rightToLeft;

			RectangleF textRect = new RectangleF(pageOffset.X + controlLocation.X, pageOffset.Y + controlLocation.Y, controlSize.Width, controlSize.Height);
			textRect.Inflate(-0.013888889f * BorderCompensationX, -0.013888889f * BorderCompensationY);

			// At these two angles the text runs vertically, so the wrap width is the box's height
			// rather than its width.
			if (this.Angle == 900 || this.Angle == 2700)
				ci.Layout(cache, textRect.Height);
			else
				ci.Layout(cache, textRect.Width);

			string[] lines = ci.GetLines();
			if (lines == null) return;

			if (lines.Length == 1 && this.Alignment == TextAlignment.Justify)
			{
				page.TextAlignment = TextAlignment.Left;
			}
			else
			{
				page.TextAlignment = Alignment;
			}
			if (page.TextAlignment == TextAlignment.Justify)
			{
				// For justified text the wrapped lines are replaced by GetUnWrappedText for the
				// same line count, and those are handed to the page.
				lines = ci.GetUnWrappedText(lines.Length);
			}
			page.VerticalTextAlignment = VerticalAlignment;
			page.RightToLeft = _rightToLeft;
			page.WordWrap = this.WordWrap;
			// The overload with a link is used only when the hyperlink is non-empty.
			if (_hyperLink != null && _hyperLink.Length > 0)
			{
				page.DrawText(lines, textRect.Left, textRect.Top, textRect.Width, textRect.Height, _hyperLink);
			}
			else
			{
				page.DrawText(lines, textRect.Left, textRect.Top, textRect.Width,  textRect.Height);
			}
			page.TextAngle = 0;
		}
		#endregion

		#region IControlLayout
		/// <summary>
		/// A position below the control's height can always be cut. Otherwise the cut is allowed
		/// only when the position sits, within 0.00001, exactly on a line boundary found the same
		/// way as in CalcCut.
		/// </summary>
		bool IControlLayout.CanCut(float pos)
		{
			if (pos > this.Height) return true;
			Font style = this.Font;
			FontFamily ff = style.FontFamily;
			int linesp = ff.GetLineSpacing(style.Style);
			float emsize = style.SizeInPoints;
			// Line height in inches, from font line spacing over em height times point size over
			// 72. For example, a ratio of 1.15 at 12 pt gives 0.1917.
			float lineheight = ((float)linesp / ff.GetEmHeight(style.Style)) * (emsize / 72f);
			// Whole lines that fit above pos after the top border compensation. With pos 0.5, no
			// border and a 0.1917 line height, the result is 2.
			int lines = (int)((pos - 0.013888889f * BorderCompensationY) / lineheight);
			float cut;
			if (lines == 0)
			{
				cut = 0;
			}
			else
			{
				cut = lines * lineheight + 0.013888889f * BorderCompensationY;
			}
			float diff = Math.Abs(cut - pos);
			if (diff < 0.00001)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Moves pos up to the last full line boundary and always returns true. With the numbers
		/// above, pos becomes 2 × 0.1917 = 0.3833. If not even one line fits, pos becomes 0.
		/// </summary>
		bool IControlLayout.CalcCut(ref float pos)
		{
			Font style = this.Font;
			FontFamily ff = style.FontFamily;
			int linesp = ff.GetLineSpacing(style.Style);
			float emsize = style.SizeInPoints;
			float lineheight = ((float)linesp / ff.GetEmHeight(style.Style)) * (emsize / 72f);
			int lines = (int)((pos - 0.013888889f * BorderCompensationY) / lineheight);
			if (lines == 0)
			{
				pos = 0;
			}
			else
			{
				pos = lines * lineheight + 0.013888889f * BorderCompensationY;
			}
			return true;
		}		
		#endregion

		#region Properties
		[Category("Data"), Browsable(false)]
		public object Value 
		{
			get { return _boundValue; }
			// Null clears Text; any other value is shown through its ToString.
			set
			{                
                _boundValue = value;
                if (value == null)
                {
                    Text = null;
                    return;
                }
                Text = value.ToString();
			}
		}
		/// <summary>
		/// Unlike Value, DBNull is treated like null here, and the stored bound value is cleared as
		/// well.
		/// </summary>
		void IControlLayout.SetDefaultBoundValue(object val)
		{
			_boundValue = val;
			if (val == null || val is DBNull)
			{
				Text = null;
				_boundValue = null;
				return;
			}
			Text = val.ToString();

		}

		#region Serialization
		/// <summary>
		/// The base state is written first. Then come a flags word and only the fields whose flag
		/// is set, in the fixed order text, angle, class name, style, hyperlink. QuickLoad reads
		/// them back in that same order.
		/// </summary>
		void IControlLayout.QuickSave(BinaryWriter binWriter)
		{
			WriteState(binWriter);
			
			#region  reduce size
			uint flags = 0;
			if (this._text != null && this._text.Length >0)
				flags |= (uint)LabelFlags.HasText;

			if(this._angle!=0)
				flags |=(uint)LabelFlags.HasAngle;
			
			if(this._hyperLink!=null && this._hyperLink.Length > 0)
					flags |=(uint)LabelFlags.HasHyperLink;

			string className = this.m_style.StyleName;
			string styleText = this.m_style.CssText;
			// The class name is stored only when it is non-empty and not "Normal"; QuickLoad
			// restores "Normal" when the flag is absent.
			if (className != null && className != "Normal" && className.Length > 0)
				flags |= (uint)LabelFlags.HasClassName;
		    if (styleText.Length > 0)
				flags |=(uint)LabelFlags.HasStyle;	

			binWriter.Write(flags);
			if ((flags & (uint)LabelFlags.HasText) != 0)
				binWriter.Write(this._text);
			if ((flags & (uint)LabelFlags.HasAngle)!= 0)
				binWriter.Write(this._angle);
			if ((flags & (uint)LabelFlags.HasClassName)!= 0)
				binWriter.Write(className);
			if ((flags &(uint)LabelFlags.HasStyle)!=0)
				binWriter.Write(styleText);
            if ((flags & (uint)LabelFlags.HasHyperLink) != 0)
                binWriter.Write(this._hyperLink);
			#endregion
		}

		/// <summary>
		/// This must mirror QuickSave, so the base state comes first, then the flags word. Each
		/// field without a flag is reset to its default, not left as it was.
		/// </summary>
		void IControlLayout.QuickLoad(BinaryReader binReader)
		{
			ReadState(binReader);
			uint flags = binReader.ReadUInt32();
			// A flags value of exactly 1 takes this branch. It reads the text and resets angle,
			// class, style and hyperlink. A current record with only HasText set gives the same
			// result through either path.
			if (flags == 1)//bckw comp
			{
				this._text = binReader.ReadString();
				this._angle = 0;
				if (this.m_style.StyleName != "Normal")
				{
					this.ClassName = "Normal";
				}
				this.Style = "";
				this._hyperLink = null;
				return;
			}

			if ((flags & (uint)LabelFlags.HasText) != 0)
				this._text = binReader.ReadString();
			else
				this._text = null;

			if ((flags & (uint)LabelFlags.HasAngle) != 0)
				this._angle = binReader.ReadInt32();
			else
				this._angle = 0;

			if ((flags & (uint)LabelFlags.HasClassName) != 0)
				this.ClassName = binReader.ReadString();
			else
				this.ClassName = "Normal";
			
			if ((flags & (uint)LabelFlags.HasStyle) != 0)
			{
				string s = binReader.ReadString();
				// CssText is assigned only when it differs from the current value.
				if (this.m_style.CssText != s)
					this.m_style.CssText = s;
			}
			else
				this.Style = "";

			if ((flags & (uint)LabelFlags.HasHyperLink) != 0)
                this._hyperLink = binReader.ReadString();
			else
				this._hyperLink = null;
		}
		#endregion

		[Category("Data")]
		public string Text 
		{
			get { return _text; }
			// Every setter notifies the view and marks the control dirty; HyperLink below only
			// marks it dirty.
			set { _text = value; RaiseViewChanged(); MarkDirty(true);}
		}

        [Category("Data")]
		public string HyperLink
		{
			get { return _hyperLink; }
			set{_hyperLink = value; MarkDirty(true);}
		}

		[Category("Behavior"),
		DefaultValue(true)]
		public bool MultiLine 
		{
			get { return _multiline; }
			set { _multiline = value; RaiseViewChanged(); MarkDirty(true);}
		}
				
		[Category("Behavior"),
		DefaultValue(0)]
		public int Angle 
		{
			get { return this._angle; }
			set { this._angle = value; RaiseViewChanged(); MarkDirty(true);}
		}

		/// <summary>
		/// When m_style is null, the getter returns an empty string and the setter does nothing;
		/// the appearance properties below follow the same rule.
		/// </summary>
		[Category("Data"),
		DefaultValue("Normal")]
		public string ClassName
		{
			get 
			{ 
				if (this.m_style != null)
					return  this.m_style.StyleName; 
				else 
					return string.Empty;
			}
			set 
			{ 
				if (this.m_style != null)
				{
					this.m_style.StyleName = value; 
					RaiseViewChanged();
                    MarkDirty(true);
				}
			}
		}

		[Category("Appearance")]
		public string Style
		{
			get 
			{ 
				if (this.m_style != null)
					return this.m_style.CssText; 
				else 
					return string.Empty;
			}
			set 
			{ 
				if (this.m_style != null)
				{
					this.m_style.CssText = value; 
					RaiseViewChanged();
                    MarkDirty(true);
				}
			}
		}

		[Category("Appearance"),
		DefaultValue(typeof(Color),"Black")]
		public Color ForeColor
		{
			get 
			{
				if (this.m_style != null)
					return this.m_style.Color;
				else
					return Color.Black;
			}
			set 
			{
				if (this.m_style == null) return;
				this.m_style.Color = value; 
				RaiseViewChanged();
                MarkDirty(true);
			}
		}

		[Category("Appearance"),
		DefaultValue(typeof(Color),"Transparent")]
		public Color BackColor
		{
			get 
			{
				if (this.m_style != null)
					return this.m_style.BackgroundColor;
				else
					return Color.Transparent;
			}
			set 
			{
				if (this.m_style == null) return;
				this.m_style.BackgroundColor = value; 
				RaiseViewChanged();
                MarkDirty(true);
			}
		}

		[Category("Appearance")]
		public Font Font
		{
			get 
			{
				if (this.m_style != null)
					return this.m_style.Font3;
				else
					return null;
			}
			set 
			{
				if (this.m_style == null) return;
				this.m_style.Font3 = value; 
				RaiseViewChanged();
                MarkDirty(true);
			}
		}

		[Category("Behavior"),
		DefaultValue(true)]
		public bool WordWrap
		{
			get 
			{
				if (this.m_style != null)
				{
					// Any white-space mode other than None counts as wrapping. Setting true stores
					// HyphenWrap, not whatever mode was there before.
					CssWhiteSpace wrap = this.m_style.WhiteSpace;
					if (wrap ==  CssWhiteSpace.None) 
						return false;
					else
						return true;
				}
				else
					return true;
			}
			set 
			{
				if (this.m_style != null)
				{
					if(value)
						this.m_style.WhiteSpace = CssWhiteSpace.HyphenWrap;
					else
						this.m_style.WhiteSpace = CssWhiteSpace.None;
					RaiseViewChanged();
                    MarkDirty(true);
				}
			}
		}

		[Category("Appearance"),
		DefaultValue(VerticalTextAlignment.Top)]
		public VerticalTextAlignment VerticalAlignment
		{
			get 
			{
				if (this.m_style != null)
					return ARControl.ToVerticalTextAlignment(this.m_style.VerticalAlign); 
				else 
					return VerticalTextAlignment.Top;
			}
			set 
			{
				if (this.m_style == null) return;
				this.m_style.VerticalAlign = ARControl.ToVerticalAlignmentCode(value); 
				RaiseViewChanged();
                MarkDirty(true);
			}
		}

        [Category("Appearance"), DefaultValue(TextAlignment.Left)]
        public TextAlignment Alignment
		{
			get 
			{
				if (this.m_style != null)
					return ARControl.ToTextAlignment(this.m_style.HorizontalAlign);
				else
					return TextAlignment.Left;
			}
			set 
			{
				if (this.m_style == null) return;
				this.m_style.HorizontalAlign = ARControl.ToHorizontalAlignmentCode(value); 
				RaiseViewChanged();
                MarkDirty(true);
			}
		}

        [Category("Behavior"),System.ComponentModel.DefaultValue(false)]
		public bool RightToLeft
		{
			get 
			{ 
				return this._rightToLeft; 
			}
			set 
			{
				this._rightToLeft = value; 
				RaiseViewChanged();
                MarkDirty(true);
			}
		}

		#endregion


		#region IControlLayout

		void IControlLayout.SetStyleSheet(App.Styling.StyleSheet sheet)
		{
			// Links the style to a parent sheet, so that values it does not set come from the
			// sheet.
			m_style.ApplyParentStyleSheet(sheet);
		}
		#endregion

		#region Xml
		/// <summary>
		/// Writes only attributes that differ from their defaults: Caption and HyperLink when not
		/// null, ClassName when not "Normal", Multiline only when false, Angle when nonzero,
		/// RightToLeft only when true.
		/// </summary>
		bool IPersistControl.WriteXml(XmlElement controlNode)
		{
			ReportFormatHelper.AppendStringAttribute(controlNode,"Type","AR.Label");
			WriteXmlNode(controlNode);

			ReportFormatHelper.AppendBoundsAttributes(controlNode, controlLocation, controlSize);

			if (this._text != null)
				ReportFormatHelper.AppendStringAttribute(controlNode, "Caption", this._text);
			if (this._hyperLink != null)
				ReportFormatHelper.AppendStringAttribute(controlNode,"HyperLink",this._hyperLink);

			// ClassName
			if (this.m_style.StyleName != "Normal")
				ReportFormatHelper.AppendStringAttribute(controlNode, "ClassName",this.m_style.StyleName);
            
			// Style
			string styleString = this.m_style.CssText;
			if (styleString != null && styleString.Length > 0)
				ReportFormatHelper.AppendStringAttribute(controlNode, "Style", styleString);

			//  Multiline
			if (!_multiline) 
				ReportFormatHelper.AppendBoolAttribute(controlNode, "Multiline",_multiline);

			//  Angle
			if (this._angle != 0) 
				ReportFormatHelper.AppendIntAttribute(controlNode, "Angle", _angle);

			if (_rightToLeft)
				ReportFormatHelper.AppendBoolAttribute(controlNode, "RightToLeft", _rightToLeft);
			return true;
		}

		/// <summary>
		/// Returns false at once if the base node cannot be read. Each field is reset before its
		/// attribute is read, so attributes absent from the XML fall back to defaults.
		/// </summary>
		bool IPersistControl.ReadXml(XmlNode controlNode)
		{		
			if (!ReadXmlNode(controlNode)) return false;
				
			this._text = null;
			XmlAttributeReader.ReadStringAttribute(controlNode, "Caption",ref this._text);
			this._hyperLink = null;
			XmlAttributeReader.ReadStringAttribute(controlNode,"HyperLink",ref this._hyperLink);
			
			string className = null;
			XmlAttributeReader.ReadStringAttribute(controlNode, "ClassName",ref className);
			
			string styleText = null;
			XmlAttributeReader.ReadStringAttribute(controlNode, "Style", ref styleText);
			// An absent ClassName attribute leaves className null, and that null is passed on as
			// the style name.
			this.m_style.StyleName = className;
			int intTemp = 0;
			this.BackColor = System.Drawing.Color.Transparent;
            // A background is kept only when BackStyle is 1. It starts white and is replaced by
            // the BackColor attribute if one is present; otherwise it is transparent.
            if (XmlAttributeReader.ReadIntAttribute(controlNode, "BackStyle", ref intTemp) && intTemp == 1)
			{
				this.BackColor = System.Drawing.Color.White;
				if (XmlAttributeReader.ReadIntAttribute(controlNode, "BackColor", ref intTemp))
				{
					this.BackColor = ReportFormatHelper.IntToColor(intTemp);
				}
			}
			this._multiline = true;
			XmlAttributeReader.ReadBoolAttribute(controlNode, "Multiline", ref this._multiline);
			this._angle = 0;
			XmlAttributeReader.ReadIntAttribute(controlNode, "Angle",ref this._angle);
			this._rightToLeft= false;
			XmlAttributeReader.ReadBoolAttribute(controlNode, "RightToLeft", ref this._rightToLeft);
			// The Style attribute is applied last, after the class name and background color have
			// been set.
			if(styleText!=null)
				this.m_style.CssText = styleText;

			return true;
		}
		#endregion

		/// <summary>
		/// Bit values in the flags word written by QuickSave; 16 is not set by the shown code.
		/// </summary>
		private enum LabelFlags : uint
		{
			HasText = 1,
			HasAngle = 2,
			HasClassName = 4,
			HasHyperLink = 8,
			HasReserved = 16,
			HasStyle = 32,
		}
	}
}
