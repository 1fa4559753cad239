/*
 * Implements a report check box control: caption, checked state and alignment live in fields,
 * while colors, font, wrapping, class name and CSS text live in an OverrideStyle created for each
 * instance. Draw paints onto a Graphics in device pixels, and Render emits the same layout to a
 * Page in control units. Both ask CalcRectangle to split the control bounds into a check square
 * and the area left for the caption. WriteXml and ReadXml persist the control as XML attributes,
 * omitting defaults. QuickSave and QuickLoad use a compact binary form whose read order must
 * mirror the write order.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Drawing;
using App.Styling;
using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.InternalC;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// The CheckBox control draws a check box with an optional caption.
	/// </summary>
	[DefaultSize(1,0.2f), DefaultProperty("Text")]
	public sealed class CheckBox : ARControl, IPersistControl, IControlLayout
	{
		/// <summary>
		/// Bit values combined into the single uint that QuickSave writes and QuickLoad tests; each
		/// member is a distinct bit, so they can be OR-ed together.
		/// </summary>
		private enum CheckBoxFlags : uint
		{
			HasForeColor		= 0x00000010,
			HasBackColor		= 0x00000080,
			IsChecked			= 0x00000200
		}

		/// <summary>
		/// Side length of the check square, in the same units as controlLocation and controlSize;
		/// Render also compares the control bounds against it before drawing the square.
		/// </summary>
		private const float m_CheckSize = 0.125f;

		// caption of the check box
		private ContentAlignment m_Alignment = ContentAlignment.MiddleLeft;
		/// <summary>
		/// Null means no caption: Draw skips text entirely, and WriteXml omits the Caption
		/// attribute.
		/// </summary>
		private string m_Text;
		private bool m_Checked;
		/// <summary>
		/// The properties below guard against null, but SetStyleSheet, WriteXml and ReadXml use it
		/// directly and so depend on the instance made in the constructor.
		/// </summary>
		private OverrideStyle m_Attributes = null;

		public CheckBox()
		{
			// Every new check box starts with style "Normal", which matches the ClassName
			// DefaultValue and the case in which WriteXml leaves ClassName out.
			m_Attributes = StyleRepository.Manager.CreateInstance("Normal");
		}

		/// <summary>
		/// gets or sets the text associated with the <see cref="CheckBox"/>.
		/// </summary>
		[Category("Data")]
		public string Text
		{
			get
			{
				return m_Text;
			}
			set
			{
				m_Text = value;
				// Every setter in this class stores the value and then calls RaiseViewChanged and
				// MarkDirty(true) in this order.
				RaiseViewChanged();
				MarkDirty( true );
			}
		}

		/// <summary>
		/// Gets or sets the value that determines if the <see cref="CheckBox"/> is checked or
		/// unchecked.
		/// </summary>
		[Category("Behavior"),
		DefaultValue(false)]
		public bool Checked
		{
			get
			{
				return m_Checked;
			}
			set
			{
				m_Checked = value;
				RaiseViewChanged();
				MarkDirty( true );
			}
		}

        /// <summary>
        /// A bool is taken as is; anything else goes through Convert.ToBoolean, so "True" gives
        /// true and 0 gives false. A value it cannot convert, such as "yes", throws, and the empty
        /// catch leaves Checked unchanged.
        /// </summary>
        void IControlLayout.SetDefaultBoundValue( object val )
        {
            if( val is bool )
                Checked = ( bool )val;
            else
            {
                try
                {
                    Checked = Convert.ToBoolean( val );
                }
                catch( Exception )
                {
                }
            }
        }

		/// <summary>
		/// Gets or set the class that is applied to the <see cref="CheckBox" />.
		/// </summary>
		[DefaultValue("Normal"), Category("Data")]
		public string ClassName
		{
			get
			{
				// Without an override style the getter reports an empty string, and the setter
				// below silently does nothing.
				if (m_Attributes != null)
					return m_Attributes.StyleName;
				return string.Empty;
			}
			set
			{
				if (m_Attributes != null)
				{
					m_Attributes.StyleName = value;
					RaiseViewChanged();
					MarkDirty( true );
				}
			}
		}

		/// <summary>
		/// Gets or sets the style of the <see cref="CheckBox" />.
		/// </summary>
		[Category("Appearance")]
		public string Style
		{
			get
			{
				if( m_Attributes != null )
					return m_Attributes.CssText;
				return string.Empty;
			}
			set
			{
				if( m_Attributes != null )
				{
					m_Attributes.CssText = value;
					RaiseViewChanged();
					MarkDirty( true );
				}
			}
		}

        /// <summary>
        /// Gets or sets the color for the text in <see cref="CheckBox"/>.
        /// </summary>
        [Category("Appearance"),
        DefaultValue(typeof(Color), "Black")]
        public Color ForeColor
        {
            get
            {
                // Black is the fallback here, the property's DefaultValue, and the color QuickSave
                // treats as needing no stored value.
                if(m_Attributes == null)
                {
                    return Color.Black;
                }
                return m_Attributes.Color;
            }
            set
            {
                if ( m_Attributes == null )
                {
                    return;
                }
                m_Attributes.Color = value;
                RaiseViewChanged();
                MarkDirty( true );
            }
        }

		/// <summary>
		/// Gets or sets the background color for the <see cref="CheckBox"/>.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(Color),"Transparent")]
		public Color BackColor
		{
			get
			{
				if(m_Attributes == null)
				{
					return Color.Transparent;
				}
				return m_Attributes.BackgroundColor;
			}

			set
			{
				if ( m_Attributes == null )
				{
					return;
				}
				m_Attributes.BackgroundColor = value;
				RaiseViewChanged();
				MarkDirty( true );
			}
		}

		/// <summary>
		/// Represents the Font to use when rendering <see cref="CheckBox"/> text.
		/// </summary>
		[Category("Appearance")]
		public Font Font
		{
			get
			{
				if(m_Attributes == null)
				{
					return null;
				}
				return m_Attributes.Font3;
			}
			set
			{
				if ( m_Attributes == null )
				{
					return;
				}
				m_Attributes.Font3 = value;
				RaiseViewChanged();
				MarkDirty( true );
			}
		}
		
		/// <summary>
		/// Indicates whether the field should break text at the end of lines.
		/// </summary>
		[Category("Behavior"),
		DefaultValue(true)]
		public bool WordWrap
		{
			get
			{
				if (m_Attributes != null)
				{
					// Only NoWrap reads as false; any other white-space setting counts as
					// wrapping.
					switch (m_Attributes.WhiteSpace)
					{
						case CssWhiteSpace.NoWrap:
							return false;
						default:
							return true;
					}
				}
				return true;
			}
			set
			{
				if (m_Attributes != null)
				{
					// Turning wrapping on sets CssWhiteSpace.Normal, replacing any other direction the
					// style held.
					if (value)
						m_Attributes.WhiteSpace = CssWhiteSpace.Normal;
					else
						m_Attributes.WhiteSpace = CssWhiteSpace.NoWrap;
					
					RaiseViewChanged();
					MarkDirty( true );
				}
			}
		}

		/// <summary>
		/// Gets or sets the alignment of the content ( CheckBox and its caption ) of the <see cref="CheckBox"/>.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(typeof(ContentAlignment),"MiddleLeft")]
		public ContentAlignment CheckAlignment
		{
			get
			{
				return m_Alignment;
			}
			set
			{
				m_Alignment = value;
				RaiseViewChanged();
				MarkDirty( true );
			}
		}

		#region internals

		void IControlLayout.SetStyleSheet( App.Styling.StyleSheet sheet )
		{
			// Hands the sheet to the override style as its parent; Draw and Render then read
			// colors and font through the properties backed by it.
			m_Attributes.ApplyParentStyleSheet(sheet);
		}

		void IControlLayout.Draw(IARControlSite controlSite, GraphicsCache cache, PointF offsetP)
		{
			Graphics g = cache.Graphics;
			RectangleF rect = new RectangleF(controlLocation, controlSize);
			rect.Offset(offsetP);
			// The offset rectangle stays in control units for CalcRectangle, while rr is its
			// device-pixel form used for the fill and the fit test.
			Rectangle rr = controlSite.ToDevice( rect );

			// first, fill the background
			if(BackColor != Color.Transparent && BackColor != Color.Empty)
				g.FillRectangle(new SolidBrush(BackColor), rr );

			// then draw the text
			TextBlock text = null;
			// Without a caption, text stays null and the final drawing block is skipped.
			if( m_Text != null)
			{
				text = new TextBlock();
				text.Text = m_Text;
				text.AddTextRun(0, text.Text.Length, Font, ForeColor);

				// The column of the ContentAlignment value picks horizontal alignment, so the
				// caption sits on the same side as the check square.
				switch(m_Alignment)
				{
					case ContentAlignment.BottomLeft:
					case ContentAlignment.MiddleLeft:
					case ContentAlignment.TopLeft:
						text.Alignment = TextAlignment.Left;
						break;

					case ContentAlignment.BottomRight:
					case ContentAlignment.MiddleRight:
					case ContentAlignment.TopRight:
						text.Alignment = TextAlignment.Right;
						break;

					case ContentAlignment.BottomCenter:
					case ContentAlignment.MiddleCenter:
					case ContentAlignment.TopCenter:
						text.Alignment = TextAlignment.Center;
						break;
				}

				// The row of the same value picks vertical alignment.
				switch( m_Alignment )
				{
					case ContentAlignment.MiddleLeft:
					case ContentAlignment.MiddleRight:
					case ContentAlignment.MiddleCenter:
						text.VerticalAlignment = VerticalTextAlignment.Middle;
						break;
					case ContentAlignment.TopLeft:
					case ContentAlignment.TopRight:
					case ContentAlignment.TopCenter:
						text.VerticalAlignment = VerticalTextAlignment.Top;
						break;
					case ContentAlignment.BottomLeft:
					case ContentAlignment.BottomRight:
					case ContentAlignment.BottomCenter:
						text.VerticalAlignment = VerticalTextAlignment.Bottom;
						break;
				}

				text.MultiLine = true;
				// WordWrap is forced on here but replaced by the WordWrap property just before the
				// caption is drawn.
				text.WordWrap = true;
			}
			
			RectangleF contentRect = default(RectangleF), blankRect = default(RectangleF);

			// Passes a 0.125 square and a 0.025 gap between square and caption; the result is in
			// control units.
			CalcRectangle( rect, m_Alignment, new SizeF(m_CheckSize, m_CheckSize),
                0.025f, ref contentRect, ref blankRect );

			// Shrinks the caption area on every side by the border compensation scaled by 1/72.
			blankRect.Inflate( -((1F/72F) * BorderCompensationX), -((1F/72F) * BorderCompensationY) );

			contentRect = controlSite.ToDeviceF(contentRect);

			// The square is drawn only if its device size fits within the control's device
			// rectangle.
			if (contentRect.Width <= rr.Width && contentRect.Height <= rr.Height)
			{
				Pen pen = new Pen(ForeColor, 1f);
				g.DrawRectangle(pen, contentRect.Left, contentRect.Top, contentRect.Width, contentRect.Height);

				if (m_Checked)
				{
					// Shrinks the square by 2 pixels per side. Example: Left 10, Width 8, Bottom
					// 18 gives, for i = 0, p1 (11,16), p2 (13,18), p3 (17,14). Each pass of the
					// loop lifts the tick one pixel, so three passes make a thicker stroke.
					contentRect.Inflate( - 2, -2 );

					for ( int i = 0; i < 3; i++ )
					{
						Point p1 = new Point((int)((1f + contentRect.Left + contentRect.Width/3f) - 2), (3 + (int)((contentRect.Bottom -4f) -1f -i )));
						Point p2 = new Point((int)(1f+contentRect.Left + contentRect.Width/3f), (3 + (int)((contentRect.Bottom -3f) -i )));
						Point p3 = new Point( p2.X + (int)contentRect.Width/2, p2.Y - (int)contentRect.Width/2);

						g.DrawLine( pen, p1, p2 );
						g.DrawLine( pen, p2, p3 );
					}
				}

				pen.Dispose();
			}	

			// The caption is drawn last, with the user's WordWrap setting now in effect.
			if(m_Text != null)
			{
				text.WordWrap = WordWrap;
				text.Draw( cache, blankRect );
			}
		}

		void IControlLayout.Render(GraphicsCache cache, Page page, PointF pageOffset, float startPos, float endPos)
		{
			// Unlike Draw, this works in control units shifted by pageOffset, with no device
			// conversion.
			RectangleF controlRect = new RectangleF(controlLocation.X + pageOffset.X,
				controlLocation.Y + pageOffset.Y, controlSize.Width, controlSize.Height);

			page.ControlInfoBegin(ControlType.CheckBox, Name, controlRect);
			if(BackColor != Color.Transparent && BackColor != Color.Empty)
			{
				page.BackColor = BackColor;
				// The fill height is endPos - startPos, not the control height.
				page.FillRect(controlLocation.X + pageOffset.X, 
					controlLocation.Y + pageOffset.Y, 
					controlSize.Width, endPos - startPos);
			}

			// first, create the caption
			TextBlock text = new TextBlock();
			// The TextBlock is always created here, so Layout and GetLines run even without a
			// caption; text is drawn only when GetLines returns non-null.
			if( m_Text != null)
			{
				text.Text = m_Text;
				text.AddTextRun(0, text.Text.Length, Font, ForeColor);

				switch(m_Alignment)
				{
					case ContentAlignment.BottomLeft:
					case ContentAlignment.MiddleLeft:
					case ContentAlignment.TopLeft:
						text.Alignment = TextAlignment.Left;
						break;
					
					case ContentAlignment.BottomRight:
					case ContentAlignment.MiddleRight:
					case ContentAlignment.TopRight:
						text.Alignment = TextAlignment.Right;
						break;
					
					case ContentAlignment.BottomCenter:
					case ContentAlignment.MiddleCenter:
					case ContentAlignment.TopCenter:
						text.Alignment = TextAlignment.Center;
							break;
				}

                switch( m_Alignment )
                {
					case ContentAlignment.MiddleLeft:
					case ContentAlignment.MiddleRight:
					case ContentAlignment.MiddleCenter:
						text.VerticalAlignment = VerticalTextAlignment.Middle;
						break;
					case ContentAlignment.TopLeft:
					case ContentAlignment.TopRight:
					case ContentAlignment.TopCenter:
						text.VerticalAlignment = VerticalTextAlignment.Top;
						break;
					case ContentAlignment.BottomLeft:
					case ContentAlignment.BottomRight:
					case ContentAlignment.BottomCenter:
						text.VerticalAlignment = VerticalTextAlignment.Bottom;
						break;
				}

				text.MultiLine = true;
				text.WordWrap = true;
			}

			RectangleF content = default(RectangleF), blank = default(RectangleF);

			// Same split as in Draw, but made directly from the page-offset rectangle.
			CalcRectangle( controlRect, m_Alignment, new SizeF(m_CheckSize, m_CheckSize),
                0.025f, ref content, ref blank );

			blank.Inflate( -((1F/72F) * BorderCompensationX), -((1F/72F) * BorderCompensationY) );

			// A control smaller than the check square gets only its background fill; the square,
			// tick and caption are skipped.
			if (controlRect.Width < m_CheckSize || controlRect.Height < m_CheckSize)
				return;

			page.PenStyle = PenStyles.Solid;
			page.ForeColor = ForeColor;
			page.PenWidth = 1;
			// Resets BackColor, which the background fill above may have changed, before the
			// square outline is drawn.
			page.BackColor = System.Drawing.Color.Transparent;
			page.DrawRect(content.Left, content.Top, content.Width, content.Height);

			if ( m_Checked )
			{
				page.PenStyle = PenStyles.Solid;
				page.PenWidth = 2;

				// The tick is scaled from the square width. Example: width 0.125 gives side 0.025,
				// inOffset about 0.0417, and upOffset 0.0625, so the line runs from (Left+0.025,
				// Bottom-0.0625) down to (Left+0.0417, Bottom-0.025) and up to (Right-0.025,
				// Top+0.025).
				float upOffset = content.Width/2;
				float inOffset = content.Width/3;
				float side = content.Width/5;

				PointF left = new PointF( content.Left + side , content.Bottom - upOffset);
				PointF center = new PointF( content.Left + inOffset , content.Bottom - side);
				PointF right = new PointF( content.Right - side, content.Top + side);

				page.DrawLine( left.X, left.Y, center.X, center.Y );
				page.DrawLine( center.X, center.Y, right.X, right.Y );
			}

			text.WordWrap = WordWrap;
			// Lines are broken to the width left beside or around the square.
			text.Layout(cache, blank.Width);
			string[] lines = text.GetLines();
			if(lines != null)
			{
				page.TextAlignment = text.Alignment;
				page.VerticalTextAlignment = text.VerticalAlignment;
				page.Font = Font;
				page.DrawText(lines, blank.Left, blank.Top, blank.Width, blank.Height);
			}
		}

		/// <summary>
		/// Calculate the visible rectangular area of the contents.
		/// </summary>
		/// <param name="outRect">The <see cref="CheckBox"/> rectangle</param>
		/// <param name="align">Check Alignment</param>
		/// <param name="contentSize">Content size</param>
		/// <param name="spacing">Spacing between content and text</param>
		/// <param name="contentRect">Calculation result</param>
		/// <param name="blankRect">The rectangle left for the text</param>
		void CalcRectangle ( RectangleF outRect, ContentAlignment align,
			SizeF contentSize, float spacing, ref RectangleF contentRect, ref RectangleF blankRect )
		{
			//calc the content rect
			contentRect.Width = contentSize.Width;
			contentRect.Height = contentSize.Height;

			// The caption area starts as the whole rectangle; the row switch trims it vertically
			// and the column switch horizontally. Example: bounds (0,0,1,0.2) with MiddleLeft put
			// the square at Y = (0.2-0.125)/2 = 0.0375 and X = 0 plus compensation, and the
			// caption at X 0.15 with width 0.85.
			blankRect = outRect;

			switch ( align )
			{
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					// Bottom rows keep the caption's top, shorten it by square plus gap, and place
					// the square below it, nudged up by the compensation.
					blankRect.Height = outRect.Height - contentSize.Height - spacing;
					contentRect.Y = blankRect.Bottom + spacing;
					contentRect.Offset( 0, -((1F/72F) * BorderCompensationY) );
					break;
					
				case ContentAlignment.TopLeft:
				case ContentAlignment.TopCenter:
				case ContentAlignment.TopRight:
					// Top rows put the square at the top, nudged down, and start the caption below
					// square plus gap.
					blankRect.Y = outRect.Y + contentSize.Height + spacing;
					blankRect.Height = outRect.Height - contentSize.Height - spacing;
					contentRect.Y = outRect.Y;
					contentRect.Offset( 0, (1F/72F) * BorderCompensationY );
					break;
					
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.MiddleLeft:
					// Middle rows center the square vertically and leave the caption its full
					// height.
					contentRect.Y = outRect.Y + ( outRect.Height - contentSize.Height  )/2;
					break;
			}

			switch ( align )
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
					contentRect.X = outRect.X;
					contentRect.Offset((1F/72F) * BorderCompensationX, 0);
					blankRect.X = outRect.X + contentSize.Width + spacing;
					blankRect.Width = outRect.Width - contentSize.Width - spacing;
					break;

				case ContentAlignment.BottomCenter:
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
					// Center columns center the square and leave the caption its full width, so
					// the two share horizontal space.
					contentRect.X = outRect.X + ( outRect.Width - contentSize.Width )/2;
					break;

				case ContentAlignment.BottomRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.TopRight:
					// Right columns put the square at the right edge, nudged inward, and narrow
					// the caption without moving its X.
					contentRect.X = outRect.Right - contentSize.Width;
					blankRect.Width = outRect.Width - contentSize.Width - spacing;
					contentRect.Offset(-((1F/72F) * BorderCompensationX), 0);
					break;
			}
		}

		/// <summary>
		/// Write control to XML file
		/// </summary>
		/// <param name="controlNode"></param>
		bool IPersistControl.WriteXml( XmlElement controlNode )
		{
			// Attributes are written only when they differ from the defaults that ReadXml
			// restores: Caption when non-null, Value only when true, ClassName when not "Normal",
			// Style when non-empty, BackStyle 1 for a visible back color, and ContentAlign as an
			// int when not MiddleLeft.
			ReportFormatHelper.AppendStringAttribute(controlNode, "Type", "AR.CheckBox");
			WriteXmlNode(controlNode);
			ReportFormatHelper.AppendBoundsAttributes( controlNode, controlLocation, controlSize );
			if( m_Text != null  )
				ReportFormatHelper.AppendStringAttribute(controlNode, "Caption", m_Text);
			if (m_Checked)
				ReportFormatHelper.AppendBoolAttribute(controlNode, "Value", true);
			if (m_Attributes.StyleName != "Normal")
				ReportFormatHelper.AppendStringAttribute(controlNode, "ClassName", m_Attributes.StyleName);
			string style = m_Attributes.CssText;
			if (style != null && style.Length > 0)
				ReportFormatHelper.AppendStringAttribute(controlNode, "Style", style);
			if(BackColor != Color.Transparent && BackColor != Color.Empty)
				ReportFormatHelper.AppendIntAttribute( controlNode, "BackStyle", 1 );
			if( m_Alignment != ContentAlignment.MiddleLeft )
				ReportFormatHelper.AppendIntAttribute( controlNode, "ContentAlign", ( int )m_Alignment );
			return true;
		}

		/// <summary>
		/// Read control from XML file.
		/// </summary>
		/// <param name="controlNode"></param>
		/// <returns></returns>
		bool IPersistControl.ReadXml(XmlNode controlNode)
		{
			// Each field is reset to its default before its Load call, so an absent attribute
			// yields a null caption, unchecked, or MiddleLeft rather than the previous value.
			if( !ReadXmlNode( controlNode ) )
				return false;
			m_Text = null;
			XmlAttributeReader.LoadString(controlNode, "Caption", ref m_Text);
			m_Checked = false;
			XmlAttributeReader.LoadBool(controlNode, "Value", ref m_Checked);
			string className = null;
			XmlAttributeReader.LoadString(controlNode, "ClassName", ref className);
			string style = null;
			XmlAttributeReader.LoadString(controlNode, "Style", ref style);
			m_Attributes.StyleName = className;
			m_Attributes.CssText = style;
			int iBackStyle = 0;
			// This runs after CssText is assigned, so a missing BackStyle, or one other than 1,
			// makes the background transparent whatever the Style text held.
			if(!XmlAttributeReader.LoadInt( controlNode, "BackStyle", ref iBackStyle) || iBackStyle != 1 )
				BackColor = Color.Transparent;
			m_Alignment = ContentAlignment.MiddleLeft;
			int align = 0;
			if(XmlAttributeReader.LoadInt( controlNode, "ContentAlign", ref align ))
				m_Alignment = ( ContentAlignment )align;
			return true;
		}

		void IControlLayout.QuickSave( System.IO.BinaryWriter binWriter )
		{
			// Order: base state, flag word, back color ARGB if flagged, then fore color ARGB if
			// flagged. Example: checked, white background, black text writes flags 0x280 followed
			// by one Int32.
			WriteState( binWriter );
			uint dwFlags = 0;
			if (m_Checked) dwFlags |= (uint) CheckBoxFlags.IsChecked;
			Color backColor = BackColor;
			if (backColor != Color.Transparent && BackColor != Color.Empty) dwFlags |= (uint) CheckBoxFlags.HasBackColor;
            Color foreColor = ForeColor;
            // Black is not stored; QuickLoad rebuilds it when the bit is clear.
            if (foreColor != Color.Black) dwFlags |= (uint)CheckBoxFlags.HasForeColor;
			
            binWriter.Write( dwFlags );

			if ( (dwFlags & (uint) CheckBoxFlags.HasBackColor) != 0)
			{
				binWriter.Write( backColor.ToArgb() );
			}
            if ((dwFlags & (uint)CheckBoxFlags.HasForeColor) != 0)
            {
                binWriter.Write(foreColor.ToArgb());
            }
		}

		void IControlLayout.QuickLoad( System.IO.BinaryReader binReader )
		{
			// Reads must follow QuickSave's order exactly. Setters are used, so each restored
			// value raises a view change, and absent colors reset to Transparent and Black.
			ReadState( binReader );
			uint dwFlags = binReader.ReadUInt32();
			if ( (dwFlags & (uint) CheckBoxFlags.IsChecked) != 0)
				Checked = true;
			else 
				Checked = false;
			
			if ( (dwFlags & (uint) CheckBoxFlags.HasBackColor) != 0)
			{
				BackColor = Color.FromArgb( binReader.ReadInt32() );
			}
			else 
				BackColor = Color.Transparent;

            if ( (dwFlags & (uint)CheckBoxFlags.HasForeColor ) != 0 )
            {
                ForeColor = Color.FromArgb( binReader.ReadInt32() );
            }
            else
                ForeColor = Color.Black;

        }

 		#endregion
	}
}
