/*
 * Supplies designer drop-downs with names taken from one report: group header section names, style
 * sheet entry names, and data field names plus parameters. Building the field list opens the
 * report's data layer, so that list is cached after the first successful read. On that read the
 * provider subscribes to calculated field, parameter and data source change events. Each of those
 * events clears the cache flag, so the next read rebuilds the list.
 */
using System;
using System.ComponentModel.Design;

namespace DataDynamics.ActiveReports.Design
{
	public class ReportFieldListProvider : IReportFieldListProvider
	{
		private ActiveReports.ActiveReport3 _Report;
		private string[] _RelationalFieldNames;
		/// <summary>
		/// The cache flag is true only while _RelationalFieldNames holds a list built since the
		/// last change event.
		/// </summary>
		private bool _RelationalNamesCached;
		public ReportFieldListProvider(ActiveReports.ActiveReport3 report)
		{
			_Report = report;		
			_RelationalNamesCached = false;
		}

		/// <summary>
		/// Reports inactive only while the report's data source is an XMLDataSource.
		/// </summary>
		bool IReportFieldListProvider.IsActive
		{			
			get
			{				
				if (_Report.DataSource is DataSources.XMLDataSource)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Makes two passes over the sections. The first pass counts group headers to size the
		/// array, and the second fills the array in section order.
		/// </summary>
		string[] IReportFieldListProvider.GroupNames
		{
			get
			{
				int sectionCount = _Report.Sections.Count;
				int cnt = 0;
				for(int i=0 ; i < sectionCount ; i++)
				{
					if (_Report.Sections[i].Type == SectionType.GroupHeader)
					{
						++cnt;
					}
				}
				string[] retVal = new string[ cnt ];
				Section section;
				int current = 0;
				for(int i=0 ; i < sectionCount ; i++)
				{
					section = _Report.Sections[i];
					if (section.Type == SectionType.GroupHeader)
					{
						retVal[ current++ ] = section.Name;
					}
				}
				return retVal;
			}
		}


		/// <summary>
		/// Field names come first and parameters follow, each with a "param:" prefix. For example,
		/// fields A and B with parameter Year give A, B, param:Year.
		/// </summary>
		string[] IReportFieldListProvider.RelationalFieldNames
		{
			get
			{
				try
				{
					// A cached list is returned as the same array and is not copied.
					if (_RelationalNamesCached)
						return _RelationalFieldNames;
					
					_Report.DataLayer().Open();
					DataDynamics.ActiveReports.FieldCollection fields = _Report.AllFields();					
					DataDynamics.ActiveReports.ParameterCollection parameters = _Report.Parameters;
					int pcount = parameters.Count;
					int count = fields.Count;

					string[] fieldNames = new string[count+pcount];
					int i = 0;

					for (i=0; i < count;i++)
					{
						fieldNames[i] = fields[i].Name;
					}

					for (int j = 0; j < pcount; j++)
					{
						fieldNames[i++] = "param:" + parameters[j].Key;
					}
					

					_Report.DataLayer().Close();
					_RelationalNamesCached = true;
					_RelationalFieldNames = fieldNames;
					_Report.CalculatedFields.Modified	+= new EventHandler(OnReportDataChanged);
					_Report.CalculatedFields.Loaded		+= new EventHandler(OnReportDataChanged);
					_Report.CalculatedFields.Cleared		+= new EventHandler(OnReportDataChanged);					
					_Report.DataSourceChanged				+= new EventHandler(OnDataSourceChanged);

					_Report.Parameters.Modified            += new EventHandler(OnParametersChanged);
					_Report.Parameters.Cleared             += new EventHandler(OnParametersChanged);
					_Report.Parameters.Loaded              += new EventHandler(OnParametersChanged);
					
					return fieldNames;
					
				}
				catch(Exception)
				{
				}
				// Any exception while opening the data layer or reading names gives null. The flag
				// then stays false, so the next read tries again.
				return null;
			}
		}

		/// <summary>
		/// This list is rebuilt on every read, one entry per style sheet item in order, and any
		/// exception gives null.
		/// </summary>
		string[] IReportFieldListProvider.ReportClassNames
		{
			get
			{
				try
				{
					StyleSheet sh = _Report.StyleSheet;
					int count = sh.Count;

					string[] names = new string[count];

					for (int i = 0; i < count; i++)
					{
						names[i] = sh[i].Name;
					}
					return names;
				}
				catch(Exception)
				{
				}
				return null;
			}
		}
		/// <summary>
		/// Each handler only clears the flag; the list itself is rebuilt on the next
		/// RelationalFieldNames read.
		/// </summary>
		private void OnDataSourceChanged(object sender, EventArgs e)
		{
			_RelationalNamesCached = false;
		}
		private void OnReportDataChanged(object sender, EventArgs e)
		{
			_RelationalNamesCached = false;
		}
		private void OnParametersChanged(object sender, EventArgs e)
		{
			_RelationalNamesCached = false;
		}
	}
}
