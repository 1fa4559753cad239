/*
 * Holds the current drawing attributes while a page is rendered: colours, font, pen style and
 * width, text alignment, spacing, border, and a clip rectangle with a stack of saved clips.
 * SelectFont resolves a font index against the page's font list. FillBrush is rebuilt lazily after
 * BackColor is set. Clone copies most attributes into a new state for the same page, including its
 * own copy of the clip stack. Saving or restoring clips on one state therefore does not affect the
 * other.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using WinColor = System.Drawing.Color;
using WinPoint = System.Drawing.Point;
using WinFont = System.Drawing.Font;

namespace App.Rendering
{
	internal class GraphicsState : ICloneable
	{
		private WinColor extraColor1;
		private WinColor extraColor2;
		private WinColor inverseBackColor;
		private Brush fillBrush;
		private Pen pen;

		/// <summary>
		/// -1 means no font has been selected from the page's list.
		/// </summary>
		private int fontIndex = -1;
		private WinFont font = SystemInformation.MenuFont;
		private bool rightToLeft = false;
		private uint indent = 0;
        public bool IsTransparent = false;
		private TextAlignment horizontalAlignment = TextAlignment.Left;
		private VerticalTextAlignment verticalAlignment = VerticalTextAlignment.Top;
		private WinColor foreColor = WinColor.FromArgb( 0, 0, 0 );
		private WinColor backColor = WinColor.FromArgb( 255, 255, 255 );
		private bool brushDirty = true;
		private bool useSmoothing = false;
		private PenStyles penStyle = PenStyles.Dash;
		private Int16 penWidth = 1;
		private bool hasDashPattern = false;

		/// <summary>
		/// Holds saved clip rectangles as boxed RectangleF values. SaveClip pushes them and
		/// RestoreClip pops them.
		/// </summary>
		private Stack stateStack = new Stack();
		private RectangleF clipRect = RectangleF.Empty;
		private bool isClipping = false;

		private float characterSpacing = 0f;
		private float lineSpacing = 0f;
		private float reserved1;
		private float reserved2;
		private float reserved3;
		private Border border = null;
		internal string label = null;
		internal DataDynamics.ActiveReports.SectionType sectionType = DataDynamics.ActiveReports.SectionType.Detail;
		internal string tagText = null;
		internal DataDynamics.ActiveReports.Document.ControlType controlType = DataDynamics.ActiveReports.Document.ControlType.None;
		private Page page;

		public GraphicsState( Page page )
		{
			this.page = page;
			// Each RGB channel is subtracted from 255; for the default white, the result is black.
			inverseBackColor = WinColor.FromArgb( 255 - backColor.R, 255 - backColor.G, 255 - backColor.B );
			Reset();
		}

		public bool IsClipping
		{
			get { return isClipping; }
		}

		public void SaveClip()
		{
			// Nothing is pushed while clipping is off. A later RestoreClip then pops an older clip
			// or, with an empty stack, turns clipping off.
			if (IsClipping) 
				StateStack.Push(ClipRect);
		}

		public void RestoreClip()
		{
			// A popped rectangle turns clipping on, since SaveClip pushes only while clipping is
			// active.
			if (StateStack.Count > 0)
			{
				clipRect = (RectangleF)StateStack.Pop();
				isClipping = true;
			}
			else
				isClipping = false;
		}

		public void IntersectClip( RectangleF intersectClip )
		{
			// The first clip is taken as given and later ones narrow it. A disjoint rectangle
			// leaves RectangleF.Empty with isClipping still true.
			if (IsClipping)
				clipRect.Intersect(intersectClip);
			else 
				clipRect = intersectClip;
			isClipping = true;
		}

		public RectangleF ClipRect
		{
			get { return clipRect; }
		}

		public Stack StateStack
		{
			get { return stateStack; }
		}

		public object Clone()
		{
			// The constructor runs Reset, and the assignments below then overwrite those defaults.
			GraphicsState clone = new GraphicsState(page);
			clone.BackColor = BackColor;
			clone.backColor = backColor;
			clone.extraColor1 = extraColor1;
			clone.extraColor2 = extraColor2;
			clone.inverseBackColor = inverseBackColor;
			clone.UseSmoothing = UseSmoothing;
			clone.font = Font;

			clone.fontIndex = fontIndex;
			clone.ForeColor = ForeColor;
			clone.PenStyle = PenStyle;
			clone.PenWidth = PenWidth;

			clone.HorizontalAlignment = HorizontalAlignment;
			clone.indent = indent;
			clone.VerticalAlignment = VerticalAlignment;

			// Stack.Clone is shallow, but it holds boxed value types that are copied out on pop,
			// so the two stacks stay independent.
			clone.stateStack = (Stack)stateStack.Clone();
			clone.clipRect = clipRect;
			clone.isClipping = isClipping;

			clone.reserved1 = reserved1;
			clone.reserved2 = reserved2;
			clone.reserved3 = reserved3;

			clone.border = border;
			clone.label = label;
			clone.sectionType = sectionType;
			clone.tagText = tagText;
			clone.controlType = controlType;
			clone.characterSpacing = characterSpacing;
			clone.lineSpacing = lineSpacing;

			return clone;
		}
				
		public void SelectFont( Int16 fontIndex )
		{
			// The index is stored even when it is out of range or the page has no fonts; font then
			// keeps its previous value.
			if (this.fontIndex != fontIndex)
				this.fontIndex = fontIndex;

			if (page == null || page.Fonts == null)
				return;
			if (fontIndex >= page.Fonts.Count || fontIndex < 0)
				return;

			font = page.Fonts[ fontIndex ];
		}

		public float CharacterSpacing
		{
			set
			{
				if (value != characterSpacing)
					characterSpacing = value;
			}
			get { return characterSpacing; }
		}

		public float LineSpacing
		{
			get { return lineSpacing; }
			set
			{
				if (value != lineSpacing)
					lineSpacing = value;
			}
		}

		public int Indent
		{
			// Indent is stored as given but read back negated and divided by ten. Example: set 50,
			// get -5.
			get { return -((int)indent / 10); }
			set { indent = (uint) value; }
		}

		public TextAlignment HorizontalAlignment
		{
			get { return horizontalAlignment; }
			set { horizontalAlignment = value; }
		}

		public VerticalTextAlignment VerticalAlignment
		{
			get { return verticalAlignment; }
			set { verticalAlignment = value; }
		}

		public WinColor BackColor
		{
			get { return backColor; }
			set
			{
				backColor = value;
				inverseBackColor = WinColor.FromArgb( 255 - backColor.R, 255 - backColor.G, 255 - backColor.B );
				brushDirty = true;
			}
		}

		public WinColor ForeColor
		{
			get { return foreColor; }
			set
			{
				foreColor = value;
			}
		}
		[Obsolete("Pen is not properly initialized here because a DPI is not readily available.", true)]
		public Pen LegacyPen
		{
			get { return null; }
		}

		public Brush FillBrush
		{
			get
			{
				// The brush is built on the first read and again after each use of the BackColor
				// setter, which is the only member that marks it dirty.
				if (brushDirty)
				{
					fillBrush = new SolidBrush(backColor);
					brushDirty = false;
				}

				return fillBrush;
			}
		}

		public bool UseSmoothing
		{
			get { return useSmoothing; }
			set { useSmoothing = value; }
		}

		public PenStyles PenStyle
		{
			get { return penStyle; }
			set
			{
				if (penStyle != value)
				{
					penStyle = value;
					switch (penStyle)
					{
						// Only the dashed styles set HasDashPattern; Solid and Transparent clear it.
						case PenStyles.Solid:
						case PenStyles.Transparent:
							hasDashPattern = false;
							break;
						case PenStyles.Dash:
						case PenStyles.DashDot:
						case PenStyles.DashDotDot:
						case PenStyles.Dot:
							hasDashPattern = true;
							break;
					}
				}
			}
		}

		public bool HasDashPattern
		{
			get { return hasDashPattern; }
		}

		public Int16 PenWidth
		{
			get { return penWidth; }
			set { penWidth = value; }
		}

		public WinFont Font
		{
			get { return font; }
			set { font = value; }
		}

		/// <summary>
		/// Reset leaves the font, pen style and clip stack untouched. It clears clipRect and
		/// isClipping.
		/// </summary>
		public void Reset()
		{
			foreColor = WinColor.FromArgb(0, 0, 0);
			backColor = WinColor.FromArgb(255, 255, 255);
			fontIndex = -1;
			fillBrush = new SolidBrush(backColor);
			penWidth = 1;
			pen = new Pen(foreColor, (float) penWidth);
			extraColor1 = WinColor.Empty;
			extraColor2 = WinColor.Empty;
			IsTransparent = false;
			indent = 0;
			horizontalAlignment = TextAlignment.Left;
			verticalAlignment = VerticalTextAlignment.Top;
			clipRect = RectangleF.Empty;
			isClipping = false;
			border = null;
			characterSpacing = 0;
			lineSpacing = 0;
		}

		public int FontIndex
		{
			get { return fontIndex; }
		}

		public bool IsRightToLeft
		{
			get { return rightToLeft; }
			set { rightToLeft = value; }
		}
		public Border Border
		{
			get { return border; }
			set { border = value; }
		}

		internal void ClearBackColor()
		{
			// This bypasses the BackColor setter, so inverseBackColor and the cached FillBrush
			// keep the previous colour.
			backColor = System.Drawing.Color.Empty;
		}
	}
}
