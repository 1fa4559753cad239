namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	/// <summary>
	/// A report open in Access: its record source, printer settings, module, sections and group levels.
	/// </summary>
	public class AccessReport : AccessObject
	{
		internal AccessReport(object report) : base(report) {}

		public string RecordSource
		{
			get { return (string)Get("RecordSource"); }
		}

		public AccessPrinter OpenPrinter()
		{
			return new AccessPrinter(Get("Printer"));
		}

		public bool HasModule()
		{
			return System.Convert.ToBoolean(Get("HasModule"));
		}

		/// <summary>Access's Module object of the report's code.</summary>
		public object Module()
		{
			return Get("Module");
		}

		/// <summary>A section the report lacks throws AccessWrapperException.</summary>
		internal AccessSection OpenSection(SectionIndex section)
		{
			return new AccessSection(AccessHelper.GetProperty(accessObject, "Section", new object[] {section.OrdinalIndex}));
		}

		/// <summary>A group level the report lacks throws AccessWrapperException.</summary>
		public AccessGroupLevel OpenGroupLevel(int groupLevel)
		{
			return new AccessGroupLevel(AccessHelper.GetProperty(accessObject, "GroupLevel", new object[] {groupLevel}));
		}
	}
}
