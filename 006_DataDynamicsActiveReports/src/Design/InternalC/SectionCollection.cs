/*
 * Wraps the report's own section list so that the designer hears of every edit made through it.
 * Each Add, Insert, Remove, RemoveAt and Clear member fetches the change service, calls
 * OnComponentChanging with the report's "Sections" property descriptor, forwards the call to
 * m_rpt.Sections, then calls OnComponentChanged. Count, the indexer, Contains, IndexOf, CopyTo and
 * enumeration read the underlying list directly and send nothing. Add(Section) places the section
 * by its type when the report is open in a ReportDesigner with IsVS2005 set and is not
 * initializing. In every other case it appends the section.
 */
using System;

namespace DataDynamics.ActiveReports.Design.InternalC
{
	public class SectionCollection : System.Collections.IList
	{
		/// <summary>
		/// Every member forwards to this report's Sections list.
		/// </summary>
		ActiveReport3 m_rpt;

		internal SectionCollection(ActiveReport3 rpt)
		{
			m_rpt=rpt;
		}

		/// <summary>
		/// Property descriptor for the report's "Sections" property, sent with each notification.
		/// It is filled on the first read of ComponentChangeService, and every mutating member
		/// reads that property before it uses this field.
		/// </summary>
		System.ComponentModel.PropertyDescriptor propEvents;
		System.ComponentModel.Design.IComponentChangeService changeService;
		/// <summary>
		/// Looks the change service up lazily from the report's site. Until a service is found, the
		/// lookup and the descriptor fetch run again on each read, so a report that is sited later
		/// still gets notifications. Once found, the service is cached. A null result means the
		/// edit goes ahead with no notifications.
		/// </summary>
		internal System.ComponentModel.Design.IComponentChangeService ComponentChangeService
		{
			get
			{
				if( changeService == null )
				{
					propEvents = System.ComponentModel.TypeDescriptor.GetProperties( m_rpt )["Sections"];
					if( m_rpt != null && ((System.ComponentModel.IComponent)m_rpt).Site != null )
					changeService =
						((System.ComponentModel.IComponent)m_rpt).Site.GetService
						( typeof( 
						System.ComponentModel.Design.IComponentChangeService ) ) as System.ComponentModel.Design.IComponentChangeService;
				}
				return changeService;
			}
		}

		/// <summary>
		/// Lets the report's list create the section from its type and name, wraps that call in
		/// notifications, and returns the new section.
		/// </summary>
		public DataDynamics.ActiveReports.Section Add(SectionType type,string name)
		{
			System.ComponentModel.Design.IComponentChangeService cs = ComponentChangeService;
			if(cs!=null)
			{
				cs.OnComponentChanging( m_rpt,propEvents);
			}

			Section s =  m_rpt.Sections.Add(type, name);

			if(cs!=null)
			{
				cs.OnComponentChanged( m_rpt, propEvents, null, null );
			}

			return s;
		}

