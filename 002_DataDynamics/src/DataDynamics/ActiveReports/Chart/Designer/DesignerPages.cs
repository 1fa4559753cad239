using System;
using System.Collections;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	/// <summary>
	/// A designer page that shows the properties of the item selected in its collection editor.
	/// </summary>
	internal abstract class ItemPropertiesPage : UserControl, IDesignerEditor
	{
		private readonly ObjectPropertiesPane pane = new ObjectPropertiesPane();
		private CollectionEditor editor;
		private SharpGraph chart;

		protected ItemPropertiesPage()
		{
			pane.Dock = DockStyle.Fill;
			Controls.Add(pane);
			Enabled = false;
		}

		/// <summary>The item type this page edits.</summary>
		protected abstract Type ItemType { get; }

		/// <summary>A new item for the collection, named after the prefix; null when the page adds none.</summary>
		protected abstract object CreateItem();

		protected CollectionEditor CollectionEditor { get { return editor; } }

		protected SharpGraph Graph { get { return chart; } }

		public CollectionEditor Editor { set { editor = value; } }

		public ChartDesignerForm Form { set { } }

		public SharpGraph Chart
		{
			set
			{
				chart = value;
				pane.SetGraphControl(value);
			}
		}

		public void OnCollectionChange(CollectionChangeKind type)
		{
		}

		public void OnSelectionChange(object selectedItem)
		{
			if (selectedItem != null && !ItemType.IsInstanceOfType(selectedItem))
				selectedItem = null;
			pane.SelectedObject = selectedItem;
			Enabled = selectedItem != null;
		}

		public void OnItemAddEvent(out object newItem)
		{
			newItem = CreateItem();
		}

		/// <summary>Selects the last item of the chain when it is of this page's type, and takes it off the chain.</summary>
		public bool ActivateItem(ArrayList parentCollection)
		{
			int length = parentCollection.Count;
			if (length == 0)
				return true;
			if (!ItemType.IsInstanceOfType(parentCollection[length - 1]))
				return false;
			if (editor != null)
				editor.SelectedValue = parentCollection[length - 1];
			parentCollection.RemoveAt(length - 1);
			return true;
		}
	}

	/// <summary>The designer step that edits the chart areas.</summary>
	internal class ChartAreasPage : ItemPropertiesPage
	{
		protected override Type ItemType { get { return typeof(ChartArea); } }

		protected override object CreateItem()
		{
			ChartArea area = new ChartArea();
			area.Name = EditorHelpers.GetNextItemName("chartArea", CollectionEditor);
			return area;
		}
	}

	/// <summary>The designer step that edits the titles.</summary>
	internal class TitlesPage : ItemPropertiesPage
	{
		protected override Type ItemType { get { return typeof(Title); } }

		protected override object CreateItem()
		{
			Title title = new Title();
			title.Name = EditorHelpers.GetNextItemName("title", CollectionEditor);
			title.Text = title.Name;
			return title;
		}
	}

	/// <summary>Edits the wall range selected in a chart area's list of wall ranges; the designer form makes new ones.</summary>
	internal class WallRangeEditor : ItemPropertiesPage
	{
		protected override Type ItemType { get { return typeof(WallRange); } }

		protected override object CreateItem()
		{
			return null;
		}
	}
}
