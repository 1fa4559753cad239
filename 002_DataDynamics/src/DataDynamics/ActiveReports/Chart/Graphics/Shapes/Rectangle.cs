/*
 * Defines two shapes that render onto a Device: a rectangle built as a closed four-point polyline,
 * and a text label. Each supplies its own DrawInternal. Rectangle skips drawing when its corners
 * collapse, and otherwise hands off to PolyLine's drawing. Text passes its stored style, anchor,
 * string and optional bound styles straight to Device.DrawText.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;

namespace DataDynamics.ActiveReports.Chart.Graphics.Shapes
{
    #region Rectangle

    public class Rectangle : PolyLine
    {
        #region Rectangle public members

        /// <summary>
        /// Reads and writes the first of the four points in the inherited point list; no other
        /// corner has its own property here.
        /// </summary>
        public PointF BottomLeft
        {
            get
            {
                return (PointF)Points[0];
            }
            set
            {
                Points[0] = value;
            }
        }

        #endregion Rectangle public members

        #region Rectangle constructors

        /// <summary>
        /// Gives the base polyline a fixed four-element point array. The public constructors chain
        /// here, so the point array exists before Bounds is assigned.
        /// </summary>
        private Rectangle() : base(new PointF[4])
        {

        }

        #endregion Rectangle constructors

        #region Rectangle overrides members

        /// <summary>
        /// Always reports true. Assigning true is ignored and assigning false throws
        /// ArgumentException, so the outline cannot be opened.
        /// </summary>
        public override bool IsClosed
        {
            get
            {
                return true;
            }
            set
            {
                if (value == false)
                {
                    throw new ArgumentException("Rectangle should be closed", "IsClosed");
                }
            }
        }

        /// <summary>
        /// Uses the Y of the first point as the shape's vertical position.
        /// </summary>
        public override float GetVerticalPosition()
        {
            return Points[0].Y;
        }
        #endregion Rectangle overrides members

        #region Rectangle public constructors and drawing

		public Rectangle(Line lineStyle, Backdrop fillStyle,
			float x, float y, float width, float height) 
			: this(lineStyle, 
			fillStyle, 
			new RectangleF(x, y, width, height))
		{
		}

        public Rectangle(Line lineStyle, Backdrop fillStyle,
			RectangleF bounds)
			: this()
		{
			this.LineStyle = lineStyle;
			this.FillStyle = fillStyle;
			this.Bounds = bounds;
		}

        protected override void DrawInternal(Device d)
        {
            // do not draw 'Hair' lines.
            ArrayList points = new ArrayList(4);
            foreach (PointF p in this.Points)
            {
                // A repeated point means the rectangle has collapsed into a line or a dot, such as
                // two equal corners. The method then returns without drawing the outline or the
                // fill.
                if(points.Contains(p))
                    return;
                points.Add(p);
            }
            base.DrawInternal(d);
        }

        #endregion
    }

    #endregion Rectangle

    #region Text

    public sealed class Text : Shape
    {
        TextStyle style;
        PointF anchorPoint;
        string textValue;
        Line boundLineStyle;
        Backdrop boundFillStyle;

        public TextStyle Style
        {
            get
            {
                return this.style;
            }
            set
            {
                this.style = value;
            }
        }

        public PointF AnchorPoint
        {
            get
            {
                return this.anchorPoint;
            }
            set
            {
                this.anchorPoint = value;
            }
        }

        public string TextValue
        {
            get
            {
                return this.textValue;
            }
            set
            {
                this.textValue = value;
            }
        }

        public Line BoundLineStyle
        {
            get
            {
                return this.boundLineStyle;
            }
            set
            {
                this.boundLineStyle = value;
            }
        }

        public Backdrop BoundFillStyle
        {
            get
            {
                return this.boundFillStyle;
            }
            set
            {
                this.boundFillStyle = value;
            }
        }

        /// <summary>
        /// Forwards all five stored values to Device.DrawText, including bound styles that may
        /// still be null.
        /// </summary>
        protected override void DrawInternal(Device d)
        {
            d.DrawText(this.Style, this.AnchorPoint, this.TextValue,
                   this.BoundLineStyle, this.BoundFillStyle);
        }

        /// <summary>
        /// The bound line and fill styles are not set here and stay null until assigned through
        /// their properties.
        /// </summary>
        public Text(TextStyle style, PointF anchorPoint, string textValue)
        {
            this.Style = style;
            this.AnchorPoint = anchorPoint;
            this.TextValue = textValue;
        }
    }

    #endregion Text
}
