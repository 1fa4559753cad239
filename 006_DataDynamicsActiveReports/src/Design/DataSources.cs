/*
 * Provides design-time editing of a report's DataSource property through a drop-down tree picker,
 * type converters and a UITypeEditor. DataSourceUIEditor.EditValue creates a
 * DataSourceEditorControl and calls ShowDropDown. That call fills the tree with the three built-in
 * source kinds and with every sited DataSet and DataView in the designer host's container, then
 * waits in the editor service until the drop-down closes. The chosen node's Tag comes back through
 * SelectedValue. Built-in kinds are then edited in DatasourceDialog, an empty string clears the
 * source, and DataMember is reset whenever the source changes. The converters render sources as
 * summary strings and describe them to designer serialization through parameterless constructors.
 */
namespace DataDynamics.ActiveReports.Design
{
	using System;
	using System.Data;
	using System.Text;
	using System.Data.Odbc;
	using System.Data.OleDb;
	using System.Data.SqlClient;

	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Resources;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Reflection;

	using DataDynamics.ActiveReports;
	using DataDynamics.ActiveReports.DataSources;
	using DataDynamics.ActiveReports.Design.Dialogs;

	#region DataSourceEditorControl

	/// <summary>
	/// Hidden from the toolbox because it only appears as the drop-down surface created by
	/// DataSourceUIEditor.
	/// </summary>
	[ToolboxItem(false)]
	internal class DataSourceEditorControl : TreeView
	{
		/// <summary>
		/// Tag of the node last committed by click or Return, or null when nothing usable was
		/// chosen; EditValue reads it through SelectedValue after the drop-down closes.
		/// </summary>
		private object selectedValue;
		/// <summary>
		/// The report's existing DataSource, used to reuse that instance in its node and to
		/// preselect the node.
		/// </summary>
		private object currentSelectedItem;

		private IWindowsFormsEditorService editorService;
		private System.ComponentModel.ISite designerSite;
		/// <summary>
		/// True between a Before and an After expand or collapse event, so a mouse-down that
		/// toggles a node does not also close the drop-down.
		/// </summary>
		private bool expandingOrCollapsing = false;
		/// <summary>
		/// Stays false until PopulateNodes finishes, so WndProc ignores clicks before the tree
		/// exists.
		/// </summary>
		private bool nodesPopulated = false;
		private System.Windows.Forms.ImageList icons;
		private System.ComponentModel.IContainer components = null;

		public DataSourceEditorControl()
		{
			InitializeComponent();
			this.expandingOrCollapsing = false;
			this.nodesPopulated = false;
		}

		/// <summary>
		/// The fields must be set before PopulateNodes because it reads designerSite and
		/// currentSelectedItem. Width is measured only after the nodes exist. DropDownControl does
		/// not return until the drop-down is closed.
		/// </summary>
		public void ShowDropDown(System.ComponentModel.ITypeDescriptorContext context, System.Windows.Forms.Design.IWindowsFormsEditorService edSvc, System.ComponentModel.ISite site, object currentSelectedItem)
		{
			this.editorService = edSvc;
			this.currentSelectedItem = currentSelectedItem;

			this.designerSite = site;

			PopulateNodes();

			// Widest node edge plus room for two scroll bars; for example, a 150-pixel right edge
			// with 17-pixel scroll bars gives 150 + 34 = 184. Height is fixed at 180.
			this.Width = SetupNode(Nodes) + SystemInformation.VerticalScrollBarWidth *2;

			this.Height = 180;

			this.editorService.DropDownControl(this);
		}

		/// <summary>
		/// Recursively finds the rightmost pixel of any node, including children of collapsed
		/// nodes, by expanding each node for the measurement; an empty collection yields 0.
		/// </summary>
		private int SetupNode(TreeNodeCollection nodes)
		{
			int result = 0;

			foreach (TreeNode node in nodes)
			{
				// Bounds are read before Expand, so they measure the node itself in its current
				// layout.
				Rectangle bounds = node.Bounds;
				int right = bounds.Left + bounds.Width;
				bool expanded = node.IsExpanded;
				try
				{
					result = Math.Max(right, result);

					node.Expand();

					result = Math.Max(result, SetupNode(node.Nodes));
				}
				finally
				{
					// Restores only nodes that started collapsed, and does so in finally, so the
					// tree keeps its visible state even if measuring throws.
					if (!expanded)
					{
						node.Collapse();
					}
				}
			}

			return result;
		}

