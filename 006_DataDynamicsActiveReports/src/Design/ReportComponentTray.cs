/*
 * Shows the report's non-visual components as a Windows Forms list view inside the designer and
 * keeps that list in step with the designer host. Components enter through AddComponent or a
 * toolbox drag and drop, and leave through RemoveComponent or the change service's removal event.
 * Rename and change events update item text and record undo units. Each item's Tag holds its
 * component, which lets cut, copy, delete and mouse clicks map list items to the selection
 * service. Cut and copy put serialized components on the clipboard under a custom format that
 * paste reads back. Host services are fetched once in the constructor and cached in fields.
 */
namespace DataDynamics.ActiveReports.Design
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;
	using System.Drawing.Design;
	using System.IO;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;


	#region Override ReportComponentTray Class

	/// <summary>
	/// Tray that displays the non-visual components of the report being designed.
	/// </summary>
	[ToolboxItem(false)]
	[ProvideProperty("Location", typeof(IComponent))]
	[DesignTimeVisible(false)]
	internal class ReportComponentTray : System.Windows.Forms.ListView
	{
		/// <summary>
		/// Window message id that WndProc intercepts to open one of the tray's two context menus at
		/// the point packed into LParam.
		/// </summary>
		private const int WmContextMenu = 123;

		#region Constructors and Destructors
		/// <summary>
		/// Creates the tray for the given designer.
		/// </summary>
		/// <param name="designer"></param>
		/// <param name="serviceProvider"></param>
		public ReportComponentTray(IDesigner designer, IServiceProvider serviceProvider)
		{
			// Set before InitializeComponent so that LargeIcons and the ShowLargeIcons check state
			// start from a known value.
			canDisplayAsSetting = false;
			InitializeComponent();
			showlargeiconsMenu= null;
			AllowDrop = true;
			AutoArrange = false;
			MultiSelect =true;
			BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.BackColor = SystemColors.Control;
			View = System.Windows.Forms.View.LargeIcon;
			
			// The generic designer and the ReportDesigner cast are kept separately; myDesigner is
			// null when the designer is some other type.
			this.designer =designer;
			myDesigner = designer as ReportDesigner;
			this.serviceProvider = serviceProvider;
			designerHost = serviceProvider.GetService(typeof(IDesignerHost)) as IDesignerHost;
			menuCommandService = serviceProvider.GetService(typeof(IMenuCommandService)) as IMenuCommandService;
		
			// Registers the standard ShowLargeIcons and LineupIcons commands with the shared menu
			// command service; Dispose removes them again, so each tray should be disposed before
			// another one registers the same commands.
			showlargeiconsMenu = new MenuCommand(new System.EventHandler(OnShowlargeicons) ,	StandardCommands.ShowLargeIcons);
			showlargeiconsMenu.Enabled = true;
			showlargeiconsMenu.Checked = canDisplayAsSetting;
			showlargeiconsMenu.Visible = true;
			menuCommandService.AddCommand(showlargeiconsMenu);
			
			lineuiconsMenu = new MenuCommand(new System.EventHandler(OnLineupicons) ,StandardCommands.LineupIcons);
			lineuiconsMenu.Enabled = true;
			lineuiconsMenu.Visible = true;
			menuCommandService.AddCommand(lineuiconsMenu);
		
			selectionService = serviceProvider.GetService(typeof(ISelectionService)) as ISelectionService;
			// Subscribes a handler with an empty body; the tray pushes its selection to the
			// selection service in OnMouseDown instead.
			SelectedIndexChanged+=new EventHandler(icon_SelectedIndexChanged);
			
			// Tray colour is chosen by priority: the VsColorDesignerTray style if the UI service
			// has it, then HighlightColor, otherwise SystemColors.Info. The font always comes from
			// the DialogFont style.
			IUIService UIProvider=serviceProvider.GetService(typeof(IUIService)) as IUIService;
			if(UIProvider!=null)
			{
				Color color=SystemColors.Info;
				System.Collections.IDictionary UIStyles=UIProvider.Styles;
				if(UIStyles.Contains("VsColorDesignerTray"))
				{
					color=(Color)UIStyles["VsColorDesignerTray"];
				}
				else if(UIStyles.Contains("HighlightColor"))
				{
					color=(Color)UIStyles["HighlightColor"];
				}
				this.BackColor = color;
				this.Font = (Font)UIProvider.Styles["DialogFont"];
			}
			
		
			// subscribe to component change events
			changeService = serviceProvider.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			// Rename, removal and change events drive ChangeComponentName, item removal and undo
			// recording; Dispose detaches the same three handlers.
			if(changeService != null)
			{
				changeService.ComponentRename += new ComponentRenameEventHandler(OnComponentRename);
				changeService.ComponentRemoved+=new ComponentEventHandler(OnComponentRemoved);
				changeService.ComponentChanged+=new ComponentChangedEventHandler(OnComponentChanged);
			}
		}
		#endregion
		
	
		/// <summary>
		/// Allow mouse drag
		/// </summary>
		public override bool AllowDrop
		{
			// OLE drag and drop needs a single-threaded apartment, so on any other thread the tray
			// reports that it accepts no drops, whatever value was stored.
			get
			{
				if (System.Threading.Thread.CurrentThread.ApartmentState != System.Threading.ApartmentState.STA)
					return false;
				else
					return base.AllowDrop;
			}
			set { base.AllowDrop = value; }
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Tray shortcuts are checked before the base key handling, so a key they consume never
			// reaches the list view.
			if (ProcessKeyToolTray(keyData))
				return true;

			return base.ProcessCmdKey (ref msg, keyData);
		}


		/// <summary>
		/// Maps Delete to the global Delete command and Ctrl+Y to Redo, returning true when the key
		/// was consumed. It returns false when there is no menu command service, so the key falls
		/// through to normal processing.
		/// </summary>
		private bool ProcessKeyToolTray(Keys keyData)
		{
			if (menuCommandService == null)
				return false;
			switch (keyData) 
			{
				case Keys.Delete :
				{
					// do our delete
					menuCommandService.GlobalInvoke(StandardCommands.Delete); 
					// Delete is always reported as handled once the command has been sent, even if
					// nothing was deleted.
					return true;
				}
				case Keys.Control | Keys.Y :
				{
					// The current modifier state is checked again, so Redo fires only while
					// Control is actually held down.
					if((Control.ModifierKeys & Keys.Control) == Keys.Control)
					{
						menuCommandService.GlobalInvoke(StandardCommands.Redo); 
						return true;
					}
					break;
				}
				default :
				break;
			}
			return false;
		}
		
			
		
		/// <summary>
		/// Unsubscribe events
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// unsubscribe events
			if (disposing)
			{
				// Skipped once the control is already disposed, so a second Dispose call does not
				// detach handlers or remove commands twice.
				if (!this.IsDisposed)
				{
					SelectedIndexChanged -= new EventHandler(icon_SelectedIndexChanged);
					changeService.ComponentRename-= new ComponentRenameEventHandler(OnComponentRename);
					changeService.ComponentRemoved-=new ComponentEventHandler(OnComponentRemoved);
					changeService.ComponentChanged-=new ComponentChangedEventHandler(OnComponentChanged);
					menuCommandService.RemoveCommand(showlargeiconsMenu);
					menuCommandService.RemoveCommand(lineuiconsMenu);
				}
			}
			base.Dispose (disposing);
		}
		
		
		/// <summary>
		/// Item count in the Selection Tray
		/// </summary>
		public int ItemCount
		{
			get
			{
				return Items.Count;
			}
		}
		
		/// <summary>
		/// Sets/gets whether the components are displayed as large icons
		/// </summary>
		public bool LargeIcons
		{
			get	{ return canDisplayAsSetting;}
			set
			{
				// Only a real change updates the menu check mark and switches View between
				// LargeIcon and SmallIcon; setting the same value does nothing.
				if(canDisplayAsSetting != value)
				{
					canDisplayAsSetting = value;
					showlargeiconsMenu.Checked = LargeIcons;
					this.View = canDisplayAsSetting ? View.LargeIcon : View.SmallIcon;
					Invalidate(true);
				}
			}
		}
		
		/// <summary>
		/// Display the newly added component in the tray.
		/// </summary>
		/// <param name="component"></param>
		public virtual void AddComponent(IComponent component)
		{
			// Only components whose type carries DesignTimeVisible(true) are listed; everything
			// else is silently ignored.
			if(!CanDisplayComponent(component))
				return;
				
			// The component must already be sited, because its site name becomes the item text and
			// the key used to find duplicates.
			string strName = component.Site.Name;
			
			// An item with the same text means the component is already listed, so adding it again
			// is a no-op.
			foreach(ListViewItem item in Items)
			{
				if(item.Text.CompareTo(strName) == 0)
				{
					return;
				}
			}
			ListViewItem lvitem = new ListViewItem(strName);
			lvitem.Tag = component;
			int imageIndex = -1;

			// Get the component's toolbox bitmap 
			Type baseclass = component.GetType();
			// Icons come from the type's ToolboxBitmapAttribute. Without one, imageIndex stays -1
			// and the item shows no image.
			ToolboxBitmapAttribute toolbitattr = TypeDescriptor.GetAttributes(baseclass)[typeof(ToolboxBitmapAttribute)] 
				as ToolboxBitmapAttribute;

			// first try to see if there is one directly on this component  
			Bitmap b;
			if (toolbitattr != null)
			{
				b = toolbitattr.GetImage(baseclass, false) as Bitmap;
				if(b != null)
				{
					// Icons are scaled to 16x16 for the small list and 32x32 for the large list. A
					// missing image is replaced by a blank bitmap, so both lists always grow by
					// one together.
					if(b.Width!=16 || b.Height!=16)
						b=new Bitmap(b,new Size(16,16));
				}
				else
					b = new Bitmap(16,16);
			
				smallImageList.ImageSize = b.Size;
				smallImageList.Images.Add(b);
				b = toolbitattr.GetImage(baseclass, true) as Bitmap;
				if(b != null)
				{
					if(b.Width!=32 || b.Height!=32)
						b=new Bitmap(b,new Size(32,32));
				}
				else
					b = new Bitmap(32,32);
			
				largeImageList.ImageSize = b.Size;
				largeImageList.Images.Add(b);
				// Both image lists receive one image per call, so the index of the last large
				// image also points to the matching small image.
				imageIndex = this.largeImageList.Images.Count-1;
			}
			// The host is activated and the tray focused before the new item is added as the only
			// selected item.
			designerHost.Activate();
			this.Focus();
			lvitem.ImageIndex = imageIndex;
			SelectedItems.Clear();
			lvitem.Selected = true;
			Items.Add(lvitem);
		}
		
		/// <summary>
		/// Remove the deleted component from the tray.
		/// </summary>
		/// <param name="component"></param>		
		public virtual void RemoveComponent(IComponent component)
		{
			// Matches by display text, which equals the site name while the names are in sync;
			// only the first match is removed.
			foreach(ListViewItem item in Items)
			{
				if(item.Text == component.Site.Name)
				{
					Items.Remove(item);
					break;
				}
			}
		}
		
		/// <summary>
		/// Check whether the component is qualified to be display in the tray.
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>		
		protected virtual bool CanDisplayComponent(IComponent component)
		{
			// Reads the component's attributes through TypeDescriptor, so attributes added by
			// designers or type providers count as well.
			AttributeCollection attributes = TypeDescriptor.GetAttributes(component);

			if (attributes.Contains(System.ComponentModel.DesignTimeVisibleAttribute.Yes))
				return true;
			return false;
		}
		#region Windows Form Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			smallImageList = new ImageList(components);
			largeImageList = new ImageList(components);

			// imageList
			smallImageList.ImageSize = new System.Drawing.Size(16, 16);
			smallImageList.TransparentColor = System.Drawing.Color.Transparent;
			largeImageList.ImageSize = new System.Drawing.Size(32, 32);
			largeImageList.TransparentColor = System.Drawing.Color.Transparent;

			// tray
			LargeImageList = largeImageList;
			SmallImageList = smallImageList;
			HideSelection = true;
			Size = new System.Drawing.Size(400, 100);

		}
		#endregion
		
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);
		}


		/// <summary>
		/// Returns the signed upper 16 bits of n. For example n = 0xFFFF0005 gives -1, because the
		/// cast to short keeps the sign; the shift pair leaves that sign-extended value as it is.
		/// </summary>
		public static int HiWord (int n)
		{
			int hiWord = (short) ((n >> 16) & 0xffff);
			hiWord <<= 16;
			hiWord >>= 16;
			return hiWord; 

		}

		/// <summary>
		/// Returns the signed lower 16 bits of n; for n = 0x0003FFFF the result is -1, and for n =
		/// 0x00020005 it is 5.
		/// </summary>
		public static int LoWord (int n)
		{
			int loWord = (short) (n & 0xffff);
			loWord <<= 16;
			loWord >>= 16;
			return loWord; 
		}


		protected override void WndProc(ref Message m) 
		{			
			switch(m.Msg) 
			{
				case WmContextMenu:
				{
					Point p = Point.Empty;
					// LParam carries the click point as two signed 16-bit values, X low and Y
					// high, so negative screen coordinates on multi-monitor setups survive.
					p.X = LoWord((int)m.LParam);
					p.Y = HiWord((int)m.LParam);
						
					if(menuCommandService!=null)
					{
						// Tells the report designer that the menu belongs to the tray, so commands
						// run from it can act on tray components.
						myDesigner.CurrentContextMenuControl = this;
						// With nothing selected the general tray menu is shown. Otherwise Delete
						// is enabled first and the selection menu is shown.
						if(SelectedItems.Count<1)
						{
							menuCommandService.ShowContextMenu(MenuCommands.ComponentTrayMenu, p.X, p.Y);
						}
						else
						{
							MenuCommand mc = menuCommandService.FindCommand(StandardCommands.Delete);
							if(mc != null)
								mc.Enabled = true;				
								
							menuCommandService.ShowContextMenu(MenuCommands.TraySelectionMenu, p.X, p.Y);
						}
					}
					
						
					break;
				}
				default: break;
			}
			// The message is still passed to the list view after the menu has been handled.
			base.WndProc (ref m);
		}
		#region Event Udpates
		
		private void icon_SelectedIndexChanged(Object sender, EventArgs e)
		{
		}
		
		protected override void OnDragEnter (DragEventArgs drgevent) 
		{
			base.OnDragEnter (drgevent);
			// A drag is accepted as a copy only when the toolbox service recognises the data as a
			// toolbox item. That item is kept for OnDragOver and OnDragDrop.
			IToolboxService tbs = designerHost.GetService(typeof(IToolboxService)) as IToolboxService;
			if (tbs != null && tbs.IsToolboxItem(drgevent.Data, designerHost)) 
			{
				drgevent.Effect = DragDropEffects.Copy;
				toolboxItemToCreate = tbs.DeserializeToolboxItem(drgevent.Data, designerHost);
			}
		}
		
		protected override void OnDragOver(DragEventArgs drgevent) 
		{
			base.OnDragOver (drgevent);
			// Keeps the copy cursor for as long as a toolbox item is held from OnDragEnter.
			if(toolboxItemToCreate != null)
			{
				drgevent.Effect = DragDropEffects.Copy;
			}
		}
		
		protected override void OnDragDrop(DragEventArgs drgevent) 
		{
			base.OnDragDrop(drgevent);
			
			// The drop creates the held toolbox item's components; the converted drop point is not
			// passed on.
			if(toolboxItemToCreate != null)
			{
				
				System.Drawing.Point p = new Point(drgevent.X, drgevent.Y);
				p = PointToClient(p);
				CreateComponentsFromToolbox( toolboxItemToCreate);
			}
			
		}
		
		/// <summary>
		/// Create the component in the design surface.
		/// </summary>
		/// <param name="item"></param>
		public void CreateComponentsFromToolbox(ToolboxItem item)
		{
			// Without a designer host nothing is created, but the tray still takes focus.
			if(designerHost != null)
			{
				using(DesignerTransaction dt = designerHost.CreateTransaction("Creating " + item.DisplayName))
				{
					// The handler is attached before CreateComponents, so ComponentsCreated
					// triggers RecordComponentsUndo for the new components while the transaction
					// is still open.
					item.ComponentsCreated+=new ToolboxComponentsCreatedEventHandler(OnItemComponentsCreated);
					IComponent[] comp =item.CreateComponents(designerHost);
					dt.Commit();


					// After the commit, the new components replace the current selection and the
					// toolbars are refreshed to match.
					ISelectionService selectionService = designerHost.GetService(typeof(ISelectionService)) as ISelectionService;
					
					if (selectionService != null)
						selectionService.SetSelectedComponents(comp, SelectionTypes.Replace);

					// update the toolbar
					if(ToolbarService != null)
					{
						ToolbarService.DirtyToolbars();
						ToolbarService.UpdateEUDToolBars();
					}
				}
			}
			this.Focus();
		}


		/// <summary>
		/// Adds one undo unit covering all the given components, but only when both the
		/// IReportDesigner and UndoManager services exist. Any new action clears the redo list
		/// first.
		/// </summary>
		internal static void RecordComponentsUndo(IDesignerHost host, IComponent[] components, bool creation)
		{
			IReportDesigner umdave = host.GetService(typeof(IReportDesigner)) as IReportDesigner;

			UndoManager um = null;

			if(umdave != null)
			{
				um = host.GetService(typeof(UndoManager)) as UndoManager;
				if(um != null)
				{
					um.ClearRedo();

					// creation selects the undo description and the unit type: ControlCreateUndo
					// for new components, ControlPasteUndo when components are removed.
					if (creation)
						um.AddUndoListDescription(string.Format(Resources.DesignerSettings.GetString("UNDOCREATECONTROL", "Create tray control"), string.Empty, true));
					else
						um.AddUndoListDescription(string.Format(Resources.DesignerSettings.GetString("UNDOREMOVECONTROL", "Remove tray control"), string.Empty, true));

					UndoManager.UndoAction undo;

					if (creation)
						undo = new ControlCreateUndo(host, um, components);
					else
						undo = new ControlPasteUndo(host, um, components);

					um.AddUndoUnit(undo);
					// EndUndo closes the unit before the toolbars are refreshed, so undo buttons
					// reflect the new entry.
					um.EndUndo();

					umdave.UpdateEUDToolBars();
				}
			}
		}

		private void OnItemComponentsCreated(object sender, ToolboxComponentsCreatedEventArgs e)
		{
			RecordComponentsUndo(designerHost, e.Components, true);
		}
		
		#endregion
		
		#region Menu Update
		/// <summary>
		/// The menu handler only flips the check mark and the View; it does not update
		/// canDisplayAsSetting, so LargeIcons can report a different state.
		/// </summary>
		private void OnShowlargeicons(object sender, EventArgs e)
		{
			
			showlargeiconsMenu.Checked = !showlargeiconsMenu.Checked;
			this.View = showlargeiconsMenu.Checked ? View.LargeIcon : View.SmallIcon;
		}
		
		private void OnLineupicons(object sender, EventArgs e)
		{
			// Lines up the icons by turning on the list view's automatic arrangement.
			AutoArrange = true;
		}
		#endregion
		
		#region Copy and Paste of components

		 
		/// <summary>
		/// Serializes the selected tray components to the clipboard, then destroys them in one
		/// transaction and moves the selection to a shared parent or the root. The wait cursor is
		/// restored in the outer finally on every path.
		/// </summary>
		internal  void OnCut(object sender, EventArgs e)
		{
		
			if (selectionService == null)
				return;
			Cursor c = Cursor.Current;
			try
			{
				Cursor.Current = Cursors.WaitCursor;


				// The selection comes from the list view's selected items, not from the selection
				// service.
				ICollection components = GetCopySelection();

				//Serialize the components
				IDesignerSerializationService serializationService = designerHost.GetService(typeof(IDesignerSerializationService)) as IDesignerSerializationService;
				if (serializationService == null)
					return;

				object o = serializationService.Serialize(components); 

				System.IO.Stream s = new MemoryStream();

				BinaryFormatter f = new BinaryFormatter();
				// The serialization service's result is binary-formatted into a memory stream,
				// which is rewound so the reader starts at offset 0. The custom format name is the
				// one OnPaste reads.
				f.Serialize(s, o);
                
				s.Seek(0, SeekOrigin.Begin);
				IDataObject dataObject = new DataObject("CF_ARDESIGNERCOMPONENTS", s);
				Clipboard.SetDataObject(dataObject);


				IDesignerHost host = designerHost.GetService(typeof(IDesignerHost)) as IDesignerHost;
				if (host == null)
					return;
                
				Control selParent = null;
                
				DesignerTransaction t = null;
				try
				{
					t = host.CreateTransaction(string.Format(Resources.DesignerSettings.GetString("CommandSetCutMultiple", "Cut {0} Items"), components.Count));

					// clear the selection so that we don't get the ComponentRemoved event and thus
					//  don't remove account for the item removed on the undo list
					selectionService.SetSelectedComponents(new object[0], SelectionTypes.Replace);

					// The parent of the first selected control becomes the candidate for the next
					// selection. A later control outside that parent either moves the candidate up
					// to its own parent, when it contains the candidate, or clears it.
					int count = 0;
					foreach (object o2 in components)
					{
						count++;
						// The root component is never destroyed, even when it is part of the
						// selection.
						if (o2 != host.RootComponent && o2 is IComponent)
						{
							if (count == 1 && o2 is Control)
								selParent = ((Control) o2).Parent;
							else if (selParent != null && o2 is Control)
							{
								Control c2 = (Control)o2;
								if (c2.Parent != selParent && !selParent.Contains(c2))
								{
									if (c2 == selParent || c2.Contains(selParent))
										selParent = c2.Parent;
									else
										selParent = null;
								}
							}
							
							host.DestroyComponent((IComponent)o2);
						}
					}
				}
				finally
				{
					// The transaction is committed in finally, so components destroyed before an
					// exception still form one undo step.
					if (t != null)
						t.Commit();
				}
                
				if (selParent != null)
					selectionService.SetSelectedComponents(new object[1]{selParent}, SelectionTypes.Replace);
				else
					selectionService.SetSelectedComponents(new object[1]{host.RootComponent}, SelectionTypes.Replace);
			}

			finally
			{
				Cursor.Current = c;
			}
		}
		
		/// <summary>
		/// Builds the list from the Tag of each selected item; the order follows the list view's
		/// selection order.
		/// </summary>
		protected virtual ICollection GetCopySelection()
		{
			ArrayList components = new ArrayList();
			foreach (ListViewItem item in SelectedItems)
				components.Add(item.Tag);
			return components;
		}
		
		/// <summary>
		/// Like OnCut, but it only fills the clipboard. When the serialization service is missing,
		/// the clipboard is left unchanged.
		/// </summary>
		internal  void OnCopy(object sender, EventArgs e)
		{
			if (selectionService == null)
				return;
			//  build the copy as normal
			 Cursor c = Cursor.Current;
			try
			{
				Cursor.Current = Cursors.WaitCursor;

                
				ICollection components = GetCopySelection();

				//Serialize the components
				IDesignerSerializationService serializationService = designerHost.GetService(typeof(IDesignerSerializationService)) as IDesignerSerializationService;
				if (serializationService != null)
				{
					object o = serializationService.Serialize(components); 
					Stream s = new MemoryStream();

					BinaryFormatter f = new BinaryFormatter();
					f.Serialize(s, o);

					s.Seek(0,SeekOrigin.Begin);
					IDataObject dataObject = new DataObject("CF_ARDESIGNERCOMPONENTS", s);
					Clipboard.SetDataObject(dataObject);
				}
			}
			finally
			{
				Cursor.Current = c;
			}
		}
		
		/// <summary>
		/// Returns false without deleting anything unless every selected component is a tray item,
		/// so the caller can route the delete elsewhere. Returns true once the tray has handled it.
		/// </summary>
		internal bool OnDelete(object sender, System.EventArgs e)
		{
			Cursor c = Cursor.Current;
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				if (selectionService == null)
					return false;

				if(designerHost == null)
					return false;

				ICollection selectedComponents = selectionService.GetSelectedComponents();
				// only delete when every selected component is in the tray
				foreach (object o in selectedComponents)
				{
					bool found = false;
					foreach (ListViewItem item in Items)
					{
						if (item.Tag == o)
						{
							found = true; 
							break;
						}
					}
					if (!found)
						return false;

				}

				string description = "CommandSetDelete";
				DesignerTransaction transaction=null;
				Control selParent = null;

				// Copies the selection into an array so the undo unit is recorded before any
				// component is destroyed.
				IComponent[] compArray = new IComponent[selectedComponents.Count];
				int i=0;
					
				foreach(object comp in selectedComponents)
				{
					compArray[i] = (IComponent)comp;
					i++;
				}

				RecordComponentsUndo(designerHost, compArray, false);

					

				try
				{
					transaction = designerHost.CreateTransaction(description);
										
					int count = 0;

					// clear the selection so that we don't get the ComponentRemoved event and thus
					//  don't remove account for the item removed on the undo list
					selectionService.SetSelectedComponents(new object[0], SelectionTypes.Replace);
						
					foreach (object o  in selectedComponents)
					{
						count++;
						// Components without a site, and the root component, are skipped.
						if (o is IComponent && ((IComponent)o).Site != null && o != designerHost.RootComponent)
						{
							if (count == 1 && o is Control)
								selParent = ((Control) o).Parent;
							else if (selParent != null && o is Control)
							{
								Control c2 = (Control)o;
								if (c2.Parent != selParent && !selParent.Contains(c2))
								{
									if (c2 == selParent || c2.Contains(selParent))
										selParent = c2.Parent;
									else
									{
										// When a control lies outside the candidate parent, the
										// candidate climbs up until it contains that control, or
										// becomes null at the top.
										while (selParent != null && !selParent.Contains(c2))
											selParent = selParent.Parent;
									}
								}
							}

							designerHost.DestroyComponent((IComponent)o);
						}
					}
				}
				finally
				{
					if (transaction != null)
						transaction.Commit();
				}

				if (selParent != null)
				{
					// A surviving parent with children is replaced by its first child, then walks
					// up to the nearest sited control so the selection service gets a designer
					// component.
					if (selParent.Controls.Count > 0)
					{
						selParent = selParent.Controls[0];
						while (selParent != null && selParent.Site == null)
							selParent = selParent.Parent;
					}
					selectionService.SetSelectedComponents(new object[1]{selParent}, SelectionTypes.Replace);
				}
				else
					selectionService.SetSelectedComponents(new object[1]{designerHost.RootComponent}, SelectionTypes.Replace);
			
			}
			finally
			{
				Cursor.Current = c;
			}
			
			return true;

		}
		
		/// <summary>
		/// Pastes either serialized components written by cut or copy, or a toolbox item from the
		/// clipboard. Creation and renaming run in two separate transactions, and nothing happens
		/// without a host or when nothing was produced.
		/// </summary>
		internal  void OnPaste(object sender, EventArgs e)
		{
			Cursor c = Cursor.Current;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				
				if (designerHost == null)
				{
					return;
				}
				IDataObject data = Clipboard.GetDataObject();

				ICollection copiedComponents=null;
				// Returns the stream stored under the custom format, or something else for other
				// clipboard contents, which selects the toolbox branch.
				object serializationData = data.GetData("CF_ARDESIGNERCOMPONENTS");

				DesignerTransaction t = null;
				try
				{
					t = designerHost.CreateTransaction("CommandSetPaste");
	
					// The stream is rewound before binary deserialization because an earlier paste
					// may have left it at the end.
					if (serializationData is Stream)
					{
						IDesignerSerializationService serializationService = designerHost.GetService(typeof(IDesignerSerializationService)) as IDesignerSerializationService;
						if (serializationService != null)
						{

							// deserialize the components
							BinaryFormatter f = new BinaryFormatter();
							((Stream)serializationData).Seek(0L, SeekOrigin.Begin);
							object o = f.Deserialize((Stream)serializationData);
							// lets disable the references check
							TrayAwareSerializationService supportReset = serializationService as TrayAwareSerializationService;
							// Components are deserialized only through a
							// TrayAwareSerializationService, with IsPaste switched on just around
							// the Deserialize call; any other service yields nothing.
							if (supportReset != null)
							{
								supportReset.IsPaste = true;
								copiedComponents = serializationService.Deserialize(o);
								supportReset.IsPaste = false;
							}
						}
					}
					else
					{
						// if it is not a serialized stream, then it must be a toolboxitem
						IToolboxService tbsvc = designerHost.GetService(typeof(IToolboxService)) as IToolboxService;
						if (tbsvc != null && tbsvc.IsSupported(data, designerHost))
						{
							ToolboxItem item = tbsvc.DeserializeToolboxItem(data, designerHost);
							if (item != null)
							{
								// Components created from a toolbox item get their designers'
								// default values, the same as a fresh drop onto the design
								// surface.
								copiedComponents = item.CreateComponents(designerHost);
								// need to initialize the component defaults
								foreach(object comp in copiedComponents)
								{
									if(comp is IComponent)
									{
										IComponent component = (IComponent) comp;
										IDesigner designer = designerHost.GetDesigner(component);
										if (designer is ComponentDesigner)
											((ComponentDesigner)designer).OnSetComponentDefaults();
									}

								}
							}
						}
					}
				}
				finally
				{
					if (t != null)
					{
						t.Commit();
						t = null;
					}
				}
				
				// Nothing to place, so the second transaction is never opened.
				if (copiedComponents == null || copiedComponents.Count <= 0)
				{
					return;
				}
				
					ArrayList selComponents = new ArrayList();

					string newName;

					try
					{
						t = designerHost.CreateTransaction("CommandSetPaste");
						
						foreach (object o in copiedComponents) 
						{
							// The old site name is reused as the preferred name for each pasted
							// component.
							newName	= null;
							if (o is IComponent)
							{
								IComponent childComp = (IComponent)o;
								// prep for renaming on site
								if (childComp.Site != null)
									newName = childComp.Site.Name;

								IContainer cont = designerHost.Container;
								IComponent root = designerHost.RootComponent;
							
								IDesigner rootDsgr = designerHost.GetDesigner(root);
								IDesigner comDsgr;
								IComponent comp = selectionService.PrimarySelection as IComponent;
								if (comp == null)
									comp = root;
								
								//Check if the parent component is same root
								bool sameParentRoot = false;
								// Walks from the primary selection, or the root when nothing is
								// selected, until the component's designer is the root designer.
								while(!sameParentRoot && comp!=null)
								{
									//Get host designer
									comDsgr = designerHost.GetDesigner(comp);
									if(rootDsgr == comDsgr)
									{
										break;
									}
									else
									{
										comp = designerHost.RootComponent;
									}
								}
								
								if(sameParentRoot)
								{
									Control crl = childComp as Control;
									
									//if crl.Parent is not null, it's already added to the
									// correct container.
									if (crl == null || crl.Parent == null)
									{
										bool textIsName = false;
										// When the control's Text equals its old site name, Text
										// is later copied from the new Name so both stay equal
										// after renaming.
										if (crl != null && newName != null && newName.Equals(crl.Text))
											textIsName = true;

										if (TypeDescriptor.GetAttributes(childComp).Contains(DesignTimeVisibleAttribute.Yes))
											selComponents.Add(childComp);

										// keep the text in sync with a changed name
										if (textIsName)
										{
											PropertyDescriptorCollection props = TypeDescriptor.GetProperties(childComp);
											PropertyDescriptor nameProp = props["Name"];
											if (nameProp != null && nameProp.PropertyType == typeof(string))
											{
												string currentName = (string)nameProp.GetValue(childComp);
												if (!currentName.Equals(newName))
												{
													PropertyDescriptor textProp = props["Text"];
													if (textProp != null && textProp.PropertyType == nameProp.PropertyType)
														textProp.SetValue(childComp, nameProp.GetValue(childComp));
												}
											}
										}
									}
								}
								else
								{
									if(newName != null && cont != null)
									{
										// An old name already used in the container is dropped, so
										// Add with a null name lets the container choose a unique
										// one.
										if(cont.Components[newName]!=null)//Duplicated name
											newName = null;
									}
									cont.Add(childComp, newName);
								}
							}
						}
						
						// The collected components replace the selection, then BringToFront is
						// invoked to reorder controls after the paste.
						selectionService.SetSelectedComponents(selComponents.ToArray(), SelectionTypes.Replace);
							
						// fix the order of controls.
						MenuCommand mc = menuCommandService.FindCommand(StandardCommands.BringToFront);
						if (mc != null)
							mc.Invoke();
					}
					finally
					{
						if (t != null)
						{
							t.Commit();
							t = null;
						}
					}
				
			}
			finally
			{
				Cursor.Current = c;
			}
		}
		#endregion
		#region Handle host events
		
		private void OnComponentRename(object sender, ComponentRenameEventArgs e)
		{
			// suppressRenameEvent is static and shared by every tray, so SuppressRenameSync turns
			// off rename and change syncing for all of them at once.
			if( suppressRenameEvent ) 
				return;
			// If the component has been removed, then return.
			if (e.Component == null)
				return;

			// return if it's not one of our child components
			if (!IsTrayComponent(e.Component))
				return;

			// Only tray components reach this call; report controls, sections and the report
			// itself are filtered out by IsTrayComponent.
			ChangeComponentName(e.Component as IComponent, e.NewName);
		}
		
		internal static bool SuppressRenameSync
		{
			set { suppressRenameEvent = value; }
		}
		
		private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			
			if( suppressRenameEvent ) 
				return;
			//Just to be safe
			if (e.Component == null || e.Member == null || e.OldValue == null || e.NewValue == null)
				return;

			// return if it's not one of our child components
			if (!IsTrayComponent(e.Component))
				return;

			// A Name change also renames the list item. Every accepted change, including a rename,
			// adds a property undo unit.
			if(e.Member.Name == "Name")
				ChangeComponentName(e.Component as IComponent, e.NewValue as string);
			RecordChangeUndo(designerHost, e);
		}
		
		private void OnComponentRemoved(object sender, ComponentEventArgs e)
		{
			foreach(ListViewItem item in Items)
			{
				// Removal matches by reference on Tag, not by name, so it still works after the
				// site name has changed.
				if(item.Tag == e.Component)
				{
					Items.Remove(item);
					break;
				}
			}
		}
		

		#region Undoable Actions

		// STATICS 

		internal static void RecordChangeUndo(IDesignerHost host, ComponentChangedEventArgs e)
		{
			IReportDesigner umdave = host.GetService(typeof(IReportDesigner)) as IReportDesigner;

			if (umdave == null)
				return;
			
			UndoManager um = host.GetService(typeof(UndoManager)) as UndoManager;
			if(um == null)
				return;
			
			// The redo list is cleared only for fresh edits, so changes replayed during undo or
			// redo do not discard it.
			if (!um.InUndo && !um.InRedo)
				um.ClearRedo();

			um.AddUndoListDescription(string.Format(Resources.DesignerSettings.GetString("UNDOCHANGECONTROL", "Change tray control"), string.Empty, true));
			// One ComponentPropertyUndo stores the member with its old and new values, enough to
			// restore either state.
			ComponentPropertyUndo undo = new ComponentPropertyUndo(host, um, e.Component as IComponent, e.Member, e.OldValue, e.NewValue, null);
			um.AddUndoUnit(undo);
			um.EndUndo();

			umdave.UpdateEUDToolBars();
		}
		
		internal static bool IsTrayComponent(object item)
		{
			// Anything that is not an IComponent, or is a report control, section or report,
			// counts as not belonging to the tray.
			if (item is DataDynamics.ActiveReports.ARControl ||
				item is DataDynamics.ActiveReports.Section ||
				item is DataDynamics.ActiveReports.ActiveReport3 ||
				item is IComponent == false)
				return false;
			else 
				return true;
		}
		
		#endregion
		#endregion
		#region Component Tray Commands

		/// <summary>
		/// Change the display text of the user selected component.
		/// </summary>
		/// <param name="component"></param>
		/// <param name="newName"></param>		
		private void ChangeComponentName(IComponent component, string newName)
		{
			if(component == null)
			{
				return;
			}
			// A null or empty new name leaves the item text unchanged.
			if(newName == null || newName == String.Empty)
			{
				return;
			}
			foreach(ListViewItem item in Items)
			{
				// Items are matched by the component in Tag and only the first match is renamed.
				if(item.Tag == component)
				{
					item.Text = newName;
					break;
				}
			}
		}
		#endregion
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			// The report designer sees every mouse press first, even one that selects nothing.
			if (ToolbarService != null)
				ToolbarService.OnCallMouseDown(this,e);
			
			bool SelectedItemsPresent = (SelectedItems != null && SelectedItems.Count > 0);
			
			// Clicking empty space leaves the designer's selection untouched.
			if (!SelectedItemsPresent) 
			{
				return;
			}
			
			if (myDesigner != null)
				myDesigner.ResetFormatState();

				// Copies the selected items' components into the selection service, replacing the
				// whole selection, and then marks the toolbars for refresh.
				object[] comp = new object[SelectedItems.Count];
				int i = 0;
				foreach(ListViewItem item in SelectedItems)
				{
					comp[i] = item.Tag;
					i++;
				}
				selectionService.SetSelectedComponents(comp,SelectionTypes.Replace);
			// It should dirty the toolbars.
			if (ToolbarService != null)
			{
				ToolbarService.DirtyToolbars();
				ToolbarService.UpdateEUDToolBars();
			}
		}
		
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
		}
		
		internal IReportDesigner ToolbarService
		{
			// Resolved on first use and cached. The cache is dropped whenever the host is null,
			// and callers must check for null.
			get
			{
				if(designerHost == null)
					EUDRManager = null;
				else if(EUDRManager == null)
				{
					EUDRManager = designerHost.GetService(typeof(IReportDesigner)) as IReportDesigner;
				}
				return EUDRManager;
			}
		}
		
		internal int SelectedItemCount()
		{
			return SelectedItems.Count;
		}
		#region Member variables 
		#region statics		
		/// <summary>
		/// Shared by all tray instances and set through SuppressRenameSync; while true, rename and
		/// change events are ignored.
		/// </summary>
		private static bool suppressRenameEvent = false;
		#endregion
		
		// used with the menu items to state if the icons are displayed large
		private bool canDisplayAsSetting;

		/// <summary>
		/// Toolbox item being dragged onto the tray.
		/// </summary>;
		private ToolboxItem toolboxItemToCreate;

		/// <summary>
		/// Service provider interface
		/// </summary>
		private IServiceProvider serviceProvider;
		
		/// <summary>
		/// Cache the designer host service in this manager.
		/// </summary>
		private IDesignerHost designerHost;
		
		/// <summary>
		/// Cache the report designer for backup purpose.
		/// </summary>
		private IDesigner designer;

		/// <summary>
		/// Same object as designer when it is a ReportDesigner, otherwise null; used for the
		/// context-menu owner and format state reset.
		/// </summary>
		private ReportDesigner myDesigner;

		/// <summary>
		/// Backup of the small size image list of components.
		/// </summary>
		private ImageList smallImageList;

		/// <summary>
		/// Backup of the large size image list of components.
		/// </summary>
		private ImageList largeImageList;

		/// <summary>
		/// Container owning the image lists.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Backup of the component selection service.
		/// </summary>
		private ISelectionService selectionService;

		/// <summary>
		/// Listen to the event when the component change.
		/// </summary>
		private IComponentChangeService changeService;
		
		/// <summary>
		/// Backup of the menu command service.
		/// </summary>
		private IMenuCommandService menuCommandService;
		
		/// <summary>
		/// Backup of the largeiconsMenu
		/// </summary>
		private MenuCommand showlargeiconsMenu;
		
		/// <summary>
		/// Backup of the lineupiconsMenu
		/// </summary>
		private MenuCommand lineuiconsMenu;

		/// <summary>
		/// Cache behind ToolbarService; filled lazily from the host's IReportDesigner service.
		/// </summary>
		private IReportDesigner EUDRManager;	
		#endregion
	}

	#endregion
}
