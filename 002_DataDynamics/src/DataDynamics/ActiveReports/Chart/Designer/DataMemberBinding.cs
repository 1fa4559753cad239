/*
 * Static helpers for designer value-member pickers. BindPanels fills each ValuePanel's combo box
 * with member names from the chart's data source, FillPanels shows a series' current X and Y
 * members, and ApplyPanels writes the choices back. Y members are kept as one comma-separated
 * string, split by a regex that ignores commas inside parentheses. "(none)" marks an unused slot
 * and is stored as an empty string. CreateNamedComponent adds a new component to a designer host.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms.Design;

using DataDynamics.ActiveReports.Chart.Globalization;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	using Label = System.Windows.Forms.Label;
	/// <summary>
	/// Helper methods for choosers.
	/// </summary>
	internal class DataMemberBinding
	{
		#region Helper Methods

		// default value for comboboxes in choosers
		private const string NoneValue = "(none)";
		/// <summary>
		/// ApplyPanels joins Y member names with this character, and the list regex splits on it.
		/// </summary>
		private const char Separator = ',';

		/// <summary>
		/// Private constructor: the class is used only through its static members.
		/// </summary>
		private DataMemberBinding()
		{
		}

		/// <summary>
		/// True for any IEnumerable component and for the listed ADO.NET data and command types.
		/// </summary>
		public static bool IsDataSource(IComponent component)
		{
			if (component is IEnumerable ||
				component is DataSet ||
				component is DataView ||
				component is DataTable ||
				component is SqlCommand ||
				component is OleDbCommand ||
				component is OleDbDataAdapter ||
				component is SqlDataAdapter)
			{
				return true;
			}
			return false;
		}

		#endregion Helper Methods

		#region Static Members

		// regular expression for comma separated list
		private static Regex listRegex = new Regex(
			@"(?<=(,|^))(?>
				[^(),]+ |
					\(
					(?> [^()]+ | \( (?<pnths>) | \) (?<-pnths>) )* (?(pnths)(?!))
					\)
				)*",
			RegexOptions.IgnoreCase|
			RegexOptions.Compiled|
			RegexOptions.ExplicitCapture|
			RegexOptions.IgnorePatternWhitespace);

		#endregion Static Members

		/// <summary>
		/// Groups the panel, caption label and combo box that make up one value-member picker.
		/// </summary>
		internal struct ValuePanel
		{
			public ValuePanel(Panel panelCtl, Label labelCtl, ComboBox comboCtl)
			{
				this.Panel = panelCtl;
				this.Label = labelCtl;
				this.ComboBox = comboCtl;
			}
			public readonly Panel Panel;
			public readonly Label Label;
			public readonly ComboBox ComboBox;
		}

		public static IComponent CreateNamedComponent(string typeName, IDesignerHost designerHost)
		{
			if (designerHost == null)
				return null;

			IComponent newComponent = null;
			// Resolves the name through the host; an unknown type returns null without creating
			// anything.
			Type type = designerHost.GetType(typeName);

			if (type != null)
			{
				// Creation and the Text update run inside one designer transaction and are
				// committed together.
				using (DesignerTransaction creationTransaction = designerHost.CreateTransaction("Creating new " + typeName))
				{
					newComponent = designerHost.CreateComponent(type);

					PropertyDescriptor pdText = TypeDescriptor.GetProperties(newComponent)["Text"];
					// A component with a string Text property gets its site name as its initial
					// text.
					if (pdText != null && pdText.PropertyType == typeof (string))
					{
						pdText.SetValue(newComponent, newComponent.Site.Name);
					}
					creationTransaction.Commit();
				}
				designerHost.Activate();
			}

			return newComponent;
		}

		/// <summary>
		/// Get a list of potential value member names for the indicated data source
		/// </summary>
		public static ArrayList GetDataMembers(object dataSource, bool forYValue)
		{
			return BindingUtil.GetDataMembers(dataSource, forYValue);
		}

		/// <summary>
		/// Parses the comma sepapated list of fields for each axis.
		/// </summary>
		public static string[] SplitValueMembers(string valueMembersList)
		{
			string[] val = null;
			// Null or empty input yields an empty array, never null.
			if (valueMembersList != null && valueMembersList != string.Empty)
			{
				// Each match is one item. A comma inside balanced parentheses does not split,
				// because the balancing group must return to zero before an item can end. Example:
				// "a, f(b,c), d" gives "a", "f(b,c)" and "d" after trimming.
				MatchCollection matches = listRegex.Matches(valueMembersList);
				val = new string[matches.Count];
				for (int i = 0; i < matches.Count; i++)
					val[i] = matches[i].Value.Trim();
			}
			else
			{
				val = new string[]{};
			}
			return val;
		}

		public static void FillPanels(ChartTypeConfig config, Series series, ValuePanel[] panels)
		{
			string[] yName = SplitValueMembers(series.ValueMembersY);

			int n = 0;
			// Visible panel count: the required series count, plus one more when the chart is not
			// XY.
			int count = config.RequiredSeriesCount + (config.IsXY ? 0 : 1);
			for (int i = 0; i < panels.Length; i++)
			{
				ValuePanel panel = panels[i];
				panel.Panel.Visible = i < count;

				string name = string.Empty;
				string sel = string.Empty;

				if (i == 0)
				{
					name = string.Format("{0}:", config.IsXY ? ResourceLoader.GetString("String_ValueX") : ResourceLoader.GetString("String_ValueXName"));
					sel = series.ValueMemberX;
				}
				else
				{
					// The first Y label has no number, and later ones are numbered from 2: n = 1
					// gives " 2".
					name = ResourceLoader.GetFormattedString("String_ValueY", n > 0 ? " " + (n + 1) : string.Empty);
					name += ':';

					// A missing Y entry leaves the panel showing "(none)".
					if (yName.Length > n)
						sel = yName[n];

					n++;
				}

				if (sel == null || sel == string.Empty) 
					sel = NoneValue;

				panel.Label.Text = name;
				panel.ComboBox.Text = sel;
			}
		}

		public static void ApplyPanels(Series series, ChartTypeConfig config, ValuePanel[] panels)
		{
			int count = config.RequiredSeriesCount + (config.IsXY ? 0 : 1);

			// "(none)" is stored as an empty X member.
			series.ValueMemberX = panels[0].ComboBox.Text == NoneValue ? string.Empty : panels[0].ComboBox.Text;
			string list = string.Empty;
			bool all = true;
			for (int i = 1; i < count && i < panels.Length; i++)
			{
				// Every Y slot adds a separator even when it holds "(none)", so positions survive.
				// Panels "(none)" then "B" give ",,B", which is stored as ",B" once the first
				// comma is dropped. FillPanels reads that back as an empty slot followed by B.
				list += Separator;
				if (NoneValue != panels[i].ComboBox.Text)
				{
					all = false;
					list += panels[i].ComboBox.Text;
				}
			}

			// When every Y slot is "(none)", an empty string is stored rather than a run of
			// commas.
			series.ValueMembersY = all ? string.Empty : list.Substring(1);
		}


		public static void BindPanels(SharpGraph control, ChartTypeConfig config, ValuePanel[] panels)
		{
			object ds = control.DataSource;
			int n = 0;

			// Only non-XY charts give panel 0 the X member list; for XY charts every panel, panel
			// 0 included, gets the Y list.
			if (!(config.IsXY))
			{
				ArrayList xName = null;
				// If the member lookup throws, the list holds only the "(none)" entry added next.
				try { xName = BindingUtil.GetDataMembers(ds, false); }
				catch { xName = new ArrayList(); }
				// for bar charts, no series contributes any X data, so tack this value onto the list:
				xName.Add(NoneValue);

				string[] xNameStr = new string[xName.Count];
				for (int i = 0; i < xName.Count; i++)
				{
					string s = (string)xName[i];
					// Names containing a space are shown in braces, so Unit Price becomes {Unit
					// Price}.
					if (s.IndexOf(' ') >= 0)
						s = "{" + s + "}";
					xNameStr[i] = s;
				}

				panels[0].ComboBox.Items.Clear();
				panels[0].ComboBox.Items.AddRange(xNameStr);
				n = 1;
			}
			ArrayList yName = null;
			try { yName = BindingUtil.GetDataMembers(ds, true); }
			catch { yName = new ArrayList(); }
			yName.Add(NoneValue);

			string[] yNameStr = new string[yName.Count];
			for (int i = 0; i < yName.Count; i++)
			{
				string s = (string)yName[i];
				if (s.IndexOf(' ') >= 0)
					s = "{" + s + "}";
				yNameStr[i] = s;
			}

			for (int i = n; i < panels.Length; i++)
			{
				panels[i].ComboBox.Items.Clear();
				panels[i].ComboBox.Items.AddRange(yNameStr);
			}
		}
	}
}