		/// <summary>
		/// The components container owns the icons ImageList, so disposing it releases the images.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Image indices used by PopulateNodes: 0 for the built-in sources, 1 for DataSets, 2 for
		/// DataViews and 3 for a blank 16x16 bitmap used by (None); lime pixels render transparent.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.icons = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// Icons
			// 
			this.icons.ImageSize = new System.Drawing.Size(16, 16);
			this.icons.Images.Clear();
			this.icons.Images.Add(DataDynamics.ActiveReports.Design.Images.ActiveReportsDataSource);
			this.icons.Images.Add(DataDynamics.ActiveReports.Design.Images.DataSetDataSource);
			this.icons.Images.Add(DataDynamics.ActiveReports.Design.Images.DataViewDataSource);
			this.icons.Images.Add(new Bitmap(16, 16));
			this.icons.TransparentColor = System.Drawing.Color.Lime;
			// 
			// dataSourcesTreeView
			// 
			this.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.ImageList = this.icons;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "dataSourcesTreeView";
			this.Size = new System.Drawing.Size(180, 180);
			this.TabIndex = 0;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Clears and rebuilds the whole tree on each call. A built-in kind's node carries the
		/// report's current instance when the types match, so its settings survive; otherwise it
		/// carries a new default instance. The node that matches the current value is remembered
		/// for preselection.
		/// </summary>
		public void PopulateNodes()
		{
			this.Nodes.Clear();

			TreeNode activerportsnode =
				new TreeNode(Resources.DesignerSettings.GetString("DataDynamicsDataSources", "Data Dynamics Data Sources"));
			activerportsnode.ImageIndex = 0;
			activerportsnode.SelectedImageIndex = 0;

			TreeNode tn = new TreeNode();
			TreeNode selectedNode = null;

			tn.Text = Resources.DesignerSettings.GetString("OleDBDataSource", "OleDBDataSource");
			tn.ImageIndex = 0;
			tn.SelectedImageIndex = 0;

			// When the report already uses this kind, the node holds that same object and becomes
			// the node to preselect.
			if (this.currentSelectedItem != null && this.currentSelectedItem is OleDBDataSource)
			{
				selectedNode = tn;
				tn.Tag = currentSelectedItem;
			}
			else
			{
				tn.Tag = new OleDBDataSource();
			}

			activerportsnode.Nodes.Add(tn);

			tn = new TreeNode();
			tn.Text = Resources.DesignerSettings.GetString("SqlDBDataSource", "SqlDBDataSource");
			tn.ImageIndex = 0;
			tn.SelectedImageIndex = 0;

			if (this.currentSelectedItem != null && this.currentSelectedItem is SqlDBDataSource)
			{
				selectedNode = tn;
				tn.Tag = this.currentSelectedItem;
			}
			else
			{
				tn.Tag = new SqlDBDataSource();
			}

			activerportsnode.Nodes.Add(tn);

			tn = new TreeNode();
			tn.Text = Resources.DesignerSettings.GetString("XMLDataSource", "XMLDataSource");
			tn.ImageIndex = 0;
			tn.SelectedImageIndex = 0;

			if (this.currentSelectedItem != null && this.currentSelectedItem is XMLDataSource)
			{
				selectedNode = tn;
				tn.Tag = currentSelectedItem;
			}
			else
			{
				tn.Tag = new XMLDataSource();
			}

			activerportsnode.Nodes.Add(tn);

			// The group node is added only after its three children are attached.
			this.Nodes.Add(activerportsnode);

			TreeNode tableNode = new TreeNode(Resources.DesignerSettings.GetString("DataSets", "Data Sets"));
			tableNode.ImageIndex = 1;
			tableNode.SelectedImageIndex = 1;

			TreeNode viewNode = new TreeNode(Resources.DesignerSettings.GetString("DataViews", "Data Views"));
			viewNode.ImageIndex = 2;
			viewNode.SelectedImageIndex = 2;

			// Walks the designer container's components; only sited ones are listed, because the
			// node text comes from Site.Name.
			IDesignerHost host = this.designerSite.GetService(typeof(IDesignerHost)) as IDesignerHost;
			ComponentCollection components = host.Container.Components;
			IEnumerator enu = components.GetEnumerator();
			while (enu.MoveNext())
			{
				IComponent com = enu.Current as IComponent;
				if (com.Site != null)
				{
					if (com is DataSet)
					{
						DataSet ds = com as DataSet;

						tn = new TreeNode();
						tn.Text = ds.Site.Name;
						tn.ImageIndex = 1;
						tn.SelectedImageIndex = 1;

						// The current DataSet is matched by site name rather than by reference; a
						// match becomes the node to preselect.
						if (this.currentSelectedItem != null && this.currentSelectedItem is DataSet)
						{
							DataSet ds2 = this.currentSelectedItem as DataSet;

							if (ds2.Site.Name == ds.Site.Name)
							{
								selectedNode = tn;
								tn.Tag = currentSelectedItem;
							}
							else
							{
								tn.Tag = ds;
							}
						}
						else
						{
							tn.Tag = ds;
						}

						tableNode.Nodes.Add(tn);
					}
					else if (com is DataView)
					{
						DataView dv = com as DataView;

						tn = new TreeNode();
						tn.Text = dv.Site.Name;
						tn.ImageIndex = 2;
						tn.SelectedImageIndex = 2;

						// DataViews are matched by site name in the same way as DataSets.
						if (this.currentSelectedItem != null && this.currentSelectedItem is DataView)
						{
							DataView dv2 = this.currentSelectedItem as DataView;

							if (dv2.Site.Name == dv.Site.Name)
							{
								selectedNode = tn;
								tn.Tag = currentSelectedItem;
							}
							else
							{
								tn.Tag = dv;
							}
						}
						else
						{
							tn.Tag = dv;
						}

						viewNode.Nodes.Add(tn);
					}
				}
			}

			// The group nodes appear only when the container holds at least one component of their
			// kind.
			if (tableNode.Nodes.Count > 0)
				this.Nodes.Add(tableNode);

			if (viewNode.Nodes.Count > 0)
				this.Nodes.Add(viewNode);

			TreeNode nnode = new TreeNode(Resources.DesignerSettings.GetString("NODATASOURCE", "(None)"));
			nnode.ImageIndex = 3;
			nnode.SelectedImageIndex = 3;
			// The (None) node's tag is an empty string, not null, so picking it still closes the
			// drop-down; EditValue turns it into a null DataSource.
			nnode.Tag = string.Empty;
			this.Nodes.Add(nnode);

			// From here on, mouse clicks are hit-tested in WndProc.
			this.nodesPopulated = true;

			// Seeding selectedValue means that closing the drop-down without a new pick hands the
			// current source back unchanged. When nothing matches, selectedValue stays null.
			if (selectedNode != null)
			{
				this.SelectedNode = selectedNode;
				this.SetSelectedTag(selectedNode);
			}
		}

