/*
 * Shows a toolbar with a 3D toggle, a projection dropdown and a light dropdown for one ChartArea.
 * ShowChartArea must run first: it stores the area and loads its projection and light into the
 * buttons and their hosted controls. Every later click or dropdown writes all settings back
 * through SaveControls. HostedToolBarButton creates its control lazily and shows it in a
 * DropDownHost placed just below the button.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer {
	internal class ToolBarChartView : System.Windows.Forms.UserControl
	{
		#region nested types

		/// <summary>
		/// Its dropdown edits the view point of a non-flat projection.
		/// </summary>
		class ProjectionButton : HostedToolBarButton
		{
			protected override Control createHostedControl()
			{
				return new ViewPointProjectionCtl();
			}
		}

		class LightButton : HostedToolBarButton
		{
			protected override Control createHostedControl()
			{
				return new LightDirCtl();
			}
		}

		#endregion

		#region Member variables

		private ChartToolBar toolBar1;
		private ToolBarButton toolBarButton4;
		private ProjectionButton toolBarButton1;
		private ToolBarButton toolBarButton6;
		private LightButton toolBarButton3;
		private ToolBarButton toolBarButton2;
		private ToolBarButton toolBarButton5;
		private System.ComponentModel.Container components = null;
		#endregion

		#region Ctor, Dtor

		public ToolBarChartView()
		{
			components = null;
			chartArea = null;
			InitializeComponent();
			this.Height = this.toolBar1.Height;
			this.toolBar1.ButtonSize = Size.Empty;
			ImageList bgImageList = new ImageList();
			bgImageList.ImageSize = new Size(1, 16);
			this.toolBar1.ImageList = bgImageList;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Set by ShowChartArea and cleared on Dispose. SaveControls dereferences it on every
		/// click.
		/// </summary>
		private ChartArea chartArea = null;
		public void ShowChartArea(ChartArea ctl)
		{
			this.chartArea = ctl;
			// The toggle is pushed for any projection other than Identical.
			this.toolBarButton2.Pushed = ctl.Projection.ProjectionType != DataDynamics.ActiveReports.Chart.Graphics.ProjectionType.Identical;
			// Reading HostedControl creates the light control on first use.
			LightDirCtl lightDirCtrl = this.toolBarButton3.HostedControl as LightDirCtl;
			lightDirCtrl.SetLight(ctl.Light);

			ViewPointProjectionCtl viewPointCtrl = this.toolBarButton1.HostedControl as ViewPointProjectionCtl;
			viewPointCtrl.SetProjection(ctl);
			// Projection settings apply only in 3D, so the projection button follows the toggle.
			this.toolBarButton1.Enabled = this.toolBarButton2.Pushed;
		}

		/// <summary>
		/// The toggle maps to just two types, so a projection type other than Identical or
		/// Orthogonal becomes Orthogonal on the first save. View point values are saved only when
		/// the result is not Identical.
		/// </summary>
		private void SaveControls(ChartArea ctl)
		{
				ctl.Projection.ProjectionType = this.toolBarButton2.Pushed ? 
					DataDynamics.ActiveReports.Chart.Graphics.ProjectionType.Orthogonal : 
					DataDynamics.ActiveReports.Chart.Graphics.ProjectionType.Identical;

				LightDirCtl lightDirCtrl = this.toolBarButton3.HostedControl as LightDirCtl;
				lightDirCtrl.SaveLight(ctl);

				if (ctl.Projection.ProjectionType != DataDynamics.ActiveReports.Chart.Graphics.ProjectionType.Identical)
				{
					ViewPointProjectionCtl viewPointCtrl = this.toolBarButton1.HostedControl as ViewPointProjectionCtl;
					viewPointCtrl.SaveProjection(ctl);
				}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			System.Diagnostics.Trace.WriteLine("Dispose(): ToolBarChartView");
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

				chartArea = null;
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ToolBarChartView));
			this.toolBar1 = new ChartToolBar();
            this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton1 = new ToolBarChartView.ProjectionButton();
            this.toolBarButton6 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton3 = new ToolBarChartView.LightButton();
			this.SuspendLayout();
			// 
			// toolBar1
			// 
			this.toolBar1.AccessibleDescription = resources.GetString("tbarLightAndViewpoint.AccessibleDescription");
			this.toolBar1.AccessibleName = resources.GetString("tbarLightAndViewpoint.AccessibleName");
			this.toolBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbarLightAndViewpoint.Anchor")));
			this.toolBar1.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("tbarLightAndViewpoint.Appearance")));
			this.toolBar1.AutoSize = ((bool)(resources.GetObject("tbarLightAndViewpoint.AutoSize")));
			this.toolBar1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbarLightAndViewpoint.BackgroundImage")));
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButton4,
            this.toolBarButton2,
            this.toolBarButton5,
            this.toolBarButton1,
            this.toolBarButton6,
            this.toolBarButton3});
			this.toolBar1.ButtonSize = ((System.Drawing.Size)(resources.GetObject("tbarLightAndViewpoint.ButtonSize")));
			this.toolBar1.Divider = false;
			this.toolBar1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tbarLightAndViewpoint.Dock")));
			this.toolBar1.DropDownArrows = ((bool)(resources.GetObject("tbarLightAndViewpoint.DropDownArrows")));
			this.toolBar1.Enabled = ((bool)(resources.GetObject("tbarLightAndViewpoint.Enabled")));
			this.toolBar1.Font = ((System.Drawing.Font)(resources.GetObject("tbarLightAndViewpoint.Font")));
			this.toolBar1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tbarLightAndViewpoint.ImeMode")));
			this.toolBar1.Location = ((System.Drawing.Point)(resources.GetObject("tbarLightAndViewpoint.Location")));
			this.toolBar1.Name = "tbarLightAndViewpoint";
			this.toolBar1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tbarLightAndViewpoint.RightToLeft")));
			this.toolBar1.ShowToolTips = ((bool)(resources.GetObject("tbarLightAndViewpoint.ShowToolTips")));
			this.toolBar1.Size = ((System.Drawing.Size)(resources.GetObject("tbarLightAndViewpoint.Size")));
			this.toolBar1.TabIndex = ((int)(resources.GetObject("tbarLightAndViewpoint.TabIndex")));
			this.toolBar1.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("tbarLightAndViewpoint.TextAlign")));
			this.toolBar1.Visible = ((bool)(resources.GetObject("tbarLightAndViewpoint.Visible")));
			this.toolBar1.Wrappable = ((bool)(resources.GetObject("tbarLightAndViewpoint.Wrappable")));
			this.toolBar1.ButtonDropDown += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonDropDown);
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Enabled = ((bool)(resources.GetObject("_1.Enabled")));
			this.toolBarButton4.ImageIndex = ((int)(resources.GetObject("_1.ImageIndex")));
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton4.Text = resources.GetString("_1.Text");
			this.toolBarButton4.ToolTipText = resources.GetString("_1.ToolTipText");
			this.toolBarButton4.Visible = ((bool)(resources.GetObject("_1.Visible")));
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Enabled = ((bool)(resources.GetObject("tb3D.Enabled")));
			this.toolBarButton2.ImageIndex = ((int)(resources.GetObject("tb3D.ImageIndex")));
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toolBarButton2.Text = resources.GetString("tb3D.Text");
			this.toolBarButton2.ToolTipText = resources.GetString("tb3D.ToolTipText");
			this.toolBarButton2.Visible = ((bool)(resources.GetObject("tb3D.Visible")));
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.Enabled = ((bool)(resources.GetObject("_11.Enabled")));
			this.toolBarButton5.ImageIndex = ((int)(resources.GetObject("_11.ImageIndex")));
			this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton5.Text = resources.GetString("_11.Text");
			this.toolBarButton5.ToolTipText = resources.GetString("_11.ToolTipText");
			this.toolBarButton5.Visible = ((bool)(resources.GetObject("_11.Visible")));
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Enabled = ((bool)(resources.GetObject("tbProjection.Enabled")));
			this.toolBarButton1.ImageIndex = ((int)(resources.GetObject("tbProjection.ImageIndex")));
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBarButton1.Text = resources.GetString("tbProjection.Text");
			this.toolBarButton1.ToolTipText = resources.GetString("tbProjection.ToolTipText");
			this.toolBarButton1.Visible = ((bool)(resources.GetObject("tbProjection.Visible")));
			// 
			// toolBarButton6
			// 
			this.toolBarButton6.Enabled = ((bool)(resources.GetObject("_2.Enabled")));
			this.toolBarButton6.ImageIndex = ((int)(resources.GetObject("_2.ImageIndex")));
			this.toolBarButton6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton6.Text = resources.GetString("_2.Text");
			this.toolBarButton6.ToolTipText = resources.GetString("_2.ToolTipText");
			this.toolBarButton6.Visible = ((bool)(resources.GetObject("_2.Visible")));
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Enabled = ((bool)(resources.GetObject("tbLight.Enabled")));
			this.toolBarButton3.ImageIndex = ((int)(resources.GetObject("tbLight.ImageIndex")));
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBarButton3.Text = resources.GetString("tbLight.Text");
			this.toolBarButton3.ToolTipText = resources.GetString("tbLight.ToolTipText");
			this.toolBarButton3.Visible = ((bool)(resources.GetObject("tbLight.Visible")));
			// 
			// ToolBarChartView
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.toolBar1);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "ToolBarChartView";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);

		}
		#endregion

		#region Events handlers

		/// <summary>
		/// Saves after every dropdown, including ones that are not hosted buttons.
		/// </summary>
		private void toolBar1_ButtonDropDown(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button is HostedToolBarButton)
			{
                (e.Button as HostedToolBarButton).DoDropDown();
			}

			SaveControls(this.chartArea);
		}

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Turning 3D off disables the projection button immediately, and Invalidate repaints
			// it.
			if (e.Button == this.toolBarButton2)
			{
				this.toolBarButton1.Enabled = this.toolBarButton2.Pushed;
				this.toolBar1.Invalidate();
			}
			SaveControls(this.chartArea);
		}
		#endregion
	}

	/// <summary>
	/// A toolbar button whose dropdown shows a control made by the subclass.
	/// </summary>
	internal abstract class HostedToolBarButton : ToolBarButton
	{
		protected abstract Control createHostedControl();

		protected Control hostedControl = null;
		public HostedToolBarButton()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Drops only the reference, so a later HostedControl read creates a new control.
				hostedControl=null;
			}
			base.Dispose(disposing);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Control HostedControl
		{
			get
			{
				// Creates the control on first access and reuses it afterwards.
				if (!HasHostedControl)
				{
					hostedControl = createHostedControl();
				}
				return hostedControl;
			}
		}

		public bool HasHostedControl
		{
			get
			{
				return hostedControl != null;
			}
		}

		/// <summary>
		/// Does nothing unless the button sits on a toolbar inside a top-level control. The host
		/// opens at the button's bottom-left corner, converted to screen coordinates, and is
		/// disposed as soon as ShowHost returns.
		/// </summary>
		public virtual void DoDropDown()
		{
			if (this.Parent == null || this.Parent.TopLevelControl == null)
			{
				return;
			}
			DropDownHost host = new DropDownHost();
			Point location = this.Rectangle.Location;
			location.Y += this.Rectangle.Height;
			host.Location = this.Parent.PointToScreen(location);
			host.HostControl(this.HostedControl);
			host.ShowHost(this.Parent.TopLevelControl);
			host.Dispose();
		}

		/// <summary>
		/// Fills a 50% hatch inset one pixel on each side, so bounds (0,0,20,20) fill (1,1,18,18).
		/// </summary>
		protected void FillHatchedBackground(System.Drawing.Graphics g, Rectangle bounds)
		{
			using (Brush brush = new HatchBrush(HatchStyle.Percent50, SystemColors.ControlLight, Color.Transparent))
			{
				g.FillRectangle(brush, Rectangle.Inflate(bounds, -1, -1));
			}
		}
	}
}
