/*
 * Shows a toolbar that edits one Border's line style, line weight, line color, shadow color and
 * shadow weight, with an optional template dropdown and its label. SetBorder, also reached through
 * the Value setter, keeps the caller's Border instance and raises the updating flag while it
 * pushes that border's values into the buttons. With the flag raised, ApplyToolBarButton only
 * syncs the other buttons. After a user's dropdown returns, the same method writes the chosen
 * value straight into that Border. Picking a template copies its line and shadow values into the
 * current border rather than replacing it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using DataDynamics.ActiveReports.Chart.Designer.PropertyEditors;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	using Label = System.Windows.Forms.Label;
	using Line = DataDynamics.ActiveReports.Chart.Graphics.Line;
	using LineStyle = DataDynamics.ActiveReports.Chart.Graphics.LineStyle;
	internal class ToolBarBorderStyle : System.Windows.Forms.UserControl,
		IValueEditor
	{
		#region Member variables

		private ChartToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton toolBarButton11;
		private LineStyleEditor chooseLineStyleToolBtn;
		private System.Windows.Forms.ToolBarButton toolBarButton13;
		private DashStyleEditor chooseLineWeightToolBtn;
		private System.Windows.Forms.ToolBarButton toolBarButton14;
		private ColorEditor chooseLineColorToolBtn;
		private System.Windows.Forms.ToolBarButton toolBarButton16;
		private BorderStyleEditor chooseBorderWeightToolBtn1;
		private System.Windows.Forms.ToolBarButton toolBarButton19;
		private ColorEditor chooseShadowColorToolBtn;
		private System.Windows.Forms.ToolBarButton tb3Sep6;
		private StyleDropDownItem chooseBorder;
		
		private Label labelStyle;

		#endregion

		#region Ctor, Dtor

		/// <summary>
		/// Passing false leaves the template dropdown and its label at the visibility loaded from
		/// resources instead of forcing them on.
		/// </summary>
		public ToolBarBorderStyle():
			this(false)
		{
		}

		public ToolBarBorderStyle(bool isStyleAvailable)
		{
			InitializeComponent();
			this.chooseBorder.valueChanged += new TemplateChangedHandler(this.chooseBorder_ValueChanged);
			// Sizes the control to the toolbar so no empty band shows below it.
			this.Height = this.toolBar1.Height;
			// An empty image list with a 1x16 image size sets the image area the toolbar reserves
			// for each button, once the resource button size is cleared.
			ImageList bgImageList = new ImageList();
			bgImageList.ImageSize = new Size(1, 16);
			this.toolBar1.ButtonSize = Size.Empty;
            if(isStyleAvailable)
                this.StyleAvailable = true;            
			this.toolBar1.ImageList = bgImageList;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// The setter shows or hides the dropdown and label together, but the getter reads only the
		/// dropdown.
		/// </summary>
		public bool StyleAvailable
		{
			get
			{
				return this.chooseBorder.Visible;
			}
			set
			{
				this.chooseBorder.Visible = this.labelStyle.Visible = value;
			}
		}

		/// <summary>
		/// Updates the controls for specified border.
		/// </summary>
		/// <param name="border"></param>
		public void SetBorder(Border border)

		{
			// While true, ApplyToolBarButton only updates the buttons' previews and enabled states
			// and writes nothing back to the border.
			this.updating = true;

			this.labelBorder = border;
			// A null border disables the whole toolbar, and the buttons keep showing the previous
			// border's values.
			this.toolBar1.Enabled = (labelBorder != null);
			
			if (labelBorder != null)
			{
				// The dropdown gets the border's runtime type before the border is stored in it.
				this.chooseBorder.ValueType = border.GetType();
				this.chooseBorder.StoredValue = labelBorder;
				RefreshLineStyleSettings();
				this.chooseBorder.RefreshName();
			}
			this.toolBar1.Invalidate();

			this.updating = false;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Value
		{
			get
			{
				return this.labelBorder;
			}
			set
			{
				SetBorder(value as Border);
			}
		}

		/// <summary>
		/// Copies the border's values into the editor buttons, then runs ApplyToolBarButton on four
		/// of them so the dependent states follow. For example, a None line style disables the
		/// weight and color buttons. The shadow weight button is left out because its branch only
		/// writes back.
		/// </summary>
		private void RefreshLineStyleSettings()
		{
			Border label = this.labelBorder;
			if (label != null && label.Line != null)
			{
				this.chooseLineStyleToolBtn.LineStyle = label.Line.Style;
				// The cast truncates a fractional weight, so 2.7 shows as width 2.
				this.chooseLineWeightToolBtn.LineWidth = (int)label.Line.Weight;
				this.chooseLineColorToolBtn.SelectedColor = label.Line.Color;
			}
            if (label != null)
            {
                
                this.chooseShadowColorToolBtn.SelectedColor = label.ShadowColor;
                this.chooseBorderWeightToolBtn1.SelectedIndex = label.ShadowWeight;
            }

			ToolBarButton[] buttons = new ToolBarButton[] { 
										this.chooseLineStyleToolBtn, 
										this.chooseLineWeightToolBtn,
										this.chooseLineColorToolBtn,
                                        this.chooseShadowColorToolBtn,
									};

			foreach (ToolBarButton button in buttons)
			{
                ApplyToolBarButton(button);
			}
		}

		/// <summary>
		/// Copies values rather than swapping objects, so the Border the caller passed to SetBorder
		/// stays the one being edited. A null template changes nothing, but the buttons are still
		/// refreshed.
		/// </summary>
		private void ApplyBorderTemplate(Border label)
		{
			if (label != null && label.Line != null)
			{
				this.labelBorder.Line.Style = label.Line.Style;
				this.labelBorder.Line.Weight = label.Line.Weight;
				this.labelBorder.Line.Color = label.Line.Color;
			}

            if (label != null)
            {
                this.labelBorder.ShadowColor = label.ShadowColor;            
                this.labelBorder.ShadowWeight = label.ShadowWeight;
            }

			RefreshLineStyleSettings();
			// Passing true also repaints the toolbar's child controls.
			this.toolBar1.Invalidate(true);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ToolBarBorderStyle));
			this.toolBar1 = new ChartToolBar();
			this.chooseBorder = new StyleDropDownItem();
			this.toolBarButton11 = new System.Windows.Forms.ToolBarButton();
			this.chooseLineStyleToolBtn = new LineStyleEditor();
			this.toolBarButton13 = new System.Windows.Forms.ToolBarButton();
			this.chooseLineWeightToolBtn = new DashStyleEditor();
			this.toolBarButton14 = new System.Windows.Forms.ToolBarButton();
			this.chooseLineColorToolBtn = new ColorEditor();
            this.toolBarButton16 = new System.Windows.Forms.ToolBarButton();
            this.chooseBorderWeightToolBtn1 = new BorderStyleEditor();
            this.toolBarButton19 = new System.Windows.Forms.ToolBarButton();
            this.chooseShadowColorToolBtn = new ColorEditor();
            this.tb3Sep6 = new System.Windows.Forms.ToolBarButton();
			this.labelStyle = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// toolBar1
			// 
			this.toolBar1.AccessibleDescription = resources.GetString("tbarBorderStyle.AccessibleDescription");
			this.toolBar1.AccessibleName = resources.GetString("tbarBorderStyle.AccessibleName");
			this.toolBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbarBorderStyle.Anchor")));
			this.toolBar1.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("tbarBorderStyle.Appearance")));
			this.toolBar1.AutoSize = ((bool)(resources.GetObject("tbarBorderStyle.AutoSize")));
			this.toolBar1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbarBorderStyle.BackgroundImage")));
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.chooseBorder,
            this.toolBarButton11,
            this.chooseLineStyleToolBtn,
            this.toolBarButton13,
            this.chooseLineWeightToolBtn,
            this.toolBarButton14,
            this.chooseLineColorToolBtn,
            this.toolBarButton16,
            this.chooseBorderWeightToolBtn1,
            this.toolBarButton19,
            this.chooseShadowColorToolBtn,
            this.tb3Sep6});
			this.toolBar1.ButtonSize = ((System.Drawing.Size)(resources.GetObject("tbarBorderStyle.ButtonSize")));
			this.toolBar1.Divider = false;
			this.toolBar1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tbarBorderStyle.Dock")));
			this.toolBar1.DropDownArrows = ((bool)(resources.GetObject("tbarBorderStyle.DropDownArrows")));
			this.toolBar1.Enabled = ((bool)(resources.GetObject("tbarBorderStyle.Enabled")));
			this.toolBar1.Font = ((System.Drawing.Font)(resources.GetObject("tbarBorderStyle.Font")));
			this.toolBar1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tbarBorderStyle.ImeMode")));
			this.toolBar1.Location = ((System.Drawing.Point)(resources.GetObject("tbarBorderStyle.Location")));
			this.toolBar1.Name = "tbarBorderStyle";
			this.toolBar1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tbarBorderStyle.RightToLeft")));
			this.toolBar1.ShowToolTips = ((bool)(resources.GetObject("tbarBorderStyle.ShowToolTips")));
			this.toolBar1.Size = ((System.Drawing.Size)(resources.GetObject("tbarBorderStyle.Size")));
			this.toolBar1.TabIndex = ((int)(resources.GetObject("tbarBorderStyle.TabIndex")));
			this.toolBar1.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("tbarBorderStyle.TextAlign")));
			this.toolBar1.Visible = ((bool)(resources.GetObject("tbarBorderStyle.Visible")));
			this.toolBar1.Wrappable = ((bool)(resources.GetObject("tbarBorderStyle.Wrappable")));
			this.toolBar1.ButtonDropDown += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonDropDown);
			// 
			// chooseBorder
			// 
			this.chooseBorder.Enabled = ((bool)(resources.GetObject("chooseStyle.Enabled")));
			this.chooseBorder.ImageIndex = ((int)(resources.GetObject("chooseStyle.ImageIndex")));
			this.chooseBorder.ValueType = null;
			this.chooseBorder.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.chooseBorder.Text = resources.GetString("chooseStyle.Text");
			this.chooseBorder.ToolTipText = resources.GetString("chooseStyle.ToolTipText");
			this.chooseBorder.Visible = ((bool)(resources.GetObject("chooseStyle.Visible")));
			// 
			// toolBarButton11
			// 
			this.toolBarButton11.Enabled = ((bool)(resources.GetObject("tb3Sep1.Enabled")));
			this.toolBarButton11.ImageIndex = ((int)(resources.GetObject("tb3Sep1.ImageIndex")));
			this.toolBarButton11.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton11.Text = resources.GetString("tb3Sep1.Text");
			this.toolBarButton11.ToolTipText = resources.GetString("tb3Sep1.ToolTipText");
			this.toolBarButton11.Visible = ((bool)(resources.GetObject("tb3Sep1.Visible")));
			// 
			// chooseLineStyleToolBtn
			// 
			this.chooseLineStyleToolBtn.Enabled = ((bool)(resources.GetObject("chooseLineStyleToolBtn1.Enabled")));
			this.chooseLineStyleToolBtn.ImageIndex = ((int)(resources.GetObject("chooseLineStyleToolBtn1.ImageIndex")));
			this.chooseLineStyleToolBtn.LineStyle = DataDynamics.ActiveReports.Chart.Graphics.LineStyle.None;
			this.chooseLineStyleToolBtn.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.chooseLineStyleToolBtn.Text = resources.GetString("chooseLineStyleToolBtn1.Text");
			this.chooseLineStyleToolBtn.ToolTipText = resources.GetString("chooseLineStyleToolBtn1.ToolTipText");
			this.chooseLineStyleToolBtn.Visible = ((bool)(resources.GetObject("chooseLineStyleToolBtn1.Visible")));
			// 
			// toolBarButton13
			// 
			this.toolBarButton13.Enabled = ((bool)(resources.GetObject("tb3Sep2.Enabled")));
			this.toolBarButton13.ImageIndex = ((int)(resources.GetObject("tb3Sep2.ImageIndex")));
			this.toolBarButton13.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton13.Text = resources.GetString("tb3Sep2.Text");
			this.toolBarButton13.ToolTipText = resources.GetString("tb3Sep2.ToolTipText");
			this.toolBarButton13.Visible = ((bool)(resources.GetObject("tb3Sep2.Visible")));
			// 
			// chooseLineWeightToolBtn
			// 
			this.chooseLineWeightToolBtn.Enabled = ((bool)(resources.GetObject("chooseLineWeightToolBtn1.Enabled")));
			this.chooseLineWeightToolBtn.ImageIndex = ((int)(resources.GetObject("chooseLineWeightToolBtn1.ImageIndex")));
			this.chooseLineWeightToolBtn.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.chooseLineWeightToolBtn.Text = resources.GetString("chooseLineWeightToolBtn1.Text");
			this.chooseLineWeightToolBtn.ToolTipText = resources.GetString("chooseLineWeightToolBtn1.ToolTipText");
			this.chooseLineWeightToolBtn.Visible = ((bool)(resources.GetObject("chooseLineWeightToolBtn1.Visible")));
			this.chooseLineWeightToolBtn.LineWidth = 1;
			// 
			// toolBarButton14
			// 
			this.toolBarButton14.Enabled = ((bool)(resources.GetObject("tb3Sep3.Enabled")));
			this.toolBarButton14.ImageIndex = ((int)(resources.GetObject("tb3Sep3.ImageIndex")));
			this.toolBarButton14.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton14.Text = resources.GetString("tb3Sep3.Text");
			this.toolBarButton14.ToolTipText = resources.GetString("tb3Sep3.ToolTipText");
			this.toolBarButton14.Visible = ((bool)(resources.GetObject("tb3Sep3.Visible")));
			// 
			// chooseLineColorToolBtn
			// 
			this.chooseLineColorToolBtn.Enabled = ((bool)(resources.GetObject("chooseColorToolBtn1.Enabled")));
			this.chooseLineColorToolBtn.ImageIndex = ((int)(resources.GetObject("chooseColorToolBtn1.ImageIndex")));
			this.chooseLineColorToolBtn.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.chooseLineColorToolBtn.Text = resources.GetString("chooseColorToolBtn1.Text");
			this.chooseLineColorToolBtn.ToolTipText = resources.GetString("chooseColorToolBtn1.ToolTipText");
			this.chooseLineColorToolBtn.Visible = ((bool)(resources.GetObject("chooseColorToolBtn1.Visible")));
			// 
			// toolBarButton16
			// 
			this.toolBarButton16.Enabled = ((bool)(resources.GetObject("tb3Sep4.Enabled")));
			this.toolBarButton16.ImageIndex = ((int)(resources.GetObject("tb3Sep4.ImageIndex")));
			this.toolBarButton16.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton16.Text = resources.GetString("tb3Sep4.Text");
			this.toolBarButton16.ToolTipText = resources.GetString("tb3Sep4.ToolTipText");
			this.toolBarButton16.Visible = ((bool)(resources.GetObject("tb3Sep4.Visible")));
			// 
			// chooseBorderWeightToolBtn1
			// 
			this.chooseBorderWeightToolBtn1.Enabled = ((bool)(resources.GetObject("chooseShadowWeightToolBtn1.Enabled")));
			this.chooseBorderWeightToolBtn1.ImageIndex = ((int)(resources.GetObject("chooseShadowWeightToolBtn1.ImageIndex")));
			this.chooseBorderWeightToolBtn1.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.chooseBorderWeightToolBtn1.Text = resources.GetString("chooseShadowWeightToolBtn1.Text");
			this.chooseBorderWeightToolBtn1.ToolTipText = resources.GetString("chooseShadowWeightToolBtn1.ToolTipText");
			this.chooseBorderWeightToolBtn1.Visible = ((bool)(resources.GetObject("chooseShadowWeightToolBtn1.Visible")));
			// 
			// toolBarButton19
			// 
			this.toolBarButton19.Enabled = ((bool)(resources.GetObject("tb3Sep5.Enabled")));
			this.toolBarButton19.ImageIndex = ((int)(resources.GetObject("tb3Sep5.ImageIndex")));
			this.toolBarButton19.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton19.Text = resources.GetString("tb3Sep5.Text");
			this.toolBarButton19.ToolTipText = resources.GetString("tb3Sep5.ToolTipText");
			this.toolBarButton19.Visible = ((bool)(resources.GetObject("tb3Sep5.Visible")));
			// 
			// chooseShadowColorToolBtn
			// 
			this.chooseShadowColorToolBtn.Enabled = ((bool)(resources.GetObject("chooseShadowColorToolBtn.Enabled")));
			this.chooseShadowColorToolBtn.ImageIndex = ((int)(resources.GetObject("chooseShadowColorToolBtn.ImageIndex")));
			this.chooseShadowColorToolBtn.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.chooseShadowColorToolBtn.Text = resources.GetString("chooseShadowColorToolBtn.Text");
			this.chooseShadowColorToolBtn.ToolTipText = resources.GetString("chooseShadowColorToolBtn.ToolTipText");
			this.chooseShadowColorToolBtn.Visible = ((bool)(resources.GetObject("chooseShadowColorToolBtn.Visible")));
			// 
			// tb3Sep6
			// 
			this.tb3Sep6.Enabled = ((bool)(resources.GetObject("tb3Sep6.Enabled")));
			this.tb3Sep6.ImageIndex = ((int)(resources.GetObject("tb3Sep6.ImageIndex")));
			this.tb3Sep6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.tb3Sep6.Text = resources.GetString("tb3Sep6.Text");
			this.tb3Sep6.ToolTipText = resources.GetString("tb3Sep6.ToolTipText");
			this.tb3Sep6.Visible = ((bool)(resources.GetObject("tb3Sep6.Visible")));
            // 
            // labelStyle
            // 
            this.labelStyle.AccessibleDescription = resources.GetString("labelStyle.AccessibleDescription");
            this.labelStyle.AccessibleName = resources.GetString("labelStyle.AccessibleName");
            this.labelStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelStyle.Anchor")));
            this.labelStyle.AutoSize = ((bool)(resources.GetObject("labelStyle.AutoSize")));
            this.labelStyle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelStyle.Dock")));
            this.labelStyle.Enabled = ((bool)(resources.GetObject("labelStyle.Enabled")));
            this.labelStyle.Font = ((System.Drawing.Font)(resources.GetObject("labelStyle.Font")));
            this.labelStyle.Image = ((System.Drawing.Image)(resources.GetObject("labelStyle.Image")));
            this.labelStyle.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelStyle.ImageAlign")));
            this.labelStyle.ImageIndex = ((int)(resources.GetObject("labelStyle.ImageIndex")));
            this.labelStyle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelStyle.ImeMode")));
            this.labelStyle.Location = ((System.Drawing.Point)(resources.GetObject("labelStyle.Location")));
            this.labelStyle.Name = "labelStyle";
            this.labelStyle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelStyle.RightToLeft")));
            this.labelStyle.Size = ((System.Drawing.Size)(resources.GetObject("labelStyle.Size")));
            this.labelStyle.TabIndex = ((int)(resources.GetObject("labelStyle.TabIndex")));
            this.labelStyle.Text = resources.GetString("labelStyle.Text");
            this.labelStyle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelStyle.TextAlign")));
            this.labelStyle.Visible = ((bool)(resources.GetObject("labelStyle.Visible")));
			// 
			// ToolBarBorderStyle
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.toolBar1);
            this.Controls.Add(this.labelStyle);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "ToolBarBorderStyle";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);

		}
		#endregion

		#region Events handlers

		/// <summary>
		/// After the hosted dropdown returns, the chosen value is written back. The template button
		/// is skipped because its choice arrives through the valueChanged event. RefreshName runs
		/// on every other dropdown so the template button reflects the edit.
		/// </summary>
		private void toolBar1_ButtonDropDown(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button is HostedToolBarButton)
			{
				(e.Button as HostedToolBarButton).DoDropDown();
				if (e.Button != this.chooseBorder)
				{
					bool changed = ApplyToolBarButton(e.Button);

					this.chooseBorder.RefreshName();
					if (changed)
						this.toolBar1.Invalidate();
				}
			}
		}

		/// <summary>
		/// Fires only for the template dropdown, and a non-Border value reaches ApplyBorderTemplate
		/// as null.
		/// </summary>
		private void chooseBorder_ValueChanged(object sender, object templateObject)
		{
			if (sender == this.chooseBorder)
			{
				ApplyBorderTemplate(templateObject as Border);
			}
		}
		#endregion

        #region Methods

        /// <summary>
        /// Keeps the shadow-weight preview in step with the line and shadow buttons, and writes
        /// into the border unless updating is set. It returns true for the style, line color,
        /// shadow color and line weight buttons. The shadow weight button writes but returns false,
        /// so no repaint follows it.
        /// </summary>
        private bool ApplyToolBarButton(ToolBarButton button)
        {
            bool changed = false;

            if (button == this.chooseLineStyleToolBtn)
            {
                // With no line style, weight and color have no effect, so both buttons are
                // disabled.
                this.chooseLineWeightToolBtn.Enabled = this.chooseLineStyleToolBtn.LineStyle != LineStyle.None;
                this.chooseLineColorToolBtn.Enabled = this.chooseLineStyleToolBtn.LineStyle != LineStyle.None;
                // The weight preview draws its sample lines in the dash pattern of the chosen
                // style.
                this.chooseLineWeightToolBtn.LineDashStyle = this.chooseLineStyleToolBtn.CurrentDashStyle;
                if (!updating)
                {
                    this.labelBorder.Line.Style = chooseLineStyleToolBtn.LineStyle;
                }
                changed = true;
            }
            else if (button == this.chooseLineColorToolBtn)
            {
                // Line color, shadow color and line width also drive how the shadow weight button
                // draws its samples.
                this.chooseBorderWeightToolBtn1.BorderColor = this.chooseLineColorToolBtn.SelectedColor;
                if (!updating)
                {
                    this.labelBorder.Line.Color = this.chooseLineColorToolBtn.SelectedColor;
                }
                changed = true;
            }
            else if (button == this.chooseShadowColorToolBtn)
            {
                this.chooseBorderWeightToolBtn1.ArrowColor = this.chooseShadowColorToolBtn.SelectedColor;
                if (!updating)
                {
                   this.labelBorder.ShadowColor = this.chooseShadowColorToolBtn.SelectedColor;
                }
                changed = true;
            }
            else if (button == this.chooseLineWeightToolBtn)
            {
                this.chooseBorderWeightToolBtn1.BorderWidth = this.chooseLineWeightToolBtn.LineWidth;
                if (!updating)
                {
                    this.labelBorder.Line.Weight = this.chooseLineWeightToolBtn.LineWidth;
                }
                changed = true;
            }
            else if (button == this.chooseBorderWeightToolBtn1)
            {
                if (!updating)
                {
                    this.labelBorder.ShadowWeight = this.chooseBorderWeightToolBtn1.SelectedIndex;
                }
            }
            
            return changed;
        }

        #endregion

        #region Fields

        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Starts as a fresh Border so Value is not null before SetBorder. SetBorder may later set
        /// it to null.
        /// </summary>
        private Border labelBorder = new Border();

        private bool updating = false;
		#endregion
	}
}
