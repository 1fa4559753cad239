/*
 * Shows a chart preview next to two tabs: a list of color palettes and a property pane for the
 * chart or a clicked chart item. Setting Chart stores the chart, passes it to
 * EditorHelpers.ShowEditorControl when the preview is visible, turns on forced hit testing, hooks
 * mouse-down and syncs the palette list through ShowPaletteStyle. Picking a palette assigns it to
 * the chart. Unless the selection came from ShowPaletteStyle (the _changing flag), it also clears
 * series backdrops and resets per-series palettes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	internal class AppearancePage : System.Windows.Forms.UserControl, IDesignerEditor
	{
		private System.Windows.Forms.Panel panelPreview;
		private FlatTabControl tabControl1;
		private System.Windows.Forms.TabPage tabPagePalette;
		private System.Windows.Forms.TabPage tabPageAppearance;
		private YaPanel yaPanel1;
		private System.Windows.Forms.ListBox listBoxChartPalette;
		private ObjectPropertiesPane objectPropertiesPane;
		private System.Windows.Forms.Splitter splitter1;
		private System.ComponentModel.Container components = null;

		private SharpGraph _graph = null;
		private bool _designView = false;
		private bool _changing = false;

		public AppearancePage()
		{
			InitializeComponent();

			//	设置图表调色板选项。
			listBoxChartPalette.Items.Clear();
			// None and Iceburg are skipped, so they never appear in the list.
			foreach(ColorPalette color in Enum.GetValues(typeof(ColorPalette)))
			{
				switch(color)
				{
					case ColorPalette.None:
					case ColorPalette.Iceburg:
						continue;
				}
				listBoxChartPalette.Items.Add(color);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AppearancePage));
			this.panelPreview = new System.Windows.Forms.Panel();
			this.tabControl1 = new FlatTabControl();
			this.tabPagePalette = new System.Windows.Forms.TabPage();
			this.yaPanel1 = new YaPanel();
			this.listBoxChartPalette = new System.Windows.Forms.ListBox();
			this.tabPageAppearance = new System.Windows.Forms.TabPage();
			this.objectPropertiesPane = new ObjectPropertiesPane();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.tabControl1.SuspendLayout();
			this.tabPagePalette.SuspendLayout();
			this.yaPanel1.SuspendLayout();
			this.tabPageAppearance.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelPreview
			// 
			this.panelPreview.AccessibleDescription = resources.GetString("panelPreview.AccessibleDescription");
			this.panelPreview.AccessibleName = resources.GetString("panelPreview.AccessibleName");
			this.panelPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelPreview.Anchor")));
			this.panelPreview.AutoScroll = ((bool)(resources.GetObject("panelPreview.AutoScroll")));
			this.panelPreview.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelPreview.AutoScrollMargin")));
			this.panelPreview.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelPreview.AutoScrollMinSize")));
			this.panelPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelPreview.BackgroundImage")));
			this.panelPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelPreview.Dock")));
			this.panelPreview.Enabled = ((bool)(resources.GetObject("panelPreview.Enabled")));
			this.panelPreview.Font = ((System.Drawing.Font)(resources.GetObject("panelPreview.Font")));
			this.panelPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelPreview.ImeMode")));
			this.panelPreview.Location = ((System.Drawing.Point)(resources.GetObject("panelPreview.Location")));
			this.panelPreview.Name = "panelPreview";
			this.panelPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelPreview.RightToLeft")));
			this.panelPreview.Size = ((System.Drawing.Size)(resources.GetObject("panelPreview.Size")));
			this.panelPreview.TabIndex = ((int)(resources.GetObject("panelPreview.TabIndex")));
			this.panelPreview.Text = resources.GetString("panelPreview.Text");
			this.panelPreview.Visible = ((bool)(resources.GetObject("panelPreview.Visible")));
			// 
			// tabControl1
			// 
			this.tabControl1.AccessibleDescription = resources.GetString("tabControl1.AccessibleDescription");
			this.tabControl1.AccessibleName = resources.GetString("tabControl1.AccessibleName");
			this.tabControl1.SelectedTabColor = System.Drawing.Color.AliceBlue;
			this.tabControl1.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("tabControl1.Alignment")));
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabControl1.Anchor")));
			this.tabControl1.TabStyle = ((System.Windows.Forms.TabAppearance)(resources.GetObject("tabControl1.Appearance")));
			this.tabControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabControl1.BackgroundImage")));
			this.tabControl1.Controls.Add(this.tabPagePalette);
			this.tabControl1.Controls.Add(this.tabPageAppearance);
			this.tabControl1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabControl1.Dock")));
			this.tabControl1.Enabled = ((bool)(resources.GetObject("tabControl1.Enabled")));
			this.tabControl1.Font = ((System.Drawing.Font)(resources.GetObject("tabControl1.Font")));
			this.tabControl1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabControl1.ImeMode")));
			this.tabControl1.UnselectedTabColor = System.Drawing.Color.FromArgb(125, 165, 224);
			this.tabControl1.HighlightColor = System.Drawing.Color.FromArgb(202, 225, 252);
			this.tabControl1.ItemSize = ((System.Drawing.Size)(resources.GetObject("tabControl1.ItemSize")));
			this.tabControl1.Location = ((System.Drawing.Point)(resources.GetObject("tabControl1.Location")));
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.BorderColor = System.Drawing.Color.FromArgb(0, 45, 150);
			this.tabControl1.Padding = ((System.Drawing.Point)(resources.GetObject("tabControl1.Padding")));
			this.tabControl1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabControl1.RightToLeft")));
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.ShowToolTips = ((bool)(resources.GetObject("tabControl1.ShowToolTips")));
			this.tabControl1.Size = ((System.Drawing.Size)(resources.GetObject("tabControl1.Size")));
			this.tabControl1.TabIndex = ((int)(resources.GetObject("tabControl1.TabIndex")));
			this.tabControl1.Text = resources.GetString("tabControl1.Text");
			this.tabControl1.TextColor = System.Drawing.Color.Black;
			this.tabControl1.Visible = ((bool)(resources.GetObject("tabControl1.Visible")));
			// 
			// tabPagePalette
			// 
			this.tabPagePalette.AccessibleDescription = resources.GetString("tabPagePalette.AccessibleDescription");
			this.tabPagePalette.AccessibleName = resources.GetString("tabPagePalette.AccessibleName");
			this.tabPagePalette.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPagePalette.Anchor")));
			this.tabPagePalette.AutoScroll = ((bool)(resources.GetObject("tabPagePalette.AutoScroll")));
			this.tabPagePalette.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPagePalette.AutoScrollMargin")));
			this.tabPagePalette.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPagePalette.AutoScrollMinSize")));
			this.tabPagePalette.BackColor = System.Drawing.Color.AliceBlue;
			this.tabPagePalette.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPagePalette.BackgroundImage")));
			this.tabPagePalette.Controls.Add(this.yaPanel1);
			this.tabPagePalette.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPagePalette.Dock")));
			this.tabPagePalette.DockPadding.All = 8;
			this.tabPagePalette.Enabled = ((bool)(resources.GetObject("tabPagePalette.Enabled")));
			this.tabPagePalette.Font = ((System.Drawing.Font)(resources.GetObject("tabPagePalette.Font")));
			this.tabPagePalette.ImageIndex = ((int)(resources.GetObject("tabPagePalette.ImageIndex")));
			this.tabPagePalette.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPagePalette.ImeMode")));
			this.tabPagePalette.Location = ((System.Drawing.Point)(resources.GetObject("tabPagePalette.Location")));
			this.tabPagePalette.Name = "tabPagePalette";
			this.tabPagePalette.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPagePalette.RightToLeft")));
			this.tabPagePalette.Size = ((System.Drawing.Size)(resources.GetObject("tabPagePalette.Size")));
			this.tabPagePalette.TabIndex = ((int)(resources.GetObject("tabPagePalette.TabIndex")));
			this.tabPagePalette.Text = resources.GetString("tabPagePalette.Text");
			this.tabPagePalette.ToolTipText = resources.GetString("tabPagePalette.ToolTipText");
			this.tabPagePalette.Visible = ((bool)(resources.GetObject("tabPagePalette.Visible")));
			// 
			// yaPanel1
			// 
			this.yaPanel1.AccessibleDescription = resources.GetString("yaPanel1.AccessibleDescription");
			this.yaPanel1.AccessibleName = resources.GetString("yaPanel1.AccessibleName");
			this.yaPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("yaPanel1.Anchor")));
			this.yaPanel1.AutoScroll = ((bool)(resources.GetObject("yaPanel1.AutoScroll")));
			this.yaPanel1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("yaPanel1.AutoScrollMargin")));
			this.yaPanel1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("yaPanel1.AutoScrollMinSize")));
			this.yaPanel1.BackColor = System.Drawing.Color.AliceBlue;
			this.yaPanel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("yaPanel1.BackgroundImage")));
			this.yaPanel1.BorderColor = System.Drawing.Color.FromArgb(0, 45, 150);
			this.yaPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.yaPanel1.BorderWidth = 1;
			this.yaPanel1.Controls.Add(this.listBoxChartPalette);
			this.yaPanel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("yaPanel1.Dock")));
			this.yaPanel1.Enabled = ((bool)(resources.GetObject("yaPanel1.Enabled")));
			this.yaPanel1.TitleEndColor = System.Drawing.Color.FromArgb(3, 56, 147);
			this.yaPanel1.Expandable = false;
			this.yaPanel1.Font = ((System.Drawing.Font)(resources.GetObject("yaPanel1.Font")));
			this.yaPanel1.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.yaPanel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("yaPanel1.ImeMode")));
			this.yaPanel1.Location = ((System.Drawing.Point)(resources.GetObject("yaPanel1.Location")));
			this.yaPanel1.Name = "yaPanel1";
			this.yaPanel1.State = default(DesignerPage);
			this.yaPanel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("yaPanel1.RightToLeft")));
			this.yaPanel1.Size = ((System.Drawing.Size)(resources.GetObject("yaPanel1.Size")));
			this.yaPanel1.TitleStartColor = System.Drawing.Color.FromArgb(89, 135, 214);
			this.yaPanel1.TabIndex = ((int)(resources.GetObject("yaPanel1.TabIndex")));
			this.yaPanel1.TabStop = false;
			this.yaPanel1.Text = resources.GetString("yaPanel1.Text");
			this.yaPanel1.TitleTextColor = System.Drawing.Color.White;
			this.yaPanel1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.yaPanel1.Visible = ((bool)(resources.GetObject("yaPanel1.Visible")));
			// 
			// listBoxChartPalette
			// 
			this.listBoxChartPalette.AccessibleDescription = resources.GetString("listBoxChartPalette.AccessibleDescription");
			this.listBoxChartPalette.AccessibleName = resources.GetString("listBoxChartPalette.AccessibleName");
			this.listBoxChartPalette.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listBoxChartPalette.Anchor")));
			this.listBoxChartPalette.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listBoxChartPalette.BackgroundImage")));
			this.listBoxChartPalette.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listBoxChartPalette.ColumnWidth = ((int)(resources.GetObject("listBoxChartPalette.ColumnWidth")));
			this.listBoxChartPalette.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listBoxChartPalette.Dock")));
			this.listBoxChartPalette.Enabled = ((bool)(resources.GetObject("listBoxChartPalette.Enabled")));
			this.listBoxChartPalette.Font = ((System.Drawing.Font)(resources.GetObject("listBoxChartPalette.Font")));
			this.listBoxChartPalette.HorizontalExtent = ((int)(resources.GetObject("listBoxChartPalette.HorizontalExtent")));
			this.listBoxChartPalette.HorizontalScrollbar = ((bool)(resources.GetObject("listBoxChartPalette.HorizontalScrollbar")));
			this.listBoxChartPalette.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listBoxChartPalette.ImeMode")));
			this.listBoxChartPalette.IntegralHeight = ((bool)(resources.GetObject("listBoxChartPalette.IntegralHeight")));
			this.listBoxChartPalette.ItemHeight = ((int)(resources.GetObject("listBoxChartPalette.ItemHeight")));
			this.listBoxChartPalette.Location = ((System.Drawing.Point)(resources.GetObject("listBoxChartPalette.Location")));
			this.listBoxChartPalette.Name = "listBoxChartPalette";
			this.listBoxChartPalette.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listBoxChartPalette.RightToLeft")));
			this.listBoxChartPalette.ScrollAlwaysVisible = ((bool)(resources.GetObject("listBoxChartPalette.ScrollAlwaysVisible")));
			this.listBoxChartPalette.Size = ((System.Drawing.Size)(resources.GetObject("listBoxChartPalette.Size")));
			this.listBoxChartPalette.TabIndex = ((int)(resources.GetObject("listBoxChartPalette.TabIndex")));
			this.listBoxChartPalette.Visible = ((bool)(resources.GetObject("listBoxChartPalette.Visible")));
			this.listBoxChartPalette.SelectedIndexChanged += new System.EventHandler(this.OnStyleListSelectedIndexChanged);
			// 
			// tabPageAppearance
			// 
			this.tabPageAppearance.AccessibleDescription = resources.GetString("tabPageAppearance.AccessibleDescription");
			this.tabPageAppearance.AccessibleName = resources.GetString("tabPageAppearance.AccessibleName");
			this.tabPageAppearance.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPageAppearance.Anchor")));
			this.tabPageAppearance.AutoScroll = ((bool)(resources.GetObject("tabPageAppearance.AutoScroll")));
			this.tabPageAppearance.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPageAppearance.AutoScrollMargin")));
			this.tabPageAppearance.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPageAppearance.AutoScrollMinSize")));
			this.tabPageAppearance.BackColor = System.Drawing.Color.AliceBlue;
			this.tabPageAppearance.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageAppearance.BackgroundImage")));
			this.tabPageAppearance.Controls.Add(this.objectPropertiesPane);
			this.tabPageAppearance.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPageAppearance.Dock")));
			this.tabPageAppearance.DockPadding.All = 4;
			this.tabPageAppearance.Enabled = ((bool)(resources.GetObject("tabPageAppearance.Enabled")));
			this.tabPageAppearance.Font = ((System.Drawing.Font)(resources.GetObject("tabPageAppearance.Font")));
			this.tabPageAppearance.ImageIndex = ((int)(resources.GetObject("tabPageAppearance.ImageIndex")));
			this.tabPageAppearance.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPageAppearance.ImeMode")));
			this.tabPageAppearance.Location = ((System.Drawing.Point)(resources.GetObject("tabPageAppearance.Location")));
			this.tabPageAppearance.Name = "tabPageAppearance";
			this.tabPageAppearance.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPageAppearance.RightToLeft")));
			this.tabPageAppearance.Size = ((System.Drawing.Size)(resources.GetObject("tabPageAppearance.Size")));
			this.tabPageAppearance.TabIndex = ((int)(resources.GetObject("tabPageAppearance.TabIndex")));
			this.tabPageAppearance.Text = resources.GetString("tabPageAppearance.Text");
			this.tabPageAppearance.ToolTipText = resources.GetString("tabPageAppearance.ToolTipText");
			this.tabPageAppearance.Visible = ((bool)(resources.GetObject("tabPageAppearance.Visible")));
			// 
			// objectPropertiesPane
			// 
			this.objectPropertiesPane.AccessibleDescription = resources.GetString("objectPropertiesPane.AccessibleDescription");
			this.objectPropertiesPane.AccessibleName = resources.GetString("objectPropertiesPane.AccessibleName");
			this.objectPropertiesPane.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("objectPropertiesPane.Anchor")));
			this.objectPropertiesPane.AutoScroll = ((bool)(resources.GetObject("objectPropertiesPane.AutoScroll")));
			this.objectPropertiesPane.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("objectPropertiesPane.AutoScrollMargin")));
			this.objectPropertiesPane.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("objectPropertiesPane.AutoScrollMinSize")));
			this.objectPropertiesPane.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("objectPropertiesPane.BackgroundImage")));
			this.objectPropertiesPane.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("objectPropertiesPane.Dock")));
			this.objectPropertiesPane.DockPadding.Bottom = 1;
			this.objectPropertiesPane.Enabled = ((bool)(resources.GetObject("objectPropertiesPane.Enabled")));
			this.objectPropertiesPane.Font = ((System.Drawing.Font)(resources.GetObject("objectPropertiesPane.Font")));
			this.objectPropertiesPane.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("objectPropertiesPane.ImeMode")));
			this.objectPropertiesPane.Location = ((System.Drawing.Point)(resources.GetObject("objectPropertiesPane.Location")));
			this.objectPropertiesPane.Name = "objectPropertiesPane";
			this.objectPropertiesPane.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("objectPropertiesPane.RightToLeft")));
			this.objectPropertiesPane.SelectedObject = null;
			this.objectPropertiesPane.Size = ((System.Drawing.Size)(resources.GetObject("objectPropertiesPane.Size")));
			this.objectPropertiesPane.TabIndex = ((int)(resources.GetObject("objectPropertiesPane.TabIndex")));
			this.objectPropertiesPane.Visible = ((bool)(resources.GetObject("objectPropertiesPane.Visible")));
			// 
			// splitter1
			// 
			this.splitter1.AccessibleDescription = resources.GetString("splitter1.AccessibleDescription");
			this.splitter1.AccessibleName = resources.GetString("splitter1.AccessibleName");
			this.splitter1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitter1.Anchor")));
			this.splitter1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitter1.BackgroundImage")));
			this.splitter1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitter1.Dock")));
			this.splitter1.Enabled = ((bool)(resources.GetObject("splitter1.Enabled")));
			this.splitter1.Font = ((System.Drawing.Font)(resources.GetObject("splitter1.Font")));
			this.splitter1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitter1.ImeMode")));
			this.splitter1.Location = ((System.Drawing.Point)(resources.GetObject("splitter1.Location")));
			this.splitter1.MinExtra = ((int)(resources.GetObject("splitter1.MinExtra")));
			this.splitter1.MinSize = ((int)(resources.GetObject("splitter1.MinSize")));
			this.splitter1.Name = "splitter1";
			this.splitter1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitter1.RightToLeft")));
			this.splitter1.Size = ((System.Drawing.Size)(resources.GetObject("splitter1.Size")));
			this.splitter1.TabIndex = ((int)(resources.GetObject("splitter1.TabIndex")));
			this.splitter1.TabStop = false;
			this.splitter1.Visible = ((bool)(resources.GetObject("splitter1.Visible")));
			// 
			// AppearancePage
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.panelPreview);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.tabControl1);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "AppearancePage";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.tabControl1.ResumeLayout(false);
			this.tabPagePalette.ResumeLayout(false);
			this.yaPanel1.ResumeLayout(false);
			this.tabPageAppearance.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region IDesignerEditor Members

		public CollectionEditor Editor
		{
			set
			{
				;
			}
		}

		public ChartDesignerForm Form
		{
			set
			{
				;
			}
		}

		public SharpGraph Chart
		{
			set
			{
				//	保存图表控件的内部引用。
				_graph = value;

				//	激活绘图视图。
				if(panelPreview.Visible)
					EditorHelpers.ShowEditorControl(panelPreview, _graph);

				//	设置hit-testing可用标记。
				if(_graph != null)
				{
					// The flag is ORed in so option flags already set stay on.
					_graph.UIOptions |= UIOptions.ForceHitTesting;

					//	切换图形对象的外观属性。
					_graph.MouseDown += new MouseEventHandler(OnChartMouseDown);
				}

				//	设置外观属性编辑器属性。
				this.objectPropertiesPane.SelectedObject = _graph;

				//	显示调色板样式。
				ShowPaletteStyle();
			}
		}

		public void OnCollectionChange(CollectionChangeKind type)
		{}
		public void OnSelectionChange(object selectedItem)
		{}
		public void OnItemAddEvent(out object newItem)
		{
			newItem = null;
		}
		public bool ActivateItem(ArrayList parentCollection)
		{
			return false;
		}

		#endregion

		#region Event handlers

		private void OnChartMouseDown(object sender, MouseEventArgs e)
		{
			//	弹出属性编辑器。
			if(tabPageAppearance != tabControl1.SelectedTab || e.Button != MouseButtons.Right)
				return;

			//	热测试区域。
			HitTest hittest = _graph.HitTest(e.X, e.Y);
			if(hittest != null && hittest.Item != null)
			{
				this.objectPropertiesPane.SelectedObject = hittest.Item;
				return;
			}
			//	返回到图表控件级别。
			this.objectPropertiesPane.SelectedObject = null;
			return;
		}

		#endregion

		#region Helpers

		/// <summary>
		/// The preview and splitter are hidden and the tabs fill the page; nothing shown sets
		/// _designView back.
		/// </summary>
		protected void Collapse()
		{
			//	启用设计外观。
			_designView = true;
			panelPreview.Visible = splitter1.Visible = !_designView;
			tabControl1.Dock = DockStyle.Fill;
		}

		private void ShowPaletteStyle()
		{
			// The page is disabled when there is no chart, so the loop below never reads a null
			// _graph.
			tabPagePalette.Enabled = _graph != null;
			if(tabPagePalette.Enabled)
			{
				//	检测序列中是否有图形对象。
				bool backdropExist = false;
				foreach(Series series in _graph.Series)
				{
					if(series.Backdrop != null)
					{
						backdropExist = true;
						break;
					}
				}

				//	设置调色板UI的选中项。
				_changing = true;
				// A single series with a backdrop clears the selection, even when the chart has a
				// palette set.
				if(_graph.ColorPalette == ColorPalette.None || backdropExist)
					listBoxChartPalette.ClearSelected();
				else
					listBoxChartPalette.SelectedItem = _graph.ColorPalette;
				// Setting SelectedItem raises SelectedIndexChanged right away; the flag keeps that
				// handler from clearing backdrops.
				_changing = false;
			}
		}

		#endregion

		#region Style

		/// <summary>
		/// 处理项选定事件。
		/// </summary>
		private void OnStyleListSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// ClearSelected also raises this event with no item, so this return makes it do
			// nothing.
			if(listBoxChartPalette.SelectedItem == null)
				return;

			//	处理颜色样式。
			_graph.ColorPalette = (ColorPalette)listBoxChartPalette.SelectedItem;

			//	确定是否有系列应用该样式。
			if(!_changing)
			{
				try
				{
					//	如果需要，清除图形对象。
					foreach(Series series in _graph.Series)
					{
						if(series.Backdrop != null)
							series.Backdrop = null;

						//	重置系列变色板。
						ColorPalette palette = (series.Type == ChartType.Doughnut || series.Type == ChartType.Doughnut3D) ?
							_graph.ColorPalette : ColorPalette.None;
						if(series.ColorPalette != palette)
							series.ColorPalette = palette;
					}

					//	刷新显示。
					ShowPaletteStyle();

				}
				catch{}
			}
		}

		#endregion
	}
}
