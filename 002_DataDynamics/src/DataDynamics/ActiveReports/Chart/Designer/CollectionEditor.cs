/*
 * Shows an IList as a list box with a toolbar of add, delete, move-up and move-down commands, and
 * edits that list in place. Each list box entry wraps one source item in a ListItemWrapper, whose
 * display text comes from the item's Name property, then its type converter, then its type name. A
 * toolbar click is mapped to an EditCommand by the button's position. Before a delete or reorder,
 * the control raises BeforeDelete or BeforeReorder so handlers can cancel it, and new items come
 * from the ItemAdd event. Selection changes go out through SelectionChange, except while
 * ReplaceItem swaps an entry.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.Windows.Forms;
using System.Resources;
using System.Diagnostics;
using GCL = DataDynamics.ActiveReports.Chart.Globalization.ResourceLoader;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	internal sealed class CollectionEditor : UserControl
	{
		private EmptyListBox listBoxItems;
		/// <summary>
		/// The list being edited. While it is null, Add and the move commands change nothing, but
		/// Remove still drops the entry from the list box.
		/// </summary>
		private IList m_sourceCollection = null;
		private ImageList imageListCollCmds;
		private ChartToolBar toolBarCmds;
		private ToolBarButton tbAddItem;
		private ToolBarButton tbDeleteItem;
		private ToolBarButton tbItemUp;
		private ToolBarButton tbItemDown;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The values match the order of the buttons passed to AddRange in InitializeComponent.
		/// Reordering those buttons changes which command a click runs and which button
		/// UpdateCommandButtons enables.
		/// </summary>
		private enum EditCommand
		{
			Add,
			Remove,
			MoveUp,
			MoveDown
		}

		internal delegate void SelectionChangeHandler(object selectedItem);
		internal delegate void IndexValidateHandler(int index, ref bool Cancel);
		internal delegate void ItemAddHandler(out object newItem);

		/// <summary>
		/// Set only around the entry reassignment in ReplaceItem, so that
		/// OnListBoxSelectedIndexChanged ignores the selection events it may cause.
		/// </summary>
		private bool m_internallyModified = false;

		public CollectionEditor()
		{
			InitializeComponent();
			// Runs after InitializeComponent, so it replaces the button size loaded from resources
			// with the toolbar's default sizing.
			toolBarCmds.ButtonSize = Size.Empty;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			Trace.WriteLine("Dispose(): CollectionEditor");
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				// Only the reference is dropped; the caller's list is not disposed.
				m_sourceCollection = null;
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CollectionEditor));
			this.listBoxItems = new EmptyListBox();
			this.imageListCollCmds = new System.Windows.Forms.ImageList(this.components);
			this.toolBarCmds = new ChartToolBar();
			this.tbAddItem = new System.Windows.Forms.ToolBarButton();
			this.tbDeleteItem = new System.Windows.Forms.ToolBarButton();
			this.tbItemUp = new System.Windows.Forms.ToolBarButton();
			this.tbItemDown = new System.Windows.Forms.ToolBarButton();
			this.SuspendLayout();
			// 
			// listBoxItems
			// 
			this.listBoxItems.AccessibleDescription = resources.GetString("listBoxItems.AccessibleDescription");
			this.listBoxItems.AccessibleName = resources.GetString("listBoxItems.AccessibleName");
			this.listBoxItems.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listBoxItems.Anchor")));
			this.listBoxItems.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listBoxItems.BackgroundImage")));
			this.listBoxItems.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listBoxItems.ColumnWidth = ((int)(resources.GetObject("listBoxItems.ColumnWidth")));
			this.listBoxItems.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listBoxItems.Dock")));
			this.listBoxItems.Enabled = ((bool)(resources.GetObject("listBoxItems.Enabled")));
			this.listBoxItems.Font = ((System.Drawing.Font)(resources.GetObject("listBoxItems.Font")));
			this.listBoxItems.HorizontalExtent = ((int)(resources.GetObject("listBoxItems.HorizontalExtent")));
			this.listBoxItems.HorizontalScrollbar = ((bool)(resources.GetObject("listBoxItems.HorizontalScrollbar")));
			this.listBoxItems.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listBoxItems.ImeMode")));
			this.listBoxItems.IntegralHeight = ((bool)(resources.GetObject("listBoxItems.IntegralHeight")));
			this.listBoxItems.ItemHeight = ((int)(resources.GetObject("listBoxItems.ItemHeight")));
			this.listBoxItems.Location = ((System.Drawing.Point)(resources.GetObject("listBoxItems.Location")));
			this.listBoxItems.Name = "listBoxItems";
			this.listBoxItems.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listBoxItems.RightToLeft")));
			this.listBoxItems.ScrollAlwaysVisible = ((bool)(resources.GetObject("listBoxItems.ScrollAlwaysVisible")));
			this.listBoxItems.Size = ((System.Drawing.Size)(resources.GetObject("listBoxItems.Size")));
			this.listBoxItems.TabIndex = ((int)(resources.GetObject("listBoxItems.TabIndex")));
			this.listBoxItems.Visible = ((bool)(resources.GetObject("listBoxItems.Visible")));
			this.listBoxItems.SelectedIndexChanged += new System.EventHandler(this.OnListBoxSelectedIndexChanged);
			// 
			// imageListCollCmds
			// 
			this.imageListCollCmds.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListCollCmds.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageListCollCmds.ImageSize")));
			this.imageListCollCmds.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCollCmds.ImageStream")));
			this.imageListCollCmds.TransparentColor = System.Drawing.Color.Red;
			// 
			// toolBarCmds
			// 
			this.toolBarCmds.AccessibleDescription = resources.GetString("toolBarCmds.AccessibleDescription");
			this.toolBarCmds.AccessibleName = resources.GetString("toolBarCmds.AccessibleName");
			this.toolBarCmds.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBarCmds.Anchor")));
			this.toolBarCmds.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBarCmds.Appearance")));
			this.toolBarCmds.AutoSize = ((bool)(resources.GetObject("toolBarCmds.AutoSize")));
			this.toolBarCmds.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarCmds.BackgroundImage")));
			this.toolBarCmds.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						   this.tbAddItem,
																						   this.tbDeleteItem,
																						   this.tbItemUp,
																						   this.tbItemDown});
			this.toolBarCmds.ButtonSize = ((System.Drawing.Size)(resources.GetObject("toolBarCmds.ButtonSize")));
			this.toolBarCmds.Divider = false;
			this.toolBarCmds.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBarCmds.Dock")));
			this.toolBarCmds.DropDownArrows = ((bool)(resources.GetObject("toolBarCmds.DropDownArrows")));
			this.toolBarCmds.Enabled = ((bool)(resources.GetObject("toolBarCmds.Enabled")));
			this.toolBarCmds.Font = ((System.Drawing.Font)(resources.GetObject("toolBarCmds.Font")));
			this.toolBarCmds.ImageList = this.imageListCollCmds;
			this.toolBarCmds.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBarCmds.ImeMode")));
			this.toolBarCmds.Location = ((System.Drawing.Point)(resources.GetObject("toolBarCmds.Location")));
			this.toolBarCmds.Name = "toolBarCmds";
			this.toolBarCmds.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBarCmds.RightToLeft")));
			this.toolBarCmds.ShowToolTips = ((bool)(resources.GetObject("toolBarCmds.ShowToolTips")));
			this.toolBarCmds.Size = ((System.Drawing.Size)(resources.GetObject("toolBarCmds.Size")));
			this.toolBarCmds.TabIndex = ((int)(resources.GetObject("toolBarCmds.TabIndex")));
			this.toolBarCmds.TabStop = true;
			this.toolBarCmds.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBarCmds.TextAlign")));
			this.toolBarCmds.Visible = ((bool)(resources.GetObject("toolBarCmds.Visible")));
			this.toolBarCmds.Wrappable = ((bool)(resources.GetObject("toolBarCmds.Wrappable")));
			this.toolBarCmds.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.OnItemCmdToolBarButtonClick);
			// 
			// tbAddItem
			// 
			this.tbAddItem.Enabled = ((bool)(resources.GetObject("toolBarButton1.Enabled")));
			this.tbAddItem.ImageIndex = ((int)(resources.GetObject("toolBarButton1.ImageIndex")));
			this.tbAddItem.Text = resources.GetString("toolBarButton1.Text");
			this.tbAddItem.ToolTipText = resources.GetString("toolBarButton1.ToolTipText");
			this.tbAddItem.Visible = ((bool)(resources.GetObject("toolBarButton1.Visible")));
			// 
			// tbDeleteItem
			// 
			this.tbDeleteItem.Enabled = ((bool)(resources.GetObject("toolBarButton2.Enabled")));
			this.tbDeleteItem.ImageIndex = ((int)(resources.GetObject("toolBarButton2.ImageIndex")));
			this.tbDeleteItem.Text = resources.GetString("toolBarButton2.Text");
			this.tbDeleteItem.ToolTipText = resources.GetString("toolBarButton2.ToolTipText");
			this.tbDeleteItem.Visible = ((bool)(resources.GetObject("toolBarButton2.Visible")));
			// 
			// tbItemUp
			// 
			this.tbItemUp.Enabled = ((bool)(resources.GetObject("toolBarButton3.Enabled")));
			this.tbItemUp.ImageIndex = ((int)(resources.GetObject("toolBarButton3.ImageIndex")));
			this.tbItemUp.Text = resources.GetString("toolBarButton3.Text");
			this.tbItemUp.ToolTipText = resources.GetString("toolBarButton3.ToolTipText");
			this.tbItemUp.Visible = ((bool)(resources.GetObject("toolBarButton3.Visible")));
			// 
			// tbItemDown
			// 
			this.tbItemDown.Enabled = ((bool)(resources.GetObject("toolBarButton4.Enabled")));
			this.tbItemDown.ImageIndex = ((int)(resources.GetObject("toolBarButton4.ImageIndex")));
			this.tbItemDown.Text = resources.GetString("toolBarButton4.Text");
			this.tbItemDown.ToolTipText = resources.GetString("toolBarButton4.ToolTipText");
			this.tbItemDown.Visible = ((bool)(resources.GetObject("toolBarButton4.Visible")));
			// 
			// CollectionEditor
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.SystemColors.Control;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.listBoxItems);
			this.Controls.Add(this.toolBarCmds);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "CollectionEditor";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// This is a struct, so the default Equals compares the wrapped item. A fresh wrapper
		/// around the same object therefore matches an existing entry, and SelectedValue and
		/// ReplaceItem rely on that to find entries.
		/// </summary>
		private struct ListItemWrapper
		{
			private object m_item;

			public object Value
			{
				get
				{
					return m_item;
				}
			}

			public override string ToString()
			{
				return GetName(Value);
			}

			public ListItemWrapper(object value)
			{
				m_item = value;
			}

			/// <summary>
			/// For example, an item whose Name is empty falls through to its converter's string. If
			/// that string is also empty, the type name is shown.
			/// </summary>
			private static string GetName(object item)
			{
				if (item == null)
				{
					return String.Empty;
				}
				else
				{
					string strName;
					object component = item;
					PropertyDescriptor descriptor;
					descriptor = TypeDescriptor.GetProperties(component)["Name"];
					if (descriptor != null)
					{
						strName = (string)descriptor.GetValue(component);
						if (strName != null && strName.Length > 0)
						{
							return strName;
						}
					}
					strName = TypeDescriptor.GetConverter(component).ConvertToString(component);
					if (strName == null || strName.Length == 0)
					{
						strName = component.GetType().Name;
					}
					return strName;
				}
			}
		}

		/// <summary>
		/// Swaps the entries at the two indexes, and the move-down command uses it as well. The
		/// source list is swapped only when both items are found in it. Any exception is swallowed,
		/// leaving the lists as far as they got.
		/// </summary>
		private void MoveUp(int index1, int index2)
		{
			try
			{
				ListItemWrapper item1 = (ListItemWrapper)listBoxItems.Items[index1];
				ListItemWrapper item2 = (ListItemWrapper)listBoxItems.Items[index2];

				if (m_sourceCollection == null)
				{
					return;
				}
				int nSrcColIndex1 = m_sourceCollection.IndexOf(item1.Value);
				int nSrcColIndex2 = m_sourceCollection.IndexOf(item2.Value);
				object tData;
				if (nSrcColIndex1 >= 0 && nSrcColIndex2 >= 0)
				{
					tData = m_sourceCollection[nSrcColIndex1];
					m_sourceCollection[nSrcColIndex1] = m_sourceCollection[nSrcColIndex2];
					m_sourceCollection[nSrcColIndex2] = tData;
				}
				tData = listBoxItems.Items[index1];
				listBoxItems.Items[index1] = listBoxItems.Items[index2];
				listBoxItems.Items[index2] = tData;
			}
			catch
			{
			}
		}

		/// <summary>
		/// These conditions repeat the checks in OnItemCmdToolBarButtonClick. They call the cancel
		/// handlers on every selection change.
		/// </summary>
		private void UpdateCommandButtons()
		{
			if (toolBarCmds == null)
			{
				return;
			}

			int nCurSel = (listBoxItems != null) ? listBoxItems.SelectedIndex : -1;
			toolBarCmds.Buttons[(int)EditCommand.Add].Enabled = true;
			toolBarCmds.Buttons[(int)EditCommand.Remove].Enabled = nCurSel >= 0 && QueryToolItemDelete(nCurSel);
			// With three items, selection 0 disables MoveUp. Selection 2 disables MoveDown,
			// because 2 < 3 - 1 is false.
			toolBarCmds.Buttons[(int)EditCommand.MoveUp].Enabled = nCurSel > 0 &&
																				  QueryToolItemUpdate(nCurSel) && QueryToolItemUpdate(nCurSel - 1);
			toolBarCmds.Buttons[(int)EditCommand.MoveDown].Enabled = nCurSel >= 0 && nCurSel < listBoxItems.Items.Count - 1 &&
																			   QueryToolItemUpdate(nCurSel) && QueryToolItemUpdate(nCurSel + 1);
		}

		private void OnListBoxSelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_internallyModified)
			{
				return;
			}

			UpdateCommandButtons();
			if (listBoxItems.SelectedItem != null)
			{
				ListItemWrapper selectedItem = (ListItemWrapper)listBoxItems.SelectedItem;
				DoSelectionChange(selectedItem.Value);
			}
		}

		private void OnItemCmdToolBarButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The position of the clicked button, not the button object, selects the command.
			int nBtnIndex = toolBarCmds.Buttons.IndexOf(e.Button);
			int nCurSel = listBoxItems.SelectedIndex;
			switch ((EditCommand)nBtnIndex)
			{
				case EditCommand.Add:
					{
						object newItem = null;
						// If no handler is attached, or the handler yields null, AddItem does
						// nothing.
						DoNotifyToolItemCreation(out newItem);
						AddItem(newItem);
					}
					break;
				case EditCommand.Remove:
					{
						if (listBoxItems.SelectedItem != null && QueryToolItemDelete(nCurSel))
						{
							ListItemWrapper item = (ListItemWrapper)listBoxItems.SelectedItem;
							// The item is removed from the source list first and then from the
							// list box.
							DoNotifyToolItemRemove(item.Value);
							int iNewSel = listBoxItems.SelectedIndex;
							listBoxItems.Items.RemoveAt(iNewSel);
							// Deleting index 2 of three items leaves two, so the selection becomes
							// 1. Deleting the only item gives -1, and listeners are told that
							// nothing is selected.
							if (iNewSel >= listBoxItems.Items.Count)
							{
								iNewSel--;
							}
							if (iNewSel >= 0)
							{
								listBoxItems.SelectedIndex = iNewSel;
							}
							else
							{
								if (listBoxItems.Items.Count == 0)
								{
									DoSelectionChange(null);
								}
							}
						}
					}
					break;
				case EditCommand.MoveUp:
					{
						if (nCurSel > 0 && QueryToolItemUpdate(nCurSel) && QueryToolItemUpdate(nCurSel - 1))
						{
							MoveUp(nCurSel, nCurSel - 1);
							// Setting SelectedIndex raises SelectedIndexChanged, which refreshes
							// the buttons and reports the moved item as selected.
							listBoxItems.SelectedIndex = nCurSel - 1;
						}
					}
					break;
				case EditCommand.MoveDown:
					{
						if ((nCurSel >= 0) && (nCurSel < listBoxItems.Items.Count - 1) && QueryToolItemUpdate(nCurSel) && QueryToolItemUpdate(nCurSel + 1))
						{
							MoveUp(nCurSel, nCurSel + 1);
							listBoxItems.SelectedIndex = nCurSel + 1;
						}
					}
					break;
				default:
					break;
			}
		}
		#endregion

		#region Public Methods
		[Browsable(false)]
		public IList DataSource
		{
			set
			{
				// The items are rebuilt even when the same list is assigned again, so reassigning
				// it shows changes made to the list from outside.
				if (m_sourceCollection != value)
				{
					m_sourceCollection = value;
				}
				RefreshItems();
			}
			get
			{
				return m_sourceCollection;
			}
		}

		[Browsable(false)]
		public ChartToolBar CommandBar
		{
			get
			{
				return toolBarCmds;
			}
		}

		[Browsable(false)]
		public object SelectedValue
		{
			set
			{
				// Matching works through wrapper equality, so a wrapper around the caller's object
				// finds the entry that holds that object.
				value = new ListItemWrapper(value);
				if (value != null && listBoxItems.Items.Contains(value))
				{
					listBoxItems.SelectedItem = value;
				}
				else
				{
					listBoxItems.ClearSelected();
				}
			}
			get
			{
				if (listBoxItems.SelectedItem != null)
				{
					return ((ListItemWrapper)listBoxItems.SelectedItem).Value;
				}
				return null;
			}
		}

		/// <summary>
		/// Selecting index 0 raises the selection handler, which updates the buttons and reports
		/// the item. For an empty list, both are done directly.
		/// </summary>
		public void RefreshItems()
		{
			listBoxItems.Items.Clear();
			for (int i = 0; m_sourceCollection != null && i < m_sourceCollection.Count; i++)
			{
				listBoxItems.Items.Add(new ListItemWrapper(m_sourceCollection[i]));
			}
			if (listBoxItems.Items.Count > 0)
			{
				listBoxItems.SelectedIndex = 0;
			}
			else
			{
				DoSelectionChange(null);
				UpdateCommandButtons();
			}
		}

		public void AddItem(object newItem)
		{
			if (newItem != null && m_sourceCollection != null)
			{
				try
				{
					m_sourceCollection.Add(newItem);
					// Items.Add returns the new entry's index, so the added item becomes selected.
					listBoxItems.SelectedIndex =
						listBoxItems.Items.Add(new ListItemWrapper(newItem));
				}
				catch (Exception ex)
				{
                    // If the source list's Add throws, the message box reports it and no list box
                    // entry is added.
                    MessageBox.Show(GCL.GetFormattedString("Error_AddCollectionItem_MsgBody", new object[] { ex.Message, ex.StackTrace, ex.ToString() }),
                        GCL.GetString("Error_AddCollectionItem_MsgTitle"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Reassigning the entry makes the list box show the item's current name. The flag keeps
		/// that reassignment from being reported as a user selection.
		/// </summary>
		public void ReplaceItem(object item)
		{
			item = new ListItemWrapper(item);
			int iSelIndex = listBoxItems.Items.IndexOf(item);
			if (iSelIndex >= 0)
			{
				m_internallyModified = true;
				listBoxItems.Items[iSelIndex] = item;
				m_internallyModified = false;
			}
		}
		#endregion

		#region Public Properties
		[Browsable(false)]
		public int ItemCount
		{
			get
			{
				return listBoxItems.Items.Count;
			}
		}

		[Browsable(false)]
		public Control CommandBarControl
		{
			get
			{
				return toolBarCmds;
			}
		}
		#endregion

		#region Events		
		/// <summary>
		/// BeforeReorder is raised for both indexes of a move. A handler can cancel the operation
		/// by setting Cancel.
		/// </summary>
		public event SelectionChangeHandler SelectionChange;
		public event IndexValidateHandler BeforeReorder;
		public event IndexValidateHandler BeforeDelete;
		public event ItemAddHandler ItemAdd;
		#endregion	

		#region Notifications
		private void DoSelectionChange(object selectedItem)
		{
			if (SelectionChange != null)
			{
				SelectionChange(selectedItem);
			}
		}

		/// <summary>
		/// Removes the item from the source list when it is present. No event is raised.
		/// </summary>
		private void DoNotifyToolItemRemove(object deletedItem)
		{
			if (m_sourceCollection != null && m_sourceCollection.Contains(deletedItem))
			{
				m_sourceCollection.Remove(deletedItem);
			}
		}

		private void DoNotifyToolItemCreation(out object newItem)
		{
			if (ItemAdd != null)
			{
				ItemAdd(out newItem);
			}
			else
			{
				newItem = null;
			}
		}

		/// <summary>
		/// Returns true unless a handler sets the flag. With several handlers, each one sees the
		/// flag left by the one before it.
		/// </summary>
		private bool QueryToolItemUpdate(int index)
		{
			bool bCancel = false;
			if (BeforeReorder != null)
			{
				BeforeReorder(index, ref bCancel);
			}
			return !(bCancel);
		}

		private bool QueryToolItemDelete(int index)
		{
			bool bCancel = false;
			if (BeforeDelete != null)
			{
				BeforeDelete(index, ref bCancel);
			}
			return !(bCancel);
		}
		#endregion
	}
}
