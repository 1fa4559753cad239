/*
 * A WinForms panel for editing a chart marker's shape, size, label alignment and label number
 * format. The constructor fills the three lists once. Assigning Value loads a marker into the
 * controls under the m_isInit guard, and the panel is enabled only when a marker is given. Each
 * control's change or validation handler writes its value straight into the shared m_marker;
 * format changes also call EditorHelpers.RefreshMarkerSize. Errors from applying a format are
 * shown through the ErrorProvider and cleared once the combo validates.
 */
namespace DataDynamics.ActiveReports.Chart.Designer.PropertyEditors
{
	#region Using directives.

	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Resources;

	#endregion

	/// <summary>
	/// Editor control for the shape, size and label settings of a marker.
	/// </summary>
	internal class MarkerEditor : UserControl,IValueEditor
	{
		#region Constructors.
		/// <summary>
		/// Initializes a new instance of <see cref="MarkerEditor"/> class.
		/// </summary>
		public MarkerEditor(): base()
		{
			m_components	= null;
			m_isInit		= false;
			m_marker		= null;

			m_InitializeComponent();

			// Offers every MarkerStyle value, each wrapped so the list shows a localized name
			// while keeping the enum value in Item.
			MarkerStyle[] markers=(MarkerStyle[])Enum.GetValues(typeof(MarkerStyle));
			comboBoxMarkersShape.Items.Clear();
			foreach(MarkerStyle marker in markers)
			{
				comboBoxMarkersShape.Items.Add(new EditorHelpers.LocalizedItem(marker, typeof(MarkerStyle)));
			}
            
			// A fixed set of nine positions in reading order of a 3x3 grid: top row, middle row,
			// then bottom row.
			Alignment[] aligns=new Alignment[]
                               {
                                   Alignment.TopLeft,
                                   Alignment.Top,
                                   Alignment.TopRight,
                                   Alignment.Left,
                                   Alignment.Center,
                                   Alignment.Right,
                                   Alignment.BottomLeft,
                                   Alignment.Bottom,
                                   Alignment.BottomRight
                               };
			comboBoxMarkerAlign.Items.Clear();
			foreach(Alignment align in aligns)
			{
				comboBoxMarkerAlign.Items.Add(new EditorHelpers.LocalizedItem(align, typeof(Alignment)));
			}
            
			fcbLabelFormat.Items.Clear();
			// These are only suggestions; text typed freely into this combo is applied when it
			// validates.
			fcbLabelFormat.Items.AddRange(EditorHelpers.GetNumberFormats());
			// The panel starts disabled until a marker is assigned through Value.
			this.Enabled=false;
		}
		#endregion

