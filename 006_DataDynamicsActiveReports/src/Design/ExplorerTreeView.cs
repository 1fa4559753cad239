/*
 * Tree view that mirrors an ActiveReport3 in the designer. Setting Report subscribes to the rename
 * and change notifications from the report's site, then RebuildTree creates the root nodes that
 * the parent ReportExplorer's visibility flags allow and lets each one fill itself. Mouse,
 * keyboard and context-menu input becomes NodeCommand calls on nodes, and selecting a node pushes
 * the matching component into the designer's selection service. The node recorded on mouse down,
 * selectedNodeTemp, is shared by the right-click menu, the double-click handler and the selection
 * step in WndProc. Renames update node text in place and, like edits to a few Field and Parameter
 * properties, mark the report dirty.
 */
namespace DataDynamics.ActiveReports.Design
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Resources;
	using System.Windows.Forms;
	using Microsoft.Win32;

	internal partial class ExplorerTreeView : TreeView, IDisposable
	{
		#region Construction
		public ExplorerTreeView()
		{
		    // Item order is fixed: OnMouseUp shows or hides items by index, with 0 = Add, 1 =
		    // Delete and 2 = Show. Reordering them here changes which commands each node type
		    // offers.
		    MenuItem[] items = new MenuItem[]{
		            new MenuItem(Resources.DesignerSettings.GetString("ExplorerTreeViewAdd", "Add"), new EventHandler(OnMenuAdd)),
		            new MenuItem(Resources.DesignerSettings.GetString("ExplorerTreeViewDelete", "Delete"), new EventHandler(OnMenuDelete)),
		            new MenuItem(Resources.DesignerSettings.GetString("ExplorerTreeViewShow", "Show"), new EventHandler(OnMenuShow)),
                 };
			contextMenu = new ContextMenu(items);
		}
		public ArrayList Entries
		{
			get
			{
				return tempSelectedNodes;
			}
			set
			{
				// The previous list is cleared before it is replaced, so anyone still holding the
				// old list sees it emptied.
				if(tempSelectedNodes != null)
					tempSelectedNodes.Clear();
				tempSelectedNodes = value;
			}
		}
		public void Dispose()
		{
			Dispose(true);
		}

		protected override void Dispose(bool disposing)
		{
			// The disposed flag makes repeated calls run only base.Dispose. Event handlers are
			// removed first so the change service no longer calls into this control after
			// teardown.
			if (disposing && !disposed)
			{
				if (changeService!=null)
				{
					changeService.ComponentRename-=new	ComponentRenameEventHandler(OnComponentRename);
					changeService.ComponentChanged-= new ComponentChangedEventHandler(OnComponentChanged);
				}
				if (contextMenu!=null)
				{
					contextMenu.Dispose();
					contextMenu = null;
				}
				if (selectedNodeTemp!=null)
				{
					selectedNodeTemp.Dispose();
					selectedNodeTemp = null;
				}
				DisposeNodes(this.Nodes);
				disposed = true;
			}
			base.Dispose (disposing);
		}

		~ExplorerTreeView()
		{
			Dispose(false);
			GC.SuppressFinalize(this);
		}
		#endregion
		#region Consts & Fields

		/// <summary>
		/// OnItemDrag stores the dragged names under this data format; a drop target has to ask for
		/// the same string to read them.
		/// </summary>
		internal const string	DragDataFormat = "{5CED4213-77BB-42ec-8358-0482CEDDA50B}";

		private IComponentChangeService			changeService;
		private ISelectionService				selectionService;
		private	ContextMenu						contextMenu;
		private	ArrayList						tempSelectedNodes;
		/// <summary>
		/// Set by the Up and Down keys so that the next AfterSelect pushes the keyboard selection
		/// into the designer.
		/// </summary>
		private	bool							selectedNodeChanged;
		private ExplorerNode					selectedNodeTemp = null;
		private ActiveReport3 					report = null;	
		private IReportDesigner					reportDesigner = null;
		/// <summary>
		/// Set by OnMouseDown and consumed by the next WndProc call, which applies the clicked node
		/// as the selection.
		/// </summary>
		private bool							disposedMouseDown = false;
		private bool							disposed = false;
		#endregion

		#region props
		public ActiveReport3 Report
		{
			get{ return report; }
			set
			{
				// Handlers are detached from the old report's change service before the new one is
				// attached, so at most one service calls into this view. Removing a freshly
				// created delegate works because delegates compare by target and method.
				if(changeService != null)
				{
					changeService.ComponentRename-=new	ComponentRenameEventHandler(OnComponentRename);
					changeService.ComponentChanged-= new 	ComponentChangedEventHandler(OnComponentChanged);
					changeService = null;
					selectionService = null;
				}
				report = value;

				if(report != null)
				{
					
					IComponent	c = report as IComponent;

					// Without a site the tree is still built, but renames are not tracked and
					// selectionService stays null.
					if(c != null && c.Site != null)
					{
						selectionService	= (ISelectionService)c.Site.GetService(typeof(ISelectionService));
						changeService	= (IComponentChangeService)c.Site.GetService(typeof(IComponentChangeService));
						if(changeService != null)
						{
							changeService.ComponentRename+=new	ComponentRenameEventHandler(OnComponentRename);
							changeService.ComponentChanged+= new 	ComponentChangedEventHandler(OnComponentChanged);
						}
					}
					RebuildTree();
				}
				else
				{
					this.Nodes.Clear();
				}			
			}
		}

		/// <summary>
		/// Reads and writes the report's dirty flag directly, so Report must be set first.
		/// </summary>
		public bool IsReportDirty
		{
			get{ return report.IsDirty; }
			set{ report.IsDirty= value; }
		}
		#endregion
		#region methods

		/// <summary>
		/// Each node's children are disposed before the node itself; nodes that are not IDisposable
		/// are only walked.
		/// </summary>
		private void DisposeNodes(TreeNodeCollection nodes)
		{	

			TreeNode	current;
			for(int i=0,cnt=nodes.Count;i<cnt;i++)
			{
				current = nodes[i];
				
				if(current.Nodes!=null && current.Nodes.Count!=0)
				{
					DisposeNodes(current.Nodes);
				}
				if(current is IDisposable)
				{
					((IDisposable)current).Dispose();
					current = null;
				}
			}
		}

		internal void RebuildTree()
		{
			// The old nodes are disposed and removed between BeginUpdate and EndUpdate, so the
			// control redraws once. With no report, the tree is left empty.
			this.BeginUpdate();
				
			DisposeNodes(this.Nodes);
			this.Nodes.Clear();
			
			if(report==null)
			{
				this.EndUpdate();
				return;
			}
			// Parent is expected to be the hosting ReportExplorer. Its flags decide which roots
			// appear, and the roots are added in the order contents, fields, parameters, settings.
			ReportExplorer explorer = this.Parent as ReportExplorer;

			if(explorer.ContentsVisible)
			{
                ReportNode contents = new ReportNode(report);
                this.Nodes.Add(contents);
				contents.Fill();		
			}
			if(explorer.FieldsVisible)
			{
                FieldsNode	fieldsRoot = new FieldsNode(report);
                this.Nodes.Add(fieldsRoot);
				fieldsRoot.Fill();
			}
			if(explorer.ParametersVisible)
			{
				ParametersNode parametersRoot = new ParametersNode(report.Parameters);
                this.Nodes.Add(parametersRoot);
				parametersRoot.Fill();
			}
			if(explorer.ReportSettingsVisible)
			{
                ReportSettingsNode reportSettingsRootNode = new ReportSettingsNode();
                this.Nodes.Add(reportSettingsRootNode);
			}
			this.EndUpdate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			
			// The node under the cursor is captured for any button, so a right-click also picks
			// the node that the context menu and the later selection apply to. It is null when the
			// click lands on empty space.
			selectedNodeTemp = this.GetNodeAt(e.X,e.Y) as ExplorerNode; // For the context Menu
			disposedMouseDown = true;

		}

		protected override void WndProc(ref Message m)
		{
			// The base message handling runs first, so the click has been processed before the
			// recorded node becomes SelectedNode and is pushed to the designer. A click on empty
			// space sets SelectedNode to null, and the selection step then returns early.
			base.WndProc (ref m);
			if(disposedMouseDown)
			{
				disposedMouseDown = false;
				base.SelectedNode = (TreeNode)selectedNodeTemp;
				OnAfterSelect();
			}
		}

		protected  override void DestroyHandle()
		{
            this.Nodes.Clear();
			base.DestroyHandle ();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			switch(e.Button)
			{
				// Only a right-click over one of the listed node types opens the menu; any other
				// node, or empty space, shows nothing. For example, a ParameterNode whose
				// parameter was created by the query offers no Delete even when ModifyParameters
				// is true.
				case MouseButtons.Right:
					if(selectedNodeTemp is ControlNode) 
					{
						((MenuItem)this.contextMenu.MenuItems[0]).Visible = false;
						((MenuItem)this.contextMenu.MenuItems[1]).Visible = true;
						((MenuItem)this.contextMenu.MenuItems[2]).Visible = false;
						contextMenu.Show(this,new Point(e.X,e.Y));
					}
					else if(selectedNodeTemp is CalculatedFieldsNode) 
					{
						((MenuItem)this.contextMenu.MenuItems[0]).Visible = true;
						((MenuItem)this.contextMenu.MenuItems[1]).Visible = false;
						((MenuItem)this.contextMenu.MenuItems[2]).Visible = false;
						contextMenu.Show(this,new Point(e.X,e.Y));
					}
					else if(selectedNodeTemp is CalculatedFieldNode) 
					{
						((MenuItem)this.contextMenu.MenuItems[0]).Visible = false;
						((MenuItem)this.contextMenu.MenuItems[1]).Visible = true;
						((MenuItem)this.contextMenu.MenuItems[2]).Visible = false;
						contextMenu.Show(this,new Point(e.X,e.Y));
					}
					else if(selectedNodeTemp is ParametersNode)
					{
						// ModifyParameters is read at click time, so a change takes effect on the
						// next right-click without a rebuild.
						ReportExplorer explorer =  this.Parent as ReportExplorer;
						((MenuItem)this.contextMenu.MenuItems[0]).Visible = explorer.ModifyParameters;
						((MenuItem)this.contextMenu.MenuItems[1]).Visible = false;
						((MenuItem)this.contextMenu.MenuItems[2]).Visible = false;
						contextMenu.Show(this,new Point(e.X,e.Y));
					}
					else if(selectedNodeTemp is ParameterNode)
					{
						ParameterNode node = selectedNodeTemp as ParameterNode;
						ReportExplorer explorer =  this.Parent as ReportExplorer;
						((MenuItem)this.contextMenu.MenuItems[0]).Visible = false;
						((MenuItem)this.contextMenu.MenuItems[1]).Visible =  (explorer.ModifyParameters && !node.Parameter.QueryCreated);
						((MenuItem)this.contextMenu.MenuItems[2]).Visible = false;
						contextMenu.Show(this,new Point(e.X,e.Y));
					}
					else if(selectedNodeTemp is ReportSettingsNode)
					{
						((MenuItem)this.contextMenu.MenuItems[0]).Visible = false;
						((MenuItem)this.contextMenu.MenuItems[1]).Visible = false;
						((MenuItem)this.contextMenu.MenuItems[2]).Visible = true;
						contextMenu.Show(this,new Point(e.X,e.Y));
					}
					break;
				default :
					break;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{

			base.OnKeyDown (e);
			
			// Keys act on SelectedNode, not on the node recorded at mouse down; nodes that are not
			// explorer nodes ignore them.
			ExplorerNode	node = this.SelectedNode as ExplorerNode;
			if(node==null)
				return;
			switch(e.KeyCode)
			{
				case Keys.Delete :
					((ExplorerNode)node).OnCommand(ExplorerNode.NodeCommand.Delete);
					break;
				case Keys.Insert :
					((ExplorerNode)node).OnCommand(ExplorerNode.NodeCommand.Add);
					break;
				case Keys.Enter :
					((ExplorerNode)node).OnCommand(ExplorerNode.NodeCommand.Show);
					break;
				// Arrow keys only flag the change; the AfterSelect that follows does the designer
				// update.
				case Keys.Up:
				case Keys.Down:
					selectedNodeChanged = true;
					break;
				default :
					break;
			}
		}

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			base.OnItemDrag (e);
			// Each branch starts a copy drag of a one-element ArrayList of strings in
			// DragDataFormat. Columns and calculated fields send their text. Parameters send their
			// text with a prefix, so a node shown as Year sends param:Year. XML nodes send ItemKey
			// and start no drag when it is null.
			if (e.Item is ColumnNode)
			{
                ColumnNode nodeSelected = e.Item as ColumnNode;
                ArrayList selectedItems = new ArrayList();
                selectedItems.Add(nodeSelected.Text);
                DataObject d=new DataObject();
                d.SetData(DragDataFormat, selectedItems);

                this.DoDragDrop(d, DragDropEffects.Copy);
			}
			else if (e.Item is CalculatedFieldNode)
			{
                CalculatedFieldNode nodeSelected = e.Item as CalculatedFieldNode;
                ArrayList selectedItems = new ArrayList();
                selectedItems.Add(nodeSelected.Text);
                DataObject d=new DataObject();
                d.SetData(DragDataFormat, selectedItems);

                this.DoDragDrop(d, DragDropEffects.Copy);
			}
			else if (e.Item is ParameterNode)
			{
                ParameterNode nodeSelected = e.Item as ParameterNode;
                ArrayList selectedItems = new ArrayList();
                selectedItems.Add(string.Format("param:{0}",nodeSelected.Text));
                DataObject d=new DataObject();
                d.SetData(DragDataFormat, selectedItems);

                this.DoDragDrop(d, DragDropEffects.Copy);
			}
			else if(e.Item is XmlFieldNode) 
			{
                XmlFieldNode	nodeSelected = e.Item as XmlFieldNode;
				string			name = nodeSelected.ItemKey;
				
				if(name == null)
					return;
				ArrayList selectedItems = new ArrayList();
				DataObject d=new DataObject();
				selectedItems.Add(name);
				d.SetData(DragDataFormat,selectedItems);
				this.DoDragDrop(d,DragDropEffects.Copy);			
			}
			else if(e.Item is XmlLeafNode) 
			{
				XmlLeafNode ufieldsNode = e.Item as XmlLeafNode;
				
				string	name = ufieldsNode.ItemKey;

				if(name == null)
					return;

				ArrayList selectedItems = new ArrayList();
				DataObject d=new DataObject();
				
				selectedItems.Add(name);
				d.SetData(DragDataFormat,selectedItems);
				this.DoDragDrop(d,DragDropEffects.Copy);
			}
		}
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick (e);
			// Uses the node from the last mouse down, so double-clicking empty space does nothing.
			if(selectedNodeTemp != null)
				selectedNodeTemp.OnCommand(ExplorerNode.NodeCommand.Show);
		}

		/// <summary>
		/// The menu handlers act on the node recorded at mouse down. OnMouseUp shows the menu only
		/// when that node matched a type, so the node is set when an item is clicked.
		/// </summary>
		private void OnMenuAdd(object sender,EventArgs e)
		{					
			selectedNodeTemp.OnCommand(ExplorerNode.NodeCommand.Add);			
		}

		private void OnMenuDelete(object sender,EventArgs e)
		{
			selectedNodeTemp.OnCommand(ExplorerNode.NodeCommand.Delete);		
		}

		private void OnMenuShow(object sender,EventArgs e)
		{
			selectedNodeTemp.OnCommand(ExplorerNode.NodeCommand.Show);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
		}

		/// <summary>
		/// Finds the root for the renamed component's kind and renames the first child whose text
		/// equals the old name. The report is marked dirty even when no node matched, and the
		/// method returns early when that root is not shown.
		/// </summary>
		private void OnComponentRename(object sender, ComponentRenameEventArgs e)
		{
			int		index=0;
			TreeNode	nodeValue;
			if(e.Component is Parameter)
			{
				index = GetRootNodeOfType(NodeSection.Parameters);
				if(index == -1)
				{
					return;
				}

				nodeValue = this.Nodes[index];
				if(nodeValue == null)
				{
					return;
				}
				foreach(TreeNode node in nodeValue.Nodes)
				{
					if(node.Text.CompareTo(e.OldName)==0)
					{
						node.Text = e.NewName;
						break;
					}
				}
				report.IsDirty = true;
			}			
			else if(e.Component is Field)
			{
				index = GetRootNodeOfType(NodeSection.Fields);
				if(index == -1)
				{
					return;
				}

				nodeValue = this.Nodes[index];
				if(nodeValue == null)
				{
					return;
				}

				// Field nodes are looked for under the second child of the Fields root, not
				// directly under it.
				nodeValue = nodeValue.Nodes[1];

				if(nodeValue == null)
				{
					return;
				}

				foreach(TreeNode node in nodeValue.Nodes)
				{
					if(node.Text.CompareTo(e.OldName)==0)
					{
						node.Text = e.NewName;
						break;
					}
				}
				report.IsDirty = true;
			}
			else if(e.Component is ARControl)
			{
				bool found = false;
				index = GetRootNodeOfType(NodeSection.Contents);
				if(index == -1)
				{
					return;
				}

				nodeValue = this.Nodes[index];
				if(nodeValue == null)
				{
					return;
				}
				
				// Controls sit two levels down, under their section node; the found flag stops
				// both loops after the first match.
				foreach(TreeNode node in nodeValue.Nodes)
				{
					foreach(TreeNode node1 in node.Nodes)
					{
						if(node1.Text.CompareTo(e.OldName)==0)
						{
							node1.Text = e.NewName;
							found=true;
							break;
						}
					}
					if(found)
						break;
				}
				report.IsDirty = true;
			}
			else if(e.Component is Section)
			{
				index = GetRootNodeOfType(NodeSection.Contents);
				if(index == -1)
				{
					return;
				}

				nodeValue = this.Nodes[index];
				if( nodeValue == null)
				{
					return;
				}
				
				foreach(TreeNode node in nodeValue.Nodes)
				{
					if(node.Text.CompareTo(e.OldName)==0)
					{
						node.Text = e.NewName;
						break;
					}
				}
				report.IsDirty = true;
			}
		}

		private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			// A null Member means the whole component changed, and that case is ignored. Only the
			// listed property names set the dirty flag: for example, changing Prompt dirties the
			// report for a Parameter but not for a Field.
			if(e.Member == null)
				return;

			switch(e.Member.Name)
			{
				case "DefaultValue" : 
				case "Formula" :
				case "FieldType" :
					if(e.Component is Field || e.Component is Parameter)
						report.IsDirty=true;
					break;
				case "Type" :
				case "Prompt" :
					if(e.Component is Parameter)
						report.IsDirty = true;					
					break;
				default :
					break;
			}	
		}
		internal IReportDesigner Toolbars
		{
			get
			{
                // Looked up lazily from the report's site and cached. While there is no report or
                // site, it returns null and tries again on the next call.
                if(this.reportDesigner==null)
				{
					if(report==null)
						return null;
					IComponent c = report as IComponent;
					if (c==null || c.Site==null)
						return null;
					this.reportDesigner = c.Site.GetService(typeof(IReportDesigner)) as IReportDesigner;	
				}
				return this.reportDesigner;
			}
		}
		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect (e);
			// Plain AfterSelect events are ignored unless a key press flagged them. Mouse
			// selections are pushed from WndProc instead, so each change reaches the designer
			// once.
			if(!selectedNodeChanged)
				return;
			OnAfterSelect();
			selectedNodeChanged = false;
		}

		private void OnAfterSelect()
		{
			if(report==null)
				return;
			if(this.SelectedNode==null)
				return;
			// Maps the node type to the component to select and replaces the designer selection;
			// any other node selects the report itself. Exceptions from the selection or toolbar
			// services are swallowed and not reported.
			try
			{
				if(this.SelectedNode is SectionNode)
				{
					selectionService.SetSelectedComponents(new object[]{((SectionNode)this.SelectedNode).Section},SelectionTypes.Replace);
				}
				else if(this.SelectedNode is ReportNode)
				{
					selectionService.SetSelectedComponents(new object[]{report},SelectionTypes.Replace);
				}
				else if(this.SelectedNode is ControlNode)
				{
					selectionService.SetSelectedComponents(new object[]{((ControlNode)this.SelectedNode).Control},SelectionTypes.Replace);
				}
				else if(this.SelectedNode is CalculatedFieldNode)
				{
					selectionService.SetSelectedComponents(new object[]{((CalculatedFieldNode)this.SelectedNode).Field},SelectionTypes.Replace);
				}
				else if(this.SelectedNode is ParameterNode)
				{
					selectionService.SetSelectedComponents(new object[]{((ParameterNode)this.SelectedNode).Parameter},SelectionTypes.Replace);
				}
				else
				{
					selectionService.SetSelectedComponents(new object[]{this.report},SelectionTypes.Replace);
				}
				// The toolbars are refreshed after each selection change so their state follows
				// the newly selected component.
				if(this.Toolbars!=null)
				{
					this.Toolbars.DirtyToolbars();
					this.Toolbars.UpdateEUDToolBars();
				}
			}
			catch (Exception) 
			{
			}
		}
		#endregion

		/// <summary>
		/// Report and Data share the values of Contents and Fields, 0 and 1.
		/// </summary>
		private enum NodeSection:int{Contents = 0,Fields = 1,Parameters = 2,Settings = 3,Report = 0,Data = 1}
	}
}