		#region [DataSourceEditorControl Properties]

		/// <summary>
		/// Read by DataSourceUIEditor.EditValue once ShowDropDown returns.
		/// </summary>
		public object SelectedValue
		{
			get 
			{
				return selectedValue;
			}
		}


		#endregion

		/// <summary>
		/// Claiming Return as an input key lets OnKeyUp see it instead of the host treating it as a
		/// dialog key.
		/// </summary>
		protected override bool IsInputKey(Keys key)
		{
			if (key == Keys.Return)
			{
				return true;
			}

			return base.IsInputKey (key);
		}

		/// <summary>
		/// Return commits the highlighted node. Group headers have no Tag, so Return on a header
		/// leaves the drop-down open.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp (e);

			if (e.KeyData == Keys.Return)
			{
				SetSelectedTag(this.SelectedNode);

				if (this.selectedValue != null)
				{
					this.editorService.CloseDropDown();
				}
			}
		}

		/// <summary>
		/// A missing node or a node without a Tag, such as a group header, yields null, which keeps
		/// the drop-down open.
		/// </summary>
		private void SetSelectedTag(TreeNode node)
		{
			if (node == null || node.Tag == null)
			{
				this.selectedValue = null;
				return;
			}

			this.selectedValue = (node.Tag);
		}