		#region Dispose.
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && m_components != null )
			{
				m_components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Fields.
		private DataDynamics.ActiveReports.Chart.Designer.HoverComboBox fcbLabelFormat;
		private System.Windows.Forms.Label labelMarkerSize;
		private DataDynamics.ActiveReports.Chart.Designer.HoverNumericUpDown nudMarkerShapeSize;
		private DataDynamics.ActiveReports.Chart.Designer.HoverComboBox comboBoxMarkersShape;
		private System.Windows.Forms.Label labelMarkerShape;
		private System.Windows.Forms.Label labelMarkerLabelFmt;
		private DataDynamics.ActiveReports.Chart.Designer.HoverComboBox comboBoxMarkerAlign;
		private System.Windows.Forms.Label labelMarkerAlign;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container m_components	= null;
		/// <summary>
		/// Flag initializing.
		/// </summary>
		private bool m_isInit;
		/// <summary>
		/// The marker being edited. Handlers assign into this same object, so edits take effect
		/// without a separate commit step.
		/// </summary>
		Marker m_marker;
		#endregion

		#region Windows Form Designer generated code.
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the content of this method with the code editor.
		/// </summary>
		private void m_InitializeComponent()
		{
			System.Resources.ResourceManager resources = new ResourceManager(typeof(MarkerEditor));
			this.fcbLabelFormat = new DataDynamics.ActiveReports.Chart.Designer.HoverComboBox();
			this.labelMarkerSize = new System.Windows.Forms.Label();
			this.nudMarkerShapeSize = new DataDynamics.ActiveReports.Chart.Designer.HoverNumericUpDown();
			this.comboBoxMarkersShape = new DataDynamics.ActiveReports.Chart.Designer.HoverComboBox();
			this.labelMarkerShape = new System.Windows.Forms.Label();
			this.labelMarkerLabelFmt = new System.Windows.Forms.Label();
			this.comboBoxMarkerAlign = new DataDynamics.ActiveReports.Chart.Designer.HoverComboBox();
			this.labelMarkerAlign = new System.Windows.Forms.Label();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider();
			((System.ComponentModel.ISupportInitialize)(this.nudMarkerShapeSize)).BeginInit();
			this.SuspendLayout();
			// 
			// fcbLabelFormat
			// 
			this.fcbLabelFormat.AccessibleDescription = resources.GetString("fcbLabelFormat.AccessibleDescription");
			this.fcbLabelFormat.AccessibleName = resources.GetString("fcbLabelFormat.AccessibleName");
			this.fcbLabelFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fcbLabelFormat.Anchor")));
			this.fcbLabelFormat.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("fcbLabelFormat.BackgroundImage")));
			this.fcbLabelFormat.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fcbLabelFormat.Dock")));
			this.fcbLabelFormat.Enabled = ((bool)(resources.GetObject("fcbLabelFormat.Enabled")));
			this.errorProvider1.SetError(this.fcbLabelFormat, resources.GetString("fcbLabelFormat.Error"));
			this.fcbLabelFormat.Font = ((System.Drawing.Font)(resources.GetObject("fcbLabelFormat.Font")));
			this.errorProvider1.SetIconAlignment(this.fcbLabelFormat, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("fcbLabelFormat.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.fcbLabelFormat, ((int)(resources.GetObject("fcbLabelFormat.IconPadding"))));
			this.fcbLabelFormat.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fcbLabelFormat.ImeMode")));
			this.fcbLabelFormat.IntegralHeight = ((bool)(resources.GetObject("fcbLabelFormat.IntegralHeight")));
			this.fcbLabelFormat.ItemHeight = ((int)(resources.GetObject("fcbLabelFormat.ItemHeight")));
			this.fcbLabelFormat.Location = ((System.Drawing.Point)(resources.GetObject("fcbLabelFormat.Location")));
			this.fcbLabelFormat.MaxDropDownItems = ((int)(resources.GetObject("fcbLabelFormat.MaxDropDownItems")));
			this.fcbLabelFormat.MaxLength = ((int)(resources.GetObject("fcbLabelFormat.MaxLength")));
			this.fcbLabelFormat.Name = "fcbLabelFormat";
			this.fcbLabelFormat.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fcbLabelFormat.RightToLeft")));
			this.fcbLabelFormat.Size = ((System.Drawing.Size)(resources.GetObject("fcbLabelFormat.Size")));
			this.fcbLabelFormat.TabIndex = ((int)(resources.GetObject("fcbLabelFormat.TabIndex")));
			this.fcbLabelFormat.Text = resources.GetString("fcbLabelFormat.Text");
			this.fcbLabelFormat.Visible = ((bool)(resources.GetObject("fcbLabelFormat.Visible")));
			this.fcbLabelFormat.Validating += new System.ComponentModel.CancelEventHandler(this.fcbLabelFormat_Validating);
			this.fcbLabelFormat.Validated += new System.EventHandler(this.fcbLabelFormat_Validated);
			this.fcbLabelFormat.SelectedIndexChanged += new System.EventHandler(this.fcbLabelFormat_SelectedIndexChanged);
			// 
			// labelMarkerSize
			// 
			this.labelMarkerSize.AccessibleDescription = resources.GetString("labelMarkerSize.AccessibleDescription");
			this.labelMarkerSize.AccessibleName = resources.GetString("labelMarkerSize.AccessibleName");
			this.labelMarkerSize.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelMarkerSize.Anchor")));
			this.labelMarkerSize.AutoSize = ((bool)(resources.GetObject("labelMarkerSize.AutoSize")));
			this.labelMarkerSize.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelMarkerSize.Dock")));
			this.labelMarkerSize.Enabled = ((bool)(resources.GetObject("labelMarkerSize.Enabled")));
			this.errorProvider1.SetError(this.labelMarkerSize, resources.GetString("labelMarkerSize.Error"));
			this.labelMarkerSize.Font = ((System.Drawing.Font)(resources.GetObject("labelMarkerSize.Font")));
			this.errorProvider1.SetIconAlignment(this.labelMarkerSize, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelMarkerSize.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.labelMarkerSize, ((int)(resources.GetObject("labelMarkerSize.IconPadding"))));
			this.labelMarkerSize.Image = ((System.Drawing.Image)(resources.GetObject("labelMarkerSize.Image")));
			this.labelMarkerSize.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelMarkerSize.ImageAlign")));
			this.labelMarkerSize.ImageIndex = ((int)(resources.GetObject("labelMarkerSize.ImageIndex")));
			this.labelMarkerSize.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelMarkerSize.ImeMode")));
			this.labelMarkerSize.Location = ((System.Drawing.Point)(resources.GetObject("labelMarkerSize.Location")));
			this.labelMarkerSize.Name = "labelMarkerSize";
			this.labelMarkerSize.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelMarkerSize.RightToLeft")));
			this.labelMarkerSize.Size = ((System.Drawing.Size)(resources.GetObject("labelMarkerSize.Size")));
			this.labelMarkerSize.TabIndex = ((int)(resources.GetObject("labelMarkerSize.TabIndex")));
			this.labelMarkerSize.Text = resources.GetString("labelMarkerSize.Text");
			this.labelMarkerSize.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelMarkerSize.TextAlign")));
			this.labelMarkerSize.Visible = ((bool)(resources.GetObject("labelMarkerSize.Visible")));
			// 
			// nudMarkerShapeSize
			// 
			this.nudMarkerShapeSize.AccessibleDescription = resources.GetString("nudMarkerShapeSize.AccessibleDescription");
			this.nudMarkerShapeSize.AccessibleName = resources.GetString("nudMarkerShapeSize.AccessibleName");
			this.nudMarkerShapeSize.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudMarkerShapeSize.Anchor")));
			this.nudMarkerShapeSize.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudMarkerShapeSize.Dock")));
			this.nudMarkerShapeSize.Enabled = ((bool)(resources.GetObject("nudMarkerShapeSize.Enabled")));
			this.errorProvider1.SetError(this.nudMarkerShapeSize, resources.GetString("nudMarkerShapeSize.Error"));
			this.nudMarkerShapeSize.Font = ((System.Drawing.Font)(resources.GetObject("nudMarkerShapeSize.Font")));
			this.errorProvider1.SetIconAlignment(this.nudMarkerShapeSize, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudMarkerShapeSize.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.nudMarkerShapeSize, ((int)(resources.GetObject("nudMarkerShapeSize.IconPadding"))));
			this.nudMarkerShapeSize.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudMarkerShapeSize.ImeMode")));
			this.nudMarkerShapeSize.Location = ((System.Drawing.Point)(resources.GetObject("nudMarkerShapeSize.Location")));
			this.nudMarkerShapeSize.Name = "nudMarkerShapeSize";
			this.nudMarkerShapeSize.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudMarkerShapeSize.RightToLeft")));
			this.nudMarkerShapeSize.Size = ((System.Drawing.Size)(resources.GetObject("nudMarkerShapeSize.Size")));
			this.nudMarkerShapeSize.TabIndex = ((int)(resources.GetObject("nudMarkerShapeSize.TabIndex")));
			this.nudMarkerShapeSize.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudMarkerShapeSize.TextAlign")));
			this.nudMarkerShapeSize.ThousandsSeparator = ((bool)(resources.GetObject("nudMarkerShapeSize.ThousandsSeparator")));
			this.nudMarkerShapeSize.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudMarkerShapeSize.UpDownAlign")));
			this.nudMarkerShapeSize.Visible = ((bool)(resources.GetObject("nudMarkerShapeSize.Visible")));
			this.nudMarkerShapeSize.Validated += new System.EventHandler(this.nudMarkerShapeSize_Validated);
			this.nudMarkerShapeSize.ValueChanged += new System.EventHandler(this.nudMarkerShapeSize_Validated);
			// 
			// comboBoxMarkersShape
			// 
			this.comboBoxMarkersShape.AccessibleDescription = resources.GetString("comboBoxMarkersShape.AccessibleDescription");
			this.comboBoxMarkersShape.AccessibleName = resources.GetString("comboBoxMarkersShape.AccessibleName");
			this.comboBoxMarkersShape.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxMarkersShape.Anchor")));
			this.comboBoxMarkersShape.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxMarkersShape.BackgroundImage")));
			this.comboBoxMarkersShape.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxMarkersShape.Dock")));
			this.comboBoxMarkersShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxMarkersShape.Enabled = ((bool)(resources.GetObject("comboBoxMarkersShape.Enabled")));
			this.errorProvider1.SetError(this.comboBoxMarkersShape, resources.GetString("comboBoxMarkersShape.Error"));
			this.comboBoxMarkersShape.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxMarkersShape.Font")));
			this.errorProvider1.SetIconAlignment(this.comboBoxMarkersShape, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxMarkersShape.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.comboBoxMarkersShape, ((int)(resources.GetObject("comboBoxMarkersShape.IconPadding"))));
			this.comboBoxMarkersShape.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxMarkersShape.ImeMode")));
			this.comboBoxMarkersShape.IntegralHeight = ((bool)(resources.GetObject("comboBoxMarkersShape.IntegralHeight")));
			this.comboBoxMarkersShape.ItemHeight = ((int)(resources.GetObject("comboBoxMarkersShape.ItemHeight")));
			this.comboBoxMarkersShape.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxMarkersShape.Location")));
			this.comboBoxMarkersShape.MaxDropDownItems = ((int)(resources.GetObject("comboBoxMarkersShape.MaxDropDownItems")));
			this.comboBoxMarkersShape.MaxLength = ((int)(resources.GetObject("comboBoxMarkersShape.MaxLength")));
			this.comboBoxMarkersShape.Name = "comboBoxMarkersShape";
			this.comboBoxMarkersShape.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxMarkersShape.RightToLeft")));
			this.comboBoxMarkersShape.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxMarkersShape.Size")));
			this.comboBoxMarkersShape.TabIndex = ((int)(resources.GetObject("comboBoxMarkersShape.TabIndex")));
			this.comboBoxMarkersShape.Text = resources.GetString("comboBoxMarkersShape.Text");
			this.comboBoxMarkersShape.Visible = ((bool)(resources.GetObject("comboBoxMarkersShape.Visible")));
			this.comboBoxMarkersShape.SelectedIndexChanged += new System.EventHandler(this.comboBoxMarkersShape_SelectedIndexChanged);
			// 
			// labelMarkerShape
			// 
			this.labelMarkerShape.AccessibleDescription = resources.GetString("labelMarkerShape.AccessibleDescription");
			this.labelMarkerShape.AccessibleName = resources.GetString("labelMarkerShape.AccessibleName");
			this.labelMarkerShape.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelMarkerShape.Anchor")));
			this.labelMarkerShape.AutoSize = ((bool)(resources.GetObject("labelMarkerShape.AutoSize")));
			this.labelMarkerShape.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelMarkerShape.Dock")));
			this.labelMarkerShape.Enabled = ((bool)(resources.GetObject("labelMarkerShape.Enabled")));
			this.errorProvider1.SetError(this.labelMarkerShape, resources.GetString("labelMarkerShape.Error"));
			this.labelMarkerShape.Font = ((System.Drawing.Font)(resources.GetObject("labelMarkerShape.Font")));
			this.errorProvider1.SetIconAlignment(this.labelMarkerShape, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelMarkerShape.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.labelMarkerShape, ((int)(resources.GetObject("labelMarkerShape.IconPadding"))));
			this.labelMarkerShape.Image = ((System.Drawing.Image)(resources.GetObject("labelMarkerShape.Image")));
			this.labelMarkerShape.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelMarkerShape.ImageAlign")));
			this.labelMarkerShape.ImageIndex = ((int)(resources.GetObject("labelMarkerShape.ImageIndex")));
			this.labelMarkerShape.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelMarkerShape.ImeMode")));
			this.labelMarkerShape.Location = ((System.Drawing.Point)(resources.GetObject("labelMarkerShape.Location")));
			this.labelMarkerShape.Name = "labelMarkerShape";
			this.labelMarkerShape.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelMarkerShape.RightToLeft")));
			this.labelMarkerShape.Size = ((System.Drawing.Size)(resources.GetObject("labelMarkerShape.Size")));
			this.labelMarkerShape.TabIndex = ((int)(resources.GetObject("labelMarkerShape.TabIndex")));
			this.labelMarkerShape.Text = resources.GetString("labelMarkerShape.Text");
			this.labelMarkerShape.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelMarkerShape.TextAlign")));
			this.labelMarkerShape.Visible = ((bool)(resources.GetObject("labelMarkerShape.Visible")));
			// 
			// labelMarkerLabelFmt
			// 
			this.labelMarkerLabelFmt.AccessibleDescription = resources.GetString("labelMarkerLabelFmt.AccessibleDescription");
			this.labelMarkerLabelFmt.AccessibleName = resources.GetString("labelMarkerLabelFmt.AccessibleName");
			this.labelMarkerLabelFmt.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelMarkerLabelFmt.Anchor")));
			this.labelMarkerLabelFmt.AutoSize = ((bool)(resources.GetObject("labelMarkerLabelFmt.AutoSize")));
			this.labelMarkerLabelFmt.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelMarkerLabelFmt.Dock")));
			this.labelMarkerLabelFmt.Enabled = ((bool)(resources.GetObject("labelMarkerLabelFmt.Enabled")));
			this.errorProvider1.SetError(this.labelMarkerLabelFmt, resources.GetString("labelMarkerLabelFmt.Error"));
			this.labelMarkerLabelFmt.Font = ((System.Drawing.Font)(resources.GetObject("labelMarkerLabelFmt.Font")));
			this.errorProvider1.SetIconAlignment(this.labelMarkerLabelFmt, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelMarkerLabelFmt.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.labelMarkerLabelFmt, ((int)(resources.GetObject("labelMarkerLabelFmt.IconPadding"))));
			this.labelMarkerLabelFmt.Image = ((System.Drawing.Image)(resources.GetObject("labelMarkerLabelFmt.Image")));
			this.labelMarkerLabelFmt.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelMarkerLabelFmt.ImageAlign")));
			this.labelMarkerLabelFmt.ImageIndex = ((int)(resources.GetObject("labelMarkerLabelFmt.ImageIndex")));
			this.labelMarkerLabelFmt.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelMarkerLabelFmt.ImeMode")));
			this.labelMarkerLabelFmt.Location = ((System.Drawing.Point)(resources.GetObject("labelMarkerLabelFmt.Location")));
			this.labelMarkerLabelFmt.Name = "labelMarkerLabelFmt";
			this.labelMarkerLabelFmt.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelMarkerLabelFmt.RightToLeft")));
			this.labelMarkerLabelFmt.Size = ((System.Drawing.Size)(resources.GetObject("labelMarkerLabelFmt.Size")));
			this.labelMarkerLabelFmt.TabIndex = ((int)(resources.GetObject("labelMarkerLabelFmt.TabIndex")));
			this.labelMarkerLabelFmt.Text = resources.GetString("labelMarkerLabelFmt.Text");
			this.labelMarkerLabelFmt.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelMarkerLabelFmt.TextAlign")));
			this.labelMarkerLabelFmt.Visible = ((bool)(resources.GetObject("labelMarkerLabelFmt.Visible")));
			// 
			// comboBoxMarkerAlign
			// 
			this.comboBoxMarkerAlign.AccessibleDescription = resources.GetString("comboBoxMarkerAlign.AccessibleDescription");
			this.comboBoxMarkerAlign.AccessibleName = resources.GetString("comboBoxMarkerAlign.AccessibleName");
			this.comboBoxMarkerAlign.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxMarkerAlign.Anchor")));
			this.comboBoxMarkerAlign.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxMarkerAlign.BackgroundImage")));
			this.comboBoxMarkerAlign.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxMarkerAlign.Dock")));
			this.comboBoxMarkerAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxMarkerAlign.Enabled = ((bool)(resources.GetObject("comboBoxMarkerAlign.Enabled")));
			this.errorProvider1.SetError(this.comboBoxMarkerAlign, resources.GetString("comboBoxMarkerAlign.Error"));
			this.comboBoxMarkerAlign.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxMarkerAlign.Font")));
			this.errorProvider1.SetIconAlignment(this.comboBoxMarkerAlign, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxMarkerAlign.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.comboBoxMarkerAlign, ((int)(resources.GetObject("comboBoxMarkerAlign.IconPadding"))));
			this.comboBoxMarkerAlign.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxMarkerAlign.ImeMode")));
			this.comboBoxMarkerAlign.IntegralHeight = ((bool)(resources.GetObject("comboBoxMarkerAlign.IntegralHeight")));
			this.comboBoxMarkerAlign.ItemHeight = ((int)(resources.GetObject("comboBoxMarkerAlign.ItemHeight")));
			this.comboBoxMarkerAlign.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxMarkerAlign.Location")));
			this.comboBoxMarkerAlign.MaxDropDownItems = ((int)(resources.GetObject("comboBoxMarkerAlign.MaxDropDownItems")));
			this.comboBoxMarkerAlign.MaxLength = ((int)(resources.GetObject("comboBoxMarkerAlign.MaxLength")));
			this.comboBoxMarkerAlign.Name = "comboBoxMarkerAlign";
			this.comboBoxMarkerAlign.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxMarkerAlign.RightToLeft")));
			this.comboBoxMarkerAlign.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxMarkerAlign.Size")));
			this.comboBoxMarkerAlign.TabIndex = ((int)(resources.GetObject("comboBoxMarkerAlign.TabIndex")));
			this.comboBoxMarkerAlign.Text = resources.GetString("comboBoxMarkerAlign.Text");
			this.comboBoxMarkerAlign.Visible = ((bool)(resources.GetObject("comboBoxMarkerAlign.Visible")));
			this.comboBoxMarkerAlign.SelectedIndexChanged += new System.EventHandler(this.comboBoxMarkerAlign_SelectedIndexChanged);
			// 
			// labelMarkerAlign
			// 
			this.labelMarkerAlign.AccessibleDescription = resources.GetString("labelMarkerAlign.AccessibleDescription");
			this.labelMarkerAlign.AccessibleName = resources.GetString("labelMarkerAlign.AccessibleName");
			this.labelMarkerAlign.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelMarkerAlign.Anchor")));
			this.labelMarkerAlign.AutoSize = ((bool)(resources.GetObject("labelMarkerAlign.AutoSize")));
			this.labelMarkerAlign.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelMarkerAlign.Dock")));
			this.labelMarkerAlign.Enabled = ((bool)(resources.GetObject("labelMarkerAlign.Enabled")));
			this.errorProvider1.SetError(this.labelMarkerAlign, resources.GetString("labelMarkerAlign.Error"));
			this.labelMarkerAlign.Font = ((System.Drawing.Font)(resources.GetObject("labelMarkerAlign.Font")));
			this.errorProvider1.SetIconAlignment(this.labelMarkerAlign, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelMarkerAlign.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.labelMarkerAlign, ((int)(resources.GetObject("labelMarkerAlign.IconPadding"))));
			this.labelMarkerAlign.Image = ((System.Drawing.Image)(resources.GetObject("labelMarkerAlign.Image")));
			this.labelMarkerAlign.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelMarkerAlign.ImageAlign")));
			this.labelMarkerAlign.ImageIndex = ((int)(resources.GetObject("labelMarkerAlign.ImageIndex")));
			this.labelMarkerAlign.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelMarkerAlign.ImeMode")));
			this.labelMarkerAlign.Location = ((System.Drawing.Point)(resources.GetObject("labelMarkerAlign.Location")));
			this.labelMarkerAlign.Name = "labelMarkerAlign";
			this.labelMarkerAlign.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelMarkerAlign.RightToLeft")));
			this.labelMarkerAlign.Size = ((System.Drawing.Size)(resources.GetObject("labelMarkerAlign.Size")));
			this.labelMarkerAlign.TabIndex = ((int)(resources.GetObject("labelMarkerAlign.TabIndex")));
			this.labelMarkerAlign.Text = resources.GetString("labelMarkerAlign.Text");
			this.labelMarkerAlign.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelMarkerAlign.TextAlign")));
			this.labelMarkerAlign.Visible = ((bool)(resources.GetObject("labelMarkerAlign.Visible")));
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			this.errorProvider1.Icon = ((System.Drawing.Icon)(resources.GetObject("errorProvider1.Icon")));
			// 
			// MarkerEditor
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.fcbLabelFormat);
			this.Controls.Add(this.labelMarkerLabelFmt);
			this.Controls.Add(this.labelMarkerSize);
			this.Controls.Add(this.comboBoxMarkersShape);
			this.Controls.Add(this.labelMarkerShape);
			this.Controls.Add(this.nudMarkerShapeSize);
			this.Controls.Add(this.comboBoxMarkerAlign);
			this.Controls.Add(this.labelMarkerAlign);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.errorProvider1.SetError(this, resources.GetString("$this.Error"));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.errorProvider1.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "MarkerEditor";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			((System.ComponentModel.ISupportInitialize)(this.nudMarkerShapeSize)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		#region UI event handlers.
		private void comboBoxMarkerAlign_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Skips writes while SetMarkerData is setting the selection in code.
			if(m_isInit) return;
			// The cast holds because the constructor puts only LocalizedItem entries in this list.
			EditorHelpers.LocalizedItem item=(EditorHelpers.LocalizedItem)comboBoxMarkerAlign.SelectedItem;
			m_marker.Label.Alignment=(Alignment)item.Item;
		}

		private void nudMarkerShapeSize_Validated(object sender, System.EventArgs e)
		{
			// (as in fcbLabelFormat_Validating: Mono validates the disabled panel too)
			if(m_isInit || m_marker == null) return;
			// This handler is wired to both Validated and ValueChanged, so each spin step is
			// written immediately. The (int) cast truncates, so 4.7 would become 4.
			m_marker.Size=(int)nudMarkerShapeSize.Value;			
		}

		private void comboBoxMarkersShape_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(m_isInit) return;
			EditorHelpers.LocalizedItem item=(EditorHelpers.LocalizedItem)comboBoxMarkersShape.SelectedItem;
			m_marker.Style=(MarkerStyle)item.Item;
		}

