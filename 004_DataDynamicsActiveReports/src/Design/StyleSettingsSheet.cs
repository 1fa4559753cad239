/*
 * Provides a panel for editing a set of named report styles: a list of styles on the left and
 * editors for font, decoration, colors and alignment on the right, each with a small override
 * check box. Choosing a list entry loads that style into the editors. While it loads, m_bUpdating
 * stays set so the editors' change handlers don't write the loaded values back. When the user
 * edits a value, the handler stores it in m_StyleSheet at the selected list index and ticks the
 * matching override box. Unticking a box clears the style's own value and shows the parent's value
 * instead. SaveStyle then rebuilds the report's own style sheet from m_StyleSheet, so list index i
 * must always name the same style as m_StyleSheet[i].
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DataDynamics.ActiveReports.Design.Dialogs;

namespace DataDynamics.ActiveReports.Design
{
	internal class StyleSettingsSheet : System.Windows.Forms.UserControl
	{
		#region [....]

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
		private System.Windows.Forms.CheckBox ovTextDeco;
		private System.Windows.Forms.CheckBox ovBackColor;
		private System.Windows.Forms.CheckBox ovForeColor;
		private System.Windows.Forms.CheckBox ovHAlign;
		private System.Windows.Forms.CheckBox ovVAlign;
		private System.Windows.Forms.ComboBox cbItalic;
		private System.Windows.Forms.ComboBox cbUnderline;
		private System.Windows.Forms.ComboBox cbStrikeThrough;
		private DataDynamics.ActiveReports.Design.Dialogs.DDColorDropDown cbBackColor;
		private DataDynamics.ActiveReports.Design.Dialogs.DDColorDropDown cbForeColor;
		
		/// <summary>
		/// Report whose StyleSheet is emptied and refilled from m_StyleSheet when SaveStyle runs.
		/// </summary>
		private DataDynamics.ActiveReports.ActiveReport m_Report;
		
		private Label styleLine;
		private CheckBox ovFontItalic;
		private CheckBox ovFontBold;
		
		/// <summary>
		/// Style sheet that every editor handler reads and writes, indexed by the list box's
		/// selected index.
		/// </summary>
		private StyleSheet m_StyleSheet;
		
		/// <summary>
		/// True while the override check boxes are shown, which happens when the selected style has
		/// a parent. Handlers tick an override box only when this is set.
		/// </summary>
		private bool m_bInitialized; 
		/// <summary>
		/// Left edge of the value editors while the override column is shown, recorded when the
		/// column is hidden so it can be restored.
		/// </summary>
		private int m_iInitialLeft;
		/// <summary>
		/// Gap between the editors' and the check boxes' left edges; editors widen by this much
		/// when the column hides and shrink by it when it returns.
		/// </summary>
		private int m_iLeftDiff;
		/// <summary>
		/// Set while code, not the user, fills the editors, so change handlers skip writing to the
		/// style and ticking overrides.
		/// </summary>
		private bool m_bUpdating;
		#endregion
		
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
		
		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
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
            this.styleListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.styleListBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.styleListBox.ItemHeight = 16;
            this.styleListBox.Location = new System.Drawing.Point(8, 8);
            this.styleListBox.Name = "styleListBox";
            this.styleListBox.Size = new System.Drawing.Size(152, 276);
            this.styleListBox.TabIndex = 0;
            this.styleListBox.SelectedIndexChanged += new System.EventHandler(this.styleListBox_SelectedIndexChanged);
            // 
            // btnNewStyle
            // 
            this.btnNewStyle.Location = new System.Drawing.Point(8, 288);
            this.btnNewStyle.Name = "btnNewStyle";
            this.btnNewStyle.Size = new System.Drawing.Size(72, 23);
            this.btnNewStyle.TabIndex = 1;
            this.btnNewStyle.Text = "&New";
            this.btnNewStyle.Click += new System.EventHandler(this.btnNewStyle_Click);
            // 
            // btnDeleteStyle
            // 
            this.btnDeleteStyle.Location = new System.Drawing.Point(88, 288);
            this.btnDeleteStyle.Name = "btnDeleteStyle";
            this.btnDeleteStyle.Size = new System.Drawing.Size(72, 23);
            this.btnDeleteStyle.TabIndex = 2;
            this.btnDeleteStyle.Text = "&Delete";
            this.btnDeleteStyle.Click += new System.EventHandler(this.btnDeleteStyle_Click);
            // 
            // cbFontName
            // 
            this.cbFontName.Location = new System.Drawing.Point(304, 8);
            this.cbFontName.Name = "cbFontName";
            this.cbFontName.Size = new System.Drawing.Size(104, 21);
            this.cbFontName.TabIndex = 5;
            this.cbFontName.TextChanged += new System.EventHandler(this.Property_TextChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(168, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 3;
            this.label1.Text = "Font name";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(168, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 16);
            this.label2.TabIndex = 6;
            this.label2.Text = "Font size";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(168, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(32, 16);
            this.label3.TabIndex = 9;
            this.label3.Text = "Bold";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(168, 80);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(32, 16);
            this.label4.TabIndex = 12;
            this.label4.Text = "Italic";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(168, 104);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 16);
            this.label5.TabIndex = 15;
            this.label5.Text = "Underline";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(168, 128);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 16);
            this.label6.TabIndex = 19;
            this.label6.Text = "Strikethrough";
            // 
            // cbFontSize
            // 
            this.cbFontSize.Location = new System.Drawing.Point(304, 32);
            this.cbFontSize.Name = "cbFontSize";
            this.cbFontSize.Size = new System.Drawing.Size(104, 21);
            this.cbFontSize.TabIndex = 8;
            this.cbFontSize.TextChanged += new System.EventHandler(this.cbFontSize_TextChanged);
            // 
            // cbBold
            // 
            this.cbBold.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBold.Items.AddRange(new object[] {
            "True",
            "False"});
            this.cbBold.Location = new System.Drawing.Point(304, 56);
            this.cbBold.Name = "cbBold";
            this.cbBold.Size = new System.Drawing.Size(104, 21);
            this.cbBold.TabIndex = 11;
            this.cbBold.SelectedIndexChanged += new System.EventHandler(this.cbFontBold_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(168, 154);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(64, 23);
            this.label7.TabIndex = 21;
            this.label7.Text = "BackColor";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(168, 178);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(64, 23);
            this.label8.TabIndex = 24;
            this.label8.Text = "ForeColor";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(168, 203);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(112, 23);
            this.label9.TabIndex = 27;
            this.label9.Text = "Horizontal Alignment";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(168, 227);
            this.label10.Name = "label10";
            this.label10.TabIndex = 30;
            this.label10.Text = "Vertical Alignment";
            // 
            // cbHAlign
            // 
            this.cbHAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbHAlign.Items.AddRange(new object[] {
            "Left",
            "Center",
            "Right",
            "Justify"});
            this.cbHAlign.Location = new System.Drawing.Point(304, 203);
            this.cbHAlign.Name = "cbHAlign";
            this.cbHAlign.Size = new System.Drawing.Size(104, 21);
            this.cbHAlign.TabIndex = 29;
            this.cbHAlign.SelectedIndexChanged += new System.EventHandler(this.cbHAlign_SelectedIndexChanged);
            // 
            // cbVAlign
            // 
            this.cbVAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVAlign.Items.AddRange(new object[] {
            "Top",
            "Middle",
            "Bottom"});
            this.cbVAlign.Location = new System.Drawing.Point(304, 227);
            this.cbVAlign.Name = "cbVAlign";
            this.cbVAlign.Size = new System.Drawing.Size(104, 21);
            this.cbVAlign.TabIndex = 32;
            this.cbVAlign.SelectedIndexChanged += new System.EventHandler(this.cbVAlign_SelectedIndexChanged);
            // 
            // ovFontName
            // 
            this.ovFontName.Enabled = false;
            this.ovFontName.Location = new System.Drawing.Point(285, 8);
            this.ovFontName.Name = "ovFontName";
            this.ovFontName.Size = new System.Drawing.Size(16, 24);
            this.ovFontName.TabIndex = 4;
            this.ovFontName.CheckedChanged += new System.EventHandler(this.OverrideCheckBox_ChechedChanged);
            // 
            // ovFontSize
            // 
            this.ovFontSize.Enabled = false;
            this.ovFontSize.Location = new System.Drawing.Point(285, 32);
            this.ovFontSize.Name = "ovFontSize";
            this.ovFontSize.Size = new System.Drawing.Size(16, 24);
            this.ovFontSize.TabIndex = 7;
            this.ovFontSize.CheckedChanged += new System.EventHandler(this.OverrideCheckBox_ChechedChanged);
            // 
            // ovTextDeco
            // 
            this.ovTextDeco.Enabled = false;
            this.ovTextDeco.Location = new System.Drawing.Point(285, 116);
            this.ovTextDeco.Name = "ovTextDeco";
            this.ovTextDeco.Size = new System.Drawing.Size(16, 24);
            this.ovTextDeco.TabIndex = 16;
            this.ovTextDeco.CheckedChanged += new System.EventHandler(this.OverrideCheckBox_ChechedChanged);
            // 
            // ovBackColor
            // 
            this.ovBackColor.Enabled = false;
            this.ovBackColor.Location = new System.Drawing.Point(285, 152);
            this.ovBackColor.Name = "ovBackColor";
            this.ovBackColor.Size = new System.Drawing.Size(16, 24);
            this.ovBackColor.TabIndex = 22;
            this.ovBackColor.CheckedChanged += new System.EventHandler(this.OverrideCheckBox_ChechedChanged);
            // 
            // ovForeColor
            // 
            this.ovForeColor.Enabled = false;
            this.ovForeColor.Location = new System.Drawing.Point(285, 176);
            this.ovForeColor.Name = "ovForeColor";
            this.ovForeColor.Size = new System.Drawing.Size(16, 24);
            this.ovForeColor.TabIndex = 25;
            this.ovForeColor.CheckedChanged += new System.EventHandler(this.OverrideCheckBox_ChechedChanged);
            // 
            // ovHAlign
            // 
            this.ovHAlign.Enabled = false;
            this.ovHAlign.Location = new System.Drawing.Point(285, 203);
            this.ovHAlign.Name = "ovHAlign";
            this.ovHAlign.Size = new System.Drawing.Size(16, 24);
            this.ovHAlign.TabIndex = 28;
            this.ovHAlign.CheckedChanged += new System.EventHandler(this.OverrideCheckBox_ChechedChanged);
            // 
            // ovVAlign
            // 
            this.ovVAlign.Enabled = false;
            this.ovVAlign.Location = new System.Drawing.Point(285, 227);
            this.ovVAlign.Name = "ovVAlign";
            this.ovVAlign.Size = new System.Drawing.Size(16, 24);
            this.ovVAlign.TabIndex = 31;
            this.ovVAlign.CheckedChanged += new System.EventHandler(this.OverrideCheckBox_ChechedChanged);
            // 
            // cbItalic
            // 
            this.cbItalic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbItalic.Items.AddRange(new object[] {
            "True",
            "False"});
            this.cbItalic.Location = new System.Drawing.Point(304, 80);
            this.cbItalic.Name = "cbItalic";
            this.cbItalic.Size = new System.Drawing.Size(104, 21);
            this.cbItalic.TabIndex = 14;
            this.cbItalic.SelectedIndexChanged += new System.EventHandler(this.FontItalic_SelectedIndexChanged);
            // 
            // cbUnderline
            // 
            this.cbUnderline.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnderline.Items.AddRange(new object[] {
            "True",
            "False"});
            this.cbUnderline.Location = new System.Drawing.Point(304, 104);
            this.cbUnderline.Name = "cbUnderline";
            this.cbUnderline.Size = new System.Drawing.Size(104, 21);
            this.cbUnderline.TabIndex = 18;
            this.cbUnderline.SelectedIndexChanged += new System.EventHandler(this.Decoration_SelectedIndexChanged);
            // 
            // cbStrikeThrough
            // 
            this.cbStrikeThrough.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStrikeThrough.Items.AddRange(new object[] {
            "True",
            "False"});
            this.cbStrikeThrough.Location = new System.Drawing.Point(304, 128);
            this.cbStrikeThrough.Name = "cbStrikeThrough";
            this.cbStrikeThrough.Size = new System.Drawing.Size(104, 21);
            this.cbStrikeThrough.TabIndex = 20;
            this.cbStrikeThrough.SelectedIndexChanged += new System.EventHandler(this.Decoration_SelectedIndexChanged);
            // 
            // styleLine
            // 
            this.styleLine.BackColor = System.Drawing.SystemColors.ControlDark;
            this.styleLine.Location = new System.Drawing.Point(300, 107);
            this.styleLine.Name = "styleLine";
            this.styleLine.Size = new System.Drawing.Size(1, 36);
            this.styleLine.TabIndex = 17;
            // 
            // ovFontBold
            // 
            this.ovFontBold.Enabled = false;
            this.ovFontBold.Location = new System.Drawing.Point(285, 55);
            this.ovFontBold.Name = "ovFontBold";
            this.ovFontBold.Size = new System.Drawing.Size(16, 24);
            this.ovFontBold.TabIndex = 10;
            this.ovFontBold.CheckedChanged += new System.EventHandler(this.OverrideCheckBox_ChechedChanged);
            // 
            // ovFontItalic
            // 
            this.ovFontItalic.Enabled = false;
            this.ovFontItalic.Location = new System.Drawing.Point(285, 80);
            this.ovFontItalic.Name = "ovFontItalic";
            this.ovFontItalic.Size = new System.Drawing.Size(16, 24);
            this.ovFontItalic.TabIndex = 13;
            this.ovFontItalic.CheckedChanged += new System.EventHandler(this.OverrideCheckBox_ChechedChanged);
            // 
            // StyleSettingsSheet
            // 
            this.Controls.Add(this.ovFontItalic);
            this.Controls.Add(this.ovFontBold);
            this.Controls.Add(this.styleLine);
            this.Controls.Add(this.cbStrikeThrough);
            this.Controls.Add(this.cbUnderline);
            this.Controls.Add(this.cbItalic);
            this.Controls.Add(this.ovVAlign);
            this.Controls.Add(this.ovHAlign);
            this.Controls.Add(this.ovForeColor);
            this.Controls.Add(this.ovBackColor);
            this.Controls.Add(this.ovTextDeco);
            this.Controls.Add(this.ovFontSize);
            this.Controls.Add(this.ovFontName);
            this.Controls.Add(this.cbVAlign);
            this.Controls.Add(this.cbHAlign);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.cbBold);
            this.Controls.Add(this.cbFontSize);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbFontName);
            this.Controls.Add(this.btnDeleteStyle);
            this.Controls.Add(this.btnNewStyle);
            this.Controls.Add(this.styleListBox);
            this.Name = "StyleSettingsSheet";
            this.Size = new System.Drawing.Size(416, 320);
            this.TextChanged += new System.EventHandler(this.Property_TextChanged);
            this.ResumeLayout(false);
        }
		#endregion
		
		/// <summary>
		/// Shows or hides the override column. It returns at once when m_bInitialized already
		/// equals bShow, so the widen and shrink steps stay paired. For example, with ovFontName at
		/// 285 and cbFontName at 304, hiding stores 304 and a gap of 19, then moves each editor to
		/// 285 and widens it by 19, from 104 to 123. Showing reverses this.
		/// </summary>
		private void ShowOverride(bool bShow)
		{
			if(m_bInitialized == bShow)
				return;
			
			// Layout is suspended so the many Left and Width changes apply in one pass at
			// ResumeLayout.
			SuspendLayout();
			
			if(!bShow)
			{
				int iLeft = this.ovFontName.Left;
				m_iInitialLeft = this.cbFontName.Left;
				m_iLeftDiff = m_iInitialLeft - iLeft;
				
				this.cbFontName.Left = iLeft;
				this.cbFontName.Width += m_iLeftDiff;
				this.ovFontName.Visible = false;
				
				this.cbFontSize.Left = iLeft;
				this.cbFontSize.Width += m_iLeftDiff;
				this.ovFontSize.Visible = false;
				
				this.ovFontBold.Visible = false;
				this.cbBold.Left = iLeft;
				this.cbBold.Width += m_iLeftDiff;
				
				this.ovFontItalic.Visible = false;
				this.cbItalic.Left = iLeft;
				this.cbItalic.Width += m_iLeftDiff;
				
				// One check box serves both underline and strikethrough, so both combos move with
				// it.
				this.ovTextDeco.Visible = false;
				this.cbUnderline.Left = iLeft;
				this.cbUnderline.Width += m_iLeftDiff;
				this.cbStrikeThrough.Left = iLeft;
				this.cbStrikeThrough.Width += m_iLeftDiff;
				
				this.cbBackColor.Left = iLeft;
				this.cbBackColor.Width += m_iLeftDiff;
				this.ovBackColor.Visible = false;
				
				this.cbForeColor.Left = iLeft;
				this.cbForeColor.Width += m_iLeftDiff;
				this.ovForeColor.Visible = false;
				
				this.cbHAlign.Left = iLeft;
				this.cbHAlign.Width += m_iLeftDiff;
				this.ovHAlign.Visible = false;
				
				this.cbVAlign.Left = iLeft;
				this.cbVAlign.Width += m_iLeftDiff;
				this.ovVAlign.Visible = false;
				
				this.styleLine.Visible = false;
			}
			else
			{
				this.cbFontName.Left = m_iInitialLeft;
				this.cbFontName.Width -= m_iLeftDiff;
				this.ovFontName.Visible = true;
				
				this.cbFontSize.Left = m_iInitialLeft;
				this.cbFontSize.Width -= m_iLeftDiff;
				this.ovFontSize.Visible = true;
				
				this.ovFontBold.Visible = true;
				this.cbBold.Left = m_iInitialLeft;
				this.cbBold.Width -= m_iLeftDiff;
				
				this.ovFontItalic.Visible = true;
				this.cbItalic.Left = m_iInitialLeft;
				this.cbItalic.Width -= m_iLeftDiff;
				
				this.ovTextDeco.Visible = true;
				this.cbUnderline.Left = m_iInitialLeft;
				this.cbUnderline.Width -= m_iLeftDiff;
				this.cbStrikeThrough.Left = m_iInitialLeft;
				this.cbStrikeThrough.Width -= m_iLeftDiff;
				
				this.cbBackColor.Left = m_iInitialLeft;
				this.cbBackColor.Width -= m_iLeftDiff;
				this.ovBackColor.Visible = true;
				
				this.cbForeColor.Left = m_iInitialLeft;
				this.cbForeColor.Width -= m_iLeftDiff;
				this.ovForeColor.Visible = true;
				
				this.cbHAlign.Left = m_iInitialLeft;
				this.cbHAlign.Width -= m_iLeftDiff;
				this.ovHAlign.Visible = true;
				
				this.cbVAlign.Left = m_iInitialLeft;
				this.cbVAlign.Width -= m_iLeftDiff;
				this.ovVAlign.Visible = true;
				
				this.styleLine.Visible = true;
			}
			ResumeLayout(true);
			m_bInitialized = bShow;
		}
		
		/// <summary>
		/// Loads the selected style into the editors. A style with a parent gets the override
		/// column. Each override box is ticked only when the style sets that value itself, and
		/// otherwise the editor shows the value inherited from the parent. A selection of -1 is
		/// ignored.
		/// </summary>
		private void styleListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.styleListBox.SelectedIndex == -1)
				return;
			m_bUpdating = true;
			Style cCurStyle = m_StyleSheet[this.styleListBox.SelectedIndex];
			
			ShowOverride((cCurStyle.Parent != null));

			string fontName = cCurStyle.FontName as string;
			// With no font name of its own, the style shows the parent's font name.
			this.cbFontName.Text = (fontName == null)  ? cCurStyle.Parent.FontName as string: fontName;
			this.ovFontName.Checked = (fontName != null);
			this.ovFontSize.Checked = (cCurStyle.FontSize != null);
			if (cCurStyle.FontSize != null)
				this.cbFontSize.Text = ((float) cCurStyle.FontSize).ToString();
			else
				this.cbFontSize.Text = ((float) cCurStyle.Parent.FontSize).ToString();

			this.ovFontBold.Checked = (cCurStyle.FontBold != null);
			// Bold falls back to the parent's value and then to false. Index 0 of cbBold is "True"
			// and index 1 is "False".
			bool bValue = false;
			if (cCurStyle.FontBold != null) bValue = (bool) cCurStyle.FontBold;
			else if (cCurStyle.Parent != null)
			{
				if (cCurStyle.Parent.FontBold == null) bValue = false;
				else bValue = (bool) cCurStyle.Parent.FontBold;
			}
			this.cbBold.SelectedIndex = (bValue ? 0 : 1);

			// The decoration override follows FontUnderline only. When that is set,
			// FontStrikeThrough is read from the style too.
			this.ovTextDeco.Checked = (cCurStyle.FontUnderline != null);
			bool bValue1 = false, bValue2 = false;
			if (cCurStyle.FontUnderline != null)
			{
				bValue1 = (bool) cCurStyle.FontUnderline;
				bValue2 = (bool) cCurStyle.FontStrikeThrough;
			}
			else if (cCurStyle.Parent != null)
			{
				bValue1 = (cCurStyle.Parent.FontUnderline != null) ? (bool) cCurStyle.Parent.FontUnderline: false;
				bValue2 = (cCurStyle.Parent.FontStrikeThrough != null) ? (bool) cCurStyle.Parent.FontStrikeThrough: false;
			}
			
			this.cbUnderline.SelectedIndex = (bValue1 ? 0 : 1);
			this.cbStrikeThrough.SelectedIndex = (bValue2 ? 0 : 1);

			this.ovFontItalic.Checked = (cCurStyle.FontItalic != null);
			bool bValue3 = false;
			if (cCurStyle.FontItalic != null) bValue3 = (bool) cCurStyle.FontItalic;
			else if (cCurStyle.Parent != null)
				bValue3 = (cCurStyle.Parent.FontItalic != null) ? (bool) cCurStyle.Parent.FontItalic: false;
			this.cbItalic.SelectedIndex = (bValue3 ? 0 : 1);
			
			// Colors don't fall back to the parent; an unset color shows as Color.Empty.
			this.ovBackColor.Checked = (cCurStyle.BackColor != null);
			if (cCurStyle.BackColor != null)
				cbBackColor.Color = (System.Drawing.Color) cCurStyle.BackColor;
			else	
				cbBackColor.Color = System.Drawing.Color.Empty;

			this.ovForeColor.Checked = (cCurStyle.ForeColor != null);
			if (cCurStyle.ForeColor != null)
				cbForeColor.Color = (System.Drawing.Color) cCurStyle.ForeColor;
			else
				cbForeColor.Color = System.Drawing.Color.Empty;

			this.ovHAlign.Checked = (cCurStyle.Alignment != null);
			if (cCurStyle.Alignment != null)
				this.cbHAlign.SelectedIndex = (int) cCurStyle.Alignment;
			else 
				this.cbHAlign.SelectedIndex = 0;

			this.ovVAlign.Checked = (cCurStyle.VerticalAlignment != null);
			if (cCurStyle.VerticalAlignment != null)
				this.cbVAlign.SelectedIndex = (int) cCurStyle.VerticalAlignment;
			else
				this.cbVAlign.SelectedIndex = 0;

			// The first style can't be deleted.
			this.btnDeleteStyle.Enabled = !(this.styleListBox.SelectedIndex == 0);

			// Cleared last so that every assignment above, each of which can raise a change event,
			// leaves the style untouched.
			m_bUpdating = false;
		}
		
		/// <summary>
		/// Ticking a box enables it. Unticking disables it, so users can only clear an override,
		/// and a box comes back only when an edit ticks it in code. Clearing sets the style's own
		/// value to null and shows the parent's value under m_bUpdating, so that showing it doesn't
		/// set the override again.
		/// </summary>
		private void OverrideCheckBox_ChechedChanged(object sender, System.EventArgs e)
		{
			CheckBox cOvCheckBox = (CheckBox) sender;
			if (cOvCheckBox.Checked) cOvCheckBox.Enabled = true;
			else
			{
				// Disabled, the box can't be ticked by hand; the edit handlers re-tick it via
				// Checked = true.
				cOvCheckBox.Enabled = false;
				
				if (!m_bUpdating && this.styleListBox.SelectedIndex != -1)
				{
					Style style = m_StyleSheet[this.styleListBox.SelectedIndex];
					
					if (cOvCheckBox.Equals(this.ovFontName))
					{
						style.FontName = null;
						m_bUpdating = true;
						this.cbFontName.Text = (string) style.Parent.FontName;
						m_bUpdating = false;
					}
					if (cOvCheckBox.Equals(this.ovFontSize))
					{
						style.FontSize = null;
						m_bUpdating = true;
						this.cbFontSize.Text = ((float) style.Parent.FontSize).ToString();
						m_bUpdating = false;
					}
					if (cOvCheckBox.Equals(this.ovFontBold))
					{
						style.FontBold = null;
						m_bUpdating = true;
						this.cbBold.SelectedIndex = (style.Parent.FontBold != null && (bool) style.Parent.FontBold) ? 0 : 1;
						m_bUpdating = false;
					}
					if (cOvCheckBox.Equals(this.ovFontItalic))
					{
						style.FontItalic = null;
						m_bUpdating = true;
						this.cbItalic.SelectedIndex = (style.Parent.FontItalic != null && (bool) style.Parent.FontItalic) ? 0 : 1;
						m_bUpdating = false;
					}
					// Clearing the decoration override resets underline and strikethrough
					// together, matching the shared check box.
					if (cOvCheckBox.Equals(this.ovTextDeco))
					{
						style.FontUnderline = null;
						style.FontStrikeThrough = null;
						m_bUpdating = true;
						this.cbUnderline.SelectedIndex = (style.Parent.FontUnderline != null && (bool) style.Parent.FontUnderline) ? 0 : 1;
						this.cbStrikeThrough.SelectedIndex = (style.Parent.FontStrikeThrough != null && (bool) style.Parent.FontStrikeThrough) ? 0 : 1;
						m_bUpdating = false;
					}
					if (cOvCheckBox.Equals(this.ovForeColor))
					{
						style.ForeColor = null;
						m_bUpdating = true;
						this.cbForeColor.Color = (style.Parent.ForeColor == null) ? System.Drawing.Color.Empty: (System.Drawing.Color) style.Parent.ForeColor;
						m_bUpdating = false;
					}
					if (cOvCheckBox.Equals(this.ovBackColor))
					{
						style.BackColor = null;
						m_bUpdating = true;
						this.cbBackColor.Color = (style.Parent.BackColor == null) ? System.Drawing.Color.Empty: (System.Drawing.Color) style.Parent.BackColor;
						m_bUpdating = false;
					}
					if (cOvCheckBox.Equals(this.ovHAlign))
					{
						style.Alignment = null;
						m_bUpdating= true;
						// An explicit switch maps the parent's alignment to a combo index. A value
						// outside these cases leaves the combo as it was.
						switch((TextAlignment) style.Parent.Alignment)
						{
							case TextAlignment.Left: this.cbHAlign.SelectedIndex = 0; break;
							case TextAlignment.Center: this.cbHAlign.SelectedIndex = 1; break;
							case TextAlignment.Right: this.cbHAlign.SelectedIndex = 2; break;
							case TextAlignment.Justify: this.cbHAlign.SelectedIndex = 3; break;
						}
						m_bUpdating = false;
					}
					if (cOvCheckBox.Equals(this.ovVAlign))
					{
						style.VerticalAlignment = null;
						m_bUpdating = true;
						switch((VerticalTextAlignment) style.Parent.VerticalAlignment)
						{
							case VerticalTextAlignment.Top: this.cbVAlign.SelectedIndex = 0; break;
							case VerticalTextAlignment.Middle: this.cbVAlign.SelectedIndex = 1; break;
							case VerticalTextAlignment.Bottom: this.cbVAlign.SelectedIndex = 2; break;
						}
						m_bUpdating = false;
					}
				}
			}
		}
		
		/// <summary>
		/// Stores the font name combo's text as the selected style's FontName. It is also wired to
		/// the control's own TextChanged, and it marks the font name override when the column is
		/// shown.
		/// </summary>
		private void Property_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_bUpdating)
			{
				Style style = m_StyleSheet[this.styleListBox.SelectedIndex];
				style.FontName = this.cbFontName.Text;
				if (m_bInitialized)
					this.ovFontName.Checked = true;
			}
		}
		
		/// <summary>
		/// Parses the size text as a float; "12.5" stores 12.5. When parsing throws, for example on
		/// "abc" or an empty box, the earlier size is put back. The override box is ticked in
		/// either case.
		/// </summary>
		private void cbFontSize_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_bUpdating)
			{
				Style style = m_StyleSheet[this.styleListBox.SelectedIndex];
				object oPrev = style.FontSize;
				try
				{
					style.FontSize = float.Parse(this.cbFontSize.Text);
				}
				catch(System.Exception)
				{
					style.FontSize = oPrev;
				}
				if (m_bInitialized)
					this.ovFontSize.Checked = true;
			}
		}
		
		private void cbFontBold_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!m_bUpdating)
			{
				Style style = m_StyleSheet[this.styleListBox.SelectedIndex];
				// Index 0 ("True") stores true; any other index stores false.
				style.FontBold = (this.cbBold.SelectedIndex == 0);
				if (m_bInitialized)
					this.ovFontBold.Checked = true;
			}
		}
		
		private void FontItalic_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!m_bUpdating)
			{
				Style style = m_StyleSheet[this.styleListBox.SelectedIndex];
				style.FontItalic = (this.cbItalic.SelectedIndex == 0);
				if (m_bInitialized)
					this.ovFontItalic.Checked = true;
			}
		}
		
		/// <summary>
		/// Shared by the underline and strikethrough combos. Either change writes both values, so
		/// the two always get set together.
		/// </summary>
		private void Decoration_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!m_bUpdating)
			{
				Style style = m_StyleSheet[this.styleListBox.SelectedIndex];
				style.FontUnderline = (this.cbUnderline.SelectedIndex == 0);
				style.FontStrikeThrough = (this.cbStrikeThrough.SelectedIndex == 0);
				if (m_bInitialized)
					this.ovTextDeco.Checked = true;
			}
		}
		
		/// <summary>
		/// Writes the picker's color as the style's own ForeColor and ticks its override when the
		/// column is shown.
		/// </summary>
		private void cbForeColor_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!m_bUpdating)
			{
				Style style = m_StyleSheet[this.styleListBox.SelectedIndex];
				style.ForeColor = this.cbForeColor.Color;
				if (m_bInitialized)
					this.ovForeColor.Checked = true;
			}
		}
		
		private void cbBackColor_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!m_bUpdating)
			{
				Style cCurStyle = m_StyleSheet[this.styleListBox.SelectedIndex];
				cCurStyle.BackColor = this.cbBackColor.Color;
				if (m_bInitialized)
					this.ovBackColor.Checked = true;
			}
		}
		
		private void cbHAlign_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!m_bUpdating)
			{
				Style cCurStyle = m_StyleSheet[this.styleListBox.SelectedIndex];
				// Maps combo index to alignment. An index outside 0 to 3, such as -1, leaves
				// Alignment unchanged while the override is still ticked.
				switch(this.cbHAlign.SelectedIndex)
				{
					case 0: cCurStyle.Alignment = TextAlignment.Left; break;
					case 1: cCurStyle.Alignment = TextAlignment.Center; break;
					case 2: cCurStyle.Alignment = TextAlignment.Right; break;
					case 3: cCurStyle.Alignment = TextAlignment.Justify; break;
				}
				if (m_bInitialized)
					this.ovHAlign.Checked = true;
			}
		}

		private void cbVAlign_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!m_bUpdating)
			{
				Style cCurStyle = m_StyleSheet[this.styleListBox.SelectedIndex];
				switch(this.cbVAlign.SelectedIndex)
				{
					case 0: cCurStyle.VerticalAlignment = VerticalTextAlignment.Top; break;
					case 1: cCurStyle.VerticalAlignment = VerticalTextAlignment.Middle; break;
					case 2: cCurStyle.VerticalAlignment = VerticalTextAlignment.Bottom; break;
				}
				if (m_bInitialized)
					this.ovVAlign.Checked = true;
			}
		}

		/// <summary>
		/// Removes the style from m_StyleSheet first and then from the list, keeping the two
		/// indexed alike. When the last entry is deleted, the one before it is selected before
		/// removal. For example, with 3 items and index 2 deleted, index 1 gets selected. If
		/// removal leaves nothing selected and an entry now sits at the old index, that entry is
		/// selected.
		/// </summary>
		private void btnDeleteStyle_Click(object sender, System.EventArgs e)
		{
			int index = this.styleListBox.SelectedIndex;
			m_StyleSheet.Remove(index);
			if(index == styleListBox.Items.Count-1) 
				this.styleListBox.SelectedIndex = (styleListBox.Items.Count-2);
			this.styleListBox.Items.RemoveAt(index);
			if (this.styleListBox.SelectedIndex == -1 && index < this.styleListBox.Items.Count)
				this.styleListBox.SelectedIndex = index;
		}

		/// <summary>
		/// The dialog gets the sheet being edited. A null StyleName after it closes means no style
		/// is added.
		/// </summary>
		private void btnNewStyle_Click(object sender, System.EventArgs e)
		{
			NewStyleDialog newStyleDlg = new NewStyleDialog(m_StyleSheet);
			newStyleDlg.ShowDialog(this);
			if (newStyleDlg.StyleName != null)
			{
				try
				{
					if (newStyleDlg.ParentStyleName != null)
						m_StyleSheet.Add(newStyleDlg.StyleName, newStyleDlg.ParentStyleName);
					else
						m_StyleSheet.Add(newStyleDlg.StyleName);
					// The list entry is added only after the sheet accepted the new style. If Add
					// throws, the exception is swallowed and both stay unchanged.
					this.styleListBox.Items.Add(newStyleDlg.StyleName);
				}
				catch(System.Exception){}
			}
		}
		
		/// <summary>
		/// Empties the report's style sheet by removing index 0 once per style, then adds each
		/// style in the same order, naming its parent where it has one. Because order is kept,
		/// report index i matches m_StyleSheet index i when Value is copied. It returns true in
		/// every case.
		/// </summary>
		public bool SaveStyle()
		{
			int i, count;
			
			for (i = m_Report.StyleSheet.Count - 1; i >= 0; i--)
				m_Report.StyleSheet.Remove(0);
			
			count = m_StyleSheet.Count;
			for (i = 0; i < count; i++)
			{
				if (m_StyleSheet[i].Parent == null)
					m_Report.StyleSheet.Add(m_StyleSheet[i].Name);
				else
					m_Report.StyleSheet.Add(m_StyleSheet[i].Name, m_StyleSheet[i].Parent.Name);
				// Copies the whole style value after Add, which only receives names.
				m_Report.StyleSheet[i].Value = m_StyleSheet[i].Value;
			}
			return true;
		}
	}
}
