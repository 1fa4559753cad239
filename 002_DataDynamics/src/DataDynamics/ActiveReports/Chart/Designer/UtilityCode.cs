/*
 * Helpers for the chart designer's editors: refilling combo boxes while keeping the selection,
 * listing enum fields as name/value pairs, showing localized enum text, swapping the control
 * hosted in a panel, copying a graph by an XML round trip, building property display names, and
 * making unused item names. Localized strings come from ResourceLoader by key, and the raw text is
 * used when the lookup returns null or empty. NamedValue carries the pairs that GetEnumValues
 * produces.
 */
namespace DataDynamics.ActiveReports.Chart.Designer
{
	using System;
	using System.Drawing;
	using System.Xml;
	using System.Collections;
	using System.Reflection;
	using System.Windows.Forms;
	using DataDynamics.ActiveReports.Chart.Exchange;
	using DataDynamics.ActiveReports.Chart.Globalization;

	internal sealed class EditorHelpers
	{
		public const string NoneText = "(none)";

		private EditorHelpers() {}

		//--------------------------------------------------------------------------------
		public static void FillComboBox(IList collection, ComboBox comboBox, bool addEmptyEntry)
		{
			// The selection is saved before Items.Clear drops it, so it can be restored if the new
			// collection still contains that item.
			object savedSelectedItem = comboBox.SelectedItem;

			comboBox.Items.Clear();

			// add a (empty) element (if true value passed)
			if(addEmptyEntry == true) comboBox.Items.Add(NoneText);

			// When collection is null, only the optional "(none)" entry is added and nothing is
			// selected.
			if (collection != null)
			{
				foreach(object item in collection)
				{
					comboBox.Items.Add(item);
				}
				// if we were able to select the saved item, then do so
				if (savedSelectedItem != null && collection.Contains(savedSelectedItem))
				{
					comboBox.SelectedItem = savedSelectedItem;
				}
				else if( addEmptyEntry == true)
				{
					// otherwise, at least select the empty entry
					comboBox.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// Only static fields are taken, which for an enum are its members and not the instance
		/// field holding the value; e.g. an enum {A = 1, B = 2} yields NamedValue("A", 1) and
		/// NamedValue("B", 2), with each value unboxed to int.
		/// </summary>
		public static object[] GetEnumValues(Type enumType)
		{
			MemberInfo[] members = enumType.GetMembers();
			ArrayList list = new ArrayList();
			for(int i = 0; i < members.Length; i++)
			{
				MemberInfo member = members[i];

				if( member.MemberType == MemberTypes.Field )
				{
					System.Reflection.FieldInfo fieldInfo = member as System.Reflection.FieldInfo;

					if( fieldInfo.IsStatic )
					{
						list.Add(new NamedValue(fieldInfo.Name,(int) fieldInfo.GetValue(null)));
					}
				}
			}

			return list.ToArray();
		}

		/// <summary>
		/// Wraps an enum value so a list shows localized text while Item still yields the raw
		/// value.
		/// </summary>
		public class LocalizedItem
		{
			object m_item;
			string m_text;
			Type m_type;

			public LocalizedItem(object item, Type type)
			{
				m_item = item;
				m_type = type;
				m_text = string.Empty;
			}

			public object Item
			{
				get { return m_item; }
			}

			public override string ToString()
			{
				// The text is looked up once and cached; only an empty result causes the lookup to
				// run again.
				if (m_text.Length == 0)
					m_text = GetDisplayText(m_item, m_type);

				return m_text;
			}

			public override bool Equals(object obj)
			{
				// item comparison?
				if (obj is LocalizedItem)
				{
					// Matching another LocalizedItem or a raw value of m_type by its item lets a
					// combo box find a wrapper from a plain enum value.
					LocalizedItem ei = obj as LocalizedItem;
					return Item.Equals(ei.Item);
				}
				// raw object comparison?
				if (obj.GetType() == m_type)
				{
					return Item.Equals(obj);
				}
				else
					return base.Equals (obj);
			}

			public override int GetHashCode()
			{
				return m_item.GetHashCode();
			}

			public static string GetDisplayText(object item, Type type)
			{
				string text = item.ToString();
				// For a type Foo and a value Bar, the key is "Enum_Foo_Bar".
				string key = string.Format ("Enum_{0}_{1}",type.Name,text);

				string locText = ResourceLoader.GetString(key);

				if( locText != null && locText.Length > 0)
				{
					text = locText;
				}

				return text;
			}
		}

		public static void ShowEditorControl(Control hostPanel, Control editorCtl)
		{
			hostPanel.SuspendLayout();

			// The controls are copied into an ArrayList first, so removing them does not change
			// the collection being iterated.
			foreach(Control ctl in new ArrayList(hostPanel.Controls))
			{
				hostPanel.Controls.Remove(ctl);
			}

			if( editorCtl != null )
			{
				hostPanel.Controls.Add(editorCtl);
				editorCtl.Dock = DockStyle.Fill;
			}
			hostPanel.ResumeLayout(true);
		}

		public static SharpGraph CloneGraph(SharpGraph source)
		{
			SharpGraph graph = new SharpGraph();

			EditorHelpers.CopyGraph(source,graph);

			return graph;
		}

		public static void CopyGraph(SharpGraph source, SharpGraph target)
		{
			// use serialization (XML) to do the copying
			XmlDocument doc = new XmlDocument();
			XmlElement element = doc.CreateElement("SharpGraph");

			Persistence.ToXml(source,element, true);

			try
			{
				// The target's own design mode is saved before loading, so it is kept instead of
				// the state read from the source.
				bool savedDesignMode = target.IsDesignMode;

				// BeginInit comes before loading and EndInit sits in finally, so the target leaves
				// init state even when loading fails; errors are shown in a message box, not
				// rethrown.
				target.BeginInit ();

				Persistence.FromXml(target, element);

				// the data source is not serialized, so copy it as object
				target.DataSource = source.DataSource;

				// at last, recover design mode again
				target.IsDesignMode = savedDesignMode;
			}
			catch(Exception catchErr)
			{
				string strErr = ResourceLoader.GetFormattedString("Error_CopyControl_Failed", new object[] { catchErr.Message, catchErr.StackTrace, catchErr.ToString() } );

				System.Windows.Forms.MessageBox.Show(strErr,
					ResourceLoader.GetString("Error_CopyControl_MsgTitle"),
					MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			finally
			{
				target.EndInit ();
			}
		}

		//--------------------------------------------------------------------------------
		/// <summary>
		/// Build the cleaned (and localizable) string of the given variable name
		/// </summary>
		/// <param name="propName">The name of the variable</param>
		/// <returns>The cleaned (and localizable) string</returns>
		public static string GetPropertyDisplayName(string propName)
		{
			// 1. search for resource item
			string key = String.Format("Property.Name.{0}", propName);

			string propNameFromRes = ResourceLoader.GetString(key);

			// 2. name not found in res: fall back to simple padding
			if( (propNameFromRes != null) && (propNameFromRes.Length > 0) )
			{
				return propNameFromRes;
			}
			else
			{
				// Capacity is capped at twice the name's length, which is enough because at most
				// one space is added per character; e.g. "BackColor" becomes "Back Color", and a
				// leading capital gets no space because the builder is still empty.
				System.Text.StringBuilder builder = new System.Text.StringBuilder(propName.Length, 2*propName.Length);
				foreach(char ch in propName)
				{
					if(Char.IsUpper(ch) && (builder.Length > 0) )
						builder.Append(' ');

					builder.Append(ch);
				}
				return builder.ToString();
			}
		}

		public static string GetNextItemName (string namePrefix, CollectionEditor collectionEditor)
		{
			// Without an editor or a data source, the prefix is returned without a number.
			if( (collectionEditor != null ) && (collectionEditor.DataSource != null) )
			{
				return GenerateUniqueName(namePrefix, collectionEditor.DataSource);
			}

			return namePrefix;
		}

		public static string GenerateUniqueName (string namePrefix, IList collection)
		{
			// first check, if there are used names

			ArrayList usedNames = new ArrayList(collection.Count);

			for(int i=0; i < collection.Count; i++)
			{
				usedNames.Add(collection[i].ToString());
			}

			// Numbering starts after the item count and steps up until the name matches no item's
			// ToString(); e.g. prefix "Series" with items Series1 and Series3 tries Series3, then
			// returns Series4.
			int newNr = collection.Count;
			string newName;

			do
			{
				newNr++;
				newName = namePrefix + newNr.ToString();
			}while( usedNames.Contains(newName) );

			return newName;
		}

		/// <summary>
		/// The empty first entry stands for no number format.
		/// </summary>
		static string[] labelLayouts = new string[] {String.Empty,"{Value:#}","{Value:#.00}","{Pct:#}%","{PPct:#}%"};

		public static string[] GetNumberFormats()
		{
			return labelLayouts;
		}

		public static void RefreshMarkerSize (Marker marker)
		{
			// Raising Size by one and lowering it again leaves the value unchanged but runs the
			// Size setter twice, so whatever it does on assignment is repeated.
			marker.Size += 1;
			marker.Size -= 1;
		}
	}

	internal sealed class NamedValue
	{
		public string Name;
		public int Value;
		public NamedValue(string s, int i)
		{
			Name = s;
			Value = i;
		}

		public override string ToString()
		{return Name;}

		public override bool Equals(object o)
		{
			NamedValue other = o as NamedValue;

			if( other == null ) return false;

			// Both Name and Value must match; GetHashCode XORs the hashes of both, so equal pairs
			// get equal hash codes.
			return ((other.Value == this.Value) && (other.Name == this.Name));
		}

		public override int GetHashCode()
		{
			return this.Value.GetHashCode() ^ this.Name.GetHashCode();
		}
	}
}
