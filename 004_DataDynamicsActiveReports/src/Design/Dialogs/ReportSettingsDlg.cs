/*
 * Shows the report settings dialog, where a tile list on the left picks one of four settings
 * sheets (page, printer, styles, global settings) shown to its right. Each sheet is built only the
 * first time its property is read and is added to the form hidden. SheetChanged then hides the
 * previous sheet and shows the new one. When OK is clicked, each sheet that was ever built applies
 * its edits, and SettingsChanged reports whether any of them did.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Resources;

namespace DataDynamics.ActiveReports.Design.Dialogs
{
	using Localizer = global::Resources.Localizer;
	internal class ReportSettingsDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;
		private Designer designer;
		const int ITEM_WIDTH = 120;
		const int ITEM_HEIGHT = 128;
		const int ITEM_HMARGIN = 4;
		/// <summary>
		/// Index of the sheet now shown; it is -1 until the first SheetChanged call, so that call
		/// has nothing to hide.
		/// </summary>
		int m_SheetIndex = -1;
		PageSettingsSheet m_PageSheet = null;
		GridSettingsSheet m_GridSheet = null;
		StyleSettingsSheet m_StyleSheet = null;
		PrinterSettingsSheet m_PrinterSheet = null;
		TileList m_List;
		/// <summary>
		/// Set by btnOK_Click when any opened sheet reports that it applied a change, and read
		/// through SettingsChanged.
		/// </summary>
		bool m_Changed = false;

		public ReportSettingsDlg(Designer designer)
		{
			InitializeComponent();

			this.designer = designer;

			// The order of these four tiles fixes the indexes SheetChanged uses: 0 page, 1
			// printer, 2 styles, and 3 global settings, which maps to the grid sheet.
			m_List = new TileList();
			m_List.Location = new Point(ITEM_HMARGIN, ITEM_HMARGIN);
			// The list leaves a margin above and below, so with ITEM_HMARGIN at 4 it is 8 pixels
			// shorter than the client area.
			m_List.Size = new Size(ITEM_WIDTH, ClientRectangle.Height - ITEM_HMARGIN * 2);
			m_List.ItemHeight = 80;
			m_List.Items.Add(new TileItem(Localizer.LookupString("PageSetup", "Page Setup"), typeof(Designer), "Dialogs.PageSettings.png"));
			m_List.Items.Add(new TileItem(Localizer.LookupString("PrinterSettings", "Printer Settings"), typeof(Designer), "Dialogs.PrinterSettings.png"));
			m_List.Items.Add(new TileItem(Localizer.LookupString("Styles", "Styles"), typeof(Designer), "Dialogs.StyleSettings.png"));
			m_List.Items.Add(new TileItem(Localizer.LookupString("GlobalSettings", "Global Settings"), typeof(Designer), "Dialogs.GridSettings.png"));
			m_List.SelectionChanged += new EventHandler(Icons_SelectionChanged);
			Controls.Add(m_List);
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

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Form Designer support. Do not change 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportSettingsDlg));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			resources.ApplyResources(this, "$this");
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
					this.btnOK,
					this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ReportSettingsDlg";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.ReportSettingsDlg_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void ReportSettingsDlg_Load(object sender, System.EventArgs e)
		{
			// Shows the page setup sheet when the dialog opens, creating it on this first access.
			SheetChanged(0);
		}

		internal PageSettingsSheet PageSheet
		{
			get
			{
				// A sheet that is never opened is never created, so btnOK_Click skips it. The
				// sheet is placed at the list's right edge and left hidden until SheetChanged
				// makes it visible.
				if (m_PageSheet == null)
				{
					m_PageSheet = new PageSettingsSheet(designer);
					m_PageSheet.Location = new Point(m_List.Right, 0);
					m_PageSheet.TabIndex = 3;
					m_PageSheet.Visible = false;
					Controls.Add(m_PageSheet);
				}
				return m_PageSheet;
			}
		}

		internal GridSettingsSheet GridSheet
		{
			get
			{
				if (m_GridSheet == null)
				{
					m_GridSheet = new GridSettingsSheet(designer);
					m_GridSheet.Location = new Point(m_List.Right, 0);
					m_GridSheet.TabIndex = 3;
					m_GridSheet.Visible = false;
					Controls.Add(m_GridSheet);
				}
				return m_GridSheet;
			}
		}

		internal StyleSettingsSheet StyleSheet
		{
			get
			{
				if (m_StyleSheet == null)
				{
					// Unlike the other sheets, this one is given the designer's report rather than
					// the designer.
					m_StyleSheet = new StyleSettingsSheet(designer.Report);
					m_StyleSheet.Location = new Point(m_List.Right, 0);
					m_StyleSheet.TabIndex = 3;
					m_StyleSheet.Visible = false;
					Controls.Add(m_StyleSheet);
				}
				return m_StyleSheet;
			}
		}

		internal PrinterSettingsSheet PrinterSheet
		{
			get
			{
				if (m_PrinterSheet == null)
				{
					m_PrinterSheet = new PrinterSettingsSheet(designer);
					m_PrinterSheet.Location = new Point(m_List.Right, 0);
					m_PrinterSheet.TabIndex = 3;
					m_PrinterSheet.Visible = false;
					Controls.Add(m_PrinterSheet);
				}
				return m_PrinterSheet;
			}
		}

		private void Icons_SelectionChanged(object sender, EventArgs e)
		{
			SheetChanged(m_List.SelectedIndex);
		}

		private void SheetChanged(int sheet)
		{
			// Only sheets already created are hidden; the null checks also cover a tile whose
			// sheet failed to build.
			switch (m_SheetIndex)
			{
				case 0:
					if (null != m_PageSheet)
						m_PageSheet.Visible = false;
					break;
				case 1:
					if (null != m_PrinterSheet)
						m_PrinterSheet.Visible = false;
					break;
				case 2:
					if (null != m_StyleSheet)
						m_StyleSheet.Visible = false;
					break;
				case 3:
					if (null != m_GridSheet)
						m_GridSheet.Visible = false;
					break;
			}
			// An index outside 0 to 3 is stored but shows no sheet, so the area to the right of
			// the list stays empty.
			m_SheetIndex = sheet;
			switch (sheet)
			{
				case 0:
					PageSheet.Visible = true;
					break;
				case 1:
                    // If the printer sheet throws while being built or shown, the exception is
                    // dropped and no sheet appears for this tile.
                    try
                    {
                        PrinterSheet.Visible = true;
                    }
                    catch (Exception) {}
					break;
				case 2:
					StyleSheet.Visible = true;
					break;
				case 3:
					GridSheet.Visible = true;
					break;
			}
		}

		/// <summary>
		/// Runs before the form closes with DialogResult.OK. Each sheet applies on its own, so one
		/// sheet returning false does not stop later ones, and m_Changed stays true once set.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			//
			// Page Settings
			//
			if (null != m_PageSheet)
			{
				if (m_PageSheet.ApplyChanges())
					m_Changed = true;
			}
			//
			// Grid Settings
			//
			if (null != m_GridSheet)
			{
				if (m_GridSheet.ApplySettings())
					m_Changed = true;
			}
			//
			// Printer Settings
			//
			if (null != m_PrinterSheet)
			{
				if (m_PrinterSheet.Apply())
					m_Changed = true;
			}
			//
			// Styles Settings
			//
			if (null != m_StyleSheet)
			{
				if (m_StyleSheet.ApplyStylesToReport())
					m_Changed = true;
			}
		}

		public bool SettingsChanged
		{
			get { return m_Changed; }
		}
	}
}
