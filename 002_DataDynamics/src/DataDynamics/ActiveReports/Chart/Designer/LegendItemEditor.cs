/*
 * Edits a single chart legend item in a designer panel. OnSelectionChange passes the selected
 * object to OnSelectedLegendItemChange, which loads the item's name, text, marker, backdrop, line
 * and border line into the controls. Name and text edits are written back when their text boxes
 * validate, and the item is then handed to the collection editor's ReplaceItem. A marker change is
 * written to the item directly. The Editor setter must run before a validated edit, because those
 * handlers call m_editorForm.
 */
namespace DataDynamics.ActiveReports.Chart.Designer
{
	using Line = DataDynamics.ActiveReports.Chart.Graphics.Line;
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Data;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for LegendItemEditor.
	/// </summary>
	internal class LegendItemEditor : System.Windows.Forms.UserControl, IDesignerEditor
	{
		private DataDynamics.ActiveReports.Chart.Designer.ToolBarLineStyle toolBarCustomItemBorder;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label9;
		private DataDynamics.ActiveReports.Chart.Designer.ToolBarFillStyle toolBarFillStyleLegendItem;
		private DataDynamics.ActiveReports.Chart.Designer.ToolBarLineStyle toolBarLineStyleLegendItem;
		private System.Windows.Forms.Label label8;
		private DataDynamics.ActiveReports.Chart.Designer.HoverComboBox comboBoxLegendItemShapeStyle;
		private System.Windows.Forms.Label labelLegentItemText;
		private DataDynamics.ActiveReports.Chart.Designer.HoverTextBox textBoxLegendItemText;
		private DataDynamics.ActiveReports.Chart.Designer.HoverTextBox textBoxLegendItemName;
		private System.Windows.Forms.Label labelLegendItemName;
		private System.Windows.Forms.Label label10;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The item shown in the controls. When it is null, the whole panel is disabled.
		/// </summary>
		private LegendItem m_selectedItem = null;
		private CollectionEditor m_editorForm = null;
		/// <summary>
		/// True only while OnSelectedLegendItemChange fills the controls. The change handlers
		/// return early while it is set, so loading values does not write them back to the item.
		/// </summary>
		private bool m_updating = false;

		public LegendItemEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Leaves the combo holding only the four markers listed below, whatever
			// InitializeComponent added.
			comboBoxLegendItemShapeStyle.Items.Clear();
			foreach( StdLegendMarker marker in new StdLegendMarker[] {
				StdLegendMarker.None,
				StdLegendMarker.Area,
				StdLegendMarker.Bar,
				StdLegendMarker.Line } )
			{
				comboBoxLegendItemShapeStyle.Items.Add( new EditorHelpers.LocalizedItem( marker, typeof( StdLegendMarker ) ) );
			}
		}
		#region IDesignerEditor Members
		public ChartDesignerForm Form
		{
			set
			{
				// nothing to do
			}
		}

		public SharpGraph Chart
		{
			set
			{
				// nothing to do
			}
		}	

		/// <summary>
		/// Kept for ReplaceItem calls. The Form and Chart setters discard their values.
		/// </summary>
		public CollectionEditor Editor
		{
			set
			{
				m_editorForm = value;
			}
		}

		public void OnCollectionChange( CollectionChangeKind type )
		{
			// nothing to do
		}

		public bool ActivateItem( ArrayList parentCollection )
		{
			return false;
		}

		/// <summary>
		/// An object that is not a LegendItem becomes null through as. That disables the panel,
		/// unless nothing was selected before.
		/// </summary>
		public void OnSelectionChange( Object selectedItem )
		{
			OnSelectedLegendItemChange( selectedItem as LegendItem );
		}

