/*
 * Shows reports in a tab control whose first tab always holds the main report view, while later
 * tabs hold either a web viewer for an address or a separate report view of a single page. A web
 * or page request reuses any later tab that already has the same shortened title, and otherwise
 * adds and selects a new tab. Most public properties forward to activeView, which starts as the
 * main view and is re-read through ActiveView whenever TabIndexChanged fires; a web tab yields
 * null there. One UserPreferences object is shared with every page tab, and the selection events
 * move the toolbar's click handler to the selected report view.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Tabs.Controls;
using DataDynamics.ActiveReports.Toolbar;
using Localization;
using TabControl = DataDynamics.ActiveReports.Tabs.Controls.TabControl;
using TabPage = DataDynamics.ActiveReports.Tabs.Controls.TabPage;

namespace DataDynamics.ActiveReports.Viewer
{
    /// <summary>
    /// Keeps the control out of the designer toolbox; it is created internally rather than dropped
    /// on a form.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    /// <exclude/>
    internal class TabbedPageView : TabControl
    {
        #region Fields
        private ColorTheme colorTheme = ColorTheme.Normal;

        /// <summary>
        /// Only stored and returned through the Toolbar property; page tabs take their toolbar from
        /// mainView instead.
        /// </summary>
        private ViewerToolbar toolbar;

        /// <summary>
        /// The view on tab 0, created in the constructor. Document, ColorTheme and Viewer act on it
        /// alone, and AddPageTab copies its toolbar, theme and host viewer into each new page view.
        /// </summary>
        private ReportViewerControl mainView;

        /// <summary>
        /// Target of most public properties. It is null while a web tab is selected, so properties
        /// without a null check throw then.
        /// </summary>
        private ReportViewerControl activeView;

        /// <summary>
        /// Passed to every page tab's document, so one preference change reaches all report views
        /// through HandlePreferencesChanged.
        /// </summary>
        private UserPreferences preferences;
        #endregion

        #region Constructors
        public TabbedPageView()
            : base()
        {
            components = null;
            InitializeComponent();
            
            // Layout is held while the first tab and the main view are built, so they are laid out
            // once at ResumeLayout.
            SuspendLayout();

            preferences = new UserPreferences();
            preferences.PropertyChanged += new PropertyChangedEventHandler(HandlePreferencesChanged);
            
            NewTab = NewTabStatus.Hidden;
            ScrollTabs = true;
            Alignment = Alignment.Top;

            // The title falls back to "Main" when no localized string exists.
            TabPage page = new TabPage(LocalizedStrings.GetStringOrDefault("MainTab", "Main"));
            Tabs.Add(page);

            this.activeView = mainView = new ReportViewerControl(this);
            page.Controls.Add(mainView);

            ResumeLayout();

            // Handlers are wired last, once tab 0 and its view exist, because the selection and
            // preference handlers read Controls[0] of the tabs.
            TabIndexChanged += new EventHandler(HandleTabIndexChanged);
            SelectionChanging += new EventHandler(HandleSelectionChanging);
            SelectionChanged += new EventHandler(HandleSelectionChanged);
            SystemColorsChanged += new EventHandler(HandleSystemColorsChanged);
            ClosePressed += new EventHandler(HandleClosePressed);
        }
        #endregion

        #region Fields

        #region Private Field
        private IContainer components;
        #endregion

        #endregion

        #region Destructors
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                // Disposes the active view first, then the main view, then detaches the
                // preferences handler.
                if (activeView != null)
                {
                    activeView.Dispose();
                    activeView = null;
                }

                if (mainView != null)
                {
                    mainView.Dispose();
                    mainView = null;
                }

                if (preferences != null)
                {
                    // A new delegate removes the earlier one because delegates compare equal by
                    // target and method.
                    preferences.PropertyChanged -= new PropertyChangedEventHandler(HandlePreferencesChanged);
                    preferences = null;
                }

                TabIndexChanged -= new EventHandler(HandleTabIndexChanged);
                SelectionChanging -= new EventHandler(HandleSelectionChanging);
                SelectionChanged -= new EventHandler(HandleSelectionChanged);
                SystemColorsChanged -= new EventHandler(HandleSystemColorsChanged);
                ClosePressed -= new EventHandler(HandleClosePressed);

                if (toolTip != null)
                {
                    toolTip.Dispose();
                    toolTip = null;
                }

            }

            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Handles Parent Changed event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            if (mainView == null)
                return;

            // HostViewer becomes null when the new parent is not a Viewer. The null check above
            // skips this after Dispose has cleared mainView.
            mainView.HostViewer = Parent as Viewer;
        }

        #region Methods
        #region Internal_Methods
        /// <summary>
        /// Creates a new tab and loads the given web address into it.
        /// </summary>
        /// <param name="desc">Page description or null or empty string</param>
        /// <param name="address">Web Address</param>
        /// <remarks>
        /// If the given parameter desc is null or empty string,
        /// the tab title will be the web address.
        /// If the tab title is longer than TabTitleLength, it will be
        /// cut to that length and the ellipsis will be
        /// appended to the tab title.
        /// </remarks>
        internal void AddWebTab(
            string desc,    // Description or null
            string address) // Web address
        {
            // The parent must be a Viewer, since the cast result is used at once for
            // TabTitleLength. For example, with a limit of 10, "Quarterly Report" becomes
            // "Quarterly  ...".
            SuspendLayout();

            string title = desc;
            if (title == null || title.Length < 1)
                title = address;

            int max = (Parent as Viewer).TabTitleLength;
            if (title.Length > max)
                title = title.Substring(0, max) + " ...";

            TabPage page = null;
            int count = Tabs.Count;
            // The search starts at 1, so the main tab is never matched. Two addresses whose
            // shortened titles are equal land on the same existing tab, and the second address is
            // not loaded.
            for (int i = 1; i < count; i++)
            {
                page = Tabs[i];
                // CompareTo does a culture-sensitive comparison; a result of 0 counts as the same
                // title.
                if (page.Title.CompareTo(title) == 0)
                {
                    SelectedIndex = i;
                    ResumeLayout();
                    return;
                }
            }

            page = new TabPage(title);
            Tabs.Add(page);

            WebViewer viewer = new WebViewer(address);
            viewer.Dock = DockStyle.Fill;
            page.Controls.Add(viewer);
            
            // The new tab is last, so selecting Tabs.Count - 1 brings it to the front.
            SelectedIndex = Tabs.Count - 1;
            
            ResumeLayout();
        }

        /// <summary>
        /// Removes all tabs except main tab.
        /// </summary>
        internal void ClearTabs()
        {
			int count = Tabs.Count;
			
			// Removes from the end down to index 1, so earlier indices never shift during the loop
			// and tab 0 stays.
			for (int i = count - 1;  i > 0; i--)
				Tabs.RemoveAt(i);
        }

        /// <summary>
        /// Creates a new tab and loads the given page into it .
        /// </summary>
        /// <param name="page">A <see cref="Document.Page"/> object to view</param>
        /// <param name="title">Title of page (to be displayed on a tab)</param>
        /// <param name="pageOffset">Current relative position of the page view to the document</param>
        internal void AddPageTab(Document.Page page, string title, int pageOffset)
        {
            SuspendLayout();

            // Shortens the title as AddWebTab does, but here the duplicate search compares each
            // tab's Text rather than its Title.
            int max = (Parent as Viewer).TabTitleLength;
            if (title.Length > max)
                title = title.Substring(0, max) + " ...";

            TabPage tab = null;
            int count = Tabs.Count;
            for (int i = 1; i < count; i++)
            {
                tab = Tabs[i];
                if (tab.Text.CompareTo(title) == 0)
                {
                    SelectedIndex = i;
                    ResumeLayout();
                    return;
                }
            }

            tab = new TabPage(title);
            Tabs.Add(tab);

            // Each page tab gets its own empty Document that shares the main view's toolbar, so
            // toolbar clicks must be routed to one view at a time by the selection handlers.
            ReportViewerControl view = new ReportViewerControl(
                new Document.Document(), mainView.Toolbar);
            view.Theme = mainView.Theme;
            view.HostViewer = mainView.HostViewer;
            view.Dock = DockStyle.Fill;
            tab.Controls.Add(view);
            
            // The shared preferences and the single page go in before PageOffset is set, so the
            // offset applies to a document that holds its page.
            view.ReportDocument.UserPreferences = Preferences;
            view.ReportDocument.Pages.Add(page);

            view.PageOffset = pageOffset;
            
            SelectedIndex = Tabs.Count - 1;
            
            ResumeLayout();
        }

        /// <summary>
        /// Returns null when nothing is selected, when the index is out of range, when the tab has
        /// no controls, or when its first control is not a report view, as on a web tab.
        /// </summary>
        internal ReportViewerControl ActiveView
        {
            get
            {
                int index = SelectedIndex;
                if (index < 0 || index > Tabs.Count - 1)
                    return null;
                
				TabPage tab = Tabs[index] as TabPage;
                if (tab == null)
                    return null;

                if (tab.Controls.Count < 1)
                    return null;

				return tab.Controls[0] as ReportViewerControl;
            }
        }
        #endregion
        #endregion

        #region Properties
        #region Internal_Properties
        /// <summary>
        /// The one preferences object created in the constructor and shared by all page tabs.
        /// </summary>
        internal UserPreferences Preferences
        {
            get { return preferences; }
        }
        #endregion
        #endregion
        
        #region Properties

        #region Internal Property
        internal ColorTheme ColorTheme
        {
            get { return colorTheme; }
            set
            {
                if (colorTheme != value)
                {
                    colorTheme = value;
                    
                    // Only the main view is rethemed; page tabs copy mainView.Theme when
                    // AddPageTab creates them and keep it after that.
                    mainView.Theme = value;    
                }
            }
        }
        #endregion
        #endregion

        #region Methods
        #region Private Methods
        private void InitializeComponent()
        {
            components = new Container();
        }
        #endregion
        #endregion

        #region Properties
        #region Public_Properties
        /// <summary>
        /// Like most forwarding properties below, this has no null check and throws while a web tab
        /// leaves activeView null.
        /// </summary>
        public bool AllowSplitter
        {
            set { activeView.AllowSplit = value; }
            get { return activeView.AllowSplit; }
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        public System.Drawing.Color BackgroundColor
        {
            get
            {
                // With no active report view, the getter reports the system workspace colour and
                // the setter does nothing.
                if (activeView == null)
                    return SystemColors.AppWorkspace;
                    
                return activeView.WorkspaceColor;
            }

			set
			{
                if (activeView != null)
                    activeView.WorkspaceColor = value;
			}
        }
        
        public bool EnableScrolling
        {
            set { activeView.ShowPageBorder = value; }
            get { return activeView.ShowPageBorder; }
        }
        
        // A web tab holds no report view: it reads as 100% and page 0, and a set is ignored.
        public float Zoom
        {
            set { if (activeView != null) activeView.ZoomFactor = value; }
            get { return activeView == null ? 1f : activeView.ZoomFactor; }
        }

        public ViewType ViewMode
        {
            set { activeView.ViewMode = value; }
            get { return activeView.ViewMode; }
        }
        
        public System.Drawing.Color AccentColor
        {
            set { activeView.PageBackColor = value; }
            get { return activeView.PageBackColor; }
        }

        public TargetView ViewTarget
        {
            set { activeView.Target = value; }
            get { return activeView.Target; }
        }
        
        public int PageNumber
        {
            set { if (activeView != null) activeView.CurrentPage = value; }
            get { return activeView == null ? 0 : activeView.CurrentPage; }
        }

        public bool ShowPageBorders
        {
            set { activeView.FitWholePage = value; }
            get { return activeView.FitWholePage; }
        }

        /// <summary>
        /// Gets or sets the document.
        /// </summary>
        /// <value>The document.</value>
        public Document.Document Document
        {
            set
            {
                // Acts on the main view only, whichever tab is selected, and skips the assignment
                // when the same document is set again.
                if (mainView.ReportDocument != value)
                {
                    mainView.ReportDocument = value;
                }
            }
            get { return mainView.ReportDocument; }
        }
        #endregion
        #endregion

        #region Methods
        #region Internal Methods
        /// <summary>
        /// Removes all tabs except main tab.
        /// </summary>
        internal void ResetTabs()
        {
            // Same removal as ClearTabs: from the last tab down to index 1, keeping the main tab.
            int count = Tabs.Count;

            for (int i = count - 1; i > 0; i--)
                Tabs.RemoveAt(i);
        }
        #endregion
        #endregion

        #region Properties
        #region Public_Properties

        /// <summary>
        /// Gets the "back and forward" history of viewed pages.
        /// </summary>
        /// <value>The "back and forward" history of viewed pages.</value>
        public History NavigationHistory
        {
            get { return activeView.PageHistory; }
        }

        public bool ShowBookmarks
        {
            set { activeView.SplitActive = value; }
            get { return activeView.SplitActive; }
        }

        public int MultiplePageRows
        {
            set { activeView.ScrollY = value; }
            get { return activeView.ScrollY; }
        }

        public int MultiplePageCols
        {
            set { activeView.ScrollX = value; }
            get { return activeView.ScrollX; }
        }

        /// <summary>
        /// Gets or sets the current display unit for page length.
        /// </summary>
        public DisplayUnits DisplayUnits
        {
            get { return activeView.Units; }
            set
            {
				activeView.Units = value;
            }
        }

        public bool ShowRulers
        {
            set { activeView.EnableSelection = value; }
            get { return activeView.EnableSelection; }
        }
        #endregion
        #endregion

        #region Properties
        #region Internal_Properties
        /// <summary>
        /// Gets or sets the page offset of the active view.
        /// </summary>
        /// <value>The page offset of the active view.</value>
        internal int VScrollPos
        {
            get { return activeView.PageOffset; }
            set
            {
                activeView.PageOffset = value;
            }
        }

        /// <summary>
        /// Write-only; the value is handed to the active view's JumpPage.
        /// </summary>
        internal int Page
        {
            set { activeView.JumpPage = value; }
        }

        internal int HScrollPos
        {
            // Reads and writes the horizontal scroll bar of the active view's first report view,
            // so it needs a report view to be active.
            get { return activeView.FirstReportView.HorizontalScrollBar.Value; }
            set { activeView.FirstReportView.HorizontalScrollBar.Value = value; }
        }

        internal Viewer Viewer
        {
            // Changes only the main view's host viewer; page tabs copy it when they are created.
            set { mainView.HostViewer = value; }
        }

        internal ViewerToolbar Toolbar
        {
            set { this.toolbar = value; }
            get { return this.toolbar; }
        }
        #endregion
        #endregion

        #region Events
        #region Private Event Handler

        private void HandleTabIndexChanged(object sender, System.EventArgs e) 
        {
            // activeView is refreshed only here, from the selected tab through ActiveView.
            activeView = ActiveView;
        }
        private void HandleSystemColorsChanged(object sender, System.EventArgs e) 
        {
        }
        private void HandlePreferencesChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Skips web tabs, whose first control is not a report view. Every tab must have at
            // least one control, or Controls[0] throws.
            foreach (TabPage tab in Tabs)
            {
                ReportViewerControl view = tab.Controls[0] as ReportViewerControl;
                if (view == null)
                    continue;
                
                view.InvalidateViews();
            }
        }
        private void HandleSelectionChanged(object sender, System.EventArgs e) 
        {
			// Paired with HandleSelectionChanging, which first removes every view's handler, so
			// toolbar clicks reach only the newly selected report view. Selecting a web tab leaves
			// no view subscribed.
			ReportViewerControl view = Tabs[SelectedIndex].Controls[0] as ReportViewerControl;
			if (view == null)
				return;

			view.UpdateViews(true);
			view.Toolbar.ToolClick += new ToolClickEventHandler(view.OnToolClick);
        }
        private void HandleClosePressed(object sender, System.EventArgs e)
        {
            // The index is taken before removal, so selectedIndex - 1 names the tab that sat just
            // left of the closed one. For example, closing tab 2 marks tab 1.
            int selectedIndex = this.SelectedIndex;

            // The main tab is always at index 0 and cannot be closed.
            if (this.SelectedIndex > 0)
            {
                this.Tabs.RemoveAt(selectedIndex);
                this.MouseOverTab = this.Tabs[selectedIndex - 1];
            }
        }
        private void HandleSelectionChanging(object sender, System.EventArgs e) 
        {
            foreach (TabPage tab in Tabs)
            {
                ReportViewerControl view = tab.Controls[0] as ReportViewerControl;
                if (view == null)
                    continue;
                    
                if (view.Toolbar == null)
                    continue;
                    
				// A newly built delegate matches the one added in HandleSelectionChanged because
				// delegates compare equal by target and method; views with no toolbar are skipped.
				view.Toolbar.ToolClick -= new ToolClickEventHandler(view.OnToolClick);
            }
        }
        #endregion
        #endregion

        #region Methods
        #region Internal_Methods
        internal void ShowFindDialog()
        {
            // Does nothing while a web tab is selected.
            if (activeView == null)
                return;
                
            activeView.ShowFindDialog();
        }
        #endregion
        #endregion
    }
}
