/*
 * A WinForms sheet that edits a designer's grid options: show grid, snap to grid, column and row
 * spacing, and measurement units. On Load it copies the designer's values into the controls and
 * clears the change flag. Every control change sets the flag, and ApplySettings writes the values
 * back only when the flag is set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design.Dialogs
{
	internal class GridSettingsSheet : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.CheckBox chkShowGrid;
		private System.Windows.Forms.CheckBox chkAlignToGrid;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown spinGridCol;
		private System.Windows.Forms.NumericUpDown spinGridRow;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbUnits;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// ApplySettings returns false and leaves the designer untouched while this stays false.
		/// </summary>
		private bool m_hasChanges = false;
		private Designer m_designer;

		public GridSettingsSheet( Designer designer )
		{			
			InitializeComponent();
			m_designer = designer;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridSettingsSheet));
            this.chkShowGrid = new System.Windows.Forms.CheckBox();
            this.chkAlignToGrid = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.spinGridCol = new System.Windows.Forms.NumericUpDown();
            this.spinGridRow = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.cbUnits = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.spinGridCol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinGridRow)).BeginInit();
            this.SuspendLayout();
            // 
            // chkShowGrid
            // 
            resources.ApplyResources(this.chkShowGrid, "chkShowGrid");
            this.chkShowGrid.Name = "chkShowGrid";
            this.chkShowGrid.CheckedChanged += new System.EventHandler(this.DataChanged);
            // 
            // chkAlignToGrid
            // 
            resources.ApplyResources(this.chkAlignToGrid, "chkAlignToGrid");
            this.chkAlignToGrid.Name = "chkAlignToGrid";
            this.chkAlignToGrid.CheckedChanged += new System.EventHandler(this.DataChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // spinGridCol
            // 
            resources.ApplyResources(this.spinGridCol, "spinGridCol");
            this.spinGridCol.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinGridCol.Name = "spinGridCol";
            this.spinGridCol.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("spinGridCol.TextAlign")));
            this.spinGridCol.ThousandsSeparator = ((bool)(resources.GetObject("spinGridCol.ThousandsSeparator")));
            this.spinGridCol.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinGridCol.TextChanged += new System.EventHandler(this.DataChanged);
            this.spinGridCol.ValueChanged += new System.EventHandler(this.DataChanged);
            // 
            // spinGridRow
            // 
            resources.ApplyResources(this.spinGridRow, "spinGridRow");
            this.spinGridRow.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinGridRow.Name = "spinGridRow";
            this.spinGridRow.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("spinGridRow.TextAlign")));
            this.spinGridRow.ThousandsSeparator = ((bool)(resources.GetObject("spinGridRow.ThousandsSeparator")));
            this.spinGridRow.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinGridRow.TextChanged += new System.EventHandler(this.DataChanged);
            this.spinGridRow.ValueChanged += new System.EventHandler(this.DataChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cbUnits
            // 
            resources.ApplyResources(this.cbUnits, "cbUnits");
            this.cbUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnits.Items.AddRange(new object[] {
            resources.GetString("cbUnits.Items.Items"),
            resources.GetString("cbUnits.Items.Items1")});
            this.cbUnits.Name = "cbUnits";
            this.cbUnits.SelectedIndexChanged += new System.EventHandler(this.DesignUnits_SelectedChanged);
            // 
            // GridSettingsSheet
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.Controls.Add(this.cbUnits);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.spinGridRow);
            this.Controls.Add(this.spinGridCol);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chkAlignToGrid);
            this.Controls.Add(this.chkShowGrid);
            this.Name = "GridSettingsSheet";
            this.Load += new System.EventHandler(this.Initialize);
            ((System.ComponentModel.ISupportInitialize)(this.spinGridCol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinGridRow)).EndInit();
            this.ResumeLayout(false);

        }

        private void Initialize( object sender, EventArgs e )
		{
			chkShowGrid.Checked = m_designer.DrawGrid;
			chkAlignToGrid.Checked = m_designer.SnapGrid;

			cbUnits.SelectedIndex = m_designer.DesignUnits == MeasurementUnits.US ? 0 : 1;

			UpdateGUIData();

			// Cleared last because setting the controls above raises their change events, which
			// set the flag.
			m_hasChanges = false;
		}

		private void UpdateGUIData()
		{
			int x = m_designer.GridX;
			int y = m_designer.GridY;

			// NumericUpDown throws if the designer's value falls below the Minimum of 1.
			spinGridCol.Value = x;
			spinGridRow.Value = y;
		}

		public bool ApplySettings()
		{
			if( !m_hasChanges )
				return false;

			m_designer.DrawGrid = chkShowGrid.Checked;
			m_designer.SnapGrid = chkAlignToGrid.Checked;

			// Index 0 means US and 1 means Metric, matching Initialize. Both branches copy the
			// same spin values.
			if( cbUnits.SelectedIndex == 0 )
			{
				m_designer.DesignUnits = MeasurementUnits.US;
				m_designer.GridX = ( int ) spinGridCol.Value;
				m_designer.GridY = ( int ) spinGridRow.Value;
			}
			else
			{
				m_designer.DesignUnits = MeasurementUnits.Metric;
				m_designer.GridX = ( int ) spinGridCol.Value;
				m_designer.GridY = ( int ) spinGridRow.Value;
			}

			return true;
		}

		private void DataChanged( object sender, System.EventArgs e )
		{
			m_hasChanges = true;
		}

		private void DesignUnits_SelectedChanged( object sender, System.EventArgs e )
		{
			m_hasChanges = true;
			// Reloads spacing from the designer, which discards any unapplied spin edits.
			UpdateGUIData();
		}
	}
}
