/*
 * Converts a Microsoft Access report, read from a database file, into the ActiveReports report
 * that is open in a Visual Studio designer. The constructor captures the designer host and its
 * root report. ConvertReport first reads the Access report's record source and turns it into an
 * OLE DB data source. It then reopens the report through the AccessWrapper layer and copies page
 * settings, the report's code module (as commented script) and each section with its controls. The
 * Access report is held in a field that every copy and probe helper reads, so those helpers work
 * only while ConvertReport keeps it open. Access measures in twips, so lengths are divided by 1440
 * to get inches.
 */
namespace DataDynamics.ActiveReports.Wizard
{
	using System;
	using System.IO;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Text.RegularExpressions;
	using MSAccess = DataDynamics.ActiveReports.Wizard.AccessWrapper;
	using EnvDTE;

	public class ReportGenerator
	{
		//Constants
		private const string DATASET_NAME = "DataSet1";
		private const string DATASOURCE_NAME = "DataSource1";
		private const string INCHES = "in";
		private const string GROUP_NAME = "Group";
		private const string GROUP_LIST_NAME = "listOuter";
		private const string GROUPING_NAME = "_Details_Group";
		private const string DATA_PROVIDER = "OLEDB";
		/// <summary>
		/// Jet OLE DB 4.0 connection prefix; CopyDataInfo appends the database file's full path, so
		/// the string ends with "Data Source=&lt;path&gt;".
		/// </summary>
		private const string CONNECTION_STRING = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=";
		private const string ZERO_INCHES = "0in";
		private const string ONE_POINT = "1pt";

		//VS .NET objects
		private IDesignerHost designer;
		/// <summary>
		/// Name of the Access report to convert; it is passed to both report opens in
		/// ConvertReport.
		/// </summary>
		private string reportName;
		private FileInfo databaseFile;

		//Conversion objects
		private MSAccess.AccessReport managedAccessReport = null;
		/// <summary>
		/// The Access report stays null until ConvertReport opens it, and every Copy*,
		/// IsThereSection and MapPictureImage call reads it. The target report is the designer's
		/// root component; it is null when the root is not an ActiveReport3.
		/// </summary>
		private ActiveReport3 managedActiveReport = null;


		/// <summary>
		/// Stores the inputs only; Access is not touched until ConvertReport runs.
		/// </summary>
		public ReportGenerator(IDesignerHost designer, string reportName, FileInfo databaseFile)
		{

			this.designer = designer;
			// An "as" cast, so a root of another type leaves managedActiveReport null instead of
			// throwing.
			managedActiveReport = designer.RootComponent as ActiveReport3;
			this.reportName = reportName;
			this.databaseFile = databaseFile;
		}

		/// <summary>
		/// Does the whole conversion. The database is opened twice: once, briefly, to read the
		/// record source, and once for the copy steps. The order matters. The data source must
		/// exist before sections and controls are built. The script language is set to VB.NET so
		/// that the module text ImportSource writes is read as VB comments. The copy steps must run
		/// while msAccess and managedAccessReport are open.
		/// </summary>
		public void ConvertReport()
		{
			string recordSource = null;
			// get the record source of the MS Access report
			CreateReportNamesAndRecordSource(databaseFile, ref recordSource, ref reportName);

			// Builds the OLE DB query from the record source before anything else is copied, so
			// text boxes bound later refer to columns of this data source.
			CopyDataInfo(recordSource, databaseFile);

			managedActiveReport.ScriptLanguage = "VB.NET";

			using (MSAccess.AccessApplication msAccess = MSAccess.AccessApplication.OpenDatabase(databaseFile))
			{

				//open the MS access report
				managedAccessReport = msAccess.OpenReport(reportName);
				try
				{
					CopyPageSettings();
					ImportSource();
					CopyReportSections();
				}
				finally
				{
					// The finally block closes the Access report even when a copy step throws; the
					// database itself is closed by the using block.
					msAccess.CloseReport(reportName);
				}
			}
		}

		/// <summary>
		/// Opens the database and report only to read RecordSource, then disposes both. reportName
		/// is passed by ref but is only read here. A record source of null becomes an empty table
		/// name in CopyDataInfo.
		/// </summary>
		private static void CreateReportNamesAndRecordSource(FileInfo databaseFile, ref string recordSource, ref string reportName)
		{
			using (MSAccess.AccessApplication msAccess = MSAccess.AccessApplication.OpenDatabase(databaseFile))
			{
				//open the MS access report
				using (MSAccess.AccessReport damReport = msAccess.OpenReport(reportName))
				{
					recordSource = damReport.RecordSource;                   

				}
			}
		}


		/// <summary>
		/// Points the report at the whole Access record source through a Jet OLE DB connection. A
		/// closing bracket in the name is doubled so it stays inside the bracketed identifier. For
		/// example, "Orders]2024" gives "Select * from [Orders]]2024]". A null record source gives
		/// "Select * from []".
		/// </summary>
		private void CopyDataInfo(string recordSource, FileInfo databaseFile)
		{
			//add the database to the report
			DataDynamics.ActiveReports.DataSources.OleDBDataSource oleDBDataSource = new DataDynamics.ActiveReports.DataSources.OleDBDataSource();
			oleDBDataSource.ConnectionString = CONNECTION_STRING + databaseFile.FullName;
			string tableName = recordSource == null ? "" : recordSource.Replace("]", "]]");
			oleDBDataSource.SQL = "Select * from [" + tableName + "]";
			managedActiveReport.DataSource = oleDBDataSource;
		}

		/// <summary>
		/// Copies margins, column count, print width and paper size from the Access printer
		/// settings. Lengths are divided by 1440 to convert twips to inches, so a TopMargin of 720
		/// becomes 0.5. If any step throws, the catch only sets a 6.5 inch print width. Settings
		/// after the failing step, including the paper size, are then left as they were. The
		/// printer wrapper is disposed in every case.
		/// </summary>
		private void CopyPageSettings()
		{

			MSAccess.AccessPrinter printer = null;
			try
			{
				printer = managedAccessReport.OpenPrinter();
				managedActiveReport.PageSettings.Margins.Top = (System.Convert.ToSingle(printer.TopMargin) / 1440);
				managedActiveReport.PageSettings.Margins.Bottom = (System.Convert.ToSingle(printer.BottomMargin) / 1440);
				managedActiveReport.PageSettings.Margins.Left = (System.Convert.ToSingle(printer.LeftMargin) / 1440);
				managedActiveReport.PageSettings.Margins.Right = (System.Convert.ToSingle(printer.RightMargin) / 1440);
				((Detail) managedActiveReport.Sections["Detail"]).ColumnCount = Convert.ToInt32(printer.ColumnCount);

				// The report's current print width is kept unless Access uses a custom column
				// size. In that case ColumnWidth is used, so 8640 twips gives 6 inches.
				float printWidth = managedActiveReport.PrintWidth;
				if(!printer.IsDefaultSize)
				{
					printWidth = (System.Convert.ToSingle(printer.ColumnWidth) / 1440);
				}
				managedActiveReport.PrintWidth = printWidth;

				ConvertPaperSize(printer.PaperSize);
			}
			catch
			{
				managedActiveReport.PrintWidth = (float) 6.5;
			}
			finally
			{
				if (printer != null){
					printer.Dispose();
				}
			}
		}

