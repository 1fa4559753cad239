using System.Collections;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// The service a report's site hands out as IGroupFieldSource: the names of the report's groups
	/// (for a summary's SummaryGroup drop-down) and of its data fields.
	/// </summary>
	internal class DesignerServices : IGroupFieldSource
	{
		private ActiveReport report;

		public DesignerServices(ActiveReport report)
		{
			this.report = report;
		}

		public bool IsActive()
		{
			return report != null;
		}

		public string[] GetGroupNames()
		{
			ArrayList names = new ArrayList();
			for (int i = 0; i < report.Sections.Count; i++)
			{
				if (report.Sections[i].Type == SectionType.GroupHeader)
					names.Add(report.Sections[i].Name);
			}
			return (string[])names.ToArray(typeof(string));
		}

		public string[] GetRelationalFieldNames()
		{
			FieldCollection fields = report.DataBinding.Fields;
			string[] names = new string[fields.Count];
			for (int i = 0; i < names.Length; i++)
				names[i] = fields[i].Name;
			return names;
		}
	}
}
