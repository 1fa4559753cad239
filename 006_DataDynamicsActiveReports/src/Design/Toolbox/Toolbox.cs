using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design.Toolbox
{
	#region Toolbox

	/// <summary>
	/// Represents visualisation of toolbox services.
	/// </summary>
	[ToolboxItem(true), Serializable]
	public sealed class Toolbox : GroupListbar, IToolboxService
	{
		/// <summary>
		/// The control whose cursor SetCursor changes. While this is null, SetCursor does nothing
		/// and returns false.
		/// </summary>
		private Control control;
		
		#region .ctr
		/// <summary>
		/// Initializes a new instance of <c>Toolbox</c> holding the report controls the designer
		/// places, one check button each, in one group (as the viewer's annotation toolbox holds its
		/// tools). Controls without toolbox art get a blank image; their captions show the names.
		/// </summary>
		public Toolbox()
		{
			foreach (Type type in new Type[] { typeof(Label), typeof(TextBox), typeof(CheckBox), typeof(Picture), typeof(Line),
				typeof(Shape), typeof(RichTextBox), typeof(Barcode), typeof(SubReport), typeof(PageBreak), typeof(OleObject), typeof(ChartControl) })
			{
				ToolboxItem item = new ToolboxItem(type);
				if (item.Bitmap == null)
					item.Bitmap = new Bitmap(16, 16);
				AddToolboxItem(item, "Report Controls");
			}
		}

		/// <summary>
		/// Initializes a new instance of <c>Toolbox</c>.
		/// </summary>
		/// <param name="designSurface"><see cref="Control"/>As design surface for mouse pointer.</param>
		internal Toolbox(Control designSurface) : this()
		{
			this.control = designSurface;
		}

		internal Control DesignSurface
		{
			set
			{
				control = value;
			}
		}
		#endregion

		#region IToolboxService Members

		/// <summary>
		/// Obsolete. This method is no longer supported.
		/// </summary>
		public void AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Obsolete. This method is no longer supported.
		/// </summary>
		public void AddCreator(ToolboxItemCreatorCallback creator, string format)
		{			
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Adds the specified <see cref="ToolboxItem"/> as a linked toolbox item under the specified category in the toolbox.
		/// Linked toolbox items are removed from the toolbox when their corresponding host designers are removed.
		/// </summary>
		/// <param name="toolboxItem">The <see cref="ToolboxItem"/> to add to the toolbox.</param>
		/// <param name="category">The name of the tab under which to add the toolbox item.</param>
		/// <param name="host">The <see cref="IDesignerHost"/> for which to add the toolbox item.</param>
		public void AddLinkedToolboxItem(ToolboxItem toolboxItem, string category, IDesignerHost host)
		{
			// The host parameter is not used, and nothing here ties the item to it.
			Group group = null;
			Button button = new Button();
			button.Text = toolboxItem.DisplayName;
			button.ButtonStyle = ButtonStyle.Check;
			// The ToolboxItem travels in Tag. Selection and item lookups read it back from there,
			// while removal and SetSelectedToolboxItem match on display name instead.
			button.Tag = toolboxItem;

			if (SmallImages == null)
			{
				SmallImages = new ImageList();
			}

			// Images.Add returns the new index. Magenta pixels of the bitmap become transparent.
			button.SmallImageId = SmallImages.Images.Add(toolboxItem.Bitmap, Color.Magenta);

			foreach (Group g in Groups)
			{
				// The category match is an exact, case-sensitive string comparison, and the first
				// group with that text wins.
				if (g.Text == category)
				{
					group = g;
					break;
				}
			}

			if (group == null)
			{
				group = new Group();
				group.Text = category;
				group.TextAlignment = StringAlignment.Near;
				Groups.Add (group);
			}

			group.Tools.Add (button);
		}

		/// <summary>
		/// Adds the specified <see cref="ToolboxItem"/> to the toolbox and assigns the specified category to it.
		/// </summary>
		/// <param name="toolboxItem">The <see cref="ToolboxItem"/> to add to the toolbox.</param>
		/// <param name="host">The <see cref="IDesignerHost"/> for which to add the toolbox item.</param>
		public void AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host)
		{
			// No image is added and no category lookup is made. The button goes to the first
			// group, or to a new "General" group when there are none.
			Button button = new Button();
			button.Text = toolboxItem.DisplayName;
			button.ButtonStyle = ButtonStyle.Check;
			button.Tag = toolboxItem;

			if (Groups.Count > 0)
			{
				Groups[0].Tools.Add (button);
			}
			else
			{
				Group group = new Group();
				group.Text = "General";
				Groups.Add (group);
				Groups[0].Tools.Add (button);
			}
		}

		/// <summary>
		/// Adds the specified <see cref="ToolboxItem"/> to the toolbox and assigns the specified category to it.
		/// </summary>
		/// <param name="toolboxItem">The <see cref="ToolboxItem"/> to add to the toolbox.</param>
		/// <param name="category">The name of the tab under which to add the toolbox item.</param>
		public void AddToolboxItem(ToolboxItem toolboxItem, string category)
		{
			Group group = null;
			Button button = new Button();
			button.Text = toolboxItem.DisplayName;
			button.ButtonStyle = ButtonStyle.Check;
			button.Tag = toolboxItem;

			if (SmallImages == null)
			{
				SmallImages = new ImageList();
			}

			button.SmallImageId = SmallImages.Images.Add(toolboxItem.Bitmap, Color.Magenta);

			foreach (Group g in Groups)
			{
				if (g.Text == category)
				{
					group = g;
					break;
				}
			}

			if (group == null)
			{
				group = new Group();
				group.Text = category;
				group.TextAlignment = StringAlignment.Near;
				Groups.Add (group);
			}

			// The button is added only when the group's lookup by this text returns null, so a
			// repeated display name is not added twice. The linked overload adds unconditionally.
			if (group.Tools[button.Text] == null)
			{
				group.Tools.Add (button);
			}
		}

		/// <summary>
		/// Adds the specified <see cref="ToolboxItem"/> to the toolbox and assigns the specified category to it.
		/// </summary>
		/// <param name="toolboxItem">The <see cref="ToolboxItem"/> to add to the toolbox.</param>
		public void AddToolboxItem(ToolboxItem toolboxItem)
		{
			Button button = new Button();
			button.Text = toolboxItem.DisplayName;
			button.ButtonStyle = ButtonStyle.Check;
			button.Tag = toolboxItem;

			if (Groups.Count > 0)
			{
				Groups[0].Tools.Add (button);
			}
			else
			{
				Group group = new Group();
				group.Text = "General";
				Groups.Add (group);
				Groups[0].Tools.Add (button);
			}
		}
		
		/// <summary>
		/// Converts the specified serialized data to a <see cref="ToolboxItem"/>.
		/// </summary>
		/// <param name="serializedObject">The previously serialized data of a toolbox item.</param>
		/// <param name="host">The <see cref="IDesignerHost"/> to use for expanding the serialized data.</param>
		/// <returns>The recreated <see cref="ToolboxItem"/>, or a null reference (Nothing in Visual Basic) if it could not be recreated.</returns>
		public ToolboxItem DeserializeToolboxItem(object serializedObject, IDesignerHost host)
		{
			// Only a DataObject is understood. Anything else yields null, as does a DataObject
			// without ToolboxItem data.
			if (serializedObject is DataObject)
			{
				DataObject data = serializedObject as DataObject;
				return (data.GetData(typeof(ToolboxItem))) as ToolboxItem;
			}
			return null;
		}

		/// <summary>
		/// Converts the specified serialized data to a <see cref="ToolboxItem"/>.
		/// </summary>
		/// <param name="serializedObject">The previously serialized data of a toolbox item.</param>
		/// <returns>The recreated <c>ToolboxItem</c>, or a null reference, if it could not be recreated.</returns>
		public ToolboxItem DeserializeToolboxItem(object serializedObject)
		{
			if (serializedObject is DataObject)
			{
				DataObject data = serializedObject as DataObject;
				return (data.GetData(typeof(ToolboxItem))) as ToolboxItem;
			}
			return null;
		}

		/// <summary>
		/// Gets the currently selected <see cref="ToolboxItem"/>.
		/// </summary>
		/// <param name="host">The <see cref="IDesignerHost"/> for which the selected toolbox item is required.</param>
		/// <returns>The currently selected <c>ToolboxItem</c>, if there is one, or a null reference, if there is no current selection.</returns>
		public ToolboxItem GetSelectedToolboxItem(IDesignerHost host)
		{
			// The host is not used; selection is global to the toolbox.
			return GetSelectedToolboxItem();
		}
		
		/// <summary>
		/// Gets the currently selected <see cref="ToolboxItem"/>.
		/// </summary>
		/// <returns>The currently selected <c>ToolboxItem</c>, if there is one, or a null reference, if there is no current selection.</returns>
		public ToolboxItem GetSelectedToolboxItem()
		{
			if (Selected == null)
			{
				return null;
			}

			// Selected is the open group. Only its selected tool counts, and a tool whose Tag is
			// not a ToolboxItem gives null.
			Tool t = Selected.SelectedTool;
			if (t == null)
			{
				return null;
			}

			return t.Tag as ToolboxItem;
		}

		/// <summary>
		/// Gets the collection of <c>ToolboxItem</c>s that are available for a specific category.
		/// </summary>
		/// <param name="category">The name of the category for which to retrieve toolbox items.</param>
		/// <param name="host">The <c>IDesignerHost</c> for which to retrieve the toolbox items.</param>
		/// <returns>The <c>ToolboxItemCollection</c> that represents the available toolbox items for the category, or a null reference (Nothing in Visual Basic) if there are no available toolbox items.</returns>
		public ToolboxItemCollection GetToolboxItems(string category, IDesignerHost host)
		{
			Group group = null;
			foreach (Group g in Groups)
			{
				if (g.Text == category)
				{
					group = g;
					break;
				}
			}

			if (group != null)
			{
				// An empty group gives an empty collection, and an unknown category gives null.
				// Tools whose Tag is not a ToolboxItem appear as null entries.
				int n = group.Tools.Count;
				ToolboxItem[] items = new ToolboxItem[n];
				for (int i = 0; i < n; i++)
				{
					items[i] = group.Tools[i].Tag as ToolboxItem;
				}
				return new ToolboxItemCollection(items);
			}
			return null;
		}

		/// <summary>
		/// Gets the collection of ToolboxItems that are available for a specific category.
		/// </summary>
		/// <param name="category">The name of the category for which to retrieve toolbox items.</param>
		/// <returns>The ToolboxItemCollection that represents the available toolbox items for the category, or a null reference (Nothing in Visual Basic) if there are no available toolbox items.</returns>
		public ToolboxItemCollection GetToolboxItems(string category)
		{
			Group group = null;
			foreach (Group g in Groups)
			{
				if (g.Text == category)
				{
					group = g;
					break;
				}
			}

			if (group != null)
			{
				int n = group.Tools.Count;
				ToolboxItem[] items = new ToolboxItem[n];
				for (int i = 0; i < n; i++)
				{
					items[i] = group.Tools[i].Tag as ToolboxItem;
				}
				return new ToolboxItemCollection(items);
			}
			return null;
		}

		/// <summary>
		/// Gets a collection of ToolboxItems that are available for all categories.		
		/// </summary>
		/// <param name="host">The <c>IDesignerHost</c> for which to retrieve the toolbox items.</param>
		/// <returns>The <c>ToolboxItemCollection</c> that represents the available toolbox items for the category, or a null reference (Nothing in Visual Basic) if there are no available toolbox items.</returns>
		public ToolboxItemCollection GetToolboxItems(IDesignerHost host)
		{
			ArrayList tools = new ArrayList();
			foreach (Group g in Groups)
			{
				int n = g.Tools.Count;
				for (int i = 0; i < n; i++)
				{
					tools.Add (g.Tools[i].Tag as ToolboxItem);
				}
			}

			ToolboxItem[] items = null;
			// Items come in group order, then tool order. With no tools at all the result is null,
			// not an empty collection.
			if (tools.Count > 0)
			{
				items = new ToolboxItem[tools.Count];
				tools.CopyTo (items);
				return new ToolboxItemCollection(items);
			}
			return null;
		}

		/// <summary>
		/// Gets the collection of <c>ToolboxItem</c>s available for use in the toolbox.
		/// </summary>		
		/// <returns>The <c>ToolboxItemCollection</c> that represents the available toolbox items, or a null reference (Nothing in Visual Basic) if there are no available toolbox items.</returns>
		public ToolboxItemCollection GetToolboxItems()
		{
			ArrayList tools = new ArrayList();
			foreach (Group g in Groups)
			{
				int n = g.Tools.Count;
				for (int i = 0; i < n; i++)
				{
					tools.Add (g.Tools[i].Tag as ToolboxItem);
				}
			}

			ToolboxItem[] items = null;
			if (tools.Count > 0)
			{
				items = new ToolboxItem[tools.Count];
				tools.CopyTo (items);
				return new ToolboxItemCollection(items);
			}
			return null;
		}

		/// <summary>
		/// Determines whether the specified serialized data contains one or more filterable objects.
		/// </summary>
		/// <param name="serializedObject">The previously serialized data of a toolbox item.</param>
		/// <param name="filterAttributes">A collection of attributes by which the toolbox service can filter the tools it returns.</param>
		/// <returns>Always false.</returns>
		public bool IsSupported(object serializedObject, ICollection filterAttributes)
		{
			return false;
		}

		/// <summary>
		/// Determines whether the specified serialized data is associated with the specified designer host.
		/// </summary>
		/// <param name="serializedObject">The previously serialized data of a toolbox item.</param>
		/// <param name="host">The <see cref="IDesignerHost"/> with which to check compatibility.</param>
		/// <returns>Always false.</returns>
		public bool IsSupported(object serializedObject, IDesignerHost host)
		{			
			return false;
		}

		/// <summary>
		/// Determines whether the specified serialized data is the data of a <see cref="ToolboxItem"/>.
		/// </summary>
		/// <param name="serializedObject">The previously serialized data of a toolbox item.</param>
		/// <param name="host">The <see cref="IDesignerHost"/> to use for context.</param>
		/// <returns>Always true.</returns>
		public bool IsToolboxItem(object serializedObject, IDesignerHost host)
		{			
			return true;
		}

		/// <summary>
		/// Determines whether the specified serialized data is the data of a <see cref="ToolboxItem"/>.
		/// </summary>
		/// <param name="serializedObject">The previously serialized data of a toolbox item.</param>
		/// <returns>Always false.</returns>
		public bool IsToolboxItem(object serializedObject)
		{			
			return false;
		}

		/// <summary>
		/// Obsolete. This method is no longer supported.
		/// </summary>
		public void RemoveCreator(string format, IDesignerHost host)
		{			
			throw new NotImplementedException("The method or operation is not implemented.");
		}

		/// <summary>
		/// Obsolete. This method is no longer supported.
		/// </summary>
		public void RemoveCreator(string format)
		{			
			throw new NotImplementedException("The method or operation is not implemented.");
		}

		/// <summary>
		/// Removes the specified <see cref="ToolboxItem"/> from the toolbox when it belongs to any category.
		/// </summary>
		/// <param name="toolboxItem">The <c>ToolboxItem</c> to remove from the toolbox.</param>
		/// <param name="category">The specific category in which to remove the toolbox item.</param>
		public void RemoveToolboxItem(ToolboxItem toolboxItem, string category)
		{
			foreach (Group g in Groups)
			{
				if (g.Text == category)
				{
					foreach (Tool t in g.Tools)
					{
						// Matches on display name with a culture-sensitive CompareTo and removes
						// only the first match. Returning right after Remove keeps the foreach
						// from stepping on the changed collection.
						if (toolboxItem.DisplayName.CompareTo(t.Text) == 0)
						{
							g.Tools.Remove (t);
							return;
						}
					}
					// Only the first group with that name is searched.
					break;
				}
			}
		}

		/// <summary>
		/// Removes the specified <see cref="ToolboxItem"/> from the toolbox when it belongs to any category.
		/// </summary>
		/// <param name="toolboxItem">The <c>ToolboxItem</c> to remove from the toolbox.</param>
		public void RemoveToolboxItem(ToolboxItem toolboxItem)
		{
			// Searches only the open group, whatever the item's category.
			Group group = Selected;
			if (group == null)
			{
				return;
			}

			foreach (Tool t in group.Tools)
			{
				if (toolboxItem.DisplayName.CompareTo(t.Text) == 0)
				{
					group.Tools.Remove (t);
					return;
				}
			}
		}

		/// <summary>
		/// Occurs when the currently selected <c>ToolboxItem</c> has been used to create something.
		/// </summary>
		public void SelectedToolboxItemUsed()
		{			
			// Selected must be non-null here.
			Selected.ClearChecks();
		}

		/// <summary>
		/// Serializes the specified <see cref="ToolboxItem"/> for data transfer.
		/// </summary>
		/// <param name="toolboxItem">The <c>ToolboxItem</c> to serialize.</param>
		/// <returns>An object that serializes the <c>ToolboxItem</c>.</returns>
		public object SerializeToolboxItem(ToolboxItem toolboxItem)
		{			
			DataObject data = null;
			if (toolboxItem != null)
			{
				// A null item gives null rather than an empty DataObject.
				data = new DataObject(toolboxItem);
			}
			return data;
		}

		/// <summary>
		/// Sets the system mouse pointer.
		/// </summary>
		/// <returns>False if there is no design surface; otherwise, true.</returns>
		public bool SetCursor()
		{
			if (control == null)
			{
				return false;
			}

			// The cursor is a cross while a tool in the open group is selected, and the default
			// otherwise.
			if (Selected == null)
			{
				control.Cursor = Cursors.Default;
			}
			else
			{
				if (Selected.SelectedTool == null)
				{
					control.Cursor = Cursors.Default;
				}
				else
				{
					control.Cursor = Cursors.Cross;
				}
			}
			return true;
		}

		/// <summary>
		/// Sets the specified <c>ToolboxItem</c> to be the currently selected item.
		/// </summary>
		/// <param name="toolboxItem">The <c>ToolboxItem</c> to select.</param>
		public void SetSelectedToolboxItem(ToolboxItem toolboxItem)
		{
			// The open group is searched first, so a name found there wins over the same name in
			// other groups. Matching is by display name only.
			if (Selected != null)
			{
				foreach (Tool t in Selected.Tools)
				{
					if (t.Text == toolboxItem.DisplayName)
					{
						Selected.SelectedTool = t;
						return;
					}
				}
			}
			
			foreach (Group g in Groups)
			{
				foreach (Tool t in g.Tools)
				{
					if (t.Text == toolboxItem.DisplayName)
					{						
						Selected = g;
						g.SelectedTool = t;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Gets the collection of registered category names.
		/// </summary>
		public CategoryNameCollection CategoryNames
		{
			get
			{
				// A snapshot in group order; later group changes do not update it.
				String[] names = new string[Groups.Count];
				int i = 0;
				foreach (Group g in Groups)
				{
					names[i] = g.Text;
					i++;
				}

				CategoryNameCollection categories = new CategoryNameCollection(names);
				return categories;
			}
		}

		/// <summary>
		/// Gets or sets the selected category.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SelectedCategory
		{
			get
			{
				if (Selected == null)
				{
					return string.Empty;
				}

				return Selected.Text;
			}
			set
			{
				// The first group with that exact text becomes selected. An unknown name leaves
				// the selection unchanged.
				foreach (Group g in Groups)
				{
					if (g.Text == value)
					{
						Selected = g;
						break;
					}
				}
			}
		}
		#endregion
	}

	#endregion
}
