/*
 * A left-docked side panel for a report viewer: a caption bar whose close button hides the panel,
 * above a tab control holding a bookmark tree and page thumbnails. Setting Document moves the
 * InProgressChanged subscription to the new document and passes it to the thumbnail view. Unless
 * the flag is set, it also loads the tree with bookmarks read from the parent Viewer's document.
 * Selecting a tree node moves the Viewer's report view to that bookmark's page and offset. Many
 * members cast Parent to Viewer, so the panel expects a Viewer as its host, or no parent at all.
 */
using System;
using System.Text;

namespace DataDynamics.ActiveReports.Viewer
{
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Data;
    using Document;
    using Toolbar;
    using Collections;

    [ToolboxItem(false)]
    internal partial class TableOfContents : UserControl
	{
        #region Private Fields

        private CloseButtonLabel closeButtonLabel;
        private Document document;
		private global::System.Windows.Forms.Splitter splitter;
        private TabControl tab;
        /// <summary>
        /// While false, the Document setter fills the tree from the parent Viewer's bookmarks.
        /// </summary>
        private bool bTOCBelongsToAxDocument = false;
        private ThumbnailControl thumbnail;
        private TOCTree tocTree;
        /// <summary>
        /// Makes a second Dispose(true) skip the cleanup block.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Read by both the Theme setter and the system-colors handler to choose the caption color.
        /// </summary>
        private ColorTheme colorTheme = ColorTheme.Normal;
        private System.Windows.Forms.ImageList treeImageList;
        private System.Windows.Forms.TabPage tableOfContentsPage;
        private System.Windows.Forms.TabPage thumbnailPage;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Events

        /// <summary>
        /// Raised after the caption's close button hides the panel, and also by
        /// RaiseCloseButtonClick.
        /// </summary>
        [Category("Events"), Description("Raised when a return Key is entered")]
        public event CloseButtonClickEventHandler CloseButtonClick;

        #endregion

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first, because the following lines use the caption label it
        /// creates.
        /// </summary>
        public TableOfContents()
		{
			InitializeComponent();

			this.Dock = System.Windows.Forms.DockStyle.Left;
			this.BackColor = System.Drawing.SystemColors.Control;

            closeButtonLabel.Text = global::Localization.LocalizedStrings.GetStringOrDefault("TableOfContentsCaption", "Table Of Contents");
            closeButtonLabel.closeButtonClick += new CloseButtonClickEventHandler(HandleCloseButtonClick);
        }

        #endregion

        #region Disposing

        /// <summary>
        /// Handlers are detached before references are dropped, so the document and child controls
        /// stop calling into this panel.
        /// </summary>
        protected override void
            Dispose(bool disposing)
        {
            if (disposing && !disposed)
            {
                // Cleanup
                if (thumbnail != null)
                {
                    thumbnail.Dispose();
                    thumbnail = null;
                }

                if (tocTree != null)
                {
                    tocTree.AfterSelect -= new TreeViewEventHandler(tocTree_AfterSelect);
                    tocTree = null;
                }

                if (closeButtonLabel != null)
                {
                    closeButtonLabel.closeButtonClick -= new CloseButtonClickEventHandler(HandleCloseButtonClick);
                    closeButtonLabel.Dispose();
                    closeButtonLabel = null;
                }

                if (tab != null)
                {
                    tab.SelectedIndexChanged -= new EventHandler(tab_SelectedIndexChanged);
                    tab.Dispose();
                    tab = null;
                }
                if (splitter != null)
                {
                    splitter.Dispose();
                    splitter = null;
                }
                if (document != null)
                {
                    // Removing a new delegate instance works because delegates compare equal by
                    // target and method.
                    document.InProgressChanged -= new CellEventHandler(document_InProgressChanged);
                    document = null;
                }

                disposed = true;
            }
            if (IsHandleCreated)
                base.Dispose(disposing);
        }

        #endregion
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Re-runs layout so the children fit the new font size.
            PerformLayout();
        }

		#region Internal Properties

		internal global::System.Windows.Forms.TreeView tree
		{
			get { return tocTree; }
		}

        internal global::System.Windows.Forms.TabControl listbox
        {
            get { return tab; }
        }

		internal ReportViewerObject ThumbnailReportViewer
		{
			set { thumbnail.ReportViewer = value; }
		}

        internal CloseButtonLabel CloseButton
		{
			get { return closeButtonLabel; }
		}

        #endregion

        #region Internal Methods

