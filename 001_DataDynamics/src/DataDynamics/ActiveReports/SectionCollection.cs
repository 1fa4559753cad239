using System;
using System.Collections;
using System.ComponentModel;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Summary description for SectionCollection.
	/// </summary>
	public class SectionCollection : CollectionBase, IDisposable
	{
		#region Constructor
		/// <summary>
		/// Default names come from localized resources, with the English names as fallbacks.
		/// </summary>
		internal SectionCollection()
		{
			_strPageHeaderName	= Localization.ResourceStrings.GetString("DEFAULT_PAGEHEADER_NAME", "PageHeader");
			_strPageFooterName	= Localization.ResourceStrings.GetString("DEFAULT_PAGEFOOTER_NAME", "PageFooter");
			_strReportHeaderName = Localization.ResourceStrings.GetString("DEFAULT_REPORTHEADER_NAME", "ReportHeader");
			_strReportFooterName = Localization.ResourceStrings.GetString("DEFAULT_REPORTFOOTER_NAME", "ReportFooter");
			_strGroupHeaderName = Localization.ResourceStrings.GetString("DEFAULT_GROUPHEADER_NAME", "GroupHeader");
			_strGroupFooterName	= Localization.ResourceStrings.GetString("DEFAULT_GROUPFOOTER_NAME", "GroupFooter");
		}
		#endregion
		#region IDisposable Members

		internal ISite ParentSite
		{
			// Pushes the site to every section already held, so sections inserted earlier see the
			// same site as later ones.
			set
			{
				m_site = value;
				int length = this.Count;
				for(int r = 0; r < length; ++r)
					this[r].ParentSite = m_site;
			}
			get
			{
				return m_site;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Sections are disposed only on an explicit Dispose call, never from the finalizer,
		/// because they may already have been collected by then.
		/// </summary>
		protected virtual void Dispose(bool bdisposing)
		{
			if(!disposed)
			{
				if(bdisposing)
				{
					int length = this.Count;
					for(int i=0;i < length; ++i)
					{
						((IDisposable) List[i]).Dispose();
					}
				}
			}
			// Set outside the check, so a second Dispose call is a no-op.
			disposed = true;
		}

		~SectionCollection()
		{
			Dispose(false);
		}
		#endregion

		//Default names for sections.
		private string _strPageHeaderName	= "PageHeader";
		private string _strPageFooterName	= "PageFooter";
		private string _strReportHeaderName = "ReportHeader";
		private string _strReportFooterName = "ReportFooter";
		private string _strGroupHeaderName	= "GroupHeader";
		private string _strGroupFooterName	= "GroupFooter";

		private EventHandler onChanged;
		internal App.Styling.StyleSheet styleSheet;
		private ISite m_site	= null;

		private bool disposed = false;
		internal bool isInitialized = false;

		/// <summary>
		/// This event will be fired when user adds/delete a section to/from
		/// the SectionCollection.
		/// </summary>
		public event EventHandler Changed
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				onChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				onChanged -= value;
			}
		}

		/// <summary>
		/// Add a new section to SectionCollection.
		/// </summary>
		/// <param name="type">Type of section.</param>
		/// <param name="name">Section name.</param>
		/// <returns></returns>
		public Section Add(SectionType type, string name)
		{
			//Check if new sections can be added to the SectionCollection.
			LockingVerify();
			// Appending uses the current count as the index, so the new section always goes last.
			Section newSection = Insert(this.Count, type, name);
			// Insert already assigns the style sheet; this second assignment leaves the same
			// value.
			newSection.StyleSheet = styleSheet;
			return newSection;
		}

		/// <summary>
		/// Inserts a section into the SectionCollection at the specified index.
		/// If the section is already in inserted then it's position is changed.
		/// </summary>
		/// <param name="index">The location to insert the item.</param>
		/// <param name="section">The section to insert.</param>
		public void Insert( int index, Section section)
		{
			//Check if new sections can be added to the SectionCollection.
			LockingVerify();
			//check to see if the section already exists in the Section collection
			if( this.List.Contains( section ) )
			{
				//if it already exists then check to see if we are changing
				//its position in the report
				int i = this.List.IndexOf( section );

				// A section that is already present is moved, not duplicated; moving it to its own
				// index only raises Changed.
				if( i != index )
				{
					//remove the section from it's current position and move it to its new location
					this.List.RemoveAt( i );
					// After RemoveAt the later items shift down by one, so the index refers to the
					// list without the section.
					this.List.Insert( index, section );
				}
			}
			else
			{
				// New sections take the collection's site and style sheet before they become
				// visible in the list.
				section.ParentSite = ParentSite;
				section.StyleSheet = styleSheet;
				List.Insert(index, section);
			}
			// Changed fires for both a move and a new insert.
			OnChanged();
		}

		//Creates a section of the given type and inserts it at the given index.
		public Section Insert(int index, SectionType type, string name)
		{
			//Check if new sections can be added to the SectionCollection.
			LockingVerify();
			Section newSection = null;
			switch(type)
			{
				case SectionType.Detail:
					newSection = new Detail();
					break;
				case SectionType.GroupFooter:
					newSection = new GroupFooter();
					break;
				case SectionType.GroupHeader:
					//Check how many group headers already exist...
					int counter = 0;
					// The limit is 32 group headers; the 33rd throws before anything is created or
					// inserted.
					for(int i = 0, len = this.Count; len > i; ++i)
					{
						if( this.List[i] is GroupHeader)
							counter++;
					}
					if(counter >= 32)
						throw new ReportException(Localization.ResourceStrings.GetString("SectionException5","Too many groups. ActiveReports supports a maximum of 32 groups"));
					newSection = new GroupHeader();
					break;
				case SectionType.PageFooter:
					newSection = new PageFooter();
					break;
				case SectionType.PageHeader:
					newSection = new PageHeader();
					break;
				case SectionType.ReportFooter:
					newSection = new ReportFooter();
					break;
				case SectionType.ReportHeader:
					newSection = new ReportHeader();
					break;
				default:
					throw new ReportException(Localization.ResourceStrings.GetString("SectionException6","Invalid section type"));
			}
			// The type is set again after construction so it matches the requested value in every
			// branch.
			newSection.sectionType = type;
			newSection.ParentSite = ParentSite;
			newSection.Name = name;
			newSection.StyleSheet = styleSheet;
			List.Insert(index, newSection);
			OnChanged();
			return newSection;
		}

		//Calls the event onChanged.
		private void OnChanged()
		{
			// Listeners get null event args.
			if(onChanged!=null)
				onChanged(this, null);
		}
		/// <summary>
		/// Reference to a section by it's index.
		/// </summary>
		public Section this[int index]
		{
			get{return (Section)List[index]; }
		}

		/// <summary>
		/// Reference to a section by it's name.
		/// </summary>
		public Section this[string name]
		{
			get 
			{
				int length = this.Count;
				for(int i = 0; i < length; ++i)
				{
					Section section = (Section) List[i];
					// Returns the first match; duplicate names are allowed, and later ones are
					// only reachable by index.
					if(section.Name == name)
						return section;
				}
				// An unknown name yields null rather than an exception.
				return null;
			}
		}

		//Verify if a section with the given type exists.
		private bool ExistsSection(SectionType type)
		{
			int length = this.Count;
			for(int i = 0; i < length; ++i)
			{
				if(((Section) List[i]).Type == type)
					return true;
			}
			return false;
		}

		//Here inserts a ReportHeader and a ReportFooter.
		public void InsertReportHF()
		{
			//Check if new sections can be added to the SectionCollection.
			LockingVerify();
			// Only the header is checked, since the pair is always added together.
			if(ExistsSection(SectionType.ReportHeader)) return;
			Section rh = new ReportHeader();
			rh.sectionType = SectionType.ReportHeader;
			rh.Height = 1f;

			Section rf = new ReportFooter();
			rf.Height = 1f;
			rf.sectionType = SectionType.ReportFooter;

			rh.ParentSite = ParentSite;
			rf.ParentSite = ParentSite;

			rh.Name = this._strReportHeaderName;
			rf.Name = this._strReportFooterName;

			// These heights replace the 1f assigned above, so both sections end up at 0.25.
			rh.Height = 0.25f;
			rf.Height = 0.25f;

			rh.StyleSheet = styleSheet;
			rf.StyleSheet = styleSheet;

			// The report header goes first and the footer last, wrapping every other section.
			List.Insert(0, rh);
			List.Add(rf);
			OnChanged();
		}

		//Finds the position of the first detail section.
		private int GetFirstPosition()
		{
			int length = this.Count;
			for(int i = 0; i < length; ++i)
			{
				if(((Section) List[i]).Type==SectionType.Detail)
				{
					return i;
				}
			}
			// Returns -1 when there is no detail section; InsertGroupHF treats that as an invalid
			// layout.
			return -1;
		}

		public int IndexOf(Section section)
		{
			return List.IndexOf(section);
		}

		public void CopyTo(Section[] sections, int index)
		{
			((ICollection)List).CopyTo(sections, index);
		}

		//Gets the index of a section.
		internal int IndexOfName(string name)
		{
			int sections = List.Count;
			for (int i=0;i<sections;i++)
			{
				Section s = (Section) List[i];
				if (s.Name == name)
				{
					return i;
				}
			}
			return -1;
		}

		//Inserts a PageHeader and PageFooter
		public void InsertPageHF()
		{
			//Check if new sections can be added to the SectionCollection.
			LockingVerify();
			//If exists a page header, so exists a page footer.
			if(ExistsSection(SectionType.PageHeader))  return;
			Section ph = new PageHeader();
			ph.sectionType = SectionType.PageHeader;
			Section pf = new PageFooter();
			pf.sectionType = SectionType.PageFooter;
			ph.ParentSite = ParentSite;
			pf.ParentSite = ParentSite;
			ph.Name = this._strPageHeaderName;
			pf.Name = this._strPageFooterName;
			ph.Height = 0.25f;
			pf.Height = 0.25f;
			ph.StyleSheet = styleSheet;
			pf.StyleSheet = styleSheet;
			// With a report header at 0 and a report footer last, the page pair goes just inside
			// them. For example, with RH, D, RF the result is RH, PH, D, PF, RF.
			if(ExistsSection(SectionType.ReportHeader))
			{
				List.Insert(1, ph);
				// The count already includes the page header, so Count - 1 places the footer right
				// before the last item.
				List.Insert(this.Count - 1, pf);
			}
			else
			{
				List.Insert(0, ph);
				List.Add(pf);
			}
			OnChanged();
		}

		//Get a number from to put in the name of the new created secton.
		private string GetLocalSecName(string prefix)
		{
			// Picks one more than the highest numeric suffix among names with this prefix. For
			// example, GroupHeader1 and GroupHeader3 give GroupHeader4; with no matches the result
			// is prefix1.
			int lastNumber = 0;
			for(int i = 0; i < this.Count; ++i)
				if(this[i].Name.StartsWith(prefix))
				{
					int number = lastNumber;
					string strnumber = this[i].Name.Substring(prefix.Length);
					try
					{
						// Suffixes that are not numbers, including an empty suffix, leave number
						// at lastNumber and so do not raise it.
						number = System.Convert.ToInt32(strnumber);
					}
					catch(System.Exception )
					{
						//ignore this exception.
					}
					if (number > lastNumber) lastNumber = number;
				}
			lastNumber = lastNumber + 1;
			return prefix + lastNumber.ToString();
		}

		//Gets name for the new section.
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[System.Obsolete("This method is for internal use only. It is not intended to be called by your code, and may be removed in a future version.", false)]
		public string GetNewSectionName(SectionType sectionType)
		{
			// Types without a case, such as Detail, get an empty name.
			string name = "";
			switch(sectionType) 
			{
				case SectionType.GroupHeader:
					name = GetLocalSecName(this._strGroupHeaderName);
					break;
				case SectionType.GroupFooter:
					name = GetLocalSecName(this._strGroupFooterName);
					break;
				case SectionType.PageHeader:
					name = this._strPageHeaderName;
					break;
				case SectionType.PageFooter:
					name = this._strPageFooterName;
					break;
				case SectionType.ReportHeader:
					name = this._strReportHeaderName;
					break;
				case SectionType.ReportFooter:
					name = this._strReportFooterName;
					break;
			}
			return name;
		}

		//Inserts a GroupHeader and GroupFooter.
		public void InsertGroupHF()
		{
			//Check if new sections can be added to the SectionCollection.
			LockingVerify();
			int index = GetFirstPosition();
			// A group needs a detail section to wrap, so a layout without one throws.
			if(index == -1) 
			{
				throw new System.ApplicationException(Localization.ResourceStrings.GetString("SectionException7","Invalid Report structure."));
			}
			int counter = 0;
			int length = this.Count;
			for(int i = 0; i < length; ++i)
			{
				if(this.List[i] is GroupHeader)
					++counter;
			}
			if(counter >= 32)
				throw new ReportException(Localization.ResourceStrings.GetString("SectionException8","Too many groups. ActiveReports supports a maximum of 32 groups"));

			Section gh = new GroupHeader();
			gh.sectionType = SectionType.GroupHeader;
			Section gf = new GroupFooter();
			gf.sectionType = SectionType.GroupFooter;
			gh.ParentSite = ParentSite;
			gf.ParentSite = ParentSite;
			gh.Height = 0.25f;
			gf.Height = 0.25f;
			// Group headers and group footers are numbered independently, each from its own
			// existing names.
			gh.Name = GetLocalSecName(this._strGroupHeaderName);
			gf.Name = GetLocalSecName(this._strGroupFooterName);
			gh.StyleSheet = styleSheet;
			gf.StyleSheet = styleSheet;

			// The header takes the detail's old index, pushing the detail to index+1. The footer
			// at index+2 then lands right after it, for example D becomes GH, D, GF.
			List.Insert(index, gh);
			List.Insert(index+2, gf);
			OnChanged();
		}
		
		public void Remove(Section section)
		{
			LockingVerify();
			int index = 0;
			// Matches by reference, and only the first occurrence is removed; a section not in the
			// list is ignored silently.
			for (; index < this.Count; ++index)
			{
				if (List[index] == section)
					break;
			}

			// If the loop ran to the end, the section was not found and nothing is removed.
			if (index != this.Count) RemoveAtInternal(index);
		}

		//Removes a section at a specified index.
		public void Remove(int index)
		{
			RemoveAtInternal(index);
		}

		internal void RemoveAtInternal(int index)
		{
			LockingVerify();
			List.RemoveAt(index);
			OnChanged();
		}

		/// <summary>
		/// Clear enforces the lock on every removal and raises Changed once per section, not once
		/// overall.
		/// </summary>
		public void Clear()
		{
			//Uses the method to clear and fire the events for remotion.
			int length = this.Count;
			// Always removes index 0, because each removal shifts the remaining items down.
			for(int i = 0; i < length; ++i)
				RemoveAtInternal(0);	// remove the first
		}

		public bool Contains(Section section)
		{
			return this.List.Contains( section );
		}

		private bool lockShape = false;
		internal bool LockShape
		{
			get{ return lockShape;}
			set
			{
				// Locking also suppresses section change events and locks each section's controls,
				// so the whole layout freezes together.
				lockShape = value;
				int length = this.Count;
				for(int i = 0; i < length; ++i)
				{
					Section section = (Section) List[i];
					section.suppressChangeEvents = value;
					ControlCollection controls = section.Controls;
					if(controls != null) controls.isLocked = value;
				}
			}
		}
		//Check if new sections can be added to the SectionCollection.
		private void LockingVerify()
		{
			// Every add, insert and remove goes through this check. While locked they all throw,
			// so sections can only change before the report runs.
			if(lockShape)
			{
				throw new ReportException(Localization.ResourceStrings.GetString("SectionException9","Sections can't be added or removed after report starts running. Please modify your SectionCollection in the ReportStart event"));
			}
		}
	}
}
