/*
 * Holds the current drawing attributes while canvas items are replayed: colors, font, line style
 * and width, text alignment and spacing, border, clip rectangle, and section and control labels.
 * Most setters just record a value, but FillColor also updates the inverse color and marks the
 * cached brush for rebuilding. The clip works as a stack: call SaveClip, narrow it with SetClip,
 * then call RestoreClip. Clone gives the copy its own clip stack but shares the Font, Border and
 * page objects.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports;

namespace App.Drawing
{
	internal class DrawState : ICloneable
	{
		private System.Drawing.Color textColor = Color.Empty;
		private System.Drawing.Color backColor = Color.Empty;
		/// <summary>
		/// Complement of fillColor's RGB with full alpha, kept in step by the constructor and the
		/// FillColor setter. A white fill gives black.
		/// </summary>
		private System.Drawing.Color inverseFillColor;
		private int fontIndex = -1;
		/// <summary>
		/// Used until SetFont finds a valid index or Font is assigned. ResetState does not restore
		/// it.
		/// </summary>
		private System.Drawing.Font font = SystemInformation.MenuFont;
		private bool flagged = false;
		private uint lineOffset = 0;
		public bool needsRefresh = false;
		private DataDynamics.ActiveReports.TextAlignment horizontalAlignment = TextAlignment.Left;
		private DataDynamics.ActiveReports.VerticalTextAlignment verticalAlignment = VerticalTextAlignment.Top;
		private System.Drawing.Color lineColor = Color.FromArgb(0x00,0x00,0x00);
		private System.Drawing.Color fillColor = Color.FromArgb(0xff,0xff,0xff);
		private System.Drawing.Brush fillBrush;
		/// <summary>
		/// When true, the FillBrush getter builds a new SolidBrush from fillColor on its next read.
		/// </summary>
		private bool fillBrushDirty = true;
		private bool filled = false;
		private DataDynamics.ActiveReports.Document.PenStyles lineStyle = DataDynamics.ActiveReports.Document.PenStyles.Dash;
		private short lineWidth = 1;
		private System.Drawing.Pen linePen;
		private bool hasDashPattern = false;
		private DataDynamics.ActiveReports.Document.Page page;
		private System.Collections.Stack clipStack = new System.Collections.Stack();
		private System.Drawing.RectangleF clipRect = RectangleF.Empty;
		private bool clipped = false;
		private float extraValue1;
		private float extraValue2;
		private float extraValue3;
		private float characterSpacing = 0;
		private float lineSpacing = 0;
		private Border border = null;
		internal string sectionName = null;
		internal SectionType sectionType = SectionType.Detail;
		internal string controlName = null;
		internal ControlType controlType = ControlType.None;

		public DrawState(DataDynamics.ActiveReports.Document.Page page)
		{
			this.page = page;
			inverseFillColor = Color.FromArgb(255 - fillColor.R, 255 - fillColor.G, 255 - fillColor.B);
			ResetState();
		}	

		public bool IsClipped
		{
			get { return clipped; }
		}

		/// <summary>
		/// Pushes only when a clip is active. If a save, set and restore runs while unclipped, the
		/// restore brings back an earlier saved clip, or turns clipping off when the stack is
		/// empty. Example: clipped to A, SaveClip, SetClip(B) gives A∩B, and RestoreClip returns to
		/// A.
		/// </summary>
		public void SaveClip()
		{
			if (IsClipped) 
			{
				ClipStack.Push(ClipRect);
			} 
		}

		public void RestoreClip()
		{
			if (ClipStack.Count > 0) 
			{
				clipRect	= (RectangleF)ClipStack.Pop();
				clipped	= true;
			} 
			else 
			{
				clipped = false;
			}
		}

		public void SetClip(RectangleF intersectClip)
		{
			if (IsClipped) 
			{
				// Nested clips can only narrow. A rectangle that does not overlap the current clip
				// leaves an empty clip rectangle while clipped stays true.
				clipRect.Intersect(intersectClip);
			} 
			else 
			{
				clipRect = intersectClip;
			}

			clipped = true;
		}

		public RectangleF ClipRect
		{
			get { return clipRect; }
		}
		public Stack ClipStack
		{
			get { return clipStack; }
		}

		public object Clone()
		{

			DrawState s = new DrawState(page);
			s.FillColor= FillColor;
			s.fillColor	= fillColor;
			s.textColor	= textColor;
			s.backColor	= backColor;
			s.inverseFillColor	= inverseFillColor;
			s.IsFilled	= IsFilled;
			s.font	= Font;
			s.fontIndex	= fontIndex;
			s.LineColor= LineColor;
			s.LineStyle = LineStyle;
			s.LineWidth= LineWidth;
			s.HorizontalAlignment = HorizontalAlignment;
			s.lineOffset = lineOffset;
			s.VerticalAlignment = VerticalAlignment;

			// A separate Stack, so saves and restores on the copy do not change the original's
			// stack.
			s.clipStack	= (Stack) clipStack.Clone();
			s.clipRect	= clipRect;
			s.clipped	= clipped;
			
			s.extraValue1	= extraValue1;
			s.extraValue2	= extraValue2;
			s.extraValue3	= extraValue3;

			s.border	= border;

			s.sectionName	= sectionName;
			s.sectionType	= sectionType;
			s.controlName	= controlName;
			s.controlType	= controlType;
			s.characterSpacing	= characterSpacing;
			s.lineSpacing	= lineSpacing;
			
			return s;
		}


		//-------------------------------------------
		// Set a font family by index
		//-------------------------------------------
		public void SetFont(short fontIndex)
		{
			// The index is stored before it is validated. FontIndex therefore reports it even when
			// the page has no fonts or the index is out of range, and in those cases the current
			// font is kept. Example: with three fonts, SetFont(5) sets FontIndex to 5 and leaves
			// Font unchanged.
			if (this.fontIndex != fontIndex) 
			{
				this.fontIndex = fontIndex;
			}
			
			if ((page == null) || (page.Fonts == null)) 
			{
				return;
			}
		
			if (fontIndex >= page.Fonts.Count || fontIndex < 0)
				return;
			

			font = page.Fonts[(int) fontIndex];
		}


	

		public float CharacterSpacing
		{
			get { return characterSpacing; }
			set 
			{
				if (value != characterSpacing) 
				{
					characterSpacing = value;
				}
			}
		}

		public float LineSpacing
		{
			get { return lineSpacing; }
			set 
			{
				if (value != lineSpacing) 
				{
					lineSpacing = value;
				}
			}
		}

		public int LineOffset
		{
			// Negates the stored value and divides by ten, truncating toward zero. After
			// LineOffset = 25, this returns -2.
			get { return (int) -lineOffset / 10; }
			set 
			{
				lineOffset = (uint) value;
			}
		}

		public DataDynamics.ActiveReports.TextAlignment HorizontalAlignment
		{
			get { return horizontalAlignment; }
			set 
			{
				horizontalAlignment = value;
			}
		}

		public DataDynamics.ActiveReports.VerticalTextAlignment VerticalAlignment
		{
			get { return verticalAlignment; }
			set 
			{
				verticalAlignment = value;
				
			}
		}

		public System.Drawing.Color FillColor
		{
			get { return fillColor; }
			set 
			{
				fillColor = value;
				// Recomputing here keeps inverseFillColor tied to fillColor. The alpha of the new
				// color is ignored, and the inverse is always opaque.
				inverseFillColor = Color.FromArgb(255 - fillColor.R, 255 - fillColor.G, 255 - fillColor.B);
				fillBrushDirty = true;
			}
		}
				
		public System.Drawing.Color LineColor
		{
			get { return lineColor; }
			set 
			{
				lineColor = value;
			}
		}

		/// <summary>
		/// Declared obsolete as an error, so any reference to LinePen fails to compile.
		/// </summary>
		[Obsolete("Pen is not properly initialized here because a DPI is not readily available.", true)]
		public System.Drawing.Pen LinePen
		{
			get
			{
				return null;
			}
		}

		public System.Drawing.Brush FillBrush
		{
			get
			{
				// Built lazily, so repeated reads between FillColor changes return the same brush
				// object.
				if (fillBrushDirty) 
				{
					fillBrush = new SolidBrush(fillColor);
					fillBrushDirty = false;
				}
				return fillBrush;
			}
		}	

		public bool IsFilled
		{
			get { return filled; }
			set { filled = value; }
		}

		public DataDynamics.ActiveReports.Document.PenStyles LineStyle
		{
			get { return lineStyle; }
			set 
			{
				if (lineStyle != value) 
				{
					lineStyle = value;
					// Only the listed styles change hasDashPattern; any other value leaves it as
					// it was. Setting the current style again does nothing.
					switch (lineStyle)
					{
						case PenStyles.Dot:
						case PenStyles.Dash:
						case PenStyles.DashDot:
						case PenStyles.DashDotDot:
							hasDashPattern = true;
							break;
						case PenStyles.Transparent:
						case PenStyles.Solid:
							hasDashPattern = false;
							break;
					}
				}
			}
		}

		public bool HasDashPattern
		{
			get { return hasDashPattern; }
		}

		public short LineWidth
		{
			get { return lineWidth; }
			set 
			{
				lineWidth = value; 
			}
		}




		public System.Drawing.Font Font
		{
			get { return font; }
			set { font = value; }
		}

		/// <summary>
		/// The clip stack is not reset here; the clip rectangle and clipped flag are cleared.
		/// </summary>
		public void ResetState()
		{
			// Font, IsFilled, LineStyle, IsFlagged, the extra values, the section and control
			// fields, and inverseFillColor all keep their values. fontIndex goes back to -1 while
			// the font object stays.
			lineColor = Color.FromArgb(0x00,0x00,0x00);
			fillColor = Color.FromArgb(0xff,0xff,0xff);
			fontIndex = -1;

			fillBrush = new SolidBrush(fillColor);

			lineWidth = 1;
			linePen = new Pen(lineColor, (float)lineWidth);

			textColor = Color.Empty;
			backColor = Color.Empty;
			needsRefresh = false;
			
			lineOffset = 0;
			horizontalAlignment = TextAlignment.Left;
			verticalAlignment = VerticalTextAlignment.Top;
			clipRect = RectangleF.Empty;
			clipped = false;
			border = null;
			characterSpacing = 0;
			lineSpacing = 0;
		}

		public int FontIndex
		{
			get { return fontIndex; }
		}

		public bool IsFlagged
		{
			get { return flagged; }
			set 
			{
				flagged = value;
			}
		}

		public Border Border
		{
			get { return border; }
			set 
			{
				border = value;
			}
		}

		internal void ClearFillColor()
		{
			// Writes the field directly, bypassing the FillColor setter, so inverseFillColor and
			// the brush flag keep their earlier values.
			fillColor = Color.Empty;
		}
	}
}
