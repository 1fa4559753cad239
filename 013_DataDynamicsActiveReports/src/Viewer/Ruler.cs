/*
 * Provides the base ruler control and the argument type for ruler selection events. Ruler keeps
 * the state that derived rulers read directly: DPI captured on each paint, tick and label
 * settings, zoom, scroll position, band sizes and theme colours. Its own painting only refreshes
 * DPI and fills the background, so a derived OnPaint must call it first. Before the first paint
 * both DPI fields are zero, and every inch-to-pixel conversion returns 0.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Toolbar;

namespace DataDynamics.ActiveReports.Viewer
{
	#region RulerSelectionEventArgs

	/// <summary>
	/// Holds the selection rectangle before and after a change, plus the index of the band it
	/// belongs to; none of these can be changed after construction.
	/// </summary>
	internal class RulerSelectionEventArgs : EventArgs
	{
		private Rectangle m_CurrentSelection;
		private Rectangle m_NewSelection;
		private int m_Band;

		public Rectangle CurrentBounds 
		{
			get
			{
				return m_CurrentSelection;
			}
		}

		public Rectangle NewBounds 
		{
			get 
			{
				return m_NewSelection;
			}
		}

		public int BandIndex
		{
			get
			{
				return m_Band;
			}
		}

		public RulerSelectionEventArgs(Rectangle rcCurrent, Rectangle rcNew, int band)
		{
			m_CurrentSelection = rcCurrent;
			m_NewSelection = rcNew;
			m_Band = band;
		}
	}

	#endregion

    internal class Ruler : System.Windows.Forms.Control
    {
        #region Data Member

        /// <summary>
        /// Number of pixels per logical inch along the screen width.
        /// </summary>
        protected float DotsPerInchX;

        /// <summary>
        /// Number of pixels per logical inch along the screen height.
        /// </summary>
        protected float DotsPerInchY;

        /// <summary>
        /// An extra vertical offset, exposed as TopOffset, which BandRuler adds only in its no-band
        /// hit test.
        /// </summary>
        protected float ContentOffset;

        internal RulerSelectionEventHandler Helper;

        protected RulerGuideCollection State = new RulerGuideCollection();

        /// <summary>
        /// TicksPerUnit is the number of spaces in one unit, MajorTickInterval is the tick number
        /// drawn long, and UnitsPerLabel is what each unit label adds; the defaults match Inches.
        /// </summary>
        protected int TicksPerUnit = 8;
        
        protected int MajorTickInterval = 4;
        
        protected int UnitsPerLabel = 1;

        /// <summary>
        /// When true, each band's Start is used as its body length; when false, its End.
        /// </summary>
        protected bool UsePreviewSize = false;

        /// <summary>
        /// Index of the band drawn with a highlight; -1 matches no band.
        /// </summary>
        protected int SelectedBandIndex = -1;

        protected float HighlightOffset = 0f;  
        protected float HighlightHeight = 0f;
        protected float HighlightWidth = 0f;
        /// <summary>
        /// Body size in inches used when there are no bands.
        /// </summary>
        protected float DefaultBandSize = 0f;  
        protected float Zoom = 1f;

        /// <summary>
        /// Pixels the content is scrolled by; painting subtracts it, and hit testing adds it to the
        /// mouse point.
        /// </summary>
        protected float ScrollPosition = 0f;  

        protected Units CurrentUnits = Units.Inches;
        
        protected System.Drawing.Color RulerBackground = SystemColors.Control;
        protected System.Drawing.Color EmptyBandColor = SystemColors.AppWorkspace;
        protected System.Drawing.Color BandColor = SystemColors.ControlLightLight;
        protected System.Drawing.Color TickColor = SystemColors.Control;

        protected ColorTheme CurrentTheme = ColorTheme.Normal;

        #endregion

        #region Constructor

        /// <summary>
        /// Double buffering with user painting avoids flicker, and ResizeRedraw repaints the whole
        /// control on every resize. Scale labels are drawn in this font.
        /// </summary>
        public Ruler() : base()
        {
            SetStyle(
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer |
                ControlStyles.ResizeRedraw |
                ControlStyles.UserPaint, true);

            this.BackColor = SystemColors.Control;
            this.Font = new Font("Tahoma", 7.0f);
        }

        #endregion

        #region Apperance

        public Units MeasurementUnits
        {
            get
            {
                return CurrentUnits;
            }
            set
            {
                CurrentUnits = value;
                switch (CurrentUnits)
                {
                    case Units.Centimeters:
                        TicksPerUnit = 4;
                        MajorTickInterval = 2;
                        UnitsPerLabel = 1;
                        break;
                    case Units.Inches:
                        TicksPerUnit = 8;
                        MajorTickInterval = 4;
                        UnitsPerLabel = 1;
                        break;
                    case Units.Document:
                        TicksPerUnit = 8;
                        MajorTickInterval = 4;
                        UnitsPerLabel = 300;
                        break;
                    case Units.Pixels:
                        TicksPerUnit = 8;
                        MajorTickInterval = 4;
                        // Reads the DPI from the last paint; set before any paint this gives a
                        // label step of zero until OnPaint refreshes it.
                        UnitsPerLabel = (int)DotsPerInchX;
                        break;
                }
                // repaint the control.
                Invalidate();
            }
        }

        [DefaultValue(typeof(ColorTheme), "Normal")]
        public ColorTheme Theme
        {
            get
            {
                return CurrentTheme;
            }
            set
            {
                // Setting the current theme again returns without repainting; a value not handled
                // below changes only CurrentTheme.
                if (CurrentTheme == value)
                    return;

                CurrentTheme = value;

                switch (CurrentTheme)
                {
                    case ColorTheme.Normal:
                        RulerBackground = SystemColors.Control;
                        EmptyBandColor = SystemColors.AppWorkspace;
                        BandColor = SystemColors.ControlLightLight;
                        TickColor = SystemColors.Control;
                        break;
                    case ColorTheme.SystemTheme:
                        // Three LightLight passes lighten the active caption colour step by step
                        // for the background; the empty band colour gets one LightLight pass and
                        // one Light pass.
                        RulerBackground = System.Windows.Forms.ControlPaint.LightLight(SystemColors.ActiveCaption);
                        RulerBackground = System.Windows.Forms.ControlPaint.LightLight(RulerBackground);
                        RulerBackground = System.Windows.Forms.ControlPaint.LightLight(RulerBackground);
                        EmptyBandColor = System.Windows.Forms.ControlPaint.LightLight(SystemColors.ActiveCaption);
                        EmptyBandColor = System.Windows.Forms.ControlPaint.Light(EmptyBandColor);
                        BandColor = SystemColors.ControlLightLight;
                        TickColor = SystemColors.Control;
                        break;
                }
                Invalidate();
            }
        }


        #endregion

        #region Properties

        /// <summary>
        /// These setters do not repaint; call Invalidate after changing the offset, band size,
        /// scroll or zoom.
        /// </summary>
        public float TopOffset
        {
            get
            {
                return ContentOffset;
            }
            set
            {
                ContentOffset = value;
            }
        }

        public float BandSize
        {
            get
            {
                return DefaultBandSize;
            }
            set
            {
                DefaultBandSize = value;
            }
        }

        public float ScrollOffset
        {
            get
            {
                return ScrollPosition;
            }
            set
            {
                ScrollPosition = value;
            }
        }

        public float ZoomFactor
        {
            get
            {
                return Zoom;
            }
            set
            {
                Zoom = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Multiplies inches by the DPI from the last paint; for example, 0.5 at 96 DPI gives 48.
        /// </summary>
        protected float ToHorizontalPixels(float inches)
        {
            return (float)(DotsPerInchX * inches);
        }

        protected float ToVerticalPixels(float inches)
        {
            return (float)(DotsPerInchY * inches);
        }

        #endregion

        #region Overrides

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            // prepare variables
            Graphics g = pe.Graphics;

            // DPI is cut to whole numbers. While units are Pixels, the label step follows the
            // horizontal DPI.
            DotsPerInchX = (int)g.DpiX;
            DotsPerInchY = (int)g.DpiY;
            if (CurrentUnits == Units.Pixels)
                UnitsPerLabel = (int)DotsPerInchX;

            SolidBrush bWhite = new SolidBrush(RulerBackground);
            g.FillRectangle(bWhite, this.ClientRectangle);
            bWhite.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose (disposing);
        }
        #endregion
    }
}