		/// <summary>
		/// Maps an Access paper size code to a page size in inches. Transverse codes get the same
		/// portrait width and height as their base size. Codes with no case, including SM16, leave
		/// width and height at 0, and those zeros are still written to PageSettings.
		/// </summary>
		private void ConvertPaperSize(int paperSize)
		{
			float width = 0;
			float height = 0;
			switch(paperSize)
			{
					//Letter, Printer Letter, Letter Transverse, SmallPhotoSize
				case ((int)MSAccess.OpenReportSettings.Letter):
				case ((int)MSAccess.OpenReportSettings.LetterTransverse):
				case ((int)MSAccess.OpenReportSettings.SmallPhotoSize):
					width = (float) 8.5;
					height = 11;
					break;
					//Ledger, Ledger PhotoSize
				case ((int)MSAccess.OpenReportSettings.Ledger):
				case ((int)MSAccess.OpenReportSettings.LedgerSmall):
					width = 11;
					height = 17;
					break;
					//Tabloid, Tabloid Oversize, Tabloid Oversize PhotoSize
				case ((int)MSAccess.OpenReportSettings.Tabloid):
					width = 17;
					height = 11;
					break;
					//Legal, Legal Printer, Legal Small Printer
				case ((int)MSAccess.OpenReportSettings.Legal):
					width = (float) 8.5;
					height = 14;
					break;
					//Statement
				case ((int)MSAccess.OpenReportSettings.Statement):
					width = (float) 5.5;
					height = (float) 8.5;
					break;
					//Executive
				case ((int)MSAccess.OpenReportSettings.Executive):
					width = (float) 7.25;
					height = (float) 10.5;
					break;
					//A3
				case ((int)MSAccess.OpenReportSettings.A3):
					width = (float) 11.7;
					height = (float) 16.548;
					break;
					//A4
				case ((int)MSAccess.OpenReportSettings.A4):
				case ((int)MSAccess.OpenReportSettings.A4Transverse):
					width = (float) 8.274;
					height = (float) 11.7;
					break;
					//A5
				case ((int)MSAccess.OpenReportSettings.A5):
					width = (float) 5.8312;
					height = (float) 8.274;
					break;
					//B4, B4 Transverse, B4 PhotoSize
				case ((int)MSAccess.OpenReportSettings.B4):
				case ((int)MSAccess.OpenReportSettings.B4Transverse):
					width = 9.85f;
					height = (float) 12.90819;
					break;
					//B5, B5 Transverse
				case ((int)MSAccess.OpenReportSettings.B5):
				case ((int)MSAccess.OpenReportSettings.B5Transverse):
					width = (float) 6.93439;
					height = 9.85f;
					break;
					//Folio
				case ((int)MSAccess.OpenReportSettings.Folio):
					width = (float) 8.5;
					height = 13;
					break;
					//Quarto
				case ((int)MSAccess.OpenReportSettings.Quarto):
					width = (float) 8.471;
					height = (float) 10.8349;
					break;
					//MSAccess.OpenReportSettings.Size10x14
				case ((int)MSAccess.OpenReportSettings.Size10x14):
					width = 10;
					height = 14;
					break;
					//#9 Envelope
				case ((int)MSAccess.OpenReportSettings.Envelope10):
					width = (float) 3.875;
					height = (float) 8.875;
					break;
					//#10 Envelope
				case 20:
					width = (float) 4.125;
					height = (float) 9.5;
					break;
					//#11 Envelope
				case 21:
					width = (float) 4.5;
					height = (float) 10.375;
					break;
					//#12 Envelope
				case 22:
					width = (float) 4.75;
					height = 11;
					break;
					//#14 Envelope
				case 23:
					width = 5;
					height = (float) 11.5;
					break;
					//C size sheet
				case 24:
					width = 17;
					height = 22;
					break;
					//D size sheet
				case 25:
					width = 22;
					height = 34;
					break;
					//E size sheet
				case 26:
					width = 34;
					height = 44;
					break;
					//DL Envelope
				case 27:
					width = (float) 4.334;
					height = (float) 8.668;
					break;
					//C5 Envelope
				case 28:
					width = (float) 6.3828;
					height = (float) 9.02259;
					break;
					//C3 Envelope
				case 29:
					width = (float) 12.7656;
					height = (float) 18.04519;
					break;
					//C4 Envelope
				case 30:
					width = (float) 9.02259;
					height = (float) 12.7656;
					break;
					//C6 Envelope
				case 31:
					width = (float) 4.4916;
					height = (float) 6.3828;
					break;
					//C65 Envelope
				case 32:
					width = (float) 4.4916;
					height = (float) 9.02259;
					break;
					//B6 Envelope
				case 35:
					width = (float) 6.93439;
					height = (float) 4.925;
					break;
					//Italy Envelope
				case 36:
					width = (float) 4.334;
					height = (float) 9.062;
					break;
					//Envelope Monarch
				case ((int)MSAccess.OpenReportSettings.EnvelopeMonarch):
					width = (float) 3.875;
					height = (float) 7.5;
					break;
					//6 3/4 Envelope
				case ((int)MSAccess.OpenReportSettings.Envelope6):
					width = (float) 3.625;
					height = (float) 6.5;
					break;
					//US Std Fanfold
				case ((int)MSAccess.OpenReportSettings.USStdFanfold):
					width = (float) 14.875;
					height = 11;
					break;
					//PhotoSize
				case ((int)MSAccess.OpenReportSettings.PhotoSize):
					width = (float) 8.5;
					height = 12;
					break;
					//LetterPhotoSize
				case ((int)MSAccess.OpenReportSettings.LetterPhotoSize):
					width = (float) 8.5;
					height = 13;
					break;
					//Note
				case ((int)MSAccess.OpenReportSettings.SM16):
					break;
				default:
					break;
			}
			// Both values are written on every path, so an unmatched code sets the paper size to 0
			// by 0.
			this.managedActiveReport.PageSettings.PaperHeight = height;
			this.managedActiveReport.PageSettings.PaperWidth = width;
		}


