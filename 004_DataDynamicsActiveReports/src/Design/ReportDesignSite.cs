/*
 * Connects an ActiveReport's object model to a visual design surface and keeps the two in step.
 * ReportDesignSite acts as the report's site and container. BindReport stores the report and
 * surface, creates a DesignerHost, adds each section to the surface, wraps each control in a
 * holder object recorded in m_htCtrlToSImpl, and subscribes to section, control-collection and
 * component-change events. Those handlers add, remove, reorder and resize surface objects when the
 * report changes. RectangleDesignObject and LineDesignObject are surface objects that keep bounds
 * or endpoints in design units, compute resize previews from grab handles, hit-test in device
 * pixels and paint blue outlines. BindReport has to run before the container members or handlers
 * are used, because they depend on the report, surface and designerHost it sets.
 */
namespace DataDynamics.ActiveReports.Design
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using System.ComponentModel.Design.Serialization;
	using System.Collections;
	using System.Drawing;
	using System.Reflection;

	/// <summary>
	///	 Site of a report in the designer. The Components property of this container
	///	 lists the report, its sections and the controls of each section.
	/// </summary>
	internal partial class ReportDesignSite: IContainer, System.IDisposable, ISite, IServiceProvider,IARControlSite 
	{
		#region Members
		/// <summary>
		/// Drops the references to the bound report, the design surface and the control-to-holder
		/// table, so this site no longer holds them.
		/// </summary>
		void System.IDisposable.Dispose()
		{
			m_report = null;
			m_designWindow = null;
			m_htCtrlToSImpl = null;
		}
		#endregion Members

		public ReportDesignSite()
		{
		}

		/// <summary>
		/// Report set by BindReport; it is also what ISite.Component returns.
		/// </summary>
		DataDynamics.ActiveReports.ActiveReport m_report = null;
		/// <summary>
		/// Surface set by BindReport; it is null until then.
		/// </summary>
		public ReportDesignSurface DesignWindow
		{
			get 
			{
				return m_designWindow;
			}
		}

		/// <summary>
		/// Modifier reads and writes by name go to the ReportCodeBuilder in modifiers, which must
		/// be assigned before these are called.
		/// </summary>
		short IARControlSite.GetModifier(string name)
		{
			return modifiers.GetClassModifiers(name);
		}

		void IARControlSite.SetModifier(string name, short val)
		{
			modifiers.SetClassModifiers(name, val);
		}

		System.Drawing.Rectangle IARControlSite.ToDevice(System.Drawing.RectangleF r)
		{
			return System.Drawing.Rectangle.Empty;
		}

		System.Drawing.RectangleF IARControlSite.ToDeviceF(System.Drawing.RectangleF r)
		{
			return System.Drawing.Rectangle.Empty;
		}
		System.Drawing.Size IARControlSite.ToDevice(System.Drawing.SizeF r)
		{
			return System.Drawing.Size.Empty;
		}
        System.Drawing.SizeF IARControlSite.ToDeviceF(System.Drawing.SizeF r)
		{
			return System.Drawing.Size.Empty;
		}

		//=============================================
		// DTAssemblyInfo
        internal event DtAssemblyInfoHandler RequestDTAssemblyInfo;

        /// <summary>
        /// Resolves an assembly for the control site in one of two ways. When the surface hides
        /// code items, it loads by short name and retries with the full name if that throws.
        /// Otherwise it asks the RequestDTAssemblyInfo subscriber and returns the part of the reply
        /// before the first ';'. It returns null when there is no subscriber or the reply is null
        /// or empty.
        /// </summary>
        object IARControlSite.LoadDTAssembly(string fullName, string name, string version, string key)
        {
            if(!m_designWindow.ShowCodeItems)
            {
                try
                {
                    return Assembly.Load(name);
                }
                catch(Exception)
                {
                    // An exception thrown by this second load is not caught here and reaches the
                    // caller.
                    return Assembly.Load(fullName);
                }
            }
            if(RequestDTAssemblyInfo == null)
                return null;
            string info = RequestDTAssemblyInfo(name, version, key);
            if(info == null || info.Length == 0)
                return null;
            // Example: a reply "a;b" yields "a"; a reply with no ';' is returned whole.
            return info.Split(';')[0];
        }

		//=============================================

		/// <summary>
		/// <para>getter : collection of all components in this container.</para>
		/// </summary>
		/// <value>
		/// <para>a System.ComponentModel.IComponentCollection that represents all the 
		/// components.</para>
		/// </value>
		ComponentCollection IContainer.Components
		{
			// Builds a new flat array on each call: the report first, then each section followed
			// by its controls. Example: two sections holding 3 and 0 controls give 1 + 2 + 3 = 6
			// entries: report, section 0, its three controls, section 1. Returns null while no
			// report is bound.
			get 
			{
				if(m_report == null || m_report.Sections == null) 
				{
					return null;
				}
				// The report itself and one slot per section are counted before the control counts
				// are added, so the array is sized exactly.
				int n = 1 + m_report.Sections.Count;
				for(int i = 0; i < m_report.Sections.Count; i++) 
				{
					n += m_report.Sections[i].Controls.Count;
				}
				IComponent[] comps = new IComponent[n];
				int j = 0;
				comps[j++] = m_report;
				for(int i = 0; i < m_report.Sections.Count; i++) 
				{
					comps[j++] = m_report.Sections[i];
					for(int k = 0; k < m_report.Sections[i].Controls.Count; k++) 
					{
						comps[j++] = m_report.Sections[i].Controls[k];
					}
				}
				return new ComponentCollection(comps);
			}
		}

		/// <summary>
		/// <para>Adds the specified component to the 
		/// <see cref="System.ComponentModel.IContainer"/>.</para>
		/// </summary>
		/// <param name="component"><para>The component to add.</para></param>
		void IContainer.Add(IComponent component)
		{
			// Nothing is stored here. The component is wrapped in adding/added notifications
			// around GetDesigner, which has the DesignerHost create or fetch its designer.
			designerHost.componentChangeService.RaiseComponentAdding(component);
			((IDesignerHost)designerHost).GetDesigner(component);
			designerHost.componentChangeService.RaiseComponentAdded(component);
		}

		/// <summary>
		/// <para>Adds the specified component to the 
		/// <see cref="System.ComponentModel.IContainer"/>.</para>
		/// </summary>
		/// <param name="component"><para>The component to add.</para></param>
		/// <param name="name"><para>The name of the component.</para></param>
		void IContainer.Add(IComponent component, string name)
		{
			// Same steps as the overload above; the name argument is not used.
			designerHost.componentChangeService.RaiseComponentAdding(component);
			((IDesignerHost)designerHost).GetDesigner(component);
			designerHost.componentChangeService.RaiseComponentAdded(component);
		}

		/// <summary>
		/// <para>Removes the specified component from the 
		/// <see cref="System.ComponentModel.IContainer"/>.</para>
		/// </summary>
		/// <param name="component"><para>The component to remove.</para></param>
		void IContainer.Remove(IComponent component)
		{
			// Only the removing and removed notifications are raised; callers remove the holder
			// table entry themselves.
			designerHost.componentChangeService.RaiseComponentRemoving(component);
			designerHost.componentChangeService.RaiseComponentRemoved(component);
		}

		/// <summary>
		/// Created in BindReport; it supplies the change services and answers every service request
		/// made to this site.
		/// </summary>
		internal DesignerHost designerHost;

		private DataDynamics.ActiveReports.Design.ReportDesignSurface m_designWindow = null;

		public ReportCodeBuilder modifiers = null;
		public bool loadAssemblyFromName = false;

		/// <summary>
		/// Rebuilds the whole surface for a report. It clears the surface sections, creates the
		/// DesignerHost, hooks component-change events and empties the holder table. Then it adds
		/// each section with its column settings and initializes its controls, lays out the
		/// sections and starts listening for section collection changes. HideDataSourceVerb is
		/// passed on to the host.
		/// </summary>
		public void BindReport(DataDynamics.ActiveReports.ActiveReport report, ReportDesignSurface desWin, bool HideDataSourceVerb)
		{
			m_report = report;
			m_designWindow = desWin;
			// The surface keeps its own reference to the report; the change handler later sets
			// IsDirty through it.
			m_designWindow.report = report;

			m_designWindow.ClearSections();

			int n = m_report.Sections.Count;

			designerHost = new DesignerHost(m_report, this);
			designerHost.hideDataSourceVerb = HideDataSourceVerb;
			designerHost.componentChangeService.ComponentChanged +=
				new ComponentChangedEventHandler(m_desHost_ComponentChanged);

			// When code items are hidden, the handler also listens to arComponentChangeService.
			// Both sources feed the same handler, whose m_bInferChildEvt flag stops nested calls.
			if(!desWin.ShowCodeItems)
			{
				designerHost.arComponentChangeService.ComponentChanged += 
					new ComponentChangedEventHandler(m_desHost_ComponentChanged);
			}
			// Repopulate the htCtrlToSImpl hash table.
			m_htCtrlToSImpl.Clear();

			for(int i = 0; i < n; i ++)
			{
				DataDynamics.ActiveReports.Section section = report.Sections[i];
				// Only Detail sections carry a column count and spacing; any other section is
				// added as one column with zero spacing.
				if(section.Type == DataDynamics.ActiveReports.SectionType.Detail)
				{
					Detail detail = (Detail) section;
					desWin.AddSection(i, section.Name, section.Type==SectionType.Detail, 
						section.Height, section.BackColor, 
						detail.ColumnCount, detail.ColumnSpacing, section);
				}
				else
				{
					desWin.AddSection(i, section.Name, section.Type==SectionType.Detail, 
						section.Height, section.BackColor, 
						1, 0, section);
				}
				// Index i matches the surface section just added at the same index, which
				// InitSection fills with control holders.
				InitSection(section, i);
			}

			desWin.SelChanged += new ReportDesignSurface.SelectionChangedHandler(OnSelChanged);

			desWin.LayoutSections();

			// From here on, additions, removals and reordering of sections are reconciled by
			// OnSectionsChanged.
			m_report.Sections.Changed += new EventHandler(OnSectionsChanged);

			// Add the document itself to the hostingContainer. 
			((IDesignerHost)designerHost).GetDesigner(report);
		}

		/// <summary>
		/// Prepares one section for design. It listens to the section's control collection, gives
		/// the section the surface's site and registers it with the container. For each control it
		/// creates a holder, records it in m_htCtrlToSImpl keyed by the control, sites and
		/// registers the control, and hands the holder to the surface section at sectionIndex.
		/// Finally it requests the section's designer.
		/// </summary>
		private void InitSection(DataDynamics.ActiveReports.Section section, int sectionIndex)
		{
			section.Controls.Changed += new EventHandler(m_desHost_ControlCollectionChanged);

			// Init the site interface of the section.
			((IComponent)section).Site = this.m_designWindow.Site;
			((IContainer)this).Add(section, section.Name);

			int count = section.Controls.Count;
			for(int i=0; i < count; i++)
			{
				DataDynamics.ActiveReports.ARControl ctrl = section.Controls[i];
				// Create a watered down dummy control to use in the visual designer.
				IControlHolder simpImpl;
				// Line and PageBreak get their own wrapper types; every other control type gets
				// the general ControlWrapper.
				if(ctrl is Line)
					simpImpl = new LineWrapper(ctrl);
				else if(ctrl is PageBreak)
					simpImpl = new PageBreakWrapper(ctrl);
				else
					simpImpl = new ControlWrapper(ctrl);
				// Add this dummy control to our control hash table so we can keep it around
				// and modify it if the dataSource SectionsController object changes.
				m_htCtrlToSImpl.Add(section.Controls[i], simpImpl);

				// Use the DesignerHost.DesignContainer.Add to add a reference to the object
				// so the PropertyBrowser can edit it in the visual editor.
				IComponent comp = (IComponent)section.Controls[i];
				
				// Here the control is sited before it is added to the container; the
				// collection-change handler adds first and sites afterwards.
				comp.Site = m_designWindow.Site;
				((IContainer)this).Add(comp, section.Controls[i].Name);

				// Add the control to the design window.
				m_designWindow.ResetSectionObject(sectionIndex, (IDesignObject)simpImpl);
			}
			((IDesignerHost)designerHost).GetDesigner(section);
		}

		/// <summary>
		/// While true, both collection-change handlers return at once without touching the surface.
		/// </summary>
		internal bool suppressEvents = false;

		/// <summary>
		/// This method is called whenever the collection of child controls
		/// in a section changes.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_desHost_ControlCollectionChanged(object sender, EventArgs e)
		{
			// Reconciles one section's surface objects with its control collection in three
			// passes. First it removes holders whose control is gone, then it creates holders for
			// controls not yet in m_htCtrlToSImpl. Last, when the old and new counts match, it
			// reorders surface objects to follow the collection order. Delete and add layout
			// events are raised at the end, delete first.
			bool bControlsAdded = false;
			bool bControlsDeleted = false;

			if(suppressEvents)
				return;

			// The section is found by comparing the sender with each section's Controls
			// collection; a sender matching none ends the call.
			int sectionCount = m_report.Sections.Count;
			int sectionIndex = 0;
			for(; sectionIndex < sectionCount; sectionIndex ++)
			{
				if(sender.Equals(m_report.Sections[sectionIndex].Controls))
				{
					break;
				}
			}
			if(sectionIndex == sectionCount) // No section
				return;

			ControlCollection newCtrlCollection = m_report.Sections[sectionIndex].Controls;

			IDesignObject[] oldCtrlCollection = m_designWindow.GetSectionObjects(sectionIndex);

			if(oldCtrlCollection != null)
			{
				for(int i = 0; i < oldCtrlCollection.Length; i ++)
				{
					ARControl arCtrl = ((IControlHolder)oldCtrlCollection[i]).ControlRef;

					// A holder whose control no longer appears in the collection counts as a
					// deletion. It leaves the container and the table, and the surface refreshes
					// that object.
					if(!newCtrlCollection.Contains(arCtrl))
					{
						// This control has been removed.
						bControlsDeleted = true;
						
						//Remove it from the apropriate hashtsble.
						((IContainer)this).Remove((IComponent) arCtrl);
						m_htCtrlToSImpl.Remove(((IControlHolder)oldCtrlCollection[i]).ControlRef);

						m_designWindow.RefreshSectionObject(sectionIndex, oldCtrlCollection[i]);
					}
				}
			}			

			// Check to see if we already have a dummy implementation of this control
			// then no need to create a new one.
			for(int i = 0; i < newCtrlCollection.Count; i ++)
			{
				// The table records which controls already have holders, so only controls without
				// an entry get a new wrapper.
				if(!m_htCtrlToSImpl.Contains(newCtrlCollection[i]))
				{
					bControlsAdded = true;
					// Create a watered down dummy surfaceControl to use in the visual designer.
					IControlHolder simpImpl;
					if(newCtrlCollection[i] is Line)
						simpImpl = new LineWrapper(newCtrlCollection[i]);
					else if(newCtrlCollection[i] is PageBreak)
						simpImpl = new PageBreakWrapper(newCtrlCollection[i]);
					else
						simpImpl = new ControlWrapper(newCtrlCollection[i]);
					// Add this dummy control to our control hash table so we can keep it around
					// and modify it if the dataSource SectionsController object changes.
					m_htCtrlToSImpl.Add(newCtrlCollection[i], simpImpl);

					// Use the DesignerHost.DesignContainer.Add to add a reference to the object
					// so the PropertyBrowser can edit it in the visual editor.

					IComponent comp = (IComponent)newCtrlCollection[i];
					((IContainer)this).Add(comp, newCtrlCollection[i].Name);

					comp.Site = m_designWindow.Site;

					// Add the control to the design window.
					m_designWindow.ResetSectionObject(sectionIndex, (IDesignObject)simpImpl);
				}
			}

			// Now see if the order of the controls changed...Only if counts are the same.
			if(oldCtrlCollection != null && newCtrlCollection.Count == oldCtrlCollection.Length)
			{
				// Finds the first position where old and new order differ; reaching the end means
				// the order is unchanged and nothing is reordered.
				int i=0;
				for (; i < oldCtrlCollection.Length; i++)
				{
					ARControl arCtrl = ((IControlHolder)oldCtrlCollection[i]).ControlRef;
					if(newCtrlCollection[i] != arCtrl)
						break;
				}
				if(i != oldCtrlCollection.Length)
				{
					// newIndexSeq[i] is the new index of the control that sat at old position i.
					// Example: old order A,B,C and new order C,A,B give {1,2,0}.
					int[] newIndexSeq = new int[oldCtrlCollection.Length];

					for(i=0;i<oldCtrlCollection.Length;i++)
					{
						ARControl arCtrl = ((IControlHolder)oldCtrlCollection[i]).ControlRef;
						newIndexSeq[i] = newCtrlCollection.IndexOf(arCtrl);
					}
					m_designWindow.ReorderSectionControls(sectionIndex, newIndexSeq);
				}	
			}
			if(bControlsDeleted)
				m_designWindow.RaiseLayoutChanged(LayoutChangeType.ControlDelete);

			if(bControlsAdded)
			{
				m_designWindow.RaiseLayoutChanged(LayoutChangeType.ControlAdd);
			}
		}

		/// <summary>
		/// Reconciles the surface's section list with the report's Sections in two passes. First,
		/// each surface section whose cookie is not among the report's sections is removed, along
		/// with the table entries for its holders. Second, report sections are walked in order with
		/// pos as the target slot. A section already at pos is left alone, one found elsewhere is
		/// swapped into pos, and one not found is added at pos and initialized. Layout, layout
		/// events and a full repaint follow.
		/// </summary>
		internal void OnSectionsChanged(object sender, EventArgs e)
		{
			if(suppressEvents)
				return;

			int n;
			bool bSectionsDeleted = false;
			bool bSectionsAdded = false;
			int pos = 0;
			for (int i = 0; i < m_designWindow.GetSectionCount(); i ++)
			{
				object bandObj = m_designWindow.GetSectionCookie(i);
				// Check if the corresponding section is removed.
				for (n = 0; n < m_report.Sections.Count; n ++)
				{
					if( m_report.Sections[n] == bandObj)
						break;
				}
				// n reaching Count means this surface section's cookie matched no report section.
				if( n == m_report.Sections.Count)
				{
					// This section does not exit any more so lets blow it out of the 
					// designWindow.BandsCollection also.
					bSectionsDeleted = true;
					IDesignObject[] ctrls = m_designWindow.GetSectionObjects(i);
					if(ctrls != null)
						for (int j = 0; j < ctrls.Length; j ++)
						{
							m_htCtrlToSImpl.Remove(((IControlHolder)ctrls[j]).ControlRef);
						}
					m_designWindow.RemoveSection(i);
					// RemoveSection shifts later surface sections down by one, so i steps back to
					// avoid skipping the next one.
					i--;
				}
			}
			for( int i = 0; i < m_report.Sections.Count; i ++)
			{
				Section section;
				section = m_report.Sections[i];
				// pos rises once per report section, so it equals i here; a pos beyond the surface
				// count also leads into the search.
				if( pos >= m_designWindow.GetSectionCount() || m_designWindow.GetSectionCookie(pos) != section)
				{
					int j = 0;
					for (j = 0; j < m_designWindow.GetSectionCount(); j ++)
					{
						if( m_designWindow.GetSectionCookie(j) == section)
							break;
					}
					// Example: report order A,C,B against surface A,B,C. At pos 1, C is found at
					// index 2 and swapped into slot 1, giving A,C,B. At pos 2, B already matches.
					if( j == m_designWindow.GetSectionCount())
					{
						bSectionsAdded = true;
						if(section.Type == SectionType.Detail)
						{
							Detail detail = (Detail) section;
							// Insert it at this position.
							m_designWindow.AddSection(pos, section.Name,
								section.Type==SectionType.Detail,
								section.Height, section.BackColor, 
								detail.ColumnCount, detail.ColumnSpacing, section);
						}
						else
						{
							// Insert it at this position.
							m_designWindow.AddSection(pos, section.Name, 
								section.Type==SectionType.Detail,
								section.Height, section.BackColor, 
								1, 0, section);
						}
						InitSection(section, pos);
					}
					else
					{
						// Earlier slots already hold earlier report sections, so j is past pos and
						// the swap brings the found section forward.
						m_designWindow.SwapSections(j, pos);
					}
				}
				pos++;
			}
			m_designWindow.LayoutSections();
			if(bSectionsDeleted)
				m_designWindow.RaiseLayoutChanged(LayoutChangeType.SectionDelete);
			if(bSectionsAdded)
				m_designWindow.RaiseLayoutChanged(LayoutChangeType.SectionAdd);

			m_designWindow.Invalidate(true);
		}

		/// <summary>
		/// Set while the component-changed handler runs, so changes raised from inside it do not
		/// re-enter it.
		/// </summary>
		bool m_bInferChildEvt = false;

		/// <summary>
		/// This method is called when the properties of any of the child controls in a 
		/// section change.
		/// Note that if the name of a section is changed then we need to invoke 
		/// our designWindow to update the treeview and property browser also.
		/// </summary>
		/// <param name="sender">The surface componenet that originated the event, may be
		/// a section too
		/// </param>
		/// <param name="e"></param>
		private void m_desHost_ComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			// Forwards each change to the surface, then reacts by component kind. A report
			// PrintWidth change updates the rulers. Section Height, BackColor, Name, ColumnCount
			// and ColumnSpacing changes update the matching surface section. Control changes
			// resync holder bounds or line endpoints. An exception inside the try ends handling of
			// that event, and the flag is still cleared afterwards.
			if(m_bInferChildEvt)
				return;
			m_bInferChildEvt = true;

			try
			{
				m_designWindow.RaiseComponentChanged(e);
				
				if(e.Component is DataDynamics.ActiveReports.ActiveReport)
				{
					if(e.Member != null && e.Member.Name == "PrintWidth")
					{
						m_designWindow.UpdateRulers();
						DesignWindow.RaiseLayoutChanged(LayoutChangeType.ReportSize);
					}
				}
				else if(e.Component is DataDynamics.ActiveReports.Section)
				{
					DataDynamics.ActiveReports.Section band = 
						(DataDynamics.ActiveReports.Section) e.Component;
					// The section's index in the report doubles as its surface index;
					// OnSectionsChanged keeps the two orders matched.
					int n = this.m_report.Sections.IndexOf(band);

					switch (e.Member.Name)
					{
						case "PrintWidth":
						{
							m_designWindow.UpdateRulers();
							DesignWindow.RaiseLayoutChanged(LayoutChangeType.ReportSize);
							break;
						}
						case "Height":
						{
							m_designWindow.ApplySectionHeight( n, band.Height );
							break;
						}
						case "BackColor":
						{
							m_designWindow.SetSectionBackColor( n, band.BackColor );
							break;
						}
						case "Name":
						{
							// RenameSection runs through the surface's Invoke, on the surface
							// control's thread, before the code builder is told that names
							// changed.
							m_designWindow.Invoke(new ReportDesignSurface.SectionIndexHandler(m_designWindow.RenameSection), new object[]{ n});
							modifiers.OnObjectModifierChanged();
							break;
						}
						case "ColumnCount":
						{
							DataDynamics.ActiveReports.Detail detail = band as DataDynamics.ActiveReports.Detail;

							if(detail == null)
								break;
							m_designWindow.SetSectionColumnCount( n, detail.ColumnCount );
							break;
						}
						case "ColumnSpacing":
						{
							DataDynamics.ActiveReports.Detail detail = band as DataDynamics.ActiveReports.Detail;
							if(detail != null)
								m_designWindow.SetSectionColumnSpacing( n, detail.ColumnSpacing );
							break;
						}
					}
				}
				else if(e.Component is ARControl) 
				{
					// Individual control, not controlcollection.
					DataDynamics.ActiveReports.ARControl ctrl = 
						(DataDynamics.ActiveReports.ARControl) e.Component;

					if (e.Member != null)
					{
						switch (e.Member.Name)
						{
							case "Name":
							{
								modifiers.OnObjectModifierChanged();
								break;
							}
							case "Location":
							{
								if(m_htCtrlToSImpl.Contains(ctrl))
								{
									// Line holders track endpoints rather than a rectangle, so
									// lines are synced in the X1..Y2 block below instead.
									if(!(ctrl is Line)) // Lines are handled in the Point property sets
									{
										IDesignObject simp = 
											(IDesignObject) m_htCtrlToSImpl[ctrl];
										RectangleF bounds = simp.GetBounds();
										// The holder is updated only when it differs from the
										// control; invalidating before and after SetBounds
										// repaints both the old and the new area.
										if(bounds.Left != ctrl.Left ||
											bounds.Top != ctrl.Top)
										{
											simp.GetSurface().InvalidateObject(simp);
											simp.SetBounds( ctrl.GetBounds());
											simp.GetSurface().InvalidateObject(simp);
										}
									}
								}
								// The report is marked dirty and ControlMove is raised even when
								// the holder already matched or the control has no holder.
								DesignWindow.report.IsDirty = true;
								DesignWindow.RaiseLayoutChanged(LayoutChangeType.ControlMove);
								break;
							}
							case "Size":
							{
								if(m_htCtrlToSImpl.Contains(ctrl))
								{
									if(!(ctrl is Line)) // Lines are handled in the Point property sets
									{
										IDesignObject simp = 
											(IDesignObject) m_htCtrlToSImpl[ctrl];
										RectangleF bounds = simp.GetBounds();
										// Same pattern as Location, comparing width and height
										// instead of position.
										if(bounds.Width != ctrl.Width ||
											bounds.Height != ctrl.Height)
										{
											simp.GetSurface().InvalidateObject(simp);
											simp.SetBounds( ctrl.GetBounds());
											simp.GetSurface().InvalidateObject(simp);
										}
									}
								}
								DesignWindow.report.IsDirty = true;
								DesignWindow.RaiseLayoutChanged(LayoutChangeType.ControlSize);
								break;
							}
						}
					}
					// For lines, a change to any endpoint, Size or Location copies all four
					// endpoints from the Line into its holder. The holder is cast to
					// LineDesignObject, so a Line's holder must derive from it.
					if(ctrl is Line)
					{
						String sProp = null;
						if (e.Member != null)
						{
							sProp = e.Member.Name;
							if(sProp == "X1" || 
								sProp == "X2" ||
								sProp == "Y1" ||
								sProp == "Y2" ||
								sProp == "Size" ||
								sProp == "Location")
							{
								if(m_htCtrlToSImpl.Contains(ctrl))
								{
									LineDesignObject si = (LineDesignObject) m_htCtrlToSImpl[ctrl];
									Line kLine = (Line)ctrl;
									if(si.X1 != kLine.X1 || si.Y1 != kLine.Y1 ||
										si.X2 != kLine.X2 || si.Y2 != kLine.Y2)
									{
										si.GetSurface().InvalidateObject(si);
										si.X1 = kLine.X1;
										si.Y1 = kLine.Y1;
										si.X2 = kLine.X2;
										si.Y2 = kLine.Y2;
										si.GetSurface().InvalidateObject(si);
									}
								}
								DesignWindow.report.IsDirty = true;
								DesignWindow.RaiseLayoutChanged(LayoutChangeType.ControlMove);
							}
						}
					}
					if(e.Member != null) 
					{
						// Changes to Font, Alignment or ClassName invalidate the surface's
						// selection state; other control members need no more work here.
						if(e.Member.Name == "Font" || 
							e.Member.Name == "Alignment" ||
							e.Member.Name == "ClassName") 
						{
							DesignWindow.InvalidateSelectionState();
						}
					}
				}
			}
			catch(Exception )
			{
			}
			m_bInferChildEvt = false;
		}


		/// <summary>
		/// As a site, this object reports the report as its component, itself as container, design
		/// mode as always on, and the fixed name "ActiveReport"; setting the name does nothing.
		/// </summary>
		IComponent System.ComponentModel.ISite.Component
		{
			get { return m_report; }
		}

		IContainer ISite.Container
		{
			get { return this; }
		}

		bool ISite.DesignMode
		{
			get { return true; }
		}

		string ISite.Name
		{
			get { return "ActiveReport"; }
			set {}
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			// Every service request is passed to the DesignerHost created in BindReport.
			return ((IServiceProvider)designerHost).GetService(serviceType);
		}

		//======================================
		private void OnSelChanged(object sender, ReportDesignSurface.SelectionChangedArgs e) 
		{
		}

		/// <summary>
		/// Hashtable for the control to the simpleControl mapping.
		/// </summary>
		Hashtable m_htCtrlToSImpl = new Hashtable();

		/// <summary>
		/// Implemented by the wrappers stored as values in m_htCtrlToSImpl. ControlRef leads from a
		/// surface object back to its report control, which the reconciling handlers rely on.
		/// </summary>
		public interface IControlHolder
		{
			ARControl ControlRef
			{
				get;
				set;
			}
		}

		/// <summary>
		/// Handler shape for RequestDTAssemblyInfo: it receives name, version and key and returns a
		/// string whose first ';'-separated part LoadDTAssembly hands back.
		/// </summary>
		internal delegate string DtAssemblyInfoHandler(string name, string version, string key);
	}

    /// <summary>
    /// Surface object described by one rectangle in design units. GetBounds with a handle computes
    /// a resize preview without changing the rectangle, and the hit test reports one of eight grab
    /// handles when the object is selected.
    /// </summary>
    internal class RectangleDesignObject: IDesignObject
    {
        #region Members

        internal IDesignCanvas surface;
        private bool m_primarySelection = false;
        /// <summary>
        /// Location, Size, Move and SetBounds all read or replace this one rectangle.
        /// </summary>
        public RectangleF bounds;
        private object m_peer;
        #endregion Members




        //==================================== 
        public bool IsSelected
        {
            get
            {
                return m_primarySelection;
            }
            set
            {
                m_primarySelection = value;
            }
        }


        public void SetSurface(IDesignCanvas surface) 
        {
            this.surface = surface;
        }

        public IDesignCanvas GetSurface() 
        {
            return surface;
        }

      
        void IDesignObject.PaintSelectionRect(Graphics g, 
            System.Drawing.Point offsetP, 
            DesignSurface surface, bool primarySel) 
        {
            // Uses the surface passed in rather than the stored one: the rectangle is converted to
            // device pixels, shifted by offsetP and drawn with selection handles.
            RectangleF bounds = ((IDesignObject)this).GetBounds();
            Rectangle otherRect = surface.ToDevice(bounds);
            otherRect.Offset(offsetP);
            DesignSurface.DrawSelectionHandles(g, otherRect, primarySel, surface.BackColor);
        }

        public virtual PointF Location
        {
            get
            {
                return bounds.Location;
            }
            set 
            {           
                bounds.Location = value;
            }
        }

        
        public virtual SizeF Size
        {
            get
            {
                return bounds.Size;
            }
            set 
            {
                bounds.Size = value;
            }
        }

        public virtual void Move(float deltax, float deltay) 
        {
            bounds.Offset(deltax, deltay);
        }

        #region Interaction with the editor, the parent section of the control
        RectangleF IDesignObject.GetBounds() 
        {
            return bounds;
        }

        public virtual void SetBounds(RectangleF rect) 
        {
            bounds = rect;
        }

        /// <summary>
        /// Returns the rectangle that dragging the handle with this tag by offset would produce;
        /// the stored bounds stay as they are. Tags 1-3 are the top row from left to right, 4 and 5
        /// are middle left and right, and 6-8 are the bottom row. Offsets are clamped so a moved
        /// edge stops at the opposite edge, so width and height never turn negative. An unknown tag
        /// returns the bounds unchanged.
        /// </summary>
        RectangleF IDesignObject.GetBounds(GrabHandle handle, PointF offset) 
        {
            RectangleF rect = bounds;

            switch ((int)handle.tag)
            {
                case 1: // TOP LEFT MARKER
                    // Example: width 10 and a top-left drag of X 15. The offset is clamped to 10,
                    // so X moves right by 10 and the width becomes 0.
                    if (offset.X > rect.Width)
                        offset.X = rect.Width;
                    if (offset.Y > rect.Height)
                        offset.Y = rect.Height;
                    rect.X += offset.X;
                    rect.Y += offset.Y;
                    rect.Width -= offset.X;
                    rect.Height -= offset.Y;
                    break;
                case 2: // TOP MIDDLE MARKER
                    if (offset.Y > rect.Height)
                        offset.Y = rect.Height;
                    rect.Y += offset.Y;
                    rect.Height -= offset.Y;
                    break;
                case 3: // TOP RIGHT MARKER
                    // A right edge is clamped on negative offsets instead: width 10 dragged by -15
                    // is held at -10, leaving width 0.
                    if (offset.X < -rect.Width)
                        offset.X = -rect.Width;
                    if (offset.Y > rect.Height)
                        offset.Y = rect.Height;
                    rect.Width += offset.X;
                    rect.Y += offset.Y;
                    rect.Height -= offset.Y;
                    break;
                case 4: // MIDDLE LEFT MARKER
                    if (offset.X > rect.Width)
                        offset.X = rect.Width;
                    rect.X += offset.X;
                    rect.Width -= offset.X;
                    break;
                case 5: // MIDDLE RIGHT MARKER
                    if (offset.X < -rect.Width)
                        offset.X = -rect.Width;
                    rect.Width += offset.X;
                    break;
                case 6: // BOTTOM LEFT MARKER
                    if (offset.X > rect.Width)
                        offset.X = rect.Width;
                    if (offset.Y < -rect.Height)
                        offset.Y = -rect.Height;
                    rect.X += offset.X;
                    rect.Width -= offset.X;
                    rect.Height += offset.Y;
                    break;
                case 7: // BOTTOM MIDDLE MARKER
                    if (offset.Y < -rect.Height)
                        offset.Y = -rect.Height;
                    rect.Height += offset.Y;
                    break;
                case 8: // BOTTOM RIGHT MARKER
                    if (offset.X < -rect.Width)
                        offset.X = -rect.Width;
                    if (offset.Y < -rect.Height)
                        offset.Y = -rect.Height;
                    rect.Width += offset.X;
                    rect.Height += offset.Y;
                    break;
            }

            return rect;
        }

        bool IDesignObject.SimpleHitTest(PointF p, ref GrabHandle grabHandle)
        {

			// Unselected objects are hit only inside their bounds. Selected objects test an area
			// grown by 7 device pixels per side, converted with ToDesignX on both axes. A point
			// inside the bounds in device space is a hit without a handle. Otherwise eight 7x7
			// squares just outside the edges are checked, and the last one that matches sets
			// grabHandle.
			if(IsSelected)
			{
				// we return one of 8 resizing handles if the object is selected
				RectangleF simpleHitTestRect = bounds;
				simpleHitTestRect.Inflate(surface.ToDesignX(7), surface.ToDesignX(7));

				if (simpleHitTestRect.Contains(p)) 
				{
					Point dp = surface.ToDevice(p);
					Rectangle r = surface.ToDevice(bounds);
					if(r.Contains(dp))
					{
						return true;
					}

					Rectangle rectF = r;

					// top left
					rectF.X -= 7;
					// Each later square is placed by changing only X or Y, keeping the other
					// coordinate from the test before, so the order of these tests matters.
					rectF.Y -= 7;
					rectF.Width = 7;
					rectF.Height = 7;
					if(rectF.Contains(dp)) 
						grabHandle = new GrabHandle(Cursors.SizeNWSE, 1);

					// bottom left
					rectF.Y = r.Bottom;
					if(rectF.Contains(dp)) 
						grabHandle = new GrabHandle(Cursors.SizeNESW, 6);

					// middle left
					rectF.Y = (r.Top + r.Bottom)/2 - 3;
					if(rectF.Contains(dp)) 
						grabHandle = new GrabHandle(Cursors.SizeWE, 4);

					// middle right
					rectF.X = r.Right;
					if(rectF.Contains(dp)) 
						grabHandle = new GrabHandle(Cursors.SizeWE, 5);

					// bottom right
					rectF.Y = r.Bottom;
					if(rectF.Contains(dp)) 
						grabHandle = new GrabHandle(Cursors.SizeNWSE, 8);

					// top right
					rectF.Y = r.Top - 7;
					if(rectF.Contains(dp)) 
						grabHandle = new GrabHandle(Cursors.SizeNESW, 3);

					// middle top
					rectF.X = (r.Left + r.Right)/2 - 3;
					if(rectF.Contains(dp))
						grabHandle = new GrabHandle(Cursors.SizeNS, 2);

					// middle bottom
					rectF.Y = r.Bottom;
					if(rectF.Contains(dp)) grabHandle = new GrabHandle(Cursors.SizeNS, 7);

					// Any point in the grown area counts as a hit even if no square matched, and
					// grabHandle then stays as passed in.
					return true;
				}
				return false;
			}
			return bounds.Contains(p);
        }

        SelectionStyle[] IDesignObject.GetTrackHandles() 
        {
            // This object supplies no track handles and no children.
            return null;
        }

        ArrayList IDesignObject.GetChildren() 
        {
            return null;
        }

 
        public object Tag
        {
            get 
            {
                return m_peer;
            }
            set 
            {
                m_peer = value;
            }
        }

        #endregion
      

        void IDesignObject.PaintContent(DataDynamics.ActiveReports.InternalC.GraphicsCache cache, Point offsetP) 
        {
            // Outline drawn in blue in device coordinates, shifted by offsetP, using the stored
            // surface.
            Rectangle bRect = surface.ToDevice(bounds);
            bRect.Offset(offsetP);
            cache.Graphics.DrawRectangle(Pens.Blue, bRect);
        }

     
    }
    /// <summary>
    /// Surface object for a line between (x1,y1) and (x2,y2) in design units. Its bounds are the
    /// normalized rectangle, grown by line weight for LineWrapper instances. Location, Size and
    /// SetBounds keep the line's direction, and the hit test measures distance to the line in
    /// device pixels.
    /// </summary>
    internal class LineDesignObject : IDesignObject 
    {
        #region Members

        internal IDesignCanvas surface;
        private bool m_primarySelection = false;
		private object m_peer;

		/// <summary>
		/// Starting endpoints, used until values are copied in from a Line.
		/// </summary>
		private float x1 = 1, y1 = 1, x2 = 2, y2 = 2;
		// snapping tolerance
		public float hitTolerance = 0.013888889f;
        #endregion Members

        // default constructor
        public LineDesignObject()
        {
        }
       
        //==================================== 
        public bool IsSelected
        {
			get
			{
				return m_primarySelection;
			}
			set
			{
				m_primarySelection =value;
			}
		}


		
        public void SetSurface(IDesignCanvas surface) 
        {
            this.surface = surface;
        }

		public IDesignCanvas GetSurface() 
		{
			return surface;
		}

		public float X1
		{
			get	{	return x1;	}
			set	{	x1 = value;	}
		}

		public float X2
		{
			get	{	return x2;	}
			set	{	x2 = value;	}
		}

		public float Y1
		{
			get	{	return y1;	}
			set	{	y1 = value;	}
		}

		public float Y2
		{
			get	{	return y2;	}
			set	{	y2 = value;	}
		}

        public PointF Location
		{
			get 
			{
				// Location is the top-left corner of the normalized rectangle.
				return new PointF(x1 < x2 ? x1 : x2, 
					y1 < y2 ? y1 : y2);
			}
			set 
			{
				((IDesignObject)this).SetBounds(new RectangleF(value.X, value.Y, 
					Math.Abs(x2 - x1), Math.Abs(y2 - y1)));
			}
		}

		public virtual void Move(float deltax, float deltay) 
		{
			// Both endpoints shift by the same delta, so length and direction stay the same.
			x1 += deltax;
			y1 += deltay;
			x2 += deltax;
			y2 += deltay;
		}

        public SizeF Size
		{
			get 
			{
				return new SizeF(Math.Abs(x1 - x2), Math.Abs(y1 - y2));
			}
			// The endpoint with the smaller coordinate stays fixed and the other moves. Example:
			// x1 5, x2 2 and width 4 give x1 = 2 + 4 = 6.
			set 
			{
				if (x1 < x2)
					x2 = x1 + value.Width;
				else
					x1 = x2 + value.Width;
				if (y1 < y2)
					y2 = y1 + value.Height;
				else
					y1 = y2 + value.Height;
			}
		}
		#region Interaction with the editor, the parent section of the control
		RectangleF IDesignObject.GetBounds() 
		{
			return LinePeerRect(x1, y1, x2, y2);
		}

		public RectangleF GetNormalizedBounds()
		{
			return LineRect(x1, y1, x2, y2);
		}

		private RectangleF LineRect(float x1, float y1, float x2, float y2)
		{
			RectangleF rect = new RectangleF();
			// Equal coordinates fall to the else branch and give a zero width or height.
			if (x1 < x2)
			{ 
				rect.X = x1; rect.Width = x2 - x1; 
			}
			else
			{
				rect.X = x2; rect.Width = x1 - x2; 
			}
			if (y1 < y2)
			{ 
				rect.Y = y1; rect.Height = y2 - y1; 
			}
			else
			{
				rect.Y = y2; rect.Height = y1 - y2; 
			}
			return rect;
		}

		/// <summary>
		/// For LineWrapper instances the rectangle is inflated on each side by LineWeight / 144.
		/// Example: weight 3 adds about 0.0208 per side.
		/// </summary>
		private RectangleF LinePeerRect(float x1, float y1, float x2, float y2)
		{
			// get Line rect
			RectangleF rect = LineRect(x1, y1, x2, y2);
			ReportDesignSite.LineWrapper lineWrapper = this as ReportDesignSite.LineWrapper;
			if (lineWrapper != null)
			{
				// get the pen's weight
				float w = ((global::DataDynamics.ActiveReports.Line)((ReportDesignSite.IControlHolder)lineWrapper).ControlRef).LineWeight / 144f;
				// Inflate the rect
				rect.Inflate(w, w);
			}
			return rect;
		}

		/// <summary>
		/// Whichever endpoint was left (or top) moves to the rectangle's left (or top) edge, and
		/// the other goes to the far edge. Example: x1 8, x2 2 with Left 0 and Width 6 give x2 = 0
		/// and x1 = 6.
		/// </summary>
		public virtual void SetBounds(RectangleF rect) 
		{
			if (x1 < x2)
			{
				x1 = rect.Left;
				x2 = x1 + rect.Width;
			}
			else
			{
				x2 = rect.Left;
				x1 = x2 + rect.Width;
			}
			if (y1 < y2)
			{
				y1 = rect.Top;
				y2 = y1 + rect.Height;
			}
			else
			{
				y2 = rect.Top;
				y1 = y2 + rect.Height;
			}
		}

		RectangleF IDesignObject.GetBounds(GrabHandle handle, PointF offset) 
		{
			// Preview for endpoint drags: tag 1 moves p1 and tag 2 moves p2 by offset, using
			// locals so the fields are untouched. Other tags return an empty rectangle.
			switch ((int)handle.tag)
			{
				case 1: // p1 HANDLE
					float x1 = this.x1;
					float y1 = this.y1;
					x1 += offset.X;
					y1 += offset.Y;
					return LinePeerRect(x1, y1, this.x2, this.y2);
				case 2: // p2 HANDLE
					float x2 = this.x2;
					float y2 = this.y2;
					x2 += offset.X;
					y2 += offset.Y;
					return LinePeerRect(this.x1, this.y1, x2, y2);
			}

			return new RectangleF();
		}

		bool IDesignObject.SimpleHitTest(System.Drawing.PointF p, ref GrabHandle grabHandle)
		{
			// ensure the point is within the maximum bounds of the whole line
			RectangleF rect =  LinePeerRect(x1, y1, x2, y2);
			rect.Inflate(hitTolerance, hitTolerance);
			if (!rect.Contains(p))
				return false;

			// use the determinant a= (x1-x2)(y2-y1)-(x2-x3)(y3-y2)
			// to find the area of the triangle between the 
			// adjusted start & end points & point = p
			int lx1, ly1, lx2, ly2, lpx, lpy;
			lx1 = surface.ToDeviceX(x1);
			ly1 = surface.ToDeviceX(y1);
			lx2 = surface.ToDeviceX(x2);
			ly2 = surface.ToDeviceX(y2);
			lpx = surface.ToDeviceX(p.X);
			lpy = surface.ToDeviceY(p.Y);
			long l1, l2;
			// l1 is the determinant for the triangle of both endpoints and the point, squared.
			// Dividing it by the squared segment length gives the squared perpendicular distance
			// in device pixels, truncated by integer division. Example: line (0,0)-(10,0) and
			// point (5,2) give 20² / 100 = 4.
			l1 = lx1*ly2 + lx2*lpy + lpx*ly1 - lx2*ly1 - lpx*ly2 - lx1*lpy;
			l1 = l1*l1;
			l2 = (lx2 - lx1)*(lx2 - lx1) + (ly2 - ly1)*(ly2 - ly1);
			// Endpoints on the same device pixel are never a hit, and this check also keeps the
			// division from dividing by zero.
			if (l2 == 0)
				return false;
			l2 = l1/l2;

			// A hit needs a squared distance under the larger of 9 (3 pixels) and half of
			// hitTolerance squared; with the default tolerance, 9 is the larger.
			if (Math.Abs(l2) >= Math.Max(3f*3f, hitTolerance*hitTolerance/2f))
				return false;

			// For a selected line, a 7x7 square centred on each endpoint sets grabHandle to tag 1
			// or 2; p2 is tested last, so it wins where the squares overlap.
			if(IsSelected)
			{
				// The following grabHandle tests are used only if this line is selected.
				Point mousePoint = surface.ToDevice(p);
				Point p1P = surface.ToDevice(new PointF(x1, y1));
				Point p2P = surface.ToDevice(new PointF(x2, y2));
				// p1 handle
				Rectangle grabRect = new Rectangle( p1P.X - 3, p1P.Y - 3, 7, 7);
				if(grabRect.Contains(mousePoint))
					grabHandle = new GrabHandle(Cursors.Cross , 1);

				// p2 handle
				grabRect  = new Rectangle( p2P.X - 3, p2P.Y - 3, 7, 7);
				if(grabRect.Contains(mousePoint))
					grabHandle = new GrabHandle(Cursors.Cross , 2);
			}
			return true;
		}

        ArrayList IDesignObject.GetChildren() 
		{
			return null;
		}

		SelectionStyle[] IDesignObject.GetTrackHandles()
		{
			return null;
		}
 
		public object Tag
		{
			get 
			{
				return m_peer;
			}
			set 
			{
				m_peer = value;
			}
		}

		#endregion
		void IDesignObject.PaintContent(DataDynamics.ActiveReports.InternalC.GraphicsCache cache, Point offsetP) 
		{
			// Endpoints are converted to device pixels and shifted by offsetP before the line is
			// drawn in blue.
			int newX1 = surface.ToDeviceX(x1) + offsetP.X;
			int newY1 = surface.ToDeviceX(y1) + offsetP.Y;
			int newX2 = surface.ToDeviceX(x2) + offsetP.X;
			int newY2 = surface.ToDeviceX(y2) + offsetP.Y;
			cache.Graphics.DrawLine(Pens.Blue, newX1, newY1, newX2, newY2);
		}

		void IDesignObject.PaintSelectionRect(Graphics g, 
			System.Drawing.Point offsetP, 
			DesignSurface surface, bool bPrimarySel) 
		{
			Rectangle rectF;
			// A 7x7 handle is centred on each endpoint. The primary selection uses
			// DesignSurface.DrawHandle, and other selected lines use ControlPaint.DrawGrabHandle.
			rectF = new Rectangle(surface.ToDeviceX(X1) - 3, 
				surface.ToDeviceY(Y1) - 3, 
				7, 
				7);
			if (bPrimarySel)
				DesignSurface.DrawHandle(g, rectF);
			else
				ControlPaint.DrawGrabHandle(g, rectF, true, true);

			rectF = new Rectangle(surface.ToDeviceX(X2) - 3, 
				surface.ToDeviceY(Y2) - 3, 
				7, 
				7);
			if (bPrimarySel)
				DesignSurface.DrawHandle(g, rectF);
			else
				ControlPaint.DrawGrabHandle(g, rectF, true, true);
		}
	}
}