		/// <summary>
		/// Adds an existing section and returns its index. Placement by type happens only under a
		/// ReportDesigner with IsVS2005 set while the report is not initializing. With no site,
		/// host or such designer, the section is simply appended.
		/// </summary>
		public int Add(DataDynamics.ActiveReports.Section section)
		{
			System.ComponentModel.Design.IComponentChangeService cs = ComponentChangeService;
			if(cs!=null)
			{
				cs.OnComponentChanging( m_rpt,propEvents);
			}

			int i = -1;

			if (m_rpt.Site != null)
			{
				System.ComponentModel.Design.IDesignerHost host = 
					m_rpt.Site.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as System.ComponentModel.Design.IDesignerHost;
				if (host != null)
				{
					DataDynamics.ActiveReports.Design.ReportDesigner report = host.GetDesigner(m_rpt) as DataDynamics.ActiveReports.Design.ReportDesigner;
					System.ComponentModel.Design.InheritanceService srv = 
						host.GetService(typeof(System.ComponentModel.Design.InheritanceService)) as System.ComponentModel.Design.InheritanceService;
					if (report != null && report.IsVS2005 && !m_rpt.Initializing)
					{
						// The scan fills these. reportIndex ends as the index of the last Detail,
						// or else of the first GroupFooter, PageHeader or PageFooter.
						// inhReportIndex is one past the last group footer that is not inherited.
						// The flags record which single-instance sections already exist, and
						// groupHeader is set whenever a Detail exists.
						int reportIndex = -1;
						int inhReportIndex = -1;
						bool reportHeader = false;
						bool reportFooter = false;
						bool pageHeader = false;
						bool pageFotter = false;
						bool groupHeader = false;

						for(int k=0; k<m_rpt.Sections.Count; k++)
						{
							switch(m_rpt.Sections[k].Type)
							{
								case SectionType.ReportHeader:
									reportHeader = true;
									break;
								case SectionType.ReportFooter:
									reportFooter = true;
									break;
								case SectionType.Detail:
									reportIndex = k;
									groupHeader = true;
									break;
								case SectionType.GroupFooter:
									// Only footers declared on this report move the group-footer
									// insert point; inherited ones do not. Without the inheritance
									// service, no footer counts.
									if (srv != null && srv.GetInheritanceAttribute(m_rpt.Sections[k]).InheritanceLevel == System.ComponentModel.InheritanceLevel.NotInherited)
										inhReportIndex = k + 1;
									break;
								case SectionType.PageHeader:
									pageHeader = true;
									break;
								case SectionType.PageFooter:
									pageFotter = true;
									break;
							}

							if (m_rpt.Sections[k].Type == SectionType.GroupFooter || 
								m_rpt.Sections[k].Type == SectionType.PageHeader || 
								m_rpt.Sections[k].Type == SectionType.PageFooter)
							{
								// Before any Detail is seen, the first of these types marks where
								// new groups and a Detail go; both branches store k. A later
								// Detail still overrides this value.
								if (reportIndex == -1)
								{
									if (k > 0)
										reportIndex = k;
									else
										reportIndex = 0;
								}
							}
						}
						// If none of those types was found, the insert point is the end of the
						// list, or 0 for an empty list. Example: for [PageHeader, Detail,
						// PageFooter] the scan leaves reportIndex at 1.
						if (reportIndex == -1 && m_rpt.Sections.Count > 0)
							reportIndex = m_rpt.Sections.Count;
						else if (reportIndex == -1)
							reportIndex = 0;
						

						switch( section.Type )
						{
							// Report header, report footer, Detail, page header and page footer
							// are each kept to one. If the report already has that type, the
							// section is not inserted and -1 is returned. A report header always
							// goes first.
							case SectionType.ReportHeader:
								if (reportHeader)
									break;
								m_rpt.Sections.Insert(0, section);
								i = 0;
								break;
							case SectionType.ReportFooter:
								if (reportFooter)
									break;
								// The report footer goes right after the report header, or first
								// when there is no header.
								if (reportHeader)
								{
									m_rpt.Sections.Insert(1, section);
									i = 1;
								}
								else
								{
									m_rpt.Sections.Insert(0, section);
									i = 0;
								}
								break;
							// A group header goes at reportIndex, which pushes the Detail down, so
							// each new header ends up nearest the Detail. In the example above it
							// lands at 1.
							case SectionType.GroupHeader:
								m_rpt.Sections.Insert(reportIndex, section);
								i = reportIndex;
								break;
							case SectionType.Detail:
								if (groupHeader)
									break;
								m_rpt.Sections.Insert(reportIndex, section);
								i = reportIndex;
								inhReportIndex = reportIndex + 1;
								break;
							// Group footers go after the last non-inherited footer. With none,
							// they go right after the Detail, or at reportIndex when no Detail
							// exists. In the example above a new footer goes to 2, so the index is
							// never -1 when Insert runs.
							case SectionType.GroupFooter:
								if (inhReportIndex == -1 && !groupHeader)
									inhReportIndex = reportIndex;
								if (inhReportIndex == -1)
								{
									if (groupHeader)
										inhReportIndex = reportIndex + 1;
								}
								m_rpt.Sections.Insert(inhReportIndex++, section);
								break;
							case SectionType.PageHeader:
								if (pageHeader)
									break;
								// When a page footer exists, the header goes in front of the last
								// section; otherwise it is appended.
								if (pageFotter)
								{
									i = m_rpt.Sections.Count - 1;
									m_rpt.Sections.Insert(m_rpt.Sections.Count - 1, section);
								}
								else
									i = m_rpt.Sections.Add(section);
								break;
							case SectionType.PageFooter:
								if (pageFotter)
									break;
								// A page footer is appended at the end.
								i = m_rpt.Sections.Add(section);
								break;
						}
					}
					else
						i = m_rpt.Sections.Add(section);
				}
				else
					i = m_rpt.Sections.Add(section);
			}
			else
				i = m_rpt.Sections.Add(section);
			// Sent even when a duplicate was skipped, so every changing call is paired with a
			// changed call.
			if(cs!=null)
			{
				cs.OnComponentChanged( m_rpt, propEvents, null, null );
			}
			return i;
		}

		/// <summary>
		/// Inserts at the caller's index with no placement by type, unlike Add(Section).
		/// </summary>
		public void Insert(int index, DataDynamics.ActiveReports.Section section)
		{
			System.ComponentModel.Design.IComponentChangeService cs = ComponentChangeService;
			if(cs!=null)
			{
				cs.OnComponentChanging( m_rpt,propEvents);
			}

			m_rpt.Sections.Insert(index,section);

			if(cs!=null)
			{
				cs.OnComponentChanged( m_rpt, propEvents, null, null );
			}
		}

		public DataDynamics.ActiveReports.Section Insert(int index, SectionType type,string name)
		{
			System.ComponentModel.Design.IComponentChangeService cs = ComponentChangeService;
			if(cs!=null)
			{
				cs.OnComponentChanging( m_rpt,propEvents);
			}

			Section s =  m_rpt.Sections.Insert(index, type, name);

			if(cs!=null)
			{
				cs.OnComponentChanged( m_rpt, propEvents, null, null );
			}

			return s;
		}