		/// <summary>
		/// Copies the Access report's code module into the report's Script property as VB comment
		/// lines, so the code is kept for reference but not run. All lines from 1 to CountOfLines
		/// are read through late-bound property access. The Script property is set through
		/// TypeDescriptor, and nothing is written if that property is absent. Reports without a
		/// module are skipped entirely.
		/// </summary>
		private void ImportSource()
		{
			if(managedAccessReport.HasModule())
			{
				object accessModule = managedAccessReport.Module();

				object countOfLines = AccessHelper.GetProperty(accessModule, "CountOfLines");
				
				long startLine = 1;
				int intTotalLines = (int) countOfLines;
				long endLine = intTotalLines;
                            
				// Lines(start, end) is fetched by name with two arguments, which returns the
				// module text as one string.
				string sourceCode = AccessHelper.GetProperty(accessModule, @"Lines", new object[] {startLine, endLine}).ToString();
				// kept as a comment of the script's language (VB.NET): each line begins with '
				sourceCode = "'" + sourceCode.Replace("\n", "\n'");
				
				
				//find the property for Script
				PropertyDescriptor scriptProperty  = TypeDescriptor.GetProperties(managedActiveReport)["Script"];
				
				//if found cast the value to the right type and assign the source inside our report
				if(scriptProperty != null)
				{
					scriptProperty.SetValue(managedActiveReport, sourceCode);
				}
			}
		}


		/// <summary>
		/// Copies sections in a fixed order: detail, report header/footer, page header/footer, then
		/// group levels. If Access has no detail section, the Detail section is kept but its height
		/// is set to 0. Report header/footer sections are inserted only when Access has at least
		/// one of the pair. Page header/footer sections are removed when Access has neither.
		/// </summary>
		private void CopyReportSections()
		{
			MSAccess.AccessSection accessDetailSection = managedAccessReport.OpenSection(SectionIndex.Detail);

			if(accessDetailSection != null)
			{
				CopyDetail(accessDetailSection);
			}
			else
			{
				//delete the Detail section if there is no detail section in the damReport
				Detail detailSection = null;
				// Finds the first Detail section by type rather than by name, so a renamed section
				// is still found.
				foreach(Section currentSection in managedActiveReport.Sections)
				{
					if(currentSection is Detail)
					{
						detailSection = currentSection as Detail;
						break;
					}
				}
				if(detailSection != null)
				{
					//delete the detail section
					PropertyDescriptor heightProperty = TypeDescriptor.GetProperties(detailSection)["Height"];
					if(heightProperty != null)
					{
						// Zero height is set through the property descriptor instead of removing
						// the section.
						heightProperty.SetValue(detailSection, 0f);
					}
				}                
			}
		
			//Check the both the ReportHeader and Report Footer should be copied
			if(IsThereSection(SectionIndex.ReportHeader) || IsThereSection(SectionIndex.ReportFooter))
			{
				CopyReportHeaderFooter();
			}
			
			if(IsThereSection(SectionIndex.PageHeader )|| IsThereSection(SectionIndex.PageFooter))
			{
				CopyPageHeaderFooter();
			}
			else
			{
				// If neither Access page section exists, both are removed from the collection and
				// destroyed through the designer, so the designer host no longer tracks them.
				if(!IsThereSection(SectionIndex.PageHeader ) && !IsThereSection(SectionIndex.PageFooter))
				{
					//Remove the page header and footer
					PageHeader pageHeader = null;
					PageFooter pageFooter = null;
					foreach(Section currentSection in managedActiveReport.Sections)
					{
						if(currentSection is PageHeader)
						{
							pageHeader = currentSection as PageHeader;
						}
						if(currentSection is PageFooter)
						{
							pageFooter = currentSection as PageFooter;                            
						}
					}
					managedActiveReport.Sections.Remove(pageFooter);
					managedActiveReport.Sections.Remove(pageHeader);
					designer.DestroyComponent(pageFooter);
					designer.DestroyComponent(pageHeader);
				}
				else
				{
					CopyPageHeaderFooter();
				}
			}
			
			// Walks the Access group levels by header index. Each group is a header/footer pair,
			// so the next header index is GroupHeader1 plus twice the number of groups found. For
			// example, if GroupHeader1 is at index k, the probes go k, k+2, k+4. The loop stops at
			// the first header index where IsThereSection returns false.
			bool isThereGroups = true;
			int forCount = -1;
			int activeGroupCount = 0;
			for(int accessGroupCount = SectionIndex.GroupHeader1.OrdinalIndex; isThereGroups;)
			{
				forCount++;
				if(IsThereSection(new SectionIndex(accessGroupCount)))
				{
					activeGroupCount++;
					// activeGroupCount is 1-based here, matching the numeric suffix of the group
					// section names looked up in CopyGroupHeaderFooter.
					CopyGroupHeaderFooter(accessGroupCount, activeGroupCount);
					accessGroupCount = SectionIndex.GroupHeader1.OrdinalIndex + (2 * activeGroupCount);
				}
				else
				{
					isThereGroups = false;
				}
			}            
		}



		/// <summary>
		/// Adds one group header/footer pair to the report, then copies the Access group section at
		/// accessIndex and its footer at accessIndex+1. The new sections are found by
		/// case-insensitive name, "groupheaderN" and "groupfooterN", where N is activeGroupCount.
		/// If either is not found, nothing is copied. Heights go from twips to inches, and
		/// KeepTogether true becomes GroupKeepTogether.All.
		/// </summary>
		private void CopyGroupHeaderFooter(int accessIndex, int activeGroupCount)
		{
			this.managedActiveReport.Sections.InsertGroupHF();

			SectionIndex groupHeaderIndex = new SectionIndex(accessIndex);
			SectionIndex groupFooterIndex = new SectionIndex(accessIndex + 1);

			MSAccess.AccessSection accessSection = null;
			MSAccess.AccessSection accessGroupFooter = null;

			GroupHeader groupHeader = null;
			GroupFooter groupFooter = null;
			foreach(Section section in this.managedActiveReport.Sections)
			{
				// Both name and type must match, so a section of another kind that carries the
				// same name is ignored.
				if(section.Name.ToLower() == ("groupheader" + activeGroupCount.ToString()) && section is GroupHeader)
				{
					groupHeader = section as GroupHeader;
				}
				if(section.Name.ToLower() == ("groupfooter" + activeGroupCount.ToString()) && section is GroupFooter)
				{
					groupFooter = section as GroupFooter;
				}
			}

			if(groupHeader != null && groupFooter != null)
			{
				if(IsThereSection(groupHeaderIndex))
				{
					accessSection = managedAccessReport.OpenSection(groupHeaderIndex);
					groupHeader.Height = accessSection.Height/1440;
					groupHeader.BackColor = ColorTranslator.FromOle(accessSection.BackColor);
					groupHeader.GroupKeepTogether = MapGroupKeepTogetherValue(accessSection.KeepTogether);
					groupHeader.CanShrink = accessSection.CanShrink;
					groupHeader.CanGrow = accessSection.CanGrow;
					groupHeader.NewPage = MapNewPageValue(accessSection.ForceNewPage);
					CopyControls(accessSection, groupHeader);
				}

				if(IsThereSection(groupFooterIndex))
				{
					accessGroupFooter = managedAccessReport.OpenSection(groupFooterIndex);
					groupFooter.Height = accessGroupFooter.Height/1440;
					groupFooter.Visible = accessGroupFooter.Visible;
					groupFooter.BackColor = ColorTranslator.FromOle(accessGroupFooter.BackColor);
					// The footer takes the boolean KeepTogether directly; only the header goes
					// through MapGroupKeepTogetherValue.
					groupFooter.KeepTogether = accessGroupFooter.KeepTogether;
					groupFooter.CanGrow = accessGroupFooter.CanGrow;
					groupFooter.CanShrink = accessGroupFooter.CanShrink;
					groupFooter.NewPage = MapNewPageValue(accessGroupFooter.ForceNewPage);
					CopyControls(accessGroupFooter, groupFooter);
				}
			}
			
		}