		private bool NodeExpandingOrCollapsing
		{
			get
			{
				return this.expandingOrCollapsing;
			}

			set
			{
				this.expandingOrCollapsing = value;
			}
		}

		protected override void OnAfterCollapse(TreeViewEventArgs e)
		{
			base.OnAfterCollapse (e);
			NodeExpandingOrCollapsing = false;
		}

		protected override void OnAfterExpand(TreeViewEventArgs e)
		{
			base.OnAfterExpand (e);
			NodeExpandingOrCollapsing = false;
		}

		/// <summary>
		/// Set before calling base so the flag is already up while the toggle is processed during
		/// the mouse-down.
		/// </summary>
		protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
		{
			NodeExpandingOrCollapsing = true;
			base.OnBeforeCollapse (e);
		}

		protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
		{
			NodeExpandingOrCollapsing = true;
			base.OnBeforeExpand (e);
		}

		#region [DataSourceUIEditor]

		/// <summary>
		/// Win32 SendMessage import; the HitTestInfo class is marshalled by reference, so the
		/// control can write the results back into it.
		/// </summary>
		[DllImport("user32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern IntPtr SendMessage(IntPtr hwnd, int msg, int wparam, HitTestInfo lparam);

		#region HitTestInfo

		/// <summary>
		/// Sequential layout matching the Win32 TVHITTESTINFO structure: the point, the hit flags,
		/// then the item handle.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto), ComVisible(false)]
		public class HitTestInfo
		{
			public int PointX;
			public int PointY;
			public int Flags;
			public IntPtr hItem;

			public HitTestInfo()
			{
				this.Flags = 0;
			}

		}

		#endregion

		/// <summary>
		/// Win32 left-button-down message.
		/// </summary>
		private const int WM_LBUTTONDOWN = 0x0201;

		/// <summary>
		/// Returns a node only when the point lies on an item's icon or label. Clicks on the expand
		/// button, the indent or the blank area right of the label return null, so they do not
		/// commit a choice.
		/// </summary>
		private TreeNode HitTest(int x, int y)
		{
			HitTestInfo lparam = new HitTestInfo();
			lparam.PointX = x;
			lparam.PointY = y;

			// 0x1100 + 17 is the TreeView TVM_HITTEST message; a zero handle means no item is
			// under the point.
			IntPtr result = DataSourceEditorControl.SendMessage(this.Handle, (0x1100 + 17), 0, lparam);
			if ((int)result == 0)
				return null;

			// Flag 4 means on the item label and 2 means on the item icon; any other hit area is
			// rejected.
			if (lparam.Flags != 4 && lparam.Flags != 0x02)
				return null;

			return this.GetNodeAt(x, y);
		}

		/// <summary>
		/// Lets the base handle the click first, so selection or expand/collapse has already
		/// happened. It then closes only if the click hit a tagged item and did not toggle a node.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_LBUTTONDOWN)
			{
				base.WndProc(ref m);

				if (nodesPopulated)
				{
					// LParam packs the client coordinates: the low 16 bits are x, sign-kept by the
					// short cast, and the high 16 bits are y. For example, 0x00280010 gives x=16
					// and y=40.
					SetSelectedTag(HitTest(
						(short)(int)m.LParam, (int)m.LParam >> 16
						));
					if (this.selectedValue != null && !this.NodeExpandingOrCollapsing)
					{
						this.editorService.CloseDropDown();
					}
					// Cleared so that a toggle whose After event never fired, such as a cancelled
					// expand, cannot block the next click.
					NodeExpandingOrCollapsing = false;
				}

				// Returns here because base.WndProc already ran for this message.
				return;
			}

			base.WndProc(ref m);
		}

		#endregion

	}