		/// <summary>
		/// Delegates to the report list's InsertReportHF; that method decides which sections are
		/// created.
		/// </summary>
		public void InsertReportHF()
		{
			System.ComponentModel.Design.IComponentChangeService cs = ComponentChangeService;
			if(cs!=null)
			{
				cs.OnComponentChanging( m_rpt,propEvents);
			}

			m_rpt.Sections.InsertReportHF();

			if(cs!=null)
			{
				cs.OnComponentChanged( m_rpt, propEvents, null, null );
			}
		}

		public void InsertPageHF()
		{
			System.ComponentModel.Design.IComponentChangeService cs = ComponentChangeService;
			if(cs!=null)
			{
				cs.OnComponentChanging( m_rpt,propEvents);
			}

			m_rpt.Sections.InsertPageHF();

			if(cs!=null)
			{
				cs.OnComponentChanged( m_rpt, propEvents, null, null );
			}
		}

		/// <summary>
		/// Removal by section and removal by index both notify the designer around the change.
		/// </summary>
		public void Remove(DataDynamics.ActiveReports.Section section)
		{
			System.ComponentModel.Design.IComponentChangeService cs = ComponentChangeService;
			if(cs!=null)
			{
				cs.OnComponentChanging( m_rpt,propEvents);
			}

			m_rpt.Sections.Remove(section);

			if(cs!=null)
			{
				cs.OnComponentChanged( m_rpt, propEvents, null, null );
			}
		}

		public void Remove(int index)
		{
			System.ComponentModel.Design.IComponentChangeService cs = ComponentChangeService;
			if(cs!=null)
			{
				cs.OnComponentChanging( m_rpt,propEvents);
			}

			m_rpt.Sections.Remove(index);

			if(cs!=null)
			{
				cs.OnComponentChanged( m_rpt, propEvents, null, null );
			}
		}

		#region ICollection Members

		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		public int Count
		{
			get
			{
				return m_rpt.Sections.Count;
			}
		}

		public void CopyTo(System.Array array, int index)
		{
			// With no underlying list, the array is left unchanged.
			if(m_rpt.Sections==null) return;
			m_rpt.Sections.CopyTo(array,index);
		}

		public object SyncRoot
		{
			get
			{
				return null;
			}
		}

		#endregion

		#region IEnumerable Members

		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_rpt.Sections.GetEnumerator();
		}

		#endregion

		#region IList Members

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public object this[int index]
		{
			get
			{
				return m_rpt.Sections[index];
			}
			set
			{
			}
		}

		
		
		public void RemoveAt(int index)
		{
			System.ComponentModel.Design.IComponentChangeService cs = ComponentChangeService;
			if(cs!=null)
			{
				cs.OnComponentChanging( m_rpt,propEvents);
			}

			m_rpt.Sections.RemoveAt(index);
			
			if(cs!=null)
			{
				cs.OnComponentChanged( m_rpt, propEvents, null, null );
			}
		}

		/// <summary>
		/// The IList versions cast with as, so a value that is not a Section reaches the report's
		/// list as null.
		/// </summary>
		void System.Collections.IList.Insert(int index, object value)
		{
			System.ComponentModel.Design.IComponentChangeService cs = ComponentChangeService;
			if(cs!=null)
			{
				cs.OnComponentChanging( m_rpt,propEvents);
			}

			m_rpt.Sections.Insert(index,value as DataDynamics.ActiveReports.Section);
			
			if(cs!=null)
			{
				cs.OnComponentChanged( m_rpt, propEvents, null, null );
			}
		}

		void System.Collections.IList.Remove(object value)
		{
			System.ComponentModel.Design.IComponentChangeService cs = ComponentChangeService;
			if(cs!=null)
			{
				cs.OnComponentChanging( m_rpt,propEvents);
			}

			m_rpt.Sections.Remove(value as DataDynamics.ActiveReports.Section);
			
			if(cs!=null)
			{
				cs.OnComponentChanged( m_rpt, propEvents, null, null );
			}
		}

		public bool Contains(object value)
		{
			return m_rpt.Sections.Contains(value as DataDynamics.ActiveReports.Section);
		}

		public void Clear()
		{
			System.ComponentModel.Design.IComponentChangeService cs = ComponentChangeService;
			if(cs!=null)
			{
				cs.OnComponentChanging( m_rpt,propEvents);
			}

			m_rpt.Sections.Clear();
			
			if(cs!=null)
			{
				cs.OnComponentChanged( m_rpt, propEvents, null, null );
			}
		}

		public int IndexOf(object value)
		{
			return m_rpt.Sections.IndexOf(value as DataDynamics.ActiveReports.Section);
		}

		/// <summary>
		/// Unlike the typed Add(Section), this always appends and does no placement by type.
		/// </summary>
		int System.Collections.IList.Add(object value)
		{
			System.ComponentModel.Design.IComponentChangeService cs = ComponentChangeService;
			if(cs!=null)
			{
				cs.OnComponentChanging( m_rpt,propEvents);
			}

			int i =  m_rpt.Sections.Add(value as DataDynamics.ActiveReports.Section);
			
			if(cs!=null)
			{
				cs.OnComponentChanged( m_rpt, propEvents, null, null );
			}

			return i;
		}

		public bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		#endregion
	}
}
