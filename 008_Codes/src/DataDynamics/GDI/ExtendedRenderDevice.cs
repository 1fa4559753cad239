/*
 * Renders drawing commands, kept in a device-context style of pen position, pens, brushes, fill
 * mode, transforms and clip, onto a PDF page. Each drawing method first runs its points through
 * the GraphicsState transform, then either records the geometry in the state's GraphicsPath
 * (between BeginPath and EndPath) or draws it at once through the PdfEnginePage. Curves and
 * recorded paths are built as GDI+ GraphicsPath objects and converted to PdfPath by
 * PathFromGraphicsPath before the page fills or strokes them. Saving and restoring the context
 * always calls both the GraphicsState and the page, so their state stacks stay in step.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using DataDynamics.JaldaFen.PdfEngine;

namespace DataDynamics.GDI
{
	internal partial class ExtendedRenderDevice
		:RenderDevice
		,IDisposable
	{
        /// <summary>
        /// Target page for all output; every PdfPath built here is created against it.
        /// </summary>
        private PdfEnginePage page;
        /// <summary>
        /// Current drawing state and its saved-state stack; Dispose sets it to null, after which no
        /// member may be used.
        /// </summary>
        private GraphicsState context;
		public ExtendedRenderDevice( PdfEnginePage page )
        {
            this.page = page;
            // ResetClip must run after the state exists, because it restores to and re-saves the
            // fixed-id base state that later clip resets return to.
            this.context = new GraphicsState();
            ResetClip();
        }

        public void DrawLines( PointF[] points )
        {
            if ( points == null )
                throw new ArgumentNullException( "points" );

            if ( points.Length < 2 )
                throw new ArgumentException( "Must have at least two points.", "points" );

            // This names the same array as points, so whatever TransformPoints writes into it is
            // also seen by the caller's array.
            PointF[] transformedPoints = points;

            context.TransformPoints(transformedPoints);

            Pen pen = context.DrawPen;
            float strokeWidth = context.StrokeWidth;

            // Draws n-1 separate segments between neighbouring points; the pen position is neither
            // read nor changed, unlike DrawLinesTo.
            for ( int i = 1; i < transformedPoints.Length; i++ )
            {
                PointF	s	=	transformedPoints[i-1];
                PointF	e	=	transformedPoints[i];

                page.DrawLine( pen.Color, s.X, s.Y, e.X, e.Y, strokeWidth );
            }
        }

        /// <summary>
        /// Continues a polyline from the current pen position. For example, with the pen at (0,0)
        /// and points (10,0),(10,10), the segments are (0,0)-(10,0) and (10,0)-(10,10), and the pen
        /// ends at (10,10).
        /// </summary>
        public void DrawLinesTo( PointF[] points )
        {
            int count = points.Length;

            PointF[] transformedPoints = points;
            context.TransformPoints(transformedPoints);

            // Inside BeginPath/EndPath the segments are only added to the recorded path, which is
            // created on demand; nothing reaches the page until DrawCurrentPath or
            // FillCurrentPath.
            if ( context.UseGraphicsPath )
            {
                if ( context.GPath == null )
                    context.GPath = new GraphicsPath();

                GraphicsPath gp = context.GPath;
                PointF prev = context.PenPosition;
                int i = 0;
                for ( ; i < count; i++ )
                {
                    PointF p = transformedPoints[i];
                    gp.AddLine( prev, p );
                    prev = p;
                }
            }
            else
            {
                PointF[] corners = transformedPoints;

                Pen pen = context.DrawPen;
                float strokeWidth = context.StrokeWidth;

                for ( int i = 0; i < corners.Length; i++ )
                {
                    // The first segment starts from the pen position, which is already in page
                    // space because MoveTo and the other *To methods store transformed points.
                    PointF	s	=	i == 0 ? context.PenPosition : corners[i-1];
                    PointF	e	=	corners[i];

                    page.DrawLine( pen.Color, s.X, s.Y, e.X, e.Y, strokeWidth );
                }
            }

            // Runs in both branches so the next *To call continues from the last point.
            context.PenPosition = transformedPoints[count-1];
        }

        public void DrawBeziers( PointF[] points )
        {
            int count = points.Length;
            // A run of cubic curves needs 3k+1 points: a start point, then three per curve. For
            // example, 4 points give one curve and 7 give two, while 3, 5 or 6 points are
            // rejected.
            if ( count <= 3 || (count-1) % 3 != 0 )
            {
                throw new ArgumentException( "Invalid number of points", "points" );
            }

            GraphicsPath gp;
            // True when no path is being recorded: the curves then go into a throwaway
            // GraphicsPath and are stroked right away; otherwise they are added to the recorded
            // path.
            bool b1 = !context.UseGraphicsPath;
            if ( !b1 )
            {
                if ( context.GPath == null )
                    context.GPath = new GraphicsPath();
                gp = context.GPath;
            }
            else
            {
                gp = new GraphicsPath();
            }
            PointF[] transformedPoints = points;

            context.TransformPoints(transformedPoints);

            PointF start, p1, p2, end;
            {
                int i = 1;
                start = transformedPoints[0];
                // Each pass reads two control points and an end point, and that end point becomes
                // the start of the next curve.
                while ( i < count )
                {
                    p1 = transformedPoints[i++];
                    p2 = transformedPoints[i++];
                    end = transformedPoints[i++];
                    gp.AddBezier( start, p1, p2, end );
                    start = end;
                }
            }
            if ( b1 )
            {
                PdfPath b2 = PathFromGraphicsPath( gp, false );
                Pen pen = context.DrawPen;
                float thickness = context.StrokeWidth;
                // Color.Empty as the fill color gives stroke only.
                page.FillAndStrokePath( b2, Color.Empty, context.PolyFillMode, pen.Color, pen.DashStyle, thickness );
            }
        }

        /// <summary>
        /// Fills the curves as one closed shape with the current fill color and no outline. It
        /// always builds a fresh path, even while a path is being recorded.
        /// </summary>
        public void FillBeziers( PointF[] points )
        {
            int count = points.Length;
            if ( count <= 3 || (count-1) % 3 != 0 )
            {
                throw new ArgumentException("Invalid number of points", "points");
            }

            // The point count is checked before this early return, so a bad count throws even when
            // nothing would be drawn.
            if ( context.FillColor == Color.Transparent )
                return;

            GraphicsPath gp = new GraphicsPath();
            PointF[] transformedPoints = points;

            context.TransformPoints(transformedPoints);

            PointF start;
            PointF p1, p2, end;
            {
                int i = 1;
                start = transformedPoints[0];
                while ( i < count )
                {
                    p1 = transformedPoints[i++];
                    p2 = transformedPoints[i++];
                    end = transformedPoints[i++];
                    gp.AddBezier( start, p1, p2, end );
                    start = end;
                }
            }
            PdfPath b2 = PathFromGraphicsPath( gp, false );

            page.FillAndStrokePath(
                b2,
                context.FillColor,
                context.PolyFillMode,
                Color.Empty,
                DashStyle.Solid,
                0 );
        }

        /// <summary>
        /// Like DrawBeziers, but every curve group is three points long and the first curve starts
        /// at the pen position. The pen moves to the last end point. There is no count check here,
        /// so the caller must pass a multiple of three points.
        /// </summary>
        public void DrawBeziersTo( PointF[] points )
        {

            PointF lastP, p1, p2;
            PointF end = PointF.Empty;

            GraphicsPath gp;
            bool b1 = !context.UseGraphicsPath;
            if ( !b1 )
            {
                if ( context.GPath == null )
                    context.GPath = new GraphicsPath();
                gp = context.GPath;
            }
            else
            {
                gp = new GraphicsPath();
            }
            PointF[] transformedPoints = points;

            context.TransformPoints( transformedPoints );

            int count = points.Length;

            lastP = context.PenPosition;
            for ( int i = 0; i < count; )
            {
                p1 = transformedPoints[i++];
                p2 = transformedPoints[i++];
                end = transformedPoints[i++];

                gp.AddBezier( lastP, p1, p2, end );
                lastP = end;
            }
            // If points is empty the loop never runs and the pen position is set to PointF.Empty.
            context.PenPosition = end;

            if ( b1 )
            {
                PdfPath b2 = PathFromGraphicsPath( gp, false );
                Pen pen = context.DrawPen;
                float thickness = context.StrokeWidth;
                page.FillAndStrokePath(
                    b2,
                    Color.Empty,
                    context.PolyFillMode,
                    pen.Color,
                    pen.DashStyle,
                    thickness );
            }
        }

        public void DrawLineTo( Point toPoint )
        {
            PointF p1 = toPoint;
            context.TransformPoint( ref p1 );

            if ( context.UseGraphicsPath )
            {
                // When recording has started but no path exists, the line is dropped, yet the pen
                // position below still moves.
                if ( context.GPath != null )
                    context.GPath.AddLine( context.PenPosition, p1 );
            }
            else
            {
                Pen pen = context.DrawPen;
                float strokeWidth = context.StrokeWidth;
                page.DrawLine( pen.Color, context.PenPosition.X, context.PenPosition.Y, p1.X, p1.Y, strokeWidth );
            }

            context.PenPosition = p1;
        }

        /// <summary>
        /// Only moves the pen, in page space. In recording mode no new figure is started in the
        /// GraphicsPath.
        /// </summary>
        public void MoveTo( Point toPoint )
        {

            PointF p1 = toPoint;
            context.TransformPoint( ref p1 );

            context.PenPosition = p1;
        }

        public void Polygon( PointF[] points )
        {
            if ( points == null )
                throw new ArgumentNullException( "points" );

            if ( points.Length < 2 )
                throw new ArgumentException( "Must have at least two points.", "points" );

            PointF[] transformedPoints = points;

            context.TransformPoints(transformedPoints);

            if ( context.UseGraphicsPath )
            {
                // In recording mode this needs GPath to exist already, as it does after BeginPath.
                context.GPath.AddPolygon( transformedPoints );
            }
            else
            {
                Pen pen = context.DrawPen;
                float strokeWidth = context.StrokeWidth;
                Color fillColor = Color.Empty;
                // A transparent fill becomes Color.Empty, which the page calls treat as no fill.
                if ( context.FillColor != Color.Transparent )
                    fillColor = context.FillColor;

                // A texture brush is drawn as an image fill plus a separate outline pass, and the
                // outline is skipped when the pen color is empty or transparent. Any other brush
                // gets one combined fill and stroke call using the state's fill color.
                if ( context.FillBrush is TextureBrush )
                {
                    page.FillPolygonWithImage( transformedPoints, ((TextureBrush)context.FillBrush).Image, context.PolyFillMode, fillColor );

                    if ( pen.Color != Color.Empty && pen.Color != Color.Transparent )
                    {
                        page.FillPolygon( transformedPoints, Color.Empty, context.PolyFillMode, pen.Color, pen.DashStyle, strokeWidth );
                    }
                }
                else
                    page.FillPolygon( transformedPoints, fillColor, context.PolyFillMode, pen.Color, pen.DashStyle, strokeWidth );
            }
        }

        /// <summary>
        /// Builds one PdfPath with a closed subpath for each polygon and fills and strokes them in
        /// a single call, so the fill mode decides how overlapping polygons combine. Each polygon
        /// must have at least one point. Unlike Polygon, these points are not transformed here.
        /// </summary>
        private void Polypolygon( GdiPolygon[] polys,
            Color fillColor, PolyFillMode polyFillMode,
            Color strokeColor, DashStyle strokeDashStyle, float strokeThickness )
        {
            if ( polys == null )
                throw new ArgumentNullException( "polys" );

            PdfPath path = new PdfPath( page );
            for ( int i = 0; i < polys.Length; i++ )
            {
                path.MoveTo( polys[i].Points[0] );
                for ( int j = 1; j < polys[i].Points.Length; j++ )
                {
                    PointF p1 = polys[i].Points[j];
                    path.LineTo( p1 );
                }
                path._Close();
            }

            page.FillAndStrokePath( path, fillColor, polyFillMode, strokeColor, strokeDashStyle, strokeThickness );
        }

        /// <summary>
        /// Same subpath construction as Polypolygon, but the shape is filled with an image, with
        /// the monochrome color passed through, and gets no outline.
        /// </summary>
        public void FillPolygonsWithImage( GdiPolygon[] polys,
            System.Drawing.Image fillImage, PolyFillMode polyFillMode, Color monoChromeFillColor )
        {
            if ( polys == null )
                throw new ArgumentNullException( "polys" );

            PdfPath path = new PdfPath( page );
            for ( int i = 0; i < polys.Length; i++ )
            {
                path.MoveTo( polys[i].Points[0] );
                for ( int j = 1; j < polys[i].Points.Length; j++ )
                {
                    PointF p1 = polys[i].Points[j];
                    path.LineTo( p1 );
                }
                path._Close();
            }
            page.FillPathWithImage( path, fillImage, polyFillMode, monoChromeFillColor );
        }


        public void RoundRectangle( int x, int y, int width, int height, int cornerWidth, int cornerHeight )
        {
            PdfPath path = RoundRectanglePath( x, y, width, height, cornerWidth, cornerHeight );
            Color fillColor = context.FillColor;

            Color strokeColor;
            // Pens thinner than 2 give an unstroked, fill-only rectangle; wider pens stroke with
            // the pen color at the state's stroke width.
            if ( context.DrawPen.Width < 2 )
            {
                strokeColor = Color.Empty;
            }
            else
            {
                strokeColor = context.DrawPen.Color;
            }
            // Pen.DashStyle goes through the Pen property, which returns the state's DrawPen.
            page.FillAndStrokePath( path, fillColor, context.PolyFillMode, strokeColor, Pen.DashStyle, context.StrokeWidth );
        }

        /// <summary>
        /// Strokes the recorded path with the current pen and no fill. The path stays in the state,
        /// so it can also be filled or used as a clip.
        /// </summary>
        public void DrawCurrentPath()
        {
            if ( context.GPath == null )
                return;

            Pen pen = context.DrawPen;
            float thickness = context.StrokeWidth;
            PdfPath path = PathFromGraphicsPath( context.GPath, false );
            page.FillAndStrokePath( path, Color.Empty, context.PolyFillMode, pen.Color, pen.DashStyle, thickness );
        }

        public void FillCurrentPath()
        {
            if ( context.GPath == null )
                return;

            // Only a SolidBrush contributes its color; any other brush, or none, fills with black.
            SolidBrush brush = context.FillBrush as SolidBrush;
            Color fill = Color.Black;
            if ( brush != null )
                fill = brush.Color;

            PdfPath path = PathFromGraphicsPath( context.GPath, false );

            page.FillAndStrokePath( path, fill, context.PolyFillMode, Color.Empty, DashStyle.Solid, 0 );
        }

        /// <summary>
        /// Converts a GDI+ path into the page's path model point by point. Each point's type byte,
        /// masked with PathTypeMask, picks MoveTo, LineTo or CurveTo; a Bezier entry consumes three
        /// points at once. The CloseSubpath flag on the last point consumed closes the subpath. An
        /// empty path gives an empty PdfPath.
        /// </summary>
        private PdfPath PathFromGraphicsPath( GraphicsPath path, bool transformPoints )
        {
                int count = path.PointCount;
                if ( count < 1 )
                {
                    return new PdfPath( page );
                }
                PointF[] points = new PointF[count];
                byte[] types = new byte[count];
                GraphicsPathIterator iter = new GraphicsPathIterator( path );
                // The end index is inclusive, so 0..count-1 copies every point.
                iter.CopyData( ref points, ref types, 0, count-1 );
                iter.Dispose();

                // Every caller here passes false, because the points were already transformed when
                // they were added to the path.
                if ( transformPoints )
                    context.TransformPoints(points);

                int i = 0;
                PdfPath result = new PdfPath( page );
                PathPointType type;
                bool b1 = false;
                while ( i < count )
                {
                    type = (PathPointType) (types[i] & (byte) PathPointType.PathTypeMask);

                    switch ( type )
                    {
                        case PathPointType.Bezier:
                            result.CurveTo( points[i++], points[i++], points[i++] );
                            break;
                        case PathPointType.Line:
                            result.LineTo( points[i++] );
                            break;
                        case PathPointType.Start:
                            result.MoveTo( points[i++] );
                            break;
                    }

                    // Looks at types[i-1], the last point just consumed, so for a curve the close
                    // flag on its end point closes the figure after the whole curve is added.
                    b1 = (0 != (types[i-1] & (byte) PathPointType.CloseSubpath));
                    if ( b1 )
                        result._Close();
                }
                return result;
        }

        public void DrawString( string s, Point point )
        {

            Font f = context.TextFontW;
            // Only the vertical size goes through the transform, so the font size in the PDF is
            // the point size scaled by the vertical part of the mapping.
            PointF size = new PointF( 0, f.SizeInPoints );
            context.TransformSize( ref size );

            int face = page.Document.GetFontIndex( f.Name, f.Style, size.Y, f.GdiCharSet );
            float a = (float) f.FontFamily.GetCellAscent( f.Style );
            float d = (float) f.FontFamily.GetEmHeight( f.Style );
            float size1 = f.GetHeight( context.PageUnitAdjustment );
            // Ascent as a fraction of the em height, times the line height in the current page
            // unit. For example, ascent 1854, em 2048 and height 12 give 0.905 × 12 = 10.86, which
            // truncates to 10.
            int capHeight = (int) (a/d*size1);

            PointF renderPoint;
            switch ( TextAlign )
            {
                case TextAlignment2.BASELINE:
                    // Baseline alignment moves the anchor up by that ascent, in logical units
                    // before the transform, because the page draws text from its top. Any other
                    // alignment leaves the point unchanged.
                    point = new Point( point.X, point.Y - capHeight );
                    break;
                default:
                    point = new Point( point.X, point.Y );
                    break;
            }
            renderPoint = point;
            context.TransformPoint( ref renderPoint );

            // A nonzero CharExtra selects the page overload that adds spacing between characters;
            // zero uses plain drawing.
            if ( context.CharExtra != 0 )
            {
                page.DrawString( face, s, renderPoint.X, renderPoint.Y, context.CharExtra, context.TextColor );
            }
            else
            {
                page.DrawString( face, s, renderPoint.X, renderPoint.Y, context.TextColor );
            }
        }

        /// <summary>
        /// Pushes a state on both stacks at once; RestoreContext relies on this pairing when it
        /// pops the page the same number of times.
        /// </summary>
        public void SaveContext()
        {
            context.SaveState();
            page.SaveState();
        }

        public void SaveContextWithId( int contextID )
        {
            context.SaveState( contextID );
            page.SaveState();
        }

        public void RestoreContext( int relative )
        {
            // The state object works out how many levels to pop from the relative value (Dispose
            // passes -1), and the page is popped the same number of times.
            int restoreAmount = context.RestoreState( relative );
            for ( int amoonks = 0; amoonks < restoreAmount; amoonks++ )
            {
                page.RestoreState();
            }
        }

        /// <summary>
        /// Pops back to the state saved with stateID and hands back the popped states, so the
        /// caller can rebuild them. When it returns null, the page is not touched.
        /// </summary>
        private ContextStateStore.SavedState[] RestoreContextToState( int stateID )
        {
            ContextStateStore.SavedState[] stack = context.RestoreStateReturnStack( stateID );
            if ( stack != null )
            {
                for ( int amoonks = 0; amoonks < stack.Length; amoonks++ )
                {
                    page.RestoreState();
                }
            }
            return stack;
        }

        public void IntersectClip( Rectangle clipRect )
        {
            // The rectangle is mapped to page space and added to the page clip. Clips only grow
            // tighter until ResetClip.
            RectangleF rf = context.TransformRectangle( clipRect );
            page.SetClip( rf );
        }

        /// <summary>
        /// Clears clipping by popping back to the fixed-id base state saved in the constructor and
        /// saving it again. It then re-saves each popped state after the first, each with its own
        /// clip path, so the save depth above the base is kept. Finally it puts back the clip path
        /// that was current before the reset.
        /// </summary>
        public void ResetClip()
        {
            int id = 666;
            ContextStateStore.SavedState save = context.ClipPath;
            ContextStateStore.SavedState[] stack = RestoreContextToState( id );
            SaveContextWithId( id );
            if ( stack != null )
            {
                for ( int i = 1; i < stack.Length; i++ )
                {
                    context.ClipPath = stack[i];
                    SaveContext();
                }
                context.ClipPath = save;
            }
        }

        public void IntersectClipWithCurrentPath()
        {
            if ( context.GPath == null )
                return;

            PdfPath path = PathFromGraphicsPath( context.GPath, false );
            // Intersects the page clip with the recorded path, which is not cleared afterwards.
            page.ClipPath( path );
        }

        /// <summary>
        /// Objects gathered in the state for release; Dispose disposes each one that is
        /// IDisposable.
        /// </summary>
        public ArrayList DisposableResources
        {
            get
            {
                return context.OLEObjects;
            }
        }

        public Pen Pen
        {
            get
            {
                return context.DrawPen;
            }
            set
            {
                context.DrawPen = value;
            }
        }

        public Brush Brush
        {
            get
            {
                return context.FillBrush;
            }
            set
            {
                context.FillBrush = value;
            }
        }

        /// <summary>
        /// Kept on the device itself rather than in the graphics state, so SaveContext and
        /// RestoreContext never change it.
        /// </summary>
        private Color textBackgroundColor = Color.Transparent;
        public Color BackgroundColor
        {
            get
            {
                return textBackgroundColor;
            }
            set
            {
                textBackgroundColor = value;
            }
        }

        public DrawMode MixMode
        {
            get
            {
                return context.MixMode;
            }
            set
            {
                context.MixMode = value;
            }
        }

        public BackgroundMode BackgroundMode
        {
            get
            {
                return context.BackgroundMode;
            }
            set
            {
                context.BackgroundMode = value;
            }
        }

        public PolyFillMode FillMode
        {
            get
            {
                return context.PolyFillMode;
            }
            set
            {
                context.PolyFillMode = value;
            }
        }

        public Font Font
        {
            get
            {
                return context.TextFontW;
            }
            set
            {
                context.TextFontW = value;
            }
        }

        public int CharacterSpacing
        {
            get
            {
                return context.CharExtra;
            }
            set
            {
                context.CharExtra = value;
            }
        }

        /// <summary>
        /// Replaces any recorded path and switches the *To, Bezier and Polygon methods to recording
        /// instead of drawing.
        /// </summary>
        public void BeginPath()
        {
            context.GPath = new GraphicsPath();
            context.GPath.StartFigure();
            context.UseGraphicsPath = true;
        }

        /// <summary>
        /// Only stops recording; the path is kept for DrawCurrentPath, FillCurrentPath and
        /// IntersectClipWithCurrentPath until the next BeginPath.
        /// </summary>
        public void EndPath()
        {
            context.UseGraphicsPath = false;
        }

        public void CloseFigure()
        {
            // Needs a path from BeginPath; without one there is no GPath to close.
            context.GPath.CloseFigure();
        }

        public float StrokeScale
        {
            get
            {
                return context.StrokeScale;
            }
            set
            {
                context.StrokeScale = value;
            }
        }

        /// <summary>
        /// Stored as the page-unit adjustment that DrawString passes to Font.GetHeight, so it
        /// scales the measured line height.
        /// </summary>
        public float FontHeight
        {
            get
            {
                return context.PageUnitAdjustment;
            }
            set
            {
                context.PageUnitAdjustment = value;
            }
        }

        public MapMode MapMode
        {
            get
            {
                return context.MapMode;
            }
            set
            {
                context.MapMode = value;
            }
        }

        public Size WindowExtent
        {
            get
            {
                return context.WindowExt;
            }
            set
            {
                context.WindowExt = value;
            }
        }

        public Size ViewportExtent
        {
            get
            {
                return context.ViewportExt;
            }
            set
            {
                context.ViewportExt = value;
            }
        }

        public Point WindowOrigin
        {
            get
            {
                return context.WindowOrg;
            }
            set
            {
                context.WindowOrg = value;
            }
        }

        public Point ViewportOrigin
        {
            get
            {
                return context.ViewportOrg;
            }
            set
            {
                context.ViewportOrg = value;
            }
        }

        public void MultiplyTransform( Matrix matrix, MatrixOrder order )
        {
            context.MultiplyTransform( matrix, order );
        }

        public void SetTransform( Matrix matrix )
        {
            context.SetTransform( matrix );
        }

        public PointF CurrentPosition
        {
            get
            {
                return context.CurrentPosition;
            }
            set
            {
                context.CurrentPosition = value;
            }
        }

        public virtual Color TextColor
        {
            get
            {
                return context.TextColor;
            }
            set
            {
                context.TextColor = value;
            }
        }

        public virtual Color BackColor
        {
            get
            {
                return context.BackColor;
            }
            set
            {
                context.BackColor = value;
            }
        }

        public TextAlignment2 TextAlign
        {
            get
            {
                return context.TextAlign;
            }
            set
            {
                context.TextAlign = value;
            }
        }

        /// <summary>
        /// Converts a metafile length to page units. Only MM_TEXT is handled, dividing by 96: 192
        /// gives 2.0. Any other map mode throws.
        /// </summary>
        private float MetaFileToPage(int metaLength)
        {
            switch (MapMode)
            {
                case MapMode.MM_TEXT:
                    return ((float)metaLength) / 96f;
            }
            throw new NotImplementedException("Unsupported MapMode");
        }

        /// <summary>
        /// Widens integer points to PointF in a new array of the same length; null in gives null
        /// out.
        /// </summary>
        private static PointF[] PointsArrayFromPoints( Point[] points )
        {
            if ( points == null )
            {
                return null;
            }
            int count = points.Length;
            PointF[] result = new PointF[count];
            int i = 0;
            PointF r1;
            for ( ; i < count; i++ )
            {
                r1 = (PointF) points[i];
                result[i] = r1;
            }
            return result;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        bool disposed = false;
        /// <summary>
        /// Runs the cleanup only once. When disposing is true it pops the state stacks with
        /// RestoreContext(-1), disposes the collected resources and drops the state. The disposed
        /// flag is set even when disposing is false.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            if ( !disposed )
            {
                if ( disposing )
                {
                    lock ( this )
                    {
                        RestoreContext( -1 );

                        int i;
                        for ( i = 0; i < context.OLEObjects.Count; i++ )
                        {
                            IDisposable d = context.OLEObjects[i] as System.IDisposable;
                            if ( d != null )
                                d.Dispose();
                        }
                        context = null;
                    }
                }
            }
            disposed = true;
        }

        #endregion
    }
}
