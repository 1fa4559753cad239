/*
 * Presents a report being designed in two stacked panes: the fields its data source offers, shown
 * as a flat list or as an XML node tree, and a tree of the report's sections with the controls
 * inside each. Setting a designer subscribes to its report's DataSourceChanged event and to its
 * LayoutChanged event, and rebuilds both panes through handleReportLoad. Fields from OLE DB, SQL
 * and XML sources are discovered by a QueryJob on a worker thread started by QueryRunner, and the
 * result is marshalled back to the UI thread with Invoke. Dragging from either field view hands
 * drop targets an ArrayList stored under the DRAG_MARKUP format. Selecting or deleting nodes in
 * the contents tree is forwarded to the designer's selection and actions.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Xml;
using System.Text;
using System.Threading;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.DataSources;
using DataDynamics.ActiveReports.Design.InternalC;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// The ReportExplorer component allows users to easily browse the contents of a report.
	/// </summary>
	[
	Guid("A671EDC7-206A-4dae-8490-A6CF0212B413"),
	]
	public class ReportExplorer : UserControl, IReportExplorer
	{
		/// <summary>
		/// Receives the class key path during COM registration and strips the HKEY_CLASSES_ROOT\
		/// prefix so the rest can be opened under Registry.ClassesRoot. It then adds an empty
		/// Control subkey and writes the assembly CodeBase into InprocServer32, so that subkey must
		/// already exist when this runs.
		/// </summary>
		[ComRegisterFunction]
		public static void RegisterClass(string key)
		{
			StringBuilder sb=new StringBuilder(key);
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");
			Microsoft.Win32.RegistryKey k=Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
			Microsoft.Win32.RegistryKey ctrl=k.CreateSubKey("Control");
			ctrl.Close();
			Microsoft.Win32.RegistryKey inprocServer32=k.OpenSubKey("InprocServer32",true);
			inprocServer32.SetValue("CodeBase",Assembly.GetExecutingAssembly().CodeBase);
			inprocServer32.Close();
			k.Close();
		}
		
		/// <summary>
		/// Undoes RegisterClass on the same key path; passing false to DeleteSubKey means a Control
		/// subkey that is already gone does not throw.
		/// </summary>
		[ComUnregisterFunction]
		public static void UnregisterClass(string key)
		{
			StringBuilder sb=new StringBuilder(key);
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");
			Microsoft.Win32.RegistryKey k=Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
			k.DeleteSubKey("Control",false);
			Microsoft.Win32.RegistryKey inprocServer32=k.OpenSubKey("InprocServer32",true);
			k.DeleteSubKey("CodeBase", false);
			k.Close();
		}
		
		/// <summary>
		/// Drag'n'Drop markup to exchange data between drag and drop participants
		/// </summary>
		private const string DRAG_MARKUP  = "{5CED4213-77BB-42ec-8358-0482CEDDA50B}";

		/// <summary>
		/// Holds the report of the current designer so its DataSourceChanged handler can still be
		/// detached after the designer has been replaced.
		/// </summary>
		private ActiveReport m_report = null;
		private Designer m_activeDesigner = null;

		/// <summary>
		/// Constructor for ReportExplorer class
		/// </summary>
		public ReportExplorer()
		{
			// The FieldListBox is created here but is only placed into fieldPanel in
			// ReportExplorer_Load, so until Load it has no parent; each label gets localized text,
			// with its designer default as the fallback.
			InitializeComponent();
			
			m_fieldList=new FieldListBox();
			
			Resources.LocalizedDescriptionAttribute.Resources = Resources.Localizer.ResourceManager;
			
			this.labelReportFields.Text = Resources.Localizer.GetString("labelReportFields", "Fields");
			this.labelReportContents.Text = Resources.Localizer.GetString("labelReportContents", "Report Contents");
		}

		/// <summary>
		/// Gets or sets the report designer
		/// </summary>
		[Category("Designer")]
		[ComVisible(false)]
		public Designer ReportDesigner
		{
			get { return m_activeDesigner; }
			set
			{
				// Assigning the same designer again does nothing, which keeps handlers from being
				// attached twice; the old report and designer lose their handlers before the field
				// changes, otherwise their events would keep refreshing this control.
				if (m_activeDesigner != value)
				{
					if( m_report != null )
						m_report.DataSourceChanged -= new EventHandler(handleDataSourceChanged);
					if( m_activeDesigner != null )
						m_activeDesigner.LayoutChanged -= new LayoutChangedHandler(handleLayoutChanged);
					
					m_activeDesigner = value;
					
					if( m_activeDesigner != null )
					{
						m_report = m_activeDesigner.Report;
						m_report.DataSourceChanged += new EventHandler(handleDataSourceChanged);
						m_activeDesigner.LayoutChanged += new LayoutChangedHandler(handleLayoutChanged);
					}
					else
						m_report = null;
					
					// Rebuilds both panes for the new designer, or reduces them to an empty
					// MainReport root and empty field views when the designer is null.
					handleReportLoad();
				}
			}
		}

		private bool m_fieldsVisible = true;

		/// <summary>
		/// Shows or hides the report fields pane.
		/// </summary>
		[
		DefaultValue(true),
		Category("Appearance"),
		ComVisible(false)
		]
		public bool FieldsVisible
		{
			get { return m_fieldsVisible; }
			set
			{
				m_fieldsVisible = value;
				changeView();
			}
		}

		private bool m_contentsVisible = true;

		/// <summary>
		/// Shows or hides the report contents pane.
		/// </summary>
		[
		DefaultValue(true),
		Category("Appearance"),
		ComVisible(false)
		]
		public bool ContentsVisible
		{
			get { return m_contentsVisible; }
			set
			{
				m_contentsVisible = value;
				changeView();
			}
		}

		/// <summary>
		/// Applies both visibility flags inside one layout suspension. The field pane fills the
		/// control when it is the only pane shown and docks to the top when both are shown; while
		/// fields are hidden its Dock is left as it was, since a hidden panel takes no space.
		/// </summary>
		private void changeView()
		{
			SuspendLayout();
			
			fieldPanel.Visible = m_fieldsVisible;
			contentPanel.Visible = m_contentsVisible;
			
			if (m_fieldsVisible)
			{
				if (m_contentsVisible)
					fieldPanel.Dock = DockStyle.Top;
				else
					fieldPanel.Dock = DockStyle.Fill;
			}

			ResumeLayout(true);
		}

		/// <summary>
		/// A data source change only refreshes the field pane; the section tree is left as it is.
		/// </summary>
		private void handleDataSourceChanged(object sender, System.EventArgs e)
		{
			updateFields();
		}

		// A report the designer loads or clears is shown afresh, as one given with the designer.
		private void handleLayoutChanged(object sender, LayoutChangedArgs e)
		{
			if (e.Type == LayoutChangeType.ReportLoad || e.Type == LayoutChangeType.ReportClear)
				handleReportLoad();
		}

		object IReportExplorer.GetDesigner()
		{
			return m_activeDesigner;
		}

		/// <summary>
		/// The cast throws InvalidCastException for an object that is not a Designer, while null
		/// passes through and detaches the current designer.
		/// </summary>
		void IReportExplorer.SetDesigner(object designer)
		{
			this.ReportDesigner = (Designer)designer;
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Controls are added as splitter, contentPanel, fieldPanel; Windows Forms docks them in
		/// reverse order, so fieldPanel takes the top, the splitter sits under it and contentPanel
		/// fills the rest. Both trees share imageList1, which the image index constants at the end
		/// of the class point into.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ReportExplorer));
			this.fieldPanel = new System.Windows.Forms.Panel();
			this.labelReportFields = new System.Windows.Forms.Label();
			this.xmlTree = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.contentPanel = new System.Windows.Forms.Panel();
			this.labelReportContents = new System.Windows.Forms.Label();
			this.objectTree = new System.Windows.Forms.TreeView();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.fieldPanel.SuspendLayout();
			this.contentPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// fieldPanel
			// 
			this.fieldPanel.Controls.Add(this.labelReportFields);
			this.fieldPanel.Controls.Add(this.xmlTree);
			this.fieldPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.fieldPanel.Name = "panel1";
			this.fieldPanel.Size = new System.Drawing.Size(200, 208);
			this.fieldPanel.TabIndex = 1;
			// 
			// label1
			// 
			this.labelReportFields.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelReportFields.BackColor = System.Drawing.SystemColors.ControlDark;
			this.labelReportFields.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.labelReportFields.Location = new System.Drawing.Point(2, 5);
			this.labelReportFields.Name = "label1";
			this.labelReportFields.Size = new System.Drawing.Size(198, 16);
			this.labelReportFields.TabIndex = 1;
			this.labelReportFields.Text = "Fields";
			// 
			// xmlTree
			// 
			this.xmlTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.xmlTree.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.xmlTree.ImageList = this.imageList1;
			this.xmlTree.Location = new System.Drawing.Point(0, 24);
			this.xmlTree.Name = "xmlTree";
			this.xmlTree.Size = new System.Drawing.Size(200, 184);
			this.xmlTree.TabIndex = 2;
			this.xmlTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HandleXmlTreeViewMouseDown);
			this.xmlTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.xmlTree_AfterSelect);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Lime;
			// 
			// panel2
			// 
			this.contentPanel.Controls.Add(this.labelReportContents);
			this.contentPanel.Controls.Add(this.objectTree);
			this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contentPanel.Location = new System.Drawing.Point(0, 208);
			this.contentPanel.Name = "panel2";
			this.contentPanel.Size = new System.Drawing.Size(200, 208);
			this.contentPanel.TabIndex = 2;
			// 
			// label2
			// 
			this.labelReportContents.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelReportContents.BackColor = System.Drawing.SystemColors.ControlDark;
			this.labelReportContents.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.labelReportContents.Location = new System.Drawing.Point(0, 5);
			this.labelReportContents.Name = "label2";
			this.labelReportContents.Size = new System.Drawing.Size(200, 16);
			this.labelReportContents.TabIndex = 1;
			this.labelReportContents.Text = "Report Contents";
			// 
			// objectTree
			// 
			this.objectTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.objectTree.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.objectTree.ImageList = this.imageList1;
			this.objectTree.Location = new System.Drawing.Point(0, 24);
			this.objectTree.Name = "objectTree";
			this.objectTree.Size = new System.Drawing.Size(200, 184);
			this.objectTree.TabIndex = 0;
			this.objectTree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleTreeViewKeyDown);
			this.objectTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.objectTree_AfterSelect);
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 208);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(200, 5);
			this.splitter1.TabIndex = 3;
			this.splitter1.TabStop = false;
			// 
			// ReportExplorer
			// 
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.contentPanel);
			this.Controls.Add(this.fieldPanel);
			this.Name = "ReportExplorer";
			this.Size = new System.Drawing.Size(200, 416);
			this.Load += new EventHandler(ReportExplorer_Load);
			this.fieldPanel.ResumeLayout(false);
			this.contentPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void handleReportLoad()
		{
			updateReportStructureTree();
			updateFields();
		}

		/// <summary>
		/// Walks depth first and disposes children before their parent, so every ControlNode and
		/// SectionNode drops its Name change subscription. Plain TreeNodes, such as the MainReport
		/// root, fail the IDisposable test and are skipped; nodes are not removed here, which is
		/// left to the caller.
		/// </summary>
		private void recursiveClearNodeTree(TreeNodeCollection nodes)
		{
			int n = nodes.Count;
			TreeNode node;
			for (int i = 0; i < n; ++i)
			{
				node = nodes[i];
				if (node.Nodes != null && node.Nodes.Count > 0)
					recursiveClearNodeTree(node.Nodes);
				// unassign event handlers for TreeNode if exists
				if (node is IDisposable)
					((IDisposable)node).Dispose();
			}
		}

		/// <summary>
		/// Updates main report nodes in the report structure tree
		/// </summary>
		private void updateReportStructureTree()
		{
			// remove report event handlers
			recursiveClearNodeTree(objectTree.Nodes);
			// remove all nodes
			objectTree.Nodes.Clear();

			// create and set root node here
			TreeNode mainReportNode = new TreeNode("MainReport");
			// The root is added even when there is no report, and objectTree_AfterSelect treats
			// Nodes[0] as this report node.
			objectTree.Nodes.Add(mainReportNode);

			// set up Main Report Node
			if (m_report==null)
				return;

			// Each SectionNode builds its own ControlNode children in its constructor, so the
			// whole tree exists once this loop ends.
			DataDynamics.ActiveReports.SectionCollection sections = m_report.Sections;
			// create section tree nodes
			int cnt = sections.Count;
			for (int i = 0; i < cnt; ++i)
			{
				mainReportNode.Nodes.Add(new SectionNode(sections[i]));
			}
			// This handler keeps the section level in step with the report as sections are added,
			// removed or reordered; the designer keeps one collection through its loads, so it is joined once.
			sections.Changed -= new EventHandler(handleTreeChanged);
			sections.Changed += new EventHandler(handleTreeChanged);
			mainReportNode.Expand();
		}

		// loads all available field names into listbox controls declared
		private void updateFields()
		{
			// Clears both field views, then branches on the runtime type of the data source. OLE
			// DB, SQL and XML sources need a query and get a QueryJob run off the UI thread, while
			// a DataSet or OleDbDataReader fills the list at once. The list and the XML tree share
			// one area, and each branch shows exactly one of them; any other source type leaves
			// args null, so a running job is cancelled and both views stay empty.
			QueryJob args = null;

			// Clear all existing items prior to adding any new items
			if (m_fieldList != null)
				m_fieldList.Items.Clear();
			if (xmlTree!=null)
				xmlTree.Nodes.Clear();
			
			// Fill list box with available fields for reports using design - time data
			if (m_report == null)
				return;
			
			if (m_report.DataSource is OleDBDataSource)
			{
				// get needed arguments and set controls on tree off
				if (m_fieldList!=null)
					((Control)m_fieldList).Visible=true;
				xmlTree.Visible=false;

				OleDBDataSource source=(OleDBDataSource)m_report.DataSource;

				// The job copies the connection string and SQL instead of holding the source
				// object, and Run builds its own data source from them on the worker thread.
				args = new QueryJob();
				args.report = m_report;
				args.DataSourceType = typeof(OleDBDataSource);
				args.Source = source.ConnectionString;
				args.QueryText = source.SQL;
			}
			else if (m_report.DataSource is SqlDBDataSource)
			{
				// get needed arguments and set controls on tree off
				if (m_fieldList!=null)
					((Control)m_fieldList).Visible=true;
				xmlTree.Visible=false;

				SqlDBDataSource source=(SqlDBDataSource)m_report.DataSource;

				args = new QueryJob();
				args.report = m_report;
				args.DataSourceType = typeof(SqlDBDataSource);
				args.Source = source.ConnectionString;
				args.QueryText = source.SQL;
			}
			else if (m_report.DataSource is XMLDataSource)
			{
				// get needed arguments and set controls on tree on
				xmlTree.Visible=true;
				if (m_fieldList!=null)
					((Control)m_fieldList).Visible=false;

				XMLDataSource source=(XMLDataSource)m_report.DataSource;

				args = new QueryJob();
				args.report = m_report;
				args.DataSourceType = typeof(XMLDataSource);
				// The file URL becomes Source and RecordsetPattern becomes QueryText; Run loads
				// the whole document with pattern "/" and uses QueryText only to mark the matching
				// nodes.
				args.Source = source.FileURL;
				args.QueryText = source.RecordsetPattern;
			}
			else if (m_report.DataSource is DataSet)
			{
				// A DataSet without a DataMember yields no fields: args stays null, so the runner
				// is cancelled and the views stay cleared.
				if (m_report.DataMember != null && m_report.DataMember != "")
				{
					// no need to get arguments - just fill fieldlistbox from DataSet table
					if (m_fieldList!=null)
						((Control)m_fieldList).Visible=true;
					xmlTree.Visible=false;
					
					DataSet ds = m_report.DataSource as DataSet;
					// A DataMember that names no table in the DataSet gives null here; the
					// "Invalid DataMember" hint is then placed over whichever pane is visible, and
					// the method returns before the cancel and hide step at its end.
					DataTable table = ds.Tables[m_report.DataMember];
					if (table==null)
					{
						if (hint != null)
							hint.ShowNear(m_fieldList.Visible?(Control)m_fieldList:(Control)xmlTree, "Invalid DataMember",new Point(4,4));
						return;
					}
					
					DataColumnCollection columns = table.Columns;
					if (columns!=null && m_fieldList!=null)
					{
						int count = columns.Count;
						for (int i = 0; i < count; ++i)
							m_fieldList.Items.Add(columns[i].ColumnName);
					}
				}
			}
			else if (m_report.DataSource is OleDbDataReader )
			{
				OleDbDataReader dataReader = m_report.DataSource as OleDbDataReader;
				// GetSchemaTable returns one row per result column, with the column's name in a
				// column called "ColumnName".
				DataTable schemaTable = dataReader.GetSchemaTable();

				if (schemaTable!=null)
				{
					// no need to get arguments - just fill fieldlistbox from DataReader table
					if (m_fieldList!=null)
						((Control)m_fieldList).Visible=true;
					xmlTree.Visible=false;
					
					// colIndex stays -1 when the schema has no ColumnName column, and then row i
					// is named "Field" plus i, so the third row becomes "Field2".
					int colIndex = -1;
					int rowCount = schemaTable.Rows.Count;
					if (schemaTable != null && 
						schemaTable.Rows.Count >= rowCount) 
					{
						colIndex = schemaTable.Columns.IndexOf("ColumnName");
					}
					
					for ( int i = 0; i < rowCount; ++i )
					{
						string columnName = null;
						
						if ( schemaTable != null && colIndex != -1 )
							columnName = schemaTable.Rows[ i ].ItemArray.GetValue( colIndex ).ToString();
						else
							columnName = "Field" + i.ToString();

						if ( columnName != null )
							m_fieldList.Items.Add( columnName );
					}
				}
			}

			// start the query job if one is needed
			if (args != null)
			{
				// TreeView_ResultsReady reads the job from this field rather than from the event
				// sender, and Execute flags the previously running job as cancelled before this
				// one starts.
				m_arguments = args;
				args.ResultReady += new EventHandler( queryStructure_ResultsReady );
				m_processStarter.Execute(args);
			}
			else
			{
				// When no query is needed, flags any running job as cancelled so it never delivers
				// its result, and hides an error hint left from an earlier query.
				m_processStarter.Cancel();
				if (hint != null)
					hint.Hide();
			}
		}

		/// <summary>
		/// ResultReady is raised on the worker thread. Invoke runs TreeView_ResultsReady on the
		/// thread that created the controls and blocks the worker until it returns, because the
		/// list and trees may only be changed from that thread.
		/// </summary>
		private void queryStructure_ResultsReady(object sender, System.EventArgs e)
		{
			// use invoke to handle the results on the UI thread
			EventHandler handler = new EventHandler(TreeView_ResultsReady);

			object[] paramsAry = new object[2];
			paramsAry[0] = sender;
			paramsAry[1] = e;

			this.Invoke( handler, paramsAry);
		}

		private void TreeView_ResultsReady(object sender, EventArgs e)
		{
			QueryJob arguments = m_arguments;

			if (!arguments.hasError)
			{
				// hide hint
				if (hint != null)
					hint.Hide();
				
				if (m_fieldList!=null)
					m_fieldList.Items.Clear();
				xmlTree.Nodes.Clear();

				// Update fieldList (which are not used for XML)
				int count, i;
				// resultNames is filled only by the OLE DB and SQL paths of Run and tree only by
				// the XML path, so a successful job fills one view.
				if (arguments.resultNames != null && m_fieldList!=null)
				{
					count = arguments.resultNames.Count;
					for(i = 0; i < count; i++)
					{
						string field = (string) arguments.resultNames[i];
						m_fieldList.Items.Add(field);
					}
				}

				// Update XML display
				if (arguments.tree != null )
				{
					// Maps each shown TreeNode back to its FieldNode so HandleXmlTreeViewMouseDown
					// can build a drag path; it is recreated for every XML result.
					m_parentNodeHashtable = new Hashtable();
					// Create top-level "#Document" level
					System.Windows.Forms.TreeNode rootNode = new System.Windows.Forms.TreeNode ("#Document");
					rootNode.ImageIndex = DOCUMENT_IMAGE;
					rootNode.SelectedImageIndex = DOCUMENT_IMAGE;
					xmlTree.Nodes.Add(rootNode);

					// To make adding all these nodes faster.
					xmlTree.SuspendLayout ();

					// Maps a FieldNode's full path to the TreeNode made for it. A node whose
					// parent has already been added nests under that parent, and one whose parent
					// is not yet in the map goes under #Document. For example, parent P and then
					// child C gives #Document, P, C; if C came first it would sit directly under
					// #Document.
					System.Collections.Hashtable parentHash = new System.Collections.Hashtable();
					count = arguments.tree.Count;
					for (i = 0; i < count; ++i)
					{
						FieldTree.FieldNode currentNode = arguments.tree.GetNodeAt(i);
						
						System.Windows.Forms.TreeNode newChild = null;
						string parentPath = null;
						if (currentNode.Parent != null)
							parentPath = currentNode.Parent.GetFullPath();
						
						System.Windows.Forms.TreeNode parentNode = null;
						if (parentPath != null && parentHash.Contains(parentPath))
						{
							parentNode = (System.Windows.Forms.TreeNode)parentHash[parentPath];
						}
						else  // This is a top-level node
						{
							parentNode = rootNode;
						}

						newChild = new System.Windows.Forms.TreeNode(currentNode.Name);
						// Attributes get the matched or plain attribute image; elements are tested
						// for current before matched, so an element that is both shows the current
						// image.
						int imageIndex = ELEMENT_IMAGE;
						if (currentNode.IsAttribute)
						{
							if (currentNode.IsMatched)
								imageIndex = MATCHED_ATTRIBUTE_IMAGE;
							else
								imageIndex = ATTRIBUTE_IMAGE;
						}
						else if (currentNode.IsCurrent)
						{
							imageIndex = CURRENT_ELEMENT_IMAGE;
						}
						else if (currentNode.IsMatched)
							imageIndex = MATCHED_ELEMENT_IMAGE;
						newChild.ImageIndex = imageIndex;
						newChild.SelectedImageIndex = imageIndex;

						// A second node with the same full path replaces the entry, so later
						// children attach to the node added last.
						parentHash[currentNode.GetFullPath()] = newChild;
						m_parentNodeHashtable[newChild] = currentNode;

						parentNode.Nodes.Add(newChild);
					}
					rootNode.Expand();
					xmlTree.ResumeLayout ();
				}
			}
			else
			{
				// show hint
				Tooltips.InfoOverlay hint = this.hint;
				// On failure the job's message is shown as a hint over whichever of the list or
				// the XML tree is visible.
				Control pos = m_fieldList.Visible?(Control)m_fieldList:(Control)xmlTree;
				if (hint != null)
					hint.ShowNear(pos, arguments.errorMessage, new Point(4, 4));
			}
		}

		/// <summary>
		/// Brings the section nodes under MainReport in line with the report after its sections
		/// change. It first drops nodes whose section is gone, then walks the sections in order,
		/// appending any beyond the end of the tree. Tree [A,B,C] with sections [A,C] loses B; with
		/// sections [A,B,C,D], D is appended. Tree [A,B] with sections [B,A] mismatches at index 0,
		/// finds A at index 1, and rebuilds every section node.
		/// </summary>
		private void handleTreeChanged(Object sender, System.EventArgs e)
		{
			if (m_report == null)
				return; 

			int sectionsCount, treeCount;
			
			// starting check
			DataDynamics.ActiveReports.SectionCollection sections = m_report.Sections;
			if (objectTree.Nodes.Count == 0)
				return;
			TreeNode mainReport = objectTree.Nodes[0];

			// remove sections that are weren`t present
			treeCount = mainReport.Nodes.Count;
			// Walks backwards so that RemoveAt never shifts a node that is still to be checked.
			sectionsCount = treeCount - 1;
			for (; sectionsCount >= 0; --sectionsCount)
			{
				SectionNode node = (SectionNode)mainReport.Nodes[sectionsCount];
				if (sections.IndexOf(node.Section) == -1)
					mainReport.Nodes.RemoveAt(sectionsCount);
			}

			sectionsCount = sections.Count;
			treeCount = mainReport.Nodes.Count;
			// walk thru all sections and find where to placed change
			for (int i = 0; i < sectionsCount;++i)
			{
				if (i < treeCount)
				{
					SectionNode node = (SectionNode)mainReport.Nodes[i];
					if (node.Section!=sections[i])
					{
						int j = 0;
						// look if node is somewhere else in the tree collection
						for (j = 0; j < sections.Count; ++j)
							if (node.Section == sections[j])
								break;

						// if node present in collection with other index - remove all and recreate
						//only as last resort
						if (j != sections.Count)
						{
							// not really effective but here is no way to look
							// for changes with less number of events
							// so delete all and recreate TreeView
							mainReport.Nodes.Clear();
							// The rebuild creates fresh SectionNodes, and each of them creates its
							// own control nodes again.
							for (int k = 0; k < sections.Count; ++k)
							{
								mainReport.Nodes.Add(new SectionNode(sections[k]));
							}
							return;
						}

						mainReport.Nodes.Insert(i, new SectionNode(sections[i]));
						++treeCount;
					}
				}
				else
				{
					mainReport.Nodes.Add(new SectionNode(sections[i]));
					++treeCount;
				}
			}
		}
		
		// fires when user selects objects in the report contents structure tree
		private void objectTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// m_report and m_activeDesigner are set together in ReportDesigner, so once the report
			// is known the designer is there to receive the selection.
			if (m_report == null) 
				return;
			
			if (e.Node == null)
				return;

			if (e.Node is SectionNode)
				m_activeDesigner.Selection.Select(((SectionNode)e.Node).Section);
			else if (e.Node == objectTree.Nodes[0]) // if selected report node
				m_activeDesigner.Selection.Select(m_report);
			else if (e.Node is ControlNode)
				m_activeDesigner.Selection.Select(((ControlNode)e.Node).Control);
		}

		// fires when form is loaded - adding fieldList listbox to fieldPanel
		private void ReportExplorer_Load(Object sender, EventArgs e)
		{
			// Places the list under the Fields label at the same position and height as xmlTree,
			// so the two share one area and updateFields switches between them. The hint window
			// only exists from here on, which is why other methods check it for null.
			fieldPanel.Controls.AddRange(new System.Windows.Forms.Control[] {this.m_fieldList});
			m_fieldList.Anchor = ((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right; 
			m_fieldList.BorderStyle = System.Windows.Forms.BorderStyle.None;
			m_fieldList.IntegralHeight = false;
			m_fieldList.Location = new System.Drawing.Point(0, 24);
			m_fieldList.Name = "fieldListBox";
			// MultiExtended lets several fields be selected, and handleLButtonDown drags every
			// selected one.
			m_fieldList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			m_fieldList.Size = new System.Drawing.Size(fieldPanel.Width, 184);
			m_fieldList.TabIndex = 0;
			
			// create helper hint window
			hint = new Tooltips.InfoOverlay();
			hint.Parent = this;
		}

		// fires when user presses Del key inside object tree - to delete object
		private void HandleTreeViewKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only ControlNodes react to Delete. The control is selected first because EditDelete
			// acts on the designer's current selection; section and root nodes are ignored.
			switch(e.KeyCode)
			{
				case Keys.Delete :
					// determine control
					TreeNode activeControlNode = objectTree.SelectedNode;
					if (activeControlNode == null)
						return;

					if (activeControlNode is ControlNode)
					{
						// selecting object
						m_activeDesigner.Selection.Select(((ControlNode)activeControlNode).Control);
						// delete selected object
						m_activeDesigner.ExecuteAction(DesignerAction.EditDelete);
					}
					else	// selecting node that isn`t representing control
						return;
					break;
				default :
					break;
			}
		}

		/// <summary>
		/// One runner serves every query and tracks only the latest job.
		/// </summary>
		private QueryRunner m_processStarter = new QueryRunner();
		private QueryJob m_arguments = null;
		private TreeView xmlTree;
		private System.Windows.Forms.Panel contentPanel;
		private System.Windows.Forms.Panel fieldPanel;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Label labelReportContents;
		private System.Windows.Forms.Label labelReportFields;
		private TreeView objectTree;
		private System.Windows.Forms.ImageList imageList1;

		private Tooltips.InfoOverlay hint = null;
		
		private System.ComponentModel.IContainer components;

		private FieldListBox m_fieldList;

		private Hashtable m_parentNodeHashtable = null;

		/// <summary>
		/// A press on a mapped XML node starts a copy drag at once, carrying a one-element list
		/// with the path that the job's FieldTree gives for that node. DoDragDrop blocks until the
		/// drop ends, and only then does the node become selected.
		/// </summary>
		private void HandleXmlTreeViewMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{	
			// Select the node to drag
			TreeNode node = xmlTree.GetNodeAt(e.X, e.Y);
			if (node != null)
			{
				FieldTree.FieldNode fieldNode = (FieldTree.FieldNode)m_parentNodeHashtable[node];
				
				if (fieldNode != null)
				{
					string xPath = m_arguments.tree.GetRelativePath(fieldNode);
					System.Collections.ArrayList nodeList = new System.Collections.ArrayList();
					DataObject DragDropData = new DataObject();
					nodeList.Add(xPath);
					DragDropData.SetData(DRAG_MARKUP, nodeList);
					DoDragDrop(DragDropData,DragDropEffects.Copy);

					xmlTree.SelectedNode = node;
				}
			}
		}

		private void xmlTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			
		}

		#region internal classes

		// encapsulates a report control in the contents tree
		private class ControlNode : System.Windows.Forms.TreeNode, System.IDisposable
		{
			public ARControl Control;
			
			/// <summary>
			/// Mirrors one report control and subscribes through TypeDescriptor to changes of its
			/// Name property, so the label follows renames.
			/// </summary>
			public ControlNode(ARControl control)
			{
				Control = control;
				Text = control.Name;

				PropertyDescriptor propDescriptor = TypeDescriptor.GetProperties(control)["Name"];
				if (propDescriptor != null)
					propDescriptor.AddValueChanged(control, new EventHandler(OnControlNameChanged));

				ImageIndex = ReportExplorer.CONTROL_IMAGE;
				SelectedImageIndex = ReportExplorer.CONTROL_IMAGE;
			}
		
			/// <summary>
			/// RemoveValueChanged gets a new delegate for the same method and target, which
			/// compares equal to the one added, so the subscription is found. Exceptions are
			/// swallowed so that disposing a whole tree carries on.
			/// </summary>
			void IDisposable.Dispose()
			{
				try
				{
					PropertyDescriptor propDescriptor = TypeDescriptor.GetProperties(Control)["Name"];
					if (propDescriptor != null)
						propDescriptor.RemoveValueChanged(Control, new EventHandler(OnControlNameChanged));
				} 
				catch (Exception) {}

				Control = null;
			}
			
			// handle control name changes
			private void OnControlNameChanged( object sender, EventArgs e )
			{
				Text = Control.Name;
			}
		}

		// encapsulate reports sections
		private class SectionNode : System.Windows.Forms.TreeNode, System.IDisposable
		{
			public Section Section;

			// constructor
			public SectionNode(Section section)
			{
				// Mirrors one section: it follows the section's Name like ControlNode does, and it
				// rebuilds its control children whenever the section's Controls collection raises
				// Changed.
				Section = section;
				Text = Section.Name;

				PropertyDescriptor propDescriptor = TypeDescriptor.GetProperties(Section)["Name"];
				if (propDescriptor != null)
					propDescriptor.AddValueChanged(Section, new EventHandler(OnSectionNameChanged));
				
				ImageIndex = ReportExplorer.SECTION_IMAGE;
				SelectedImageIndex = ReportExplorer.SECTION_IMAGE;

				Section.Controls.Changed += new EventHandler(handleControlsChanged);
				// Calls the handler directly once with null event arguments, so the children exist
				// as soon as the node is built.
				handleControlsChanged(this,null);
			}
		
			void IDisposable.Dispose()
			{
				// After Section is cleared, a later Controls.Changed call to handleControlsChanged
				// only empties the children, because of the null check there.
				PropertyDescriptor propDescriptor = TypeDescriptor.GetProperties(Section)["Name"];
				if (propDescriptor != null)
					propDescriptor.RemoveValueChanged(Section, new EventHandler(OnSectionNameChanged));
				Section = null;
			}
			
			// handle section name change
			private void OnSectionNameChanged( object sender, EventArgs e )
			{
				Text = Section.Name;
			}
			
			private void SectionNode_AddRequested(object sender, System.EventArgs e)
			{
			}

			// fires when controls in a section collection is changed
			private void handleControlsChanged(object sender, System.EventArgs e)
			{
				// Children are rebuilt from scratch on each change instead of being matched one by
				// one.
				Nodes.Clear();

				if (Section == null)
					return;

				DataDynamics.ActiveReports.ControlCollection controls = Section.Controls;
				
				// add all controls from controlCollection
				for (int i = 0; i < controls.Count; ++i)
				{
					ControlNode newNode = new ControlNode(controls[i]);
					Nodes.Add(newNode);
				}
			}
		}

		/// <summary>
		/// Keeps at most one job. Cancelling only sets the job's flag: the thread keeps running,
		/// and the job checks the flag before it raises ResultReady.
		/// </summary>
		internal class QueryRunner : IDisposable
		{
			private QueryJob m_arguments = null;

			public QueryRunner()
			{
			}
			
			void IDisposable.Dispose()
			{
				if (m_arguments != null)
					Cancel();
			}
			
			public void Execute(QueryJob arguments)
			{
				// cancel query if any
				if (m_arguments != null)
				{
					Cancel();
					m_arguments = null;
				}
				
				// start query
				Query(arguments);
			}
		
			private void Query(QueryJob arguments)
			{
				m_arguments = arguments;
				// Each query gets its own new thread running the job's Run method; the runner
				// never joins or stops that thread.
				Thread thread = new Thread(new ThreadStart(arguments.Run));
				thread.Start();
			}
			
			public void Cancel()
			{
				Cancel(m_arguments);
			}
			
			private void Cancel(QueryJob args)
			{
				if (args != null)
					args.isCancelled = true;
			}
		}

		/// <summary>
		/// The caller sets report, DataSourceType, Source and QueryText before Run. The caller
		/// reads resultNames, tree, hasError and errorMessage after ResultReady. A failed query
		/// still raises ResultReady with hasError set, unless the job was cancelled.
		/// </summary>
		internal class QueryJob
		{
			// The results
			public ArrayList resultNames = null;
			public FieldTree tree = null;
			public bool hasError = false;
			public string errorMessage = null;

			// These are the parameters that must be set by the caller
			public System.Type DataSourceType;
			public string Source;
			public string QueryText;

			// used to signal that we are no longer interested in this operation
			public bool isCancelled = false;

			// used to signal that operation completed
			public event EventHandler ResultReady;

			public DataDynamics.ActiveReports.ActiveReport report = null;

			public void Run()
			{
				// The cursor is built for every source type but is bound and opened only for OLE
				// DB and SQL.
				DataDynamics.ActiveReports.DataCursor activeDR = new DataDynamics.ActiveReports.DataCursor( report );
				if ( DataSourceType == typeof( OleDBDataSource ) ) 
				{
					OleDBDataSource databaseSource = new OleDBDataSource();
					databaseSource.ConnectionString = Source;
					databaseSource.SQL = QueryText;

					activeDR.DataSource = databaseSource;

					try
					{
						// Failures from Open are kept as the message and the hasError flag rather
						// than thrown, so the worker thread ends normally and the error reaches
						// the UI through ResultReady.
						activeDR.Open();
					}
					catch (Exception e)
					{
						if ( e is OleDbException )
						{
							OleDbException exception = e as OleDbException;
							
							errorMessage = exception.Message;
							hasError = true;
						}
						else
						{
							errorMessage = e.Message;
							hasError = true;
						}
					}

					// A cancelled job returns here without raising ResultReady.
					if (isCancelled)
						return;

					if (!hasError)
					{
						if (activeDR.Fields != null)
						{
							resultNames = new ArrayList();
							// The field names are copied while the job's own lock is held.
							lock(this)
							{
								for (int i = 0;i < activeDR.Fields.Count;++i)
								{
									resultNames.Add(activeDR.Fields[i].Name);
								}
							}
						}
					}

					activeDR.Close2();
					((IDisposable)activeDR).Dispose();
				}
				else if ( DataSourceType == typeof( SqlDBDataSource ) ) 
				{
					SqlDBDataSource databaseSource = new SqlDBDataSource();
					databaseSource.ConnectionString = Source;
					databaseSource.SQL = QueryText;

					activeDR.DataSource = databaseSource;

					try
					{
						activeDR.Open();
					}
					catch (Exception e)
					{
						if ( e is System.Data.SqlClient.SqlException )
						{
							System.Data.SqlClient.SqlException exception = e as System.Data.SqlClient.SqlException;

							errorMessage = exception.Message;
							hasError = true;
						}
						else
						{
							errorMessage = e.Message;
							hasError = true;
						}
					}

					if (isCancelled)
						return;

					if (!hasError)
					{
						if (activeDR.Fields != null)
						{
							resultNames = new ArrayList();
							lock(this)
							{
								for (int i = 0;i < activeDR.Fields.Count;++i)
								{
									resultNames.Add(activeDR.Fields[i].Name);
								}
							}
						}
					}

					activeDR.Close2();
					((IDisposable)activeDR).Dispose();
				}

				if ( DataSourceType == typeof( XMLDataSource ) ) 
				{
					XMLDataSource xmlSource = new XMLDataSource();
					xmlSource.FileURL = Source;
					// The pattern "/" loads the whole document, and QueryText is applied
					// separately below only to mark the matching nodes.
					xmlSource.RecordsetPattern = "/";

					try
					{
						tree = new FieldTree();
						if (xmlSource.Document == null)	// This XMLDataSource uses an XmlReader
						{
							tree.LoadNodes(xmlSource.NodeList);
						}
						else
						{
							tree.LoadElement(xmlSource.Document.DocumentElement);

							// mark the nodes selected by the recordset pattern
							if ( xmlSource.RecordsetPattern!=null && xmlSource.RecordsetPattern!="" )
							{
								// Namespace prefixes declared on the root element as xmlns:p
								// attributes are registered so the pattern can use them; a plain
								// xmlns declaration has an empty prefix and is not added.
								XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlSource.Document.NameTable);
								try
								{
									if (xmlSource.Document.DocumentElement != null && xmlSource.Document.DocumentElement.Attributes != null)
									{
										// look for namespace nodes
										XmlAttributeCollection attrs = xmlSource.Document.DocumentElement.Attributes;
										int count = attrs.Count;
										for (int i = 0; i < count; i++)
										{
											XmlAttribute attr = attrs[i];
											if (attr.Prefix == "xmlns")
											{
												nsmgr.AddNamespace(attr.LocalName, attr.Value);
											}
										}
									}
									// If the pattern cannot be evaluated, the exception is
									// swallowed and the tree is still returned, only without
									// matched marks.
									XmlNodeList nodeList = xmlSource.Document.SelectNodes(QueryText, nsmgr);
									tree.MarkNodesFromXml(nodeList);
								}
								catch(Exception) { }
							}
						}
					}
					catch (Exception e)
					{
						errorMessage = e.Message;
						hasError = true;
					}
				}
					
				if (isCancelled)
					return;
				
				// Raised on the worker thread with null event arguments.
				if (ResultReady != null)
					ResultReady(this, null);
			}
		}

		// encapsulates behavior of listbox that represents
		// source fields of report data source
		private class FieldListBox : System.Windows.Forms.ListBox
		{
			/// <summary>
			/// Win32 message codes for pressing and releasing the left mouse button.
			/// </summary>
			private const int WM_LBUTTONDOWN = 0x201;
			private const int WM_LBUTTONUP = 0x202;

			/// <summary>
			/// Movement in pixels, on either axis, beyond which a press on an item becomes a drag.
			/// </summary>
			private const int dragSize = 3;

			private bool m_allowMouseUpActions = true;
			private MouseEventArgs m_activeMouseEventArgs = null;
			private bool m_mouseMoveActive = false;

			private int m_mouseDownTimeStamp = 0;
			private Point m_dragPoint;

			/// <summary>
			/// For a press on an item that is already selected, the drag runs first inside
			/// processMouseDown. The original down message and a matching up message then go to the
			/// base list box, so it sees a finished click rather than a held button.
			/// </summary>
			protected override void WndProc(ref Message msg)
			{
				// process LBUTTONDOWN
				if (msg.Msg == WM_LBUTTONDOWN)
				{
					Point mouseP;
					mouseP = new Point();
					// LParam carries the client X in its low 16 bits and Y in its high 16 bits;
					// 0x00140008 gives X=8 and Y=20.
					mouseP.X = (int)msg.LParam.ToInt32() & 0xFFFF;
					mouseP.Y = (int)msg.LParam.ToInt32() >> 16 & 0xFFFF;

					if (processMouseDown(mouseP))
					{
						base.WndProc(ref msg);		
						msg.Msg = WM_LBUTTONUP;
						base.WndProc(ref msg);
						return;
					}
				}
				base.WndProc(ref msg);
			}

			// handle logic of activate dragging mode on (true)/off (false)
			private bool processMouseDown(Point mouseP)
			{
				int index;

				// Returns true only after a drag started from an already-selected item. For an
				// unselected item it records the point and captures the mouse so OnMouseMove can
				// choose between dragging and selecting, then returns false so the base list box
				// selects the item normally.
				index = this.IndexFromPoint(mouseP);	
				if(index != -1)     // mouse is over an item
				{
					if(this.GetSelected(index)) //times there are same item previously selected
					{
						// just squirrel mouse start-point and
						// initiate start of dragging mode
						m_dragPoint = mouseP;

						handleLButtonDown();
						return true;
					}
					
					// mouse Down on unselected item - keep track for dragging
					m_mouseDownTimeStamp = Environment.TickCount;
					this.Capture = true;
					m_mouseMoveActive = true;
					
					m_dragPoint = mouseP;
				}
				return false;
			}
			
			protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
			{
				if (m_mouseMoveActive)
				{
					bool metaDown;
					// metaDown is true when neither Control nor Shift is held.
					metaDown = (Control.ModifierKeys & (Keys.Control|Keys.Shift))==0;

					int index1 = this.IndexFromPoint(e.X, e.Y);
					int index2 = this.IndexFromPoint(m_dragPoint.X, m_dragPoint.Y);

					// A drag starts when the pointer moves more than 3 pixels on either axis, or,
					// without modifiers, onto another item. A press at (10,10) followed by a move
					// to (12,14) starts it because dy is 4.
					if (Math.Abs(e.X - m_dragPoint.X) > dragSize 
						|| Math.Abs(e.Y - m_dragPoint.Y) > dragSize
						|| (index1!=index2 && metaDown!=false))
					{
						// metaDown - control was not holded down
						// then user may change selection (not to drag)
						if (metaDown)
						{
							// Without modifiers the selection is reduced to the item under the
							// original press point, so only that field is dragged.
							this.ClearSelected();

							if (index1!=-1 && index2!=-1)
							{
								//reselect ( see MSDN comments for ListBox.SetSelected )
								this.SetSelected(index1,false);
								this.SetSelected(index2,false);
								this.SetSelected(index2,true);
							}
						}

						// start being in dragging mode
						this.Capture = false;
						// Capture is released before DoDragDrop takes over the mouse.
						handleLButtonDown();
					}
				}
			}
			
			// fires when user is left-clicking in the field listbox
			private void handleLButtonDown()
			{
					// create drag-drop object
					ArrayList selectedItems = new ArrayList();
					// Selected items are collected in list order and stored under the same format
					// as the XML tree drag, so drop targets read one kind of data; the tracking
					// flag is cleared after DoDragDrop returns, since it blocks until the drop
					// ends.
					DataObject DragDropData = new DataObject();
					
					// go thru all selected field names
					for (int i=0; i < this.Items.Count;++i)
					{
						if (this.GetSelected(i))
							selectedItems.Add(this.Items[i]);
					}
					
					// put them into drag-drop object
					// that will be used for dragging
					DragDropData.SetData(DRAG_MARKUP, selectedItems);
					
					// start dragging
					DoDragDrop(DragDropData, DragDropEffects.Copy);

					// after dragging finished - turn off capture dragging flag
					m_mouseMoveActive = false;
			}
			
			protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
			{
				if (m_allowMouseUpActions)
				{
					// onMouseDown will not occur automatically so need to do this
					base.OnMouseDown(m_activeMouseEventArgs);
					
					// set selection as if real selection occured
					// as opposite to artificial as in OnMouseDown
					// so behaviour remains the same
					base.OnMouseUp(m_activeMouseEventArgs);
				}
				else
					base.OnMouseUp(e);
				// Capture and drag tracking are reset on every button release, so a press that
				// never became a drag cannot start one on a later move.
				this.Capture = false;
				m_mouseMoveActive = false;
			}
		}
		#endregion

		// Indices for the Node Tree Images
		private const int SECTION_IMAGE = 1;
		private const int CONTROL_IMAGE = 2;
		private const int DOCUMENT_IMAGE   = 3;
		private const int ELEMENT_IMAGE    = 4;
		private const int ATTRIBUTE_IMAGE  = 5;
		private const int MATCHED_ATTRIBUTE_IMAGE = 6;
		private const int MATCHED_ELEMENT_IMAGE = 7;
		private const int CURRENT_ELEMENT_IMAGE = 8;
	}
}