		/// <summary>
		/// Fills the existing page header and footer. It assumes both are still present, because
		/// CopyReportSections calls it only when Access has at least one of them. A side missing in
		/// Access gets zero height and CanGrow false, so it takes no space.
		/// </summary>
		private void CopyPageHeaderFooter()
		{
			PageHeader pageHeader = null;
			PageFooter pageFooter = null;
			foreach(Section section in this.managedActiveReport.Sections)
			{
				if(section is PageHeader)
				{
					pageHeader = section as PageHeader;
				}
				if(section is PageFooter)
				{
					pageFooter = section as PageFooter;
				}
			}

			if(IsThereSection(SectionIndex.PageHeader))
			{
				MSAccess.AccessSection accessPageHeader = managedAccessReport.OpenSection(SectionIndex.PageHeader);
				pageHeader.BackColor = ColorTranslator.FromOle(accessPageHeader.BackColor);
				pageHeader.Height = accessPageHeader.Height/1440;
				// The section takes the Access section's name, so it matches Access names rather
				// than the default ones.
				pageHeader.Name = accessPageHeader.Name;
				pageHeader.Visible = accessPageHeader.Visible;
				CopyControls(accessPageHeader, pageHeader);
			}
			else
			{
				pageHeader.Height = 0;
				pageHeader.CanGrow = false;
			}

			if(IsThereSection(SectionIndex.PageFooter))
			{
				MSAccess.AccessSection accessPageFooter = managedAccessReport.OpenSection(SectionIndex.PageFooter);
				pageFooter.BackColor = ColorTranslator.FromOle(accessPageFooter.BackColor);
				pageFooter.Height = accessPageFooter.Height/1440;
				pageFooter.Name = accessPageFooter.Name;
				pageFooter.Visible = accessPageFooter.Visible;
				CopyControls(accessPageFooter, pageFooter);
				
			}
			else
			{
				pageFooter.Height = 0;
				pageFooter.CanGrow = false;
			}
		
		
			
		}
		
		/// <summary>
		/// Inserts a report header/footer pair and fills it from Access. A side that Access lacks
		/// is collapsed to height 0 with CanGrow false, since the pair is always inserted together.
		/// </summary>
		private void CopyReportHeaderFooter()
		{
			this.managedActiveReport.Sections.InsertReportHF();

			ReportHeader reportHeader = null;
			ReportFooter reportFooter = null;
			foreach(Section section in this.managedActiveReport.Sections)
			{
				if(section is ReportHeader)
				{
					reportHeader = section as ReportHeader;
				}
				if(section is ReportFooter)
				{
					reportFooter = section as ReportFooter;
				}
			}
			
			//report header
			if(IsThereSection(SectionIndex.ReportHeader))
			{
				MSAccess.AccessSection accessReportHeader = managedAccessReport.OpenSection(SectionIndex.ReportHeader);

				reportHeader.BackColor = ColorTranslator.FromOle(accessReportHeader.BackColor);
				reportHeader.CanShrink = accessReportHeader.CanShrink;
				reportHeader.CanGrow = accessReportHeader.CanGrow;
				reportHeader.NewPage = MapNewPageValue(accessReportHeader.ForceNewPage);
				reportHeader.Height = accessReportHeader.Height/1440;
				reportHeader.Name = accessReportHeader.Name;
				reportHeader.Visible = accessReportHeader.Visible;
				CopyControls(accessReportHeader, reportHeader);
			}
			else
			{
				reportHeader.Height = 0;
				reportHeader.CanGrow = false;
			}			

			//report footer
			if(IsThereSection(SectionIndex.ReportFooter))
			{
				MSAccess.AccessSection accessReportFooter = managedAccessReport.OpenSection(SectionIndex.ReportFooter);

				reportFooter.BackColor = ColorTranslator.FromOle(accessReportFooter.BackColor);
				reportFooter.CanShrink = accessReportFooter.CanShrink;
				reportFooter.CanGrow = accessReportFooter.CanGrow;
				reportFooter.NewPage = MapNewPageValue(accessReportFooter.ForceNewPage);
				reportFooter.Height = accessReportFooter.Height/1440;
				reportFooter.Name = accessReportFooter.Name;
				reportFooter.Visible = accessReportFooter.Visible;
				CopyControls(accessReportFooter, reportFooter);
			}
			else
			{
				reportFooter.Height = 0;
				reportFooter.CanGrow = false;
			}
		}
		
		
		/// <summary>
		/// Copies Detail section settings from Access. Each property is set through its
		/// PropertyDescriptor only when the section exposes it, and a missing property is skipped.
		/// Height becomes inches, so 2160 twips gives 1.5. ForceNewPage goes through
		/// MapNewPageValue. Controls are copied last.
		/// </summary>
		private void CopyDetail(MSAccess.AccessSection detail)
		{		
			Detail detailSection = null;
			foreach(Section currentSection in managedActiveReport.Sections)
			{
				if(currentSection is Detail)
				{
					detailSection = currentSection as Detail;
					break;
				}
			}
            
			if(detailSection != null)
			{
				//set the properties
				PropertyDescriptor height = TypeDescriptor.GetProperties(detailSection)["Height"];
				if(height != null)
				{
					height.SetValue(detailSection, (System.Convert.ToSingle(detail.Height)/1440));
				}

				PropertyDescriptor backColor = TypeDescriptor.GetProperties(detailSection)["BackColor"];
				if(backColor != null)
				{
					backColor.SetValue(detailSection, ColorTranslator.FromOle(detail.BackColor));
				}

				PropertyDescriptor keepTogether = TypeDescriptor.GetProperties(detailSection)["KeepTogether"];
				if(keepTogether != null)
				{
					keepTogether.SetValue(detailSection, detail.KeepTogether);
				}

				PropertyDescriptor canShrink = TypeDescriptor.GetProperties(detailSection)["CanShrink"];
				if(canShrink != null)
				{
					canShrink.SetValue(detailSection, detail.CanShrink);
				}

				PropertyDescriptor canGrow = TypeDescriptor.GetProperties(detailSection)["CanGrow"];
				if(canGrow != null)
				{
					canGrow.SetValue(detailSection, detail.CanGrow);
				}

				PropertyDescriptor newPage = TypeDescriptor.GetProperties(detailSection)["NewPage"];
				if(newPage != null)
				{
					newPage.SetValue(detailSection, MapNewPageValue(detail.ForceNewPage));
				}

				PropertyDescriptor visible  = TypeDescriptor.GetProperties(detailSection)["Visible"];
				if(visible != null)
				{
					visible.SetValue(detailSection, detail.Visible);
				}
				

				
				//loop through the Access controls and copy to namaged contorls
				CopyControls(detail, detailSection);


			

			}
		}
		

