/*
 * Holds the current drawing state used while rendering: colors, pen and brush settings, text
 * layout options and the active font, all kept in one RenderState value. RenderContext exposes
 * that state through properties and builds GDI+ Pen and Brush objects lazily. Setters that change
 * a color, pen style or width mark the matching tool dirty, and the next Pen or Brush read creates
 * a fresh object. Fonts are chosen by index into the fonts list, and Reset restores the defaults
 * while keeping the printing flag and setting the clip of the current Graphics. When not printing,
 * a Graphics must be assigned before Pen is read, because the pen width then uses the surface
 * zoom.
 */
namespace DataDynamics.ActiveReports.Document
{
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
	using System.ComponentModel;

	//--------------------------------------------------------------------
	//                              RenderContext
	//--------------------------------------------------------------------

	
    internal struct RenderState
    {
        /// <summary>
        /// True while output goes to a printer. It changes the pen width scale and is the one field
        /// that survives Reset.
        /// </summary>
        public bool IsPrinting;
        public bool vertical;
        public Color ForeColor;
        public Color BackColor;
        /// <summary>
        /// Index into RenderContext.fonts of the font in use. It is -1 by default, so the first
        /// SetFont call with any index other than -1 loads a font.
        /// </summary>
        public int FontIndex;
        /// <summary>
        /// Line width before the scaling applied by the Pen getter; 1 by default.
        /// </summary>
        public short PenWidth;
        public Color AltForeColor;
        public Color AltBackColor;
        public bool HasClip;
        /// <summary>
        /// Text rotation in tenths of a degree, as read by TextAngle.
        /// </summary>
        public uint RotationTenths;
        public TextAlignment textAlign;
        public bool rightToLeft;
        public VerticalTextAlignment verticalAlign;
        public bool IsBackTransparent;
        public bool IsPenTransparent;
        public Font font;
        public PenStyles PenStyle;
        public System.Drawing.Drawing2D.DashStyle DashStyle;
        /// <summary>
        /// Set when a pen or brush input changes. The Pen and Brush getters rebuild their cached
        /// object only while the flag is set, and then clear it.
        /// </summary>
        public bool PenDirty;
        public bool BrushDirty;
        public float CharSpacing;
        public float lineSpacing;
        public bool wordWrap;
        public bool verticalFlow;

        /// <summary>
        /// Returns a new copy of the defaults on each read, and since RenderState is a struct,
        /// changing one copy does not affect another. Both dirty flags start true, so the first Pen
        /// and Brush reads create their objects.
        /// </summary>
        public static RenderState Default
        {
            get
            {
                RenderState ti;

                ti.vertical = false;
                ti.IsPrinting = false;
                ti.ForeColor = Color.Empty;
                ti.BackColor = Color.Empty;
                ti.FontIndex = -1;
                ti.PenWidth = 1;
                ti.AltForeColor = Color.Empty;
                ti.AltBackColor = Color.Empty;
                ti.HasClip = false;
                ti.RotationTenths = 0;
                ti.textAlign = TextAlignment.Left;
                ti.rightToLeft = false;
                ti.verticalAlign = VerticalTextAlignment.Top;
                ti.IsBackTransparent = false;
                ti.IsPenTransparent = false;
                // The default font is the system menu font, not the Arial 8 that
                // RenderContext.Font substitutes only when this field is null.
                ti.font = SystemInformation.MenuFont;
                ti.PenStyle = PenStyles.Solid;
                ti.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

                ti.PenDirty = true;
                ti.BrushDirty = true;
                ti.CharSpacing = 0.0f;
                ti.lineSpacing = 0.0f;
                ti.wordWrap = true;
                ti.verticalFlow = false;

                return ti;
            }
        }

    }


	public class RenderContext
	{
		//--------------------------------------------------------------------
		//                              Members
		//--------------------------------------------------------------------

