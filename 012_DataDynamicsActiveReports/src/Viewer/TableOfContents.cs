/*
 * Side panel of the viewer that shows the report's bookmarks in a tree on one tab and page
 * thumbnails on the other. Assigning ReportDocument moves the progress subscription to the new
 * document, passes the document to the thumbnail control and reloads the tree from the parent
 * Viewer's bookmark collection. Selecting a tree node scrolls the Viewer's report view to the
 * bookmark's page and vertical offset. The control expects its Parent to be a Viewer. Hiding it,
 * including through the close label, also hides the attached splitter.
 */
namespace DataDynamics.ActiveReports.Viewer
{
    [System.ComponentModel.ToolboxItem(false)]
    internal partial class TableOfContents : System.Windows.Forms.UserControl
    {
        private DataDynamics.ActiveReports.Document.Document _document;
        /// <summary>
        /// When true, the ReportDocument setter leaves the bookmark tree unloaded.
        /// </summary>
        private bool _suppressBookmarks;
        private System.Windows.Forms.Splitter _splitter;
        private ThumbnailControl _thumbnail;
        private TOCTree _tocTree;
        private CloseButtonLabel _closeButtonLabel;
        private System.Windows.Forms.TabControl _tab;
        private System.Windows.Forms.TabPage _tableOfContentsPage;
        private System.Windows.Forms.ImageList _treeImageList;
        private System.Windows.Forms.TabPage _thumbnailPage;
        private System.ComponentModel.IContainer _components;

        [System.ComponentModel.Category("Events"), System.ComponentModel.Description("Raised when a return Key is entered")]
        public event CloseButtonClickEventHandler CloseButtonClick;

        public TableOfContents()
        {
            InitializeComponent();
            Dock = System.Windows.Forms.DockStyle.Left;
            this.BackColor = System.Drawing.SystemColors.Control;
            _closeButtonLabel.Text = Localizer.GetString("TableOfContentsCaption", "Table Of Contents");
            _closeButtonLabel.AtCloseButtonClick += new CloseButtonClickEventHandler(OnCloseLabelClick);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_thumbnail != null) { _thumbnail.Dispose(); _thumbnail = null; }
                if (_tocTree != null) { _tocTree = null; }
                if (_closeButtonLabel != null) { _closeButtonLabel.Dispose(); _closeButtonLabel = null; }
                if (_tab != null) { _tab.Dispose(); _tab = null; }
                _components?.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnFontChanged(System.EventArgs e)
        {
            base.OnFontChanged(e);
            PerformLayout();
        }

        internal System.Windows.Forms.TreeView Tree => _tocTree;

        internal System.Windows.Forms.TabControl Tab => _tab;

        internal PageThumbnail ThumbnailPage { set => _thumbnail.ThumbnailPage = value; }

        internal CloseButtonLabel CloseLabel => _closeButtonLabel;

        /// <summary>
        /// Hides the panel first, which through OnVisibleChanged also hides the splitter, then
        /// raises CloseButtonClick with the label's event args.
        /// </summary>
        internal void OnCloseLabelClick(object sender, System.EventArgs e)
        {
            Visible = false;
            CloseButtonClick?.Invoke(this, e);
        }

        internal DataDynamics.ActiveReports.Document.Document ReportDocument
        {
            set
            {
                _tocTree.SelectedNode = null;
                // Redrawing is suspended while the old nodes are cleared and the new bookmarks are
                // loaded, then resumed at EndUpdate.
                _tocTree.BeginUpdate();
                if (_document != null)
                {
                    // Detaching from the previous document stops it from calling this control
                    // after it has been replaced.
                    _document.InProgressChanged -= new DataDynamics.ActiveReports.Document.InProgressChangedHandler(Document_InProgressChanged);
                    _tocTree.Nodes.Clear();
                }
                _document = value;
                _thumbnail.ReportDocument = _document;
                if (_document != null)
                {
                    _document.InProgressChanged += new DataDynamics.ActiveReports.Document.InProgressChangedHandler(Document_InProgressChanged);
                }
                if (!_suppressBookmarks)
                {
                    // Bookmarks are read from the parent Viewer's Document, not from the assigned
                    // value; a Parent that is not null and not a Viewer makes this cast throw.
                    Viewer ctrl = (Viewer)Parent;
                    if (ctrl != null && _tocTree != null)
                        _tocTree.Bookmarks = ctrl.Document.Bookmarks;
                }
                _tocTree.EndUpdate();
                _tocTree.PerformLayout();
            }
        }