		/// <summary>
		/// Converts each Access control in the section by matching its runtime type's full name.
		/// Each recognized control gets its own Copy* method, and the result is added to the
		/// section's Controls. Unrecognized control types fall to the default case and are dropped
		/// without notice.
		/// </summary>
		private void CopyControls(MSAccess.AccessSection accessSection, Section activeSection)
		{
			MSAccess.AccessControlCollection accessControlCollection = accessSection.OpenControlCollection();
			foreach(object accessControl in accessControlCollection)
			{
				switch(accessControl.GetType().ToString())
				{
					case("DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls.AccessEmbeddedImage"):
					{
						MSAccess.Controls.AccessEmbeddedImage accessEmbeddedImage = accessControl as MSAccess.Controls.AccessEmbeddedImage;
						if(accessEmbeddedImage != null)
						{
							activeSection.Controls.Add(CopyImage(accessEmbeddedImage));
						}
						break;
					}
					case("DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls.AccessLabel"):
					{
						MSAccess.Controls.AccessLabel accessLabel = accessControl as MSAccess.Controls.AccessLabel;
						if(accessLabel != null)
						{
							activeSection.Controls.Add(CopyLabel(accessLabel));
						}
						break;
					}
					case("DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls.AccessLine"):
					{
						MSAccess.Controls.AccessLine accessLine = accessControl as MSAccess.Controls.AccessLine;
						if(accessLine != null)
						{
							activeSection.Controls.Add(CopyLine(accessLine));
						}
						break;
					}
					case("DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls.AccessPagebreak"):
					{
						MSAccess.Controls.AccessPagebreak accessPageBreak = accessControl as MSAccess.Controls.AccessPagebreak;
						if(accessPageBreak != null)
						{
							activeSection.Controls.Add(CopyPageBreak(accessPageBreak));
						}
						break;
					}
					case("DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls.AccessRectangle"):
					{
						MSAccess.Controls.AccessRectangle accessRectangle = accessControl as MSAccess.Controls.AccessRectangle;
						if(accessRectangle != null)
						{
							activeSection.Controls.Add(CopyRectangle(accessRectangle));
						}
						break;
					}
					case("DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls.AccessSubreport"):
					{
						MSAccess.Controls.AccessSubreport accessSubReport = accessControl as MSAccess.Controls.AccessSubreport;
						if(accessSubReport != null)
						{
							activeSection.Controls.Add(CopySubReport(accessSubReport));
						}
						break;
					}
					case("DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls.AccessTextbox"):
					{
						MSAccess.Controls.AccessTextbox accessTextBox = accessControl as MSAccess.Controls.AccessTextbox;
						if(accessTextBox != null)
						{
							activeSection.Controls.Add(CopyTextBox(accessTextBox));
						}
						break;
					}
					default:
					{

						break;
					}
				}
			}
		}

		/// <summary>
		/// Creates a designer-sited TextBox. Spaces and dots are removed from the Access name, so
		/// "Order Date.Total" becomes "OrderDateTotal". Position and size are converted from twips
		/// to inches. The summary function is read from the control source expression for every
		/// text box.
		/// </summary>
		private TextBox CopyTextBox(MSAccess.Controls.AccessTextbox accessTextBox)
		{
			TextBox tb = designer.CreateComponent(typeof(TextBox), accessTextBox.Name.Replace(" ", "").Replace(".", "")) as TextBox;
			tb.Visible = accessTextBox.Visible;
			tb.Tag = accessTextBox.Tag;
			tb.Location = new PointF((accessTextBox.Left/1440), (accessTextBox.Top/1440));
			tb.Size = new SizeF((accessTextBox.Width/1440), (accessTextBox.Height/1440));
			tb.SummaryRunning = MapRunningSum(accessTextBox.RunningSum);
			tb.SummaryFunc = GetSumFuncFromExpr(accessTextBox.ControlSource.ToString());

			tb.Alignment = MapTextAlignment(accessTextBox.TextAlign);

			MapBorder(accessTextBox.BorderStyle, accessTextBox.BorderWidth, accessTextBox.SpecialEffect, accessTextBox.BorderColor, tb);

			tb.Font = MapFont(accessTextBox.FontName, accessTextBox.FontSize, accessTextBox.FontWeight, accessTextBox.FontItalic, accessTextBox.FontUnderline);

			tb.Visible = accessTextBox.Visible;
			tb.Tag = accessTextBox.Tag;
			string controlSource = accessTextBox.ControlSource;
			// A control source that is not empty and does not start with "=" is treated as a field
			// name and bound. For example, "Price" sets DataField to "Price", while
			// "=Sum([Price])" is left as text only. The Text property always receives the raw
			// control source.
			if(controlSource != "" && controlSource.Substring(0,1) != "=")
			{
				tb.DataField = controlSource;
			}
			tb.Text = controlSource;
			
			// BackStyle 0 is treated as transparent; any other value uses the Access back color.
			if(accessTextBox.BackStyle == 0)
			{
				tb.BackColor = Color.Transparent;
			}
			else
			{
				tb.BackColor = ColorTranslator.FromOle(accessTextBox.BackColor);
			}
			tb.ForeColor = ColorTranslator.FromOle(accessTextBox.ForeColor);
            
			return tb;
		}

		/// <summary>
		/// Creates a SubReport whose ReportName is taken from the Access SourceObjectName. When a
		/// dot appears after the first character, only the part from that dot on is kept, then dots
		/// and spaces are removed. For example, "Report.Sub Orders" gives "SubOrders". A name with
		/// no dot, or one starting with a dot, only has its dots and spaces removed.
		/// </summary>
		private SubReport CopySubReport(MSAccess.Controls.AccessSubreport accessSubReport)
		{
			SubReport sb = designer.CreateComponent(typeof(SubReport), accessSubReport.Name.Replace(" ", "").Replace(".", "")) as SubReport;
			MapBorder(accessSubReport.BorderStyle, accessSubReport.BorderWidth, accessSubReport.SpecialEffect, accessSubReport.BorderColor, sb);


			sb.Location = new PointF( (accessSubReport.Left / 1440), (accessSubReport.Top / 1440) );
			sb.Size = new SizeF( (accessSubReport.Width / 1440), (accessSubReport.Height / 1440) );

			if(accessSubReport.SourceObjectName.IndexOf(".") > 0)
			{
				sb.ReportName = accessSubReport.SourceObjectName.Substring(accessSubReport.SourceObjectName.IndexOf("."),accessSubReport.SourceObjectName.Length - accessSubReport.SourceObjectName.IndexOf(".")).Replace(".","").Replace(" ","");
			}
			else
			{
				sb.ReportName = accessSubReport.SourceObjectName.Replace(".","").Replace(" ","");
			}
			return sb;
		}


