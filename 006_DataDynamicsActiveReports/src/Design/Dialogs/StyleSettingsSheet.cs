/*
 * Provides a style-sheet editing page: a list of styles on the left, and controls for font,
 * decoration, colors, alignment and character set for the selected style. Selecting a style loads
 * its values into the controls; where the style sets no value of its own, its parent's value, or a
 * fixed default, is shown instead. Editing a control writes the value into the selected style in
 * the working styleSheet and ticks the matching override box. Unticking a box clears the style's
 * own value and shows the parent's again. The updating flag blocks write-back while code is
 * filling the controls, and ApplyStyles copies the working sheet into the report's StyleSheet, so
 * report and styleSheet must both be assigned before the handlers or ApplyStyles run.
 */
using System.Resources;
using System.Windows.Forms;
namespace DataDynamics.ActiveReports.Design.Dialogs
{
	#region
	using System;
	using System.ComponentModel;
	using System.Drawing;
	#endregion

	internal class StyleSettingsSheet : UserControl
	{
		#region Controls
		private Button newStyleButton;
		private Button deleteStyleButton;
		private ListBox styleListBox;
		private Container components = null;
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private Label label6;
		private Label label7;
		private Label label8;
		private Label label9;
		private Label label10;
		private ComboBox fontNameComboBox;
		private ComboBox fontSizeComboBox;
		private ComboBox boldComboBox;
		private ComboBox horizontalAlignComboBox;
		private ComboBox verticalAlignComboBox;
		private CheckBox fontNameOverride;
		private CheckBox fontSizeOverride;
		private CheckBox backColorOverride;
		private CheckBox foreColorOverride;
		private CheckBox horizontalAlignOverride;
		private CheckBox verticalAlignOverride;
		private ComboBox italicComboBox;
		private ComboBox underlineComboBox;
		private ComboBox strikeThroughComboBox;
		private DDColorDropDown backColorDropDown;
		private DDColorDropDown foreColorDropDown;
		private ActiveReport3 report = null;
		private CheckBox textDecorationOverride;
		private CheckBox fontBoldOverride;
		private CheckBox fontItalicOverride;
		private ComboBox scriptComboBox;
		private Label scriptLabel;
		private StyleSheet styleSheet = null;
		/// <summary>
		/// Runs parallel to scriptComboBox.Items: the byte key at index i is the character set for
		/// combo item i.
		/// </summary>
		private System.Collections.ArrayList characterSetKeys;
		/// <summary>
		/// Filled by ezw for the current font name, mapping character-set byte keys to the text
		/// shown in scriptComboBox.
		/// </summary>
		private System.Collections.Hashtable characterSets;
		/// <summary>
		/// Tracks whether the override check boxes are currently shown; ShowOverrides compares
		/// against it to skip redundant work, and the edit handlers only tick an override box while
		/// it is true.
		/// </summary>
		private bool overridesVisible = true;
		private int fontNameLeft;
		private int overrideOffset;
		/// <summary>
		/// True while code, not the user, is setting control values, so the change handlers do not
		/// write those values back into the style.
		/// </summary>
		private bool updating = false;

		#endregion

