using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace DataDynamics.ActiveReports.Wizards.DataBaseWizard
{
	/// <summary>
	/// A field of a table: a column of a table definition, or a field chosen for the report (on
	/// the field, group or sort lists). Its key is "Table.Field", the text the wizard's lists show.
	/// </summary>
	internal class SelectedField
	{
		public string TableName;
		public string FieldName;
		public DbType FieldType;
		/// <summary>
		/// On the group and sort lists: 0 ascending, 1 descending.
		/// </summary>
		public int SortOrder;

		public SelectedField(string tableName, string fieldName, DbType fieldType)
		{
			TableName = tableName;
			FieldName = fieldName;
			FieldType = fieldType;
		}

		public string Key
		{
			get { return TableName + "." + FieldName; }
		}
	}

	/// <summary>
	/// A list of the wizard's items, by position or by key. Remove takes a key; a key that is
	/// not there removes nothing.
	/// </summary>
	internal class WizList<T> : IEnumerable
	{
		protected readonly List<T> items = new List<T>();
		private readonly Func<T, string> key;

		public WizList(Func<T, string> key)
		{
			this.key = key;
		}

		public int Count
		{
			get { return items.Count; }
		}

		public T this[int index]
		{
			get { return items[index]; }
		}

		/// <summary>
		/// Null when no item has the key.
		/// </summary>
		public T this[string sKey]
		{
			get { return items.Find(item => key(item) == sKey); }
		}

		public void Remove(object sKey)
		{
			items.RemoveAll(item => key(item) == sKey.ToString());
		}

		public void RemoveAll()
		{
			items.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}

	/// <summary>
	/// The chosen fields, group levels and sort fields, in the order they were added.
	/// </summary>
	internal class WizFields : WizList<SelectedField>
	{
		public WizFields() : base(field => field.Key)
		{
		}

		/// <summary>
		/// Adds a copy of the field with the sort order, so the same field may stand on the group
		/// and sort lists in different orders.
		/// </summary>
		public void Add(SelectedField field, int sortOrder)
		{
			SelectedField entry = new SelectedField(field.TableName, field.FieldName, field.FieldType);
			entry.SortOrder = sortOrder;
			items.Add(entry);
		}
	}
}