		/// <summary>
		/// Creates a Label under the Access control's exact name. Unlike text boxes and subreports,
		/// spaces and dots are not removed. Caption becomes Text.
		/// </summary>
		private Label CopyLabel(MSAccess.Controls.AccessLabel accessLabel)
		{
			Label newLabel = designer.CreateComponent(typeof(Label), accessLabel.Name) as Label;
			newLabel.Alignment = MapTextAlignment(accessLabel.TextAlign);

			MapBorder(accessLabel.BorderStyle, accessLabel.BorderWidth, accessLabel.SpecialEffect, accessLabel.BorderColor, newLabel);

			newLabel.Font = MapFont(accessLabel.FontName, accessLabel.FontSize, accessLabel.FontWeight, accessLabel.FontItalic, accessLabel.FontUnderline);
			
			newLabel.Visible = accessLabel.Visible;	
			newLabel.Tag = accessLabel.Tag;
			newLabel.Text = accessLabel.Caption;

			newLabel.Location = new PointF( (accessLabel.Left/1440), (accessLabel.Top/1440) );
			newLabel.Size = new SizeF( (accessLabel.Width/1440), (accessLabel.Height/1440) );

			if(accessLabel.BackStyle == 0)
			{
				newLabel.BackColor = Color.Transparent;
			}
			else
			{
				newLabel.BackColor = ColorTranslator.FromOle(accessLabel.BackColor);
			}

			newLabel.ForeColor = ColorTranslator.FromOle(accessLabel.ForeColor);

			return newLabel;
		}

		/// <summary>
		/// Creates a Line from the Access line's bounding box. The start point is the top-left
		/// corner and the end point adds width and height. For example, Left 1440 and Width 2880
		/// give X1 = 1 and X2 = 3. Line color, style and weight all come from the Access border
		/// properties.
		/// </summary>
		private Line CopyLine(MSAccess.Controls.AccessLine accessLine)
		{
			Line activeReportsLine = designer.CreateComponent(typeof(Line), accessLine.Name) as Line;

			MapBorder(accessLine.BorderStyle, accessLine.BorderWidth, accessLine.SpecialEffect, accessLine.BorderColor, activeReportsLine);

			activeReportsLine.LineColor =  ColorTranslator.FromOle(accessLine.BorderColor);
			activeReportsLine.LineStyle = MapLineStyle(accessLine.BorderStyle);			
			// The Access border width value is assigned as the line weight without any unit
			// conversion.
			activeReportsLine.LineWeight = accessLine.BorderWidth;

			activeReportsLine.Visible = accessLine.Visible;
			activeReportsLine.Tag = accessLine.Tag;

			activeReportsLine.X1 = accessLine.Left/1440;
			activeReportsLine.X2 = (accessLine.Width/1440) + activeReportsLine.X1;
			activeReportsLine.Y1 = accessLine.Top/1440;
			activeReportsLine.Y2 = (accessLine.Height/1440) + activeReportsLine.Y1;
			
			return activeReportsLine;
		}

		/// <summary>
		/// Creates a PageBreak at the Access control's position and size, with border, tag and
		/// visibility copied.
		/// </summary>
		private PageBreak CopyPageBreak(MSAccess.Controls.AccessPagebreak accessPageBreak)
		{
			PageBreak pb = designer.CreateComponent(typeof(PageBreak), accessPageBreak.Name) as PageBreak;
			MapBorder(accessPageBreak.BorderStyle, accessPageBreak.BorderWidth, accessPageBreak.SpecialEffect, accessPageBreak.BorderColor, pb);

			pb.Tag = accessPageBreak.Tag;
			pb.Visible = accessPageBreak.Visible;

			pb.Location = new PointF(  (accessPageBreak.Left/1440), (accessPageBreak.Top/1440) );
			pb.Size = new SizeF( (accessPageBreak.Width/1440), (accessPageBreak.Height/1440) );
			
			return pb;
		}

		/// <summary>
		/// Access rectangles become Shape controls. Only border, bounds, back color and tag are
		/// copied, and BackStyle 0 means transparent.
		/// </summary>
		private Shape CopyRectangle(MSAccess.Controls.AccessRectangle accessRectangle)
		{
			Shape activeReportsShape = designer.CreateComponent(typeof(Shape), accessRectangle.Name) as Shape;
			MapBorder(accessRectangle.BorderStyle, accessRectangle.BorderWidth, accessRectangle.SpecialEffect, accessRectangle.BorderColor, activeReportsShape);
			activeReportsShape.Location = new PointF( (accessRectangle.Left/1440), (accessRectangle.Top/1440) );
			activeReportsShape.Size = new SizeF( (accessRectangle.Width/1440), (accessRectangle.Height/1440) );
			
			if(accessRectangle.BackStyle == 0)
			{
				activeReportsShape.BackColor = Color.Transparent;
			}
			else
			{
				activeReportsShape.BackColor = ColorTranslator.FromOle(accessRectangle.BackColor);
			}	
			activeReportsShape.Tag = accessRectangle.Tag;

			return activeReportsShape;
		}

		/// <summary>
		/// Creates a Picture control with alignment, border and bounds copied. The image itself is
		/// fetched by MapPictureImage and may be null.
		/// </summary>
		private Picture CopyImage(MSAccess.Controls.AccessEmbeddedImage accessImage)
		{
			Picture pb = designer.CreateComponent(typeof(Picture), accessImage.Name) as Picture;
			pb.PictureAlignment = MapPictureAlignment(accessImage.PictureAlignment);
			MapBorder(accessImage.BorderStyle, accessImage.BorderWidth, accessImage.SpecialEffect, accessImage.BorderColor, pb);
			pb.Visible = accessImage.Visible;
			pb.Tag = accessImage.Tag;

			pb.Location = new PointF( (accessImage.Left/1440), (accessImage.Top/1440) );
			pb.Size = new SizeF( (accessImage.Width/1440), (accessImage.Height/1440) );
			pb.Image = MapPictureImage(accessImage);

			return pb;
		}

