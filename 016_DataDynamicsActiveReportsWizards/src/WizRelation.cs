namespace DataDynamics.ActiveReports.Wizards.DataBaseWizard
{
	/// <summary>
	/// A join of two tables: the primary table's column equals the foreign table's column.
	/// WhereClause is that condition as the report's query writes it ("[T].[C] = [U].[D]").
	/// </summary>
	internal class WizRelation
	{
		public string TablePrimary;
		public string TableForeign;
		public string ColumnPrimary;
		public string ColumnForeign;
		public string RelationshipName;
		public string WhereClause;
	}

	/// <summary>
	/// The relations of the database (read from its foreign keys) or those chosen for the report;
	/// keyed by relationship name.
	/// </summary>
	internal class WizRelations : WizList<WizRelation>
	{
		public WizRelations() : base(relation => relation.RelationshipName)
		{
		}

		public void Add(string tablePrimary, string tableForeign, string columnPrimary, string columnForeign, string relationshipName, string whereClause)
		{
			WizRelation relation = new WizRelation();
			relation.TablePrimary = tablePrimary;
			relation.TableForeign = tableForeign;
			relation.ColumnPrimary = columnPrimary;
			relation.ColumnForeign = columnForeign;
			relation.RelationshipName = relationshipName;
			relation.WhereClause = whereClause;
			items.Add(relation);
		}

		public void removeAll()
		{
			RemoveAll();
		}

		public bool IfExist(string whereClause)
		{
			return items.Exists(relation => relation.WhereClause == whereClause);
		}

		/// <summary>
		/// The first relation joining the two tables, either way round; null when none does.
		/// </summary>
		public WizRelation getRelationForTables(string table1, string table2)
		{
			return items.Find(relation => (relation.TablePrimary == table1 && relation.TableForeign == table2) || (relation.TablePrimary == table2 && relation.TableForeign == table1));
		}
	}
}
