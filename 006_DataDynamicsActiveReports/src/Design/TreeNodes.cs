/*
 * Builds and maintains the nodes of a report explorer tree for the report designer. The tree has a
 * report node with one child per section and one grandchild per control, and a fields node split
 * into bound fields and calculated fields. Bound fields come from the report's data source, either
 * read directly or fetched by a loader whose result is marshalled back to the tree's thread. XML
 * schema items are nested by parent field name. Nodes subscribe to model change events and rebuild
 * their children, and delete and add commands run inside designer transactions with
 * component-change notifications so the designer records each edit.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.DataSources;
using DataDynamics.ActiveReports.Design;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using System.ComponentModel.Design;

namespace DataDynamics.ActiveReports.Design
{
    #region class ReportNode
    /// <summary>
    /// Root node for the report, drawn with image 0; its children are SectionNodes built by Fill
    /// and rebuilt whenever the report's section collection raises Changed.
    /// </summary>
    internal class ReportNode : ExplorerNode
    {
        private ActiveReport3 m_report = null;
        /// <summary>
        /// Cached on first successful lookup; see the InheritanceService property.
        /// </summary>
        private InheritanceService m_inheritanceService = null;

        private bool m_disposed = false;
        
        /// <summary>
        /// Asks the report's site for the designer's InheritanceService and caches it. While the
        /// report is unsited the result is null, and because the null check reruns, the lookup is
        /// retried on the next access.
        /// </summary>
        private InheritanceService InheritanceService
        {
            get
            {
                if (m_inheritanceService == null && m_report != null && m_report.Site != null)
                {
                    m_inheritanceService = m_report.Site.GetService(typeof(System.ComponentModel.Design.InheritanceService)) as InheritanceService;
                }
                return m_inheritanceService;
            }
        }

        public ReportNode(ActiveReport3 report)
        {
            m_report = report;
            this.SelectedImageIndex = this.ImageIndex = 0;
            this.Text = Resources.DesignerSettings.GetString("Report", "Report");
        }

        /// <summary>
        /// Unhooks the sections.Changed handler that Fill attached, so the collection stops calling
        /// into this node; m_disposed keeps a second call from repeating the work.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !m_disposed)
            {
                SectionCollection sections = m_report.Sections;
                if (sections != null)
                    sections.Changed -= new EventHandler(sections_Changed);
                m_report = null;
                m_disposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds one SectionNode per section, skipping inherited sections and, in a master report,
        /// the Detail section. Example: sections ReportHeader, PageHeader, Detail, PageFooter,
        /// ReportFooter in a master report with no inheritance service give four child nodes. It
        /// then subscribes to sections.Changed so later edits rebuild the children, and expands the
        /// node.
        /// </summary>
        public override void Fill()
        {
            if (m_report == null)
                return;
            SectionCollection sections = m_report.Sections;
            if (sections == null)
                return;
            int count = sections.Count;
            for (int ndx = 0; ndx < count; ndx++)
            {
                // With no inheritance service every section passes; otherwise only sections whose
                // inheritance level is NotInherited are shown.
                if (this.InheritanceService == null ||
                    this.InheritanceService.GetInheritanceAttribute(sections[ndx]).InheritanceLevel == System.ComponentModel.InheritanceLevel.NotInherited)
                {
                    // A master report's Detail section gets no node.
                    if (m_report.MasterReport && sections[ndx].Type == SectionType.Detail)
                    {
                        continue;
                    }
                    this.Nodes.Add(new SectionNode(sections[ndx]));
                }
            }
            sections.Changed += new EventHandler(sections_Changed);
            this.Expand();
        }

        /// <summary>
        /// Rebuilds every child SectionNode from scratch with the same filter Fill uses. It does
        /// nothing once the node is disposed (m_report null), is detached from a tree, or the tree
        /// is empty.
        /// </summary>
        private void sections_Changed(object sender, EventArgs e)
        {
            if (m_report == null)
                return;
            if (this.TreeView == null)
                return;
            if (this.TreeView.Nodes.Count == 0)
                return;
            try
            {
                // BeginUpdate suppresses repainting while the children are cleared and re-added;
                // the finally block makes sure EndUpdate runs even if building a SectionNode
                // throws.
                this.TreeView.BeginUpdate();
                
                SectionCollection sections = m_report.Sections;
                int count = sections.Count;              
                
                this.Nodes.Clear();
                for (int ndx = 0; ndx < count; ndx++)
                {
                    if (this.InheritanceService == null ||
                        this.InheritanceService.GetInheritanceAttribute(sections[ndx]).InheritanceLevel == System.ComponentModel.InheritanceLevel.NotInherited)
                    {
                        if (m_report.MasterReport && sections[ndx].Type == SectionType.Detail)
                        {
                            continue;
                        }
                        this.Nodes.Add(new SectionNode(sections[ndx]));
                    }
                }
            }
            finally
            {
                // TreeView is checked again because the node may have been removed from the tree
                // during the rebuild.
                if (this.TreeView != null)
                    this.TreeView.EndUpdate();
            }
        }
    }
    #endregion

    #region class ControlNode
    /// <summary>
    /// Leaf node for one control in a section, drawn with image 2 and labelled with the control's
    /// name; it handles only the Delete command.
    /// </summary>
    internal class ControlNode : ExplorerNode
    {

        private ARControl m_control = null;

        private bool m_disposed = false;

        public ControlNode(ARControl control)
        {
            m_control = control;
            this.Text = control.Name;          
            this.SelectedImageIndex = this.ImageIndex = 2;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !m_disposed)
            {
                if (m_control != null)
                {
                    m_control = null;
                }
                m_disposed = true;
            }
            base.Dispose(disposing);
        }

        public ARControl Control
        {
            get { return m_control; }
        }

        /// <summary>
        /// Null when the node is hosted by a plain TreeView; OnCommand relies on an
        /// ExplorerTreeView to reach the report.
        /// </summary>
        private ExplorerTreeView ExplorerTreeView
        {
            get
            {
                return this.TreeView as ExplorerTreeView;
            }
        }

        /// <summary>
        /// For Delete, shows the confirmation dialog unless prompting is turned off, then finds the
        /// section that owns the control and removes and destroys it inside one designer
        /// transaction. Other commands are ignored.
        /// </summary>
        public override void OnCommand(NodeCommand command)
        {

            switch (command)
            {
                case NodeCommand.Delete:

                    ExplorerNode.DeletePromptDialog.Message = string.Format(Resources.DesignerSettings.GetString("ReportExplorerDeleteField", "Do you want to delete {0}?"), m_control.Name);
                    if (!DeletePrompt.Prompt || DialogResult.Yes == ExplorerNode.DeletePromptDialog.ShowDialog(this.TreeView))
                    {
                        bool allow = true;

                        ActiveReport3 report = this.ExplorerTreeView.Report;
                        
                        // Each section is searched in turn; once the owning section is handled, or
                        // the change is vetoed, the loop exits, so at most one section is changed.
                        foreach (Section section in report.Sections)
                        {
                            if (section.Controls.Contains(m_control))
                            {
                                System.ComponentModel.IComponent component = (System.ComponentModel.IComponent)report;
                                IDesignerHost host = component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
                                IReportDesigner notify = host.GetService(typeof(IReportDesigner)) as IReportDesigner;
                                if (notify != null)
                                {
                                    // The report designer may set allow to false to veto the
                                    // delete; in that case nothing is removed and no transaction
                                    // is opened.
                                    notify.OnLayoutChanging(LayoutChangeType.ControlDelete, SelectionType.Control, m_control.Name, null, null, null, null, ref allow);
                                }
                                if (!allow)
                                    break;
                                // The transaction groups the collection change and the component
                                // destruction into one undoable unit.
                                DesignerTransaction transaction = host.CreateTransaction(Resources.DesignerSettings.GetString("DeleteControl", "Delete Control"));
                                try
                                {
                                    IComponentChangeService changeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                                    PropertyDescriptor prop = TypeDescriptor.GetProperties(typeof(Section))["Controls"];
                                    // OnComponentChanging and OnComponentChanged bracket the
                                    // change to the section's Controls property, so the designer
                                    // can record it and mark the document dirty.
                                    changeService.OnComponentChanging(section, prop);
                                    section.Controls.Remove(m_control);
                                    // The control is first removed from the section, then
                                    // destroyed by the host, which also removes it from the
                                    // designer container.
                                    host.DestroyComponent(m_control);
                                    changeService.OnComponentChanged(section, prop, null, null);

                                    ISelectionService selService = (ISelectionService)host.GetService(typeof(ISelectionService));
                                    if (selService != null)
                                    {
                                        // Selection moves to the owning section so the destroyed
                                        // control is no longer selected.
                                        selService.SetSelectedComponents(new object[] { section }, SelectionTypes.Replace);
                                    }

                                    transaction.Commit();

                                    if (notify != null)
                                    {
                                        // Observers receive OnLayoutChanged only after the
                                        // transaction commits.
                                        notify.OnLayoutChanged(LayoutChangeType.ControlDelete);
                                    }
                                    break;
                                }
                                finally
                                {
                                    // A DesignerTransaction disposed without Commit is cancelled,
                                    // so an exception before Commit rolls back the delete.
                                    if (transaction != null)
                                        transaction.Dispose();
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }                
        }

    }
    #endregion

    #region class SectionNode
    /// <summary>
    /// Node for one report section, drawn with image 1; its children are ControlNodes kept in step
    /// with the section's Controls collection.
    /// </summary>
    internal class SectionNode : ExplorerNode
    {

        private Section m_section = null;

        private bool m_disposed = false;
        public SectionNode(Section section)
        {
                m_section = section;
                this.Text = m_section.Name;
                this.ImageIndex = this.SelectedImageIndex = 1;
                // The handler is attached and then called once directly to build the initial
                // children; it ignores its sender and event arguments.
                m_section.Controls.Changed += new EventHandler(ControlCollection_Changed);
                this.ControlCollection_Changed(this, null);
        }

        /// <summary>
        /// Detaches the Controls.Changed handler and drops the section so the collection no longer
        /// calls into this node.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !m_disposed)
            {
                if (m_section != null)
                {
                    m_section.Controls.Changed -= new EventHandler(ControlCollection_Changed);
                    m_section = null;
                }
                m_disposed = true;
            }
            base.Dispose(disposing);
        }


        public Section Section
        {
            get { return m_section; }
        }

        /// <summary>
        /// Clears the children and adds one ControlNode per control in collection order. An empty
        /// collection leaves no children, and after Dispose (m_section null) the node is simply
        /// emptied.
        /// </summary>
        private void ControlCollection_Changed(object sender, EventArgs e)
        {
            this.Nodes.Clear();
            if (m_section == null)
                return;
            ControlNode node;
            ControlCollection controls = m_section.Controls;
            int count = controls.Count;
            for (int ndx = 0; ndx < count; ndx++)
            {
                node = new ControlNode(controls[ndx]);
                this.Nodes.Add(node);
            }
        }
    }
    #endregion

    #region class FieldsNode
    /// <summary>
    /// Group node drawn with image 9 with exactly two children, the bound fields node and the
    /// calculated fields node, both created in the constructor.
    /// </summary>
    internal class FieldsNode : ExplorerNode
    {
        private BoundFieldsNode m_fieldTree;
        private CalculatedFieldsNode m_calcFieldTree;
        private bool m_disposed = false;

        public FieldsNode(ActiveReport3 report)
        {
            this.ImageIndex = this.SelectedImageIndex = 9;
            this.Text = Resources.DesignerSettings.GetString("Fields", "Fields");
            m_fieldTree = new BoundFieldsNode(report);
            this.Nodes.Add(m_fieldTree);
            m_calcFieldTree = new CalculatedFieldsNode(report.CalculatedFields);
            this.Nodes.Add(m_calcFieldTree);
        }

        
        /// <summary>
        /// Clears and disposes both child group nodes so their own Dispose can unhook their
        /// data-source and field-collection events.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !m_disposed)
            {
                if (m_fieldTree != null)
                {
                    RemoveNodes(m_fieldTree.Nodes);
                    m_fieldTree.Dispose();
                    m_fieldTree = null;
                }
                if (m_calcFieldTree != null)
                {
                    RemoveNodes(m_calcFieldTree.Nodes);
                    m_calcFieldTree.Dispose();
                    m_calcFieldTree = null;
                }
                m_disposed = true;
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Delegates to both children. It depends on the children created in the constructor, which
        /// Dispose sets to null.
        /// </summary>
        public override void Fill()
        {
            m_fieldTree.Fill();
            m_calcFieldTree.Fill();
        }


    }
    #endregion

    #region class BoundFieldsNode
    /// <summary>
    /// Lists the field names available from the report's data source, drawn with image 11. DataSet
    /// and OleDbDataReader sources are read directly; OleDB, SQL and XML sources go through a
    /// BoundFieldLoader whose result arrives through ResultReady.
    /// </summary>
    internal class BoundFieldsNode : ExplorerNode
    {
        private ActiveReport3 m_report;
        /// <summary>
        /// The most recent loader; OnReportReady reads its Fields, XmlTree, Failed and Error.
        /// </summary>
        private BoundFieldLoader m_loader;
        /// <summary>
        /// Tracks the outstanding load operation: Fill passes each new loader to it, or tells it
        /// the operation completed when no loader is needed.
        /// </summary>
        private BoundFieldStatus m_status = new BoundFieldStatus();
        private bool m_disposed = false;

        public BoundFieldsNode(ActiveReport3 report)
        {
            m_report = report;
            // Changing the report's data source refills this node through OnDataSourceChanged.
            m_report.DataSourceChanged += new EventHandler(OnDataSourceChanged);
            this.Text = Resources.DesignerSettings.GetString("BoundFields", "Bound");
            this.ImageIndex = this.SelectedImageIndex = 11;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !m_disposed)
            {
                if (m_report != null)
                {
                    m_report.DataSourceChanged -= new EventHandler(OnDataSourceChanged);
                    m_report = null;
                }
                if (m_loader != null)
                {
                    m_loader.Dispose();
                    m_loader = null;
                }
                if (m_status != null)
                {
                    m_status.Dispose();
                    m_status = null;
                }
                m_disposed = true;
            }
            base.Dispose(disposing);        
        }
        
        /// <summary>
        /// Clears the children and repopulates them according to the data source type. Server and
        /// file sources get a configured loader, and their fields appear later in OnReportReady;
        /// DataSet and data-reader columns are added here at once. Any other source leaves the node
        /// empty. Without a TreeView nothing happens, because BeginUpdate needs one.
        /// </summary>
        public override void Fill()
        {
            BoundFieldLoader loader = null;
            if (this.TreeView == null)
                return;
            this.TreeView.BeginUpdate();
            try
            {
                this.Nodes.Clear();
                // A return inside the try still runs the finally block, so EndUpdate always pairs
                // with BeginUpdate.
                if (m_report == null)
                    return;


                if (m_report.DataSource is OleDBDataSource)
                {
                    OleDBDataSource ds = m_report.DataSource as OleDBDataSource;
                    loader = new BoundFieldLoader();
                    loader.Report = m_report;
                    loader.DataSourceType = typeof(OleDBDataSource);
                    loader.ConnectionString = ds.ConnectionString;
                    loader.SQL = ds.SQL;
                    loader.CommandTimeout = ds.CommandTimeout;
                }
                else if (m_report.DataSource is SqlDBDataSource)
                {
                    SqlDBDataSource ds = m_report.DataSource as SqlDBDataSource;
                    loader = new BoundFieldLoader();
                    loader.Report = m_report;
                    loader.DataSourceType = typeof(SqlDBDataSource);
                    loader.ConnectionString = ds.ConnectionString;
                    loader.SQL = ds.SQL;
                    loader.CommandTimeout = ds.CommandTimeout;
                }
                else if (m_report.DataSource is XMLDataSource)
                {
                    XMLDataSource ds = m_report.DataSource as XMLDataSource;
                    loader = new BoundFieldLoader();
                    loader.Report = m_report;
                    loader.DataSourceType = typeof(XMLDataSource);
                    // For XML the file location travels in ConnectionString and the recordset
                    // pattern in SQL; no command timeout is set.
                    loader.ConnectionString = ds.FileURL;
                    loader.SQL = ds.RecordsetPattern;
                }
                else if (m_report.DataSource is System.Data.DataSet)
                {
                    // A DataSet with a null or empty DataMember produces no children and no error.
                    if (m_report.DataMember != null && m_report.DataMember.Length > 0)
                    {
                        System.Data.DataSet ds = m_report.DataSource as System.Data.DataSet;
                        System.Data.DataTable dt = ds.Tables[m_report.DataMember];
                        // A DataMember naming no table in the DataSet yields a failed loader, and
                        // OnReportReady is called directly, showing the error text in yellow on
                        // red instead of loading anything.
                        if (dt == null)
                        {
                            loader = new BoundFieldLoader();
                            loader.Failed = true;
                            loader.Error = Resources.DesignerSettings.GetString("Invalid DataMember", "Invalid DataMember");
                            m_loader = loader;
                            this.OnReportReady(this, EventArgs.Empty);
                            return;
                        }
                        // One ColumnNode per DataTable column, in column order.
                        System.Data.DataColumnCollection columns = dt.Columns;
                        if (columns != null)
                        {
                            int count = columns.Count;
                            for (int ndx = 0; ndx < count; ndx++)
                            {
                                this.Nodes.Add(new ColumnNode(columns[ndx].ColumnName));
                            }
                        }
                    }
                }
                else if (m_report.DataSource is System.Data.OleDb.OleDbDataReader)
                {
                    // GetSchemaTable returns one row per result column; its ColumnName column,
                    // when present, supplies the names.
                    System.Data.DataTable dt = (m_report.DataSource as System.Data.OleDb.OleDbDataReader).GetSchemaTable();
                    if (dt != null)
                    {
                        int nameColumn = -1;
                        int nCount = dt.Rows.Count;
                        if (dt != null && dt.Rows.Count >= nCount)
                        {
                            // IndexOf returns -1 when the schema table has no column named
                            // ColumnName, which switches naming to the generated form below.
                            nameColumn = dt.Columns.IndexOf("ColumnName");
                        }
                        for (int ndx = 0; ndx < nCount; ndx++)
                        {
                            string name = null;
                            if (dt != null && nameColumn != -1)
                            {
                                name = dt.Rows[ndx].ItemArray.GetValue(nameColumn).ToString();
                            }
                            else
                            {
                                // Generated names use the zero-based position; for example, the
                                // third column becomes "Field2".
                                name = "Field" + ndx.ToString();
                            }
                            if (name != null)
                            {
                                this.Nodes.Add(new ColumnNode(name));
                            }
                        }
                    }
                }

                // A new loader replaces m_loader before it is wired to ResultReady and handed to
                // m_status, so OnReportReady always reads the latest one.
                if (loader != null)
                {
                    m_loader = loader;
                    loader.ResultReady += new EventHandler(builder_ReportReady);
                    m_status.OperationRequested(loader);
                }
                else
                {
                    m_status.OperationCompleted();
                }

            }
            finally
            {
                if (this.TreeView != null)
                    this.TreeView.EndUpdate();
            }
        }

        /// <summary>
        /// Receives the loader's ResultReady and uses Invoke to run OnReportReady synchronously on
        /// the tree's thread. If the tree is gone or its handle has not been created, the result is
        /// dropped, since Invoke needs a handle.
        /// </summary>
        private void builder_ReportReady(object sender, EventArgs e)
        {
            if (this.TreeView == null)
                return;
            if (!this.TreeView.IsHandleCreated)
                return;
            this.TreeView.Invoke(new EventHandler(OnReportReady), new object[] { sender, e });
        }

        /// <summary>
        /// Applies m_loader's result. On failure the node shows the error text in yellow on red and
        /// keeps its existing children. On success it restores the normal text and colors, then
        /// rebuilds the children: first one ColumnNode per loaded field name, then the XML
        /// structure under a new DocumentNode.
        /// </summary>
        private void OnReportReady(object sender, EventArgs e)
        {
            try
            {
                if (this.TreeView == null)
                    return;
                this.TreeView.BeginUpdate();
                if (m_loader.Failed)
                {
                    this.Text = string.Format(Resources.DesignerSettings.GetString("BoundFieldsError", "Bound Error: {0}"), m_loader.Error);
                    this.BackColor = Color.Red;
                    this.ForeColor = Color.Yellow;
                    return;
                }
                this.Text = Resources.DesignerSettings.GetString("BoundFields", "Bound");
                this.BackColor = Color.Empty;
                this.ForeColor = Color.Empty;
                this.Nodes.Clear();
                if (m_loader.Fields != null)
                {
                    int count = m_loader.Fields.Count;
                    for (int i = 0; i < count; i++)
                    {
                        // A non-string entry gives a null name and therefore a ColumnNode with no
                        // text.
                        string fieldName = m_loader.Fields[i] as string;
                        this.Nodes.Add(new ColumnNode(fieldName));
                    }
                }
                if (m_loader.XmlTree != null)
                {
                    ExplorerNode xmlDocRoot = new DocumentNode();
                    this.Nodes.Add(xmlDocRoot);
                    int cnt = m_loader.XmlTree.FlatItemCount;
                    // Maps each item's field name to its tree node, so an item whose parent's node
                    // was already added goes under that node; an item whose parent is missing or
                    // not yet seen goes under the document root. Parents must appear earlier in
                    // the flat order to get nesting.
                    System.Collections.Hashtable lookup = new System.Collections.Hashtable();
                    TreeNode node;
                    for (int i = 0; i < cnt; i++)
                    {
                        XmlTreeBuilder.XmlFieldItem item = m_loader.XmlTree.GetFlatItem(i);
                        string parentItem;
                        if (item.Parent != null)
                            parentItem = item.Parent.GetFieldName();
                        else
                            parentItem = null;
                        TreeNode parentNode;
                        if (parentItem != null && lookup.Contains(parentItem))
                            parentNode = lookup[parentItem] as TreeNode;
                        else
                            parentNode = xmlDocRoot;

                        // Node kind by item flags: children and attribute gives XmlLeafGroupNode
                        // (image 6); children without attribute gives XmlLeafNode (5); no children
                        // and CDATA gives XmlGroupNode (7); no children and attribute gives
                        // XmlListNode (8); anything else gives XmlFieldNode (4).
                        if (item.HasChildNodes)
                        {
                            if (item.IsAttribute)
                            {
                                node = new XmlLeafGroupNode(m_loader.XmlTree, item);
                            }
                            else
                            {
                                node = new XmlLeafNode(m_loader.XmlTree, item);
                            }
                        }
                        else if (item.IsCData)
                        {
                            node = new XmlGroupNode(m_loader.XmlTree, item);
                        }
                        else if (item.IsAttribute)
                        {
                            node = new XmlListNode(m_loader.XmlTree, item);
                        }
                        else
                        {
                            node = new XmlFieldNode(m_loader.XmlTree, item);
                        }
                        // A repeated field name overwrites the entry, so later children attach to
                        // the most recently added node with that name.
                        lookup[item.GetFieldName()] = node;
                        parentNode.Nodes.Add(node);
                    }
                    xmlDocRoot.Expand();
                }
            }
            finally
            {
                if (this.TreeView != null)
                    this.TreeView.EndUpdate();
            }
        }

        /// <summary>
        /// Rebuilds the children whenever the report's data source is replaced.
        /// </summary>
        private void OnDataSourceChanged(object sender, EventArgs e)
        {
        	this.Fill();
        }
    }
    #endregion

    #region class DocumentNode
    /// <summary>
    /// Root under which the XML field hierarchy is placed, drawn with image 3.
    /// </summary>
    internal class DocumentNode : ExplorerNode
    {
        public DocumentNode()
        {
            this.Text = Resources.DesignerSettings.GetString("ReportExplorerXmlDocument", "Document");
            this.SelectedImageIndex = this.ImageIndex = 3;
        }
    }
    #endregion

    #region class XmlFieldNode
    /// <summary>
    /// Node for one XML field item, drawn with image 4; it keeps the tree builder and item so
    /// ItemKey can be computed on demand.
    /// </summary>
    internal class XmlFieldNode : ExplorerNode
    {
        protected XmlTreeBuilder treeBuilder;
        protected XmlTreeBuilder.XmlFieldItem fieldItem;
        
        public XmlFieldNode(XmlTreeBuilder xmlTreeBuilder, XmlTreeBuilder.XmlFieldItem fieldItem)
        {
            this.treeBuilder = xmlTreeBuilder;
            this.fieldItem = fieldItem;
            this.Text = fieldItem.FieldName;
            this.SelectedImageIndex = this.ImageIndex = 4;
        }

        /// <summary>
        /// The builder's field name for the item, which can differ from the item's FieldName shown
        /// as Text.
        /// </summary>
        public string ItemKey
        {
            get
            {
                return treeBuilder.GetFieldName(fieldItem);
            }
        }

    }
    #endregion

    #region class XmlGroupNode
    /// <summary>
    /// Same as XmlFieldNode but drawn with image 7; OnReportReady uses it for CDATA items without
    /// children.
    /// </summary>
    internal class XmlGroupNode : XmlFieldNode
    {
        
        public XmlGroupNode(XmlTreeBuilder xmlTreeBuilder, XmlTreeBuilder.XmlFieldItem fieldItem)
            : base(xmlTreeBuilder, fieldItem)
        {
            this.Text = fieldItem.FieldName;
            this.SelectedImageIndex = this.ImageIndex = 7;
        }
    }
    #endregion

    #region class XmlListNode
    /// <summary>
    /// Same as XmlFieldNode but drawn with image 8; OnReportReady uses it for attribute items
    /// without children.
    /// </summary>
    internal class XmlListNode : XmlFieldNode
    {
        
        public XmlListNode(XmlTreeBuilder xmlTreeBuilder, XmlTreeBuilder.XmlFieldItem fieldItem)
            : base(xmlTreeBuilder, fieldItem)
        {
            this.Text = fieldItem.FieldName;
            this.SelectedImageIndex = this.ImageIndex = 8;
        }
    }
    #endregion

    #region class XmlLeafNode
    /// <summary>
    /// Duplicates XmlFieldNode's fields and ItemKey but derives directly from ExplorerNode, so a
    /// type test for XmlFieldNode does not match it; drawn with image 5.
    /// </summary>
    internal class XmlLeafNode : ExplorerNode
    {
        protected XmlTreeBuilder treeBuilder;
        protected XmlTreeBuilder.XmlFieldItem fieldItem;
        
        public XmlLeafNode(XmlTreeBuilder xmlTreeBuilder, XmlTreeBuilder.XmlFieldItem fieldItem)
        {
            this.treeBuilder = xmlTreeBuilder;
            this.fieldItem = fieldItem;
            this.Text = fieldItem.FieldName;
            this.SelectedImageIndex = this.ImageIndex = 5;
        }

        public string ItemKey
        {
            get
            {
                return treeBuilder.GetFieldName(fieldItem);
            }
        }
    }
    #endregion

    #region class XmlLeafGroupNode
    /// <summary>
    /// Same as XmlLeafNode but drawn with image 6; OnReportReady uses it for attribute items that
    /// have children.
    /// </summary>
    internal class XmlLeafGroupNode : XmlLeafNode
    {
        
        public XmlLeafGroupNode(XmlTreeBuilder xmlTreeBuilder, XmlTreeBuilder.XmlFieldItem fieldItem) : base(xmlTreeBuilder, fieldItem)
        {
            this.Text = fieldItem.FieldName;
            this.SelectedImageIndex = this.ImageIndex = 6;
        }
    }
    #endregion

    #region class ColumnNode
    /// <summary>
    /// Plain field-name node drawn with image 10; it holds only the name as text.
    /// </summary>
    internal class ColumnNode : ExplorerNode
    {

        public ColumnNode(string name)
        {
            this.Text = name;
            this.ImageIndex = this.SelectedImageIndex = 10;
        }
    }
    #endregion

    #region class CalculatedFieldsNode
    /// <summary>
    /// Group node for the report's calculated fields, drawn with image 12. The Cleared, Loaded and
    /// Modified events of the collection refill it on the tree's thread, and the Add command
    /// creates a new field through the designer host.
    /// </summary>
    internal class CalculatedFieldsNode : ExplorerNode
    {
        /// <summary>
        /// m_notify, m_host and m_undoer are filled together by LayoutService on first use.
        /// </summary>
        private IReportDesigner m_notify;
        private IDesignerHost m_host;
        private UndoManager m_undoer;
        private FieldCollection m_fields;

        public CalculatedFieldsNode(FieldCollection fields)
        {
            this.Text = Resources.DesignerSettings.GetString("CalculatedFields", "Calculated");
            this.ImageIndex = this.SelectedImageIndex = 12;
            // With a null collection no events are hooked, Fill returns at once and Fields returns
            // null.
            if (fields == null)
                return;
            m_fields = fields;
            if (m_fields != null)
            {
                m_fields.Cleared += new EventHandler(OnFieldsChanged);
                m_fields.Loaded += new EventHandler(OnFieldsChanged);
                m_fields.Modified += new EventHandler(OnFieldsChanged);
            }
        }
        
        /// <summary>
        /// Unhooks the three collection events; removing a handler that is not attached has no
        /// effect, so repeated calls do no harm.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && m_fields != null)
            {
                m_fields.Cleared -= new EventHandler(OnFieldsChanged);
                m_fields.Loaded -= new EventHandler(OnFieldsChanged);
                m_fields.Modified -= new EventHandler(OnFieldsChanged);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// On first use resolves the designer host from the report's site, then the IReportDesigner
        /// and UndoManager services, caching all three. Code that reads m_host or m_undoer must
        /// read this property first. When IReportDesigner is missing the lookup repeats on each
        /// access.
        /// </summary>
        internal IReportDesigner LayoutService
        {
            get
            {
                if (m_notify == null)
                {
                    IComponent component = this.ExplorerTreeView.Report;
                    if (component == null)
                        return null;
                    m_host = component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
                    if (m_host == null)
                        return null;
                    m_notify = m_host.GetService(typeof(IReportDesigner)) as IReportDesigner;
                    m_undoer = m_host.GetService(typeof(UndoManager)) as UndoManager;
                }
                return m_notify;
            }
        }
        
        public FieldCollection Fields
        {
            get { return m_fields; }
        }

        private ExplorerTreeView ExplorerTreeView
        {
            get
            {
                return this.TreeView as ExplorerTreeView;
            }
        }
        /// <summary>
        /// Syncs children to the collection without rebuilding: nodes whose field has left the
        /// collection are removed, then a node is appended for each field that has none. Existing
        /// nodes keep their places. Example: nodes [A, B] with fields [B, C] become [B, C], with A
        /// removed and C appended. An empty collection clears all children.
        /// </summary>
        public override void Fill()
        {
            try
            {
                if (this.TreeView == null)
                    return;
                if (m_fields == null)
                    return;
                this.TreeView.BeginUpdate();
                int fieldsCount = m_fields.Count;
                if (fieldsCount == 0)
                {
                    this.Nodes.Clear();
                    return;
                }

                CalculatedFieldNode node;
                int nodesCount = this.Nodes.Count;
                // Walking backwards keeps RemoveAt from shifting indexes not yet visited.
                for (int ndx = nodesCount - 1; ndx > -1; ndx--)
                {
                    node = this.Nodes[ndx] as CalculatedFieldNode;
                    if (node != null && !m_fields.Contains(node.Field))
                    {
                        this.Nodes.RemoveAt(ndx);
                    }
                }

                bool bFound;
                Field fld;
                for (int ndx = 0; ndx < fieldsCount; ndx++)
                {
                    bFound = false;
                    fld = m_fields[ndx];

                    nodesCount = this.Nodes.Count;
                    // Nodes are matched to fields by reference, not by name.
                    for (int ndx1 = nodesCount - 1; ndx1 > -1; ndx1--)
                    {
                        node = this.Nodes[ndx1] as CalculatedFieldNode;
                        if (node.Field == fld)
                        {
                            bFound = true;
                            break;
                        }
                    }

                    if (!bFound)
                        this.Nodes.Add(new CalculatedFieldNode(fld));
                }
            }
            finally
            {
                if (this.TreeView != null)
                    this.TreeView.EndUpdate();
            }
        }

        /// <summary>
        /// For Add, the CalculatedFields change is bracketed by change notifications inside a
        /// transaction, the host creates the new Field component, and it is added to the
        /// collection. After the commit, an undo command describing the field is registered, the
        /// tree is flagged for rebuild, and the first child whose text equals the new field's name
        /// is selected.
        /// </summary>
        public override void OnCommand(NodeCommand command)
        {
            switch (command)
            {
                case NodeCommand.Add:
                    {
                        IComponent component = this.ExplorerTreeView.Report;
                        IDesignerHost host = component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
                        DesignerTransaction transaction = host.CreateTransaction(Resources.DesignerSettings.GetString("AddFields", "Add Calculated Field"));

                        try
                        {
                            IComponentChangeService changeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                            PropertyDescriptor prop = TypeDescriptor.GetProperties(component)["CalculatedFields"];
                            changeService.OnComponentChanging(component, prop);
                            // CreateComponent sites the new field in the designer container, which
                            // gives it its name.
                            DataDynamics.ActiveReports.Field field = host.CreateComponent(typeof(DataDynamics.ActiveReports.Field)) as DataDynamics.ActiveReports.Field;
                            m_fields.Add(field);
                            changeService.OnComponentChanged(component, prop, null, null);
                            transaction.Commit();
                            
                            // This property also fills m_host and m_undoer, which the undo action
                            // below uses.
                            IReportDesigner notify = this.LayoutService;
                            if (notify != null)
                            {
                                // The new field is described by its collection index, name and
                                // type, and recorded as a DeleteFieldAction.
                                SourceDefinition newValue = new SourceDefinition();
                                newValue.Index = this.Fields.IndexOf(field);
                                newValue.Label = field.Name;
                                newValue.ContentType = field.GetType();
                                DeleteFieldAction change = new DeleteFieldAction(m_host, m_undoer, this.ExplorerTreeView.Report, newValue);
                                m_undoer.AddUndoCommand(change);
                            }

                            this.ExplorerTreeView.Rebuild = true;

                            foreach (TreeNode node in this.Nodes)
                            {
                                // CompareTo is culture-sensitive; if no child matches, the
                                // selection is left unchanged.
                                if (node.Text.CompareTo(field.Name) == 0)
                                {
                                    this.ExplorerTreeView.SelectedNode = node;
                                    break;
                                }
                            }

                        }
                        finally
                        {
                            if (transaction != null)
                                transaction.Dispose();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Collection events can arrive on any thread, so Fill is run through Invoke on the tree's
        /// thread. Nothing happens while the tree is missing or its handle is not created.
        /// </summary>
        private void OnFieldsChanged(object sender, EventArgs e)
        {
            if (this.TreeView == null)
                return;
            if (!this.TreeView.IsHandleCreated)
                return;
            // CreateDelegate binds FillDelegate to this instance's Fill method by name.
            FillDelegate del = (FillDelegate)Delegate.CreateDelegate(typeof(FillDelegate), this, "Fill");
            this.TreeView.Invoke(del, null);
        }


        internal delegate void FillDelegate();

    }
    #endregion

    #region class CalculatedFieldNode
    /// <summary>
    /// Node for one calculated field, drawn with image 10 and labelled with the field's name; it
    /// handles only the Delete command.
    /// </summary>
    internal class CalculatedFieldNode : ExplorerNode
    {
        private IReportDesigner m_notify;
        private IDesignerHost m_host;
        private UndoManager m_undoer;
        private DataDynamics.ActiveReports.Field m_field;

        /// <summary>
        /// Same lazy lookup as CalculatedFieldsNode.LayoutService, filling m_host and m_undoer as a
        /// side effect.
        /// </summary>
        internal IReportDesigner LayoutService
        {
            get
            {
                if (m_notify == null)
                {
                    IComponent component = this.ExplorerTreeView.Report;
                    if (component == null)
                        return null;
                    m_host = component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
                    if (m_host == null)
                        return null;
                    m_notify = m_host.GetService(typeof(IReportDesigner)) as IReportDesigner;
                    m_undoer = m_host.GetService(typeof(UndoManager)) as UndoManager;
                }
                return m_notify;
            }
        }

        private ExplorerTreeView ExplorerTreeView
        {
            get
            {
                return this.TreeView as ExplorerTreeView;
            }
        }

        public CalculatedFieldNode(DataDynamics.ActiveReports.Field field)
        {
            m_field = field;
            this.Text = field.Name;
            this.ImageIndex = this.SelectedImageIndex = 10;
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_field = null;
            }
            base.Dispose(disposing);
        }

        public DataDynamics.ActiveReports.Field Field
        {
            get { return m_field; }
        }

        /// <summary>
        /// For Delete, after confirmation, registers an AddFieldAction describing the field, then
        /// removes and destroys the field inside a designer transaction and flags the tree for
        /// rebuild. The parent must be a CalculatedFieldsNode, since its Fields collection is used
        /// for the index and the removal.
        /// </summary>
        public override void OnCommand(NodeCommand command)
        {
            switch (command)
            {
                case NodeCommand.Delete:

                    ExplorerNode.DeletePromptDialog.Message = string.Format(Resources.DesignerSettings.GetString("ReportExplorerDeleteField", "Do you want to delete {0}?"), m_field.Name);
                    if (!DeletePrompt.Prompt || DialogResult.Yes == ExplorerNode.DeletePromptDialog.ShowDialog(this.TreeView))
                    {
                        CalculatedFieldsNode parent = this.Parent as CalculatedFieldsNode;
                        ExplorerTreeView tree = this.ExplorerTreeView;
                        
                        IReportDesigner notify = this.LayoutService;
                        if (notify != null)
                        {
                            SourceDefinition newValue = new SourceDefinition();
                            // The index is read before Remove, because afterwards IndexOf could no
                            // longer find the field.
                            newValue.Index = parent.Fields.IndexOf(m_field);
                            newValue.Label = m_field.Name;
                            newValue.ContentType = m_field.GetType();
                            AddFieldAction change = new AddFieldAction(m_host, m_undoer, this.ExplorerTreeView.Report, newValue);
                            m_undoer.AddUndoCommand(change);
                        }
                        
                        IComponent component = tree.Report;
                        IDesignerHost host = component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
                        DesignerTransaction transaction = host.CreateTransaction(Resources.DesignerSettings.GetString("DeleteFields", "Delete Calculated Fields"));
                        try
                        {
                            IComponentChangeService changeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                            PropertyDescriptor prop = TypeDescriptor.GetProperties(component)["CalculatedFields"];
                            changeService.OnComponentChanging(component, prop);
                            parent.Fields.Remove(m_field);
                            host.DestroyComponent(m_field);
                            changeService.OnComponentChanged(component, prop, null, null);
                            transaction.Commit();
                        }
                        finally
                        {
                            if (transaction != null)
                                transaction.Dispose();
                        }
                        // Rebuild is set after the transaction is disposed, whether or not it was
                        // committed.
                        tree.Rebuild = true;
                    }
                    break;
                default:
                    break;
            }
        }

    }
    #endregion

}