		/// <summary>
		/// Maps Access ForceNewPage to NewPage; any code other than the three named ones gives
		/// NewPage.None.
		/// </summary>
		private NewPage MapNewPageValue(byte accessValue)
		{
			switch(accessValue)
			{
				case ((byte)MSAccess.Core.ControlForceNewPage.BeforeSection):
					return NewPage.Before;
				case ((byte)MSAccess.Core.ControlForceNewPage.AfterSection):
					return NewPage.After;
				case ((byte)MSAccess.Core.ControlForceNewPage.BeforeAndAfterSections):
					return NewPage.BeforeAfter;
				default:
					return NewPage.None;
			}
		}

		private GroupKeepTogether MapGroupKeepTogetherValue(bool accessValue)
		{
			if(accessValue)
			{
				return GroupKeepTogether.All;
			}
			else
			{
				return GroupKeepTogether.None;
			}
		}

		/// <summary>
		/// Maps an Access RunningSum code to SummaryRunning; unknown codes give None.
		/// </summary>
		private SummaryRunning MapRunningSum(byte accessValue)
		{
			switch(accessValue)
			{
				case ((byte)MSAccess.Core.RunningCollectionValues.Group):
					return SummaryRunning.Group;
				case ((byte)MSAccess.Core.RunningCollectionValues.All):
					return SummaryRunning.All;
				default:
					return SummaryRunning.None;
			}
		}

		/// <summary>
		/// Reads the function name from an expression of the form "= name(" and maps it to a
		/// SummaryFunc. Matching ignores case. For example, "=Avg([Qty])" gives "avg", which maps
		/// to Avg. Input with no match yields an empty group value, which falls to the default and
		/// returns Sum. This also applies to plain field names such as "Price".
		/// </summary>
		private SummaryFunc GetSumFuncFromExpr(string input)
		{
			Regex matchRegEx = new Regex(@"\s*=\s*(\w+)\s*\(");

			Capture capture = matchRegEx.Match(input).Groups[1];	
			string result =  capture.Value.ToLower();

			switch(result)
			{
				case "sum":
					return SummaryFunc.Sum;
				case "count":
					return SummaryFunc.Count;
				case "avg":
					return SummaryFunc.Avg;
				case "min":
					return SummaryFunc.Min;
				case "max":
					return SummaryFunc.Max;
				case "stdev":
					return SummaryFunc.StdDev;
				case "stdevp":
					return SummaryFunc.StdDevP;
				case "davg":
					return SummaryFunc.DAvg;
				case "dcount":
					return SummaryFunc.DCount;
				case "dstdev":
					return SummaryFunc.StdDev;
				case "dstdevp":
					return SummaryFunc.StdDevP;
				case "dsum":
					return SummaryFunc.DSum;
				case "dvar":
					return SummaryFunc.DVar;
				case "dvarp":
					return SummaryFunc.DVarP;
				default:
					return SummaryFunc.Sum;
			}
		}



		/// <summary>
		/// Maps the Access text alignment to ActiveReports alignment; any code other than left,
		/// centre or right returns Left.
		/// </summary>
		private TextAlignment MapTextAlignment(byte accessValue)
		{

			switch(accessValue)
			{
				case((byte)MSAccess.Core.TextAlign.Left):
					return TextAlignment.Left;
				case((byte)MSAccess.Core.TextAlign.Centre):
					return TextAlignment.Center;
				case((byte)MSAccess.Core.TextAlign.Right):
					return TextAlignment.Right;
				default:
					return TextAlignment.Left;
			}
		}

		/// <summary>
		/// Applies the Access border color to all four sides. When SpecialEffect equals the
		/// AccessDefault value, the width is forced to 1 and a shadow is turned on. A mapped style
		/// of None leaves the existing side styles untouched instead of clearing them.
		/// </summary>
		private void MapBorder(byte BorderStyle, byte BorderWidth, byte SpecialEffect, int BorderColor, ARControl activeControl)
		{
			activeControl.Border.BottomColor = ColorTranslator.FromOle(BorderColor);
			activeControl.Border.TopColor = ColorTranslator.FromOle(BorderColor);
			activeControl.Border.LeftColor = ColorTranslator.FromOle(BorderColor);
			activeControl.Border.RightColor = ColorTranslator.FromOle(BorderColor);

			if(SpecialEffect == ((short)MSAccess.Core.SpecialEffect.AccessDefault))
			{
				BorderWidth = 1;
				activeControl.Border.Shadow = true;
			}

			BorderLineStyle tempBorderStyle = MapBorderStyle(BorderStyle, BorderWidth);
			if(tempBorderStyle != BorderLineStyle.None)
			{
				activeControl.Border.BottomStyle = tempBorderStyle;
				activeControl.Border.TopStyle = tempBorderStyle;
				activeControl.Border.LeftStyle = tempBorderStyle;
				activeControl.Border.RightStyle = tempBorderStyle;
			}
		}

		/// <summary>
		/// Chooses a border line style from the Access style and width. Solid borders have three
		/// weights: width 3 or more gives ExtraThickSolid, 2 gives ThickSolid, and 0 or 1 gives
		/// Solid. Dashed, dotted and dash-dot styles use the thick variant for widths above 1.
		/// Other styles, such as transparent, give None.
		/// </summary>
		private BorderLineStyle MapBorderStyle(byte BorderStyle, byte borderWidth)
		{
			BorderLineStyle activeReportsBorderLineStyle = BorderLineStyle.None;

			activeReportsBorderLineStyle = BorderLineStyle.None;
			
			switch(BorderStyle)
			{
				case((byte) MSAccess.Core.BorderStyle.Solid):
				{
					if(borderWidth > 2)
					{
						activeReportsBorderLineStyle = BorderLineStyle.ExtraThickSolid;
					}
					else if (borderWidth > 1)
					{
						activeReportsBorderLineStyle = BorderLineStyle.ThickSolid;
					}
					else
					{
						activeReportsBorderLineStyle = BorderLineStyle.Solid;
					}
					break;
				}
				case((byte) MSAccess.Core.BorderStyle.Dashes):
				case((byte) MSAccess.Core.BorderStyle.ShortDashes):
				{
					if(borderWidth > 1)
					{
						activeReportsBorderLineStyle = BorderLineStyle.ThickDash;
					}
					else
					{
						activeReportsBorderLineStyle = BorderLineStyle.Dash;
					}
					break; 
				}
				case((byte) MSAccess.Core.BorderStyle.Dots):
				case((byte) MSAccess.Core.BorderStyle.SparseDots):
				{
					if(borderWidth > 1)
					{						
						activeReportsBorderLineStyle = BorderLineStyle.ThickDot;
					}
					else
					{
						activeReportsBorderLineStyle = BorderLineStyle.Dot;
					}
					break;
				}
				case((byte) MSAccess.Core.BorderStyle.DashDot):
				{
					if(borderWidth > 1)
					{
						activeReportsBorderLineStyle = BorderLineStyle.ThickDashDot;
					}
					else
					{
						activeReportsBorderLineStyle = BorderLineStyle.DashDot;
					}
					break; 
				}
				case((byte) MSAccess.Core.BorderStyle.DashDotDot):
				{
					if(borderWidth > 1)
					{
						activeReportsBorderLineStyle = BorderLineStyle.ThickDashDotDot;
					}
					else
					{
						activeReportsBorderLineStyle = BorderLineStyle.DashDotDot;
					}
					break; 
				}
				default:{
					activeReportsBorderLineStyle = BorderLineStyle.None;
					break;
				}
			}
			return activeReportsBorderLineStyle;
		}