	#endregion

	#region [DataSource Converter]

	/// <summary>
	/// Converter for the OleDBDataSource type
	/// </summary>
	public class OleDBDataSourceTypeConverter : TypeConverter
	{
		/// <summary>
		/// Supports InstanceDescriptor for designer code generation and string for property grid
		/// display.
		/// </summary>
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
		{
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) 
			{
				return true;
			}
			if (destinationType == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo (context, destinationType);
		}

		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) 
			{
				// Describes the value as a call to the parameterless constructor with isComplete
				// false, so the serializer then writes the individual properties.
				ConstructorInfo info = typeof(OleDBDataSource).GetConstructor(Type.EmptyTypes);
				return new InstanceDescriptor(info, null, false);
			}
			if (destinationType == typeof(string))
			{
				// Summary text, for example "Connection String: X SQL: Y Timeout: 30".
				string value2 = ((OleDBDataSource) value).ConnectionString;

				return string.Format("Connection String: {0} SQL: {1} Timeout: {2}", value2, ((OleDBDataSource) value).SQL,
					((OleDBDataSource) value).CommandTimeout);
			}
			// Always call the base to see if it can perform the conversion
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Converter for the SqlDBDataSource type
	/// </summary>
	public class SqlDBDataSourceTypeConverter : TypeConverter
	{
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
		{
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) 
			{
				return true;
			}
			if (destinationType == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo (context, destinationType);
		}

