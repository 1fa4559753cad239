/*
 * Converts Access reports into ActiveReports objects by driving Access through late-bound
 * automation calls made via cUtil. ConvertReports opens the database once. For each requested
 * report it opens the report in Access, gets a new ActiveReport from the host and fills it in
 * order: data source, module code, then sections. Each section copier sets its own section
 * properties and hands the Access control collection to CopyControls. CopyControls dispatches on
 * each control's numeric type to a per-type copier, which reads Access properties, divides
 * positions and sizes by 1440, and maps Access codes through the small map helpers near the end.
 * State shared through fields set by ConvertReports includes the charset used for every font and
 * the Access handles its finally block closes.
 */
namespace DataDynamics.ActiveReports.Wizards.AccessImport
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Data;
	using System.Windows.Forms;
	using System.Text.RegularExpressions;

	internal partial class ReportGeneration
	{
		/// <summary>
		/// Index passed to the Access report's Section property. A header and its footer sit at
		/// adjacent indices, so for group level n the header is GroupHeader1 + 2*n and the footer
		/// is the next index.
		/// </summary>
		enum SectionID
		{
			Detail= 0,
			ReportHeader= 1,
			ReportFooter=2,
			PageHeader= 3,
			PageFooter= 4,
			GroupHeader1 = 5,
			GroupFooter1 = 6,
			GroupHeader2 = 7,
			GroupFooter2 = 8
		}
		/// <summary>
		/// Values compared with the ControlType byte each Access control reports; CopyControls
		/// casts that byte to this enum, and any value without a case in its switch falls to the
		/// default and the control is skipped.
		/// </summary>
		enum ControlID
		{
			Label = 100,
			Rectangle= 101,
			Line = 102,
			Image = 103,
			CommandButton = 104,
			OptionButton = 105,
			CheckBox = 106,
			OptionGroup = 107,
			BoundObjectFrame = 108,
			TextBox = 109,
			ListBox = 110,
			ComboBox = 111,
			Subform = 112,
			ObjectFrame = 114,
			PageBreak = 118,
			CustomControl = 119,
			ToggleButton = 122,
			TabCtl = 123,
			Page = 124
		}
		
		private Step4 m_parent;
		private ArrayList m_reportList;
		/// <summary>
		/// Charset name chosen in the wizard; every font built by CopyTextbox and CopyLabel passes
		/// it through GetFontCharSet.
		/// </summary>
		private string m_charset;
		private string m_Database;
		/// <summary>
		/// Late-bound Access application created in ConvertReports; its finally block closes the
		/// current database through it when it is set.
		/// </summary>
		private object accessApplication;
		/// <summary>
		/// DoCmd object last fetched inside the ConvertReports loop; the finally block reads this
		/// field, not the loop's local, to close the opened reports.
		/// </summary>
		private object accessDoCmd;
		/// <summary>
		/// Number of loop passes that tried OpenReport, counted in a finally so failed opens are
		/// included; the cleanup loop closes that many entries of the report list.
		/// </summary>
		private int accessReportCount;
		/// <summary>
		/// Collects each converted report; ConvertReports copies it into the array it returns.
		/// </summary>
		private ArrayList Reports = new ArrayList();
		
		public ReportGeneration()
		{
		}

		/// <summary>
		/// Opens the database in Access, converts each named report in reportList and returns the
		/// converted reports in list order. A report that fails to open is closed, shown in a
		/// message box and skipped, so the result can be shorter than reportList. Progress lines go
		/// to parent's list box before and after each conversion.
		/// </summary>
		public ActiveReport[] ConvertReports(IPlugInHost host,Step4 parent,ArrayList reportList,string charset,string Database)
		{
			try
			{
				m_parent = parent;
				m_reportList = reportList;
				m_charset = charset;
				m_Database = Database;

				// open access
				Type typAccess = null;
				// cUtil.AccessType supplies the automation type; CreateInstance starts the
				// application and OpenCurrentDatabase loads the file once for all reports in the
				// list.
				typAccess = cUtil.AccessType();
				{
					accessApplication = Activator.CreateInstance(typAccess);
					cUtil.CallMethod(accessApplication, "OpenCurrentDatabase", new object[] {Database, false});
				}
				
				for(int i=0;i<reportList.Count;i++)
				{
					// get docmd
					object accessDoCmd = cUtil.GetProperty(accessApplication,"DoCmd");
					// Copying the local into the field lets the outer finally block, where the
					// local is out of scope, reach DoCmd even when a later step throws.
					this.accessDoCmd = accessDoCmd;
					try
					{
						// open report in access
						cUtil.CallMethod(accessDoCmd, "OpenReport", new object[] {reportList[i].ToString(), 1});
					}
					catch(Exception e)
					{
						// On an open failure the same name is closed and the error is shown, and
						// continue skips every conversion step for this entry.
						cUtil.CallMethod(accessDoCmd, "Close", new object[] {3,reportList[i].ToString(), 2});
						MessageBox.Show(e.Message,"Access Import Wizard");
						continue;
					}
					finally
					{
						accessReportCount++;
					}

					// get report
					object accessReports = cUtil.GetProperty(accessApplication, "Reports");
					// The report is looked up by name in Access's Reports collection of open
					// reports, which is why OpenReport has to succeed first.
					object report = cUtil.GetProperty(accessReports, "Item", new object[] {reportList[i].ToString()});
					object reportName = cUtil.GetProperty(report, "Name");

					parent.UpdateListBox("Converting " + reportName.ToString() + " Report.......");
					parent.Refresh();
					string temp = RemoveSpaces(RemovePeriods(reportName.ToString()));

					// create a new report
					ActiveReport arReport = host.NewReport(reportName.ToString()) as ActiveReport;
					// Sections are cleared so CopyReports builds every section itself; the steps
					// below then run in a fixed order: data source, module script, sections.
					arReport.Sections.Clear();
					arReport.Document.Name = reportName.ToString();
					// copy report datainfo over to activereports
					CopyDataInfo(report,arReport,Database);
					// copy source
					this.importSource(report,arReport);
					// copy report data
					CopyReports(report,arReport);
					parent.UpdateListBox(reportName.ToString() + " Report Conversion Successful.");
					
					Reports.Add(arReport);

					cUtil.CallMethod(accessDoCmd, "Close", new object[] {3,reportList[i].ToString(), 2});	
				}

				
                
				// Converts the untyped list into the typed array the caller expects.
				DataDynamics.ActiveReports.ActiveReport[] tempReport = new DataDynamics.ActiveReports.ActiveReport[Reports.Count];

				Reports.CopyTo(tempReport);
				parent.UpdateListBox("DONE CONVERTING ALL REPORTS!");
				return tempReport;
			}
			catch(System.Exception e)
			{
				throw e;
			}
			finally
			{
				// Null when no loop pass has fetched DoCmd on this instance, for example when
				// reportList is empty.
				if(accessDoCmd != null)
				{
					// Walks the first accessReportCount names of reportList and closes each one.
					for(int j=0;j<accessReportCount;j++)
					{
						cUtil.CallMethod(accessDoCmd, "Close", new object[] {3,reportList[j].ToString(), 2});	
					}
				}
				// Only CloseCurrentDatabase is called here; the application object itself is left
				// as it is.
				if(accessApplication != null)
				{
					cUtil.CallMethod(accessApplication, "CloseCurrentDatabase", null);
				}
			}
		}
		/// <summary>
		/// Copies the Access sections into rptActive in a fixed order: detail first, then the
		/// report header/footer pair, the page header/footer pair, and then one group header/footer
		/// pair per Access group level. Section presence is probed with isThereSectionNo and group
		/// presence with isThereGroupLevel. The loop ends at the first group level, or the first
		/// group header or footer section, that is missing.
		/// </summary>
		public void CopyReports(object rptAccess, ActiveReport rptActive)
		{
			try
			{
				// we have to start with the detail because activereport always creates the detail toplevel
				// with module level esp.
				bool blnTheresDetail = isThereSectionNo(0, rptAccess);
				// The detail is skipped when Access has no section 0.
				if(blnTheresDetail == true)
				{
					CopyDetail(rptAccess,rptActive);
				}
				// i holds the Access section index being handled: 1 for the report header, 3 for
				// the page header, then 5, 7 and so on for group headers.
				int i = 1; 
				// Starts at -1 so the first pre-increment in the loop probes group level 0.
				int nGroupLevel = -1;
				int iDone = 0;
				// Counts group pairs copied so far; it is the number in the ActiveReports section
				// names GroupHeader1, GroupFooter1, GroupHeader2 and so on.
				int iGrouphCount = 0;    // group hf
                
				// sections -> 1 -> 8
				while(iDone == 0)
				{
					// Indices above 4 belong to groups. Each pass past this point moves to the
					// next group level and stops if either that level or its header and footer
					// sections are absent.
					if (i > 4)
					{
						++nGroupLevel;	// go to the next group level
						if (isThereGroupLevel(nGroupLevel, rptAccess) == false)
						{
							iDone = 1;
							break;
						}
						if ((isThereSectionNo(i, rptAccess)==false) || (isThereSectionNo((i + 1), rptAccess)==false))
						{
							iDone = 1;
							break;
						}
					}
					switch(i)
					{
						// CopyReportFooter inserts no section of its own and indexes ReportFooter
						// directly, so it runs only after CopyReportHeader's InsertReportHF.
						case (int)SectionID.ReportHeader:
							// report header
							if(isThereSectionNo(i, rptAccess)==true)
							{
								CopyReportHeader(rptAccess,rptActive);
								CopyReportFooter(rptAccess,rptActive);
							}
							break;
						// The page header and footer are copied as a pair under the page header's
						// index.
						case (int)SectionID.PageHeader:
							// page header footer
							if(isThereSectionNo(i, rptAccess)==true)
							{
								// page
								CopyPageHeader(rptAccess,rptActive);
								CopyPageFooter(rptAccess,rptActive);
							}
							break;
						default:
							// Reached for group indices. Trace: at i = 5 with level 0, Access
							// sections 5 and 6 become GroupHeader1 and GroupFooter1. i is reset to
							// 5 + 2*0 = 5 and the +2 below makes it 7, so the next pass checks
							// level 1 and sections 7 and 8.
							++iGrouphCount;
							CopyGroupHeader(rptAccess,rptActive,i,iGrouphCount);
							CopyGroupFooter(rptAccess,rptActive,i,iGrouphCount);

							// move to the next section
							i = (int)SectionID.GroupHeader1 + 2 * (nGroupLevel);
							break;															 
					}
					
					// Steps from one header index to the next: 1, 3, 5, 7 and so on.
					i = i + 2;
				}
			}
			catch(System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Adds a group header/footer pair to rptActive and fills the header from Access section
		/// iGroupCount. iGroupIndex selects the section named GroupHeader plus that number;
		/// CopyReports passes 1 for the first pair, 2 for the second and so on.
		/// </summary>
		public void CopyGroupHeader(object rptAccess, ActiveReport rptActive,int iGroupCount,int iGroupIndex)
		{
			try
			{
				rptActive.Sections.InsertGroupHF();
				object Sections = cUtil.GetProperty(rptAccess, "Section", new object[] {iGroupCount});
				object SectionName = cUtil.GetProperty(Sections, "Name");
				object Height = cUtil.GetProperty(Sections, "Height");
				object BackColor = cUtil.GetProperty(Sections, "BackColor");
				object KeepTogether = cUtil.GetProperty(Sections, "KeepTogether");
				object CanShrink = cUtil.GetProperty(Sections, "CanShrink");
				object CanGrow = cUtil.GetProperty(Sections, "CanGrow");
				object Visible = cUtil.GetProperty(Sections, "Visible");
				object ForceNewPage = cUtil.GetProperty(Sections, "ForceNewPage");

				object controls = cUtil.GetProperty(Sections,"Controls");
				// Access sizes arrive as whole numbers read as short; dividing by 1440 gives the
				// ActiveReports value, so a height of 720 becomes 0.5.
				short hgt = (short)Height;
				iGroupCount = iGroupCount - 4;
				((GroupHeader) rptActive.Sections["GroupHeader"+iGroupIndex]).Height =  hgt / 1440f;
				((GroupHeader) rptActive.Sections["GroupHeader"+iGroupIndex]).Height =  hgt / 1440f;
				((GroupHeader) rptActive.Sections["GroupHeader"+iGroupIndex]).BackColor = ColorTranslator.FromOle((int)BackColor);
				((GroupHeader) rptActive.Sections["GroupHeader"+iGroupIndex]).GroupKeepTogether =mapGrpKeepTogether((bool)KeepTogether);
				((GroupHeader) rptActive.Sections["GroupHeader"+iGroupIndex]).CanShrink = (bool)CanShrink;
				((GroupHeader) rptActive.Sections["GroupHeader"+iGroupIndex]).CanGrow = (bool)CanGrow;
				((GroupHeader) rptActive.Sections["GroupHeader"+iGroupIndex]).NewPage = mapNewPage((byte)ForceNewPage);
				CopyControls(controls,rptActive.Sections["GroupHeader"+iGroupIndex].Controls);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Fills the group footer from the Access section one index after the header, iGroupCount +
		/// 1. It inserts no section itself, so CopyGroupHeader with the same iGroupIndex has to run
		/// first.
		/// </summary>
		public void CopyGroupFooter(object rptAccess, ActiveReport rptActive,int iGroupCount,int iGroupIndex)
		{
			try
			{
				object Sections = cUtil.GetProperty(rptAccess, "Section", new object[] {iGroupCount+1});
				object SectionName = cUtil.GetProperty(Sections, "Name");
				object Height = cUtil.GetProperty(Sections, "Height");
				object BackColor = cUtil.GetProperty(Sections, "BackColor");
				object KeepTogether = cUtil.GetProperty(Sections, "KeepTogether");
				object CanShrink = cUtil.GetProperty(Sections, "CanShrink");
				object CanGrow = cUtil.GetProperty(Sections, "CanGrow");
				object Visible = cUtil.GetProperty(Sections, "Visible");
				object ForceNewPage = cUtil.GetProperty(Sections, "ForceNewPage");

				object controls = cUtil.GetProperty(Sections,"Controls");

				iGroupCount = iGroupCount - 4;
				short hgt = (short)Height;
				((GroupFooter) rptActive.Sections["GroupFooter"+iGroupIndex]).Height =  hgt / 1440f;
				((GroupFooter) rptActive.Sections["GroupFooter"+iGroupIndex]).Visible = (bool)Visible;
				((GroupFooter) rptActive.Sections["GroupFooter"+iGroupIndex]).Height =  hgt / 1440f;
				((GroupFooter) rptActive.Sections["GroupFooter"+iGroupIndex]).BackColor = ColorTranslator.FromOle((int)BackColor);
				((GroupFooter) rptActive.Sections["GroupFooter"+iGroupIndex]).KeepTogether =(bool)KeepTogether;
				((GroupFooter) rptActive.Sections["GroupFooter"+iGroupIndex]).CanShrink = (bool)CanShrink;
				((GroupFooter) rptActive.Sections["GroupFooter"+iGroupIndex]).CanGrow = (bool)CanGrow;
				((GroupFooter) rptActive.Sections["GroupFooter"+iGroupIndex]).NewPage = mapNewPage((byte)ForceNewPage);
				CopyControls(controls,rptActive.Sections["GroupFooter"+iGroupIndex].Controls);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Inserts the report header/footer pair and fills the header from Access section 1. Unlike
		/// the other copiers, it rethrows failures as a new exception whose message carries the
		/// original exception text.
		/// </summary>
		public void CopyReportHeader(object rptAccess, ActiveReport rptActive)
		{
			try
			{
				rptActive.Sections.InsertReportHF();
				object Sections = cUtil.GetProperty(rptAccess, "Section", new object[] {(int)SectionID.ReportHeader});
				object SectionName = cUtil.GetProperty(Sections, "Name");
				object Height = cUtil.GetProperty(Sections, "Height");
				object BackColor = cUtil.GetProperty(Sections, "BackColor");
				object CanShrink = cUtil.GetProperty(Sections, "CanShrink");
				object CanGrow = cUtil.GetProperty(Sections, "CanGrow");
				object Visible = cUtil.GetProperty(Sections, "Visible");
				object ForceNewPage = cUtil.GetProperty(Sections, "ForceNewPage");

				object controls = cUtil.GetProperty(Sections,"Controls");
				short hgt = (short)Height;
				((ReportHeader) rptActive.Sections["ReportHeader"]).Visible = (bool)Visible;
				((ReportHeader) rptActive.Sections["ReportHeader"]).Height =  hgt / 1440f;
				((ReportHeader) rptActive.Sections["ReportHeader"]).BackColor = ColorTranslator.FromOle((int)BackColor);
				((ReportHeader) rptActive.Sections["ReportHeader"]).CanShrink = (bool)CanShrink;
				((ReportHeader) rptActive.Sections["ReportHeader"]).CanGrow = (bool)CanGrow;
				((ReportHeader) rptActive.Sections["ReportHeader"]).NewPage = mapNewPage((byte)ForceNewPage);
				CopyControls(controls,rptActive.Sections["ReportHeader"].Controls);
			}
			catch (Exception e)
			{
				throw new Exception("Report Header Copied Failed" + e.ToString());
			}
		}
		/// <summary>
		/// Fills the ReportFooter section from Access section 2; it relies on CopyReportHeader
		/// having inserted that section.
		/// </summary>
		public void CopyReportFooter(object rptAccess, ActiveReport rptActive)
		{
			try
			{
				object Sections = cUtil.GetProperty(rptAccess, "Section", new object[] {(int)SectionID.ReportFooter});
				object SectionName = cUtil.GetProperty(Sections, "Name");
				object Height = cUtil.GetProperty(Sections, "Height");
				object BackColor = cUtil.GetProperty(Sections, "BackColor");
				object KeepTogether = cUtil.GetProperty(Sections, "KeepTogether");
				object CanShrink = cUtil.GetProperty(Sections, "CanShrink");
				object CanGrow = cUtil.GetProperty(Sections, "CanGrow");
				object Visible = cUtil.GetProperty(Sections, "Visible");
				object ForceNewPage = cUtil.GetProperty(Sections, "ForceNewPage");

				object controls = cUtil.GetProperty(Sections,"Controls");
				short hgt = (short)Height;
				((ReportFooter) rptActive.Sections["ReportFooter"]).Visible = (bool)Visible;
				((ReportFooter) rptActive.Sections["ReportFooter"]).Height =  hgt / 1440f;
				((ReportFooter) rptActive.Sections["ReportFooter"]).BackColor = ColorTranslator.FromOle((int)BackColor);
				((ReportFooter) rptActive.Sections["ReportFooter"]).KeepTogether =(bool)KeepTogether;
				((ReportFooter) rptActive.Sections["ReportFooter"]).CanShrink = (bool)CanShrink;
				((ReportFooter) rptActive.Sections["ReportFooter"]).CanGrow = (bool)CanGrow;
				((ReportFooter) rptActive.Sections["ReportFooter"]).NewPage = mapNewPage((byte)ForceNewPage);
				CopyControls(controls,rptActive.Sections["ReportFooter"].Controls);
			}
			catch (Exception e)
			{
				throw e;
			}
		}	
		/// <summary>
		/// Inserts the Detail section at position 0 of the emptied section list and copies Access
		/// section 0 into it. CopyReports calls it before any header/footer pair is inserted.
		/// </summary>
		public void CopyDetail(object rptAccess, ActiveReport rptActive)
		{
			try
			{
				rptActive.Sections.Insert(0, DataDynamics.ActiveReports.SectionType.Detail, "Detail");
				object Sections = cUtil.GetProperty(rptAccess, "Section", new object[] {(int)SectionID.Detail});
				object SectionName = cUtil.GetProperty(Sections, "Name");
				object Height = cUtil.GetProperty(Sections, "Height");
				object BackColor = cUtil.GetProperty(Sections, "BackColor");
				object KeepTogether = cUtil.GetProperty(Sections, "KeepTogether");
				object CanShrink = cUtil.GetProperty(Sections, "CanShrink");
				object CanGrow = cUtil.GetProperty(Sections, "CanGrow");
				object ForceNewPage = cUtil.GetProperty(Sections, "ForceNewPage");
				object Visible = cUtil.GetProperty(Sections, "Visible");				
				object controls = cUtil.GetProperty(Sections,"Controls");
				short hgt = (short)Height;

				((Detail) rptActive.Sections["Detail"]).Visible = (bool)Visible;
				((Detail) rptActive.Sections["Detail"]).Height =  hgt / 1440f;
				((Detail) rptActive.Sections["Detail"]).BackColor = ColorTranslator.FromOle((int)BackColor);
				((Detail) rptActive.Sections["Detail"]).KeepTogether =(bool)KeepTogether;
				((Detail) rptActive.Sections["Detail"]).CanShrink = (bool)CanShrink;
				((Detail) rptActive.Sections["Detail"]).CanGrow = (bool)CanGrow;
				((Detail) rptActive.Sections["Detail"]).NewPage = mapNewPage((byte)ForceNewPage);
				CopyControls(controls,rptActive.Sections["Detail"].Controls);
			}
			catch(System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Converts each control in an Access Controls collection and appends it to ControlsActive.
		/// Items are read by zero-based index. An item whose read throws is skipped. Types other
		/// than text box, label, line, image, check box, rectangle and subform are ignored without
		/// error.
		/// </summary>
		public void CopyControls(object ControlsAccess, ControlCollection ControlsActive)
		{
			try
			{
				// get count
				object ControlCount = cUtil.GetProperty(ControlsAccess, "Count");

				// Count is read once before the loop.
				for(int i=0; i<(int)ControlCount; i++)
				{
					bool skip = false;
					object ControlAccess;
					try
					{
						ControlAccess = cUtil.GetProperty(ControlsAccess, "Item", new object[] {i});
					}
					catch(System.Exception)
					{
						// skip controls whose item cannot be read
						skip = true;
						ControlAccess = null;
					}

					if(!skip)
					{
						object controlType = cUtil.GetProperty(ControlAccess, "ControlType");
						// ControlType arrives boxed as a byte and is unboxed as such before the
						// enum cast.
						byte ctrlType = (byte) controlType;
						switch ((ControlID)(ctrlType))
						{
							case ControlID.TextBox:
								DataDynamics.ActiveReports.TextBox newTextbox = new DataDynamics.ActiveReports.TextBox();
								CopyTextbox(ControlAccess, newTextbox);
								ControlsActive.Add(newTextbox);
								break;
							case ControlID.Label:
								DataDynamics.ActiveReports.Label newLabel = new DataDynamics.ActiveReports.Label();
								CopyLabel(ControlAccess, newLabel);
								ControlsActive.Add(newLabel);
								break;
							case ControlID.Line:
								Line newLine = new Line();
								CopyLine(ControlAccess, newLine);
								ControlsActive.Add(newLine);
								break;
							case ControlID.Image:
								Picture newImage = new Picture();
								CopyImage(ControlAccess, newImage);
								ControlsActive.Add(newImage);
								break;
							case ControlID.CheckBox:
								DataDynamics.ActiveReports.CheckBox newCheckbox = new DataDynamics.ActiveReports.CheckBox();
								CopyCheckbox(ControlAccess, newCheckbox);
								ControlsActive.Add(newCheckbox);
								break;
							// Access rectangles become ActiveReports Shape controls.
							case ControlID.Rectangle:
								Shape newShape = new Shape();
								CopyShape(ControlAccess, newShape);
								ControlsActive.Add(newShape);
								break;
							// Subforms become SubReport controls carrying a name, a report name
							// and a border; no report is loaded here.
							case ControlID.Subform:
								DataDynamics.ActiveReports.SubReport newSub = new DataDynamics.ActiveReports.SubReport();
								this.CopySubReport(ControlAccess, newSub);
								ControlsActive.Add(newSub);
								break;

							default:
								break;
						} // end switch
					
					}//end if !skip
				}
			}
			catch(Exception e)
			{
				throw e;
			}	
		}
		/// <summary>
		/// Copies an Access text box: summary settings, alignment, border, font, name, visibility,
		/// tag, binding, position and colours. The ControlSource text decides between an expression
		/// and a field binding.
		/// </summary>
		public void CopyTextbox(object textboxAccess, DataDynamics.ActiveReports.TextBox textboxActive)
		{
			try
			{
				object name = cUtil.GetProperty(textboxAccess, "ControlName");
				object visible = cUtil.GetProperty(textboxAccess, "Visible");
				object tag = cUtil.GetProperty(textboxAccess, "Tag");
				object left = cUtil.GetProperty(textboxAccess, "Left");
				object top = cUtil.GetProperty(textboxAccess, "Top");
				object width = cUtil.GetProperty(textboxAccess, "Width");
				object height = cUtil.GetProperty(textboxAccess, "Height");
				object backColor = cUtil.GetProperty(textboxAccess, "BackColor");
				object foreColor = cUtil.GetProperty(textboxAccess, "ForeColor");
				object type = cUtil.GetProperty(textboxAccess, "ControlSource");
				object fontBold = cUtil.GetProperty(textboxAccess, "FontBold");
				object fontUnderline = cUtil.GetProperty(textboxAccess, "FontUnderline");
				object fontName = cUtil.GetProperty(textboxAccess, "FontName");
				object fontSize = cUtil.GetProperty(textboxAccess, "FontSize");
				object fontItalic = cUtil.GetProperty(textboxAccess, "FontItalic");
				object textAlign = cUtil.GetProperty(textboxAccess, "TextAlign");
                // NOTE: datasource is '=Sum(something)'
				object dataSource = cUtil.GetProperty(textboxAccess, "ControlSource");
                // 0 = no, 1 = group, 2 = overall
				object runningSum = cUtil.GetProperty(textboxAccess, "RunningSum");

                // RunningSum sets how the summary accumulates, and the leading function name of
                // ControlSource sets which summary; for =Sum([Amount]), getSumFuncFromExpr returns
                // Sum.
                textboxActive.SummaryRunning = this.mapRunningSum((byte)runningSum);
	            textboxActive.SummaryFunc = getSumFuncFromExpr(dataSource.ToString());

				// Access alignment codes 1, 2 and 3 map to left, center and right; every other
				// code, including 0, falls back to left.
				switch ((byte)textAlign)
				{
					case 1: textboxActive.Alignment = TextAlignment.Left;
						break;
					case 2: textboxActive.Alignment = TextAlignment.Center;
						break;
					case 3: textboxActive.Alignment = TextAlignment.Right;
						break;
					default: textboxActive.Alignment = TextAlignment.Left;
						break;
				}
				
				this.MapBorder(textboxAccess, textboxActive);

				// FontSize is unboxed as short and used as the point size.
				short euro = (short) fontSize;
				short isBold2 = (short) fontBold;
				// FontBold is read as a number, and any nonzero value counts as bold, while italic
				// and underline are read as booleans.
				bool isBold = (isBold2 == 0) ? false : true;

				// The branches below differ only in the FontStyle flags, which are the OR of the
				// bold, italic and underline settings; every font uses the charset from
				// GetFontCharSet(m_charset).
				if(isBold == true)
				{
					if((bool)fontItalic == true)
					{
						if((bool)fontUnderline == true)
						{
							Font font = new Font((string)fontName, (float)euro,(FontStyle.Bold|FontStyle.Italic|FontStyle.Underline),GraphicsUnit.Point,this.GetFontCharSet(m_charset));
							textboxActive.Font = font;
						}
						else
						{
							Font font = new Font((string)fontName, (float)euro, (FontStyle.Bold|FontStyle.Italic),GraphicsUnit.Point,this.GetFontCharSet(m_charset));
							textboxActive.Font = font;
						}
					}
					else if((bool)fontUnderline == true)
					{
						Font font = new Font((string)fontName, (float)euro, (FontStyle.Bold|FontStyle.Underline),GraphicsUnit.Point,this.GetFontCharSet(m_charset));
						textboxActive.Font = font;
					}
					else
					{
						Font font = new Font((string)fontName, (float)euro, (FontStyle.Bold),GraphicsUnit.Point,this.GetFontCharSet(m_charset));
						textboxActive.Font = font;
					}
				}
				else
				{
					if((bool)fontItalic == true)
					{
						if((bool)fontUnderline == true)
						{
							Font font = new Font((string)fontName, (float)euro, (FontStyle.Italic|FontStyle.Underline),GraphicsUnit.Point,this.GetFontCharSet(m_charset));
							textboxActive.Font = font;
						}
						else
						{
							Font font = new Font((string)fontName, (float)euro, (FontStyle.Italic),GraphicsUnit.Point,this.GetFontCharSet(m_charset));
							textboxActive.Font = font;
						}
					}
					else if((bool)fontUnderline == true)
					{
						Font font = new Font((string)fontName, (float)euro,FontStyle.Underline,GraphicsUnit.Point,this.GetFontCharSet(m_charset));
						textboxActive.Font = font;
					}
					else
					{
						Font font = new Font((string)fontName, (float)euro, FontStyle.Regular,GraphicsUnit.Point,this.GetFontCharSet(m_charset));
						textboxActive.Font = font;
					}
				}
				// Punctuation is stripped first, then spaces. A name starting with a digit gets an
				// x prefix, so '2 Total' becomes 'x2 Total' and then 'x2Total'.
				textboxActive.Name = RemoveSpaces(RemovePeriods(name.ToString()));
				textboxActive.Visible = (bool)visible;
				textboxActive.Tag = tag;
				string strDataSource = dataSource.ToString();
				// An empty ControlSource leaves Text and DataField at their defaults.
				if(strDataSource != "")
				{
					// A source starting with '=' is an expression and goes only into Text;
					// anything else is treated as a field name and is also bound through
					// DataField.
					if(strDataSource.Substring(0,1) == "=")
					{
						textboxActive.Text = strDataSource;
					}
					else
					{
						textboxActive.Text = strDataSource;

						textboxActive.DataField = strDataSource;
					}
				}

		
				short top2 = (short) top;
				short left2 = (short) left;
				short w = (short) width;
				short h = (short) height;

				textboxActive.Location = new PointF(left2 / 1440f , top2/ 1440f );
				textboxActive.Size = new SizeF(w/1440f , h/1440f);
				// Access colours are OLE colour integers, converted with ColorTranslator.FromOle.
				textboxActive.BackColor = ColorTranslator.FromOle((int)backColor);
				textboxActive.ForeColor = ColorTranslator.FromOle((int)foreColor);
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Copies an Access check box's border, name, visibility, tag, binding and bounds. The
		/// caption text is cleared, and DataField takes ControlSource as it is, even when empty.
		/// </summary>
		public void CopyCheckbox(object checkboxAccess, DataDynamics.ActiveReports.CheckBox checkboxActive)
		{
			try
			{
				object name = cUtil.GetProperty(checkboxAccess, "ControlName");
				object visible = cUtil.GetProperty(checkboxAccess, "Visible");
				object tag = cUtil.GetProperty(checkboxAccess, "Tag");
				object left = cUtil.GetProperty(checkboxAccess, "Left");
				object top = cUtil.GetProperty(checkboxAccess, "Top");
				object width = cUtil.GetProperty(checkboxAccess, "Width");
				object height = cUtil.GetProperty(checkboxAccess, "Height");
				object dataSource = cUtil.GetProperty(checkboxAccess, "ControlSource");

				this.MapBorder(checkboxAccess, checkboxActive);

				checkboxActive.Name = RemovePeriods(RemoveSpaces(name.ToString()));
				checkboxActive.Visible = (bool)visible;
				checkboxActive.Tag = tag;
				checkboxActive.Text = "";
				checkboxActive.DataField = dataSource.ToString();

				short top2 = (short) top;
				short left2 = (short) left;
				short w = (short) width;
				short h = (short) height;

				checkboxActive.Location = new PointF(left2 / 1440f , top2/ 1440f );
				checkboxActive.Size = new SizeF(w/1440f , h/1440f);
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Copies a rectangle's name, visibility, tag, border and bounds into a Shape; no colours
		/// or fill are read.
		/// </summary>
		public void CopyShape(object shapeAccess, Shape shapeActive)
		{
			try
			{
				object name = cUtil.GetProperty(shapeAccess, "ControlName");
				object visible = cUtil.GetProperty(shapeAccess, "Visible");
				object tag = cUtil.GetProperty(shapeAccess, "Tag");
				object left = cUtil.GetProperty(shapeAccess, "Left");
				object top = cUtil.GetProperty(shapeAccess, "Top");
				object width = cUtil.GetProperty(shapeAccess, "Width");
				object height = cUtil.GetProperty(shapeAccess, "Height");
				
				shapeActive.Name = name.ToString();
				shapeActive.Visible = (bool)visible;
				shapeActive.Tag = tag;
				
				this.MapBorder(shapeAccess, shapeActive);

				short top2 = (short) top;
				short left2 = (short) left;
				short w = (short) width;
				short h = (short) height;

				shapeActive.Location = new PointF(left2 / 1440f , top2/ 1440f );
				shapeActive.Size = new SizeF(w/1440f , h/1440f);
			}
			catch(Exception e)
			{
				throw e;
			}
		} 
		/// <summary>
		/// Copies an Access label the way CopyTextbox copies alignment, border, font, position and
		/// colours, but takes its text from Caption and sets no data binding or summary.
		/// </summary>
		public void CopyLabel(object labelAccess, DataDynamics.ActiveReports.Label labelActive)
		{
			try
			{
				object name = cUtil.GetProperty(labelAccess, "ControlName");
				object visible = cUtil.GetProperty(labelAccess, "Visible");
				object tag = cUtil.GetProperty(labelAccess, "Tag");
				object left = cUtil.GetProperty(labelAccess, "Left");
				object top = cUtil.GetProperty(labelAccess, "Top");
				object width = cUtil.GetProperty(labelAccess, "Width");
				object height = cUtil.GetProperty(labelAccess, "Height");
				object backColor = cUtil.GetProperty(labelAccess, "BackColor");
				object foreColor = cUtil.GetProperty(labelAccess, "ForeColor");
				object caption = cUtil.GetProperty(labelAccess, "Caption");
				object fontBold = cUtil.GetProperty(labelAccess, "FontBold");
				object fontUnderline = cUtil.GetProperty(labelAccess, "FontUnderline");
				object fontName = cUtil.GetProperty(labelAccess, "FontName");
				object fontSize = cUtil.GetProperty(labelAccess, "FontSize");
				object fontItalic = cUtil.GetProperty(labelAccess, "FontItalic");
				object textAlign = cUtil.GetProperty(labelAccess, "TextAlign");

				switch ((byte)textAlign)
				{
					case 1: labelActive.Alignment = TextAlignment.Left;
						break;
					case 2: labelActive.Alignment = TextAlignment.Center;
						break;
					case 3: labelActive.Alignment = TextAlignment.Right;
						break;
					default: labelActive.Alignment = TextAlignment.Left;
						break;
				}

				this.MapBorder(labelAccess, labelActive);

				short euro = (short) fontSize;
				short isBold2 = (short) fontBold;
				bool isBold = (isBold2 == 0) ? false : true;

				if(isBold == true)
				{
					if((bool)fontItalic == true)
					{
						if((bool)fontUnderline == true)
						{
							Font font = new Font((string)fontName, (float)euro,(FontStyle.Bold|FontStyle.Italic|FontStyle.Underline),GraphicsUnit.Point,this.GetFontCharSet(m_charset));
							labelActive.Font = font;
						}
						else
						{
							Font font = new Font((string)fontName, (float)euro, (FontStyle.Bold|FontStyle.Italic),GraphicsUnit.Point,this.GetFontCharSet(m_charset));
							labelActive.Font = font;
						}
					}
					else if((bool)fontUnderline == true)
					{
						Font font = new Font((string)fontName, (float)euro, (FontStyle.Bold|FontStyle.Underline),GraphicsUnit.Point,this.GetFontCharSet(m_charset));
						labelActive.Font = font;
					}
					else
					{
						Font font = new Font((string)fontName, (float)euro, (FontStyle.Bold),GraphicsUnit.Point,this.GetFontCharSet(m_charset));
						labelActive.Font = font;
					}
				}
				else
				{
					if((bool)fontItalic == true)
					{
						if((bool)fontUnderline == true)
						{
							Font font = new Font((string)fontName, (float)euro, (FontStyle.Italic|FontStyle.Underline),GraphicsUnit.Point,this.GetFontCharSet(m_charset));
							labelActive.Font = font;
						}
						else
						{
							Font font = new Font((string)fontName, (float)euro, FontStyle.Italic,GraphicsUnit.Point,this.GetFontCharSet(m_charset));
							labelActive.Font = font;
						}
					}
					else if((bool)fontUnderline == true)
					{
						Font font = new Font((string)fontName, (float)euro,FontStyle.Underline,GraphicsUnit.Point,this.GetFontCharSet(m_charset));
						labelActive.Font = font;
					}
					else
					{
						Font font = new Font((string)fontName, (float)euro, FontStyle.Regular,GraphicsUnit.Point,this.GetFontCharSet(m_charset));
						labelActive.Font = font;
					}
				}

				labelActive.Name = RemoveSpaces(RemovePeriods(name.ToString()));
				labelActive.Visible = (bool)visible;
				labelActive.Tag = tag;
				labelActive.Text = caption.ToString();

				short top2 = (short) top;
				short left2 = (short) left;
				short w = (short) width;
				short h = (short) height;

				labelActive.Location = new PointF(left2 / 1440f ,top2 / 1440f );
				labelActive.Size = new SizeF(w / 1440f,  h / 1440f);
				labelActive.BackColor = ColorTranslator.FromOle((int)backColor);
				labelActive.ForeColor = ColorTranslator.FromOle((int)foreColor);
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Copies a line. Access gives a line as a bounding box, so each end point is the start
		/// plus width or height: Left 1440, Top 720, Width 2880, Height 0 gives (1, 0.5) to (3,
		/// 0.5).
		/// </summary>
		public void CopyLine(object lineAccess, Line lineActive)
		{
			try
			{
				object name = cUtil.GetProperty(lineAccess, "ControlName");
				object visible = cUtil.GetProperty(lineAccess, "Visible");
				object tag = cUtil.GetProperty(lineAccess, "Tag");
				object left = cUtil.GetProperty(lineAccess, "Left");
				object top = cUtil.GetProperty(lineAccess, "Top");
				object width = cUtil.GetProperty(lineAccess, "Width");
				object height = cUtil.GetProperty(lineAccess, "Height");
				this.MapBorder(lineAccess, lineActive);

				lineActive.Name = RemoveSpaces(RemovePeriods(name.ToString()));
				lineActive.Visible = (bool)visible;
				lineActive.Tag = tag;

				short top2 = (short) top;
				short left2 = (short) left;
				short w = (short) width;
				short h = (short) height;

				lineActive.X1 = left2 / 1440f ;
				lineActive.X2 = w / 1440f + lineActive.X1;
				lineActive.Y1 = top2 / 1440f;
				lineActive.Y2 = h / 1440f  + lineActive.Y1;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Copies an image control's alignment, border, name, visibility, tag and bounds, then its
		/// picture. A PictureType of 1 loads the path held in Picture; any other type is fetched
		/// from the clipboard after the control is selected in Access.
		/// </summary>
		public void CopyImage(object imageAccess, Picture imageActive)
		{
			try
			{
				object name = cUtil.GetProperty(imageAccess, "ControlName");
				object visible = cUtil.GetProperty(imageAccess, "Visible");
				object tag = cUtil.GetProperty(imageAccess, "Tag");
				object left = cUtil.GetProperty(imageAccess, "Left");
				object top = cUtil.GetProperty(imageAccess, "Top");
				object width = cUtil.GetProperty(imageAccess, "Width");
				object height = cUtil.GetProperty(imageAccess, "Height");
				object pictureAlignment = cUtil.GetProperty(imageAccess, "PictureAlignment");

				imageActive.PictureAlignment = this.mapPictureAlignment((byte)pictureAlignment);
				this.MapBorder(imageAccess, imageActive);

				imageActive.Name = RemoveSpaces(RemovePeriods(name.ToString()));
				imageActive.Visible = (bool)visible;
				imageActive.Tag = tag;

				short top2 = (short) top;
				short left2 = (short) left;
				short w = (short) width;
				short h = (short) height;

				imageActive.Location = new PointF(left2 / 1440f , top2/ 1440f );
				imageActive.Size = new SizeF(w/1440f , h/1440f);

                // see if it even has a picture
                object type = cUtil.GetProperty(imageAccess, "PictureType");
                switch((byte)type)
                {
                    // PictureType 1 passes Picture to Image.FromFile as a file path, which throws
                    // if the file cannot be loaded.
                    case 1:
				        object picPath = cUtil.GetProperty(imageAccess, "Picture");
                        imageActive.Image = Image.FromFile(picPath.ToString());
                        break;
                    default:
                        // get the app
                        object imageApp = cUtil.GetProperty(imageAccess, "Application");
				        object imageParent = cUtil.GetProperty(imageAccess, "Parent");
                        // Every control of the parent is deselected first, so only this image is
                        // selected when the command runs.
                        ClearSelection(imageParent);
				        cUtil.SetProperty(imageAccess, "InSelection", true);
				        // Runs Access command 190 and then reads the clipboard; the image is set
				        // only if a bitmap is present afterwards, and otherwise it stays empty.
				        cUtil.CallMethod(imageApp, "RunCommand", new object[] {190});
				        IDataObject data = Clipboard.GetDataObject();
				        if(data.GetDataPresent(DataFormats.Bitmap) == true)
				        {
					        new ImageFormatConverter();
					        imageActive.Image = (Image)data.GetData(DataFormats.Bitmap);
				        }
                        break;    
                }
				
			}
			catch(Exception e)
			{
				throw e;
			}
		}

        /// <summary>
        /// Sets a SubReport's border and names from the Access SourceObject. Text up to and
        /// including the first period is dropped: 'Report.Sales' leaves 'Sales', giving Name
        /// 'subSales' and ReportName 'Sales'. A value with no period is used whole.
        /// </summary>
        public void CopySubReport(object subAccess, DataDynamics.ActiveReports.SubReport subActive)
        {
            try
            {
                object subPath = cUtil.GetProperty(subAccess, "SourceObject");
                
                this.MapBorder(subAccess, subActive);

                // Report1...strip the '.'s 
                int i;
                string prefix = ".";
                bool goForth = true;
                string name = "";
                // The loop's i++ runs once more after the period is found, so i ends one past the
                // period, which is where Substring starts.
                for(i = 0; i < subPath.ToString().Length && goForth != false; i++)
                {
                    if(subPath.ToString().Substring(i, 1) == prefix)
                    {
                        goForth = false;
                    }
                }
                if(goForth)
                {
                    name = subPath.ToString();
                }
                else
                {
                    name = subPath.ToString().Substring(i, subPath.ToString().Length - i);
                }

                subActive.Name = "sub" + this.RemoveSpaces(this.RemovePeriods(name));
                subActive.ReportName = this.RemoveSpaces(this.RemovePeriods(name));
            }
            catch(System.Exception e)
            {
                throw e;
            }            
        }

        #region Utilities
        /// <summary>
        /// Removes every space, stepping i back after each removal so the character shifted into
        /// position i is also checked; 'Sales  Report' becomes 'SalesReport'.
        /// </summary>
        private string RemoveSpaces(string Name)
		{
			try
			{
				for(int i = 0;i<Name.Length;i++)
				{
					if( Name.Substring(i,1 ) == " ")
					{
						Name = Name.Remove(i,1);
						i--;
					}
				}
				return Name;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Removes each listed punctuation character the same way RemoveSpaces removes spaces, then
		/// prefixes x when the result starts with a digit. For example, 'Q1.Total' becomes
		/// 'Q1Total' and '1st-Qtr' becomes 'x1stQtr'.
		/// </summary>
		private string RemovePeriods(string Name)
		{
			try
			{
				for(int i = 0; i< Name.Length;i++)
				{
					if(Name.Substring(i,1) == "."||Name.Substring(i,1) == "\""|| Name.Substring(i,1) == "="||Name.Substring(i,1) == "<"||Name.Substring(i,1) == ">"||Name.Substring(i,1) == "-"||Name.Substring(i,1) == "/"||Name.Substring(i,1) == "\\"||Name.Substring(i,1) == "("||Name.Substring(i,1) == ")"||Name.Substring(i,1) == "&"||Name.Substring(i,1) == ":" || Name.Substring(i,1) == "?" || Name.Substring(i,1) == "#" || Name.Substring(i,1) == "`" || Name.Substring(i,1) == "'")
					{
						Name = Name.Remove(i,1);
						i--;
					}
				}
                if(Char.IsNumber(Name.ToString(),0))
                {
                    Name = "x" + Name;
                }
				return Name;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		private void importSource(object rptAccess, ActiveReport rptActive)
		{
			try
			{
				object HasModule = cUtil.GetProperty(rptAccess,"HasModule");

				if((bool)HasModule == true)
				{
					string CodeSource;
					object Module = cUtil.GetProperty(rptAccess,"Module");
					object CountOfLines = cUtil.GetProperty(Module,"CountOfLines");

					long max = 1;
					int tmpMax = (int)CountOfLines;
					long countOfLines =tmpMax;
					
					CodeSource = cUtil.GetProperty(Module, "Lines", new object[] {max, countOfLines}).ToString();
					
					CodeSource = CodeSource.Insert(0, "/*");
					CodeSource = CodeSource.Insert(CodeSource.Length, "*/");

					rptActive.Script = CodeSource;
				}
				


			}
			catch(Exception)
			{
				// catch any errors that we encounter when importing source
			}
		}
		/// <summary>
		/// Probes Access group level nGroupLevel by reading its SortOrder. An exception from either
		/// read gives false, and CopyReports stops adding groups at the first false.
		/// </summary>
		private bool isThereGroupLevel(int nGroupLevel, object rptAccess)
		{
			bool functionReturnValue = false; 
			try
			{
				object GLevelSection = cUtil.GetProperty(rptAccess, "GroupLevel", new object[] {nGroupLevel});
				cUtil.GetProperty(GLevelSection, "SortOrder");
				functionReturnValue = true;
			}
			catch (Exception)
			{
				functionReturnValue = false;
			}
			return functionReturnValue;
		}
		/// <summary>
		/// Clears InSelection on every control of the given Access object that has it set;
		/// CopyImage calls it on the image's parent before selecting the image alone.
		/// </summary>
		private void ClearSelection(object rptAccess)
		{
			try
			{
				object countControl = cUtil.GetProperty(rptAccess, "Controls");
				object tempCount = cUtil.GetProperty(countControl, "Count");
				for (int i = 0; i < (int)tempCount; i++)
				{
					object tmp = cUtil.GetProperty(countControl, "Item", new object[] {i});
					object inSel = cUtil.GetProperty(tmp, "InSelection");
					if ((bool)inSel == true)
					{
						cUtil.SetProperty(tmp, "InSelection", false);
					}
				}
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Gives rptActive an OLE DB data source over the same database file that selects all
		/// columns of the report's RecordSource.
		/// </summary>
		private void CopyDataInfo(object rptAccess, ActiveReport rptActive, string Database)
		{
   			try
			{
				// get the RecordSource
				DataDynamics.ActiveReports.DataSources.OleDBDataSource dSource = new DataDynamics.ActiveReports.DataSources.OleDBDataSource();
				object RecordSource = cUtil.GetProperty(rptAccess, "RecordSource");
				
				// set up activedataset
				dSource.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Database + ";Persist Security Info=False;";
				// The name is bracketed with each ']' doubled, so Order]s becomes Select * From
				// [Order]]s].
				dSource.SQL = "Select * From [" + ((string)RecordSource).Replace("]", "]]") + "]";

				rptActive.DataSource = dSource;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Maps Access ForceNewPage codes: 1 is before, 2 is after, 3 is before and after, and
		/// anything else is none.
		/// </summary>
		private NewPage mapNewPage(byte accNP)
		{
			try
			{
				byte temp = accNP;
				switch(temp)
				{
					case 1 : return NewPage.Before;
					case 2 : return NewPage.After;
					case 3 : return NewPage.BeforeAfter;
					default: return NewPage.None;
				}
			}
			catch (Exception e)
			{
				throw e; 
			}
			
		}
		/// <summary>
		/// Returns true when reading Section(nSection) succeeds and false on any exception;
		/// CopyReports uses it as the existence check for every section index.
		/// </summary>
		private bool isThereSectionNo(int nSection , object rpt)
		{
			try
			{
				object tempSection =cUtil.GetProperty(rpt, "Section", new object[] {nSection});
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// Applies an Access control's border to all four sides of activeControl. The colour is
		/// always set. The line style is set only when mapBorderStyle returns something other than
		/// None, so otherwise the sides keep their existing style.
		/// </summary>
		private void MapBorder(object accessControl, ARControl activeControl)
		{
			try
			{
				byte borderWidth;
				object BorderStyle = cUtil.GetProperty(accessControl, "BorderStyle");
				object BorderWidth = cUtil.GetProperty(accessControl, "BorderWidth");
				// convert number to byte and check to see if we need to add a shadow effect
				object SpecialEffect = cUtil.GetProperty(accessControl, "SpecialEffect");
				object BorderColor = cUtil.GetProperty(accessControl, "BorderColor");
				object BorderLineStyle = cUtil.GetProperty(accessControl, "BorderLineStyle");
    
				activeControl.Border.BottomColor = ColorTranslator.FromOle((int)BorderColor);
				activeControl.Border.TopColor = ColorTranslator.FromOle((int)BorderColor);
				activeControl.Border.LeftColor = ColorTranslator.FromOle((int)BorderColor);
				activeControl.Border.RightColor = ColorTranslator.FromOle((int)BorderColor);
				
				borderWidth = (byte) BorderWidth;
				// SpecialEffect 4 forces width 1 and turns on the shadow before the style is
				// mapped.
				if((byte)SpecialEffect == 4)
				{
					borderWidth = 1;
					activeControl.Border.Shadow = true;
				}

				DataDynamics.ActiveReports.BorderLineStyle borderStyle =  this.mapBorderStyle(BorderStyle, borderWidth) ;
				if(borderStyle != DataDynamics.ActiveReports.BorderLineStyle.None)
				{
					activeControl.Border.BottomStyle = borderStyle;
					activeControl.Border.TopStyle = borderStyle;
					activeControl.Border.LeftStyle = borderStyle;
					activeControl.Border.RightStyle = borderStyle;
				}
			}
			catch(System.Exception e)
			{
				throw e;
			}


		}

		/// <summary>
		/// Chooses a line style from the Access BorderStyle code and width. Code 1 is solid: thick
		/// above width 1 and extra thick above 2, so width 3 gives ExtraThickSolid, 2 gives
		/// ThickSolid and 1 gives Solid. Codes 2 and 3 give dash, 4 and 5 give ThickDot or
		/// DashDotDot, 6 gives dash-dot and 7 gives dash-dot-dot, each thick above width 1. Any
		/// other code gives None.
		/// </summary>
		private DataDynamics.ActiveReports.BorderLineStyle mapBorderStyle(object BorderStyle,byte borderWidth)
		{
			try
			{
				DataDynamics.ActiveReports.BorderLineStyle borderStyle = DataDynamics.ActiveReports.BorderLineStyle.None;

				borderStyle = DataDynamics.ActiveReports.BorderLineStyle.None;

				switch((byte)BorderStyle)
				{
					case 1: if(borderWidth>2){borderStyle= DataDynamics.ActiveReports.BorderLineStyle.ExtraThickSolid;}
						else if(borderWidth>1){borderStyle=DataDynamics.ActiveReports.BorderLineStyle.ThickSolid;}
						else{borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;}
						break;
					case 2: if(borderWidth>1){borderStyle= DataDynamics.ActiveReports.BorderLineStyle.ThickDash;}
						else{borderStyle=DataDynamics.ActiveReports.BorderLineStyle.Dash;}
						break;
					case 3: if(borderWidth>1){borderStyle= DataDynamics.ActiveReports.BorderLineStyle.ThickDash;}
						else{borderStyle=DataDynamics.ActiveReports.BorderLineStyle.Dash;}
						break;
					case 4: if(borderWidth>1){borderStyle= DataDynamics.ActiveReports.BorderLineStyle.ThickDot;}
						else{borderStyle=DataDynamics.ActiveReports.BorderLineStyle.DashDotDot;}
						break;
					case 5: if(borderWidth>1){borderStyle= DataDynamics.ActiveReports.BorderLineStyle.ThickDot;}
						else{borderStyle=DataDynamics.ActiveReports.BorderLineStyle.DashDotDot;}
						break;
					case 6: if(borderWidth>1){borderStyle= DataDynamics.ActiveReports.BorderLineStyle.ThickDashDot;}
						else{borderStyle=DataDynamics.ActiveReports.BorderLineStyle.DashDot;}
						break;
					case 7: if(borderWidth>1){borderStyle= DataDynamics.ActiveReports.BorderLineStyle.ThickDashDotDot;}
						else{borderStyle=DataDynamics.ActiveReports.BorderLineStyle.DashDotDot;}
						break;
					default: borderStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
						break;
				}
				return borderStyle;
			}
			catch(System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Maps the wizard's charset name to the byte charset passed to each Font; 'Default (ANSI)'
		/// and any unlisted name give 0.
		/// </summary>
		private byte GetFontCharSet(string Name)
		{
			try
			{
				switch (Name)
				{
					case "Default (ANSI)": return 0;
					case "Arabic": return 178;
					case "Baltic": return 186;
					case "EastEurope": return 238;
					case "Greek": return 161;
					case "Hebrew": return 177;
					case "Russian": return 204;
					case "Turkish": return 162;
					default: return 0;
				}
			}     
			catch(Exception e)
			{
				throw e; 
			}
		}
        
		/// <summary>
		/// Captures the first word that follows an '=' and precedes '(' and maps it,
		/// case-insensitively, to a SummaryFunc. '=Count([ID])' gives Count. Input without that
		/// shape, such as a plain field name, yields an empty capture and falls to the default Sum.
		/// </summary>
		private SummaryFunc  getSumFuncFromExpr(string input)
		{
            Regex r1; Match m1; string s;
		    try
            {
	           r1 = new Regex(@"\s*=\s*(\w+)\s*\(");
	           m1 = r1.Match(input);
	           s = m1.Groups[1].Value.ToLowerInvariant();
	          
             switch(s)
		     {
             	case "sum": return DataDynamics.ActiveReports.SummaryFunc.Sum;
             	case "count": return DataDynamics.ActiveReports.SummaryFunc.Count;
             	case "avg": return DataDynamics.ActiveReports.SummaryFunc.Avg;
             	case "min": return DataDynamics.ActiveReports.SummaryFunc.Min;
             	case "max": return DataDynamics.ActiveReports.SummaryFunc.Max;
             	case "stdev": return DataDynamics.ActiveReports.SummaryFunc.StdDev;
             	case "stdevp": return DataDynamics.ActiveReports.SummaryFunc.StdDevP;
             	case "davg": return DataDynamics.ActiveReports.SummaryFunc.DAvg;
             	case "dcount": return DataDynamics.ActiveReports.SummaryFunc.DCount;
             	case "dstdev": return DataDynamics.ActiveReports.SummaryFunc.StdDev;
             	case "dstdevp": return DataDynamics.ActiveReports.SummaryFunc.StdDevP;
             	case "dsum": return DataDynamics.ActiveReports.SummaryFunc.DSum;
            	case "dvar": return DataDynamics.ActiveReports.SummaryFunc.DVar;
             	case "dvarp": return DataDynamics.ActiveReports.SummaryFunc.DVarP; 
				default:
			     return DataDynamics.ActiveReports.SummaryFunc.Sum;
            }
            }
            catch(System.Exception e)
            {
              throw e;
            }
		}
		        
		/// <summary>
		/// Maps RunningSum: 1 is per group, 2 is over all, and anything else is none.
		/// </summary>
		private DataDynamics.ActiveReports.SummaryRunning mapRunningSum(byte accSR)
		{
			try
			{
				byte temp = accSR;
				switch(temp)
				{                                                                     
					case 1 : return SummaryRunning.Group;
					case 2 : return SummaryRunning.All;
					default: return SummaryRunning.None;
				}
			}
			catch (Exception e)
			{
				throw e; 
			} 
		}
        
		/// <summary>
		/// Maps Access PictureAlignment codes 0, 1, 3 and 4 to the four corners; 2 and every other
		/// code give Center.
		/// </summary>
		private DataDynamics.ActiveReports.PictureAlignment mapPictureAlignment(byte accPA)
		{
			try
			{
				byte temp = accPA;
				switch(temp)
				{                                                                     
					case 0 : return PictureAlignment.TopLeft;
					case 1 : return PictureAlignment.TopRight;
					case 3 : return PictureAlignment.BottomLeft;
					case 4 : return PictureAlignment.BottomRight;
					default: return PictureAlignment.Center;
				}
			}
			catch (Exception e)
			{
				throw e; 
			} 
		}

		/// <summary>
		/// A true KeepTogether on an Access group header becomes GroupKeepTogether.All, and false
		/// becomes None.
		/// </summary>
		private DataDynamics.ActiveReports.GroupKeepTogether mapGrpKeepTogether(bool accGKT)
		{
			try
			{
				if (accGKT == true)
				{
					return GroupKeepTogether.All;
				}
				else
				{
					return GroupKeepTogether.None;
				}
			}
			catch (Exception e)
			{
				throw e; 
			} 
				
		}
		#endregion
	}
}
