/*
 * A wizard page for choosing a chart type from two image list boxes, one on each of the 2D and 3D
 * tabs, filtered by a group combo box. Changing the group refills both lists and tries to keep
 * each list's earlier selection by its display text. When "Update Existing Series" is checked,
 * picking a type rebuilds the preview chart's series with that type and binds them to axes 0 and 2
 * of the first chart area. Switching tabs switches that area's projection between identical and
 * orthogonal. The isInit flag stops selections made in code from rewriting the chart, and the tab
 * and selection handlers read parent, so Parent must be set first.
 */
using System;
using System.Drawing;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Wizard
{
	internal class ChartTypePage: System.Windows.Forms.UserControl, IWPageElement
	{
		private System.Windows.Forms.Label label1;
		private DataDynamics.ActiveReports.Chart.Designer.ImageListBox listBoxChartType;
		private DataDynamics.ActiveReports.Chart.Designer.TabControlEx tabControl3D;
		private System.Windows.Forms.TabPage tabPage2D;
		private System.Windows.Forms.TabPage tabPage3D;
		private DataDynamics.ActiveReports.Chart.Designer.ComboBoxEx comboBoxGroup;
		private DataDynamics.ActiveReports.Chart.Designer.ImageListBox listBoxChartType3D;
		private DataDynamics.ActiveReports.Chart.Designer.YaPanel yaPanelProjection;
		private DataDynamics.ActiveReports.Chart.Designer.ToolBarChartView toolBarViewProperties;
		private System.Windows.Forms.CheckBox checkBoxApplyToExisting;
		private System.ComponentModel.IContainer components;

#region IChartTypeMembers
		/// <summary>
		/// Reads the selection from the list on the active tab and returns Clone of that item's
		/// Tag; with nothing selected it returns ChartTypeBase.Default.
		/// </summary>
		public ChartTypeBase ChartType
		{
			get
			{
				System.Windows.Forms.ListBox listBox = (tabControl3D.SelectedTab == tabPage2D)
					? listBoxChartType
					: listBoxChartType3D;

				if(listBox.SelectedIndex>=0)
				{
					return ((ChartTypeBase)(listBox.SelectedItem as DataDynamics.ActiveReports.Chart.Designer.ImageListItem).Tag).Clone();
				}
				else
					return ChartTypeBase.Default;
			}
		}

#endregion
		/// <summary>
		/// True while the constructor or the Parent setter changes selections, so ChartTypeChanged
		/// ignores those changes.
		/// </summary>
		private bool isInit = false;
		private WizardForm parent = null;
		/// <summary>
		/// Whether the last applied type was a doughnut; SetExisting changes series palettes only
		/// when this state flips.
		/// </summary>
		private bool isReverseStacked = false;
		/// <summary>
		/// Whether the view point was last set for Doughnut3D; SetExisting resets the view point
		/// only when this state flips.
		/// </summary>
		private bool isDoughnut3D = false;

		public ChartTypePage()
		{
			isInit = true;
			InitializeComponent();

			// The combo is Sorted, so the display order follows each item's text rather than this
			// order.
			comboBoxGroup.Items.AddRange(new object[]{
														 ChartTypeGroup.All,
														 ChartTypeGroup.Bar,
														 ChartTypeGroup.Line,
														 ChartTypeGroup.Area,
														 ChartTypeGroup.PointBubble,
														 ChartTypeGroup.Doughnut,
														 ChartTypeGroup.Financial
													 });

			// Both lists share the Bars2D images and use the size of its first entry as their cell
			// size.
			listBoxChartType.ImageSize = listBoxChartType3D.ImageSize = (ChartTypeBase.Bars2D[0] as Image).Size;			
			listBoxChartType.Images = listBoxChartType3D.Images = ChartTypeBase.Bars2D;

			// This fires comboBoxGroup_SelectedIndexChanged, which fills both lists while isInit
			// is still true, so the chart is not touched.
			comboBoxGroup.SelectedItem = ChartTypeGroup.All;
			this.listBoxChartType.Select();

			isInit = false;
		}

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
			this.label1 = new System.Windows.Forms.Label();
			this.listBoxChartType = new DataDynamics.ActiveReports.Chart.Designer.ImageListBox();
			this.tabControl3D = new DataDynamics.ActiveReports.Chart.Designer.TabControlEx();
			this.tabPage2D = new System.Windows.Forms.TabPage();
			this.tabPage3D = new System.Windows.Forms.TabPage();
			this.listBoxChartType3D = new DataDynamics.ActiveReports.Chart.Designer.ImageListBox();
			this.yaPanelProjection = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
			this.toolBarViewProperties = new DataDynamics.ActiveReports.Chart.Designer.ToolBarChartView();
			this.comboBoxGroup = new DataDynamics.ActiveReports.Chart.Designer.ComboBoxEx();
			this.checkBoxApplyToExisting = new System.Windows.Forms.CheckBox();
			this.tabControl3D.SuspendLayout();
			this.tabPage2D.SuspendLayout();
			this.tabPage3D.SuspendLayout();
			this.yaPanelProjection.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(4, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Chart Group:";
			this.label1.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// listBoxChartType
			// 
			this.listBoxChartType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.listBoxChartType.BorderStyle = BorderStyle.None;
			this.listBoxChartType.ColumnWidth = 5;
			this.listBoxChartType.DrawMode = DrawMode.OwnerDrawFixed;
			this.listBoxChartType.Images = null;
			this.listBoxChartType.ImageSize = new System.Drawing.Size(0, 0);
			this.listBoxChartType.IntegralHeight = false;
			this.listBoxChartType.ItemHeight = 4;
			this.listBoxChartType.Location = new System.Drawing.Point(8, 8);
			this.listBoxChartType.MultiColumn = true;
			this.listBoxChartType.Name = "listBoxChartType";
			this.listBoxChartType.Size = new System.Drawing.Size(316, 249);
			this.listBoxChartType.TabIndex = 0;
			this.listBoxChartType.Sorted = true;
			this.listBoxChartType.DoubleClick += new System.EventHandler(this.listBoxChartType_DoubleClick);
			this.listBoxChartType.SelectedIndexChanged += new System.EventHandler(this.ChartTypeChanged);
			// 
			// tabControl3D
			// 
			this.tabControl3D.ActiveForeColor = System.Drawing.Color.AliceBlue;
			this.tabControl3D.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.tabControl3D.Controls.Add(this.tabPage2D);
			this.tabControl3D.Controls.Add(this.tabPage3D);
			this.tabControl3D.EdgeColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.tabControl3D.GrayForeColor = System.Drawing.Color.FromArgb(((System.Byte)(125)), ((System.Byte)(165)), ((System.Byte)(224)));
			this.tabControl3D.GrayFrameColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(225)), ((System.Byte)(252)));
			this.tabControl3D.Location = new System.Drawing.Point(0, 32);
			this.tabControl3D.Name = "tabControl3D";
			this.tabControl3D.SelectedIndex = 0;
			this.tabControl3D.Size = new System.Drawing.Size(336, 292);
			this.tabControl3D.TabIndex = 2;
			this.tabControl3D.NonActiveForeColor = System.Drawing.Color.Black;
			this.tabControl3D.SelectedIndexChanged += new System.EventHandler(this.SubtypeChanged);
			// 
			// tabPage2D
			// 
			this.tabPage2D.BackColor = System.Drawing.Color.AliceBlue;
			this.tabPage2D.Controls.Add(this.listBoxChartType);
			this.tabPage2D.DockPadding.All = 4;
			this.tabPage2D.Location = new System.Drawing.Point(4, 25);
			this.tabPage2D.Name = "tabPage2D";
			this.tabPage2D.Size = new System.Drawing.Size(328, 263);
			this.tabPage2D.TabIndex = 0;
			this.tabPage2D.Text = "           2D        ";
			// 
			// tabPage3D
			// 
			this.tabPage3D.BackColor = System.Drawing.Color.AliceBlue;
			this.tabPage3D.Controls.Add(this.listBoxChartType3D);
			this.tabPage3D.Controls.Add(this.yaPanelProjection);
			this.tabPage3D.DockPadding.All = 4;
			this.tabPage3D.Location = new System.Drawing.Point(4, 25);
			this.tabPage3D.Name = "tabPage3D";
			this.tabPage3D.Size = new System.Drawing.Size(328, 263);
			this.tabPage3D.TabIndex = 1;
			this.tabPage3D.Text = "           3D        ";
			// 
			// listBoxChartType3D
			// 
			this.listBoxChartType3D.BorderStyle = BorderStyle.None;
			this.listBoxChartType3D.ColumnWidth = 5;
			this.listBoxChartType3D.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBoxChartType3D.DrawMode = DrawMode.OwnerDrawFixed;
			this.listBoxChartType3D.Images = null;
			this.listBoxChartType3D.ImageSize = new System.Drawing.Size(0, 0);
			this.listBoxChartType3D.IntegralHeight = false;
			this.listBoxChartType3D.ItemHeight = 4;
			this.listBoxChartType3D.Location = new System.Drawing.Point(4, 4);
			this.listBoxChartType3D.MultiColumn = true;
			this.listBoxChartType3D.Name = "listBoxChartType3D";
			this.listBoxChartType3D.Size = new System.Drawing.Size(320, 211);
			this.listBoxChartType3D.TabIndex = 0;
			this.listBoxChartType3D.Sorted = true;
			this.listBoxChartType3D.DoubleClick += new System.EventHandler(this.listBoxChartType_DoubleClick);
			this.listBoxChartType3D.SelectedIndexChanged += new System.EventHandler(this.ChartTypeChanged);
			// 
			// yaPanelProjection
			// 
			this.yaPanelProjection.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(45)), ((System.Byte)(150)));
			this.yaPanelProjection.BorderStyle = BorderStyle.FixedSingle;
			this.yaPanelProjection.BorderWidth = 1;
			this.yaPanelProjection.Controls.Add(this.toolBarViewProperties);
			this.yaPanelProjection.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.yaPanelProjection.FillColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
			this.yaPanelProjection.HasShadow = false;
			this.yaPanelProjection.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.yaPanelProjection.Location = new System.Drawing.Point(4, 215);
			this.yaPanelProjection.Name = "yaPanelProjection";
			this.yaPanelProjection.Offset = DataDynamics.ActiveReports.Chart.Designer.ShadowOffset.None;
			this.yaPanelProjection.Size = new System.Drawing.Size(320, 44);
			this.yaPanelProjection.ShadowColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.yaPanelProjection.TabIndex = 1;
			this.yaPanelProjection.TabStop = false;
			this.yaPanelProjection.Text = "Projection and Light";
			this.yaPanelProjection.TextColor = System.Drawing.Color.White;
			this.yaPanelProjection.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.toolBarViewProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolBarViewProperties.Location = new System.Drawing.Point(1, 18);
			this.toolBarViewProperties.Name = "toolBarViewProperties";
			this.toolBarViewProperties.Size = new System.Drawing.Size(318, 25);
			this.toolBarViewProperties.TabIndex = 0;
			// 
			// comboBoxGroup
			// 
			this.comboBoxGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxGroup.Location = new System.Drawing.Point(80, 6);
			this.comboBoxGroup.Name = "comboBoxGroup";
			this.comboBoxGroup.Size = new System.Drawing.Size(104, 21);
			this.comboBoxGroup.Sorted = true;
			this.comboBoxGroup.TabIndex = 1;
			this.comboBoxGroup.SelectedIndexChanged += new System.EventHandler(this.comboBoxGroup_SelectedIndexChanged);
			// 
			// checkBoxApplyToExisting
			// 
			this.checkBoxApplyToExisting.Checked = true;
			this.checkBoxApplyToExisting.CheckState = CheckState.Checked;
			this.checkBoxApplyToExisting.FlatStyle = FlatStyle.Popup;
			this.checkBoxApplyToExisting.Location = new System.Drawing.Point(188, 8);
			this.checkBoxApplyToExisting.Name = "checkBoxApplyToExisting";
			this.checkBoxApplyToExisting.Size = new System.Drawing.Size(140, 16);
			this.checkBoxApplyToExisting.TabIndex = 3;
			this.checkBoxApplyToExisting.Text = "Update Existing Series";
			// 
			// ChartTypePage
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.checkBoxApplyToExisting);
			this.Controls.Add(this.comboBoxGroup);
			this.Controls.Add(this.tabControl3D);
			this.Controls.Add(this.label1);
			this.Name = "ChartTypePage";
			this.Size = new System.Drawing.Size(336, 328);
			this.tabControl3D.ResumeLayout(false);
			this.tabPage2D.ResumeLayout(false);
			this.tabPage3D.ResumeLayout(false);
			this.yaPanelProjection.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void comboBoxGroup_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The group filter applies to 2D and 3D alike, so both lists are refilled.
			InitChartTypes(listBoxChartType, false);
			InitChartTypes(listBoxChartType3D, true);
		}

		/// <summary>
		/// Restores the earlier selection by matching text. For example, if "Line" was selected and
		/// the new group still has an item whose text is "Line", that index is selected again;
		/// otherwise the selection is cleared.
		/// </summary>
		private void InitChartTypes(ListBox listBox, bool is3D)
		{
			string type = String.Empty;
			if(listBox.SelectedItem!=null)
				type = listBox.SelectedItem.ToString();

			listBox.Items.Clear();
			
			ChartTypeGroup group = (ChartTypeGroup)comboBoxGroup.SelectedItem;
			
			ArrayList baseTypes=ChartTypeBase.GetBaseTypes(group, is3D);
			foreach(ChartTypeBase baseType in baseTypes)
			{
				// Each item carries its base type as Tag, which ChartType, the Parent setter and
				// ChartTypeChanged cast back.
				DataDynamics.ActiveReports.Chart.Designer.ImageListItem item = new DataDynamics.ActiveReports.Chart.Designer.ImageListItem(baseType, baseType.IconIndex);
				listBox.Items.Add(item);
			}
			(listBox as DataDynamics.ActiveReports.Chart.Designer.ImageListBox).FixRowCount();

			if(listBox.Items.Count>0)
			{	
				int newType=-1;
				for(int i=0; i<listBox.Items.Count;i++)
					if(listBox.Items[i].ToString()==type)
					{
						newType=i;
						break;
					}

				if(newType>=0)
					listBox.SelectedIndex=newType;
				else
					listBox.ClearSelected();
			}
		}

		private void listBoxChartType_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click with a selected item moves the wizard to the next page.
			if((sender as ListBox).SelectedIndex >= 0)
				this.parent.NextPage();
		}

		/// <summary>
		/// Parent Wizard
		/// </summary>
		public WizardForm Parent
		{
			// Binds the toolbar to the first area and shows the 3D tab when the projection is
			// orthogonal. If nothing is selected, it selects the item whose base type equals that
			// of the first series, with isInit set. Changing SelectedTab fires SubtypeChanged,
			// which reads parent, so parent is assigned first.
			set
			{
				this.parent = value;

				ChartArea area = parent.PreviewControl.ChartAreas[0];
				
				toolBarViewProperties.SetArea(area);

				if(area.Projection.ProjectionType==DataDynamics.ActiveReports.Chart.Graphics.ProjectionType.Orthogonal)
					tabControl3D.SelectedTab = tabPage3D;

				ListBox currentList = (tabControl3D.SelectedTab==tabPage2D)
					?listBoxChartType
					:listBoxChartType3D;

				if(currentList.SelectedIndex<0 && parent.PreviewControl.Series.Count>0)
				{
					ChartTypeBase baseType = ChartTypeBase.GetBaseType(parent.PreviewControl.Series[0]);
					for(int i=0; i<currentList.Items.Count; i++)
					{
						ChartTypeBase tb = (ChartTypeBase)(currentList.Items[i] as DataDynamics.ActiveReports.Chart.Designer.ImageListItem).Tag;
						if(tb.Equals(baseType))
						{
							isInit = true;
							currentList.SelectedIndex = i;
							isInit = false;
							break;
						}
					}
				}
			}
		}

		public void OnDatasourceChanged()
		{
			// This page has nothing to refresh when the data source changes.
			return;
		}

		private void ChartTypeChanged(object sender, System.EventArgs e)
		{
			if(isInit) return;
			// With the box unchecked the preview stays as it is, and the choice is seen only
			// through ChartType.
			if(!checkBoxApplyToExisting.Checked) return; //Apply to existing

			ListBox listBox = (tabControl3D.SelectedTab==tabPage2D)
				?listBoxChartType
				:listBoxChartType3D;

			if(listBox.SelectedIndex<0) return;

			// An error while rebuilding the series is shown in a message box instead of leaving
			// the list event.
			try
			{	
				SharpGraph chart = parent.PreviewControl;
				ChartTypeBase type = (ChartTypeBase)(listBox.SelectedItem as DataDynamics.ActiveReports.Chart.Designer.ImageListItem).Tag;
				SetExisting(chart, type);
			}
			catch(Exception ex)
			{
				MessageBox.Show(TopLevelControl, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Series are kept in a separate collection so they survive chart.Series.Clear. Axis 0
		/// becomes a category or value axis to suit the type, and each series is re-added after
		/// SetSeriesType with X on axis 0 and Y on axis 2.
		/// </summary>
		private void SetExisting(SharpGraph chart, ChartTypeBase type)
		{
			ChartArea area = chart.ChartAreas[0];
			//Save Datasource
			SeriesCollection seriesCollection = new SeriesCollection();
			foreach(Series series in chart.Series)
			{
				seriesCollection.Add(series);
				series.AxisX = series.AxisY = null;
			}

			chart.Series.Clear();

			AxisType axisType=type.IsCategory 
				?AxisType.Category
				:AxisType.Value;

			area.Axes[0].AxisType=axisType;
			
			foreach(Series series in seriesCollection)
			{
				type.SetSeriesType(series);
				chart.Series.Add(series);
				series.AxisX = area.Axes[0];
				series.AxisY = area.Axes[2];
			}
                
			//Change property for Series
			bool isCurrentDoughnut = type.ChartType==DataDynamics.ActiveReports.Chart.ChartType.Doughnut || type.ChartType==DataDynamics.ActiveReports.Chart.ChartType.Doughnut3D;
			// The XOR is true only when doughnut-ness changes. Going from Bar to Doughnut gives
			// each series the chart's palette; going back sets palette value 0.
			if(this.isReverseStacked^isCurrentDoughnut)
			{
				foreach(Series series in chart.Series)
					series.ColorPalette = (ColorPalette)(isCurrentDoughnut
						?(int)chart.ColorPalette
						:0);
				this.isReverseStacked = isCurrentDoughnut;
			}

			// Entering Doughnut3D sets the view point to (0,150,200), and leaving it restores
			// (0,0,50).
			if(this.isDoughnut3D^(type.ChartType==DataDynamics.ActiveReports.Chart.ChartType.Doughnut3D))
			{
				this.isDoughnut3D = (type.ChartType==DataDynamics.ActiveReports.Chart.ChartType.Doughnut3D);
				area.ViewPoint = (this.isDoughnut3D)
					? new DataDynamics.ActiveReports.Chart.Graphics.Point3d(0,150,200)
					:new DataDynamics.ActiveReports.Chart.Graphics.Point3d(0,0,50);
			}
		}

		/// <summary>
		/// The 2D tab maps to the Identical projection and 3D to Orthogonal; the toolbar is rebound
		/// to the area only for 3D.
		/// </summary>
		private void SubtypeChanged(object sender, System.EventArgs e)
		{
			bool is2D = tabControl3D.SelectedTab==tabPage2D;
			ChartArea area = parent.PreviewControl.ChartAreas[0];
			area.Projection.ProjectionType = is2D
				? DataDynamics.ActiveReports.Chart.Graphics.ProjectionType.Identical
				: DataDynamics.ActiveReports.Chart.Graphics.ProjectionType.Orthogonal;
			if(!is2D)
			{
				this.toolBarViewProperties.SetArea(area);
			}
		}
	}
}
