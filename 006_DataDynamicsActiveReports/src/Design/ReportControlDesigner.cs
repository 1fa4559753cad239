/*
 * Acts as the design-time helper for a report control: it turns mouse positions and drag offsets
 * in pixels into the control's own Location, Size and Bounds, and draws the selection frame, grab
 * handles and drag outline. Pixel values are converted by dividing by the DPI settings and then by
 * zoomFactor, and reads do the reverse. zoomFactor is the one piece of state the conversions
 * share; it is set through Zoom or as a side effect of GetHitTest, so a hit test should come
 * before Drag or the adornment drawing for the current zoom. A typical gesture runs GetHitTest,
 * then GetCursor, then DrawDragFeedback while the mouse moves, and finally Drag, where
 * AdjustBounds and optional grid snapping produce the new rectangle. PreFilterProperties also
 * swaps the control's Location, Size and RoundingRadius descriptors for ones backed by this
 * designer.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Security.Permissions;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Data;

namespace DataDynamics.ActiveReports.Design
{	
	public class ReportControlDesigner : ComponentDesigner
	{		
		/// <summary>
		/// Smallest width or height, before zoom, that AdjustBounds allows. It is multiplied by
		/// zoomFactor, so it is 5 pixels at zoom 1 and 10 at zoom 2.
		/// </summary>
		private const int MinimumSize = 5;
        protected ARControl designedControl;
		/// <summary>
		/// Size of one grab handle. It also sets how far the hit-test area and the selection frame
		/// extend beyond the control on each side.
		/// </summary>
		protected static readonly Size HandleSize = new Size(7, 7);
        /// <summary>
        /// Set in Initialize from the prefix of the host package version string.
        /// </summary>
        private bool isNewerVisualStudio;
        protected bool suppressUpdates;
        /// <summary>
        /// Scale between the control's stored bounds and the drawn bounds. The conversion setters
        /// divide by it, so it must not be zero.
        /// </summary>
        protected float zoomFactor = 1;
        protected string previousSectionName;
        protected string newSectionName;
        private string outputFormatCurrencyCulture;

        public ReportControlDesigner()
        {
        }

        internal string OldSectionName
        {
            get { return previousSectionName; }
            set
            {
                // Skips the assignment when the name is unchanged; nothing else happens in either
                // case.
                if(previousSectionName == value)
                    return;
                previousSectionName = value;
            }
        }
        internal string NewSectionName
        {
            get { return newSectionName; }
            set
            {
                if(newSectionName == value)
                    return;
                newSectionName = value;
            }
        }

		public int SmallestSize
		{
			get {return MinimumSize;}
		}

		public ARControl Control
		{
			get 
			{
				// Resolves lazily, because Initialize may not have run yet; the result stays null
				// when the component is not an ARControl.
				if(designedControl == null)
					designedControl = Component as ARControl;
				return designedControl;
			}
		}
	
		/// <summary>
		/// Write-only; the value is used by every later pixel conversion and by the minimum size
		/// and grid spacing in AdjustBounds and snapping.
		/// </summary>
		public virtual float Zoom
		{
			set 
			{
				zoomFactor = value;
			}
		}

        //The two below sets are for the Mouse
        private PointF LocationPixel
        {
            set
            {
                // Worked example: with DpiX 96 and zoom 2, a pixel X of 192 becomes 2 here and
                // then 1 in LocationInches.
                value.X /= Resources.DesignerSettings.DpiX;
                value.Y /= Resources.DesignerSettings.DpiY;
                LocationInches = value;
            }
        }
        private SizeF SizePixel
        {
            set
            {
                value.Width /= Resources.DesignerSettings.DpiX;
                value.Height /= Resources.DesignerSettings.DpiY;
                SizeInches = value;
            }
        }
        /// <summary>
        /// Drawn rectangle in pixels, equal to the control's Bounds times zoomFactor times DPI. The
        /// setter applies the exact inverse.
        /// </summary>
        private RectangleF BoundsPixel
        {
            get
            {
                RectangleF bounds = BoundsInches;
                bounds.X *= Resources.DesignerSettings.DpiX;
                bounds.Y *= Resources.DesignerSettings.DpiY;
                bounds.Width *= Resources.DesignerSettings.DpiX;
                bounds.Height *= Resources.DesignerSettings.DpiY;
                return bounds;
            }
            set
            {
                value.X /= Resources.DesignerSettings.DpiX;
                value.Y /= Resources.DesignerSettings.DpiY;
                value.Width /= Resources.DesignerSettings.DpiX;
                value.Height /= Resources.DesignerSettings.DpiY;
                BoundsInches = value;
            }
        }

        private RectangleF BoundsInches
        {
            get
            {
                // Goes through the component's property descriptor rather than a direct property,
                // so the design environment can observe the change. The getter expects a Bounds
                // property to exist, while the setter silently skips when it is missing.
                PropertyDescriptor pd = TypeDescriptor.GetProperties(Component)["Bounds"];
                RectangleF bounds = (RectangleF)pd.GetValue(Component);
                bounds.X *= zoomFactor;
                bounds.Y *= zoomFactor;
                bounds.Width *= zoomFactor;
                bounds.Height *= zoomFactor;
                return bounds;

            }
            set
            {
                value.X /= zoomFactor;
                value.Y /= zoomFactor;
                value.Width /= zoomFactor;
                value.Height /= zoomFactor;
                PropertyDescriptor pd = TypeDescriptor.GetProperties(Component)["Bounds"];
                if (pd != null)
                    pd.SetValue(Component, value);
            }			
        }
        private PointF LocationInches
        {

            set
            {
                // Undoes the zoom applied on read, so the stored Location stays independent of the
                // current zoom.
                value.X /= zoomFactor;
                value.Y /= zoomFactor;
                PropertyDescriptor pd = TypeDescriptor.GetProperties(Component)["Location"];
                if (pd != null)
                    pd.SetValue(Component, value);
            }
        }

        private SizeF SizeInches
        {
            set
            {
                // Same zoom removal as LocationInches, applied to the size; no Size property means
                // no change.
                value.Width /= zoomFactor;
                value.Height /= zoomFactor;
                PropertyDescriptor pd = TypeDescriptor.GetProperties(Component)["Size"];
                if (pd != null)
                    pd.SetValue(Component, value);
            }
        }

        #region Initialization

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            designedControl = component as ARControl;
            // The version check only runs when the host offers IPackageService; otherwise the flag
            // stays false.
            IPackageService ps = GetService(typeof(IPackageService)) as IPackageService;
            if(ps != null)
            {
                string version = ps.Version;
                isNewerVisualStudio = version.StartsWith("8.") || version.StartsWith("9.");
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// For every component except Line, rebuilds the Location, Size and RoundingRadius
        /// descriptors so they are served by this designer's private properties of the same names.
        /// Each rebuilt descriptor keeps the Category and Description of the one it replaces.
        /// Location and Size are hidden from serialization, while RoundingRadius stays serialized.
        /// </summary>
        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);
            Attribute prop1 = null;
            Attribute prop2 = null;

            //Line control does not require Location and Size properties.
            if(Component is Line)
                return;

            //Save Category and Description attributes
            if (properties.Contains("Location"))
            {
                // If a property carries several category or description attributes, the last one
                // found is kept.
                foreach (Attribute attrib in ((PropertyDescriptor)properties["Location"]).Attributes)
                {
                    if (attrib is CategoryAttribute)
                        prop1 = attrib;
                    if (attrib is DescriptionAttribute)
                        prop2 = attrib;                    
                }
                //Remove old properties
                properties.Remove("Location");
                //Add "Location" property
                properties["Location"] = TypeDescriptor.CreateProperty(typeof(ReportControlDesigner),
                    "Location", typeof(PointF), 
					BrowsableAttribute.Yes,
                    new TypeConverterAttribute(typeof(PointFTypeConverter)),
                    new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden), 
                    prop1, prop2);
            }

            //Add the same Category and Desription for Size
            if (properties.Contains("Size"))
            {
                foreach (Attribute attrib in ((PropertyDescriptor)properties["Size"]).Attributes)
                {
                    if (attrib is CategoryAttribute)
                        prop1 = attrib;
                    if (attrib is DescriptionAttribute)
                        prop2 = attrib;
                }
                //Remove old properties
                properties.Remove("Size");
                //Add "Size" property
                properties["Size"] = TypeDescriptor.CreateProperty(typeof(ReportControlDesigner),
                    "Size", typeof(SizeF),
					BrowsableAttribute.Yes,
                    new TypeConverterAttribute(typeof(SizeFConverter)),
                    new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden),
                    prop1, prop2);
            }

            //Add the rounding radius property
            if (properties.Contains("RoundingRadius"))
            {
                foreach (Attribute attrib in ((PropertyDescriptor)properties["RoundingRadius"]).Attributes)
                {
                    if (attrib is CategoryAttribute)
                        prop1 = attrib;
                    if (attrib is DescriptionAttribute)
                        prop2 = attrib;
                }
                properties.Remove("RoundingRadius");
                // Created only when the component exposes RoundingRadius, which is what makes the
                // Shape cast in the backing property reachable.
                properties["RoundingRadius"] = TypeDescriptor.CreateProperty(typeof(ReportControlDesigner),
                    "RoundingRadius", typeof(float),
					BrowsableAttribute.Yes,
                    new TypeConverterAttribute(typeof(RoundingRadiusConverter)),
                    new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
                    prop1, prop2);
            }
        }                      

        /// <summary>
        /// Backing property for the RoundingRadius descriptor built in PreFilterProperties.
        /// </summary>
        private float RoundingRadius
        {
            get { return ((Shape) Control).RoundingRadius; }
            set { ((Shape) Control).RoundingRadius = value; }
        }
        /// <summary>
        /// Backing property for the replacement Location descriptor; it forwards to the control
        /// directly, without the zoom or DPI conversions.
        /// </summary>
        private PointF Location
        {
            get { return Control.Location; }
            set { Control.Location = value; }
        }

        private SizeF Size
        {
            get { return Control.Size; }
            set { Control.Size = value; }
        }

        #endregion Properties        

        #region Implementation        

        /// <summary>
        /// Applies a mouse offset (x, y, in pixels) to bounds according to the grabbed handle.
        /// Inside moves X and Y without resizing. Left and top handles move that edge and shrink
        /// the size. Right and bottom handles only grow the size. adjusted stays false for None or
        /// any value not listed. snapSize is true for every handle but Inside, so a plain move
        /// never snaps the size.
        /// </summary>
        private RectangleF AdjustBounds(ZoomStep hitTestPoint, RectangleF bounds, float x, float y, bool adjustSize, out bool adjusted)
        {
            adjusted = false;
            float startLeft = bounds.X;
            float startTop = bounds.Y;
            float startWidth = bounds.Width;
            float startHeight = bounds.Height;
            bool snapSize = false;
            switch(hitTestPoint)
            {
                case ZoomStep.TopLeft:
                case ZoomStep.CenterLeft:
                case ZoomStep.BottomLeft:
                case ZoomStep.Inside:
                    if (hitTestPoint != ZoomStep.Inside) 
                        snapSize = true;
                    adjusted = true;
                    // Left-side handles and Inside both move the left edge; for a left handle the
                    // width is compensated in the third switch.
                    bounds.X += x;
                    break;
            } //switch

            switch(hitTestPoint)
            {
                case ZoomStep.TopLeft:
                case ZoomStep.TopMiddle:
                case ZoomStep.TopRight:
                case ZoomStep.Inside:
                    if (hitTestPoint != ZoomStep.Inside) 
                        snapSize = true;
                    adjusted = true;
                    bounds.Y += y;
                    break;
            } //switch

            switch(hitTestPoint)
            {
                case ZoomStep.TopLeft:
                case ZoomStep.CenterLeft:
                case ZoomStep.BottomLeft:
                    snapSize = true;
                    adjusted = true;
                    bounds.Width -= x;
                    // True only when the width fell below the zoomed minimum. Example at zoom 1: X
                    // 100, width 20, x +30 gives width -10, so X becomes 100+20-5 = 115 and width
                    // 5, keeping the right edge at 120.
                    if (bounds.Width < Math.Max(bounds.Width, MinimumSize*zoomFactor))
                    {
                        bounds.X = startLeft + startWidth - Math.Max(bounds.Width, MinimumSize*zoomFactor);
                        bounds.Width = Math.Max(bounds.Width, MinimumSize*zoomFactor);
                    }
                    break;
            } //switch

            switch(hitTestPoint)		
            {
                case ZoomStep.TopRight:
                case ZoomStep.CenterRight:
                case ZoomStep.BottomRight:
                    snapSize = true;
                    adjusted = true;
                    // Right-side growth is not clamped here; the clamp after the switches covers
                    // it, leaving X untouched.
                    bounds.Width += x;
                    break;
            } //switch

            switch(hitTestPoint)
            {
                case ZoomStep.TopLeft:
                case ZoomStep.TopMiddle:
                case ZoomStep.TopRight:                
                    snapSize = true;
                    adjusted = true;
                    bounds.Height -= y;
                    if (bounds.Height < Math.Max(bounds.Height, MinimumSize*zoomFactor))
                    {
                        // Mirrors the left-edge clamp, keeping the bottom edge fixed when a top
                        // handle is dragged past the minimum height.
                        bounds.Y = startTop + startHeight - Math.Max(bounds.Height, MinimumSize*zoomFactor);
                        bounds.Height = Math.Max(bounds.Height, MinimumSize*zoomFactor);
                    }
                    break;
            } //switch

            switch(hitTestPoint)
            {
                case ZoomStep.BottomLeft:
                case ZoomStep.BottomMiddle:
                case ZoomStep.BottomRight:
                    snapSize = true;
                    adjusted = true;
                    bounds.Height += y;
                    break;
            } //switch

            // Catches right and bottom handle resizes, and any other shrink, that went under the
            // minimum.
            bounds.Width = Math.Max(bounds.Width, MinimumSize*zoomFactor);
            bounds.Height = Math.Max(bounds.Height, MinimumSize*zoomFactor);

            if(Resources.DesignerSettings.SnapToGrid)
            {
                // adjustSize decides whether to snap at all and snapSize whether the size is
                // snapped too; with adjustSize false the rectangle comes back unsnapped.
                bounds = GetSnapToGridUpdatedRect(bounds, adjustSize, snapSize);
            }			
			
            return bounds;
        }
                		
        // Given a rectangle, retrieves a new rect with updated location information
        // by rounding the coordinates to an arbitrary grid size, snapping the
        // control bounds to a pre-defined grid.  The location is snapped only when
        // updateLocation is set, the size too when updateSize is set.
        public virtual RectangleF GetSnapToGridUpdatedRect(RectangleF dragRect,
            bool updateLocation, bool updateSize)
        {
            if (updateLocation)
            {
                RectangleF newDragRect = dragRect;
                float startLeft = dragRect.X;
                float startTop = dragRect.Y;
                float startRight = dragRect.X + dragRect.Width;
                float startBottom = dragRect.Y + dragRect.Height;

				// Grid spacing is scaled by the current zoom so the snap points line up with the
				// drawn bounds.
				float gridX = Resources.DesignerSettings.GridSpacingX*zoomFactor;
				float gridY = Resources.DesignerSettings.GridSpacingY*zoomFactor;

				newDragRect.X = SnapValue(startLeft, gridX);
				newDragRect.Y = SnapValue(startTop, gridY);


                if (updateSize)
                {
					// Snapping the right and bottom edges and subtracting the snapped origin keeps
					// both edges on the grid. Example with grid 8: X 13 and right 45 snap to 16
					// and 48, giving width 32.
					newDragRect.Width = SnapValue(startRight, gridX) - newDragRect.X;
                    newDragRect.Height = SnapValue(startBottom, gridY) - newDragRect.Y;
                }
                return newDragRect;
            }
            else
            {
                return dragRect;
            }
        }


		/// <summary>
		/// Snaps to grid.
		/// </summary>
		/// <param name="val">Value to snap.</param>
		/// <param name="step">Grid step.</param>
		private float SnapValue(float val, float step)
		{
			// Rounds to the nearest multiple of step. Math.Round rounds halves to even, so 12 with
			// step 8 goes to 16, but 4 goes to 0.
			return (float) Math.Round(val/step)*step;
		}

		#endregion Implementation                     

        // Determines hit test result (on which part of the control cursor is located).
        internal virtual ZoomStep GetHitTest(int x, int y, float zoomVal)
        {
            // Stores the zoom as a side effect, so later Drag and drawing calls use the same
            // scale.
            zoomFactor = zoomVal;
            RectangleF bounds = BoundsPixel;
			// Inflating by the handle size on each side means the handles, which lie just outside
			// the control, count as hits. Anything outside that band returns None.
			bounds.Inflate(HandleSize);
			if(!bounds.Contains(x, y))
                return ZoomStep.None;
            bounds = BoundsPixel;
            float gripSize = HandleSize.Width;
            // The top-left handle sits fully outside the corner. Example: bounds (100,100,50,20)
            // put it at (93,93,7,7).
            RectangleF r = new RectangleF(bounds.X - gripSize,bounds.Y - gripSize, HandleSize.Width, HandleSize.Height);
			if (r.Contains(x, y))
                return ZoomStep.TopLeft;
            // The same rectangle is moved one coordinate at a time: corners first, then the
            // middles. These positions must match those drawn in DrawAdornments.
            r.Y = bounds.Bottom;
			if (r.Contains(x, y))
                return ZoomStep.BottomLeft;
            r.X = bounds.Right;
			if (r.Contains(x, y))
                return ZoomStep.BottomRight;
            r.Y = bounds.Top - gripSize;
			if (r.Contains(x, y))
                return ZoomStep.TopRight;
            // Centred horizontally; for the example bounds, X = 100 + (50-7)/2 = 121.5.
            r.X = bounds.Left + (bounds.Width - gripSize)/2;
			if (r.Contains(x, y))
                return ZoomStep.TopMiddle;
            r.Y = bounds.Bottom;
			if (r.Contains(x, y))
                return ZoomStep.BottomMiddle;
            r.X = bounds.Left - gripSize;
            r.Y = bounds.Top + (bounds.Height - gripSize)/2;
			if (r.Contains(x, y))
                return ZoomStep.CenterLeft;
            r.X = bounds.Right;
            if (r.Contains(x, y)) 
                return ZoomStep.CenterRight;
            // Any point in the inflated area that is not on a handle, including the band between
            // handles, counts as Inside and so becomes a move.
            return ZoomStep.Inside;

        }

        /// <summary>
        /// Draws the selection frame around the bounds inflated by one handle width, then the eight
        /// handles clockwise from top-left. Each step moves one coordinate of r, using the same
        /// positions GetHitTest tests.
        /// </summary>
        public virtual void DrawAdornments(Graphics graphics, bool primary, Color backColor)
        {
            RectangleF bounds = BoundsPixel;
            float w = HandleSize.Width;
            float h = HandleSize.Height;
            float g = w;
            RectangleF r = new RectangleF(bounds.X - g, bounds.Y - g, w, h);
			Rectangle rr = Rectangle.Round(bounds);
			// The outer frame rectangle is rounded to integers before inflating, because
			// ControlPaint works with integer rectangles.
			rr.Inflate((int)g,(int)g);
			Rectangle unclippedRect = Rectangle.Round(bounds);
			ControlPaint.DrawSelectionFrame(graphics, primary, rr, unclippedRect, backColor);

			//top-left
			ControlPaint.DrawGrabHandle(graphics, Rectangle.Round(r), primary, true);
			//top-middle
			r.X = bounds.X + (bounds.Width - g)/2;
			ControlPaint.DrawGrabHandle(graphics, Rectangle.Round(r), primary, true);
			//top-right
			r.X = bounds.Right;
			ControlPaint.DrawGrabHandle(graphics, Rectangle.Round(r), primary, true);
			//center-right
			r.Y = bounds.Y + (bounds.Height-g)/2;
			ControlPaint.DrawGrabHandle(graphics, Rectangle.Round(r), primary, true);
			//bottom-right
			r.Y = bounds.Bottom;
			ControlPaint.DrawGrabHandle(graphics, Rectangle.Round(r), primary, true);
			//bottom-middle
			r.X = bounds.X + (bounds.Width - g)/2;
			ControlPaint.DrawGrabHandle(graphics, Rectangle.Round(r), primary, true);
			//bottom-left
			r.X = bounds.X - g;
			ControlPaint.DrawGrabHandle(graphics, Rectangle.Round(r), primary, true);
			//center-left
			r.Y = bounds.Y + (bounds.Height-g)/2;
			ControlPaint.DrawGrabHandle(graphics, Rectangle.Round(r), primary, true);
        }

        /// <summary>
        /// Maps each handle to the resize cursor along its axis and Inside to the move cursor; None
        /// and any other value give the default cursor.
        /// </summary>
        internal virtual Cursor GetCursor(ZoomStep hitObject)
        {
            Cursor cursor = Cursors.Default;
            switch(hitObject)
            {
                case ZoomStep.TopRight:
                case ZoomStep.BottomLeft:
                    cursor = Cursors.SizeNESW;
                    break;
                case ZoomStep.BottomRight:
                case ZoomStep.TopLeft:
                    cursor = Cursors.SizeNWSE;
                    break;
                case ZoomStep.TopMiddle:
                case ZoomStep.BottomMiddle:
                    cursor = Cursors.SizeNS;
                    break;
                case ZoomStep.CenterLeft:
                case ZoomStep.CenterRight:
                    cursor = Cursors.SizeWE;
                    break;
                case ZoomStep.Inside:
                    cursor = Cursors.SizeAll;
                    break;
            }
            return cursor;
        }

		// Called when the control is moved around.  Determines updated location.
        internal virtual void Drag(ZoomStep hitTestPoint, float x, float y, bool onePixel)
        {
            // Without a designer host no change is applied, since the move transaction needs one.
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host == null)
            {
                return;
            }

            // Construct new control rectangle
            RectangleF bounds = BoundsPixel;
            bool adjusted;
            // onePixel turns off snapping entirely, so the offset is applied exactly.
            bounds = AdjustBounds(hitTestPoint, bounds, x, y, !onePixel, out adjusted);
            if (!adjusted)
            {
                return;
            }
			// Clamped after snapping, so the control's origin never goes negative.
			bounds.X = Math.Max(bounds.X, 0);
			bounds.Y = Math.Max(bounds.Y, 0);

            if (hitTestPoint == ZoomStep.Inside)
            {
                // A move is wrapped in a named designer transaction and committed, so it is
                // grouped as one change. Disposing an uncommitted transaction cancels it.
                DesignerTransaction t = host.CreateTransaction("Move " + Component.Site.Name);
                using (t)
                {
                    LocationPixel = bounds.Location;
                    t.Commit();
                }
            }
            else
            {
                // Resizes set location and size as two separate property changes, outside any
                // transaction.
                LocationPixel = bounds.Location;
                SizePixel = bounds.Size;
            }
        }

        /// <summary>
        /// Shows where the control would land, computed with snapping on, without changing it. The
        /// rectangle is moved into screen coordinates by screenOffset because reversible lines are
        /// drawn on the screen. Drawing the same rectangle again erases it, so a caller can clear
        /// the previous outline before drawing the next.
        /// </summary>
        internal virtual void DrawDragFeedback(ZoomStep hitObject, Color backColor, PointF screenOffset, PointF mouseOffset)
        {
            // draw inverted rectangle
            bool adjusted;
            RectangleF newBounds = BoundsPixel;
            // Uses the same AdjustBounds as Drag, so the outline matches the result of a snapped
            // drag.
            newBounds = AdjustBounds(hitObject, BoundsPixel, mouseOffset.X, mouseOffset.Y, true, out adjusted);
            newBounds.Offset(screenOffset);
            // draw dragrect
            if(adjusted)
            {
                Point p1 = Point.Round(new PointF(newBounds.X, newBounds.Y));
                Point p2 = Point.Round(new PointF(newBounds.Right, newBounds.Y));
                ControlPaint.DrawReversibleLine(p1, p2, backColor);
                p1 = p2;
                // Later corners truncate with an int cast, while the first two corners are
                // rounded.
                p2.Y = (int)newBounds.Bottom;
                ControlPaint.DrawReversibleLine(p1, p2, backColor);
                p1 = p2;
                p2.X = (int)newBounds.X;
                ControlPaint.DrawReversibleLine(p1, p2, backColor);
                p1 = p2;
                p2.Y = (int)newBounds.Y;
                ControlPaint.DrawReversibleLine(p1, p2, backColor);
            }
		}


        #region internal - IReportControlParser

        /// <summary>
        /// Empty hook for designers of specific controls to override.
        /// </summary>
        public virtual void OnDoubleClick(Control parent)
        {
        }

        /// <summary>
        /// Empty hook for derived designers to override.
        /// </summary>
        public virtual void CloseDesigner()
        { 
        }

        #endregion internal - IARControlParser

        internal string OutputFormatCurrencyCultureString
        {
            get { return outputFormatCurrencyCulture; }
            set
            {
                // Same change-only assignment as the section name properties; nothing else reacts
                // to the new value.
                if (outputFormatCurrencyCulture == value)
                    return;
                outputFormatCurrencyCulture = value;
            }
        }

        

    }
}
