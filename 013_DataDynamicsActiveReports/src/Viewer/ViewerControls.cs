/*
 * Provides the viewer's helper controls: a transparent overlay that drag-scrolls a page view or a
 * continuous view, an accessibility object for the page view, a property-grid form that repaints
 * linked controls after edits, and scrollbars that decline cross-axis arrow keys. The overlay's
 * drag starts with BeginDrag, which clears the reference point and captures the mouse. Each mouse
 * move then compares the cursor's screen position with the last reference point and scrolls once
 * the offset passes 10 pixels. Mouse up, Escape or a lost capture ends the drag by destroying the
 * handle and hiding the overlay.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Viewer
{
	#region Internal
	/// <summary>
	/// Transparent control laid over a view while the user drags the content with the mouse, using
	/// the closed-hand cursor.
	/// </summary>
	internal class DragScrollOverlay : System.Windows.Forms.Control
	{
		private VScrollBar vScrollBar;
		private HScrollBar hScrollBar;
		private PageView pageView;

		private ContinuousScrollReportViewControl continuousView;
		private ViewType viewType;
		/// <summary>
		/// A value of -1 in either coordinate means no reference point has been taken yet, so the
		/// next mouse move records one instead of scrolling.
		/// </summary>
		private Point lastPosition = Point.Empty;

		public DragScrollOverlay(PageView thePageView)
		{
			viewType = ViewType.Normal;
			pageView = thePageView;
			// Reads the scrollbars from the page view's parent, so that parent must be a
			// PageViewerHost or the cast throws.
			vScrollBar = ((PageViewerHost)pageView.Parent).VerticalScrollBar;
			hScrollBar = ((PageViewerHost)pageView.Parent).HorizontalScrollBar;

			// WinForms rejects a transparent BackColor unless this style is enabled first, so the
			// order of these two lines matters.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = Color.Transparent;
			CreateControl();

			Cursor.Current = new Cursor(this.GetType().Module.Assembly.GetManifestResourceStream("DataDynamics.ActiveReports.Viewer.Resources.HANDCLOSED.cur"));
		}

		public DragScrollOverlay(ContinuousScrollReportViewControl cv)
		{
			viewType = ViewType.ContinuousScroll;
			continuousView = cv;

			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = Color.Transparent;
			CreateControl();

			Cursor.Current = new Cursor(this.GetType().Module.Assembly.GetManifestResourceStream("DataDynamics.ActiveReports.Viewer.Resources.HANDCLOSED.cur"));
		}

		/// <summary>
		/// Capturing the mouse sends every move and release to the overlay, even when the cursor
		/// leaves it, until capture ends.
		/// </summary>
		public void BeginDrag()
		{
			lastPosition.X = lastPosition.Y = -1;
			Capture = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// Screen coordinates are used so the deltas do not depend on where the overlay sits.
			Point pt = Cursor.Position;

			if (viewType == ViewType.Normal)
			{
				// Capture can be lost without a mouse up reaching the overlay, so the drag is torn
				// down here as well.
				if(Capture == false) 
				{
					pageView.UpdateCursor();
					DestroyHandle();
					Hide();
					return;
				}
			
				if (-1 == lastPosition.X || -1 == lastPosition.Y) 
				{
					lastPosition = Cursor.Position;
				}
				else
				{
					int x = pt.X - lastPosition.X;
					int y = pt.Y - lastPosition.Y;
				
					// The reference Y changes only when a scroll happens, so small moves add up:
					// three moves of 4 pixels give a delta of 12 on the third, which scrolls by
					// 12.
					if (y > 10 || y < -10)
					{
						int value=0;
						if (pageView.MultiPageMode == false)
						{
							value = vScrollBar.Value - y;
						}
						else
						{
							// In multi-page mode each step scrolls one full client height,
							// whatever the drag distance; dragging down (positive y) moves back
							// toward the top.
							if (y > 0)
								value = vScrollBar.Value - pageView.ClientRectangle.Height;
							else 
								value = vScrollBar.Value + pageView.ClientRectangle.Height;
						}

						// Clamps so the view cannot scroll past the content, e.g. Maximum 2000 and
						// client height 500 caps value at 1500.
						if (value > (vScrollBar.Maximum - pageView.ClientRectangle.Height))
						{
							value = vScrollBar.Maximum - pageView.ClientRectangle.Height;
						}
					
						if (value < vScrollBar.Minimum)
						{
							value = vScrollBar.Minimum;
						}
						vScrollBar.Value=value;
						lastPosition.Y = pt.Y;
					}
					// Horizontal scrolling happens only in single-page mode, but the reference X
					// is still reset, so the horizontal offset does not build up in multi-page
					// mode.
					if (x > 10 || x < -10)
					{
						if (pageView.MultiPageMode == false)
						{
							int value = hScrollBar.Value - x;
							if (value > (hScrollBar.Maximum - pageView.ClientRectangle.Width))
							{
								value = hScrollBar.Maximum - pageView.ClientRectangle.Width;
							}
					
							if (value < hScrollBar.Minimum)
							{
								value = hScrollBar.Minimum;
							}
							hScrollBar.Value=value;
						}
						lastPosition.X = pt.X;
					}
				}
			}
			else
			{
				if(Capture == false) 
				{
					continuousView.UpdateCursor();
					DestroyHandle();
					Hide();
					return;
				}
			
				if (-1 == lastPosition.X || -1 == lastPosition.Y) 
				{
					lastPosition = Cursor.Position;
				}
				else
				{
					int _x = pt.X - lastPosition.X;
					int _y = pt.Y - lastPosition.Y;
				
					// Unlike normal mode, movement past the threshold on either axis scrolls both
					// axes and resets the whole reference point.
					if (_y > 10 || _y < -10 || _x > 10 || _x < -10)
					{
						int mainX = continuousView.AutoScrollPosition.X;
						int mainY = continuousView.AutoScrollPosition.Y;

						Point value = Point.Empty;
						// AutoScrollPosition reads back as negative offsets but is set with
						// positive ones, hence the negation: a read Y of -300 and a 20-pixel drag
						// down set Y to 280, so the content follows the cursor.
						value.Y = -mainY - _y;
						value.X = -mainX - _x;
						continuousView.AutoScrollPosition = value;	

						lastPosition = pt;
					}
				}
			}
		}
	
		protected override void OnMouseUp(MouseEventArgs e)
		{
			Capture = false;
			Cursor.Current = Cursors.Default;
			DestroyHandle();
			Hide();		
		}

		/// <summary>
		/// Escape ends the drag like a mouse up, and any scrolling already done stays in place.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (Keys.Escape == e.KeyData )
			{
				Capture = false;
				Cursor.Current = Cursors.Default;
				DestroyHandle();
				Hide();
			}
		}

	}
	#endregion


    /// <summary>
    /// This class implements AccessibleObject of the report viewer control class.
    /// </summary>
    public class PageViewAccessible : System.Windows.Forms.Control.ControlAccessibleObject, IDisposable 
    {
        public PageViewAccessible(System.Windows.Forms.Control ownerControl) : base(ownerControl)
        {
 
        }
        
        /// <summary>
        /// Reports the page view to accessibility clients as a read-only document whose Value is
        /// the current page's narrator text.
        /// </summary>
        public override System.Windows.Forms.AccessibleRole Role
        {
            get
            {
                return AccessibleRole.Document;
            }
        }
        
        public override System.Windows.Forms.AccessibleStates State
        {
            get
            {
                return base.State |  AccessibleStates.ReadOnly;
            }
        }

        public override string Name
        {
            get
            {
                return "ActiveReport's Viewer Content";
            }

            // The name is fixed, so assignments are ignored.
            set
            {
            }
        }

        public override string Description
        {
            get 
            {
                return "ActiveReport's Viewer Content";
            }
        }

        public override string Value
        {
            get
            {
                PageView reportPageView = this.Owner as PageView;
                // With no current page, the value is an empty string.
                if (reportPageView.CurrentPage == null)
                    return String.Empty;
                else
                    return reportPageView.CurrentPage.NarratorText;
            }
        }

        public void Dispose()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

	#region PropertiesForm
	/// <summary>
	/// Tool window with a property grid; after each edit it repaints the controls given through
	/// UpdateControl and Thumbnail so they show the new values.
	/// </summary>
	public class PropertiesForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Control updateControl;
		private System.Windows.Forms.Control thumbnail;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertiesForm"/> class.
        /// </summary>
		public PropertiesForm()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"><c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Initializes the component.
        /// </summary>
		void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PropertiesForm));
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// propertyGrid
			// 
			((System.Windows.Forms.Control)(this.propertyGrid)).AccessibleDescription = resources.GetString("propertyGrid.AccessibleDescription");
			((System.Windows.Forms.Control)(this.propertyGrid)).AccessibleName = resources.GetString("propertyGrid.AccessibleName");
			((System.Windows.Forms.Control)(this.propertyGrid)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("propertyGrid.Anchor")));
			((System.Windows.Forms.Control)(this.propertyGrid)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("propertyGrid.BackgroundImage")));
			this.propertyGrid.CommandsVisibleIfAvailable = true;
			((System.Windows.Forms.Control)(this.propertyGrid)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("propertyGrid.Dock")));
			((System.Windows.Forms.Control)(this.propertyGrid)).Enabled = ((bool)(resources.GetObject("propertyGrid.Enabled")));
			((System.Windows.Forms.Control)(this.propertyGrid)).Font = ((System.Drawing.Font)(resources.GetObject("propertyGrid.Font")));
			this.propertyGrid.HelpVisible = ((bool)(resources.GetObject("propertyGrid.HelpVisible")));
			((System.Windows.Forms.Control)(this.propertyGrid)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("propertyGrid.ImeMode")));
			this.propertyGrid.LargeButtons = false;
			this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			((System.Windows.Forms.Control)(this.propertyGrid)).Location = ((System.Drawing.Point)(resources.GetObject("propertyGrid.Location")));
			((System.Windows.Forms.Control)(this.propertyGrid)).Name = "propertyGrid";
			((System.Windows.Forms.Control)(this.propertyGrid)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("propertyGrid.RightToLeft")));
			((System.Windows.Forms.Control)(this.propertyGrid)).Size = ((System.Drawing.Size)(resources.GetObject("propertyGrid.Size")));
			((System.Windows.Forms.Control)(this.propertyGrid)).TabIndex = ((int)(resources.GetObject("propertyGrid.TabIndex")));
			((System.Windows.Forms.Control)(this.propertyGrid)).Text = resources.GetString("propertyGrid.Text");
			this.propertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			((System.Windows.Forms.Control)(this.propertyGrid)).Visible = ((bool)(resources.GetObject("propertyGrid.Visible")));
			this.propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.OnPropertyValueChanged);
			// 
			// PropertiesForm
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.propertyGrid);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "PropertiesForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.ResumeLayout(false);

		}

        /// <summary>
        /// Called when [property value changed].
        /// </summary>
        /// <param name="s">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.PropertyValueChangedEventArgs"/> instance containing the event data.</param>
		void OnPropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// Either target may never have been set, so each one is checked for null before
			// repainting.
			if (null != updateControl)
			{
				updateControl.Invalidate();
			}
			if (null != thumbnail)
			{
				thumbnail.Invalidate();
			}
		}

        /// <summary>
        /// Sets the update control.
        /// </summary>
        /// <value>The update control.</value>
        internal Control UpdateControl
        {
           set { updateControl = value;}
        }

        /// <summary>
        /// Sets the thumbnail.
        /// </summary>
        /// <value>The thumbnail.</value>
        internal Control Thumbnail
        {
            set { thumbnail = value; }
        }

        /// <summary>
        /// Sets the selected object.
        /// </summary>
        /// <value>The selected object.</value>
        internal object[] SelectedObject
        {
            // Sets the whole selection at once; with several objects the grid edits the properties
            // they have in common.
            set { propertyGrid.SelectedObjects = value; }
        }
	}
	#endregion 

	/// <summary>
	/// Returning false for Left and Right means the vertical bar does not take those keys as its
	/// own input.
	/// </summary>
	internal class ViewerVScrollbars : System.Windows.Forms.VScrollBar
	{
		protected override System.Boolean IsInputKey(System.Windows.Forms.Keys keyData)
		{
			switch (keyData)
			{
				case System.Windows.Forms.Keys.Left :
				case System.Windows.Forms.Keys.Right :
					return false ;
				default :
					return base.IsInputKey(keyData);
			}
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"><c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.</param>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
	}

	/// <summary>
	/// Likewise, the horizontal bar does not take Up and Down as its own input.
	/// </summary>
	internal class ViewerHScrollbars : System.Windows.Forms.HScrollBar
	{
		protected override System.Boolean IsInputKey(System.Windows.Forms.Keys keyData)
		{
			switch (keyData)
			{
				case System.Windows.Forms.Keys.Up :
				case System.Windows.Forms.Keys.Down :
					return false ;
				default :
					return base.IsInputKey(keyData);
			}
		}
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
	}
}