		#region Methods
		/// <summary>
		/// Rebuilds the script list for the font name currently in fontNameComboBox and rebuilds
		/// characterSetKeys in the same enumeration order, keeping combo indices and keys aligned.
		/// </summary>
		private void FillScriptList()
		{
			scriptComboBox.Items.Clear();
			NativeInterop.CharacterSetLookup lookup = new NativeInterop.CharacterSetLookup();
			System.Collections.ICollection valueSet;
			lookup.ezw(fontNameComboBox.Text, out valueSet, out characterSets);
			characterSetKeys = new System.Collections.ArrayList();
			foreach ( byte key in characterSets.Keys )
			{
				scriptComboBox.Items.Add(characterSets[key]);
				characterSetKeys.Add(key);
			}
		}
		/// <summary>
		/// Selects the script item matching the selected style's CharacterSet, or key 1 when the
		/// style has none. It walks characterSets.Keys in the same order FillScriptList used, so
		/// the counted position is the combo index. If no key matches, item 0 is selected.
		/// </summary>
		private void SelectScript()
		{
			byte characterSet = 1;
			Style oStyle;
			if (styleListBox.SelectedIndex >= 0)
			{
				oStyle = styleSheet[styleListBox.SelectedIndex];
				if ((oStyle != null) && (oStyle.CharacterSet != null))
				{
					characterSet = (byte) oStyle.CharacterSet;
				}
			}
			int index = 0;
			int selectedIndex = 0;
			foreach ( byte key in characterSets.Keys )
			{
				if (characterSet == key)
				{
					selectedIndex = index;
				}
				index++;
			}
			scriptComboBox.SelectedIndex = selectedIndex;
		}
		
		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
		}
		/// <summary>
		/// Releases designer components, if any, before the base control's own disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
		/// <summary>
		/// Every layout and text property is read from the resource manager under the designer
		/// names such as cbFontName. Item order in the yes/no combos is what makes index 0 mean
		/// true in the handlers below. The control's own TextChanged is also routed to
		/// FontName_Changed.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager manager = new System.Resources.ResourceManager(typeof(StyleSettingsSheet));
			styleListBox = new System.Windows.Forms.ListBox();
			newStyleButton = new System.Windows.Forms.Button();
			deleteStyleButton = new System.Windows.Forms.Button();
			fontNameComboBox = new System.Windows.Forms.ComboBox();
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			label5 = new System.Windows.Forms.Label();
			label6 = new System.Windows.Forms.Label();
			fontSizeComboBox = new System.Windows.Forms.ComboBox();
			boldComboBox = new System.Windows.Forms.ComboBox();
			label7 = new System.Windows.Forms.Label();
			label8 = new System.Windows.Forms.Label();
			label9 = new System.Windows.Forms.Label();
			label10 = new System.Windows.Forms.Label();
			horizontalAlignComboBox = new System.Windows.Forms.ComboBox();
			verticalAlignComboBox = new System.Windows.Forms.ComboBox();
			fontNameOverride = new System.Windows.Forms.CheckBox();
			fontSizeOverride = new System.Windows.Forms.CheckBox();
			textDecorationOverride = new System.Windows.Forms.CheckBox();
			backColorOverride = new System.Windows.Forms.CheckBox();
			foreColorOverride = new System.Windows.Forms.CheckBox();
			horizontalAlignOverride = new System.Windows.Forms.CheckBox();
			verticalAlignOverride = new System.Windows.Forms.CheckBox();
			italicComboBox = new System.Windows.Forms.ComboBox();
			underlineComboBox = new System.Windows.Forms.ComboBox();
			strikeThroughComboBox = new System.Windows.Forms.ComboBox();
			fontBoldOverride = new System.Windows.Forms.CheckBox();
			fontItalicOverride = new System.Windows.Forms.CheckBox();
			scriptComboBox = new System.Windows.Forms.ComboBox();
			scriptLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// styleListBox
			// 
			this.styleListBox.AccessibleDescription = ((string)(manager.GetObject("styleListBox.AccessibleDescription")));
			this.styleListBox.AccessibleName = ((string)(manager.GetObject("styleListBox.AccessibleName")));
			this.styleListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("styleListBox.Anchor")));
			this.styleListBox.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("styleListBox.BackgroundImage")));
			this.styleListBox.ColumnWidth = ((int)(manager.GetObject("styleListBox.ColumnWidth")));
			this.styleListBox.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("styleListBox.Dock")));
			this.styleListBox.Enabled = ((bool)(manager.GetObject("styleListBox.Enabled")));
			this.styleListBox.Font = ((System.Drawing.Font)(manager.GetObject("styleListBox.Font")));
			this.styleListBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.styleListBox.HorizontalExtent = ((int)(manager.GetObject("styleListBox.HorizontalExtent")));
			this.styleListBox.HorizontalScrollbar = ((bool)(manager.GetObject("styleListBox.HorizontalScrollbar")));
			this.styleListBox.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("styleListBox.ImeMode")));
			this.styleListBox.IntegralHeight = ((bool)(manager.GetObject("styleListBox.IntegralHeight")));
			this.styleListBox.ItemHeight = ((int)(manager.GetObject("styleListBox.ItemHeight")));
			this.styleListBox.Location = ((System.Drawing.Point)(manager.GetObject("styleListBox.Location")));
			this.styleListBox.Name = "styleListBox";
			this.styleListBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("styleListBox.RightToLeft")));
			this.styleListBox.ScrollAlwaysVisible = ((bool)(manager.GetObject("styleListBox.ScrollAlwaysVisible")));
			this.styleListBox.Size = ((System.Drawing.Size)(manager.GetObject("styleListBox.Size")));
			this.styleListBox.TabIndex = ((int)(manager.GetObject("styleListBox.TabIndex")));
			this.styleListBox.Visible = ((bool)(manager.GetObject("styleListBox.Visible")));
			this.styleListBox.SelectedIndexChanged += new System.EventHandler(this.StyleListBox_SelectedIndexChanged);
			// 
			// btnNewStyle
			// 
			this.newStyleButton.AccessibleDescription = ((string)(manager.GetObject("btnNewStyle.AccessibleDescription")));
			this.newStyleButton.AccessibleName = ((string)(manager.GetObject("btnNewStyle.AccessibleName")));
			this.newStyleButton.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("btnNewStyle.Anchor")));
			this.newStyleButton.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("btnNewStyle.BackgroundImage")));
			this.newStyleButton.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("btnNewStyle.Dock")));
			this.newStyleButton.Enabled = ((bool)(manager.GetObject("btnNewStyle.Enabled")));
			this.newStyleButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(manager.GetObject("btnNewStyle.FlatStyle")));
			this.newStyleButton.Font = ((System.Drawing.Font)(manager.GetObject("btnNewStyle.Font")));
			this.newStyleButton.Image = ((System.Drawing.Image)(manager.GetObject("btnNewStyle.Image")));
			this.newStyleButton.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("btnNewStyle.ImageAlign")));
			this.newStyleButton.ImageIndex = ((int)(manager.GetObject("btnNewStyle.ImageIndex")));
			this.newStyleButton.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("btnNewStyle.ImeMode")));
			this.newStyleButton.Location = ((System.Drawing.Point)(manager.GetObject("btnNewStyle.Location")));
			this.newStyleButton.Name = "btnNewStyle";
			this.newStyleButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("btnNewStyle.RightToLeft")));
			this.newStyleButton.Size = ((System.Drawing.Size)(manager.GetObject("btnNewStyle.Size")));
			this.newStyleButton.TabIndex = ((int)(manager.GetObject("btnNewStyle.TabIndex")));
			this.newStyleButton.Text = manager.GetString("btnNewStyle.Text");
			this.newStyleButton.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("btnNewStyle.TextAlign")));
			this.newStyleButton.Visible = ((bool)(manager.GetObject("btnNewStyle.Visible")));
			this.newStyleButton.Click += new System.EventHandler(this.NewStyle_Click);
			// 
			// btnDeleteStyle
			// 
			this.deleteStyleButton.AccessibleDescription = ((string)(manager.GetObject("btnDeleteStyle.AccessibleDescription")));
			this.deleteStyleButton.AccessibleName = ((string)(manager.GetObject("btnDeleteStyle.AccessibleName")));
			this.deleteStyleButton.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("btnDeleteStyle.Anchor")));
			this.deleteStyleButton.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("btnDeleteStyle.BackgroundImage")));
			this.deleteStyleButton.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("btnDeleteStyle.Dock")));
			this.deleteStyleButton.Enabled = ((bool)(manager.GetObject("btnDeleteStyle.Enabled")));
			this.deleteStyleButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(manager.GetObject("btnDeleteStyle.FlatStyle")));
			this.deleteStyleButton.Font = ((System.Drawing.Font)(manager.GetObject("btnDeleteStyle.Font")));
			this.deleteStyleButton.Image = ((System.Drawing.Image)(manager.GetObject("btnDeleteStyle.Image")));
			this.deleteStyleButton.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("btnDeleteStyle.ImageAlign")));
			this.deleteStyleButton.ImageIndex = ((int)(manager.GetObject("btnDeleteStyle.ImageIndex")));
			this.deleteStyleButton.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("btnDeleteStyle.ImeMode")));
			this.deleteStyleButton.Location = ((System.Drawing.Point)(manager.GetObject("btnDeleteStyle.Location")));
			this.deleteStyleButton.Name = "btnDeleteStyle";
			this.deleteStyleButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("btnDeleteStyle.RightToLeft")));
			this.deleteStyleButton.Size = ((System.Drawing.Size)(manager.GetObject("btnDeleteStyle.Size")));
			this.deleteStyleButton.TabIndex = ((int)(manager.GetObject("btnDeleteStyle.TabIndex")));
			this.deleteStyleButton.Text = manager.GetString("btnDeleteStyle.Text");
			this.deleteStyleButton.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("btnDeleteStyle.TextAlign")));
			this.deleteStyleButton.Visible = ((bool)(manager.GetObject("btnDeleteStyle.Visible")));
			this.deleteStyleButton.Click += new System.EventHandler(this.DeleteStyle_Click);
			// 
			// cbFontName
			// 
			this.fontNameComboBox.AccessibleDescription = ((string)(manager.GetObject("cbFontName.AccessibleDescription")));
			this.fontNameComboBox.AccessibleName = ((string)(manager.GetObject("cbFontName.AccessibleName")));
			this.fontNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("cbFontName.Anchor")));
			this.fontNameComboBox.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("cbFontName.BackgroundImage")));
			this.fontNameComboBox.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("cbFontName.Dock")));
			this.fontNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fontNameComboBox.Enabled = ((bool)(manager.GetObject("cbFontName.Enabled")));
			this.fontNameComboBox.Font = ((System.Drawing.Font)(manager.GetObject("cbFontName.Font")));
			this.fontNameComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("cbFontName.ImeMode")));
			this.fontNameComboBox.IntegralHeight = ((bool)(manager.GetObject("cbFontName.IntegralHeight")));
			this.fontNameComboBox.ItemHeight = ((int)(manager.GetObject("cbFontName.ItemHeight")));
			this.fontNameComboBox.Location = ((System.Drawing.Point)(manager.GetObject("cbFontName.Location")));
			this.fontNameComboBox.MaxDropDownItems = ((int)(manager.GetObject("cbFontName.MaxDropDownItems")));
			this.fontNameComboBox.MaxLength = ((int)(manager.GetObject("cbFontName.MaxLength")));
			this.fontNameComboBox.Name = "cbFontName";
			this.fontNameComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("cbFontName.RightToLeft")));
			this.fontNameComboBox.Size = ((System.Drawing.Size)(manager.GetObject("cbFontName.Size")));
			this.fontNameComboBox.TabIndex = ((int)(manager.GetObject("cbFontName.TabIndex")));
			this.fontNameComboBox.Text = manager.GetString("cbFontName.Text");
			this.fontNameComboBox.Visible = ((bool)(manager.GetObject("cbFontName.Visible")));
			this.fontNameComboBox.SelectedIndexChanged += new System.EventHandler(this.FontName_Changed);
			// 
			// label1
			// 
			this.label1.AccessibleDescription = ((string)(manager.GetObject("label1.AccessibleDescription")));
			this.label1.AccessibleName = ((string)(manager.GetObject("label1.AccessibleName")));
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("label1.Anchor")));
			this.label1.AutoSize = ((bool)(manager.GetObject("label1.AutoSize")));
			this.label1.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("label1.Dock")));
			this.label1.Enabled = ((bool)(manager.GetObject("label1.Enabled")));
			this.label1.Font = ((System.Drawing.Font)(manager.GetObject("label1.Font")));
			this.label1.Image = ((System.Drawing.Image)(manager.GetObject("label1.Image")));
			this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label1.ImageAlign")));
			this.label1.ImageIndex = ((int)(manager.GetObject("label1.ImageIndex")));
			this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("label1.ImeMode")));
			this.label1.Location = ((System.Drawing.Point)(manager.GetObject("label1.Location")));
			this.label1.Name = "label1";
			this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("label1.RightToLeft")));
			this.label1.Size = ((System.Drawing.Size)(manager.GetObject("label1.Size")));
			this.label1.TabIndex = ((int)(manager.GetObject("label1.TabIndex")));
			this.label1.Text = manager.GetString("label1.Text");
			this.label1.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label1.TextAlign")));
			this.label1.Visible = ((bool)(manager.GetObject("label1.Visible")));
			// 
			// label2
			// 
			this.label2.AccessibleDescription = ((string)(manager.GetObject("label2.AccessibleDescription")));
			this.label2.AccessibleName = ((string)(manager.GetObject("label2.AccessibleName")));
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("label2.Anchor")));
			this.label2.AutoSize = ((bool)(manager.GetObject("label2.AutoSize")));
			this.label2.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("label2.Dock")));
			this.label2.Enabled = ((bool)(manager.GetObject("label2.Enabled")));
			this.label2.Font = ((System.Drawing.Font)(manager.GetObject("label2.Font")));
			this.label2.Image = ((System.Drawing.Image)(manager.GetObject("label2.Image")));
			this.label2.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label2.ImageAlign")));
			this.label2.ImageIndex = ((int)(manager.GetObject("label2.ImageIndex")));
			this.label2.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("label2.ImeMode")));
			this.label2.Location = ((System.Drawing.Point)(manager.GetObject("label2.Location")));
			this.label2.Name = "label2";
			this.label2.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("label2.RightToLeft")));
			this.label2.Size = ((System.Drawing.Size)(manager.GetObject("label2.Size")));
			this.label2.TabIndex = ((int)(manager.GetObject("label2.TabIndex")));
			this.label2.Text = manager.GetString("label2.Text");
			this.label2.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label2.TextAlign")));
			this.label2.Visible = ((bool)(manager.GetObject("label2.Visible")));
			// 
			// label3
			// 
			this.label3.AccessibleDescription = ((string)(manager.GetObject("label3.AccessibleDescription")));
			this.label3.AccessibleName = ((string)(manager.GetObject("label3.AccessibleName")));
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("label3.Anchor")));
			this.label3.AutoSize = ((bool)(manager.GetObject("label3.AutoSize")));
			this.label3.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("label3.Dock")));
			this.label3.Enabled = ((bool)(manager.GetObject("label3.Enabled")));
			this.label3.Font = ((System.Drawing.Font)(manager.GetObject("label3.Font")));
			this.label3.Image = ((System.Drawing.Image)(manager.GetObject("label3.Image")));
			this.label3.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label3.ImageAlign")));
			this.label3.ImageIndex = ((int)(manager.GetObject("label3.ImageIndex")));
			this.label3.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("label3.ImeMode")));
			this.label3.Location = ((System.Drawing.Point)(manager.GetObject("label3.Location")));
			this.label3.Name = "label3";
			this.label3.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("label3.RightToLeft")));
			this.label3.Size = ((System.Drawing.Size)(manager.GetObject("label3.Size")));
			this.label3.TabIndex = ((int)(manager.GetObject("label3.TabIndex")));
			this.label3.Text = manager.GetString("label3.Text");
			this.label3.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label3.TextAlign")));
			this.label3.Visible = ((bool)(manager.GetObject("label3.Visible")));
			// 
			// label4
			// 
			this.label4.AccessibleDescription = ((string)(manager.GetObject("label4.AccessibleDescription")));
			this.label4.AccessibleName = ((string)(manager.GetObject("label4.AccessibleName")));
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("label4.Anchor")));
			this.label4.AutoSize = ((bool)(manager.GetObject("label4.AutoSize")));
			this.label4.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("label4.Dock")));
			this.label4.Enabled = ((bool)(manager.GetObject("label4.Enabled")));
			this.label4.Font = ((System.Drawing.Font)(manager.GetObject("label4.Font")));
			this.label4.Image = ((System.Drawing.Image)(manager.GetObject("label4.Image")));
			this.label4.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label4.ImageAlign")));
			this.label4.ImageIndex = ((int)(manager.GetObject("label4.ImageIndex")));
			this.label4.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("label4.ImeMode")));
			this.label4.Location = ((System.Drawing.Point)(manager.GetObject("label4.Location")));
			this.label4.Name = "label4";
			this.label4.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("label4.RightToLeft")));
			this.label4.Size = ((System.Drawing.Size)(manager.GetObject("label4.Size")));
			this.label4.TabIndex = ((int)(manager.GetObject("label4.TabIndex")));
			this.label4.Text = manager.GetString("label4.Text");
			this.label4.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label4.TextAlign")));
			this.label4.Visible = ((bool)(manager.GetObject("label4.Visible")));
			// 
			// label5
			// 
			this.label5.AccessibleDescription = ((string)(manager.GetObject("label5.AccessibleDescription")));
			this.label5.AccessibleName = ((string)(manager.GetObject("label5.AccessibleName")));
			this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("label5.Anchor")));
			this.label5.AutoSize = ((bool)(manager.GetObject("label5.AutoSize")));
			this.label5.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("label5.Dock")));
			this.label5.Enabled = ((bool)(manager.GetObject("label5.Enabled")));
			this.label5.Font = ((System.Drawing.Font)(manager.GetObject("label5.Font")));
			this.label5.Image = ((System.Drawing.Image)(manager.GetObject("label5.Image")));
			this.label5.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label5.ImageAlign")));
			this.label5.ImageIndex = ((int)(manager.GetObject("label5.ImageIndex")));
			this.label5.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("label5.ImeMode")));
			this.label5.Location = ((System.Drawing.Point)(manager.GetObject("label5.Location")));
			this.label5.Name = "label5";
			this.label5.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("label5.RightToLeft")));
			this.label5.Size = ((System.Drawing.Size)(manager.GetObject("label5.Size")));
			this.label5.TabIndex = ((int)(manager.GetObject("label5.TabIndex")));
			this.label5.Text = manager.GetString("label5.Text");
			this.label5.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label5.TextAlign")));
			this.label5.Visible = ((bool)(manager.GetObject("label5.Visible")));
			// 
			// label6
			// 
			this.label6.AccessibleDescription = ((string)(manager.GetObject("label6.AccessibleDescription")));
			this.label6.AccessibleName = ((string)(manager.GetObject("label6.AccessibleName")));
			this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("label6.Anchor")));
			this.label6.AutoSize = ((bool)(manager.GetObject("label6.AutoSize")));
			this.label6.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("label6.Dock")));
			this.label6.Enabled = ((bool)(manager.GetObject("label6.Enabled")));
			this.label6.Font = ((System.Drawing.Font)(manager.GetObject("label6.Font")));
			this.label6.Image = ((System.Drawing.Image)(manager.GetObject("label6.Image")));
			this.label6.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label6.ImageAlign")));
			this.label6.ImageIndex = ((int)(manager.GetObject("label6.ImageIndex")));
			this.label6.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("label6.ImeMode")));
			this.label6.Location = ((System.Drawing.Point)(manager.GetObject("label6.Location")));
			this.label6.Name = "label6";
			this.label6.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("label6.RightToLeft")));
			this.label6.Size = ((System.Drawing.Size)(manager.GetObject("label6.Size")));
			this.label6.TabIndex = ((int)(manager.GetObject("label6.TabIndex")));
			this.label6.Text = manager.GetString("label6.Text");
			this.label6.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label6.TextAlign")));
			this.label6.Visible = ((bool)(manager.GetObject("label6.Visible")));
			// 
			// cbFontSize
			// 
			this.fontSizeComboBox.AccessibleDescription = ((string)(manager.GetObject("cbFontSize.AccessibleDescription")));
			this.fontSizeComboBox.AccessibleName = ((string)(manager.GetObject("cbFontSize.AccessibleName")));
			this.fontSizeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("cbFontSize.Anchor")));
			this.fontSizeComboBox.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("cbFontSize.BackgroundImage")));
			this.fontSizeComboBox.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("cbFontSize.Dock")));
			this.fontSizeComboBox.Enabled = ((bool)(manager.GetObject("cbFontSize.Enabled")));
			this.fontSizeComboBox.Font = ((System.Drawing.Font)(manager.GetObject("cbFontSize.Font")));
			this.fontSizeComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("cbFontSize.ImeMode")));
			this.fontSizeComboBox.IntegralHeight = ((bool)(manager.GetObject("cbFontSize.IntegralHeight")));
			this.fontSizeComboBox.ItemHeight = ((int)(manager.GetObject("cbFontSize.ItemHeight")));
			this.fontSizeComboBox.Location = ((System.Drawing.Point)(manager.GetObject("cbFontSize.Location")));
			this.fontSizeComboBox.MaxDropDownItems = ((int)(manager.GetObject("cbFontSize.MaxDropDownItems")));
			this.fontSizeComboBox.MaxLength = ((int)(manager.GetObject("cbFontSize.MaxLength")));
			this.fontSizeComboBox.Name = "cbFontSize";
			this.fontSizeComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("cbFontSize.RightToLeft")));
			this.fontSizeComboBox.Size = ((System.Drawing.Size)(manager.GetObject("cbFontSize.Size")));
			this.fontSizeComboBox.TabIndex = ((int)(manager.GetObject("cbFontSize.TabIndex")));
			this.fontSizeComboBox.Text = manager.GetString("cbFontSize.Text");
			this.fontSizeComboBox.Visible = ((bool)(manager.GetObject("cbFontSize.Visible")));
			this.fontSizeComboBox.TextChanged += new System.EventHandler(this.FontSize_TextChanged);
			// 
			// cbBold
			// 
			this.boldComboBox.AccessibleDescription = ((string)(manager.GetObject("cbBold.AccessibleDescription")));
			this.boldComboBox.AccessibleName = ((string)(manager.GetObject("cbBold.AccessibleName")));
			this.boldComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("cbBold.Anchor")));
			this.boldComboBox.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("cbBold.BackgroundImage")));
			this.boldComboBox.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("cbBold.Dock")));
			this.boldComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.boldComboBox.Enabled = ((bool)(manager.GetObject("cbBold.Enabled")));
			this.boldComboBox.Font = ((System.Drawing.Font)(manager.GetObject("cbBold.Font")));
			this.boldComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("cbBold.ImeMode")));
			this.boldComboBox.IntegralHeight = ((bool)(manager.GetObject("cbBold.IntegralHeight")));
			this.boldComboBox.ItemHeight = ((int)(manager.GetObject("cbBold.ItemHeight")));
			this.boldComboBox.Items.AddRange(new object[] {
													 manager.GetString("cbBold.Items"),
													 manager.GetString("cbBold.Items1")});
			this.boldComboBox.Location = ((System.Drawing.Point)(manager.GetObject("cbBold.Location")));
			this.boldComboBox.MaxDropDownItems = ((int)(manager.GetObject("cbBold.MaxDropDownItems")));
			this.boldComboBox.MaxLength = ((int)(manager.GetObject("cbBold.MaxLength")));
			this.boldComboBox.Name = "cbBold";
			this.boldComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("cbBold.RightToLeft")));
			this.boldComboBox.Size = ((System.Drawing.Size)(manager.GetObject("cbBold.Size")));
			this.boldComboBox.TabIndex = ((int)(manager.GetObject("cbBold.TabIndex")));
			this.boldComboBox.Text = manager.GetString("cbBold.Text");
			this.boldComboBox.Visible = ((bool)(manager.GetObject("cbBold.Visible")));
			this.boldComboBox.SelectedIndexChanged += new System.EventHandler(this.Bold_SelectedIndexChanged);
			// 
			// label7
			// 
			this.label7.AccessibleDescription = ((string)(manager.GetObject("label7.AccessibleDescription")));
			this.label7.AccessibleName = ((string)(manager.GetObject("label7.AccessibleName")));
			this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("label7.Anchor")));
			this.label7.AutoSize = ((bool)(manager.GetObject("label7.AutoSize")));
			this.label7.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("label7.Dock")));
			this.label7.Enabled = ((bool)(manager.GetObject("label7.Enabled")));
			this.label7.Font = ((System.Drawing.Font)(manager.GetObject("label7.Font")));
			this.label7.Image = ((System.Drawing.Image)(manager.GetObject("label7.Image")));
			this.label7.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label7.ImageAlign")));
			this.label7.ImageIndex = ((int)(manager.GetObject("label7.ImageIndex")));
			this.label7.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("label7.ImeMode")));
			this.label7.Location = ((System.Drawing.Point)(manager.GetObject("label7.Location")));
			this.label7.Name = "label7";
			this.label7.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("label7.RightToLeft")));
			this.label7.Size = ((System.Drawing.Size)(manager.GetObject("label7.Size")));
			this.label7.TabIndex = ((int)(manager.GetObject("label7.TabIndex")));
			this.label7.Text = manager.GetString("label7.Text");
			this.label7.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label7.TextAlign")));
			this.label7.Visible = ((bool)(manager.GetObject("label7.Visible")));
			// 
			// label8
			// 
			this.label8.AccessibleDescription = ((string)(manager.GetObject("label8.AccessibleDescription")));
			this.label8.AccessibleName = ((string)(manager.GetObject("label8.AccessibleName")));
			this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("label8.Anchor")));
			this.label8.AutoSize = ((bool)(manager.GetObject("label8.AutoSize")));
			this.label8.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("label8.Dock")));
			this.label8.Enabled = ((bool)(manager.GetObject("label8.Enabled")));
			this.label8.Font = ((System.Drawing.Font)(manager.GetObject("label8.Font")));
			this.label8.Image = ((System.Drawing.Image)(manager.GetObject("label8.Image")));
			this.label8.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label8.ImageAlign")));
			this.label8.ImageIndex = ((int)(manager.GetObject("label8.ImageIndex")));
			this.label8.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("label8.ImeMode")));
			this.label8.Location = ((System.Drawing.Point)(manager.GetObject("label8.Location")));
			this.label8.Name = "label8";
			this.label8.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("label8.RightToLeft")));
			this.label8.Size = ((System.Drawing.Size)(manager.GetObject("label8.Size")));
			this.label8.TabIndex = ((int)(manager.GetObject("label8.TabIndex")));
			this.label8.Text = manager.GetString("label8.Text");
			this.label8.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label8.TextAlign")));
			this.label8.Visible = ((bool)(manager.GetObject("label8.Visible")));
			// 
			// label9
			// 
			this.label9.AccessibleDescription = ((string)(manager.GetObject("label9.AccessibleDescription")));
			this.label9.AccessibleName = ((string)(manager.GetObject("label9.AccessibleName")));
			this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("label9.Anchor")));
			this.label9.AutoSize = ((bool)(manager.GetObject("label9.AutoSize")));
			this.label9.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("label9.Dock")));
			this.label9.Enabled = ((bool)(manager.GetObject("label9.Enabled")));
			this.label9.Font = ((System.Drawing.Font)(manager.GetObject("label9.Font")));
			this.label9.Image = ((System.Drawing.Image)(manager.GetObject("label9.Image")));
			this.label9.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label9.ImageAlign")));
			this.label9.ImageIndex = ((int)(manager.GetObject("label9.ImageIndex")));
			this.label9.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("label9.ImeMode")));
			this.label9.Location = ((System.Drawing.Point)(manager.GetObject("label9.Location")));
			this.label9.Name = "label9";
			this.label9.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("label9.RightToLeft")));
			this.label9.Size = ((System.Drawing.Size)(manager.GetObject("label9.Size")));
			this.label9.TabIndex = ((int)(manager.GetObject("label9.TabIndex")));
			this.label9.Text = manager.GetString("label9.Text");
			this.label9.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label9.TextAlign")));
			this.label9.Visible = ((bool)(manager.GetObject("label9.Visible")));
			// 
			// label10
			// 
			this.label10.AccessibleDescription = ((string)(manager.GetObject("label10.AccessibleDescription")));
			this.label10.AccessibleName = ((string)(manager.GetObject("label10.AccessibleName")));
			this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("label10.Anchor")));
			this.label10.AutoSize = ((bool)(manager.GetObject("label10.AutoSize")));
			this.label10.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("label10.Dock")));
			this.label10.Enabled = ((bool)(manager.GetObject("label10.Enabled")));
			this.label10.Font = ((System.Drawing.Font)(manager.GetObject("label10.Font")));
			this.label10.Image = ((System.Drawing.Image)(manager.GetObject("label10.Image")));
			this.label10.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label10.ImageAlign")));
			this.label10.ImageIndex = ((int)(manager.GetObject("label10.ImageIndex")));
			this.label10.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("label10.ImeMode")));
			this.label10.Location = ((System.Drawing.Point)(manager.GetObject("label10.Location")));
			this.label10.Name = "label10";
			this.label10.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("label10.RightToLeft")));
			this.label10.Size = ((System.Drawing.Size)(manager.GetObject("label10.Size")));
			this.label10.TabIndex = ((int)(manager.GetObject("label10.TabIndex")));
			this.label10.Text = manager.GetString("label10.Text");
			this.label10.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("label10.TextAlign")));
			this.label10.Visible = ((bool)(manager.GetObject("label10.Visible")));
			// 
			// cbHAlign
			// 
			this.horizontalAlignComboBox.AccessibleDescription = ((string)(manager.GetObject("cbHAlign.AccessibleDescription")));
			this.horizontalAlignComboBox.AccessibleName = ((string)(manager.GetObject("cbHAlign.AccessibleName")));
			this.horizontalAlignComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("cbHAlign.Anchor")));
			this.horizontalAlignComboBox.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("cbHAlign.BackgroundImage")));
			this.horizontalAlignComboBox.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("cbHAlign.Dock")));
			this.horizontalAlignComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.horizontalAlignComboBox.Enabled = ((bool)(manager.GetObject("cbHAlign.Enabled")));
			this.horizontalAlignComboBox.Font = ((System.Drawing.Font)(manager.GetObject("cbHAlign.Font")));
			this.horizontalAlignComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("cbHAlign.ImeMode")));
			this.horizontalAlignComboBox.IntegralHeight = ((bool)(manager.GetObject("cbHAlign.IntegralHeight")));
			this.horizontalAlignComboBox.ItemHeight = ((int)(manager.GetObject("cbHAlign.ItemHeight")));
			this.horizontalAlignComboBox.Items.AddRange(new object[] {
													 manager.GetString("cbHAlign.Items"),
													 manager.GetString("cbHAlign.Items1"),
													 manager.GetString("cbHAlign.Items2"),
													 manager.GetString("cbHAlign.Items3")});
			this.horizontalAlignComboBox.Location = ((System.Drawing.Point)(manager.GetObject("cbHAlign.Location")));
			this.horizontalAlignComboBox.MaxDropDownItems = ((int)(manager.GetObject("cbHAlign.MaxDropDownItems")));
			this.horizontalAlignComboBox.MaxLength = ((int)(manager.GetObject("cbHAlign.MaxLength")));
			this.horizontalAlignComboBox.Name = "cbHAlign";
			this.horizontalAlignComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("cbHAlign.RightToLeft")));
			this.horizontalAlignComboBox.Size = ((System.Drawing.Size)(manager.GetObject("cbHAlign.Size")));
			this.horizontalAlignComboBox.TabIndex = ((int)(manager.GetObject("cbHAlign.TabIndex")));
			this.horizontalAlignComboBox.Text = manager.GetString("cbHAlign.Text");
			this.horizontalAlignComboBox.Visible = ((bool)(manager.GetObject("cbHAlign.Visible")));
			this.horizontalAlignComboBox.SelectedIndexChanged += new System.EventHandler(this.HorizontalAlign_SelectedIndexChanged);
			// 
			// cbVAlign
			// 
			this.verticalAlignComboBox.AccessibleDescription = ((string)(manager.GetObject("cbVAlign.AccessibleDescription")));
			this.verticalAlignComboBox.AccessibleName = ((string)(manager.GetObject("cbVAlign.AccessibleName")));
			this.verticalAlignComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("cbVAlign.Anchor")));
			this.verticalAlignComboBox.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("cbVAlign.BackgroundImage")));
			this.verticalAlignComboBox.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("cbVAlign.Dock")));
			this.verticalAlignComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.verticalAlignComboBox.Enabled = ((bool)(manager.GetObject("cbVAlign.Enabled")));
			this.verticalAlignComboBox.Font = ((System.Drawing.Font)(manager.GetObject("cbVAlign.Font")));
			this.verticalAlignComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("cbVAlign.ImeMode")));
			this.verticalAlignComboBox.IntegralHeight = ((bool)(manager.GetObject("cbVAlign.IntegralHeight")));
			this.verticalAlignComboBox.ItemHeight = ((int)(manager.GetObject("cbVAlign.ItemHeight")));
			this.verticalAlignComboBox.Items.AddRange(new object[] {
													 manager.GetString("cbVAlign.Items"),
													 manager.GetString("cbVAlign.Items1"),
													 manager.GetString("cbVAlign.Items2")});
			this.verticalAlignComboBox.Location = ((System.Drawing.Point)(manager.GetObject("cbVAlign.Location")));
			this.verticalAlignComboBox.MaxDropDownItems = ((int)(manager.GetObject("cbVAlign.MaxDropDownItems")));
			this.verticalAlignComboBox.MaxLength = ((int)(manager.GetObject("cbVAlign.MaxLength")));
			this.verticalAlignComboBox.Name = "cbVAlign";
			this.verticalAlignComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("cbVAlign.RightToLeft")));
			this.verticalAlignComboBox.Size = ((System.Drawing.Size)(manager.GetObject("cbVAlign.Size")));
			this.verticalAlignComboBox.TabIndex = ((int)(manager.GetObject("cbVAlign.TabIndex")));
			this.verticalAlignComboBox.Text = manager.GetString("cbVAlign.Text");
			this.verticalAlignComboBox.Visible = ((bool)(manager.GetObject("cbVAlign.Visible")));
			this.verticalAlignComboBox.SelectedIndexChanged += new System.EventHandler(this.VerticalAlign_SelectedIndexChanged);
			// 
			// ovFontName
			// 
			this.fontNameOverride.AccessibleDescription = ((string)(manager.GetObject("ovFontName.AccessibleDescription")));
			this.fontNameOverride.AccessibleName = ((string)(manager.GetObject("ovFontName.AccessibleName")));
			this.fontNameOverride.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("ovFontName.Anchor")));
			this.fontNameOverride.Appearance = ((System.Windows.Forms.Appearance)(manager.GetObject("ovFontName.Appearance")));
			this.fontNameOverride.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("ovFontName.BackgroundImage")));
			this.fontNameOverride.CheckAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovFontName.CheckAlign")));
			this.fontNameOverride.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("ovFontName.Dock")));
			this.fontNameOverride.Enabled = ((bool)(manager.GetObject("ovFontName.Enabled")));
			this.fontNameOverride.FlatStyle = ((System.Windows.Forms.FlatStyle)(manager.GetObject("ovFontName.FlatStyle")));
			this.fontNameOverride.Font = ((System.Drawing.Font)(manager.GetObject("ovFontName.Font")));
			this.fontNameOverride.Image = ((System.Drawing.Image)(manager.GetObject("ovFontName.Image")));
			this.fontNameOverride.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovFontName.ImageAlign")));
			this.fontNameOverride.ImageIndex = ((int)(manager.GetObject("ovFontName.ImageIndex")));
			this.fontNameOverride.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("ovFontName.ImeMode")));
			this.fontNameOverride.Location = ((System.Drawing.Point)(manager.GetObject("ovFontName.Location")));
			this.fontNameOverride.Name = "ovFontName";
			this.fontNameOverride.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("ovFontName.RightToLeft")));
			this.fontNameOverride.Size = ((System.Drawing.Size)(manager.GetObject("ovFontName.Size")));
			this.fontNameOverride.TabIndex = ((int)(manager.GetObject("ovFontName.TabIndex")));
			this.fontNameOverride.Text = manager.GetString("ovFontName.Text");
			this.fontNameOverride.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovFontName.TextAlign")));
			this.fontNameOverride.Visible = ((bool)(manager.GetObject("ovFontName.Visible")));
			this.fontNameOverride.CheckedChanged += new System.EventHandler(this.Override_CheckedChanged);
			// 
			// ovFontSize
			// 
			this.fontSizeOverride.AccessibleDescription = ((string)(manager.GetObject("ovFontSize.AccessibleDescription")));
			this.fontSizeOverride.AccessibleName = ((string)(manager.GetObject("ovFontSize.AccessibleName")));
			this.fontSizeOverride.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("ovFontSize.Anchor")));
			this.fontSizeOverride.Appearance = ((System.Windows.Forms.Appearance)(manager.GetObject("ovFontSize.Appearance")));
			this.fontSizeOverride.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("ovFontSize.BackgroundImage")));
			this.fontSizeOverride.CheckAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovFontSize.CheckAlign")));
			this.fontSizeOverride.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("ovFontSize.Dock")));
			this.fontSizeOverride.Enabled = ((bool)(manager.GetObject("ovFontSize.Enabled")));
			this.fontSizeOverride.FlatStyle = ((System.Windows.Forms.FlatStyle)(manager.GetObject("ovFontSize.FlatStyle")));
			this.fontSizeOverride.Font = ((System.Drawing.Font)(manager.GetObject("ovFontSize.Font")));
			this.fontSizeOverride.Image = ((System.Drawing.Image)(manager.GetObject("ovFontSize.Image")));
			this.fontSizeOverride.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovFontSize.ImageAlign")));
			this.fontSizeOverride.ImageIndex = ((int)(manager.GetObject("ovFontSize.ImageIndex")));
			this.fontSizeOverride.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("ovFontSize.ImeMode")));
			this.fontSizeOverride.Location = ((System.Drawing.Point)(manager.GetObject("ovFontSize.Location")));
			this.fontSizeOverride.Name = "ovFontSize";
			this.fontSizeOverride.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("ovFontSize.RightToLeft")));
			this.fontSizeOverride.Size = ((System.Drawing.Size)(manager.GetObject("ovFontSize.Size")));
			this.fontSizeOverride.TabIndex = ((int)(manager.GetObject("ovFontSize.TabIndex")));
			this.fontSizeOverride.Text = manager.GetString("ovFontSize.Text");
			this.fontSizeOverride.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovFontSize.TextAlign")));
			this.fontSizeOverride.Visible = ((bool)(manager.GetObject("ovFontSize.Visible")));
			this.fontSizeOverride.CheckedChanged += new System.EventHandler(this.Override_CheckedChanged);
			// 
			// ovTextDeco
			// 
			this.textDecorationOverride.AccessibleDescription = ((string)(manager.GetObject("ovTextDeco.AccessibleDescription")));
			this.textDecorationOverride.AccessibleName = ((string)(manager.GetObject("ovTextDeco.AccessibleName")));
			this.textDecorationOverride.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("ovTextDeco.Anchor")));
			this.textDecorationOverride.Appearance = ((System.Windows.Forms.Appearance)(manager.GetObject("ovTextDeco.Appearance")));
			this.textDecorationOverride.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("ovTextDeco.BackgroundImage")));
			this.textDecorationOverride.CheckAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovTextDeco.CheckAlign")));
			this.textDecorationOverride.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("ovTextDeco.Dock")));
			this.textDecorationOverride.Enabled = ((bool)(manager.GetObject("ovTextDeco.Enabled")));
			this.textDecorationOverride.FlatStyle = ((System.Windows.Forms.FlatStyle)(manager.GetObject("ovTextDeco.FlatStyle")));
			this.textDecorationOverride.Font = ((System.Drawing.Font)(manager.GetObject("ovTextDeco.Font")));
			this.textDecorationOverride.Image = ((System.Drawing.Image)(manager.GetObject("ovTextDeco.Image")));
			this.textDecorationOverride.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovTextDeco.ImageAlign")));
			this.textDecorationOverride.ImageIndex = ((int)(manager.GetObject("ovTextDeco.ImageIndex")));
			this.textDecorationOverride.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("ovTextDeco.ImeMode")));
			this.textDecorationOverride.Location = ((System.Drawing.Point)(manager.GetObject("ovTextDeco.Location")));
			this.textDecorationOverride.Name = "ovTextDeco";
			this.textDecorationOverride.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("ovTextDeco.RightToLeft")));
			this.textDecorationOverride.Size = ((System.Drawing.Size)(manager.GetObject("ovTextDeco.Size")));
			this.textDecorationOverride.TabIndex = ((int)(manager.GetObject("ovTextDeco.TabIndex")));
			this.textDecorationOverride.Text = manager.GetString("ovTextDeco.Text");
			this.textDecorationOverride.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovTextDeco.TextAlign")));
			this.textDecorationOverride.Visible = ((bool)(manager.GetObject("ovTextDeco.Visible")));
			this.textDecorationOverride.CheckedChanged += new System.EventHandler(this.Override_CheckedChanged);
			// 
			// ovBackColor
			// 
			this.backColorOverride.AccessibleDescription = ((string)(manager.GetObject("ovBackColor.AccessibleDescription")));
			this.backColorOverride.AccessibleName = ((string)(manager.GetObject("ovBackColor.AccessibleName")));
			this.backColorOverride.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("ovBackColor.Anchor")));
			this.backColorOverride.Appearance = ((System.Windows.Forms.Appearance)(manager.GetObject("ovBackColor.Appearance")));
			this.backColorOverride.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("ovBackColor.BackgroundImage")));
			this.backColorOverride.CheckAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovBackColor.CheckAlign")));
			this.backColorOverride.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("ovBackColor.Dock")));
			this.backColorOverride.Enabled = ((bool)(manager.GetObject("ovBackColor.Enabled")));
			this.backColorOverride.FlatStyle = ((System.Windows.Forms.FlatStyle)(manager.GetObject("ovBackColor.FlatStyle")));
			this.backColorOverride.Font = ((System.Drawing.Font)(manager.GetObject("ovBackColor.Font")));
			this.backColorOverride.Image = ((System.Drawing.Image)(manager.GetObject("ovBackColor.Image")));
			this.backColorOverride.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovBackColor.ImageAlign")));
			this.backColorOverride.ImageIndex = ((int)(manager.GetObject("ovBackColor.ImageIndex")));
			this.backColorOverride.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("ovBackColor.ImeMode")));
			this.backColorOverride.Location = ((System.Drawing.Point)(manager.GetObject("ovBackColor.Location")));
			this.backColorOverride.Name = "ovBackColor";
			this.backColorOverride.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("ovBackColor.RightToLeft")));
			this.backColorOverride.Size = ((System.Drawing.Size)(manager.GetObject("ovBackColor.Size")));
			this.backColorOverride.TabIndex = ((int)(manager.GetObject("ovBackColor.TabIndex")));
			this.backColorOverride.Text = manager.GetString("ovBackColor.Text");
			this.backColorOverride.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovBackColor.TextAlign")));
			this.backColorOverride.Visible = ((bool)(manager.GetObject("ovBackColor.Visible")));
			this.backColorOverride.CheckedChanged += new System.EventHandler(this.Override_CheckedChanged);
			// 
			// ovForeColor
			// 
			this.foreColorOverride.AccessibleDescription = ((string)(manager.GetObject("ovForeColor.AccessibleDescription")));
			this.foreColorOverride.AccessibleName = ((string)(manager.GetObject("ovForeColor.AccessibleName")));
			this.foreColorOverride.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("ovForeColor.Anchor")));
			this.foreColorOverride.Appearance = ((System.Windows.Forms.Appearance)(manager.GetObject("ovForeColor.Appearance")));
			this.foreColorOverride.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("ovForeColor.BackgroundImage")));
			this.foreColorOverride.CheckAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovForeColor.CheckAlign")));
			this.foreColorOverride.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("ovForeColor.Dock")));
			this.foreColorOverride.Enabled = ((bool)(manager.GetObject("ovForeColor.Enabled")));
			this.foreColorOverride.FlatStyle = ((System.Windows.Forms.FlatStyle)(manager.GetObject("ovForeColor.FlatStyle")));
			this.foreColorOverride.Font = ((System.Drawing.Font)(manager.GetObject("ovForeColor.Font")));
			this.foreColorOverride.Image = ((System.Drawing.Image)(manager.GetObject("ovForeColor.Image")));
			this.foreColorOverride.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovForeColor.ImageAlign")));
			this.foreColorOverride.ImageIndex = ((int)(manager.GetObject("ovForeColor.ImageIndex")));
			this.foreColorOverride.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("ovForeColor.ImeMode")));
			this.foreColorOverride.Location = ((System.Drawing.Point)(manager.GetObject("ovForeColor.Location")));
			this.foreColorOverride.Name = "ovForeColor";
			this.foreColorOverride.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("ovForeColor.RightToLeft")));
			this.foreColorOverride.Size = ((System.Drawing.Size)(manager.GetObject("ovForeColor.Size")));
			this.foreColorOverride.TabIndex = ((int)(manager.GetObject("ovForeColor.TabIndex")));
			this.foreColorOverride.Text = manager.GetString("ovForeColor.Text");
			this.foreColorOverride.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovForeColor.TextAlign")));
			this.foreColorOverride.Visible = ((bool)(manager.GetObject("ovForeColor.Visible")));
			this.foreColorOverride.CheckedChanged += new System.EventHandler(this.Override_CheckedChanged);
			// 
			// ovHAlign
			// 
			this.horizontalAlignOverride.AccessibleDescription = ((string)(manager.GetObject("ovHAlign.AccessibleDescription")));
			this.horizontalAlignOverride.AccessibleName = ((string)(manager.GetObject("ovHAlign.AccessibleName")));
			this.horizontalAlignOverride.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("ovHAlign.Anchor")));
			this.horizontalAlignOverride.Appearance = ((System.Windows.Forms.Appearance)(manager.GetObject("ovHAlign.Appearance")));
			this.horizontalAlignOverride.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("ovHAlign.BackgroundImage")));
			this.horizontalAlignOverride.CheckAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovHAlign.CheckAlign")));
			this.horizontalAlignOverride.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("ovHAlign.Dock")));
			this.horizontalAlignOverride.Enabled = ((bool)(manager.GetObject("ovHAlign.Enabled")));
			this.horizontalAlignOverride.FlatStyle = ((System.Windows.Forms.FlatStyle)(manager.GetObject("ovHAlign.FlatStyle")));
			this.horizontalAlignOverride.Font = ((System.Drawing.Font)(manager.GetObject("ovHAlign.Font")));
			this.horizontalAlignOverride.Image = ((System.Drawing.Image)(manager.GetObject("ovHAlign.Image")));
			this.horizontalAlignOverride.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovHAlign.ImageAlign")));
			this.horizontalAlignOverride.ImageIndex = ((int)(manager.GetObject("ovHAlign.ImageIndex")));
			this.horizontalAlignOverride.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("ovHAlign.ImeMode")));
			this.horizontalAlignOverride.Location = ((System.Drawing.Point)(manager.GetObject("ovHAlign.Location")));
			this.horizontalAlignOverride.Name = "ovHAlign";
			this.horizontalAlignOverride.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("ovHAlign.RightToLeft")));
			this.horizontalAlignOverride.Size = ((System.Drawing.Size)(manager.GetObject("ovHAlign.Size")));
			this.horizontalAlignOverride.TabIndex = ((int)(manager.GetObject("ovHAlign.TabIndex")));
			this.horizontalAlignOverride.Text = manager.GetString("ovHAlign.Text");
			this.horizontalAlignOverride.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovHAlign.TextAlign")));
			this.horizontalAlignOverride.Visible = ((bool)(manager.GetObject("ovHAlign.Visible")));
			this.horizontalAlignOverride.CheckedChanged += new System.EventHandler(this.Override_CheckedChanged);
			// 
			// ovVAlign
			// 
			this.verticalAlignOverride.AccessibleDescription = ((string)(manager.GetObject("ovVAlign.AccessibleDescription")));
			this.verticalAlignOverride.AccessibleName = ((string)(manager.GetObject("ovVAlign.AccessibleName")));
			this.verticalAlignOverride.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("ovVAlign.Anchor")));
			this.verticalAlignOverride.Appearance = ((System.Windows.Forms.Appearance)(manager.GetObject("ovVAlign.Appearance")));
			this.verticalAlignOverride.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("ovVAlign.BackgroundImage")));
			this.verticalAlignOverride.CheckAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovVAlign.CheckAlign")));
			this.verticalAlignOverride.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("ovVAlign.Dock")));
			this.verticalAlignOverride.Enabled = ((bool)(manager.GetObject("ovVAlign.Enabled")));
			this.verticalAlignOverride.FlatStyle = ((System.Windows.Forms.FlatStyle)(manager.GetObject("ovVAlign.FlatStyle")));
			this.verticalAlignOverride.Font = ((System.Drawing.Font)(manager.GetObject("ovVAlign.Font")));
			this.verticalAlignOverride.Image = ((System.Drawing.Image)(manager.GetObject("ovVAlign.Image")));
			this.verticalAlignOverride.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovVAlign.ImageAlign")));
			this.verticalAlignOverride.ImageIndex = ((int)(manager.GetObject("ovVAlign.ImageIndex")));
			this.verticalAlignOverride.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("ovVAlign.ImeMode")));
			this.verticalAlignOverride.Location = ((System.Drawing.Point)(manager.GetObject("ovVAlign.Location")));
			this.verticalAlignOverride.Name = "ovVAlign";
			this.verticalAlignOverride.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("ovVAlign.RightToLeft")));
			this.verticalAlignOverride.Size = ((System.Drawing.Size)(manager.GetObject("ovVAlign.Size")));
			this.verticalAlignOverride.TabIndex = ((int)(manager.GetObject("ovVAlign.TabIndex")));
			this.verticalAlignOverride.Text = manager.GetString("ovVAlign.Text");
			this.verticalAlignOverride.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovVAlign.TextAlign")));
			this.verticalAlignOverride.Visible = ((bool)(manager.GetObject("ovVAlign.Visible")));
			this.verticalAlignOverride.CheckedChanged += new System.EventHandler(this.Override_CheckedChanged);
			// 
			// cbItalic
			// 
			this.italicComboBox.AccessibleDescription = ((string)(manager.GetObject("cbItalic.AccessibleDescription")));
			this.italicComboBox.AccessibleName = ((string)(manager.GetObject("cbItalic.AccessibleName")));
			this.italicComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("cbItalic.Anchor")));
			this.italicComboBox.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("cbItalic.BackgroundImage")));
			this.italicComboBox.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("cbItalic.Dock")));
			this.italicComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.italicComboBox.Enabled = ((bool)(manager.GetObject("cbItalic.Enabled")));
			this.italicComboBox.Font = ((System.Drawing.Font)(manager.GetObject("cbItalic.Font")));
			this.italicComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("cbItalic.ImeMode")));
			this.italicComboBox.IntegralHeight = ((bool)(manager.GetObject("cbItalic.IntegralHeight")));
			this.italicComboBox.ItemHeight = ((int)(manager.GetObject("cbItalic.ItemHeight")));
			this.italicComboBox.Items.AddRange(new object[] {
													 manager.GetString("cbItalic.Items"),
													 manager.GetString("cbItalic.Items1")});
			this.italicComboBox.Location = ((System.Drawing.Point)(manager.GetObject("cbItalic.Location")));
			this.italicComboBox.MaxDropDownItems = ((int)(manager.GetObject("cbItalic.MaxDropDownItems")));
			this.italicComboBox.MaxLength = ((int)(manager.GetObject("cbItalic.MaxLength")));
			this.italicComboBox.Name = "cbItalic";
			this.italicComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("cbItalic.RightToLeft")));
			this.italicComboBox.Size = ((System.Drawing.Size)(manager.GetObject("cbItalic.Size")));
			this.italicComboBox.TabIndex = ((int)(manager.GetObject("cbItalic.TabIndex")));
			this.italicComboBox.Text = manager.GetString("cbItalic.Text");
			this.italicComboBox.Visible = ((bool)(manager.GetObject("cbItalic.Visible")));
			this.italicComboBox.SelectedIndexChanged += new System.EventHandler(this.Italic_SelectedIndexChanged);
			// 
			// cbUnderline
			// 
			this.underlineComboBox.AccessibleDescription = ((string)(manager.GetObject("cbUnderline.AccessibleDescription")));
			this.underlineComboBox.AccessibleName = ((string)(manager.GetObject("cbUnderline.AccessibleName")));
			this.underlineComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("cbUnderline.Anchor")));
			this.underlineComboBox.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("cbUnderline.BackgroundImage")));
			this.underlineComboBox.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("cbUnderline.Dock")));
			this.underlineComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.underlineComboBox.Enabled = ((bool)(manager.GetObject("cbUnderline.Enabled")));
			this.underlineComboBox.Font = ((System.Drawing.Font)(manager.GetObject("cbUnderline.Font")));
			this.underlineComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("cbUnderline.ImeMode")));
			this.underlineComboBox.IntegralHeight = ((bool)(manager.GetObject("cbUnderline.IntegralHeight")));
			this.underlineComboBox.ItemHeight = ((int)(manager.GetObject("cbUnderline.ItemHeight")));
			this.underlineComboBox.Items.AddRange(new object[] {
													 manager.GetString("cbUnderline.Items"),
													 manager.GetString("cbUnderline.Items1")});
			this.underlineComboBox.Location = ((System.Drawing.Point)(manager.GetObject("cbUnderline.Location")));
			this.underlineComboBox.MaxDropDownItems = ((int)(manager.GetObject("cbUnderline.MaxDropDownItems")));
			this.underlineComboBox.MaxLength = ((int)(manager.GetObject("cbUnderline.MaxLength")));
			this.underlineComboBox.Name = "cbUnderline";
			this.underlineComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("cbUnderline.RightToLeft")));
			this.underlineComboBox.Size = ((System.Drawing.Size)(manager.GetObject("cbUnderline.Size")));
			this.underlineComboBox.TabIndex = ((int)(manager.GetObject("cbUnderline.TabIndex")));
			this.underlineComboBox.Text = manager.GetString("cbUnderline.Text");
			this.underlineComboBox.Visible = ((bool)(manager.GetObject("cbUnderline.Visible")));
			this.underlineComboBox.SelectedIndexChanged += new System.EventHandler(this.TextDecoration_SelectedIndexChanged);
			// 
			// cbStrikeThrough
			// 
			this.strikeThroughComboBox.AccessibleDescription = ((string)(manager.GetObject("cbStrikeThrough.AccessibleDescription")));
			this.strikeThroughComboBox.AccessibleName = ((string)(manager.GetObject("cbStrikeThrough.AccessibleName")));
			this.strikeThroughComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("cbStrikeThrough.Anchor")));
			this.strikeThroughComboBox.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("cbStrikeThrough.BackgroundImage")));
			this.strikeThroughComboBox.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("cbStrikeThrough.Dock")));
			this.strikeThroughComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.strikeThroughComboBox.Enabled = ((bool)(manager.GetObject("cbStrikeThrough.Enabled")));
			this.strikeThroughComboBox.Font = ((System.Drawing.Font)(manager.GetObject("cbStrikeThrough.Font")));
			this.strikeThroughComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("cbStrikeThrough.ImeMode")));
			this.strikeThroughComboBox.IntegralHeight = ((bool)(manager.GetObject("cbStrikeThrough.IntegralHeight")));
			this.strikeThroughComboBox.ItemHeight = ((int)(manager.GetObject("cbStrikeThrough.ItemHeight")));
			this.strikeThroughComboBox.Items.AddRange(new object[] {
													 manager.GetString("cbStrikeThrough.Items"),
													 manager.GetString("cbStrikeThrough.Items1")});
			this.strikeThroughComboBox.Location = ((System.Drawing.Point)(manager.GetObject("cbStrikeThrough.Location")));
			this.strikeThroughComboBox.MaxDropDownItems = ((int)(manager.GetObject("cbStrikeThrough.MaxDropDownItems")));
			this.strikeThroughComboBox.MaxLength = ((int)(manager.GetObject("cbStrikeThrough.MaxLength")));
			this.strikeThroughComboBox.Name = "cbStrikeThrough";
			this.strikeThroughComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("cbStrikeThrough.RightToLeft")));
			this.strikeThroughComboBox.Size = ((System.Drawing.Size)(manager.GetObject("cbStrikeThrough.Size")));
			this.strikeThroughComboBox.TabIndex = ((int)(manager.GetObject("cbStrikeThrough.TabIndex")));
			this.strikeThroughComboBox.Text = manager.GetString("cbStrikeThrough.Text");
			this.strikeThroughComboBox.Visible = ((bool)(manager.GetObject("cbStrikeThrough.Visible")));
			this.strikeThroughComboBox.SelectedIndexChanged += new System.EventHandler(this.TextDecoration_SelectedIndexChanged);
			// 
			// ovFontBold
			// 
			this.fontBoldOverride.AccessibleDescription = ((string)(manager.GetObject("ovFontBold.AccessibleDescription")));
			this.fontBoldOverride.AccessibleName = ((string)(manager.GetObject("ovFontBold.AccessibleName")));
			this.fontBoldOverride.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("ovFontBold.Anchor")));
			this.fontBoldOverride.Appearance = ((System.Windows.Forms.Appearance)(manager.GetObject("ovFontBold.Appearance")));
			this.fontBoldOverride.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("ovFontBold.BackgroundImage")));
			this.fontBoldOverride.CheckAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovFontBold.CheckAlign")));
			this.fontBoldOverride.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("ovFontBold.Dock")));
			this.fontBoldOverride.Enabled = ((bool)(manager.GetObject("ovFontBold.Enabled")));
			this.fontBoldOverride.FlatStyle = ((System.Windows.Forms.FlatStyle)(manager.GetObject("ovFontBold.FlatStyle")));
			this.fontBoldOverride.Font = ((System.Drawing.Font)(manager.GetObject("ovFontBold.Font")));
			this.fontBoldOverride.Image = ((System.Drawing.Image)(manager.GetObject("ovFontBold.Image")));
			this.fontBoldOverride.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovFontBold.ImageAlign")));
			this.fontBoldOverride.ImageIndex = ((int)(manager.GetObject("ovFontBold.ImageIndex")));
			this.fontBoldOverride.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("ovFontBold.ImeMode")));
			this.fontBoldOverride.Location = ((System.Drawing.Point)(manager.GetObject("ovFontBold.Location")));
			this.fontBoldOverride.Name = "ovFontBold";
			this.fontBoldOverride.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("ovFontBold.RightToLeft")));
			this.fontBoldOverride.Size = ((System.Drawing.Size)(manager.GetObject("ovFontBold.Size")));
			this.fontBoldOverride.TabIndex = ((int)(manager.GetObject("ovFontBold.TabIndex")));
			this.fontBoldOverride.Text = manager.GetString("ovFontBold.Text");
			this.fontBoldOverride.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovFontBold.TextAlign")));
			this.fontBoldOverride.Visible = ((bool)(manager.GetObject("ovFontBold.Visible")));
			this.fontBoldOverride.CheckedChanged += new System.EventHandler(this.Override_CheckedChanged);
			// 
			// ovFontItalic
			// 
			this.fontItalicOverride.AccessibleDescription = ((string)(manager.GetObject("ovFontItalic.AccessibleDescription")));
			this.fontItalicOverride.AccessibleName = ((string)(manager.GetObject("ovFontItalic.AccessibleName")));
			this.fontItalicOverride.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("ovFontItalic.Anchor")));
			this.fontItalicOverride.Appearance = ((System.Windows.Forms.Appearance)(manager.GetObject("ovFontItalic.Appearance")));
			this.fontItalicOverride.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("ovFontItalic.BackgroundImage")));
			this.fontItalicOverride.CheckAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovFontItalic.CheckAlign")));
			this.fontItalicOverride.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("ovFontItalic.Dock")));
			this.fontItalicOverride.Enabled = ((bool)(manager.GetObject("ovFontItalic.Enabled")));
			this.fontItalicOverride.FlatStyle = ((System.Windows.Forms.FlatStyle)(manager.GetObject("ovFontItalic.FlatStyle")));
			this.fontItalicOverride.Font = ((System.Drawing.Font)(manager.GetObject("ovFontItalic.Font")));
			this.fontItalicOverride.Image = ((System.Drawing.Image)(manager.GetObject("ovFontItalic.Image")));
			this.fontItalicOverride.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovFontItalic.ImageAlign")));
			this.fontItalicOverride.ImageIndex = ((int)(manager.GetObject("ovFontItalic.ImageIndex")));
			this.fontItalicOverride.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("ovFontItalic.ImeMode")));
			this.fontItalicOverride.Location = ((System.Drawing.Point)(manager.GetObject("ovFontItalic.Location")));
			this.fontItalicOverride.Name = "ovFontItalic";
			this.fontItalicOverride.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("ovFontItalic.RightToLeft")));
			this.fontItalicOverride.Size = ((System.Drawing.Size)(manager.GetObject("ovFontItalic.Size")));
			this.fontItalicOverride.TabIndex = ((int)(manager.GetObject("ovFontItalic.TabIndex")));
			this.fontItalicOverride.Text = manager.GetString("ovFontItalic.Text");
			this.fontItalicOverride.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("ovFontItalic.TextAlign")));
			this.fontItalicOverride.Visible = ((bool)(manager.GetObject("ovFontItalic.Visible")));
			this.fontItalicOverride.CheckedChanged += new System.EventHandler(this.Override_CheckedChanged);
			// 
			// comboBoxScript
			// 
			this.scriptComboBox.AccessibleDescription = ((string)(manager.GetObject("comboBoxScript.AccessibleDescription")));
			this.scriptComboBox.AccessibleName = ((string)(manager.GetObject("comboBoxScript.AccessibleName")));
			this.scriptComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("comboBoxScript.Anchor")));
			this.scriptComboBox.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("comboBoxScript.BackgroundImage")));
			this.scriptComboBox.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("comboBoxScript.Dock")));
			this.scriptComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.scriptComboBox.Enabled = ((bool)(manager.GetObject("comboBoxScript.Enabled")));
			this.scriptComboBox.Font = ((System.Drawing.Font)(manager.GetObject("comboBoxScript.Font")));
			this.scriptComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("comboBoxScript.ImeMode")));
			this.scriptComboBox.IntegralHeight = ((bool)(manager.GetObject("comboBoxScript.IntegralHeight")));
			this.scriptComboBox.ItemHeight = ((int)(manager.GetObject("comboBoxScript.ItemHeight")));
			this.scriptComboBox.Location = ((System.Drawing.Point)(manager.GetObject("comboBoxScript.Location")));
			this.scriptComboBox.MaxDropDownItems = ((int)(manager.GetObject("comboBoxScript.MaxDropDownItems")));
			this.scriptComboBox.MaxLength = ((int)(manager.GetObject("comboBoxScript.MaxLength")));
			this.scriptComboBox.Name = "comboBoxScript";
			this.scriptComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("comboBoxScript.RightToLeft")));
			this.scriptComboBox.Size = ((System.Drawing.Size)(manager.GetObject("comboBoxScript.Size")));
			this.scriptComboBox.TabIndex = ((int)(manager.GetObject("comboBoxScript.TabIndex")));
			this.scriptComboBox.Text = manager.GetString("comboBoxScript.Text");
			this.scriptComboBox.Visible = ((bool)(manager.GetObject("comboBoxScript.Visible")));
			this.scriptComboBox.SelectedIndexChanged += new System.EventHandler(this.Script_SelectedIndexChanged);
			// 
			// labelScript
			// 
			this.scriptLabel.AccessibleDescription = ((string)(manager.GetObject("labelScript.AccessibleDescription")));
			this.scriptLabel.AccessibleName = ((string)(manager.GetObject("labelScript.AccessibleName")));
			this.scriptLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("labelScript.Anchor")));
			this.scriptLabel.AutoSize = ((bool)(manager.GetObject("labelScript.AutoSize")));
			this.scriptLabel.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("labelScript.Dock")));
			this.scriptLabel.Enabled = ((bool)(manager.GetObject("labelScript.Enabled")));
			this.scriptLabel.Font = ((System.Drawing.Font)(manager.GetObject("labelScript.Font")));
			this.scriptLabel.Image = ((System.Drawing.Image)(manager.GetObject("labelScript.Image")));
			this.scriptLabel.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("labelScript.ImageAlign")));
			this.scriptLabel.ImageIndex = ((int)(manager.GetObject("labelScript.ImageIndex")));
			this.scriptLabel.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("labelScript.ImeMode")));
			this.scriptLabel.Location = ((System.Drawing.Point)(manager.GetObject("labelScript.Location")));
			this.scriptLabel.Name = "labelScript";
			this.scriptLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("labelScript.RightToLeft")));
			this.scriptLabel.Size = ((System.Drawing.Size)(manager.GetObject("labelScript.Size")));
			this.scriptLabel.TabIndex = ((int)(manager.GetObject("labelScript.TabIndex")));
			this.scriptLabel.Text = manager.GetString("labelScript.Text");
			this.scriptLabel.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("labelScript.TextAlign")));
			this.scriptLabel.Visible = ((bool)(manager.GetObject("labelScript.Visible")));
			// 
			// $this
			// 
			this.AccessibleDescription = ((string)(manager.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(manager.GetObject("$this.AccessibleName")));
			this.AutoScroll = ((bool)(manager.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(manager.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(manager.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.scriptLabel);
			this.Controls.Add(this.scriptComboBox);
			this.Controls.Add(this.fontItalicOverride);
			this.Controls.Add(this.fontBoldOverride);
			this.Controls.Add(this.strikeThroughComboBox);
			this.Controls.Add(this.underlineComboBox);
			this.Controls.Add(this.italicComboBox);
			this.Controls.Add(this.verticalAlignOverride);
			this.Controls.Add(this.horizontalAlignOverride);
			this.Controls.Add(this.foreColorOverride);
			this.Controls.Add(this.backColorOverride);
			this.Controls.Add(this.textDecorationOverride);
			this.Controls.Add(this.fontSizeOverride);
			this.Controls.Add(this.fontNameOverride);
			this.Controls.Add(this.verticalAlignComboBox);
			this.Controls.Add(this.horizontalAlignComboBox);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.boldComboBox);
			this.Controls.Add(this.fontSizeComboBox);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.fontNameComboBox);
			this.Controls.Add(this.deleteStyleButton);
			this.Controls.Add(this.newStyleButton);
			this.Controls.Add(this.styleListBox);
			this.Enabled = ((bool)(manager.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(manager.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(manager.GetObject("$this.Location")));
			this.Name = "StyleSettingsSheet";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(manager.GetObject("$this.Size")));
			this.TextChanged += new System.EventHandler(this.FontName_Changed);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Shows or hides all nine override check boxes in one layout pass. Both branches record
		/// the font-name combo's left edge and its distance from the font-name override box before
		/// changing visibility.
		/// </summary>
		private void ShowOverrides(bool bShow)
		{
			// Already in the requested state: nothing to change.
			if (bShow == overridesVisible)
			{
				return;
			}
			base.SuspendLayout();
			if (!bShow)
			{
				int left = fontNameOverride.Left;
				fontNameLeft = fontNameComboBox.Left;
				overrideOffset = fontNameLeft - left;
				fontNameOverride.Visible = false;
				fontSizeOverride.Visible = false;
				fontBoldOverride.Visible = false;
				fontItalicOverride.Visible = false;
				textDecorationOverride.Visible = false;
				backColorOverride.Visible = false;
				foreColorOverride.Visible = false;
				horizontalAlignOverride.Visible = false;
				verticalAlignOverride.Visible = false;
			}
			else
			{
				int overrideLeft = fontNameOverride.Left;
				fontNameLeft = fontNameComboBox.Left;
				overrideOffset = fontNameLeft - overrideLeft;
				fontNameOverride.Visible = true;
				fontSizeOverride.Visible = true;
				fontBoldOverride.Visible = true;
				fontItalicOverride.Visible = true;
				textDecorationOverride.Visible = true;
				backColorOverride.Visible = true;
				foreColorOverride.Visible = true;
				horizontalAlignOverride.Visible = true;
				verticalAlignOverride.Visible = true;
			}
			// ResumeLayout(true) performs the pending layout at once, so all boxes appear or
			// disappear together.
			base.ResumeLayout(true);
			overridesVisible = bShow;
		}
		/// <summary>
		/// Loads the selected style into every control with updating set, so none of the value
		/// handlers write back. Root styles, those with no parent, hide the override boxes because
		/// there is nothing to inherit from.
		/// </summary>
		private void StyleListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (styleListBox.SelectedIndex == -1)
			{
				return;
			}
			updating = true;
			Style style = styleSheet[styleListBox.SelectedIndex];
			ShowOverrides(style.Parent != null);
			string ownFontName = style.FontName as string;
			string parentFontName;
			if (style.Parent != null)
			{
				parentFontName = style.Parent.FontName as string;
			}
			else
			{
				parentFontName = null;
			}
			// The style's own font name wins; otherwise the parent's is shown.
			string shownFontName = (ownFontName == null) ? (style.Parent.FontName as string) : ownFontName;
			// Font names are stored wrapped in double quotes (see FontName_Changed), so the quotes
			// are stripped for display: "\"Arial\"" becomes "Arial".
			if (shownFontName.StartsWith("\""))
			{
				shownFontName = shownFontName.Substring(1, shownFontName.Length - 1);
			}
			if (shownFontName.EndsWith("\""))
			{
				shownFontName = shownFontName.Substring(0, shownFontName.Length - 1);
			}
			fontNameComboBox.Text = shownFontName;
			// The font-name override is ticked whenever the displayed name differs from the
			// parent's stored name, and it is ticked for a root style, whose parentFontName is
			// null.
			fontNameOverride.Checked = fontNameComboBox.Text != parentFontName;
			fontSizeOverride.Checked = style.FontSize != null;
			if (style.FontSize != null)
			{
				fontSizeComboBox.Text = ((float) style.FontSize).ToString();
			}
			else if ((style.Parent != null) && (style.Parent.FontSize != null))
			{
				fontSizeComboBox.Text = ((float) style.Parent.FontSize).ToString();
			}
			else
			{
				// With no size on the style or its parent, 10 is shown.
				fontSizeComboBox.Text = "10";
			}
			fontBoldOverride.Checked = style.FontBold != null;
			bool bold = false;
			if (style.FontBold != null)
			{
				bold = (bool) style.FontBold;
			}
			else if (style.Parent != null)
			{
				if (style.Parent.FontBold == null)
				{
					bold = false;
				}
				else
				{
					bold = (bool) style.Parent.FontBold;
				}
			}
			// Index 0 is the "true" item and index 1 the "false" item; the same mapping is used
			// for italic, underline and strikethrough.
			boldComboBox.SelectedIndex = bold ? 0 : 1;
			// Underline and strikethrough share one override box, keyed only on whether
			// FontUnderline is set.
			textDecorationOverride.Checked = style.FontUnderline != null;
			bool underline = false;
			bool strikeThrough = false;
			if (style.FontUnderline != null)
			{
				underline = (bool) style.FontUnderline;
				// When the style sets FontUnderline, FontStrikeThrough is unboxed as bool as well,
				// so the two are expected to be set together, as
				// TextDecoration_SelectedIndexChanged does.
				strikeThrough = (bool) style.FontStrikeThrough;
			}
			else if (style.Parent != null)
			{
				underline = (style.Parent.FontUnderline != null) ? ((bool) style.Parent.FontUnderline) : false;
				strikeThrough = (style.Parent.FontStrikeThrough != null) ? ((bool) style.Parent.FontStrikeThrough) : false;
			}
			underlineComboBox.SelectedIndex = underline ? 0 : 1;
			strikeThroughComboBox.SelectedIndex = strikeThrough ? 0 : 1;
			fontItalicOverride.Checked = style.FontItalic != null;
			bool italic = false;
			if (style.FontItalic != null)
			{
				italic = (bool) style.FontItalic;
			}
			else if (style.Parent != null)
			{
				italic = (style.Parent.FontItalic != null) ? ((bool) style.Parent.FontItalic) : false;
			}
			italicComboBox.SelectedIndex = italic ? 0 : 1;
			backColorOverride.Checked = style.BackColor != null;
			if (style.BackColor != null)
			{
				backColorDropDown.SelectedColor = (System.Drawing.Color) style.BackColor;
			}
			else if (style.Parent != null)
			{
				if (style.Parent.BackColor != null)
				{
					backColorDropDown.SelectedColor = (System.Drawing.Color) style.Parent.BackColor;
				}
				else
				{
					backColorDropDown.SelectedColor = System.Drawing.Color.Empty;
				}
			}
			else
			{
				backColorDropDown.SelectedColor = System.Drawing.Color.Empty;
			}
			foreColorOverride.Checked = style.ForeColor != null;
			if (style.ForeColor != null)
			{
				foreColorDropDown.SelectedColor = (System.Drawing.Color) style.ForeColor;
			}
			else if (style.Parent != null)
			{
				if (style.Parent.ForeColor != null)
				{
					foreColorDropDown.SelectedColor = (System.Drawing.Color) style.Parent.ForeColor;
				}
				else
				{
					foreColorDropDown.SelectedColor = System.Drawing.Color.Empty;
				}
			}
			else
			{
				foreColorDropDown.SelectedColor = System.Drawing.Color.Empty;
			}
			horizontalAlignOverride.Checked = style.Alignment != null;
			if (style.Alignment != null)
			{
				// The enum value is used directly as the combo index, which matches the Left,
				// Right, Center, Justify item order used by the handlers. When the parent has no
				// alignment either, the combo keeps its previous selection.
				horizontalAlignComboBox.SelectedIndex = (int) style.Alignment;
			}
			else if (style.Parent != null)
			{
				if (style.Parent.Alignment != null)
				{
					horizontalAlignComboBox.SelectedIndex = (int) style.Parent.Alignment;
				}
			}
			else
			{
				horizontalAlignComboBox.SelectedIndex = 0;
			}
			verticalAlignOverride.Checked = style.VerticalAlignment != null;
			if (style.VerticalAlignment != null)
			{
				verticalAlignComboBox.SelectedIndex = (int) style.VerticalAlignment;
			}
			else if (style.Parent != null)
			{
				if (style.Parent.VerticalAlignment != null)
				{
					verticalAlignComboBox.SelectedIndex = (int) style.Parent.VerticalAlignment;
				}
			}
			else
			{
				verticalAlignComboBox.SelectedIndex = 0;
			}
			// The first style in the list cannot be deleted.
			deleteStyleButton.Enabled = styleListBox.SelectedIndex != 0;
			// updating is cleared before the script list is rebuilt, so the selection made by
			// SelectScript passes through Script_SelectedIndexChanged and is stored as the style's
			// CharacterSet.
			updating = false;
			FillScriptList();
			SelectScript();
		}
		/// <summary>
		/// Ticking a box only enables it. Unticking disables the box, so it is re-ticked only by
		/// editing a value. It then clears the style's own value for that property and shows the
		/// parent's value under updating. Every branch reads style.Parent, which exists for the
		/// styles whose override boxes ShowOverrides makes visible.
		/// </summary>
		private void Override_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckBox box = (CheckBox) sender;
			if (box.Checked)
			{
				box.Enabled = true;
				return;
			}
			box.Enabled = false;
			if (!updating && (styleListBox.SelectedIndex != -1))
			{
				Style style = styleSheet[styleListBox.SelectedIndex];
				if (box.Equals(fontNameOverride))
				{
					// Unlike the other properties, the font name is set to the parent's value
					// rather than cleared to null.
					style.FontName = (string) style.Parent.FontName;
					updating = true;
					fontNameComboBox.Text = (string) style.Parent.FontName;
					updating = false;
				}
				if (box.Equals(fontSizeOverride))
				{
					style.FontSize = null;
					updating = true;
					fontSizeComboBox.Text = ((float) style.Parent.FontSize).ToString();
					updating = false;
				}
				if (box.Equals(fontBoldOverride))
				{
					style.FontBold = null;
					updating = true;
					// A missing parent value counts as false, so the "false" item, index 1, is
					// selected.
					boldComboBox.SelectedIndex = (style.Parent.FontBold != null && (bool) style.Parent.FontBold) ? 0 : 1;
					updating = false;
				}
				if (box.Equals(fontItalicOverride))
				{
					style.FontItalic = null;
					updating = true;
					italicComboBox.SelectedIndex = (style.Parent.FontItalic != null && (bool) style.Parent.FontItalic) ? 0 : 1;
					updating = false;
				}
				if (box.Equals(textDecorationOverride))
				{
					style.FontUnderline = null;
					style.FontStrikeThrough = null;
					updating = true;
					underlineComboBox.SelectedIndex = (style.Parent.FontUnderline != null && (bool) style.Parent.FontUnderline) ? 0 : 1;
					// Both decorations are reset together, matching the single shared override
					// box.
					strikeThroughComboBox.SelectedIndex = (style.Parent.FontStrikeThrough != null && (bool) style.Parent.FontStrikeThrough) ? 0 : 1;
					updating = false;
				}
				if (box.Equals(foreColorOverride))
				{
					style.ForeColor = null;
					updating = true;
					if (style.Parent.ForeColor == null)
					{
						foreColorDropDown.SelectedColor = System.Drawing.Color.Empty;
					}
					else
					{
						foreColorDropDown.SelectedColor = (System.Drawing.Color) style.Parent.ForeColor;
					}
					updating = false;
				}
				if (box.Equals(backColorOverride))
				{
					style.BackColor = null;
					updating = true;
					if (style.Parent.BackColor == null)
					{
						backColorDropDown.SelectedColor = System.Drawing.Color.Empty;
					}
					else
					{
						backColorDropDown.SelectedColor = (System.Drawing.Color) style.Parent.BackColor;
					}
					updating = false;
				}
				if (box.Equals(horizontalAlignOverride))
				{
					style.Alignment = null;
					updating = true;
					// A parent with no alignment is shown as Left; the switch maps each enum
					// member to its combo position explicitly.
					DataDynamics.ActiveReports.TextAlignment alignment = (style.Parent.Alignment == null) ? DataDynamics.ActiveReports.TextAlignment.Left : ((DataDynamics.ActiveReports.TextAlignment) style.Parent.Alignment);
					switch (alignment)
					{
						case DataDynamics.ActiveReports.TextAlignment.Left:
							horizontalAlignComboBox.SelectedIndex = 0;
							break;

						case DataDynamics.ActiveReports.TextAlignment.Right:
							horizontalAlignComboBox.SelectedIndex = 1;
							break;

						case DataDynamics.ActiveReports.TextAlignment.Center:
							horizontalAlignComboBox.SelectedIndex = 2;
							break;

						case DataDynamics.ActiveReports.TextAlignment.Justify:
							horizontalAlignComboBox.SelectedIndex = 3;
							break;
					}
					updating = false;
				}
				if (box.Equals(verticalAlignOverride))
				{
					style.VerticalAlignment = null;
					updating = true;
					// A parent with no vertical alignment is shown as Top, index 0.
					DataDynamics.ActiveReports.VerticalTextAlignment verticalAlignment = (style.Parent.VerticalAlignment == null) ? DataDynamics.ActiveReports.VerticalTextAlignment.Top : ((DataDynamics.ActiveReports.VerticalTextAlignment) style.Parent.VerticalAlignment);
					switch (verticalAlignment)
					{
						case DataDynamics.ActiveReports.VerticalTextAlignment.Top:
							verticalAlignComboBox.SelectedIndex = 0;
							break;

						case DataDynamics.ActiveReports.VerticalTextAlignment.Middle:
							verticalAlignComboBox.SelectedIndex = 1;
							break;

						case DataDynamics.ActiveReports.VerticalTextAlignment.Bottom:
							verticalAlignComboBox.SelectedIndex = 2;
							break;
					}
					updating = false;
				}
			}
		}
		/// <summary>
		/// Stores the new font name wrapped in double quotes, so "Times New Roman" is saved as
		/// "\"Times New Roman\"" and an already quoted name is left as is. The script list is
		/// rebuilt and its first entry selected even while updating is set, because the available
		/// character sets depend on the font.
		/// </summary>
		private void FontName_Changed(object sender, System.EventArgs e)
		{
			if (!updating)
			{
				Style style = styleSheet[styleListBox.SelectedIndex];
				string text = fontNameComboBox.Text;
				if (!text.StartsWith("\""))
				{
					text = "\"" + text;
				}
				if (!text.EndsWith("\""))
				{
					text = text + "\"";
				}
				style.FontName = text;
				if (overridesVisible)
				{
					fontNameOverride.Checked = true;
				}
			}
			FillScriptList();
			if (scriptComboBox.Items.Count > 0)
			{
				scriptComboBox.SelectedIndex = 0;
			}
		}
		/// <summary>
		/// A text that does not parse as a float, for example "12a" while typing, leaves the
		/// previous size on the style. The override box is still ticked in that case.
		/// </summary>
		private void FontSize_TextChanged(object sender, System.EventArgs e)
		{
			if (!updating)
			{
				Style style = styleSheet[styleListBox.SelectedIndex];
				object fontSize = style.FontSize;
				try
				{
					// float.Parse uses the current culture, so the decimal separator follows the
					// user's locale.
					style.FontSize = float.Parse(fontSizeComboBox.Text);
				}
				catch (System.Exception)
				{
					style.FontSize = fontSize;
				}
				if (overridesVisible)
				{
					fontSizeOverride.Checked = true;
				}
			}
		}
		private void Bold_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!updating)
			{
				Style style = styleSheet[styleListBox.SelectedIndex];
				// Index 0 is the "true" item, so choosing it sets FontBold to true and index 1
				// sets false.
				style.FontBold = boldComboBox.SelectedIndex == 0;
				if (overridesVisible)
				{
					fontBoldOverride.Checked = true;
				}
			}
		}
		private void Italic_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!updating)
			{
				Style style = styleSheet[styleListBox.SelectedIndex];
				style.FontItalic = italicComboBox.SelectedIndex == 0;
				if (overridesVisible)
				{
					fontItalicOverride.Checked = true;
				}
			}
		}
		private void TextDecoration_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!updating)
			{
				Style style = styleSheet[styleListBox.SelectedIndex];
				// Both flags are rewritten from both combos on either change, so FontUnderline and
				// FontStrikeThrough are always set as a pair here.
				style.FontUnderline = underlineComboBox.SelectedIndex == 0;
				style.FontStrikeThrough = strikeThroughComboBox.SelectedIndex == 0;
				if (overridesVisible)
				{
					textDecorationOverride.Checked = true;
				}
			}
		}
		private void ForeColor_Changed(object sender, System.EventArgs e)
		{
			if (!updating)
			{
				Style style = styleSheet[styleListBox.SelectedIndex];
				// Stores the drop-down's color as the style's own value and ticks the fore-color
				// override.
				style.ForeColor = foreColorDropDown.SelectedColor;
				if (overridesVisible)
				{
					foreColorOverride.Checked = true;
				}
			}
		}
		private void BackColor_Changed(object sender, System.EventArgs e)
		{
			if (!updating)
			{
				Style style = styleSheet[styleListBox.SelectedIndex];
				// Stores the drop-down's color as the style's own value and ticks the back-color
				// override.
				style.BackColor = backColorDropDown.SelectedColor;
				if (overridesVisible)
				{
					backColorOverride.Checked = true;
				}
			}
		}
		private void HorizontalAlign_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!updating)
			{
				Style style = styleSheet[styleListBox.SelectedIndex];
				// Combo positions 0 to 3 map to Left, Right, Center and Justify; any other index,
				// such as -1, leaves Alignment unchanged.
				switch (horizontalAlignComboBox.SelectedIndex)
				{
					case 0:
						style.Alignment = DataDynamics.ActiveReports.TextAlignment.Left;
						break;

					case 1:
						style.Alignment = DataDynamics.ActiveReports.TextAlignment.Right;
						break;

					case 2:
						style.Alignment = DataDynamics.ActiveReports.TextAlignment.Center;
						break;

					case 3:
						style.Alignment = DataDynamics.ActiveReports.TextAlignment.Justify;
						break;
				}
				if (overridesVisible)
				{
					horizontalAlignOverride.Checked = true;
				}
			}
		}
		private void VerticalAlign_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!updating)
			{
				Style style = styleSheet[styleListBox.SelectedIndex];
				// Combo positions 0 to 2 map to Top, Middle and Bottom; any other index leaves
				// VerticalAlignment unchanged.
				switch (verticalAlignComboBox.SelectedIndex)
				{
					case 0:
						style.VerticalAlignment = DataDynamics.ActiveReports.VerticalTextAlignment.Top;
						break;

					case 1:
						style.VerticalAlignment = DataDynamics.ActiveReports.VerticalTextAlignment.Middle;
						break;

					case 2:
						style.VerticalAlignment = DataDynamics.ActiveReports.VerticalTextAlignment.Bottom;
						break;
				}
				if (overridesVisible)
				{
					verticalAlignOverride.Checked = true;
				}
			}
		}
		/// <summary>
		/// Removes the style at the same index from both the sheet and the list, keeping their
		/// indices aligned. The selection then moves to the same position, or to the new last item;
		/// with three styles, deleting index 2 leaves two and selects index 1.
		/// </summary>
		private void DeleteStyle_Click(object sender, System.EventArgs e)
		{
			int selectedIndex = styleListBox.SelectedIndex;
			styleSheet.Remove(selectedIndex);
			styleListBox.Items.RemoveAt(selectedIndex);
			if (selectedIndex >= styleListBox.Items.Count)
			{
				styleListBox.SelectedIndex = styleListBox.Items.Count - 1;
			}
			else
			{
				styleListBox.SelectedIndex = selectedIndex;
			}
		}
		private void NewStyle_Click(object sender, System.EventArgs e)
		{
			NewStyleDialog dialog = new NewStyleDialog(styleSheet);
			dialog.ShowDialog(this);
			// Nothing is added unless the dialog produced a result in StyleName. When ParentStyleName is set, the
			// new style is added under it as its parent.
			if (dialog.StyleName != null)
			{
				try
				{
					if (dialog.ParentStyleName != null)
					{
						styleSheet.Add(dialog.StyleName, dialog.ParentStyleName);
					}
					else
					{
						styleSheet.Add(dialog.StyleName);
					}
					// The new name's list index is selected, which loads it through
					// StyleListBox_SelectedIndexChanged; this expects styleSheet.Add to append, so
					// list and sheet indices stay aligned.
					int index = styleListBox.Items.Add(dialog.StyleName);
					styleListBox.SelectedIndex = index;
				}
				catch (System.Exception)
				{
				}
			}
		}
		/// <summary>
		/// Replaces the report's styles with copies of the working sheet. The report sheet is
		/// emptied by removing index 0 Count times, then each style is added in order, under its
		/// parent's name when it has one. Its Value is then copied to the entry at the same index.
		/// Returns true.
		/// </summary>
		public bool ApplyStyles()
		{
			for (int i = report.StyleSheet.Count - 1; i >= 0; i--)
			{
				report.StyleSheet.Remove(0);
			}
			int count = styleSheet.Count;
			for (int j = 0; j < count; j++)
			{
				if (styleSheet[j].Parent == null)
				{
					report.StyleSheet.Add(styleSheet[j].Name);
				}
				else
				{
					report.StyleSheet.Add(styleSheet[j].Name, styleSheet[j].Parent.Name);
				}
			    report.StyleSheet[j].Value = styleSheet[j].Value;
			}
			return true;
		}
		/// <summary>
		/// Maps the chosen combo index through characterSetKeys to its byte key and stores that key
		/// on the selected style.
		/// </summary>
		private void Script_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (updating == false)
			{
				if (scriptComboBox.SelectedIndex >= 0)
				{
					Style stl = styleSheet[styleListBox.SelectedIndex];
					stl.CharacterSet = characterSetKeys[scriptComboBox.SelectedIndex];
				}
			}

		}
		#endregion
	}
}