        public IList fonts;
        /// <summary>
        /// Starts from the defaults; Reset replaces the whole value.
        /// </summary>
        internal RenderState state = RenderState.Default;
        public PointF origin = PointF.Empty;
        private Brush    m_br;
        private Pen      m_pen;
        /// <summary>
        /// Wraps the current Graphics. It is created by the Graphics setter and is null until then.
        /// </summary>
        internal RenderSurface surface;
        public Stack stkClipRegions;

		private const float m_nFactor = 100f;

		//--------------------------------------------------------------------
		//                              Public API
		//--------------------------------------------------------------------

        internal RenderContext()
        {
            // The clip-region stack starts empty.
            stkClipRegions = new Stack();
            this.origin = PointF.Empty;
        }

		// rendering properties (list is similar to ReportingStruct)


        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public float CharacterSpacing
        {
            get { return state.CharSpacing; }
            set
            {
                state.CharSpacing = value;
            }
        }


        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public float LineSpacing
        {
            get { return state.lineSpacing; }
            set
            {
                state.lineSpacing = value;
            }
        }


        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public int TextAngle
        {
            // Converts stored tenths of a degree to whole degrees with the sign flipped.
            // RotationTenths 900 reads as -90, and integer division drops the remainder, so 905
            // also reads as -90.
            get { return -((int)state.RotationTenths) / 10; }
            set
            {
                state.RotationTenths = (uint)value;
            }
        }


        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public TextAlignment TextAlignment
        {
            get { return state.textAlign; }
            set
            {
                state.textAlign = value;
            }
        }


        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public bool RightToLeft
        {
            get { return state.rightToLeft; }
            set
            {
                state.rightToLeft = value;
            }
        }


        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public VerticalTextAlignment VerticalTextAlignment
        {
            get { return state.verticalAlign; }
            set
            {
                state.verticalAlign = value;
            }
        }


        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public bool VerticalText
        {
            get { return state.vertical; }
            set
            {
                state.vertical = value;
            }
        }


        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public Color BackColor
        {
            get
            {
                // An empty color reads as White and is written back into state. The brush flag is
                // left alone because Brush reads BackColor itself when it rebuilds.
                if (state.BackColor.IsEmpty)
                    state.BackColor = Color.White;

                return state.BackColor;
            }
            set
            {
                // Only a real change marks the brush dirty, so setting the same color again keeps
                // the cached brush.
                if (state.BackColor != value)
                {
                    state.BackColor = value;
                    state.BrushDirty = true;
                }
            }
        }


        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public Color ForeColor
        {
            get
            {
                // An empty color reads as Black and is written back into state, the same way as
                // BackColor.
                if (state.ForeColor.IsEmpty)
                    state.ForeColor = Color.Black;

                return state.ForeColor;
            }
            set
            {
                // ForeColor feeds the pen, so a change marks the pen dirty.
                if (state.ForeColor != value)
                {
                    state.ForeColor = value;
                    state.PenDirty = true;
                }
            }
        }

        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public System.Drawing.Pen Pen
        {
            get
            {
                if (state.PenDirty)
                {
                    // The width is PenWidth times 100 when printing, or times the surface zoom
                    // otherwise, divided by 144. A width of 1 while printing gives 100/144, about
                    // 0.69, and with a zoom of 144 it gives 1.0. When not printing, surface must
                    // already be set.
                    m_pen = new System.Drawing.Pen(
                        ForeColor,
                        state.PenWidth * (this.Printing ? 100.0f : this.surface.ViewerRtpZoom) / 144);
                    if (m_pen != null)
                        m_pen.DashStyle = state.DashStyle;
                    state.PenDirty = false;
                }
                return m_pen;
            }
        }


        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public System.Drawing.Brush Brush
        {
            get
            {
                if (state.BrushDirty)
                {
                    // Built from BackColor, so an unset background gives a white brush.
                    m_br = new SolidBrush(this.BackColor);
                    state.BrushDirty = false;
                }
                return m_br;
            }
        }


        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public bool BackStyleTransparent 
        {
            get
            {
                return state.IsBackTransparent;
            }
            set
            {
                state.IsBackTransparent = value;
            }
        }


        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public System.Drawing.Graphics Graphics
        {
            get
            {
                return surface.m_pGraphics;
            }
            set
            {
                // Each assignment wraps the Graphics in a new RenderSurface. The getter returns
                // the Graphics held by the current surface, so a surface must exist before it is
                // read.
                surface = new RenderSurface(value);
            }
        }

        
        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public PenStyles PenStyle
        {
            get
            {
                return state.PenStyle;
            }
            set
            {
                // Assigning the current style is ignored, which leaves the cached pen and dash
                // style as they are.
                if (state.PenStyle != value)
                {
                    state.PenStyle = value;
                    state.PenDirty = true;
                    // Each visible style clears the transparent flag and sets its matching dash
                    // style. A value matching no case changes only the style and the dirty flag.
                    switch (state.PenStyle)
                    {
                        case PenStyles.Dash:
                            state.IsPenTransparent = false;
                            state.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                            break;
                        case PenStyles.DashDot:
                            state.IsPenTransparent = false;
                            state.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
                            break;
                        case PenStyles.DashDotDot:
                            state.IsPenTransparent = false;
                            state.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                            break;
                        case PenStyles.Dot:
                            state.IsPenTransparent = false;
                            state.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                            break;
                        case PenStyles.Solid:
                            state.IsPenTransparent = false;
                            state.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                            break;
                        // Transparent only sets the flag, and DashStyle keeps whatever the
                        // previous style set.
                        case PenStyles.Transparent:
                            state.IsPenTransparent = true;
                            break;
                    }
                }
            }
        }


        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public bool PenStyleTransparent
        {
            get {
                return this.state.IsPenTransparent;
            }
        }


        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public short PenThickness
        {
            get { return state.PenWidth; }
            // Any assignment marks the pen dirty, even when the width is unchanged.
            set { state.PenWidth = value; state.PenDirty = true; }
        }


        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public Font Font
        {
            get { 
                // Creates Arial 8 only when no font is set. Default state holds the menu font, so
                // this applies after SetBaseFont(null) or a null entry taken from the fonts list.
                if (state.font == null)
                    state.font = new Font("Arial", 8);
                return state.font;
            }
        }