        /// <summary>
        /// The panel is hidden before subscribers are told, so they already see Visible as false;
        /// hiding also hides the splitter through OnVisibleChanged.
        /// </summary>
        internal void HandleCloseButtonClick(Object sender, EventArgs e)
        {
            this.Visible = false;
            if(CloseButtonClick != null)
                CloseButtonClick(this, e);
        }

        /// <summary>
        /// Notifies subscribers without hiding the panel.
        /// </summary>
        internal void RaiseCloseButtonClick()
        {
            if (CloseButtonClick != null)
                CloseButtonClick(this, EventArgs.Empty);
        }
        #endregion

        #region Theme Management

        [DefaultValue(typeof(ColorTheme), "Normal"), Category("Appearance")]
        public ColorTheme Theme
        {
            get { return colorTheme; }
            set
            {
                // Only a changed value recolors the caption; enum values other than the two cases
                // leave its color as it is.
                if (colorTheme != value)
                {
                    colorTheme = value;
                    switch (colorTheme)
                    {
                        case ColorTheme.Normal:
                            closeButtonLabel.BackColor = SystemColors.Control;
                            break;
                        case ColorTheme.SystemTheme:
                            // Applying LightLight three times to the active caption color gives a
                            // very pale tint of it.
                            Color c = ControlPaint.LightLight(SystemColors.ActiveCaption);
                            c = ControlPaint.LightLight(c);
                            c = ControlPaint.LightLight(c);
                            closeButtonLabel.BackColor = c;
                            break;
                    }
                }
            }
        }
        #endregion

		#region Internal Properties

        /// <summary>
        /// Works as one batched tree update: the old subscription and the old nodes go only when a
        /// document was set before, a null value leaves no subscription, and the bookmarks come
        /// from the parent Viewer's Document rather than from value. A null Parent is tolerated,
        /// but a parent that is not a Viewer makes the cast throw.
        /// </summary>
        internal Document Document
		{
			set
			{
				tocTree.SelectedNode = null;
				tocTree.BeginUpdate();
				if(document != null)
				{
                    document.InProgressChanged -= new CellEventHandler(document_InProgressChanged);
					tocTree.Nodes.Clear();
				}
				
				document= value;
				thumbnail.CurrentDocument = this.document;

                if(document != null)
                    document.InProgressChanged += new CellEventHandler(document_InProgressChanged);

                if (bTOCBelongsToAxDocument == false)
				{
					Viewer viewer = (Viewer)Parent;
					if(viewer != null && tocTree != null)
					{
						tocTree.Bookmarks = viewer.Document.Bookmarks;
					}
				}

				tocTree.EndUpdate();
                tocTree.PerformLayout();
			}
		}

        /// <summary>
        /// Clears the nodes, marks the Viewer's bookmark collection Dirty, then hands that same
        /// collection back to the tree to rebuild it.
        /// </summary>
        internal void ReloadBookmarks()
        {
            if (tocTree == null)
                return;
            tocTree.Nodes.Clear();
			
            Viewer viewer = (Viewer)Parent;
            if (viewer != null && tocTree != null)
            {
                viewer.Document.Bookmarks.Dirty = true;
                tocTree.Bookmarks = viewer.Document.Bookmarks;
            }
        }

        /// <summary>
        /// Removes the nodes only; the document and its subscription stay in place.
        /// </summary>
        internal void ClearTOC()
        {
            if (tocTree == null)
                return;
            tocTree.Nodes.Clear();
        }



		#endregion

		#region Overridables
		override protected void OnTextChanged(EventArgs e)
		{
            // Base is not called, so this control raises no TextChanged event; the new text only
            // becomes the caption.
            closeButtonLabel.Text = this.Text;
		}

        #endregion Overrirables

