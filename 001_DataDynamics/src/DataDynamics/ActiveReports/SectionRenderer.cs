/*
 * Builds report pages section by section. SE_Initialize records where each section type sits,
 * resets group levels and reads the first record. Each RenderPage call then runs BuildPage, a
 * state machine kept in enumState, which feeds the report header, page header, group headers,
 * details, group footers, report footer and page footer into the LayoutEngine until the page is
 * full. Section heights and control bounds are stored once per run and put back before each
 * section is formatted; GrowSection then fits them to their content. Summaries that cannot be
 * known when a section is placed are kept as SummaryState records and drawn once the matching
 * Resolve method clears their last pending flag. SE_SetExecID swaps layout, section and totals
 * state per execution id through ExecutionEnvironment and ExecutionBuffer objects.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using Size = System.Drawing.Size;
using Point = System.Drawing.Point;
using DataDynamics.ActiveReports.Document;

using DataDynamics.ActiveReports.InternalC;

namespace DataDynamics.ActiveReports
{
	#region SectionRenderer
	/// <summary>Report Output Builder. Used internally.
	/// </summary>
	internal partial class SectionRenderer : IReportEngine
	{
		#region Constants

		public const int StepNone = 0;
		public const int StepStart = 1;
		public const int StepHeader = 2;
		public const int StepBody = 3;
		public const int StepFooter = 4;
		public const int StepEnd = 2;
		/// <summary>
		/// Flag values are single bits that callers combine in RenderPage's flags. FlagReset,
		/// FlagPageBegin and FlagPageEnd act there only when they are the whole value. FlagNewPage,
		/// FlagSubreport, FlagKeepGoing and FlagLastPage are tested as bits, so FlagSubreport |
		/// FlagKeepGoing (192) takes the subreport branch.
		/// </summary>
		public const int FlagNewPage = 4;
		public const int FlagReset = 8;
		public const int FlagPageBegin = 16;
		public const int FlagPageEnd = 32;
		public const int FlagNone = 0;
		public const int FlagSubreport = 64;
		public const int FlagKeepGoing = 128;
		public const int FlagLastPage = 256;

		#endregion

		#region Local declarations

		internal ActiveReport report = null;
		internal TotalsManager totals = null;
		internal DataDynamics.ActiveReports.InternalC.GraphicsCache graphicsCache = null;

		public bool IsFirstPass = false;
		public bool PageRequested = false;
		/// <summary>
		/// ExecId and ExecSubId name the execution whose state is live in the engine. SE_SetExecID
		/// treats an ExecId of uint.MaxValue as "none yet" and takes the new ids without saving
		/// anything.
		/// </summary>
		public uint ExecSubId;
		public bool IsSubreport = false;
		public uint ExecId;
		bool initializationFailed = false;
		/// <summary>
		/// Set on the first SE_Initialize that runs through an external renderer, so
		/// RaiseDataInitialize fires once per renderer object rather than once per run.
		/// </summary>
		internal bool HasStarted;
		/// <summary>
		/// When set, SE_Initialize takes AwaitingNewPage as the answer to "is there data" instead
		/// of advancing the data cursor.
		/// </summary>
		internal bool UseCachedState;
		internal bool AwaitingNewPage;
		internal int CurrentColumn;
		/// <summary>
		/// Set from report.Sections by StartRendering. IdentifySections sets baseSections from the
		/// same property, and the code indexes both with the same numbers.
		/// </summary>
		internal SectionCollection Sections;
		public float PageWidthValue;
		/// <summary>
		/// Indexes into Sections found by IdentifySections; -1 means the report has no section of
		/// that type.
		/// </summary>
		int pageHeaderIndex;
		int pageFooterIndex;
		int reportHeaderIndex;
		int reportFooterIndex;
		int detailIndex;
		/// <summary>
		/// The section BuildPage will handle next among the group headers, detail and group
		/// footers. It starts at the first group header, or at the detail when there are no groups.
		/// </summary>
		int currentSectionIndex;
		/// <summary>
		/// Header i is addressed as groupHeaderStart + i and footers as offsets from
		/// groupFooterStart. The headers, the detail and the footers must therefore sit next to
		/// each other in that order.
		/// </summary>
		internal int groupHeaderStart;
		internal int groupCount;
		internal int groupFooterStart;
		internal int ColumnCount;
		internal Section PageHeaderSection;
		internal Section PageFooterSection;
		internal Section ReportHeaderSection;
		internal Section ReportFooterSection;
		internal float ColumnWidth;
		internal ColumnDirection ColumnFlow;
		/// <summary>
		/// Page index where each group level started, read by UpdatePageCounts. IdentifySections
		/// allocates one entry per group; SE_Initialize and SE_Shutdown set it to null.
		/// </summary>
		internal int[] groupStartPages = null;

		#endregion

		#region Stuff needed for new Layout engine

		int subtotalLevels = 0;
		SectionCollection baseSections;				// storage of base section pointers
		public object parentReport;					// pointer to parent report, if this one is a subreport report
		/// <summary>
		/// Records that RaiseNoData has already fired in this run, so BuildPage's closing state
		/// does not raise it again.
		/// </summary>
		internal bool PageFinished;
		/// <summary>
		/// Set once AbortReport has been called on the last page under an external renderer, so
		/// RenderPage requests that abort only once per run.
		/// </summary>
		bool lastPagePass;					// if we are doing the last page calculation pass 
		internal uint instanceId;					// instance id for this invocation of the engine.
		bool isLastPage;						// if this is the last page
		/// <summary>
		/// Values used: 1 before the first page, 2 report header pending, 3 group
		/// headers/details/footers, 4 report footer pending, 5 closing, 6 finished, 99 stopped.
		/// RenderPage maps 6 to status 1 or 2 and 99 to status 3.
		/// </summary>
		int enumState;						// flag for state management
		bool subtotalsTouched;					// if subtotals were touched on last detail enumeration

		static uint instanceCounter = 0;				// global instance id counter
		/// <summary>
		/// Set only in the constructor. SE_Initialize compares it with instanceId, which changes on
		/// every run, so the comparison differs from the second call onward.
		/// </summary>
		uint previousInstanceId;					// previous instance id

		LayoutEngine layout = null;

		/// <summary>
		/// Copied from the FlagKeepGoing bit on each RenderPage call that builds a page.
		/// </summary>
		internal bool keepGoing;

		/// <summary>
		/// Design-time control bounds in one flat array, section by section and then control by
		/// control, filled by StoreOriginalLayout and read by RestoreSection. For a Line the four
		/// slots hold X1, Y1, X2 and Y2 rather than a rectangle.
		/// </summary>
		System.Drawing.RectangleF[] originalBounds = null;
		float[] originalHeights = null;
		/// <summary>
		/// Per-section scratch arrays that EnsureSectionCache allocates and grows.
		/// </summary>
		SectionCache[] sectionCache = null;

		/// <summary>
		/// Field values for the page header and footer. They are built on the first BuildPage and
		/// fetched again after every detail, so the page sections can be given values captured
		/// after the last detail placed.
		/// </summary>
		FieldValueLoader pageHeaderFields = null;
		FieldValueLoader pageFooterFields = null;

		/// <summary>
		/// Starts at -1, which is also the value UpdateOrientation uses for a printer that is not
		/// landscape. A portrait first page therefore does not trigger the page setup there, but a
		/// landscape one does.
		/// </summary>
		DataDynamics.ActiveReports.Document.PageOrientation lastOrientation = (PageOrientation)(-1);

		/// <summary>
		/// Created by the first CreateSummaryState; every Resolve method returns at once while it
		/// is null.
		/// </summary>
		System.Collections.ArrayList summaryStates = null;		// Summary variable sinks
		System.Collections.ArrayList environments = new ArrayList();	// execution environments

		#endregion

		/// <summary>A constructor</summary>
		/// <param name="report"></param>
		public SectionRenderer(ActiveReport report)
		{
			// Each renderer takes the next value of the static counter. previousInstanceId keeps
			// that first value so SE_Initialize can tell its first call from later ones.
			instanceId = instanceCounter++;
			previousInstanceId = instanceId;
			this.report = report;

			layout = new LayoutEngine(this);
			totals = new TotalsManager( this.report, this );

			CurrentColumn		= 0;
			HasStarted		= false;
			UseCachedState	= false;
			AwaitingNewPage	= false;

			// Text is measured against the screen device context, obtained with a zero window
			// handle; ReleaseResources disposes this Graphics object.
			graphicsCache = new DataDynamics.ActiveReports.InternalC.GraphicsCache(Graphics.FromHwnd(IntPtr.Zero));
		}
		/// <summary>Clears the object before disposing it.
		/// </summary>
		/// <remarks>ReleaseResources is used to internally clear the report definition object</remarks>
		public void ReleaseResources()
		{
			if(layout != null)
				layout.Reset();

			if(totals != null)
				totals.EndRun();

			// After this, layout and totals are null, so the renderer cannot run again; even the
			// PageWidth setter needs layout.
			layout		= null;
			totals	= null;

			if(graphicsCache != null && graphicsCache.Graphics != null)
				graphicsCache.Graphics.Dispose();
		}
		/// <summary>The width of the rendering page.</summary>
		/// <remarks>PageWidth is used to determine the size of the page at the time of rendering</remarks>
		public float PageWidth {
			get{
				return PageWidthValue ;
			}
			// The setter also passes the width to the layout engine. TransferState and
			// UpdateOrientation write PageWidthValue directly, which skips that call.
			set{
				PageWidthValue = value;
				layout.SetAvailableWidth(PageWidthValue);
			}
		}

		/// <summary>It is used by the report engine only and clears the rendered pages. 
		///  Identifies the appropriate collections of sections.</summary>
		internal void StartRendering()
		{
			// Pages already in the document are dropped, so each run starts from an empty page
			// list.
			report.Document.Pages.Clear();
			Sections = report.Sections;

			IdentifySections();
			ConfigureDpi();
		}
		/// <summary>It is used by the report engine only and defines DPI for X and Y coordinates 
		/// based on the screen device.</summary>
		internal static void ConfigureDpi()
		{
			// Reads the screen DPI into the static ScaleOffsets shared by all reports, then
			// disposes the Graphics object at once.
			Graphics g = Graphics.FromHwnd(IntPtr.Zero);
			ActiveReport.ScaleOffsets.Horizontal = g.DpiX;
			ActiveReport.ScaleOffsets.Vertical = g.DpiY;
			g.Dispose();
		}

		/// <summary>Defines sections for GroupHeader, GroupFooter, Detail, ReportHeader, ReportFooter, PageHeader and PageFooter
		///  types</summary>
		bool IdentifySections()
		{
			bool result = true;

			// Every index starts at -1, so a type the report lacks stays -1 and its Section
			// property below becomes null.
			pageHeaderIndex = pageFooterIndex = reportHeaderIndex = reportFooterIndex = detailIndex = groupHeaderStart = groupFooterStart = -1;
			groupCount = 0;
			baseSections = report.Sections;

			// For single-instance types, a later section of the same type overwrites the index.
			// For groups, only the first header and first footer are kept, and the headers are
			// counted.
			foreach(Section section in Sections)
			{
				SectionType type = section.Type;
				switch(type)
				{
					case SectionType.ReportHeader:
						reportHeaderIndex = Sections.IndexOf( section );
						break;
					case SectionType.ReportFooter:
						reportFooterIndex   = Sections.IndexOf( section );
						break;
					case SectionType.PageHeader :
						pageHeaderIndex   = Sections.IndexOf( section );
						break;
					case SectionType.PageFooter :
						pageFooterIndex   = Sections.IndexOf( section );
						break;
					case SectionType.GroupHeader :
						if ( groupHeaderStart == -1 )
							groupHeaderStart = Sections.IndexOf( section );

						groupCount++;

						break;
					case SectionType.GroupFooter:
						if ( groupFooterStart == -1 )
							groupFooterStart = Sections.IndexOf( section );
						break;
					case SectionType.Detail:
						detailIndex   = Sections.IndexOf( section );
						break;
				}
			}

			PageHeaderSection		= pageHeaderIndex == -1 ? null : Sections [pageHeaderIndex];
			PageFooterSection		= pageFooterIndex == -1 ? null : Sections [pageFooterIndex];
			ReportHeaderSection		= reportHeaderIndex == -1 ? null : Sections [reportHeaderIndex];
			ReportFooterSection		= reportFooterIndex == -1 ? null : Sections [reportFooterIndex];

			// Without a detail section the method returns false before group pages, column
			// settings and the start index are set; the calls in this class ignore the result.
			if ( detailIndex == -1 )
				return false;

			if ( groupCount != 0 )
			{
				groupStartPages = new int [groupCount];
				for ( int count = 0 ; count < groupCount ; count++ )
					groupStartPages[0] = 0;
			}

			Section dSection = Sections [detailIndex];
			ColumnCount = dSection.columnCount;
			ColumnFlow = dSection.columnDirection;
			ColumnWidth = dSection.columnSpacing;

			// BuildPage starts from the outermost group header, or from the detail when the report
			// has no groups.
			if ( groupHeaderStart == -1 )
				currentSectionIndex = detailIndex;
			else
				currentSectionIndex = groupHeaderStart;

			return result;
		}

		/// <summary>It is used to check whether the report was cancelled</summary>
		bool IsAborted()
		{
			return report.IsCancelled;
		}
		/// <summary>It is used to reset the cancelled state to false</summary>
		void ClearCancelled()
		{
			report.IsCancelled = false;
		}

		#region ISectionEnumerator Rendering interface

		bool IReportEngine.SE_Initialize(object parentReport, float left, float top, float right, float bottom)
		{
			// BuildPage treats the data as finished only when DataBinding.AtEnd holds and this
			// flag is false.
			Sections . isInitialized	= false;

			// False on the first call after construction, because instanceId still equals
			// previousInstanceId. From the second call on it is true, and the external-renderer
			// path restores the layout StoreOriginalLayout saved in the previous run.
			bool fStart = instanceId != previousInstanceId;
			this.parentReport			= parentReport;
			PageFinished			= false;

			instanceId = instanceCounter++;

			groupStartPages = null;
			layout.IsLaidOut = false;
			layout.ResetResumeIndex();

			lastPagePass	= false;

			RectangleF lrect = new RectangleF();
			lrect.X		= left;
			lrect.Y		= top;
			lrect.Width	= right - left;
			lrect.Height= bottom - right;

			isLastPage	= false;
			subtotalLevels	= 0;
			subtotalsTouched= false;

			// Only an external renderer runs the full start sequence here: state set to
			// InProgress, scripts initialized, ReportStart raised, sections validated, locked and
			// initialized.
			if ( report.IsExternalRenderer() )
			{
				AwaitingNewPage	= false;
				report.CurrentState = DataDynamics.ActiveReports.ActiveReport.ReportState.InProgress;

				StartRendering();
				ClearCancelled();
				report.InitScriptEngine( false );
				report.RaiseReportStart();
				report.RunScriptReportStart();
				report.ValidateSections();

				// reset stuff
				if ( fStart )
					RestoreAllSections();

				if ( IsAborted() )
					return false;

				if ( !HasStarted )
				{
					HasStarted = true;					// toggle state so only
					report.RaiseDataInitialize();					// called once
				}
				if ( IsAborted() )
					return false;
				
				report.SetSectionsLocked ( true );				// lock the report while we are running
				report.InitializeSections ();
			
				// Cleared after the start sequence; the IdentifySections call below allocates it
				// again.
				groupStartPages = null;
			}


			// Runs for every caller. StoreOriginalLayout then records the design heights and
			// bounds that RestoreSection puts back before each section is formatted.
			IdentifySections();
			PageWidth = report.PrintWidth;
			ClearCancelled();
			StoreOriginalLayout();

			totals.BeginRun();

			bool fCheck;
			// With UseCachedState the cursor is not moved. Otherwise the first record is read
			// here, and false means the source is empty.
			if ( !UseCachedState )
				fCheck = report.DataBinding.MoveNext();
			else
				fCheck = AwaitingNewPage;

			// With no data, NoData fires here and PageFinished stops BuildPage from firing it
			// again. Marking the layout dirty makes FinishPage draw the page rather than treat it
			// as empty.
			if ( !fCheck )					// no data
			{
				report.RaiseNoData();
				PageFinished = true;
				if ( IsAborted() )
					return false;

				layout.SetDirty(true);
			}

			if ( IsAborted() )
				return false;
			
			CollectSubReports();
			PrepareDevice();

			int	count;

			// BuildPage uses isLocked to mark a section formatted but not yet placed. Clearing it
			// here means every section is formatted afresh in the new run.
			for ( count = 0 ; count < baseSections.Count ; count++ )	// reset section start flags
			{
				Section section		= baseSections [count];
				section.isLocked = false;
			}

			// Each group header gets its level (0 for the first header) and has its section value
			// updated and committed for the first record, before any page is built.
			for ( count = 0 ; count < groupCount ; count++ )	// reset gh/gf
			{
				Section section		= baseSections [groupHeaderStart + count];
				section.groupLevel = count;
				report.device.UpdateSectionValue ( groupHeaderStart + count );
				report.device.CommitSectionValue ( groupHeaderStart + count );
				report.device.ApplySectionData ( section );
			}
			
			// Footer levels count down from the detail's side. With groupCount = 2, count runs
			// over 3 and 4, reaching sections groupHeaderStart + 3 and + 4, which get levels 2·2 −
			// 3 = 1 and 2·2 − 4 = 0. The footer next to the detail matches the inner group.
			for ( count = groupCount + 1; count <= ( groupCount * 2 ) ; count++ )	// reset gh/gf
			{
				Section section		= baseSections [groupHeaderStart + count];
				section.groupLevel = groupCount + ( groupCount - count );
			}

			{
				// set up with detail info 
				Section section		= baseSections[detailIndex];
				report.device.ApplySectionData ( section );
			}

			// State 1 makes the first BuildPage set up the page header and footer fields before
			// anything is emitted.
			enumState	= 1;
			layout.ClearAll();

			return true;
		}

		float IReportEngine.SE_QueryPos()
		{
			// Bottom of the last laid-out piece, the vertical position the caller continues from.
			return layout.GetLastBottom();
		}
		
		void IReportEngine.SE_Shutdown()
		{
			groupStartPages = null;
			// Closes the data binding and unlocks the sections that SE_Initialize locked for the
			// run.
			report.DataBinding.Close2();
			report.SetSectionsLocked ( false );
		}
		
		void IReportEngine.SE_SetExecID(uint execID, uint execID2)
		{
			// The first call only records the ids; there is no live state to save yet.
			if (ExecId == uint.MaxValue)
			{
				ExecId = execID;
				ExecSubId = execID2;
				return;
			}

			// Same ids as the live execution: nothing to swap.
			if (ExecId == execID && ExecSubId == execID2)
				return;

			// A new ExecId moves the engine state and pieces into this id's environment and saves
			// layout, section and totals data into its buffer for ExecSubId.
			if (ExecId != execID)
			{
				// save the current environment
				ExecutionEnvironment pEnv = FindEnvironment(ExecId, true);
				TransferState(pEnv, true);
				SaveEnvironment(ExecId, ExecSubId);

				// switch to the new root node

				if (execID != 16777215)
				{

					// An environment seen before has its engine state copied back. A new one
					// starts with an empty piece list and a reset resume index, so its layout
					// begins from the top.
					pEnv = FindEnvironment(execID, false);
					if (pEnv != null)
					{
						// its there, so restore it
						TransferState(pEnv, false);
					}
					else
					{
						// it wasnt there.  we'll need to restart the process
						layout.ResetResumeIndex();
						layout.ClearPieces();
					}

					// Makes sure the environment exists before RestoreEnvironment loads the buffer
					// for execID2 into it. Ids of 16777215 skip this whole switch and leave ExecId
					// unchanged.
					pEnv = FindEnvironment(execID, true);
					// setup the sections again
					RestoreEnvironment(execID, execID2);

					ExecSubId = execID2;
					ExecId = execID;
				}
			}
			else
			{
				// Same ExecId but a different sub-id: only the buffers are swapped, and the engine
				// fields stay as they are.
				SaveEnvironment(ExecId, ExecSubId);
				RestoreEnvironment(ExecId, execID2);
				ExecSubId = execID2;
			}
		}
		void IReportEngine.SE_Cleanup(uint execid)
		{

		}

		void IReportEngine.SE_SetRecordSource(object rs)
		{
		}

		object IReportEngine.SE_GetParams()
		{
			return report.Parameters;
		}
		#endregion

		/// <summary>It is used by the report engine only. Restores the original section heights 
		/// and control bounds of all sections.</summary>
		void RestoreAllSections()
		{
			// Restores each section in turn. This needs originalHeights and originalBounds from a
			// StoreOriginalLayout over the same sections and controls.
			for (int i = baseSections.Count, ctr = 0; ctr < i; ctr++)
				RestoreSection(baseSections[ctr]);
		}

		/// <summary>It is used by the report engine only. Restores the original section height 
		/// and control bounds of the given section, or of all sections when it is null.</summary>
		void RestoreSection(Section section)
		{
			// index is the offset of section i's first control in originalBounds. It advances by
			// every section's control count, matched or not, so the flat array stays aligned.
			int		count	= baseSections.Count;
			int		index	= 0;
			
			for(int i = 0; i < count; i++)
			{
				if(section == null || baseSections[i] == section )
				{
					// Height is put back first, because the anchoring below moves a line end to
					// section.Height.
					baseSections [ i ].Height = originalHeights [ i ];
					ControlCollection controls	= baseSections[i].Controls;
				
					int	controlCount		= controls.Count;
					for(int j=0; j<controlCount; j++)
					{
						ARControl control = controls[j];
						if(control is Line)
						{
							Line line   = (Line)control;
							// Line endpoints come from the X, Y, Width and Height slots that
							// StoreOriginalLayout filled with X1, Y1, X2 and Y2.
							line.X1 = originalBounds[index + j].Left;
							line.Y1 = originalBounds[index + j].Top;
							
							line.X2 = originalBounds[index + j].Width;
							line.Y2 = originalBounds[index + j].Height;

							// A bottom-anchored line keeps its upper end and has its lower end
							// (the larger Y) moved to the section's bottom edge.
							if(line.AnchorBottom)
							{
								if (line.Y1 > line.Y2)
									line.Y1 = section.Height;
								else
									line.Y2 = section.Height;
							}
						}
						else
						{
							control.SetBounds(originalBounds[index + j]);
						}
					}
				}
				
				// Added for every section, restored or not, to keep index aligned with
				// originalBounds.
				index += baseSections [ i ].Controls.Count;
			}
		}

		/// <summary>Keeps each section's height and its controls' bounds (a line's two endpoints)
		/// as designed, for RestoreSection to put back before each section prints.</summary>
		void StoreOriginalLayout()
		{
			int count = baseSections.Count, total = 0;
			for (int i = 0; i < count; i++)
				total += baseSections[i].Controls.Count;
			originalHeights = new float[count];
			originalBounds = new System.Drawing.RectangleF[total];
			int index = 0;
			for (int i = 0; i < count; i++)
			{
				originalHeights[i] = baseSections[i].Height;
				ControlCollection controls = baseSections[i].Controls;
				for (int j = 0; j < controls.Count; j++, index++)
				{
					Line line = controls[j] as Line;
					// A Line is stored by its endpoints, in the same slot order RestoreSection
					// reads back.
					originalBounds[index] = line != null ? new System.Drawing.RectangleF(line.X1, line.Y1, line.X2, line.Y2) : controls[j].GetBounds();
				}
			}
		}

		/// <summary>
		/// Fits the growable controls of section sectionIndex to their content (CanGrow, CanShrink),
		/// moving the controls below each one by its change, then fits the section to its content
		/// as far as its own CanGrow and CanShrink allow.
		/// </summary>
		void GrowSection(DataDynamics.ActiveReports.InternalC.GraphicsCache cache, int sectionIndex)
		{
			Section section = Sections[sectionIndex];
			// The empty band below the lowest control is kept and added back after growth. For a
			// section 2 high whose content ends at 1.5, gap is 0.5; if a text box grows by 1,
			// content ends at 2.5 and the section becomes 3 when CanGrow is set.
			float gap = System.Math.Max(0f, section.Height - section.ContentBottom(null));
			System.Collections.ArrayList growable = new System.Collections.ArrayList();
			ControlCollection controls = section.Controls;
			for (int i = 0; i < controls.Count; i++)
			{
				if (controls[i].Visible && controls[i].CanFlexSize())
					growable.Add(controls[i]);
			}
			// Controls are handled from top to bottom, so when one grows and pushes the controls
			// below it down, those lower controls are measured later at their moved positions.
			growable.Sort(new ControlTopComparer());
			foreach (ARControl control in growable)
			{
				System.Drawing.RectangleF bounds = control.GetBounds();
				System.Drawing.SizeF size = bounds.Size;
				// Only a height change counts. The width stays at its designed value, and the
				// change shifts every control below the old bottom edge.
				if (control.TryFlexSize(cache, ref size) && size.Height != bounds.Height)
				{
					control.Size = new System.Drawing.SizeF(bounds.Width, size.Height);
					section.MoveControlsBelow(control, bounds.Bottom, size.Height - bounds.Height);
				}
			}
			float bottom = section.ContentBottom(null) + gap;
			// Growing needs the section's CanGrow and shrinking needs CanShrink; otherwise the
			// designed height stays.
			if ((bottom > section.Height && section.CanGrow) || (bottom < section.Height && section.CanShrink))
				section.Height = bottom;
			// Bottom-anchored lines are moved after the final height is known.
			section.AnchorLinesToBottom();
		}

		class ControlTopComparer : System.Collections.IComparer
		{
			public int Compare(object a, object b)
			{
				// Orders controls by Top, ascending, for GrowSection.
				return ((ARControl)a).Top.CompareTo(((ARControl)b).Top);
			}
		}

		/// <summary>It is used by the report engine only. Makes sure the temporary storage 
		/// for a section holds at least the given number of entries.</summary>
		void EnsureSectionCache(int sectionIndex, int amount)
		{
			// The array of per-section entries is rebuilt whenever the section count grows, which
			// drops all earlier entries.
			if ( sectionCache == null || sectionCache.Length < baseSections.Count )
				sectionCache = new SectionCache [ baseSections.Count ];

			SectionCache info		= sectionCache [sectionIndex] ;

			if ( info == null )
			{
				info = new SectionCache ();
				sectionCache [sectionIndex] = info;
			}

			// New arrays replace the old ones only when more entries are needed; a larger existing
			// array is kept as it is.
			if ( info.Sizes == null || amount > info.Sizes.Length )
			{
				info.Sizes = new System.Drawing.SizeF [amount];
				info.Flags = new bool [ amount ];
				info.Offsets = new float [ amount ];
			}
		}

		/// <summary>Shows whether the report is rendered by an external renderer.</summary>
		internal bool IsRendering()
		{
			return report.IsExternalRenderer();
		}

		/// <summary>It is the actual function used by the report engine to render the specified page.</summary>
		void IReportEngine.RenderPage(
			Page newPage,
			float left,
			float top,
			float right,
			float bottom,
			uint flags,
			ref uint status)
		{
			// Reset, page-begin and page-end calls only adjust layout state and return without
			// building a page.
			if(flags == FlagReset)
			{
				layout.IsLaidOut = false;
				layout.ResetPieceStates();
				return;
			}
			else if(flags == FlagPageBegin)
			{
				// At page start, the pieces tagged with the current sub-execution id are hidden.
				layout.HidePiecesOfExec(ExecSubId);
				return;
			}
			else if(flags == FlagPageEnd)
			{
				// At page end, pending pieces are committed unless the layout is already complete.
				if(!layout.IsLaidOut)
					layout.CommitPendingPieces();

				return;
			}
			else if((flags & FlagSubreport) != FlagNone)
			{
				// A subreport call commits pending pieces, places the page and draws it through
				// FinishPage. In state 6 under an external renderer, once every piece is rendered,
				// AbortReport is called, and lastPagePass keeps that from happening twice.
				if(!layout.IsLaidOut)
					layout.CommitPendingPieces();

				layout.StartPage(newPage,left,top,right,bottom);
				FinishPage();
				if(enumState == 6 && IsRendering() && !lastPagePass && layout.AllPiecesRendered())
				{
					report.AbortReport();
					lastPagePass = true;
				}

				return;
			}

			// Throw an exception if subreport initialization failed.
			if(initializationFailed)
				throw new ReportException(Localization.ResourceStrings.GetString("ProcessReportException1", "Subreport initialization failed"));

			// Summary records later held on pages through report.PageBuilder refer to the page set
			// here.
			report.SetActivePage ( newPage );

			// The page is built once per layout pass. When the layout already exists, the call
			// only moves it to the new page bounds.
			if(!layout.IsLaidOut)
			{
				// Flow stays suppressed until BuildPage reaches the group and detail state, which
				// turns it back on.
				layout.SetSuppressFlow(true);
				layout.StartPage(newPage,left,top,right,bottom);

				keepGoing = !((flags & FlagKeepGoing) == 0);

				if((flags & FlagNewPage) != 0)
					layout.continueOnNewPage = true;
				else
					layout.continueOnNewPage = false;

				// FlagLastPage sets noPageBreak on the layout for this page.
				layout.noPageBreak = !((flags & FlagLastPage) == 0);

				BuildPage();

				// Pieces that did not fit are tagged with uint.MaxValue as their execution id, so
				// they no longer belong to any execution.
				int	count = layout.GetPieceCount();

				int j = 0;

				while(j < count)
				{
					if(!layout.GetPiece(j).IsLaidOut)
						layout.GetPiece(j).ExecutionId = uint.MaxValue;

					j++;
				}
			}
			else
			{
				// Update PhysicalRenderPos object.
				layout.SetPage(newPage, left, top, right, bottom);
			}

			// Without FlagKeepGoing the page is committed and drawn now; with it, the caller
			// finishes it later through a page-end or subreport call.
			if((flags & FlagKeepGoing) == 0)
			{
				if(!layout.IsLaidOut)
				{
					layout.CommitPendingPieces();
				}
				FinishPage();
			}
			
			// status 1 means more pages follow, 2 means the report is finished and 3 means
			// generation stopped. In state 6 a full page still returns 1, so the caller asks for
			// one more page.
			switch(enumState)
			{
				case 6:
				{
					if(layout.AllPiecesRendered())
					{
						// Last page;
						if(layout.IsPageFull())
						{
							status = 1u;
							return;
						}
						
						status = 2u;

						// Under an external renderer, the final page triggers AbortReport once,
						// guarded by lastPagePass.
						if ( enumState == 6 && IsRendering () && !lastPagePass )
						{
							if ( ( flags & FlagSubreport ) != FlagNone || layout.AllPiecesRendered () )
							{
								report.AbortReport();
								lastPagePass = true;
							}
						}

						return;
					}
					else
					{
						// More pages
						status = 1u;
						return;
					}
				}

				case 99:
				{
					// Error: report generation aborted.
					status = 3u;
					return;
				}
				default:
				{
					status = 1u;
					break;
				}
			}
		}
		void FinishPage()
		{
			// An empty layout that was never marked dirty draws nothing and requests no page.
			// Otherwise DrawRenderedPieces decides PageRequested. PageEnd is raised in both cases.
			if ( layout.IsEmptyLayout() && !layout.IsDirty() )
			{
				layout.IsLaidOut = false;
				PageRequested	= false;
			}
			else
			{
				PageRequested = layout.DrawRenderedPieces ();
			}
			
			IsRendering();
			report.RaisePageEnd();
		}

		/// <summary>It is used by the report engine only and determines whether the detail has several columns.</summary>
		internal bool HasMultipleColumns()
		{
			return ColumnCount>1;
		}

		void CollectSubReports()
		{
			// Override when input is streaming
			SectionCollection sections	= report.Sections;
			// Each section gathers its own subreports before the device builds its bindings in
			// PrepareDevice.
			int		count		= report.Sections.Count;
			
			for(int count2 = 0 ; count2 < count ; count2++)
				sections[count2].CollectSubReports();

		}
		
		void PrepareDevice()
		{
			// Override when input is streaming
			report.device.BuildBindings();
		}

		internal void PrintSection(Section section, LayoutEngine.RenderContext data)
		{
			// Called as a placed section is drawn. The page number is set before bookmarks are
			// emitted at the region's top, and BeforePrint fires only while the report is in
			// progress.
			report . SetCurrentSection(section);
			report.SetPageNumber(report.GetPageIndex());
			section.EmitBookmarks(data.TargetPage, data.Bounds.Top);
			if(report.State == ActiveReport.ReportState.InProgress)
				section.RaiseBeforePrint(report);
		}

		internal void PrintSectionDeferred(Section section, LayoutEngine.RenderContext data)
		{
			// Counterpart run after a piece needs its end callback. Here AfterPrint and bookmarks
			// come only while the report is in progress.
			report . SetCurrentSection(section);
			report.SetPageNumber(report.GetPageIndex());
			if(report.State == ActiveReport.ReportState.InProgress)
			{
				section.RaiseAfterPrint(report);
				section.EmitBookmarks(data.TargetPage, data.Bounds.Top);
			}
		}

		internal void RenderSection(Section section)
		{
			// Every section starts with LayoutActionValue 7. Whatever the format script leaves is
			// stored in layoutFlags, and BuildPage tests its NextRecord bit to decide whether to
			// advance the data.
			report.LayoutActionValue = 7; // all (report header, footer/page header/footer) and AllDisplay

			// A section with a pending break is marked as grouped; the Resolve methods later clear
			// isGrouped on temporary summary records.
			section.isGrouped = section.hasPendingBreak;

			// A repeated copy keeps its bookmarks; a fresh print starts without them.
			if(!section.isRepeated)
			{
				section.ClearBookmarks();
			}

			report.SetCurrentSection(section);
			report.SetPageNumber(report.GetPageIndex());

			// Accommodate AnchorBottom line controls within the section
			if(section.sectionType != SectionType.PageFooter)
				RestoreSection(section);

			// Formatting, growth and page break positions happen only while the report is in
			// progress; otherwise only the current section and page number are updated.
			if(report.State == ActiveReport.ReportState.InProgress)
			{
				section.RunFormat ( report );
				section.MarkControlsBelowHeight();
				section.layoutFlags = report.LayoutActionValue;
				if(section.IsVisible())
				{
					// A page footer is grown so its controls fit their content, but its height is
					// put back, so the space kept at the page bottom stays fixed.
					if(section.sectionType == SectionType.PageFooter)
					{
						float h = section.Height;
						GrowSection(graphicsCache, Sections.IndexOf(section));
						section.Height = h;
					}
					else
					{
						GrowSection(graphicsCache, Sections.IndexOf(section));
					}
				}

				if(section.IsVisible())
				{
					// We want to indicate that this section is printed.
					section.rangesDirty = true;
					section.BuildPageBreakPositions();
				}
			}
		}

		void BuildPage()
		{
			Section section;
			SectionType type;

			// Set when the outermost group footer closes at the end of the data, which lets the
			// state move on to the report footer.
			bool fLastDetailCompleted = false;

			// State 1 runs once per run: page header and footer data are applied, and their field
			// loaders are built and filled from the first record. Later pages instead copy the
			// cached footer values into the page footer.
			switch(enumState)
			{
				case 1:
				{
					{
						enumState = 2;

						// Set up page & column header/footer sections...
						if(PageHeaderSection != null)
						{
							report.device.ApplySectionData ( PageHeaderSection );
							report.device.ApplySectionData(PageFooterSection);
							pageHeaderFields = new FieldValueLoader();
							pageHeaderFields.BuildFields ( PageHeaderSection );
							pageHeaderFields.FetchValues ( report );
						}
						if(PageFooterSection != null)
						{
							pageFooterFields = new FieldValueLoader();
							pageFooterFields.BuildFields(PageFooterSection);
							pageFooterFields.FetchValues(report);
						}
					}
					break;
				}
				default:
				{
					if(PageFooterSection != null)
						report.device.ApplyCacheToSection ( PageFooterSection , pageFooterFields );
					break;
				}
			}

			// Heights are captured before PageStart, so a script that resizes a page section there
			// also updates its stored design height.
			float oldHeight2 = 0f;
			float oldHeight3 = 0f;

			if(PageHeaderSection != null)
				oldHeight2 = PageHeaderSection.Height;

			if(PageFooterSection != null)
				oldHeight3 = PageFooterSection.Height;

			// If the height of a page section is changed during the PageStart
			// event, make sure that this new height value is saved in the originalHeights array.
			report.RaisePageStart();

			if(PageHeaderSection != null && oldHeight2 != PageHeaderSection.Height)
				originalHeights[Sections.IndexOf(PageHeaderSection)] = PageHeaderSection.Height;

			if(PageFooterSection != null && oldHeight3 != PageFooterSection.Height)
				originalHeights[Sections.IndexOf(PageFooterSection)] = PageFooterSection.Height;

			if(!IsAborted())
			{
				UpdateOrientation();

				// Close any open groups.
				for(int i = 0 ; i < groupCount ; i++)
				{
					// Each group header gets its script values, and a hidden header with a repeat
					// style is formatted again for this page.
					section = Sections[groupHeaderStart + i];
					section.ApplyScriptValues ( report );

					if ( !section . IsVisible () && section.repeatStyle != RepeatStyle.None)
					{
						section.RunFormat(report);
					}
				}

				// Column state is synced, then pieces carried over from the previous page are laid
				// out.
				layout.SyncNewColumnState();

				layout.LayoutPieces();
					
				// See if the next page is filled
				if(layout.IsPageFull())
				{
					// When carried-over pieces already fill the page, only the page header and, if
					// there is room, the footer are added; the state does not advance.
					if(CanPrintPageSections())
					{
						PrintPageHeader(false);
					}

					if(layout.CanLayout())
					{
						if(CanPrintPageSections())
						{
							PrintPageFooter(false);
						}
					}

					layout.LayoutPieces();

					// Returns unless aborted; an aborted run falls through to state 99 at the end.
					if(!IsAborted())
						return;
				}
				else
				{
					#region output report header, if present
					
					switch(enumState)
					{
						case 2:
						{
							// No report header: move straight to groups and details.
							if(ReportHeaderSection == null)
							{
								enumState = 3;
							}
							else
							{
								ReportHeaderSection.ResetIdentities();
								report.device.ApplySectionData ( ReportHeaderSection  );

								RenderSection(ReportHeaderSection);
								// The header stays locked between formatting and placement, and is
								// unlocked once added.
								ReportHeaderSection.isLocked = true;
								if(IsAborted())
								{
									enumState = 99;
									return;
								}

								layout.AddSection ( ReportHeaderSection );
								ReportHeaderSection.isLocked = false;
								if(IsAborted())
								{
									enumState = 99;
									return;
								}

								// After the report header the state moves on, even when the page
								// is now full and the method returns early.
								enumState = 3;
									
								// See if the next page is filled
								if(layout.IsPageFull())
									return;
							}
						}
						break;
					}

					#endregion

					// The page header follows the report header on the same page and is then given
					// the cached page header field values.
					if(CanPrintPageSections())
					{
						PrintPageHeader(true);

						if(PageHeaderSection != null)
						{
							pageHeaderFields.FetchValues(report);
							report.device.ApplyCacheToSection(PageHeaderSection,pageHeaderFields);
						}
					}

					if(!IsAborted())
					{
						// A report that has left the InProgress state stops with state 99.
						if(report.State != DataDynamics.ActiveReports.ActiveReport.ReportState.InProgress)
						{
							enumState = 99;
							return;
						}

						// Print group headers / details
						if(enumState == 3)
						{
							// Flow is allowed again only for the group, detail and footer loop.
							layout.SetSuppressFlow ( false);

							// Emits sections until the page is full. Each pass handles
							// currentSectionIndex and then moves it on, or jumps back to a group
							// header.
							while(!layout.IsPageFull())
							{
								int dpos = 0;
								bool exitLoop = false;
								section = Sections[currentSectionIndex];
								section . ResetIdentities();
								type = section.sectionType;

								#region if header
								// An unlocked section is formatted here. A locked one was
								// formatted on an earlier pass and is only placed.
								if(!section.isLocked)
								{
									// Group footers and the page header do not take the current
									// record's section data.
									if ( type != SectionType.GroupFooter && type != SectionType.PageHeader )
									{
										report.device.ApplySectionData(section);
									}

									// Before a detail is formatted, any group change on the
									// current record skips the detail and sends enumeration to the
									// next section, the first group footer. dpos keeps the lowest
									// changed group index; when nothing changed and data remains,
									// the detail's totals are computed.
									if ( type == SectionType.Detail )
									{
										for ( dpos = 0 ; dpos < groupCount ; dpos++ )
											if ( report.device.HasSectionChanged ( groupHeaderStart + dpos ) )
												break;

										if ( dpos != groupCount )
										{
											currentSectionIndex = currentSectionIndex + 1;
											continue;
										}
										else if(!report.DataBinding.IsFinished)
											report.device.ComputeTotals(section, totals.ValueBindings);

										Sections . isInitialized = false;
									}

									// Running totals for this section are applied before it is
									// formatted, so its controls show them.
									totals.ApplyRunningTotals ( currentSectionIndex );

									section . isRepeated = false;
									if ( type != SectionType.GroupFooter )
										report.device.BindSubReports(section);

									RenderSection(section);

									if ( type != SectionType.GroupFooter )
										report.device.BindSubReports(section);

									section.isLocked = true;

									// A group change that appears after the detail was formatted
									// leaves the detail locked and unplaced while the footers run.
									// The locked branch below computes its totals when enumeration
									// returns to it. OnGroupBreak fires only when the changed
									// level differs from the one found before formatting.
									if ( type == SectionType.Detail )
									{
										int gpos;
										for ( gpos = 0 ; gpos < groupCount ; gpos++ )
										{
											if ( report.device.HasSectionChanged ( groupHeaderStart + gpos ) )
												break;
										}

										if ( gpos != groupCount )
										{
											if(!report.DataBinding.IsFinished)
											{
												report.device.ComputeDistinctTotals(section, totals.ValueBindings);
												section.isPrinting = true;
											}

											if ( gpos != dpos )
												totals.OnGroupBreak(currentSectionIndex,gpos);

											currentSectionIndex = currentSectionIndex + 1;
											continue;
										}
									}
								}
								else if(type == SectionType.Detail)
								{
									// A detail held back by a group change gets its totals
									// computed once, when it is finally placed.
									if(section.isPrinting)
									{
										section.isPrinting = false;
										report.device.ComputeTotals(section, totals.ValueBindings);
									}
								}
								#endregion

								#region if detail
								// When the data source is at its end (AtEnd), the detail is not
								// emitted. The footers get their values and enumeration moves on
								// to them.
								if(type == SectionType.Detail && report.DataBinding.AtEnd && !Sections.isInitialized)
								{
									// With no groups nothing follows the detail, so the loop ends.
									// Otherwise every footer gets data, subreports and script
									// values, and enumeration moves to the first footer.
									if(groupCount == 0)
										break;

									for(dpos = 0 ; dpos < groupCount; dpos++)
									{
										section = Sections[groupFooterStart + dpos];
										report.device.ApplySectionData(section);
										report.device.BindSubReports(section);
										section.ApplyScriptValues(report);
									}

									currentSectionIndex = currentSectionIndex+1;
								}
								else
								{
									if(IsAborted())
									{
										enumState = 99;
										return;
									}

									
									// Places the formatted section in the layout and unlocks it
									// for its next record.
									layout.AddSection(section);
									section.isLocked = false;
									if(IsAborted())
									{
										enumState = 99;
										return;
									}

									if(report.State != DataDynamics.ActiveReports.ActiveReport.ReportState.InProgress)
									{
										enumState = 99;
										return;
									}
								
									#region switch (type)
									switch(type)
									{
										// Commits the header's group value, so later changes are
										// measured against this group, then moves to the next
										// header or the detail.
										case SectionType.GroupHeader:
										{
											report.device.CommitSectionValue(currentSectionIndex);
											currentSectionIndex = currentSectionIndex+1;
											break;
										}
										// After each detail, every footer is given the current
										// values and the page fields are refetched. Footers and
										// page sections therefore show the last record placed.
										case SectionType.Detail:
										{
											//process the footer for it..
											for(dpos = 0 ; dpos < groupCount; dpos++)
											{
												Section s = (Section)Sections[groupFooterStart+dpos];
												report.device.ApplySectionData(s);
												report.device.BindSubReports(s);
												s.ApplyScriptValues(report);
											}

											if(pageHeaderFields != null)
												pageHeaderFields.FetchValues(report);

											if(pageFooterFields != null)
												pageFooterFields.FetchValues(report);

											// Are we to check for keep together?
											if ( (report.LayoutActionValue & (int)LayoutAction.NextRecord) != 0)
											{
												// The cursor advances only when the format left the
												// NextRecord bit set; otherwise the same record
												// feeds the next detail. At end of data, a report
												// with no groups ends the loop, and one with groups
												// goes to the first footer. On a new record, each
												// group header's value is updated for change
												// detection.
												bool hasNext = report.DataBinding.MoveNext();
												if(!hasNext)
												{
													if(Sections.isInitialized)
														break;
													
													if(groupCount == 0)
													{
														exitLoop = true;
														break;
													}

													currentSectionIndex = currentSectionIndex + 1;
													break;
												}
												else
												{
													for(dpos = 0 ; dpos < groupCount ; dpos++)
														report.device.UpdateSectionValue(groupHeaderStart + dpos);
												}
											}
											break;
										}
										case SectionType.GroupFooter:
										{
											// Footers count inward from the detail. With
											// groupCount = 2, the first footer (offset 0) gives
											// gindx = 1, the inner group, and the second (offset
											// 1) gives gindx = 0. That group's pending subtotals
											// are resolved before anything else.
											int gindx = (groupCount - ( currentSectionIndex - groupFooterStart ) - 1);
											ResolveGroupSummaries(gindx);

											// The last footer at the end of data finishes
											// enumeration and moves the state to the report
											// footer.
											if ( currentSectionIndex - groupFooterStart == groupCount - 1 && report.DataBinding.AtEnd && !Sections.isInitialized)
											{
												fLastDetailCompleted = true;
												enumState = 4;
											}

											if ( enumState == 4 )
											{
												exitLoop = true;
												break;
											}

											// Closes the group in the totals manager before
											// deciding where to go next.
											totals.OnGroupEnd(gindx);

											int fpos;
											// The bound equals gindx, because groupFooterStart is
											// detailIndex + 1, so only outer groups are checked.
											// If one changed, the next (outer) footer runs. At end
											// of data enumeration also moves outward. Otherwise it
											// jumps back to this group's header for the next
											// group. Example: groupCount 2, first footer, no outer
											// change → back to header groupHeaderStart + 1.
											for(fpos = 0 ; fpos < ((groupCount-(currentSectionIndex-detailIndex-1))-1) ; fpos++ )
											{
												if(report.device.HasSectionChanged(groupHeaderStart+fpos))
													break;
											}

											if(fpos < ((groupCount-(currentSectionIndex-detailIndex-1))-1))
											{
												// check for change at next record
												currentSectionIndex = currentSectionIndex+1;
											}
											else if(report.DataBinding.AtEnd && Sections.isInitialized == false)
												currentSectionIndex = currentSectionIndex + 1;
											else 
												currentSectionIndex = groupHeaderStart + gindx;
										}
										break;
									}
									#endregion

									if(exitLoop)
										break;
								}
								#endregion
							}

							// With no groups, or once the last footer has closed, the data is done
							// and the report footer comes next.
							if(report.DataBinding.AtEnd && !Sections.isInitialized)
							{
								if ( fLastDetailCompleted || groupCount == 0 )
								{
									enumState = 4;
								}
							}

							// A full page gets its page footer and ends here; enumeration resumes
							// from currentSectionIndex on the next page.
							if(layout.IsPageFull())
							{
								PrintPageFooter(false);

								if(IsAborted())
									enumState = 99;

								return;
							}
						}

						if(enumState == 4)
						{
							// No report footer: go straight to the closing state.
							if(ReportFooterSection == null)
							{
								enumState = 5;
							}
							else
							{
								ReportFooterSection.ResetIdentities();
								report.device.ApplySectionData ( ReportFooterSection );
								// The report footer gets running totals for its own index before
								// it is formatted.
								totals.ApplyRunningTotals( reportFooterIndex );
								RenderSection(ReportFooterSection);

								if(IsAborted())
								{
									enumState = 99;
									return;
								}

								layout.AddSection(ReportFooterSection);
								if(IsAborted())
								{
									enumState = 99;
									return;
								}

								enumState = 5;
							}
						}

						if ( enumState == 5 )
						{
							// Closing state: the layout is redone if needed. An untouched layout
							// means nothing was produced, so NoData fires once.
							if(layout.NeedsRelayout ())
								layout.LayoutPieces();

							if(!layout.IsDirty())
							{
								if(!PageFinished)
								{
									report.RaiseNoData();
									PageFinished = true;
								}
							}
							else
							{
								if(!IsAborted())
								{
									// Under an external renderer, page totals, page-end totals and
									// document totals are resolved here, because PrintPageHeader
									// and PrintPageFooter return at once in that mode.
									if(IsRendering())
									{
										// Do the page summaries.
										ResolvePageSummaries();
										totals.OnPageEnd();
										ResolveDocumentSummaries();
										report.SetSectionsLocked ( false );
									}

									if(CanPrintPageSections())
										PrintPageFooter(false);

									if(IsRendering())
									{
										report.DataBinding.Close2();
										report.SetSectionsLocked ( false );
									}

									if(!IsAborted())
									{
										// Every group level's pending subtotals are resolved
										// before the state is marked finished.
										for( int dpos = 0 ; dpos < groupCount ; dpos++)
											ResolveGroupSummaries(dpos);

										enumState = 6;
										return;
									}
								}
							}
						}
						else
						{
							// A page that was not filled in states 2 to 4 still gets its footer
							// and returns; an abort falls through.
							if(CanPrintPageSections())
								PrintPageFooter(false);

							if(!IsAborted())
								return;
						}
					}
				}
			}

			// Every path that does not return above ends here, including each abort, and state 99
			// makes RenderPage report status 3.
			enumState = 99;
			return;
		}

		void UpdateOrientation()
		{
			// An external renderer sets up its own pages, so orientation is left alone.
			if(IsRendering())
				return;

			PageOrientation eOrientation = (PageOrientation)(-1);
			if(report.Document.Printer.Landscape)
				eOrientation = PageOrientation.Landscape;

			if(lastOrientation != eOrientation)
			{
				PageWidthValue = report.PrintWidth;

				report.DrivePagesInit();

				RectangleF rect			= report.PageMargins;
				// The right edge is stretched to fit the print width. With margin rectangle Left 1
				// and Right 7.5 and a PageWidthValue of 7, the width becomes max(7.5, 1 + 7) − 1 =
				// 7.
				rect.Width	= System.Math.Max ( report.PageMargins.Right , report.PageMargins.Left + PageWidthValue ) - rect.Left;
				layout.SetPage(report.activePage, rect.Left , rect.Top , rect.Right , rect.Bottom );

				// Overwrite device page orientation
				report.activePage.Orientation = eOrientation;
				// The active page takes the report's page size and margins after the orientation
				// change.
				report.activePage.Width	= report.PageSize.Width;
				report.activePage.Height	= report.PageSize.Height;

				// Overwrite margins
				Margins m		= report.GetPageMargins();
				report.activePage.Margins.Left		= m.Left;
				report.activePage.Margins.Right	= m.Right;
				report.activePage.Margins.Top		= m.Top;
				report.activePage.Margins.Bottom	= m.Bottom;

				lastOrientation		= eOrientation;
			}
		}

		bool CanPrintPageSections()
		{
			return true;
		}


		void PrintPageHeader(bool bAllowGrowth)
		{
			// Page headers are not produced here under an external renderer.
			if(IsRendering())
				return;

			float		fHeight = 0;

			// The visible footer is restored to its design and, when growth is allowed, grown, so
			// its height counts toward the space the header and footer together need.
			if(PageFooterSection != null && PageFooterSection.IsVisible() )
			{
				// Reset the flags in the section object - in case if section is in some mode
				// and it is reprinted by IRenderer (not GetReport).
				RestoreSection ( PageFooterSection );

				if ( bAllowGrowth )
					GrowSection(graphicsCache,pageFooterIndex);

				fHeight += PageFooterSection.Height;
			}

			if(PageHeaderSection != null && PageHeaderSection.IsVisible() )
			{
				GrowSection(graphicsCache,pageHeaderIndex);
				fHeight += PageHeaderSection.Height;
			}

			// Header and footer must fit together. For a printable height of 10 with a header of 6
			// and a footer of 5, the sum 11 throws.
			if ( fHeight > layout.GetPrintableArea().Height )
				throw new ReportException(Localization.ResourceStrings.GetString("ProcessReportException2", "Page header/footer too large. Increase paper size or reduce header/footer height"));

			if ( layout.CanLayout() )
			{
				// When a report header is still pending and the free height is no more than the
				// header and footer need, the page header is not printed on this page.
				if ( !(ReportHeaderSection != null && enumState <= 2 && ( layout.GetAvailableHeight() <= fHeight ) ) )
				{
					// new page has been started
					if ( PageHeaderSection != null )
					{
						// Set up begin public page header
						PageHeaderSection.ResetIdentities();
						// At the end of data the page header keeps the values it already has.
						if(!report.DataBinding.AtEnd)
							report.device.ApplySectionData ( PageHeaderSection );
						totals.ApplyRunningTotals(pageHeaderIndex);
						RenderSection(PageHeaderSection);
						if ( bAllowGrowth )
							GrowSection(graphicsCache,pageHeaderIndex);


						PageHeaderSection.isLocked = true;
						if(IsAborted())
						{
							layout.SetBottomMargin(0);
							return;
						}

						// Write PageHeader area
						layout.ResetResumeIndex();

						layout.AddSection ( PageHeaderSection );
						PageHeaderSection.isLocked = false;
						if(IsAborted())
						{
							layout.SetBottomMargin(0);
							return;
						}
						
						// The footer's height is reserved at the bottom, so the body stops above
						// it.
						if ( PageFooterSection != null )
							layout.SetBottomMargin(PageFooterSection.IsVisible()?PageFooterSection.Height:0);
					}
				}
			}
		}

		void PrintPageFooter(bool bAllowGrowth)
		{
			// Without a page footer section, or under an external renderer, nothing is added.
			if(PageFooterSection == null)
				return;

			if ( IsRendering() )
				return;

			// A page footer that is already laid out on this page is not added again.
			for ( int i = layout.GetPieceCount() - 1 ; i >= 0 ; i-- )
			{
				// Searches back from the last piece; a page footer already placed on this page is
				// not added again.
				LayoutEngine.SectionPiece pItem	= layout.GetPiece ( i );

				if(pItem.Kind == SectionType.PageFooter)
					return;
			}

			PageFooterSection.ResetIdentities();

			// Totals see how many details this page holds before the footer is formatted.
			totals.BeforePageFooter(layout.GetDetailCount());
			totals.ApplyRunningTotals(pageFooterIndex );
			RenderSection(PageFooterSection);

			float h = PageFooterSection.Height;

			GrowSection(graphicsCache,pageFooterIndex);

			// Unless growth is allowed, the footer keeps its pre-growth height, so the reserved
			// bottom margin matches the one set earlier.
			if ( !bAllowGrowth )
				PageFooterSection.Height = h;

			if(IsAborted())
				return;

			layout.AddSection(PageFooterSection);
			if ( PageFooterSection.IsVisible() )
				layout.SetBottomMargin(PageFooterSection.Height);
		}

		internal SummaryState CreateSummaryState(bool bTemp, LayoutEngine.SectionPiece pItem, LayoutEngine.RenderContext pRegion)
		{
			if ( summaryStates == null )
				summaryStates = new System.Collections.ArrayList();

			SummaryState pRec;
			int ptr, end;
 
			// A non-temporary request for a piece that already has a record reuses that record,
			// points it at the new region and holds the new target page.
			if ( !bTemp )
			{
				end = summaryStates.Count;

				for ( ptr = 0 ; ptr < end ; ptr++ )
				{
					LayoutEngine.SectionPiece pStoredAction = ((SummaryState)summaryStates[ptr]).Piece;

					if ( pItem == pStoredAction )
						break;
				}

				if ( ptr != end )
				{
					// remove it from the current position, and update it.
					pRec = (SummaryState)summaryStates[ptr];
					pRec.IsTemporary = false;
					pRec.Region = pRegion;
					if(IsRendering()) ((ActiveReport)parentReport).PageBuilder.Hold(pRegion.TargetPage);
					else report.PageBuilder.Hold(pRegion.TargetPage);

					return pRec;
				}
			}

			// A new record starts with nothing pending, and its flags are then raised from the
			// section's pending summary bindings.
			int section = Sections.IndexOf(pItem.SourceSection);
			pRec			= new SummaryState();
			pRec.IsTemporary	= bTemp;
			pRec.GroupMask		= 0 ;
			pRec.PageGroupMask	= 0 ;

			pRec.RunningPagePending			= 0 ;

			pRec.PageTotalPending		= 0 ;
			pRec.GrandTotalPending 		= 0 ;
			pRec.Piece		= pItem;
			pRec.Region		= pRegion;
			pRec.SectionIndex		= section;

			Section pSection	= pItem.SourceSection;
			// The section state is captured once per piece, so resolving later can re-apply the
			// values as they were when the piece was laid out.
			if ( ! pItem.HasSavedState )
			{
				pItem.savedState = pSection.CreateState ();
				pItem.HasSavedState		= true;
			}

			if(pSection.pendingItems == null)
				pSection.pendingItems = new System.Collections.ArrayList();

			end			= pSection.pendingItems.Count;

			for ( ptr = 0 ; ptr < end ; ptr++ )
			{ 
				TotalsManager.SummaryBinding pAction	= (TotalsManager.SummaryBinding) pSection.pendingItems [ptr];
				SummaryType eSum		= pAction.GetSummaryType();

				// Grand totals wait for ResolveDocumentSummaries.
				if ( eSum == SummaryType.GrandTotal )
					pRec.GrandTotalPending = 1;

				if ( eSum == SummaryType.SubTotal)
				{
					// Each group level has one bit in the mask, so groupIndex = 3 sets bit value 8. Level
					// 0 and any negative level both map to bit 1, which matches the shift guard
					// used in the resolve methods.
					if ( pAction.groupIndex > 0 )
						pRec.GroupMask |= (((uint) 1 ) << pAction.groupIndex );
					else
						pRec.GroupMask |=  1;
				}
				else
				{
					if ( eSum == SummaryType.PageTotal )
					{
						// Page totals wait for ResolvePageSummaries.
						pRec.PageTotalPending = 1;
					}
					else if(eSum == SummaryType.PageCount)
					{
						// A running page count is pending only for the first part of a split
						// section, where StartOffset is 0 or −1.
						if(pAction.GetSummaryRunning() != SummaryRunning.None)
						{
							if(pItem.StartOffset == 0 || pItem.StartOffset == -1)
								pRec.RunningPagePending = 1;
						}
						else
						{
							// A page count with no group (groupIndex == -1) waits for the document pass,
							// like a grand total.
							if(pAction.groupIndex != -1)
							{
								if(pAction.groupIndex > 0)
									pRec.PageGroupMask |=  (((uint) 1 ) << pAction.groupIndex );
								else
									pRec.PageGroupMask |= 1;
							}
							else
								pRec.GrandTotalPending = 1;
						}
					}
				}
			}

			// A non-temporary record holds its target page until DrawSummaryState releases it.
			// Under an external renderer the parent report's page builder holds it.
			if ( !bTemp )
			{
				if(IsRendering())
					((ActiveReport)parentReport).PageBuilder.Hold(pRegion.TargetPage);
				else
					report.PageBuilder.Hold(pRegion.TargetPage);
			}

			summaryStates.Add ( pRec );
			return pRec;
		}

		public void ResolveRunningSummaries(uint instanceID, int groupIndex, bool bRunning)
		{
			if(summaryStates == null)
				return;

			int end = summaryStates.Count;
			Graphics g = null;

			for ( int ptr = 0 ; ptr < end ; ptr++ )
			{
				SummaryState pRec = (SummaryState) summaryStates [ ptr ];

				// Only pieces that are laid out or finished can be resolved.
				if(!(pRec.Piece.IsLaidOut || pRec.Piece.IsFinished))
					continue;

				Section pSection	= Sections [ pRec.SectionIndex ];

				if ( pRec.RunningPagePending != 0 )
				{
					if ( bRunning )
					{
						// A running page count resolves once the piece's instance id is at most
						// instanceID, once enumeration has finished (state 6), or for a page
						// footer.
						if ( pRec.Piece.SectionInstanceId <= instanceID || 6 == enumState || (pRec.Piece.Kind == SectionType.PageFooter ) )
						{
							// The section's current state is saved in p and the piece's state
							// applied, so the values can be filled, and p is put back at the end.
							LayoutEngine.SharedState p = pSection.CreateState ();
							pSection.ApplyState ( pRec.Piece.savedState );

							if ( pSection.isGrouped )
							{
								if ( pRec.RunningPagePending != 0 )
									UpdatePageCounts(pSection.pendingItems, true);
							}

							pRec.RunningPagePending = 0;

							// unwind the record
							if ( pRec.IsResolved () )
							{
								if ( pRec.IsTemporary )
								{
									pSection.isGrouped = false;
									pRec.Piece.savedState = pSection.SaveState ( pRec.Piece.savedState );
								}
								else
								{
									if ( g == null )
										g = Graphics.FromHwnd ( IntPtr.Zero );

									DrawSummaryState ( g , pRec );
								}

								// Removing shifts later records down, so ptr and end step back to
								// visit the next one.
								summaryStates.RemoveAt(ptr);
								end--;
								ptr--;
							}
							else
							{
								pRec . Piece . savedState = pSection . SaveState ( pRec . Piece.savedState );
							}

							pSection . ApplyState ( p );
						}
					}
				}

				if ( !bRunning )
				{
					// Level n maps to bit 1 << n; level 0 and negative levels map to bit 1,
					// matching CreateSummaryState.
					uint groupMask = 1;

					if (groupIndex > 0)
						groupMask <<= groupIndex;

					if ((pRec.PageGroupMask & groupMask) != 0)
					{
						if ( pRec.Piece.SectionInstanceId <= instanceID || 6 == enumState || (pRec.Piece.Kind == SectionType.PageFooter ) )
						{
							LayoutEngine.SharedState p = pSection.CreateState ();
							pSection.ApplyState ( pRec.Piece.savedState );

							if ( pSection.isGrouped )
							{
									if((pRec.PageGroupMask & groupMask) != 0)
										UpdatePageCounts(pSection.pendingItems, false);
							}

							// clear the flags for the page ava'l
							pRec.PageGroupMask &= ~groupMask;

							// unwind the record
							if ( pRec.IsResolved () )
							{
								if ( pRec.IsTemporary )
								{
									pSection.isGrouped = false;
									pRec.Piece.savedState = pSection.SaveState ( pRec.Piece.savedState );
								}
								else
								{
									if ( g == null )
										g = Graphics.FromHwnd ( IntPtr.Zero );

									DrawSummaryState ( g , pRec );
								}

								summaryStates.RemoveAt(ptr);
								end--;
								ptr--;
							}
							else
							{
								pRec.Piece.savedState = pSection.SaveState ( pRec.Piece.savedState );
							}

							pSection . ApplyState ( p );
						}
					}
				}
			}

			if ( g != null )
				g.Dispose();
		}

		public void ResolveGroupSummaries(int groupIndex)
		{
			// Unwind..
			Graphics g = null;

			if ( summaryStates == null )
				return;

			int end = summaryStates.Count;

			uint groupMask;
		
			// Group 2 gives mask 4, and only records with that bit in GroupMask take part.
			groupMask = 1;

			if (groupIndex > 0)
				groupMask <<= groupIndex;

			for ( int ptr = 0 ; ptr < end ; ptr++ )
			{
				SummaryState pRec				= (SummaryState) summaryStates [ ptr ];

				if ((pRec.GroupMask & groupMask) == 0)
					continue;

				Section pSection	= Sections [ pRec . SectionIndex ];
				// The section's live state is kept in p while the piece's saved state is applied,
				// and p is restored after each record.
				LayoutEngine.SharedState p			= pSection.CreateState ();

				pSection.ApplyState ( pRec.Piece.savedState );
				// A repeated copy whose repeat style is OnPageIncludeNoDetail gets subtotals only
				// when no other header instance of the same level is on the layout.
				if(pRec.Piece.IsRepeatCopy && pRec.Piece.RepeatMode == RepeatStyle.OnPageIncludeNoDetail)
				{
					int count = layout.GetPieceCount();
					int ptr2 = 0;

					while(ptr2 < count)
					{
						if(layout.GetPiece(ptr2).Kind == SectionType.GroupHeader && layout.GetPiece(ptr2).SectionInstanceId != pRec.Piece.SectionInstanceId && layout.GetPiece(ptr2).SourceSection.groupLevel == pRec.Piece.SourceSection.groupLevel)
							break;

						ptr2++;
					}

					if(ptr2 == count)
					{
						ApplyTotals(pSection.pendingItems, SummaryType.SubTotal , groupIndex );
					}
				}
				else
					ApplyTotals(pSection.pendingItems, SummaryType.SubTotal , groupIndex );

				// clear the flags.
				pRec.GroupMask &= ~groupMask;

				if ( pRec.IsResolved () )
				{
					if(pRec.IsTemporary)
					{
						pSection.isGrouped = false;
						pRec.Piece.savedState = pSection.SaveState(pRec.Piece.savedState);
					}
					else
					{
						if(g == null)
							g = Graphics.FromHwnd(IntPtr.Zero);

						DrawSummaryState(g,pRec);

						// A piece still waiting for its end callback keeps its earlier saved state
						// instead of taking the drawn one.
						if(!pRec.Piece.NeedsEndCallback)
							pRec.Piece.savedState = pSection.SaveState(pRec.Piece.savedState);
					}

					summaryStates.RemoveAt(ptr);
					end--;
					ptr--;
				}
				else
					pRec.Piece.savedState = pSection.SaveState(pRec.Piece.savedState);

				pSection.ApplyState(p);
			}

			if(g != null)
				g.Dispose();
		}

		public void ResolveDocumentSummaries()
		{
			if(summaryStates == null)
				return;

			int ptr, end;
			Graphics g = null;

			// Every remaining record is finished here regardless of its flags: page counts and
			// grand totals are applied, and the record is drawn or, if temporary, saved, then
			// removed.
			for ( ptr = 0, end = summaryStates.Count ; ptr < end ; ptr++ )
			{
				SummaryState pRec				= (SummaryState) summaryStates[ptr];

				Section pSection = Sections[pRec.SectionIndex];

				if(pRec.Piece.savedState != null)
					pSection.ApplyState ( pRec.Piece.savedState );

				// Passing GrandTotal also fills whole-report page counts, through the PageCount
				// case in ApplyTotals.
				ApplyTotals(pSection.pendingItems, SummaryType.PageCount);
				ApplyTotals(pSection.pendingItems, SummaryType.GrandTotal);

				if ( pRec.IsTemporary )
				{
					pSection.isGrouped = false;
					pRec.Piece.savedState = pSection.SaveState ( pRec.Piece.savedState );
				}
				else
				{
					if(g == null)
						g = Graphics.FromHwnd(IntPtr.Zero);

					DrawSummaryState(g, pRec);
				}
			
				summaryStates.RemoveAt ( ptr );
				end--;
				ptr--;
			}

			if(g != null)
				g.Dispose();
		}

		void DrawSummaryState(Graphics gRef, SummaryState ptr)
		{
			LayoutEngine.SectionPiece pItem = ptr.Piece;

			// Only pieces with bit 1 set in Flags are drawn.
			if ( ( pItem.Flags & 1) == 0 )
				return;

			if(ptr.IsTemporary)
				return;

			Section pSection = pItem.SourceSection;
			report.SetCurrentSection(pSection);

			// BeforePrint and bookmarks run only for the first part of a section, the one at
			// StartOffset 0.
			if(pItem.StartOffset == 0)
				PrintSection(pSection, ptr.Region);

			pSection.Draw(graphicsCache, ptr.Region);

			if(pSection.HasSubReports())
			{
				// Subreports are clipped to the piece's band: printable area, the region's X and
				// width, the printable top plus the piece's Y, and the piece's layout height.
				LayoutEngine.ClipRequest jObj = new LayoutEngine.ClipRequest();
				jObj.SourceId	= pItem.SectionInstanceId;
				jObj.SectionKey	= pItem.SplitIndex;
				jObj.ClipPage = ptr.Region.TargetPage;
				jObj.ClipStart = pItem.StartOffset;
				jObj.ClipBounds	= layout.GetPrintableArea();
				jObj.ClipBounds.X	= ptr.Region.Bounds.X;
				jObj.ClipBounds.Width	= ptr.Region.Bounds.Width;
				jObj.ClipBounds.Y	+= pItem.Bounds.Y;
				jObj.ClipBounds.Height	= pItem.LayoutHeight ;
				jObj.HasClip	= true;

				pSection.RenderSubReportsInPage(jObj);
			}

			// A piece that needs its end callback has its subreports cleaned up and AfterPrint run
			// after drawing.
			if(pItem.NeedsEndCallback)
			{
				if(pSection.HasSubReports())
					pSection.CleanupSubReports(pItem.SectionInstanceId);

				PrintSectionDeferred(pSection, ptr.Region);
			}

			// Releases the page held in CreateSummaryState, through the same builder that held it.
			if(IsRendering())
				((ActiveReport)parentReport).PageBuilder.Release(ptr.Region.TargetPage);
			else
				report.PageBuilder.Release(ptr.Region.TargetPage);
		}

		// Page total summary functions
		public void ResolvePageSummaries()
		{
			if(summaryStates == null)
				return;

			int ptr, end;
			Graphics g	= null;

			for(ptr = 0, end = summaryStates.Count; ptr < end; ptr++)
			{
				SummaryState pRec = (SummaryState)summaryStates [ ptr ] ;

				// Page totals are applied once per record; the record is drawn and removed only if
				// nothing else is still pending.
				if ( pRec.PageTotalPending != 0 )
				{

					Section pSection = Sections [ pRec . SectionIndex ];
					LayoutEngine.SharedState p = pSection.CreateState ();

					pSection.ApplyState ( pRec.Piece.savedState );

					ApplyTotals(pSection.pendingItems, SummaryType.PageTotal);

					pRec.PageTotalPending = 0;

					if ( pRec.IsResolved () )
					{
						if(pRec.IsTemporary)
						{
							pSection.isGrouped = false;
							pRec.Piece.savedState = pSection.SaveState(pRec.Piece.savedState);
						}
						else
						{
							if(g == null)
								g = Graphics.FromHwnd(IntPtr.Zero);

							DrawSummaryState(g,pRec);
						}

						summaryStates.RemoveAt(ptr);
						end--;
						ptr--;
					}
					else
					{
						pRec.Piece.savedState = pSection.SaveState(pRec.Piece.savedState);
					}

					pSection.ApplyState(p);
				}
			}

			if(g != null)
				g.Dispose();
		}

		// This function updates the page counts
		void UpdatePageCounts(System.Collections.ArrayList totalArray, bool bRunning)
		{
			if(totalArray == null)
				return;

			int end = totalArray.Count;
			
			TotalsManager.SummaryBinding	ppTotal;

			for(int ptr = 0; ptr < end; ptr++)
			{
				ppTotal	= (TotalsManager.SummaryBinding) totalArray [ ptr ];

				if((ppTotal.GetSummaryType() == SummaryType.PageCount))
				{
					// A page count with no group (−1) takes the 1-based page number.
					if(ppTotal.groupIndex != -1)
					{
						// Running counts (GetSummaryRunning() != SummaryRunning.None) are updated only on the running pass, and the
						// others only on the group pass, so each total is set by exactly one kind
						// of call.
						if(bRunning && (ppTotal.GetSummaryRunning() != SummaryRunning.None))
						{
							// Group page numbering counts from the group's first page. On page
							// index 5, with the group started at 3, the value is 5 − 3 + 1 = 3.
							double iCnt = report.GetPageIndex () - groupStartPages [ ppTotal.groupIndex ] + 1;
							((IControlLayout)ppTotal.control).SetDefaultBoundValue(iCnt);
						}
						else if(!bRunning && (ppTotal.GetSummaryRunning() == SummaryRunning.None))
						{
							double iCnt = report.GetPageIndex () - groupStartPages [ ppTotal.groupIndex ] + 1;
							((IControlLayout)ppTotal.control).SetDefaultBoundValue(iCnt);
						}
					}
					else
					{
						double iCnt = report.GetPageIndex () + 1;
						((IControlLayout)ppTotal.control).SetDefaultBoundValue(iCnt);
					}
				}
			}
		}

		// This function updates the totals for the different types
		void ApplyTotals(System.Collections.ArrayList totalArray, SummaryType type)
		{
			// −1 as gIndex means no group filter; only a SubTotal request filters by group.
			ApplyTotals(totalArray, type, -1);
		}

		internal void ApplyTotals(System.Collections.ArrayList totalArray, SummaryType type, int gIndex)
		{
			if(totalArray == null)
				return;

			int end = totalArray.Count;
			
			TotalsManager.SummaryBinding	ppTotal;

			for(int ptr = 0; ptr < end; ptr++)
			{
				ppTotal	= (TotalsManager.SummaryBinding) totalArray [ ptr ];

				// Subtotals are applied only for the requested group level.
				if(type == SummaryType.SubTotal && gIndex != ppTotal.groupIndex)
					continue;

				// A GrandTotal request also picks up page counts, so whole-report page counts are
				// filled with the grand totals.
				if(ppTotal.GetSummaryType() == type
					|| (ppTotal.GetSummaryType() == SummaryType.PageCount && type == SummaryType.GrandTotal))
				{
					double total;

					if(ppTotal.GetSummaryType() == SummaryType.PageCount)
					{
						// Only a page count with no group and no running mode takes the page index
						// here.
						if(ppTotal.groupIndex != -1 || ppTotal.GetSummaryRunning() != SummaryRunning.None)
							continue;

						// A whole-report page count takes the current page index as its value.
						// Group and running page counts (the page number) are skipped here and
						// filled by UpdatePageCounts instead.
						total = report.GetPageIndex ();
					}
					else
					{
						switch ( ppTotal.textBox.SummaryFunc )
						{
							case SummaryFunc.Sum:
							{
								total = ppTotal.sum;
								break;
							}

							case SummaryFunc.Avg:
							{
								// Average is sum over count; for 2, 4 and 6 that is 12 / 3 = 4.
								total = ppTotal.sum / ppTotal.count;
								break;
							}

							case SummaryFunc.Count:
							{
								total = ppTotal.count;
								break;
							}

							case SummaryFunc.Min:
							{
								total = ppTotal.min;
								break;
							}

							case SummaryFunc.Max:
							{
								total = ppTotal.max;
								break;
							}

							case SummaryFunc.Var:
							{
								if ( ppTotal.count <= 1 )
								{
									total = 0;
									break;
								}

								// The sample variance uses the one-pass form (n*sumOfSquares - sum^2) /
								// (n*(n-1)), where count is the count (n) and sum is the sum, as Avg
								// shows. For the values 2, 4 and 6: n = 3, sum = 12 and sumOfSquares = 56,
								// so (168 - 144) / 6 = 4.
								total = ( ppTotal.count * ppTotal.sumOfSquares - ppTotal.sum * ppTotal.sum ) / ( ppTotal.count * ( ppTotal.count - 1 ) );
								break;
							}

							case SummaryFunc.VarP:
							{
								if ( ppTotal.count <= 0 )
								{
									total = 0;
									break;
								}

								// Population variance divides by n² instead of n(n−1). For 2, 4
								// and 6: (3·56 − 144) / 9 = 24 / 9 ≈ 2.67.
								total = ( ppTotal.count * ppTotal.sumOfSquares - ppTotal.sum * ppTotal.sum ) / ( ppTotal.count * ppTotal.count );
								break;
							}

							case SummaryFunc.StdDev:
							{
								if ( ppTotal.count <= 1 )
								{
									total = 0;
									break;
								}

								// Sample standard deviation is the square root of the sample
								// variance; for 2, 4 and 6 that is √4 = 2.
								total = Math.Sqrt ( ( ppTotal.count * ppTotal.sumOfSquares - ppTotal.sum * ppTotal.sum ) / ( ppTotal.count * ( ppTotal.count - 1 ) ) );
								break;
							}

							case SummaryFunc.StdDevP:
							{
								if ( ppTotal.count <= 0 )
								{
									total = 0;
									break;
								}

								total = Math.Sqrt ( ( ppTotal.count * ppTotal.sumOfSquares - ppTotal.sum * ppTotal.sum ) / ( ppTotal.count * ppTotal.count ) );
								break;
							}

							case SummaryFunc.DSum:
							{
								// The D-prefixed functions use distinctSum, distinctCount and distinctSumOfSquares in the places
								// where the plain functions use sum, count and sumOfSquares.
								total = ppTotal.distinctSum;
								break;
							}

							case SummaryFunc.DAvg:
							{
								total = ppTotal.distinctSum / ppTotal.distinctCount;
								break;
							}

							case SummaryFunc.DCount:
							{
								total = ppTotal.distinctCount;
								break;
							}

							case SummaryFunc.DVar:
							{
								if ( ppTotal.count <= 1 )
								{
									total = 0;
									break;
								}

								total = ( ppTotal.distinctCount * ppTotal.distinctSumOfSquares - ppTotal.distinctSum * ppTotal.distinctSum ) / ( ppTotal.distinctCount * ( ppTotal.distinctCount - 1 ) );
								break;
							}

							case SummaryFunc.DVarP:
							{
								if ( ppTotal.count <= 0 )
								{
									total = 0;
									break;
								}

								total = ( ppTotal.distinctCount * ppTotal.distinctSumOfSquares - ppTotal.distinctSum * ppTotal.distinctSum ) / ( ppTotal.distinctCount * ppTotal.distinctCount );
								break;
							}

							case SummaryFunc.DStdDev:
							{
								if ( ppTotal.count <= 1 )
								{
									total = 0;
									break;
								}

								total = Math.Sqrt ( ( ppTotal.distinctCount * ppTotal.distinctSumOfSquares - ppTotal.distinctSum * ppTotal.distinctSum ) / ( ppTotal.distinctCount * ( ppTotal.distinctCount - 1 ) ) );
								break;
							}

							case SummaryFunc.DStdDevP:
							{
								if ( ppTotal.count <= 0 )
								{
									total = 0;
									break;
								}

								total = Math.Sqrt ( ( ppTotal.distinctCount * ppTotal.distinctSumOfSquares - ppTotal.distinctSum * ppTotal.distinctSum ) / ( ppTotal.distinctCount * ppTotal.distinctCount ) );
								break;
							}

							default:
							{
								total = 0;
								break;
							}
						}
					}

					((IControlLayout)ppTotal.control).SetDefaultBoundValue(total);
				}
			}
		}

		void SaveEnvironment(uint execid, uint execid2)
		{
			ExecutionBuffer oEntity;
			ExecutionEnvironment pEnv = FindEnvironment(execid, true);
			if (pEnv == null)
				return;

			// The buffer for this sub-id is reset and refilled, so a save always replaces what
			// that sub-id held before.
			oEntity = pEnv.GetBuffer(execid2, true);
			oEntity.Reset();
			oEntity.Data = new MemoryStream();
			// Stream layout: layout state, then the section count, then for each section its own
			// data followed by its totals data. RestoreEnvironment reads back in this order.
			layout.SerializeState ( oEntity.Data, oEntity.PieceList, oEntity.StateList, true );

			int sections = Sections.Count;
			BinaryWriter sectionInfo = new BinaryWriter(oEntity.Data);
			sectionInfo.Write(sections);

			for (int sectionIndex = 0; sectionIndex < sections; sectionIndex++)
			{
				Sections[sectionIndex].SaveToStream(oEntity.Data);		
				totals.SaveSection ( sectionInfo, sectionIndex );
			}

			// The summary binding references are kept in the buffer so RestoreEnvironment can put
			// them back in the totals list.
			if(totals.ValueBindings != null)
			{
				int count = totals.ValueBindings.Count;

				for(int count2 = 0 ; count2 < count ; count2++)
				{
					TotalsManager.SummaryBinding total = (TotalsManager.SummaryBinding)totals.ValueBindings[count2];
					oEntity.Totals.Add(total);
				}
			}
		}

		void RestoreEnvironment(uint execID, uint execID2)
		{
			ExecutionBuffer oEntity;
			ExecutionEnvironment pEnv;

			pEnv = FindEnvironment(execID, false);
			if (pEnv == null)
				return;

			oEntity = pEnv.GetBuffer(execID2, false);
			// With nothing saved for this sub-id, the layout is marked for relayout instead.
			if (oEntity == null) {
				layout.SetNeedsRelayout(true);
			}
			else
			{
				if(oEntity.Data != null)
				{
					oEntity.Data.Seek(0, SeekOrigin.Begin);

					BinaryReader sectionInfo = new BinaryReader(oEntity.Data);

					layout.SerializeState ( oEntity.Data, oEntity.PieceList, oEntity.StateList, false );

					// The stored count is read to move past it; the loop uses the current section
					// count, so sections must not change between save and restore.
					int sections = sectionInfo.ReadInt32();
					int count = Sections.Count;
				
					for(int sectionIndex = 0 ; sectionIndex < count ; sectionIndex++)
					{
						Sections[sectionIndex].LoadFromStream(oEntity.Data);		
						totals.RestoreSection ( sectionInfo, sectionIndex );
					}

					// The stream is dropped after one restore, so a second restore without a new
					// save does nothing.
					oEntity.Data = null;

					// The current totals are rebuilt by ClearValueBindings before the saved bindings are appended
					// again.
					totals.ClearValueBindings();

					count = oEntity.Totals.Count;
					for(int count2 = 0 ; count2 < count ; count2++)
					{
						TotalsManager.SummaryBinding total = (TotalsManager.SummaryBinding)oEntity.Totals[count2];
						totals.ValueBindings.Add(total);
					}
				}
			}
		}

		void TransferState(ExecutionEnvironment pEnv, bool save)
		{
			// Any exception during the copy is caught and discarded, leaving whatever was already
			// copied.
			try
			{
				if (save)
				{
					// Saving copies the engine's enumeration state, page width, page request,
					// instance id, section position, last-page flag and data cursor; restoring
					// copies them back.
					pEnv.State = enumState;
					pEnv.PageWidth = PageWidthValue;
					pEnv.PageRequested	= PageRequested;
					pEnv.InstanceId = instanceId;
					pEnv.SectionIndex = currentSectionIndex;
					pEnv.LastPagePass = lastPagePass;
					pEnv.Binding = report.DataBinding;
				}
				else
				{
					enumState = pEnv.State;
					PageWidthValue = pEnv.PageWidth;
					PageRequested	= pEnv.PageRequested;
					instanceId  = pEnv.InstanceId;
					currentSectionIndex = pEnv.SectionIndex;
					lastPagePass = pEnv.LastPagePass;
					report.DataBinding = pEnv.Binding;
				}


				// The target piece list is emptied, then filled with the source's pieces in order.
				if (!save)
					layout.ClearPieces();
				else
					pEnv.ClearPieces();


				int count;
				if (save)
					count = layout.GetPieceCount();
				else
					count = pEnv.Pieces.Count;

				for (int ptr = 0; ptr < count; ptr++) {

					if (save) {
						LayoutEngine.SectionPiece pItem;	
						pItem = layout.GetPiece(ptr);
						pEnv.Pieces.Add(pItem);
					} else {
						LayoutEngine.SectionPiece pItem;					
						pItem = (LayoutEngine.SectionPiece) pEnv.Pieces[ptr];
						layout.AddPiece(pItem);
					}
				}

			}
			catch(Exception)
			{

			}
		}

		ExecutionEnvironment FindEnvironment(uint execid1, bool bCreate)
		{
			int count = environments.Count;
			int i;
			ExecutionEnvironment pEnv = null;

			// Linear search by ExecId, returning the first match.
			for (i = 0; i < count; i++)
			{
				pEnv = (ExecutionEnvironment) environments [ i ];

				if (pEnv.ExecId == execid1)
					break;
			}

			// Not found: null, or a new empty environment added to the list when bCreate is set.
			if (i == count)
			{
				if (!bCreate)
					return null;

				pEnv = new ExecutionEnvironment();
				pEnv.ExecId = execid1;
				environments.Add(pEnv);
			}

			return pEnv;
		}

		void RemoveEnvironment(uint execID, uint execID2)
		{
			int count = environments.Count;
			int i;

			// remove from the list
			for (i = 0; i < count; i++)
			{
				ExecutionEnvironment pEnv = (ExecutionEnvironment) environments [ i ];

				if (pEnv.ExecId == execID)
					break;
			}

			// Removes only the first environment with this ExecId, if any.
			if (i != count)
			{
				environments.RemoveAt(i);
			}
		}

		#region	class PageBreakComparer
		/// <summary>It is used by the report engine only to provide comparison for region sorter.
		/// </summary>
		internal class PageBreakComparer : System.Collections.IComparer
		{
			int System.Collections.IComparer.Compare (object obj1, object obj2)
			{
				// Both arguments must be boxed floats. The sign of their difference gives the
				// order, so 1.5 against 2.0 returns −1.
				float result = (float) obj1 - (float) obj2;

				if ( result < 0 )
					return -1;

				if ( result > 0 )
					return 1;

				return 0;
			}
		}
		#endregion

		#region class ControlBoundsComparer
		/// <summary>It is used by the report engine only to provide comparison for location sorter.
		/// </summary>
		internal class ControlBoundsComparer : System.Collections.IComparer
		{
			int System.Collections.IComparer.Compare (object obj1, object obj2)
			{
				// Orders controls by the Y of their Location, ascending.
				float result = ((ARControl)obj1).Location.Y - ((ARControl)obj2).Location.Y;

				if ( result < 0 )
					return -1;

				if ( result > 0 )
					return 1;

				return 0;
			}
		}
		#endregion

		#region class SectionCache
		/// <summary>It is used by the report engine only and provides storing  section controls 
		/// properties.</summary>
		class SectionCache
		{
			/// <summary>
			/// Parallel arrays of equal length, reallocated together by EnsureSectionCache.
			/// </summary>
			public float [] Offsets = null;
			public SizeF [] Sizes = null;
			public bool [] Flags = null;

			public System.Collections.ArrayList
				   Items = null;
		}
		#endregion

		#region Rendering Support
		#region class SummaryState
		/// <summary>It is used by the report engine only as structure that preserves 
		/// layout elements attributes such as summaries.</summary>
		internal class SummaryState
		{
			public LayoutEngine.RenderContext
				   Region;

			public int
				   SectionIndex;

			public LayoutEngine.SectionPiece
				   Piece;

			public bool
				   IsTemporary;

			/// <summary>
			/// One bit per group level with a pending subtotal: level n is bit 1 &lt;&lt; n, and
			/// level 0 or below is bit 1. PageGroupMask does the same for group page counts.
			/// </summary>
			public uint
				   GroupMask = 0;

			public uint
				   PageGroupMask = 0;

			/// <summary>
			/// Each flag is 0 or 1 and is set to 1 when that kind of summary is pending.
			/// </summary>
			public byte
				   GrandTotalPending = 0,

				   PageTotalPending = 0,
				   RunningPagePending = 0;

			public SummaryState()
			{
				Piece = null;
				IsTemporary	= false;
			}

			/// <summary>
			/// The record can be drawn or dropped only when no mask bit and no pending flag
			/// remains.
			/// </summary>
			public bool IsResolved()
			{
				return	PageGroupMask == 0 &&

					RunningPagePending == 0 &&
					GroupMask == 0 &&

					GrandTotalPending == 0 &&
					PageTotalPending == 0;
			}
		}

		#endregion

		#region class ExecutionEnvironment
		/// <summary>It is used by the report engine only to keep the layout state 
		/// of one execution.</summary>
		private class ExecutionEnvironment
		{
			/// <summary>
			/// Keyed by ExecId. Holds the engine fields copied by TransferState, the pieces moved
			/// in and out, and one buffer per sub-id.
			/// </summary>
			public uint ExecId;
			public int State;
			public float PageWidth;
			public bool PageRequested;
			public uint InstanceId;
			public int SectionIndex;
			public bool Reserved;
			public bool LastPagePass;
			public DataCursor Binding;
			public ArrayList Pieces;
			public ArrayList Buffers;

			public ExecutionEnvironment()
			{
				Pieces = new ArrayList();
				Buffers = new ArrayList();
			}

			/// <summary>Clears the array objects.
			/// </summary>
			public void Clear()
			{	
				ClearPieces();
				ClearBuffers();
			}
			/// <summary>It is used by the report engine only.
			/// </summary>
			public ExecutionBuffer GetBuffer(uint execid2, bool bCreate)
			{
				// Linear search by sub-id; when none matches, null is returned, or a new buffer is
				// added when bCreate is set.
				int count = Buffers.Count;
				int i;
				ExecutionBuffer pEnv = null;

				for (i = 0; i < count; i++)
				{
					pEnv = (ExecutionBuffer) Buffers [ i ];

					if (pEnv.SubId == execid2)
						break;
				}

				if (i == count)
				{
					if (!bCreate)
						return null;

					pEnv = ExecutionBuffer.Create();
					pEnv.SubId = execid2;
					Buffers.Add(pEnv);
				}

				return pEnv;
			}
			/// <summary>Clears the pieces array.
			/// </summary>
			public void ClearPieces()
			{
				int i,count = Pieces.Count;
				LayoutEngine.SectionPiece pItem;

				for(i = 0 ; i < count ; i++)
				{
					pItem = (LayoutEngine.SectionPiece)Pieces[i];
				}

				Pieces.Clear();
			}
			/// <summary>It is used by the report engine only to clear the memory.
			/// </summary>
			private void ClearBuffers()
			{
				int count = Buffers.Count;
				ExecutionBuffer pEnv;

				for (int i = 0; i < count; i++)
				{
					pEnv = (ExecutionBuffer) Buffers [ i ];
				}

				Buffers.Clear();
			}
		}
		#endregion

		#region class ExecutionBuffer
		/// <summary>It is used by the report engine only as structural class to describe 
		/// layout elements such as streams, lists or totals.</summary>
		private class ExecutionBuffer
		{
			public uint SubId;
			/// <summary>
			/// Filled by SaveEnvironment and read once by RestoreEnvironment, which then sets it to
			/// null.
			/// </summary>
			public System.IO.Stream Data = null;
			public System.Collections.ArrayList
				PieceList = new System.Collections.ArrayList();

			public System.Collections.ArrayList
				StateList = new System.Collections.ArrayList();

			public System.Collections.ArrayList
				Totals = new System.Collections.ArrayList();

			public static ExecutionBuffer Create()
			{
				return new ExecutionBuffer();
			}

			public void Reset()
			{

				// Disposes the stream and empties the lists; SaveEnvironment assigns a new stream
				// right after calling it.
				if ( Data != null )
					Data.Dispose();
				PieceList.Clear();
				StateList.Clear();
				Totals.Clear();
			}
		}
		#endregion
		#endregion
	}

	#endregion

}
