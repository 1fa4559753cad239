/*
 * Provides a settings page that loads grid visibility, snapping, grid spacing and ruler units from
 * a Designer when the page loads, and writes them back when Apply is called. Every editor's change
 * event goes to OnItemChanged, which sets _initialized. OnLoad clears that flag after filling the
 * controls, so Apply writes back and returns true only if the user changed something after load.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DataDynamics.ActiveReports.Design
{
	internal class GridSettingsSheet : System.Windows.Forms.UserControl
	{

		private System.Windows.Forms.CheckBox chkShowGrid;
		private System.Windows.Forms.CheckBox chkAlignToGrid;
		private System.Windows.Forms.Label labelColumns;
		private System.Windows.Forms.Label labelRows;
		private System.Windows.Forms.NumericUpDown spinGridCol;
		private System.Windows.Forms.NumericUpDown spinGridRow;
		private System.Windows.Forms.Label labelUnits;
		private System.Windows.Forms.ComboBox cbUnits;
        private Designer _designer;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        private bool _initialized = false;
		public GridSettingsSheet(Designer designer)
		{
			InitializeComponent();
            _designer = designer;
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkShowGrid = new System.Windows.Forms.CheckBox();
			this.chkAlignToGrid = new System.Windows.Forms.CheckBox();
			this.labelColumns = new System.Windows.Forms.Label();
			this.labelRows = new System.Windows.Forms.Label();
			this.spinGridCol = new System.Windows.Forms.NumericUpDown();
			this.spinGridRow = new System.Windows.Forms.NumericUpDown();
			this.labelUnits = new System.Windows.Forms.Label();
			this.cbUnits = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.spinGridCol)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinGridRow)).BeginInit();
			this.SuspendLayout();
			// 
			// chkShowGrid
			// 
			this.chkShowGrid.Location = new System.Drawing.Point(8, 8);
			this.chkShowGrid.Name = "chkShowGrid";
			this.chkShowGrid.TabIndex = 0;
			this.chkShowGrid.Text = "Show Grid";
			this.chkShowGrid.CheckedChanged += new System.EventHandler(this.OnItemChanged);
			// 
			// chkAlignToGrid
			// 
			this.chkAlignToGrid.Location = new System.Drawing.Point(8, 32);
			this.chkAlignToGrid.Name = "chkAlignToGrid";
			this.chkAlignToGrid.Size = new System.Drawing.Size(144, 24);
			this.chkAlignToGrid.TabIndex = 1;
			this.chkAlignToGrid.Text = "Align controls to grid";
			this.chkAlignToGrid.CheckedChanged += new System.EventHandler(this.OnItemChanged);
			// 
			// labelColumns
			// 
			this.labelColumns.Location = new System.Drawing.Point(8, 63);
			this.labelColumns.Name = "label1";
			this.labelColumns.Size = new System.Drawing.Size(80, 16);
			this.labelColumns.TabIndex = 2;
			this.labelColumns.Text = "Grid Columns :";
			// 
			// labelRows
			// 
			this.labelRows.Location = new System.Drawing.Point(8, 86);
			this.labelRows.Name = "label2";
			this.labelRows.Size = new System.Drawing.Size(64, 16);
			this.labelRows.TabIndex = 4;
			this.labelRows.Text = "Grid Rows :";
			// 
			// spinGridCol
			// 
			this.spinGridCol.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.spinGridCol.Location = new System.Drawing.Point(96, 60);
			this.spinGridCol.Minimum = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		0});
			this.spinGridCol.Name = "spinGridCol";
			this.spinGridCol.Size = new System.Drawing.Size(80, 20);
			this.spinGridCol.TabIndex = 3;
			this.spinGridCol.Value = new System.Decimal(new int[] {
																	  1,
																	  0,
																	  0,
																	  0});
			this.spinGridCol.TextChanged += new System.EventHandler(this.OnItemChanged);
			this.spinGridCol.ValueChanged += new System.EventHandler(this.OnItemChanged);
			// 
			// spinGridRow
			// 
			this.spinGridRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.spinGridRow.Location = new System.Drawing.Point(96, 84);
			this.spinGridRow.Minimum = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		0});
			this.spinGridRow.Name = "spinGridRow";
			this.spinGridRow.Size = new System.Drawing.Size(80, 20);
			this.spinGridRow.TabIndex = 5;
			this.spinGridRow.Value = new System.Decimal(new int[] {
																	  1,
																	  0,
																	  0,
																	  0});
			this.spinGridRow.TextChanged += new System.EventHandler(this.OnItemChanged);
			this.spinGridRow.ValueChanged += new System.EventHandler(this.OnItemChanged);
			// 
			// labelUnits
			// 
			this.labelUnits.Location = new System.Drawing.Point(8, 111);
			this.labelUnits.Name = "label3";
			this.labelUnits.Size = new System.Drawing.Size(72, 16);
			this.labelUnits.TabIndex = 6;
			this.labelUnits.Text = "Ruler Units :";
			// 
			// cbUnits
			// 
			this.cbUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbUnits.Items.AddRange(new object[] {
														 "Inches",
														 "Centimeters"});
			this.cbUnits.Location = new System.Drawing.Point(96, 108);
			this.cbUnits.Name = "cbUnits";
			this.cbUnits.Size = new System.Drawing.Size(104, 21);
			this.cbUnits.TabIndex = 7;
			this.cbUnits.SelectedIndexChanged += new System.EventHandler(this.OnItemChanged);
			// 
			// GridSettingsSheet
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.cbUnits,
																		   this.labelUnits,
																		   this.spinGridRow,
																		   this.spinGridCol,
																		   this.labelRows,
																		   this.labelColumns,
																		   this.chkAlignToGrid,
																		   this.chkShowGrid});
			this.Name = "GridSettingsSheet";
			this.Size = new System.Drawing.Size(416, 248);
			this.Load += new System.EventHandler(this.OnLoad);
			((System.ComponentModel.ISupportInitialize)(this.spinGridCol)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinGridRow)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

        void OnLoad(object sender, System.EventArgs e)
        {
            chkShowGrid.Checked = _designer.DrawGrid;
            chkAlignToGrid.Checked = _designer.SnapGrid;

            // NumericUpDown throws ArgumentOutOfRangeException for values outside Minimum 1 and
            // the default Maximum 100, so GridX and GridY must lie in that range.
            spinGridCol.Value = _designer.GridX;
            spinGridRow.Value = _designer.GridY;
            // Index 0 is Inches and index 1 is Centimeters, matching the item order in
            // InitializeComponent. Any unit other than US shows as Centimeters.
            cbUnits.SelectedIndex = (_designer.DesignUnits == MeasurementUnits.US ? 0 : 1);

            // Filling the controls above fires OnItemChanged. The flag must therefore be cleared
            // last, or Apply would write values back when the user changed nothing.
            _initialized = false;
        }

    	#region Apply
        /// <summary>
        /// Returns false and leaves the designer untouched when no editor changed since load.
        /// Otherwise it copies all five settings and returns true.
        /// </summary>
        public bool Apply()
        {
            if (!_initialized)
                return false;

            _designer.DrawGrid = chkShowGrid.Checked;
            _designer.SnapGrid = chkAlignToGrid.Checked;

            _designer.GridX = (int)spinGridCol.Value;
            _designer.GridY = (int)spinGridRow.Value;
            // Any index other than 0, including -1 for no selection, maps to Metric.
            if (cbUnits.SelectedIndex == 0)
                _designer.DesignUnits = MeasurementUnits.US;
            else
                _designer.DesignUnits = MeasurementUnits.Metric;
            return true;
		}

        #endregion

        void OnItemChanged(object sender, System.EventArgs e)
        {
            _initialized = true;
        }
	}//class GridSettingsSheet
}
