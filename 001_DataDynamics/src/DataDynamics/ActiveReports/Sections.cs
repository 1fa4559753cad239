/*
 * Defines the concrete report bands as thin subclasses of Section. Each header, footer and detail
 * band exposes only the layout options that apply to it, and every property is backed by a field
 * in the Section base class, so these classes add no state of their own. The header and footer
 * constructors set sectionType so each band's kind is fixed when it is created. Only Detail adds
 * logic: it validates ColumnCount, clamps ColumnSpacing and reports both changes through
 * NotifyPropertyChanged.
 */
using System;
using System.ComponentModel;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Header for whole Report.
	/// </summary>
	public class ReportHeader : Section
	{
		[DefaultValue(NewPage.None),Category("Data")]
		public NewPage NewPage
		{
			get{return newPage;}
			set{newPage=value;}
		}

		public ReportHeader()
		{
			sectionType = SectionType.ReportHeader;
		}
	}

	/// <summary>
	/// Footer for whole Report.
	/// </summary>
	public class ReportFooter : Section
	{
		public ReportFooter()
		{
			sectionType = SectionType.ReportFooter;
		}

		[DefaultValue(NewPage.None),Category("Data")]
		public NewPage NewPage
		{
			get{return newPage;}
			set{newPage=value;}
		}

		[DefaultValue(false),Category("Behavior")]
		public bool PrintAtBottom
		{
			// PrintAtBottom stores its flag in the base field canBreak. KeepTogether below uses
			// printRepeat, so the two flags stay independent of each other.
			get{return canBreak;}
			set{canBreak=value;}
		}

		[DefaultValue(false),Category("Behavior")]
		public bool KeepTogether
		{
			get{return printRepeat;}
			set{printRepeat=value;}
		}
	}

	/// <summary>
	/// Header for each group of data.
	/// </summary>
	public class GroupHeader : Section
	{
		public GroupHeader()
		{
			sectionType=SectionType.GroupHeader;
		}

		[DefaultValue(NewPage.None),Category("Data")]
		public NewPage NewPage
		{
			get{return newPage;}
			set{newPage=value;}
		}

		[Category("Behavior"),DefaultValue(GroupKeepTogether.None)]
		public GroupKeepTogether GroupKeepTogether
		{
			get{return groupKeepTogether;}
			set{groupKeepTogether=value;}
		}

		[Category("Behavior"),DefaultValue(false)]
		public bool ColumnGroupKeepTogether
		{
			// ColumnGroupKeepTogether is stored in the base field printBackground, not in a field
			// of its own name.
			get{return printBackground;}
			set{printBackground=value;}
		}


		[Category("Data"),DefaultValue(NewColumn.None)]
		public NewColumn NewColumn
		{
			get{return newColumn;}
			set{newColumn=value;}
		}

		[Category("Behavior"),DefaultValue(RepeatStyle.None)]
		public RepeatStyle RepeatStyle
		{
			get{return this.repeatStyle;}
			set{this.repeatStyle=value;}
		}

		public bool IsRepeating
		{
			// Read-only view of the base field isRepeated; this class offers no way to set it.
			get{return this.isRepeated;}
		}

		[Category("Data"),DefaultValue(null)]
		[TypeConverter("DataDynamics.ActiveReports.Design.ReportFieldNameConverter")]
		public string DataField
		{
			get{return dataField;}
			set{dataField=value;}
		}

		[DefaultValue(false),Category("Behavior")]
		public bool UnderlayNext
		{
			// UnderlayNext reads and writes the base field isDirty.
			get{return isDirty;}
			set{isDirty=value;}
		}

		[DefaultValue(true),Category("Behavior")]
		public bool ColumnLayout
		{
			// ColumnLayout is backed by autoLayout. Its designer default is true, unlike the other
			// Behavior flags here, which default to false.
			get{return autoLayout;}
			set{autoLayout=value;}
		}

		[DefaultValue(false),Category("Behavior")]
		public bool KeepTogether
		{
			// GroupHeader, GroupFooter, ReportFooter and Detail all map KeepTogether onto the same
			// base field, printRepeat.
			get{return printRepeat;}
			set{printRepeat=value;}
		}
	}

	/// <summary>
	/// Footer for each group of data.
	/// </summary>
	public class GroupFooter : Section
	{
		public GroupFooter()
		{
			sectionType = SectionType.GroupFooter;
		}

		[DefaultValue(NewPage.None),Category("Behavior")]
		public NewPage NewPage
		{
			get{return newPage;}
			set{newPage=value;}
		}

		[DefaultValue(NewColumn.None),Category("Behavior")]
		public NewColumn NewColumn
		{
			get{return newColumn;}
			set{newColumn=value;}
		}

		[DefaultValue(false),Category("Behavior")]
		public bool PrintAtBottom
		{
			get{return canBreak;}
			set{canBreak=value;}
		}

		[DefaultValue(true),Category("Behavior")]
		public bool ColumnLayout
		{
			get{return autoLayout;}
			set{autoLayout=value;}
		}

		[DefaultValue(false),Category("Behavior")]
		public bool KeepTogether
		{
			get{return printRepeat;}
			set{printRepeat=value;}
		}
	}

	/// <summary>
	/// Page Header printed above each Page.
	/// </summary>
	public class PageHeader : Section
	{
		public PageHeader()
		{
			sectionType=SectionType.PageHeader;
		}
	}

	/// <summary>
	/// Page Footer printed at the bottom of each Page.
	/// </summary>
	public class PageFooter : Section
	{
		public PageFooter()
		{
			sectionType=SectionType.PageFooter;
		}
	}

	/// <summary>
	/// Section (band) contains the teal data in the report.
	/// </summary>
	public class Detail:Section
	{
		[DefaultValue(false),Category("Behavior")]
		public bool KeepTogether
		{
			get{return printRepeat;}
			set{printRepeat=value;}
		}

		[DefaultValue(NewPage.None),Category("Data")]
		public NewPage NewPage
		{
			get{return newPage;}
			set{newPage=value;}
		}

		[DefaultValue(NewColumn.None),Category("Data")]
		public NewColumn NewColumn
		{
			get{return newColumn;}
			set{newColumn=value;}
		}

		[DefaultValue(1),Category("Data")]
		public int ColumnCount
		{
			get{return columnCount;}
			set
			{
				// Zero or negative counts throw before any field changes, so columnCount set
				// through this property is always at least 1. For example, setting 0 leaves the
				// old count in place.
				if(value < 1)
					throw new ArgumentOutOfRangeException(Localization.ResourceStrings.GetString("SectionException4","ColumnCount"));
				// The previous value is captured so that listeners receive both the old and the
				// new count.
				int oldValue = columnCount;
				columnCount = value;
				//raise the event.
				NotifyPropertyChanged("ColumnCount",oldValue,columnCount);
			}
		}

		[Category("Behavior"),DefaultValue(ColumnDirection.DownAcross)]
		public ColumnDirection ColumnDirection
		{
			get{return columnDirection;}
			set{columnDirection = value;}
		}

		[DefaultValue(0.0f),Category("Data")]
		public float ColumnSpacing
		{
			get{return columnSpacing;}
			set
			{
				float oldValue = columnSpacing;
				// Negative spacing is clamped rather than rejected: setting -0.5 stores 0.0.
				if(value < 0)
					columnSpacing = 0.0f;
				else
					columnSpacing = value;
				// The notification is raised even when clamping leaves the stored value unchanged,
				// for example when setting -1 while the spacing is already 0.
				NotifyPropertyChanged("ColumnSpacing",oldValue,columnSpacing);
			}
		}
	}
}