        /// <summary>
        /// Unlike the ReportDocument setter, this ignores _suppressBookmarks and sets the
        /// collection's Dirty flag before handing it to the tree again.
        /// </summary>
        internal void RefreshBookmarks()
        {
            if (_tocTree == null)
                return;
            _tocTree.Nodes.Clear();
            Viewer ctrl = (Viewer)Parent;
            if (ctrl != null && _tocTree != null)
            {
                ctrl.Document.Bookmarks.Dirty = true;
                _tocTree.Bookmarks = ctrl.Document.Bookmarks;
            }
        }

        internal void ClearBookmarks()
        {
            if (_tocTree == null)
                return;
            _tocTree.Nodes.Clear();
        }

        /// <summary>
        /// Raises the event with EventArgs.Empty and does not hide the panel, unlike
        /// OnCloseLabelClick.
        /// </summary>
        internal void RaiseCloseButtonClick()
        {
            if (CloseButtonClick != null)
                CloseButtonClick(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Mirrors Text into the close label's caption; base.OnTextChanged is not called, so the
        /// TextChanged event is not raised.
        /// </summary>
        protected override void OnTextChanged(System.EventArgs e)
        {
            _closeButtonLabel.Text = Text;
        }

        /// <summary>
        /// Builds the child controls, with tab 0 holding the bookmark tree and tab 1 the
        /// thumbnails, and reads most properties from this type's resources while layout is
        /// suspended.
        /// </summary>
        private void InitializeComponent()
        {
            this._components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TableOfContents));
            this._treeImageList = new System.Windows.Forms.ImageList(this._components);
            this._closeButtonLabel = new CloseButtonLabel();
            this._tab = new System.Windows.Forms.TabControl();
            this._tableOfContentsPage = new System.Windows.Forms.TabPage();
            this._tocTree = new TOCTree();
            this._thumbnailPage = new System.Windows.Forms.TabPage();
            this._thumbnail = new ThumbnailControl();
            this._tab.SuspendLayout();
            this._tableOfContentsPage.SuspendLayout();
            this._thumbnailPage.SuspendLayout();
            this.SuspendLayout();
            //
            // treeImageList
            //
            this._treeImageList.ImageSize = ((System.Drawing.Size)(resources.GetObject("treeImageList.ImageSize")));
            this._treeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeImageList.ImageStream")));
            this._treeImageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // closeButtonLabel
            // 
            this._closeButtonLabel.AccessibleDescription = ((string)(resources.GetObject("closeButtonLabel.AccessibleDescription")));
            this._closeButtonLabel.AccessibleName = ((string)(resources.GetObject("closeButtonLabel.AccessibleName")));
            this._closeButtonLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this._closeButtonLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("closeButtonLabel.Anchor")));
            this._closeButtonLabel.AutoSize = ((bool)(resources.GetObject("closeButtonLabel.AutoSize")));
            this._closeButtonLabel.CloseStatus = DataDynamics.ActiveReports.Viewer.CloseButtonLabel.ButtonState.Normal;
            this._closeButtonLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("closeButtonLabel.Dock")));
            this._closeButtonLabel.Enabled = ((bool)(resources.GetObject("closeButtonLabel.Enabled")));
            this._closeButtonLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._closeButtonLabel.Font = ((System.Drawing.Font)(resources.GetObject("closeButtonLabel.Font")));
            this._closeButtonLabel.Image = ((System.Drawing.Image)(resources.GetObject("closeButtonLabel.Image")));
            this._closeButtonLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("closeButtonLabel.ImageAlign")));
            this._closeButtonLabel.ImageIndex = ((int)(resources.GetObject("closeButtonLabel.ImageIndex")));
            this._closeButtonLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("closeButtonLabel.ImeMode")));
            this._closeButtonLabel.Location = ((System.Drawing.Point)(resources.GetObject("closeButtonLabel.Location")));
            this._closeButtonLabel.Name = "closeButtonLabel";
            this._closeButtonLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("closeButtonLabel.RightToLeft")));
            this._closeButtonLabel.Size = ((System.Drawing.Size)(resources.GetObject("closeButtonLabel.Size")));
            this._closeButtonLabel.TabIndex = ((int)(resources.GetObject("closeButtonLabel.TabIndex")));
            this._closeButtonLabel.Text = resources.GetString("closeButtonLabel.Text");
            this._closeButtonLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("closeButtonLabel.TextAlign")));
            this._closeButtonLabel.Visible = ((bool)(resources.GetObject("closeButtonLabel.Visible")));
            // 
            // tab
            // 
            this._tab.AccessibleDescription = ((string)(resources.GetObject("tab.AccessibleDescription")));
            this._tab.AccessibleName = ((string)(resources.GetObject("tab.AccessibleName")));
            this._tab.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("tab.Alignment")));
            this._tab.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tab.Anchor")));
            this._tab.Appearance = ((System.Windows.Forms.TabAppearance)(resources.GetObject("tab.Appearance")));
            this._tab.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tab.BackgroundImage")));
            this._tab.Controls.Add(this._tableOfContentsPage);
            this._tab.Controls.Add(this._thumbnailPage);
            this._tab.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tab.Dock")));
            this._tab.Enabled = ((bool)(resources.GetObject("tab.Enabled")));
            this._tab.Font = ((System.Drawing.Font)(resources.GetObject("tab.Font")));
            this._tab.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tab.ImeMode")));
            this._tab.ItemSize = ((System.Drawing.Size)(resources.GetObject("tab.ItemSize")));
            this._tab.Location = ((System.Drawing.Point)(resources.GetObject("tab.Location")));
            this._tab.Multiline = true;
            this._tab.Name = "tab";
            this._tab.Padding = ((System.Drawing.Point)(resources.GetObject("tab.Padding")));
            this._tab.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tab.RightToLeft")));
            this._tab.SelectedIndex = 0;
            this._tab.ShowToolTips = ((bool)(resources.GetObject("tab.ShowToolTips")));
            this._tab.Size = ((System.Drawing.Size)(resources.GetObject("tab.Size")));
            this._tab.TabIndex = ((int)(resources.GetObject("tab.TabIndex")));
            this._tab.Text = resources.GetString("tab.Text");
            this._tab.Visible = ((bool)(resources.GetObject("tab.Visible")));
            this._tab.SelectedIndexChanged += new System.EventHandler(this.Tab_SelectedIndexChanged);
            // 
            // tableOfContentsPage
            // 
            this._tableOfContentsPage.AccessibleDescription = ((string)(resources.GetObject("tableOfContentsPage.AccessibleDescription")));
            this._tableOfContentsPage.AccessibleName = ((string)(resources.GetObject("tableOfContentsPage.AccessibleName")));
            this._tableOfContentsPage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tableOfContentsPage.Anchor")));
            this._tableOfContentsPage.AutoScroll = ((bool)(resources.GetObject("tableOfContentsPage.AutoScroll")));
            this._tableOfContentsPage.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tableOfContentsPage.AutoScrollMargin")));
            this._tableOfContentsPage.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tableOfContentsPage.AutoScrollMinSize")));
            this._tableOfContentsPage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tableOfContentsPage.BackgroundImage")));
            this._tableOfContentsPage.Controls.Add(this._tocTree);
            this._tableOfContentsPage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tableOfContentsPage.Dock")));
            this._tableOfContentsPage.Enabled = ((bool)(resources.GetObject("tableOfContentsPage.Enabled")));
            this._tableOfContentsPage.Font = ((System.Drawing.Font)(resources.GetObject("tableOfContentsPage.Font")));
            this._tableOfContentsPage.ImageIndex = ((int)(resources.GetObject("tableOfContentsPage.ImageIndex")));
            this._tableOfContentsPage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tableOfContentsPage.ImeMode")));
            this._tableOfContentsPage.Location = ((System.Drawing.Point)(resources.GetObject("tableOfContentsPage.Location")));
            this._tableOfContentsPage.Name = "tableOfContentsPage";
            this._tableOfContentsPage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tableOfContentsPage.RightToLeft")));
            this._tableOfContentsPage.Size = ((System.Drawing.Size)(resources.GetObject("tableOfContentsPage.Size")));
            this._tableOfContentsPage.TabIndex = ((int)(resources.GetObject("tableOfContentsPage.TabIndex")));
            this._tableOfContentsPage.Text = resources.GetString("tableOfContentsPage.Text");
            this._tableOfContentsPage.ToolTipText = resources.GetString("tableOfContentsPage.ToolTipText");
            this._tableOfContentsPage.Visible = ((bool)(resources.GetObject("tableOfContentsPage.Visible")));
            // 
            // tocTree
            // 
            this._tocTree.AccessibleDescription = ((string)(resources.GetObject("tocTree.AccessibleDescription")));
            this._tocTree.AccessibleName = ((string)(resources.GetObject("tocTree.AccessibleName")));
            this._tocTree.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tocTree.Anchor")));
            this._tocTree.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tocTree.BackgroundImage")));
            this._tocTree.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tocTree.Dock")));
            this._tocTree.Enabled = ((bool)(resources.GetObject("tocTree.Enabled")));
            this._tocTree.Font = ((System.Drawing.Font)(resources.GetObject("tocTree.Font")));
            this._tocTree.ImageIndex = ((int)(resources.GetObject("tocTree.ImageIndex")));
            this._tocTree.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tocTree.ImeMode")));
            this._tocTree.Indent = ((int)(resources.GetObject("tocTree.Indent")));
            this._tocTree.ItemHeight = ((int)(resources.GetObject("tocTree.ItemHeight")));
            this._tocTree.Location = ((System.Drawing.Point)(resources.GetObject("tocTree.Location")));
            this._tocTree.Name = "tocTree";
            this._tocTree.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tocTree.RightToLeft")));
            this._tocTree.SelectedImageIndex = ((int)(resources.GetObject("tocTree.SelectedImageIndex")));
            this._tocTree.Size = ((System.Drawing.Size)(resources.GetObject("tocTree.Size")));
            this._tocTree.TabIndex = ((int)(resources.GetObject("tocTree.TabIndex")));
            this._tocTree.Text = resources.GetString("tocTree.Text");
            this._tocTree.Visible = ((bool)(resources.GetObject("tocTree.Visible")));
            this._tocTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TocTree_AfterSelect);
            //
            // thumbnailPage
            //
            this._thumbnailPage.AccessibleDescription = ((string)(resources.GetObject("thumbnailPage.AccessibleDescription")));
            this._thumbnailPage.AccessibleName = ((string)(resources.GetObject("thumbnailPage.AccessibleName")));
            this._thumbnailPage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("thumbnailPage.Anchor")));
            this._thumbnailPage.AutoScroll = ((bool)(resources.GetObject("thumbnailPage.AutoScroll")));
            this._thumbnailPage.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("thumbnailPage.AutoScrollMargin")));
            this._thumbnailPage.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("thumbnailPage.AutoScrollMinSize")));
            this._thumbnailPage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("thumbnailPage.BackgroundImage")));
            this._thumbnailPage.Controls.Add(this._thumbnail);
            this._thumbnailPage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("thumbnailPage.Dock")));
            this._thumbnailPage.Enabled = ((bool)(resources.GetObject("thumbnailPage.Enabled")));
            this._thumbnailPage.Font = ((System.Drawing.Font)(resources.GetObject("thumbnailPage.Font")));
            this._thumbnailPage.ImageIndex = ((int)(resources.GetObject("thumbnailPage.ImageIndex")));
            this._thumbnailPage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("thumbnailPage.ImeMode")));
            this._thumbnailPage.Location = ((System.Drawing.Point)(resources.GetObject("thumbnailPage.Location")));
            this._thumbnailPage.Name = "thumbnailPage";
            this._thumbnailPage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("thumbnailPage.RightToLeft")));
            this._thumbnailPage.Size = ((System.Drawing.Size)(resources.GetObject("thumbnailPage.Size")));
            this._thumbnailPage.TabIndex = ((int)(resources.GetObject("thumbnailPage.TabIndex")));
            this._thumbnailPage.Text = resources.GetString("thumbnailPage.Text");
            this._thumbnailPage.ToolTipText = resources.GetString("thumbnailPage.ToolTipText");
            this._thumbnailPage.Visible = ((bool)(resources.GetObject("thumbnailPage.Visible")));
            //
            // thumbnail
            //
            this._thumbnail.AccessibleDescription = ((string)(resources.GetObject("thumbnail.AccessibleDescription")));
            this._thumbnail.AccessibleName = ((string)(resources.GetObject("thumbnail.AccessibleName")));
            this._thumbnail.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("thumbnail.Anchor")));
            this._thumbnail.AutoScroll = ((bool)(resources.GetObject("thumbnail.AutoScroll")));
            this._thumbnail.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("thumbnail.AutoScrollMargin")));
            this._thumbnail.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("thumbnail.AutoScrollMinSize")));
            this._thumbnail.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("thumbnail.BackgroundImage")));
            this._thumbnail.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("thumbnail.Dock")));
            this._thumbnail.Enabled = ((bool)(resources.GetObject("thumbnail.Enabled")));
            this._thumbnail.Font = ((System.Drawing.Font)(resources.GetObject("thumbnail.Font")));
            this._thumbnail.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("thumbnail.ImeMode")));
            this._thumbnail.Location = ((System.Drawing.Point)(resources.GetObject("thumbnail.Location")));
            this._thumbnail.Name = "thumbnail";
            this._thumbnail.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("thumbnail.RightToLeft")));
            this._thumbnail.ScreenOffset = -1;
            this._thumbnail.Size = ((System.Drawing.Size)(resources.GetObject("thumbnail.Size")));
            this._thumbnail.TabIndex = ((int)(resources.GetObject("thumbnail.TabIndex")));
            this._thumbnail.Text = resources.GetString("thumbnail.Text");
            this._thumbnail.Visible = ((bool)(resources.GetObject("thumbnail.Visible")));
            // 
            // TableOfContents
            // 
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this._tab);
            this.Controls.Add(this._closeButtonLabel);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "TableOfContents";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this._tab.ResumeLayout(false);
            this._tableOfContentsPage.ResumeLayout(false);
            this._thumbnailPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        internal System.Windows.Forms.Splitter Splitter { get => _splitter; set => _splitter = value; }

        internal ThumbnailControl ThumbnailControl => _thumbnail;

        internal int SelectedTabIndex { get => _tab.SelectedIndex; set => _tab.SelectedIndex = value; }

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            // The splitter always follows this panel's visibility.
            if (_splitter != null)
                _splitter.Visible = Visible;
            if (Visible)
            {
                try
                {
                    if (Parent != null)
                    {
                        Viewer ctrl = (Viewer)Parent;
                        if (ctrl != null)
                        {
                            int index = 0;
                            _tocTree.Width = 1;  //force the Invalidate
                            // Docking is applied from the back of the z-order forward, so this
                            // order docks the toolbar first and the report view last.
                            ctrl.Controls.SetChildIndex(ctrl.ReportViewer.Control, index++);
                            ctrl.Controls.SetChildIndex(ctrl.Splitter, index++);
                            ctrl.Controls.SetChildIndex(this, index++);
                            ctrl.Controls.SetChildIndex(ctrl.Toolbar.Control, index++);
                        }
                    }
                }
                catch (System.ArgumentException e1)
                {
                    // An ArgumentException from reordering is shown in a message box captioned
                    // with this control's Text.
                    System.Windows.Forms.MessageBox.Show(this, e1.Message, Text);
                }
            }
        }

        /// <summary>
        /// The node's Tag carries the Bookmark. The page and current bookmark index are set first.
        /// The vertical coordinate is set only when the page exists: PageNumber 3 gives index 2 and
        /// needs at least three pages. Offset times zoom, minus the page's top margin, is converted
        /// to pixels. ArgumentOutOfRangeException is swallowed, so the selection simply does
        /// nothing.
        /// </summary>
        private void TocTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            try
            {
                DataDynamics.ActiveReports.Document.Bookmark bookmark = (DataDynamics.ActiveReports.Document.Bookmark)e.Node.Tag;
                if (bookmark != null)
                {
                    Viewer ctrl = (Viewer)Parent;
                    if (ctrl != null)
                    {
                        ctrl.ReportViewer.Control.RootDocumentPageNumber = bookmark.PageNumber;
                        int pos = ctrl.Document.Bookmarks.IndexOf(bookmark);
                        ctrl.Document.Bookmarks.CurrentBookmark = pos;
                        pos = bookmark.PageNumber - 1;
                        if (pos > -1 && pos < _document.Pages.Count)
                        {
                            DataDynamics.ActiveReports.Document.Page page = _document.Pages[bookmark.PageNumber - 1];
                            ctrl.ReportViewer.Control.RootDocumentYCoord = (int)DataDynamics.ActiveReports.Document.UnitConverter.ToPixels(bookmark.Offset * ctrl.ReportViewer.Zoom - page.Margins.Top);
                        }
                    }
                }
            }
            catch (System.ArgumentOutOfRangeException)
            {
            }
        }

        private void Tab_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            switch (_tab.SelectedIndex)
            {
                // Both tabs ask the thumbnail control to load its preview if needed; any other
                // index does nothing.
                case 0:
                    _thumbnail.LoadPreviewIfNeeded();
                    break;
                case 1:
                    _thumbnail.LoadPreviewIfNeeded();
                    break;
            }
        }

        internal void LayoutThumbnails()
        {
            // Thumbnail layout runs only while the thumbnails tab (index 1) is selected.
            if (_tab.SelectedIndex == 1)  // if thumbnails
            {
                _thumbnail.PerformLayout();
            }
        }

        internal delegate void SetBookmarksHandler(DataDynamics.ActiveReports.Document.BookmarksCollection theBookmarks);

        internal delegate void UpdateHandler();

        internal delegate void ClearHandler();
    } //end of TableOfContents
} //end of namespace DataDynamics.ActiveReports.Viewer
