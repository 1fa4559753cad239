/*
 * Hosts a report's design surface between a left band ruler and a top ruler and keeps the three in
 * step. Scroll, wheel and resize events from the surface copy its scroll position into the rulers'
 * offsets, and the Zoom and Theme setters push one value to all three controls. Ruler drags draw
 * reversible feedback on screen: a band edge drag ends by writing the section's new Height, and a
 * ruler range drag ends by replacing the designer selection with the components inside the range.
 * The band fields hold this drag state between events and are reset to empty when a drag ends.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace DataDynamics.ActiveReports.Design
{
	using System.ComponentModel.Design;

	[ToolboxItem(false)]
	internal class ReportDesignerView : System.Windows.Forms.UserControl
	{
		private ReportDesigner m_rd = null;
		private float m_zoom = 1;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Screen-coordinate ends of the line or frame being dragged, shared by band sizing and
		/// both ruler selections; Point.Empty means not yet set.
		/// </summary>
		private Point m_bandStart = Point.Empty;
		private Point m_bandEnd = Point.Empty;
		/// <summary>
		/// True while a reversible line or frame is on screen; drawing the same shape again erases
		/// it, so each redraw first undraws when this is set.
		/// </summary>
		private bool m_bandInverted = false;
		/// <summary>
		/// Last screen point seen during a band edge drag; Point.Empty means no drag has started.
		/// </summary>
		private Point m_bandTracker = Point.Empty;

		private DataDynamics.ActiveReports.BandRuler m_vruler = null;
		private DataDynamics.ActiveReports.HorizontalRuler m_hruler = null;
		private DesignSurface m_ds = null;
		private ActiveReport3 m_ar = null;
		private System.ComponentModel.Design.IDesignerHost m_host;
		private ISelectionService m_ss;
		IReportDesigner m_idesigner;
		System.Windows.Forms.Design.IUIService m_uiService;
		System.ComponentModel.Design.InheritanceService m_inheritanceService;

		/// <summary>
		/// Looked up from the designer host on first use and cached once found; OnClick and
		/// OnDoubleClick forward to it.
		/// </summary>
		private IReportDesigner DesignerService
		{
			get
			{
				if (m_idesigner == null)
					m_idesigner = ((System.IServiceProvider) m_host).GetService(typeof(IReportDesigner)) as IReportDesigner;
				return m_idesigner;
			}
		}

		/// <summary>
		/// Fetched lazily like DesignerService; when present it blocks resizing of sections whose
		/// inheritance level is anything but NotInherited.
		/// </summary>
		internal System.ComponentModel.Design.InheritanceService Inheritance
		{
			get
			{
				if (m_inheritanceService == null)
					m_inheritanceService = ((System.IServiceProvider) m_host).GetService(typeof(System.ComponentModel.Design.InheritanceService)) as InheritanceService;
				return m_inheritanceService; 
			}
		}

		/// <summary>
		/// Height property descriptor, fetched from the first section resized and reused for later
		/// sections.
		/// </summary>
		PropertyDescriptor pd;

		/// <summary>
		/// Builds the rulers and surface inside one SuspendLayout block, then loads settings; ruler
		/// units are set after LoadSettings so RulerUnits holds the loaded value (0 gives inches,
		/// anything else centimeters). The designer host comes from the designed component's site,
		/// and a ColorTheme style from the UI service, if present, sets both rulers' theme.
		/// </summary>
		public ReportDesignerView(ReportDesigner reportDesigner)
		{
			m_rd = reportDesigner;
			//Code for creating designview
			InitializeComponent();

			// rulers
			SuspendLayout();
			m_vruler = new DataDynamics.ActiveReports.BandRuler();
			m_vruler.Size = new Size(22, 22);
			m_vruler.Origin = 11;
			m_vruler.HeaderMargin = 0;
			m_vruler.FooterMargin = 1;
			m_vruler.TopPadding = 0;
			m_vruler.BottomPadding = 0;
			m_vruler.Dock = DockStyle.Left;
			// Ruler events drive band resizing and ruler selection; each handler attached here is
			// detached in Dispose.
			m_vruler.SizeBand += new SectionEventHandler(sizeBand);
			m_vruler.BandSizeEnd += new ReportEventHandler(sizeBandEnd);
			m_vruler.SelectionChanged += new RulerSelectionHandler(m_vruler_SelectionChanging);
			m_vruler.TabIndex = 0;

			m_hruler = new DataDynamics.ActiveReports.HorizontalRuler();
			m_hruler.Size = new Size(22, 22);
			m_hruler.Margin = 22;
			m_hruler.Origin = 6.5f;
			m_hruler.LeadingSpace = 0;
			m_hruler.TrailingSpace = 1;
			m_hruler.LeftMargin = 0;
			m_hruler.RightMargin = 0;
			m_hruler.Dock = DockStyle.Top;
			m_hruler.CornerHit += new CornerHitEventHandler(m_hruler_CornerHit);
			m_hruler.SelectionChanged += new RulerSelectionHandler(m_hruler_SelectionChanging);
			m_hruler.LeftMargin = 0;
			m_hruler.TabIndex = 1;

			m_ds = new DesignSurface();
			m_ds.Location = new System.Drawing.Point(22, 22);
			m_ds.Size = new System.Drawing.Size(100, 100);
			m_ds.Dock = DockStyle.Fill;
			TabIndex = 2;
			m_ds.VertScrollValueChanged +=new ScrollEventHandler(ds_VertScrollValueChanged);
			m_ds.HorzScrollValueChanged +=new ScrollEventHandler(m_ds_HorzScrollValueChanged);
			m_ds.MouseWheel +=new MouseEventHandler(m_ds_MouseWheel);
			m_ds.SizeChanged += new EventHandler(m_ds_SizeChanged);
			Controls.AddRange(new Control[] { m_ds, m_vruler, m_hruler });
			ResumeLayout();
			Resources.DesignerSettings.LoadSettings(this);

			m_vruler.MeasureUnits = m_hruler.Units = (Resources.DesignerSettings.RulerUnits == 0 ? ActiveReports.Units.Inches : ActiveReports.Units.Centimeters);

			m_host = (IDesignerHost) m_rd.Component.Site.GetService(typeof(IDesignerHost));
			if (m_host != null)
				m_ds.DesignerHost = m_host;

			m_uiService = (System.Windows.Forms.Design.IUIService)m_host.GetService(typeof(System.Windows.Forms.Design.IUIService));
			if(m_uiService != null && m_uiService.Styles.Contains("ColorTheme"))
				m_hruler.Theme = m_vruler.Theme = (Toolbar.ColorTheme)m_uiService.Styles["ColorTheme"];
			m_ss = (ISelectionService) m_host.GetService(typeof(ISelectionService));
			// Settings changes update units, grid and selection; this handler is detached in
			// Dispose.
			Resources.DesignerSettings.PropertyChanged += new PropertyChangedEventHandler(Default_PropertyChanged);
		}

		/// <summary>
		/// Detaches the handlers attached in the constructor before disposing the child controls;
		/// removing a freshly created delegate works because delegates compare by target and
		/// method.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && !IsDisposed)
			{
				if( components != null )
				{
					components.Dispose();
					components = null;
				}				
				m_vruler.SizeBand -= new SectionEventHandler(sizeBand);
				m_vruler.BandSizeEnd -= new ReportEventHandler(sizeBandEnd);
				m_hruler.CornerHit -= new CornerHitEventHandler(m_hruler_CornerHit);
				m_hruler.SelectionChanged -= new RulerSelectionHandler(m_hruler_SelectionChanging);
				m_vruler.SelectionChanged -= new RulerSelectionHandler(m_vruler_SelectionChanging);
				m_ds.VertScrollValueChanged -=new ScrollEventHandler(ds_VertScrollValueChanged);
				m_ds.HorzScrollValueChanged -=new ScrollEventHandler(m_ds_HorzScrollValueChanged);
				m_ds.MouseWheel -=new MouseEventHandler(m_ds_MouseWheel);
				m_ds.SizeChanged -= new EventHandler(m_ds_SizeChanged);
				Resources.DesignerSettings.PropertyChanged -= new PropertyChangedEventHandler(Default_PropertyChanged);
				if(m_ds != null)
				{
					((System.ComponentModel.Component)m_ds).Dispose();
					m_ds = null;
				}
				if(m_vruler != null)
				{
					((System.ComponentModel.Component)m_vruler).Dispose();
					m_vruler = null;
				}
				if(m_hruler != null)
				{
					((System.ComponentModel.Component)m_hruler).Dispose();
					m_hruler = null;
				}
			}
			base.Dispose( disposing );
		}
	
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// ReportDesignerView
			// 
			Name = "ReportDesignerView";
			Size = new System.Drawing.Size(616, 480);

		}
		#endregion

		/// <summary>
		/// The value is kept in m_zoom because sizeBandEnd divides ruler band lengths by it to get
		/// section heights.
		/// </summary>
		internal float Zoom
		{
			set
			{
				m_zoom = value;
				m_hruler.Zoom = m_zoom;
				m_vruler.Zoom = m_zoom;
				m_ds.Zoom = m_zoom;
			}
		}

		internal Toolbar.ColorTheme Theme
		{
			set
			{
				m_ds.ColorTheme = m_hruler.Theme = m_vruler.Theme = value;
			}
		}

		#region ActivePrinciple
		/// <summary>
		/// The report shown on the design surface.
		/// </summary>
		public ActiveReport3 Report
		{
			get { return m_ar; }
			// Only a changed report is pushed to the surface; the top ruler's trailing space then
			// takes the page's right margin.
			set 
			{
				if (m_ar != value)
				{
					m_ar = value;
					m_ds.ActiveReport = m_ar;
					VerticalRuler.TrailingSpace = m_ar.PageSettings.Margins.Right;
				}
			}
		}
		#endregion

		/// <summary>
		/// Returns the left band ruler, m_vruler.
		/// </summary>
		internal DataDynamics.ActiveReports.BandRuler HorizontalRuler
		{
			get
			{
				return m_vruler;
			}
		}

		/// <summary>
		/// Returns the top ruler, m_hruler.
		/// </summary>
		internal DataDynamics.ActiveReports.HorizontalRuler VerticalRuler
		{
			get
			{
				return m_hruler;
			}
		}

		internal DesignSurface Surface
		{
			get
			{
				return m_ds;
			}
		}

		#region Designer Synchronization Rulers, .....
		#region VertScrolling
		/// <summary>
		/// AutoScrollPosition is negative when scrolled, so negating it gives a positive ruler
		/// offset: scrolled down 120 pixels gives Y = -120 and ScrollOffset = 120.
		/// </summary>
		private void ds_VertScrollValueChanged(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			DesignSurface ds = sender as DesignSurface;
			m_vruler.ScrollOffset = -(ds.AutoScrollPosition.Y);
			m_vruler.Invalidate();
		}
		#endregion

		#region HorzScrolling
		private void m_ds_HorzScrollValueChanged(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			DesignSurface ds = sender as DesignSurface;
			m_hruler.ScrollOffset = - ds.AutoScrollPosition.X;
			m_hruler.Invalidate();
		}
		#endregion

		/// <summary>
		/// Wheel scrolling is mirrored to the vertical band ruler only.
		/// </summary>
		private void m_ds_MouseWheel(object sender, MouseEventArgs e)
		{
			m_vruler.ScrollOffset = - m_ds.AutoScrollPosition.Y;
			m_vruler.Invalidate();
		}

		#region Resizing Sections
		/// <summary>
		/// With SizeToFit the section at BandIndex, if in range, non-null and not inherited, is
		/// sized to fit. Otherwise this tracks an edge drag: the first event loads the line ends
		/// from the surface and records the screen point, and each later event moves both ends by
		/// the vertical mouse delta and redraws the line.
		/// </summary>
		private void sizeBand(object sender, BandHitEventArgs e)
		{
			if (e.SizeToFit)
			{
				if (e.BandIndex >= 0 && e.BandIndex < m_ar.Sections.Count)
				{
					Section section = m_ar.Sections[e.BandIndex];
					if (section == null)
						return;
					if (this.Inheritance != null && this.Inheritance.GetInheritanceAttribute(section).InheritanceLevel != InheritanceLevel.NotInherited)
						return;
					section.SizeToFit();
				}
			}
			else
			{
				if (e.BandIndex != -1)
				{
					if (this.Inheritance != null)
					{
						// The drag path checks the section at BandIndex - 1, the same section
						// sizeBandEnd later resizes.
						Section section = m_ar.Sections[e.BandIndex -1];
						if (this.Inheritance.GetInheritanceAttribute(section).InheritanceLevel != InheritanceLevel.NotInherited)
							return;
					}
					// First event of a drag only records the starting point; nothing is drawn yet.
					if (m_bandTracker == Point.Empty)
					{
						// Line ends are fetched from the surface only if either is still empty.
						if (m_bandStart == Point.Empty || m_bandEnd == Point.Empty)
							m_ds.GetBandPosInformation(e.BandIndex, e.HitOffset, ref m_bandStart, ref m_bandEnd);
						m_bandTracker = e.ScreenPoint;
					}
					else
					{
						// Example: tracker (100,200) and new point (100,215) give ptDiff.Y = 15;
						// the old line is erased, both ends move down 15 and the line is drawn at
						// its new place.
						if (m_bandTracker != e.ScreenPoint)
						{
							Point ptDiff = Point.Empty;
							ptDiff.X = e.ScreenPoint.X - m_bandTracker.X;
							ptDiff.Y = e.ScreenPoint.Y - m_bandTracker.Y;
							if (m_bandInverted)
							{
								System.Windows.Forms.ControlPaint.DrawReversibleLine(m_bandStart, m_bandEnd, this.BackColor);
								m_bandInverted = false;
							}
							m_bandStart.Offset(0, ptDiff.Y);
							m_bandEnd.Offset(0, ptDiff.Y);
							System.Windows.Forms.ControlPaint.DrawReversibleLine( m_bandStart, m_bandEnd, this.BackColor );
							
							m_ds.m_ruler.HorizontalRuler.Invalidate();
							m_bandInverted = true;
							m_bandTracker = e.ScreenPoint;
						}
					}
				}
			}
		}

		/// <summary>
		/// A double click sizes the section at BandIndex to fit, as sizeBand does. Otherwise this
		/// ends an edge drag: it erases the feedback line, clears the drag state, then turns the
		/// ruler band's length into the height of the section at BandIndex - 1.
		/// </summary>
		private void sizeBandEnd(object sender, BandSizeEndEventArgs e)
		{
			if (e.DoubleClick)
			{
				if (e.BandIndex >= 0 && e.BandIndex < m_ar.Sections.Count)
				{
					Section section = m_ar.Sections[e.BandIndex];
					if (section == null)
						return;
					if (this.Inheritance != null && this.Inheritance.GetInheritanceAttribute(section).InheritanceLevel != InheritanceLevel.NotInherited)
						return;
					section.SizeToFit();
				}
			}
			else
			{
				// Undraw the previous line
				if (m_bandInverted)
				{
					System.Windows.Forms.ControlPaint.DrawReversibleLine( m_bandStart, m_bandEnd, this.BackColor );
					m_bandInverted = false;
				}
				// Drag state is cleared before the early returns below so the next drag starts
				// fresh.
				m_bandTracker = Point.Empty;
				m_bandStart = Point.Empty;
				m_bandEnd = Point.Empty;

				if (m_ar == null)
					return;

				DataDynamics.ActiveReports.BandRuler ruler = sender as DataDynamics.ActiveReports.BandRuler;
				if (ruler == null)
					return;

				BandInfo rb = ruler.Bands[e.BandIndex - 1];
				if (rb == null)
					return;

				Section sec = m_ar.Sections[e.BandIndex - 1];
				if (sec == null)
					return;

				if (this.Inheritance != null && this.Inheritance.GetInheritanceAttribute(sec).InheritanceLevel != InheritanceLevel.NotInherited)
					return;

				if (pd == null)
					pd = TypeDescriptor.GetProperties(sec)["Height"];

				if (pd == null)
					return;

				// Ruler lengths are in zoomed pixels: a length of 150 at zoom 1.5 gives a height
				// of 100.
				float val = rb.Length / m_zoom;
				if (sec.Height != val)
					pd.SetValue(sec, val);

				// If the section's height still differs after the set, the ruler band is resized
				// to the height the section holds.
				if (sec.Height != val)
					rb.Length = (float)sec.Height * m_zoom;
			
				// Re-syncs the band ruler with the surface's scroll position and repaints it with
				// the new lengths.
				int offset = m_ds.AutoScrollPosition.Y;
				if (m_vruler.ScrollOffset != -(offset))
					m_vruler.ScrollOffset = -(offset);
				m_vruler.Invalidate();
			}
		}
		#endregion

		#region Rulers

		/// <summary>
		/// Runs a selection drag on the band ruler in three phases: a zero-height current rect
		/// starts it, an empty new rect ends it, and anything else is a drag step.
		/// </summary>
		private void m_vruler_SelectionChanging(object sender, RulerSelectionEventArgs e)
		{
			// Start: Y comes from the new rect and the X span from the band's position on the
			// surface, so the frame covers the band's full width.
			if (e.CurrentRect.Height == 0)
			{
				Point start = Point.Empty;
				Point end = Point.Empty;
				m_ds.GetBandPosInformation(e.Band, 0, ref start, ref end);
				m_bandStart = e.NewRect.Location;
				m_bandStart.X = start.X;
				m_bandEnd.X = end.X;
				return;
			}

			// End: erases the frame, converts the screen rect to the band's design control
			// coordinates, replaces the selection with the components found there, then clears the
			// drag state.
			if (e.NewRect == Rectangle.Empty)
			{
				if (m_bandInverted) DrawVerticalSelector(m_bandStart, m_bandEnd);
				SectionHeader rb = m_ds.Bands[e.Band] as SectionHeader;
				Rectangle rc = Rectangle.Empty;
				rc.X = Math.Min(m_bandStart.X, m_bandEnd.X);
				rc.Y = Math.Min(m_bandStart.Y, m_bandEnd.Y);
				rc.Width = Math.Abs(m_bandEnd.X - m_bandStart.X);
				rc.Height  = Math.Abs(m_bandEnd.Y - m_bandStart.Y);

				rc = rb.DesignControl.RectangleToClient(rc);
				object[] ctrls = rb.DesignControl.FindComponents(rc);

				m_ss.SetSelectedComponents(ctrls, SelectionTypes.Replace);
				m_bandInverted = false;
				m_bandTracker = Point.Empty;
				m_bandStart = Point.Empty;
				m_bandEnd = Point.Empty;
				return;
			}

			if (m_bandInverted)
			{
				DrawVerticalSelector(m_bandStart, m_bandEnd);
				m_bandInverted = false;
			}

			// If only the top edge moved the drag is going upward, so the end follows the top;
			// otherwise it follows the bottom.
			if (e.NewRect.Bottom == e.CurrentRect.Bottom)
			{
				if (e.NewRect.Top != e.CurrentRect.Top)
					m_bandEnd.Y = e.NewRect.Top;
				else
					m_bandEnd.Y = e.NewRect.Bottom;
			}
			else
				m_bandEnd.Y = e.NewRect.Bottom;

			DrawVerticalSelector(m_bandStart, m_bandEnd);
			m_bandInverted = true;
		}

		/// <summary>
		/// Same three phases as the band ruler, but along X, with the frame spanning the surface's
		/// height.
		/// </summary>
		private void m_hruler_SelectionChanging(object sender, RulerSelectionEventArgs e)
		{
			if (e.CurrentRect.Width == 0)
			{
				// Example: a scroll height of 900, minus a 17-pixel scroll bar, is 883, then
				// capped to a client height of 500.
				Rectangle rc = new Rectangle(Point.Empty, m_ds.AutoScrollMinSize);
				rc.Height -= SystemInformation.HorizontalScrollBarHeight;
				// restrict height to the client area
				rc.Height = Math.Min(rc.Height, m_ds.ClientRectangle.Height );
				rc = m_ds.RectangleToScreen(rc);
				m_bandStart = e.NewRect.Location;
				m_bandStart.Y = rc.Y;
				m_bandEnd.Y = rc.Bottom;
				return;
			}

			if (e.NewRect == Rectangle.Empty)
			{
				if (m_bandInverted)
					DrawVerticalSelector(m_bandStart, m_bandEnd);

				Rectangle rc = Rectangle.Empty;
				rc.X = Math.Min(m_bandStart.X, m_bandEnd.X);
				rc.Y = Math.Min(m_bandStart.Y, m_bandEnd.Y);
				rc.Width = Math.Abs(m_bandEnd.X - m_bandStart.X);
				rc.Height  = Math.Abs(m_bandEnd.Y - m_bandStart.Y);

				ArrayList selComps = new ArrayList();
				ArrayList bands = m_ds.Bands;
				// The screen rect is converted once, against the first band's control, and its X
				// range is reused for every band; each band contributes components over its full
				// height.
				for (int i = 0, count = bands.Count;i<count;i++)
				{
					SectionHeader rb = bands[i] as SectionHeader;
					if (i == 0)
					{
						rc = rb.DesignControl.RectangleToClient(rc);
						rc.Y = 0;
					}
					rc.Height = rb.DesignControl.Height;
					object[] ctrls = rb.DesignControl.FindComponents(rc);
					selComps.AddRange(ctrls);
				}

				object[] selected = new object[selComps.Count];
				selComps.CopyTo(selected, 0);
				m_ss.SetSelectedComponents(selected, SelectionTypes.Replace);
				m_bandInverted = false;
				m_bandTracker = Point.Empty;
				m_bandStart = Point.Empty;
				m_bandEnd = Point.Empty;
				return;
			}

			// Undraw the previous line
			if (m_bandInverted)
			{
				DrawVerticalSelector(m_bandStart, m_bandEnd);
				m_bandInverted = false;
			}
			// Same rule as the band ruler: the end follows the left edge when only that edge
			// moved.
			if (e.NewRect.Right == e.CurrentRect.Right)
			{
				if (e.NewRect.Left != e.CurrentRect.Left)
					m_bandEnd.X = e.NewRect.Left;
				else
					m_bandEnd.X = e.NewRect.Right;
			}
			else
				m_bandEnd.X = e.NewRect.Right;

			DrawVerticalSelector(m_bandStart, m_bandEnd);
			m_bandInverted = true;
		}

		/// <summary>
		/// Normalizes the two points into a rectangle, so start (50,10) and end (20,40) give X 20,
		/// Y 10, width 30, height 30, and draws it as a dashed reversible frame; a second call with
		/// the same points erases it.
		/// </summary>
		private void DrawVerticalSelector(Point start, Point end)
		{
			Rectangle rc = Rectangle.Empty;
			rc.X = Math.Min(start.X, end.X);
			rc.Y = Math.Min(start.Y, end.Y);
			rc.Width = Math.Abs(end.X - start.X);
			rc.Height  = Math.Abs(end.Y - start.Y);
			ControlPaint.DrawReversibleFrame(rc, this.BackColor, FrameStyle.Dashed);
		}
		#endregion

		/// <summary>
		/// Resizing can change the scroll position; each ruler is updated and repainted only when
		/// its offset differs.
		/// </summary>
		private void m_ds_SizeChanged(object sender, EventArgs e)
		{
			if (m_hruler.ScrollOffset != -m_ds.AutoScrollPosition.X)
			{
				m_hruler.ScrollOffset = - m_ds.AutoScrollPosition.X;
				m_hruler.Invalidate();
			}

			if (m_vruler.ScrollOffset != -m_ds.AutoScrollPosition.Y)
			{
				m_vruler.ScrollOffset = -m_ds.AutoScrollPosition.Y;
				m_vruler.Invalidate();
			}

		}

		/// <summary>
		/// A click on the ruler corner makes the surface select all of its contents, then gives the
		/// selection service the report component.
		/// </summary>
		private void m_hruler_CornerHit(object sender, EventArgs e)
		{
			m_ds.SelectAll();
			m_ds.Invalidate();
			m_ss.SetSelectedComponents(new IComponent[] {m_rd.Component}, SelectionTypes.Replace);
		}

		/// <summary>
		/// DesignUnits reselects the report, RulerUnits switches both rulers between inches and
		/// centimeters, and the grid settings refresh the surface.
		/// </summary>
		private void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "DesignUnits":
					{
						if (m_ss != null)
							m_ss.SetSelectedComponents(new object[] {m_ar}, SelectionTypes.Replace);
						return;
					}
				case "RulerUnits":
					{
						m_vruler.MeasureUnits = m_hruler.Units = (Resources.DesignerSettings.RulerUnits == 0 ? ActiveReports.Units.Inches : ActiveReports.Units.Centimeters);
						if (m_ds != null)
							m_ds.Refresh();
						break;
					}
				case "DrawGrid":
					{
						if (m_rd != null)
							m_rd.UpdateGridCheck();
						if (m_ds != null)
							m_ds.Refresh();
						break;
					}
				case "GridX":
				case "GridY":
					{
						if (m_ds != null)
							m_ds.Refresh();
						break;
					}
			}
		}
		#endregion


		#region Handle double click on control
		/// <summary>
		/// Click and double click on the view are forwarded to the report designer service when one
		/// is available.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (DesignerService != null)
				DesignerService.OnCallClick(this, e);
		}
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if (DesignerService != null)
				DesignerService.OnCallDoubleClick(this, e);
		}
		#endregion
	}
}