        #region Component Designer
        /// <summary>
        /// Most properties come from the resource manager for this type, so resource values decide
        /// layout and text. Page 0 holds the tree and page 1 the thumbnails, the indices that
        /// tab_SelectedIndexChanged and RefreshThumbnailLayout rely on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TableOfContents));
            this.treeImageList = new System.Windows.Forms.ImageList(this.components);
            this.closeButtonLabel = new CloseButtonLabel();
            this.tab = new System.Windows.Forms.TabControl();
            this.tableOfContentsPage = new System.Windows.Forms.TabPage();
            this.tocTree = new TOCTree();
            this.thumbnailPage = new System.Windows.Forms.TabPage();
            this.thumbnail = new ThumbnailControl();
            this.tab.SuspendLayout();
            this.tableOfContentsPage.SuspendLayout();
            this.thumbnailPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeImageList
            // 
            this.treeImageList.ImageSize = ((System.Drawing.Size)(resources.GetObject("treeImageList.ImageSize")));
            this.treeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeImageList.ImageStream")));
            this.treeImageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // closeButtonLabel
            // 
            this.closeButtonLabel.AccessibleDescription = resources.GetString("closeButtonLabel.AccessibleDescription");
            this.closeButtonLabel.AccessibleName = resources.GetString("closeButtonLabel.AccessibleName");
            this.closeButtonLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("closeButtonLabel.Anchor")));
            this.closeButtonLabel.AutoSize = ((bool)(resources.GetObject("closeButtonLabel.AutoSize")));
            this.closeButtonLabel.BackColor = System.Drawing.SystemColors.Control;
            this.closeButtonLabel.ButtonState = CloseButtonLabel.CloseButtonState.None;
            this.closeButtonLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("closeButtonLabel.Dock")));
            this.closeButtonLabel.Enabled = ((bool)(resources.GetObject("closeButtonLabel.Enabled")));
            this.closeButtonLabel.Font = ((System.Drawing.Font)(resources.GetObject("closeButtonLabel.Font")));
            this.closeButtonLabel.Image = ((System.Drawing.Image)(resources.GetObject("closeButtonLabel.Image")));
            this.closeButtonLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("closeButtonLabel.ImageAlign")));
            this.closeButtonLabel.ImageIndex = ((int)(resources.GetObject("closeButtonLabel.ImageIndex")));
            this.closeButtonLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("closeButtonLabel.ImeMode")));
            this.closeButtonLabel.Location = ((System.Drawing.Point)(resources.GetObject("closeButtonLabel.Location")));
            this.closeButtonLabel.Name = "closeButtonLabel";
            this.closeButtonLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("closeButtonLabel.RightToLeft")));
            this.closeButtonLabel.Size = ((System.Drawing.Size)(resources.GetObject("closeButtonLabel.Size")));
            this.closeButtonLabel.TabIndex = ((int)(resources.GetObject("closeButtonLabel.TabIndex")));
            this.closeButtonLabel.Text = resources.GetString("closeButtonLabel.Text");
            this.closeButtonLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("closeButtonLabel.TextAlign")));
            this.closeButtonLabel.Visible = ((bool)(resources.GetObject("closeButtonLabel.Visible")));
            // 
            // tab
            // 
            this.tab.AccessibleDescription = resources.GetString("tab.AccessibleDescription");
            this.tab.AccessibleName = resources.GetString("tab.AccessibleName");
            this.tab.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("tab.Alignment")));
            this.tab.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tab.Anchor")));
            this.tab.Appearance = ((System.Windows.Forms.TabAppearance)(resources.GetObject("tab.Appearance")));
            this.tab.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tab.BackgroundImage")));
            this.tab.Controls.Add(this.tableOfContentsPage);
            this.tab.Controls.Add(this.thumbnailPage);
            this.tab.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tab.Dock")));
            this.tab.Enabled = ((bool)(resources.GetObject("tab.Enabled")));
            this.tab.Font = ((System.Drawing.Font)(resources.GetObject("tab.Font")));
            this.tab.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tab.ImeMode")));
            this.tab.ItemSize = ((System.Drawing.Size)(resources.GetObject("tab.ItemSize")));
            this.tab.Location = ((System.Drawing.Point)(resources.GetObject("tab.Location")));
            this.tab.Multiline = true;
            this.tab.Name = "tab";
            this.tab.Padding = ((System.Drawing.Point)(resources.GetObject("tab.Padding")));
            this.tab.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tab.RightToLeft")));
            this.tab.SelectedIndex = 0;
            this.tab.ShowToolTips = ((bool)(resources.GetObject("tab.ShowToolTips")));
            this.tab.Size = ((System.Drawing.Size)(resources.GetObject("tab.Size")));
            this.tab.TabIndex = ((int)(resources.GetObject("tab.TabIndex")));
            this.tab.Text = resources.GetString("tab.Text");
            this.tab.Visible = ((bool)(resources.GetObject("tab.Visible")));
            this.tab.SelectedIndexChanged += new System.EventHandler(this.tab_SelectedIndexChanged);
            // 
            // tableOfContentsPage
            // 
            this.tableOfContentsPage.AccessibleDescription = resources.GetString("tableOfContentsPage.AccessibleDescription");
            this.tableOfContentsPage.AccessibleName = resources.GetString("tableOfContentsPage.AccessibleName");
            this.tableOfContentsPage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tableOfContentsPage.Anchor")));
            this.tableOfContentsPage.AutoScroll = ((bool)(resources.GetObject("tableOfContentsPage.AutoScroll")));
            this.tableOfContentsPage.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tableOfContentsPage.AutoScrollMargin")));
            this.tableOfContentsPage.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tableOfContentsPage.AutoScrollMinSize")));
            this.tableOfContentsPage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tableOfContentsPage.BackgroundImage")));
            this.tableOfContentsPage.Controls.Add(this.tocTree);
            this.tableOfContentsPage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tableOfContentsPage.Dock")));
            this.tableOfContentsPage.Enabled = ((bool)(resources.GetObject("tableOfContentsPage.Enabled")));
            this.tableOfContentsPage.Font = ((System.Drawing.Font)(resources.GetObject("tableOfContentsPage.Font")));
            this.tableOfContentsPage.ImageIndex = ((int)(resources.GetObject("tableOfContentsPage.ImageIndex")));
            this.tableOfContentsPage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tableOfContentsPage.ImeMode")));
            this.tableOfContentsPage.Location = ((System.Drawing.Point)(resources.GetObject("tableOfContentsPage.Location")));
            this.tableOfContentsPage.Name = "tableOfContentsPage";
            this.tableOfContentsPage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tableOfContentsPage.RightToLeft")));
            this.tableOfContentsPage.Size = ((System.Drawing.Size)(resources.GetObject("tableOfContentsPage.Size")));
            this.tableOfContentsPage.TabIndex = ((int)(resources.GetObject("tableOfContentsPage.TabIndex")));
            this.tableOfContentsPage.Text = resources.GetString("tableOfContentsPage.Text");
            this.tableOfContentsPage.ToolTipText = resources.GetString("tableOfContentsPage.ToolTipText");
            this.tableOfContentsPage.Visible = ((bool)(resources.GetObject("tableOfContentsPage.Visible")));
            // 
            // tocTree
            // 
            this.tocTree.AccessibleDescription = resources.GetString("tocTree.AccessibleDescription");
            this.tocTree.AccessibleName = resources.GetString("tocTree.AccessibleName");
            this.tocTree.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tocTree.Anchor")));
            this.tocTree.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tocTree.BackgroundImage")));
            this.tocTree.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tocTree.Dock")));
            this.tocTree.Enabled = ((bool)(resources.GetObject("tocTree.Enabled")));
            this.tocTree.Font = ((System.Drawing.Font)(resources.GetObject("tocTree.Font")));
            this.tocTree.ImageIndex = ((int)(resources.GetObject("tocTree.ImageIndex")));
            this.tocTree.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tocTree.ImeMode")));
            this.tocTree.Indent = ((int)(resources.GetObject("tocTree.Indent")));
            this.tocTree.ItemHeight = ((int)(resources.GetObject("tocTree.ItemHeight")));
            this.tocTree.Location = ((System.Drawing.Point)(resources.GetObject("tocTree.Location")));
            this.tocTree.Name = "tocTree";
            this.tocTree.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tocTree.RightToLeft")));
            this.tocTree.SelectedImageIndex = ((int)(resources.GetObject("tocTree.SelectedImageIndex")));
            this.tocTree.Size = ((System.Drawing.Size)(resources.GetObject("tocTree.Size")));
            this.tocTree.TabIndex = ((int)(resources.GetObject("tocTree.TabIndex")));
            this.tocTree.Text = resources.GetString("tocTree.Text");
            this.tocTree.Visible = ((bool)(resources.GetObject("tocTree.Visible")));
            this.tocTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tocTree_AfterSelect);
            // 
            // thumbnailPage
            // 
            this.thumbnailPage.AccessibleDescription = resources.GetString("thumbnailPage.AccessibleDescription");
            this.thumbnailPage.AccessibleName = resources.GetString("thumbnailPage.AccessibleName");
            this.thumbnailPage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("thumbnailPage.Anchor")));
            this.thumbnailPage.AutoScroll = ((bool)(resources.GetObject("thumbnailPage.AutoScroll")));
            this.thumbnailPage.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("thumbnailPage.AutoScrollMargin")));
            this.thumbnailPage.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("thumbnailPage.AutoScrollMinSize")));
            this.thumbnailPage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("thumbnailPage.BackgroundImage")));
            this.thumbnailPage.Controls.Add(this.thumbnail);
            this.thumbnailPage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("thumbnailPage.Dock")));
            this.thumbnailPage.Enabled = ((bool)(resources.GetObject("thumbnailPage.Enabled")));
            this.thumbnailPage.Font = ((System.Drawing.Font)(resources.GetObject("thumbnailPage.Font")));
            this.thumbnailPage.ImageIndex = ((int)(resources.GetObject("thumbnailPage.ImageIndex")));
            this.thumbnailPage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("thumbnailPage.ImeMode")));
            this.thumbnailPage.Location = ((System.Drawing.Point)(resources.GetObject("thumbnailPage.Location")));
            this.thumbnailPage.Name = "thumbnailPage";
            this.thumbnailPage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("thumbnailPage.RightToLeft")));
            this.thumbnailPage.Size = ((System.Drawing.Size)(resources.GetObject("thumbnailPage.Size")));
            this.thumbnailPage.TabIndex = ((int)(resources.GetObject("thumbnailPage.TabIndex")));
            this.thumbnailPage.Text = resources.GetString("thumbnailPage.Text");
            this.thumbnailPage.ToolTipText = resources.GetString("thumbnailPage.ToolTipText");
            this.thumbnailPage.Visible = ((bool)(resources.GetObject("thumbnailPage.Visible")));
            // 
            // thumbnail
            // 
            this.thumbnail.AccessibleDescription = resources.GetString("thumbnail.AccessibleDescription");
            this.thumbnail.AccessibleName = resources.GetString("thumbnail.AccessibleName");
            this.thumbnail.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("thumbnail.Anchor")));
            this.thumbnail.AutoScroll = ((bool)(resources.GetObject("thumbnail.AutoScroll")));
            this.thumbnail.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("thumbnail.AutoScrollMargin")));
            this.thumbnail.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("thumbnail.AutoScrollMinSize")));
            this.thumbnail.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("thumbnail.BackgroundImage")));
            this.thumbnail.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("thumbnail.Dock")));
            this.thumbnail.Enabled = ((bool)(resources.GetObject("thumbnail.Enabled")));
            this.thumbnail.Font = ((System.Drawing.Font)(resources.GetObject("thumbnail.Font")));
            this.thumbnail.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("thumbnail.ImeMode")));
            this.thumbnail.Location = ((System.Drawing.Point)(resources.GetObject("thumbnail.Location")));
            this.thumbnail.Name = "thumbnail";
            this.thumbnail.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("thumbnail.RightToLeft")));
            this.thumbnail.SelectedPageIndex = -1;
            this.thumbnail.Size = ((System.Drawing.Size)(resources.GetObject("thumbnail.Size")));
            this.thumbnail.TabIndex = ((int)(resources.GetObject("thumbnail.TabIndex")));
            this.thumbnail.Text = resources.GetString("thumbnail.Text");
            this.thumbnail.Visible = ((bool)(resources.GetObject("thumbnail.Visible")));
            // 
            // TableOfContents
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.tab);
            this.Controls.Add(this.closeButtonLabel);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "TableOfContents";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.SystemColorsChanged += new System.EventHandler(this.TableOfContents_SystemColorsChanged);
            this.tab.ResumeLayout(false);
            this.tableOfContentsPage.ResumeLayout(false);
            this.thumbnailPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Supplied from outside; OnVisibleChanged keeps its visibility matched to the panel's.
        /// </summary>
        internal System.Windows.Forms.Splitter Splitter
        {
            get { return splitter; }
            set { splitter = value; }
        }

        internal ThumbnailControl ThumbnailView
        {
            get { return thumbnail; }
        }

        /// <summary>
        /// Index 0 is the bookmark tree and 1 the thumbnails.
        /// </summary>
        internal int SelectedTab
        {
            get { return tab.SelectedIndex; }
            set { tab.SelectedIndex = value; }
        }

        #endregion

        #region Overridables

        override protected void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            
            if(splitter != null)
                splitter.Visible = this.Visible;
            
            if (this.Visible)
            {
                try
                {
                    if (this.Parent != null)
                    {
                        Viewer viewer = this.Parent as Viewer;
                        if (viewer != null)
                        {
                            if (tocTree != null)
                                tocTree.Width = 1;
                            // Gives the Viewer's children a fixed z-order (report view, splitter,
                            // this panel, toolbar) because WinForms docks from the highest child
                            // index down. The counter grows only for controls actually found: with
                            // no splitter, the report view is 0, the panel 1 and the toolbar 2.
                            int nControlForward = 0;
                            if (viewer.ReportViewer != null)
                            {
                                if (viewer.Controls.Contains(viewer.ReportViewer.Control))
                                    viewer.Controls.SetChildIndex(viewer.ReportViewer.Control, nControlForward++);
                            }
                            if (viewer.Splitter != null)
                            {
                                if (viewer.Controls.Contains(viewer.Splitter))
                                    viewer.Controls.SetChildIndex(viewer.Splitter, nControlForward++);
                            }
                            if (viewer.Controls.Contains(this))
                                viewer.Controls.SetChildIndex(this, nControlForward++);
                            if (viewer.Toolbar != null)
                            {
                                if (viewer.Controls.Contains(viewer.Toolbar.Control))
                                    viewer.Controls.SetChildIndex(viewer.Toolbar.Control, nControlForward++);
                            }
                        }
                    }
                }
                catch (ArgumentException ae)
                {
                    // An ArgumentException from reordering is shown in a message box titled with
                    // this panel's text instead of being thrown.
                    MessageBox.Show(this, ae.Message, this.Text);
                }
            }
        }
        #endregion Overrides

        #region EventHandler

        private void tocTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
			try
			{
				// Nodes with a null Tag do nothing.
				Bookmark bookmark = (Bookmark)(e.Node.Tag);
				if( bookmark != null )
				{
					Viewer viewer = (Viewer)this.Parent;
					if(viewer != null)
					{
						viewer.ReportViewer.Control.PageNumber = bookmark.PageNumber;

						// Records the selection as the collection's current bookmark.
						int nBookmarkIndex = viewer.Document.Bookmarks.IndexOf(bookmark);
						viewer.Document.Bookmarks.CurrentBookmark = nBookmarkIndex;

						// PageNumber is 1-based: with 5 pages, PageNumber 3 gives index 2 and
						// scrolls, while PageNumber 0 gives -1 and is skipped. Pages come from
						// this panel's document field, while bookmarks come from the Viewer's
						// document.
						if (bookmark.PageNumber-1 > -1 && bookmark.PageNumber-1 < document.Pages.Count)
						{
							Page currentPage = document.Pages[bookmark.PageNumber-1];
							if(viewer.ReportViewer.Control.HScrollPos != 0)
								viewer.ReportViewer.Control.HScrollPos = 0;
							// Scales the bookmark offset by the zoom, subtracts the page's top
							// margin, then converts the result to a vertical scroll position.
							viewer.ReportViewer.Control.VScrollPos = (int)DataDynamics.ActiveReports.Document.UnitConverter.ScaleVertical(bookmark.Offset*viewer.ReportViewer.Zoom - currentPage.Margins.Top);
						}
					}
				}
			}
			catch( ArgumentOutOfRangeException )
			{}
        }

        private void tab_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both tabs refresh the thumbnail splitter state; any other index, such as -1, does
            // nothing.
            switch (tab.SelectedIndex)
            {
                case 0: // TOC
                    thumbnail.UpdateSplitterState();
                    break;
                case 1: // Thumbnail
                    thumbnail.UpdateSplitterState();
                    break;
            }

        }

        internal void RefreshThumbnailLayout()
        {
            // Lays out the thumbnails only while their tab is showing.
            if (tab.SelectedIndex == 1)
            {
                thumbnail.PerformLayout();
            }
        }
        #endregion

        #region Misc.

        private void TableOfContents_SystemColorsChanged(object sender, EventArgs e)
        {
            // Repeats the Theme setter's color rules but always applies them, so the SystemTheme
            // tint is recomputed from the new caption color; keep both places in step.
            switch (colorTheme)
            {
                case ColorTheme.Normal:
                    closeButtonLabel.BackColor = SystemColors.Control;
                    break;
                case ColorTheme.SystemTheme:
                    Color c = ControlPaint.LightLight(SystemColors.ActiveCaption);
                    c = ControlPaint.LightLight(c);
                    c = ControlPaint.LightLight(c);
                    closeButtonLabel.BackColor = c;
                    break;
            }
        }

        #endregion

        #region Delegates

        internal delegate void PlainAction();

        internal delegate void PlainNotification();

        internal delegate void BookmarksChangedHandler(BookmarksCollection theBookmarks);

        #endregion
    }
}