        /// <summary>
        /// Sets the font directly without changing FontIndex. A later SetFont with the current
        /// index is then skipped as unchanged and leaves this font in place.
        /// </summary>
        internal void SetBaseFont(Font theFont)
        {
            state.font = theFont;
        }


        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public int CurrentFontIndex { get { return state.FontIndex; } }


        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public void SetFont(int fontIndex)
        {
            // Repeating the current index does nothing. When fonts is null, only the index is
            // recorded and the current font is kept; otherwise the list entry at that index
            // becomes the font.
            if (state.FontIndex != fontIndex)
            {
                state.FontIndex = fontIndex;
                if (this.fonts != null)
                    state.font = (Font)this.fonts[state.FontIndex];
            }
        }


        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public bool Printing
        {
            get { return state.IsPrinting; }
            set
            {
                state.IsPrinting = value;
            }
        }

        //************************************************************************
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public void Reset(Region clipRegion)
        {
            // Only the printing flag is carried over. Font, colors, FontIndex and pen settings all
            // return to RenderState.Default, and both dirty flags become set again.
            bool fIsPrinting = this.state.IsPrinting;

            this.state = RenderState.Default;

            this.state.IsPrinting = fIsPrinting;

            // The clip is applied only when a surface with a Graphics exists: a given region
            // becomes the clip, and null clears it.
            if ((surface != null) && surface.m_pGraphics != null)
            {
                if (clipRegion != null)
                    surface.m_pGraphics.Clip = clipRegion;
                else
                    surface.m_pGraphics.ResetClip();
            }
        }

        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public void Reset()
        {
            // Same as Reset with no region, which clears any clip on the current Graphics.
            Reset(null);
        }
	}
}
