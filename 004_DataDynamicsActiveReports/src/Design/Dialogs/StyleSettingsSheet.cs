/*
 * Edits a report's named text styles in a working copy. The constructor copies the report's style
 * sheet into a scratch sheet and lists the style names. Selecting a name loads that style into the
 * editors, each editor writes its value straight back into the selected scratch style, and
 * ApplyStylesToReport copies the whole scratch sheet over the report's. For styles with a parent,
 * each property has an override check box, and a null property means the value is inherited. The
 * updating flag must be set whenever code, not the user, changes an editor, or the change handlers
 * would write the shown value back as an own value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Design.Dialogs
{
	using CheckBox = System.Windows.Forms.CheckBox;

	/// <summary>
	/// Shows the style list with two buttons, one editor per style property and an override check
	/// box beside each editor. The two colour editors are created in code rather than by
	/// InitializeComponent.
	/// </summary>
	internal class StyleSettingsSheet : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button btnNewStyle;
		private System.Windows.Forms.Button btnDeleteStyle;
		private System.Windows.Forms.ListBox styleListBox;
        private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.ComboBox cbFontName;
		private System.Windows.Forms.ComboBox cbFontSize;
		private System.Windows.Forms.ComboBox cbBold;
		private System.Windows.Forms.ComboBox cbHAlign;
		private System.Windows.Forms.ComboBox cbVAlign;
		private System.Windows.Forms.CheckBox ovFontName;
		private System.Windows.Forms.CheckBox ovFontSize;
		private System.Windows.Forms.CheckBox ovBackColor;
		private System.Windows.Forms.CheckBox ovForeColor;
		private System.Windows.Forms.CheckBox ovHAlign;
		private System.Windows.Forms.CheckBox ovVAlign;
		private System.Windows.Forms.ComboBox cbItalic;
		private System.Windows.Forms.ComboBox cbUnderline;
		private System.Windows.Forms.ComboBox cbStrikeThrough;
        /// <summary>
        /// Colour editors built in the constructor. ShowOverrideCheckBoxes moves and resizes them
        /// together with the designed editors.
        /// </summary>
        private DDColorDropDown backColorDropDown = null;
        private DDColorDropDown foreColorDropDown = null;
        /// <summary>
        /// The report whose style sheet is read once at construction and overwritten by
        /// ApplyStylesToReport.
        /// </summary>
        private DataDynamics.ActiveReports.ActiveReport report = null;
		private System.Windows.Forms.Label styleLine;
		private System.Windows.Forms.CheckBox ovTextDeco;
		private System.Windows.Forms.CheckBox ovFontBold;
		private System.Windows.Forms.CheckBox ovFontItalic;
        /// <summary>
        /// Scratch copy that the editors change. Its indexes match the items of styleListBox one
        /// for one, and every handler relies on that.
        /// </summary>
        private StyleSheet styleSheet = null;
        /// <summary>
        /// True while the override boxes are visible and the editors sit at their designed left
        /// edge. It starts true to match the designed layout.
        /// </summary>
        private bool showOverrides = false;
        /// <summary>
        /// Captured when the override boxes are hidden, and used to put the editors back. The
        /// values are only meaningful after a hide.
        /// </summary>
        private int editorLeft = 0;
        private int overrideOffset = 0;
        /// <summary>
        /// Set around programmatic editor changes, so that the change handlers skip writing to the
        /// style and override_CheckedChanged skips clearing values.
        /// </summary>
        private bool updating = false;

		/// <summary>
		/// Disposes the designer container when one exists, then lets the base class release the
		/// child controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (disposing && components != null)
            {
                components.Dispose();
			}

			base.Dispose(disposing);
		}


		/// <summary>
		/// Edits a copy of the report's styles, held by a scratch report, that ApplyStylesToReport
		/// writes back. The sheet starts in its designed layout, with the override boxes shown; the
		/// colour editors stand on the rows of their override boxes.
		/// </summary>
		public StyleSettingsSheet(ActiveReport report)
		{
			// Must run first, because the rest of the constructor reads the positions and sizes of
			// the designed controls.
			InitializeComponent();
			this.report = report;
			this.showOverrides = true;
			// Added before any hide, so they start at cbFontName's designed left edge and later
			// shift with the other editors.
			this.backColorDropDown = AddColorDropDown(this.ovBackColor, new EventHandler(this.backColorDropDown_Changed));
			this.foreColorDropDown = AddColorDropDown(this.ovForeColor, new EventHandler(this.foreColorDropDown_Changed));
			foreach (FontFamily family in FontFamily.Families)
			{
				this.cbFontName.Items.Add(family.Name);
			}
			// A fresh report's style sheet serves as the working copy, so the real report is
			// untouched until ApplyStylesToReport.
			this.styleSheet = new ActiveReport().StyleSheet;
			// CopyStyles clears its target first, so any styles the fresh sheet starts with are
			// replaced.
			CopyStyles(report.StyleSheet, this.styleSheet);
			for (int i = 0; i < this.styleSheet.Count; i++)
			{
				this.styleListBox.Items.Add(this.styleSheet[i].Name);
			}
			// Selecting the first name raises SelectedIndexChanged, which loads that style into
			// the editors. With an empty sheet the editors keep their designed text.
			if (this.styleListBox.Items.Count > 0)
			{
				this.styleListBox.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Lines a colour editor up with the other editors. It takes cbFontName's left edge, width
		/// and height, and the vertical position of the given override box's row.
		/// </summary>
		private DDColorDropDown AddColorDropDown(CheckBox row, EventHandler changed)
		{
			DDColorDropDown dropDown = new DDColorDropDown();
			dropDown.SetBounds(this.cbFontName.Left, row.Top, this.cbFontName.Width, this.cbFontName.Height);
			dropDown.ColorChanged += changed;
			this.Controls.Add(dropDown);
			return dropDown;
		}

		#region Component Designer generated code
	    /// <summary>
	    /// Layout, captions and list items all come from the resource file. The bold, italic,
	    /// underline and strike-through lists get two items each, and the handlers treat index 0 as
	    /// true. Horizontal alignment gets four items and vertical alignment three. The sheet's own
	    /// TextChanged is also wired to cbFontName_TextChanged.
	    /// </summary>
	    private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( StyleSettingsSheet ) );
			this.styleListBox = new System.Windows.Forms.ListBox();
			this.btnNewStyle = new System.Windows.Forms.Button();
			this.btnDeleteStyle = new System.Windows.Forms.Button();
			this.cbFontName = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.cbFontSize = new System.Windows.Forms.ComboBox();
			this.cbBold = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.cbHAlign = new System.Windows.Forms.ComboBox();
			this.cbVAlign = new System.Windows.Forms.ComboBox();
			this.ovFontName = new System.Windows.Forms.CheckBox();
			this.ovFontSize = new System.Windows.Forms.CheckBox();
			this.ovTextDeco = new System.Windows.Forms.CheckBox();
			this.ovBackColor = new System.Windows.Forms.CheckBox();
			this.ovForeColor = new System.Windows.Forms.CheckBox();
			this.ovHAlign = new System.Windows.Forms.CheckBox();
			this.ovVAlign = new System.Windows.Forms.CheckBox();
			this.cbItalic = new System.Windows.Forms.ComboBox();
			this.cbUnderline = new System.Windows.Forms.ComboBox();
			this.cbStrikeThrough = new System.Windows.Forms.ComboBox();
			this.styleLine = new System.Windows.Forms.Label();
			this.ovFontBold = new System.Windows.Forms.CheckBox();
			this.ovFontItalic = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// styleListBox
			// 
			((System.Windows.Forms.Control)(this.styleListBox)).AccessibleDescription = (string)(resources.GetObject( "styleListBox.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.styleListBox)).AccessibleName = (string)(resources.GetObject( "styleListBox.AccessibleName" ));
			((System.Windows.Forms.Control)(this.styleListBox)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "styleListBox.Anchor" )));
			((System.Windows.Forms.Control)(this.styleListBox)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "styleListBox.BackgroundImage" )));
			this.styleListBox.ColumnWidth = ((int)(resources.GetObject( "styleListBox.ColumnWidth" )));
			((System.Windows.Forms.Control)(this.styleListBox)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "styleListBox.Dock" )));
			((System.Windows.Forms.Control)(this.styleListBox)).Enabled = ((bool)(resources.GetObject( "styleListBox.Enabled" )));
			((System.Windows.Forms.Control)(this.styleListBox)).Font = ((System.Drawing.Font)(resources.GetObject( "styleListBox.Font" )));
			((System.Windows.Forms.Control)(this.styleListBox)).ForeColor = System.Drawing.SystemColors.ControlText;
			this.styleListBox.HorizontalExtent = ((int)(resources.GetObject( "styleListBox.HorizontalExtent" )));
			this.styleListBox.HorizontalScrollbar = ((bool)(resources.GetObject( "styleListBox.HorizontalScrollbar" )));
			((System.Windows.Forms.Control)(this.styleListBox)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "styleListBox.ImeMode" )));
			this.styleListBox.IntegralHeight = ((bool)(resources.GetObject( "styleListBox.IntegralHeight" )));
			this.styleListBox.ItemHeight = ((int)(resources.GetObject( "styleListBox.ItemHeight" )));
			((System.Windows.Forms.Control)(this.styleListBox)).Location = ((System.Drawing.Point)(resources.GetObject( "styleListBox.Location" )));
			((System.Windows.Forms.Control)(this.styleListBox)).Name = "styleListBox";
			((System.Windows.Forms.Control)(this.styleListBox)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "styleListBox.RightToLeft" )));
			this.styleListBox.ScrollAlwaysVisible = ((bool)(resources.GetObject( "styleListBox.ScrollAlwaysVisible" )));
			((System.Windows.Forms.Control)(this.styleListBox)).Size = ((System.Drawing.Size)(resources.GetObject( "styleListBox.Size" )));
			((System.Windows.Forms.Control)(this.styleListBox)).TabIndex = ((int)(resources.GetObject( "styleListBox.TabIndex" )));
			((System.Windows.Forms.Control)(this.styleListBox)).Visible = ((bool)(resources.GetObject( "styleListBox.Visible" )));
			this.styleListBox.SelectedIndexChanged += new System.EventHandler(this.styleListBox_SelectedIndexChanged);
			// 
			// btnNewStyle
			// 
			((System.Windows.Forms.Control)(this.btnNewStyle)).AccessibleDescription = (string)(resources.GetObject( "btnNewStyle.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.btnNewStyle)).AccessibleName = (string)(resources.GetObject( "btnNewStyle.AccessibleName" ));
			((System.Windows.Forms.Control)(this.btnNewStyle)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "btnNewStyle.Anchor" )));
			((System.Windows.Forms.Control)(this.btnNewStyle)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "btnNewStyle.BackgroundImage" )));
			((System.Windows.Forms.Control)(this.btnNewStyle)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "btnNewStyle.Dock" )));
			((System.Windows.Forms.Control)(this.btnNewStyle)).Enabled = ((bool)(resources.GetObject( "btnNewStyle.Enabled" )));
			((System.Windows.Forms.ButtonBase)(this.btnNewStyle)).FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject( "btnNewStyle.FlatStyle" )));
			((System.Windows.Forms.Control)(this.btnNewStyle)).Font = ((System.Drawing.Font)(resources.GetObject( "btnNewStyle.Font" )));
			((System.Windows.Forms.ButtonBase)(this.btnNewStyle)).Image = ((System.Drawing.Image)(resources.GetObject( "btnNewStyle.Image" )));
			((System.Windows.Forms.ButtonBase)(this.btnNewStyle)).ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "btnNewStyle.ImageAlign" )));
			((System.Windows.Forms.ButtonBase)(this.btnNewStyle)).ImageIndex = ((int)(resources.GetObject( "btnNewStyle.ImageIndex" )));
			((System.Windows.Forms.ButtonBase)(this.btnNewStyle)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "btnNewStyle.ImeMode" )));
			((System.Windows.Forms.Control)(this.btnNewStyle)).Location = ((System.Drawing.Point)(resources.GetObject( "btnNewStyle.Location" )));
			((System.Windows.Forms.Control)(this.btnNewStyle)).Name = "btnNewStyle";
			((System.Windows.Forms.Control)(this.btnNewStyle)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "btnNewStyle.RightToLeft" )));
			((System.Windows.Forms.Control)(this.btnNewStyle)).Size = ((System.Drawing.Size)(resources.GetObject( "btnNewStyle.Size" )));
			((System.Windows.Forms.Control)(this.btnNewStyle)).TabIndex = ((int)(resources.GetObject( "btnNewStyle.TabIndex" )));
			((System.Windows.Forms.Control)(this.btnNewStyle)).Text = resources.GetString( "btnNewStyle.Text" );
			((System.Windows.Forms.ButtonBase)(this.btnNewStyle)).TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "btnNewStyle.TextAlign" )));
			((System.Windows.Forms.Control)(this.btnNewStyle)).Visible = ((bool)(resources.GetObject( "btnNewStyle.Visible" )));
			((System.Windows.Forms.Control)(this.btnNewStyle)).Click += new System.EventHandler(this.btnNewStyle_Click);
			// 
			// btnDeleteStyle
			// 
			((System.Windows.Forms.Control)(this.btnDeleteStyle)).AccessibleDescription = (string)(resources.GetObject( "btnDeleteStyle.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.btnDeleteStyle)).AccessibleName = (string)(resources.GetObject( "btnDeleteStyle.AccessibleName" ));
			((System.Windows.Forms.Control)(this.btnDeleteStyle)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "btnDeleteStyle.Anchor" )));
			((System.Windows.Forms.Control)(this.btnDeleteStyle)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "btnDeleteStyle.BackgroundImage" )));
			((System.Windows.Forms.Control)(this.btnDeleteStyle)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "btnDeleteStyle.Dock" )));
			((System.Windows.Forms.Control)(this.btnDeleteStyle)).Enabled = ((bool)(resources.GetObject( "btnDeleteStyle.Enabled" )));
			((System.Windows.Forms.ButtonBase)(this.btnDeleteStyle)).FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject( "btnDeleteStyle.FlatStyle" )));
			((System.Windows.Forms.Control)(this.btnDeleteStyle)).Font = ((System.Drawing.Font)(resources.GetObject( "btnDeleteStyle.Font" )));
			((System.Windows.Forms.ButtonBase)(this.btnDeleteStyle)).Image = ((System.Drawing.Image)(resources.GetObject( "btnDeleteStyle.Image" )));
			((System.Windows.Forms.ButtonBase)(this.btnDeleteStyle)).ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "btnDeleteStyle.ImageAlign" )));
			((System.Windows.Forms.ButtonBase)(this.btnDeleteStyle)).ImageIndex = ((int)(resources.GetObject( "btnDeleteStyle.ImageIndex" )));
			((System.Windows.Forms.ButtonBase)(this.btnDeleteStyle)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "btnDeleteStyle.ImeMode" )));
			((System.Windows.Forms.Control)(this.btnDeleteStyle)).Location = ((System.Drawing.Point)(resources.GetObject( "btnDeleteStyle.Location" )));
			((System.Windows.Forms.Control)(this.btnDeleteStyle)).Name = "btnDeleteStyle";
			((System.Windows.Forms.Control)(this.btnDeleteStyle)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "btnDeleteStyle.RightToLeft" )));
			((System.Windows.Forms.Control)(this.btnDeleteStyle)).Size = ((System.Drawing.Size)(resources.GetObject( "btnDeleteStyle.Size" )));
			((System.Windows.Forms.Control)(this.btnDeleteStyle)).TabIndex = ((int)(resources.GetObject( "btnDeleteStyle.TabIndex" )));
			((System.Windows.Forms.Control)(this.btnDeleteStyle)).Text = resources.GetString( "btnDeleteStyle.Text" );
			((System.Windows.Forms.ButtonBase)(this.btnDeleteStyle)).TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "btnDeleteStyle.TextAlign" )));
			((System.Windows.Forms.Control)(this.btnDeleteStyle)).Visible = ((bool)(resources.GetObject( "btnDeleteStyle.Visible" )));
			((System.Windows.Forms.Control)(this.btnDeleteStyle)).Click += new System.EventHandler(this.btnDeleteStyle_Click);
			// 
			// cbFontName
			// 
			((System.Windows.Forms.Control)(this.cbFontName)).AccessibleDescription = (string)(resources.GetObject( "cbFontName.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.cbFontName)).AccessibleName = (string)(resources.GetObject( "cbFontName.AccessibleName" ));
			((System.Windows.Forms.Control)(this.cbFontName)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "cbFontName.Anchor" )));
			((System.Windows.Forms.Control)(this.cbFontName)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "cbFontName.BackgroundImage" )));
			((System.Windows.Forms.Control)(this.cbFontName)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "cbFontName.Dock" )));
			((System.Windows.Forms.Control)(this.cbFontName)).Enabled = ((bool)(resources.GetObject( "cbFontName.Enabled" )));
			((System.Windows.Forms.Control)(this.cbFontName)).Font = ((System.Drawing.Font)(resources.GetObject( "cbFontName.Font" )));
			((System.Windows.Forms.Control)(this.cbFontName)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "cbFontName.ImeMode" )));
			this.cbFontName.IntegralHeight = ((bool)(resources.GetObject( "cbFontName.IntegralHeight" )));
			this.cbFontName.ItemHeight = ((int)(resources.GetObject( "cbFontName.ItemHeight" )));
			((System.Windows.Forms.Control)(this.cbFontName)).Location = ((System.Drawing.Point)(resources.GetObject( "cbFontName.Location" )));
			this.cbFontName.MaxDropDownItems = ((int)(resources.GetObject( "cbFontName.MaxDropDownItems" )));
			this.cbFontName.MaxLength = ((int)(resources.GetObject( "cbFontName.MaxLength" )));
			((System.Windows.Forms.Control)(this.cbFontName)).Name = "cbFontName";
			((System.Windows.Forms.Control)(this.cbFontName)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "cbFontName.RightToLeft" )));
			((System.Windows.Forms.Control)(this.cbFontName)).Size = ((System.Drawing.Size)(resources.GetObject( "cbFontName.Size" )));
			((System.Windows.Forms.Control)(this.cbFontName)).TabIndex = ((int)(resources.GetObject( "cbFontName.TabIndex" )));
			((System.Windows.Forms.Control)(this.cbFontName)).Text = resources.GetString( "cbFontName.Text" );
			((System.Windows.Forms.Control)(this.cbFontName)).Visible = ((bool)(resources.GetObject( "cbFontName.Visible" )));
			((System.Windows.Forms.Control)(this.cbFontName)).TextChanged += new System.EventHandler(this.cbFontName_TextChanged);
			// 
			// label1
			// 
			((System.Windows.Forms.Control)(this.label1)).AccessibleDescription = (string)(resources.GetObject( "label1.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.label1)).AccessibleName = (string)(resources.GetObject( "label1.AccessibleName" ));
			((System.Windows.Forms.Control)(this.label1)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "label1.Anchor" )));
			this.label1.AutoSize = ((bool)(resources.GetObject( "label1.AutoSize" )));
			((System.Windows.Forms.Control)(this.label1)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "label1.Dock" )));
			((System.Windows.Forms.Control)(this.label1)).Enabled = ((bool)(resources.GetObject( "label1.Enabled" )));
			((System.Windows.Forms.Control)(this.label1)).Font = ((System.Drawing.Font)(resources.GetObject( "label1.Font" )));
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject( "label1.Image" )));
			this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label1.ImageAlign" )));
			this.label1.ImageIndex = ((int)(resources.GetObject( "label1.ImageIndex" )));
			this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "label1.ImeMode" )));
			((System.Windows.Forms.Control)(this.label1)).Location = ((System.Drawing.Point)(resources.GetObject( "label1.Location" )));
			((System.Windows.Forms.Control)(this.label1)).Name = "label1";
			((System.Windows.Forms.Control)(this.label1)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "label1.RightToLeft" )));
			((System.Windows.Forms.Control)(this.label1)).Size = ((System.Drawing.Size)(resources.GetObject( "label1.Size" )));
			((System.Windows.Forms.Control)(this.label1)).TabIndex = ((int)(resources.GetObject( "label1.TabIndex" )));
			((System.Windows.Forms.Control)(this.label1)).Text = resources.GetString( "label1.Text" );
			this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label1.TextAlign" )));
			((System.Windows.Forms.Control)(this.label1)).Visible = ((bool)(resources.GetObject( "label1.Visible" )));
			// 
			// label2
			// 
			((System.Windows.Forms.Control)(this.label2)).AccessibleDescription = (string)(resources.GetObject( "label2.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.label2)).AccessibleName = (string)(resources.GetObject( "label2.AccessibleName" ));
			((System.Windows.Forms.Control)(this.label2)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "label2.Anchor" )));
			this.label2.AutoSize = ((bool)(resources.GetObject( "label2.AutoSize" )));
			((System.Windows.Forms.Control)(this.label2)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "label2.Dock" )));
			((System.Windows.Forms.Control)(this.label2)).Enabled = ((bool)(resources.GetObject( "label2.Enabled" )));
			((System.Windows.Forms.Control)(this.label2)).Font = ((System.Drawing.Font)(resources.GetObject( "label2.Font" )));
			this.label2.Image = ((System.Drawing.Image)(resources.GetObject( "label2.Image" )));
			this.label2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label2.ImageAlign" )));
			this.label2.ImageIndex = ((int)(resources.GetObject( "label2.ImageIndex" )));
			this.label2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "label2.ImeMode" )));
			((System.Windows.Forms.Control)(this.label2)).Location = ((System.Drawing.Point)(resources.GetObject( "label2.Location" )));
			((System.Windows.Forms.Control)(this.label2)).Name = "label2";
			((System.Windows.Forms.Control)(this.label2)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "label2.RightToLeft" )));
			((System.Windows.Forms.Control)(this.label2)).Size = ((System.Drawing.Size)(resources.GetObject( "label2.Size" )));
			((System.Windows.Forms.Control)(this.label2)).TabIndex = ((int)(resources.GetObject( "label2.TabIndex" )));
			((System.Windows.Forms.Control)(this.label2)).Text = resources.GetString( "label2.Text" );
			this.label2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label2.TextAlign" )));
			((System.Windows.Forms.Control)(this.label2)).Visible = ((bool)(resources.GetObject( "label2.Visible" )));
			// 
			// label3
			// 
			((System.Windows.Forms.Control)(this.label3)).AccessibleDescription = (string)(resources.GetObject( "label3.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.label3)).AccessibleName = (string)(resources.GetObject( "label3.AccessibleName" ));
			((System.Windows.Forms.Control)(this.label3)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "label3.Anchor" )));
			this.label3.AutoSize = ((bool)(resources.GetObject( "label3.AutoSize" )));
			((System.Windows.Forms.Control)(this.label3)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "label3.Dock" )));
			((System.Windows.Forms.Control)(this.label3)).Enabled = ((bool)(resources.GetObject( "label3.Enabled" )));
			((System.Windows.Forms.Control)(this.label3)).Font = ((System.Drawing.Font)(resources.GetObject( "label3.Font" )));
			this.label3.Image = ((System.Drawing.Image)(resources.GetObject( "label3.Image" )));
			this.label3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label3.ImageAlign" )));
			this.label3.ImageIndex = ((int)(resources.GetObject( "label3.ImageIndex" )));
			this.label3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "label3.ImeMode" )));
			((System.Windows.Forms.Control)(this.label3)).Location = ((System.Drawing.Point)(resources.GetObject( "label3.Location" )));
			((System.Windows.Forms.Control)(this.label3)).Name = "label3";
			((System.Windows.Forms.Control)(this.label3)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "label3.RightToLeft" )));
			((System.Windows.Forms.Control)(this.label3)).Size = ((System.Drawing.Size)(resources.GetObject( "label3.Size" )));
			((System.Windows.Forms.Control)(this.label3)).TabIndex = ((int)(resources.GetObject( "label3.TabIndex" )));
			((System.Windows.Forms.Control)(this.label3)).Text = resources.GetString( "label3.Text" );
			this.label3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label3.TextAlign" )));
			((System.Windows.Forms.Control)(this.label3)).Visible = ((bool)(resources.GetObject( "label3.Visible" )));
			// 
			// label4
			// 
			((System.Windows.Forms.Control)(this.label4)).AccessibleDescription = (string)(resources.GetObject( "label4.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.label4)).AccessibleName = (string)(resources.GetObject( "label4.AccessibleName" ));
			((System.Windows.Forms.Control)(this.label4)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "label4.Anchor" )));
			this.label4.AutoSize = ((bool)(resources.GetObject( "label4.AutoSize" )));
			((System.Windows.Forms.Control)(this.label4)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "label4.Dock" )));
			((System.Windows.Forms.Control)(this.label4)).Enabled = ((bool)(resources.GetObject( "label4.Enabled" )));
			((System.Windows.Forms.Control)(this.label4)).Font = ((System.Drawing.Font)(resources.GetObject( "label4.Font" )));
			this.label4.Image = ((System.Drawing.Image)(resources.GetObject( "label4.Image" )));
			this.label4.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label4.ImageAlign" )));
			this.label4.ImageIndex = ((int)(resources.GetObject( "label4.ImageIndex" )));
			this.label4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "label4.ImeMode" )));
			((System.Windows.Forms.Control)(this.label4)).Location = ((System.Drawing.Point)(resources.GetObject( "label4.Location" )));
			((System.Windows.Forms.Control)(this.label4)).Name = "label4";
			((System.Windows.Forms.Control)(this.label4)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "label4.RightToLeft" )));
			((System.Windows.Forms.Control)(this.label4)).Size = ((System.Drawing.Size)(resources.GetObject( "label4.Size" )));
			((System.Windows.Forms.Control)(this.label4)).TabIndex = ((int)(resources.GetObject( "label4.TabIndex" )));
			((System.Windows.Forms.Control)(this.label4)).Text = resources.GetString( "label4.Text" );
			this.label4.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label4.TextAlign" )));
			((System.Windows.Forms.Control)(this.label4)).Visible = ((bool)(resources.GetObject( "label4.Visible" )));
			// 
			// label5
			// 
			((System.Windows.Forms.Control)(this.label5)).AccessibleDescription = (string)(resources.GetObject( "label5.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.label5)).AccessibleName = (string)(resources.GetObject( "label5.AccessibleName" ));
			((System.Windows.Forms.Control)(this.label5)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "label5.Anchor" )));
			this.label5.AutoSize = ((bool)(resources.GetObject( "label5.AutoSize" )));
			((System.Windows.Forms.Control)(this.label5)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "label5.Dock" )));
			((System.Windows.Forms.Control)(this.label5)).Enabled = ((bool)(resources.GetObject( "label5.Enabled" )));
			((System.Windows.Forms.Control)(this.label5)).Font = ((System.Drawing.Font)(resources.GetObject( "label5.Font" )));
			this.label5.Image = ((System.Drawing.Image)(resources.GetObject( "label5.Image" )));
			this.label5.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label5.ImageAlign" )));
			this.label5.ImageIndex = ((int)(resources.GetObject( "label5.ImageIndex" )));
			this.label5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "label5.ImeMode" )));
			((System.Windows.Forms.Control)(this.label5)).Location = ((System.Drawing.Point)(resources.GetObject( "label5.Location" )));
			((System.Windows.Forms.Control)(this.label5)).Name = "label5";
			((System.Windows.Forms.Control)(this.label5)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "label5.RightToLeft" )));
			((System.Windows.Forms.Control)(this.label5)).Size = ((System.Drawing.Size)(resources.GetObject( "label5.Size" )));
			((System.Windows.Forms.Control)(this.label5)).TabIndex = ((int)(resources.GetObject( "label5.TabIndex" )));
			((System.Windows.Forms.Control)(this.label5)).Text = resources.GetString( "label5.Text" );
			this.label5.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label5.TextAlign" )));
			((System.Windows.Forms.Control)(this.label5)).Visible = ((bool)(resources.GetObject( "label5.Visible" )));
			// 
			// label6
			// 
			((System.Windows.Forms.Control)(this.label6)).AccessibleDescription = (string)(resources.GetObject( "label6.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.label6)).AccessibleName = (string)(resources.GetObject( "label6.AccessibleName" ));
			((System.Windows.Forms.Control)(this.label6)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "label6.Anchor" )));
			this.label6.AutoSize = ((bool)(resources.GetObject( "label6.AutoSize" )));
			((System.Windows.Forms.Control)(this.label6)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "label6.Dock" )));
			((System.Windows.Forms.Control)(this.label6)).Enabled = ((bool)(resources.GetObject( "label6.Enabled" )));
			((System.Windows.Forms.Control)(this.label6)).Font = ((System.Drawing.Font)(resources.GetObject( "label6.Font" )));
			this.label6.Image = ((System.Drawing.Image)(resources.GetObject( "label6.Image" )));
			this.label6.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label6.ImageAlign" )));
			this.label6.ImageIndex = ((int)(resources.GetObject( "label6.ImageIndex" )));
			this.label6.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "label6.ImeMode" )));
			((System.Windows.Forms.Control)(this.label6)).Location = ((System.Drawing.Point)(resources.GetObject( "label6.Location" )));
			((System.Windows.Forms.Control)(this.label6)).Name = "label6";
			((System.Windows.Forms.Control)(this.label6)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "label6.RightToLeft" )));
			((System.Windows.Forms.Control)(this.label6)).Size = ((System.Drawing.Size)(resources.GetObject( "label6.Size" )));
			((System.Windows.Forms.Control)(this.label6)).TabIndex = ((int)(resources.GetObject( "label6.TabIndex" )));
			((System.Windows.Forms.Control)(this.label6)).Text = resources.GetString( "label6.Text" );
			this.label6.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label6.TextAlign" )));
			((System.Windows.Forms.Control)(this.label6)).Visible = ((bool)(resources.GetObject( "label6.Visible" )));
			// 
			// cbFontSize
			// 
			((System.Windows.Forms.Control)(this.cbFontSize)).AccessibleDescription = (string)(resources.GetObject( "cbFontSize.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.cbFontSize)).AccessibleName = (string)(resources.GetObject( "cbFontSize.AccessibleName" ));
			((System.Windows.Forms.Control)(this.cbFontSize)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "cbFontSize.Anchor" )));
			((System.Windows.Forms.Control)(this.cbFontSize)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "cbFontSize.BackgroundImage" )));
			((System.Windows.Forms.Control)(this.cbFontSize)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "cbFontSize.Dock" )));
			((System.Windows.Forms.Control)(this.cbFontSize)).Enabled = ((bool)(resources.GetObject( "cbFontSize.Enabled" )));
			((System.Windows.Forms.Control)(this.cbFontSize)).Font = ((System.Drawing.Font)(resources.GetObject( "cbFontSize.Font" )));
			((System.Windows.Forms.Control)(this.cbFontSize)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "cbFontSize.ImeMode" )));
			this.cbFontSize.IntegralHeight = ((bool)(resources.GetObject( "cbFontSize.IntegralHeight" )));
			this.cbFontSize.ItemHeight = ((int)(resources.GetObject( "cbFontSize.ItemHeight" )));
			((System.Windows.Forms.Control)(this.cbFontSize)).Location = ((System.Drawing.Point)(resources.GetObject( "cbFontSize.Location" )));
			this.cbFontSize.MaxDropDownItems = ((int)(resources.GetObject( "cbFontSize.MaxDropDownItems" )));
			this.cbFontSize.MaxLength = ((int)(resources.GetObject( "cbFontSize.MaxLength" )));
			((System.Windows.Forms.Control)(this.cbFontSize)).Name = "cbFontSize";
			((System.Windows.Forms.Control)(this.cbFontSize)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "cbFontSize.RightToLeft" )));
			((System.Windows.Forms.Control)(this.cbFontSize)).Size = ((System.Drawing.Size)(resources.GetObject( "cbFontSize.Size" )));
			((System.Windows.Forms.Control)(this.cbFontSize)).TabIndex = ((int)(resources.GetObject( "cbFontSize.TabIndex" )));
			((System.Windows.Forms.Control)(this.cbFontSize)).Text = resources.GetString( "cbFontSize.Text" );
			((System.Windows.Forms.Control)(this.cbFontSize)).Visible = ((bool)(resources.GetObject( "cbFontSize.Visible" )));
			((System.Windows.Forms.Control)(this.cbFontSize)).TextChanged += new System.EventHandler(this.cbFontSize_TextChanged);
			// 
			// cbBold
			// 
			((System.Windows.Forms.Control)(this.cbBold)).AccessibleDescription = (string)(resources.GetObject( "cbBold.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.cbBold)).AccessibleName = (string)(resources.GetObject( "cbBold.AccessibleName" ));
			((System.Windows.Forms.Control)(this.cbBold)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "cbBold.Anchor" )));
			((System.Windows.Forms.Control)(this.cbBold)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "cbBold.BackgroundImage" )));
			((System.Windows.Forms.Control)(this.cbBold)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "cbBold.Dock" )));
			this.cbBold.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			((System.Windows.Forms.Control)(this.cbBold)).Enabled = ((bool)(resources.GetObject( "cbBold.Enabled" )));
			((System.Windows.Forms.Control)(this.cbBold)).Font = ((System.Drawing.Font)(resources.GetObject( "cbBold.Font" )));
			((System.Windows.Forms.Control)(this.cbBold)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "cbBold.ImeMode" )));
			this.cbBold.IntegralHeight = ((bool)(resources.GetObject( "cbBold.IntegralHeight" )));
			this.cbBold.ItemHeight = ((int)(resources.GetObject( "cbBold.ItemHeight" )));
			this.cbBold.Items.AddRange( new object[] { resources.GetString( "cbBold.Items.Items" ), resources.GetString( "cbBold.Items.Items1" ) } );
			((System.Windows.Forms.Control)(this.cbBold)).Location = ((System.Drawing.Point)(resources.GetObject( "cbBold.Location" )));
			this.cbBold.MaxDropDownItems = ((int)(resources.GetObject( "cbBold.MaxDropDownItems" )));
			this.cbBold.MaxLength = ((int)(resources.GetObject( "cbBold.MaxLength" )));
			((System.Windows.Forms.Control)(this.cbBold)).Name = "cbBold";
			((System.Windows.Forms.Control)(this.cbBold)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "cbBold.RightToLeft" )));
			((System.Windows.Forms.Control)(this.cbBold)).Size = ((System.Drawing.Size)(resources.GetObject( "cbBold.Size" )));
			((System.Windows.Forms.Control)(this.cbBold)).TabIndex = ((int)(resources.GetObject( "cbBold.TabIndex" )));
			((System.Windows.Forms.Control)(this.cbBold)).Text = resources.GetString( "cbBold.Text" );
			((System.Windows.Forms.Control)(this.cbBold)).Visible = ((bool)(resources.GetObject( "cbBold.Visible" )));
			this.cbBold.SelectedIndexChanged += new System.EventHandler(this.cbBold_SelectedIndexChanged);
			// 
			// label7
			// 
			((System.Windows.Forms.Control)(this.label7)).AccessibleDescription = (string)(resources.GetObject( "label7.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.label7)).AccessibleName = (string)(resources.GetObject( "label7.AccessibleName" ));
			((System.Windows.Forms.Control)(this.label7)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "label7.Anchor" )));
			this.label7.AutoSize = ((bool)(resources.GetObject( "label7.AutoSize" )));
			((System.Windows.Forms.Control)(this.label7)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "label7.Dock" )));
			((System.Windows.Forms.Control)(this.label7)).Enabled = ((bool)(resources.GetObject( "label7.Enabled" )));
			((System.Windows.Forms.Control)(this.label7)).Font = ((System.Drawing.Font)(resources.GetObject( "label7.Font" )));
			this.label7.Image = ((System.Drawing.Image)(resources.GetObject( "label7.Image" )));
			this.label7.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label7.ImageAlign" )));
			this.label7.ImageIndex = ((int)(resources.GetObject( "label7.ImageIndex" )));
			this.label7.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "label7.ImeMode" )));
			((System.Windows.Forms.Control)(this.label7)).Location = ((System.Drawing.Point)(resources.GetObject( "label7.Location" )));
			((System.Windows.Forms.Control)(this.label7)).Name = "label7";
			((System.Windows.Forms.Control)(this.label7)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "label7.RightToLeft" )));
			((System.Windows.Forms.Control)(this.label7)).Size = ((System.Drawing.Size)(resources.GetObject( "label7.Size" )));
			((System.Windows.Forms.Control)(this.label7)).TabIndex = ((int)(resources.GetObject( "label7.TabIndex" )));
			((System.Windows.Forms.Control)(this.label7)).Text = resources.GetString( "label7.Text" );
			this.label7.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label7.TextAlign" )));
			((System.Windows.Forms.Control)(this.label7)).Visible = ((bool)(resources.GetObject( "label7.Visible" )));
			// 
			// label8
			// 
			((System.Windows.Forms.Control)(this.label8)).AccessibleDescription = (string)(resources.GetObject( "label8.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.label8)).AccessibleName = (string)(resources.GetObject( "label8.AccessibleName" ));
			((System.Windows.Forms.Control)(this.label8)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "label8.Anchor" )));
			this.label8.AutoSize = ((bool)(resources.GetObject( "label8.AutoSize" )));
			((System.Windows.Forms.Control)(this.label8)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "label8.Dock" )));
			((System.Windows.Forms.Control)(this.label8)).Enabled = ((bool)(resources.GetObject( "label8.Enabled" )));
			((System.Windows.Forms.Control)(this.label8)).Font = ((System.Drawing.Font)(resources.GetObject( "label8.Font" )));
			this.label8.Image = ((System.Drawing.Image)(resources.GetObject( "label8.Image" )));
			this.label8.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label8.ImageAlign" )));
			this.label8.ImageIndex = ((int)(resources.GetObject( "label8.ImageIndex" )));
			this.label8.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "label8.ImeMode" )));
			((System.Windows.Forms.Control)(this.label8)).Location = ((System.Drawing.Point)(resources.GetObject( "label8.Location" )));
			((System.Windows.Forms.Control)(this.label8)).Name = "label8";
			((System.Windows.Forms.Control)(this.label8)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "label8.RightToLeft" )));
			((System.Windows.Forms.Control)(this.label8)).Size = ((System.Drawing.Size)(resources.GetObject( "label8.Size" )));
			((System.Windows.Forms.Control)(this.label8)).TabIndex = ((int)(resources.GetObject( "label8.TabIndex" )));
			((System.Windows.Forms.Control)(this.label8)).Text = resources.GetString( "label8.Text" );
			this.label8.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label8.TextAlign" )));
			((System.Windows.Forms.Control)(this.label8)).Visible = ((bool)(resources.GetObject( "label8.Visible" )));
			// 
			// label9
			// 
			((System.Windows.Forms.Control)(this.label9)).AccessibleDescription = (string)(resources.GetObject( "label9.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.label9)).AccessibleName = (string)(resources.GetObject( "label9.AccessibleName" ));
			((System.Windows.Forms.Control)(this.label9)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "label9.Anchor" )));
			this.label9.AutoSize = ((bool)(resources.GetObject( "label9.AutoSize" )));
			((System.Windows.Forms.Control)(this.label9)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "label9.Dock" )));
			((System.Windows.Forms.Control)(this.label9)).Enabled = ((bool)(resources.GetObject( "label9.Enabled" )));
			((System.Windows.Forms.Control)(this.label9)).Font = ((System.Drawing.Font)(resources.GetObject( "label9.Font" )));
			this.label9.Image = ((System.Drawing.Image)(resources.GetObject( "label9.Image" )));
			this.label9.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label9.ImageAlign" )));
			this.label9.ImageIndex = ((int)(resources.GetObject( "label9.ImageIndex" )));
			this.label9.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "label9.ImeMode" )));
			((System.Windows.Forms.Control)(this.label9)).Location = ((System.Drawing.Point)(resources.GetObject( "label9.Location" )));
			((System.Windows.Forms.Control)(this.label9)).Name = "label9";
			((System.Windows.Forms.Control)(this.label9)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "label9.RightToLeft" )));
			((System.Windows.Forms.Control)(this.label9)).Size = ((System.Drawing.Size)(resources.GetObject( "label9.Size" )));
			((System.Windows.Forms.Control)(this.label9)).TabIndex = ((int)(resources.GetObject( "label9.TabIndex" )));
			((System.Windows.Forms.Control)(this.label9)).Text = resources.GetString( "label9.Text" );
			this.label9.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label9.TextAlign" )));
			((System.Windows.Forms.Control)(this.label9)).Visible = ((bool)(resources.GetObject( "label9.Visible" )));
			// 
			// label10
			// 
			((System.Windows.Forms.Control)(this.label10)).AccessibleDescription = (string)(resources.GetObject( "label10.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.label10)).AccessibleName = (string)(resources.GetObject( "label10.AccessibleName" ));
			((System.Windows.Forms.Control)(this.label10)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "label10.Anchor" )));
			this.label10.AutoSize = ((bool)(resources.GetObject( "label10.AutoSize" )));
			((System.Windows.Forms.Control)(this.label10)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "label10.Dock" )));
			((System.Windows.Forms.Control)(this.label10)).Enabled = ((bool)(resources.GetObject( "label10.Enabled" )));
			((System.Windows.Forms.Control)(this.label10)).Font = ((System.Drawing.Font)(resources.GetObject( "label10.Font" )));
			this.label10.Image = ((System.Drawing.Image)(resources.GetObject( "label10.Image" )));
			this.label10.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label10.ImageAlign" )));
			this.label10.ImageIndex = ((int)(resources.GetObject( "label10.ImageIndex" )));
			this.label10.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "label10.ImeMode" )));
			((System.Windows.Forms.Control)(this.label10)).Location = ((System.Drawing.Point)(resources.GetObject( "label10.Location" )));
			((System.Windows.Forms.Control)(this.label10)).Name = "label10";
			((System.Windows.Forms.Control)(this.label10)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "label10.RightToLeft" )));
			((System.Windows.Forms.Control)(this.label10)).Size = ((System.Drawing.Size)(resources.GetObject( "label10.Size" )));
			((System.Windows.Forms.Control)(this.label10)).TabIndex = ((int)(resources.GetObject( "label10.TabIndex" )));
			((System.Windows.Forms.Control)(this.label10)).Text = resources.GetString( "label10.Text" );
			this.label10.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "label10.TextAlign" )));
			((System.Windows.Forms.Control)(this.label10)).Visible = ((bool)(resources.GetObject( "label10.Visible" )));
			// 
			// cbHAlign
			// 
			((System.Windows.Forms.Control)(this.cbHAlign)).AccessibleDescription = (string)(resources.GetObject( "cbHAlign.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.cbHAlign)).AccessibleName = (string)(resources.GetObject( "cbHAlign.AccessibleName" ));
			((System.Windows.Forms.Control)(this.cbHAlign)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "cbHAlign.Anchor" )));
			((System.Windows.Forms.Control)(this.cbHAlign)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "cbHAlign.BackgroundImage" )));
			((System.Windows.Forms.Control)(this.cbHAlign)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "cbHAlign.Dock" )));
			this.cbHAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			((System.Windows.Forms.Control)(this.cbHAlign)).Enabled = ((bool)(resources.GetObject( "cbHAlign.Enabled" )));
			((System.Windows.Forms.Control)(this.cbHAlign)).Font = ((System.Drawing.Font)(resources.GetObject( "cbHAlign.Font" )));
			((System.Windows.Forms.Control)(this.cbHAlign)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "cbHAlign.ImeMode" )));
			this.cbHAlign.IntegralHeight = ((bool)(resources.GetObject( "cbHAlign.IntegralHeight" )));
			this.cbHAlign.ItemHeight = ((int)(resources.GetObject( "cbHAlign.ItemHeight" )));
			this.cbHAlign.Items.AddRange( new object[] { resources.GetString( "cbHAlign.Items.Items" ), resources.GetString( "cbHAlign.Items.Items1" ), resources.GetString( "cbHAlign.Items.Items2" ), resources.GetString( "cbHAlign.Items.Items3" ) } );
			((System.Windows.Forms.Control)(this.cbHAlign)).Location = ((System.Drawing.Point)(resources.GetObject( "cbHAlign.Location" )));
			this.cbHAlign.MaxDropDownItems = ((int)(resources.GetObject( "cbHAlign.MaxDropDownItems" )));
			this.cbHAlign.MaxLength = ((int)(resources.GetObject( "cbHAlign.MaxLength" )));
			((System.Windows.Forms.Control)(this.cbHAlign)).Name = "cbHAlign";
			((System.Windows.Forms.Control)(this.cbHAlign)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "cbHAlign.RightToLeft" )));
			((System.Windows.Forms.Control)(this.cbHAlign)).Size = ((System.Drawing.Size)(resources.GetObject( "cbHAlign.Size" )));
			((System.Windows.Forms.Control)(this.cbHAlign)).TabIndex = ((int)(resources.GetObject( "cbHAlign.TabIndex" )));
			((System.Windows.Forms.Control)(this.cbHAlign)).Text = resources.GetString( "cbHAlign.Text" );
			((System.Windows.Forms.Control)(this.cbHAlign)).Visible = ((bool)(resources.GetObject( "cbHAlign.Visible" )));
			this.cbHAlign.SelectedIndexChanged += new System.EventHandler(this.cbHAlign_SelectedIndexChanged);
			// 
			// cbVAlign
			// 
			((System.Windows.Forms.Control)(this.cbVAlign)).AccessibleDescription = (string)(resources.GetObject( "cbVAlign.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.cbVAlign)).AccessibleName = (string)(resources.GetObject( "cbVAlign.AccessibleName" ));
			((System.Windows.Forms.Control)(this.cbVAlign)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "cbVAlign.Anchor" )));
			((System.Windows.Forms.Control)(this.cbVAlign)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "cbVAlign.BackgroundImage" )));
			((System.Windows.Forms.Control)(this.cbVAlign)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "cbVAlign.Dock" )));
			this.cbVAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			((System.Windows.Forms.Control)(this.cbVAlign)).Enabled = ((bool)(resources.GetObject( "cbVAlign.Enabled" )));
			((System.Windows.Forms.Control)(this.cbVAlign)).Font = ((System.Drawing.Font)(resources.GetObject( "cbVAlign.Font" )));
			((System.Windows.Forms.Control)(this.cbVAlign)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "cbVAlign.ImeMode" )));
			this.cbVAlign.IntegralHeight = ((bool)(resources.GetObject( "cbVAlign.IntegralHeight" )));
			this.cbVAlign.ItemHeight = ((int)(resources.GetObject( "cbVAlign.ItemHeight" )));
			this.cbVAlign.Items.AddRange( new object[] { resources.GetString( "cbVAlign.Items.Items" ), resources.GetString( "cbVAlign.Items.Items1" ), resources.GetString( "cbVAlign.Items.Items2" ) } );
			((System.Windows.Forms.Control)(this.cbVAlign)).Location = ((System.Drawing.Point)(resources.GetObject( "cbVAlign.Location" )));
			this.cbVAlign.MaxDropDownItems = ((int)(resources.GetObject( "cbVAlign.MaxDropDownItems" )));
			this.cbVAlign.MaxLength = ((int)(resources.GetObject( "cbVAlign.MaxLength" )));
			((System.Windows.Forms.Control)(this.cbVAlign)).Name = "cbVAlign";
			((System.Windows.Forms.Control)(this.cbVAlign)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "cbVAlign.RightToLeft" )));
			((System.Windows.Forms.Control)(this.cbVAlign)).Size = ((System.Drawing.Size)(resources.GetObject( "cbVAlign.Size" )));
			((System.Windows.Forms.Control)(this.cbVAlign)).TabIndex = ((int)(resources.GetObject( "cbVAlign.TabIndex" )));
			((System.Windows.Forms.Control)(this.cbVAlign)).Text = resources.GetString( "cbVAlign.Text" );
			((System.Windows.Forms.Control)(this.cbVAlign)).Visible = ((bool)(resources.GetObject( "cbVAlign.Visible" )));
			this.cbVAlign.SelectedIndexChanged += new System.EventHandler(this.cbVAlign_SelectedIndexChanged);
			// 
			// ovFontName
			// 
			((System.Windows.Forms.Control)(this.ovFontName)).AccessibleDescription = (string)(resources.GetObject( "ovFontName.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.ovFontName)).AccessibleName = (string)(resources.GetObject( "ovFontName.AccessibleName" ));
			((System.Windows.Forms.Control)(this.ovFontName)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "ovFontName.Anchor" )));
			this.ovFontName.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject( "ovFontName.Appearance" )));
			((System.Windows.Forms.Control)(this.ovFontName)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "ovFontName.BackgroundImage" )));
			this.ovFontName.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovFontName.CheckAlign" )));
			((System.Windows.Forms.Control)(this.ovFontName)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "ovFontName.Dock" )));
			((System.Windows.Forms.Control)(this.ovFontName)).Enabled = ((bool)(resources.GetObject( "ovFontName.Enabled" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontName)).FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject( "ovFontName.FlatStyle" )));
			((System.Windows.Forms.Control)(this.ovFontName)).Font = ((System.Drawing.Font)(resources.GetObject( "ovFontName.Font" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontName)).Image = ((System.Drawing.Image)(resources.GetObject( "ovFontName.Image" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontName)).ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovFontName.ImageAlign" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontName)).ImageIndex = ((int)(resources.GetObject( "ovFontName.ImageIndex" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontName)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "ovFontName.ImeMode" )));
			((System.Windows.Forms.Control)(this.ovFontName)).Location = ((System.Drawing.Point)(resources.GetObject( "ovFontName.Location" )));
			((System.Windows.Forms.Control)(this.ovFontName)).Name = "ovFontName";
			((System.Windows.Forms.Control)(this.ovFontName)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "ovFontName.RightToLeft" )));
			((System.Windows.Forms.Control)(this.ovFontName)).Size = ((System.Drawing.Size)(resources.GetObject( "ovFontName.Size" )));
			((System.Windows.Forms.Control)(this.ovFontName)).TabIndex = ((int)(resources.GetObject( "ovFontName.TabIndex" )));
			((System.Windows.Forms.Control)(this.ovFontName)).Text = resources.GetString( "ovFontName.Text" );
			((System.Windows.Forms.ButtonBase)(this.ovFontName)).TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovFontName.TextAlign" )));
			((System.Windows.Forms.Control)(this.ovFontName)).Visible = ((bool)(resources.GetObject( "ovFontName.Visible" )));
			this.ovFontName.CheckedChanged += new System.EventHandler(this.override_CheckedChanged);
			// 
			// ovFontSize
			// 
			((System.Windows.Forms.Control)(this.ovFontSize)).AccessibleDescription = (string)(resources.GetObject( "ovFontSize.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.ovFontSize)).AccessibleName = (string)(resources.GetObject( "ovFontSize.AccessibleName" ));
			((System.Windows.Forms.Control)(this.ovFontSize)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "ovFontSize.Anchor" )));
			this.ovFontSize.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject( "ovFontSize.Appearance" )));
			((System.Windows.Forms.Control)(this.ovFontSize)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "ovFontSize.BackgroundImage" )));
			this.ovFontSize.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovFontSize.CheckAlign" )));
			((System.Windows.Forms.Control)(this.ovFontSize)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "ovFontSize.Dock" )));
			((System.Windows.Forms.Control)(this.ovFontSize)).Enabled = ((bool)(resources.GetObject( "ovFontSize.Enabled" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontSize)).FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject( "ovFontSize.FlatStyle" )));
			((System.Windows.Forms.Control)(this.ovFontSize)).Font = ((System.Drawing.Font)(resources.GetObject( "ovFontSize.Font" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontSize)).Image = ((System.Drawing.Image)(resources.GetObject( "ovFontSize.Image" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontSize)).ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovFontSize.ImageAlign" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontSize)).ImageIndex = ((int)(resources.GetObject( "ovFontSize.ImageIndex" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontSize)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "ovFontSize.ImeMode" )));
			((System.Windows.Forms.Control)(this.ovFontSize)).Location = ((System.Drawing.Point)(resources.GetObject( "ovFontSize.Location" )));
			((System.Windows.Forms.Control)(this.ovFontSize)).Name = "ovFontSize";
			((System.Windows.Forms.Control)(this.ovFontSize)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "ovFontSize.RightToLeft" )));
			((System.Windows.Forms.Control)(this.ovFontSize)).Size = ((System.Drawing.Size)(resources.GetObject( "ovFontSize.Size" )));
			((System.Windows.Forms.Control)(this.ovFontSize)).TabIndex = ((int)(resources.GetObject( "ovFontSize.TabIndex" )));
			((System.Windows.Forms.Control)(this.ovFontSize)).Text = resources.GetString( "ovFontSize.Text" );
			((System.Windows.Forms.ButtonBase)(this.ovFontSize)).TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovFontSize.TextAlign" )));
			((System.Windows.Forms.Control)(this.ovFontSize)).Visible = ((bool)(resources.GetObject( "ovFontSize.Visible" )));
			this.ovFontSize.CheckedChanged += new System.EventHandler(this.override_CheckedChanged);
			// 
			// ovTextDeco
			// 
			((System.Windows.Forms.Control)(this.ovTextDeco)).AccessibleDescription = (string)(resources.GetObject( "ovTextDeco.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.ovTextDeco)).AccessibleName = (string)(resources.GetObject( "ovTextDeco.AccessibleName" ));
			((System.Windows.Forms.Control)(this.ovTextDeco)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "ovTextDeco.Anchor" )));
			this.ovTextDeco.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject( "ovTextDeco.Appearance" )));
			((System.Windows.Forms.Control)(this.ovTextDeco)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "ovTextDeco.BackgroundImage" )));
			this.ovTextDeco.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovTextDeco.CheckAlign" )));
			((System.Windows.Forms.Control)(this.ovTextDeco)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "ovTextDeco.Dock" )));
			((System.Windows.Forms.Control)(this.ovTextDeco)).Enabled = ((bool)(resources.GetObject( "ovTextDeco.Enabled" )));
			((System.Windows.Forms.ButtonBase)(this.ovTextDeco)).FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject( "ovTextDeco.FlatStyle" )));
			((System.Windows.Forms.Control)(this.ovTextDeco)).Font = ((System.Drawing.Font)(resources.GetObject( "ovTextDeco.Font" )));
			((System.Windows.Forms.ButtonBase)(this.ovTextDeco)).Image = ((System.Drawing.Image)(resources.GetObject( "ovTextDeco.Image" )));
			((System.Windows.Forms.ButtonBase)(this.ovTextDeco)).ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovTextDeco.ImageAlign" )));
			((System.Windows.Forms.ButtonBase)(this.ovTextDeco)).ImageIndex = ((int)(resources.GetObject( "ovTextDeco.ImageIndex" )));
			((System.Windows.Forms.ButtonBase)(this.ovTextDeco)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "ovTextDeco.ImeMode" )));
			((System.Windows.Forms.Control)(this.ovTextDeco)).Location = ((System.Drawing.Point)(resources.GetObject( "ovTextDeco.Location" )));
			((System.Windows.Forms.Control)(this.ovTextDeco)).Name = "ovTextDeco";
			((System.Windows.Forms.Control)(this.ovTextDeco)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "ovTextDeco.RightToLeft" )));
			((System.Windows.Forms.Control)(this.ovTextDeco)).Size = ((System.Drawing.Size)(resources.GetObject( "ovTextDeco.Size" )));
			((System.Windows.Forms.Control)(this.ovTextDeco)).TabIndex = ((int)(resources.GetObject( "ovTextDeco.TabIndex" )));
			((System.Windows.Forms.Control)(this.ovTextDeco)).Text = resources.GetString( "ovTextDeco.Text" );
			((System.Windows.Forms.ButtonBase)(this.ovTextDeco)).TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovTextDeco.TextAlign" )));
			((System.Windows.Forms.Control)(this.ovTextDeco)).Visible = ((bool)(resources.GetObject( "ovTextDeco.Visible" )));
			this.ovTextDeco.CheckedChanged += new System.EventHandler(this.override_CheckedChanged);
			// 
			// ovBackColor
			// 
			((System.Windows.Forms.Control)(this.ovBackColor)).AccessibleDescription = (string)(resources.GetObject( "ovBackColor.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.ovBackColor)).AccessibleName = (string)(resources.GetObject( "ovBackColor.AccessibleName" ));
			((System.Windows.Forms.Control)(this.ovBackColor)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "ovBackColor.Anchor" )));
			this.ovBackColor.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject( "ovBackColor.Appearance" )));
			((System.Windows.Forms.Control)(this.ovBackColor)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "ovBackColor.BackgroundImage" )));
			this.ovBackColor.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovBackColor.CheckAlign" )));
			((System.Windows.Forms.Control)(this.ovBackColor)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "ovBackColor.Dock" )));
			((System.Windows.Forms.Control)(this.ovBackColor)).Enabled = ((bool)(resources.GetObject( "ovBackColor.Enabled" )));
			((System.Windows.Forms.ButtonBase)(this.ovBackColor)).FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject( "ovBackColor.FlatStyle" )));
			((System.Windows.Forms.Control)(this.ovBackColor)).Font = ((System.Drawing.Font)(resources.GetObject( "ovBackColor.Font" )));
			((System.Windows.Forms.ButtonBase)(this.ovBackColor)).Image = ((System.Drawing.Image)(resources.GetObject( "ovBackColor.Image" )));
			((System.Windows.Forms.ButtonBase)(this.ovBackColor)).ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovBackColor.ImageAlign" )));
			((System.Windows.Forms.ButtonBase)(this.ovBackColor)).ImageIndex = ((int)(resources.GetObject( "ovBackColor.ImageIndex" )));
			((System.Windows.Forms.ButtonBase)(this.ovBackColor)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "ovBackColor.ImeMode" )));
			((System.Windows.Forms.Control)(this.ovBackColor)).Location = ((System.Drawing.Point)(resources.GetObject( "ovBackColor.Location" )));
			((System.Windows.Forms.Control)(this.ovBackColor)).Name = "ovBackColor";
			((System.Windows.Forms.Control)(this.ovBackColor)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "ovBackColor.RightToLeft" )));
			((System.Windows.Forms.Control)(this.ovBackColor)).Size = ((System.Drawing.Size)(resources.GetObject( "ovBackColor.Size" )));
			((System.Windows.Forms.Control)(this.ovBackColor)).TabIndex = ((int)(resources.GetObject( "ovBackColor.TabIndex" )));
			((System.Windows.Forms.Control)(this.ovBackColor)).Text = resources.GetString( "ovBackColor.Text" );
			((System.Windows.Forms.ButtonBase)(this.ovBackColor)).TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovBackColor.TextAlign" )));
			((System.Windows.Forms.Control)(this.ovBackColor)).Visible = ((bool)(resources.GetObject( "ovBackColor.Visible" )));
			this.ovBackColor.CheckedChanged += new System.EventHandler(this.override_CheckedChanged);
			// 
			// ovForeColor
			// 
			((System.Windows.Forms.Control)(this.ovForeColor)).AccessibleDescription = (string)(resources.GetObject( "ovForeColor.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.ovForeColor)).AccessibleName = (string)(resources.GetObject( "ovForeColor.AccessibleName" ));
			((System.Windows.Forms.Control)(this.ovForeColor)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "ovForeColor.Anchor" )));
			this.ovForeColor.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject( "ovForeColor.Appearance" )));
			((System.Windows.Forms.Control)(this.ovForeColor)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "ovForeColor.BackgroundImage" )));
			this.ovForeColor.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovForeColor.CheckAlign" )));
			((System.Windows.Forms.Control)(this.ovForeColor)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "ovForeColor.Dock" )));
			((System.Windows.Forms.Control)(this.ovForeColor)).Enabled = ((bool)(resources.GetObject( "ovForeColor.Enabled" )));
			((System.Windows.Forms.ButtonBase)(this.ovForeColor)).FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject( "ovForeColor.FlatStyle" )));
			((System.Windows.Forms.Control)(this.ovForeColor)).Font = ((System.Drawing.Font)(resources.GetObject( "ovForeColor.Font" )));
			((System.Windows.Forms.ButtonBase)(this.ovForeColor)).Image = ((System.Drawing.Image)(resources.GetObject( "ovForeColor.Image" )));
			((System.Windows.Forms.ButtonBase)(this.ovForeColor)).ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovForeColor.ImageAlign" )));
			((System.Windows.Forms.ButtonBase)(this.ovForeColor)).ImageIndex = ((int)(resources.GetObject( "ovForeColor.ImageIndex" )));
			((System.Windows.Forms.ButtonBase)(this.ovForeColor)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "ovForeColor.ImeMode" )));
			((System.Windows.Forms.Control)(this.ovForeColor)).Location = ((System.Drawing.Point)(resources.GetObject( "ovForeColor.Location" )));
			((System.Windows.Forms.Control)(this.ovForeColor)).Name = "ovForeColor";
			((System.Windows.Forms.Control)(this.ovForeColor)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "ovForeColor.RightToLeft" )));
			((System.Windows.Forms.Control)(this.ovForeColor)).Size = ((System.Drawing.Size)(resources.GetObject( "ovForeColor.Size" )));
			((System.Windows.Forms.Control)(this.ovForeColor)).TabIndex = ((int)(resources.GetObject( "ovForeColor.TabIndex" )));
			((System.Windows.Forms.Control)(this.ovForeColor)).Text = resources.GetString( "ovForeColor.Text" );
			((System.Windows.Forms.ButtonBase)(this.ovForeColor)).TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovForeColor.TextAlign" )));
			((System.Windows.Forms.Control)(this.ovForeColor)).Visible = ((bool)(resources.GetObject( "ovForeColor.Visible" )));
			this.ovForeColor.CheckedChanged += new System.EventHandler(this.override_CheckedChanged);
			// 
			// ovHAlign
			// 
			((System.Windows.Forms.Control)(this.ovHAlign)).AccessibleDescription = (string)(resources.GetObject( "ovHAlign.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.ovHAlign)).AccessibleName = (string)(resources.GetObject( "ovHAlign.AccessibleName" ));
			((System.Windows.Forms.Control)(this.ovHAlign)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "ovHAlign.Anchor" )));
			this.ovHAlign.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject( "ovHAlign.Appearance" )));
			((System.Windows.Forms.Control)(this.ovHAlign)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "ovHAlign.BackgroundImage" )));
			this.ovHAlign.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovHAlign.CheckAlign" )));
			((System.Windows.Forms.Control)(this.ovHAlign)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "ovHAlign.Dock" )));
			((System.Windows.Forms.Control)(this.ovHAlign)).Enabled = ((bool)(resources.GetObject( "ovHAlign.Enabled" )));
			((System.Windows.Forms.ButtonBase)(this.ovHAlign)).FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject( "ovHAlign.FlatStyle" )));
			((System.Windows.Forms.Control)(this.ovHAlign)).Font = ((System.Drawing.Font)(resources.GetObject( "ovHAlign.Font" )));
			((System.Windows.Forms.ButtonBase)(this.ovHAlign)).Image = ((System.Drawing.Image)(resources.GetObject( "ovHAlign.Image" )));
			((System.Windows.Forms.ButtonBase)(this.ovHAlign)).ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovHAlign.ImageAlign" )));
			((System.Windows.Forms.ButtonBase)(this.ovHAlign)).ImageIndex = ((int)(resources.GetObject( "ovHAlign.ImageIndex" )));
			((System.Windows.Forms.ButtonBase)(this.ovHAlign)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "ovHAlign.ImeMode" )));
			((System.Windows.Forms.Control)(this.ovHAlign)).Location = ((System.Drawing.Point)(resources.GetObject( "ovHAlign.Location" )));
			((System.Windows.Forms.Control)(this.ovHAlign)).Name = "ovHAlign";
			((System.Windows.Forms.Control)(this.ovHAlign)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "ovHAlign.RightToLeft" )));
			((System.Windows.Forms.Control)(this.ovHAlign)).Size = ((System.Drawing.Size)(resources.GetObject( "ovHAlign.Size" )));
			((System.Windows.Forms.Control)(this.ovHAlign)).TabIndex = ((int)(resources.GetObject( "ovHAlign.TabIndex" )));
			((System.Windows.Forms.Control)(this.ovHAlign)).Text = resources.GetString( "ovHAlign.Text" );
			((System.Windows.Forms.ButtonBase)(this.ovHAlign)).TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovHAlign.TextAlign" )));
			((System.Windows.Forms.Control)(this.ovHAlign)).Visible = ((bool)(resources.GetObject( "ovHAlign.Visible" )));
			this.ovHAlign.CheckedChanged += new System.EventHandler(this.override_CheckedChanged);
			// 
			// ovVAlign
			// 
			((System.Windows.Forms.Control)(this.ovVAlign)).AccessibleDescription = (string)(resources.GetObject( "ovVAlign.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.ovVAlign)).AccessibleName = (string)(resources.GetObject( "ovVAlign.AccessibleName" ));
			((System.Windows.Forms.Control)(this.ovVAlign)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "ovVAlign.Anchor" )));
			this.ovVAlign.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject( "ovVAlign.Appearance" )));
			((System.Windows.Forms.Control)(this.ovVAlign)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "ovVAlign.BackgroundImage" )));
			this.ovVAlign.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovVAlign.CheckAlign" )));
			((System.Windows.Forms.Control)(this.ovVAlign)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "ovVAlign.Dock" )));
			((System.Windows.Forms.Control)(this.ovVAlign)).Enabled = ((bool)(resources.GetObject( "ovVAlign.Enabled" )));
			((System.Windows.Forms.ButtonBase)(this.ovVAlign)).FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject( "ovVAlign.FlatStyle" )));
			((System.Windows.Forms.Control)(this.ovVAlign)).Font = ((System.Drawing.Font)(resources.GetObject( "ovVAlign.Font" )));
			((System.Windows.Forms.ButtonBase)(this.ovVAlign)).Image = ((System.Drawing.Image)(resources.GetObject( "ovVAlign.Image" )));
			((System.Windows.Forms.ButtonBase)(this.ovVAlign)).ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovVAlign.ImageAlign" )));
			((System.Windows.Forms.ButtonBase)(this.ovVAlign)).ImageIndex = ((int)(resources.GetObject( "ovVAlign.ImageIndex" )));
			((System.Windows.Forms.ButtonBase)(this.ovVAlign)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "ovVAlign.ImeMode" )));
			((System.Windows.Forms.Control)(this.ovVAlign)).Location = ((System.Drawing.Point)(resources.GetObject( "ovVAlign.Location" )));
			((System.Windows.Forms.Control)(this.ovVAlign)).Name = "ovVAlign";
			((System.Windows.Forms.Control)(this.ovVAlign)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "ovVAlign.RightToLeft" )));
			((System.Windows.Forms.Control)(this.ovVAlign)).Size = ((System.Drawing.Size)(resources.GetObject( "ovVAlign.Size" )));
			((System.Windows.Forms.Control)(this.ovVAlign)).TabIndex = ((int)(resources.GetObject( "ovVAlign.TabIndex" )));
			((System.Windows.Forms.Control)(this.ovVAlign)).Text = resources.GetString( "ovVAlign.Text" );
			((System.Windows.Forms.ButtonBase)(this.ovVAlign)).TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovVAlign.TextAlign" )));
			((System.Windows.Forms.Control)(this.ovVAlign)).Visible = ((bool)(resources.GetObject( "ovVAlign.Visible" )));
			this.ovVAlign.CheckedChanged += new System.EventHandler(this.override_CheckedChanged);
			// 
			// cbItalic
			// 
			((System.Windows.Forms.Control)(this.cbItalic)).AccessibleDescription = (string)(resources.GetObject( "cbItalic.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.cbItalic)).AccessibleName = (string)(resources.GetObject( "cbItalic.AccessibleName" ));
			((System.Windows.Forms.Control)(this.cbItalic)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "cbItalic.Anchor" )));
			((System.Windows.Forms.Control)(this.cbItalic)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "cbItalic.BackgroundImage" )));
			((System.Windows.Forms.Control)(this.cbItalic)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "cbItalic.Dock" )));
			this.cbItalic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			((System.Windows.Forms.Control)(this.cbItalic)).Enabled = ((bool)(resources.GetObject( "cbItalic.Enabled" )));
			((System.Windows.Forms.Control)(this.cbItalic)).Font = ((System.Drawing.Font)(resources.GetObject( "cbItalic.Font" )));
			((System.Windows.Forms.Control)(this.cbItalic)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "cbItalic.ImeMode" )));
			this.cbItalic.IntegralHeight = ((bool)(resources.GetObject( "cbItalic.IntegralHeight" )));
			this.cbItalic.ItemHeight = ((int)(resources.GetObject( "cbItalic.ItemHeight" )));
			this.cbItalic.Items.AddRange( new object[] { resources.GetString( "cbItalic.Items.Items" ), resources.GetString( "cbItalic.Items.Items1" ) } );
			((System.Windows.Forms.Control)(this.cbItalic)).Location = ((System.Drawing.Point)(resources.GetObject( "cbItalic.Location" )));
			this.cbItalic.MaxDropDownItems = ((int)(resources.GetObject( "cbItalic.MaxDropDownItems" )));
			this.cbItalic.MaxLength = ((int)(resources.GetObject( "cbItalic.MaxLength" )));
			((System.Windows.Forms.Control)(this.cbItalic)).Name = "cbItalic";
			((System.Windows.Forms.Control)(this.cbItalic)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "cbItalic.RightToLeft" )));
			((System.Windows.Forms.Control)(this.cbItalic)).Size = ((System.Drawing.Size)(resources.GetObject( "cbItalic.Size" )));
			((System.Windows.Forms.Control)(this.cbItalic)).TabIndex = ((int)(resources.GetObject( "cbItalic.TabIndex" )));
			((System.Windows.Forms.Control)(this.cbItalic)).Text = resources.GetString( "cbItalic.Text" );
			((System.Windows.Forms.Control)(this.cbItalic)).Visible = ((bool)(resources.GetObject( "cbItalic.Visible" )));
			this.cbItalic.SelectedIndexChanged += new System.EventHandler(this.cbItalic_SelectedIndexChanged);
			// 
			// cbUnderline
			// 
			((System.Windows.Forms.Control)(this.cbUnderline)).AccessibleDescription = (string)(resources.GetObject( "cbUnderline.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.cbUnderline)).AccessibleName = (string)(resources.GetObject( "cbUnderline.AccessibleName" ));
			((System.Windows.Forms.Control)(this.cbUnderline)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "cbUnderline.Anchor" )));
			((System.Windows.Forms.Control)(this.cbUnderline)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "cbUnderline.BackgroundImage" )));
			((System.Windows.Forms.Control)(this.cbUnderline)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "cbUnderline.Dock" )));
			this.cbUnderline.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			((System.Windows.Forms.Control)(this.cbUnderline)).Enabled = ((bool)(resources.GetObject( "cbUnderline.Enabled" )));
			((System.Windows.Forms.Control)(this.cbUnderline)).Font = ((System.Drawing.Font)(resources.GetObject( "cbUnderline.Font" )));
			((System.Windows.Forms.Control)(this.cbUnderline)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "cbUnderline.ImeMode" )));
			this.cbUnderline.IntegralHeight = ((bool)(resources.GetObject( "cbUnderline.IntegralHeight" )));
			this.cbUnderline.ItemHeight = ((int)(resources.GetObject( "cbUnderline.ItemHeight" )));
			this.cbUnderline.Items.AddRange( new object[] { resources.GetString( "cbUnderline.Items.Items" ), resources.GetString( "cbUnderline.Items.Items1" ) } );
			((System.Windows.Forms.Control)(this.cbUnderline)).Location = ((System.Drawing.Point)(resources.GetObject( "cbUnderline.Location" )));
			this.cbUnderline.MaxDropDownItems = ((int)(resources.GetObject( "cbUnderline.MaxDropDownItems" )));
			this.cbUnderline.MaxLength = ((int)(resources.GetObject( "cbUnderline.MaxLength" )));
			((System.Windows.Forms.Control)(this.cbUnderline)).Name = "cbUnderline";
			((System.Windows.Forms.Control)(this.cbUnderline)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "cbUnderline.RightToLeft" )));
			((System.Windows.Forms.Control)(this.cbUnderline)).Size = ((System.Drawing.Size)(resources.GetObject( "cbUnderline.Size" )));
			((System.Windows.Forms.Control)(this.cbUnderline)).TabIndex = ((int)(resources.GetObject( "cbUnderline.TabIndex" )));
			((System.Windows.Forms.Control)(this.cbUnderline)).Text = resources.GetString( "cbUnderline.Text" );
			((System.Windows.Forms.Control)(this.cbUnderline)).Visible = ((bool)(resources.GetObject( "cbUnderline.Visible" )));
			this.cbUnderline.SelectedIndexChanged += new System.EventHandler(this.textDecoration_SelectedIndexChanged);
			// 
			// cbStrikeThrough
			// 
			((System.Windows.Forms.Control)(this.cbStrikeThrough)).AccessibleDescription = (string)(resources.GetObject( "cbStrikeThrough.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.cbStrikeThrough)).AccessibleName = (string)(resources.GetObject( "cbStrikeThrough.AccessibleName" ));
			((System.Windows.Forms.Control)(this.cbStrikeThrough)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "cbStrikeThrough.Anchor" )));
			((System.Windows.Forms.Control)(this.cbStrikeThrough)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "cbStrikeThrough.BackgroundImage" )));
			((System.Windows.Forms.Control)(this.cbStrikeThrough)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "cbStrikeThrough.Dock" )));
			this.cbStrikeThrough.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			((System.Windows.Forms.Control)(this.cbStrikeThrough)).Enabled = ((bool)(resources.GetObject( "cbStrikeThrough.Enabled" )));
			((System.Windows.Forms.Control)(this.cbStrikeThrough)).Font = ((System.Drawing.Font)(resources.GetObject( "cbStrikeThrough.Font" )));
			((System.Windows.Forms.Control)(this.cbStrikeThrough)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "cbStrikeThrough.ImeMode" )));
			this.cbStrikeThrough.IntegralHeight = ((bool)(resources.GetObject( "cbStrikeThrough.IntegralHeight" )));
			this.cbStrikeThrough.ItemHeight = ((int)(resources.GetObject( "cbStrikeThrough.ItemHeight" )));
			this.cbStrikeThrough.Items.AddRange( new object[] { resources.GetString( "cbStrikeThrough.Items.Items" ), resources.GetString( "cbStrikeThrough.Items.Items1" ) } );
			((System.Windows.Forms.Control)(this.cbStrikeThrough)).Location = ((System.Drawing.Point)(resources.GetObject( "cbStrikeThrough.Location" )));
			this.cbStrikeThrough.MaxDropDownItems = ((int)(resources.GetObject( "cbStrikeThrough.MaxDropDownItems" )));
			this.cbStrikeThrough.MaxLength = ((int)(resources.GetObject( "cbStrikeThrough.MaxLength" )));
			((System.Windows.Forms.Control)(this.cbStrikeThrough)).Name = "cbStrikeThrough";
			((System.Windows.Forms.Control)(this.cbStrikeThrough)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "cbStrikeThrough.RightToLeft" )));
			((System.Windows.Forms.Control)(this.cbStrikeThrough)).Size = ((System.Drawing.Size)(resources.GetObject( "cbStrikeThrough.Size" )));
			((System.Windows.Forms.Control)(this.cbStrikeThrough)).TabIndex = ((int)(resources.GetObject( "cbStrikeThrough.TabIndex" )));
			((System.Windows.Forms.Control)(this.cbStrikeThrough)).Text = resources.GetString( "cbStrikeThrough.Text" );
			((System.Windows.Forms.Control)(this.cbStrikeThrough)).Visible = ((bool)(resources.GetObject( "cbStrikeThrough.Visible" )));
			this.cbStrikeThrough.SelectedIndexChanged += new System.EventHandler(this.textDecoration_SelectedIndexChanged);
			// 
			// styleLine
			// 
			((System.Windows.Forms.Control)(this.styleLine)).AccessibleDescription = (string)(resources.GetObject( "styleLine.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.styleLine)).AccessibleName = (string)(resources.GetObject( "styleLine.AccessibleName" ));
			((System.Windows.Forms.Control)(this.styleLine)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "styleLine.Anchor" )));
			this.styleLine.AutoSize = ((bool)(resources.GetObject( "styleLine.AutoSize" )));
			((System.Windows.Forms.Control)(this.styleLine)).BackColor = System.Drawing.SystemColors.ControlDark;
			((System.Windows.Forms.Control)(this.styleLine)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "styleLine.Dock" )));
			((System.Windows.Forms.Control)(this.styleLine)).Enabled = ((bool)(resources.GetObject( "styleLine.Enabled" )));
			((System.Windows.Forms.Control)(this.styleLine)).Font = ((System.Drawing.Font)(resources.GetObject( "styleLine.Font" )));
			this.styleLine.Image = ((System.Drawing.Image)(resources.GetObject( "styleLine.Image" )));
			this.styleLine.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "styleLine.ImageAlign" )));
			this.styleLine.ImageIndex = ((int)(resources.GetObject( "styleLine.ImageIndex" )));
			this.styleLine.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "styleLine.ImeMode" )));
			((System.Windows.Forms.Control)(this.styleLine)).Location = ((System.Drawing.Point)(resources.GetObject( "styleLine.Location" )));
			((System.Windows.Forms.Control)(this.styleLine)).Name = "styleLine";
			((System.Windows.Forms.Control)(this.styleLine)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "styleLine.RightToLeft" )));
			((System.Windows.Forms.Control)(this.styleLine)).Size = ((System.Drawing.Size)(resources.GetObject( "styleLine.Size" )));
			((System.Windows.Forms.Control)(this.styleLine)).TabIndex = ((int)(resources.GetObject( "styleLine.TabIndex" )));
			((System.Windows.Forms.Control)(this.styleLine)).Text = resources.GetString( "styleLine.Text" );
			this.styleLine.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "styleLine.TextAlign" )));
			((System.Windows.Forms.Control)(this.styleLine)).Visible = ((bool)(resources.GetObject( "styleLine.Visible" )));
			// 
			// ovFontBold
			// 
			((System.Windows.Forms.Control)(this.ovFontBold)).AccessibleDescription = (string)(resources.GetObject( "ovFontBold.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.ovFontBold)).AccessibleName = (string)(resources.GetObject( "ovFontBold.AccessibleName" ));
			((System.Windows.Forms.Control)(this.ovFontBold)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "ovFontBold.Anchor" )));
			this.ovFontBold.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject( "ovFontBold.Appearance" )));
			((System.Windows.Forms.Control)(this.ovFontBold)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "ovFontBold.BackgroundImage" )));
			this.ovFontBold.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovFontBold.CheckAlign" )));
			((System.Windows.Forms.Control)(this.ovFontBold)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "ovFontBold.Dock" )));
			((System.Windows.Forms.Control)(this.ovFontBold)).Enabled = ((bool)(resources.GetObject( "ovFontBold.Enabled" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontBold)).FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject( "ovFontBold.FlatStyle" )));
			((System.Windows.Forms.Control)(this.ovFontBold)).Font = ((System.Drawing.Font)(resources.GetObject( "ovFontBold.Font" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontBold)).Image = ((System.Drawing.Image)(resources.GetObject( "ovFontBold.Image" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontBold)).ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovFontBold.ImageAlign" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontBold)).ImageIndex = ((int)(resources.GetObject( "ovFontBold.ImageIndex" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontBold)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "ovFontBold.ImeMode" )));
			((System.Windows.Forms.Control)(this.ovFontBold)).Location = ((System.Drawing.Point)(resources.GetObject( "ovFontBold.Location" )));
			((System.Windows.Forms.Control)(this.ovFontBold)).Name = "ovFontBold";
			((System.Windows.Forms.Control)(this.ovFontBold)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "ovFontBold.RightToLeft" )));
			((System.Windows.Forms.Control)(this.ovFontBold)).Size = ((System.Drawing.Size)(resources.GetObject( "ovFontBold.Size" )));
			((System.Windows.Forms.Control)(this.ovFontBold)).TabIndex = ((int)(resources.GetObject( "ovFontBold.TabIndex" )));
			((System.Windows.Forms.Control)(this.ovFontBold)).Text = resources.GetString( "ovFontBold.Text" );
			((System.Windows.Forms.ButtonBase)(this.ovFontBold)).TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovFontBold.TextAlign" )));
			((System.Windows.Forms.Control)(this.ovFontBold)).Visible = ((bool)(resources.GetObject( "ovFontBold.Visible" )));
			this.ovFontBold.CheckedChanged += new System.EventHandler(this.override_CheckedChanged);
			// 
			// ovFontItalic
			// 
			((System.Windows.Forms.Control)(this.ovFontItalic)).AccessibleDescription = (string)(resources.GetObject( "ovFontItalic.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this.ovFontItalic)).AccessibleName = (string)(resources.GetObject( "ovFontItalic.AccessibleName" ));
			((System.Windows.Forms.Control)(this.ovFontItalic)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "ovFontItalic.Anchor" )));
			this.ovFontItalic.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject( "ovFontItalic.Appearance" )));
			((System.Windows.Forms.Control)(this.ovFontItalic)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "ovFontItalic.BackgroundImage" )));
			this.ovFontItalic.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovFontItalic.CheckAlign" )));
			((System.Windows.Forms.Control)(this.ovFontItalic)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "ovFontItalic.Dock" )));
			((System.Windows.Forms.Control)(this.ovFontItalic)).Enabled = ((bool)(resources.GetObject( "ovFontItalic.Enabled" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontItalic)).FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject( "ovFontItalic.FlatStyle" )));
			((System.Windows.Forms.Control)(this.ovFontItalic)).Font = ((System.Drawing.Font)(resources.GetObject( "ovFontItalic.Font" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontItalic)).Image = ((System.Drawing.Image)(resources.GetObject( "ovFontItalic.Image" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontItalic)).ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovFontItalic.ImageAlign" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontItalic)).ImageIndex = ((int)(resources.GetObject( "ovFontItalic.ImageIndex" )));
			((System.Windows.Forms.ButtonBase)(this.ovFontItalic)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "ovFontItalic.ImeMode" )));
			((System.Windows.Forms.Control)(this.ovFontItalic)).Location = ((System.Drawing.Point)(resources.GetObject( "ovFontItalic.Location" )));
			((System.Windows.Forms.Control)(this.ovFontItalic)).Name = "ovFontItalic";
			((System.Windows.Forms.Control)(this.ovFontItalic)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "ovFontItalic.RightToLeft" )));
			((System.Windows.Forms.Control)(this.ovFontItalic)).Size = ((System.Drawing.Size)(resources.GetObject( "ovFontItalic.Size" )));
			((System.Windows.Forms.Control)(this.ovFontItalic)).TabIndex = ((int)(resources.GetObject( "ovFontItalic.TabIndex" )));
			((System.Windows.Forms.Control)(this.ovFontItalic)).Text = resources.GetString( "ovFontItalic.Text" );
			((System.Windows.Forms.ButtonBase)(this.ovFontItalic)).TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject( "ovFontItalic.TextAlign" )));
			((System.Windows.Forms.Control)(this.ovFontItalic)).Visible = ((bool)(resources.GetObject( "ovFontItalic.Visible" )));
			this.ovFontItalic.CheckedChanged += new System.EventHandler(this.override_CheckedChanged);
			// 
			// StyleSettingsSheet
			// 
			((System.Windows.Forms.Control)(this)).AccessibleDescription = (string)(resources.GetObject( "$this.AccessibleDescription" ));
			((System.Windows.Forms.Control)(this)).AccessibleName = (string)(resources.GetObject( "$this.AccessibleName" ));
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject( "$this.Anchor" )));
			this.AutoScroll = ((bool)(resources.GetObject( "$this.AutoScroll" )));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject( "$this.AutoScrollMargin" )));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject( "$this.AutoScrollMinSize" )));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "$this.BackgroundImage" )));
			this.Controls.AddRange( new System.Windows.Forms.Control[] {
            this.ovFontItalic,
            this.ovFontBold,
            this.styleLine,
            this.cbStrikeThrough,
            this.cbUnderline,
            this.cbItalic,
            this.ovVAlign,
            this.ovHAlign,
            this.ovForeColor,
            this.ovBackColor,
            this.ovTextDeco,
            this.ovFontSize,
            this.ovFontName,
            this.cbVAlign,
            this.cbHAlign,
            this.label10,
            this.label9,
            this.label8,
            this.label7,
            this.cbBold,
            this.cbFontSize,
            this.label6,
            this.label5,
            this.label4,
            this.label3,
            this.label2,
            this.label1,
            this.cbFontName,
            this.btnDeleteStyle,
            this.btnNewStyle,
            this.styleListBox} );
			this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject( "$this.Dock" )));
			((System.Windows.Forms.Control)(this)).Enabled = ((bool)(resources.GetObject( "$this.Enabled" )));
			this.Font = ((System.Drawing.Font)(resources.GetObject( "$this.Font" )));
			((System.Windows.Forms.Control)(this)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject( "$this.ImeMode" )));
			((System.Windows.Forms.Control)(this)).Location = ((System.Drawing.Point)(resources.GetObject( "$this.Location" )));
			((System.Windows.Forms.Control)(this)).Name = "StyleSettingsSheet";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject( "$this.RightToLeft" )));
			((System.Windows.Forms.Control)(this)).Size = ((System.Drawing.Size)(resources.GetObject( "$this.Size" )));
			((System.Windows.Forms.Control)(this)).TabIndex = ((int)(resources.GetObject( "$this.TabIndex" )));
			((System.Windows.Forms.Control)(this)).Visible = ((bool)(resources.GetObject( "$this.Visible" )));
			((System.Windows.Forms.Control)(this)).TextChanged += new System.EventHandler(this.cbFontName_TextChanged);
			this.ResumeLayout( false );
		}
		#endregion

        /// <summary>
        /// Switches between two layouts. Hiding the override boxes gives every editor the boxes'
        /// column as well; showing them puts it back. Example: with ovFontName at left 8 and
        /// cbFontName at 28, overrideOffset is 20, so on hiding each editor moves to 8 and grows 20
        /// wider, keeping its right edge. Showing moves it back to 28 and removes the 20.
        /// </summary>
        private void ShowOverrideCheckBoxes(bool bShow)
        {
            // The guard keeps the width change from being applied twice in a row, which would make
            // the editors drift wider or narrower.
            if (bShow == showOverrides)
            {
                return;
            }
            // Layout is suspended so the many moves below are laid out once, at ResumeLayout.
            base.SuspendLayout();
            if (!bShow)
            {
                // Both edges are measured on the font-name row and applied to every row, so all
                // rows are assumed to share these two left edges.
                int overrideLeft = this.ovFontName.Left;
                this.editorLeft = this.cbFontName.Left;
                this.overrideOffset = this.editorLeft - overrideLeft;
                this.cbFontName.Left = overrideLeft;
                this.cbFontName.Width += this.overrideOffset;
                this.ovFontName.Visible = false;
                this.cbFontSize.Left = overrideLeft;
                this.cbFontSize.Width += this.overrideOffset;
                this.ovFontSize.Visible = false;
                this.ovFontBold.Visible = false;
                this.cbBold.Left = overrideLeft;
                this.cbBold.Width += this.overrideOffset;
                this.ovFontItalic.Visible = false;
                this.cbItalic.Left = overrideLeft;
                this.cbItalic.Width += this.overrideOffset;
                this.ovTextDeco.Visible = false;
                this.cbUnderline.Left = overrideLeft;
                this.cbUnderline.Width += this.overrideOffset;
                this.cbStrikeThrough.Left = overrideLeft;
                this.cbStrikeThrough.Width += this.overrideOffset;
                this.backColorDropDown.Left = overrideLeft;
                this.backColorDropDown.Width += this.overrideOffset;
                this.ovBackColor.Visible = false;
                this.foreColorDropDown.Left = overrideLeft;
                this.foreColorDropDown.Width += this.overrideOffset;
                this.ovForeColor.Visible = false;
                this.cbHAlign.Left = overrideLeft;
                this.cbHAlign.Width += this.overrideOffset;
                this.ovHAlign.Visible = false;
                this.cbVAlign.Left = overrideLeft;
                this.cbVAlign.Width += this.overrideOffset;
                this.ovVAlign.Visible = false;
                this.styleLine.Visible = false;
            }
            else
            {
                // Reuses the values captured by the last hide. This branch is reachable only after
                // a hide, since showOverrides starts true.
                this.cbFontName.Left = this.editorLeft;
                this.cbFontName.Width -= this.overrideOffset;
                this.ovFontName.Visible = true;
                this.cbFontSize.Left = this.editorLeft;
                this.cbFontSize.Width -= this.overrideOffset;
                this.ovFontSize.Visible = true;
                this.ovFontBold.Visible = true;
                this.cbBold.Left = this.editorLeft;
                this.cbBold.Width -= this.overrideOffset;
                this.ovFontItalic.Visible = true;
                this.cbItalic.Left = this.editorLeft;
                this.cbItalic.Width -= this.overrideOffset;
                this.ovTextDeco.Visible = true;
                this.cbUnderline.Left = this.editorLeft;
                this.cbUnderline.Width -= this.overrideOffset;
                this.cbStrikeThrough.Left = this.editorLeft;
                this.cbStrikeThrough.Width -= this.overrideOffset;
                this.backColorDropDown.Left = this.editorLeft;
                this.backColorDropDown.Width -= this.overrideOffset;
                this.ovBackColor.Visible = true;
                this.foreColorDropDown.Left = this.editorLeft;
                this.foreColorDropDown.Width -= this.overrideOffset;
                this.ovForeColor.Visible = true;
                this.cbHAlign.Left = this.editorLeft;
                this.cbHAlign.Width -= this.overrideOffset;
                this.ovHAlign.Visible = true;
                this.cbVAlign.Left = this.editorLeft;
                this.cbVAlign.Width -= this.overrideOffset;
                this.ovVAlign.Visible = true;
                this.styleLine.Visible = true;
            }
            base.ResumeLayout(true);
            // Recorded last, so the guard sees the new layout on the next call.
            this.showOverrides = bShow;
        }
        /// <summary>
        /// Loads the selected style into the editors. Each property shows the style's own value
        /// when set, otherwise the parent's value, otherwise a default. Its override box is checked
        /// only for values the style sets itself.
        /// </summary>
        private void styleListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is -1 when nothing is selected, so there is nothing to load.
            if (this.styleListBox.SelectedIndex == -1)
            {
                return;
            }
            // Without this flag, every editor change below would fire its handler and turn
            // inherited values into own values.
            this.updating = true;
            Style style = this.styleSheet[this.styleListBox.SelectedIndex];
            // A root style has no parent and so nothing to override, which is why its boxes are
            // hidden.
            this.ShowOverrideCheckBoxes(style.Parent != null);
            string fontName = style.FontName as string;
            // An inherited font name is taken from the direct parent only.
            this.cbFontName.Text = ((fontName == null) ? (style.Parent.FontName as string) : fontName);
            this.ovFontName.Checked = (fontName != null);
            this.ovFontSize.Checked = (style.FontSize != null);
            if (style.FontSize != null)
            {
                this.cbFontSize.Text = ((float)style.FontSize).ToString();
            }
            else
            {
                this.cbFontSize.Text = ((float)style.Parent.FontSize).ToString();
            }
            this.ovFontBold.Checked = (style.FontBold != null);
            bool bold = false;
            if (style.FontBold != null)
            {
                bold = (bool)style.FontBold;
            }
            else
            {
                if (style.Parent != null)
                {
                    if (style.Parent.FontBold == null)
                    {
                        bold = false;
                    }
                    else
                    {
                        bold = (bool)style.Parent.FontBold;
                    }
                }
            }
            // In the two-item lists, index 0 stands for true and index 1 for false. For example,
            // an inherited bold of true selects index 0.
            this.cbBold.SelectedIndex = (bold ? 0 : 1);
            // Underline and strike-through share one override box, keyed on FontUnderline. When
            // the style sets FontUnderline, FontStrikeThrough is read from the style as well.
            this.ovTextDeco.Checked = (style.FontUnderline != null);
            bool underline = false;
            bool strikeThrough = false;
            if (style.FontUnderline != null)
            {
                underline = (bool)style.FontUnderline;
                strikeThrough = (bool)style.FontStrikeThrough;
            }
            else
            {
                if (style.Parent != null)
                {
                    underline = ((style.Parent.FontUnderline == null) ? false : ((bool)style.Parent.FontUnderline));
                    strikeThrough = ((style.Parent.FontStrikeThrough == null) ? false : ((bool)style.Parent.FontStrikeThrough));
                }
            }
            this.cbUnderline.SelectedIndex = (underline ? 0 : 1);
            this.cbStrikeThrough.SelectedIndex = (strikeThrough ? 0 : 1);
            this.ovFontItalic.Checked = (style.FontItalic != null);
            bool italic = false;
            if (style.FontItalic != null)
            {
                italic = (bool)style.FontItalic;
            }
            else
            {
                if (style.Parent != null)
                {
                    italic = ((style.Parent.FontItalic == null) ? false : ((bool)style.Parent.FontItalic));
                }
            }
            this.cbItalic.SelectedIndex = (italic ? 0 : 1);
            // Unlike the font properties, an unset colour shows Color.Empty rather than the
            // parent's colour.
            this.ovBackColor.Checked = (style.BackColor != null);
            if (style.BackColor != null)
            {
                this.backColorDropDown.SelectedColor = (Color)style.BackColor;
            }
            else
            {
                this.backColorDropDown.SelectedColor = Color.Empty;
            }
            this.ovForeColor.Checked = (style.ForeColor != null);
            if (style.ForeColor != null)
            {
                this.foreColorDropDown.SelectedColor = (Color)style.ForeColor;
            }
            else
            {
                this.foreColorDropDown.SelectedColor = Color.Empty;
            }
            this.ovHAlign.Checked = (style.Alignment != null);
            if (style.Alignment != null)
            {
                // The enum's numeric value selects the list item directly.
                this.cbHAlign.SelectedIndex = (int)style.Alignment;
            }
            else
            {
                // An unset alignment shows the first item.
                this.cbHAlign.SelectedIndex = 0;
            }
            this.ovVAlign.Checked = (style.VerticalAlignment != null);
            if (style.VerticalAlignment != null)
            {
                this.cbVAlign.SelectedIndex = (int)style.VerticalAlignment;
            }
            else
            {
                this.cbVAlign.SelectedIndex = 0;
            }
            // The style at index 0 can't be deleted, because the button is disabled whenever it is
            // selected.
            this.btnDeleteStyle.Enabled = (this.styleListBox.SelectedIndex != 0);
            this.updating = false;
        }
        /// <summary>
        /// The user can change a check box in one direction only. Unchecking disables the box, and
        /// only an editor handler re-checks and so re-enables it after the user edits the value. A
        /// user uncheck removes the style's own value, so the style inherits again, and the editor
        /// then shows the parent's value.
        /// </summary>
        private void override_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            if (checkBox.Checked)
            {
                checkBox.Enabled = true;
                return;
            }
            checkBox.Enabled = false;
            // While a style is being loaded, the box only mirrors the style, so nothing is
            // cleared.
            if (!this.updating && this.styleListBox.SelectedIndex != -1)
            {
                Style style = this.styleSheet[this.styleListBox.SelectedIndex];
                if (checkBox.Equals(this.ovFontName))
                {
                    style.FontName = null;
                    // The flag stops the editor's handler from writing the parent's value straight
                    // back as a new own value.
                    this.updating = true;
                    this.cbFontName.Text = (string)style.Parent.FontName;
                    this.updating = false;
                }
                if (checkBox.Equals(this.ovFontSize))
                {
                    style.FontSize = null;
                    this.updating = true;
                    this.cbFontSize.Text = ((float)style.Parent.FontSize).ToString();
                    this.updating = false;
                }
                if (checkBox.Equals(this.ovFontBold))
                {
                    style.FontBold = null;
                    this.updating = true;
                    this.cbBold.SelectedIndex = ((style.Parent.FontBold != null && (bool)style.Parent.FontBold) ? 0 : 1);
                    this.updating = false;
                }
                if (checkBox.Equals(this.ovFontItalic))
                {
                    style.FontItalic = null;
                    this.updating = true;
                    this.cbItalic.SelectedIndex = ((style.Parent.FontItalic != null && (bool)style.Parent.FontItalic) ? 0 : 1);
                    this.updating = false;
                }
                if (checkBox.Equals(this.ovTextDeco))
                {
                    style.FontUnderline = null;
                    // Both decorations are cleared together because they share this box.
                    style.FontStrikeThrough = null;
                    this.updating = true;
                    this.cbUnderline.SelectedIndex = ((style.Parent.FontUnderline != null && (bool)style.Parent.FontUnderline) ? 0 : 1);
                    this.cbStrikeThrough.SelectedIndex = ((style.Parent.FontStrikeThrough != null && (bool)style.Parent.FontStrikeThrough) ? 0 : 1);
                    this.updating = false;
                }
                if (checkBox.Equals(this.ovForeColor))
                {
                    style.ForeColor = null;
                    this.updating = true;
                    if (style.Parent.ForeColor == null)
                    {
                        this.foreColorDropDown.SelectedColor = Color.Empty;
                    }
                    else
                    {
                        this.foreColorDropDown.SelectedColor = (Color)style.Parent.ForeColor;
                    }
                    this.updating = false;
                }
                if (checkBox.Equals(this.ovBackColor))
                {
                    style.BackColor = null;
                    this.updating = true;
                    if (style.Parent.BackColor == null)
                    {
                        this.backColorDropDown.SelectedColor = Color.Empty;
                    }
                    else
                    {
                        this.backColorDropDown.SelectedColor = (Color)style.Parent.BackColor;
                    }
                    this.updating = false;
                }
                if (checkBox.Equals(this.ovHAlign))
                {
                    style.Alignment = null;
                    this.updating = true;
                    // An unset parent alignment counts as Left. The switch maps the enum to the
                    // list order Left, Right, Center, Justify.
                    TextAlignment textAlignment = (style.Parent.Alignment == null) ? TextAlignment.Left : ((TextAlignment)style.Parent.Alignment);
                    TextAlignment alignment = textAlignment;
                    switch (alignment)
                    {
                        case TextAlignment.Left:
                            this.cbHAlign.SelectedIndex = 0;
                            break;
                        case TextAlignment.Right:
                            this.cbHAlign.SelectedIndex = 1;
                            break;
                        case TextAlignment.Center:
                            this.cbHAlign.SelectedIndex = 2;
                            break;
                        case TextAlignment.Justify:
                            this.cbHAlign.SelectedIndex = 3;
                            break;
                    }
                    this.updating = false;
                }
                if (checkBox.Equals(this.ovVAlign))
                {
                    style.VerticalAlignment = null;
                    this.updating = true;
                    // An unset parent alignment counts as Top, and the list order is Top, Middle,
                    // Bottom.
                    VerticalTextAlignment verticalTextAlignment = (style.Parent.VerticalAlignment == null) ? VerticalTextAlignment.Top : ((VerticalTextAlignment)style.Parent.VerticalAlignment);
                    VerticalTextAlignment verticalAlignment = verticalTextAlignment;
                    switch (verticalAlignment)
                    {
                        case VerticalTextAlignment.Top:
                            this.cbVAlign.SelectedIndex = 0;
                            break;
                        case VerticalTextAlignment.Middle:
                            this.cbVAlign.SelectedIndex = 1;
                            break;
                        case VerticalTextAlignment.Bottom:
                            this.cbVAlign.SelectedIndex = 2;
                            break;
                    }
                    this.updating = false;
                }
            }
        }
        /// <summary>
        /// Stores the typed or chosen text as the style's own font name. For a style with a parent,
        /// checking the override box also re-enables it through override_CheckedChanged.
        /// </summary>
        private void cbFontName_TextChanged(object sender, EventArgs e)
        {
            if (!this.updating)
            {
                Style style = this.styleSheet[this.styleListBox.SelectedIndex];
                style.FontName = this.cbFontName.Text;
                if (this.showOverrides)
                {
                    this.ovFontName.Checked = true;
                }
            }
        }
        /// <summary>
        /// Parses the text as a float in the current culture. Text that doesn't parse, such as an
        /// emptied box, throws, and the previous size is put back, so a style holding 10 keeps 10.
        /// </summary>
        private void cbFontSize_TextChanged(object sender, EventArgs e)
        {
            if (this.updating)
            {
                return;
            }
            Style style = this.styleSheet[this.styleListBox.SelectedIndex];
            object fontSize = style.FontSize;
            try
            {
                style.FontSize = (object)float.Parse(this.cbFontSize.Text);
            }
            catch (Exception)
            {
                style.FontSize = fontSize;
            }
            if (this.showOverrides)
            {
                this.ovFontSize.Checked = true;
            }
        }
        /// <summary>
        /// Index 0 stores true and index 1 false. The value is stored as the style's own, even when
        /// it equals the inherited one.
        /// </summary>
        private void cbBold_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.updating)
            {
                Style style = this.styleSheet[this.styleListBox.SelectedIndex];
                style.FontBold = this.cbBold.SelectedIndex == 0;
                if (this.showOverrides)
                {
                    this.ovFontBold.Checked = true;
                }
            }
        }
        private void cbItalic_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.updating)
            {
                Style style = this.styleSheet[this.styleListBox.SelectedIndex];
                style.FontItalic = this.cbItalic.SelectedIndex == 0;
                if (this.showOverrides)
                {
                    this.ovFontItalic.Checked = true;
                }
            }
        }
        /// <summary>
        /// Both decoration lists share this handler. A change to either list writes both values, so
        /// the style always ends up with a pair of its own values.
        /// </summary>
        private void textDecoration_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.updating)
            {
                Style style = this.styleSheet[this.styleListBox.SelectedIndex];
                style.FontUnderline = this.cbUnderline.SelectedIndex == 0;
                style.FontStrikeThrough = this.cbStrikeThrough.SelectedIndex == 0;
                if (this.showOverrides)
                {
                    this.ovTextDeco.Checked = true;
                }
            }
        }
        /// <summary>
        /// The chosen colour becomes the style's own value. The constructor attaches this handler
        /// when it creates the drop-down.
        /// </summary>
        private void foreColorDropDown_Changed(object sender, EventArgs e)
        {
            if (!this.updating)
            {
                Style style = this.styleSheet[this.styleListBox.SelectedIndex];
                style.ForeColor = this.foreColorDropDown.SelectedColor;
                if (this.showOverrides)
                {
                    this.ovForeColor.Checked = true;
                }
            }
        }
        private void backColorDropDown_Changed(object sender, EventArgs e)
        {
            if (!this.updating)
            {
                Style style = this.styleSheet[this.styleListBox.SelectedIndex];
                style.BackColor = this.backColorDropDown.SelectedColor;
                if (this.showOverrides)
                {
                    this.ovBackColor.Checked = true;
                }
            }
        }
        /// <summary>
        /// Maps the list position to an alignment in the order Left, Right, Center, Justify. Any
        /// other index leaves the alignment as it was but still checks the override box.
        /// </summary>
        private void cbHAlign_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.updating)
            {
                Style style = this.styleSheet[this.styleListBox.SelectedIndex];
                switch (this.cbHAlign.SelectedIndex)
                {
                    case 0:
                        style.Alignment = TextAlignment.Left;
                        break;
                    case 1:
                        style.Alignment = TextAlignment.Right;
                        break;
                    case 2:
                        style.Alignment = TextAlignment.Center;
                        break;
                    case 3:
                        style.Alignment = TextAlignment.Justify;
                        break;
                }
                if (this.showOverrides)
                {
                    this.ovHAlign.Checked = true;
                }
            }
        }
        /// <summary>
        /// Maps the list position to an alignment in the order Top, Middle, Bottom, and checks the
        /// override box for styles with a parent.
        /// </summary>
        private void cbVAlign_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.updating)
            {
                Style style = this.styleSheet[this.styleListBox.SelectedIndex];
                switch (this.cbVAlign.SelectedIndex)
                {
                    case 0:
                        style.VerticalAlignment = VerticalTextAlignment.Top;
                        break;
                    case 1:
                        style.VerticalAlignment = VerticalTextAlignment.Middle;
                        break;
                    case 2:
                        style.VerticalAlignment = VerticalTextAlignment.Bottom;
                        break;
                }
                if (this.showOverrides)
                {
                    this.ovVAlign.Checked = true;
                }
            }
        }
        /// <summary>
        /// Removes the same position from the sheet and from the list so the two stay aligned. It
        /// then selects the next style, or the new last one when the last style was deleted; with
        /// three styles, deleting index 2 selects index 1.
        /// </summary>
        private void btnDeleteStyle_Click(object sender, EventArgs e)
        {
            int selectedIndex = this.styleListBox.SelectedIndex;
            this.styleSheet.Remove(selectedIndex);
            this.styleListBox.Items.RemoveAt(selectedIndex);
            if (selectedIndex >= this.styleListBox.Items.Count)
            {
                this.styleListBox.SelectedIndex = this.styleListBox.Items.Count - 1;
                return;
            }
            this.styleListBox.SelectedIndex = selectedIndex;
        }
        /// <summary>
        /// Asks NewStyleDialog for a name and an optional parent, then appends the style to the
        /// sheet. Only if that Add doesn't throw is the name appended to the list, which keeps both
        /// in step. An exception from Add is swallowed and leaves the list unchanged, and the new
        /// style isn't selected.
        /// </summary>
        private void btnNewStyle_Click(object sender, EventArgs e)
        {
            NewStyleDialog newStyleDialog = new NewStyleDialog(this.styleSheet);
            newStyleDialog.ShowDialog(this);
            if (newStyleDialog.StyleName != null)
            {
                try
                {
                    if (newStyleDialog.ParentStyleName != null)
                    {
                        this.styleSheet.Add(newStyleDialog.StyleName, newStyleDialog.ParentStyleName);
                    }
                    else
                    {
                        this.styleSheet.Add(newStyleDialog.StyleName);
                    }
                    this.styleListBox.Items.Add(newStyleDialog.StyleName);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Replaces the report's styles with the working copy, and returns true in every case.
        /// </summary>
        public bool ApplyStylesToReport()
        {
            CopyStyles(this.styleSheet, this.report.StyleSheet);
            return true;
        }

        /// <summary>
        /// Makes target a copy of source, in source's order. Parent links are passed as names. Each
        /// Value is copied after its Add, relying on the j-th Add landing at index j of the
        /// just-cleared target.
        /// </summary>
        private static void CopyStyles(StyleSheet source, StyleSheet target)
        {
            // Removing index 0 once per existing style empties the sheet; the loop variable only
            // counts the removals.
            for (int i = target.Count - 1; i >= 0; i--)
            {
                target.Remove(0);
            }
            int count = source.Count;
            for (int j = 0; j < count; j++)
            {
                if (source[j].Parent == null)
                {
                    target.Add(source[j].Name);
                }
                else
                {
                    target.Add(source[j].Name, source[j].Parent.Name);
                }
                target[j].Value = source[j].Value;
            }
        }
	}
}