		/// <summary>
		/// Maps the Access border style to a line style. Paired Access dash and dot variants share
		/// one style, and unknown codes fall back to Solid.
		/// </summary>
		private LineStyle MapLineStyle (byte accessValue)
		{
			switch(accessValue)
			{
				case ((byte) MSAccess.Core.BorderStyle.Transparent):
					return LineStyle.Transparent;
				case ((byte) MSAccess.Core.BorderStyle.Solid):
					return LineStyle.Solid;
				case ((byte) MSAccess.Core.BorderStyle.Dashes):
				case ((byte) MSAccess.Core.BorderStyle.ShortDashes):
					return LineStyle.Dash;
				case ((byte) MSAccess.Core.BorderStyle.Dots):
				case ((byte) MSAccess.Core.BorderStyle.SparseDots):
					return LineStyle.Dot;
				case ((byte) MSAccess.Core.BorderStyle.DashDot):
					return LineStyle.DashDot;
				case ((byte) MSAccess.Core.BorderStyle.DashDotDot):
					return LineStyle.DashDotDot;
				default:
					return LineStyle.Solid;
			}
		}

		/// <summary>
		/// Maps the Access picture alignment; only the four corner values are mapped, and any other
		/// value returns Center.
		/// </summary>
		private PictureAlignment MapPictureAlignment (byte accessValue)
		{
			switch(accessValue)
			{
				case ((byte) MSAccess.Core.PictureAlignment.TopLeftOfThePage):
					return PictureAlignment.TopLeft;
				case ((byte) MSAccess.Core.PictureAlignment.TopRightOfThePage):
					return PictureAlignment.TopRight;
				case ((byte) MSAccess.Core.PictureAlignment.BottomLeftOfThePage):
					return PictureAlignment.BottomLeft;
				case ((byte) MSAccess.Core.PictureAlignment.BottomRightOfThePage):
					return PictureAlignment.BottomRight;
				default:
					return PictureAlignment.Center;
			}
		}

		/// <summary>
		/// Gets the bitmap for an embedded image. For the Enhanced picture type, the Picture value
		/// is treated as a file path and loaded from disk. For any other type, the control is
		/// selected in Access, Access's Copy command is run, and the bitmap is read from the
		/// Windows clipboard, so the clipboard contents change. The result is null when the
		/// clipboard holds no bitmap.
		/// </summary>
		private System.Drawing.Image MapPictureImage(MSAccess.Controls.AccessEmbeddedImage accessImage)
		{
			switch(accessImage.PictureType)
			{
				case ((byte) MSAccess.Core.PictureType.Enhanced):
				{
					return Image.FromFile(accessImage.Picture.ToString()); 
				}
				default:
				{
					// Clears the selection first so that only this image is selected when the copy
					// runs.
					AccessHelper.ClearSelection(accessImage.Parent);
					accessImage.InSelection = true;
					AccessHelper.CallMethod(accessImage.Application, "RunCommand", new object[] {(int)MSAccess.WindowCommandValues.Copy});
					System.Windows.Forms.IDataObject retrievedObject = System.Windows.Forms.Clipboard.GetDataObject();
					if(retrievedObject.GetDataPresent(System.Windows.Forms.DataFormats.Bitmap))
					{
						return (Image)retrievedObject.GetData(System.Windows.Forms.DataFormats.Bitmap);					
					}
					break;
				}
			}
			return null;
		}

		/// <summary>
		/// Builds a point-size font from the Access font settings. Any nonzero weight counts as
		/// bold, and italic and underline are added as flags. The nested branches give the same
		/// style as combining the three flags with OR. For example, weight 700 with italic true and
		/// underline false gives Bold|Italic.
		/// </summary>
		private Font MapFont(string fontName, short fontSize, short fontWeight, bool fontItalic, bool fontUnderline)
		{
			if(fontWeight != 0)
			{
				//bold
				if(fontItalic)
				{
					if(fontUnderline)
					{
						return new Font(fontName, fontSize, (FontStyle.Bold | FontStyle.Italic | FontStyle.Underline), GraphicsUnit.Point);
					}
					return new Font(fontName, fontSize, (FontStyle.Bold | FontStyle.Italic), GraphicsUnit.Point);
				}
				else
				{
					if(fontUnderline)
					{
						return new Font(fontName, fontSize, (FontStyle.Bold | FontStyle.Underline), GraphicsUnit.Point);
					}
					return new Font(fontName, fontSize, FontStyle.Bold, GraphicsUnit.Point);
				}
			}
			else
			{
				//regular
				if(fontItalic)
				{
					if(fontUnderline)
					{
						return new Font(fontName, fontSize, (FontStyle.Italic | FontStyle.Underline), GraphicsUnit.Point);
					}
					return new Font(fontName, fontSize, FontStyle.Italic, GraphicsUnit.Point);
				}
				else
				{
					if(fontUnderline)
					{
						return new Font(fontName, fontSize, FontStyle.Underline, GraphicsUnit.Point);
					}
					return new Font(fontName, fontSize, FontStyle.Regular, GraphicsUnit.Point);
				}
			}
		}

		/// <summary>
		/// Checks whether a section exists by trying to open it and disposing what was opened. Only
		/// AccessWrapperException is read as "absent", and any other exception propagates to the
		/// caller.
		/// </summary>
		private bool IsThereSection(SectionIndex sectionIndex)
		{
			MSAccess.AccessSection AccessSectionHeader = null;
			try
			{
				AccessSectionHeader = managedAccessReport.OpenSection(sectionIndex);
				return true;
			}
			catch(MSAccess.AccessWrapperException)
			{
				return false;
			}
			finally
			{
				if (AccessSectionHeader != null){
					AccessSectionHeader.Dispose();
				}
			}
		}

		private bool IsThereGroupLevel(int groupLevel)
		{
			MSAccess.AccessGroupLevel grpLevel = null;

			try
			{
				grpLevel = managedAccessReport.OpenGroupLevel(groupLevel);
				return true;

			}
			catch(MSAccess.AccessWrapperException)
			{
				return false;
			}
			finally
			{
				if (grpLevel != null){
					grpLevel.Dispose();

				}
			}
		}
	}
}
