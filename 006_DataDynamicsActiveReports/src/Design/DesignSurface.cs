/*
 * Shows a report's sections on one scrollable canvas. Each section gets a header strip that this
 * control paints itself, a child SectionDesignControl placed just below it, and a band in the
 * horizontal ruler, all three stored at the same index. RebuildSections, LayoutSections and
 * RelayoutFrom stack these bands top to bottom by adding up a y position, so sectionHeaders,
 * Controls and the ruler bands must stay in step whenever one of them changes. Keyboard, mouse,
 * drag-and-drop and scroll messages become moves, resizes, new components or menu commands, and
 * most are also passed on to the IReportDesigner hub when one exists. Component change
 * notifications drive undo records, hub vetoes on layout changes, and relayout. DesignerHost must
 * be assigned, and the surface placed inside a ReportDesignerView, before Report is set.
 */
using System;
using System.Data ;
using System.Drawing ;
using System.ComponentModel ;
using System.ComponentModel.Design ;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections;
using System.Reflection;

using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using DataDynamics.ActiveReports ;
using DataDynamics.ActiveReports.Design ;
using DataDynamics.ActiveReports.Toolbar ;
using DataDynamics.ActiveReports.Design.Dialogs;
using Microsoft.Win32;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// ToolboxItem(false) keeps this control out of the toolbox. The section headers are drawn by
	/// this control, while each section's content lives in a child control.
	/// </summary>
	[ ToolboxItem(false) ]
	internal class DesignSurface : DesignPanelBase
	{
		/// <summary>
		/// Message numbers that WndProc compares with m.Msg after base handling. The two scroll
		/// messages are raised again as the public scroll events below, and the third opens the
		/// section context menu.
		/// </summary>
		private const int HORZ_SCROLLED = 276 ;
		private const int VERT_SCROLLED = 277 ;
		private const int CONTEXT_MENU = 123 ;

		#region Constructor / Dispose
		/// <summary>
		/// Starts with no report, no bands and zoom 1. Bands are created only when Report is
		/// assigned.
		/// </summary>
		public DesignSurface()
		{
			colorTheme = default( ColorTheme ) ;
			showLicenseNotice = false ;

			sections = new ArrayList() ;
			
			zoom = 1f ;
			sectionHeaders = new ArrayList() ;
			activeSection = null ;
			printWidth = 0f ;
			totalHeight = 0f ;
			sizingBounds = Rectangle.Empty ;
			sizingHeight = true;
			sizingIndex = 0 ;
			sizingTop = 0 ;
			
			components = null ;
			
			InitializeComponent();
			
			// Double buffering together with AllPaintingInWmPaint and UserPaint lets OnPaint draw
			// every header without the background being erased first. ResizeRedraw repaints the
			// whole surface after each resize.
			SetStyle( ControlStyles.DoubleBuffer|
				ControlStyles.AllPaintingInWmPaint|
				ControlStyles.ResizeRedraw|
				ControlStyles.UserPaint|
				ControlStyles.Selectable|
				ControlStyles.UserMouse,
				true );
			
			BackColor = SystemColors.AppWorkspace ;
			// The scrollable extent comes from AutoScrollMinSize, which every layout method sets
			// from the total band height and the print width.
			AutoScroll = true ; 
			// This goes through the AllowDrop override below, which reports false when not on an
			// STA thread.
			AllowDrop = true ;
		}

		/// <summary>
		/// Removes the report and designer-service handlers before disposing, so no section, change
		/// or selection event reaches a surface that is being torn down.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if ( disposing && !IsDisposed )
			{
				if ( components != null )
				{
					components.Dispose();
					components = null ;
				}
				if ( report != null )
				{
					report.SectionAdded -= new SectionEventHandler( OnSectionAdded );
					report.SectionRemoved -= new SectionEventHandler( OnSectionRemoved );
				}
				componentChangeService.ComponentChanging -= new ComponentChangingEventHandler(OnComponentChanging) ;		
				componentChangeService.ComponentChanged -= new ComponentChangedEventHandler( OnComponentChanged ) ;
				componentChangeService.ComponentRename -= new ComponentRenameEventHandler( OnComponentRename ) ;

				if ( selectionService != null )
				{
					selectionService.SelectionChanged -= new EventHandler ( OnSelectionChanged ) ;
				}
				if ( Controls != null )
				{	
					int c =Controls.Count; 
					// Children are disposed from the last index down. A disposed control removes
					// itself from its parent's collection, which would shift the indices of a
					// forward loop.
					for ( int i = c - 1; i > -1; i -- )
					{
						((System.ComponentModel.Component)Controls[i]).Dispose() ;
					}
					Controls.Clear() ;
				}				
			}
			base.Dispose( disposing ) ;
		}
		#endregion

		private void InitializeComponent()
		{ 
			// 
			// DesignSurface
			// 
			this.Name = "DesignSurface";
			this.Size = new System.Drawing.Size(768, 472);
		}

		#region Variants

		private ReportDesigner reportDesigner ;
		private ISelectionService selectionService ;
		private IMenuCommandService menuCommandService ;
		private System.Windows.Forms.Design.IUIService uiService ;
		private IComponentChangeService componentChangeService ;
		private IDesignerHost designerHost ;
		/// <summary>
		/// The IReportDesigner hub. When it is present, most input events are forwarded to it, and
		/// it may veto layout changes, handle context menus and handle data source icon clicks.
		/// </summary>
		private IReportDesigner eventHub ;
		private System.ComponentModel.Design.InheritanceService inheritanceService ;
		private IPackageService packageService ;
		/// <summary>
		/// Set in OnDragEnter when the drag data carries a SelectionDragSession, that is, controls
		/// already on the report being dragged. Cleared on leave or drop.
		/// </summary>
		private SelectionDragSession dragSession ;
		/// <summary>
		/// Toolbox item being dragged onto the surface. It is non-null only between OnDragEnter and
		/// the matching leave or drop, and always together with dragFeedback.
		/// </summary>
		private System.Drawing.Design.ToolboxItem toolboxItem ;
		private RectangleDragFeedback dragFeedback ;
		private ActiveReport3 report ;
		/// <summary>
		/// Headers whose collapse handle or data source icon was pressed. While either is set,
		/// OnMouseMove starts no sizing, and OnMouseUp acts on them only if the release point still
		/// hits that handle or icon.
		/// </summary>
		private SectionHeader pressedHeader ;
		private SectionHeader pressedIconHeader ;
		/// <summary>
		/// Created on first use by OnMouseMove. Its MoveFinished event ends a sizing drag in
		/// OnSectionSizingFinished.
		/// </summary>
		private SectionSizing sectionSizing ;

		private ColorTheme colorTheme ;
		/// <summary>
		/// Set to the opposite of the hub's IsDesignMode and applied only to headers of Detail
		/// sections.
		/// </summary>
		private bool showLicenseNotice ;

		/// <summary>
		/// Copy of report.Sections kept in the same order. OnSectionRemoved uses it to check
		/// whether a removed section was being shown.
		/// </summary>
		private ArrayList sections ;

		private float zoom ;

		/// <summary>
		/// One SectionHeader per section in report order. Index i here matches Controls[i] and the
		/// i-th band in the horizontal ruler, so every method that inserts or removes one must do
		/// the same to the other two.
		/// </summary>
		private ArrayList sectionHeaders ;
		private DataDynamics.ActiveReports.Section activeSection ;

		/// <summary>
		/// Print width in pixels. RebuildSections stores it with zoom already applied, while
		/// LayoutSections, RelayoutFrom and OnSectionSizingFinished store it without zoom.
		/// </summary>
		private float printWidth ;
		/// <summary>
		/// Bottom of the last laid-out band in pixels with zoom applied. It bounds the right-edge
		/// sizing zone and the length of the width sizing line, and it places the bottom sizing
		/// zone.
		/// </summary>
		private float totalHeight ;

		/// <summary>
		/// Sizing state read by OnMouseMove and OnSectionSizingFinished. A non-empty sizingBounds
		/// means a sizing drag is under way. sizingHeight chooses section height over print width,
		/// sizingIndex names the header being sized, and sizingTop is used to bound the sizing
		/// line.
		/// </summary>
		private Rectangle sizingBounds ;
		
		private bool sizingHeight ;
		private int sizingIndex ;
		private int sizingTop ;

		private System.ComponentModel.Container components ;
		#endregion

		#region Property for internal use
		/// <summary>
		/// OLE drag and drop needs a single-threaded apartment, so on any other thread the getter
		/// reports false whatever value was set.
		/// </summary>
		public override bool AllowDrop 
		{
			get
			{
				if( System.Threading.Thread.CurrentThread.ApartmentState != System.Threading.ApartmentState.STA )
					return false;
				return base.AllowDrop ;
			}
			set
			{
				base.AllowDrop = value ;
			}
		}

		/// <summary>
		/// Null unless the parent is a ReportDesignerView. The band and ruler methods use it
		/// without checking, so they need that parent to be in place.
		/// </summary>
		internal ReportDesignerView DesignerView
		{
			get
			{
				return Parent as ReportDesignerView ;
			}
		}
		#endregion

		#region Design interfaces Property
		/// <summary>
		/// Looks up and caches the designer services from the host, and subscribes to selection and
		/// component change events; Dispose removes the same handlers. The IComponentChangeService
		/// is used without a null check, so the host must supply it. The license notice is turned
		/// on only when the hub reports it is not in design mode.
		/// </summary>
		internal IDesignerHost DesignerHost
		{
			set
			{
				designerHost = value ;
				selectionService = designerHost.GetService(typeof( ISelectionService )) as ISelectionService ;
				if( selectionService != null )
				{
					selectionService.SelectionChanged += new EventHandler(OnSelectionChanged);
				}
				componentChangeService = designerHost.GetService( typeof( IComponentChangeService ) ) as IComponentChangeService ;
				componentChangeService.ComponentChanging += new ComponentChangingEventHandler(OnComponentChanging) ;
				componentChangeService.ComponentChanged += new ComponentChangedEventHandler( OnComponentChanged ) ;
				componentChangeService.ComponentRename += new ComponentRenameEventHandler( OnComponentRename ) ;

				menuCommandService = designerHost.GetService( typeof(IMenuCommandService) ) as IMenuCommandService ;

				reportDesigner = designerHost.GetDesigner( designerHost.RootComponent ) as ReportDesigner ;
				uiService =designerHost.GetService( typeof ( System.Windows.Forms.Design.IUIService) ) as System.Windows.Forms.Design.IUIService ;
				
				eventHub = designerHost.GetService( typeof( IReportDesigner ) ) as IReportDesigner ;
				if ( eventHub != null)
					showLicenseNotice =!eventHub.IsDesignMode ;
			}
		}

		/// <summary>
		/// Repaints only when the theme actually changes. OnPaint and the layout methods apply the
		/// theme to each header again.
		/// </summary>
		internal DataDynamics.ActiveReports.Toolbar.ColorTheme ColorTheme
		{
			set
			{
				if ( colorTheme != value )
				{
					colorTheme = value ;
					Invalidate();
				}
			}

		}

		/// <summary>
		/// Looked up lazily and retried on each access while still null, so a hub registered after
		/// DesignerHost was set is still found.
		/// </summary>
		internal IReportDesigner EventHub
		{
			get
			{
				if ( eventHub == null && designerHost != null )
				{
					eventHub = designerHost.GetService( typeof( IReportDesigner ) ) as IReportDesigner ;
				}
				return eventHub ;
			}
		}

		/// <summary>
		/// Same lazy lookup as EventHub. A null result is treated by callers as "nothing is
		/// inherited", so every section stays editable.
		/// </summary>
		internal System.ComponentModel.Design.InheritanceService InheritanceHelper
		{
			get
			{
				if ( inheritanceService == null && designerHost != null )
				{
					inheritanceService = designerHost.GetService( typeof( System.ComponentModel.Design.InheritanceService ) ) as System.ComponentModel.Design.InheritanceService ;
				}
				return inheritanceService;
			}
		}
		/// <summary>
		/// Same lazy lookup as EventHub. Returns null until the host can supply an IPackageService.
		/// </summary>
		internal IPackageService PackageServices
		{
			get
			{
				if ( packageService == null && designerHost != null )
				{
					packageService = designerHost.GetService( typeof( IPackageService ) ) as IPackageService ;
				}
				return packageService ;
			}
		}
		#endregion

		#region Getting Hit Result
		/// <summary>
		/// Computes, in screen coordinates, a horizontal line at the top of a section's header,
		/// raised by hitOffset pixels. X runs from 0 to the zoomed print width plus the horizontal
		/// scroll offset. Y is the header top plus the vertical scroll offset. Both are clipped to
		/// the client size. Index -1 leaves the points untouched. Example: header top 100, scrolled
		/// 30 pixels down (offset -30), hitOffset 2 gives client y 68.
		/// </summary>
		internal void GetSectionScreenBounds( int sectionIndex, int hitOffset , ref Point startPoint , ref Point endPoint )
		{
			if ( sectionIndex == -1 )
				return ;
			SectionHeader  sectionInfo = sectionHeaders[ sectionIndex ] as SectionHeader  ;
			Rectangle rect = Rectangle.Round( sectionInfo.Bounds ) ;
			
			startPoint.X = 0 ;
			endPoint.X = Math.Min( (int)( printWidth * zoom ) + this.AutoScrollPosition.X , this.ClientRectangle.Width ) ;
			
			endPoint.Y = startPoint.Y = Math.Min( rect.Y + this.AutoScrollPosition.Y - hitOffset , this.ClientRectangle.Height);

			startPoint = this.PointToScreen( startPoint ) ;		
			endPoint = this.PointToScreen( endPoint ) ;		
		}
		#endregion

		
		#region Document Property
		/// <summary>
		/// Assigning a different report rebuilds every band first and then hooks SectionAdded and
		/// SectionRemoved, so later additions and removals are applied one band at a time.
		/// </summary>
		internal ActiveReport3 Report
		{
			get
			{
				return report ;
			}
			set
			{
				if ( report != value )
				{
					report = value ;
					RebuildSections( ) ; 
					report.SectionAdded += new SectionEventHandler( OnSectionAdded );
					report.SectionRemoved += new SectionEventHandler(OnSectionRemoved );
				}
			}
		}

		/// <summary>
		/// Every set, even to the same value, lays out all bands again through LayoutSections,
		/// which also scrolls back to the origin.
		/// </summary>
		internal float Zoom
		{
			get
			{
				return zoom ;
			}
			set
			{
				zoom = value ;
				LayoutSections();
			}
		}

		#endregion

		#region Functions

		/// <summary>
		/// Creates the header, design control and ruler band for a section, placing all three at
		/// the section's index in report.Sections. It then lays out again from the band above, so
		/// the new band takes its position from its neighbour.
		/// </summary>
		private void AddSectionBand( Section section )
		{
			SuspendLayout() ;

			SectionCollection scollection = report.Sections ;

			int index = scollection.IndexOf( section ) ;

			PointF pt = System.Drawing.PointF.Empty ;

			pt.X = 0 ;
			
			float h = (float)section.Height ;

			// A negative section height is treated as 0 everywhere a band is sized.
			if (h<0)h=0;

			// Ruler band whose thickness is the header height, 20 pixels times zoom. Its start and
			// length are recomputed by RelayoutFrom below.
			BandInfo posinfo = new BandInfo ( (int)(20f*zoom ),(pt.Y - 20)/Resources.DesignerSettings.DpiY*zoom  , h * zoom) ;

			DesignerView.HorizontalRuler.mfi.InsertBand( index , posinfo ) ;
			
			// Provisional header bounds at the origin. RelayoutFrom replaces the location and
			// width.
			RectangleF rect = new RectangleF( pt.Y, pt.X, printWidth , 20f  * zoom) ;

			SectionDesignControl control = new  SectionDesignControl( section , designerHost ) ;
				
			SectionHeader  si = new SectionHeader ( rect , section.Name , control ) ;
			
			si.Theme = colorTheme ;

			sectionHeaders.Insert( index, si );

			if ( section is Detail )
			{
				if ( EventHub != null )
				{
					si.ShowLicenseNotice = showLicenseNotice ;
					si.ShowIcon = EventHub.ShowToolbox ;
				}
				else
				{
					si.ShowIcon = true ;
				}
			}
			
			control.Location = Point.Round(pt) ;
			// Provisional size only. RelayoutFrom sets the zoomed width and height from the
			// section height.
			control.Size = new Size( (int)printWidth , (int)(h* Resources.DesignerSettings.DpiY)) ;
			Controls.Add( control );			
			// Moves the new control to its header's index, so Controls stays parallel to
			// sectionHeaders and RemoveSectionBand can find it by index.
			Controls.SetChildIndex( control , index );

			// Starting one band earlier makes RelayoutFrom use the previous header's existing
			// location as its origin. For index 0 it starts at the top.
			if ( index > 0 )
			{
				RelayoutFrom( index - 1 );
			}
			else
			{
				RelayoutFrom( 0 );
			}
		
			ResumeLayout( true );
		}

		/// <summary>
		/// Removes the ruler band, design control and header at sectionIndex, relying on the three
		/// lists sharing indices, then closes the gap by laying out again from the band above.
		/// </summary>
		private void RemoveSectionBand( Section section, int sectionIndex )
		{
			SuspendLayout() ;
			
			DesignerView.HorizontalRuler.mfi.RemoveAt( sectionIndex ) ;
			
			if ( Controls[sectionIndex] is SectionDesignControl)
			{
				((SectionDesignControl)Controls[sectionIndex]).Dispose() ;
			}

			sectionHeaders.RemoveAt( sectionIndex ) ;

			if ( sectionIndex > 0 )
			{
				RelayoutFrom( sectionIndex - 1 );
			}
			else if( sectionIndex == 0 && report != null && report.Sections.Count > 0 )
			{	
				RelayoutFrom( 0 );
			}
            
			ResumeLayout( true );
		}
		

		/// <summary>
		/// Throws away all headers, child controls and ruler bands, then recreates them from
		/// report.Sections, stacking each 20-times-zoom header above its section control. Report
		/// uses it when a new report is assigned. Example: with zoom 1.5 and two sections of 1 and
		/// 0.5 inch, the headers are 30 pixels high and the bodies are 1.5 and 0.75 times DpiY
		/// pixels.
		/// </summary>
		internal void RebuildSections()
		{
			SuspendLayout() ;

			DesignerView.HorizontalRuler.mfi.Clear( ) ;

			sections.Clear() ;
			foreach( Section section in report.Sections )
			{
				sections.Add( section ) ;
			}

			// Unlike the other layout methods, this stores printWidth with zoom already applied.
			printWidth = report.PrintWidth * Resources.DesignerSettings.DpiX * zoom ;

			DesignerView.VerticalRuler.mex = report.PrintWidth;

			float sectionHeight = 0 ;

			sectionHeaders.Clear() ;

			// Reverse order, because each disposed child leaves the collection.
			for ( int i = Controls.Count - 1; i > -1; i -- )
				((System.IDisposable)Controls[i]).Dispose();
			Controls.Clear() ;

			RectangleF rect = RectangleF.Empty;

			PointF pt =  (PointF) Point.Empty  ;

			pt.X = 0 ;

			SectionDesignControl control ;
									
			SectionHeader  si ;

			BandInfo posinfo ;

			foreach( Section section in report.Sections )
			{
				sectionHeight = section.Height* zoom ;
				if (sectionHeight<0)sectionHeight=0;

				// Band start is the current zoomed y minus 20, divided by DpiY and multiplied by
				// zoom. Band length is the zoomed section height.
				posinfo = new BandInfo( (int)(20f*zoom) , ( pt.Y - 20 )/Resources.DesignerSettings.DpiY*zoom  , sectionHeight ) ;
										
				DesignerView.HorizontalRuler.mfi.AddBand( posinfo ) ;
										
				rect.Location = pt ;
				rect.Height = 20f * zoom ;
				rect.Width = printWidth ;
				
				control = new SectionDesignControl( section, designerHost ) ;

				si = new SectionHeader ( rect , section.Name , control )  ;

				si.Theme = colorTheme ;

				sectionHeaders.Add( si );

				if ( section is Detail )
				{
					if ( EventHub != null )
					{
						si.ShowLicenseNotice = showLicenseNotice ;
						si.ShowIcon = EventHub.ShowToolbox ;
					}
					else
					{
						si.ShowIcon = true ;
					}
				}
										
				// pt.Y first moves past the header so the control sits directly below it, then
				// past the control's rounded height to reach the next header's top.
				pt.Y += rect.Height ;
				control.Location = Point.Round(pt) ;
				control.Size = new Size( (int)printWidth , (int)(sectionHeight* Resources.DesignerSettings.DpiY) ) ;
				// Each child copies the surface's AllowDrop, which is false when not on an STA
				// thread.
				control.AllowDrop = AllowDrop ;
				Controls.Add( control );
				control.Text = section.Name ;
				pt.Y += control.Height ;
			}

			// The scroll range covers the print width and the total height, plus the scroll bar
			// sizes, so the right edge and the last band can be scrolled fully into view.
			AutoScrollMinSize = new Size( (int) printWidth + SystemInformation.VerticalScrollBarWidth , (int) pt.Y + SystemInformation.HorizontalScrollBarHeight ) ;
				
			totalHeight = pt.Y ;

			ResumeLayout( true );
		}

		/// <summary>
		/// Lays out every band again from the top, as after a zoom change. The scroll position is
		/// reset to the origin first, so header bounds and child locations share coordinates
		/// without a scroll offset. Header height, width and location are all rebuilt here,
		/// starting at the first header's current y. The rulers are synced at the end.
		/// </summary>
		internal void LayoutSections()
		{
			if ( sectionHeaders.Count == 0 )
				return ;

			SuspendLayout() ;
			AutoScrollPosition = new Point( 0 , 0) ;
			//--------------------------------
			//控制Panel内所有Section的位置	
			//--------------------------------
			// Section posinfo集合
			BandInfoCollection posList = DesignerView.HorizontalRuler.mfi ;

			// 根据Zoom值和Report宽度重新定位
			printWidth = report. PrintWidth * Resources.DesignerSettings.DpiX ;
			// printWidth itself is stored without zoom here; w is the zoomed width applied to
			// headers and controls.
			float w = printWidth * zoom ;
			
			RectangleF boundForSC = RectangleF.Empty ;
			SectionHeader  sectionInfo = sectionHeaders[0] as SectionHeader ;		
			sectionInfo.Theme = colorTheme ;

			PointF pt =  sectionInfo.Bounds.Location ;				
			pt.X = 0  ;
			PointF ptS = pt ;
			// ptS holds the zoomed position that places each band. pt advances alongside it in
			// unzoomed units.
			ptS.X *= zoom ;
			
			float tsH;
			float h;
			float hS;

			// 设置Section位置和大小			
			for( int i = 0 , c = sectionHeaders.Count ; i < c ; i++ )
			{
				sectionInfo = sectionHeaders[i] as SectionHeader ;

				tsH = 20*zoom;
				boundForSC.Height = tsH;
				boundForSC.Width = w ;
				boundForSC.Location = ptS ;
				sectionInfo.Bounds = ( boundForSC ) ;
				
				h = (float)sectionInfo.DesignControl.Section.Height ;
				if (h<0)h=0;
				// Section height in inches becomes pixels through DpiY, then hS applies zoom.
				h *= Resources.DesignerSettings.DpiY;
				hS = h*zoom;

				// The ruler band's thickness is the header height, and DynamicLength is the band's
				// zoomed top divided by DpiY.
				posList[i].Thickness = (int)tsH ;
				posList[i].DynamicLength = ptS.Y / Resources.DesignerSettings.DpiY ;

				pt.Y += 20 ;
				ptS.Y += tsH ;
				
				if( sectionInfo.DesignControl.Section is Detail )
				{
					if ( EventHub != null )
					{
						sectionInfo.ShowLicenseNotice = showLicenseNotice ;
						sectionInfo.ShowIcon = EventHub.ShowToolbox ;
					}
					else
					{
						sectionInfo.ShowIcon = true ;
					}
				}
								
				sectionInfo.DesignControl.Zoom = zoom ;			
				sectionInfo.DesignControl.Location = Point.Round( ptS );
				sectionInfo.DesignControl.Width = (int)w ;
				sectionInfo.DesignControl.Height = (int)hS ;
				// A transparent section background is shown as white on its design control.
				sectionInfo.DesignControl.BackColor = ( sectionInfo.DesignControl.Section.BackColor != Color.Transparent ? sectionInfo.DesignControl.Section.BackColor : Color.White ) ;

				// While IsCollapsed is true, the design control is shown and its zoomed height is
				// added to the running y. Otherwise the control is hidden, adds nothing, and its
				// ruler band length is 0. Example: zoom 2 and a 1-inch section give hS of 2 times
				// DpiY pixels when shown and 0 when hidden.
				if ( sectionInfo.IsCollapsed )
				{
					pt.Y += h;
					ptS.Y += hS;
					sectionInfo.DesignControl.Visible = true ;
					posList[i].Length = hS / Resources.DesignerSettings.DpiY;					
				}
				else
				{
					sectionInfo.DesignControl.Visible = false ;
					posList[i].Length = 0 ;					
				}
			}	
			
			// totalHeight ends as the bottom of the last shown band and feeds the sizing zones in
			// OnMouseMove.
			AutoScrollMinSize = new Size( (int) w  + SystemInformation.VerticalScrollBarWidth , (int) ptS.Y + SystemInformation.HorizontalScrollBarHeight ) ;
			totalHeight = ptS.Y ;
			ResumeLayout( true );
			
			Invalidate(true) ;
			SyncRulers( );
		}

		/// <summary>
		/// Pushes the scroll offsets into the rulers. The horizontal ruler gets the vertical offset
		/// and the vertical ruler the horizontal one. Both are negated because AutoScrollPosition
		/// is negative once scrolled.
		/// </summary>
		internal void SyncRulers( )
		{
			DesignerView.HorizontalRuler.SuspendLayout() ;
  			DesignerView.HorizontalRuler.mey = -this.AutoScrollPosition.Y;
            DesignerView.HorizontalRuler.ResumeLayout( true ) ;
			DesignerView.HorizontalRuler.Invalidate() ;

			DesignerView.VerticalRuler.SuspendLayout() ;
			DesignerView.VerticalRuler.mey = -this.AutoScrollPosition.X;
 			DesignerView.VerticalRuler.ResumeLayout( true ) ;  
			DesignerView.VerticalRuler.Invalidate() ;
		}

		/// <summary>
		/// Repositions headers, design controls and ruler bands from sectionIndex to the end and
		/// leaves earlier bands untouched. The walk starts at the origin for index 0 and otherwise
		/// at that header's current location, so the headers above must already be correct. Header
		/// bounds stay in unscrolled coordinates, while child locations get AutoScrollPosition
		/// added because children sit in client coordinates. Out-of-range indices and an empty
		/// surface return without work.
		/// </summary>
		internal void RelayoutFrom( int sectionIndex )
		{
			if ( sectionHeaders.Count == 0 )
				return ;
			if ( sectionIndex >= sectionHeaders.Count )
				return ;
			
			SuspendLayout() ;

			// Section posinfo集合
			BandInfoCollection posList = DesignerView.HorizontalRuler.mfi ;

			// 根据Zoom值和Report宽度重新定位
			
			printWidth = report. PrintWidth * Resources.DesignerSettings.DpiX ;
			
			float w =  printWidth * zoom ;
			
			// The vertical ruler receives the print width in report units, not pixels.
			DesignerView.VerticalRuler.mex = report. PrintWidth;

			RectangleF boundForSC = RectangleF.Empty ;
			SectionHeader  sectionInfo = sectionHeaders[sectionIndex] as SectionHeader ;		
			sectionInfo.Theme = colorTheme ;

			// Index 0 always restarts at y 0, whatever the first header's stored location.
			PointF pt =  PointF.Empty ;	
			if ( sectionIndex != 0  )
			{
				pt = sectionInfo.Bounds.Location ;				
			}
			
			pt.X = 0  ;
			PointF ptS = pt ;
			ptS.X *= zoom ;
			
			float tsH ;
			float h;
			float hS;

			// 设置Section位置和大小			
			for( int i = sectionIndex , c = sectionHeaders.Count ; i < c ; i++ )
			{
				sectionInfo = sectionHeaders[i] as SectionHeader ;

				tsH = 20*zoom;
				// Keeps each header's existing height and resets only width and location. Header
				// heights for a new zoom come from LayoutSections or RebuildSections.
				boundForSC = sectionInfo.Bounds;
				boundForSC.Width = w ;
				boundForSC.Location = ptS ;

				sectionInfo.Bounds = ( boundForSC ) ;

				// Converted to pixels first, then clamped at 0, then zoomed.
				h = (float)sectionInfo.DesignControl.Section.Height * Resources.DesignerSettings.DpiY;
				if (h<0)h=0;
				hS = h*zoom;

				sectionInfo.DesignControl.Zoom = zoom ;			
				sectionInfo.DesignControl.Width = (int)w ;
				sectionInfo.DesignControl.Height = (int)hS ;

				posList[i].DynamicLength = ptS.Y / Resources.DesignerSettings.DpiY ;

				pt.Y += 20 ;
				ptS.Y += tsH ;

				// Children are positioned in client coordinates, so the scroll offset is applied
				// to the control location only, not to the header bounds.
				PointF realPt =ptS;
				realPt.X+=this.AutoScrollPosition.X;
				realPt.Y+=this.AutoScrollPosition.Y;
				
				if( sectionInfo.DesignControl.Section is Detail )
				{
					if ( EventHub != null )
					{
						sectionInfo.ShowLicenseNotice = showLicenseNotice ;
						sectionInfo.ShowIcon = EventHub.ShowToolbox ;
					}
					else
					{
						sectionInfo.ShowIcon = true ;
					}
				}
								
				sectionInfo.DesignControl.Location = Point.Round( realPt );

		
				sectionInfo.DesignControl.BackColor = ( sectionInfo.DesignControl.Section.BackColor != Color.Transparent ? sectionInfo.DesignControl.Section.BackColor : Color.White ) ;

				// Same shown/hidden rule as in LayoutSections: IsCollapsed true means the control
				// is visible and its height counts.
				if ( sectionInfo.IsCollapsed )		
				{
					pt.Y += h;
					ptS.Y += hS;
					sectionInfo.DesignControl.Visible = true ;
					posList[i].Length = hS / Resources.DesignerSettings.DpiY;					
				}
				else
				{
					sectionInfo.DesignControl.Visible = false ;
					posList[i].Length = 0 ;					
				}
				sectionInfo.DesignControl.Invalidate();
			}
						
			AutoScrollMinSize = new Size( (int) w  + SystemInformation.VerticalScrollBarWidth , (int) ptS.Y + SystemInformation.HorizontalScrollBarHeight ) ;
			totalHeight = ptS.Y ;
			ResumeLayout( true );
			Invalidate( ) ;

			// Same ruler update as SyncRulers, done inline after the layout is resumed.
			DesignerView.HorizontalRuler.SuspendLayout() ;
			DesignerView.HorizontalRuler.mey = -AutoScrollPosition.Y ;
			DesignerView.HorizontalRuler.ResumeLayout( true ) ;
			DesignerView.HorizontalRuler.Invalidate() ;

			DesignerView.VerticalRuler.SuspendLayout() ;
			DesignerView.VerticalRuler.mey = -AutoScrollPosition.X ;
			DesignerView.VerticalRuler.ResumeLayout( true ) ;
			DesignerView.VerticalRuler.Invalidate() ;
		}

		#endregion

		#region About scrolling event
		/// <summary>
		/// Win32 key state query. MoveSelectedControls uses it to tell the left Shift key from the
		/// right one.
		/// </summary>
		[DllImport("user32.dll",CharSet=CharSet.Auto)]
		public static extern short GetKeyState(Keys VirtKey);

		/// <summary>
		/// The base handles every message first. Scroll messages are then raised again as the
		/// public scroll events, and the context menu message goes to the hub or, if the hub does
		/// not handle it, to the designer's section context menu.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			base.WndProc (ref m);
			
			if (m.Msg == VERT_SCROLLED )		//垂直滚动条值已经更改
			{
				if (vertScrollHandler != null)
				{
					// The low 16 bits of WParam choose the ScrollEventType through
					// ToScrollEventType, and the high 16 bits become the new value. The uint casts
					// stop the shift from sign-extending.
					int wParam = ((IntPtr) m.WParam).ToInt32 () ;
					vertScrollHandler(this, new ScrollEventArgs( ToScrollEventType                    ( (uint) wParam & 0xffff )      , (int) ( (uint) wParam >> 16 ) ));
				}
			}
			else if (m.Msg == HORZ_SCROLLED)		//水平滚动条值已经更改
			{
				if (horzScrollHandler != null)
				{
					int wParam = ((IntPtr) m.WParam).ToInt32();
					horzScrollHandler (this, new ScrollEventArgs(ToScrollEventType((uint)wParam & 0xffff), (int) ( (uint) wParam >> 16 )));
				}
			}
			else if (m.Msg == CONTEXT_MENU)
			{
				Point point = Point.Empty;
				// LParam carries the menu position, split into low and high words. This decoded
				// point is what ShowContextMenu receives.
				point.X = Resources.DesignerSettings.LowWord((int)m.LParam);
				point.Y = Resources.DesignerSettings.HighWord((int)m.LParam);
				
				this.PointToClient(point);
				
				
				// The hub gets the first chance. Only when it leaves handled false does the
				// designer record this surface as the context menu owner and show its menu.
				bool handled = false;
				IReportDesigner service = this.EventHub;
				if ( service != null)
				{
					service.OnContextMenuOpen(this , ContextMenuTypes.Section , ref handled );
				}
				if ( ! handled )
				{
					reportDesigner.CurrentContextMenuControl = this;
					if ( menuCommandService != null )
					{
						menuCommandService.ShowContextMenu( 
							DesignerMenuCommands.Command04 , 
							point.X ,
							point.Y) ;
					}
				}
			}
		}

		/// <summary>
		/// Maps a scroll code to the scrollEvents table by index; codes beyond the table become
		/// EndScroll. Example: code 5 gives ThumbTrack, and code 20 gives EndScroll.
		/// </summary>
		private ScrollEventType ToScrollEventType( uint wParam )
		{
			return scrollEvents.Length > wParam ? scrollEvents[wParam] : ScrollEventType.EndScroll;
		}
		#endregion

		#region  Mouse event
		/// <summary>
		/// Clears every header's selected flag and the tracked design control. OnPaint derives
		/// selection from selectedDesignControl, so clearing it removes the highlight on the next
		/// paint.
		/// </summary>
		public void ClearSelection( )
		{
			selectedDesignControl = null ;
			foreach( SectionHeader header in sectionHeaders )
			{
				header.IsSelected = false ;
			}
			activeSection = null ;
		}
		/// <summary>
		/// Exposes the live header list, not a copy. Callers that change it break the index match
		/// with Controls and the ruler bands.
		/// </summary>
		internal ArrayList SectionBands
		{
			get
			{
				return sectionHeaders ;
			}
		}
		/// <summary>
		/// Marks the header of the given section as selected and all others as not, records that
		/// section's design control, repaints, and asks the hub to refresh its toolbars. Nothing
		/// happens when the section equals activeSection.
		/// </summary>
		internal void SelectSection( Section section )
		{
			if ( activeSection != section )
			{
				foreach ( SectionHeader  sectionInfo in  sectionHeaders )
				{
					if ( sectionInfo.DesignControl.Section == section )
					{
						sectionInfo.IsSelected = true ;
						selectedDesignControl = sectionInfo.DesignControl ;
					}
					else
					{
						sectionInfo.IsSelected = false ;
					}
				}
				Invalidate();
				if ( EventHub != null )
				{
					EventHub.UpdateEUDToolBars() ;
				}
			}
		}

		#endregion

		/// <summary>
		/// Indexed by the scroll code taken from WParam; order matters because ToScrollEventType
		/// looks entries up by position.
		/// </summary>
		private static ScrollEventType[]  scrollEvents = new ScrollEventType[]
 			{
				  ScrollEventType.SmallDecrement,
 				  ScrollEventType.SmallIncrement,
				  ScrollEventType.LargeDecrement,
				  ScrollEventType.LargeIncrement,
				  ScrollEventType.ThumbPosition,
				  ScrollEventType.ThumbTrack,
				  ScrollEventType.First,
				  ScrollEventType.Last,
				  ScrollEventType.EndScroll
			};


		//event
		public event ScrollEventHandler HorzScrollValueChanged
		{
			// Adding and removing handlers runs under a lock on this instance.
			add
			{
				lock ( this ) 
				{
					horzScrollHandler += value ;
				}
			}
			remove
			{
				lock ( this ) 
				{
					horzScrollHandler -= value ;
				}
			}			
		}

		public event ScrollEventHandler VertScrollValueChanged
		{
			add
			{
				lock ( this ) 
				{
					vertScrollHandler += value ;
				}
			}
			remove
			{
				lock ( this ) 
				{
					vertScrollHandler -= value ;
				}
			}			
		}
		/// <summary>
		/// Backing delegates for the two events. They are null while nobody is subscribed, which
		/// every raiser checks.
		/// </summary>
		private ScrollEventHandler horzScrollHandler ;
		private ScrollEventHandler vertScrollHandler ;

		#region About key downed customzation
		/// <summary>
		/// Arrow-key moves and resizes take priority over every shortcut. After that, each Ctrl
		/// shortcut is sent through the menu command service, so the same handlers as the menus
		/// run. A handled key returns true and stops further processing. Any other key, or any key
		/// while the service is missing, goes to the base.
		/// </summary>
		protected override bool ProcessCmdKey( ref Message msg , Keys keyCode )
		{
			if( selectionService!=null && MoveSelectedControls( keyCode ) )
			{
				Invalidate( ) ;
				return true ;
			}

			switch( keyCode )
			{
				case Keys.Delete :
					if ( menuCommandService != null )
					{
						menuCommandService.GlobalInvoke( StandardCommands.Delete );
						return true;
					}
					break ;
				case Keys.A | Keys.Control:
					if ( menuCommandService != null )
					{
						menuCommandService.GlobalInvoke( StandardCommands.SelectAll );
						return true ;
					}
					break ;
				case Keys.B | Keys.Control :
					if ( menuCommandService != null )
					{
						menuCommandService.GlobalInvoke( DesignerMenuCommands.Command13 );
						return true ;
					}
					break ;
				case Keys.C | Keys.Control:
					if ( menuCommandService != null )
					{
						menuCommandService.GlobalInvoke( StandardCommands.Copy );
						return true ;
					}
					break ;
				case Keys.E | Keys.Control :
					if ( menuCommandService != null )
					{
						menuCommandService.GlobalInvoke( DesignerMenuCommands.Command17 );
						return true ;
					}
					break ;
				case Keys.I | Keys.Control :
					if ( menuCommandService != null )
					{
						menuCommandService.GlobalInvoke( DesignerMenuCommands.Command14 );
						return true ;
					}
					break ;
				case Keys.L | Keys.Control :
					if ( menuCommandService != null )
					{
						menuCommandService.GlobalInvoke( DesignerMenuCommands.Command16 );
						return true ;
					}
					break ;
				case Keys.R | Keys.Control :
					if ( menuCommandService != null )
					{
						menuCommandService.GlobalInvoke( DesignerMenuCommands.Command18 );
						return true ;
					}
					break ;
				case Keys.U | Keys.Control :
					if ( menuCommandService != null )
					{
						menuCommandService.GlobalInvoke( DesignerMenuCommands.Command15 );
						return true ;
					}
					break ;
				case Keys.V | Keys.Control :
					if ( menuCommandService != null )
					{
						menuCommandService.GlobalInvoke( StandardCommands.Paste);
						return true ;
					}
					break ;
				case Keys.X | Keys.Control :
					if ( menuCommandService != null )
					{
						menuCommandService.GlobalInvoke( StandardCommands.Cut );
						return true ;
					}
					break ;
				// Undo and redo are not handled here while the designer reports IsVS2005, so those
				// keys go on to the base processing.
				case Keys.Z | Keys.Control :
					if ( menuCommandService != null && ! reportDesigner.IsVS2005 )
					{
						menuCommandService.GlobalInvoke( StandardCommands.Undo);
						return true ;
					}
					break ;
				case Keys.Y | Keys.Control :
				case Keys.Z | Keys.Control | Keys.Shift :
					if ( menuCommandService != null && ! reportDesigner.IsVS2005 )
					{
						menuCommandService.GlobalInvoke( StandardCommands.Redo);
						return true ;
					}
					break ;
			}
			return base.ProcessCmdKey (ref msg , keyCode) ;
		}
		#endregion

		#region About move KeyPad cursor (keys Up, Down, Left, Right)
		/// <summary>
		/// Turns arrow keys into a drag of every selected report control: plain arrows move, Shift
		/// resizes, and Ctrl+Shift resizes by exactly one unit. Returns false for keys it does not
		/// handle or while the RTF editor is active. Returns true once a key is handled, including
		/// while the hub shows guides, in which case nothing moves.
		/// </summary>
		public bool MoveSelectedControls( Keys keyCode )
		{
			ReportDesigner designer = designerHost.GetDesigner( designerHost.RootComponent ) as ReportDesigner ;
			
			if ( designer == null || designer.IsRTFEditorActive )
				return false ;

			// With SnapToGrid on, holding Ctrl sets controlKeyIsNotToDragged; with it off, not
			// holding Ctrl does. The flag is passed on to Drag.
			bool ctrlKey = ( 0 != ( (uint) keyCode & (uint) Keys.Control ) ) ;
			bool lShift = ( DesignSurface.GetKeyState( Keys.LShiftKey ) & 256 ) == 256 ;
			bool rShift = ( DesignSurface.GetKeyState( Keys.RShiftKey ) & 256 ) == 256 ;
			bool controlKeyIsNotToDragged = Resources.DesignerSettings.SnapToGrid ? ctrlKey : ! ctrlKey ;

			//决定控件移动的方向
			ZoomStep position = ZoomStep.Move ;
			ZoomStep offsetPosition = ZoomStep.Move ;
			int dragX = 0 ;
			int dragY = 0 ;
			
			// Step size: with SnapToGrid a plain arrow moves by the grid spacing and Ctrl+arrow by
			// one unit, and with snapping off the two swap. Example: grid spacing 8 with snapping
			// on gives dragX 8 for Right and 1 for Ctrl+Right.
			switch ( keyCode )
			{
					#region --horizontally--
				case Keys.Right :
					dragX = Resources.DesignerSettings.SnapToGrid ? (int) Resources.DesignerSettings.GridSpacingX : 1 ;
					break ;
					
				case Keys.Left :
					dragX = Resources.DesignerSettings.SnapToGrid ? -(int) Resources.DesignerSettings.GridSpacingX : -1 ;
					break ;
					#endregion
					
					#region --vertically--
				case Keys.Down :
					dragY = Resources.DesignerSettings.SnapToGrid ? (int) Resources.DesignerSettings.GridSpacingY : 1 ;
					break ;

				case Keys.Up :
					dragY = Resources.DesignerSettings.SnapToGrid ? -(int) Resources.DesignerSettings.GridSpacingY : -1 ;
					break ;
					#endregion
					
					#region Forced to drag--horizontally--
				case Keys.Right | Keys.Control :
					dragX = ! Resources.DesignerSettings.SnapToGrid ? (int) Resources.DesignerSettings.GridSpacingX : 1 ;
					break ;
					
				case Keys.Left | Keys.Control :
					dragX = ! Resources.DesignerSettings.SnapToGrid ? -(int) Resources.DesignerSettings.GridSpacingX : -1 ;
					break ;
					#endregion

					#region Forced to drag--vertically--
				case Keys.Down | Keys.Control :
					dragY = ! Resources.DesignerSettings.SnapToGrid ? (int) Resources.DesignerSettings.GridSpacingY : 1 ;
					break ;

				case Keys.Up | Keys.Control :
					dragY = ! Resources.DesignerSettings.SnapToGrid ? -(int) Resources.DesignerSettings.GridSpacingY : -1 ;
					break ;
					#endregion

					#region Resize (Shift + Arrow Key)
				case Keys.Left | Keys.Shift :
					position = ZoomStep.Right ;
					offsetPosition = ZoomStep.Right ;
					dragX = Resources.DesignerSettings.SnapToGrid ? -(int) Resources.DesignerSettings.GridSpacingX : -1 ;
					break ;
					
				case Keys.Right | Keys.Shift :
					position = ZoomStep.Right ;
					offsetPosition = ZoomStep.Right ;
					dragX = Resources.DesignerSettings.SnapToGrid ? (int) Resources.DesignerSettings.GridSpacingX : 1 ;
					break ;

				// For lines, Shift+Up or Shift+Down resizes from the start point when the left
				// Shift key is down and from the end point when the right one is. If GetKeyState
				// reports neither, lines keep Move. Other controls resize at the bottom.
				case Keys.Up | Keys.Shift :
					if ( lShift )
						offsetPosition = ZoomStep.LineStart ;
					else if ( rShift )
						offsetPosition = ZoomStep.LineEnd ;
					position = ZoomStep.Bottom ;
					dragY = Resources.DesignerSettings.SnapToGrid ? -(int) Resources.DesignerSettings.GridSpacingY : -1 ;
					break ;

				case Keys.Down | Keys.Shift :
					if ( lShift )
						offsetPosition = ZoomStep.LineStart ;
					else if ( rShift )
						offsetPosition = ZoomStep.LineEnd ;
					position = ZoomStep.Bottom ;
					dragY = Resources.DesignerSettings.SnapToGrid ? (int) Resources.DesignerSettings.GridSpacingY : 1 ;
					break ;
					#endregion

					#region Resize by one unit (Control + Shift + Arrow Key)
				case Keys.Left | Keys.Control | Keys.Shift :
					position = ZoomStep.Right ;
					offsetPosition = ZoomStep.Right ;
					dragX = -1 ;
					break ;
					
				case Keys.Right | Keys.Control | Keys.Shift  :
					position = ZoomStep.Right ;
					offsetPosition = ZoomStep.Right ;
					dragX = 1 ;
					break ;

				case Keys.Up | Keys.Control | Keys.Shift :
					position = ZoomStep.Bottom ;
					offsetPosition = ZoomStep.Bottom ;
					dragY = -1 ;
					break ;
				
				case Keys.Down | Keys.Control | Keys.Shift:
					position = ZoomStep.Bottom ;
					offsetPosition = ZoomStep.Bottom ;
					dragY = 1 ;
					break ;
					#endregion
			}

			// Keys outside the table leave both steps at 0 and fall through to shortcut handling.
			if ( dragX == 0 && dragY == 0 )
				return false ;

			if ( EventHub != null && EventHub.ShowGuides )
				return true ;
			
			if ( selectionService.SelectionCount > 0 )
			{
				ICollection selectedComponents = selectionService.GetSelectedComponents() ;

				if ( selectedComponents != null && designerHost != null )
				{
					foreach ( IComponent component in selectedComponents )
					{
						ReportControlDesigner designer2 = designerHost.GetDesigner( component ) as ReportControlDesigner ;
						if ( designer2 != null )
						{
							// Before dragging, each control records its current section as both
							// the old and the new section name, because an arrow-key move keeps it
							// in the same section. OnComponentChanged reads these names for the
							// hub and for the move undo.
							foreach( Section section in report.Sections )
							{
								if ( section.Controls.Contains( component as ActiveReports.ARControl ) )
								{
									designer2.OldSectionName = section.Name ;
									designer2.NewSectionName = section.Name ;
									break ;
								}
							}
							// Lines take offsetPosition and every other control takes position.
							// The pixel step is scaled by zoom.
							designer2.Drag( ( component is DataDynamics.ActiveReports.Line ) ? 
								offsetPosition :
								position , 
								dragX * zoom , 
								dragY * zoom ,
								controlKeyIsNotToDragged);
						}
					}
				}
			}
			return true ;
		}
		#endregion

		#region Event
		#region Mouse moving event  ---Click , Enter , Hover , Leave , Move, Select,Wheel
		/// <summary>
		/// Hooks every child's GotFocus, so focusing a section control raises
		/// VertScrollValueChanged through OnChildGotFocus. OnControlRemoved removes the hook.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			e.Control.GotFocus += new EventHandler( OnChildGotFocus ) ;
		}
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			e.Control.GotFocus -= new EventHandler( OnChildGotFocus ) ;
		}
		/// <summary>
		/// Key and validation events are forwarded through the cached eventHub field, not the
		/// lazily resolving EventHub property.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if ( eventHub != null )
				eventHub.OnCallKeyDown( this, e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if ( eventHub != null )
				eventHub.OnCallKeyPress( this, e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			if ( eventHub != null )
				eventHub.OnCallKeyUp( this , e );
		}

		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			base.OnValidating(e);
			if ( eventHub != null)
				eventHub.OnCallValidating( this , e ) ;
		}	


		/// <summary>
		/// Double-clicking the 5-pixel strip just right of the print width edge fits PrintWidth to
		/// the rightmost control edge across all sections. Anywhere else it opens code for the
		/// default event of the section whose header was hit, or of the report when no header was
		/// hit.
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);

			if ( EventHub != null )
			{
				EventHub.OnCallDoubleClick( this , e );
			}

			Point pt = Cursor.Position ;
			pt = PointToClient( pt ) ;
			//点到右侧PRINT WIDTH拖动区，修改PRINT WIDTH
			float right = (float)printWidth + 0 + AutoScrollPosition.X ;
			if (pt.X > right && pt.X < right + 5)
			{
				float realRight = 0;
				int scount=report.Sections.Count;
				Section s;
				int ccount;
				for ( int i = 0 ; i < scount; i ++)
				{
					s= report.Sections[i];
					ccount = s.Controls.Count;
					for ( int r = 0 ; r < ccount ; r ++ )
					{
						ARControl sItem = s.Controls[r];
						if (sItem.Bounds.Right>realRight)
							realRight = sItem.Bounds.Right;
					}
				}
				// With no controls, or none reaching past 0, realRight stays 0 and PrintWidth is
				// left alone. The write goes through the property descriptor, the path on which
				// designer change notifications are raised, so OnComponentChanged's PrintWidth
				// case lays the bands out again.
				if ( realRight > 0)
				{
					PropertyDescriptor printWidthProperty = TypeDescriptor.GetProperties( report )[ "PrintWidth" ] ;
					printWidthProperty.SetValue( report , realRight ) ;
				}
				return ;
			}
			
			int svC = sectionHeaders.Count;
			Point pt2 = pt;
			Point pt3 = this.DisplayRectangle.Location;
			// Subtracting DisplayRectangle.Location turns the client point into the unscrolled
			// coordinates in which header bounds are kept.
			pt2.Offset(-pt3.X,-pt3.Y );

			bool isInSection=false;
			SectionHeader header ;
			for ( int i=0 ; i < svC ; i++ )
			{
				//定位点区域
				header = sectionHeaders[ i ] as SectionHeader ;
				
				if( header.Bounds.Contains( pt2 ) )
				{
					Section sScection = header.DesignControl.Section;

					// A section inherited from a base report gets no handler. Its header still
					// counts as hit, so the report's default event is not opened instead.
					if (this.InheritanceHelper == null || (
						this.InheritanceHelper!=null && this.InheritanceHelper.GetInheritanceAttribute(sScection).InheritanceLevel == InheritanceLevel.NotInherited )
						)
					{
						DoDefaultAction( sScection );
					}					
					isInSection = true ;
				}
			}
			if ( ! isInSection )
				DoDefaultAction(report);
		}

		/// <summary>
		/// Binds the component's default event to a handler and opens the code view at it. The
		/// binding runs inside a designer transaction that is committed in finally. A canceled
		/// checkout returns without changes, and other checkout failures are thrown on. Without an
		/// IEventBindingService, or with a read-only event property, nothing is bound and no code
		/// is shown.
		/// </summary>
		public virtual void DoDefaultAction(IComponent section)
		{
			// get a reference to the component's designer

			ISelectionService uism = designerHost.GetService(typeof(ISelectionService))as ISelectionService;
			IEventBindingService msEventBindService = designerHost.GetService(typeof(IEventBindingService))as IEventBindingService;
			
			EventDescriptor descriptor = null;
			string handlerName = null;
			string controlName = null;
			DesignerTransaction trans = null;
			try
			{
				EventDescriptor defaultEvent = TypeDescriptor.GetDefaultEvent(section);
				
				
				PropertyDescriptor eventProp = null;
				bool lastMethodIsCompatible = false;
				if (defaultEvent != null && msEventBindService != null)
				{
					eventProp = msEventBindService.GetEventProperty(defaultEvent);
				}

				if (eventProp != null && !eventProp.IsReadOnly)
				{
					try
					{
						if ( designerHost != null && trans == null )
							trans = designerHost.CreateTransaction( string.Format( Resources.DesignerSettings.GetString("DoDefaultActionTransAction","New event added {0}"),defaultEvent.Name)) ;
					
					}
					catch (CheckoutException ex)
					{
						if (ex == CheckoutException.Canceled)
						{
							return;
						}
						throw ex;
					}
					

					controlName = eventProp.GetValue( section ) as string;
					// No handler yet: a unique method name is generated and assigned to the event.
					if( controlName == null )
					{
						lastMethodIsCompatible = true ;
						controlName = msEventBindService.CreateUniqueMethodName(section,defaultEvent);
					}
					else
					{
						// A handler already exists: the event property is assigned again only when
						// its name is absent from GetCompatibleMethods. Either way the code view
						// opens at it.
						lastMethodIsCompatible = true;
						foreach ( string s in msEventBindService.GetCompatibleMethods( defaultEvent ))
						{
							if ( controlName == s )
							{
								lastMethodIsCompatible = false ;
								break ;
							}
						}
					}
					
					if ( lastMethodIsCompatible )
					{
						if ( eventProp != null )
							eventProp.SetValue( section , controlName );
					}
					descriptor = defaultEvent;
					handlerName = controlName;
					
				}
			}
			finally
			{
				if ( trans != null)
					trans.Commit();
			}

			// ShowCode runs only when a writable event property was found and a handler name
			// resolved.
			if ( handlerName != null && descriptor != null)
				msEventBindService.ShowCode(section ,descriptor);
		}

		//DragDrop: DragEnter ,DragDrop, DragLeave ,DragOver


		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			if ( EventHub != null )
				EventHub.OnCallMouseMove( this , e ) ;

			if (Capture)
			{
				//resize section
				if (pressedHeader != null) return ;
				if (pressedIconHeader != null) return ;
				if (sizingBounds != Rectangle.Empty)
				{
					if (sectionSizing == null)
					{
						sectionSizing = new SectionSizing (this);
						sectionSizing.MoveFinished += new EventHandler (OnSectionSizingFinished);
					}
					Point offset = PointToClient(Cursor.Position);
					Rectangle outerRect = Rectangle.Empty;
					
					Point startPoint = Point.Empty;
					Point endPoint = Point.Empty;
					
					// Height sizing: a horizontal line across the visible print width at the
					// cursor's y. The bounding rectangle starts at sizingTop minus the section
					// control's height, shifted by the scroll offset, and is unbounded below.
					if (sizingHeight)
					{
						startPoint.X = 0;
						endPoint.X = Math.Min( (int)(printWidth * zoom) + AutoScrollPosition.X , ClientRectangle.Width ) ;

						endPoint.Y = startPoint.Y = offset.Y ;

						SectionHeader sectionInfo = sectionHeaders[sizingIndex] as SectionHeader ;
						outerRect.Y   = sizingTop + AutoScrollPosition.Y - sectionInfo.DesignControl.Height;
						outerRect.Height = int.MaxValue;
					}
					else
					{
						startPoint.X = endPoint.X = offset.X ;
						startPoint.Y = 0 ;

						endPoint.Y = Math.Min( (int)totalHeight + AutoScrollPosition.Y , ClientRectangle.Height) ;

						outerRect.X  = AutoScrollPosition.X ;
						outerRect.Width = int.MaxValue;
					}
					sectionSizing.BeginSizing(
						sizingIndex, 
						PointToScreen(startPoint), PointToScreen(endPoint),
						sizingHeight, 
						RectangleToScreen(outerRect)
						);

					return ;
				}
			}
			else
			{
				float dh = (float)printWidth * zoom + 0 + AutoScrollPosition.X ;
				float dv = (float) totalHeight + AutoScrollPosition.Y ;

				//x方向的拖动处理
				if (e.X > dh && e.X < dh + 5 && dv >= e.Y )
				{
					if (this.Cursor != Cursors.SizeWE)
					{
						this.Cursor = Cursors.SizeWE ;
						return ;
					}
				}
				
				//y方向的拖动处理
				else if (e.Y > dv && e.Y < dv + 5)
				{
					// The bottom edge belongs to the last section, so an inherited last section
					// gets no sizing cursor.
					if ( 
						sectionHeaders.Count > 0 && this.InheritanceHelper != null && 
						this.InheritanceHelper.GetInheritanceAttribute( 
						((SectionHeader)sectionHeaders[sectionHeaders.Count -1 ]).DesignControl.Section).InheritanceLevel != InheritanceLevel.NotInherited
						)
					{
						return ;
					}
					if (this.Cursor != Cursors.SizeNS && sectionHeaders.Count > 0)
					{							
						this.Cursor = Cursors.SizeNS ;
						return ;
					}
				}
				else
				{
					bool flag = false;
					Point pt = new Point( e.X , e.Y );
					Point pt2 = pt;
					Point pt3 = this.DisplayRectangle.Location;
					pt2.Offset(-pt3.X,-pt3.Y );
					
					int c =sectionHeaders.Count;
					for( int i=0 ; i < c ; i ++ )
					{
						
						SectionHeader  sectionInfo = sectionHeaders[ i ] as SectionHeader ;
						
						Rectangle rect = Rectangle.Round( sectionInfo.Bounds );
						// The top 5 pixels of each header act as the sizing edge of the section
						// above it. That is why the first header is skipped and why the previous
						// section's inheritance decides.
						rect.Height = 5 ;
						#region find 拖动区域
						if ( i != 0  && rect.Contains( pt2 ) )
						{
							if (this.InheritanceHelper != null && 
								this.InheritanceHelper.GetInheritanceAttribute( 
								((SectionHeader)(sectionHeaders[i - 1])).DesignControl.Section).InheritanceLevel != InheritanceLevel.NotInherited )
							{
								break;
							}
							if ( this.Cursor != Cursors.SizeNS )
							{
								this.Cursor = Cursors.SizeNS ;
							}
							flag = true ;
							break ;									
						}
						#endregion
					}
					
					if ( ! flag && this.Cursor != Cursors.Default )
						this.Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Ends any capture. A release on the pressed header's handle flips IsCollapsed and lays
		/// out again from that header. A release on the pressed data source icon lets the hub
		/// handle the click, or otherwise shows the data source dialog. sizingBounds is cleared on
		/// every release.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			if ( EventHub != null )
				EventHub.OnCallMouseUp( this , e );

			Point pt = new Point( e.X , e.Y ) ;
			if ( Capture )
			{
				Capture = false ;
				if (pressedHeader != null && pressedHeader.HitTestHandle( pt ))
				{
					pressedHeader.IsCollapsed = !pressedHeader.IsCollapsed ;
					RelayoutFrom(sectionHeaders.IndexOf(pressedHeader));
				}
				else if(pressedIconHeader != null && pressedIconHeader.HitTestIcon(pt))
				{
					bool handled = false;
					DataSourceIconClickEventArgs oExpArg = new DataSourceIconClickEventArgs();
					System.Windows.Forms.Design.IUIService service = designerHost.GetService( typeof( System.Windows.Forms.Design.IUIService ) ) as System.Windows.Forms.Design.IUIService ;
					// Without an IUIService no dialog can be shown, so the icon click is dropped,
					// and the early return skips clearing sizingBounds.
					if ( service == null )
						return ;

					IReportDesigner hub = designerHost.GetService( typeof(IReportDesigner) ) as IReportDesigner ;
					if (hub!=null)
					{
						hub.OnDataSourceIconClick(ref handled);
					}
					if (!handled)
					{
						DatasourceDialog dlg = new DatasourceDialog();
						dlg.Text = Resources.DesignerSettings.GetString("REPORTDATASOURCETITLE","Report Data Source");
						dlg.DataSource = report.DataSource;
						DialogResult dr = service.ShowDialog( dlg );
						if ( dr == DialogResult.OK )
						{
							// DataMember is set to null before the new DataSource is assigned, so
							// the new source is never left paired with the old member name.
							PropertyDescriptor pd = TypeDescriptor.GetProperties( report )[ "DataMember" ] ;
                            if (pd != null) 
								pd.SetValue(report , null );
							pd = TypeDescriptor.GetProperties( report )[ "DataSource" ] ;
							if (pd != null) 
								pd.SetValue(report , dlg.DataSource);
							if ( EventHub != null )
							{
								EventHub.UpdateEUDToolBars() ;
							}
						}
					}
				}
			}
			sizingBounds = Rectangle.Empty ;
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
			if ( EventHub != null )
				EventHub.OnCallMouseEnter( this , e ) ;

		}

		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover (e);
			if ( EventHub != null )
				EventHub.OnCallMouseHover( this , e ) ;
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			if ( EventHub != null )
				EventHub.OnCallMouseLeave( this , e ) ;
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);

			if ( EventHub != null )
				EventHub.OnCallMouseWheel( this , e ) ;
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);
			if ( EventHub != null )
				EventHub.OnCallClick ( this , e );
		}
		#endregion

		#region About paint enent
		/// <summary>
		/// The surface paints the headers itself, offset by DisplayRectangle.Location for
		/// scrolling. Selection is taken from selectedDesignControl on every paint, and the highlight is drawn only
		/// when the primary selection is a Section.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			int sectionCount = sectionHeaders.Count ;		
			if(sectionCount == 0 )
				return ;
			
			Graphics gpcs = e.Graphics ;
			foreach ( SectionHeader sectionInfo in sectionHeaders)
			{
				// Theme and selection are applied to every header on each paint, so changes to
				// colorTheme or selectedDesignControl show up without touching the headers
				// elsewhere.
				sectionInfo.Theme = colorTheme ;
				sectionInfo.IsSelected = ( sectionInfo.DesignControl == selectedDesignControl ) ;
				bool isSectionSelected =sectionInfo.IsSelected && selectionService.PrimarySelection is Section ;

				sectionInfo.Paint( gpcs , this.DisplayRectangle.Location , isSectionSelected , 
					zoom );
			}   
		}
		#endregion


	

		#region about Resize events
		/// <summary>
		/// After a resize, raises both scroll events with code 0 (SmallDecrement) and value 0, so
		/// subscribers can read the scroll position again under the new client size.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			if (vertScrollHandler != null)
			{
				vertScrollHandler(this,new ScrollEventArgs( ToScrollEventType(0) , 0 ));
			}
			if (horzScrollHandler != null)
			{
				horzScrollHandler(this,new ScrollEventArgs( ToScrollEventType(0) , 0 ));
			}
		}
		#endregion

		#region About Ole DragDrop
		/// <summary>
		/// Focusing a child can scroll it into view, so vertical scroll subscribers get the same
		/// code 0, value 0 event.
		/// </summary>
		private void OnChildGotFocus(object sender , System.EventArgs e )
		{
			if (vertScrollHandler != null)
			{
				vertScrollHandler(this,new ScrollEventArgs( ToScrollEventType(0) , 0 ));
			}
		}

		/// <summary>
		/// Sets the starting drop effect. Controls carried in a SelectionDragSession are accepted
		/// as a move and toolbox items as a copy. If the pointer is on the header of an inherited
		/// section, or of the page footer of a master report, the effect stays None and the method
		/// returns before the hub is told.
		/// </summary>
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			base.OnDragEnter (drgevent);

			dragSession = drgevent.Data.GetData( typeof( SelectionDragSession ) ) as SelectionDragSession ;
			drgevent.Effect = DragDropEffects.None ;
			
			Point pt = new Point( drgevent.X , drgevent.Y ) ;
			pt = PointToClient( pt ) ;
			// The offset makes the point match the unscrolled header bounds.
			pt.Offset(-this.DisplayRectangle.X , -this.DisplayRectangle.Y  );
			int sec_count = sectionHeaders.Count;
			SectionHeader sectionInfo;
			if (dragSession != null)
			{
				for( int i = 0 ; i < sec_count ; i ++ )
				{
					sectionInfo = sectionHeaders[i] as SectionHeader ;
					if( sectionInfo.Bounds.Contains( pt ) )
					{					
						if ( this.InheritanceHelper != null && 
							this.InheritanceHelper.GetInheritanceAttribute( sectionInfo.DesignControl.Section ).InheritanceLevel != InheritanceLevel.NotInherited )
						{
							return;
						}
						if (report.MasterReport&&sectionInfo.DesignControl.Section.Type==SectionType.PageFooter )
							return;
					}
				}
				drgevent.Effect = DragDropEffects.Move ;
			}
			else
			{
				IToolboxService service = designerHost.GetService( typeof(IToolboxService) ) as IToolboxService ;
				if ( service != null && service.IsToolboxItem( drgevent.Data , designerHost ) )
				{
					for( int i = 0 ; i < sec_count ; i ++ )
					{
						sectionInfo = sectionHeaders[i] as SectionHeader ;
						if( sectionInfo.Bounds.Contains( pt ) )
						{					
							if ( this.InheritanceHelper != null && 
								this.InheritanceHelper.GetInheritanceAttribute( sectionInfo.DesignControl.Section ).InheritanceLevel != InheritanceLevel.NotInherited )
							{
								return;
							}
							if (report.MasterReport&&sectionInfo.DesignControl.Section.Type==SectionType.PageFooter )
								return;
						}
					}
					drgevent.Effect = DragDropEffects.Copy;		
					// The toolbox item is deserialized once here and reused by OnDragOver and
					// OnDragDrop. Its feedback rectangle uses the surface's background colour.
					toolboxItem = service.DeserializeToolboxItem(drgevent.Data, designerHost);
					dragFeedback = new RectangleDragFeedback( toolboxItem , BackColor , this ) ;
				}
			}
			if ( EventHub != null )
				EventHub.OnCallDragEnter( this , drgevent );
		}

		/// <summary>
		/// Recomputes the effect on every move, starting from None. A session drag over an allowed
		/// header becomes Copy when bit 8 of KeyState is set and Move otherwise. A toolbox drag
		/// over the header of a non-inherited section becomes Copy, and the feedback rectangle
		/// follows the cursor.
		/// </summary>
		protected override void OnDragOver(DragEventArgs drgevent)
		{
			base.OnDragOver (drgevent);

			drgevent.Effect = DragDropEffects.None ;
			
			Point pt = new Point( drgevent.X , drgevent.Y ) ;
			pt = PointToClient( pt ) ;
			pt.Offset(-this.DisplayRectangle.X , -this.DisplayRectangle.Y  );

			int sec_count = sectionHeaders.Count;
			SectionHeader sectionInfo = null;
			if (dragSession != null)
			{
				for( int i = 0 ; i < sec_count ; i ++ )
				{
					sectionInfo = sectionHeaders[i] as SectionHeader ;
					if( sectionInfo.Bounds.Contains( pt ) )
					{					
						if ( ( this.InheritanceHelper != null && 
							this.InheritanceHelper.GetInheritanceAttribute( sectionInfo.DesignControl.Section ).InheritanceLevel != InheritanceLevel.NotInherited )||
							(report.MasterReport&&sectionInfo.DesignControl.Section.Type==SectionType.PageFooter) )
						{
							break ;
						}
						else
						{
							if ( ( drgevent.KeyState & 8 ) == 8 )
							{
								drgevent.Effect = DragDropEffects.Copy ;
								break ;
							}
							else
							{
								drgevent.Effect = DragDropEffects.Move ;
								break ;
							}
						}
					}
				}
			}
			else if ( toolboxItem != null )
			{
				for( int i = 0 ; i < sec_count ; i ++ )
				{
					sectionInfo = sectionHeaders[i] as SectionHeader ;
					if( sectionInfo.Bounds.Contains( pt ) )
					{					
						if ( this.InheritanceHelper != null && 
							this.InheritanceHelper.GetInheritanceAttribute( sectionInfo.DesignControl.Section ).InheritanceLevel != InheritanceLevel.NotInherited )
						{
							break ;
						}
						
						drgevent.Effect = DragDropEffects.Copy ;
						//让Tool对象开始移动
						dragFeedback.UpdateFeedbackPosition( System.Windows.Forms.Cursor.Position );							
					}
				}
			}
			if ( EventHub != null )
				EventHub.OnCallDragOver( this , drgevent );
		}

		/// <summary>
		/// Forgets the drag state so the next drag starts clean. For a toolbox drag, the feedback
		/// is first moved to an empty point before being released.
		/// </summary>
		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave (e);

			if (dragSession != null)
				dragSession = null;
			else if ( toolboxItem != null )
			{
				dragFeedback.UpdateFeedbackPosition( PointF.Empty );
				dragFeedback = null ;
				toolboxItem = null ;
			}
			if ( EventHub != null )
				EventHub.OnCallDragLeave( this , e );
		
		}

		/// <summary>
		/// Completes the drag. A session drop hands the controls to the section whose header holds
		/// the point, copying when bit 8 of KeyState is set. A toolbox drop creates the component
		/// in that section at the cursor's snapped x, with y 0.
		/// </summary>
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop (drgevent);

			if ( dragSession != null )
			{
				Point pt = new Point( drgevent.X , drgevent.Y ) ;
				pt = PointToClient( pt ) ;
				Point dpt = pt ;
				Point ptS = this.DisplayRectangle.Location;
				dpt.Offset(-ptS.X , -ptS.Y  );
								
				int sec_count = sectionHeaders.Count ;
				bool dragWithCopy = false;
				for( int i = 0 ; i < sec_count ; i ++ )
				{
					SectionHeader sectionInfo = sectionHeaders[i] as SectionHeader ;
					if( sectionInfo.Bounds.Contains( dpt ) )
					{
						if ( ( drgevent.KeyState & 8 ) == 8 )
						{
							drgevent.Effect = DragDropEffects.Copy ;
							dragWithCopy = true;
						}
						else
						{
							drgevent.Effect = DragDropEffects.Move ;
						}
						SelectionDragSession session = dragSession ;
						// dragSession is cleared before DropControls, so any drag event raised
						// during the drop no longer sees a session.
						dragSession= null;
						session.DropControls( drgevent.X , drgevent.Y , sectionInfo.DesignControl , dragWithCopy );
						break ;
					}
				}
			}
			else if ( toolboxItem != null )
			{
				Point pt = new Point( drgevent.X , drgevent.Y ) ; 
				pt = PointToClient( pt ) ;
				Point dpt = pt;
				Point ptS = this.DisplayRectangle.Location;
				dpt.Offset(-ptS.X , -ptS.Y   );

				int sec_count = sectionHeaders.Count ;
				for( int i = 0 ; i < sec_count ; i ++ )
				{
					SectionHeader   sectionInfo = sectionHeaders[i] as SectionHeader  ;
					if( sectionInfo.Bounds.Contains( dpt ) )
					{
						designerHost.Activate() ;
						sectionInfo.DesignControl.Focus() ;

						// Only the x of the drop point is kept; y starts at 0 before snapping, and
						// the size passed is 0 by 0.
						Point ptt = new Point( pt.X , 0) ;
						Resources.DesignerSettings.SnapPoint( ref ptt ) ;
						sectionInfo.DesignControl.CreateComponent( toolboxItem , ptt.X , ptt.Y , 0 , 0 ) ;
						Invalidate();
						break ;
					}
				}

				// The toolbox state is cleared even when no header was hit.
				dragFeedback = null ;
				toolboxItem = null ;
			}
			if ( EventHub!=null )
				EventHub.OnCallDragDrop(this , drgevent );
		}
		#endregion

		#region About Section resizing
		/// <summary>
		/// Applies the result of a sizing drag reported by SectionSizing. For height, the control's
		/// pixel height plus Delta.Y is divided by zoom, converted to inches, clamped at 0 and
		/// written through the section's Height descriptor; for example, 200 pixels plus 40 at zoom
		/// 2 gives 120 pixels before conversion. For width, Delta.X divided by zoom is added to
		/// printWidth, converted to inches and written to PrintWidth. Errors from either write are
		/// ignored.
		/// </summary>
		private void OnSectionSizingFinished(object sender , EventArgs e)
		{
			sizingBounds = Rectangle.Empty;
			Capture = false ;
			bool valid = true ;
			if( sizingHeight == true )
			{
				SectionHeader  sectionInfo = sectionHeaders[sizingIndex] as SectionHeader ;

				 if ( valid )
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties( sectionInfo.DesignControl.Section )[ "Height" ] ;
					if( pd != null )
					{
						float h = 0 ;
						try
						{
							h = Resources.DesignerSettings.ToInchesY((sectionInfo.DesignControl.Height + sectionSizing.Delta.Y) / zoom) ;
							
							if (h<0) 
							{
								h=0;
							}

							if( sectionInfo.DesignControl.Section.Height != h )
							{
								pd.SetValue( sectionInfo.DesignControl.Section , h );
							}
						}
						catch
						{
						}
						//Reset Design Pane
						if( pd.GetValue( sectionInfo.DesignControl.Section ).Equals( h ) )
						{
							RelayoutFrom( sizingIndex );
						}							
						else	//Form--Width 属性提供类型转换,和最终的值会有所不同	
						{
							h = (float) pd.GetValue( sectionInfo.DesignControl.Section );
							if (h<0) h=0;
							DesignerView.HorizontalRuler.mfi[sizingIndex].Length = h * zoom ;
						}
					}
				}
				else
				{
					float h = sectionInfo.DesignControl.Section.Height ;
					if (h<0)h=0;
					DesignerView.HorizontalRuler.mfi[sizingIndex].Length = h * zoom ;
				}
			}			
			else 
			{
				if ( valid )
				{
					printWidth += (sectionSizing.Delta.X/ zoom)	;
					PropertyDescriptor pd = TypeDescriptor.GetProperties(report)[ "PrintWidth" ] ;
					if (pd != null)
					{
						try
						{
							pd.SetValue( report , Resources.DesignerSettings.ToInchesX(printWidth) );
						}
						catch
						{
						}

						// Lays out again from the first band whether or not the write succeeded.
						RelayoutFrom(0);
					}

				}
			}
		}	
		#endregion

		#region About design changeing
		/// <summary>
		/// Extends a changing notification on one member to the composite properties that contain
		/// it, so their listeners are told too. Chart backdrop members raise it on Backdrop, style
		/// members of any ARControl on Style, Location on Left and Top, and Size on Height and
		/// Width. OnComponentChanged raises the matching changed notifications.
		/// </summary>
		private void OnComponentChanging( object sender , ComponentChangingEventArgs e )
		{
			if ( e.Member == null )
				return ;

			if ( e.Component is ChartControl )
			{
				switch ( e.Member.Name )
				{
					case "Style" :
					case "Color" :
					case "Gradient" :
					case "Color2" :
					case "Alpha" :
					case "ContextMenu" :
						PropertyDescriptor backdropProperty = TypeDescriptor.GetProperties( e.Component )[ "Backdrop" ] ;
						if ( backdropProperty != null )
						{
							componentChangeService.OnComponentChanging( e.Component ,backdropProperty ) ;
						}
						break ;
				}
			}
			
			if ( e.Component is ARControl )
			{
				switch ( e.Member.Name )
				{
					case "Alignment" :
					case "BackColor" :
					case "ClassName" :
					case "Font" :
					case "ForeColor" :
					case "VerticalAlignment" :
					case "WordWrap" :
						PropertyDescriptor styleProperty = TypeDescriptor.GetProperties( e.Component )[ "Style" ] ;
						if ( styleProperty != null )
						{
							componentChangeService.OnComponentChanging( e.Component ,styleProperty ) ;
						}
						break ;
					case "Location" :
						PropertyDescriptor leftProperty = TypeDescriptor.GetProperties( e.Component )[ "Left" ] ;
						PropertyDescriptor topProperty = TypeDescriptor.GetProperties( e.Component )[ "Top" ] ;
						if ( leftProperty != null )
							componentChangeService.OnComponentChanging(e.Component , leftProperty ) ;
						if ( topProperty != null )
							componentChangeService.OnComponentChanging(e.Component , topProperty ) ;
						break ;
					case "Size" :
						PropertyDescriptor heightProperty = TypeDescriptor.GetProperties( e.Component )[ "Height" ] ;
						PropertyDescriptor widthProperty = TypeDescriptor.GetProperties( e.Component )[ "Width" ] ;
						if ( heightProperty != null )
							componentChangeService.OnComponentChanging( e.Component , heightProperty ) ;
						if ( widthProperty != null )
							componentChangeService.OnComponentChanging( e.Component , widthProperty ) ;
						break ;
				}
			}
		}

		private void OnComponentChanged( object sender , ComponentChangedEventArgs e )
		{
			// Builds, on the first call, a table of member names numbered 0 to 12 and shares it
			// through ObjectCaches.ControlCache.
			if (ObjectCaches.ControlCache==null)
			{
				Hashtable propertyMapping = new Hashtable( 26 , 0.5f ) ;
				propertyMapping.Add( "Alignment" , 0 ) ;
				propertyMapping.Add( "BackColor" , 1 ) ;
				propertyMapping.Add( "ClassName" , 2 ) ;
				propertyMapping.Add( "Font" , 3 ) ;
				propertyMapping.Add( "ForeColor" , 4 ) ;
				propertyMapping.Add( "VerticalAlignment" , 5 ) ;
				propertyMapping.Add( "WordWrap" , 6 ) ;
				propertyMapping.Add( "Size" , 7 ) ;
				propertyMapping.Add( "Location" , 8 ) ;
				propertyMapping.Add( "X1" , 9 ) ;
				propertyMapping.Add( "X2" , 10 ) ;
				propertyMapping.Add( "Y1" , 11 ) ;
				propertyMapping.Add( "Y2" , 12 ) ;
				ObjectCaches.ControlCache=propertyMapping;
			}	
				
			if ( e.Member == null )
				return ;

			bool valid = true ;

			IReportDesigner hub = EventHub ;
			UndoManager undoManager = designerHost.GetService( typeof(UndoManager) ) as UndoManager;
			
			// IsVsCalled stays true only when a hub exists, the root report is not serializing,
			// and the old and new values differ under Equals in either direction. Two nulls or
			// equal values clear it. It gates every undo record below.
			bool IsVsCalled = (hub != null ) ;
			if ( IsVsCalled )
			{
				 if ( ( designerHost.RootComponent as ActiveReport3 ).IsSerializing )
				 {
					 IsVsCalled = false ;
				 }
				else if ( e.NewValue != null && !e.NewValue.Equals( e.OldValue ) )
				{}
				else if ( e.OldValue != null && !e.OldValue.Equals( e.NewValue ) )
				{}
				else if ( e.NewValue != null && e.NewValue != null && !e.NewValue.Equals( e.OldValue ) )
				{}
				else
					IsVsCalled = false ;
			}

			// General undo entries are queued here for members with no special case below. Control
			// Size, Location, X1, X2, Y1, Y2 and section Height are skipped here, because they are
			// recorded further down only after the hub allows the change. Parameters and fields
			// are always recorded here.
			if ( IsVsCalled && undoManager != null && ! undoManager.IsOpen )
			{
				if ( e.Component is ARControl )
				{
					if (
						( e.Member.Name.CompareTo( "Size" ) != 0 ) &&
						( e.Member.Name.CompareTo( "Location" ) != 0 ) &&
						( e.Member.Name.CompareTo( "X1" ) != 0 ) &&
						( e.Member.Name.CompareTo( "X2" ) != 0 ) &&
						( e.Member.Name.CompareTo( "Y1" ) != 0 ) &&
						( e.Member.Name.CompareTo( "Y2" ) != 0 ) 
						)
					{
						ControlPropertyUndo lmosQueue = new ControlPropertyUndo(undoManager, (ActiveReport3)designerHost.RootComponent, e.Component as ARControl, e.Member.Name , e.OldValue , e.NewValue ) ;
						lmosQueue.drh = string.Format( Resources.DesignerSettings.GetString( "UNDOPROPERTYCHANGED","Property \"{0}\" changed" ) , e.Member.Name );
						
						undoManager.dre(lmosQueue);
					}
				}

				else if ( e.Component is Section )
				{
					if ( e.Member.Name.CompareTo( "Height" ) != 0 )
					{
						SectionPropertyUndo lmosQueue = new SectionPropertyUndo(undoManager, (ActiveReport3)designerHost.RootComponent, e.Component as Section , e.Member.Name , e.OldValue , e.NewValue ) ;
						lmosQueue.drh = string.Format( Resources.DesignerSettings.GetString( "UNDOPROPERTYCHANGED","Property \"{0}\" changed" ) , e.Member.Name);
						undoManager.dre(lmosQueue ) ;
					}
				}
				else if ( e.Component is DataDynamics.ActiveReports.Parameter )
				{
					ParameterPropertyUndo lopQueue = new ParameterPropertyUndo(undoManager, (ActiveReport3)designerHost.RootComponent, e.Component as DataDynamics.ActiveReports.Parameter , e.Member.Name , e.OldValue , e.NewValue ) ;
					lopQueue.drh = string.Format( Resources.DesignerSettings.GetString( "UNDOPROPERTYCHANGED","Property \"{0}\" changed" ) , e.Member.Name );
					undoManager.dre(lopQueue ) ;
				}
				else if ( e.Component is DataDynamics.ActiveReports.Field )
				{
					FieldPropertyUndo lomQueue = new FieldPropertyUndo(undoManager, (ActiveReport3)designerHost.RootComponent, e.Component as DataDynamics.ActiveReports.Field , e.Member.Name , e.OldValue , e.NewValue ) ;
					lomQueue.drh = string.Format( Resources.DesignerSettings.GetString( "UNDOPROPERTYCHANGED","Property \"{0}\" changed" ) , e.Member.Name );
					undoManager.dre(lomQueue) ;
				}
			}		   
			
			if ( e.Component is ActiveReport3 )
			{		
				switch (e.Member.Name)
				{
					// Switching MasterReport refreshes the designer view and, when available, the
					// explorer.
					case "MasterReport" :
						reportDesigner.RefreshDesignerView();
						if (PackageServices != null)
							PackageServices.RefreshExplorer();
						break;
					// DataSource and DataMember force IsVsCalled whenever a hub exists, so they
					// get an undo entry even while the report is serializing or the values compare
					// equal.
					case "DataSource":
					case "DataMember":
						if ( hub != null )
						{
							IsVsCalled = true ;
						}

						if (IsVsCalled && undoManager != null && !undoManager.IsOpen)
						{
							PropertyChangeAction lmosQueue = new PropertyChangeAction(undoManager, e.Component as IComponent, e.Member , e.OldValue , e.NewValue ) ;
							lmosQueue.drh = string.Format( Resources.DesignerSettings.GetString( "UNDOPROPERTYCHANGED","Property \"{0}\" changed" ) , e.Member.Name);
							undoManager.dre(lmosQueue ) ;
						}
						break ;

					// The hub may veto a print width change through valid. A veto writes the old
					// value back to the report. Otherwise undo is recorded, all bands are laid out
					// from the top, and the hub is told the layout changed.
					case "PrintWidth" :
						if ( hub != null )
						{
							hub.OnLayoutChanging( LayoutChangeType.ReportSize , SelectionType.Report , null  , e.NewValue , e.OldValue , null , null , ref valid  ) ;
						}

						if ( valid )
						{
							if (IsVsCalled && undoManager != null && !undoManager.IsOpen)
							{
								PropertyChangeAction lmosQueue = new PropertyChangeAction(undoManager, e.Component as IComponent, e.Member , e.OldValue , e.NewValue ) ;
								lmosQueue.drh = string.Format( Resources.DesignerSettings.GetString( "UNDOPROPERTYCHANGED","Property \"{0}\" changed" ) , e.Member.Name);
								undoManager.dre(lmosQueue ) ;
							}
							RelayoutFrom( 0 );
	
							if ( hub != null )
							{
								hub.OnLayoutChanged( LayoutChangeType.ReportSize ) ;
							}
						}
						else
						{
							( e.Component as DataDynamics.ActiveReports.ActiveReport3 ).PrintWidth = Convert.ToSingle( e.OldValue ) ;
						}
						break ;
				}
			}

			if ( e.Component is Section )
			{		
				switch (e.Member.Name)
				{
					case "Height" :
						// The hub is asked only when the old and new heights differ as strings. A
						// veto restores the old height.
						if ( hub != null && e.OldValue.ToString()!=e.NewValue.ToString())
						{
							hub.OnLayoutChanging( LayoutChangeType.SectionSize , SelectionType.Section ,( e.Component as Section).Name, e.NewValue , e.OldValue , null , null , ref valid  ) ;
						}
						if ( valid )
						{
							if (IsVsCalled && undoManager != null && !undoManager.IsOpen)
							{
								SectionPropertyUndo lmosQueue = new SectionPropertyUndo(undoManager, designerHost.RootComponent as ActiveReport3, e.Component as Section , e.Member.Name , e.OldValue , e.NewValue ) ;
								lmosQueue.drh = string.Format( Resources.DesignerSettings.GetString( "UNDOPROPERTYCHANGED","Property \"{0}\" changed" ) , e.Member.Name);
								undoManager.dre(lmosQueue ) ;
							}
							// A section no longer found in the report is laid out from the top.
							int index = report.Sections.IndexOf( e.Component as Section ) ;
							RelayoutFrom( index < 0 ? 0 : index );
							
							if ( hub != null )
							{
								hub.OnLayoutChanged( LayoutChangeType.SectionSize ) ;
							}
						}
						else
						{
							( e.Component as Section ).Height = Convert.ToSingle( e.OldValue ) ;
						}
						break;
						
					case "Name":
						RefreshSectionName( e.Component as Section );	
						break ;
				}
			}

			// For any ARControl, composite notifications are raised first. Then size, location and
			// line end-point changes follow the same pattern: ask the hub when the value really
			// changed, then either record undo and report the change, or restore the old value on
			// a veto.
			if ( e.Component is ARControl )
			{			
				if (e.Component is ChartControl)
				{					
					switch ( e.Member.Name )
					{
						case "Style" :
						case "Color" :
						case "Gradient" :
						case "Color2" :
						case "Alpha" :
						case "ContextMenu" :
							PropertyDescriptor backdropProperty = TypeDescriptor.GetProperties( e.Component )[ "Backdrop" ] ;
							if ( backdropProperty != null )
							{
								componentChangeService.OnComponentChanged( e.Component , backdropProperty , null , null );
							}
							break ;
					}
				}
				
				switch ( e.Member.Name )
				{
					case "Alignment" :
					case "BackColor" :
					case "ClassName" :
					case "Font" :
					case "ForeColor" :
					case "VerticalAlignment" :
					case "WordWrap" :
						#region reset format state
						// Alignment, Font and ClassName changes reset the designer's format state
						// before the Style notification is raised.
						if ( e.Member.Name == "Alignment" || e.Member.Name == "Font" || e.Member.Name == "ClassName" )
						{
							ReportDesigner _designer = designerHost.GetDesigner( designerHost.RootComponent ) as ReportDesigner ;
							if ( _designer != null )
								_designer.ResetFormatState();
						}
						#endregion

						PropertyDescriptor styleProperty = TypeDescriptor.GetProperties( e.Component )[ "Style" ] ;
						if ( styleProperty != null )
						{
							componentChangeService.OnComponentChanged( e.Component , styleProperty , null , null );
						}
						// TypeDescriptor.Refresh makes property views read the component's
						// properties again after a style member changed.
						TypeDescriptor.Refresh( e.Component ) ;
						break ;

					case "Size" :
						PropertyDescriptor heightProperty = TypeDescriptor.GetProperties( e.Component )[ "Height" ] ;
						PropertyDescriptor widthProperty = TypeDescriptor.GetProperties( e.Component )[ "Width" ] ;
						if ( heightProperty != null )
						{
							componentChangeService.OnComponentChanged( e.Component , heightProperty , null , null );

						}
						if ( widthProperty != null )
						{
							componentChangeService.OnComponentChanged( e.Component , widthProperty , null , null );
						}
						
						if ( hub != null && ! e.OldValue.Equals( e.NewValue ))
						{
							hub.OnLayoutChanging( LayoutChangeType.ControlSize , SelectionType.Control , (e.Component as ARControl).Name , e.NewValue , e.OldValue , null , null , ref valid  ) ;
						}
						
						if ( valid )
						{
							if (IsVsCalled && undoManager != null && !undoManager.IsOpen)
							{
								ControlPropertyUndo lmosQueue = new ControlPropertyUndo(undoManager, (ActiveReport3)designerHost.RootComponent, e.Component as ARControl, e.Member.Name , e.OldValue , e.NewValue ) ;
								lmosQueue.drh = string.Format( Resources.DesignerSettings.GetString( "UNDOPROPERTYCHANGED","Property \"{0}\" changed" ) , e.Member.Name);
								undoManager.dre(lmosQueue ) ;
							}
							if ( hub != null && ! e.OldValue.Equals( e.NewValue ))
							{
								hub.OnLayoutChanged( LayoutChangeType.ControlSize ) ;
							}
						}
						else
						{	
							( e.Component as ARControl ).Size = (System.Drawing.SizeF) e.OldValue ;
						}
						break ;

					case "Location" :
						PropertyDescriptor leftProperty = TypeDescriptor.GetProperties( e.Component )[ "Left" ] ;
						PropertyDescriptor topProperty = TypeDescriptor.GetProperties( e.Component )[ "Top" ] ;
						if ( leftProperty != null )	
						{
							componentChangeService.OnComponentChanged( e.Component , leftProperty , null , null );
						}

						if ( topProperty != null )	
						{
							componentChangeService.OnComponentChanged( e.Component , topProperty , null , null );
						}
						// The section names stored on the control's designer, for example by
						// MoveSelectedControls, go to the hub and to the move undo, which looks
						// both sections up by name.
						ReportControlDesigner rcd = designerHost.GetDesigner( e.Component as IComponent ) as ReportControlDesigner ;
						string oldSectionName = null ;
						string newSectionName = null ;
						if ( rcd != null )
						{
							oldSectionName = rcd.OldSectionName ;
							newSectionName = rcd.NewSectionName ;
						}

						if ( hub != null && ! e.OldValue.Equals( e.NewValue ))
						{
							hub.OnLayoutChanging( LayoutChangeType.ControlMove , SelectionType.Control , (e.Component as ARControl).Name , e.NewValue , e.OldValue , oldSectionName , newSectionName , ref valid ) ;
						}
						
						if ( valid )
						{
							if (IsVsCalled && undoManager != null && !undoManager.IsOpen)
							{
								ControlMoveUndo lmosQueue = null ;
								Section fromSection = report.Sections[ oldSectionName ];
								Section toSection = null ;
								if ( newSectionName != null )
									toSection = report.Sections[ newSectionName ];
								lmosQueue = new ControlMoveUndo(
									designerHost , 
									undoManager ,
									fromSection , 
									toSection , 
									new ARControl[]{ e.Component as ARControl } ,
									new PointF[]{(PointF)e.OldValue}, 
									new PointF[]{ (PointF)e.NewValue } ) ;
								undoManager.dre(lmosQueue ) ;
							}
							if ( hub != null && ! e.OldValue.Equals( e.NewValue ))
							{
								hub.OnLayoutChanged( LayoutChangeType.ControlMove ) ;
							}
						}
						else
						{
							( e.Component as ARControl ).Location = (System.Drawing.PointF)e.OldValue ;
						}
						break ;

					// Line end points are recorded through ControlPropertyUndo on the Line. A veto
					// writes the old float value back.
					case "X1" :
						if ( hub != null && ! e.OldValue.Equals( e.NewValue ) )
						{
							hub.OnLayoutChanging( LayoutChangeType.ControlMove , SelectionType.Control , (e.Component as ARControl).Name , e.NewValue , e.OldValue , null , null , ref valid  ) ;
						}
						if ( valid )
						{
							if (IsVsCalled && undoManager != null && !undoManager.IsOpen)
							{
								ControlPropertyUndo lmosQueue = new ControlPropertyUndo(undoManager, (ActiveReport3)designerHost.RootComponent, e.Component as Line , e.Member.Name , e.OldValue , e.NewValue ) ;
								lmosQueue.drh = string.Format( Resources.DesignerSettings.GetString( "UNDOPROPERTYCHANGED","Property \"{0}\" changed" ) , e.Member.Name);
								undoManager.dre(lmosQueue ) ;
							}
							if ( hub != null && ! e.OldValue.Equals( e.NewValue ) )
							{
								hub.OnLayoutChanged( LayoutChangeType.ControlMove ) ;
							}
						}
						else
						{
							( e.Component as Line ).X1 = (float) e.OldValue ;
						}
						break ;

					case "X2" :
						if ( hub != null && ! e.OldValue.Equals( e.NewValue ))
						{
							hub.OnLayoutChanging( LayoutChangeType.ControlMove , SelectionType.Control , (e.Component as ARControl).Name , e.NewValue , e.OldValue , null , null , ref valid  ) ;
						}
						if ( valid )
						{
							if (IsVsCalled && undoManager != null && !undoManager.IsOpen)
							{
								ControlPropertyUndo lmosQueue = new ControlPropertyUndo(undoManager, (ActiveReport3)designerHost.RootComponent, e.Component as Line , e.Member.Name , e.OldValue , e.NewValue ) ;
								lmosQueue.drh = string.Format( Resources.DesignerSettings.GetString( "UNDOPROPERTYCHANGED","Property \"{0}\" changed" ) , e.Member.Name);
								undoManager.dre(lmosQueue ) ;
							}
							if ( hub != null && ! e.OldValue.Equals( e.NewValue ) )
							{
								hub.OnLayoutChanged( LayoutChangeType.ControlMove ) ;
							}
						}
						else
						{
							( e.Component as Line ).X2 = (float) e.OldValue ;
						}
						break ;

					case "Y1" :
						if ( hub != null && ! e.OldValue.Equals( e.NewValue ))
						{
							hub.OnLayoutChanging( LayoutChangeType.ControlMove , SelectionType.Control , (e.Component as ARControl).Name , e.NewValue , e.OldValue , null , null , ref valid  ) ;
						}
						if ( valid )
						{
							if (IsVsCalled && undoManager != null && !undoManager.IsOpen)
							{
								ControlPropertyUndo lmosQueue = new ControlPropertyUndo(undoManager, (ActiveReport3)designerHost.RootComponent, e.Component as Line , e.Member.Name , e.OldValue , e.NewValue ) ;
								lmosQueue.drh = string.Format( Resources.DesignerSettings.GetString( "UNDOPROPERTYCHANGED","Property \"{0}\" changed" ) , e.Member.Name);
								undoManager.dre(lmosQueue) ;
							}
							if ( hub != null && ! e.OldValue.Equals( e.NewValue ) )
							{
								hub.OnLayoutChanged( LayoutChangeType.ControlMove ) ;
							}
						}
						else
						{
							( e.Component as Line ).Y1 = (float) e.OldValue ;
						}
						break ;

					case "Y2" :
						if ( hub != null && ! e.OldValue.Equals( e.NewValue ))
						{
							hub.OnLayoutChanging( LayoutChangeType.ControlMove , SelectionType.Control , (e.Component as ARControl).Name , e.NewValue , e.OldValue , null , null , ref valid  ) ;
						}
						if ( valid )
						{
							if (IsVsCalled && undoManager != null && !undoManager.IsOpen)
							{
								ControlPropertyUndo lmosQueue = new ControlPropertyUndo(undoManager, (ActiveReport3)designerHost.RootComponent, e.Component as Line , e.Member.Name , e.OldValue , e.NewValue ) ;
								lmosQueue.drh = string.Format( Resources.DesignerSettings.GetString( "UNDOPROPERTYCHANGED","Property \"{0}\" changed" ) , e.Member.Name);
								undoManager.dre(lmosQueue ) ;
							}
							if ( hub != null && ! e.OldValue.Equals( e.NewValue ) )
							{
								hub.OnLayoutChanged( LayoutChangeType.ControlMove ) ;
							}
						}
						else
						{
							( e.Component as Line ).Y2 = (float) e.OldValue ;
						}
						break ;
				}
			}
		}

		/// <summary>
		/// Finds the WindowsForms view of the report's designer and, when it has a script editor
		/// view, sets that editor's language to the report's ScriptLanguage. Returns quietly when
		/// either lookup fails.
		/// </summary>
		private void CheckReportHandlingCurrentVeiwCode()
		{
			ReportDesigner _designer = designerHost.GetDesigner( (IComponent)report ) as ReportDesigner ;
			if ( _designer == null )
				return ;

			ReportDesignerMain _main = _designer.GetView( ViewTechnology.WindowsForms ) as ReportDesignerMain ;
			if ( _main == null )
				return ;

			if ( _main.ScriptEditorView != null )
				_main.ScriptEditorView.SetLanguage( report.ScriptLanguage );
		}

		#endregion
		#endregion
		/// <summary>
		/// Reflects a section added to the report: it goes into sections at the event's index, and
		/// its band goes in at the report's index. The event is ignored when the report no longer
		/// contains the section.
		/// </summary>
		private void OnSectionAdded(object sender, SectionEventArgs e)
		{
			if( report.Sections.Contains( e.Section ) )
			{
				sections.Insert( e.SectionIndex , e.Section );
				AddSectionBand( e.Section ) ;
				Invalidate();
			}
		}

		/// <summary>
		/// Removes the band of a section that was being shown. While the hub's script editor is
		/// open, the section is also removed from the designer container when a component of that
		/// name exists there.
		/// </summary>
		private void OnSectionRemoved (object sender, SectionEventArgs e)
		{
			if( sections.Contains( e.Section ) )
			{
				sections.Remove( e.Section ) ;
				if ( EventHub != null && EventHub.IsScriptEditorOpen )
				{
					if ( designerHost.Container.Components[e.Section.Name] != null)
					{
						designerHost.Container.Remove( e.Section );
					}
				}
				RemoveSectionBand( e.Section , e.SectionIndex ) ;
				Invalidate();
			}
		}
		#region About section rename
		/// <summary>
		/// Copies the section's current Name into its header title. Only the first matching header
		/// is updated, and the surface repaints even when none matched.
		/// </summary>
		internal void RefreshSectionName( Section section )
		{
			foreach ( SectionHeader  sectionInfo in sectionHeaders)
			{
				if ( sectionInfo.DesignControl.Section == section )
				{
					sectionInfo.Title = section.Name ;
					break;
				}
			}
			Invalidate();
		}
		/// <summary>
		/// Same as RefreshSectionName, but with the title supplied by the caller. OnComponentRename
		/// passes the event's NewName.
		/// </summary>
		internal void SetSectionName( Section section , string newName )
		{
			foreach ( SectionHeader  sectionInfo in sectionHeaders)
			{
				if ( sectionInfo.DesignControl.Section == section )
				{
					sectionInfo.Title = newName ;
					break;
				}
			}
			Invalidate();
		}

		private void OnComponentRename( object sender , ComponentRenameEventArgs e )
		{
			if ( e.Component is Section )
			{
				SetSectionName( e.Component as Section , e.NewName ) ;
			}
		}
		#endregion
		/// <summary>
		/// The designer's SelectNextItem takes the negated flag; base tab handling runs only when
		/// the designer does not move the selection.
		/// </summary>
		protected override bool ProcessTabKey(bool forward)
		{
			return ( reportDesigner.SelectNextItem( ! forward ) || base.ProcessTabKey( forward ) ) ;
		}
		
		#region About selection
		/// <summary>
		/// Keeps selectedDesignControl pointing at the design control of the primary selection when
		/// that selection is a Section, and at null otherwise. The designer view is refreshed only
		/// when the control actually changes. The loop casts every child to SectionDesignControl,
		/// so the surface must hold no other kind of child.
		/// </summary>
		private void OnSelectionChanged( object sender , EventArgs e )
		{
			if ( selectionService.PrimarySelection is Section )
			{
				Section section = selectionService.PrimarySelection as Section ;
				foreach ( SectionDesignControl child in Controls )
				{
					if ( child.Section == section && selectedDesignControl != child )
					{
						selectedDesignControl = child ;
						reportDesigner.RefreshDesignerView();
						break ;
					}
					else if ( child.Section == section && selectedDesignControl == child )
					{
						break ;
					}
				}
			}
			else
			{
				if ( selectedDesignControl != null )
				{
					selectedDesignControl = null ;
					reportDesigner.RefreshDesignerView();
				}
			}
		}

		#endregion
		#region Align selection controls vertically
		/// <summary>
		/// Centres the selected controls vertically within each section in sectionList. Each
		/// section's group moves as one block, so the controls keep their spacing. The offset
		/// (height - (bottom + top)) / 2 moves the group's midpoint onto the section's midpoint;
		/// for example, height 2 with tops from 0.2 and bottoms to 0.8 gives 0.5, so the group
		/// spans 0.7 to 1.3. A section whose header has IsCollapsed false counts as height 0.
		/// </summary>
		internal void CenterSelectedControls( ARControl[] selArray , ArrayList sectionList )
		{
			//oSelection可以同时选中多个section中的控件,需要将每个section区分开
			if ( selArray == null || selArray.Length == 0 )
				return ;

			int _count = sectionHeaders.Count ;
			for ( int i = 0 ; i < _count ; i ++ )
			{
				// 每个section的尺寸都不同
				SectionHeader posInfo = sectionHeaders[ i ] as SectionHeader ;
				Section section = posInfo.DesignControl.Section;
				if ( sectionList.Contains( section ) )
				{
					//区分出每个Section的Tools
					ARControl[] toolInSectionArray = GetControlsInSection ( selArray , 
						section , 
						sectionList.Count == 1 );

					if ( toolInSectionArray == null || toolInSectionArray.Length == 0 )
						continue ;

					// Select Vertically
					int iCount = toolInSectionArray.Length ;
					ARControl tool = toolInSectionArray[ 0 ];
					float fMinTop = tool.Top ;
					float fMaxBottom = tool.Top + tool.Height ;
					for ( int j = 1 ; j < iCount ; j ++ )
					{
						tool = toolInSectionArray[ j ];
						if ( tool.Top < fMinTop )
						{
							fMinTop = tool.Top ;
						}
						if ( tool.Top + tool.Height > fMaxBottom )
						{
							fMaxBottom = tool.Top + tool.Height ;
						}
					}

					float fSectionHeight = posInfo.IsCollapsed ? section.Height : 0 ;
					float fOffsetY = ( fSectionHeight - ( fMaxBottom + fMinTop )) / 2 ;
					for ( int j = 0 ; j < iCount ; j ++ )
					{
						tool = toolInSectionArray[j];
                        
						// Writing through the Location descriptor lets OnComponentChanged's
						// Location case ask the hub and record a move undo for each control.
						PropertyDescriptor loctionPropery  = TypeDescriptor.GetProperties( tool )[ "Location" ];

						if ( loctionPropery != null)
						{
							loctionPropery.SetValue( tool 
								, new PointF( 
								tool.Left, 
								tool.Top + fOffsetY  
								)
								);
						}
					}
				}
			}
		}

		/// <summary>
		/// When only one section is involved, returns the whole selection unchanged. Otherwise
		/// returns the controls whose Parent is the given section, in selection order, or null when
		/// there are none, which the caller skips.
		/// </summary>
		private ARControl[] GetControlsInSection (ARControl[] selArray , Section section , bool areAllCotrolsInOneSection )
		{
			if ( areAllCotrolsInOneSection )
				return selArray ;

			int selArrayLen = selArray.Length ;
			ARControl current = null;
			ArrayList arrayList = new ArrayList(); 
			for ( int i = 0 ; i < selArrayLen ; i ++ )
			{
				current = selArray[ i ] as ARControl ;
				if ( current != null )
				{
					Section ownerSection = current.Parent as Section;
					if ( ownerSection != null && ownerSection == section )
					{
						arrayList.Add( current ) ;
					}
				}

			}

			if ( arrayList.Count == 0 )
			{
				return null ;
			}

			ARControl[] Array = new ARControl[ arrayList.Count ] ;
			int j = 0 ;
			foreach ( ARControl arControl in arrayList ) 
			{
				Array[ j ++ ] = arControl ;
			}
			arrayList.Clear();

			return Array ;
		}
		#endregion
	}
}
