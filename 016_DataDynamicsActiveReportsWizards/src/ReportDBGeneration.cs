namespace DataDynamics.ActiveReports.Wizards.DataBaseWizard
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;
	using DataDynamics.ActiveReports;
	using DataDynamics.ActiveReports.DataSources;
	using Label = DataDynamics.ActiveReports.Label;
	using TextBox = DataDynamics.ActiveReports.TextBox;

	/// <summary>
	/// The database wizard's model and report builder: the database, the chosen tables, fields and
	/// relations, the group levels, the four sort levels, the style (0 Bold, 1 Casual, 2 Compact,
	/// 3 Corporate, 4 Formal, 5 Soft Gray) and the title. The table list shows each table as
	/// "Table: name"; the field lists show "Table.Field".
	/// </summary>
	internal class ReportDBGeneration
	{
		public DataSource oDataSource = new DataSource();
		public WizTableDefs SelectedTables = new WizTableDefs();
		public WizFields SelectedFields = new WizFields();
		public WizFields GroupFields = new WizFields();
		public WizFields SortFields = new WizFields();
		public WizRelations SelectedRelations = new WizRelations();
		/// <summary>
		/// The sort page's levels: sName is the field's "Table.Field", iPos its place on the
		/// level's list (0 none).
		/// </summary>
		public TypSortField[] aSortFields = new TypSortField[4];
		public int iGroupFields;
		public int style;
		public string title = "ActiveReports";

		private static readonly string[] styleNames = { "Bold", "Casual", "Compact", "Corporate", "Formal", "Soft Gray" };

		public ReportDBGeneration()
		{
			for (int i = 0; i < aSortFields.Length; i++)
			{
				aSortFields[i] = new TypSortField();
				aSortFields[i].sName = "";
				aSortFields[i].bAsc = true;
			}
		}

		/// <summary>
		/// Lists the database's tables, system tables only when asked, and selects the first.
		/// </summary>
		public void FillTablesCombo(ComboBox cboTables, bool bSystemTables)
		{
			cboTables.Items.Clear();
			foreach (WizTableDef table in oDataSource.tableDefs)
			{
				if (bSystemTables || !table.IsSystem)
					cboTables.Items.Add("Table: " + table.TableName);
			}
			if (cboTables.Items.Count > 0)
				cboTables.SelectedIndex = 0;
		}

		/// <summary>
		/// Lists the fields of the table entry ("Table: name") that are not chosen yet.
		/// </summary>
		public void RefreshFieldsList(string tableEntry, ListBox lstFields)
		{
			lstFields.Items.Clear();
			WizTableDef table = oDataSource.tableDefs[tableEntry.Substring(7)];
			if (table == null)
				return;
			foreach (SelectedField field in table.Fields)
			{
				if (SelectedFields[field.Key] == null)
					lstFields.Items.Add(field.FieldName);
			}
		}

		/// <summary>
		/// Chooses a field of a table (iSourceType 1: a table, the only source the table list
		/// offers); its table joins the chosen tables.
		/// </summary>
		public void AddSelectedField(string fieldName, string tableName, int iSourceType)
		{
			WizTableDef table = oDataSource.tableDefs[tableName];
			SelectedFields.Add(table.Fields[tableName + "." + fieldName], 0);
			if (SelectedTables[tableName] == null)
				SelectedTables.Add(table);
		}

		/// <summary>
		/// Chooses every field of the table not chosen yet, and lists each on lstSelFields.
		/// </summary>
		public void AddSelectAll(string tableName, int iSourceType, ListBox lstSelFields)
		{
			foreach (SelectedField field in oDataSource.tableDefs[tableName].Fields)
			{
				if (SelectedFields[field.Key] != null)
					continue;
				AddSelectedField(field.FieldName, tableName, iSourceType);
				lstSelFields.Items.Add(field.Key);
			}
		}

		/// <summary>
		/// The report's query: the chosen fields of the chosen tables, joined by the chosen
		/// relations, ordered by the group levels and then the sort levels. SortFields is filled
		/// from the sort page's levels here.
		/// </summary>
		public string GetSQL()
		{
			SortFields.RemoveAll();
			foreach (TypSortField sort in aSortFields)
			{
				if (sort.iPos > 0)
					SortFields.Add(SelectedFields[sort.sName], sort.bAsc ? 0 : 1);
			}
			List<string> fields = new List<string>();
			foreach (SelectedField field in SelectedFields)
				fields.Add("[" + field.TableName + "].[" + field.FieldName + "]");
			List<string> tables = new List<string>();
			foreach (WizTableDef table in SelectedTables)
				tables.Add("[" + table.TableName + "]");
			List<string> joins = new List<string>();
			foreach (WizRelation relation in SelectedRelations)
				joins.Add(relation.WhereClause);
			List<string> order = new List<string>();
			foreach (WizFields list in new WizFields[] { GroupFields, SortFields })
			{
				foreach (SelectedField field in list)
					order.Add("[" + field.TableName + "].[" + field.FieldName + "]" + (field.SortOrder == 1 ? " DESC" : ""));
			}
			string sql = "SELECT " + string.Join(", ", fields.ToArray()) + " FROM " + string.Join(", ", tables.ToArray());
			if (joins.Count > 0)
				sql += " WHERE " + string.Join(" AND ", joins.ToArray());
			if (order.Count > 0)
				sql += " ORDER BY " + string.Join(", ", order.ToArray());
			return sql;
		}

		/// <summary>
		/// The summary page's text: title, style, fields, group levels, sort levels and query.
		/// </summary>
		public string GetSummary()
		{
			StringBuilder summary = new StringBuilder();
			summary.Append("Title: " + title + "\r\n");
			summary.Append("Style: " + styleNames[style] + "\r\n");
			summary.Append("Fields:");
			foreach (SelectedField field in SelectedFields)
				summary.Append(" " + field.Key);
			summary.Append("\r\nGroup levels:");
			foreach (SelectedField field in GroupFields)
				summary.Append(" " + field.Key + (field.SortOrder == 1 ? " (descending)" : ""));
			string sql = GetSQL();
			summary.Append("\r\nSort order:");
			foreach (SelectedField field in SortFields)
				summary.Append(" " + field.Key + (field.SortOrder == 1 ? " (descending)" : ""));
			summary.Append("\r\nQuery: " + sql);
			return summary.ToString();
		}

		/// <summary>
		/// The six styles' title, column heading and field text, and the rule under the headings.
		/// </summary>
		private static TypLayoutStyle GetLayoutStyle(int index)
		{
			TypLayoutStyle look = new TypLayoutStyle();
			look.sName = styleNames[index];
			switch (index)
			{
				case 0:
					SetStyles(look, "Arial", 20, 10, 10, FontStyle.Bold, Color.Navy, Color.Silver, LineStyle.Solid, 3);
					break;
				case 1:
					SetStyles(look, "Comic Sans MS", 18, 10, 9, FontStyle.Italic, Color.DarkGreen, Color.Transparent, LineStyle.Dot, 1);
					break;
				case 2:
					SetStyles(look, "Arial", 12, 8, 8, FontStyle.Bold, Color.Black, Color.Transparent, LineStyle.Solid, 1);
					break;
				case 3:
					SetStyles(look, "Times New Roman", 18, 10, 10, FontStyle.Bold, Color.Maroon, Color.Transparent, LineStyle.Solid, 2);
					break;
				case 4:
					SetStyles(look, "Times New Roman", 22, 11, 10, FontStyle.Italic, Color.Black, Color.Transparent, LineStyle.Dash, 1);
					break;
				default:
					SetStyles(look, "Arial", 16, 9, 9, FontStyle.Bold, Color.DimGray, Color.Gainsboro, LineStyle.Solid, 1);
					break;
			}
			return look;
		}

		private static void SetStyles(TypLayoutStyle look, string font, int titleSize, int labelSize, int fieldSize, FontStyle labelStyle, Color color, Color labelBack, LineStyle line, int lineWeight)
		{
			look.styTitle = GetTypeStyle(font, titleSize, FontStyle.Bold, color, Color.Transparent);
			look.styDetLabels = GetTypeStyle(font, labelSize, labelStyle, color, labelBack);
			look.styDetFields = GetTypeStyle(font, fieldSize, FontStyle.Regular, Color.Black, Color.Transparent);
			look.iLineStyle = line;
			look.cLineColor = color;
			look.iLineWeight = lineWeight;
		}

		private static TypeStyle GetTypeStyle(string font, int size, FontStyle fontStyle, Color color, Color back)
		{
			TypeStyle sty = new TypeStyle();
			sty.sFontName = font;
			sty.iFontSize = size;
			sty.bFontBold = (fontStyle & FontStyle.Bold) != 0;
			sty.bFontItalic = (fontStyle & FontStyle.Italic) != 0;
			sty.cFontColor = color;
			sty.iBackColor = back;
			return sty;
		}

		private static Font GetFont(TypeStyle sty)
		{
			return new Font(sty.sFontName, sty.iFontSize, (sty.bFontBold ? FontStyle.Bold : FontStyle.Regular) | (sty.bFontItalic ? FontStyle.Italic : FontStyle.Regular));
		}

		private static Label AddLabel(Section section, string name, string text, TypeStyle sty, float left, float width, float height)
		{
			Label label = new Label();
			label.Name = name;
			label.Text = text;
			label.Font = GetFont(sty);
			label.ForeColor = sty.cFontColor;
			label.BackColor = sty.iBackColor;
			label.Location = new PointF(left, 0);
			label.Size = new SizeF(width, height);
			section.Controls.Add(label);
			return label;
		}

		private static TextBox AddTextBox(Section section, string name, string dataField, TypeStyle sty, float left, float width, float height)
		{
			TextBox textBox = new TextBox();
			textBox.Name = name;
			textBox.DataField = dataField;
			textBox.Text = dataField;
			textBox.Font = GetFont(sty);
			textBox.ForeColor = sty.cFontColor;
			textBox.Location = new PointF(left, 0);
			textBox.Size = new SizeF(width, height);
			section.Controls.Add(textBox);
			return textBox;
		}

		/// <summary>
		/// Builds the report in a new report of the host, named after the title: the query on the
		/// database, the title in the report header, the column headings and a rule in the page
		/// header, one group header per group level (outermost first) showing its field, and the
		/// other fields side by side in the detail, in the chosen style.
		/// </summary>
		public ActiveReport[] CreateReportDesigner(IPlugInHost host)
		{
			ActiveReport report = host.NewReport(title) as ActiveReport;
			OleDBDataSource dataSource = new OleDBDataSource();
			dataSource.ConnectionString = oDataSource.connectionStr;
			dataSource.SQL = GetSQL();
			report.DataSource = dataSource;

			TypLayoutStyle look = GetLayoutStyle(style);
			report.Sections.InsertReportHF();
			report.Sections.InsertPageHF();
			for (int i = 0; i < GroupFields.Count; i++)
				report.Sections.InsertGroupHF();

			List<SelectedField> details = new List<SelectedField>();
			foreach (SelectedField field in SelectedFields)
			{
				if (GroupFields[field.Key] == null)
					details.Add(field);
			}
			float width = report.PrintWidth;
			float column = width / Math.Max(1, details.Count);
			int group = 0;
			foreach (Section section in report.Sections)
			{
				switch (section.Type)
				{
					case SectionType.ReportHeader:
						AddLabel(section, "lblTitle", title, look.styTitle, 0, width, 0.5f);
						section.Height = 0.6f;
						break;
					case SectionType.PageHeader:
						for (int i = 0; i < details.Count; i++)
							AddLabel(section, "lbl" + i, details[i].FieldName, look.styDetLabels, i * column, column, 0.25f);
						Line line = new Line();
						line.Name = "lnHeading";
						line.X1 = 0;
						line.X2 = width;
						line.Y1 = line.Y2 = 0.28f;
						line.LineStyle = look.iLineStyle;
						line.LineColor = look.cLineColor;
						line.LineWeight = look.iLineWeight;
						section.Controls.Add(line);
						section.Height = 0.32f;
						break;
					case SectionType.GroupHeader:
						SelectedField level = GroupFields[group];
						((GroupHeader)section).DataField = level.FieldName;
						AddTextBox(section, "txtGroup" + group, level.FieldName, look.styDetLabels, group * 0.25f, width - group * 0.25f, 0.25f);
						section.Height = 0.3f;
						group++;
						break;
					case SectionType.Detail:
						for (int i = 0; i < details.Count; i++)
							AddTextBox(section, "txt" + i, details[i].FieldName, look.styDetFields, i * column, column, 0.2f);
						section.Height = 0.22f;
						break;
					case SectionType.GroupFooter:
					case SectionType.ReportFooter:
						section.Height = 0;
						break;
				}
			}
			return new ActiveReport[] { report };
		}
	}
}
