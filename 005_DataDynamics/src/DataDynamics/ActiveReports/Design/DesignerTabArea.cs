/*
 * A user control that hosts the report tab, a zoom drop-down, a two-button toolbar for switching
 * between code and design views, and two labels, with their properties loaded from localized
 * resources. A toolbar click sets CodeViewSelected, whose setter updates both buttons' pushed
 * states and then raises ViewChanged. ViewToolBarVisible shifts the zoom combo and tab sideways by
 * the toolbar width when the toolbar is shown or hidden.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.CompilerServices;

namespace DataDynamics.ActiveReports.Design
{
	internal class DesignerTabArea : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.ToolBar viewToolBar;
		private System.Windows.Forms.ImageList toolbarImageList1;
		private System.Windows.Forms.ComboBox zoomCombo;
		private System.Windows.Forms.TabControl reportTab;
		private System.Windows.Forms.ToolBarButton viewCodeButton;
		private System.Windows.Forms.ToolBarButton viewDesignButton;
		private System.Windows.Forms.Label labelUsedForLine1;
		private System.Windows.Forms.Label labelUsedForLine2;

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Initializes view state field.
		/// </summary>
		private bool codeViewSelected = false;

		/// <summary>
		/// Indicates whether the view toolbar is shown.
		/// </summary>
		private bool viewDesignerToolbar = true;

		/// <summary>
		/// Event handler fo <see cref="ViewChanged"/> event.
		/// </summary>
		private EventHandler viewChanged;

		/// <summary>
		/// Initializes a new instance of <see cref="DesignerTabArea"/>.
		/// </summary>
		public DesignerTabArea()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Releases any resources keeped by the instance.
		/// </summary>
		/// <param name="disposing"> true to dispose managed resources </param>
		protected override void Dispose( bool disposing )
		{
			// The container owns the toolbar image list, so disposing it releases that list too.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ResourceManager resources = new ResourceManager(typeof(DesignerTabArea));
			this.reportTab = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.zoomCombo = new System.Windows.Forms.ComboBox();
			this.viewToolBar = new System.Windows.Forms.ToolBar();
			this.viewCodeButton = new System.Windows.Forms.ToolBarButton();
			this.viewDesignButton = new System.Windows.Forms.ToolBarButton();
			this.toolbarImageList1 = new System.Windows.Forms.ImageList(this.components);
			this.labelUsedForLine1 = new System.Windows.Forms.Label();
			this.labelUsedForLine2 = new System.Windows.Forms.Label();
			this.reportTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// reportTab
			// 
			this.reportTab.AccessibleDescription = ((string)(resources.GetObject("reportTab.AccessibleDescription")));
			this.reportTab.AccessibleName = ((string)(resources.GetObject("reportTab.AccessibleName")));
			this.reportTab.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("reportTab.Alignment")));
			this.reportTab.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("reportTab.Anchor")));
			this.reportTab.Appearance = ((System.Windows.Forms.TabAppearance)(resources.GetObject("reportTab.Appearance")));
			this.reportTab.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("reportTab.BackgroundImage")));
			this.reportTab.Controls.Add(this.tabPage1);
			this.reportTab.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("reportTab.Dock")));
			this.reportTab.Enabled = ((bool)(resources.GetObject("reportTab.Enabled")));
			this.reportTab.Font = ((System.Drawing.Font)(resources.GetObject("reportTab.Font")));
			this.reportTab.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("reportTab.ImeMode")));
			this.reportTab.ItemSize = ((System.Drawing.Size)(resources.GetObject("reportTab.ItemSize")));
			this.reportTab.Location = ((System.Drawing.Point)(resources.GetObject("reportTab.Location")));
			this.reportTab.Name = "reportTab";
			this.reportTab.Padding = ((System.Drawing.Point)(resources.GetObject("reportTab.Padding")));
			this.reportTab.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("reportTab.RightToLeft")));
			this.reportTab.SelectedIndex = 0;
			this.reportTab.ShowToolTips = ((bool)(resources.GetObject("reportTab.ShowToolTips")));
			this.reportTab.Size = ((System.Drawing.Size)(resources.GetObject("reportTab.Size")));
			this.reportTab.TabIndex = ((int)(resources.GetObject("reportTab.TabIndex")));
			this.reportTab.Text = resources.GetString("reportTab.Text");
			this.reportTab.Visible = ((bool)(resources.GetObject("reportTab.Visible")));
			// 
			// tabPage1
			// 
			this.tabPage1.AccessibleDescription = resources.GetString("tabPage1.AccessibleDescription");
			this.tabPage1.AccessibleName = resources.GetString("tabPage1.AccessibleName");
			this.tabPage1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPage1.Anchor")));
			this.tabPage1.AutoScroll = ((bool)(resources.GetObject("tabPage1.AutoScroll")));
			this.tabPage1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPage1.AutoScrollMargin")));
			this.tabPage1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPage1.AutoScrollMinSize")));
			this.tabPage1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPage1.BackgroundImage")));
			this.tabPage1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPage1.Dock")));
			this.tabPage1.Enabled = ((bool)(resources.GetObject("tabPage1.Enabled")));
			this.tabPage1.Font = ((System.Drawing.Font)(resources.GetObject("tabPage1.Font")));
			this.tabPage1.ImageIndex = ((int)(resources.GetObject("tabPage1.ImageIndex")));
			this.tabPage1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPage1.ImeMode")));
			this.tabPage1.Location = ((System.Drawing.Point)(resources.GetObject("tabPage1.Location")));
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPage1.RightToLeft")));
			this.tabPage1.Size = ((System.Drawing.Size)(resources.GetObject("tabPage1.Size")));
			this.tabPage1.TabIndex = ((int)(resources.GetObject("tabPage1.TabIndex")));
			this.tabPage1.Text = resources.GetString("tabPage1.Text");
			this.tabPage1.ToolTipText = resources.GetString("tabPage1.ToolTipText");
			this.tabPage1.Visible = ((bool)(resources.GetObject("tabPage1.Visible")));
			// 
			// zoomCombo
			// 
			this.zoomCombo.AccessibleDescription = resources.GetString("zoomCombo.AccessibleDescription");
			this.zoomCombo.AccessibleName = resources.GetString("zoomCombo.AccessibleName");
			this.zoomCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("zoomCombo.Anchor")));
			this.zoomCombo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("zoomCombo.BackgroundImage")));
			this.zoomCombo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("zoomCombo.Dock")));
			this.zoomCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.zoomCombo.Enabled = ((bool)(resources.GetObject("zoomCombo.Enabled")));
			this.zoomCombo.Font = ((System.Drawing.Font)(resources.GetObject("zoomCombo.Font")));
			this.zoomCombo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("zoomCombo.ImeMode")));
			this.zoomCombo.IntegralHeight = ((bool)(resources.GetObject("zoomCombo.IntegralHeight")));
			this.zoomCombo.ItemHeight = ((int)(resources.GetObject("zoomCombo.ItemHeight")));
			this.zoomCombo.Items.AddRange(new object[] {
																											 resources.GetString("zoomCombo.Items"),
																											 resources.GetString("zoomCombo.Items1"),
																											 resources.GetString("zoomCombo.Items2"),
																											 resources.GetString("zoomCombo.Items3"),
																											 resources.GetString("zoomCombo.Items4"),
																											 resources.GetString("zoomCombo.Items5"),
																											 resources.GetString("zoomCombo.Items6"),
																											 resources.GetString("zoomCombo.Items7")});
			this.zoomCombo.Location = ((System.Drawing.Point)(resources.GetObject("zoomCombo.Location")));
			this.zoomCombo.MaxDropDownItems = ((int)(resources.GetObject("zoomCombo.MaxDropDownItems")));
			this.zoomCombo.MaxLength = ((int)(resources.GetObject("zoomCombo.MaxLength")));
			this.zoomCombo.Name = "zoomCombo";
			this.zoomCombo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("zoomCombo.RightToLeft")));
			this.zoomCombo.Size = ((System.Drawing.Size)(resources.GetObject("zoomCombo.Size")));
			this.zoomCombo.TabIndex = ((int)(resources.GetObject("zoomCombo.TabIndex")));
			this.zoomCombo.Text = resources.GetString("zoomCombo.Text");
			this.zoomCombo.Visible = ((bool)(resources.GetObject("zoomCombo.Visible")));
			// 
			// viewToolBar
			// 
			this.viewToolBar.AccessibleDescription = resources.GetString("viewToolBar.AccessibleDescription");
			this.viewToolBar.AccessibleName = resources.GetString("viewToolBar.AccessibleName");
			this.viewToolBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("viewToolBar.Anchor")));
			this.viewToolBar.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("viewToolBar.Appearance")));
			this.viewToolBar.AutoSize = ((bool)(resources.GetObject("viewToolBar.AutoSize")));
			this.viewToolBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("viewToolBar.BackgroundImage")));
			this.viewToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																										this.viewCodeButton,
																										this.viewDesignButton});
			this.viewToolBar.ButtonSize = ((System.Drawing.Size)(resources.GetObject("viewToolBar.ButtonSize")));
			this.viewToolBar.Divider = false;
			this.viewToolBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("viewToolBar.Dock")));
			this.viewToolBar.DropDownArrows = ((bool)(resources.GetObject("viewToolBar.DropDownArrows")));
			this.viewToolBar.Enabled = ((bool)(resources.GetObject("viewToolBar.Enabled")));
			this.viewToolBar.Font = ((System.Drawing.Font)(resources.GetObject("viewToolBar.Font")));
			this.viewToolBar.ImageList = this.toolbarImageList1;
			this.viewToolBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("viewToolBar.ImeMode")));
			this.viewToolBar.Location = ((System.Drawing.Point)(resources.GetObject("viewToolBar.Location")));
			this.viewToolBar.Name = "viewToolBar";
			this.viewToolBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("viewToolBar.RightToLeft")));
			this.viewToolBar.ShowToolTips = ((bool)(resources.GetObject("viewToolBar.ShowToolTips")));
			this.viewToolBar.Size = ((System.Drawing.Size)(resources.GetObject("viewToolBar.Size")));
			this.viewToolBar.TabIndex = ((int)(resources.GetObject("viewToolBar.TabIndex")));
			this.viewToolBar.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("viewToolBar.TextAlign")));
			this.viewToolBar.Visible = ((bool)(resources.GetObject("viewToolBar.Visible")));
			this.viewToolBar.Wrappable = ((bool)(resources.GetObject("viewToolBar.Wrappable")));
			this.viewToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.viewToolBar_ButtonClick);
			// 
			// viewCodeButton
			// 
			this.viewCodeButton.Enabled = ((bool)(resources.GetObject("viewCodeButton.Enabled")));
			this.viewCodeButton.ImageIndex = ((int)(resources.GetObject("viewCodeButton.ImageIndex")));
			this.viewCodeButton.Text = resources.GetString("viewCodeButton.Text");
			this.viewCodeButton.ToolTipText = resources.GetString("viewCodeButton.ToolTipText");
			this.viewCodeButton.Visible = ((bool)(resources.GetObject("viewCodeButton.Visible")));
			// 
			// viewDesignButton
			// 
			this.viewDesignButton.Enabled = ((bool)(resources.GetObject("viewDesignButton.Enabled")));
			this.viewDesignButton.ImageIndex = ((int)(resources.GetObject("viewDesignButton.ImageIndex")));
			this.viewDesignButton.Pushed = true;
			this.viewDesignButton.Text = resources.GetString("viewDesignButton.Text");
			this.viewDesignButton.ToolTipText = resources.GetString("viewDesignButton.ToolTipText");
			this.viewDesignButton.Visible = ((bool)(resources.GetObject("viewDesignButton.Visible")));
			// 
			// toolbarImageList1
			// 
			this.toolbarImageList1.ImageSize = ((System.Drawing.Size)(resources.GetObject("toolbarImageList1.ImageSize")));
			this.toolbarImageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolbarImageList1.ImageStream")));
			this.toolbarImageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// labelUsedForLine1
			// 
			this.labelUsedForLine1.AccessibleDescription = resources.GetString("labelUsedForLine1.AccessibleDescription");
			this.labelUsedForLine1.AccessibleName = resources.GetString("labelUsedForLine1.AccessibleName");
			this.labelUsedForLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelUsedForLine1.Anchor")));
			this.labelUsedForLine1.AutoSize = ((bool)(resources.GetObject("labelUsedForLine1.AutoSize")));
			this.labelUsedForLine1.BackColor = System.Drawing.SystemColors.ControlLight;
			this.labelUsedForLine1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelUsedForLine1.Dock")));
			this.labelUsedForLine1.Enabled = ((bool)(resources.GetObject("labelUsedForLine1.Enabled")));
			this.labelUsedForLine1.Font = ((System.Drawing.Font)(resources.GetObject("labelUsedForLine1.Font")));
			this.labelUsedForLine1.Image = ((System.Drawing.Image)(resources.GetObject("labelUsedForLine1.Image")));
			this.labelUsedForLine1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelUsedForLine1.ImageAlign")));
			this.labelUsedForLine1.ImageIndex = ((int)(resources.GetObject("labelUsedForLine1.ImageIndex")));
			this.labelUsedForLine1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelUsedForLine1.ImeMode")));
			this.labelUsedForLine1.Location = ((System.Drawing.Point)(resources.GetObject("labelUsedForLine1.Location")));
			this.labelUsedForLine1.Name = "labelUsedForLine1";
			this.labelUsedForLine1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelUsedForLine1.RightToLeft")));
			this.labelUsedForLine1.Size = ((System.Drawing.Size)(resources.GetObject("labelUsedForLine1.Size")));
			this.labelUsedForLine1.TabIndex = ((int)(resources.GetObject("labelUsedForLine1.TabIndex")));
			this.labelUsedForLine1.Text = resources.GetString("labelUsedForLine1.Text");
			this.labelUsedForLine1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelUsedForLine1.TextAlign")));
			this.labelUsedForLine1.Visible = ((bool)(resources.GetObject("labelUsedForLine1.Visible")));
			// 
			// labelUsedForLine2
			// 
			this.labelUsedForLine2.AccessibleDescription = resources.GetString("labelUsedForLine2.AccessibleDescription");
			this.labelUsedForLine2.AccessibleName = resources.GetString("labelUsedForLine2.AccessibleName");
			this.labelUsedForLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelUsedForLine2.Anchor")));
			this.labelUsedForLine2.AutoSize = ((bool)(resources.GetObject("labelUsedForLine2.AutoSize")));
			this.labelUsedForLine2.BackColor = System.Drawing.SystemColors.ControlDark;
			this.labelUsedForLine2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelUsedForLine2.Dock")));
			this.labelUsedForLine2.Enabled = ((bool)(resources.GetObject("labelUsedForLine2.Enabled")));
			this.labelUsedForLine2.Font = ((System.Drawing.Font)(resources.GetObject("labelUsedForLine2.Font")));
			this.labelUsedForLine2.Image = ((System.Drawing.Image)(resources.GetObject("labelUsedForLine2.Image")));
			this.labelUsedForLine2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelUsedForLine2.ImageAlign")));
			this.labelUsedForLine2.ImageIndex = ((int)(resources.GetObject("labelUsedForLine2.ImageIndex")));
			this.labelUsedForLine2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelUsedForLine2.ImeMode")));
			this.labelUsedForLine2.Location = ((System.Drawing.Point)(resources.GetObject("labelUsedForLine2.Location")));
			this.labelUsedForLine2.Name = "labelUsedForLine2";
			this.labelUsedForLine2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelUsedForLine2.RightToLeft")));
			this.labelUsedForLine2.Size = ((System.Drawing.Size)(resources.GetObject("labelUsedForLine2.Size")));
			this.labelUsedForLine2.TabIndex = ((int)(resources.GetObject("labelUsedForLine2.TabIndex")));
			this.labelUsedForLine2.Text = resources.GetString("labelUsedForLine2.Text");
			this.labelUsedForLine2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelUsedForLine2.TextAlign")));
			this.labelUsedForLine2.Visible = ((bool)(resources.GetObject("labelUsedForLine2.Visible")));
			// 
			// DesignerTabArea
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.labelUsedForLine2);
			this.Controls.Add(this.labelUsedForLine1);
			this.Controls.Add(this.viewToolBar);
			this.Controls.Add(this.zoomCombo);
			this.Controls.Add(this.reportTab);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "DesignerTabArea";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Load += new System.EventHandler(this.DesignerTabArea_Load);
			this.reportTab.ResumeLayout(false);
			this.ResumeLayout(false);
			resources.ReleaseAllResources();

		}
		#endregion

		/// <summary>
		/// Shows or hides report designer's toolbar.
		/// </summary>
		public bool ViewToolBarVisible
		{
			set
			{
				// Without this guard, setting the same value twice would shift the controls a
				// second time.
				if(viewDesignerToolbar != value)
				{
					if(value)
					{
						viewToolBar.Visible = true;
						// The combo and tab move right by the toolbar width and the tab narrows by
						// the same amount, so the tab's right edge stays put; e.g. with a width of
						// 50, a tab at Left 0 and Width 400 becomes Left 50 and Width 350.
						zoomCombo.Left += viewToolBar.Width;
						reportTab.Left += viewToolBar.Width;
						reportTab.Width -= viewToolBar.Width;
					}
					else
					{
						viewToolBar.Visible = false;
						zoomCombo.Left -= viewToolBar.Width;
						reportTab.Left -= viewToolBar.Width;
						reportTab.Width += viewToolBar.Width;
					}
					// Stored only after the move, so the next call compares against the layout
					// actually applied.
					viewDesignerToolbar = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the code view is selected
		/// (the <see cref="viewCodeButton"/> pushed state).
		/// </summary>
		public bool CodeViewSelected
		{
			get { return codeViewSelected; }
			set
			{
				codeViewSelected = value;
				// The buttons are updated before the event is raised, so handlers see consistent
				// buttons. The event is raised even when the value is unchanged.
				ChangeViewState();
				RaiseViewChanged();
			}
		}

		/// <summary>
		/// Handles <see cref="UserControl.Load"/> event of the instance.
		/// Initializes default zoom value.
		/// </summary>
		/// <param name="sender"> sender of the event </param>
		/// <param name="e"> overloaded </param>
		private void DesignerTabArea_Load(object sender, EventArgs e)
		{
			// Selects the fifth of the eight resource items. This throws if the list has fewer
			// than five entries.
			zoomCombo.SelectedIndex = 4;
		}

		/// <summary>
		/// Handles <see cref="ToolBar.ButtonClick"/> event of the instance.
		/// </summary>
		/// <param name="sender"> sender of the event </param>
		/// <param name="e"> overloaded </param>
		private void viewToolBar_ButtonClick( object sender, ToolBarButtonClickEventArgs e )
		{
			// A click on the already active view's button is ignored, so ViewChanged fires only on
			// a real switch.
			if(e.Button == viewCodeButton && !codeViewSelected)
			{
				CodeViewSelected = true;
			}
			if(e.Button == viewDesignButton && codeViewSelected)
			{
				CodeViewSelected = false;
			}
		}

		/// <summary>
		/// Set button pushed states in accordance with codeViewSelected field.
		/// </summary>
		private void ChangeViewState()
		{
			viewCodeButton.Pushed = codeViewSelected;
			viewDesignButton.Pushed = !codeViewSelected;
		}

		/// <summary>
		/// An event invokes when toolbar button ViewChanged.
		/// </summary>
		public event EventHandler ViewChanged
		{
			// Synchronized locks on the instance, so concurrent subscribe and unsubscribe calls
			// cannot lose a handler.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { viewChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { viewChanged -= value; }
		}

		/// <summary>
		/// Invokes <see cref="ViewChanged"/> event handler.
		/// </summary>
		private void RaiseViewChanged()
		{
			// The field is null while nobody is subscribed.
			if(viewChanged != null)
			{
				viewChanged.Invoke(this, EventArgs.Empty);
			}
		}

	}
}
