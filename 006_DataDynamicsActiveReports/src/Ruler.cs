namespace DataDynamics.ActiveReports
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using ActiveReports.Design;

	/// <summary>
	/// Base ruler control that paints the themed background; subclasses draw ticks, highlight and
	/// selection on top.
	/// </summary>
	internal class Ruler : Control
	{
		#region Fields
		/// <summary>
		/// Horizontal screen resolution.
		/// </summary>
		protected float DpiX;
		/// <summary>
		/// Vertical screen resolution.
		/// </summary>
		protected float DpiY;
		/// <summary>
		/// Ruler margin.
		/// </summary>
		protected float MarginValue;
		/// <summary>
		/// Raised while a range is swept along the ruler so the view can draw and apply the
		/// selection.
		/// </summary>
		internal RulerSelectionHandler SelectionChanged;
		protected GuideCollection Ticks = new GuideCollection();
		/// <summary>
		/// Major tick interval.
		/// </summary>
		protected int MajorTickEvery = 8;
		/// <summary>
		/// Medium tick interval.
		/// </summary>
		protected int MediumTickEvery = 4;
		/// <summary>
		/// Minor tick interval.
		/// </summary>
		protected int MinorTickEvery = 1;
		/// <summary>
		/// Designates whether highlight is drawn or not.
		/// </summary>
		protected bool HighlightingValue = false;
		/// <summary>
		/// Current highlight index.
		/// </summary>
		protected int HighlightIndex = -1;
		/// <summary>
		/// Start position of the highlight.
		/// </summary>
		protected float HighlightStart = 0;
		/// <summary>
		/// End position of the highlight.
		/// </summary>
		protected float HighlightEnd = 0;
		/// <summary>
		/// Origin of the ruler.
		/// </summary>
		protected float OriginValue = 0;
		/// <summary>
		/// Zoom factor.
		/// </summary>
		protected float ZoomValue = 1;
		/// <summary>
		/// Scrolling offset.
		/// </summary>
		protected float ScrollOffsetValue = 0;

		protected Units UnitsValue = Units.Inches;
		protected Color BackgroundColor = SystemColors.Control;
		protected Color AccentColor = SystemColors.AppWorkspace;
		protected Color HighlightColor = SystemColors.ControlLightLight;
		protected Color BorderColor = SystemColors.Control;
		protected Toolbar.ColorTheme ThemeValue = Toolbar.ColorTheme.Normal;

		#endregion

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public Ruler()
		{
			// Double buffering with user painting avoids flicker while the ruler repaints on every
			// scroll and zoom change.
			SetStyle(ControlStyles.AllPaintingInWmPaint |
				ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.DoubleBuffer, true);

			//reset background color
			BackColor = SystemColors.Control;
			// A small fixed font keeps tick labels inside the narrow ruler strip.
			Font = new Font("Tahoma", 7);
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Sets and returns the color theme of the ruler.
		/// </summary>
		[DefaultValue(typeof(Toolbar.ColorTheme), "Normal")]
		public Toolbar.ColorTheme Theme
		{
			get { return ThemeValue; }
			set
			{
				// Recomputing colors and repainting only on a real change avoids needless
				// invalidation.
				if (ThemeValue != value)
				{
					ThemeValue = value;

					switch (ThemeValue)
					{
						case Toolbar.ColorTheme.Normal:
							BackgroundColor = SystemColors.Control;
							AccentColor = SystemColors.AppWorkspace;
							HighlightColor = SystemColors.ControlLightLight;
							BorderColor = SystemColors.Control;
							break;
						case Toolbar.ColorTheme.Office2007:
							// Office2007 lightens the caption color three times for a pale
							// background, and once plus one lighter step for the accent.
							BackgroundColor = ControlPaint.LightLight(SystemColors.ActiveCaption);
							BackgroundColor = ControlPaint.LightLight(BackgroundColor);
							BackgroundColor = ControlPaint.LightLight(BackgroundColor);
							AccentColor = ControlPaint.LightLight(SystemColors.ActiveCaption);
							AccentColor = ControlPaint.Light(AccentColor);
							HighlightColor = SystemColors.ControlLightLight;
							BorderColor = SystemColors.Control;
							break;
					}
					Invalidate();
				}
			}
		}

		#region SetHighlight
		/// <summary>
		/// Sets the section that has to be highlighted
		/// </summary>
		/// <param name="highlightIndex"></param>
		/// <param name="start"></param>
		/// <param name="end"></param>
		public void SetHighlight(int highlightIndex, float start, float end)
		{
			HighlightStart = start;
			HighlightEnd = end;
			HighlightIndex = highlightIndex;
			// The highlight is only drawn on the next paint, so the control is invalidated here.
			Invalidate();
		}
		/// <summary>
		/// Clears the highlight
		/// </summary>
		public void ClearHighlight()
		{
			// An index of -1 means no highlight; start and end are left as they were.
			HighlightIndex = -1;
			Invalidate();
		}

		#endregion

		#region Highlighting
		/// <summary>
		/// Sets and gets whether highlight is drawn.
		/// </summary>
		public bool Highlighting
		{
			get { return HighlightingValue; }
			set { HighlightingValue = value; }
		}
		#endregion

		#region Units
		/// <summary>
		/// Sets and gets the ruler units.
		/// </summary>
		public Units Units
		{
			get { return UnitsValue; }
			set
			{
				UnitsValue = value;
				// Tick intervals depend on the unit: centimeters split 4/2/1, inches 8/4/1; units
				// not listed keep the previous intervals.
				switch(UnitsValue)
				{
					case Units.Centimeters:
						MajorTickEvery = 4;
						MediumTickEvery = 2;
						MinorTickEvery = 1;
						break;
					case Units.Inches:
						MajorTickEvery = 8;
						MediumTickEvery = 4;
						MinorTickEvery = 1;
						break;
					case Units.Document:
						MajorTickEvery = 8;
						MediumTickEvery = 4;
						MinorTickEvery = 300;
						break;
					case Units.Pixels:
						MajorTickEvery = 8;
						MediumTickEvery = 4;
						// DpiX is only read in OnPaint, so before the first paint this minor
						// interval is zero.
						MinorTickEvery = (int)DpiX;
						break;
				}
				Invalidate();
			}
		}
		#endregion

		#region Margin
		/// <summary>
		/// Sets and gets the ruler margin.
		/// </summary>
		public new float Margin
		{
			// Hides Control.Margin with a float in ruler units; the base padding is not affected.
			get { return MarginValue; }
			set { MarginValue = value; }
		}
		#endregion

		#region Origin
		/// <summary>
		/// Sets and gets the ruler origin.
		/// </summary>
		public float Origin
		{
			get { return OriginValue; }
			set { OriginValue = value; }
		}
		#endregion

		#region ScrollOffset
		/// <summary>
		/// Sets and gets the scroll offset.
		/// </summary>
		public float ScrollOffset
		{
			get { return ScrollOffsetValue; }
			// Setters on origin, offset and zoom do not repaint; callers invalidate after changing
			// them.
			set { ScrollOffsetValue = value; }
		}
		#endregion

		#region Zoom
		/// <summary>
		/// Sets and gets the zoom factor.
		/// </summary>
		public float Zoom
		{
			get { return ZoomValue; }
			set { ZoomValue = value; }
		}
		#endregion

		#endregion

		#region Methods

		/// <summary>
		/// Converts inches to horizontal screen pixels.
		/// </summary>
		/// <param name="inches">inches</param>
		/// <returns>pixels</returns>
		protected float ToHorizontalPixels(float inches)
		{
			// Uses the resolution cached at the last paint, so the result is zero before the first
			// paint.
			return DpiX * inches;
		}

		/// <summary>
		/// Converts inches to vertical screen pixels.
		/// </summary>
		/// <param name="inches">inches</param>
		/// <returns>pixels</returns>
		protected float ToVerticalPixels(float inches)
		{
			return DpiY * inches;
		}

		#endregion

		#region OnPaint
		/// <summary>
		/// The OnPaint method fills the ruler's background
		/// </summary>
		/// <param name="pe">PaintEventArgs provides the graphics
		/// object on which the ruler is drawn</param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
			Graphics g = pe.Graphics;

			// Get screen resolution
			DpiX = (int)g.DpiX;
			DpiY = (int)g.DpiY;

			//Paint our custome brush first
			SolidBrush br = new SolidBrush(BackgroundColor);
			// Background is filled before subclasses draw, so their marks land on top.
			g.FillRectangle(br, ClientRectangle);
			br.Dispose();
		}
		#endregion
	}
}