		private void fcbLabelFormat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(m_isInit) return;
			try
			{
				// Uses the selected item's string as the format, then lets EditorHelpers update
				// the marker for it.
				m_marker.Label.Format=fcbLabelFormat.SelectedItem.ToString();
				EditorHelpers.RefreshMarkerSize(m_marker);
			}
			catch (Exception ex)
			{
				// A rejected format is shown as an error icon on the combo instead of being
				// thrown.
				errorProvider1.SetError(sender as System.Windows.Forms.Control,ex.Message);
			}

		}
		private void fcbLabelFormat_Validating(object sender, CancelEventArgs e)
		{
			// Without a marker the panel is disabled; Mono's Form.Close still validates it.
			if(m_isInit || m_marker == null) return;
			try
			{
				// Reads Text rather than SelectedItem so that typed formats are applied too.
				m_marker.Label.Format=fcbLabelFormat.Text;
				EditorHelpers.RefreshMarkerSize(m_marker);
			}
			catch (Exception ex)
			{
				errorProvider1.SetError(sender as System.Windows.Forms.Control,ex.Message);
				// Cancelling keeps focus in the combo, and Validated, which clears the icon, runs
				// only after a format is accepted.
				e.Cancel = true;
			}
		}
		private void fcbLabelFormat_Validated(object sender, System.EventArgs e)
		{
			errorProvider1.SetError(sender as System.Windows.Forms.Control,string.Empty);
		}

		#endregion

		#region IValueEditor Members
		public object Value
		{
			get
			{
				return m_marker;
			}
			set
			{
				// Any value that is not a Marker becomes null, which clears the controls and
				// disables the panel.
				SetMarkerData(value as Marker);
			}
		}

		#endregion

		private void SetMarkerData(Marker markerData)
		{
			// Raised before any control changes, so the change handlers return without touching
			// m_marker, which may be null here.
			m_isInit=true;
			m_marker = markerData;
			if(markerData != null)
			{
				comboBoxMarkerAlign.SelectedItem = new EditorHelpers.LocalizedItem(m_marker.Label.Alignment,typeof(Alignment));
				comboBoxMarkersShape.SelectedItem = new EditorHelpers.LocalizedItem(m_marker.Style,typeof(MarkerStyle));
				// The size must lie within the control's Minimum and Maximum, or NumericUpDown
				// throws.
				nudMarkerShapeSize.Value = (decimal)m_marker.Size;
				fcbLabelFormat.Text=m_marker.Label.Format;
			}
			else
			{
				comboBoxMarkerAlign.Text = comboBoxMarkersShape.Text = fcbLabelFormat.Text = string.Empty; 
				nudMarkerShapeSize.Value = 0;
			}
			Enabled=(markerData!=null);
			// Cleared last so that later user edits reach the marker again.
			m_isInit = false;
		}
	} //class
}//namespace
