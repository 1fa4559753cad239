/*
 * Hosts one report section on the design surface. It paints the section's controls at the current
 * zoom, turns mouse drags into marquee selections or new controls, and accepts drops of existing
 * controls, field-list keys and toolbox items. It also routes keys, clicks and context menus to
 * the designer services. Service references kept in fields are shared by most handlers, and
 * m_arrayReportControls mirrors the section's Controls through the ControlAdded and ControlRemoved
 * handlers. Mouse up finishes a drag whose points, capture state and pending item are held in
 * fields; drag-and-drop keeps its session in fields that DragEnter sets and DragOver, DragDrop and
 * DragLeave read. Most handlers also pass the event on to the end-user designer service when one
 * is present.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DataDynamics.ActiveReports.InternalC;
using System.Globalization;

namespace DataDynamics.ActiveReports.Design
{
    #region Section Design Control
    /// <summary>
    /// Design surface for a single report section.
    /// </summary>
	[ToolboxItem(false)]
    public partial class SectionDesignControl : Control, IARControlSite
    {
        #region Variables
        
        /// <summary>
        /// Prefix that marks a parameter key among dropped field keys; OnDragDrop strips its six
        /// characters when building the control name.
        /// </summary>
        const string cPrefix = "param:";
        /// <summary>
        /// Dots and spaces in a dropped key are replaced by the underscore below when building a
        /// control name, e.g. 'Order Date' becomes 'txtOrder_Date1'.
        /// </summary>
        const string cDot = ".";
        const string cUnderscore = "_";
        const int cContextMenu = 0x007B;				// WM_CONTEXTMENU
        private Point m_pointStart;                     //pointer to track off selection
        private bool m_boolCapture;                     //indicates capture state to mouse up
        /// <summary>
        /// Zoom factor. Paint scales by it, and mouse, drop and marquee coordinates are divided or
        /// multiplied by it; 1 means no scaling.
        /// </summary>
        private float m_Zoom;
        /// <summary>
        /// Provides the design surface specific interfaces
        /// </summary>
        private System.ComponentModel.Design.IDesignerHost m_designerHost;
        /// <summary>
        /// Provides the toolbox specific interfaces
        /// </summary>
        private System.Drawing.Design.IToolboxService m_toolboxService;
        /// <summary>
        /// Provides the component change specific interfaces
        /// </summary>
        private System.ComponentModel.Design.IComponentChangeService m_componentChangeService;
        /// <summary>
        /// Provides the selection specific interfaces 
        /// </summary>
        private System.ComponentModel.Design.ISelectionService m_selectionService;
        /// <summary>
        /// Provides the menu command specific interfaces 
        /// </summary>
        private System.ComponentModel.Design.IMenuCommandService m_menuCommandService;
        /// <summary>
        /// The end-user designer service
        /// </summary>
        private IReportDesigner m_EUDService;
        /// <summary>
        /// Provides the inheritance information of the components
        /// </summary>
        private System.ComponentModel.Design.InheritanceService m_inheritedService;
        /// <summary>
        /// The controls to display
        /// </summary>
        private ArrayList m_arrayReportControls;
        /// <summary>
        /// Used to capture the hit test points.
        /// </summary>
        private ZoomStep m_htpHitTestPoints;
        /// <summary>
        /// Used to capture and maintain the width and height for the destination control
        /// </summary>
        private DataDynamics.ActiveReports.Design.ObjectSizing m_ossObjectSizing;
        /// <summary>
        /// The drag hilite
        /// </summary>
        private SelectionDragSession m_dbeDragFeedback;
        /// <summary>
        /// The drag session taken from the dragged data
        /// </summary>
        private SelectionDragSession m_dbeDataFieldFeedback;
        /// <summary>
        /// controls were dropped from treeview
        /// </summary>
        private ArrayList m_arrayListDroppedFields;
        /// <summary>
        /// The toolbox item being dragged onto the section
        /// </summary>
        private System.Drawing.Design.ToolboxItem m_tbiDtbnToolboxItem;
        /// <summary>
        /// The feedback drawn while a toolbox item is dragged
        /// </summary>
        private RectangleDragFeedback m_tifToolboxFeedback;
        /// <summary>
        /// Enabled in OnDragEnter and disabled in OnDragLeave and OnDragDrop, so it runs only while
        /// something is dragged over the section.
        /// </summary>
        private System.Windows.Forms.Timer m_timer;
        /// <summary>
        /// Main designer view. It receives the control that opened a context menu, format-state
        /// refreshes and non-visual toolbox drops for the component tray, and it supplies the flag
        /// checked before undo and redo keys.
        /// </summary>
        private ReportDesigner m_rdoViewsView;
        /// <summary>
        /// Start and current end of a mouse drag in client pixels; OnMouseUp draws between them one
        /// last time and then resets both to m_pointStart.
        /// </summary>
        private System.Drawing.Point m_pointSourceDragLocation;
        private System.Drawing.Point m_pointDestDragLocation;

        /// <summary>
        /// Item to create when the next captured drag ends. It is either this ToolboxItem or
        /// m_itemObject, which is a type name string or an object whose runtime type is used.
        /// </summary>
        private System.Drawing.Design.ToolboxItem m_toolboxItem;
        private object m_itemObject;
        /// <summary>
        /// Set back to Rectangle.Empty after every mouse up and when a component starts changing.
        /// </summary>
        private System.Drawing.Rectangle m_rectDragBounds;
        private DataDynamics.ActiveReports.Section m_section;
        /// <summary>
        /// Control that mouse up makes the primary selection on a plain click or a Shift release.
        /// </summary>
        private DataDynamics.ActiveReports.ARControl m_selectedControl;
        private IPackageService m_packageService;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Last reversible frame in screen coordinates; OnMouseUp reads it back to get the marquee
        /// or the new control's rectangle.
        /// </summary>
        private System.Drawing.Rectangle m_rectLastBounds;
        /// <summary>
        /// Ends of the last reversible line in screen coordinates, used when a Line control is
        /// created.
        /// </summary>
        private System.Drawing.Point m_pointLineStart;
        private System.Drawing.Point m_pointLineEnd;
        private static System.Drawing.SizeF s_cachedSize;
        private static System.Drawing.Brush s_cachedBrush;
        private static float s_cachedScale;
        private static MeasurementUnits s_measurementUnits;

        #endregion Variables

        #region Routed Events

        internal ObjectSizing ObjectSizing
        {
            get { return m_ossObjectSizing; }
        }
        internal ZoomStep HitTestPoints
        {
            get { return m_htpHitTestPoints; }
        }
        
        /// <summary>
        /// Looked up from the designer host on first read and cached. It stays null while the host
        /// is null or offers no such service, so every caller checks for null.
        /// </summary>
        private IReportDesigner EUDService
        {
            get
            {
                if (m_EUDService == null && m_designerHost != null)
                {
                    m_EUDService = m_designerHost.GetService(typeof(IReportDesigner)) as IReportDesigner;
                }
                return m_EUDService;
            }
        }
        /// <summary>
        /// Same lazy, cached lookup as EUDService, for the inheritance service.
        /// </summary>
        private System.ComponentModel.Design.InheritanceService InheritanceService
        {
            get
            {
                if (m_inheritedService == null && m_designerHost != null)
                {
                    m_inheritedService = m_designerHost.GetService(typeof(System.ComponentModel.Design.InheritanceService)) as System.ComponentModel.Design.InheritanceService;
                }
                return m_inheritedService;
            }
        }
        #endregion Routed Events

		#region Cleanup
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps a second Dispose from unhooking services already set to
            // null. Removing the handlers stops the services from calling into this control once
            // it is gone.
            if (disposing && !this.IsDisposed)
            {
                #region Dispose
                if (components != null)
                {
                    components.Dispose();
                }
                if (m_timer != null)
                {
                    m_timer.Dispose();
                    m_timer = null;
                }
                m_componentChangeService.ComponentAdded -= new ComponentEventHandler(Changer_ComponentAdded);
                m_componentChangeService.ComponentRemoved -= new ComponentEventHandler(Changer_ComponentRemoved);
                m_componentChangeService.ComponentRename -= new ComponentRenameEventHandler(Changer_ComponentRename);
                m_componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(Changer_ComponentChanged);
                m_componentChangeService = null;

                this.m_section.ControlAdded -= new ARControlEventHandler(Section_ControlAdded);
                this.m_section.ControlRemoved -= new ARControlEventHandler(Section_ControlRemoved);

				m_selectionService.SelectionChanged -= new EventHandler(selSvc_SelectionChanged);
				m_selectionService = null;

				m_arrayReportControls.Clear();
				m_arrayReportControls = null;
                #endregion Dispose

            }

            base.Dispose(disposing);
        }

        #endregion Cleanup

        #region Allow Components on Controls

        /// <summary>
        /// Only creates the container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }


        #endregion Constructor

        #region Load and Save
        /// <summary>
        /// Accepts messages before passing them to main Windows procedures.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // Designer shortcuts get the first chance; returning true keeps the key from reaching
            // base command processing.
            if (ProcessKeyPreview(keyData))
            {
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// This method is normally called in response to a WM_SETCURSOR message. 
        /// </summary>
        protected virtual bool OnSetCursor()
        {
            // The toolbox service sets the cursor while a tool is chosen; otherwise the default
            // cursor is used. Returns true only when the toolbox service set it.
            bool sc = false;
            if (m_toolboxService == null)
            {
                Cursor.Current = Cursors.Default;
                return sc;
            }
            if (!m_toolboxService.SetCursor())
            {
                Cursor.Current = Cursors.Default;

            }
            else
            {
                sc = true;
            }
            return sc;
        }
       
        #endregion Load and Save
        
        #region Zoom
        /// <summary>
        /// Stores the factor and pushes it to the designer of every tracked control, so designer
        /// hit tests and adornments use the same zoom as painting. Controls without a
        /// ReportControlDesigner are skipped.
        /// </summary>
        internal float Zoom
        {
            set
            {
                m_Zoom = value;
                foreach (System.ComponentModel.IComponent comp in this.m_arrayReportControls)
                {
                    ReportControlDesigner entity = m_designerHost.GetDesigner(comp) as ReportControlDesigner;
                    if (entity != null)
                        entity.Zoom = m_Zoom;
                }
            }
        }

        /// <summary>
        /// The hosting DesignSurface, or null when the parent is another kind of control.
        /// </summary>
        internal DesignSurface DesignSurface
        {
            get
            {
                return Parent as DesignSurface;
            }
        }

        #endregion

        internal DataDynamics.ActiveReports.Section Section
        {
            get
            {
                return m_section;
            }
        }

        /// <summary>
        /// Tests the point against each control's designer, from the last control in the collection
        /// (painted last) to the first. Any result other than bottom_left and selected is returned
        /// at once. A selected result is remembered only for the first control yielding it and is
        /// returned when nothing else hits. With no hit, bottom_left comes back and control stays
        /// null.
        /// </summary>
        internal ZoomStep HitTest(int x, int y, out DataDynamics.ActiveReports.ARControl control)
        {
            control = null;
            DataDynamics.ActiveReports.ARControl ctrl;
            int count = m_section.Controls.Count;
            ZoomStep firstHit = ZoomStep.bottom_left, tmp = ZoomStep.bottom_left;
            for (int i = count - 1; i > -1; i--)
            {
                ctrl = m_section.Controls[i];
                if (ctrl != null)
                {
                    ReportControlDesigner entity = m_designerHost.GetDesigner(ctrl) as ReportControlDesigner;
                    if (entity != null)
                    {
                        tmp = entity.GetHitTest(x, y, m_Zoom);
                        if (tmp != ZoomStep.bottom_left)
                        {
                            if (tmp != ZoomStep.selected)
                            {
                                control = ctrl;
                                return tmp;
                            }
                            else
                            {
                                if (firstHit != ZoomStep.selected)
                                {
                                    control = ctrl;
                                    firstHit = tmp;
                                }
                            }
                        }
                    }
                }
            }

            return firstHit;
        }

        /// <summary>
        /// Raises the KeyDown event.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Uses the cached field, not the lazy EUDService property, so key and validating
            // events are forwarded only after the service has been looked up by some other path.
            if (m_EUDService != null)
            {
                m_EUDService.OnCallKeyDown(this, e);
            }
        }
        /// <summary>
        /// Raises the KeyPress event.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (m_EUDService != null)
            {
                m_EUDService.OnCallKeyPress(this, e);
            }
        }

        /// <summary>
        /// Raises the KeyUp event.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (m_EUDService != null)
            {
                m_EUDService.OnCallKeyUp(this, e);
            }
        }
        /// <summary>
        /// Raises the Validating event.
        /// </summary>
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            base.OnValidating(e);
            if (m_EUDService != null)
            {
                m_EUDService.OnCallValidating(this, e);
            }
        }

        /// <summary>
        /// Raises the MouseUp event.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (EUDService != null)
            {
                EUDService.OnCallMouseUp(this, e);
            }
            //get ready to capture the mouseup
            if (this.Capture)
            {
                // Releasing with Shift held makes m_selectedControl the primary selection before
                // the drag is handled.
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift && m_selectedControl != null)
                {
                    m_selectionService.SetSelectedComponents(new object[] { m_selectedControl }, SelectionTypes.Primary);
                }

                // No movement from m_pointStart means no marquee and no new control.
                if (m_pointDestDragLocation != m_pointStart)
                {
                    //convert for mouse hover calculations

                    Rectangle rect = RectangleToClient(m_rectLastBounds);
                    // The frame and line ends were saved in screen coordinates; they are brought
                    // back to client pixels here, still zoomed.
                    Point startPoint = PointToClient(m_pointLineStart);
                    Point endPoint = PointToClient(m_pointLineEnd);

                    // With no pending item the drag was a selection marquee. Drawing the
                    // reversible frame again restores the pixels under it, then every control
                    // whose zoomed bounds touch the rectangle replaces the selection.
                    if (m_toolboxItem == null && m_itemObject == null)
                    {
                        DrawReversibleSelectionMarque(m_pointSourceDragLocation, m_pointDestDragLocation);
                        object[] components = GetControlsInRect(rect);
                        m_selectionService.SetSelectedComponents(components, SelectionTypes.Replace);
                    }
                    else
                    {
                        //draw the line on mouseup
                        if ((m_toolboxItem != null && m_toolboxItem.TypeName == "DataDynamics.ActiveReports.Line") || (m_itemObject != null && (m_itemObject as String) != null && (m_itemObject as String) == "Line"))
                            DrawReversibleLine(m_pointSourceDragLocation, m_pointDestDragLocation);
                        else
                            DrawReversibleMarque(m_pointSourceDragLocation, m_pointDestDragLocation);

                        // Removes the zoom so the new control gets unzoomed pixels, e.g. at zoom 2
                        // the client rectangle (40,20,100,60) becomes (20,10,50,30);
                        // Rectangle.Round rounds any halves.
                        RectangleF newRect = rect;
                        newRect.X /= m_Zoom;
                        newRect.Y /= m_Zoom;
                        newRect.Width /= m_Zoom;
                        newRect.Height /= m_Zoom;
                        rect = Rectangle.Round(newRect);

                        PointF newStart = startPoint;
                        newStart.X /= m_Zoom;
                        newStart.Y /= m_Zoom;
                        startPoint = Point.Round(newStart);

                        PointF newEnd = endPoint;
                        newEnd.X /= m_Zoom;
                        newEnd.Y /= m_Zoom;
                        endPoint = Point.Round(newEnd);

                        if (m_toolboxItem != null)
                        {
                            // Line items also receive the unzoomed end points; all other items
                            // receive only the rectangle.
                            if ((m_toolboxItem != null && m_toolboxItem.TypeName == "DataDynamics.ActiveReports.Line") || (m_itemObject != null && (m_itemObject as String) != null && (m_itemObject as String) == "Line"))
                                CreateComponent(m_toolboxItem, rect.X, rect.Y, rect.Width, rect.Height, startPoint, endPoint);
                            else
                                CreateComponent(m_toolboxItem, rect.X, rect.Y, rect.Width, rect.Height);
                            m_toolboxItem = null;
                        }
                        else if (m_itemObject != null)
                        {
                            ToolboxItem localTBxitem = null;
                            Type tp = null;
                            // A string becomes a type name by prefixing and lower-casing, e.g.
                            // 'Line' gives 'datadynamics.ActiveReports.line', which TypeResolver
                            // resolves. Any other object contributes its own runtime type.
                            if (m_itemObject is string)
                            {
                                string tpName = "datadynamics.ActiveReports." + ((string)m_itemObject).ToLower(CultureInfo.InvariantCulture);
                                tp = TypeResolver.ResolveType(tpName);
                            }
                            else
                                tp = m_itemObject.GetType();

                            localTBxitem = new ToolboxItem(tp);
                            if (localTBxitem != null)
                            {
                                if (localTBxitem.TypeName == "DataDynamics.ActiveReports.Line")
                                    CreateComponent(localTBxitem, rect.X, rect.Y, rect.Width, rect.Height, startPoint, endPoint);
                                else
                                    CreateComponent(localTBxitem, rect.X, rect.Y, rect.Width, rect.Height);
                            }
                            m_itemObject = null;

                            EUDService.Tag = null;
                        }
                        m_designerHost.Activate();
                    }
                    // Resetting both points to m_pointStart makes the next mouse up without
                    // movement skip creation.
                    m_pointDestDragLocation = m_pointSourceDragLocation = m_pointStart;
                }

                this.Capture = false;
            }
            else if (m_arrayReportControls != null)
            {
                // Without capture, a click on a tracked control makes it the primary selection.
                if (m_arrayReportControls.Contains(m_selectedControl))
                {
                    m_selectionService.SetSelectedComponents(new object[] { m_selectedControl }, SelectionTypes.Primary);
                }
            }
            m_rectDragBounds = Rectangle.Empty;
        }

        /// <summary>
        /// Raises the MouseEnter event.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (EUDService != null)
            {
                EUDService.OnCallMouseEnter(this, e);
            }
            // Inherited sections refuse drops and context menus here, so the No cursor is shown
            // while over them and OnMouseLeave restores the arrow.
            if (InheritanceService != null && InheritanceService.GetInheritanceAttribute(m_section).InheritanceLevel != InheritanceLevel.NotInherited)
            {
                Cursor = Cursors.No;
            }
        }
        /// <summary>
        /// Raises the MouseHover event.
        /// </summary>
        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            if (EUDService != null)
            {
                EUDService.OnCallMouseHover(this, e);
            }
        }
        /// <summary>
        /// Raises the MouseLeave event.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (EUDService != null)
            {
                EUDService.OnCallMouseLeave(this, e);
            }
            if (InheritanceService != null && InheritanceService.GetInheritanceAttribute(m_section).InheritanceLevel != InheritanceLevel.NotInherited)
            {
                Cursor = Cursors.Arrow;
            }
        }
        /// <summary>
        /// Raises the MouseWheel event.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (EUDService != null)
            {
                EUDService.OnCallMouseWheel(this, e);
            }
        }

        /// <summary>
        /// Raises the Click event.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (EUDService != null)
            {
                EUDService.OnCallClick(this, e);
            }
        }
        /// <summary>
        /// Raises the DoubleClick event.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (EUDService != null)
            {
                EUDService.OnCallDoubleClick(this, e);
            }
            // A stored hit result other than bottom_left, together with a selected control, sends
            // the double click to that control's designer.
            if (m_htpHitTestPoints != ZoomStep.bottom_left && m_selectedControl != null)
            {
                ReportControlDesigner controlDesigner = m_designerHost.GetDesigner(m_selectedControl) as ReportControlDesigner;   
                controlDesigner.OnDoubleClick(this);
                // After a rich-edit designer handles the double click, the view's format state is
                // reset. The toolbars are then refreshed through the end-user service, or by the
                // view itself when that service is absent.
                if (controlDesigner is ReportRichEditDesigner)
                {
                    if (m_rdoViewsView != null)
                        m_rdoViewsView.ResetFormatState();
                    if (EUDService != null)
                    {
                        EUDService.OnStatusChanged(m_rdoViewsView);
                        EUDService.UpdateEUDToolBars();
                    }
                    else if (m_rdoViewsView != null)
                    {
                        m_rdoViewsView.RefreshFormatState();
                    }
                }
            }
            else
            {
                // Otherwise the default event code is opened for the section; any exception from
                // that is swallowed.
                try 
                {
                    DoDefaultAction(m_section);
                }catch {/* section is not blindable */}
            }
        }
        
        #region Default Event Handler

        /// <summary>
        /// Creates and selects the default event code of the selected components and calls the IDesignerHost to show it for the passed in section.
        /// </summary>
        ///<param name="section">The IComponent to show the code for.</param>
        public virtual void DoDefaultAction(object section)
        {
            // All selected components share one designer transaction. It is opened when the first
            // writable event property is found and committed in the finally block, even if a later
            // step throws.
            ICollection components = this.m_selectionService.GetSelectedComponents();

            IEventBindingService eps = (IEventBindingService)m_designerHost.GetService(typeof(IEventBindingService));

            System.ComponentModel.EventDescriptor targetEventToCreate = null;
            System.ComponentModel.EventDescriptor sourceEventToLookFor = null;
            System.ComponentModel.PropertyDescriptor property = null;
            bool needsNewHandlerName = false;
            string methodName = null;
            string targetMethodName = null;

            DesignerTransaction trans = null;
            try
            {
                foreach (object cmp in components)
                {
                    if (cmp is IComponent)
                    {
                        // For each component, finds its default event and then the event property
                        // the binding service exposes for it; a missing or read-only property
                        // skips the component.
                        sourceEventToLookFor = TypeDescriptor.GetDefaultEvent(cmp);
                        if (sourceEventToLookFor != null && eps != null)
                        {
                            property = eps.GetEventProperty(sourceEventToLookFor);
                        }
                        if (property != null && !property.IsReadOnly)
                        {
                            try
                            {
                                if (m_designerHost != null)
                                {
                                    if (trans == null)
                                        trans = m_designerHost.CreateTransaction(String.Format(Resources.DesignerSettings.GetString("DoDefaultActionTransAction", "Transaction new event {0}"), property.Name));
                                }
                            }
                            catch (CheckoutException ex)
                            {
                                // A cancelled checkout ends the action quietly; the finally block
                                // still commits any transaction already open.
                                if (ex == CheckoutException.Canceled)
                                    return;
                                throw ex;
                            }

                            targetMethodName = property.GetValue(cmp) as string;

                            // With no handler yet, a unique method name is created and written. A
                            // handler whose name is missing from the compatible-method list is
                            // written back as well; a listed one is left as it is.
                            if (targetMethodName == null)
                            {
                                needsNewHandlerName = true;
                                targetMethodName = eps.CreateUniqueMethodName(cmp as System.ComponentModel.IComponent, sourceEventToLookFor);
                            }
                            else
                            {
                                needsNewHandlerName = true;
                                foreach (string str in eps.GetCompatibleMethods(sourceEventToLookFor))
                                {
                                    if (targetMethodName == str)
                                    {
                                        needsNewHandlerName = false;
                                        break;
                                    }
                                }
                            }

                            if (needsNewHandlerName)
                            {
                                if (property != null)
                                {
                                    property.SetValue(cmp, targetMethodName);
                                }
                            }
                            // Each qualifying component overwrites these, so only the last one
                            // processed decides which event is shown.
                            targetEventToCreate = sourceEventToLookFor;
                            methodName = targetMethodName;
                        }
                        
                    }
                }            
            }finally
            {
                if (trans != null)
                {
                    trans.Commit();
                }
            }

            if (methodName != null && targetEventToCreate != null)
            {
                // ShowCode receives the object passed in, not the component whose handler was set,
                // together with that last event.
                eps.ShowCode(section as System.ComponentModel.IComponent, targetEventToCreate);
            }
        }

        #endregion
        //convert lparam[15:0] to a signed integer
        public static int SignedLOWORD(int n)
        {
            // Casting the low 16 bits to short already sign-extends, and the shift pair keeps the
            // value. For example, n = 0x0001FFFF gives -1, so screen positions left of or above
            // the primary monitor stay negative.
            int i = (int)(short)(n & 0xFFFF);
            i <<= 16;
            i >>= 16;
            return i;
        }
        // Convert an LPARAM into a signed int using HIWORD
        public static int SignedHIWORD(int n)
        {
            // Same for bits 31 to 16, e.g. 0xFFF60005 gives -10.
            int i = (int)(short)((n >> 16) & 0xFFFF);
            i <<= 16;
            i >>= 16;
            return i;
        }
        #region Mouse message override

        /// <summary>
        ///  Drag and drop is only allowed on a single threaded apartment.
        /// </summary>
        public override bool AllowDrop
        {
            get
            {
                // OLE drag and drop needs a single-threaded apartment, so on any other thread this
                // reports false whatever was set.
                if (Thread.CurrentThread.ApartmentState != ApartmentState.STA)
                {
                    return false;
                }
                return base.AllowDrop;
            }
            set
            {
                base.AllowDrop = value;
            }
        }

        /// <summary>
        /// Main Designer entry point for Windows messages.
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            Point pt;
            int i = m.Msg;
            // The context-menu message carries screen coordinates in LParam, split into signed
            // words so negative positions survive.
            if (i == cContextMenu)							// WM_CONTEXTMENU
            {
                pt = Point.Empty;
                pt.X = SignedLOWORD((int)m.LParam);
                pt.Y = SignedHIWORD((int)m.LParam);

                if (m_menuCommandService != null)
                {
                    // The view is told which section control opened the menu before any check,
                    // even when the menu is then suppressed.
                    m_rdoViewsView.CurrentContextMenuControl = this;
                    bool handled = false;

                    // For an inherited section the message is swallowed: no menu appears and base
                    // processing is skipped.
                    if (m_inheritedService != null && m_inheritedService.GetInheritanceAttribute(m_section).InheritanceLevel != InheritanceLevel.NotInherited)
                    {
                        return;
                    }

                    // When the section alone is selected, the section menu is used. The end-user
                    // service may claim it first by setting handled. If showing the custom menu
                    // throws, the standard container menu appears instead.
                    if (m_selectionService.SelectionCount == 1 && m_selectionService.GetComponentSelected(m_section)) //if only the section is selected act as the region was clicked on
                    {
                        if (EUDService != null)
                        {
                            EUDService.OnContextMenuOpen(this, ContextMenuTypes.Section, ref handled);
                        }
                        if (!handled)
                        {
                            try
                            {
                                m_rdoViewsView.OnSelectionChanged(this, System.EventArgs.Empty);
                                m_menuCommandService.ShowContextMenu(DesignerMenuCommands.Command04, pt.X, pt.Y); // menuid
                            }
                            catch (Exception)
                            {
                                m_menuCommandService.ShowContextMenu(System.Windows.Forms.Design.MenuCommands.ContainerMenu, pt.X, pt.Y);
                            }
                            return;
                        }
                        // A section menu claimed by the end-user service falls through to default
                        // processing.
                        base.WndProc(ref m);
                        return;
                    }
                    // Otherwise the control menu is used, with the standard selection menu as the
                    // fallback; a claimed control menu reaches base.WndProc at the end.
                    if (EUDService != null)
                    {
                        EUDService.OnContextMenuOpen(this, ContextMenuTypes.Control, ref handled);
                    }
                    if (!handled)
                    {
                        try
                        {
                            m_rdoViewsView.OnSelectionChanged(this, System.EventArgs.Empty);
                            m_menuCommandService.ShowContextMenu(DesignerMenuCommands.Command03, pt.X, pt.Y);
                        }
                        catch (Exception)
                        {
                            m_menuCommandService.ShowContextMenu(System.Windows.Forms.Design.MenuCommands.SelectionMenu, pt.X, pt.Y);
                        }
                        return;
                    }

                }
            }
            base.WndProc(ref m);
        }

        #endregion Mouse Double Click

        #region OnPaint
        /// <summary>
        /// Brushes created on first use: alpha 128 over ControlDark veils inherited areas, and
        /// alpha 64 over ControlDarkDark is the lighter brush below.
        /// </summary>
        private SolidBrush InheritanceBrush
        {
            get
            {
                if (m_solidInheritanceBrush == null)
                {
                    m_solidInheritanceBrush = new SolidBrush(Color.FromArgb(128, SystemColors.ControlDark));
                }
                return m_solidInheritanceBrush;
            }
        }
        private SolidBrush ControlsInheritanceBrush
        {
            get
            {
                if (m_controlInheritanceBrush == null)
                {
                    m_controlInheritanceBrush = new SolidBrush(Color.FromArgb(64, SystemColors.ControlDarkDark));
                }
                return m_controlInheritanceBrush;
            }
        }
        private SolidBrush m_solidInheritanceBrush;
        private SolidBrush m_controlInheritanceBrush;
        
		/// <summary>
		/// Called when the control needs to paint.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            // Painting works in unzoomed pixels. The graphics is scaled by m_Zoom and the controls
            // draw themselves, then the scale is reversed so selection adornments are drawn at
            // screen size.
            base.OnPaint(pe);
            bool isInheritedControl = false;
            if (InheritanceService != null 
                && InheritanceService.GetInheritanceAttribute(m_section).InheritanceLevel != InheritanceLevel.NotInherited)
            {
                isInheritedControl = true;
            }
            DataDynamics.ActiveReports.ControlCollection controls = m_section.Controls;
            System.Drawing.RectangleF bounds, r;
            System.Drawing.Graphics g = pe.Graphics;
            DataDynamics.ActiveReports.ActiveReport3 doc = m_designerHost.RootComponent as DataDynamics.ActiveReports.ActiveReport3;

            g.ScaleTransform(m_Zoom, m_Zoom);

            Rectangle cr = this.ClientRectangle;
            // Client area in unzoomed pixels, e.g. 600 pixels wide at zoom 1.5 gives 400; it
            // bounds the margin drawing.
            cr.Width = (int)(cr.Width / m_Zoom);
            cr.Height = (int)(cr.Height / m_Zoom);

            //For Columns
            if (m_section is DataDynamics.ActiveReports.Detail)
            {
                DataDynamics.ActiveReports.Detail detail = m_section as DataDynamics.ActiveReports.Detail;
                if (detail.ColumnCount > 0)
                {
                    // Width of one column, e.g. PrintWidth 6.5, two columns and spacing 0.5 give
                    // (6.5 - 0.5) / 2 = 3, which ToDeviceX turns into 288 pixels at 96 DPI. The
                    // area right of the first column is then filled with the Control color.
                    float width = (doc.PrintWidth -
                        detail.ColumnSpacing * (detail.ColumnCount - 1)) / detail.ColumnCount;
                    int cw = ToDeviceX(width);
                    RectangleF columnArea = this.ClientRectangle;
                    columnArea.Width -= cw;
                    Rectangle rect = this.ClientRectangle;
                    columnArea.X = rect.Right - columnArea.Width;

                    g.FillRectangle(SystemBrushes.Control, columnArea);
                }
            }
            //-----
            //Draw page margins
            if (Resources.DesignerSettings.DrawGrid)
                DrawMargins(g, new SizeF(doc.PrintWidth, m_section.Height), cr);
            //-----

            GraphicsCache graphicsCache = new GraphicsCache(g);

            // In an inherited section the inherited controls are drawn first and the whole client
            // area is veiled over them. The non-inherited controls, drawn by the next loop, then
            // sit on top of the veil.
            if (isInheritedControl)
            {
                foreach (DataDynamics.ActiveReports.ARControl control in controls)
                {
                    if (InheritanceService != null
                        && InheritanceService.GetInheritanceAttribute(control).InheritanceLevel !=
                        InheritanceLevel.NotInherited)
                    {
                        bounds = control.Bounds;
                        r = Resources.DesignerSettings.RectangleToPixels(bounds);
                        // Lines and page breaks skip the visibility test and the light gray
                        // outline; other controls are drawn only when their pixel bounds meet the
                        // clip region.
                        if (g.IsVisible(r)
                            || control is DataDynamics.ActiveReports.Line
                            || control is DataDynamics.ActiveReports.PageBreak)
                        {
                            if ((!(control is DataDynamics.ActiveReports.Line) && !(control is DataDynamics.ActiveReports.PageBreak)))
                                g.DrawRectangle(Pens.LightGray, Rectangle.Round(r));
                            control.Draw(this, graphicsCache, System.Drawing.PointF.Empty);
                            control.Border.Render(graphicsCache.Graphics, bounds);
                        }
                    }
                }
                g.FillRectangle(InheritanceBrush, this.ClientRectangle);
            }
            else
            {
                // The detail section of a master report is veiled as well.
                if ((m_section is DataDynamics.ActiveReports.Detail) && doc.MasterReport)
                {
                    g.FillRectangle(InheritanceBrush, this.ClientRectangle);
                }
            }

			foreach (DataDynamics.ActiveReports.ARControl control in controls)
			{
				// Draws the non-inherited controls, or every control when there is no inheritance
				// service.
				if (InheritanceService == null || (InheritanceService != null
                    && InheritanceService.GetInheritanceAttribute(control).InheritanceLevel ==
                    InheritanceLevel.NotInherited))
				{
                    bounds = control.Bounds;
                    r = Resources.DesignerSettings.RectangleToPixels(bounds);
					if (g.IsVisible(r)
						|| control is DataDynamics.ActiveReports.Line
						|| control is DataDynamics.ActiveReports.PageBreak)
					{
						if ((!(control is DataDynamics.ActiveReports.Line) && !(control is DataDynamics.ActiveReports.PageBreak)))
							g.DrawRectangle(Pens.LightGray, Rectangle.Round(r));
						control.Draw(this, graphicsCache, System.Drawing.PointF.Empty);
					    control.Border.Render(graphicsCache.Graphics, bounds);
                    }
				}
			}
            // Reverses the zoom, e.g. zoom 2 is undone by scaling by 0.5, so the adornments below
            // are drawn in device pixels.
            g.ScaleTransform(1 / m_Zoom, 1 / m_Zoom);

            {
                Color backColor = this.BackColor;

                {
                    ICollection selectedObjects = this.m_selectionService.GetSelectedComponents();
                    foreach (object comp in selectedObjects)
                    {
                        // Only selected ARControls that belong to this section get adornments, and
                        // the designer is told whether the control is the primary selection.
                        if ((comp is DataDynamics.ActiveReports.ARControl) && (controls.Contains(comp as DataDynamics.ActiveReports.ARControl)))
                        {
                            ReportControlDesigner entity = m_designerHost.GetDesigner(comp as System.ComponentModel.IComponent) as ReportControlDesigner;
                            if (entity != null)
                            {
                                entity.DrawAdornments(g, this.m_selectionService.PrimarySelection == comp, backColor);
                            }
                        }
                    }
                }

            }
        }
		#endregion OnPaint

        #region Drag and Drop
        /// <summary>
        /// Decides which drop effects are allowed for the dragged data.
        /// </summary>
        /// <param name="drgevent"></param>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);

            DataDynamics.ActiveReports.ActiveReport3 doc = null;
            if(m_designerHost != null)
                doc = m_designerHost.RootComponent as DataDynamics.ActiveReports.ActiveReport3;
            // The detail section of a master report accepts no drops.
            if (doc != null && doc.MasterReport && m_section != null && m_section.Type == SectionType.Detail)
            {
                drgevent.Effect = DragDropEffects.None;
                return;
            }
            // Starts the timer for as long as something is dragged over the section.
            if (m_timer != null)
                m_timer.Enabled = true;
            //reset
            drgevent.Effect = DragDropEffects.None;
            // The data is checked in order: a SelectionDragSession of existing controls, then an
            // ArrayList of field keys under a custom format name, then a toolbox item. Key state
            // bit 8 is Ctrl. Move wins when the source allows it; otherwise Ctrl with Copy allowed
            // gives Copy.
            m_dbeDataFieldFeedback = drgevent.Data.GetData(typeof(SelectionDragSession)) as SelectionDragSession;
            if (m_dbeDataFieldFeedback != null)
            {
                // see if the drag source is allowing a copy
                if ((drgevent.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
                {
                    drgevent.Effect = DragDropEffects.Move;
                }
                else if ((((drgevent.KeyState & 8) == 8) && ((drgevent.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)))
                {
                    drgevent.Effect = DragDropEffects.Copy;
                }
            }
            else
            {
                //check if it's from TreeView
                m_arrayListDroppedFields = drgevent.Data.GetData("{5CED4213-77BB-42ec-8358-0482CEDDA50B}") as ArrayList;

                if (m_arrayListDroppedFields != null)
                {
                    //it's from TreeView
                    drgevent.Effect = DragDropEffects.Copy;
                }
                else
                {
                    //standard checking for toolbox
                    IToolboxService toolboxService = m_designerHost.GetService(typeof(IToolboxService)) as IToolboxService;
                    if (toolboxService != null && toolboxService.IsToolboxItem(drgevent.Data, m_designerHost))
                    {
                        drgevent.Effect = DragDropEffects.Copy;
                        // The deserialized item and its rectangle feedback are kept for DragOver,
                        // GiveFeedback, DragLeave and DragDrop.
                        m_tbiDtbnToolboxItem = toolboxService.DeserializeToolboxItem(drgevent.Data, m_designerHost);
                        m_tifToolboxFeedback = new RectangleDragFeedback(m_tbiDtbnToolboxItem, this.BackColor, this);
                    }
                }
            }
			if (EUDService != null)
			{
				EUDService.OnCallDragEnter(this, drgevent);
			}
        }
        /// <summary>
        /// Updates the drop effect while data is dragged over the section.
        /// </summary>
        /// <param name="drgevent"></param>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);

            // allow drop by default
            drgevent.Effect = DragDropEffects.None;

            // The effect stays None over an inherited section.
            if (InheritanceService != null && InheritanceService.GetInheritanceAttribute(m_section).InheritanceLevel != InheritanceLevel.NotInherited)
            {
                return;
            }

            // Existing controls are copied with Ctrl held and moved otherwise. Field keys and
            // toolbox items always copy, and the toolbox feedback follows the cursor.
            if (m_dbeDataFieldFeedback != null)
            {
                if ((drgevent.KeyState & 8) == 8)
                {
                    // CTRL key is down
                    drgevent.Effect = DragDropEffects.Copy;
                }
                else
                {
                    drgevent.Effect = DragDropEffects.Move;
                }
            }
            else
            {
                if (m_arrayListDroppedFields != null)
                {
                    drgevent.Effect = DragDropEffects.Copy;

                }
                else if (m_tbiDtbnToolboxItem != null)
                {
                    drgevent.Effect = DragDropEffects.Copy;
                    m_tifToolboxFeedback.UpdateFeedbackPosition(Cursor.Position);
                    
                }

            }
            if (EUDService != null)
            {
                EUDService.OnCallDragOver(this, drgevent);
            }
        }
        /// <summary>
        /// Updates the drag feedback for the current drop effect.
        /// </summary>
        /// <param name="gfbevent"></param>
        protected override void OnGiveFeedback(GiveFeedbackEventArgs gfbevent)
        {
            base.OnGiveFeedback(gfbevent);

            // A None effect clears the drag highlight; any other effect redraws it.
            if (m_dbeDragFeedback != null)
            {
                switch (gfbevent.Effect)
                {
                    case DragDropEffects.None:
                        m_dbeDragFeedback.ClearDragFeedback();
                        break;
                    default:
                        m_dbeDragFeedback.UpdateDragFeedback();
                        break;
                }
            }
            else if (m_arrayListDroppedFields != null)
            {
                //nothing special
            }
            else if (m_tbiDtbnToolboxItem != null)
            {
                // The toolbox feedback is moved to the cursor once, then the item and its feedback
                // are dropped.
                m_tifToolboxFeedback.UpdateFeedbackPosition(Cursor.Position);
                m_tifToolboxFeedback = null;
                m_tbiDtbnToolboxItem = null;
            }
        }
        /// <summary>
        /// Stops the drag scrolling and clears the drag state.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            if (EUDService != null)
            {
                EUDService.OnCallDragLeave(this, e);
            }
            //cancel timer
            if (m_timer != null)
            {
                // Stops the timer. The drag highlight is cleared before this control and the
                // surface repaint and is drawn again afterwards, so the repaint does not run with
                // it on screen.
                m_timer.Enabled = false;
                if (m_dbeDragFeedback != null)
                {
                    m_dbeDragFeedback.ClearDragFeedback();
                }

                Update();
                DesignSurface.Update();
                DesignSurface.InputGridBeforeShow();

                if (m_dbeDragFeedback != null)
                {
                    m_dbeDragFeedback.UpdateDragFeedback();
                }
            }
            

            // Forgets the control drag session, or else moves the toolbox feedback to PointF.Empty
            // and drops the item.
            if (m_dbeDataFieldFeedback != null)
            {
                m_dbeDataFieldFeedback = null;
            }
            else if (m_tbiDtbnToolboxItem != null)
            {
                m_tifToolboxFeedback.UpdateFeedbackPosition(System.Drawing.PointF.Empty);
                m_tifToolboxFeedback = null;
                m_tbiDtbnToolboxItem = null;
            }
        }
        /// <summary>
        /// Drops the dragged controls, data fields or toolbox item onto the section. 
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            // Set only for visual toolbox drops; it decides whether the host is activated and this
            // control focused at the end.
            bool shouldactivate = false;
            //cancel timer
            if (m_timer != null)
            {
                m_timer.Enabled = false;
            }
            if (m_dbeDataFieldFeedback != null)
            {
                // The field is cleared first and the local reference performs the drop at the drop
                // point.
                SelectionDragSession toDrop = m_dbeDataFieldFeedback;
                m_dbeDataFieldFeedback = null;

                // see if CTRL is being held down, if so, we are copying, not moving
                bool WantsCopy = ((drgevent.KeyState & 8) == 8);
                toDrop.DropControls(drgevent.X, drgevent.Y, this, WantsCopy);
                // If no control has focus, then the location stuff
                // will not work correctly.
                if (!this.Focused)
                {
                    DesignSurface.GetFocusForPoint(m_section);
                }


            }
            else if (m_arrayListDroppedFields != null)
            {
                // Drop position goes from screen to client and is then unzoomed, e.g. client
                // (200,100) at zoom 2 gives (100,50). Every dropped field is placed at this same
                // point.
                Point ContolLocation = new Point(drgevent.X, drgevent.Y);
                ContolLocation = PointToClient(ContolLocation);
                ContolLocation.X = (int)(ContolLocation.X / m_Zoom);
                ContolLocation.Y = (int)(ContolLocation.Y / m_Zoom);

                IContainer container = m_designerHost.GetService(typeof(IContainer)) as IContainer;

                PropertyDescriptor textProp = TypeDescriptor.GetProperties(typeof(DataDynamics.ActiveReports.TextBox))["Text"];
                PropertyDescriptor dataFieldProperty = TypeDescriptor.GetProperties(typeof(DataDynamics.ActiveReports.TextBox))["DataField"];

                PropertyDescriptor locationProp = TypeDescriptor.GetProperties(typeof(DataDynamics.ActiveReports.ARControl))["Location"];

                PropertyDescriptor ctrlsProp = TypeDescriptor.GetProperties(m_section)["Controls"];

                IComponentChangeService changingSvc = m_designerHost.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                string name = string.Empty;
                DataDynamics.ActiveReports.TextBox control = null;
                ArrayList comps = new ArrayList();

                // One transaction covers all the fields, and the section's Controls property is
                // announced as changing before the loop and as changed after it. If anything
                // throws before Commit, disposing the uncommitted transaction in finally cancels
                // it.
                System.ComponentModel.Design.DesignerTransaction trans = null;
                trans = m_designerHost.CreateTransaction("Creating Datafields");
                try
                {
                    if (changingSvc != null && ctrlsProp != null)
                    {
                        changingSvc.OnComponentChanging(m_section, ctrlsProp);
                    }


                    foreach (string key in m_arrayListDroppedFields)
                    {
                        string keyWithoutParam = key;
                        bool isParams = false;

                        bool isEx = false;

                        try
                        {
                            // Name building: 'param:' keys lose the six prefix characters. A key
                            // that is only '.' or contains '/' or '@' is marked isEx and kept raw.
                            // Otherwise dots and spaces become underscores, e.g. 'Order.Date'
                            // gives the base name 'txtOrder_Date'.
                            bool nameExists = false;
                            bool nameIsUnique = false;
                            int indx = 1;

                            //*** Create name of control 
                            if(keyWithoutParam.StartsWith(cPrefix))
                            {
                                isParams = true;
                                keyWithoutParam = keyWithoutParam.Substring(6);
                            }
                            else
                            {
                                isEx = keyWithoutParam.Length == 1 && keyWithoutParam[0] == '.'; 
                                if(!isEx)
                                {
                                    int trel_ind = keyWithoutParam.IndexOf('/');
                                    if (trel_ind == -1)
                                        trel_ind = keyWithoutParam.IndexOf('@');
                            
                                    if (trel_ind != -1)
                                        isEx = true;
                                }
                            }

                            if (!isEx)
                            {
                                keyWithoutParam = keyWithoutParam.Replace(cDot, cUnderscore);
                                keyWithoutParam = keyWithoutParam.Replace(" ", cUnderscore);
                            }
                            string ctrlName = string.Format("txt{0}", keyWithoutParam);
                            
                            //*** Check if name is exists and create new
                            IEnumerator e = container.Components.GetEnumerator();
                            // Counts up from 1 until no site in the container has the name, e.g.
                            // if txtOrder_Date1 is taken the control becomes txtOrder_Date2. The
                            // enumerator is reset after each clash so every component is checked
                            // again.
                            name = string.Format("{0}{1}", ctrlName, indx);
                            while (!nameIsUnique)
                            {
                                while (e.MoveNext())
                                {
                                    IComponent c = e.Current as IComponent;
                                    if (name.CompareTo(c.Site.Name) == 0)
                                    {
                                        nameExists = true;
                                        break;
                                    }
                                }
                                if (nameExists)
                                {
                                    indx++;
                                    name = string.Format("{0}{1}", ctrlName, indx);
                                    nameExists = false;
                                    e.Reset();
                                }
                                else
                                {
                                    nameIsUnique = true;
                                }
                            }

                            //*** Create control
                            if (isEx)
                                control = m_designerHost.CreateComponent(typeof(DataDynamics.ActiveReports.TextBox)) as DataDynamics.ActiveReports.TextBox;
                            else
                                control = m_designerHost.CreateComponent(typeof(DataDynamics.ActiveReports.TextBox), name) as DataDynamics.ActiveReports.TextBox;
                        }
                        catch (Exception ex)
                        {
                            // A key that fails while being named or created shows the exception
                            // text and is skipped; the remaining keys still drop.
                            MessageBox.Show(ex.ToString());
                            continue;
                        }

                        // With the end-user service, an undo unit is opened for each control; it
                        // later receives a ControlDeleteUndo for that control and is committed
                        // once the control has been added.
                        var undoMgr = (UndoManager)null;
                        if (EUDService != null)
                        {
                            //UndoService
                            undoMgr = m_designerHost.GetService(typeof(UndoManager)) as UndoManager;
                            if (undoMgr != null)
                                undoMgr.AddUndoAction(String.Format(Resources.DesignerSettings.GetString("UNDOCREATECONTROL", "Create control {0}"), control.Name), true);
                        }

                        // isEx keys show the raw key as the text; other controls show their
                        // generated name.
                        if (isEx)
                            textProp.SetValue(control, key);
                        else
                            textProp.SetValue(control, name);
                        if (isParams)
                        {
                            // Traced through the branches above, DataField ends up equal to the
                            // original key in each case, e.g. 'param:Year' is stripped to 'Year'
                            // for naming and regains its prefix here.
                            keyWithoutParam = "param:" + keyWithoutParam;
                        }
                        
                        if(!isEx)
                            keyWithoutParam = key;

                        dataFieldProperty.SetValue(control, keyWithoutParam);

                        // Location is stored in design units, unzoomed pixels divided by DPI, e.g.
                        // 192 pixels at DpiX 96 give 2.
                        locationProp.SetValue(control, new System.Drawing.PointF(ContolLocation.X / Resources.DesignerSettings.DpiX, ContolLocation.Y / Resources.DesignerSettings.DpiY));

                        ComponentDesigner entity = m_designerHost.GetDesigner(control) as ComponentDesigner;
                        if (entity != null)
                        {
                            // Designer defaults are applied before the layout-change check and
                            // before the control joins the section.
                            entity.OnSetComponentDefaults();
                        }


               

                        // The end-user service may refuse the add; a refused control is not added
                        // to the section or to the new selection.
                        bool Allowed = true;
                        if (EUDService != null)
                        {
                            EUDService.OnLayoutChanging(LayoutChangeType.ControlAdd, SelectionType.Control, 
                                control.Name, control, null, null, m_section.Name, ref Allowed);
                        }
                        if (Allowed)
                        {
                            m_section.Controls.Add(control);
                            Invalidate();
                            comps.Add(control);
                            if (EUDService != null)
                            {
                                ControlInfo info = new ControlInfo(control.Name, control.GetType(), m_section.Name,
                                    control.Text, control.Location, control.Size);

                                ControlDeleteUndo undoAction = new ControlDeleteUndo(m_designerHost, undoMgr, m_section, new DataDynamics.ActiveReports.ARControl[] { control }, new ControlInfo[] { info });

                                undoMgr.AddAction(undoAction);
                                undoMgr.CommitTransaction();
                            }
                            if (EUDService != null)
                            {
                                EUDService.OnLayoutChanged(LayoutChangeType.ControlAdd);
                            }
                        }
                    }


                    if (changingSvc != null && ctrlsProp != null)
                    {
                        changingSvc.OnComponentChanged(m_section, ctrlsProp, null, null);
                    }

                    trans.Commit();

                    // The controls that were added become the selection.
                    ISelectionService selService = m_designerHost.GetService(typeof(ISelectionService)) as ISelectionService;
                    if (selService != null)
                    {
                        selService.SetSelectedComponents(comps);
                    }
                }
                finally
                {
                    if (trans != null) ((IDisposable)trans).Dispose();
                }

            }
            else if (m_tbiDtbnToolboxItem != null)
            {
                // Toolbox drop point goes from screen to client, is unzoomed, and is then snapped
                // by the designer settings.
                Point dlgLoc = new Point(drgevent.X, drgevent.Y);
                dlgLoc = PointToClient(dlgLoc);
                dlgLoc.X = (int)(dlgLoc.X / m_Zoom);
                dlgLoc.Y = (int)(dlgLoc.Y / m_Zoom);
                Resources.DesignerSettings.SnapPoint(ref dlgLoc);

                // The type is resolved from its name and full assembly name. Failing that, the
                // item's components are created only to read the first one's type and are then
                // disposed, with any error ignored.
                Type type = Type.GetType(string.Format("{0},{1}", m_tbiDtbnToolboxItem.TypeName, m_tbiDtbnToolboxItem.AssemblyName.FullName));
                if (type == null)
                {
                    IComponent[] comps = m_tbiDtbnToolboxItem.CreateComponents(m_designerHost);
                    if (comps != null)
                    {
                        try
                        {
                            type = comps[0].GetType();
                            comps[0].Dispose();
                        }
                        catch
                        {
                        }
                    }
                }
                // Visual items, meaning Control subclasses or direct ARControl subclasses, are
                // created on the section at the drop point with zero size; anything else goes to
                // the view's component tray.
                shouldactivate = type != null && (type.IsSubclassOf(typeof(Control)) || type.BaseType == typeof(DataDynamics.ActiveReports.ARControl));


                if (!shouldactivate)
                {
                    ReportDesignerMain view = this.m_rdoViewsView.GetView(ViewTechnology.WindowsForms) as ReportDesignerMain;
                    if (view != null)
                    {
                        view.DesignerTab.ComponentTray.CreateComponentFromTool(this.m_tbiDtbnToolboxItem);
                    }
                }
                else
                {
                    CreateComponent(m_tbiDtbnToolboxItem, dlgLoc.X, dlgLoc.Y, 0, 0);
                }
                // Nuke toolbox feedback here. 
                m_tifToolboxFeedback = null;
                m_tbiDtbnToolboxItem = null;
                // Invalidate the entire parent, since
                // the contents could have changed when drop feedback
                // went away.
                this.Parent.Invalidate();
            }
            if (shouldactivate)
            {
                m_designerHost.Activate();
                this.Focus();
            }
			if (EUDService != null)
			{
				EUDService.OnCallDragDrop(this, drgevent);
			}

        }

        #endregion Drag and Drop

        #region Local Methods
        /// <summary>
        /// Draws the actual marque on the design surface.
        /// </summary>
        /// <param name="start">The start point for drawing.</param>
        /// <param name="end">The end point for drawing.</param>
        private void DrawReversibleMarque(System.Drawing.Point start, System.Drawing.Point end)
        {
            // The snapped corners are normalised, e.g. start (50,30) and end (10,70) give X 10, Y
            // 30, width 40, height 40. The frame is stored in screen coordinates and drawn thick;
            // drawing the same frame again reverses it.
            SnapToGrid(ref start);
            SnapToGrid(ref end);
            m_rectLastBounds.X = Math.Min(start.X, end.X);
            m_rectLastBounds.Y = Math.Min(start.Y, end.Y);
            m_rectLastBounds.Width = Math.Abs(end.X - start.X);
            m_rectLastBounds.Height = Math.Abs(end.Y - start.Y);
            m_rectLastBounds = RectangleToScreen(m_rectLastBounds);
            ControlPaint.DrawReversibleFrame(m_rectLastBounds, this.BackColor, FrameStyle.Thick);
        }


        private void DrawReversibleLine(System.Drawing.Point start, System.Drawing.Point end)
        {
            // Snaps both ends, stores them in screen coordinates for OnMouseUp and draws a
            // reversible line between them.
            SnapToGrid(ref start);
            SnapToGrid(ref end);

            m_pointLineStart = PointToScreen(start);
            m_pointLineEnd = PointToScreen(end);
            ControlPaint.DrawReversibleLine(m_pointLineStart, m_pointLineEnd, this.BackColor);
        }

		/// <summary>
		/// Draws the selection marque on the design surface.
		/// </summary>
		/// <param name="start">The start point for drawing.</param>
		/// <param name="end">The end point for drawing.</param>
        private void DrawReversibleSelectionMarque(System.Drawing.Point start, System.Drawing.Point end)
        {
            // Same rectangle as DrawReversibleMarque, but without snapping and with a dashed
            // frame, for selection.
            m_rectLastBounds.X = Math.Min(start.X, end.X);
            m_rectLastBounds.Y = Math.Min(start.Y, end.Y);
            m_rectLastBounds.Width = Math.Abs(end.X - start.X);
            m_rectLastBounds.Height = Math.Abs(end.Y - start.Y);
            m_rectLastBounds = RectangleToScreen(m_rectLastBounds);
            ControlPaint.DrawReversibleFrame(m_rectLastBounds, this.BackColor, FrameStyle.Dashed);
        }

        /// <summary>
		/// Get the components in the marque.
		/// </summary>
		/// <param name="rect">The marque to get the search parameters from for the controls.</param>
        internal object[] GetControlsInRect(Rectangle rect)
        {
            // A marquee whose top is 0 is moved up one pixel, keeping its height.
            if (rect.Top == 0) {
                rect.Location = new Point(rect.Left, -1);
            }
            DataDynamics.ActiveReports.ControlCollection controls = m_section.Controls;
            System.Drawing.RectangleF bounds;
			DataDynamics.ActiveReports.ARControl control;
            ArrayList componentsInMarque = new ArrayList();

            int count = controls.Count;
            for (int i = 0; i < count; i++)
            {
				control = controls[i];
				// Control bounds are turned into pixels and zoomed to match the marquee. Any
				// overlap selects a control, so it need not lie wholly inside.
				bounds = Resources.DesignerSettings.RectangleToPixels(control.Bounds);
				bounds.X *= m_Zoom;
				bounds.Y *= m_Zoom;
				bounds.Width *= m_Zoom;
				bounds.Height *= m_Zoom;
            
                // determine if controls inside or intersect the rectangle
                if (Rectangle.Round(bounds).IntersectsWith(rect))
                {
					componentsInMarque.Add(control);
                }
            }
            
            return componentsInMarque.ToArray();
        }
		/// <summary>
		/// Create the selected component from the toolbox.
		/// </summary>
		internal void CreateComponent(System.Drawing.Design.ToolboxItem item, int x, int y, int width, int height)
		{
			// Non-line items pass Point.Empty for the line ends.
			CreateComponent(item, x, y, width, height, Point.Empty, Point.Empty);
		}

        #region IARControlSite
        public int ToDeviceX(float val)
        {
            // Converts design units to pixels, rounded by adding 0.5 and truncating: 1.5 at 96 DPI
            // gives 144, and 0.01 gives 0.96 + 0.5, which becomes 1. Truncation goes toward zero,
            // so -0.01 gives 0.
            return (int)(val * Resources.DesignerSettings.DpiX + 0.5);
        }

        public int ToDeviceY(float val)
        {
            return (int)(val * Resources.DesignerSettings.DpiY + 0.5);
        }

        public float ToDesignX(int val)
        {
            // Converts pixels back to design units without rounding, e.g. 48 at 96 DPI gives 0.5.
            return val / Resources.DesignerSettings.DpiX;
        }

        public float ToDesignY(int val)
        {
            return (float)(val / Resources.DesignerSettings.DpiY);
        }

        /// <summary>
        /// Ignores the value; GetModifier returns 0 for any name.
        /// </summary>
        public void SetModifier(string name, short val)
        {
        }

        public System.Drawing.RectangleF ToDeviceF(System.Drawing.RectangleF rectF)
        {
            return new System.Drawing.RectangleF(rectF.X * Resources.DesignerSettings.DpiX, rectF.Y * Resources.DesignerSettings.DpiY,
                rectF.Width * Resources.DesignerSettings.DpiX, rectF.Height * Resources.DesignerSettings.DpiY);
        }

        System.Drawing.SizeF IARControlSite.ToDeviceF(System.Drawing.SizeF size)
        {
            return new System.Drawing.SizeF(size.Width * Resources.DesignerSettings.DpiX, size.Height * Resources.DesignerSettings.DpiY);
        }

        /// <summary>
        /// Returns null for any request.
        /// </summary>
        public object LoadDTAssembly(string fullName, string assemblyName, string version, string publicKey)
        {
            return null;
        }

        public short GetModifier(string name)
        {
            return 0;
        }

        public System.Drawing.Rectangle ToDevice(System.Drawing.RectangleF rectF)
        {
            // Each value is rounded on its own by ToDeviceX or ToDeviceY, so width and height come
            // from the size, not from right minus left.
            return new System.Drawing.Rectangle(ToDeviceX(rectF.X), ToDeviceY(rectF.Y), ToDeviceX(rectF.Width), ToDeviceY(rectF.Height));
        }

        System.Drawing.Size IARControlSite.ToDevice(System.Drawing.SizeF size)
        {
            // Returns an empty Size whatever is passed.
            return default(System.Drawing.Size);
        }

        int IARControlSite.Width
        {
            get
            {
                // Reports the control's width in pixels.
                return base.Width;
            }
        }
        #endregion IARControlSite

        /// <summary>
        /// Converts the passed in design surface point to a point snapped according
        /// to the current snap settings.
        /// </summary>
        /// <param name="p">The point to be snapped.</param>
        internal void SnapToGrid(ref Point p)
        {
            // Rounds to the nearest line of the zoomed grid. With spacing 8 at zoom 1, x 13 goes
            // to 16 and x 11 goes to 8. For negatives the half offset is subtracted, so -13 goes
            // to -16.
            if (!Resources.DesignerSettings.SnapToGrid)
                return;

            float x = p.X;
            float y = p.Y;
            SizeF snap = new SizeF(Resources.DesignerSettings.GridSpacingX * m_Zoom, Resources.DesignerSettings.GridSpacingY * m_Zoom);
            float xOffset = (snap.Width / 2F) * (x < 0 ? -1 : 1);
            float yOffset = (snap.Height / 2F) * (y < 0 ? -1 : 1);
            p.X = (int)((int)((x + xOffset) / snap.Width) * snap.Width);
            p.Y = (int)((int)((y + yOffset) / snap.Height) * snap.Height);
           
        }

        #endregion local Methods

        #region Component Changer Event Handler
        void m_svcComponentChangeService_ComponentChanging(object sender, EventArgs e)
        {
            // A pending component change ends any drag: the drag bounds are cleared and mouse
            // capture is released.
            m_rectDragBounds = Rectangle.Empty;
            this.Capture = false;
        }

		/// <summary>
		/// This event handler is called when any component is added to the component change service.
		/// </summary>
		private void Changer_ComponentAdded(object sender, ComponentEventArgs e)
		{
			// Only components that belong to this section cause a repaint.
			if ((e.Component is DataDynamics.ActiveReports.ARControl) && m_section.Controls.Contains(e.Component as DataDynamics.ActiveReports.ARControl))
			{
				Invalidate();
			}
		}
		/// <summary>
		/// This event handler is called when any component is removed from the component change service.
		/// </summary>
		private void Changer_ComponentRemoved(object sender, ComponentEventArgs e)
		{
			if ((e.Component is DataDynamics.ActiveReports.ARControl) && m_section.Controls.Contains(e.Component as DataDynamics.ActiveReports.ARControl))
			{
				// A removed component still in this section is also taken out of its Controls.
				m_section.Controls.Remove(e.Component as DataDynamics.ActiveReports.ARControl);
				Invalidate();
			}
		}
		/// <summary>
		/// This event handler is called when any component is rename from the component change service.
		/// </summary>
		private void Changer_ComponentRename(object sender, ComponentRenameEventArgs e)
		{
			if (e.Component is DataDynamics.ActiveReports.ARControl && m_section.Controls.Contains(e.Component as DataDynamics.ActiveReports.ARControl))
			{
				Invalidate();
			}
		}

		/// <summary>
		/// This returns TRUE if key down is handled, otherwise false
		/// </summary>
		private bool ProcessKeyPreview(Keys keyData)
		{
			// Ctrl+B, I, U, L, E and R invoke Command13 to Command18. Ctrl+Z undoes and Ctrl+Y or
			// Ctrl+Shift+Z redoes unless the flag on m_rdoViewsView is set; in that case the keys
			// return false and pass on.
			if (m_menuCommandService == null)
				return false;
			switch (keyData)
			{
				case Keys.Control | Keys.B:
					if (m_menuCommandService != null)
					{
						m_menuCommandService.GlobalInvoke(DesignerMenuCommands.Command13);
						return true;
					}
					break;
				case Keys.Control | Keys.I:
					if (m_menuCommandService != null)
					{
						m_menuCommandService.GlobalInvoke(DesignerMenuCommands.Command14);
						return true;
					}
					break;
				case Keys.Control | Keys.U:
					if (m_menuCommandService != null)
					{
						m_menuCommandService.GlobalInvoke(DesignerMenuCommands.Command15);
						return true;
					}
					break;
				case Keys.Control | Keys.L:
					if (m_menuCommandService != null)
					{
						m_menuCommandService.GlobalInvoke(DesignerMenuCommands.Command16);
						return true;
					}
					break;
				case Keys.Control | Keys.E:
					if (m_menuCommandService != null)
					{
						m_menuCommandService.GlobalInvoke(DesignerMenuCommands.Command17);
						return true;
					}
					break;
				case Keys.Control | Keys.R:
					if (m_menuCommandService != null)
					{
						m_menuCommandService.GlobalInvoke(DesignerMenuCommands.Command18);
						return true;
					}
					break;
				case Keys.Control | Keys.Z:
					if (m_menuCommandService != null && !this.m_rdoViewsView.IsVS2005)
					{
						m_menuCommandService.GlobalInvoke(StandardCommands.Undo);
						return true;
                    }
                    break;
				case Keys.Control | Keys.Y:
				case Keys.Control | Keys.Shift | Keys.Z:
					if (m_menuCommandService != null && !this.m_rdoViewsView.IsVS2005)
					{
						m_menuCommandService.GlobalInvoke(StandardCommands.Redo);
						return true;
                    }
                    break;
			}
			return false;
		}


        #endregion Component Changer Event Handler       

        #region Component Changer Event Handlers		        

        /// <summary>
        /// Repaints when a control or the section itself is changed
        /// </summary>
        void Changer_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            // A tracked control changing causes a repaint. For the section itself only BackColor,
            // ColumnSpacing and ColumnCount matter, and a Transparent back color is shown as
            // White. Any change to a control collection repaints too.
            if (m_arrayReportControls.Contains(e.Component as DataDynamics.ActiveReports.ARControl))
            {
                Invalidate();
            }
            else if (m_section == e.Component)
            {
                if (e.Member == null)
                    return;

                switch (e.Member.Name)
                {
                    case "BackColor":
                        this.BackColor = (m_section.BackColor != Color.Transparent) ? m_section.BackColor : Color.White;
                        Invalidate();
                        break;
                    case "ColumnSpacing":
                    case "ColumnCount":
                        Invalidate();
                        break;
                    default:
                        break;
                }

            }
            else if (e.Component is DataDynamics.ActiveReports.ControlCollection)
            {
                Invalidate();
            }
        }
        void Section_ControlAdded(object sender, DataDynamics.ActiveReports.ARControlEventArgs e)
        {
            // Tracks only controls that really are in this section, and tells their designer this
            // section is both the old and the new section name.
            if (m_section.Controls.Contains(e.Control))
            {
                ReportControlDesigner entity = m_designerHost.GetDesigner(e.Control) as ReportControlDesigner;
                if (entity != null)
                {
                    entity.NewSectionName = m_section.Name;
                    entity.OldSectionName = m_section.Name;
                }

                m_arrayReportControls.Add(e.Control);
                Invalidate();
            }
        }

        void Section_ControlRemoved(object sender, DataDynamics.ActiveReports.ARControlEventArgs e)
        {
            // Stops tracking and repaints only for controls that were tracked.
            if (m_arrayReportControls.Contains(e.Control))
            {
                m_arrayReportControls.Remove(e.Control);
                Invalidate();
            }
        }

        private void selSvc_SelectionChanged(object sender, EventArgs e)
        {
            // Repaints on every selection change because adornments are drawn in OnPaint.
            Invalidate();
        }
        /// <summary>
        /// Scroll the design surface if you drag a control near its bottom, left .. edge
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Scrolls the surface by 10 pixels when the cursor is within 10 screen pixels of an
            // edge, one direction per tick, checked right, left, bottom, top. AutoScrollPosition
            // reads back negative offsets but is set with positive ones, hence the negation: a
            // read of (-30,-50) near the right edge sets (40,50).
            Point p = Cursor.Position;
            if (DesignSurface == null) return;
            Point scrollPosition = DesignSurface.AutoScrollPosition;
            Rectangle borders = DesignSurface.ClientRectangle;
            borders = DesignSurface.RectangleToScreen(borders);

            if (p.X > (borders.Right - 10))
            {
                if (m_dbeDragFeedback != null)
                {
                    // The drag highlight is cleared before the scroll and drawn again after this
                    // control repaints.
                    m_dbeDragFeedback.ClearDragFeedback();
                }
                DesignSurface.AutoScrollPosition = new Point(-scrollPosition.X + 10, -scrollPosition.Y);
                DesignSurface.InputGridBeforeShow();
                this.Update();
                if (m_dbeDragFeedback != null)
                {
                    m_dbeDragFeedback.UpdateDragFeedback();
                }
            }
            else if (p.X < (borders.Left + 10))
            {
                if (m_dbeDragFeedback != null)
                {
                    m_dbeDragFeedback.ClearDragFeedback();
                }
                DesignSurface.AutoScrollPosition = new Point(-scrollPosition.X - 10, -scrollPosition.Y);
                DesignSurface.InputGridBeforeShow();
                this.Update();
                if (m_dbeDragFeedback != null)
                {
                    m_dbeDragFeedback.UpdateDragFeedback();
                }
            }
            else if (p.Y > (borders.Bottom - 10))
            {
                if (m_dbeDragFeedback != null)
                {
                    m_dbeDragFeedback.ClearDragFeedback();
                }
                DesignSurface.AutoScrollPosition = new Point(-scrollPosition.X, -scrollPosition.Y + 10);
                DesignSurface.InputGridBeforeShow();
                this.Update();
                if (m_dbeDragFeedback != null)
                {
                    m_dbeDragFeedback.UpdateDragFeedback();
                }
            }
            else if (p.Y < (borders.Top + 10))
            {
                if (m_dbeDragFeedback != null)
                {
                    m_dbeDragFeedback.ClearDragFeedback();
                }
                DesignSurface.AutoScrollPosition = new Point(-scrollPosition.X, -scrollPosition.Y - 10);
                DesignSurface.InputGridBeforeShow();
                this.Update();
                if (m_dbeDragFeedback != null)
                {
                    m_dbeDragFeedback.UpdateDragFeedback();
                }
            }
        }

        #endregion Component Changer Event Handler
    }
    #endregion Section Design Control
}
