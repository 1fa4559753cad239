/*
 * Models one band of a report: it owns a collection of controls, exposes design properties that
 * raise change notifications, and carries the machinery that splits the band across pages and
 * drives its embedded subreports. Layout works by grouping control extents into vertical page
 * ranges and page-break positions, which GetNextBreakPosition and FindCutPosition use to choose a
 * cut. Each subreport has a SubReportState record that holds per-page spans, a carried offset and
 * a render state. FormatSubReports measures these records and grows the band, and
 * RenderSubReportsInPage draws them into a clip. Layout state can be snapshotted into a binary
 * stream and restored, and "=" data fields are compiled once in BindScripts and evaluated on every
 * RunFormat.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using ar=System.ComponentModel;
using System.IO;
using System.Collections;
using DataDynamics.ActiveReports.Document;


namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Represents a section of a report.
	/// </summary>
	[ToolboxItem( false ), DefaultProperty( "Name" )]
	public partial class Section : IComponent, IDisposable
	{
		#region Design Defaults
		/// <summary>
		/// Design-time defaults used as field initializers below, so a new section starts with
		/// these values.
		/// </summary>
		internal const float DefaultHeight = 2.0f;
		internal const int DefaultColumnCount = 1;
		internal const ColumnDirection DefaultColumnDirection = ColumnDirection.DownAcross;
		internal const float DefaultColumnSpacing = 0;
		internal const GroupKeepTogether DefaultKeepTogether = GroupKeepTogether.None;
		internal const bool DefaultCanBreak = false;
		internal const RepeatStyle DefaultRepeatStyle = RepeatStyle.None;
		internal const NewPage DefaultNewPage = NewPage.None;
		internal const NewColumn DefaultNewColumn = NewColumn.None;
		internal const bool DefaultPrintBackground = false;
		internal const bool DefaultIsPrintOnce = false;
		internal const bool DefaultGrowAllowed = true;
		/// <summary>
		/// Added to the bottom edge of the area passed to a subreport's first RenderPage call in
		/// FormatSubReports.
		/// </summary>
		private const float RenderEpsilon = 1e-06f;

		/// <summary>
		/// Passed to SE_SetExecID by ResetExecIds before each format pass, in place of a real
		/// source id.
		/// </summary>
		private const uint InvalidExecId = 0xFFFFFF;
		/// <summary>
		/// RenderState values are distinct codes that a subreport renderer writes back through its
		/// ref argument, and they are compared with ==. The Render flags below are powers of two
		/// that are OR-ed together into the attribute argument of RenderPage.
		/// </summary>
		private const uint RenderStateNone = 0;
		private const uint RenderStateFreeSpace = 1;
		private const uint RenderStateDone = 2;
		private const uint RenderStateError = 3;
		private const uint RenderStateKeepGoing = 4;
		private const uint RenderFirstPass = 2;
		private const uint RenderKeepTogether = 4;
		private const uint RenderQueryPending = 8;
		private const uint RenderQueryCount = 16;
		private const uint RenderQueryLength = 32;
		private const uint RenderDrawBackground = 64;
		private const uint RenderContinue = 128;
		private const uint RenderBottomMargin = 256;
		#endregion

		#region Events
		/// <summary>
		/// Indicates that the section is formatting.
		/// </summary>
		public event System.EventHandler Format;

		/// <summary>
		/// Indicates that the section will be printed.
		/// </summary>
		/// <remarks>
		/// You can use this event to obtain information from a database, perform calculations, or set the text of a label,
		/// move the controls at runtime programmatically.
		/// </remarks>
		public event System.EventHandler BeforePrint;

		/// <summary>
		/// Indicates that the section has been printed.
		/// </summary>
		/// <remarks>
		/// You can use this event to reset the original formatting, changed in the BeforePrint event in
		/// case of the control or section repositioning or recalculations.
		/// </remarks>
		public event System.EventHandler AfterPrint;

		/// <summary>
		/// Indicates that the section has been disposed.
		/// </summary>
		[Browsable(false)]
		public event EventHandler Disposed;

		/// <summary>
		/// Raises Format with null event args; RunFormat calls it after script values are applied.
		/// </summary>
		internal void RaiseFormat()
		{
			if (Format != null)
				Format(this,null);
		}
		#endregion

		#region Private Instance Variables
        /// <summary>
        /// Set by Dispose(bool) on its first call, so later calls skip releasing the controls and
        /// raising Disposed.
        /// </summary>
        private bool m_disposed = false;
		private ar.ISite m_Site = null;
		internal string sectionName;
		internal bool suppressChangeEvents = false;
		internal SectionType sectionType = SectionType.Detail;
		private bool visible = true;
		internal bool canBreak = Section.DefaultCanBreak;
		internal bool autoLayout = true;
		internal bool isDirty;
		internal float height = Section.DefaultHeight;
		internal RepeatStyle repeatStyle = Section.DefaultRepeatStyle;
		internal int columnCount = Section.DefaultColumnCount;
		internal ColumnDirection columnDirection = Section.DefaultColumnDirection;
		internal float columnSpacing = Section.DefaultColumnSpacing;
		internal string dataField = null;
		internal GroupKeepTogether groupKeepTogether = Section.DefaultKeepTogether;
		internal bool printBackground = Section.DefaultPrintBackground;
		private Color backColor=Color.Transparent;
		internal NewPage newPage= Section.DefaultNewPage;
		internal NewColumn newColumn=Section.DefaultNewColumn;
		internal bool printRepeat = false;
		private bool canGrow = Section.DefaultGrowAllowed;
		private bool canShrink = false;
		/// <summary>
		/// Created in the constructor with this section as its parent, and never replaced;
		/// ParentSite and StyleSheet push their values into it.
		/// </summary>
		private readonly ControlCollection	m_controls;
		private bool redrawPending = false;
		internal bool isLocked;
		internal int groupLevel = 0;
		internal bool isGrouped = false;
		/// <summary>
		/// Written by the GroupValue setter even when groupInfo is null, and carried through
		/// CreateState, SaveState and ApplyState.
		/// </summary>
		internal object groupValueCache = null;
		/// <summary>
		/// Reset to -1 at the start of FormatSubReports and raised to the lowest subreport content
		/// seen. isLastBottomAbsolute records whether that value came from a subreport top or start
		/// offset (true) or from a grown bottom (false).
		/// </summary>
		internal float maxContentBottom = -1f;
		internal bool isLastBottomAbsolute = true;
		internal bool isRepeated = false;
		internal byte layoutFlags = 7;
		internal SectionBindingManager.SectionBinding groupInfo = null;
		/// <summary>
		/// Filled by BuildPageRanges with PageRange bands; rangesDirty makes GetNextBreakPosition
		/// rebuild them before use.
		/// </summary>
		internal System.Collections.ArrayList pageRanges = null;
		/// <summary>
		/// Sorted y positions of enabled PageBreak controls, filled by BuildPageBreakPositions and
		/// left null when the section has no controls.
		/// </summary>
		internal System.Collections.ArrayList pageBreakPositions = null;
		internal bool rangesDirty = true;
		internal bool isPrinting = false;
		private int printCount = 0;
		private SizeF[] columnSizes;
		private bool[] columnFlags;
		private float[] columnOffsets;
		/// <summary>
		/// One SubReportState per subreport that has a report, ordered by top edge. It is rebuilt
		/// by CollectSubReports and replaced wholesale by LoadExec.
		/// </summary>
		private System.Collections.ArrayList subReportControls = null;
		/// <summary>
		/// Shared by all sections and incremented under a lock on typeof(SubReportState), so every
		/// new SubReportState in the process gets its own id.
		/// </summary>
		private static int srCounter = 0;
		/// <summary>
		/// Keyed by SubReportState.id. SaveExec stores each subreport's report here and its control
		/// in graphicExec, so LoadExec can reattach objects that the binary stream cannot hold.
		/// </summary>
		private System.Collections.Hashtable execs = new Hashtable();
		private System.Collections.Hashtable graphicExec = new Hashtable();
		/// <summary>
		/// Lower bound on the height FormatSubReports sets when content shrinks and CanShrink is
		/// off.
		/// </summary>
		internal float minHeight = 0f;
		private ArrayList outlineBookmarks = null;
		internal bool hasPendingBreak = false;
		internal LayoutEngine.SharedState savedState = null;
		internal bool isFormatted = false;
		internal System.Collections.ArrayList pendingItems = null;
		private ReportScripting.EventScriptHost scriptHost = null;
		private ExpressionEngine.ExpressionEvaluator _datafieldexpression = null;
		/// <summary>
		/// Parallel lists filled together by BindScripts: the compiled expression at index i
		/// belongs to the control at index i in _controlscriptcontrols.
		/// </summary>
		private System.Collections.ArrayList _controlscripts = null;
		private System.Collections.ArrayList _controlscriptcontrols = null;
		#endregion

		#region Embedded Classes

		/// <summary>
		/// The ISite handed out by IComponent.Site. It reports this section as the component and
		/// forwards container, design mode and service lookups to ParentSite, answering null or
		/// false while no parent site is set.
		/// </summary>
		private class SectionSite : ISite, IServiceProvider
		{
			private Section m_section;
			public SectionSite(Section section)
			{
				m_section =section;
			}

			#region ISite Member

			IComponent ISite.Component
			{
				get {return m_section;}
			}

			IContainer ISite.Container
			{
				get {return (m_section.ParentSite == null ? null : m_section.ParentSite.Container );}
			}

			bool ISite.DesignMode
			{
				get{ return (m_section.ParentSite==null ?  false: m_section.ParentSite.DesignMode );}
			}

			string ISite.Name
			{
				get {return m_section.Name;}
				// Goes through the section's Name setter, so a rename via the site is validated
				// and raises the Name change notification.
				set {m_section.Name = value;}
			}

		#endregion

			#region IServiceProvider Member

			object IServiceProvider.GetService(Type serviceType)
			{
				return ( m_section.ParentSite == null ? null : 	((IServiceProvider)m_section.ParentSite).GetService(serviceType) );
			}

			#endregion
		}

		/// <summary>
		/// A vertical band [top, bottom] in section coordinates in which visible, non-subreport
		/// controls overlap, so a page cut should not fall inside it.
		/// </summary>
		internal class PageRange
		{
			public float top = 0;
			public float bottom = 0;
		}

		///<summary>
		///This class contains the execution state of a subreport in the section.
		/// </summary>
		private class SubReportState
		{
			/// <summary>
			/// The renderer is resolved from the subreport's report in SetRenderer. Render state,
			/// position and span data persist across pages through SaveExec and LoadExec.
			/// </summary>
			public SubReport subReport;
			private IReportEngine renderer;
			public bool isBound;
			public bool isRendered;
			public bool isFinished;
			public uint renderState;
			public float renderPosition;
			/// <summary>
			/// Sum of span lengths already folded in by CommitSpans; FormatSubReports adds it to
			/// the current span to get the subreport's full shown height.
			/// </summary>
			public float carryOffset;
			public bool canGrowFlag;
			public bool canShrinkFlag;
			public int id;
			/// <summary>
			/// SpanEntry list keyed by execId (the section key of each layout pass), created lazily
			/// on the first add.
			/// </summary>
			private ArrayList spans = null;

			#region Constructor
			/// <summary>
			/// Starts unrendered, unbound and unfinished with render state 0 (RenderStateNone) and
			/// no carried offset.
			/// </summary>
			public SubReportState(int id)
			{
				renderState=0;
				isRendered=false;
				isBound=false;
				isFinished=false;
				carryOffset=0;
				this.id = id;
			}
			#endregion
			/// <summary>
			/// Accepts either a report, whose renderer is fetched, or a renderer itself. Any other
			/// object, including null, leaves no renderer, and callers treat that subreport as
			/// having nothing to run.
			/// </summary>
			public void SetRenderer(object obj)
			{
				if(obj is ActiveReport)
					renderer = ((ActiveReport)obj).GetRenderer();
				else if(obj is IReportEngine)
					renderer = (IReportEngine)obj;
				else
					renderer = null;
			}
			public IReportEngine GetRenderer()
			{
				if(renderer!=null)
					return renderer;
				return null;
			}
			#region Span Utility Functions
			public int GetSpanCount()
			{
				if(spans!=null)
					return spans.Count;
				return 0;
			}
			internal SpanEntry GetSpan(int index)
			{
				return (SpanEntry)spans[index];
			}
			internal void AddSpan(uint id,float len)
			{
				SpanEntry pair = new SpanEntry();
				pair.execId = id;
				pair.length = len;
				if(spans==null)
					spans = new System.Collections.ArrayList();
				spans.Add(pair);
			}

			/// <summary>
			/// Linear search by execId. With bCreate true a missing entry is appended with length
			/// 0; otherwise the method returns null.
			/// </summary>
			public SpanEntry FindSpan(uint execid2, bool bCreate)
			{
				int i, nCnt;
				SpanEntry execPair;
				if(spans!=null)
				{
					nCnt = spans.Count;
					for(i=0;i<nCnt;i++)
					{
						execPair = (SpanEntry)spans[i];
						if(execPair.execId==execid2)
							return execPair;
					}
				}
				if(bCreate==false)
					return null;
				execPair = new SpanEntry();
				execPair.execId = execid2;
				if(spans==null)
					spans = new System.Collections.ArrayList();
				spans.Add(execPair);
				return execPair;
			}
			private void ClearSpans()
			{
				if(spans!=null) spans.Clear();
			}
			
			public void SetSpanLength(uint execid2, float length)
			{
				SpanEntry execPair = FindSpan(execid2, true);
				if(execPair!=null)
					execPair.length = length;
			}

			/// <summary>
			/// Calls FindSpan with bCreate true, so reading an unknown id also adds a zero-length
			/// entry for it.
			/// </summary>
			public float GetSpanLength(uint execid2)
			{
				SpanEntry execPair = FindSpan(execid2, true);
				if(execPair==null)
					return 0;
				return execPair.length;
			}
			public float GetTotalSpanLength()
			{
				int i, nCnt;
				SpanEntry execPair;
				float total = 0f;
				if(spans!=null)
				{
					nCnt = spans.Count;
					for(i=0;i<nCnt;i++)
					{
						execPair = (SpanEntry)spans[i];
						total += execPair.length;
					}
				}
				return total;
			}

			#endregion
			/// <summary>
			/// Folds every pending span into carryOffset and empties the list. For example, spans
			/// of 1.5 and 0.75 on a carryOffset of 2 leave a carryOffset of 4.25 and no spans.
			/// </summary>
			public void CommitSpans()
			{
				int i, nCnt;
				SpanEntry execPair;
				if(spans==null) return;
				nCnt = spans.Count;
				for(i=0;i<nCnt;i++)
				{
					execPair = (SpanEntry)spans[i];
					carryOffset += execPair.length;
				}
				ClearSpans();
			}
			internal class SpanEntry
			{
				public uint execId;
				public float length;
			}
		}
		/// <summary>
		/// Orders SubReportState entries by the subreport's Location.Y ascending. It returns the
		/// sign of the float difference instead of casting it, so a gap of 0.3 does not collapse to
		/// 0.
		/// </summary>
		internal class SubReportLocationComparer : IComparer 
		{   
			int IComparer.Compare(object obj1, object obj2)
			{   
				float val =((SubReportState)obj1).subReport.Location.Y -((SubReportState)obj2).subReport.Location.Y;
				if(val < 0)
					return(-1);
				else if(val > 0)
					return(1);

				return(0);  
			}
		}
		private class BookmarkEntry
		{
			public string text = "";
			public float position = 0;
		}

		#endregion
		#region | Properties |

		/// <summary>
		/// Each read builds a new SectionSite over this section, and assignments are ignored; the
		/// real outer site is held in ParentSite.
		/// </summary>
		ar.ISite IComponent.Site
		{
			get { return new SectionSite(this); }
			set { }
		}
		internal ar.ISite ParentSite
		{
			get{ return m_Site; }
			// Forwards the site to the control collection so controls share it.
			set 
			{ 
				m_Site = value;
				m_controls.ParentSite = value;
			}
		}
		
		/// <summary>
		/// Maps a section type name to SectionType, falling back to Detail for null or unknown
		/// names.
		/// </summary>
		static internal SectionType ParseSectionType( string typeName )
		{
			// string.IsInterned returns the pooled instance for any string equal to a case
			// literal, since literals are interned, and null or some other interned string
			// otherwise. Unknown names therefore still reach the default case.
			switch(typeName == null ? null : string.IsInterned(typeName))
			{
				case "Detail": return SectionType.Detail;
				case "PageHeader": return SectionType.PageHeader; 
				case "PageFooter": return SectionType.PageFooter;
				case "ReportHeader": return SectionType.ReportHeader;
				case "ReportFooter": return SectionType.ReportFooter;
				case "GroupHeader": return SectionType.GroupHeader;
				case "GroupFooter": return SectionType.GroupFooter;
				default: return SectionType.Detail;
			}
		}

		internal event ElementHandler OnPropertyChanged;

		/// <summary>
		/// Every property setter reports through here; while suppressChangeEvents is true nothing
		/// is raised.
		/// </summary>
		internal void NotifyPropertyChanged(string name, object oldVal, object newVal)
		{
			if(suppressChangeEvents) //suspend notification
				return;

            if(OnPropertyChanged != null)
                OnPropertyChanged(this,new PropertyChangedArgs(name, oldVal, newVal));
		}

		/// <summary>
		/// Same as NotifyPropertyChanged, but it reports root as the sender instead of this
		/// section.
		/// </summary>
		internal void NotifyPropertyChangedOn(object root, string name, object oldVal, object newVal)
		{
			if(suppressChangeEvents) //suspend notification
				return;

            if(OnPropertyChanged != null)
                OnPropertyChanged(root,new PropertyChangedArgs(name, oldVal, newVal));
		}

		#region IComponent Member
		/// <summary>
		/// Releases the resources used by the section.
		/// </summary>
		public void Dispose()
		{
			// Suppressing finalization means ~Section will not run Dispose(false) after an
			// explicit dispose.
			Dispose( true );
			System.GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Dispose the object.
		/// </summary>
		/// <param name="bdisposing">Specifies whether dispose is called explicitly.</param>
		protected virtual void Dispose(bool bdisposing)
		{
			// Controls are disposed and Disposed is raised only on an explicit call; from the
			// finalizer only the flag is set.
			if(!this.m_disposed)
			{
				if(bdisposing)
				{
					((IDisposable)m_controls).Dispose();
					if(Disposed != null)
  						Disposed(this, System.EventArgs.Empty);
				}
			}
			this.m_disposed=true;

		}
        
		#endregion

		#region Constructor.Destructor
		/// <summary>
		/// The Section class Constructor.  All Section classes inherit from this one.
		/// </summary>
		public Section()
		{
			// Parent is set so that controls can reach their section.
			m_controls = new ControlCollection();
			m_controls.Parent=this;
		}

		/// <summary>
		/// The destructor.
		/// </summary>
		~Section()
		{
			Dispose( false );
		}
		#endregion

		#region | Type Convertors and helper functions |

		internal App.Styling.StyleSheet StyleSheet
		{
			// Write-only; it forwards the style sheet to every control through the collection.
			set { m_controls.Styles = value; }
		}

		#endregion

		/// <summary>
        /// Gets and sets the section name.
        /// The name of the section should conform to the C# and VB.NET naming conventions..
		/// </summary>
		[ParenthesizePropertyName( true )]
		[Category("Data")]
		public string Name
		{
			get { return sectionName; }
			set 
			{ 
				// Assigning the current name does nothing, so no notification fires.
				if (sectionName != value)
				{
					// Names are checked against the control collection's naming rule only once the
					// section is sited; before that any string, including null, is accepted.
					if ( ParentSite != null && !m_controls.ValidateControlName( value ) )
						throw new ReportException(string.Format(Localization.ResourceStrings.GetString("SectionException1", "Invalid Section Name: \"{0}\""),value));
					
					string old = sectionName;
					sectionName = value;
					NotifyPropertyChanged("Name", old, value);
				}
			}
		}


		[Category("Behavior")]
		public SectionType Type
		{
			get { return sectionType; }
		}
		[Category("Behavior"),
		DefaultValue( true)]
		public bool Visible
		{
			get { return visible; }
			set 
			{
				visible = value;
			}
		}
		[Category("Layout")]
		public float Height
		{
			get { return height;}
			set 
			{
			    // The equality check runs before clamping, so setting -1 on a height of 0 still
			    // runs the setter and notifies with 0 as the new value.
			    if (height == value)  return;
				float oldvalue = height;
				height=value;
				if (height < 0)
					height = 0;
				NotifyPropertyChanged("Height", oldvalue, height);
			}
		}

		[DefaultValue(typeof(Color), "Transparent"), Category("Appearance")]
		public Color BackColor
		{
			get
			{
				return this.backColor;
			}
			set
			{
				if(this.backColor != value)
				{
					Color old = this.backColor;
					this.backColor = value;
					NotifyPropertyChanged("BackColor", old, this.backColor);
					// Marks a redraw as pending through SetFormatted.
					SetFormatted(true);
				}
			}
		}

		
		[Category("Behavior"),
		DefaultValue( true)]
		public bool CanGrow
		{
			get{ return canGrow; }
			set{ canGrow = value;}
		}

		[Category("Behavior"),
		DefaultValue( false)]
		public bool CanShrink
		{
			get{ return canShrink; }
			set{ canShrink = value;}
		}
		/// <summary>
		/// A collection of report controls within the section.
		/// </summary>
		[Category("Data")]
		public ControlCollection Controls
		{
			get{ return m_controls; }
		}

		/// <summary>
		/// Only sets redrawPending.
		/// </summary>
		internal void SetFormatted(bool flag)
		{
			redrawPending = flag;
		}

		#endregion

		#region | Public Functions |
		///<summary>
		///Resets the section height to fit with its contents, which in turns maybe
		///larger of smaller that the current height.
		///</summary>
		public void SizeToFit()
		{
			SizeToFit(true);
		}
		
		/// <summary>
		/// Measures the lowest control bottom and sets Height to it. With bAllowShrink false the
		/// height only grows: at height 2 with content ending at 1.5, SizeToFit(false) leaves 2 and
		/// SizeToFit(true) sets 1.5.
		/// </summary>
		public void SizeToFit(bool bAllowShrink)
		{
			int count = this.Controls.Count;
			int i;
			RectangleF rect;
			ARControl m_control;
			float iBottom = 0;
			for(i=0;i<count;i++)
			{
				m_control = this.Controls[i];
				if(m_control is Line)
				{
                    Line _line = (Line)m_control;
					// Lines are measured by their endpoints plus a term from LineWeight, instead
					// of GetBounds. Y1 is tested against the value already raised by Y2.
					if(_line.Y2 > iBottom)
						iBottom = _line.Y2 + ((float) _line.LineWeight / 144 );
					if(_line.Y1 > iBottom) 
						iBottom = _line.Y1 + ((float) _line.LineWeight / 144 );
				}
				else if(m_control is PageBreak)
				{
                    PageBreak pageBreak = (PageBreak) m_control;
					// A page break counts as its Y plus a small fixed extra, so its marker stays
					// inside the section.
					if(pageBreak.Location.Y > iBottom)
						iBottom = pageBreak.Location.Y + 0.05f;
				}
				else
				{
					rect = m_control.GetBounds();
					if(rect.Bottom > iBottom) iBottom = rect.Bottom;
				}
			}
			// With shrinking off the height changes only when the content ends below the current
			// height.
			if(bAllowShrink || iBottom > Height)
			{
				float oldLength = Height;
				try
				{
					// Height is set through the type descriptor's property; if that throws, the
					// property is set directly.
					PropertyDescriptor pd = System.ComponentModel.TypeDescriptor.GetProperties(this)["Height"];
					if(pd != null)
					pd.SetValue(this,iBottom);
				}
				catch(Exception)
				{
				    Height = iBottom;
				}
				// Raised in addition to any notification the setter itself sent, with the height
				// from before the call.
				NotifyPropertyChanged("Height",oldLength,Height);
			}         
		}

		#endregion

		#region rendering & exporting internal stuffs

		#region properties and methods for rendering and exporting

		#region Public properties
		[Browsable(false)]
		internal object GroupValue
		{
			// Reads only the binding, so it returns null when groupInfo is null even if
			// groupValueCache holds a value.
			get
			{
				if(groupInfo == null)
					return null;
				return groupInfo.currentValue;
			}
			set
			{
				if(groupInfo != null)
					groupInfo.currentValue = value;
				groupValueCache = value;
			}
		}

		#endregion

		/// <summary>
		/// With no controls the method returns at once and any earlier list is left unchanged.
		/// </summary>
		internal void BuildPageBreakPositions()
		{
			int i;
			int cnt = m_controls.Count;
			if(cnt == 0)
				return;

			if(pageBreakPositions != null)
				pageBreakPositions.Clear();
			else
				pageBreakPositions = new ArrayList();
			for(i=0;i<cnt;i++)
			{
				ARControl m_control = m_controls[i];
				if(m_control is PageBreak)
				{
					PageBreak pbCtl = (PageBreak)m_control;
					// Disabled page breaks are skipped, so they never force a break in
					// GetNextBreakPosition.
					if(pbCtl.Enabled)
						pageBreakPositions.Add(pbCtl.Location.Y);
				}
			}
			// sort it
			pageBreakPositions.Sort(new SectionRenderer.PageBreakComparer());
		}

		/// <summary>
		/// Merges the extents of visible, non-subreport controls into PageRange bands where they
		/// overlap vertically. The controls' bounds are cached on each control first, and the list
		/// is sorted with ControlBoundsComparer.
		/// </summary>
		internal void BuildPageRanges()
		{
			int i, j;
			float ypos = 0;
			float base_ypos = 0;
			int cnt;
			ArrayList ar = new ArrayList();
			ARControl control1;
			ARControl control2;

			if(pageRanges != null)
				pageRanges.Clear();
			else
				pageRanges = new ArrayList();

			cnt = m_controls.Count;
			ar.Capacity = cnt;
			for(i=0;i<cnt;i++)
			{
				control1 = m_controls[i];
				if( control1.Visible == false )
					continue;
				if((control1 is SubReport))
					continue;
				control1.bounds = control1.GetBounds();
				ar.Add(control1);
			}
			// The walk below starts at the last entry, so ranges are emitted in the reverse of the
			// comparer's order.
			ar.Sort(new SectionRenderer.ControlBoundsComparer());
			cnt = ar.Count;

			control2 = null;
			// Trace with the list ordered A(0 to 1), B(0.5 to 2), C(3 to 4). From C, B's bottom of
			// 2 is at or above C's top of 3, so range [3,4] closes and the walk restarts at B.
			// From B, A's top of 0 lowers the base to 0 and the list runs out, so the tail adds
			// [0,2]. Result: [3,4], [0,2].
			i=cnt-1;
			base_ypos = 0;
			ypos = 0;
			while(i >= 0)
			{
				control1 = (ARControl)ar[i];
				base_ypos = control1.bounds.Top;
				ypos = control1.bounds.Bottom;
				bool rangeClosed = false;
				for(j=i; j>=0;j--)
				{
					control2 = (ARControl)ar[j];
					if(ypos < control2.bounds.Bottom)
						ypos = control2.bounds.Bottom;
					// A control that ends at or above the band's top lies wholly above it, so the
					// band closes at [base_ypos, ypos]; zero-height bands are dropped.
					if(control2.bounds.Bottom <= base_ypos)
					{
						PageRange sline = new PageRange();
						sline.top = base_ypos;
						sline.bottom = ypos;
						if(sline.top != sline.bottom)
							pageRanges.Add(sline);
						// A zero-height control is stepped past, otherwise the next pass would
						// start on a control with no extent.
						if(control2.bounds.Bottom  <= control2.bounds.Top)
							i = j-1;
						else
							i = j;
						rangeClosed = true;
						break;
					}
					else
					{
						// The control straddles the band's top, so the band grows upward to
						// include it.
						if(control2.bounds.Top < base_ypos)
						{
							base_ypos = control2.bounds.Top;
							i = j-1;
						}
					}
				}
				// Reaching the list's start without a close leaves the band open; it is added as
				// the final range below.
				if(!rangeClosed)
					break;
			}
			if(cnt!= 0)
			{
				PageRange lastRange = new PageRange();
				lastRange.top = base_ypos;
				lastRange.bottom = ypos;
				pageRanges.Add(lastRange);
			}
			rangesDirty = false;
		}


		/// <summary>
		/// Returns a cut y within [start, start + availSpace], or -2 when no range allows one.
		/// bPageBreak is set when the result comes from a PageBreak control rather than from the
		/// ranges.
		/// </summary>
		internal float GetNextBreakPosition(float start, float availSpace, ref bool bPageBreak)
		{
			if(rangesDirty)
				BuildPageRanges();
			bPageBreak = false;
			int j, size;
			float end = start + availSpace;
			float ypos, val;
			float height_adjust = height;

			// Page headers and footers ignore PageBreak controls, and so do group headers that
			// repeat with a style other than None or OnColumn.
			if(sectionType != SectionType.PageHeader && sectionType != SectionType.PageFooter)
			{
				if(!(sectionType == SectionType.GroupHeader && this.repeatStyle != RepeatStyle.None && repeatStyle != RepeatStyle.OnColumn))
				{
					size = pageBreakPositions == null ? 0 : pageBreakPositions.Count;
					for(j=0;j<size;j++)
					{
						ypos = (float)pageBreakPositions[j];
						// The first break in sorted order strictly below start is taken, or one at
						// exactly 0 when cutting from the top. A break below the section height
						// ends the search and falls through to the ranges.
						if((ypos > start) || ( start == 0 && ypos == 0 ))
						{
							if(ypos <= (start+availSpace))
							{
								if(ypos > height_adjust)
									break;
								bPageBreak = true;
								return ypos;
							}
						}
					}
				}
			}
			// Finds the first range (in stored order) whose bottom fits both the section height
			// and the end of the available space.
			size = pageRanges.Count;
			float prevTop = 0;
			for(j=0; j<size;j++)
			{
				val = (pageRanges[j] as PageRange).bottom;
				if(val <= height_adjust && val <= end )
				{
					// start is already at or below the fitting range's bottom, so there is nothing
					// left to cut: -2.
					if(start >= val) // previous page section end pos is lower than span line
						return -2f;
					// The first range fits, so the whole available space is used.
					if(j==0)
						return end;
					else
					{
						// Example with ranges [3,4], [0,2], height 4, start 0 and availSpace 3
						// (end 3): [3,4] does not fit and sets prevTop 3; [0,2] fits, prevTop is
						// not below end, and 2 is below 3, so the cut is 3, between the bands.
						if(prevTop < end )	return prevTop;
						else if(val < prevTop) return end;
						else return val;
					}
				}
				prevTop = (pageRanges[j] as PageRange).top;
			}
			// With no controls there are no ranges, so the full space is usable.
			if(size == 0)
				return end;
			return -2f;
		}


		/// <summary>
		/// Checks whether a cut at cutpos can pass through every flexible, visible, top-level
		/// control it crosses. The first crossing control, in collection order, may move the cut
		/// through TryCalcCut, and every other crossing control must accept the moved cut. Returns
		/// -1 when no control is crossed or any one refuses.
		/// </summary>
		internal float FindCutPosition(float cutpos)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			int i, cnt;
			cnt = m_controls.Count;
			ARControl control;
			RectangleF bounds;
			float val;
			for(i=0 ; i< cnt; i++ )
			{
				control = m_controls[i];
				if(control.CanFlexSize() && control.Visible)
				{
					// Only controls placed directly in the section (or unparented) are considered.
					if(control.Parent is Section || control.Parent == null)
					{
						bounds = control.GetBounds();
						if((cutpos >= bounds.Top) && (cutpos <= bounds.Bottom))
							list.Add(control);
					}
				}
			}
			cnt = list.Count;
			if(cnt == 0)	return -1;
			control = (ARControl)list[0];
			bounds = control.GetBounds();
			// TryCalcCut works in the control's local coordinates, so the position is shifted by
			// its top before the call and back after.
			val = cutpos;
			val -= bounds.Top;
			// adjust cut position of top Span Line
			if(control.TryCalcCut(ref val) == false)
				return -1;
			val += bounds.Top;
			// Example: with a first control at top 1 and cutpos 2.5, TryCalcCut gets 1.5 and may
			// return 1.25, giving a cut of 2.25 that each other control is checked at in its own
			// local terms.
			for(i=1; i<cnt;i++)
			{
				control = (ARControl)list[i];
				bounds = control.GetBounds();
				float localpos = val - bounds.Top;
				// is it still in the span line?
				if(control.CanCutAt(localpos) == false)
					return -1;
			}
			return val;
		}

		/// <summary>
		/// Snapshots the section's layout fields and the streamed control, bookmark and subreport
		/// state into a SharedState; ApplyState copies them back.
		/// </summary>
		internal LayoutEngine.SharedState CreateState()
		{
			LayoutEngine.SharedState state = new LayoutEngine.SharedState();
			state.IsLocked = isLocked;
			state.BackColor = this.backColor;
			state.IsRepeated = isRepeated;
			state.IsGrouped = isGrouped;
			state.CanBreak = canBreak;
			state.Visible = visible;
			state.Height = height;
			state.LayoutFlags = layoutFlags;
			state.GroupValueCache = groupValueCache;
			state.PageBreak = newPage;
			// The stream holds controls, bookmarks and subreport states in SaveToStream's order,
			// so LoadFromStream must read it against the same controls.
			state.Content = new MemoryStream();
			SaveToStream(state.Content);
			return state;
		}

		/// <summary>
		/// Rewinds the snapshot stream before loading so it can be applied more than once.
		/// </summary>
		internal void ApplyState(LayoutEngine.SharedState data)
		{
			isLocked = data.IsLocked;
			this.backColor = data.BackColor;
			isRepeated = data.IsRepeated;
			isGrouped = data.IsGrouped;
			canBreak = data.CanBreak;
			visible = data.Visible;
			height = data.Height;
			layoutFlags = data.LayoutFlags;
			groupValueCache = data.GroupValueCache;
			newPage = data.PageBreak;

			data.Content.Seek(0, System.IO.SeekOrigin.Begin);
			LoadFromStream(data.Content);
		}
		/// <summary>
		/// Rewrites an existing snapshot in place, reusing its stream from position 0. The
		/// PageBreak value already in the snapshot is left as it was.
		/// </summary>
		internal LayoutEngine.SharedState SaveState(LayoutEngine.SharedState data)
		{
			data.IsLocked = isLocked;
			data.BackColor = this.backColor;
			data.IsRepeated = isRepeated;
			data.IsGrouped = isGrouped;
			data.CanBreak = canBreak;
			data.Visible = visible;
			data.Height = height;
			data.LayoutFlags = layoutFlags;
			data.GroupValueCache = groupValueCache;
			data.Content.Seek(0, System.IO.SeekOrigin.Begin);
			SaveToStream(data.Content);
			return data;
		}

		/// <summary>
		/// Layout: control count, each control's QuickSave data, then the bookmarks, then the
		/// subreport states. The writer is left undisposed, since disposing a BinaryWriter closes
		/// the stream it wraps.
		/// </summary>
		internal void SaveToStream(Stream stream)
		{
			System.IO.BinaryWriter binWriter = new BinaryWriter(stream, System.Text.Encoding.Unicode);
			int cnt = this.Controls.Count;
			binWriter.Write(cnt);
			for(int i=0;i<cnt;i++)
			{
				ARControl control = this.Controls[i];
				((IControlLayout)control).QuickSave(binWriter);
			}
			SaveOutlineBookmark(binWriter);
			SaveExec(binWriter);
		}
		internal void LoadFromStream(Stream stream)
		{
			System.IO.BinaryReader binReader = new BinaryReader(stream, System.Text.Encoding.Unicode);
			// The count read here indexes the current Controls, so controls must not be added or
			// reordered between save and load.
			int cnt = binReader.ReadInt32();
			
			for(int i=0;i<cnt;i++)
			{
				ARControl control = this.Controls[i];
				((IControlLayout)control).QuickLoad(binReader);
			}
			LoadOutlineBookmark(binReader);
			LoadExec(binReader);
		}

		/// <summary>
		/// Gives each control a new layout identity via NewIdentity(0).
		/// </summary>
		internal void ResetIdentities()
		{
			int cnt = this.Controls.Count;
			for(int i=0;i<cnt;i++)
			{
				ARControl ctl = this.Controls[i];
				((IControlLayout)ctl).NewIdentity(0);
			}
		}

		/// <summary>
		/// Rebuilds the subreport list from scratch, one fresh state with a new id per SubReport
		/// control that has a report, then orders them top to bottom.
		/// </summary>
		internal void CollectSubReports()
		{
			ExecInit();
			int cnt = this.Controls.Count;
			for(int i=0;i<cnt;i++)
			{
				ARControl control = this.Controls[i];
				SubReport sr = control as SubReport;
				if (sr != null && sr.Report != null)
				{
					SubReportState ei;
					// The counter is static, so the lock keeps ids unique when sections on several
					// threads collect at once.
					lock(typeof(SubReportState))
					{
						srCounter++;
						ei = new SubReportState(srCounter);
					}
					ei.SetRenderer(sr.Report);
					ei.subReport = (SubReport)control;
					if(subReportControls == null)
						subReportControls = new System.Collections.ArrayList();
					subReportControls.Add(ei);
				}
			}
			if(subReportControls != null)
				subReportControls.Sort(new SubReportLocationComparer());
		}
		private void ExecInit()
		{
			if(subReportControls!=null)
				subReportControls.Clear();
			subReportControls = null;
		}

		internal bool HasSubReports()
		{
			if(subReportControls!=null)
			{
				if(subReportControls.Count > 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Per state it writes id, renderState, canGrow and canShrink flags, isFinished,
		/// isRendered, isBound, renderPosition, carryOffset, then the span count and each span's
		/// execId and length. LoadExec reads the same order.
		/// </summary>
		private void SaveExec (System.IO.BinaryWriter binWriter)
		{
			int nCnt;
			nCnt = subReportControls==null ? 0 : subReportControls.Count;
			binWriter.Write(nCnt);
			for(int i=0;i<nCnt;i++)
			{
				SubReportState info = (SubReportState)subReportControls[i];
				binWriter.Write(info.id);
				binWriter.Write(info.renderState);
				binWriter.Write(info.canGrowFlag);
				binWriter.Write(info.canShrinkFlag);
				binWriter.Write(info.isFinished);
				binWriter.Write(info.isRendered);
				binWriter.Write(info.isBound);
				binWriter.Write(info.renderPosition);
				binWriter.Write(info.carryOffset);
				int childCnt = info.GetSpanCount();
				binWriter.Write(childCnt);
				for(int j=0;j<childCnt;j++)
				{
					SubReportState.SpanEntry pair = info.GetSpan(j);
					binWriter.Write(pair.execId);
					binWriter.Write(pair.length);
				}
				// The report and control cannot go into the binary stream, so they are remembered
				// by id for LoadExec.
				execs[info.id] = info.subReport.Report;
                graphicExec[info.id] = info.subReport;
			}
		}

		/// <summary>
		/// Replaces the subreport list with states rebuilt from the stream; a count of zero leaves
		/// the list null.
		/// </summary>
		private void LoadExec (System.IO.BinaryReader binReader)
		{
			int nCnt = binReader.ReadInt32();
			if(nCnt != 0)
				subReportControls = new System.Collections.ArrayList();
			else
				subReportControls = null;
			for(int i=0;i<nCnt;i++)
			{
				int id = binReader.ReadInt32();
				SubReportState info = new SubReportState(id);
				// Rejoins the state to the report and control that SaveExec recorded under the
				// same id, and sets the control's Report to match, or to null when no report was
				// recorded.
				object execobj = execs[id];
				info.SetRenderer(execobj);
				info.subReport = (SubReport)graphicExec[id];
				if(execobj != null)
					info.subReport.Report = ((ActiveReport)execobj);
				else if(info.subReport != null)
					info.subReport.Report = null;
                
				info.renderState = binReader.ReadUInt32();
				info.canGrowFlag = binReader.ReadBoolean();
				info.canShrinkFlag = binReader.ReadBoolean();
				info.isFinished = binReader.ReadBoolean();
				info.isRendered = binReader.ReadBoolean();
				info.isBound = binReader.ReadBoolean();
				info.renderPosition = binReader.ReadSingle();
				info.carryOffset = binReader.ReadSingle();
				int childCnt = binReader.ReadInt32();
				for(int j=0;j<childCnt;j++)
				{
					uint execid = binReader.ReadUInt32();
					float len = binReader.ReadSingle();
					info.AddSpan(execid,len);
				}
				subReportControls.Add(info);
			}
		}
		/// <summary>
		/// Gives every subreport a fresh state with a new id, keeping only its control and
		/// renderer, so that rendering of the next record starts over. The list is collected first
		/// if it is null.
		/// </summary>
		internal void ResetSubReportStates()
		{
			int i, nCnt;
			SubReportState info;
			if(subReportControls==null)
			{
				CollectSubReports();
				if(subReportControls==null)
					return;
			}
			nCnt = subReportControls.Count;
			for(i=0;i<nCnt;i++)
			{
				info = (SubReportState)subReportControls[i];
				SubReport subreport = info.subReport;
				// A new id is drawn for each reset, so spans and exec entries keyed by an old id
				// are not reused.
				lock(typeof(SubReportState))
				{
					srCounter++;
					info = new SubReportState(srCounter);
				}
				if(subreport!=null)
					info.SetRenderer(subreport.Report);
				
				info.subReport = subreport;
				subReportControls[i] = info;
				info.renderState = RenderStateNone;
				info.isRendered = false;
				info.isBound = false;
				info.carryOffset = 0;
			}
		}
		/// <summary>
		/// True when any visible subreport is still unfinished and has not failed; a Done but
		/// unfinished one still counts, unlike in HasPendingSubReports.
		/// </summary>
		internal bool HasVisibleSubReport()
		{
			int i, nCnt;
			SubReportState info;
			if(subReportControls==null)
				return false;
			nCnt = subReportControls.Count;
			for(i=0;i<nCnt;i++)
			{
				info = (SubReportState)subReportControls[i];
				if(info.isFinished == false && info.renderState != RenderStateError && info.subReport != null && info.subReport.Visible == true)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Points every renderer at InvalidExecId before a format pass, so none keeps the id of an
		/// earlier pass.
		/// </summary>
		internal void ResetExecIds()
		{
			if (subReportControls == null)
				return;
			int i, nCnt;
			nCnt = subReportControls.Count;
			if(nCnt == 0)
				return;
			for(i=0; i< nCnt; i++)
			{
				SubReportState info = (SubReportState)subReportControls[i];
				IReportEngine exec = info.GetRenderer();
				if(exec!=null)
					exec.SE_SetExecID(InvalidExecId, 0);
			}
		}

		/// <summary>
		/// Per page: each subreport whose top lies at or below cmBottom, or that has no control,
		/// gets a zero span under execID2. The others may answer a length query and then fold their
		/// spans into carryOffset.
		/// </summary>
		internal void RenderSubReports(uint execID, uint execID2, float cmTop, float cmBottom, DataDynamics.ActiveReports.Document.Page canvas)
		{
			if (subReportControls==null) return;
			int i, nCnt;
			nCnt = this.subReportControls.Count;
			if(nCnt==0) return;

			for(i=0;i<nCnt;i++)
			{
				SubReportState info = (SubReportState)subReportControls[i];
				IReportEngine exec = info.GetRenderer();
				if(exec!=null)
					exec.SE_SetExecID(execID, execID2);
				if(info.subReport != null)
				{
					// The subreport starts at or below this page's bottom, so it shows nothing
					// here.
					if( info.subReport.GetBounds().Top >= cmBottom)
						info.SetSpanLength(execID2, 0);
					else
					{
						// Only a started, unfinished subreport is asked for its length
						// (RenderQueryLength); the state out value is discarded.
						if(exec!=null && info.isRendered==true && info.isFinished==false)
						{
							uint s = 0;
							exec.RenderPage(canvas, 0, 0, 0, 0, RenderQueryLength, ref s);
						}
						info.CommitSpans();
					}
				}
				else
					info.SetSpanLength(execID2, 0);
			}
		}
		/// <summary>
		/// Draws the rendered subreports into the clip described by rData. Each one is clipped to
		/// its horizontal extent, measured with SE_QueryPos and rendered, and then its border is
		/// drawn with top or bottom edges hidden according to whether it continues across the cut.
		/// </summary>
		internal void RenderSubReportsInPage(LayoutEngine.ClipRequest rData)
		{
			if(subReportControls == null) return;
			int i, nCnt;
			nCnt = subReportControls.Count;
			for(i=0;i<nCnt;i++)
			{
				SubReportState info = (SubReportState)subReportControls[i];
				if(info.isRendered == true)
				{
					IReportEngine exec = info.GetRenderer();
					if (exec == null)
						continue;
					
					exec.SE_SetExecID(rData.SourceId, rData.SectionKey);
					RectangleF subRect = info.subReport.GetBounds();

					// The subreport starts below this clip, so an unfinished or growable one is
					// only sent a count query and skipped.
					if((subRect.Top - rData.ClipStart) >= (rData.ClipBounds.Bottom - rData.ClipBounds.Top))
					{
						if(info.renderState != RenderStateDone || info.canGrowFlag)
						{
							uint s = 0;
							exec.RenderPage(rData.ClipPage, 0, 0, 0, 0, RenderQueryCount, ref s);
							continue;
						}
					}
					// control render position : initial render only
					float controlposX = subRect.X;
					// The clip is narrowed to the subreport's columns; if the clip begins above
					// the subreport, its top moves down to the subreport's top.
					float controlposY = subRect.Y;
					RectangleF subreportClip = rData.ClipBounds;
					subreportClip.X += controlposX;
					subreportClip.Width = subRect.Width;
					
					float subOffsetY;
					if(rData.ClipStart < controlposY)
					{
						subOffsetY = controlposY - rData.ClipStart;
						subreportClip.Y += subOffsetY;
						subreportClip.Height -= subOffsetY;
					}
					DataDynamics.ActiveReports.Document.Page page = rData.ClipPage;
					page.SaveClip();
					// A fixed-height subreport is clipped to its own height; a growable one gets
					// the clip's full extent.
					if(info.canGrowFlag==false)
						page.IntersectClip(subreportClip.X, subreportClip.Y, subreportClip.Width, subRect.Height);
					else
                        page.IntersectClip(subreportClip.X, subreportClip.Y, subreportClip.Width, subreportClip.Bottom);
					
					uint oldState = info.renderState;
					// Page footers add RenderBottomMargin, and clipped requests add
					// RenderKeepTogether.
					uint secRenderAttrib = RenderDrawBackground;
					if(sectionType == SectionType.PageFooter)
						secRenderAttrib |= RenderBottomMargin;
					if(rData.HasClip)
						secRenderAttrib |= RenderKeepTogether;
					// have to measure first. No rendering at this time.
					float height = exec.SE_QueryPos();
					// A zero measure means nothing is left to draw, so RenderPage is skipped.
					if(height!=0)
						exec.RenderPage(page, subreportClip.X, subreportClip.Y, subreportClip.Right, subreportClip.Top+height, secRenderAttrib, ref info.renderState);

					// A fixed-height subreport that was already Done stays Done whatever this
					// render reported.
					if(oldState == RenderStateDone && info.canGrowFlag==false)
						info.renderState = RenderStateDone;
					if(info.renderState == RenderStateDone || info.renderState == RenderStateError)
					{
						info.isFinished = true;
					}
					page.RestoreClip();
					RectangleF otherClipRect;
					ARControl myControl;
					SubReport mySubReport;
					if(height != 0)
					{
						otherClipRect = subreportClip;
						// The border height follows the measure, capped at the control's height
						// when it cannot grow and raised to it when it cannot shrink. Example:
						// control height 2, measure 3, no growth gives a border 2 high.
						if(info.canGrowFlag == false && height > info.subReport.GetBoundsHeight())
						{
							height = info.subReport.GetBoundsHeight();
							otherClipRect.Height = info.subReport.GetBoundsHeight();
						}
						if(info.canShrinkFlag == false && height < info.subReport.GetBoundsHeight())
							height = info.subReport.GetBoundsHeight();
						otherClipRect.Height = height;

						// The border is drawn only when the subreport's shown extent overlaps the
						// clip start.
						if(rData.ClipStart <= subRect.Top+info.carryOffset+height 
							&& subRect.Bottom >= rData.ClipStart )
						{
							myControl = info.subReport;
							mySubReport = info.subReport;
							// A full border is drawn when CloseBorder is set or the whole
							// subreport starts and ends in this clip. Starting here without
							// finishing drops the bottom edge, finishing here drops the top edge,
							// and a middle slice drops both. The control's style is restored after
							// drawing a clone.
							if(mySubReport.CloseBorder || (rData.ClipStart <= subRect.Top && info.isFinished == true))
							{
								otherClipRect.Height -= myControl.Border.Margins.Bottom/72;
								page.DrawBorder(myControl.Border, otherClipRect.Left, otherClipRect.Top, otherClipRect.Width, otherClipRect.Height);
							}
							else if(rData.ClipStart <= subRect.Top)		// cut position begins with subreport top.
							{
								BorderLineStyle bls = myControl.Border.BottomStyle;
								myControl.Border.BottomStyle = BorderLineStyle.None;
								page.DrawBorder(myControl.Border.Clone(), otherClipRect.Left, otherClipRect.Top, otherClipRect.Width, otherClipRect.Height);
								myControl.Border.BottomStyle = bls;
							}
							else if(info.isFinished == true)
							{
								BorderLineStyle bls = myControl.Border.TopStyle;
								myControl.Border.TopStyle = BorderLineStyle.None;
								page.DrawBorder(myControl.Border.Clone(), otherClipRect.Left, otherClipRect.Top, otherClipRect.Width, otherClipRect.Height);
								myControl.Border.TopStyle = bls;

							}
							else
							{
								BorderLineStyle topbls = myControl.Border.TopStyle;
								BorderLineStyle bottombls = myControl.Border.BottomStyle;
								myControl.Border.TopStyle = BorderLineStyle.None;
								myControl.Border.BottomStyle = BorderLineStyle.None;
								page.DrawBorder(myControl.Border.Clone(), otherClipRect.Left, otherClipRect.Top, otherClipRect.Width, otherClipRect.Height);
								myControl.Border.TopStyle = topbls;
								myControl.Border.BottomStyle = bottombls;
							}
						}
					}
					// A position that drops from nonzero to 0 means the subreport has run out; a
					// None or FreeSpace state becomes Done.
					float prevHeight = info.renderPosition;
					info.renderPosition = exec.SE_QueryPos();
					if(prevHeight != 0 && info.renderPosition == 0)
					{
						info.isFinished = true;
						if(info.renderState == RenderStateNone || info.renderState==RenderStateFreeSpace)
							info.renderState = RenderStateDone;
					}
				}
			}
		}
		/// <summary>
		/// Sends RenderQueryPending to every started, unfinished subreport under the given exec
		/// ids; the state out value is discarded.
		/// </summary>
		internal void RenderPendingSubReports(uint execID, uint execID2, DataDynamics.ActiveReports.Document.Page page)
		{
			if(subReportControls == null) return;
			int i, nCnt;
			nCnt = subReportControls.Count;
			if(nCnt==0) return;

			for(i=0;i<nCnt;i++)
			{
				SubReportState info = (SubReportState)subReportControls[i];
				IReportEngine exec = info.GetRenderer();
				if(exec!=null && info.isRendered==true && info.isFinished==false)
				{
					exec.SE_SetExecID(execID, execID2);
					uint s = 0;
					exec.RenderPage(page, 0, 0, 0, 0, RenderQueryPending, ref s);
				}
			}
		}
		/// <summary>
		/// Lets every started, unfinished subreport release what it holds for instanceID.
		/// </summary>
		internal void CleanupSubReports(uint instanceID)
		{
			if (subReportControls == null)
				return;
			int i, nCnt;
			nCnt = subReportControls.Count;
			if(nCnt == 0)
				return;
			for(i=0;i<nCnt;i++)
			{
				SubReportState info = (SubReportState)subReportControls[i];
				IReportEngine exec = info.GetRenderer();
				if(exec!=null && info.isRendered==true && info.isFinished==false)
				{
					exec.SE_Cleanup(instanceID);
				}
			}
			
		}
        /// <summary>
        /// Lays out the subreports for one layout request, top to bottom. It binds parameters once,
        /// starts or continues each renderer, records the height shown on this pass as a span,
        /// clamps it to fixed sizes and moves later controls. Finally it rebuilds page ranges and
        /// resizes the section. It needs CollectSubReports or LoadExec to have filled
        /// subReportControls.
        /// </summary>
        internal void FormatSubReports(ActiveReport parentReport, LayoutEngine.LayoutRequest rData)
		{
			int i, nCnt;
			SubReportState info, prevInfo;
			IReportEngine exec;
			RectangleF subRect;
			RectangleF prevSubRect = new RectangleF(0,0,0,0); 
			
			float assumedDocHeight;
			float idealOffset = 0f;
			float currOffset = 0f;
			bool bcopy = false;
			
			if(subReportControls == null) return;
			nCnt = subReportControls.Count;
			if(nCnt == 0)
				return;
			// assumedDocHeight collects the section height that the resized subreports need;
			// heightChanged says whether any resize happened.
			bool heightChanged = false;
			assumedDocHeight = 0;
			maxContentBottom = -1;
			isLastBottomAbsolute = true;
			for(i=0;i<nCnt;i++)
			{
				info = (SubReportState)subReportControls[i];
				// The list is ordered by top, so the previous entry is the subreport directly
				// above in that order.
				if(i != 0)	// no need to get prevSubRect if it's the first sub report.
				{
					prevInfo = (SubReportState)subReportControls[i-1];
					if(prevInfo != null && prevInfo.subReport != null)
						prevSubRect = prevInfo.subReport.GetBounds();
				}
				else
					prevInfo = null;
				exec = info.GetRenderer();
				// With no renderer the subreport is marked finished and skipped for good.
				if(exec == null)
				{
					info.isFinished = true;
					continue;
				}
				exec.SE_SetExecID(rData.SourceId, rData.SectionKey);
				subRect = info.subReport.GetBounds();
				// Runs once per state: each report parameter whose key names a parent field
				// receives that field's current value as a string, or "" when the value is null.
				if( info.isBound == false )
				{
					info.isBound = true;
					Parameters parameters = (Parameters)exec.SE_GetParams();
					if(parameters != null && parameters.Count != 0)
					{
						int j;
						int cnt;
						FieldCollection fields = parentReport.DataBinding.Fields;
						cnt = parameters.Count;
						for(j=0;j<cnt;j++)
						{
							Parameter parameter = parameters[j];
							int index = fields.FindIndex(parameter.Key);
							if(index != -1)
							{
								if(fields[index].Value != null)
									parameter.Value = fields[index].Value.ToString();
								else
									parameter.Value = "";
							}
						}
					}
				}

				// The subreport starts below the remaining space, or the one above stopped with
				// free space and this one starts below it, so it only gets a count query on this
				// pass.
				if((subRect.Top-rData.StartOffset) >= rData.Bounds.Height
					|| (prevInfo != null && prevInfo.renderState == RenderStateFreeSpace && subRect.Top > prevSubRect.Bottom)
					)		//subreport and the remaining page space don't have any intersection.
				{
					uint s = 0;
					exec.RenderPage(rData.TargetPage, 0, 0, 0, 0, RenderQueryCount, ref s);
				}
				else
				{
					// A started, visible subreport counts toward the content bottom at least at
					// its top.
					if(info.subReport.Visible && subRect.Top > maxContentBottom && info.isRendered )
					{
						maxContentBottom = subRect.Top;
						isLastBottomAbsolute = true;
					}

					bool skipClamp = false;
					// Not yet started (first pass, or first after ResetSubReportStates): its grow
					// and shrink flags are copied from the control and its renderer is initialized
					// and run once.
					if(info.isRendered==false)		//after pagebreak.
					{
						info.isRendered = true;
						info.isFinished = false;
						info.SetSpanLength(rData.SectionKey, 0f);
						SubReport mysr = info.subReport;
						info.canGrowFlag = mysr.CanGrow;
						info.canShrinkFlag = mysr.CanShrink;
						// Page headers and footers never resize their subreports.
						if(sectionType == SectionType.PageHeader || sectionType == SectionType.PageFooter)
						{
							info.canGrowFlag = false;
							info.canShrinkFlag = false;
						}
						// An invisible subreport is finished at once. Unless it can shrink nothing
						// more happens; if it can, it still takes part in the resize step.
						if(info.subReport.Visible==false)
						{
							info.isFinished = true;
							if(!info.canShrinkFlag)
								continue;
							skipClamp = true;
						}
						else
						{
							info.renderState = RenderStateNone;
							info.renderPosition = 0;

							// The render area is the request's bounds narrowed to the subreport's
							// columns and pushed down when the cut starts above the subreport.
							RectangleF execRect = rData.Bounds;
							execRect.X += subRect.Left;
							execRect.Width = subRect.Width;
							// Page footers add RenderBottomMargin, and a continuation at the top
							// of a new page adds RenderKeepTogether.
							uint secRenderAttrib = RenderContinue | RenderFirstPass;
							if(sectionType == SectionType.PageFooter)
								secRenderAttrib |= RenderBottomMargin;
							float prevOffset;
							if(rData.StartOffset < subRect.Top)		// cut pos is up to subreport top.
							{
								prevOffset = subRect.Top - rData.StartOffset;
								execRect.Y += prevOffset;
								execRect.Height -= prevOffset;
							}
							if(rData.IsNewPageContinuation)
								secRenderAttrib |= RenderKeepTogether;
							// If initialization fails the subreport is finished; it is kept for
							// resizing only when it can shrink.
							bool bInitSuccess = exec.SE_Initialize(parentReport, execRect.Left, execRect.Top, execRect.Right, execRect.Bottom);
							if(bInitSuccess == false)
							{
								info.isFinished = true;
								if(!info.canShrinkFlag)
									continue;
								idealOffset = 0f;
								skipClamp = true;
							}
							else
							{
								exec.RenderPage(rData.TargetPage, execRect.Left, execRect.Top, execRect.Right, execRect.Bottom+RenderEpsilon, secRenderAttrib, ref info.renderState);
								info.renderPosition = exec.SE_QueryPos();
								// Any outstanding position means the next content will not start
								// at the page top, so the continuation flag is cleared.
								if(info.renderPosition > 0)		// the next section will start from some point below top.
									rData.IsNewPageContinuation = false;
								// Position 0 with a state other than Done, KeepGoing or Error
								// stops the loop, leaving later subreports for the next pass. The
								// exception is a Detail section with KeepTogether, which falls
								// through.
								if(info.renderPosition ==0)		//no outstanding information
								{
									if( info.renderState != RenderStateDone 
										&& info.renderState != RenderStateKeepGoing
										&& info.renderState != RenderStateError)
									{
										if(subRect.Top > maxContentBottom)
										{
											maxContentBottom = subRect.Top;
											isLastBottomAbsolute = true;
										}
										// The double cast through object lets this base class test
										// whether it is a Detail and read its KeepTogether.
										if(!((object)this is Detail && ((Detail)(object)this).KeepTogether))
											break;
									}
									// An empty zero-height subreport that did not fail needs no
									// resize and is skipped.
									if(info.renderState != RenderStateError && subRect.Height == 0)
										continue;
									idealOffset = 0f;
									skipClamp = true;
								}
								else if(info.renderState==RenderStateError)
								{
									info.isFinished = true;
									continue;
								}
								else if( info.renderState == RenderStateFreeSpace )
								{
									// FreeSpace means the subreport filled everything offered: its
									// span is the request's height, less any gap above the
									// subreport when it starts fresh on this page.
									float diff =0;
									if(rData.StartOffset < subRect.Top && info.carryOffset == 0)
									{
										diff = subRect.Top-rData.StartOffset;
									}
									currOffset = rData.Bounds.Bottom - rData.Bounds.Top - diff;
									info.SetSpanLength(rData.SectionKey, currOffset);
									idealOffset = (float)(info.carryOffset + currOffset);
								}
								else
								{
									// Otherwise the span is the renderer's reported position.
									currOffset = info.renderPosition;
									info.SetSpanLength(rData.SectionKey, info.renderPosition);
									idealOffset = info.renderPosition;
								}
							}
						}
					}
					else
					{
						// Already started: finished subreports and ones that never got going are
						// skipped.
						if(info.isFinished || info.renderState==RenderStateNone)
							continue;
						// A fixed, Done subreport whose bottom lies above the cut start has
						// nothing left on this page.
						if(rData.StartOffset > subRect.Bottom && info.renderState == RenderStateDone && info.canGrowFlag == false)
						{
							info.isFinished = true;
							continue;
						}
						// Same area computation as the first render; the gap above is removed only
						// when no offset has been carried yet.
						RectangleF execRect = rData.Bounds;
						execRect.X += subRect.X;
						float diff =0;
						if(rData.StartOffset < subRect.Top && info.carryOffset == 0)
						{
							diff = subRect.Top - rData.StartOffset;
							execRect.Y += diff;
							execRect.Height -= diff;
							rData.IsNewPageContinuation = false;
						}

						// KeepGoing is kept across RenderPage, so a renderer that reports another
						// state does not lose it.
						bool keepGoing=false;
						if(info.renderState==RenderStateKeepGoing)
							keepGoing = true;
						uint secRenderAttrib = RenderContinue;
						if(sectionType == SectionType.PageFooter)
							secRenderAttrib |= RenderBottomMargin;
						if(rData.IsNewPageContinuation)
							secRenderAttrib |= RenderKeepTogether;

						exec.RenderPage(rData.TargetPage, execRect.Left, execRect.Top, execRect.Right, execRect.Bottom, secRenderAttrib, ref info.renderState);
						info.renderPosition = exec.SE_QueryPos();
						if(keepGoing)
							info.renderState = RenderStateKeepGoing;
						if(info.renderPosition > 0)
							rData.IsNewPageContinuation = false;
						// As in the first render, an incomplete subreport with no position stops
						// the loop, raising maxContentBottom to at least the cut start.
						if(info.renderPosition ==0)		//no outstanding information
						{
							if( info.renderState != RenderStateDone 
								&& info.renderState != RenderStateKeepGoing 
								&& info.renderState != RenderStateError)
							{
								if(maxContentBottom < rData.StartOffset)
								{
									maxContentBottom = rData.StartOffset;
									isLastBottomAbsolute = true;
								}
								break;
							}
							if(info.renderState==RenderStateError)
							{
								idealOffset = 0f;
								skipClamp = true;
							}
							else if(info.renderState != RenderStateDone || info.carryOffset != 0)
								continue;
						}
						// The span for this pass is the free space or the reported position,
						// floored at 0. The wanted height is carryOffset plus all spans.
						if(!skipClamp)
						{
							if(info.renderState == RenderStateFreeSpace)
								currOffset = rData.Bounds.Bottom - rData.Bounds.Top - diff;
							else
								currOffset = info.renderPosition;
							if(currOffset <0) 
								currOffset = 0;
							info.SetSpanLength(rData.SectionKey, currOffset);
							idealOffset = (float)(info.carryOffset + info.GetTotalSpanLength());
							if(info.renderPosition > 0)
								rData.IsNewPageContinuation = false;
						}
					}
					//if section can not grow but contents are bigger than section. then clip contents.
					if(!skipClamp)
					{
						// Despite its name, sectionHeight here is the subreport control's own
						// height.
						float sectionHeight = info.subReport.GetBoundsHeight();
						// A fixed-height subreport whose content reaches its height shows exactly
						// that height, and its renderer is shut down and marked Done.
						if(info.canGrowFlag == false && currOffset >= sectionHeight)
						{
							float showheight;
							if(info.canShrinkFlag && currOffset < sectionHeight)
								showheight = currOffset;
							else
								showheight = sectionHeight;

							info.SetSpanLength(rData.SectionKey, showheight);
							idealOffset = showheight;
							bcopy = true;
							info.GetRenderer().SE_Shutdown();
							info.renderState = RenderStateDone;
						}
						else if(!canGrow && subRect.Top + info.renderPosition >= sectionHeight)
						{
							// If the section itself cannot grow, the span is limited to the
							// section's height and the subreport is marked Done.
							float showheight;
							if(info.canShrinkFlag && currOffset < sectionHeight)
								showheight = currOffset;
							else
								showheight = System.Math.Min(currOffset,this.height);
							info.SetSpanLength(rData.SectionKey, showheight);
							idealOffset = showheight;
							bcopy = true;
							info.renderState = RenderStateDone;
						}
					}

					// configure new report height if subreport is bigger than then current section height
					if(info.canShrinkFlag && idealOffset < subRect.Height || info.canGrowFlag && idealOffset > subRect.Height || bcopy == true)
					{
						// This block runs when the wanted height is below the control's height and
						// it can shrink, above it and it can grow, or after any clamp (&& binds
						// tighter than ||). The control's bounds change by the difference and the
						// controls below move with it.
						SubReport subReport = info.subReport;
						RectangleF myBound = subReport.GetBounds();
						float value = idealOffset - myBound.Height;
						AdjustSpanLineHeight(subReport, value, ref assumedDocHeight);
						heightChanged = true;
						if(info.subReport.Visible == true)
						{
							float _bottom = subRect.Top+idealOffset;
							if(_bottom > maxContentBottom)
							{
								maxContentBottom = _bottom;
								isLastBottomAbsolute = false;
							}
						}
						// A bottom border or shadow adds a correction, derived from the border's
						// inflated empty rectangle plus a fixed amount for a shadow, to both the
						// content bottom and the needed height.
						if(info.subReport.Border != null && (info.subReport.Border.BottomStyle != BorderLineStyle.None || info.subReport.Border.Shadow) )
						{
							RectangleF offset = info.subReport.Border.Inflate(new RectangleF(0,0,0,0) );
							float corrector = 0f;
							corrector += -(float)(offset.Height + offset.Top)/72;
							if(info.subReport.Border.Shadow == true)
								corrector += 1f/36f;
							maxContentBottom = maxContentBottom + corrector;
							assumedDocHeight += corrector;
						}
					}
					// A visible subreport's bottom, after any resize, is also a candidate content
					// bottom.
					if(info.subReport.Visible==true)
					{
						RectangleF bound = info.subReport.GetBounds();
						if(bound.Bottom > maxContentBottom)
						{
							maxContentBottom = bound.Bottom;
							isLastBottomAbsolute = false;
						}
					}
					// A fixed subreport whose position has reached its height is treated as Done.
					if(info.canGrowFlag == false && info.renderPosition >= subRect.Height)
						info.renderState = RenderStateDone;
				}
			}
			
			// Controls may have moved, so the page ranges are rebuilt.
			BuildPageRanges();
			if(heightChanged)
			{
				// Growth is applied only when CanGrow is set.
				if(assumedDocHeight > height)
				{
					if(CanGrow)
						this.Height = assumedDocHeight;
				}
				else
				{
					// Otherwise the needed height is applied, except that with CanShrink off it is
					// not allowed below minHeight. Example: minHeight 1.5 with a need of 1 gives
					// 1.5.
					if(CanShrink)
					{
						this.Height = assumedDocHeight;
					}
					else if(assumedDocHeight < minHeight)
					{
						this.Height = minHeight;
					}
					else
						this.Height = assumedDocHeight;
				}
			}
		}

		/// <summary>
		/// A subreport's shown height changes by delta: the controls below it move with it, and
		/// docHeight becomes at least the section height that holds the changed content.
		/// </summary>
		private void AdjustSpanLineHeight(SubReport subReport, float delta, ref float docHeight)
		{
			RectangleF bounds = subReport.GetBounds();
			// gap is the empty space under the content before the move. Example: height 3 and
			// content bottom 2.5 give a gap of 0.5. A subreport ending at 2 that grows by 1 pushes
			// controls at or below 2 down by 1, and the need becomes max(other content bottom, 3)
			// + 0.5.
			float gap = Math.Max(0f, height - ContentBottom(null));
			MoveControlsBelow(subReport, bounds.Bottom, delta);
			docHeight = Math.Max(docHeight, Math.Max(ContentBottom(subReport), bounds.Bottom + delta) + gap);
		}

		/// <summary>Moves the controls that start at or below y, other than control, down by delta.</summary>
		internal void MoveControlsBelow(ARControl control, float y, float delta)
		{
			// The test uses each control's top against the subreport's bottom before the change,
			// so controls that overlap the subreport do not move.
			for (int i = 0; i < m_controls.Count; i++)
			{
				ARControl other = m_controls[i];
				if (other != control && other.Top >= y)
					other.Location = new PointF(other.Location.X, other.Location.Y + delta);
			}
		}

		/// <summary>The lowest bottom of the visible controls other than except.</summary>
		internal float ContentBottom(ARControl except)
		{
			// Returns 0 when no other visible control exists.
			float bottom = 0f;
			for (int i = 0; i < m_controls.Count; i++)
			{
				ARControl control = m_controls[i];
				if (control != except && control.Visible)
					bottom = Math.Max(bottom, control.GetBounds().Bottom);
			}
			return bottom;
		}

		/// <summary>
		/// Bottom-anchored lines have their lower endpoint (Y1 when the two are equal) set to the
		/// given height.
		/// </summary>
		internal void AnchorLinesToHeight(float height)
		{
			int cnt = this.Controls.Count;
			for(int i=0;i<cnt;i++)
			{
				ARControl control = this.Controls[i];
				if(control is Line)
				{
					Line line = (Line)control;
					if(line.AnchorBottom)
					{
						if(line.Y2 > line.Y1)
							line.Y2 = height;
						else
							line.Y1 = height;
					}
				}
			}
		}
		/// <summary>
		/// Same as AnchorLinesToHeight, using the section's current Height.
		/// </summary>
		internal void AnchorLinesToBottom()
		{
			int cnt = this.Controls.Count;
			for(int i=0;i<cnt;i++)
			{
				ARControl control = this.Controls[i];
				if(control is Line)
				{
					Line line = (Line)control;
					if(line.AnchorBottom)
					{
						if(line.Y2 > line.Y1)
							line.Y2 = this.Height;
						else
							line.Y1 = this.Height;
					}
				}
			}
		}

		/// <summary>
		/// True when any visible subreport is unfinished and neither Done nor failed.
		/// </summary>
		internal bool HasPendingSubReports()
		{
			if(subReportControls!=null)
			{
				int i, nCnt;
				SubReportState info;
				nCnt = subReportControls.Count;
				for(i=0;i<nCnt;i++)
				{
					info = (SubReportState)subReportControls[i];
					if(info.isFinished==false && info.renderState != RenderStateDone 
						&& info.renderState != RenderStateError && info.subReport != null && info.subReport.Visible == true)
					return true;
				}
			}
			return false;
		}
		internal void RaiseBeforePrint(ActiveReport report)
		{
			if(BeforePrint!=null)
				BeforePrint(this,new System.EventArgs());
            // After the BeforePrint event, any script handler named "<section name>_BeforePrint"
            // is run.
            if (scriptHost != null)
            {
                scriptHost.InvokeEvent(string.Format("{0}_BeforePrint", this.Name));
            }
        }
		internal void RaiseAfterPrint(ActiveReport report)
		{
			if(AfterPrint!=null)
				AfterPrint(this,new System.EventArgs());
            if (scriptHost != null)
            {
                scriptHost.InvokeEvent(string.Format("{0}_AfterPrint", this.Name));
            }
        }
		
		/// <summary>
		/// Order per record: reset renderer ids, apply "=" data field values (not for group
		/// footers), raise Format, run the "&lt;name&gt;_Format" script, and then restart every
		/// subreport's state.
		/// </summary>
		internal void RunFormat(ActiveReport report)
		{
			ResetExecIds();
			if(Type!=SectionType.GroupFooter)
				ApplyScriptValues(report);
			RaiseFormat();
            if (scriptHost != null)
            {
                scriptHost.InvokeEvent(string.Format("{0}_Format", this.Name));
            }
            
            ResetSubReportStates();
        }



		/// <summary>
		/// Adds a bookmark that points to the section.
		/// </summary>
		public void AddBookmark(string text)
		{
			// Points at the section's top (offset 0).
			AddBookmarkEntry(text, 0);
		}

		/// <summary>
		/// sectionPosition is an offset from the section's top; EmitBookmarks adds the page
		/// position of the section to it.
		/// </summary>
		internal void AddBookmarkEntry(string text, float sectionPosition)
		{
			BookmarkEntry item = new BookmarkEntry();
			if(outlineBookmarks == null) 
				outlineBookmarks = new ArrayList();
			item.text = text;
			item.position = sectionPosition;
			outlineBookmarks.Add(item);
		}
		/// <summary>
		/// Written as a count followed by each text and position; LoadOutlineBookmark reads the
		/// same layout.
		/// </summary>
		void SaveOutlineBookmark(System.IO.BinaryWriter binWriter)
		{
			int i, nCnt=0;
			nCnt = (outlineBookmarks == null) ? 0 : outlineBookmarks.Count;
			binWriter.Write(nCnt);
			for(i=0;i<nCnt;i++)
			{
				BookmarkEntry item = (BookmarkEntry)outlineBookmarks[i];
				binWriter.Write(item.text);
				binWriter.Write(item.position);
			}
		}

		void LoadOutlineBookmark (System.IO.BinaryReader binReader)
		{
			int i, nCnt;
			nCnt = binReader.ReadInt32();
			// An empty list is restored as null, matching the state after ClearBookmarks.
			if(nCnt == 0)
			{
				outlineBookmarks = null;
				return;
			}
			if(outlineBookmarks != null) outlineBookmarks.Clear();
			else
				if(nCnt != 0)
				outlineBookmarks = new ArrayList();
			for(i=0;i<nCnt;i++)
			{
				BookmarkEntry item = new BookmarkEntry();
				item.text = binReader.ReadString();
				item.position = binReader.ReadSingle();
				outlineBookmarks.Add(item);
			}
		}

		/// <summary>
		/// Adds each pending bookmark at the section's page y plus its offset, then clears the list
		/// so each is emitted once.
		/// </summary>
		internal void EmitBookmarks(DataDynamics.ActiveReports.Document.Page page, float ypos)
		{
			int i, nCnt;
			nCnt = outlineBookmarks == null ? 0 : outlineBookmarks.Count;
			for(i=0;i<nCnt;i++)
			{
				BookmarkEntry item = (BookmarkEntry)outlineBookmarks[i];
				page.AddBookmark(item.text, ypos + item.position);
			}
			ClearBookmarks();
		}

		internal void ClearBookmarks()
		{
			outlineBookmarks = null;
		}

		/// <summary>
		/// Locks controls whose top lies strictly below the section height and unlocks all the
		/// others.
		/// </summary>
		internal void MarkControlsBelowHeight()
		{
			int i, cnt;
			ARControl control;
			RectangleF bounds;
			float sectionHeight = this.Height;
			cnt = this.Controls.Count;
			for(i=0 ; i< cnt; i++ )
			{
				control = this.Controls[i];
				bounds = control.GetBounds();
				control.isLocked = ((bounds.Top > sectionHeight) ? true : false);
			}

		}

		internal bool IsVisible()
		{
			return visible;
		}

		/// <summary>
		/// Draws the slice [StartY, EndY] of the section at the context's bounds.
		/// </summary>
		internal void Draw(DataDynamics.ActiveReports.InternalC.GraphicsCache cache, LayoutEngine.RenderContext arg)
		{
			DrawRange(cache, arg.TargetPage, arg.Bounds.Location, arg.Bounds.Width, arg.StartY, arg.EndY);
		}
		/// <summary>
		/// drawEndPos of -1 means to the section's height. Section y drawStartPos maps to
		/// pageOffset.Y, and the section-info calls bracket everything drawn.
		/// </summary>
		internal void DrawRange(DataDynamics.ActiveReports.InternalC.GraphicsCache cache, DataDynamics.ActiveReports.Document.Page page, PointF pageOffset, float pageWidth, float drawStartPos, float drawEndPos)
		{
			page.SectionInfoBegin(this.Type, this.Name);
			bool clipped = false;
			int i, cnt;
			// A partial slice is clipped to its height from the start; otherwise clipping is added
			// later only if a control sticks out.
			if(drawStartPos != 0f || (drawEndPos != -1 && drawEndPos != this.Height))
			{
				page.SaveClip();
				clipped = true;
				page.IntersectClip(pageOffset.X, pageOffset.Y, pageWidth, drawEndPos - drawStartPos);
			}

			float sectionHeight;
			if(drawEndPos == -1f)
			{
				sectionHeight = this.Height - drawStartPos;
			}
			else
				sectionHeight = drawEndPos - drawStartPos;
			// The background is filled only for a real color and a non-empty slice.
			if(BackColor != Color.Empty && BackColor != System.Drawing.Color.Transparent && sectionHeight != 0)
			{
				page.BackColor = BackColor;
				page.FillRect(pageOffset.X, pageOffset.Y, pageWidth, sectionHeight);
			}
			cnt = Controls.Count;
			for(i=0;i<cnt;i++)
			{
				ARControl control = this.Controls[i];
				RectangleF rect = control.GetBounds();
				// Controls wholly outside the slice, to the right of the page width, or starting
				// at or below the section height are skipped.
				if(rect.Bottom < drawStartPos)
					continue;
				if(drawEndPos != -1 && rect.Top > drawEndPos)
					continue;
				if(rect.Left > pageWidth)
					continue;
				if(rect.Top >= this.height)			// nothing will be rendered at all.
					continue;
				// The first control that extends past the page width or the section height
				// switches on a clip for the rest of the controls.
				if(clipped == false)
				{
					if(rect.Right > pageWidth || rect.Bottom > this.height)
					{
						page.SaveClip();
						// When drawEndPos is -1, the clip height runs to the section height.
						page.IntersectClip(pageOffset.X, pageOffset.Y, pageWidth, sectionHeight);
						clipped = true;
					}
				}
				// realstart is how far into the control the slice begins, and render_length how
				// far from the control's top it ends. Example: slice 1 to 2 and a control at y 0.5
				// with height 2 give realstart 0.5 and render_length 1.5.
				float realstart = 0;
				float render_length = control.Size.Height;
				if(drawStartPos > control.Location.Y)
				{
					realstart = drawStartPos - control.Location.Y;
				}
				if(drawEndPos != -1)
				{
					if(drawEndPos < control.Location.Y+control.Size.Height)
						render_length = drawEndPos - control.Location.Y;
				}
				PointF currPageOffset = pageOffset;
				// The offset is moved up by the slice start, so section y drawStartPos lands on
				// pageOffset.Y.
				if(drawStartPos != 0f)
				{
					currPageOffset.Y -= drawStartPos;
				}
				control.RenderControl(cache, page, currPageOffset, realstart, render_length);
			}
			if(clipped)
				page.RestoreClip();
			page.SectionInfoEnd();
		}
		#region Scripting/Binding
		internal void ClearScriptHost()
		{
			scriptHost = null;
		}

		/// <summary>
		/// Compiles every control DataField beginning with "=" and the section's own one. The text
		/// after "=" is trimmed and evaluated against the report, which is also reachable as "rpt",
		/// with fields resolved through HasField and GetFieldValue.
		/// </summary>
		internal void BindScripts(ActiveReport report)
		{
			scriptHost = report.scriptEngine;
			_controlscripts = null;
			int cnt = m_controls.Count;
			for(int i=0;i<cnt;i++)
			{
				ARControl control = this.Controls[i];
				if(control.DataField != null && control.DataField.StartsWith("="))
				{
					if(_controlscripts == null)
					{
						_controlscripts = new System.Collections.ArrayList();
						_controlscriptcontrols = new ArrayList();
					}
					string scming = control.DataField;
					scming = scming.Substring(1).Trim();
					ExpressionEngine.ExpressionEvaluator exp = new ExpressionEngine.ExpressionEvaluator(scming);
					exp.SetContext(report);
					exp.AddNamedValue("rpt", report);
					exp.CheckNamedItem += new ExpressionEngine.ExpressionEvaluator.ItemCheckHandler(report.HasField);
					exp.GetNamedValue += new ExpressionEngine.ExpressionEvaluator.NamedValueHandler(report.GetFieldValue);
					try
					{
						// A failed compile throws unless the report already holds an expression
						// error message. That exception is caught below and rethrown with its
						// message appended as additional information.
						bool blOk = exp.Compile();
						if(!blOk)
						{
							if(report.ExpressionErrorMessage == null || report.ExpressionErrorMessage.Length == 0)
							{
								throw new ReportScriptException(string.Format(Localization.ResourceStrings.GetString("SectionException2", "Control Script failed for control {0} , Source={1}"),control.Name,control.DataField));
							}
						}
					}
					catch (Exception e)
					{
						if(report.ExpressionErrorMessage == null || report.ExpressionErrorMessage.Length == 0)
						{
							string msg = string.Format(Localization.ResourceStrings.GetString("SectionException2", "Control Script failed for control {0} , Source={1}"),control.Name,control.DataField);
							throw new ReportScriptException(msg+
								string.Format(", Additional Information: {0}" ,e.Message.ToString()));
						}
					}
					// The expression is kept even after a failure that was tolerated because of
					// ExpressionErrorMessage; evaluating it later goes through the error handling
					// in ApplyScriptValues.
					_controlscripts.Add(exp);
					_controlscriptcontrols.Add(control);
				}
			}

			// The section's own "=" expression is compiled the same way; its exceptions are
			// rethrown with the original as the inner exception.
			if(dataField != null && dataField.StartsWith("="))
			{
				string scming = dataField;
				scming = scming.Substring(1).Trim();
				ExpressionEngine.ExpressionEvaluator expression = new ExpressionEngine.ExpressionEvaluator(scming);
				expression.SetContext(report);
				expression.AddNamedValue("rpt", report);
				expression.CheckNamedItem += new ExpressionEngine.ExpressionEvaluator.ItemCheckHandler(report.HasField);
				expression.GetNamedValue += new ExpressionEngine.ExpressionEvaluator.NamedValueHandler(report.GetFieldValue);
				
				try
				{
					bool blOk = expression.Compile();
					if(!blOk)
					{
						if(report.ExpressionErrorMessage == null || report.ExpressionErrorMessage.Length == 0)
						{
							throw new ReportScriptException(string.Format(Localization.ResourceStrings.GetString("SectionException3", "Section DataField Script failed for section {0} , Source={1}"),sectionName,dataField));
						}
					}
				}
				catch (Exception e)
				{
					if(report.ExpressionErrorMessage == null || report.ExpressionErrorMessage.Length == 0)
					{
						throw new ReportScriptException(string.Format(Localization.ResourceStrings.GetString("SectionException3", "Section DataField Script failed for section {0} , Source={1}"),sectionName,dataField),e);
					}
				}
				_datafieldexpression = expression;
				return;
			}
			// Without a "=" data field the section has no expression and EvaluateDataField returns
			// null.
			_datafieldexpression = null;
		}

		internal bool HasScriptBindings()
		{
			int cnt = m_controls.Count;
			for(int i=0;i<cnt;i++)
			{
				ARControl control = this.Controls[i];
				if(control.DataField != null && control.DataField.StartsWith("="))
					return true;
			}
			return false;
		}

		/// <summary>The value of a control's "=" data field for the current record (null if it fails).</summary>
		internal object EvaluateControl(ARControl control)
		{
			// The control is found by its index in the parallel control list; an unknown control
			// or a failing evaluation gives null.
			int i = _controlscriptcontrols == null ? -1 : _controlscriptcontrols.IndexOf(control);
			try { return i == -1 ? null : ((ExpressionEngine.ExpressionEvaluator)_controlscripts[i]).GetResult(); }
			catch (Exception) { return null; }
		}

		internal object EvaluateDataField()
		{
			if (_datafieldexpression == null)
				return null;
			return _datafieldexpression.GetResult();
		}

		/// <summary>
		/// Pushes each compiled control expression's result into its control as the default bound
		/// value, and always returns true.
		/// </summary>
		internal bool ApplyScriptValues(ActiveReport report)
		{
			if(_controlscripts == null)
				return true;
			int cnt = _controlscripts.Count;
			for(int i=0;i<cnt;i++)
			{
				IControlLayout aicontrol = _controlscriptcontrols[i] as IControlLayout;
				if(aicontrol != null)
				{
					ExpressionEngine.ExpressionEvaluator exp = (ExpressionEngine.ExpressionEvaluator)_controlscripts[i];
					try
					{
						// On failure the control shows an error text instead: the report's
						// expression error message if it has one, otherwise a message with the
						// control's name and data field.
						object val = exp.GetResult();
						aicontrol.SetDefaultBoundValue(val);
					}
					catch (Exception)
					{
						if(report.ExpressionErrorMessage == null || report.ExpressionErrorMessage.Length == 0)
						{
							aicontrol.SetDefaultBoundValue(string.Format(Localization.ResourceStrings.GetString("SectionException2", "Control Script failed for control {0} , Source={1}"),(aicontrol as ARControl).Name,(aicontrol as ARControl).DataField));
						}
						else
						{
							aicontrol.SetDefaultBoundValue(report.ExpressionErrorMessage);
						}
					}
				}
			}
			return true;
		}
		#endregion
		#endregion

		#endregion
	}
}