		/// <summary>
		/// Works the same way as the OleDB converter, with SqlDBDataSource in its place.
		/// </summary>
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) 
			{
				ConstructorInfo info = typeof(SqlDBDataSource).GetConstructor(Type.EmptyTypes);
				return new InstanceDescriptor(info, null, false);
			}
			if (destinationType == typeof(string))
			{
				string value2 = ((SqlDBDataSource) value).ConnectionString;

				return string.Format("Connection String: {0} SQL: {1} Timeout: {2}", value2, ((SqlDBDataSource) value).SQL,
					((SqlDBDataSource) value).CommandTimeout);
			}
			// Always call the base to see if it can perform the conversion
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Converter for the XMLDataSource type
	/// </summary>
	public class XMLDataSourceTypeConverter : TypeConverter
	{
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
		{
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) 
			{
				return true;
			}
			if (destinationType == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo (context, destinationType);
		}

		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) 
			{
				ConstructorInfo info = typeof(XMLDataSource).GetConstructor(Type.EmptyTypes);
				return new InstanceDescriptor(info, null, false);
			}
			if (destinationType == typeof(string))
			{
				// The XML summary shows the file URL and the recordset pattern instead of
				// connection details.
				return string.Format("FileURL: {0} RecordsetPattern: {1}", ((XMLDataSource) value).FileURL,
					((XMLDataSource) value).RecordsetPattern);
			}
			// Always call the base to see if it can perform the conversion
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Converter for DataSource types.
	/// </summary>
	public class DataSourceTypeConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// ExpandableObjectConverter lets the property grid show the source's own properties as
		/// children.
		/// </summary>
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
		{
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) 
			{
				return true;
			}
			if (destinationType == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo (context, destinationType);
		}

		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			// Uses the runtime type of the value. A null value, or a type without a parameterless
			// constructor, falls through to the base.
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && value != null)
			{
				ConstructorInfo info = value.GetType().GetConstructor(Type.EmptyTypes);
				if (info != null)
					return new InstanceDescriptor(info, null, false);
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}

		/// <summary>
		/// Returning true makes the grid rebuild the value through CreateInstance whenever a child
		/// property is edited.
		/// </summary>
		public override bool GetCreateInstanceSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// The kind to build comes from the report's current DataSource, not from the values
		/// dictionary. For the database kinds, CommandTimeout must be present as a boxed int. It
		/// returns null when the context is not an ActiveReport3 or the report has no source.
		/// </summary>
		public override object CreateInstance(System.ComponentModel.ITypeDescriptorContext context, IDictionary propertyValues)
		{
			ActiveReport3 report = context.Instance as ActiveReport3;
			if (report == null || report.DataSource == null)
				return null;

			object t = report.DataSource;

			if (t is OleDBDataSource)
			{
				int timeOut = (int) propertyValues["CommandTimeout"];
				string sql = propertyValues["SQL"] as string;
				string conn = propertyValues["ConnectionString"] as string;

				return new OleDBDataSource(conn, sql, timeOut);
			}
			else if (t is SqlDBDataSource)
			{
				int timeOut = (int) propertyValues["CommandTimeout"];
				string sql = propertyValues["SQL"] as string;
				string conn = propertyValues["ConnectionString"] as string;

				return new SqlDBDataSource(conn, sql, timeOut);
			}
			else if (t is XMLDataSource)
			{
				XMLDataSource xmlDs = new XMLDataSource();
				string fileURL = propertyValues["FileURL"] as string;
				string recPattern = propertyValues["RecordsetPattern"] as string;

				return new XMLDataSource(fileURL, recPattern);
			}

			// Any other type goes to the base implementation, which returns null by default.
			return base.CreateInstance (context, propertyValues);
		}
	}

	#endregion

	#region [DataSourceUIEditor]

	/// <summary>
	/// DataSourceUIEditor, used for standard datasource types and
	/// DataSet or DataView.  This will create a dropdown for selecing
	/// the data type, and if neccesary launch a dialog for that type 
	/// of datasource.
	/// </summary>
	public class DataSourceUIEditor : UITypeEditor
	{
		/// <summary>
		/// Holds the control from the most recent EditValue call; a new one is created on every
		/// edit.
		/// </summary>
		private DataSourceEditorControl editor;

		public DataSourceUIEditor() : base()
		{
		}

		/// <summary>
		/// Returns the value unchanged when there is no drop-down service, or when the edited
		/// instance is not both an ActiveReport3 and an IComponent.
		/// </summary>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (edSvc == null)
				return value;

			ActiveReport3 rpt = context.Instance as ActiveReport3;
			if (rpt == null)
				return value;
			IComponent rptCmp = context.Instance as IComponent;
			if (rptCmp == null)
				return value;

			editor = new DataSourceEditorControl();

			PropertyDescriptorCollection propertyDescriptors = TypeDescriptor.GetProperties(rpt);
			// DataMember is looked up by name and may be absent, hence the null checks before each
			// reset.
			PropertyDescriptor dmProp = propertyDescriptors["DataMember"];

			editor.ShowDropDown(context, edSvc, rptCmp.Site, rpt.DataSource);

			object v = editor.SelectedValue;

			// Built-in kinds open the settings dialog. OK clears DataMember and returns the
			// dialog's source; Cancel keeps the report's current source.
			if (v is OleDBDataSource ||
				v is SqlDBDataSource ||
				v is XMLDataSource)
			{
				IUIService uiSvc = rptCmp.Site.GetService(typeof(IUIService)) as IUIService;
				if (uiSvc == null)
					return value;

				DatasourceDialog dlg = new DatasourceDialog();
				dlg.Text = Resources.DesignerSettings.GetString("REPORTDATASOURCETITLE", "Report Data Source");
				dlg.DataSource = v;

				// Show edit dialog.
				if (uiSvc.ShowDialog(dlg) == DialogResult.OK)
				{
					if (dmProp != null)
					{
						dmProp.SetValue(rpt, null);
					}

					return dlg.DataSource;
				}
				else
				{
					return rpt.DataSource;
				}
			}

            // The (None) node: DataMember is cleared and the DataSource becomes null.
            if (v is string && (string)v == string.Empty)
            {
                if (dmProp != null)
                {
                    dmProp.SetValue(rpt, null);
                }

                return null;
            }

			// if the selected datasource is different from the old one
			// we have to reset the datamember property
			if (v != rpt.DataSource && dmProp != null)
				dmProp.SetValue(rpt, null);

			return v;
		}

		/// <summary>
		/// DropDown style makes the property grid show an arrow button that calls EditValue.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}
	}

	#endregion
}
