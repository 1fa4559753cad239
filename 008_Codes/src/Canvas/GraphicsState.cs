/*
 * Holds the drawing state for one canvas: pen, brush and font selections, text alignment and
 * spacing, offsets, a clip rectangle with a stack of saved clips, and context tags. The pen and
 * brush are built lazily: their setters only raise a rebuild flag, and CurrentPen or CurrentBrush
 * creates the GDI+ object on the next read. Clip handling works as a save-and-restore pair, with
 * PushClip saving the active rectangle, IntersectClip narrowing it and PopClip restoring it. Clone
 * copies the state so a caller can save it and restore it later. The Canvas setter must supply a
 * Graphics before CurrentPen rebuilds its pen, because the pen width is scaled by that context's
 * vertical DPI.
 */
namespace Canvas
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Collections;
	using System.Windows.Forms;

	internal class GraphicsState : ICloneable
	{
		public GraphicsState()
		{
			m_fonts = new ArrayList();
			// Field initializers have already made the back color white, so this starts the
			// inverted color as black before Reset runs.
			revBkColor = Color.FromArgb(255 - m_backColor.R, 255 - m_backColor.G, 255 - m_backColor.B);
			Reset();
		}

		public bool ClipActive
		{
			get { return m_hasClip; }
		}

		/// <summary>
		/// Only an active clip is saved, so calling this with no clip leaves the stack unchanged.
		/// </summary>
		public void PushClip()
		{
			if (this.ClipActive)
				ClipStack.Push(this.ClipRect);
		}

		/// <summary>
		/// An empty stack turns clipping off but keeps the last rectangle in m_clip, so ClipRect
		/// still returns it.
		/// </summary>
		public void PopClip()
		{
			if (ClipStack.Count > 0)
			{
				m_clip = (RectangleF)ClipStack.Pop();
				m_hasClip = true;
			}
			else
				m_hasClip = false;
		}

		/// <summary>
		/// With an active clip this narrows the rectangle, for example (0,0,100,100) with
		/// (50,50,100,100) gives (50,50,50,50); rectangles that do not overlap give an empty one.
		/// With no active clip the argument is taken as is.
		/// </summary>
		public void IntersectClip(RectangleF intersectClip)
		{
			if (this.ClipActive)
				m_clip.Intersect(intersectClip);
			else
				m_clip = intersectClip;
			
			m_hasClip = true;
		}

		public RectangleF ClipRect
		{
			get { return m_clip; }
		}

		public Stack ClipStack
		{
			get { return m_clipStack; }
		}
		
		public object Clone()
		{
			// The new instance runs Reset, and setting the pen and brush properties raises their
			// rebuild flags. The render context, font list, LineFlag and Dirty are not copied, so
			// Canvas must be set on the clone before its pen is read.
			GraphicsState g = new GraphicsState();
			g.BrushColor = BrushColor;
			g.m_backColor = m_backColor;
			g.highlightColor = highlightColor;
			g.highlightRevBkColor = highlightRevBkColor;
			g.revBkColor = revBkColor;
			g.ClipEnabled = ClipEnabled;
			g.m_font = CurrentFont;
			g.m_fontIndex = m_fontIndex;
			g.PenColor = PenColor;
			g.PenStyle = PenStyle;
			g.PenWidth = PenWidth;
			g.TextAlignment = TextAlignment;
			g.m_spacing = m_spacing;
			g.VerticalAlignment = VerticalAlignment;
			// The clone gets its own stack, so a push or pop on one state does not change the
			// other's saved clips.
			g.m_clipStack = (Stack)m_clipStack.Clone();
			g.m_clip = m_clip;
			g.m_hasClip = m_hasClip;
			g.m_dotsPerInchX = m_dotsPerInchX;
			g.m_dotsPerInchY = m_dotsPerInchY;
			g.m_scale = m_scale;
			g.contextTag = contextTag;
			g.sectionType = sectionType;
			g.contextName = contextName;
			g.controlType = controlType;
			g.OffsetX = OffsetX;
			g.OffsetY = OffsetY;

			return g;
		}
		
		
		/// <summary>
		/// The index is always stored, but the font changes only when the index falls inside the
		/// font list. An index out of range leaves the previous font in place.
		/// </summary>
		public void SetFont(short fontIndex)
		{
			if (m_fontIndex != fontIndex)
				m_fontIndex = fontIndex;
			if(m_fonts != null && fontIndex < m_fonts.Count && fontIndex > -1)
				m_font = m_fonts[(int) fontIndex] as Font;
		}

		public float OffsetX
		{
			get { return m_offsetX; }
			set { m_offsetX = value; }
		}
		public float OffsetY
		{
			get { return m_offsetY; }
			set { m_offsetY = value; }
		}
		public int Spacing
		{
			// The getter returns the stored value divided by 10 and negated, so setting 30 reads
			// back -3.
			get { return -((int)m_spacing / 10); }
			set { m_spacing = (uint)value; }
		}
		public DataDynamics.ActiveReports.TextAlignment TextAlignment
		{
			get { return m_alignment; }
			set { m_alignment = value; }
		}
		public DataDynamics.ActiveReports.VerticalTextAlignment VerticalAlignment
		{
			get { return m_vAlignment; }
			set { m_vAlignment = value; }
		}
		public Color BrushColor
		{
			get { return m_backColor; }
			set
			{
				m_backColor = value;
				// The inverse is taken per RGB channel with full alpha, so (255,255,255) becomes
				// (0,0,0).
				revBkColor = Color.FromArgb(255 - m_backColor.R, 255 - m_backColor.G, 255 - m_backColor.B);
				bCreateBackBrush = true;
			}
		}
		public Color PenColor
		{
			get { return m_foreColor; }
			set
			{
				m_foreColor = value;
				bCreatePen = true;
			}
		}
		public Pen CurrentPen
		{
			get
			{
				if (bCreatePen)
				{
					// The width is scaled to the device, so width 2 at DpiY 144 gives 2 and at 288
					// gives 4. This throws if no Canvas has been set.
					m_penPen = new Pen(m_foreColor, m_penWidth * renderContext.DpiY / 144f);
					if (m_penPen != null)
						m_penPen.DashStyle = m_dashStyle;
					bCreatePen = false;
				}
				return m_penPen;
			}
		}
		public Brush CurrentBrush
		{
			get
			{
				if (bCreateBackBrush)
				{
					m_backBrush = new SolidBrush(m_backColor);
					bCreateBackBrush = false;
				}
				return m_backBrush;
			}
		}
		public bool ClipEnabled
		{
			get { return m_clipEnabled; }
			set { m_clipEnabled = value; }
		}
		public Graphics Canvas
		{
			// This requires a render context, because reading it after the value was set to null
			// dereferences null.
			get { return renderContext.Graphics; }
			set
			{
				if (value == null)
					renderContext = null;
				else
					renderContext = new DataDynamics.ActiveReports.TextContext(value);
			}
		}
		public DataDynamics.ActiveReports.Document.PenStyles PenStyle
		{
			get { return m_penStyle; }
			set
			{
				// Only a real change raises the rebuild flag. Transparent leaves the previous dash
				// style in place.
				if (m_penStyle != value)
				{
					m_penStyle = value;
					bCreatePen = true;

					switch (m_penStyle)
					{
						case DataDynamics.ActiveReports.Document.PenStyles.Dash:
							m_solidPen = false;
							m_dashStyle = DashStyle.Dash;
							return;
						case DataDynamics.ActiveReports.Document.PenStyles.DashDot:
							m_solidPen = false;
							m_dashStyle = DashStyle.DashDot;
							return;
						case DataDynamics.ActiveReports.Document.PenStyles.DashDotDot:
							m_solidPen = false;
							m_dashStyle = DashStyle.DashDotDot;
							return;
						case DataDynamics.ActiveReports.Document.PenStyles.Dot:
							m_solidPen = false;
							m_dashStyle = DashStyle.Dot;
							return;
						case DataDynamics.ActiveReports.Document.PenStyles.Solid:
							m_solidPen = false;
							m_dashStyle = DashStyle.Solid;
							return;
						case DataDynamics.ActiveReports.Document.PenStyles.Transparent:
							m_solidPen = true;
							return;
					}
				}
			}
		}
		public bool Dashed
		{
			get { return m_solidPen; }
		}
		public short PenWidth
		{
			get { return m_penWidth; }
			set
			{
				m_penWidth = value;
				bCreatePen = true;
			}
		}
		public Font CurrentFont
		{
			get { return m_font; }
		}
		public void Reset()
		{
			// Reset builds the pen directly with the raw width and no DPI scaling. It does not
			// change the rebuild flags or the clip stack.
			m_foreColor = Color.FromArgb(0, 0, 0);
			m_backColor = Color.FromArgb(255, 255, 255);
			m_fontIndex = -1;
			m_backBrush = new SolidBrush(m_backColor);

			m_penWidth = 1;
			m_penPen = new Pen(m_foreColor, m_penWidth);
			highlightColor = Color.Empty;
			highlightRevBkColor = Color.Empty;
			Dirty = false;
			m_spacing = 0;

			m_alignment = DataDynamics.ActiveReports.TextAlignment.Left;
			m_vAlignment = DataDynamics.ActiveReports.VerticalTextAlignment.Top;
			m_clip = RectangleF.Empty;
			m_hasClip = false;
			m_penStyle = DataDynamics.ActiveReports.Document.PenStyles.Solid;
			m_dashStyle = DashStyle.Solid;
			m_solidPen = false;
			m_clipEnabled = false;

			m_offsetX = 0;
			m_offsetY = 0;
		}
		public int FontIndex
		{
			get { return m_fontIndex; }
		}
		public bool LineFlag
		{
			get { return m_lineFlag; }
			set { m_lineFlag = value; }
		}

		
		private IList m_fonts;
		private Color highlightColor;
		private Color highlightRevBkColor;
		private Color revBkColor;
		private Brush m_backBrush;
		private Pen m_penPen;
		private float m_dotsPerInchX;
		private float m_dotsPerInchY;
		private float m_scale;
		public DataDynamics.ActiveReports.TextContext renderContext;

		private int m_fontIndex = -1;
		private Font m_font = SystemInformation.MenuFont;
		private bool m_lineFlag = false;
		private uint m_spacing = 0;
		public bool Dirty = false;

		private DataDynamics.ActiveReports.TextAlignment m_alignment = DataDynamics.ActiveReports.TextAlignment.Left;
		private DataDynamics.ActiveReports.VerticalTextAlignment m_vAlignment = DataDynamics.ActiveReports.VerticalTextAlignment.Top;
		private Color m_foreColor = Color.FromArgb(0, 0, 0);
		private Color m_backColor = Color.FromArgb(255, 255, 255);
				
		private bool bCreateBackBrush = true;
		private bool m_clipEnabled = false;
		private DataDynamics.ActiveReports.Document.PenStyles m_penStyle = DataDynamics.ActiveReports.Document.PenStyles.Solid;
		private DashStyle m_dashStyle = DashStyle.Solid;
		private short m_penWidth = 1;
		private bool m_solidPen = false;
		private bool bCreatePen = true;
		private Stack m_clipStack = new Stack();
		private RectangleF m_clip = RectangleF.Empty;
		private bool m_hasClip = false;
		internal string contextTag = null;
		internal DataDynamics.ActiveReports.SectionType sectionType = DataDynamics.ActiveReports.SectionType.Detail;
		internal string contextName = null;
		internal DataDynamics.ActiveReports.Document.ControlType controlType = DataDynamics.ActiveReports.Document.ControlType.None;

		private float m_offsetX = 0f;
		private float m_offsetY = 0f;
	}
}