		public void OnItemAddEvent( out Object newItem )
		{
			newItem = null;
		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LegendItemEditor));
			this.toolBarCustomItemBorder = new DataDynamics.ActiveReports.Chart.Designer.ToolBarLineStyle();
			this.label7 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.toolBarFillStyleLegendItem = new DataDynamics.ActiveReports.Chart.Designer.ToolBarFillStyle();
			this.toolBarLineStyleLegendItem = new DataDynamics.ActiveReports.Chart.Designer.ToolBarLineStyle();
			this.label8 = new System.Windows.Forms.Label();
			this.comboBoxLegendItemShapeStyle = new DataDynamics.ActiveReports.Chart.Designer.HoverComboBox();
			this.labelLegentItemText = new System.Windows.Forms.Label();
			this.textBoxLegendItemText = new DataDynamics.ActiveReports.Chart.Designer.HoverTextBox();
			this.textBoxLegendItemName = new DataDynamics.ActiveReports.Chart.Designer.HoverTextBox();
			this.labelLegendItemName = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// toolBarCustomItemBorder
			// 
			this.toolBarCustomItemBorder.AccessibleDescription = ((string)(resources.GetObject("toolBarCustomItemBorder.AccessibleDescription")));
			this.toolBarCustomItemBorder.AccessibleName = ((string)(resources.GetObject("toolBarCustomItemBorder.AccessibleName")));
			this.toolBarCustomItemBorder.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBarCustomItemBorder.Anchor")));
			this.toolBarCustomItemBorder.AutoScroll = ((bool)(resources.GetObject("toolBarCustomItemBorder.AutoScroll")));
			this.toolBarCustomItemBorder.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("toolBarCustomItemBorder.AutoScrollMargin")));
			this.toolBarCustomItemBorder.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("toolBarCustomItemBorder.AutoScrollMinSize")));
			this.toolBarCustomItemBorder.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarCustomItemBorder.BackgroundImage")));
			this.toolBarCustomItemBorder.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBarCustomItemBorder.Dock")));
			this.toolBarCustomItemBorder.Enabled = ((bool)(resources.GetObject("toolBarCustomItemBorder.Enabled")));
			this.toolBarCustomItemBorder.Font = ((System.Drawing.Font)(resources.GetObject("toolBarCustomItemBorder.Font")));
			this.toolBarCustomItemBorder.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBarCustomItemBorder.ImeMode")));
			this.toolBarCustomItemBorder.IsColorPicker = true;
			this.toolBarCustomItemBorder.Location = ((System.Drawing.Point)(resources.GetObject("toolBarCustomItemBorder.Location")));
			this.toolBarCustomItemBorder.Name = "toolBarCustomItemBorder";
			this.toolBarCustomItemBorder.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBarCustomItemBorder.RightToLeft")));
			this.toolBarCustomItemBorder.Size = ((System.Drawing.Size)(resources.GetObject("toolBarCustomItemBorder.Size")));
			this.toolBarCustomItemBorder.TabIndex = ((int)(resources.GetObject("toolBarCustomItemBorder.TabIndex")));
			this.toolBarCustomItemBorder.Visible = ((bool)(resources.GetObject("toolBarCustomItemBorder.Visible")));
			// 
			// label7
			// 
			this.label7.AccessibleDescription = ((string)(resources.GetObject("label7.AccessibleDescription")));
			this.label7.AccessibleName = ((string)(resources.GetObject("label7.AccessibleName")));
			this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label7.Anchor")));
			this.label7.AutoSize = ((bool)(resources.GetObject("label7.AutoSize")));
			this.label7.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label7.Dock")));
			this.label7.Enabled = ((bool)(resources.GetObject("label7.Enabled")));
			this.label7.Font = ((System.Drawing.Font)(resources.GetObject("label7.Font")));
			this.label7.Image = ((System.Drawing.Image)(resources.GetObject("label7.Image")));
			this.label7.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label7.ImageAlign")));
			this.label7.ImageIndex = ((int)(resources.GetObject("label7.ImageIndex")));
			this.label7.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label7.ImeMode")));
			this.label7.Location = ((System.Drawing.Point)(resources.GetObject("label7.Location")));
			this.label7.Name = "label7";
			this.label7.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label7.RightToLeft")));
			this.label7.Size = ((System.Drawing.Size)(resources.GetObject("label7.Size")));
			this.label7.TabIndex = ((int)(resources.GetObject("label7.TabIndex")));
			this.label7.Text = resources.GetString("label7.Text");
			this.label7.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label7.TextAlign")));
			this.label7.Visible = ((bool)(resources.GetObject("label7.Visible")));
			// 
			// label9
			// 
			this.label9.AccessibleDescription = ((string)(resources.GetObject("label9.AccessibleDescription")));
			this.label9.AccessibleName = ((string)(resources.GetObject("label9.AccessibleName")));
			this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label9.Anchor")));
			this.label9.AutoSize = ((bool)(resources.GetObject("label9.AutoSize")));
			this.label9.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label9.Dock")));
			this.label9.Enabled = ((bool)(resources.GetObject("label9.Enabled")));
			this.label9.Font = ((System.Drawing.Font)(resources.GetObject("label9.Font")));
			this.label9.Image = ((System.Drawing.Image)(resources.GetObject("label9.Image")));
			this.label9.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label9.ImageAlign")));
			this.label9.ImageIndex = ((int)(resources.GetObject("label9.ImageIndex")));
			this.label9.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label9.ImeMode")));
			this.label9.Location = ((System.Drawing.Point)(resources.GetObject("label9.Location")));
			this.label9.Name = "label9";
			this.label9.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label9.RightToLeft")));
			this.label9.Size = ((System.Drawing.Size)(resources.GetObject("label9.Size")));
			this.label9.TabIndex = ((int)(resources.GetObject("label9.TabIndex")));
			this.label9.Text = resources.GetString("label9.Text");
			this.label9.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label9.TextAlign")));
			this.label9.Visible = ((bool)(resources.GetObject("label9.Visible")));
			// 
			// toolBarFillStyleLegendItem
			// 
			this.toolBarFillStyleLegendItem.AccessibleDescription = ((string)(resources.GetObject("toolBarFillStyleLegendItem.AccessibleDescription")));
			this.toolBarFillStyleLegendItem.AccessibleName = ((string)(resources.GetObject("toolBarFillStyleLegendItem.AccessibleName")));
			this.toolBarFillStyleLegendItem.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBarFillStyleLegendItem.Anchor")));
			this.toolBarFillStyleLegendItem.AutoScroll = ((bool)(resources.GetObject("toolBarFillStyleLegendItem.AutoScroll")));
			this.toolBarFillStyleLegendItem.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("toolBarFillStyleLegendItem.AutoScrollMargin")));
			this.toolBarFillStyleLegendItem.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("toolBarFillStyleLegendItem.AutoScrollMinSize")));
			this.toolBarFillStyleLegendItem.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarFillStyleLegendItem.BackgroundImage")));
			this.toolBarFillStyleLegendItem.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBarFillStyleLegendItem.Dock")));
			this.toolBarFillStyleLegendItem.Enabled = ((bool)(resources.GetObject("toolBarFillStyleLegendItem.Enabled")));
			this.toolBarFillStyleLegendItem.Font = ((System.Drawing.Font)(resources.GetObject("toolBarFillStyleLegendItem.Font")));
			this.toolBarFillStyleLegendItem.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBarFillStyleLegendItem.ImeMode")));
			this.toolBarFillStyleLegendItem.StyleChooserVisible = true;
			this.toolBarFillStyleLegendItem.Location = ((System.Drawing.Point)(resources.GetObject("toolBarFillStyleLegendItem.Location")));
			this.toolBarFillStyleLegendItem.Name = "toolBarFillStyleLegendItem";
			this.toolBarFillStyleLegendItem.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBarFillStyleLegendItem.RightToLeft")));
			this.toolBarFillStyleLegendItem.Size = ((System.Drawing.Size)(resources.GetObject("toolBarFillStyleLegendItem.Size")));
			this.toolBarFillStyleLegendItem.TabIndex = ((int)(resources.GetObject("toolBarFillStyleLegendItem.TabIndex")));
			this.toolBarFillStyleLegendItem.Visible = ((bool)(resources.GetObject("toolBarFillStyleLegendItem.Visible")));
			// 
			// toolBarLineStyleLegendItem
			// 
			this.toolBarLineStyleLegendItem.AccessibleDescription = ((string)(resources.GetObject("toolBarLineStyleLegendItem.AccessibleDescription")));
			this.toolBarLineStyleLegendItem.AccessibleName = ((string)(resources.GetObject("toolBarLineStyleLegendItem.AccessibleName")));
			this.toolBarLineStyleLegendItem.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBarLineStyleLegendItem.Anchor")));
			this.toolBarLineStyleLegendItem.AutoScroll = ((bool)(resources.GetObject("toolBarLineStyleLegendItem.AutoScroll")));
			this.toolBarLineStyleLegendItem.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("toolBarLineStyleLegendItem.AutoScrollMargin")));
			this.toolBarLineStyleLegendItem.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("toolBarLineStyleLegendItem.AutoScrollMinSize")));
			this.toolBarLineStyleLegendItem.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarLineStyleLegendItem.BackgroundImage")));
			this.toolBarLineStyleLegendItem.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBarLineStyleLegendItem.Dock")));
			this.toolBarLineStyleLegendItem.Enabled = ((bool)(resources.GetObject("toolBarLineStyleLegendItem.Enabled")));
			this.toolBarLineStyleLegendItem.Font = ((System.Drawing.Font)(resources.GetObject("toolBarLineStyleLegendItem.Font")));
			this.toolBarLineStyleLegendItem.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBarLineStyleLegendItem.ImeMode")));
			this.toolBarLineStyleLegendItem.IsColorPicker = true;
			this.toolBarLineStyleLegendItem.Location = ((System.Drawing.Point)(resources.GetObject("toolBarLineStyleLegendItem.Location")));
			this.toolBarLineStyleLegendItem.Name = "toolBarLineStyleLegendItem";
			this.toolBarLineStyleLegendItem.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBarLineStyleLegendItem.RightToLeft")));
			this.toolBarLineStyleLegendItem.Size = ((System.Drawing.Size)(resources.GetObject("toolBarLineStyleLegendItem.Size")));
			this.toolBarLineStyleLegendItem.TabIndex = ((int)(resources.GetObject("toolBarLineStyleLegendItem.TabIndex")));
			this.toolBarLineStyleLegendItem.Visible = ((bool)(resources.GetObject("toolBarLineStyleLegendItem.Visible")));
			// 
			// label8
			// 
			this.label8.AccessibleDescription = ((string)(resources.GetObject("label8.AccessibleDescription")));
			this.label8.AccessibleName = ((string)(resources.GetObject("label8.AccessibleName")));
			this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label8.Anchor")));
			this.label8.AutoSize = ((bool)(resources.GetObject("label8.AutoSize")));
			this.label8.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label8.Dock")));
			this.label8.Enabled = ((bool)(resources.GetObject("label8.Enabled")));
			this.label8.Font = ((System.Drawing.Font)(resources.GetObject("label8.Font")));
			this.label8.Image = ((System.Drawing.Image)(resources.GetObject("label8.Image")));
			this.label8.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label8.ImageAlign")));
			this.label8.ImageIndex = ((int)(resources.GetObject("label8.ImageIndex")));
			this.label8.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label8.ImeMode")));
			this.label8.Location = ((System.Drawing.Point)(resources.GetObject("label8.Location")));
			this.label8.Name = "label8";
			this.label8.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label8.RightToLeft")));
			this.label8.Size = ((System.Drawing.Size)(resources.GetObject("label8.Size")));
			this.label8.TabIndex = ((int)(resources.GetObject("label8.TabIndex")));
			this.label8.Text = resources.GetString("label8.Text");
			this.label8.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label8.TextAlign")));
			this.label8.Visible = ((bool)(resources.GetObject("label8.Visible")));
			// 
			// comboBoxLegendItemShapeStyle
			// 
			this.comboBoxLegendItemShapeStyle.AccessibleDescription = ((string)(resources.GetObject("comboBoxLegendItemShapeStyle.AccessibleDescription")));
			this.comboBoxLegendItemShapeStyle.AccessibleName = ((string)(resources.GetObject("comboBoxLegendItemShapeStyle.AccessibleName")));
			this.comboBoxLegendItemShapeStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxLegendItemShapeStyle.Anchor")));
			this.comboBoxLegendItemShapeStyle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxLegendItemShapeStyle.BackgroundImage")));
			this.comboBoxLegendItemShapeStyle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxLegendItemShapeStyle.Dock")));
			this.comboBoxLegendItemShapeStyle.Enabled = ((bool)(resources.GetObject("comboBoxLegendItemShapeStyle.Enabled")));
			this.comboBoxLegendItemShapeStyle.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxLegendItemShapeStyle.Font")));
			this.comboBoxLegendItemShapeStyle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxLegendItemShapeStyle.ImeMode")));
			this.comboBoxLegendItemShapeStyle.IntegralHeight = ((bool)(resources.GetObject("comboBoxLegendItemShapeStyle.IntegralHeight")));
			this.comboBoxLegendItemShapeStyle.ItemHeight = ((int)(resources.GetObject("comboBoxLegendItemShapeStyle.ItemHeight")));
			this.comboBoxLegendItemShapeStyle.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxLegendItemShapeStyle.Location")));
			this.comboBoxLegendItemShapeStyle.MaxDropDownItems = ((int)(resources.GetObject("comboBoxLegendItemShapeStyle.MaxDropDownItems")));
			this.comboBoxLegendItemShapeStyle.MaxLength = ((int)(resources.GetObject("comboBoxLegendItemShapeStyle.MaxLength")));
			this.comboBoxLegendItemShapeStyle.Name = "comboBoxLegendItemShapeStyle";
			this.comboBoxLegendItemShapeStyle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxLegendItemShapeStyle.RightToLeft")));
			this.comboBoxLegendItemShapeStyle.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxLegendItemShapeStyle.Size")));
			this.comboBoxLegendItemShapeStyle.TabIndex = ((int)(resources.GetObject("comboBoxLegendItemShapeStyle.TabIndex")));
			this.comboBoxLegendItemShapeStyle.Text = resources.GetString("comboBoxLegendItemShapeStyle.Text");
			this.comboBoxLegendItemShapeStyle.Visible = ((bool)(resources.GetObject("comboBoxLegendItemShapeStyle.Visible")));
			this.comboBoxLegendItemShapeStyle.SelectedIndexChanged += new System.EventHandler(this.comboBoxLegendItemShapeStyle_SelectedIndexChanged);
			// 
			// labelLegentItemText
			// 
			this.labelLegentItemText.AccessibleDescription = ((string)(resources.GetObject("labelLegentItemText.AccessibleDescription")));
			this.labelLegentItemText.AccessibleName = ((string)(resources.GetObject("labelLegentItemText.AccessibleName")));
			this.labelLegentItemText.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelLegentItemText.Anchor")));
			this.labelLegentItemText.AutoSize = ((bool)(resources.GetObject("labelLegentItemText.AutoSize")));
			this.labelLegentItemText.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelLegentItemText.Dock")));
			this.labelLegentItemText.Enabled = ((bool)(resources.GetObject("labelLegentItemText.Enabled")));
			this.labelLegentItemText.Font = ((System.Drawing.Font)(resources.GetObject("labelLegentItemText.Font")));
			this.labelLegentItemText.Image = ((System.Drawing.Image)(resources.GetObject("labelLegentItemText.Image")));
			this.labelLegentItemText.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelLegentItemText.ImageAlign")));
			this.labelLegentItemText.ImageIndex = ((int)(resources.GetObject("labelLegentItemText.ImageIndex")));
			this.labelLegentItemText.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelLegentItemText.ImeMode")));
			this.labelLegentItemText.Location = ((System.Drawing.Point)(resources.GetObject("labelLegentItemText.Location")));
			this.labelLegentItemText.Name = "labelLegentItemText";
			this.labelLegentItemText.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelLegentItemText.RightToLeft")));
			this.labelLegentItemText.Size = ((System.Drawing.Size)(resources.GetObject("labelLegentItemText.Size")));
			this.labelLegentItemText.TabIndex = ((int)(resources.GetObject("labelLegentItemText.TabIndex")));
			this.labelLegentItemText.Text = resources.GetString("labelLegentItemText.Text");
			this.labelLegentItemText.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelLegentItemText.TextAlign")));
			this.labelLegentItemText.Visible = ((bool)(resources.GetObject("labelLegentItemText.Visible")));
			// 
			// textBoxLegendItemText
			// 
			this.textBoxLegendItemText.AccessibleDescription = ((string)(resources.GetObject("textBoxLegendItemText.AccessibleDescription")));
			this.textBoxLegendItemText.AccessibleName = ((string)(resources.GetObject("textBoxLegendItemText.AccessibleName")));
			this.textBoxLegendItemText.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxLegendItemText.Anchor")));
			this.textBoxLegendItemText.AutoSize = ((bool)(resources.GetObject("textBoxLegendItemText.AutoSize")));
			this.textBoxLegendItemText.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxLegendItemText.BackgroundImage")));
			this.textBoxLegendItemText.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxLegendItemText.Dock")));
			this.textBoxLegendItemText.Enabled = ((bool)(resources.GetObject("textBoxLegendItemText.Enabled")));
			this.textBoxLegendItemText.Font = ((System.Drawing.Font)(resources.GetObject("textBoxLegendItemText.Font")));
			this.textBoxLegendItemText.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxLegendItemText.ImeMode")));
			this.textBoxLegendItemText.Location = ((System.Drawing.Point)(resources.GetObject("textBoxLegendItemText.Location")));
			this.textBoxLegendItemText.MaxLength = ((int)(resources.GetObject("textBoxLegendItemText.MaxLength")));
			this.textBoxLegendItemText.Multiline = ((bool)(resources.GetObject("textBoxLegendItemText.Multiline")));
			this.textBoxLegendItemText.Name = "textBoxLegendItemText";
			this.textBoxLegendItemText.PasswordChar = ((char)(resources.GetObject("textBoxLegendItemText.PasswordChar")));
			this.textBoxLegendItemText.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxLegendItemText.RightToLeft")));
			this.textBoxLegendItemText.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxLegendItemText.ScrollBars")));
			this.textBoxLegendItemText.Size = ((System.Drawing.Size)(resources.GetObject("textBoxLegendItemText.Size")));
			this.textBoxLegendItemText.TabIndex = ((int)(resources.GetObject("textBoxLegendItemText.TabIndex")));
			this.textBoxLegendItemText.Text = resources.GetString("textBoxLegendItemText.Text");
			this.textBoxLegendItemText.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxLegendItemText.TextAlign")));
			this.textBoxLegendItemText.Visible = ((bool)(resources.GetObject("textBoxLegendItemText.Visible")));
			this.textBoxLegendItemText.WordWrap = ((bool)(resources.GetObject("textBoxLegendItemText.WordWrap")));
			this.textBoxLegendItemText.Validated += new System.EventHandler(this.textBoxLegendItemText_Validated);
			// 
			// textBoxLegendItemName
			// 
			this.textBoxLegendItemName.AccessibleDescription = ((string)(resources.GetObject("textBoxLegendItemName.AccessibleDescription")));
			this.textBoxLegendItemName.AccessibleName = ((string)(resources.GetObject("textBoxLegendItemName.AccessibleName")));
			this.textBoxLegendItemName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxLegendItemName.Anchor")));
			this.textBoxLegendItemName.AutoSize = ((bool)(resources.GetObject("textBoxLegendItemName.AutoSize")));
			this.textBoxLegendItemName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxLegendItemName.BackgroundImage")));
			this.textBoxLegendItemName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxLegendItemName.Dock")));
			this.textBoxLegendItemName.Enabled = ((bool)(resources.GetObject("textBoxLegendItemName.Enabled")));
			this.textBoxLegendItemName.Font = ((System.Drawing.Font)(resources.GetObject("textBoxLegendItemName.Font")));
			this.textBoxLegendItemName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxLegendItemName.ImeMode")));
			this.textBoxLegendItemName.Location = ((System.Drawing.Point)(resources.GetObject("textBoxLegendItemName.Location")));
			this.textBoxLegendItemName.MaxLength = ((int)(resources.GetObject("textBoxLegendItemName.MaxLength")));
			this.textBoxLegendItemName.Multiline = ((bool)(resources.GetObject("textBoxLegendItemName.Multiline")));
			this.textBoxLegendItemName.Name = "textBoxLegendItemName";
			this.textBoxLegendItemName.PasswordChar = ((char)(resources.GetObject("textBoxLegendItemName.PasswordChar")));
			this.textBoxLegendItemName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxLegendItemName.RightToLeft")));
			this.textBoxLegendItemName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxLegendItemName.ScrollBars")));
			this.textBoxLegendItemName.Size = ((System.Drawing.Size)(resources.GetObject("textBoxLegendItemName.Size")));
			this.textBoxLegendItemName.TabIndex = ((int)(resources.GetObject("textBoxLegendItemName.TabIndex")));
			this.textBoxLegendItemName.Text = resources.GetString("textBoxLegendItemName.Text");
			this.textBoxLegendItemName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxLegendItemName.TextAlign")));
			this.textBoxLegendItemName.Visible = ((bool)(resources.GetObject("textBoxLegendItemName.Visible")));
			this.textBoxLegendItemName.WordWrap = ((bool)(resources.GetObject("textBoxLegendItemName.WordWrap")));
			this.textBoxLegendItemName.Validated += new System.EventHandler(this.textBoxLegendItemName_Validated);
			// 
			// labelLegendItemName
			// 
			this.labelLegendItemName.AccessibleDescription = ((string)(resources.GetObject("labelLegendItemName.AccessibleDescription")));
			this.labelLegendItemName.AccessibleName = ((string)(resources.GetObject("labelLegendItemName.AccessibleName")));
			this.labelLegendItemName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelLegendItemName.Anchor")));
			this.labelLegendItemName.AutoSize = ((bool)(resources.GetObject("labelLegendItemName.AutoSize")));
			this.labelLegendItemName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelLegendItemName.Dock")));
			this.labelLegendItemName.Enabled = ((bool)(resources.GetObject("labelLegendItemName.Enabled")));
			this.labelLegendItemName.Font = ((System.Drawing.Font)(resources.GetObject("labelLegendItemName.Font")));
			this.labelLegendItemName.Image = ((System.Drawing.Image)(resources.GetObject("labelLegendItemName.Image")));
			this.labelLegendItemName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelLegendItemName.ImageAlign")));
			this.labelLegendItemName.ImageIndex = ((int)(resources.GetObject("labelLegendItemName.ImageIndex")));
			this.labelLegendItemName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelLegendItemName.ImeMode")));
			this.labelLegendItemName.Location = ((System.Drawing.Point)(resources.GetObject("labelLegendItemName.Location")));
			this.labelLegendItemName.Name = "labelLegendItemName";
			this.labelLegendItemName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelLegendItemName.RightToLeft")));
			this.labelLegendItemName.Size = ((System.Drawing.Size)(resources.GetObject("labelLegendItemName.Size")));
			this.labelLegendItemName.TabIndex = ((int)(resources.GetObject("labelLegendItemName.TabIndex")));
			this.labelLegendItemName.Text = resources.GetString("labelLegendItemName.Text");
			this.labelLegendItemName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelLegendItemName.TextAlign")));
			this.labelLegendItemName.Visible = ((bool)(resources.GetObject("labelLegendItemName.Visible")));
			// 
			// label10
			// 
			this.label10.AccessibleDescription = ((string)(resources.GetObject("label10.AccessibleDescription")));
			this.label10.AccessibleName = ((string)(resources.GetObject("label10.AccessibleName")));
			this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label10.Anchor")));
			this.label10.AutoSize = ((bool)(resources.GetObject("label10.AutoSize")));
			this.label10.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label10.Dock")));
			this.label10.Enabled = ((bool)(resources.GetObject("label10.Enabled")));
			this.label10.Font = ((System.Drawing.Font)(resources.GetObject("label10.Font")));
			this.label10.Image = ((System.Drawing.Image)(resources.GetObject("label10.Image")));
			this.label10.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label10.ImageAlign")));
			this.label10.ImageIndex = ((int)(resources.GetObject("label10.ImageIndex")));
			this.label10.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label10.ImeMode")));
			this.label10.Location = ((System.Drawing.Point)(resources.GetObject("label10.Location")));
			this.label10.Name = "label10";
			this.label10.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label10.RightToLeft")));
			this.label10.Size = ((System.Drawing.Size)(resources.GetObject("label10.Size")));
			this.label10.TabIndex = ((int)(resources.GetObject("label10.TabIndex")));
			this.label10.Text = resources.GetString("label10.Text");
			this.label10.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label10.TextAlign")));
			this.label10.Visible = ((bool)(resources.GetObject("label10.Visible")));
			// 
			// LegendItemEditor
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.label9);
			this.Controls.Add(this.toolBarFillStyleLegendItem);
			this.Controls.Add(this.toolBarLineStyleLegendItem);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.labelLegendItemName);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.textBoxLegendItemName);
			this.Controls.Add(this.labelLegentItemText);
			this.Controls.Add(this.textBoxLegendItemText);
			this.Controls.Add(this.toolBarCustomItemBorder);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.comboBoxLegendItemShapeStyle);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "LegendItemEditor";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);

		}
		#endregion

		private void OnSelectedLegendItemChange(
			LegendItem selectedItem )
		{
			// Choosing the same item again returns early, so the controls are not reloaded.
			if( selectedItem == m_selectedItem )
			{
				return;
			}
			m_updating = true;

			m_selectedItem = selectedItem;
			// When the item is null, the controls keep the previous item's values and are only
			// disabled.
			Enabled = !( null == m_selectedItem );

			if( null != m_selectedItem )
			{
				textBoxLegendItemName.Text = m_selectedItem.Name;
				textBoxLegendItemText.Text = m_selectedItem.Text;
				// Selection uses a new LocalizedItem built from the item's Style, so matching an
				// entry in the list depends on how LocalizedItem compares.
				comboBoxLegendItemShapeStyle.SelectedItem = 
					new EditorHelpers.LocalizedItem( m_selectedItem.Style, typeof( StdLegendMarker ) );
				toolBarFillStyleLegendItem.SetBackdrop( m_selectedItem.Backdrop );
				toolBarLineStyleLegendItem.SetLine( m_selectedItem.Line );
				toolBarCustomItemBorder.SetLine( m_selectedItem.Border.Line );
			}
			m_updating = false;
		}

		private void textBoxLegendItemName_Validated(object sender, System.EventArgs e)
		{
			if( m_updating )
			{
				return;
			}
			// Writes the name and then passes the same item to the collection editor's
			// ReplaceItem.
			m_selectedItem.Name = textBoxLegendItemName.Text;
			m_editorForm.ReplaceItem( m_selectedItem );
		}

		private void textBoxLegendItemText_Validated(object sender, System.EventArgs e)
		{
			if( m_updating )
			{
				return;
			}
			// Same pattern as the name: write the text, then pass the item to ReplaceItem.
			m_selectedItem.Text = textBoxLegendItemText.Text;
			m_editorForm.ReplaceItem( m_selectedItem );
		}

		private void comboBoxLegendItemShapeStyle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if( m_updating )
			{
				return;
			}
			EditorHelpers.LocalizedItem item = ( EditorHelpers.LocalizedItem )comboBoxLegendItemShapeStyle.SelectedItem;
			// Unlike name and text, a marker change is not passed to ReplaceItem.
			m_selectedItem.Style = ( StdLegendMarker )item.Item;
		}
	} // LegendItemEditor
} // namespace DataDynamics.ActiveReports.Chart.Designer
