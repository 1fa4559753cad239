/*
 * Moves and resizes report controls in the designer by mouse drag and draws the feedback that goes
 * with it. SelectionDragSession is built when a drag starts. It narrows the selection to controls
 * of one section, caches their designers and the union of their pixel bounds, and records the
 * view's screen origin and the grab point. UpdateDragFeedback recomputes the offset from the mouse
 * position, first calling ClearDragFeedback to redraw over the previous outline and ruler
 * highlight. DropControls ends the session by moving, copying or re-parenting the controls inside
 * one designer transaction. RectangleDragFeedback separately draws one rectangle, or only its top
 * edge, as reversible screen lines.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Toolbox;
using System.ComponentModel;
using System.Collections;
using DataDynamics.ActiveReports.Drawing;
using DataDynamics.ActiveReports.Components;
using DesignerSettings = Resources.DesignerSettings;

namespace DataDynamics.ActiveReports.Design
{
    //For displaying drag and size feedback as reversible lines.
    internal class RectangleDragFeedback
    {
        /// <summary>
        /// True selects the single top-edge line in UpdateFeedbackPosition; false selects the full
        /// four-sided outline.
        /// </summary>
        bool bShow;
        float dist;
        /// <summary>
        /// Offset at which the outline was last drawn. PointF.Empty means nothing is on screen to
        /// erase, so an offset of exactly (0,0) is never drawn or erased.
        /// </summary>
        PointF ptLast;
        Color color;
        /// <summary>
        /// Outline in screen coordinates before offsetting; an empty rectangle turns
        /// UpdateFeedbackPosition into a no-op.
        /// </summary>
        RectangleF rc;
        DesignSurface designSurface;
        /// <summary>
        /// Drawing a reversible line twice with the same color restores the pixels, so redrawing at
        /// ptLast erases the old outline before the new one is drawn at pt. The erase uses the
        /// current bShow, so changing bShow between calls redraws a different shape and leaves the
        /// old lines on screen.
        /// </summary>
        internal void UpdateFeedbackPosition(PointF pt)
        {
            if (rc.IsEmpty)
            {
                return;
            }

            // erase last snaplines
            if (!ptLast.IsEmpty)
            {
                if (bShow)
                {
                    ShowSnaplinesH(ptLast);
                }
                else
                {
                    ShowSnaplinesV(ptLast);
                }
            }
            // Stored before drawing so the next call redraws, and so erases, exactly this
            // position.
            ptLast = pt;

            if (!ptLast.IsEmpty)
            {
                if (bShow)
                {
                    ShowSnaplinesH(ptLast);
                }
                else
                {
                    ShowSnaplinesV(ptLast);
                }
            }
        }

        /// <summary>
        /// Draws only the top edge of rc shifted by pt, from the rounded top-left corner to the
        /// rounded top-right corner. Example: rc (10,20,30,5) offset by (2.6,0) gives a line from
        /// (13,20) to (43,20).
        /// </summary>
        void ShowSnaplinesH(PointF pt)
        {
            RectangleF rc = this.rc;                // destination rectangle
            rc.Offset(pt);

            System.Drawing.Point ul = System.Drawing.Point.Round(rc.Location);
            System.Drawing.Point ur = System.Drawing.Point.Round(new PointF(rc.Right, rc.Top));

            ControlPaint.DrawReversibleLine(ul, ur, this.color);
        }
        /// <summary>
        /// Traces the shifted rectangle as four reversible lines, each starting where the last
        /// ended. The top corners are rounded but the later coordinates are truncated by the int
        /// casts. Example: rc (0.6,0.6,10,10) runs from (1,1) to (11,1), then to (11,10), (0,10)
        /// and (0,0).
        /// </summary>
        void ShowSnaplinesV(PointF pt)
        {
            RectangleF rc = this.rc;        // destination rectangle
            rc.Offset(pt);

            System.Drawing.Point ul = System.Drawing.Point.Round(new PointF(rc.Location.X, rc.Location.Y));
            System.Drawing.Point ur = System.Drawing.Point.Round(new PointF(rc.Right, rc.Location.Y));

            ControlPaint.DrawReversibleLine(ul, ur, this.color);
            ul = ur;
            ur.Y = (int)rc.Bottom;
            ControlPaint.DrawReversibleLine(ul, ur, this.color);

            ul = ur;
            ur.X = (int)rc.Location.X;

            ControlPaint.DrawReversibleLine(ul, ur, this.color);

            ul = ur;
            ur.Y = (int)rc.Location.Y;
            ControlPaint.DrawReversibleLine(ul, ur, this.color);
        }
    }

    /// <summary>
    /// One drag of the current selection within a section, from the start of the drag to the drop.
    /// It holds the designers of the dragged controls, their combined pixel bounds and the grab
    /// offset. It also keeps feedbackShown and lastAutoScrollPosition in step so that
    /// ClearDragFeedback only acts after something was drawn.
    /// </summary>
    internal class SelectionDragSession
    {
        IDesignerHost host;
        Control designViewControl;
        ArrayList designers;
        /// <summary>
        /// Which handle started the drag: SelectionBorderMove moves, the other SelectionBorder
        /// values resize from an edge or corner, ResizeLine handles LineStart and LineEnd, and None
        /// skips ruler highlighting.
        /// </summary>
        ZoomStep offsetPoints;
        /// <summary>
        /// Grab point in the design view's client pixels; DropControls may overwrite it when the
        /// drop lands left of or above the target.
        /// </summary>
        int initialX;
        int initialY;
        /// <summary>
        /// Screen position of the design view's client origin, taken once in the constructor; mouse
        /// positions are made relative to the view by subtracting it.
        /// </summary>
        Point screenOffsetFromInitial;
        /// <summary>
        /// Pixel offset of the drag as last passed to DrawDragFeedback; ClearDragFeedback reuses it
        /// so it draws at the same place.
        /// </summary>
        Point deltaAfterDrag;
        /// <summary>
        /// Set after UpdateDragFeedback draws and cleared by ClearDragFeedback, so a second clear
        /// in a row does nothing.
        /// </summary>
        bool feedbackShown;
        Section originalSection;
        DesignSurface designSurface;//current design surface
        /// <summary>
        /// Set from the view's VerticalRuler, while vRule is set from HorizontalRuler; vRule
        /// receives the Y highlight and hRule the X highlight.
        /// </summary>
        HorizontalRuler hRule;
        BandRuler vRule;
        ActiveReport3 report;
        /// <summary>
        /// SmallestSize of the last designer visited in UpdateDragFeedback, passed to ResizeControl
        /// as the minimum size.
        /// </summary>
        int sizerID;

        /// <summary>
        /// The section the drag started in, from which DropControls removes controls moved to
        /// another section.
        /// </summary>
        public Section OwnerSection
        {
            get
            {
                return originalSection;
            }
        }

        /// <summary>
        /// Looked up from the host on first use and cached. If the service is absent, null is
        /// returned and the lookup repeats on each access; DropControls checks for null before
        /// using it.
        /// </summary>
        IReportDesigner ReportDesigner
        {
            get
            {
                if (reportDesigner == null)
                {
                    reportDesigner = host.GetService(typeof(IReportDesigner)) as IReportDesigner;
                }
                return reportDesigner;
            }
        }

        IReportDesigner reportDesigner = null;
        /// <summary>
        /// Union of the dragged controls' bounds in pixels at drag start, scaled by the surface
        /// zoom when ruler highlights are set.
        /// </summary>
        RectangleF dragBoundsFromScreen = RectangleF.Empty;
        /// <summary>
        /// AutoScrollPosition of the view's parent at the last UpdateDragFeedback. Point.Empty
        /// means no update has run yet, and ClearDragFeedback then skips the scroll correction.
        /// </summary>
        Point lastAutoScrollPosition = Point.Empty;

        /// <summary>
        /// The feedback methods cast designView's parent to ScrollableControl. Rulers are found
        /// only when that parent is a DesignSurface inside a ReportDesignerView; otherwise hRule
        /// and vRule stay null and highlighting is skipped.
        /// </summary>
        internal SelectionDragSession(Section section, IDesignerHost host, Control designView, ZoomStep hitTestPoints, int initialX, int initialY)
        {
            originalSection = section;
            this.host = host;
            this.designViewControl = designView;

            designSurface = designViewControl.Parent as DesignSurface;

            if (designSurface != null)
            {
                ReportDesignerView view = designSurface.Parent as ReportDesignerView;
                if (view != null)
                {
                    hRule = view.VerticalRuler;
                    vRule = view.HorizontalRuler;
                }
            }

            this.offsetPoints = hitTestPoints;
            this.initialX = initialX;
            this.initialY = initialY;
            deltaAfterDrag = Point.Empty;
            screenOffsetFromInitial = Point.Empty;
            // PointToScreen of (0,0) gives the screen position of the view's client origin.
            screenOffsetFromInitial = designView.PointToScreen(screenOffsetFromInitial);
            // report supplies the section index passed with each ruler highlight.
            report = host.RootComponent as ActiveReport3;
            designers = new ArrayList();

            ISelectionService selectionService = host.GetService(typeof(ISelectionService)) as ISelectionService;
            if (selectionService != null && host != null)
            {
                float minX = float.MaxValue;
                float minY = float.MaxValue;
                float maxRight = 0f;
                float maxBottom = 0f;
                ArrayList selected = new ArrayList();
                ICollection selectedComponents = selectionService.GetSelectedComponents();
                // Only selected components that belong to this section and have a
                // ReportControlDesigner are kept. Each kept designer is closed before its bounds
                // are read, and everything else is dropped from the selection below.
                foreach (object item in selectedComponents)
                {
                    IComponent component = item as IComponent;
                    if (component != null && originalSection.Controls.Contains(component as ARControl))
                    {
                        ReportControlDesigner designer = host.GetDesigner(component) as ReportControlDesigner;
                        if (designer != null)
                        {
                            selected.Add(component);
                            designer.CloseDesigner();
                            // Bounds are converted to pixels and folded into a running union.
                            // Example: pixel bounds (10,20,30,40) and (50,5,20,10) give minX 10,
                            // minY 5, maxRight 70 and maxBottom 60.
                            RectangleF bounds = DesignerSettings.RectangleToPixels(designer.Control.Bounds);
                            if (bounds.X < minX)
                            {
                                minX = bounds.X;
                            }
                            if (bounds.Y < minY)
                            {
                                minY = bounds.Y;
                            }
                            if (bounds.Right > maxRight)
                            {
                                maxRight = bounds.Right;
                            }
                            if (bounds.Bottom > maxBottom)
                            {
                                maxBottom = bounds.Bottom;
                            }
                            designers.Add(designer);
                        }
                    }
                }

                object[] components = new object[selected.Count];
                selected.CopyTo(components, 0);
                // Replacing the selection makes it match the designers list exactly.
                selectionService.SetSelectedComponents(components, SelectionTypes.Replace);
                // If nothing was kept, the minimums are still float.MaxValue. Resetting them to
                // zero gives an empty rectangle at the origin, since the maximums are still zero.
                if (minX == float.MaxValue)
                {
                    minX = 0f;
                }
                if (minY == float.MaxValue)
                {
                    minY = 0f;
                }
                // Continuing the example, the drag bounds become (10,5,60,55).
                dragBoundsFromScreen.X = minX;
                dragBoundsFromScreen.Y = minY;
                dragBoundsFromScreen.Width = maxRight - minX;
                dragBoundsFromScreen.Height = maxBottom - minY;
            }
        }

        public Control DesignView
        {
            get
            {
                return designViewControl;
            }
        }

        /// <summary>
        /// Ends the drag at the screen point (dropX, dropY). sdc is the section control under the
        /// drop, or null to stay in the original section, and copy clones each control instead of
        /// moving it. All changes run inside one DesignerTransaction, and the report width and the
        /// section height are grown to fit the result.
        /// </summary>
        internal void DropControls(int dropX, int dropY, SectionDesignControl sdc, bool copy)
        {
            // Cleared first so the last outline is redrawn with the offsets it was drawn with,
            // before this method changes them.
            ClearDragFeedback();

            bool queryOk = true;
            bool containerChanged = false;
            Point dropPoint = new Point(dropX, dropY);
            Point pt;
            if (sdc != null)
            {
                pt = sdc.PointToClient(dropPoint);
            }
            else
            {
                pt = designViewControl.PointToClient(dropPoint);
            }
            // A drop left of the target's client area is clamped to x = 0, and the grab point is
            // replaced by the leftmost dragged control's Left scaled by DpiX. Example: a leftmost
            // Left of 0.5 at DpiX 96 gives initialX 48, so x below becomes -48.
            if (pt.X < 0)
            {
                pt.X = 0;

                float minX = float.MaxValue;

                foreach (ReportControlDesigner designer in designers)
                {
                    ARControl control = (ARControl)designer.Component;
                    if (control.Left < minX)
                    {
                        minX = control.Left;
                    }
                }

                initialX = (int)(minX * DesignerSettings.DpiX);

            }

            // Same clamp for drops above the target, using the topmost Top and DpiY.
            if (pt.Y < 0)
            {
                pt.Y = 0;

                float minY = float.MaxValue;

                foreach (ReportControlDesigner designer in designers)
                {
                    ARControl control = (ARControl)designer.Component;
                    if (control.Top < minY)
                    {
                        minY = control.Top;
                    }
                }

                initialY = (int)(minY * DesignerSettings.DpiY);
            }

            // x and y are the drop point less the grab point in target client pixels; each
            // designer's Drag receives them.
            int x = pt.X - initialX;
            int y = pt.Y - initialY;

            // Example: pt.X 100, initialX 40 and a screen origin X of 200 give x 60 and
            // deltaAfterDrag.X 60 - 200 - 40 = -180.
            deltaAfterDrag.X = x - screenOffsetFromInitial.X - initialX;
            deltaAfterDrag.Y = y - screenOffsetFromInitial.Y - initialY;

            // Ruler highlights set during feedback are removed unless the drag had no handle.
            if (offsetPoints != ZoomStep.None)
            {
                if (vRule != null)
                {
                    vRule.ClearHighlight();
                }
                if (hRule != null)
                {
                    hRule.ClearHighlight();
                }
            }

            // Largest right and bottom edges among the placed controls, starting from zero.
            SizeF maxWidthHeight = SizeF.Empty;
            // Copy drops clone a control by serializing it to a stream and deserializing it back.
            ControlSerializer serializer = new ControlSerializer(host);
            IReportDesigner designerService = ReportDesigner;
            IComponentChangeService componentChange = host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            PropertyDescriptor sectionControlsProp = null;
            PropertyDescriptor controlsProp = null;
            // The Controls descriptors are fetched only when a target section control is given;
            // they are used for the change notifications around adding and removing.
            if (sdc != null)
            {
                sectionControlsProp = TypeDescriptor.GetProperties(originalSection)["Controls"];
                controlsProp = TypeDescriptor.GetProperties(sdc.Section)["Controls"];
            }

            int iCount = designers.Count;

            // Parallel per-designer arrays; for copied controls ctrls holds the clone rather than
            // the source.
            RectangleF[] m_oldBounds = new RectangleF[iCount];
            RectangleF[] newBounds = new RectangleF[iCount];
            ARControl[] ctrls = new ARControl[iCount];

            int i = 0;
            // The transaction name depends on copy; GetString supplies the text and falls back to
            // the given English string.
            DesignerTransaction dt = host.CreateTransaction(copy ? DesignerSettings.GetString("PastingControls", "Pasting Controls") : DesignerSettings.GetString("MovingControls", "Moving Controls"));
            try
            {
                foreach (ReportControlDesigner designer in designers)
                {
                    ARControl control = designer.Component as ARControl;

                    ctrls[i] = control;
                    m_oldBounds[i] = control.Bounds;

                    // Cross-section drop. A copy is cloned, offered to the IReportDesigner service
                    // as a ControlAdd, added to the target section and moved. A move only sets
                    // containerChanged and falls through to the re-parenting below.
                    if (sdc != null && originalSection != sdc.Section)
                    {
                        if (copy)
                        {
                            Stream mStream = serializer.Serialize(new ARControl[] { control });
                            ARControl[] ctrlsCopy = serializer.Deserialize(mStream);
                            ARControl ctrlCopy = ctrlsCopy[0];
                            ReportControlDesigner designerCopy = host.GetDesigner(ctrlCopy) as ReportControlDesigner;
                            // queryOk is reset before each query, and stays true when there is no
                            // service. A service that sets it false vetoes this clone, which is
                            // then skipped without being added.
                            queryOk = true;
                            if (designerService != null)
                                designerService.OnLayoutChanging(LayoutChangeType.ControlAdd, SelectionType.Control, ctrlCopy.Name, null, null, null, sdc.Section.Name, ref queryOk);
                            if (queryOk == false)
                                continue;
                            // OnComponentChanging and OnComponentChanged bracket the Controls
                            // change so the host's change service records it within the
                            // transaction.
                            componentChange.OnComponentChanging(sdc.Section, controlsProp);
                            sdc.Section.Controls.Add(ctrlCopy);
                            componentChange.OnComponentChanged(sdc.Section, controlsProp, null, null);
                            // The clone takes the source's bounds through its property descriptor
                            // before Drag offsets it by x and y.
                            PropertyDescriptor pdBounds = TypeDescriptor.GetProperties(ctrlCopy)["Bounds"];
                            if (pdBounds != null)
                                pdBounds.SetValue(ctrlCopy, control.Bounds);
                            designerCopy.Drag(offsetPoints, x, y, false);
                            RectangleF mBounds = ctrlCopy.Bounds;
                            // PageBreak controls do not count toward the required print width, but
                            // they do count toward the section height.
                            if (mBounds.Right > maxWidthHeight.Width && !(ctrlCopy is PageBreak))
                                maxWidthHeight.Width = (mBounds.Right);
                            if (mBounds.Bottom > maxWidthHeight.Height)
                                maxWidthHeight.Height = (mBounds.Bottom);
                            ctrls[i] = ctrlCopy;
                            continue;
                        }
                        containerChanged = true;
                    }
                    else if (copy)
                    {
                        // Copy within one section, or with no target control: the clone goes into
                        // sdc's section, or into the original section when sdc is null. It is then
                        // placed and moved the same way as a cross-section copy.
                        Section targetSection = sdc != null ? sdc.Section : originalSection;
                        PropertyDescriptor targetControlsProp = sdc != null ? controlsProp : TypeDescriptor.GetProperties(originalSection)["Controls"];
                        Stream mStream = serializer.Serialize(new ARControl[] { control });
                        ARControl[] ctrlsCopy = serializer.Deserialize(mStream);
                        ARControl ctrlCopy = ctrlsCopy[0];
                        ReportControlDesigner designerCopy = host.GetDesigner(ctrlCopy) as ReportControlDesigner;
                        queryOk = true;
                        if (designerService != null)
                            designerService.OnLayoutChanging(LayoutChangeType.ControlAdd, SelectionType.Control, ctrlCopy.Name, null, null, null, targetSection.Name, ref queryOk);
                        if (queryOk == false)
                            continue;
                        componentChange.OnComponentChanging(targetSection, targetControlsProp);
                        targetSection.Controls.Add(ctrlCopy);
                        componentChange.OnComponentChanged(targetSection, targetControlsProp, null, null);
                        PropertyDescriptor pdBounds = TypeDescriptor.GetProperties(ctrlCopy)["Bounds"];

                        if (pdBounds != null)
                            pdBounds.SetValue(ctrlCopy, control.Bounds);
                        designerCopy.Drag(offsetPoints, x, y, false);

                        RectangleF mBounds = ctrlCopy.Bounds;
                        if (mBounds.Right > maxWidthHeight.Width && !(ctrlCopy is PageBreak))
                            maxWidthHeight.Width = (mBounds.Right);
                        if (mBounds.Bottom > maxWidthHeight.Height)
                            maxWidthHeight.Height = (mBounds.Bottom);

                        ctrls[i] = ctrlCopy;
                        continue;
                    }

                    // Reached only for moves, because every copy path ends in continue, so queryOk
                    // is still true here.
                    if (queryOk)
                    {
                        if (containerChanged)
                        {
                            // Re-parenting: m_bDestroy is set false only around Remove and
                            // restored to true right after. The same control instance is then
                            // added to the target section, and each step is bracketed by change
                            // notifications.
                            componentChange.OnComponentChanging(originalSection, sectionControlsProp);
                            originalSection.Controls.m_bDestroy = false;
                            originalSection.Controls.Remove(control);
                            originalSection.Controls.m_bDestroy = true;
                            componentChange.OnComponentChanged(originalSection, sectionControlsProp, null, null);
                            componentChange.OnComponentChanging(sdc.Section, controlsProp);
                            sdc.Section.Controls.Add(control);
                            componentChange.OnComponentChanged(sdc.Section, controlsProp, null, null);
                        }
                        // OldSectionName and NewSectionName are set on the designer before Drag,
                        // and they are equal when the control stays in its section.
                        if (containerChanged)
                        {
                            designer.OldSectionName = originalSection.Name;
                            designer.NewSectionName = sdc.Section.Name;
                        }
                        else
                        {
                            designer.OldSectionName = originalSection.Name;
                            designer.NewSectionName = originalSection.Name;
                        }
                        // Drag applies the x, y offset for the chosen handle; the resulting bounds
                        // feed the size check below.
                        designer.Drag(offsetPoints, x, y, false);
                        newBounds[i] = control.Bounds;
                        RectangleF mBounds = control.Bounds;
                        if (mBounds.Right > maxWidthHeight.Width && !(control is PageBreak))
                            maxWidthHeight.Width = (mBounds.Right);
                        if (mBounds.Bottom > maxWidthHeight.Height)
                            maxWidthHeight.Height = (mBounds.Bottom);
                    }
                    i++;
                }
                // PrintWidth is grown when the rightmost non-PageBreak control now extends past
                // it, and is never shrunk here. Setting it through the property descriptor lets
                // the designer's change notifications see it inside the transaction.
                ActiveReport3 rDoc = host.RootComponent as ActiveReport3;
                if (rDoc != null && rDoc.PrintWidth < maxWidthHeight.Width)
                {
                    PropertyDescriptor docPropWidth = TypeDescriptor.GetProperties(rDoc)["PrintWidth"];
                    docPropWidth.SetValue(rDoc, maxWidthHeight.Width);
                }
                // The target section's Height is grown the same way; when sdc is null no section
                // is resized.
                if (sdc != null && sdc.Section != null && sdc.Section.Height < maxWidthHeight.Height)
                {
                    PropertyDescriptor bandPropHeight = TypeDescriptor.GetProperties(sdc.Section)["Height"];
                    bandPropHeight.SetValue(sdc.Section, maxWidthHeight.Height);
                }
                // Commit keeps all the changes as one unit. If an exception skips it, disposing
                // the uncommitted transaction in finally cancels it.
                dt.Commit();
            }
            finally
            {
                if (dt != null)
                {
                    ((IDisposable)dt).Dispose();
                }
            }
        }
        /// <summary>
        /// Moves one end of a Line by (changeX, changeY), returns the new point and stores the
        /// unmoved point in oldPoint; changeType is always set to ControlSize. Example: LineEnd of
        /// a line ending at (2,1) with change (0.5,0) gives oldPoint (2,1) and returns (2.5,1). Any
        /// other hit point returns PointF.Empty and leaves oldPoint unchanged.
        /// </summary>
        PointF ResizeLine(ZoomStep hitPoint, Line original, float changeX, float changeY, ref PointF oldPoint, ref LayoutChangeType changeType)
        {
            changeType = LayoutChangeType.ControlSize;
            PointF point = PointF.Empty;
            switch (hitPoint)
            {
                case ZoomStep.LineStart:
                    point = new PointF(original.X1, original.Y1);
                    oldPoint = point;
                    point.X += changeX;
                    point.Y += changeY;
                    break;
                case ZoomStep.LineEnd:
                    point = new PointF(original.X2, original.Y2);
                    oldPoint = point;
                    point.X += changeX;
                    point.Y += changeY;
                    break;
            }
            return point;
        }
        /// <summary>
        /// Resize Control on keyboard
        /// </summary>
        /// <param name="hitPoint">Point on square</param>
        /// <param name="bounds">current Control bounds</param>
        /// <param name="changeX">resize by X</param>
        /// <param name="changeY">resize by Y</param>
        /// <returns>result recangle</returns>
        RectangleF ResizeControl(ZoomStep hitPoint, RectangleF bounds, float changeX, float changeY, ref LayoutChangeType changeType)
        {
            // The changes are converted with ToInchesX and ToInchesY before being added. Left and
            // top handles add the change to both position and size, right and bottom handles
            // change only size, and SelectionBorderMove changes only position. Any other hit point
            // leaves changeType as passed in and returns the bounds unchanged.
            float x = bounds.X;
            float y = bounds.Y;
            float w = bounds.Width;
            float h = bounds.Height;

            switch (hitPoint)
            {
                case ZoomStep.SelectionBorderBottom:
                    changeType = LayoutChangeType.ControlSize;
                    h = h + DesignerSettings.ToInchesY(changeY);
                    break;
                case ZoomStep.SelectionBorderLeft:
                    changeType = LayoutChangeType.ControlSize;
                    x = x + DesignerSettings.ToInchesX(changeX);
                    w = w + DesignerSettings.ToInchesX(changeX);
                    break;
                case ZoomStep.SelectionBorderLeftBottom:
                    changeType = LayoutChangeType.ControlSize;
                    x = x + DesignerSettings.ToInchesX(changeX);
                    y = y + DesignerSettings.ToInchesY(changeY);
                    w = w + DesignerSettings.ToInchesX(changeX);
                    h = h + DesignerSettings.ToInchesY(changeY);
                    break;
                case ZoomStep.SelectionBorderRightBottom:
                    changeType = LayoutChangeType.ControlSize;
                    w = w + DesignerSettings.ToInchesX(changeX);
                    h = h + DesignerSettings.ToInchesY(changeY);
                    break;
                case ZoomStep.SelectionBorderRight:
                    changeType = LayoutChangeType.ControlSize;
                    w = w + DesignerSettings.ToInchesX(changeX);
                    break;
                case ZoomStep.SelectionBorderTop:
                    changeType = LayoutChangeType.ControlSize;
                    y = y + DesignerSettings.ToInchesY(changeY);
                    h = h + DesignerSettings.ToInchesY(changeY);
                    break;
                case ZoomStep.SelectionBorderTopLeft:
                    changeType = LayoutChangeType.ControlSize;
                    x = x + DesignerSettings.ToInchesX(changeX);
                    y = y + DesignerSettings.ToInchesY(changeY);
                    w = w + DesignerSettings.ToInchesX(changeX);
                    h = h + DesignerSettings.ToInchesY(changeY);
                    break;
                case ZoomStep.SelectionBorderTopRight:
                    changeType = LayoutChangeType.ControlSize;
                    y = y + DesignerSettings.ToInchesY(changeY);
                    w = w + DesignerSettings.ToInchesX(changeX);
                    h = h + DesignerSettings.ToInchesY(changeY);
                    break;
                case ZoomStep.SelectionBorderMove:
                    changeType = LayoutChangeType.ControlMove;
                    x = x + DesignerSettings.ToInchesX(changeX);
                    y = y + DesignerSettings.ToInchesY(changeY);
                    break;
            }

            return new RectangleF(x, y, w, h);
        }
        /// <summary>
        /// Applies a pixel drag (x, y) to bounds for the grabbed handle and enforces a minimum of
        /// smallestSize times zoomVal on both sides. It then snaps to the grid when SnapToGrid is
        /// on. Each switch handles one concern (left position, top position, left width, right
        /// width, top height, bottom height), so a corner handle falls into two or more of them.
        /// </summary>
        RectangleF ResizeControl(ZoomStep hitTestPoint, RectangleF bounds, float x, float y, int smallestSize, float zoomVal)
        {
            float originalX = bounds.X;
            float originalY = bounds.Y;
            float originalWidth = bounds.Width;
            float originalHeight = bounds.Height;
            // Ends true for the eight edge and corner handles and stays false for
            // SelectionBorderMove and any other value. It is passed as updateSize when snapping,
            // so a move snaps only the location.
            bool jumpedX = false;
            switch (hitTestPoint)
            {
                case ZoomStep.SelectionBorderTopLeft:
                case ZoomStep.SelectionBorderLeftBottom:
                case ZoomStep.SelectionBorderLeft:
                case ZoomStep.SelectionBorderMove:
                    if (hitTestPoint != ZoomStep.SelectionBorderMove)
                    {
                        jumpedX = true;
                    }
                    bounds.X = bounds.X + x;
                    break;
            }

            switch (hitTestPoint)
            {
                case ZoomStep.SelectionBorderTopLeft:
                case ZoomStep.SelectionBorderTopRight:
                case ZoomStep.SelectionBorderTop:
                case ZoomStep.SelectionBorderMove:
                    if (hitTestPoint != ZoomStep.SelectionBorderMove)
                    {
                        jumpedX = true;
                    }
                    bounds.Y = bounds.Y + y;
                    break;
            }


            // Left handles shrink width by x. If that falls below the minimum, width becomes the
            // minimum and X is moved so the right edge keeps its original place. Example: X 100,
            // width 20, x 18 and minimum 6 give X 114 and width 6, with the right edge still at
            // 120.
            switch (hitTestPoint)
            {
                case ZoomStep.SelectionBorderTopLeft:
                case ZoomStep.SelectionBorderLeft:
                case ZoomStep.SelectionBorderLeftBottom:
                    jumpedX = true;
                    bounds.Width = bounds.Width - x;	// width
                    // The test is true exactly when the new width is below the minimum.
                    if (bounds.Width < Math.Max(bounds.Width, (float)smallestSize * zoomVal))
                    {
                        bounds.X = originalX + originalWidth - Math.Max(bounds.Width, (float)smallestSize * zoomVal);
                        bounds.Width = Math.Max(bounds.Width, (float)smallestSize * zoomVal);
                    }
                    break;
            }

            // Right handles only grow width by x; any shortfall is caught by the final clamp,
            // which keeps X and so moves the right edge.
            switch (hitTestPoint)
            {
                case ZoomStep.SelectionBorderTopRight:
                case ZoomStep.SelectionBorderRight:
                case ZoomStep.SelectionBorderRightBottom:
                    jumpedX = true;
                    bounds.Width = bounds.Width + x;
                    break;
            }


            // Top handles mirror the left case and keep the bottom edge fixed when the height
            // would drop below the minimum.
            switch (hitTestPoint)
            {
                case ZoomStep.SelectionBorderTopLeft:
                case ZoomStep.SelectionBorderTop:
                case ZoomStep.SelectionBorderTopRight:
                    jumpedX = true;
                    bounds.Height = bounds.Height - y; // height
                    if (bounds.Height < Math.Max(bounds.Height, (float)smallestSize * zoomVal))
                    {
                        bounds.Y = originalY + originalHeight - Math.Max(bounds.Height, (float)smallestSize * zoomVal);
                        bounds.Height = Math.Max(bounds.Height, (float)smallestSize * zoomVal);
                    }
                    break;
            }
            switch (hitTestPoint)
            {
                case ZoomStep.SelectionBorderLeftBottom:
                case ZoomStep.SelectionBorderBottom:
                case ZoomStep.SelectionBorderRightBottom:
                    jumpedX = true;
                    bounds.Height = bounds.Height + y;
                    break;
            }

            // Final clamp for every handle, covering bottom and right drags and moves as well.
            bounds.Width = Math.Max(bounds.Width, (float)smallestSize * zoomVal);
            bounds.Height = Math.Max(bounds.Height, (float)smallestSize * zoomVal);

            // bounds is rounded to whole pixels before snapping.
            if (DesignerSettings.SnapToGrid)
            {
                bounds = GetSnapToGridUpdatedRect(Rectangle.Round(bounds), true, jumpedX);
            }
            return bounds;
        }

        /// <summary>
        /// Snaps a rectangle to the grid, whose cell is the designer grid spacing times the surface
        /// zoom, rounded to whole pixels. When updateLocation is false the rectangle is returned as
        /// given, whatever updateSize is.
        /// </summary>
        public virtual RectangleF GetSnapToGridUpdatedRect(RectangleF dragRect, bool updateLocation, bool updateSize)
        {
            if (updateLocation)
            {
                RectangleF tempRect = dragRect;
                float actualX = dragRect.X;
                float actualY = dragRect.Y;
                float right = dragRect.X + dragRect.Width;
                float bottom = dragRect.Y + dragRect.Height;
                SizeF ptGridSize = Size.Round(new SizeF(DesignerSettings.GridSpacingX * designSurface.Zoom, DesignerSettings.GridSpacingY * designSurface.Zoom));
                // Adding half a cell with the sign of the coordinate, then truncating toward zero,
                // rounds to the nearest grid line on both sides of zero. Example: with cell 8, X
                // 13 gives (13+4)/8 = 2.125, truncated to 2, so X becomes 16, and X -13 becomes
                // -16.
                float offset = (((ptGridSize.Width / 2) * (actualX < 0 ? -1 : 1)));
                float height = ((ptGridSize.Height / 2) * (actualY < 0 ? -1 : 1));

                tempRect.X = ((int)((actualX + offset) / (ptGridSize.Width))) * (ptGridSize.Width);
                tempRect.Y = ((int)((actualY + height) / (ptGridSize.Height))) * (ptGridSize.Height);

                offset = (((ptGridSize.Width / 2) * (right < 0 ? -1 : 1)));
                height = ((ptGridSize.Height / 2) * (bottom < 0 ? -1 : 1));

                // With updateSize the right and bottom edges are snapped the same way, and the
                // size becomes the distance between the snapped edges. Example: X 13 and width 30
                // put the right edge at 43, which snaps to 40, so width is 40 - 16 = 24.
                if (updateSize)
                {
                    tempRect.Width = ((int)((right + offset) / (ptGridSize.Width))) * (ptGridSize.Width) - tempRect.X;
                    tempRect.Height = ((int)((bottom + height) / (ptGridSize.Height))) * (ptGridSize.Height) - tempRect.Y;
                }

                return tempRect;
            }

            return dragRect;
        }


        /// <summary>
        /// Acts only when feedbackShown is set. Each designer's DrawDragFeedback is called again
        /// with the view's back color and the same screen origin and deltaAfterDrag as the last
        /// update.
        /// </summary>
        public void ClearDragFeedback()
        {
            if (feedbackShown)
            {
                Point ptCurrent = screenOffsetFromInitial;
                Point deltaPoint = Point.Empty;
                // update dirty if the view was scrolled
                if (!lastAutoScrollPosition.IsEmpty)
                {
                    // Once an update has run, deltaPoint is the scroll change since that update.
                    // The ruler highlight is set again from the drag bounds shifted or resized by
                    // that change, not by the mouse offset. Example: AutoScrollPosition going from
                    // (0,-40) to (0,-60) gives deltaPoint.Y -20.
                    Point ptAutoScroll = ((ScrollableControl)designViewControl.Parent).AutoScrollPosition;
                    deltaPoint.X = ptAutoScroll.X - lastAutoScrollPosition.X;
                    deltaPoint.Y = ptAutoScroll.Y - lastAutoScrollPosition.Y;
                    if (offsetPoints == ZoomStep.SelectionBorderMove)
                    {
                        int iIndex = report.Sections.IndexOf(originalSection);
                        if (vRule != null)
                        {
                            vRule.SetHighlight(iIndex, deltaPoint.Y + dragBoundsFromScreen.Y * designSurface.Zoom, dragBoundsFromScreen.Height * designSurface.Zoom);
                        }
                        if (hRule != null)
                        {
                            hRule.SetHighlight(iIndex, deltaPoint.X + dragBoundsFromScreen.X * designSurface.Zoom, dragBoundsFromScreen.Width * designSurface.Zoom);
                        }
                    }
                    else if (offsetPoints != ZoomStep.None)
                    {
                        RectangleF newBounds = ResizeControl(offsetPoints,
                            dragBoundsFromScreen, deltaPoint.X, deltaPoint.Y, sizerID, designSurface.Zoom);


                        int iIndex = report.Sections.IndexOf(originalSection);
                        if (vRule != null)
                        {
                            vRule.SetHighlight(iIndex, newBounds.Y * designSurface.Zoom, newBounds.Height * designSurface.Zoom);
                        }
                        if (hRule != null)
                        {
                            hRule.SetHighlight(iIndex, newBounds.X * designSurface.Zoom, newBounds.Width * designSurface.Zoom);
                        }
                    }
                }

                feedbackShown = false;
                foreach (ReportControlDesigner designer in designers)
                {
                    designer.DrawDragFeedback(offsetPoints, designViewControl.BackColor, ptCurrent, deltaAfterDrag);
                }

                // A scroll change since the last update invalidates the view so it repaints at its
                // new position.
                if (!deltaPoint.IsEmpty)
                {
                    designViewControl.Invalidate();
                }
            }
        }

        /// <summary>
        /// Redraws the drag outline and ruler highlight for the current mouse position. It clears
        /// the previous ones first, so each designer has at most one outline drawn at a time.
        /// </summary>
        public void UpdateDragFeedback()
        {
            ClearDragFeedback();

            // get mouse pointer
            Point ptCurrent = System.Windows.Forms.Control.MousePosition;

            // The offset is the mouse position in view client pixels less the grab point. Example:
            // view origin at screen (200,100), grab point (40,30) and mouse at (260,150) give
            // deltaAfterDrag (20,20).
            deltaAfterDrag.X = ptCurrent.X - screenOffsetFromInitial.X - initialX;
            deltaAfterDrag.Y = ptCurrent.Y - screenOffsetFromInitial.Y - initialY;

            Point ptAutoScroll = ((ScrollableControl)designViewControl.Parent).AutoScrollPosition;

            foreach (ReportControlDesigner designer in designers)
            {
                designer.DrawDragFeedback(offsetPoints, designViewControl.BackColor, screenOffsetFromInitial, deltaAfterDrag);
                // Each pass overwrites sizerID, so the minimum size used for the highlight is the
                // last designer's SmallestSize.
                sizerID = designer.SmallestSize;
            }
            // For a move, the zoomed drag bounds are shifted by the pixel offset. For a resize,
            // ResizeControl first applies the unzoomed offset to the drag bounds, and the result
            // is then scaled by the zoom.
            if (offsetPoints == ZoomStep.SelectionBorderMove)
            {
                // The original section's index in the report is passed to each ruler along with
                // the highlight.
                int iIndex = report.Sections.IndexOf(originalSection);
                if (vRule != null)
                {
                    vRule.SetHighlight(iIndex, deltaAfterDrag.Y + dragBoundsFromScreen.Y * designSurface.Zoom, dragBoundsFromScreen.Height * designSurface.Zoom);
                }
                if (hRule != null)
                {
                    hRule.SetHighlight(iIndex, deltaAfterDrag.X + dragBoundsFromScreen.X * designSurface.Zoom, dragBoundsFromScreen.Width * designSurface.Zoom);
                }
            }
            else if (offsetPoints != ZoomStep.None)
            {
                RectangleF newBounds = ResizeControl(offsetPoints,
                    dragBoundsFromScreen, deltaAfterDrag.X, deltaAfterDrag.Y, sizerID, designSurface.Zoom);
                int iIndex = report.Sections.IndexOf(originalSection);
                if (vRule != null)
                {
                    vRule.SetHighlight(iIndex, newBounds.Y * designSurface.Zoom, newBounds.Height * designSurface.Zoom);
                }
                if (hRule != null)
                {
                    hRule.SetHighlight(iIndex, newBounds.X * designSurface.Zoom, newBounds.Width * designSurface.Zoom);
                }

            }

            // The scroll position is recorded and feedbackShown set last, so the next
            // ClearDragFeedback redraws this drawing and can account for any scroll in between.
            lastAutoScrollPosition = ptAutoScroll;
            feedbackShown = true;
        }
    }
}
