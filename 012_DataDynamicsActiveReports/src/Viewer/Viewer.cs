/*
 * Hosts a report viewer, a table of contents panel with its splitter, and a toolbar inside one
 * user control, and re-raises their events as the viewer's own. InitializeComponent creates the
 * three wrapper objects and the splitter. The constructor then places their controls and
 * subscribes to the child events, and Dispose unsubscribes from them and releases each one. The
 * Document property holds the single document shared by the report viewer and the table of
 * contents, and creates it on first read if none was set. The ShowToc toolbar button's check state
 * is kept in step with the panel's visibility on load, on tool click and on the panel's close
 * button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Toolbar;
using DataDynamics.ActiveReports.Services;

#pragma warning disable 108
#pragma warning disable 114

namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
	/// ActiveReports Viewer Control.
	/// </summary>
	[ComVisible(true)]
	[Description("ActiveReports Viewer")]
	public class Viewer : UserControl
	{
		/// <summary>
		/// Create a new instance of Viewer.
		/// </summary>
		public Viewer()
		{
			// A SecurityException at any step is swallowed, so construction still succeeds but
			// every step after the failing one is skipped.
			try
			{			
				// Set before InitializeComponent constructs the child objects, so any of them that
				// read the current service context during construction see the viewer's services.
				ServiceContext.Current = ViewerResources.Services;

				// Must run before the steps below, which dereference m_toolbar, m_toc and
				// m_reportViewer.
				InitializeComponent();

				SuspendLayout();
				BackColor = SystemColors.Control;
				// Removes the splitter added in InitializeComponent so that all four controls can
				// be re-added together in a known order.
				this.Controls.Clear();
				// The array order fixes the child order of the four controls: report viewer,
				// splitter, table of contents, then toolbar.
				this.Controls.AddRange(new Control[] { this.m_reportViewer.Control, m_tocSplitter, this.m_toc.Control, this.m_toolbar.Control });
				// Toolbar clicks go to OnToolClick, which toggles the table of contents for
				// ShowToc and then re-raises every click.
				this.m_toolbar.Control.ToolClick += new DataDynamics.ActiveReports.Toolbar.ToolClickEventHandler(OnToolClick);
				// Selecting in the tree, selecting in the list box, clicking the tree and pressing
				// the close button are each forwarded to the matching viewer event or state
				// update.
				this.m_toc.Control.tree.AfterSelect += new TreeViewEventHandler(TableOfContentsControlAfterSelect);
                this.m_toc.Control.listbox.SelectedIndexChanged += new EventHandler(OnTableOfContentsSelectedIndexChanged);
                this.m_toc.Control.tree.Click += new EventHandler(TableOfContentsControlClick);
				this.m_toc.Control.CloseButtonClick += new CloseButtonClickEventHandler(OnTocCloseButton_Click);
				// Keys pressed inside the inner report viewer are passed on to the Viewer's own
				// key events, so a host handling KeyDown on the Viewer also sees them.
				this.m_reportViewer.Control.KeyDown += new KeyEventHandler(OnViewerKeyDown);
				this.m_reportViewer.Control.KeyPress += new KeyPressEventHandler(OnViewerKeyPress);
				this.m_reportViewer.Control.KeyUp += new KeyEventHandler(OnViewerKeyUp);
				// Gives the inner viewer control a reference back to this Viewer.
				this.m_reportViewer.Control.Viewer = this;
				// Links the table of contents to its splitter, to the report viewer control and to
				// the report viewer wrapper used for thumbnails.
				this.m_toc.Control.Splitter = this.m_tocSplitter;
				// The panel starts hidden, and Viewer_Load later unchecks the ShowToc button to
				// match.
				this.m_toc.Control.Visible = false;
				this.m_toc.Control.ViewerControl = this.ReportViewer.Control;
				this.m_toc.Control.ThumbnailReportViewer = this.m_reportViewer;
				ResumeLayout();
            }
            catch (System.Security.SecurityException)
            {
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Managed children are released only on an explicit Dispose; base.Dispose runs in both
			// cases.
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
				if (this.m_toolbar != null)
				{
					// Removing a newly created delegate works because delegate equality compares
					// target and method. Handlers are detached before the child is disposed.
					this.m_toolbar.Control.ToolClick -= new DataDynamics.ActiveReports.Toolbar.ToolClickEventHandler(OnToolClick);
					this.m_toolbar.Dispose();
					// Each field is set to null after disposal, so a second Dispose call skips it.
					this.m_toolbar = null;
				}
				if (this.m_tocSplitter != null)
				{
					this.m_tocSplitter.Dispose();
					this.m_tocSplitter = null;
				}
				if (this.m_reportViewer != null)
				{
                    // Detaches the key forwarding that the constructor attached.
                    this.m_reportViewer.Control.KeyDown -= new KeyEventHandler(OnViewerKeyDown);
                    this.m_reportViewer.Control.KeyPress -= new KeyPressEventHandler(OnViewerKeyPress);
                    this.m_reportViewer.Control.KeyUp -= new KeyEventHandler(OnViewerKeyUp);
					this.m_reportViewer.Dispose();
					this.m_reportViewer = null;
				}
                if (this.m_toc != null)
                {
                    // Detaches all four table-of-contents subscriptions made in the constructor
                    // before that object is disposed.
                    this.m_toc.Control.tree.AfterSelect -= new TreeViewEventHandler(TableOfContentsControlAfterSelect);
                    this.m_toc.Control.tree.Click -= new EventHandler(TableOfContentsControlClick);
                    this.m_toc.Control.CloseButtonClick -= new CloseButtonClickEventHandler(OnTocCloseButton_Click);
                    this.m_toc.Control.listbox.SelectedIndexChanged -= new EventHandler(OnTableOfContentsSelectedIndexChanged);
                    this.m_toc.Dispose();
                    this.m_toc = null;
                }
			}			
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The three wrappers and the splitter are created in InitializeComponent, then disposed
		/// and set to null in Dispose. Members that read them after disposal find null.
		/// </summary>
		private ToolbarObject		m_toolbar;
		private ReportViewerObject	m_reportViewer;
		private Splitter			m_tocSplitter;
		private TableOfContentsObject m_toc;

		/// <summary>
		/// Backing delegates for the custom events below. Each one is raised by a forwarding
		/// handler with this Viewer as the sender.
		/// </summary>
		private FindEventHandler m_Find;
		private DataDynamics.ActiveReports.Toolbar.ToolClickEventHandler toolClick;
		private HyperLinkEventHandler m_HyperLink;
		private ZoomChangedEventHandler zoomChanged;
		private DataDynamics.ActiveReports.Document.LoadCompletedEventHandler m_LoadCompleted;
		private TreeViewEventHandler tableOfContentsAfterSelect;
		private EventHandler tableOfContentsClick;
		private EventHandler m_tocSelectedIndexChanged;

		/// <summary>
		/// Builds the child objects with the table of contents enabled, hidden and 200 pixels wide,
		/// gives the splitter a 3-pixel width, and hooks Load to Viewer_Load.
		/// </summary>
		private void InitializeComponent()
		{
			m_toolbar = new ToolbarObject();
			m_toc = new TableOfContentsObject();
			m_tocSplitter = new System.Windows.Forms.Splitter();
			m_reportViewer = new ReportViewerObject ();
			this.SuspendLayout();
			
			this.m_toc.Enabled = true;
			this.m_toc.Visible = false;
			this.m_toc.Width = 200;
			this.m_tocSplitter.Name = "tocSplitter";
			this.m_tocSplitter.Size = new System.Drawing.Size(3, 456);
			this.m_tocSplitter.TabIndex = 2;
			this.m_tocSplitter.TabStop = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.m_tocSplitter
																	  });
			this.Name = "Viewer";
			this.Size = new System.Drawing.Size(728, 456);
			this.Load += new EventHandler(Viewer_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The toolbar gets the first chance at command keys. When it handles one, returning true
		/// stops further processing; otherwise the key goes to the base control.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (Toolbar != null &&	Toolbar.Control.ProcessCommandKey(msg, keyData))
				return true;
			return base.ProcessCmdKey (ref msg, keyData);
		}

		/// <summary>
		/// Manages the Viewer's Toolbar Properties.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Viewer"),DefaultValue("(Toolbar)"),Description("Manages the Viewer's Toolbar Properties.")]
		public ToolbarObject Toolbar
		{
			// Content serialization makes the designer write this object's properties rather than
			// the object itself. The same applies to the two properties below.
			get { return m_toolbar; }
		}

		/// <summary>
		/// Manages the Viewer's Table of Contents Properties.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Viewer"),DefaultValue("(Table Of Contents)"),Description("Manages the Viewer's Table of Contents Properties.")]
		public TableOfContentsObject TableOfContents
		{
			get { return m_toc; }
		}

		/// <summary>
		/// Manages the Viewer's Report Viewer Properties.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Viewer"),DefaultValue("(Report Viewer)")]
		public ReportViewerObject ReportViewer
		{
			get { return m_reportViewer; }
		}

		/// <summary>
		/// Excluded from runtime serialization of this class.
		/// </summary>
		[NonSerialized]
		private DataDynamics.ActiveReports.Document.Document m_document = null;

		/// <summary>
		/// Gets or sets an ActiveReports Document to be displayed in the viewer control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Gets or sets an ActiveReports Document to be displayed in the viewer control.")]
		public DataDynamics.ActiveReports.Document.Document Document
		{
			// On first read with no document set, creates an empty Document, subscribes to its
			// LoadCompleted event and hands it to both the report viewer and the table of
			// contents.
			get
			{
				if (m_document == null)
				{
					m_document = new DataDynamics.ActiveReports.Document.Document();
					if (m_document != null)
						m_document.LoadCompleted += new DataDynamics.ActiveReports.Document.LoadCompletedEventHandler(OnLoadCompleted);
					// Both controls hold the same instance, so they always show the same document.
					this.m_reportViewer.Control.Document = m_document;
					this.m_toc.Control.Document = m_document;
				}
				return m_document;
			}
			set
			{
				// Stops any load still in progress on the outgoing document and unsubscribes from
				// it, so its completion no longer raises this viewer's LoadCompleted.
				if (this.m_document != null)
				{
					if (m_document.InProgress)
						m_document.StopLoad(false);
                    this.m_document.LoadCompleted -= new DataDynamics.ActiveReports.Document.LoadCompletedEventHandler(OnLoadCompleted);
				}
				// Null is accepted: both controls then receive null, and the next read of Document
				// creates a fresh empty one.
				this.m_document = value;

				if (m_document != null)
					m_document.LoadCompleted += new DataDynamics.ActiveReports.Document.LoadCompletedEventHandler(OnLoadCompleted);
				
				this.m_reportViewer.Control.Document = m_document;
				this.m_toc.Control.Document = m_document;
			}
		}

        /// <summary>
        /// Sets the ResourceManager or compiled localized resource DLL to use for localizing. 
        /// </summary>
        [Browsable(false)]
        public System.Resources.ResourceManager Localize
        {
            // Installs the new resource manager, then re-reads the texts of the zoom, contents,
            // print, copy, find, page-view, zoom-step, page-navigation, current-page and history
            // tools. Each GetString call names a key and an English text. Each tool is looked up
            // by its IconId, and any tool not found is skipped.
            set
            {
                // Must come first, because every GetString call below reads from this manager.
                ViewerResources.ResourceManager = value;
                // The zoom tool is a placeholder that hosts a ZoomCombo. Besides its tooltip, the
                // combo is asked to rebuild its entries through m_UpdateZoomValues.
                DataDynamics.ActiveReports.Toolbar.Tool tool = m_toolbar.Tools.ToolById((int)IconId.Zoom);
                if (tool != null)
                {
                    tool.ToolTip = ViewerResources.GetString("ZoomComboTooltip", "Zoom Combo");
                    DataDynamics.ActiveReports.Toolbar.PlaceHolder ph = tool as DataDynamics.ActiveReports.Toolbar.PlaceHolder;
                    if (ph != null)
                    {
                        ZoomCombo combo = ph.Control as ZoomCombo;
                        if (combo != null)
                        {
                            combo.m_UpdateZoomValues();
                        }
                    }
                }
                tool =m_toolbar.Tools.ToolById((int)IconId.ShowToc);
                if (tool != null)
                    tool.ToolTip = ViewerResources.GetString("TableOfContentTooltip","Table Of Contents");
                tool =m_toolbar.Tools.ToolById((int)IconId.Print);
                if (tool != null)
                {
                    tool.Caption = ViewerResources.GetString("PrintCaption","&Print...");
                    tool.ToolTip = ViewerResources.GetString("PrintTooltip","Print");
                }
                tool =m_toolbar.Tools.ToolById((int)IconId.Copy);
                if (tool != null)
                    tool.ToolTip = ViewerResources.GetString("CopyTooltip","Copy");
                tool =m_toolbar.Tools.ToolById((int)IconId.Find);
                if (tool != null)
                    tool.ToolTip = ViewerResources.GetString("FindTooltip","Find");
                tool =m_toolbar.Tools.ToolById((int)IconId.SinglePage);
                if (tool != null)
                    tool.ToolTip = ViewerResources.GetString("SinglePageTooltip","Single Page View");
                tool =m_toolbar.Tools.ToolById((int)IconId.MultiplePage);
                if (tool != null)
                    tool.ToolTip = ViewerResources.GetString("MultiplePageTooltip","Multiple Page View");
                tool =m_toolbar.Tools.ToolById((int)IconId.ZoomOut);
                if (tool != null)
                    tool.ToolTip = ViewerResources.GetString("ZoomOutTooltip","Zoom Out");
                tool =m_toolbar.Tools.ToolById((int)IconId.ZoomIn);
                if (tool != null)
                    tool.ToolTip = ViewerResources.GetString("ZoomInTooltip","Zoom In");
                tool =m_toolbar.Tools.ToolById((int)IconId.GotoPrevPage);
                if (tool != null)
                    tool.ToolTip = ViewerResources.GetString("PrevPageTooltip","Previous Page");
                tool =m_toolbar.Tools.ToolById((int)IconId.GotoNextPage);
                if (tool != null)
                    tool.ToolTip = ViewerResources.GetString("NextPageTooltip","Next Page");
                tool =m_toolbar.Tools.ToolById((int)IconId.CurrentPageNumber);
                if (tool != null)
                    tool.ToolTip = ViewerResources.GetString("CurrentPageNumberTooltip","Current page number");
                tool =m_toolbar.Tools.ToolById((int)IconId.ViewBackward);
                if (tool != null)
                {
                    tool.Caption = ViewerResources.GetString("BackwardCaption","&Backward");
                    tool.ToolTip = ViewerResources.GetString("BackwardTooltip","Backward");
                }
                tool =m_toolbar.Tools.ToolById((int)IconId.ViewForward);
                if (tool != null)
                {
                    tool.Caption = ViewerResources.GetString("ForwardCaption","&Forward");
                    tool.ToolTip = ViewerResources.GetString("ForwardTooltip","Forward");
                }
                // Also updates the table of contents caption, which is not a toolbar tool.
                m_toc.Text = ViewerResources.GetString("TableOfContentsCaption","Contents");
            }
        }

		/// <summary>
		/// Starts at 25, matching the DefaultValue attribute on TabTitleLength.
		/// </summary>
		private int m_tabTitleLength = 25;

		/// <summary>
		/// Gets or sets the number of characters after which the title of a tab opened from a link
		/// is cut.
		/// </summary>
		[Category("Viewer"), DefaultValue(25)]
		public int TabTitleLength
		{
			get { return m_tabTitleLength; }
			// Stored without range checks, so zero or negative values are kept as given.
			set { m_tabTitleLength = value; }
		}

		/// <summary>
		/// Hidden from the property grid and reachable only inside this assembly.
		/// </summary>
		[Browsable(false)]
		internal Splitter Splitter
		{
			get { return this.m_tocSplitter; }
		}

		/// <summary>
		/// Displays the Find dialog.
		/// </summary>
		public void ShowFindDialog()
		{
			// Does nothing once Dispose has set m_reportViewer to null.
			if (this.m_reportViewer != null)
				this.m_reportViewer.Control.ShowFindDialog();
		}

		/// <summary>
		/// Invoked when the close button on the Table Of Contents panel is clicked 
		/// </summary>
		private void OnTocCloseButton_Click(object sender, System.EventArgs e)
		{
			// Casts the ShowToc tool to CheckButton and mirrors the panel's current visibility.
			// For example, after the panel is closed Visible is false, so the button becomes
			// Unchecked.
			Tool tocTool = m_toolbar.Tools.ToolById((int)IconId.ShowToc);
			((CheckButton)tocTool).CheckState = this.m_toc.Control.Visible ? CheckState.Checked : CheckState.Unchecked;
		}

		/// <summary>
		/// Each forwarder re-raises its child event with this Viewer as the sender, and does
		/// nothing when no handler is attached.
		/// </summary>
		internal void OnFindEventHandler(object sender, FindEventArgs e)
		{
            if (m_Find != null) m_Find(this, e);
		}

		internal void OnHyperLinkEventHandler(object sender, HyperLinkEventArgs e)
		{
            if (m_HyperLink != null) m_HyperLink(this, e);
		}

		internal void OnZoomChangedEventHandler(object sender, ZoomChangedEventArgs e)
		{
			if (zoomChanged != null)
				zoomChanged(this, e);
		}

		internal void OnLoadCompleted(object sender, System.EventArgs e)
		{
            if (m_LoadCompleted != null) m_LoadCompleted(this, e);
		}

		internal void TableOfContentsControlAfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (this.tableOfContentsAfterSelect != null)
				this.tableOfContentsAfterSelect(this, e);
		}

        /// <summary>
        /// Passes EventArgs.Empty instead of the list box's own arguments.
        /// </summary>
        private void OnTableOfContentsSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.m_tocSelectedIndexChanged != null)
                this.m_tocSelectedIndexChanged(this, EventArgs.Empty);
        }

		internal void TableOfContentsControlClick(object sender, System.EventArgs e)
		{
			if (this.tableOfContentsClick != null)
				this.tableOfContentsClick(this, e);
		}

		private void OnToolClick(object sender, DataDynamics.ActiveReports.Toolbar.ToolClickEventArgs e)
		{
			// ShowToc flips the panel's visibility and sets the button to match. For example, a
			// hidden panel becomes visible and the button becomes Checked.
			if ( (IconId)e.Tool.Id == IconId.ShowToc)
			{
				this.m_toc.Control.Visible = !this.m_toc.Control.Visible;
      
				((CheckButton)e.Tool).CheckState = this.m_toc.Control.Visible ? CheckState.Checked : CheckState.Unchecked;
			}

			// Runs after the internal handling and for every tool, ShowToc included.
			if (this.toolClick != null)
				toolClick(this, e);
		}

        #region .NET Control Jacking

        /// <summary>
        /// Raises the Font Changed event.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            // Passes the viewer's new font on to the table of contents and toolbar controls. The
            // report viewer control is not given the font here.
            base.OnFontChanged (e);
			m_toc.Control.Font = this.Font;
			m_toolbar.Control.Font = this.Font;
        }

		private void Viewer_Load(object sender, System.EventArgs e)
		{
			// Guards each step of the chain, since the constructor may have stopped early on a
			// SecurityException. The ShowToc button is then synced to the hidden starting panel,
			// which leaves it Unchecked.
			if (this.m_toolbar != null && this.m_toolbar.Control != null && this.m_toolbar.Control.Tools != null)
			{
				Tool	tocTool = m_toolbar.Tools.ToolById((int)IconId.ShowToc);
				if (tocTool != null)
					((CheckButton)tocTool).CheckState = this.m_toc.Control.Visible ? CheckState.Checked : CheckState.Unchecked;
			}
		}

        /// <summary>
        /// Calling the base On* methods raises the Viewer's own KeyDown, KeyPress and KeyUp events
        /// with the same arguments.
        /// </summary>
        private void OnViewerKeyDown(object sender, KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        private void OnViewerKeyPress(object sender, KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }

        private void OnViewerKeyUp(object sender, KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Internal entry points through which toolbar mouse and click activity is raised as the
        /// Viewer's own mouse, Click and DoubleClick events.
        /// </summary>
        internal void OnToolbarMouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        internal void OnToolbarMouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(e);
        }

        internal void OnToolbarMouseUp(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(e);
        }

        internal void OnToolbarClick(EventArgs e)
        {
            base.OnClick(e);
        }

        internal void OnToolbarDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
        }

        #endregion
        #region .NET Event Handlers

        /// <summary>
        /// Occurs when document search is completed.
        /// </summary>
        [Category("Viewer")]
        [Description("Raised as the find dialog finds a text string.")]
        public event FindEventHandler Find
        {
            // Synchronized accessors lock on the Viewer instance while combining or removing
            // delegates. Removing a handler that was never added leaves the list unchanged.
            [MethodImpl(MethodImplOptions.Synchronized)]		
            add	{m_Find = (FindEventHandler)Delegate.Combine(m_Find,value);}
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {m_Find = (FindEventHandler)Delegate.Remove(m_Find,value);}
        }

        /// <summary>
        /// Occurs when a toolbar item has been clicked.
        /// </summary>
        [Category("Viewer")]
        [Description("Raised when a Tool on the Toolbar is clicked.")]
        public event DataDynamics.ActiveReports.Toolbar.ToolClickEventHandler ToolClick
        {
            // Subscribers see every tool click, after OnToolClick has handled the ShowToc toggle.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { toolClick = (DataDynamics.ActiveReports.Toolbar.ToolClickEventHandler)Delegate.Combine(toolClick, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { toolClick = (DataDynamics.ActiveReports.Toolbar.ToolClickEventHandler)Delegate.Remove(toolClick, value); }
        }

        /// <summary>
        /// Raised when a HyperLink is pressed.
        /// </summary>
        [Category("Viewer")]
        [Description("Raised when a HyperLink is pressed.")]
        public event DataDynamics.ActiveReports.Viewer.HyperLinkEventHandler HyperLink
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_HyperLink = (HyperLinkEventHandler)Delegate.Combine(m_HyperLink, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_HyperLink = (HyperLinkEventHandler)Delegate.Remove(m_HyperLink, value); }
        }

        /// <summary>
        /// Occurs when a Zoom value changes.
        /// </summary>
        [Category("Viewer")]
        [Description("Raised when a the Zoom value changes.")]
        public event DataDynamics.ActiveReports.Viewer.ZoomChangedEventHandler ZoomChanged
        {
            // Raised through OnZoomChangedEventHandler with this Viewer as the sender.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { zoomChanged = (ZoomChangedEventHandler)Delegate.Combine(zoomChanged, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { zoomChanged = (ZoomChangedEventHandler)Delegate.Remove(zoomChanged, value); }
        }

        /// <summary>
        /// Occurs when the loading of a document has completed.
        /// </summary>
        [Category("Viewer")]
        [Description("Raised when the loading of the document is complete.")]
        public event DataDynamics.ActiveReports.Document.LoadCompletedEventHandler LoadCompleted
        {
            // Fires for whichever document is currently assigned, since the Document setter moves
            // the subscription.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_LoadCompleted = (DataDynamics.ActiveReports.Document.LoadCompletedEventHandler)Delegate.Combine(m_LoadCompleted, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_LoadCompleted = (DataDynamics.ActiveReports.Document.LoadCompletedEventHandler)Delegate.Remove(m_LoadCompleted, value); }
        }

        /// <summary>
        /// Occurs after a node is selected in the table of contents control.
        /// </summary>
        [Category("Viewer")]
        [Description("Raised after an item is selected in the Table Of Contents.")]
        public event System.Windows.Forms.TreeViewEventHandler TableOfContentsAfterSelect 
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { tableOfContentsAfterSelect = (TreeViewEventHandler)Delegate.Combine(tableOfContentsAfterSelect, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { tableOfContentsAfterSelect = (TreeViewEventHandler)Delegate.Remove(tableOfContentsAfterSelect, value); }
        }

        /// <summary>
        /// Occurs when the table of contents control is clicked.
        /// </summary>
        [Category("Viewer")]
        [Description("Raised when an item is clicked in the Table Of Contents.")]
        public event System.EventHandler TableOfContentsClick
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { tableOfContentsClick = (EventHandler)Delegate.Combine(tableOfContentsClick, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { tableOfContentsClick = (EventHandler)Delegate.Remove(tableOfContentsClick, value); }
        }

        /// <summary>
        /// Raised when the selection changes in the table of contents list box, always with
        /// EventArgs.Empty.
        /// </summary>
        public event System.EventHandler TableOfContentsSelectedIndexChanged 
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { 
                m_tocSelectedIndexChanged = (EventHandler)Delegate.Combine(m_tocSelectedIndexChanged, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_tocSelectedIndexChanged = (EventHandler)Delegate.Remove(m_tocSelectedIndexChanged, value); }
        }

        #endregion        
    }
}
