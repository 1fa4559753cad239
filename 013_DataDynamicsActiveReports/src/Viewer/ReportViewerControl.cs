/*
 * Hosts report pages in two interchangeable layouts: a pair of page-view hosts for Normal mode and
 * a pair of continuous-scroll controls. In each pair a first and a second pane sit on either side
 * of a horizontal Splitter. Most properties and toolbar commands go to one pane, chosen by
 * m_eViewType and m_TargetView, so the same call reaches whichever page host or scroll control is
 * shown. Document events drive refresh: when rendering starts the old pages are cleared and a
 * BackgroundRefresher thread is started, page-list changes are marshalled to the UI thread, and
 * most paths end by pushing page, history and zoom state into the toolbar through
 * UpdateForPageChange. The toolbar, page-number box, zoom combo and find dialog are wired when a
 * Viewer is attached through HostViewer, and unwired in Dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using DataDynamics.ActiveReports.Toolbar;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Viewer;
using DataDynamics.ActiveReports;

namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
	/// Hosts the views of a report, as page views or as continuous scroll views, with an optional split.
	/// </summary>
	[ToolboxItem(false)]
	internal class ReportViewerControl : System.Windows.Forms.Control
	{
		/// <summary>
		/// Distance in pixels from the top or bottom edge within which a dropped splitter closes
		/// the split instead of resizing it. With a 400-pixel client area, a drop above 60 or below
		/// 340 closes it.
		/// </summary>
		private const int FollowTolerance = 60;//pixels
		
		/// <summary>
		/// Zoom values indexed by the zoom combo's selected item, so the combo's item order must
		/// match this array; index 4 gives 1.00. The two negative entries are not scale factors:
		/// picking either one disables the LastZoom and NextZoom tools, and in continuous-scroll
		/// mode -2 switches back to Normal before it is applied.
		/// </summary>
		private static readonly float[]	m_Zooms = new float[10] {
			0.10f, 0.25f, 0.50f, 0.75f, 1.00f, 2.00f, 4.00f, 8.00f, -1.0f, -2.0f};
		
		private ViewerToolbar				m_Toolbar;
		/// <summary>
		/// Runs its loop on m_pagesThread while the document is rendering. Both are created
		/// together in Document_InProgressChanged and are stopped and dropped together.
		/// </summary>
		private BackgroundRefresher			m_PageRenderer;
		/// <summary>
		/// Page-view host for the first, upper pane in Normal mode. It fills the control unless a
		/// split is active, in which case it docks to the top.
		/// </summary>
		private PageViewerHost				m_FirstReportView;
		/// <summary>
		/// Page-view host for the lower pane; it stays hidden until a split is shown.
		/// </summary>
		private PageViewerHost				m_SecondReportView;
		/// <summary>
		/// Continuous-scroll counterparts of the two page hosts. They are created on the first
		/// switch to ContinuousScroll and kept after that.
		/// </summary>
		private ContinuousScrollReportViewControl reportViewControl1;
		private ContinuousScrollReportViewControl reportViewControl2;
		private PageNumber					m_PageNumber;
		private ZoomCombo					m_ZoomCombo;
		private System.Windows.Forms.Splitter m_theSplitter;
		private System.Threading.Thread		m_pagesThread;
		/// <summary>
		/// The document whose pages are shown. Its InProgressChanged and Pages.Changed events are
		/// subscribed while it is set, and most toolbar updates read its page count without a null
		/// check.
		/// </summary>
		private Document.Document			m_document;
		/// <summary>
		/// True while the document reports rendering in progress. It is passed inverted to the
		/// toolbar and the page-number box, and it decides whether page-list changes refresh the
		/// views at once.
		/// </summary>
		private bool						m_rendering=false;
		/// <summary>
		/// Set true on each page-list change; this class only ever sets it.
		/// </summary>
		private bool						m_bNeedsRefresh=false;
		/// <summary>
		/// Created by the first ShowFindDialog call and reused after that.
		/// </summary>
		private FindDialog					m_findDialog=null;
		private Viewer						m_viewer=null;
		/// <summary>
		/// Set only by the constructor that takes a TabbedPageView.
		/// </summary>
		private TabbedPageView				m_tab;
		/// <summary>
		/// Backing delegates for the HyperLink and ZoomChanged events, combined under a lock by the
		/// event accessors.
		/// </summary>
		private HyperLinkEventHandler		m_HyperLinkHandler;
		private ZoomChangedEventHandler		m_ZoomChangedHandler;
		/// <summary>
		/// Invoked directly by the WorkspaceColor and PageBackColor setters.
		/// </summary>
		internal BackColorChangedEventHandler			backColorChanged;
		internal ForeColorChangedEventHandler	foreColorChanged;
		/// <summary>
		/// Selects which pane properties and commands act on. Some setters honour BothViews by
		/// writing both panes, while getters treat BothViews as the first view.
		/// </summary>
		private TargetView					m_TargetView = TargetView.FirstView;
		private System.Drawing.Color		m_CanvasColor = System.Drawing.SystemColors.AppWorkspace;
		private System.Drawing.Color		m_PageColor = System.Drawing.Color.White;
		/// <summary>
		/// Whether the second pane and the splitter are shown. It becomes true only through
		/// BeginSplit or through the SplitActive setter in Normal mode.
		/// </summary>
		private bool						m_bSplitActive = false;
		/// <summary>
		/// Split position as a whole percentage of client height, so a resize keeps the split's
		/// proportion. -1 means not yet computed, and OnSizeChanged then derives it from the
		/// splitter.
		/// </summary>
		private short						m_splitPercent = -1;
		private bool						m_bEnableSelection = false;
		private DisplayUnits				m_displayUnits = DisplayUnits.Inches;
		private ViewType					m_eViewType = ViewType.Normal;
		
		// Fields related to printer settings.
		private float						m_printerWidth = -1;
		/// <summary>
		/// Like m_printerWidth above, this holds the paper size in inches, read lazily from the
		/// document's printer; -1 means not read yet. Setting the document or starting a render
		/// resets both to -1, so the next read fetches them again.
		/// </summary>
		private float						m_printerHeight = -1;
		/// <summary>
		/// Filled in by ReadPrinterPaper together with the paper size.
		/// </summary>
		private Document.PageOrientation	m_printerOrientation = Document.PageOrientation.Portrait;
		private System.ComponentModel.Container components = null;
		private ColorTheme m_Theme = ColorTheme.Normal;
		
		/// <summary>
		/// Builds the three children and adds them so that the first view is docked first. AddRange
		/// puts the first array element at index 0, the top of the z-order, and docking lays out
		/// from the highest index down. The first view, last in the array, therefore claims its
		/// space before the splitter and the second view.
		/// </summary>
		public ReportViewerControl()
		{
			// Double buffering with all painting in WM_PAINT and user painting keeps repaints from
			// flickering; Selectable lets the control take focus.
			this.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer 
				| System.Windows.Forms.ControlStyles.AllPaintingInWmPaint
				| System.Windows.Forms.ControlStyles.UserPaint
				| System.Windows.Forms.ControlStyles.Selectable
				, true);
			// A SecurityException during child setup is swallowed so the control can still be
			// constructed under restricted permissions; in that case the children may not be
			// added.
			try
			{
				//initialize child controls
				InitializeComponent();
				// Do not set the dock value to fill in the designer
				//since it will clobber splitter resizing
				this.Dock = System.Windows.Forms.DockStyle.Fill;
				this.Controls.AddRange(new System.Windows.Forms.Control[]{m_SecondReportView, m_theSplitter, m_FirstReportView});
			}
			catch(System.Security.SecurityException)
			{
			}
		}

		/// <summary>
		/// Constructor used from a TabbedPageView. It takes the toolbar from that view before the
		/// children are built. No document is set, so ReportDocument must be assigned before
		/// document-dependent members are used.
		/// </summary>
		public ReportViewerControl(TabbedPageView tabbedPageView)
		{
			m_tab = tabbedPageView;
			m_Toolbar = m_tab.Toolbar;
			
			this.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer 
				| System.Windows.Forms.ControlStyles.AllPaintingInWmPaint
				| System.Windows.Forms.ControlStyles.UserPaint
				| System.Windows.Forms.ControlStyles.Selectable
				, true);
			try
			{
				//initialize child controls
				InitializeComponent();
				// Do not set the dock value to fill in the designer
				//since it will clobber splitter resizing
				this.Dock = System.Windows.Forms.DockStyle.Fill;
				this.Controls.AddRange(new System.Windows.Forms.Control[]{m_SecondReportView, m_theSplitter, m_FirstReportView});
			}
			catch(System.Security.SecurityException)
			{
			}
		}
		
		/// <summary>
		/// Builds the children through the default constructor, then binds them to the document and
		/// the toolbar. The document must be non-null, because its events are subscribed
		/// unconditionally at the end.
		/// </summary>
		public ReportViewerControl(Document.Document document, ViewerToolbar toolbar) : this()
		{
			m_document = document;
			m_Toolbar = toolbar;

			if (reportViewControl1 != null)
			{
				reportViewControl1.ReportViewPage = this;
				reportViewControl1.UpdateContent();
			}
			if (reportViewControl2 != null)
			{
				reportViewControl2.ReportViewPage = this;
				reportViewControl2.UpdateContent();
			}

			if (m_SecondReportView != null)
			{
				// Points each page view back at this control, then loads the document's pages into
				// it.
				m_SecondReportView.PageView.HostViewer = this;
				m_SecondReportView.RefreshPages( );
			}

			if (m_FirstReportView != null)
			{
				m_FirstReportView.PageView.HostViewer = this;
				m_FirstReportView.RefreshPages( );
			}

			// Rendering state and page-list changes drive all later refreshes. Dispose and the
			// ReportDocument setter remove these same handlers.
			m_document.InProgressChanged += new CellEventHandler(Document_InProgressChanged);
			m_document.Pages.Changed += new ChangedEventHandler(Document_PagesChanged);
		}
		#region Clean up
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed cleanup unsubscribes from every event source before releasing the children,
			// so no handler runs on a disposed control.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				if(m_viewer != null && m_viewer.Document != null)
				{
					// Removing with a new delegate instance works because Delegate.Remove matches
					// on target and method, not on the instance.
					m_viewer.Document.CurrentPageChanged -= new ExportEventHandler(Document_CurrentPageChanged);
				}
				if(m_document != null)
				{
					m_document.InProgressChanged -= new CellEventHandler(Document_InProgressChanged);
					m_document.Pages.Changed -= new ChangedEventHandler(Document_PagesChanged);
				}
				if(m_PageRenderer != null)
				{
					try
					{
						// The refresher loop is told to stop before the wait. Join waits at most
						// one second, so disposal does not block for long, and the finally blocks
						// clear both fields even if Join throws.
						m_PageRenderer.Running = false;
						if(m_pagesThread != null)
						{
							try
							{
								if(m_pagesThread.IsAlive)
								{
									m_PageRenderer.Running = false;
									m_pagesThread.Join(1000);
								}
							}
							finally
							{
								m_pagesThread = null;
							}
						}
					}
					finally
					{
						m_PageRenderer = null;
					}
				}
				if(m_Toolbar != null)
				{
					m_Toolbar.ToolClick -= new ToolClickEventHandler(OnToolClick);
					m_Toolbar = null;
				}
				if(m_PageNumber != null)
				{
					m_PageNumber.Return -= new PageNumberReturnEventHandler(OnLinkPageNumberChanged);
					m_PageNumber.NextPage -= new PageNumberNextPageEventHandler(OnNextPageButtonClicked);
					m_PageNumber.PrevPage -= new PageNumberPrevPageEventHandler(OnPrevPageButtonClicked);
					m_PageNumber = null;
				}
				if(m_ZoomCombo != null)
				{
					m_ZoomCombo.SelectedIndexChanged -= new System.EventHandler(OnZoomComboSelectedIndexChanged);
					m_ZoomCombo.ComboEditReturn -= new ComboEditEventHandler(OnComboEditReturn);
					m_ZoomCombo = null;
				}

				if(m_findDialog != null)
				{
					if(m_viewer != null)
					{
						m_findDialog.Find -= new FindEventHandler(m_viewer.OnFindEventHandler);
					}
					m_findDialog = null;
				}

				// Removes the viewer subscriptions that HostViewer added.
				if(m_viewer != null)
				{
					this.HyperLink -= new HyperLinkEventHandler(m_viewer.OnHyperLinkEventHandler);
					this.ZoomChanged -= new ZoomChangedEventHandler(m_viewer.OnZoomChangedEventHandler);
				}


				// Page hosts are disposed, while continuous views get ReleaseResources instead.
				if(m_FirstReportView != null)
				{
					((System.ComponentModel.Component)this.m_FirstReportView).Dispose();
					this.m_FirstReportView = null;
				}

				if(reportViewControl1 != null)
				{
					reportViewControl1.ReleaseResources(); this.reportViewControl1 = null;
				}

				if(m_SecondReportView != null)
				{
					((System.ComponentModel.Component)this.m_SecondReportView).Dispose();
					this.m_SecondReportView = null;
				}
				if(reportViewControl2 != null)
				{
					reportViewControl2.ReleaseResources();
					this.reportViewControl2 = null;
				}
				if(m_theSplitter != null)
				{
					m_theSplitter.SplitterMoved -= new System.Windows.Forms.SplitterEventHandler(m_theSplitter_SplitterMoved);
					((System.ComponentModel.Component)this.m_theSplitter).Dispose();
					this.m_theSplitter = null;
				}
				// Clearing last detaches any children still present, including continuous views
				// swapped in by ViewMode.
				this.Controls.Clear();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Designer-style setup. Both hosts start at page 0 with zoom 1.0 and Dock Fill. The
		/// splitter docks to the top with zero minimum sizes, so it can be dragged to either edge,
		/// where SplitterMoved closes the split. The splitter and the second host start hidden.
		/// </summary>
		private void InitializeComponent()
		{
			m_FirstReportView = new PageViewerHost();
			m_theSplitter = new System.Windows.Forms.Splitter();
			m_SecondReportView = new PageViewerHost();
			// 
			// m_FirstReportView
			// 
			this.m_FirstReportView.PageNumber = 0;
			this.m_FirstReportView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_FirstReportView.Location = new System.Drawing.Point(311, 17);
			this.m_FirstReportView.Name = "firstReportView";
			this.m_FirstReportView.Size = new System.Drawing.Size(600, 225);
			this.m_FirstReportView.TabIndex = 0;
			this.m_FirstReportView.Text = "First ReportView";
			this.m_FirstReportView.ZoomFactor = 1.0f;
			// 
			// m_theSplitter
			// 
			this.m_theSplitter.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_theSplitter.Location = new System.Drawing.Point(17, 17);
			this.m_theSplitter.MinExtra = 0;
			this.m_theSplitter.MinSize = 0;
			this.m_theSplitter.Name = "m_theSplitter";
			this.m_theSplitter.Size = new System.Drawing.Size(600, 3);
			this.m_theSplitter.TabIndex = 1;
			this.m_theSplitter.TabStop = false;
			this.m_theSplitter.Visible = false;
			this.m_theSplitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.m_theSplitter_SplitterMoved);
			// 
			// m_SecondReportView
			// 
			this.m_SecondReportView.PageNumber = 0;
			this.m_SecondReportView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_SecondReportView.Location = new System.Drawing.Point(135, 17);
			this.m_SecondReportView.Name = "this.secondReportView";
			this.m_SecondReportView.Size = new System.Drawing.Size(600, 225);
			this.m_SecondReportView.TabIndex = 2;
			this.m_SecondReportView.Text = "Second Report View";
			this.m_SecondReportView.Visible = false;
			this.m_SecondReportView.ZoomFactor = 1.0f;

			this.Size = new System.Drawing.Size(416, 224);
			this.Text = "ReportViewer";
		}				
		#endregion
		#endregion

		#region Public interface
		
		#region properties
		/// <summary>
		/// A new theme is forwarded to the page hosts, and only when it differs from the current
		/// one.
		/// </summary>
		[DefaultValue(typeof(ColorTheme), "Normal")]
		public ColorTheme Theme
		{
			get{return m_Theme;}
			set
			{
				if ( m_Theme != value)
				{
					m_Theme = value;
					m_FirstReportView.Theme = value;
					if (m_SecondReportView != null)
					{
						m_SecondReportView.Theme = value;
					}
				}
			}//set
		}

		/// <summary>
		/// Switching mode replaces the whole Controls collection with the other pair of panes while
		/// keeping the page shown, then refreshes the toolbar's mode buttons.
		/// </summary>
		public ViewType ViewMode
		{
			get {return m_eViewType;}
			set
			{
				if (m_eViewType != value)
				{
					// Read before m_eViewType changes, because CurrentPage reads from the pair for
					// the current mode. A value of 0 or less means no page and is not restored.
					int page = CurrentPage;
					m_eViewType = value;
					this.SuspendLayout();
					switch (m_eViewType)
					{
						case ViewType.ContinuousScroll:
							// Continuous mode starts out targeting the first pane, so the document
							// is loaded into reportViewControl1 below.
							m_TargetView = TargetView.FirstView;
							if (reportViewControl1 == null)
							{
								reportViewControl1 = new ContinuousScrollReportViewControl();
							}
							// The continuous controls copy visibility, bounds and docking from the
							// page hosts, so a split layout carries over to the same slots.
							reportViewControl1.Visible = m_FirstReportView.Visible;
							reportViewControl1.Location = m_FirstReportView.Location;
							reportViewControl1.Size = m_FirstReportView.Size;
							reportViewControl1.Dock = m_FirstReportView.Dock;
							reportViewControl1.ReportViewPage = this;
							if (reportViewControl2 == null)
							{
								reportViewControl2 = new ContinuousScrollReportViewControl();
							}
							reportViewControl2.Visible = m_SecondReportView.Visible;
							reportViewControl2.Location = m_SecondReportView.Location;
							reportViewControl2.Size = m_SecondReportView.Size;
							reportViewControl2.Dock = m_SecondReportView.Dock;
							reportViewControl2.ReportViewPage = this;
							m_FirstReportView.Visible = false;
							m_SecondReportView.Visible = false;
							// The children are re-added in the same second, splitter, first order,
							// so docking still lays out the first pane first.
							this.Controls.Clear();
							this.Controls.AddRange(new System.Windows.Forms.Control[]{reportViewControl2, m_theSplitter, reportViewControl1});
							if (m_TargetView == TargetView.FirstView)
							{
								reportViewControl1.Document = ReportDocument;
								reportViewControl1.UpdateContent();
							}
							else
							{
								reportViewControl2.Document = ReportDocument;
								reportViewControl2.UpdateContent();
							}
							break;
						case ViewType.Normal:
							if (m_FirstReportView == null)
							{
								m_FirstReportView = new PageViewerHost();
							}
							// Back in Normal mode, the page hosts take over the layout of the
							// continuous controls they replace.
							m_FirstReportView.Visible = reportViewControl1.Visible;
							m_FirstReportView.Location = reportViewControl1.Location;
							m_FirstReportView.Size = reportViewControl1.Size;
							m_FirstReportView.Dock = reportViewControl1.Dock;
							if (m_SecondReportView == null)
							{
								m_SecondReportView = new PageViewerHost();
							}
							m_SecondReportView.ResetView();
							m_SecondReportView.Visible = reportViewControl2.Visible;
							m_SecondReportView.Location = reportViewControl2.Location;
							m_SecondReportView.Size = reportViewControl2.Size;
							m_SecondReportView.Dock = reportViewControl2.Dock;
							reportViewControl1.Visible = false;
							reportViewControl2.Visible = false;
							this.Controls.Clear();
							this.Controls.AddRange(new System.Windows.Forms.Control[]{m_SecondReportView, m_theSplitter, m_FirstReportView});
							if (m_TargetView == TargetView.FirstView)
							{
								m_FirstReportView.ResetView();
							}
							else
							{
								m_SecondReportView.ResetView();
							}
							break;
					}
					// The mode buttons follow m_eViewType, which is already updated at this point.
					UpdateToolbar(m_eViewType);
					this.ResumeLayout(true);
					// The page shown stays across the switch, and the view shown takes the focus
					// (and so the mouse wheel).
					if (page > 0)
						CurrentPage = page;
					(m_eViewType == ViewType.ContinuousScroll ? (Control)reportViewControl1 : m_FirstReportView.PageView).Focus();
					this.Invalidate();
				}
			}
		}
		
		/// <summary>
		/// Reports SplitEnabled of the first pane for the current mode, or false when that pane
		/// does not exist.
		/// </summary>
		[Category("Behavior"), DefaultValue(true)]
		public bool AllowSplit
		{
			get 
			{
				if (m_eViewType == ViewType.Normal)
				{
					if (m_FirstReportView == null) return false;
					return m_FirstReportView.SplitEnabled;
				}
				if (reportViewControl1 == null) return false;
				return reportViewControl1.SplitEnabled;
			}
			set 
			{
				if (m_eViewType == ViewType.Normal)
				{
					if (m_FirstReportView==null) return;
					if (m_FirstReportView.SplitEnabled != value) 
					{
						m_FirstReportView.SplitEnabled = value;
						// restore splitter
						if (!m_FirstReportView.SplitEnabled && m_bSplitActive)
						{
							// Disabling splits while one is shown collapses it, and this path also
							// resyncs the toolbar.
							SplitActive = false;
							return;
						}
					}
				}
				else
				{
					// In continuous mode the setter only closes any split, whatever value is
					// assigned.
					if (reportViewControl1 == null) return;
					SplitActive = false;
				}
			}
		}

		[Category("Behavior"), DefaultValue(false)]
		public bool EnableSelection
		{
			get {return m_bEnableSelection;}
			set {m_bEnableSelection = value;}
		}
		/// <summary>
		/// In Normal mode a split is shown only when the first host also has SplitEnabled;
		/// otherwise the first host fills the control again. In continuous mode the stored flag is
		/// forced back to false.
		/// </summary>
		[Category("Behavior"), DefaultValue(false)]
		public bool SplitActive
		{
			get {return m_bSplitActive;}
			set 
			{
				m_bSplitActive = value;
				if (m_eViewType == ViewType.Normal)
				{
					// restore splitter
					if (m_bSplitActive && m_FirstReportView.SplitEnabled)
					{
						this.SuspendLayout();
						m_theSplitter.Visible = true;
						m_SecondReportView.Visible  	= true;
						m_SecondReportView.RulersVisible	= 
							m_FirstReportView.RulersVisible;
						// Docking the first host to the top lets the splitter sit under it and the
						// second host fill the rest.
						m_FirstReportView.Dock		= 
							System.Windows.Forms.DockStyle.Top;
						// Setup the relative Z-order so that
						// splitter drags appear properly
						this.Controls.SetChildIndex(this.m_SecondReportView, 0);
						this.Controls.SetChildIndex(this.m_theSplitter, 1);
						this.Controls.SetChildIndex(this.m_FirstReportView, 2);
						this.ResumeLayout(true);
					}
					else
					{
						this.SuspendLayout();
						m_theSplitter.Visible = false;
						m_SecondReportView.Visible = false;
						m_FirstReportView.Dock = System.Windows.Forms.DockStyle.Fill;
						// Focus moves to the remaining pane, because the second pane, which may
						// have held focus, is now hidden.
						m_FirstReportView.Focus();
						this.ResumeLayout(true);
					}
					if(m_Toolbar != null)
					{
						// The toolbar gets page, history, zoom and page-mode state. m_document is
						// read here without a check, so a document must be set whenever a toolbar
						// is attached.
						m_Toolbar.UpdateForPageChange(CurrentPage, m_document.Pages.Count, Navigation.Position, Navigation.Count, 
							ZoomFactor, ZoomModeSetting, !m_rendering, FitWholePage ? ViewerMode.MultiPage : ViewerMode.SinglePage);
						return;
					}
				}
				else
				{
					// In continuous-scroll mode the flag is reset even when true was requested,
					// and only reportViewControl1 stays visible, filling the control.
					m_bSplitActive = false;
					this.SuspendLayout();
					m_theSplitter.Visible = false;
					if (reportViewControl2 != null)
					{
						reportViewControl2.Visible = false;
					}
					reportViewControl1.Dock = System.Windows.Forms.DockStyle.Fill;
					reportViewControl1.Focus();
					this.ResumeLayout(true);
					if(m_Toolbar != null)
					{
						m_Toolbar.UpdateForPageChange(CurrentPage, m_document.Pages.Count, Navigation.Position, Navigation.Count, 
							ZoomFactor, ZoomModeSetting, !m_rendering, FitWholePage ? ViewerMode.MultiPage : ViewerMode.SinglePage);
					}
				}
			}
		}

		/// <summary>
		/// Receives the page view that became active. In Normal mode, the second host's page view
		/// makes the second pane the target, and any other value, including null, targets the
		/// first. Continuous mode ignores the call.
		/// </summary>
		internal PageView ActivePanel
		{
			set
			{
				if(m_eViewType == ViewType.Normal)
				{
					if(m_SecondReportView.PageView == value)
					{
						m_TargetView = TargetView.SecondView;
						return;
					}
					m_TargetView = TargetView.FirstView;
				}
			}//set
		}

		/// <summary>
		/// Any assignment in continuous mode targets the first pane, whichever control is passed.
		/// </summary>
		internal ContinuousScrollReportViewControl ActiveContinuousView
		{
			set
			{
				if(m_eViewType == ViewType.ContinuousScroll)
				{
					m_TargetView = TargetView.FirstView;
				}
			}
		}

		[Category("Behavior"), DefaultValue(TargetView.FirstView)]
		public TargetView Target
		{
			get 
			{
				return m_TargetView;
			}//get
			set 
			{
				m_TargetView = value;
			}//set
		}



		/// <summary>
		/// History of the target pane for the current mode. BothViews reads the first pane's
		/// history, and null is returned when the chosen pane does not exist.
		/// </summary>
		public History PageHistory
		{
			get 
			{
				if(m_eViewType == ViewType.Normal)
				{
					if(m_TargetView == TargetView.FirstView)
					{
						if (m_FirstReportView != null)
							return m_FirstReportView.NavigationHistory;
						return null;
					}
					else if(m_TargetView == TargetView.SecondView)
					{
						if (m_SecondReportView != null)
							return m_SecondReportView.NavigationHistory;
						return null;
					}
					else
					{
						if (m_FirstReportView != null)
							return m_FirstReportView.NavigationHistory;
						else
							return null;
					}
				}
				else
				{
					if(m_TargetView == TargetView.FirstView)
					{
						if (reportViewControl1 != null)
							return reportViewControl1.History;
						return null;
					}
					else if(m_TargetView == TargetView.SecondView)
					{
						if (reportViewControl2 != null)
							return reportViewControl2.History;
						return null;
					}
					else
					{
						if (reportViewControl1 != null)
							return reportViewControl1.History;
						else
							return null;
					}
				}
			}//get
		}

		/// <summary>
		/// Reads and writes ColumnCount of the target host's page view, in either view mode.
		/// Int32.MinValue means the host is missing. The setter only assigns on a change, and
		/// BothViews acts as the first view.
		/// </summary>
		public int ScrollX
		{
			get
			{
				if (m_TargetView == TargetView.SecondView)
				{
					if (m_SecondReportView != null)
						return m_SecondReportView.PageView.ColumnCount;
					else
						return Int32.MinValue;
				}
				else
				{
					if (m_FirstReportView != null)
						return m_FirstReportView.PageView.ColumnCount;
					else
						return Int32.MinValue;
				}
			}//get
			set
			{
				if (m_TargetView == TargetView.SecondView)
				{
					if (m_SecondReportView != null && m_SecondReportView.PageView.ColumnCount != value)
					{
						m_SecondReportView.PageView.ColumnCount = value;
					}
					return;
				}
				else
				{
					if (m_FirstReportView != null && m_FirstReportView.PageView.ColumnCount != value)
						m_FirstReportView.PageView.ColumnCount = value;
					return;
				}
			}//set
		}
		
		
		/// <summary>
		/// Same routing as ScrollX, over the page view's RowCount.
		/// </summary>
		public int ScrollY
		{
			get
			{
				if (m_TargetView == TargetView.SecondView)
				{
					if (m_SecondReportView != null)
						return m_SecondReportView.PageView.RowCount;
					else
						return Int32.MinValue;
				}
				else
				{
					if (m_FirstReportView != null)
						return m_FirstReportView.PageView.RowCount;
					else
						return Int32.MinValue;
				}
			}//get
			set
			{
				if (m_TargetView == TargetView.SecondView)
				{
					if (m_SecondReportView != null && m_SecondReportView.PageView.RowCount != value)
					{
						m_SecondReportView.PageView.RowCount = value;
					}
					return;
				}
				else
				{
					if (m_FirstReportView != null && m_FirstReportView.PageView.RowCount != value)
						m_FirstReportView.PageView.RowCount = value;
					return;
				}
			}//set
		}

		/// <summary>
		/// PageMode of the target host, or false when the host is missing. In Normal-mode toolbar
		/// updates its value chooses between ViewerMode.MultiPage and ViewerMode.SinglePage.
		/// </summary>
		public bool FitWholePage
		{
			get
			{
				if (m_TargetView == TargetView.SecondView)
				{
					return m_SecondReportView != null && m_SecondReportView.PageMode;
				}
				return m_FirstReportView != null && m_FirstReportView.PageMode;
			}
			set
			{
				if (m_TargetView == TargetView.SecondView)
				{
					if (m_SecondReportView != null && m_SecondReportView.PageMode != value)
					{
						m_SecondReportView.PageMode = value;
					}
					return;
				}
				else
				{
					if (m_FirstReportView != null && m_FirstReportView.PageMode != value)
						m_FirstReportView.PageMode = value;
				}
			}
		}

		/// <summary>
		/// Page border visibility is the host's RulersVisible. The getter falls back to the first
		/// host for BothViews, and the setter writes both hosts for BothViews.
		/// </summary>
		[Category("Appearance"), DefaultValue(true)]
		public bool ShowPageBorder
		{
			get 
			{
				if (m_TargetView == TargetView.FirstView)
				{
					return m_FirstReportView != null && m_FirstReportView.RulersVisible;
				}
				if (m_TargetView == TargetView.SecondView)
				{
					return m_SecondReportView != null && m_SecondReportView.RulersVisible;
				}
				if (m_FirstReportView == null)
					return false;
				return m_FirstReportView.RulersVisible;
			}//get
			set
			{
				if (m_TargetView == TargetView.FirstView || m_TargetView == TargetView.BothViews)
				{
					if (m_FirstReportView.RulersVisible != value)
					{
						m_FirstReportView.RulersVisible = value;
					}
				}
				if (m_TargetView == TargetView.SecondView || m_TargetView == TargetView.BothViews)
				{
					if (m_SecondReportView.RulersVisible != value)
					{
						m_SecondReportView.RulersVisible = value;
					}
				}
			}
		}

		/// <summary>
		/// 1-based page number of the target pane, or -1 when that pane does not exist; Copy uses
		/// CurrentPage-1 as an index. The setter writes both panes for BothViews and skips any pane
		/// already on that page.
		/// </summary>
		[Browsable(false)]
		public int CurrentPage
		{
			get
			{
				if(m_eViewType == ViewType.Normal)
				{
					if (m_SecondReportView != null && m_TargetView == TargetView.SecondView)
					{
						return m_SecondReportView.PageNumber;
					}
					else
					{
						if (m_FirstReportView != null)
							return m_FirstReportView.PageNumber;
						else
							return -1;
					}
				}
				else
				{
					if (reportViewControl2 != null && m_TargetView == TargetView.SecondView)
					{
						return reportViewControl2.CurrentPageNumber;
					}
					else
					{
						if (reportViewControl1 != null)
							return reportViewControl1.CurrentPageNumber;
						else
							return -1;
					}
				}
			}//get
			set
			{
				if(m_eViewType == ViewType.Normal)
				{
					if (m_TargetView == TargetView.FirstView ||
						m_TargetView == TargetView.BothViews)
					{
						if (m_FirstReportView != null && m_FirstReportView.PageNumber != value)
							m_FirstReportView.PageNumber = value;
					}
					if ((m_TargetView == TargetView.SecondView ||
						m_TargetView == TargetView.BothViews) &&
						m_SecondReportView != null && m_SecondReportView.PageNumber != value)
					{
						m_SecondReportView.PageNumber = value;
						return;
					}
				}
				else
				{
					if (m_TargetView == TargetView.FirstView ||
						m_TargetView == TargetView.BothViews)
					{
						if (reportViewControl1 != null && reportViewControl1.CurrentPageNumber != value)
							reportViewControl1.CurrentPageNumber = value;
					}
					if (m_TargetView == TargetView.SecondView ||
						m_TargetView == TargetView.BothViews)
					{
						if (reportViewControl2 != null && reportViewControl2.CurrentPageNumber != value)
							reportViewControl2.CurrentPageNumber = value;
					}
				}
			}//set
		}

		/// <summary>
		/// Each assignment raises backColorChanged with EventArgs.Empty, even when the color is
		/// unchanged.
		/// </summary>
		[Category("Appearance"), DefaultValue(typeof(System.Drawing.SystemColors), "AppWorkspace")]
		public System.Drawing.Color WorkspaceColor
		{
			get
			{
				return m_CanvasColor;
			}
			set
			{
				m_CanvasColor = value;
				if(backColorChanged != null)
				{
					backColorChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Each assignment raises foreColorChanged, even when the color is unchanged.
		/// </summary>
		[Category("Appearance"), DefaultValue(typeof(Color), "White")]
		public System.Drawing.Color PageBackColor
		{
			get
			{
				return m_PageColor;
			}
			set
			{
				m_PageColor = value;
				if(foreColorChanged != null)
				{
					foreColorChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Zoom of the target pane for the current mode, or 1.0 when no pane exists. The setter
		/// writes one pane: FirstView and BothViews go to the first pane, SecondView to the second.
		/// </summary>
		public float ZoomFactor
		{
			get
			{
				if(m_eViewType == ViewType.Normal)
				{
					if (m_SecondReportView != null && m_TargetView == TargetView.SecondView)
						return m_SecondReportView.ZoomFactor;
					if (m_FirstReportView != null)
						return m_FirstReportView.ZoomFactor;
					return 1.0f;
				}
				else
				{
					if (reportViewControl2 != null && m_TargetView == TargetView.SecondView)
						return reportViewControl2.Zoom;
					if (reportViewControl1 != null)
						return reportViewControl1.Zoom;
					return 1.0f;
				}
			}
			set
			{
				if(m_eViewType == ViewType.Normal)
				{
					if(m_TargetView == TargetView.FirstView || m_TargetView == TargetView.BothViews)
					{
						m_FirstReportView.ZoomFactor = value;
						return;
					}
					if(m_TargetView == TargetView.SecondView || m_TargetView == TargetView.BothViews)
					{
						m_SecondReportView.ZoomFactor = value;
						return;
					}
				}
				else
				{
					if(m_TargetView == TargetView.FirstView || m_TargetView == TargetView.BothViews)
					{
						reportViewControl1.Zoom = value;
						return;
					}
					if(m_TargetView == TargetView.SecondView || m_TargetView == TargetView.BothViews)
					{
						reportViewControl2.Zoom = value;
					}
				}
			}
		}

		/// <summary>
		/// Zoom mode of the target pane, as passed to the toolbar; default(ScrollState) when no
		/// pane exists.
		/// </summary>
		internal ScrollState ZoomModeSetting
		{
			get
			{
				if(m_eViewType == ViewType.Normal)
				{
					if (m_SecondReportView != null && m_TargetView == TargetView.SecondView)
						return m_SecondReportView.PageView.CurrentZoomMode;
					if (m_FirstReportView != null)
						return m_FirstReportView.PageView.CurrentZoomMode;
					return default(ScrollState);
				}
				if (reportViewControl2 != null && m_TargetView == TargetView.SecondView)
					return reportViewControl2.ZoomMode;
				if (reportViewControl1 != null)
					return reportViewControl1.ZoomMode;
				return default(ScrollState);
			}//get
		}

		/// <summary>
		/// Ruler units are forwarded to both page hosts, and only on a change. The value is kept
		/// even when no host exists.
		/// </summary>
		public DisplayUnits Units
		{
			get { return m_displayUnits; }
			set
			{
				if (m_displayUnits != value)
				{
					m_displayUnits = value;

					// Set the first view to the new display unit
					if (m_FirstReportView != null)
					{
		 				m_FirstReportView.RulerUnits = value;
					}

					// Set the second view to the new display unit
					if (m_SecondReportView != null)
					{
						m_SecondReportView.RulerUnits = value;
					}
				}
			}
		}

		/// <summary>
		/// Moves the HyperLink and ZoomChanged subscriptions from the old viewer to the new one,
		/// then rewires the toolbar from the viewer. Assigning the same viewer does nothing.
		/// </summary>
		internal Viewer HostViewer
		{
			set
			{
				if(m_viewer != value)
				{
					if(m_viewer != null)
					{
						this.HyperLink -= new HyperLinkEventHandler(m_viewer.OnHyperLinkEventHandler);
						this.ZoomChanged-= new ZoomChangedEventHandler(m_viewer.OnZoomChangedEventHandler);
					}

					m_viewer = value;

					if(m_viewer != null)
					{
						this.HyperLink += new HyperLinkEventHandler(m_viewer.OnHyperLinkEventHandler);
						this.ZoomChanged += new ZoomChangedEventHandler(m_viewer.OnZoomChangedEventHandler);
					}

					AttachToolbarEvents();
				}
			}
			get
			{
				return m_viewer;
			}
		}

		/// <summary>
		/// True only in Normal mode when the target host exists and is not in page mode; always
		/// false in continuous mode.
		/// </summary>
		internal bool ShowsSinglePage
		{
			get
			{
				if(m_eViewType == ViewType.Normal)
				{
					if (m_SecondReportView != null && m_TargetView == TargetView.SecondView)
						return !m_SecondReportView.PageMode;
					return m_FirstReportView != null && !m_FirstReportView.PageMode;
				}
				return false;
			}
		}
		#endregion

		#region document related stuff
		/// <summary>
		/// Reads paper size and orientation from the document's printer. PaperSize is in hundredths
		/// of an inch, so 850 by 1100 gives 8.5 by 11.0. With no paper size, or on
		/// InvalidPrinterException, 8.5 by 11.0 is used; after the exception the orientation keeps
		/// its earlier value.
		/// </summary>
		internal void ReadPrinterPaper()
		{
			try
			{
				System.Drawing.Printing.PaperSize psize=m_document.Printer.PaperSize;
				if(psize!=null)
				{
					m_printerWidth = psize.Width/100f;
					m_printerHeight = psize.Height/100f;
				}
				else
				{
					m_printerWidth = 8.5f;
					m_printerHeight = 11.0f;
				}
				
				if(m_document.Printer.Landscape) 
				{
					m_printerOrientation = Document.PageOrientation.Landscape;
				}
				else
				{
					m_printerOrientation = Document.PageOrientation.Portrait;
				}
			}
			catch(System.Drawing.Printing.InvalidPrinterException)
			{
				m_printerWidth = 8.5f;
				m_printerHeight = 11.0f;
			}
		}

		/// <summary>
		/// A value of -1 triggers ReadPrinterPaper, which needs m_document to be set.
		/// </summary>
		internal Single PaperWidth
		{
			get
			{
				if(-1==m_printerWidth) ReadPrinterPaper();
				return m_printerWidth;
			}
		}

		internal Single PaperHeight
		{
			get
			{
				if(-1==m_printerHeight) ReadPrinterPaper();
				return m_printerHeight;
			}
		}
		
		/// <summary>
		/// Triggers a read if either dimension is unread, since one call fills both dimensions and
		/// the orientation.
		/// </summary>
		internal Document.PageOrientation PaperOrientation
		{
			get
			{
				if(-1==m_printerHeight || -1==m_printerWidth) ReadPrinterPaper();
				return m_printerOrientation;
			}
		}

		/// <summary>
		/// These Raise helpers call the base Control handlers, so input received by child views is
		/// raised as this control's own KeyDown, KeyPress, KeyUp and mouse events.
		/// </summary>
		internal void RaiseKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
		}

		internal void RaiseKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
		}

		internal void RaiseKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
		}

		internal void RaiseMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}

		internal void RaiseMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
		}

		internal void RaiseMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Acts on a clicked link, starting a process where needed, and discards the resulting link
		/// text.
		/// </summary>
		internal void HandleHyperLink(MouseButtons mdButton, string strHyperDesc, string strHyperLink)
		{
			ProcessHyperLink( mdButton,  strHyperDesc,  strHyperLink,  false);
		}

		/// <summary>
		/// Raises HyperLink first so handlers can mark the event as handled. Otherwise a toc link
		/// jumps to a bookmark, an http or www link opens a web tab, and anything else is opened as
		/// a process unless skipProcessStart is set. Returns strHyperLink, or the URL taken out of
		/// a javascript link.
		/// </summary>
		internal string ProcessHyperLink(MouseButtons mdButton, string strHyperDesc, string strHyperLink, bool skipProcessStart)
		{
			HyperLinkEventArgs e = new HyperLinkEventArgs(mdButton, strHyperLink);
			
			if(m_HyperLinkHandler != null)
			{
				m_HyperLinkHandler(this, e);
			}

			string hyperLink = strHyperLink;

			// Empty links, and links a subscriber marked as handled, are not acted on; the
			// original text is returned.
			if(e.HyperLink.Length > 0 && !e.Handled)
			{
				if(e.HyperLink.Length >= 6) // 6 == "toc://".Length
				{
					string link = e.HyperLink;
					link = link.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
					if(link.StartsWith("TOC://") || link.StartsWith("TOC:\\\\"))
					{
						string label = e.HyperLink.Remove(0,6);
						Bookmark bm = m_document.Bookmarks.GetByLabel(label);
						if(bm != null)
						{
							// Bookmark page numbers are 1-based and the Pages index is 0-based, so
							// bookmark page 3 reads Pages[2].
							Page page = m_document.Pages[bm.PageNumber-1];
							if (e.CreateNewTab)
							{
								// The control is expected to sit three parent levels below a
								// TabbedPageView. With CreateNewTab set, the bookmarked page opens
								// in its own tab at the scaled offset.
								TabbedPageView tb = Parent.Parent.Parent as TabbedPageView;
								tb.AddPageTab(page, bm.Label,
									(int)UnitConverter.ScaleVertical(
									(bm.Offset-page.Margins.Top)));
							}
							else
							{
								// The offset is the bookmark's vertical position minus the page's
								// top margin, converted by UnitConverter.ScaleVertical. PageOffset
								// is set after JumpPage, so it positions within the page just
								// shown.
								JumpPage = bm.PageNumber;
								PageOffset = (int)UnitConverter.ScaleVertical(
									(bm.Offset-page.Margins.Top));
							}
						}
						// A toc link ends here whether or not the bookmark was found.
						return hyperLink;
					}
				}
 
				// Do we have a site? Display it in a web tab.
				try
				{
					if (e.HyperLink.StartsWith("http") || e.HyperLink.StartsWith("www"))
					{
						TabbedPageView tb = Parent.Parent.Parent as TabbedPageView;
						tb.AddWebTab(strHyperDesc, e.HyperLink);
					}
					else
					{
						// We have a hyperlink in the report. Open the app
						System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo();
						psi.Verb = "Open";
					
						// Matches javascript:window.open(...) or javascript:createwindow(...)
						// ignoring case, with optional double or single quotes around the
						// argument; the lazy url group takes the argument text. For
						// javascript:window.open('a.htm') the url group is a.htm.
						string javaScriptRegex = @"javascript\:(?<type>(window\.open)|(createwindow))\(\""?\'?(?<url>.*?)\'?\""?\)";
						System.Text.RegularExpressions.Regex javaScriptRE = new System.Text.RegularExpressions.Regex(javaScriptRegex, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                  
						hyperLink = e.HyperLink;
						System.Text.RegularExpressions.Match JSMatch = javaScriptRE.Match(hyperLink);
						// Do we have java script in the link that we should get rid of?
						if (JSMatch.Success)
						{
							hyperLink = JSMatch.Groups["url"].Captures[0].Value;
						}
						// With the Open verb the shell opens the file or link with its associated
						// program.
						psi.FileName = hyperLink;
						// skipProcessStart lets a caller get the link text, including an unwrapped
						// javascript URL, without launching anything.
						if (!skipProcessStart)
							System.Diagnostics.Process.Start(psi);
					}
                }
				catch(System.Exception)
				{
				}
			}

			return hyperLink;
		}
 
		/// <summary>
		/// Moves a pane to a page. The second pane is used only when it exists and is the target;
		/// otherwise the first pane is used, including for BothViews.
		/// </summary>
		internal int JumpPage
		{
			set
			{
				if(m_eViewType == ViewType.Normal)
				{
					if (m_SecondReportView != null && m_TargetView == TargetView.SecondView)
					{
						m_SecondReportView.PageNumber = value;
						return;
					}
					if (m_FirstReportView != null)
					{
						m_FirstReportView.PageNumber = value;
						return;
					}
				}
				else
				{
					if (reportViewControl2 != null && m_TargetView == TargetView.SecondView)
					{
						reportViewControl2.CurrentPageNumber = value;
						return;
					}
					if (reportViewControl1 != null)
					{
						reportViewControl1.CurrentPageNumber = value;
					}
				}
			}
		}

		/// <summary>
		/// Like PageHistory, except that BothViews and a missing second pane both fall back to the
		/// first pane's history; null only when neither pane exists. Toolbar updates read Position
		/// and Count from it without a null check.
		/// </summary>
		internal History Navigation
		{
			get 
			{
				if(m_eViewType == ViewType.Normal)
				{
					if (m_SecondReportView != null && m_TargetView == TargetView.SecondView)
						return m_SecondReportView.NavigationHistory;
					if (m_FirstReportView != null)
						return m_FirstReportView.NavigationHistory;
					return null;
				}
				else
				{
					if (reportViewControl2 != null && m_TargetView == TargetView.SecondView)
						return reportViewControl2.History;
					if (reportViewControl1 != null)
						return reportViewControl1.History;
					return null;
				}
			}//get
		}

		/// <summary>
		/// Current Page object of the target page host; null in continuous mode.
		/// </summary>
		internal Page ActivePage
		{
			get
			{
				if(m_eViewType == ViewType.Normal)
				{
					if (m_SecondReportView != null && m_TargetView == TargetView.SecondView)
						return m_SecondReportView.CurrentPage;
					if (m_FirstReportView != null)
						return m_FirstReportView.CurrentPage;
					return null;
				}
				return null;
			}
		}

		/// <summary>
		/// Position within the current page of the target pane, or -1 when no pane exists. In
		/// Normal mode the setter writes the first host whenever the second is not the target.
		/// </summary>
		internal int PageOffset
		{
			get 
			{
				if(m_eViewType == ViewType.Normal)
				{
					if (m_SecondReportView != null && m_TargetView == TargetView.SecondView)
						return m_SecondReportView.ViewPosition;
					if (m_FirstReportView != null)
						return m_FirstReportView.ViewPosition;
					return -1;
				}
				else
				{
					if (reportViewControl2 != null && m_TargetView == TargetView.SecondView)
						return reportViewControl2.CurrentPageOffset;
					if (reportViewControl1 != null)
						return reportViewControl1.CurrentPageOffset;
					return -1;
				}
			}//get
			set 
			{
				if(m_eViewType == ViewType.Normal)
				{
					if (m_SecondReportView != null && m_TargetView == TargetView.SecondView)
					{
						m_SecondReportView.ViewPosition = value;
						return;
					}
					m_FirstReportView.ViewPosition = value;
					return;
				}
				else
				{
					if (reportViewControl2 != null && m_TargetView == TargetView.SecondView)
					{
						reportViewControl2.CurrentPageOffset = value;
						return;
					}
					if (reportViewControl1 != null)
						reportViewControl1.CurrentPageOffset = value;
				}
			}//set
		}

		/// <summary>
		/// Setting a document clears the tabs of the owning TabbedPageView, copies its Preferences
		/// into the document, reloads every existing view and subscribes the events. The old
		/// document's handlers are removed first, so it no longer refreshes this control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		internal Document.Document ReportDocument
		{
			get {return m_document;}
			set
			{
				// Paper settings are read again for the new document on next access.
				m_printerWidth = -1;
				m_printerHeight = -1;

				// The document may be null
				if (m_document != null) 
				{
					m_document.InProgressChanged -= new CellEventHandler(Document_InProgressChanged);
					m_document.Pages.Changed -= new ChangedEventHandler(Document_PagesChanged);
				}
				// Set the content
				m_document=value;

				// If the document is null, we're done.
				if (m_document != null) 
				{
					// A non-null document requires the three-level parent chain up to a
					// TabbedPageView.
					TabbedPageView tabbedPageView = Parent.Parent.Parent as TabbedPageView; 
					tabbedPageView.ClearTabs();
					ReportDocument.UserPreferences = tabbedPageView.Preferences;

					if (reportViewControl1 != null) 
					{
						reportViewControl1.UpdateContent();
					}
					if (reportViewControl2 != null) 
					{
						reportViewControl2.UpdateContent();
					}

					if (m_SecondReportView != null) 
					{
						m_SecondReportView.RefreshPages();
					}

					if (m_FirstReportView != null) 
					{
						m_FirstReportView.RefreshPages();
					}

					UpdateViews(true);

					m_document.InProgressChanged+=new CellEventHandler(Document_InProgressChanged);
					m_document.Pages.Changed+=new ChangedEventHandler(Document_PagesChanged);
				}

				// Runs even for a null document, so the views and toolbar reflect the change; with
				// null the toolbar gets a page count of 0.
				Document_PagesChanged(this, EventArgs.Empty);

			}
		}

		/// <summary>
		/// InProgress and IsReady are both read from m_rendering, IsReady inverted.
		/// </summary>
		[Browsable(false)]
		internal bool InProgress
		{
			get {return m_rendering;}
		}

		#endregion
		#region display related stuff
		/// <summary>
		/// Set true on each page-list change; callers can read or reset it here.
		/// </summary>
		[Browsable(false)]
			internal bool NeedsRefresh
		{
			get {return m_bNeedsRefresh;}
			set {m_bNeedsRefresh = value;}
		}

			internal ViewerToolbar Toolbar
		{
			get {return m_Toolbar;}
			set {m_Toolbar = value;}
		}
		#endregion

		#region implementation internal
		/// <summary>
		/// Reloads pages into the first host, and into the second only during a split; the
		/// continuous views are not reloaded. Then the toolbar is synced.
		/// </summary>
		internal void RefreshViews()
		{
			if(m_bSplitActive)
			{
				m_SecondReportView.RefreshPages();
			}
			m_FirstReportView.RefreshPages();
			if(m_Toolbar!=null)
			{
				m_Toolbar.UpdateForPageChange(CurrentPage, m_document.Pages.Count, Navigation.Position, Navigation.Count, 
					ZoomFactor, ZoomModeSetting, !m_rendering, FitWholePage ? ViewerMode.MultiPage : ViewerMode.SinglePage); 
			}
		}

		/// <summary>
		/// Re-lays out the views without forcing a repaint.
		/// </summary>
		internal void RefreshLayout()
		{
			UpdateViews(false);
		}

		/// <summary>
		/// Refreshes the panes, shows the ones for the current mode, and moves to page 1 when pages
		/// exist but none is current. Then it updates the page-number box and the table of
		/// contents. With 5 pages and CurrentPage 0, the first host goes to page 1 and the box is
		/// given page 1 of 5.
		/// </summary>
		internal void UpdateViews(bool forceInvalidate)
		{
			if(m_bSplitActive)
			{
				m_SecondReportView.RefreshView(forceInvalidate);
				if (ViewMode == ViewType.ContinuousScroll)
				{
					reportViewControl2.Visible = true;
					reportViewControl2.DataChanged(true);
				}
				else
				{
					m_SecondReportView.Visible = true;
				}
				if (m_document.Pages.Count > 0 && CurrentPage < 1) 
				{
					m_SecondReportView.PageNumber = 1;
				}
			}
			m_FirstReportView.RefreshView(forceInvalidate);
			if (ViewMode == ViewType.ContinuousScroll)
			{
				reportViewControl1.Visible = true;
				reportViewControl1.DataChanged(true);
			}
			else
			{
				m_FirstReportView.Visible = true;
			}
			// With no document or no pages, the page is left as it is.
			if (m_document != null && m_document.Pages.Count > 0 && CurrentPage < 1) 
			{
				m_FirstReportView.PageNumber = 1;
			}

			if (m_PageNumber != null)
			{
				// The count is 0 without a document; the third argument passes !m_rendering, as
				// the toolbar calls do.
				int count = (m_document == null) ? 0 : m_document.Pages.Count;
				m_PageNumber.SetPage(CurrentPage, count, !m_rendering);
			}
			if ((HostViewer != null) && (HostViewer.TableOfContents != null))
			{
				HostViewer.TableOfContents.Control.TocChange();
			}
		}
		
		/// <summary>
		/// Repaints only the visible page hosts; continuous views are not invalidated here.
		/// </summary>
		internal void InvalidateViews()
		{
			if(m_FirstReportView != null && m_FirstReportView.Visible)
			{
				m_FirstReportView.PageView.Invalidate();
			}
			if(m_SecondReportView != null && m_SecondReportView.Visible)
			{
				m_SecondReportView.PageView.Invalidate();
			}
		}

		/// <summary>
		/// Opens a split with the splitter at position pixels from the top, or does nothing if a
		/// split is already active. The second host copies the first host's rulers, zoom,
		/// multi-page mode and page index, so both panes start on the same view.
		/// </summary>
		internal void BeginSplit(int position)
		{
			if(m_bSplitActive)
				return;
			// Position 150 in a 400-pixel client area gives 150*100/400 = 37. A position below the
			// bottom gives more than 100 and opens no split; 450 gives 112.
			m_splitPercent = (short)(position * 100 / this.ClientRectangle.Height);
			if (m_splitPercent < 101)
			{
				this.SuspendLayout();
				m_bSplitActive = true;
				m_theSplitter.Top = position;
				m_theSplitter.Visible = true;
				m_SecondReportView.Visible = true;
				m_SecondReportView.RulersVisible = m_FirstReportView.RulersVisible;
				m_SecondReportView.Top = m_theSplitter.Top + m_theSplitter.Height;
				m_SecondReportView.ZoomFactor = m_FirstReportView.ZoomFactor;
				m_SecondReportView.PageView.MultiPageMode = m_FirstReportView.PageView.MultiPageMode;
				m_SecondReportView.ResetView();
				m_SecondReportView.PageView.PageIndex = m_FirstReportView.PageView.PageIndex;
				m_splitPercent = (short)(position * 100 / this.ClientRectangle.Height);
			
				// A fixed height plus Dock Top puts the first host above the splitter at the split
				// position.
				m_FirstReportView.Height = position;
				m_FirstReportView.Dock = System.Windows.Forms.DockStyle.Top;

				// Setup the relative Z-order so that
				// splitter drags appear properly
				this.Controls.SetChildIndex(this.m_SecondReportView, 0);
				this.Controls.SetChildIndex(this.m_theSplitter, 1);
				this.Controls.SetChildIndex(this.m_FirstReportView, 2);
				this.ResumeLayout(true);
			}
		}

		protected override void OnLayout(System.Windows.Forms.LayoutEventArgs levent)
		{
			base.OnLayout(levent);
		}

		/// <summary>
		/// Keeps an active split at the same percentage of height on resize. In page mode the
		/// toolbar is resynced after each resize.
		/// </summary>
		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);
			if (m_bSplitActive)
			{
				// A zero height is skipped, leaving the layout and m_splitPercent as they were.
				if (this.ClientRectangle.Height == 0)
					return;
				this.SuspendLayout();
				// A split opened through SplitActive has no stored percentage, so it is derived
				// once from the splitter's SplitPosition, unless that is -1.
				if (m_splitPercent == -1 && m_theSplitter.SplitPosition != -1)
				{
					m_splitPercent = (short)(m_theSplitter.SplitPosition * 100 / this.ClientRectangle.Height);
				}
				// 37 percent of 600 gives a splitTop of 222, so the second host starts at 225
				// below the 3-pixel splitter and is 375 high. If m_splitPercent is still -1,
				// splitTop is -6 and is clamped to 0.
				int splitTop = m_splitPercent * this.ClientRectangle.Height / 100;
				if (splitTop < 0)
				{
					splitTop = 0;
				}
				m_FirstReportView.Height = splitTop;
				m_theSplitter.Top = splitTop;
				m_SecondReportView.Top = splitTop + m_theSplitter.Height;
				m_SecondReportView.Height = this.ClientRectangle.Height - m_SecondReportView.Top;
				this.ResumeLayout(true);
			}
			if (FitWholePage && m_Toolbar != null && m_document != null)
			{
				m_Toolbar.UpdateForPageChange(CurrentPage, m_document.Pages.Count, Navigation.Position, Navigation.Count, 
					ZoomFactor, ZoomModeSetting, !m_rendering, FitWholePage ? ViewerMode.MultiPage : ViewerMode.SinglePage);
			}
		}

		internal PageViewerHost FirstReportView
		{
			get {return m_FirstReportView;}
		}

		internal PageViewerHost SecondReportView
		{
			get {return m_SecondReportView;}
		}

		internal ContinuousScrollReportViewControl FirstContinuousView
		{
			get {return reportViewControl1;}
		}

		internal ContinuousScrollReportViewControl SecondContinuousView
		{
			get {return reportViewControl2;}
		}
		
		#endregion
		#region events

		#region event definitions
		/// <summary>
		/// The accessors add and remove handlers under a lock on this instance
		/// (MethodImplOptions.Synchronized), storing them in m_HyperLinkHandler, which
		/// ProcessHyperLink invokes.
		/// </summary>
		[Category("Events"), 
			Description("Raised when a hyperlink is pressed")]
		public event HyperLinkEventHandler HyperLink
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {m_HyperLinkHandler = (HyperLinkEventHandler)
					System.Delegate.Combine(m_HyperLinkHandler, value);}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {m_HyperLinkHandler = (HyperLinkEventHandler)
					   System.Delegate.Remove(m_HyperLinkHandler, value);}
		}//HyperLink 

		/// <summary>
		/// Same pattern as HyperLink; RaiseZoomChanged invokes the stored delegate.
		/// </summary>
		[Category("Events"), 
			Description("Raised when a hyperlink is pressed")]
		public event ZoomChangedEventHandler ZoomChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {m_ZoomChangedHandler = (ZoomChangedEventHandler)
					System.Delegate.Combine(m_ZoomChangedHandler, value);}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {m_ZoomChangedHandler = (ZoomChangedEventHandler)
					   System.Delegate.Remove(m_ZoomChangedHandler, value);}
		}//ZoomChanged 

		/// <summary>
		/// Called with the zoom read back from the target pane after a typed zoom.
		/// </summary>
		internal void RaiseZoomChanged(float zoom)
		{
			if(m_ZoomChangedHandler!=null)
			{
				m_ZoomChangedHandler(this, new ZoomChangedEventArgs(zoom));
			}
		}

		#endregion
		#endregion

		#endregion

		#region private internal
		/// <summary>
		/// Takes the toolbar from the viewer, replacing any toolbar set earlier, and wires its
		/// click event. The tools with ids 17 and 13 are placeholders, and their hosted controls
		/// are used as the page-number box and the zoom combo.
		/// </summary>
		private void AttachToolbarEvents()
		{
			if (m_viewer != null)
			{
				m_Toolbar=m_viewer.Toolbar.Control;
				if(m_Toolbar!=null)
				{
					m_Toolbar.ToolClick += new ToolClickEventHandler(OnToolClick);
				}

				try
				{
					// The assertion covers loading the export assemblies below. Any exception,
					// such as a denied permission, hides the Copy tool instead of showing it.
					System.Security.Permissions.ReflectionPermission perm=new System.Security.Permissions.ReflectionPermission(System.Security.Permissions.ReflectionPermissionFlag.AllFlags);
					perm.Assert();
					//Force loading of export assemblies
					object forceLoad = UnitConverter.RtfExportAssembly;
					forceLoad = UnitConverter.TextExportAssembly;

					//Show the copy tool when permissions allow it
					Tool toolTmp=m_Toolbar.Tools.ToolById((int)ViewerCommand.Copy);
					if(toolTmp!=null)
					{
						int nToolIdx=m_Toolbar.Tools.IndexOf(toolTmp);
						toolTmp.Visible = true;
						// The tool right after Copy is shown along with it; Copy at index 5 also
						// shows index 6.
						m_Toolbar.Tools[nToolIdx + 1].Visible = true;
					}
					if(m_Toolbar.IsHandleCreated)
					{
						m_Toolbar.PerformLayout();
						m_Toolbar.Invalidate();
					}
				}
				catch(Exception)
				{
					if(m_Toolbar!=null)
					{
						Tool toolTmp=m_Toolbar.Tools.ToolById((int)ViewerCommand.Copy);
						if(toolTmp!=null)
						{
							int nToolIdx=m_Toolbar.Tools.IndexOf(toolTmp);
							toolTmp.Visible = false;
							// The tool after Copy is hidden only when the tool before Copy is
							// visible.
							if(m_Toolbar.Tools[nToolIdx-1].Visible)
							{
								m_Toolbar.Tools[nToolIdx+1].Visible = false;
							}
						}
						if(m_Toolbar.IsHandleCreated)
						{
							m_Toolbar.PerformLayout();
							m_Toolbar.Invalidate();
						}
					}
				}

				Tool toolPgNum = m_Toolbar.Tools.ToolById(17);
				if (toolPgNum != null)
				{
 					// Page-number box events move the target pane: Return goes to a typed page,
 					// and NextPage and PrevPage step one page.
 					m_PageNumber = (PageNumber)((PlaceHolder)toolPgNum).Control;
					if(m_PageNumber != null)
					{
						m_PageNumber.Return += new PageNumberReturnEventHandler(OnLinkPageNumberChanged);
						m_PageNumber.NextPage += new PageNumberNextPageEventHandler(OnNextPageButtonClicked);
						m_PageNumber.PrevPage += new PageNumberPrevPageEventHandler(OnPrevPageButtonClicked);
					}
				}

				toolPgNum = m_Toolbar.Tools.ToolById(13);
				if (toolPgNum != null)
				{
					// Selecting an item in the zoom combo and typing into it both change the
					// target pane's zoom.
					m_ZoomCombo = (ZoomCombo)((PlaceHolder)toolPgNum).Control;
					if(m_ZoomCombo != null)
					{
						m_ZoomCombo.SelectedIndexChanged += new System.EventHandler(OnZoomComboSelectedIndexChanged);
						m_ZoomCombo.ComboEditReturn += new ComboEditEventHandler(OnComboEditReturn);
					}
				}
				// Page changes reported by the viewer's document move the target pane.
				if(m_viewer.Document!=null)
					m_viewer.Document.CurrentPageChanged += new ExportEventHandler(Document_CurrentPageChanged);
			}
		}



		/// <summary>
		/// Syncs the toolbar once the control is created, when both a toolbar and a document exist.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			if(m_Toolbar != null && m_document != null)
			{
				m_Toolbar.UpdateForPageChange(CurrentPage, m_document.Pages.Count, Navigation.Position, Navigation.Count, 
					ZoomFactor, ZoomModeSetting, !m_rendering, FitWholePage ? ViewerMode.MultiPage : ViewerMode.SinglePage);
			}
		}

		#region event procedures
		/// <summary>
		/// Dropping the splitter within FollowTolerance of either edge closes the split. Otherwise
		/// the new position is stored as a percentage so OnSizeChanged keeps it; in a 400-pixel
		/// area a drop at 200 stores 50.
		/// </summary>
		private void m_theSplitter_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
            if ((e.Y < this.ClientRectangle.Top + FollowTolerance) ||
				(e.Y > this.ClientRectangle.Bottom - FollowTolerance))
			{
				SplitActive = false;
				return;
			}
			m_splitPercent = (short)(m_theSplitter.SplitPosition * 100 / this.ClientRectangle.Height);
		}

		/// <summary>
		/// Dispatches toolbar commands; each one acts on the target pane of the current view mode.
		/// </summary>
		internal void OnToolClick(object sender, ToolClickEventArgs e)
		{
			switch ((ViewerCommand)e.Tool.Id)
			{
				case ViewerCommand.Print :
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
					// The wait cursor is shown only for the duration of the print call.
					ReportDocument.Print(true,true,true);
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					break;
				case ViewerCommand.Copy :
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
					try
					{
						// Copies one page. CurrentPage is 1-based, so page 3 copies index 2.
						ReportDocument.CopyPagesToClipboard(CurrentPage-1, 1);
					}	
					catch(System.Security.SecurityException ex)
					{
						// Without clipboard permission the message is shown and the Copy tool is
						// hidden, along with the following tool when the preceding tool is
						// visible, the same rule AttachToolbarEvents applies.
						System.Windows.Forms.MessageBox.Show(ex.Message, Text);
						Tool tool=m_Toolbar.Tools.ToolById((int)ViewerCommand.Copy);
						if(tool!=null)
						{
							int index=m_Toolbar.Tools.IndexOf(tool);
							tool.Visible=false;
							tool=m_Toolbar.Tools[index-1];
							if(tool!=null && tool.Visible)
							{
								tool=m_Toolbar.Tools[index+1];
								if(tool!=null)
								{
									tool.Visible=false;
								}
							}
						}
					}
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					break;
				case ViewerCommand.Find :
					ShowFindDialog();
					break;
				// These buttons are disabled when a negative zoom entry is picked in the combo.
				case ViewerCommand.LastZoom :
					if(m_eViewType == ViewType.Normal)
					{
						if (m_TargetView == TargetView.SecondView)
						{
							m_SecondReportView.GoBack();
						}
						else
						{
							m_FirstReportView.GoBack();
						}
					}
					else
					{
						if (m_TargetView == TargetView.SecondView)
						{
							reportViewControl2.GoBack();
						}
						else
						{
							reportViewControl1.GoBack();
						}
					}
					break;
				case ViewerCommand.NextZoom :
					if(m_eViewType == ViewType.Normal)
					{
						if (m_TargetView == TargetView.SecondView)
						{
							m_SecondReportView.GoForward();
						}
						else
						{
							m_FirstReportView.GoForward();
						}
					}
					else
					{
						if (m_TargetView == TargetView.SecondView)
						{
							reportViewControl2.GoForward();
						}
						else
						{
							reportViewControl1.GoForward();
						}
					}
					break;
				case ViewerCommand.SinglePage :
					// Single page forces Normal mode first, then turns off page mode on the target
					// host, and re-enables the ContinuousScroll tool.
					ViewMode = ViewType.Normal;
					if (m_TargetView == TargetView.SecondView)
					{
						m_SecondReportView.PageMode = false;
					}
					else
					{
						m_FirstReportView.PageMode = false;
					}
					m_Toolbar.UpdateForPageChange(CurrentPage, m_document.Pages.Count, Navigation.Position, Navigation.Count, 
						ZoomFactor, ZoomModeSetting, !m_rendering, FitWholePage ? ViewerMode.MultiPage : ViewerMode.SinglePage); 

					Tool tool1=m_Toolbar.Tools.ToolById((int)ViewerCommand.ContinuousScroll); 
					if(tool1!=null)
						tool1.Enabled = true;
					break;
				case ViewerCommand.MultiPage :
					// The grid size comes from the MultiPage button's popup selection, and page
					// mode is switched on after it, so the host lays out that many columns and
					// rows.
					ViewMode = ViewType.Normal;
					if (m_TargetView == TargetView.SecondView)
					{
						Tool oTool1=m_Toolbar.Tools.ToolById((int)ViewerCommand.MultiPage); 
						if(oTool1!=null)
						{
							MultiPagePopup popup1=(MultiPagePopup)((FlatToolButton)oTool1).Popup;
							if(popup1!=null)
							{
								m_SecondReportView.PageView.ColumnCount = popup1.SelectedColumns;
								m_SecondReportView.PageView.RowCount = popup1.SelectedRows;
							}
						}
						
						m_SecondReportView.PageMode = true;
					}
					else
					{
						Tool oTool2=m_Toolbar.Tools.ToolById((int)ViewerCommand.MultiPage);
						if(oTool2!=null)
						{
							MultiPagePopup popup2=(MultiPagePopup)((FlatToolButton)oTool2).Popup;
							if(popup2!=null)
							{
								m_FirstReportView.PageView.ColumnCount = popup2.SelectedColumns;
								m_FirstReportView.PageView.RowCount = popup2.SelectedRows;
							}
						}
						m_FirstReportView.PageMode = true;
					}
					m_Toolbar.UpdateForPageChange(CurrentPage, m_document.Pages.Count, Navigation.Position, Navigation.Count, 
						ZoomFactor, ZoomModeSetting, !m_rendering, FitWholePage ? ViewerMode.MultiPage : ViewerMode.SinglePage); 
					break;
				case ViewerCommand.PreviousPage :
					OnPrevPageButtonClicked(sender, EventArgs.Empty);
					break;
				case ViewerCommand.NextPage :
					OnNextPageButtonClicked(sender, EventArgs.Empty);
					break;
				// Backward and Forward move through the target pane's navigation history.
				case ViewerCommand.Backward :
					if(m_eViewType == ViewType.Normal)
					{
						if(m_TargetView == TargetView.SecondView)
						{
							m_SecondReportView.NavigationHistory.MovePrev();
						}
						else
						{
							m_FirstReportView.NavigationHistory.MovePrev();
						}
					}
					else
					{
						if(m_TargetView == TargetView.SecondView)
						{
							reportViewControl2.History.MovePrev();
						}
						else
						{
							reportViewControl1.History.MovePrev();
						}
					}
					break;
				case ViewerCommand.Forward :
					if(m_eViewType == ViewType.Normal)
					{
						if(m_TargetView == TargetView.SecondView)
						{
							m_SecondReportView.NavigationHistory.MoveNext();
						}
						else
						{
							m_FirstReportView.NavigationHistory.MoveNext();
						}
					}
					else
					{
						if(m_TargetView == TargetView.SecondView)
						{
							reportViewControl2.History.MoveNext();
						}
						else
						{
							reportViewControl1.History.MoveNext();
						}
					}
					break;
				// Both Normal-mode buttons are enabled before switching, and ViewMode then
				// disables the ContinuousScroll button through UpdateToolbar.
				case ViewerCommand.ContinuousScroll :
					Tool tool2=m_Toolbar.Tools.ToolById((int)ViewerCommand.MultiPage);
					if (tool2 != null)
					{
						tool2.Enabled = true;
					}
					tool2=m_Toolbar.Tools.ToolById((int)ViewerCommand.SinglePage);
					if (tool2 != null)
					{
						tool2.Enabled = true;
					}
					ViewMode = ViewType.ContinuousScroll;
					break;
				default:
					break;
			} // switch
		}//OnToolClick

		

		/// <summary>
		/// Acts only for the active view of the owning TabbedPageView. The dialog is created once,
		/// owned by the top-level control, which must be a Form, and reused after that; it is shown
		/// topmost with focus in its find box.
		/// </summary>
		internal void ShowFindDialog()
		{
			if (this.Parent.Parent.Parent != null && (this.Parent.Parent.Parent as TabbedPageView).ActiveView == this)
			{
				if (m_findDialog == null)
				{
					m_findDialog = new FindDialog(this);
					m_findDialog.Owner = (Form)this.TopLevelControl;
					if(m_viewer!=null)
					{
						m_findDialog.Find += new FindEventHandler(m_viewer.OnFindEventHandler);
					}
				}
				if (!m_findDialog.Visible)
				{
					m_findDialog.FocusFindBox();
					m_findDialog.TopMost = true;
					m_findDialog.Show();
				}
			}
		}//ShowFindDialog

		/// <summary>
		/// Steps the target pane back one page, in either view mode.
		/// </summary>
		private void OnPrevPageButtonClicked(object sender, System.EventArgs e)
		{
			if(m_eViewType == ViewType.Normal)
			{
				if(m_TargetView == TargetView.SecondView)
				{
					m_SecondReportView.PreviousPage();
				}
				else
				{
					m_FirstReportView.PreviousPage();
				}
			}
			else
			{
				if(m_TargetView == TargetView.SecondView)
				{
					reportViewControl2.PreviousPage();
				}
				else
				{
					reportViewControl1.PreviousPage();
				}
			}
		}

		/// <summary>
		/// Steps the target pane forward one page, in either view mode.
		/// </summary>
		private void OnNextPageButtonClicked(object sender, System.EventArgs e)
		{
			if(m_eViewType == ViewType.Normal)
			{
				if(m_TargetView == TargetView.SecondView)
				{
					m_SecondReportView.NextPage();
				}
				else
				{
					m_FirstReportView.NextPage();
				}
			}
			else
			{
				if(m_TargetView == TargetView.SecondView)
				{
					reportViewControl2.NextPage();
				}
				else
				{
					reportViewControl1.NextPage();
				}
			}
		}
		
		/// <summary>
		/// Parses the page box text up to the first '/' and clamps it to 1 through the page count:
		/// "12/40" gives 12, "0/40" gives 1, and "99/40" with 40 pages gives 40.
		/// </summary>
		private void OnLinkPageNumberChanged(object sender, System.EventArgs e)
		{
			string strPgStatus = m_PageNumber.Text;
			string[] strPgArray = strPgStatus.Split((char)'/');
			if(strPgArray != null && strPgArray.Length > 0)
			{

				bool bNumeric = true;
				int nLen = strPgArray[0].Length;
				for(int i=0;i<nLen;i++)
				{
					if(!Char.IsDigit(strPgArray[0], i))
					{
						bNumeric = false;
						break;
					}
				}//for:
				try
				{
					// Parsing runs before the digit check, so text that parses but holds other
					// characters, such as "-3" or " 5", resets the box instead of navigating. An
					// empty or non-numeric part raises FormatException and a too-large number
					// raises OverflowException; both are shown in a message box.
					int nPgNum = Int32.Parse(strPgArray[0]);
					if(bNumeric == true)
					{
						if(nPgNum < 1)
						{
							nPgNum = 1;
						}
						else if(nPgNum >  m_document.Pages.Count)
						{
							nPgNum =  m_document.Pages.Count;
						}
						CurrentPage = nPgNum;
					}//if:qualifies as a number
					else
					{//Reset control from edit state back to display state
							m_PageNumber.ResetFromEditState();
					}
				}
				catch(System.FormatException expFrmt)
				{	
					MessageBox.Show(this, expFrmt.Message,
						Localization.LocalizedStrings.GetStringOrDefault("ViewerCaption", "Report Viewer"));
					m_PageNumber.ResetFromEditState();
				}
				catch(System.OverflowException expOvrFlow)
				{	
					MessageBox.Show(this, expOvrFlow.Message,
						Localization.LocalizedStrings.GetStringOrDefault("ViewerCaption", "Report Viewer"));
					m_PageNumber.ResetFromEditState();
				}
			}//if:array members exist
		}//OnLinkPageNumberChanged

		/// <summary>
		/// Applies a typed zoom to the target pane, first leaving multi-page mode in Normal mode,
		/// then echoes the value into the combo and raises ZoomChanged with the zoom read back from
		/// the pane.
		/// </summary>
		private void OnComboEditReturn(object sender, ComboEditReturnArgs e)
		{
			if(m_eViewType == ViewType.Normal)
			{
				if(m_SecondReportView != null && m_TargetView == TargetView.SecondView)
 				{
					if (m_SecondReportView.PageView.MultiPageMode)
					{
						m_SecondReportView.PageView.MultiPageMode = false;
					}
					m_SecondReportView.ZoomFactor = e.m_ZoomChangedTo;
				}
				else
				{
					if (m_FirstReportView.PageView.MultiPageMode)
					{
						m_FirstReportView.PageView.MultiPageMode = false;
					}
					m_FirstReportView.ZoomFactor = e.m_ZoomChangedTo;
				}
			}
			else if(reportViewControl2 != null && m_TargetView == TargetView.SecondView)
			{
				reportViewControl2.Zoom = e.m_ZoomChangedTo;
			}
			else if (reportViewControl1 != null)
			{
				reportViewControl1.Zoom = e.m_ZoomChangedTo;
			}

			if (m_ZoomCombo != null)
			{
				m_ZoomCombo.SetText(e.m_ZoomChangedTo);
			}
			RaiseZoomChanged(ZoomFactor);
		}

		/// <summary>
		/// Applies the zoom picked in the combo to the target pane of the current mode and resyncs
		/// the toolbar.
		/// </summary>
		private void OnZoomComboSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Setting the zoom and updating the toolbar can change the combo selection and
			// re-enter this handler; the flag makes such nested calls return at once.
			if (m_WorkingOnZoomCombo == true)
			{
				return;
			}

			//then inhibit chg to zoom boxes by changes internal to handling list deferral.
			m_WorkingOnZoomCombo = true;

			// Without a handle the selection is not read, so the flag is cleared and nothing
			// changes.
			if (((System.Windows.Forms.Control)m_ZoomCombo).IsHandleCreated == false)
			{
				m_WorkingOnZoomCombo = false;
				return;
			}
			int nCurLBIndex = ((ListControl)m_ZoomCombo).SelectedIndex;
			float fZoom = 1.0f;
			// With no selected item the zoom stays 1.0, and indexes over 9 are clamped to the last
			// entry; index 2 gives 0.50.
			if(nCurLBIndex > -1)
			{
				if(nCurLBIndex > 9)
				{
					nCurLBIndex = 9;
				}
				fZoom = m_Zooms[nCurLBIndex]; //chk fit values directly
				if((fZoom == -1.0f) || (fZoom == -2.0f))
				{
					Tool tool=m_Toolbar.Tools.ToolById((int)ViewerCommand.LastZoom);
					if(tool!=null)
					{
						tool.Enabled = false;
					}
					tool=m_Toolbar.Tools.ToolById((int)ViewerCommand.NextZoom);
					if(tool!=null)
					{
						tool.Enabled = false;
					}
				}
			}//if: Value in combobox is in array,
			
			try
			{
				if(m_eViewType == ViewType.ContinuousScroll)
				{
					// In continuous mode the -2 entry first switches to Normal, then sets -2 as
					// the page host's zoom, after the host leaves multi-page mode.
					if(fZoom == -2)
					{
						ViewMode = ViewType.Normal;
						if (m_SecondReportView != null && m_TargetView == TargetView.SecondView)
						{
							if (m_SecondReportView.PageView.MultiPageMode)
							{
								m_SecondReportView.PageView.MultiPageMode = false;
							}
							m_SecondReportView.ZoomFactor = fZoom;
						}
						else
						{
							if (m_FirstReportView.PageView.MultiPageMode)
							{
								m_FirstReportView.PageView.MultiPageMode = false;
							}
							m_FirstReportView.ZoomFactor = fZoom;
						}
					}
					else
					{
						// Other values go to the continuous pane, and the toolbar is updated with
						// the chosen value in single-page mode.
						if (reportViewControl2 != null && m_TargetView == TargetView.SecondView)
						{
							reportViewControl2.Zoom = fZoom;
						}
						else if (reportViewControl1 != null)
						{
							reportViewControl1.Zoom = fZoom;
						}

						int numPages = 0;
						if (m_document != null)
							numPages = m_document.Pages.Count;

						if(m_Toolbar != null)
						{
							m_Toolbar.UpdateForPageChange(CurrentPage, numPages, Navigation.Position, Navigation.Count,
								fZoom, ZoomModeSetting, !m_rendering, ViewerMode.SinglePage);
							m_Toolbar.UpdateZooms(fZoom, ZoomModeSetting, ViewerMode.SinglePage);
						}
					}
				}
				else
				{
					// In Normal mode the target host leaves multi-page mode before it takes the
					// zoom.
					if (m_SecondReportView != null && m_TargetView == TargetView.SecondView)
					{
						if (m_SecondReportView.PageView.MultiPageMode)
						{
							m_SecondReportView.PageView.MultiPageMode = false;
						}
						m_SecondReportView.ZoomFactor = fZoom;
					}
					else
					{
						if (m_FirstReportView.PageView.MultiPageMode)
						{
							m_FirstReportView.PageView.MultiPageMode = false;
						}
						m_FirstReportView.ZoomFactor = fZoom;
					}

					int numPages = 0;
					if (m_document != null)
						numPages = m_document.Pages.Count;

					if(m_Toolbar != null)
					{
						m_Toolbar.UpdateForPageChange(CurrentPage, numPages, Navigation.Position, Navigation.Count,
							fZoom, ZoomModeSetting, !m_rendering, FitWholePage ? ViewerMode.MultiPage : ViewerMode.SinglePage);
					}
				}
			}
			catch (System.ApplicationException)
			{
			}

			// An ApplicationException from setting the zoom is ignored above, so the flag is still
			// cleared on that path.
			m_WorkingOnZoomCombo = false;
		}
		#endregion

		#region zoom combo state
		//used by the cntl to avoid extra calls to chng zoom box
		bool	m_WorkingOnZoomCombo = false;
		#endregion

		#region document and thread
		internal bool IsReady
		{
			get 
			{
				return !m_rendering;
			}
		}

		/// <summary>
		/// Runs under a lock on this instance. When rendering starts, any earlier refresher thread
		/// is stopped, paper settings are reset, the old pages are cleared and a new
		/// BackgroundRefresher thread is started, then the views and toolbar are reset. When
		/// rendering ends, the thread is stopped and the views are repainted with the final pages.
		/// </summary>
		private void Document_InProgressChanged(object sender, InProgressEventArgs e)
		{
			lock(this)
			{
				// Stored first so that the toolbar updates below see the new state.
				m_rendering = e.InProgress;
				if (e.InProgress == true) 
				{
					// Stop any thread that we were running before
					if(m_pagesThread != null)
					{
						// Running=false asks the loop to stop, and Join waits up to one second
						// before the references are dropped.
						if(m_pagesThread.IsAlive)
						{
							m_PageRenderer.Running = false;
							m_pagesThread.Join(1000);
						}
						m_pagesThread = null;
						m_PageRenderer = null;
					}

					m_printerWidth = -1;
					m_printerHeight = -1;

					// Clear the old document's pages
					m_document.Pages.Clear();
					// The view goes to page 0 because the pages were just cleared.
					CurrentPage=0;

					// Start a new thread watching the current document so we can redraw the screen each
					// time the underlying document changes
					m_PageRenderer = new BackgroundRefresher(this);
					if(m_PageRenderer != null)
					{
						m_pagesThread = new System.Threading.Thread(new System.Threading.ThreadStart(m_PageRenderer.RunLoop));
						if(m_pagesThread != null)
						{
							// As a background thread it does not keep the process running at exit.
							m_pagesThread.IsBackground = true;
							m_pagesThread.Start();
						}
					}
					if(m_eViewType == ViewType.Normal)
					{
						if(m_SecondReportView!=null && m_SecondReportView.Visible) 
						{
							m_SecondReportView.RefreshPages();
						}
						if (m_FirstReportView != null)
						{
							m_FirstReportView.RefreshPages();
						}
						
						if(m_Toolbar != null)
						{
							m_Toolbar.UpdateForPageChange(CurrentPage, m_document.Pages.Count, Navigation.Position, Navigation.Count,
								ZoomFactor, ZoomModeSetting, !m_rendering, FitWholePage ? ViewerMode.MultiPage : ViewerMode.SinglePage);
						}
					}
					else
					{
						if(reportViewControl2!=null && reportViewControl2.Visible) 
						{
							reportViewControl2.UpdateContent();
						}
						if (reportViewControl1 != null)
						{
							reportViewControl1.UpdateContent();
						}
						
						if(m_Toolbar != null)
						{
							m_Toolbar.UpdateForPageChange(CurrentPage, m_document.Pages.Count, Navigation.Position, Navigation.Count,
								ZoomFactor, ZoomModeSetting, !m_rendering, ViewerMode.SinglePage);
						}
					}
				}
				else
				{
					// When rendering ends, the thread is stopped the same way as at the start.
					if(m_PageRenderer != null)
					{
						if(m_pagesThread.IsAlive) 
						{
							m_PageRenderer.Running = false;
							m_pagesThread.Join(1000);
						}
						m_pagesThread = null;
						m_PageRenderer = null;
					}
					if(m_eViewType == ViewType.Normal)
					{
						if(m_FirstReportView != null)
						{
							m_FirstReportView.RefreshView();
							m_FirstReportView.Invalidate();
						}
						if(m_SecondReportView!=null && m_SecondReportView.Visible) 
						{
							m_SecondReportView.RefreshView();
							m_SecondReportView.Invalidate();
						}
						if(m_Toolbar != null)
						{
							m_Toolbar.UpdateForPageChange(CurrentPage, m_document.Pages.Count, Navigation.Position, Navigation.Count,
								ZoomFactor, ZoomModeSetting, !m_rendering, FitWholePage ? ViewerMode.MultiPage : ViewerMode.SinglePage);
						}
					}
					else
					{
						// In continuous mode only one continuous pane is refreshed: the first for
						// FirstView, otherwise the second if it is visible.
						if(Target == TargetView.FirstView)
						{
							if (reportViewControl1 != null)
							{
								reportViewControl1.RefreshContent();
								reportViewControl1.Invalidate();
							}
						} 
						else if (reportViewControl2 != null && reportViewControl2.Visible)
						{
							reportViewControl2.RefreshContent();
							reportViewControl2.Invalidate();
						}
						if(m_Toolbar != null)
						{
							m_Toolbar.UpdateForPageChange(CurrentPage, m_document.Pages.Count, Navigation.Position, Navigation.Count,
								ZoomFactor, ZoomModeSetting, !m_rendering, ViewerMode.MultiPage);
						}
					}
				}
			}
		}
		

		/// <summary>
		/// Moves the target pane to the page reported by the viewer's document and resyncs the
		/// toolbar, under the same lock as the rendering handler.
		/// </summary>
		private void Document_CurrentPageChanged(object sender, CurrentPageEventArgs e)
		{
			lock(this)
			{
				if(m_eViewType == ViewType.Normal)
				{
					if(m_SecondReportView != null && m_TargetView==TargetView.SecondView)
					{
						m_SecondReportView.PageNumber=e.CurrentPage;
					}
					else
					{
						m_FirstReportView.PageNumber=e.CurrentPage;
					}
					if(m_Toolbar != null)
					{
						m_Toolbar.UpdateForPageChange(CurrentPage, m_document.Pages.Count, Navigation.Position, Navigation.Count,
							ZoomFactor, ZoomModeSetting, !m_rendering, FitWholePage ? ViewerMode.MultiPage : ViewerMode.SinglePage);
					}
				}
				else
				{
					if(reportViewControl2 != null && m_TargetView==TargetView.SecondView)
					{
						reportViewControl2.CurrentPageNumber=e.CurrentPage;
					}
					else if (reportViewControl1 != null)
					{
						reportViewControl1.CurrentPageNumber=e.CurrentPage;
					}
					if(m_Toolbar != null)
					{
						m_Toolbar.UpdateForPageChange(CurrentPage, m_document.Pages.Count, Navigation.Position, Navigation.Count,
							ZoomFactor, ZoomModeSetting, !m_rendering, ViewerMode.SinglePage);
					}
				}
			}
		}//Document_CurrentPageChanged

		/// <summary>
		/// Page-list changes can arrive on another thread; Invoke runs the handler on the control's
		/// thread and blocks until it finishes.
		/// </summary>
		private void Document_PagesChanged(object sender, System.EventArgs e)
		{
			if (this.InvokeRequired == true)
			{
				this.Invoke(new System.Windows.Forms.MethodInvoker(Document_PagesChangedSync));
				return;
			}
			Document_PagesChangedSync();
		}

		/// <summary>
		/// Marks a refresh as needed. When not rendering, the shown panes are refreshed and
		/// repainted, the toolbar is synced and focus goes to the first pane. While rendering,
		/// Normal mode repaints only in page mode and leaves the toolbar as it is, and continuous
		/// mode does nothing more.
		/// </summary>
		private void Document_PagesChangedSync()
		{
			if(m_eViewType == ViewType.Normal)
			{
				m_bNeedsRefresh=true;
				if (!m_rendering)
				{
					if(m_FirstReportView != null)
					{
						m_FirstReportView.RefreshView();
						m_FirstReportView.Invalidate();
					}
					if(m_SecondReportView != null && m_SecondReportView.Visible) 
					{
						m_SecondReportView.RefreshView();
						m_SecondReportView.Invalidate();
					}
					if(m_Toolbar != null)
					{
						int numPages = (m_document == null) ? 0 : m_document.Pages.Count;
						m_Toolbar.UpdateForPageChange(CurrentPage, numPages, Navigation.Position, Navigation.Count,
							ZoomFactor, ZoomModeSetting, !m_rendering, FitWholePage ? ViewerMode.MultiPage : ViewerMode.SinglePage);
					}
					m_FirstReportView.PageView.Focus();
					return;
				}
				if(FitWholePage)
				{
					if(m_FirstReportView != null)
					{
						m_FirstReportView.RefreshView();
						m_FirstReportView.Invalidate();
					}
					if(m_SecondReportView != null)
					{
						m_SecondReportView.RefreshView();
						m_SecondReportView.Invalidate();
					}
				}
				if(m_Toolbar != null && !m_rendering)
				{
					int numPages = (m_document == null) ? 0 : m_document.Pages.Count;
					m_Toolbar.UpdateForPageChange(CurrentPage, numPages, Navigation.Position, Navigation.Count,
						ZoomFactor, ZoomModeSetting, !m_rendering, FitWholePage ? ViewerMode.MultiPage : ViewerMode.SinglePage);
					return;
				}
			}
			else // Continuous Scroll
			{
				this.m_bNeedsRefresh = true;
				if(!m_rendering)
				{
					if(reportViewControl1 != null)
					{
						reportViewControl1.RefreshContent();
						reportViewControl1.Invalidate();			
					}
					if(reportViewControl2!=null && reportViewControl2.Visible) 
					{
						reportViewControl2.RefreshContent();
						reportViewControl2.Invalidate();
					}
					if(m_Toolbar != null)
					{
						int numPages = (m_document == null) ? 0 : m_document.Pages.Count;
						m_Toolbar.UpdateForPageChange(CurrentPage, numPages, Navigation.Position, Navigation.Count, 
							ZoomFactor, ZoomModeSetting, !m_rendering, ViewerMode.SinglePage); 
						m_Toolbar.UpdateZooms(ZoomFactor, ZoomModeSetting, ViewerMode.SinglePage);
					}
					if(reportViewControl1 != null)
					{
						reportViewControl1.Focus();
					}
				}//if:not updating
			}
		}//Document_PagesChangedSync

		/// <summary>
		/// Enables the toolbar button for the other view mode and disables the one for the current
		/// mode, read from m_eViewType. In Normal mode SinglePage is disabled and ContinuousScroll
		/// enabled, and the reverse in continuous mode.
		/// </summary>
		private void UpdateToolbar(ViewType vTYpe)
		{
			if(m_Toolbar==null)
				return;
			
			Tool tool1 = null;
			switch (m_eViewType)
			{
				case  ViewType.Normal :
					tool1=m_Toolbar.Tools.ToolById((int)ViewerCommand.SinglePage);
					if(tool1!=null)
					{
						tool1.Enabled = false;
					}
					tool1=m_Toolbar.Tools.ToolById((int)ViewerCommand.ContinuousScroll);
					if(tool1!=null)
					{
						tool1.Enabled = true;
					}
					break;
				case  ViewType.ContinuousScroll :
					tool1=m_Toolbar.Tools.ToolById((int)ViewerCommand.SinglePage); 
					if(tool1!=null)
					{
						tool1.Enabled = true;
					}
					tool1=m_Toolbar.Tools.ToolById((int)ViewerCommand.ContinuousScroll);
					if(tool1!=null)
					{
						tool1.Enabled = false;
					}
					break;
                default: break;
			}
		}
		#endregion

		#region misc

		internal delegate void RefreshCallback();
	
		#endregion

		#endregion
	}//class ReportViewerControl 
}//namespace
