/*
 * Implements designer undo steps for a report: structural steps that delete, create, restore,
 * paste and move controls, and property steps that put back one earlier value. Each structural Do
 * makes its edit after m_undo.AddUndo(label, true), then registers the opposite action with
 * AddAction and closes with EndAction, so delete and remove, create and paste, and the two move
 * classes hand off to each other on every undo and redo. Sections, controls, fields and parameters
 * are found again by name inside Do, because the restore and paste steps rebuild controls from a
 * serialized copy. Property steps set the old value and register nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Text;

namespace DataDynamics.ActiveReports.Design
{
    #region Create/remove control class
    /// <summary>
    /// Removes from one section the controls named in the ControlInfo array, destroys them in the
    /// designer host, and leaves a ControlRemoveUndo that can bring them back.
    /// </summary>
    internal class ControlDeleteUndo : UndoManager.UndoAction
    {
        /// <summary>
        /// Captured section; Do swaps it for the report's current section of the same name, and
        /// that live section is what the reverse step receives. If no section of that name exists
        /// the captured object is kept.
        /// </summary>
        private Section m_section;
        /// <summary>
        /// Held as a shallow copy of the caller's array, so later changes to that array do not
        /// alter this step.
        /// </summary>
        private ARControl[] m_controls;
        private UndoManager m_undo;
        private System.ComponentModel.Design.IDesignerHost m_host;
        /// <summary>
        /// Parallel to the removal loop: entry i supplies the name searched for on pass i, so it
        /// must have at least as many entries as m_controls or the loop indexes past its end.
        /// </summary>
        private ControlInfo[] m_ControlsInfo;

        public ControlDeleteUndo(
            System.ComponentModel.Design.IDesignerHost host, 
            UndoManager undoManager, 
            Section section, 
            ARControl[] controls, 
            ControlInfo[] controlsInfo)
        {
            this.m_host = host;
            this.m_undo = undoManager;
            this.m_section = section;
            this.m_controls = controls.Clone() as ARControl[];
            this.m_ControlsInfo = controlsInfo;

            // Label shown for this step, read from the designer resources with the given text as
            // the fallback.
            this.m_description = Resources.DesignerSettings.GetString("UNDOCREATECONTROL", "Create controls ");
        }

        public override void Do()
        {
            // Work happens only when the root component is an ActiveReport3; otherwise nothing is
            // removed, no undo call is made and no reverse step is registered.
            ActiveReport3 report = this.m_host.RootComponent as ActiveReport3;
            if (report != null)
            {
                // Called before any change; the AddAction and EndAction calls at the end of this
                // block complete the sequence that records the reverse step.
                this.m_undo.AddUndo(Resources.DesignerSettings.GetString("UNDOREMOVECONTROL", "Remove Controls"), true);

				int count = report.Sections.Count;
				Section targetSection = null;

				// Matching by name makes the removal target the section currently held by the
				// report, even when the captured Section object has since been replaced by another
				// with the same name.
				for (int i = 0; i < count; i++)
				{
					if (report.Sections[i].Name == this.m_section.Name)
					{
						targetSection = report.Sections[i];
						this.m_section = targetSection;
						break;
					}
				}

                int controlCount = this.m_controls.Length;
                ARControl[] retvalue = new ARControl[controlCount];

                for (int i = 0; i < controlCount; i++)
                {
                    // If the section has already lost all its controls the loop stops; later
                    // entries are not processed and stay null in the reverse step.
                    int sectionControlCount = this.m_section.Controls.Count;
                    if (sectionControlCount == 0)
                    {
                        break;
                    }

                    // Linear scan by name. On a hit k is the index used by RemoveAt; on a miss
                    // control ends null and k equals the count, e.g. three controls and no match
                    // gives k = 3, so nothing is removed or destroyed for that entry.
                    int k = 0;
                    ARControl control = null;
                    for (; k < sectionControlCount; k++)
                    {
                        control = this.m_section.Controls[k];
                        if (control.Name == this.m_ControlsInfo[i].ControlName)
                        {
                            break;
                        }
                        control = null;
                    }

                    // The section's Controls descriptor lets the change service raise changing and
                    // changed notices around the removal, so the host sees the section as
                    // modified. The notices are raised even on a pass where no control was found.
                    PropertyDescriptor property = TypeDescriptor.GetProperties(this.m_section)["Controls"];
                    IComponentChangeService cs = this.m_host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                    if (cs != null && property != null)
                    {
                        cs.OnComponentChanging(this.m_section, property);
                    }

                    if (control != null)
                    {
                        // Uses the index found by the scan rather than searching the collection a
                        // second time.
                        this.m_section.Controls.RemoveAt(k);
                    }

                    if (cs != null && property != null)
                    {
                        cs.OnComponentChanged(this.m_section, property, null, null);
                    }

                    // Destroying through the host takes the control out of the design container;
                    // it runs after the changed notice, once the control is already out of
                    // Controls.
                    if (this.m_host != null && control != null)
                    {
                        this.m_host.DestroyComponent(control);
                    }

                    // Selection falls back to the report itself so no deleted control stays
                    // selected; this and the layout notice run on each pass, found or not.
                    System.ComponentModel.Design.ISelectionService selSvc =
                        this.m_host.GetService(typeof(System.ComponentModel.Design.ISelectionService)) as System.ComponentModel.Design.ISelectionService;
                    if (selSvc != null)
                    {
                        selSvc.SetSelectedComponents(
                            new object[] { this.m_host.RootComponent },
                            System.ComponentModel.Design.SelectionTypes.Primary);
                    }

                    IReportDesigner service = this.m_host.GetService(typeof(IReportDesigner)) as IReportDesigner;
                    if (service != null)
                    {
                        service.OnLayoutChanged(LayoutChangeType.ControlDelete);
                    }

                    // retvalue fills one slot per pass; the single reverse step is built after
                    // the loop from all the removed controls.
                    retvalue[i] = control;
                }

                // The reverse step gets the live section, the removed instances (null where a name
                // was missed) and the same ControlInfo array, so it can rebuild these controls and
                // later find them by the same names.
                ControlRemoveUndo undoaction = new ControlRemoveUndo(
                    this.m_host,
                    this.m_undo,
                    this.m_section,
                    retvalue,
                    this.m_ControlsInfo);
                this.m_undo.AddAction(undoaction);
                this.m_undo.EndAction();
            }
        }
    }


    /// <summary>
    /// Undoes the creation of components by destroying them through the designer host, then leaves
    /// a ControlPasteUndo holding the destroyed instances and their names so they can be recreated.
    /// </summary>
    internal class ControlCreateUndo : UndoManager.UndoAction
    {
        private System.ComponentModel.IComponent[] m_controls;
        /// <summary>
        /// Names used by Do to find components in the container; when built in the constructor they
        /// are parallel to m_controls, with a null entry for a component that had no site.
        /// </summary>
        private string[] m_controlNames;
        private UndoManager m_undo;
        private System.ComponentModel.Design.IDesignerHost m_host;

        /// <summary>
        /// Delegating form: passing null names makes the main constructor read each component's
        /// site name.
        /// </summary>
        public ControlCreateUndo(
            System.ComponentModel.Design.IDesignerHost host,
            UndoManager undoManager,
            System.ComponentModel.IComponent[] controls)
            : this(host, undoManager, controls, null)
        {
        }

        public ControlCreateUndo(
            System.ComponentModel.Design.IDesignerHost host,
            UndoManager undoManager,
            System.ComponentModel.IComponent[] controls,
            string[] controlNames)
        {
            this.m_host = host;
            this.m_undo = undoManager;
            // Shallow copy, so later changes to the caller's array do not alter this step.
            this.m_controls = controls.Clone() as System.ComponentModel.IComponent[];
            this.m_description = Resources.DesignerSettings.GetString("UNDOCREATECONTROL", "Create controls ");

            // Names are captured at construction because Do matches components by site name rather
            // than by reference.
            if (controlNames == null)
            {
                this.m_controlNames = new string[m_controls.Length];
                for (int i = 0; i < m_controls.Length; i++)
                {
                    if (this.m_controls[i].Site != null)
                    {
                        this.m_controlNames[i] = m_controls[i].Site.Name;
                    }
                }
            }
            else
            {
                this.m_controlNames = controlNames;
            }
        }

        public override void Do()
        {
            // Nothing is destroyed or recorded unless the root component is an ActiveReport3.
            ActiveReport3 report = this.m_host.RootComponent as ActiveReport3;
            if (report != null)
            {
                this.m_undo.AddUndo(Resources.DesignerSettings.GetString("UNDOREMOVECONTROL", "Remove Controls"), true);

                int controlCount = m_controls.Length;
                
                System.ComponentModel.IComponent[] removedControls = new System.ComponentModel.IComponent[controlCount];

                for (int index = 0; index < controlCount; index++)
                {
                    System.ComponentModel.IComponent control = this.m_controls[index];
                    // retvalue starts as the stored instance and is replaced only when the
                    // container holds a matching non-ARControl component; with no match the stored
                    // instance itself is destroyed.
                    System.ComponentModel.IComponent retvalue = control;

                    foreach (System.ComponentModel.IComponent c in this.m_host.Container.Components)
                    {
                    	bool found = false;
                        // The match is against any entry of m_controlNames, not just the one at
                        // this index: with names {A, B}, pass 0 takes whichever of A or B the
                        // container yields first. ARControl components never match here.
                        for (int i = 0; i < m_controlNames.Length; i++)
                        {
                            if (!(c is ARControl) && c.Site != null && c.Site.Name == m_controlNames[i])
                            {
                                retvalue = c;
                                found = true;
                                break;
                            }
                        }

                        // Ends the outer foreach on the first hit, so the first matching component
                        // in container order wins.
                        if (found)
                        {
                            break;
                        }
                    }

                    if (this.m_host != null && retvalue != null)
                    {
                        // DestroyComponent removes the component from the design container, which
                        // is why the paste step must rebuild it from a serialized copy rather than
                        // re-add it.
                        this.m_host.DestroyComponent(retvalue);
                    }

                    // Supply Selection Service
                    System.ComponentModel.Design.ISelectionService selSvc =
                        this.m_host.GetService(typeof(System.ComponentModel.Design.ISelectionService)) as System.ComponentModel.Design.ISelectionService;

                    if (selSvc != null)
                    {
                        selSvc.SetSelectedComponents(
                            new object[] { this.m_host.RootComponent },
                            System.ComponentModel.Design.SelectionTypes.Primary);
                    }

                    IReportDesigner service = this.m_host.GetService(typeof(IReportDesigner)) as IReportDesigner;
                    if (service != null)
                    {
                        service.OnLayoutChanged(LayoutChangeType.ControlDelete);
                    }

                    // The slot records what was actually destroyed, and that is what the paste
                    // step serializes and recreates.
                    removedControls[index] = retvalue;
                }

				// The names go with the destroyed instances into ControlPasteUndo, which passes
				// them to PasteControls when recreating the components.
				ControlPasteUndo undoaction = new ControlPasteUndo(
            		this.m_host,
            		this.m_undo,
            		removedControls,
            		this.m_controlNames);
            	this.m_undo.AddAction(undoaction);
            	this.m_undo.EndAction();
            }
        }
    }

    /// <summary>
    /// Puts removed controls back into their section by serializing the stored instances and
    /// pasting fresh copies, then leaves a ControlDeleteUndo that removes them again by name.
    /// </summary>
    internal class ControlRemoveUndo : UndoManager.UndoAction
    {
        private Section m_section;
        private ARControl[] m_controls;
        private UndoManager m_undo;
        private System.ComponentModel.Design.IDesignerHost m_host;
        private ControlInfo[] m_ControlsInfo;

        public ControlRemoveUndo(
            System.ComponentModel.Design.IDesignerHost host, 
            UndoManager undoManager, 
            Section section, 
            ARControl[] controls, 
            ControlInfo[] controlsInfo)
        {
            this.m_host = host;
            this.m_undo = undoManager;
            this.m_section = section;
            // Shallow copy; these instances are the serialization source in Do and are handed
            // unchanged to the reverse step.
            this.m_controls = controls.Clone() as ARControl[];
            this.m_ControlsInfo = controlsInfo;
            this.m_description = Resources.DesignerSettings.GetString("UNDOREMOVECONTROL", "Remove Controls");
        }

        public override void Do()
        {
            // The section is re-resolved by name only when the root is an ActiveReport3; otherwise
            // the captured section is used and, unlike the delete step, the rest of Do still runs.
            ActiveReport3 report = this.m_host.RootComponent as ActiveReport3;
            if (report != null)
            {
                foreach (Section s in report.Sections)
                {
                    if (s.Name == this.m_section.Name)
                    {
                        this.m_section = s;
                        break;
                    }
                }
            }

            this.m_undo.AddUndo(Resources.DesignerSettings.GetString("UNDOCREATECONTROL", "Create controls"), true);

            ControlSerializer factory = new ControlSerializer(this.m_host);

            // Round trip through a stream: CopyControls serializes the stored controls, and
            // PasteControls builds the controls that are actually added to the section.
            System.IO.Stream stream = factory.CopyControls(this.m_controls);

            ARControl[] retvalue = factory.PasteControls(stream, true);

			// The same changing and changed pattern as the delete step, here around AddRange so
			// one notice pair covers the whole batch.
			PropertyDescriptor property = TypeDescriptor.GetProperties(m_section)["Controls"];
            IComponentChangeService cs = this.m_host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (cs != null && property != null)
            {
                cs.OnComponentChanging(m_section, property);
            }

            m_section.Controls.AddRange(retvalue);

            if (cs != null && property != null)
            {
                cs.OnComponentChanged(m_section, property, null, null);
            }

            System.ComponentModel.Design.ISelectionService selSvc =
                this.m_host.GetService(typeof(System.ComponentModel.Design.ISelectionService)) as System.ComponentModel.Design.ISelectionService;
            if (selSvc != null)
            {
                // The restored copies become the selection, the counterpart of the delete step
                // selecting the report root.
                selSvc.SetSelectedComponents(retvalue, System.ComponentModel.Design.SelectionTypes.Primary);
            }

            IReportDesigner service = this.m_host.GetService(typeof(IReportDesigner)) as IReportDesigner;
            if (service != null)
            {
                // The layout notice uses ControlAdd here, where the delete step passes
                // ControlDelete.
                service.OnLayoutChanged(LayoutChangeType.ControlAdd);
            }

			// The reverse step receives the originally stored array, not retvalue; it finds what
			// to remove through the names in m_ControlsInfo, so the pasted copies are reached only
			// when they carry those names.
			ControlDeleteUndo undoaction = new ControlDeleteUndo(
            		this.m_host,
            		this.m_undo,
            		m_section,
            		this.m_controls,
            		this.m_ControlsInfo);
            	this.m_undo.AddAction(undoaction);
            	this.m_undo.EndAction();
        }
    }

    #endregion

    #region Create/Remove RePrint Control class

    /// <summary>
    /// Recreates components from a serialized copy of stored instances, giving PasteControls the
    /// recorded names, and leaves a ControlCreateUndo that destroys the recreated ones.
    /// </summary>
    internal class ControlPasteUndo : UndoManager.UndoAction
    {
        private System.ComponentModel.IComponent[] m_controls;
        private string[] m_controlNames;
        private UndoManager m_undo;
        private System.ComponentModel.Design.IDesignerHost m_host;

        /// <summary>
        /// Delegating form: passing null names makes the main constructor read each component's
        /// site name.
        /// </summary>
        public ControlPasteUndo(
            System.ComponentModel.Design.IDesignerHost host,
            UndoManager undoManager,
            System.ComponentModel.IComponent[] controls)
            : this(host, undoManager, controls, null)
        {
        }

        public ControlPasteUndo(
            System.ComponentModel.Design.IDesignerHost host,
            UndoManager undoManager,
            System.ComponentModel.IComponent[] controls,
            string[] controlNames)
        {
            this.m_host = host;
            this.m_undo = undoManager;
            // Shallow copy; replaced in Do by the recreated components when the paste returns
            // them.
            this.m_controls = controls.Clone() as System.ComponentModel.IComponent[];
            this.m_description = Resources.DesignerSettings.GetString("UNDOREMOVECONTROL", "Remove Controls");
            if (controlNames == null)
            {
                this.m_controlNames = new string[m_controls.Length];
                for (int i = 0; i < m_controls.Length; i++)
                {
                    if (this.m_controls[i].Site != null)
                    {
                        this.m_controlNames[i] = m_controls[i].Site.Name;
                    }
                }
            }
            else
            {
                this.m_controlNames = controlNames;
            }
        }

        public override void Do()
        {
            // SuppressRenameSync is a static flag on ReportComponentTray, so the setting is seen
            // by every tray while the paste runs; it is set back to false at the end of Do.
            ReportComponentTray.SuppressRenameSync = true;
            this.m_undo.AddUndo(Resources.DesignerSettings.GetString("UNDOCREATECONTROL", "Create controls"), true);

                ControlSerializer factory = new ControlSerializer(this.m_host);
                // Serializes the stored instances, which may be components already destroyed by
                // the create step; the stream is the only path back to live components.
                System.IO.Stream stream = factory.CopyControls(this.m_controls);

                // When PasteControls returns null the stored instances are kept, so the reverse
                // step targets the old objects; otherwise the recreated ones replace them and a
                // later redo serializes those.
                System.ComponentModel.IComponent[] retvalue = factory.PasteControls(stream, m_controlNames);
                if (retvalue != null)
                {
                    this.m_controls = retvalue;
                }
            
			// m_controlNames is passed on unchanged, so ControlCreateUndo searches the container
			// for the recreated components by the same names.
			ControlCreateUndo undoaction = new ControlCreateUndo(
            		this.m_host,
            		this.m_undo,
            		this.m_controls,
            		this.m_controlNames);
            	this.m_undo.AddAction(undoaction);
            	this.m_undo.EndAction();
            ReportComponentTray.SuppressRenameSync = false;
        }
    }
    #endregion

    #region Move Controls class
    /// <summary>
    /// Moves controls from the destination section back to the source section and restores their
    /// earlier locations, then leaves a ControlMoveRedo for the forward move. With no new section,
    /// controls are looked up in the old section and only their locations are set.
    /// </summary>
    internal class ControlMoveUndo : UndoManager.UndoAction
    {
        private Section m_oldSection;
        private Section m_newSection;
        private ARControl[] m_Controls;
        private UndoManager m_undo;
        private System.ComponentModel.Design.IDesignerHost m_host;
        /// <summary>
        /// Indexed in parallel with m_Controls and m_controlNames: entry i is where control i is
        /// placed on undo; m_newLocations is only passed on to the redo step.
        /// </summary>
        private System.Drawing.PointF[] m_oldLocations;
        private System.Drawing.PointF[] m_newLocations;
        private string m_oldSectionName = null;
        private string m_newSectionName = null;
        /// <summary>
        /// Control and section names are recorded so Do can find the current objects by name
        /// instead of by the captured references.
        /// </summary>
        private string[] m_controlNames = null;

        public ControlMoveUndo(System.ComponentModel.Design.IDesignerHost host, UndoManager undoManager, Section oldSection, Section newSection, ARControl[] controls, System.Drawing.PointF[] oldLocations, System.Drawing.PointF[] newLocations)
        {
            this.m_host = host;
            this.m_undo = undoManager;
            this.m_oldSection = oldSection;
            this.m_newSection = newSection;
            this.m_Controls = controls;
            this.m_oldLocations = oldLocations;
            this.m_newLocations = newLocations;
            // The constructor reads m_oldSection.Name and each control's Name, so an old section
            // and non-null controls are required; the new section may be null.
            m_controlNames = new string[m_Controls.Length];
            for (int i = 0; i < m_Controls.Length; i++)
            {
                m_controlNames[i] = m_Controls[i].Name;
            }
            m_oldSectionName = m_oldSection.Name;
            if (m_newSection != null)
            {
                m_newSectionName = m_newSection.Name;
            }
            this.m_description = Resources.DesignerSettings.GetString("UNDOMOVECONTROL", "UnMove controls ");
        }

        public override void Do()
        {
            try
            {
                if (this.m_oldSection == null)
                {
                    return;
                }
                // Any failure from here on, including a root that is not an ActiveReport3, ends in
                // the empty catch below with no redo step registered.
                this.m_undo.AddUndo(Resources.DesignerSettings.GetString("REDOMOVECONTROL", "Redo move controls "), true);
                ActiveReport3 report = m_host.RootComponent as ActiveReport3;
                // The Sections indexer takes a section name, giving the current section objects
                // for this report.
                Section oldSection = report.Sections[m_oldSectionName];
                Section newSection = null;
                if (m_newSectionName != null)
                {
                    newSection = report.Sections[m_newSectionName];
                }

                int itemCount = m_Controls.Length;
                ARControl[] retvalue = new ARControl[itemCount];

                for (int index = 0; index < itemCount; index++)
                {
                    ARControl control = m_Controls[index];
                    ARControl retcontrol = null;
                    string controlName = this.m_controlNames[index];
                    int controlCount = -1;

                    // The control is searched where the forward move left it: in the new section
                    // when one was recorded, otherwise in the old section.
                    if (newSection != null)
                    {
                    	controlCount = 0;
                        for (; controlCount < newSection.Controls.Count; controlCount++)
                        {
                            if (controlName == newSection.Controls[controlCount].Name)
                            {
                                retcontrol = newSection.Controls[controlCount];
                                break;
                            }
                        }
                    }
					else
					{
						controlCount = 0;
	                    for (; controlCount < oldSection.Controls.Count; controlCount++)
	                    {
	                        if (controlName == oldSection.Controls[controlCount].Name)
	                        {
	                            retcontrol = oldSection.Controls[controlCount];
	                            break;
	                        }
	                    }

					}

                    if (retcontrol != null && newSection != null)
                    {
                        // m_bDestroy is cleared only for the Remove call and set back right after,
                        // and the same instance is then added to the old section, so the control
                        // object moves between sections rather than being rebuilt.
                        newSection.Controls.m_bDestroy = false;
                        newSection.Controls.Remove(retcontrol);
                        newSection.Controls.m_bDestroy = true;
                        oldSection.Controls.Add(retcontrol);
                    }

                    // The descriptor is taken from the stored control but applied to the found
                    // instance; when the name was not found retcontrol is null and no location is
                    // set.
                    PropertyDescriptor propNewLocation = TypeDescriptor.GetProperties(control)["Location"];
                    if (propNewLocation != null && retcontrol != null)
                    {
                        // Position comes from m_oldLocations at the same index, e.g. a control
                        // moved from (1, 1) to (2, 3) goes back to (1, 1).
                        propNewLocation.SetValue(retcontrol, m_oldLocations[index]);
                    }
                    // A slot stays null when its control was not found; the redo constructor reads
                    // a Name from every slot.
                    retvalue[index] = retcontrol;
                }

                // The redo step gets the freshly resolved sections and found instances, with both
                // location arrays unchanged.
                ControlMoveRedo newAction = new ControlMoveRedo(m_host, m_undo, oldSection, newSection, retvalue, m_oldLocations, m_newLocations);
                m_undo.AddAction(newAction);
                IReportDesigner designer = this.m_host.GetService(typeof(IReportDesigner)) as IReportDesigner;
                if (designer != null)
                {
                    // The layout notice is sent before EndAction, so the designer refreshes while
                    // the step is still being recorded.
                    designer.OnLayoutChanged(LayoutChangeType.ControlAdd);
                }
                ((UndoManager)this.m_undo).EndAction();
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Mirror of ControlMoveUndo: finds each control in the old section, moves it to the new
    /// section when there is one, sets its location from m_newLocations, then registers a
    /// ControlMoveUndo.
    /// </summary>
    internal class ControlMoveRedo : UndoManager.UndoAction
    {
        private Section m_oldSection;
        private Section m_newSection;
        private ARControl[] m_controls;
        private UndoManager m_undo;
        private System.ComponentModel.Design.IDesignerHost m_host;
        private System.Drawing.PointF[] m_oldLocations;
        private System.Drawing.PointF[] m_newLocations;
        private string m_oldSectionName = null;
        private string m_newSectionName = null;
        /// <summary>
        /// Names are taken from the controls at construction, so the lookups in Do work on the
        /// current instances even when these references go stale.
        /// </summary>
        private string[] m_controlNames = null;

        public ControlMoveRedo(System.ComponentModel.Design.IDesignerHost host, UndoManager undoManager, Section oldSection, Section newSection, ARControl[] controls, System.Drawing.PointF[] oldLocations, System.Drawing.PointF[] newLocations)
        {
            this.m_host = host;
            this.m_undo = undoManager;
            this.m_oldSection = oldSection;
            this.m_newSection = newSection;
            this.m_controls = controls;
            this.m_oldLocations = oldLocations;
            this.m_newLocations = newLocations;
            m_controlNames = new string[m_controls.Length];
            for (int i = 0; i < m_controls.Length; i++)
            {
                m_controlNames[i] = m_controls[i].Name;
            }
            this.m_description = Resources.DesignerSettings.GetString("REDOMOVECONTROL", "Redo move controls ");

            m_oldSectionName = this.m_oldSection.Name;
            if (m_newSection != null)
            {
                m_newSectionName = m_newSection.Name;
            }
        }

        public override void Do()
        {
            try
            {
                this.m_undo.AddUndo(Resources.DesignerSettings.GetString("UNDOMOVECONTROL", "UnMove controls "), true);
                if (this.m_oldSection == null)
                {
                    return;
                }
                ActiveReport3 report = m_host.RootComponent as ActiveReport3;
                // Sections are resolved again by name, as in the undo step.
                Section oldSection = report.Sections[m_oldSectionName];
                Section newSection = null;
                if (m_newSectionName != null)
                {
                    newSection = report.Sections[m_newSectionName];
                }

                int itemCount = m_controls.Length;
                ARControl[] retvalue = new ARControl[itemCount];

                for (int index = 0; index < itemCount; index++)
                {
                    ARControl control = m_controls[index];
                    ARControl retcontrol = null;
                    string controlName = this.m_controlNames[index];
                    int controlCount = -1;

					controlCount = 0;
                    // The search is always in the old section, where the undo step put the control
                    // back.
                    for (; controlCount < oldSection.Controls.Count; controlCount++)
                    {
                        if (controlName == oldSection.Controls[controlCount].Name)
                        {
                            retcontrol = oldSection.Controls[controlCount];
                            break;
                        }
                    }


                    if (retcontrol != null && newSection != null)
                    {
                        // Same pattern as the undo step: the flag is cleared only around Remove,
                        // and the same instance is then added to the new section.
                        oldSection.Controls.m_bDestroy = false;
                        oldSection.Controls.Remove(retcontrol);
                        oldSection.Controls.m_bDestroy = true;
                        newSection.Controls.Add(retcontrol);
                    }

                    PropertyDescriptor propNewLocation = TypeDescriptor.GetProperties(control)["Location"];
                    if (propNewLocation != null && retcontrol != null)
                    {
                        // The forward position, (2, 3) in the earlier example.
                        propNewLocation.SetValue(retcontrol, m_newLocations[index]);
                    }
                    retvalue[index] = retcontrol;
                }

                // The new undo step is built from the stored sections and controls rather than
                // those resolved here; its constructor reads their names and its Do resolves
                // sections and controls again by those names.
                ControlMoveUndo newAction = new ControlMoveUndo(m_host, m_undo, m_oldSection, m_newSection, m_controls, m_oldLocations, m_newLocations);
                m_undo.AddAction(newAction);
                if (this.m_host != null)
                {
                    IReportDesigner designer = this.m_host.GetService(typeof(IReportDesigner)) as IReportDesigner;
                    if (designer != null)
                    {
                        designer.OnLayoutChanged(LayoutChangeType.ControlAdd);
                    }
                }
                // Closes the sequence opened by AddUndo at the top of this Do.
                m_undo.EndAction();
            }
            catch (Exception)
            {
            }
        }
    }
    #endregion

    #region Change section property class
    /// <summary>
    /// Restores one named property of a section to its old value, finding the section again by
    /// name; it registers no redo step.
    /// </summary>
    internal class SectionPropertyUndo : UndoManager.UndoAction
    {
        private UndoManager m_undo;
        private object m_oldVal;
        private object m_newVal;
        private Section m_section;
        private string m_sectionName;
        private string m_propertyName;
        private ActiveReport3 m_report;

        public SectionPropertyUndo(UndoManager undoManager, ActiveReport3 report, Section section, string propertyName, object oldVal, object newVal)
        {
            this.m_undo = undoManager;
            this.m_report = report;
            this.m_section = section;
            this.m_propertyName = propertyName;
            this.m_oldVal = oldVal;
            this.m_newVal = newVal;
            // The name is captured at construction because Do looks the section up by name, not
            // through m_section.
            this.m_sectionName = section.Name;
        }

        public override void Do()
        {
            try
            {
                // A null result from the name lookup ends the step with nothing set.
                Section section = this.m_report.Sections[m_sectionName];

                if (section == null)
                {
                    return;
                }

                // The type check guards against a different kind of section now using the same
                // name; in that case nothing is set.
                if (m_section.Type != section.Type)
                {
                    return;
                }

                // The property is looked up by name through TypeDescriptor, so any section
                // property can be restored; an unknown name gives null and nothing is set, and an
                // exception from SetValue is swallowed by the empty catch.
                PropertyDescriptor prop = TypeDescriptor.GetProperties(section)[this.m_propertyName];

                if (prop != null)
                {
                    prop.SetValue(section, this.m_oldVal);
                }
            }
            catch (Exception)
            {
            }
        }
    }
    #endregion

    #region Change control property class
    /// <summary>
    /// Restores one named property of a control to its old value, finding the control again by name
    /// across every section of the report.
    /// </summary>
    internal class ControlPropertyUndo : UndoManager.UndoAction
    {
        private UndoManager m_undo;
        private object m_oldVal;
        private object m_newVal;
        private string m_controlName;
        private string m_propertyName;
        private ActiveReport3 m_report;
        private ARControl m_control;

        public ControlPropertyUndo(UndoManager undoManager, ActiveReport3 report, ARControl control, string propertyName, object oldVal, object newVal)
        {
            this.m_undo = undoManager;
            this.m_report = report;
            this.m_propertyName = propertyName;
            this.m_oldVal = oldVal;
            this.m_newVal = newVal;
            this.m_control = control;
            // The name is captured now; Do searches by it instead of using m_control.
            this.m_controlName = this.m_control.Name;
        }

        public override void Do()
        {
            try
            {
                ARControl ctl = null;

                foreach (Section section in this.m_report.Sections)
                {
                    // break leaves only the inner loop, so the scan goes on through later sections
                    // and a same-named control there replaces an earlier match.
                    foreach (ARControl control in section.Controls)
                    {
                        // String.CompareTo is a culture-sensitive comparison; a result of 0 is
                        // taken as equal.
                        if (control.Name.CompareTo(this.m_controlName) == 0)
                        {
                            ctl = control;
                            break;
                        }
                    }
                }

                if (ctl == null)
                {
                    return;
                }
                // A property name the control does not expose gives null and nothing is set.
                PropertyDescriptor prop = TypeDescriptor.GetProperties(ctl)[this.m_propertyName];

                if (prop != null)
                {
                    prop.SetValue(ctl, m_oldVal);
                }
            }
            catch (Exception)
            {
            }
        }
    }
    #endregion

    #region Change border property class
    /// <summary>
    /// Restores one color property of a control's Border, chosen by member name, then refreshes the
    /// report designer view. It keeps a direct reference to the control rather than a name, and its
    /// getters expose the recorded control, member and both colors.
    /// </summary>
    internal class BorderColorUndo : UndoManager.UndoAction
    {
        private Color m_oldColor;
        private Color m_newColor;
        private string m_propertyName;
        private ARControl m_control;

        public BorderColorUndo(ARControl ctl, string member, Color oldVal, Color newVal)
        {
            this.m_propertyName = member;
            this.m_oldColor = oldVal;
            this.m_newColor = newVal;
            this.m_control = ctl;
        }

        internal ARControl Control
        {
            get
            {
                return this.m_control;
            }
        }

        internal string MemberName
        {
            get
            {
                return this.m_propertyName;
            }
        }

        internal Color OldColor
        {
            get
            {
                return this.m_oldColor;
            }
        }

        internal Color NewColor
        {
            get
            {
                return this.m_newColor;
            }
        }

        public override void Do()
        {
            try
            {
                // The member name is resolved on the Border object, not on the control itself.
                PropertyDescriptor prop = TypeDescriptor.GetProperties(this.m_control.Border)[this.m_propertyName];

                if (prop != null)
                {
                    prop.SetValue(this.m_control.Border, this.m_oldColor);
                }

                // The host is reached through the control's site; a control without a site throws
                // here after the color is already set, and the empty catch swallows it, leaving
                // the view unrefreshed.
                IDesignerHost host = this.m_control.Site.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as IDesignerHost;
                if (host != null)
                {
                    ReportDesigner reportDesigner = host.GetDesigner(host.RootComponent) as ReportDesigner;
                    if (reportDesigner != null)
                    {
                        // To refresh the designer.
                        reportDesigner.RefreshDesignerView();
                    }
                }
            }
            catch (Exception)
            {

            }
        }
    }

    /// <summary>
    /// Restores one BorderLineStyle property of a control's Border, chosen by member name, then
    /// refreshes the designer view; the same shape as BorderColorUndo with a style value in place
    /// of a color.
    /// </summary>
    internal class BorderStyleUndo : UndoManager.UndoAction
    {
        private BorderLineStyle m_oldValue;
        private BorderLineStyle m_newValue;
        private string m_propertyName;
        private ARControl m_control;

        public BorderStyleUndo(ARControl ctl, string member, BorderLineStyle oldVal, BorderLineStyle newVal)
        {
            this.m_propertyName = member;
            this.m_oldValue = oldVal;
            this.m_newValue = newVal;
            this.m_control = ctl;
        }

        internal ARControl Control
        {
            get
            {
                return this.m_control;
            }
        }

        internal string MemberName
        {
            get
            {
                return this.m_propertyName;
            }
        }

        internal BorderLineStyle OldStyle
        {
            get
            {
                return this.m_oldValue;
            }
        }

        internal BorderLineStyle NewStyle
        {
            get
            {
                return this.m_newValue;
            }
        }

        public override void Do()
        {
            try
            {
                // The member name is resolved on the Border object, so only Border properties of
                // type BorderLineStyle can take the stored value.
                PropertyDescriptor prop = TypeDescriptor.GetProperties(this.m_control.Border)[this.m_propertyName];

                if (prop != null)
                {
                    prop.SetValue(this.m_control.Border, this.m_oldValue);
                }

                // As in BorderColorUndo, a control without a site throws here after the style is
                // set, and the exception is swallowed.
                IDesignerHost host = this.m_control.Site.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as IDesignerHost;
                if (host != null)
                {
                    ReportDesigner reportDesigner = host.GetDesigner(host.RootComponent) as ReportDesigner;
                    if (reportDesigner != null)
                    {
                        // To refresh the designer.
                        reportDesigner.RefreshDesignerView();
                    }                    
                }
            }
            catch (Exception)
            {
                
            }
        }
    }
    #endregion

	#region Change control property class
    /// <summary>
    /// Restores one property on any designer component, found again by site name among the host
    /// container's components.
    /// </summary>
    internal class ComponentPropertyUndo : UndoManager.UndoAction
    {
        private UndoManager m_undo;
        private object m_oldVal;
        private object m_newVal;
        private MemberDescriptor m_property;
        private IDesignerHost m_host;
        /// <summary>
        /// Either the name passed in or, when that is null, the component's site name; it stays
        /// null when neither exists, in which case Do does nothing.
        /// </summary>
        private string m_controlName = null;

        public ComponentPropertyUndo(System.ComponentModel.Design.IDesignerHost host, UndoManager undoManager, IComponent control, MemberDescriptor property, object oldValue, object newValue, string controlName)
        {
            m_host = host;
            m_undo = undoManager;
            m_property = property;
            m_oldVal = oldValue;
            m_newVal = newValue;
            if (controlName == null && control.Site != null)
            {
                m_controlName = control.Site.Name;
            }
            else
            {
                m_controlName = controlName;
            }
            // The placeholder {0} is filled with the component name, e.g. the default text with
            // name Label1 gives Property "Label1" changed.
            this.m_description = string.Format(Resources.DesignerSettings.GetString("UNDOPROPERTYCHANGED", "Property \"{0}\" changed"), m_controlName);
        }

        public override void Do()
        {
            try
            {
                if (this.m_controlName == null)
                {
                    return;
                }
                IComponent control = null;
                // Index loop over the container's components; the first whose site name matches is
                // used.
                for (int index = 0; index < m_host.Container.Components.Count; index++)
                {
                    if (m_host.Container.Components[index].Site.Name == this.m_controlName)
                    {
                        control = m_host.Container.Components[index];
                        break;
                    }
                }
                // Only the member's Name is used, so the descriptor is looked up fresh on the
                // component found now rather than reused from construction.
                PropertyDescriptor prop = TypeDescriptor.GetProperties(control)[m_property.Name];

                if (prop != null)
                {
                    prop.SetValue(control, m_oldVal);
                }
            }
            catch (Exception)
            {
            }
        }
    }
    #endregion

    #region Change Field property class
    /// <summary>
    /// Restores one named property of a calculated field to its old value, finding the field again
    /// by name in the report's CalculatedFields.
    /// </summary>
    internal class FieldPropertyUndo : UndoManager.UndoAction
    {
        private UndoManager m_undo;
        private object m_oldVal;
        private object m_newVal;
        private DataDynamics.ActiveReports.Field m_field;
        private string m_fieldName;        
        private string m_propertyName;
        private ActiveReport3 m_report;

        public FieldPropertyUndo(UndoManager undoManager, ActiveReport3 report, DataDynamics.ActiveReports.Field field, string propertyName, object oldVal, object newVal)
        {
            this.m_undo = undoManager;
            this.m_report = report;
            this.m_propertyName = propertyName;
            this.m_oldVal = oldVal;
            this.m_newVal = newVal;
            this.m_field = field;
            // The field name is captured at construction and is the only identity Do uses.
            this.m_fieldName = this.m_field.Name;
        }

        public override void Do()
        {
            try
            {
                DataDynamics.ActiveReports.Field ctl = null;
                // The first field whose name compares equal is used; break ends the only loop.
                foreach (DataDynamics.ActiveReports.Field field in this.m_report.CalculatedFields)
                {
                    if (field.Name.CompareTo(this.m_fieldName) == 0)
                    {
                        ctl = field;
                        break;
                    }
                }
                if (ctl == null)
                {
                    return;
                }
                // An unknown property name gives null and nothing is set; an exception from
                // SetValue is swallowed.
                PropertyDescriptor prop = TypeDescriptor.GetProperties(ctl)[this.m_propertyName];

                if (prop != null)
                {
                    prop.SetValue(ctl, m_oldVal);
                }
            }
            catch (Exception)
            {
            }
        }
    }
    #endregion

    #region Change Parameter property class
    /// <summary>
    /// Restores one named property of a report parameter to its old value, finding the parameter
    /// again by its Key in the report's Parameters.
    /// </summary>
    internal class ParameterPropertyUndo : UndoManager.UndoAction
    {
        private UndoManager m_undo;
        private object m_oldVal;
        private object m_newVal;
        private DataDynamics.ActiveReports.Parameter m_parameter;
        private string m_parameterName;
        private string m_propertyName;
        private ActiveReport3 m_report;

        public ParameterPropertyUndo(UndoManager undoManager, ActiveReport3 report, DataDynamics.ActiveReports.Parameter parameter, string propertyName, object oldVal, object newVal)
        {
            this.m_undo = undoManager;
            this.m_report = report;
            this.m_propertyName = propertyName;
            this.m_oldVal = oldVal;
            this.m_newVal = newVal;
            this.m_parameter = parameter;
            // Key, captured at construction, is the identity Do searches by.
            this.m_parameterName = this.m_parameter.Key;
        }

        public override void Do()
        {
             
            try
            {
                DataDynamics.ActiveReports.Parameter ctl = null;
                // The first parameter whose Key compares equal is used; break ends the only loop.
                foreach (DataDynamics.ActiveReports.Parameter parameter in this.m_report.Parameters)
                {
                    if (parameter.Key.CompareTo(this.m_parameterName) == 0)
                    {
                        ctl = parameter;
                        break;
                    }
                }
                if (ctl == null)
                {
                    return;
                }
                // An unknown property name gives null and nothing is set; an exception from
                // SetValue is swallowed.
                PropertyDescriptor prop = TypeDescriptor.GetProperties(ctl)[this.m_propertyName];

                if (prop != null)
                {
                    prop.SetValue(ctl, m_oldVal);
                }
            }
            catch (Exception)
            {
            }
        }
    }
    #endregion
}
