using System;
using System.Drawing;
using DataDynamics.ActiveReports.Chart;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartRendering.Shapes;

namespace ChartCore
{
	/// <summary>
	/// This class displays position sliders and allows its user to change online diagram viewport.
	/// </summary>
	internal class ChartScrollBar
	{
		#region Nested classes
		/// <summary>
		/// Base for the scroll bar's hit regions; only OnMouseDown must be supplied, the other
		/// mouse events do nothing unless overridden.
		/// </summary>
		private abstract class MouseHandler : IMouseHandler
		{
			protected ChartScrollBar owner;
			public abstract void OnMouseDown(GraphMouseEventArgs e);

			private MouseHandler() {}

			public MouseHandler(ChartScrollBar parent)
			{
				owner = parent;
			}

			public virtual void OnMouseMove(GraphMouseEventArgs e)
			{
			}
			public void OnMouseEnter(GraphMouseEventArgs e)
			{
			}
			public void OnMouseHover(GraphMouseEventArgs e)
			{
			}
			public void OnMouseLeave(GraphMouseEventArgs e)
			{
			}
			public virtual void OnMouseUp(GraphMouseEventArgs e)
			{
			}
			public void OnMouseWheel(GraphMouseEventArgs e)
			{
			}
		}

		private class PageBackHandler : MouseHandler
		{
			public PageBackHandler(ChartScrollBar parent) : base(parent) { }
			public override void OnMouseDown(GraphMouseEventArgs e)
			{
				owner.Scroll(ScrollCommand.Page);
			}
		}
		private class PageForwardHandler : MouseHandler
		{
			public PageForwardHandler(ChartScrollBar parent) : base(parent) { }
			public override void OnMouseDown(GraphMouseEventArgs e)
			{
				// Forward and Page are separate flag bits, so this command both moves forward and
				// uses the page size as the step.
				owner.Scroll(ScrollCommand.Forward | ScrollCommand.Page);
			}
		}
		private class StepBackHandler : MouseHandler
		{
			public StepBackHandler(ChartScrollBar parent) : base(parent) { }
			public override void OnMouseDown(GraphMouseEventArgs e)
			{
				owner.Scroll(ScrollCommand.Backward);
			}
		}
		private class StepForwardHandler : MouseHandler
		{
			public StepForwardHandler(ChartScrollBar parent) : base(parent) { }
			public override void OnMouseDown(GraphMouseEventArgs e)
			{
				owner.Scroll(ScrollCommand.Forward);
			}
		}
		private class ThumbHandler : MouseHandler
		{
			private bool dragging = false;
			public ThumbHandler(ChartScrollBar parent) : base(parent) { }
			public override void OnMouseDown(GraphMouseEventArgs e)
			{
				// Only the left button starts a drag; any other button cancels a drag already in
				// progress.
				if (e.Button == System.Windows.Forms.MouseButtons.Left)
				{
					dragging = true;
					return;
				}
				dragging = false;
			}
			public override void OnMouseMove(GraphMouseEventArgs e)
			{
				if (dragging)
				{
					// The pointer's horizontal user coordinate, taken relative to the current
					// position.
					double nPointerXValue = e.UserX - owner.Position;
					// Maps the pointer offset onto the data range and centres the page under it,
					// so the thumb tracks the pointer's middle rather than its left edge.
					double nRectDValue = nPointerXValue * ( owner.rangeMax - owner.rangeMin ) / owner.PageSize + owner.rangeMin - owner.PageSize / 2.0;
					// The lower bound is clamped here; the upper end is clamped after snapping.
					nRectDValue = Math.Max(owner.rangeMin, nRectDValue);
					// IEEERemainder rounds to the nearest multiple, so dft lies in about
					// [-StepSize/2, StepSize/2]; subtracting it snaps the new position onto a step
					// boundary from rangeMin. Example: rangeMin 0, StepSize 10, value 27 gives dft
					// -3 and a result of 30.
					double dft = Math.IEEERemainder(nRectDValue - owner.rangeMin, owner.StepSize);
					if (dft > owner.StepSize / 2.0)
						nRectDValue += owner.StepSize;
					nRectDValue -= dft;
					nRectDValue = Math.Min(nRectDValue, owner.rangeMax - owner.PageSize);
					// Assigning only on a real change avoids raising PositionChanged for every
					// mouse move.
					if (owner.Position != nRectDValue)
						owner.Position = nRectDValue;
				}
			}
			public override void OnMouseUp(GraphMouseEventArgs e)
			{
				dragging = false;
			}
		}

		internal class PositionChangedEventArgs : EventArgs
		{
			private double position;
			private PositionChangedEventArgs() {}
			internal PositionChangedEventArgs(double newPosition)
			{
				position = newPosition;
			}
			public double Position
			{
				get
				{
					return position;
				}
			}
		}

		internal enum ThumbGlyph
		{
			Line = 0,
			Grip = (Line + 1),
			LeftArrow = (Grip + 1),
			RightArrow = (LeftArrow + 1),
		}

		internal enum ScrollCommand
		{
			/// <summary>
			/// Backward and Step are both zero, so they are the defaults; the enum is combined as
			/// bit flags with Forward (1) and Page (2).
			/// </summary>
			Backward = 0,
			Forward = (Backward + 1),
			Step = 0,
			Page = (Step + 2),
		}

		internal delegate void PositionChangedHandler(object source, PositionChangedEventArgs e);

		#endregion

		#region Private variables and functions

		private PageBackHandler pageBackHandler;
		private PageForwardHandler pageForwardHandler;
		private StepBackHandler stepBackHandler;
		private StepForwardHandler stepForwardHandler;
		private ThumbHandler thumbHandler;
		private PositionChangedHandler positionChanged;

		double rangeMin = 0; // Chart data range min.
		double rangeMax = 0; // Chart data range max.

		double position = 0; // Current split range offset. See Position property.
		double pageSize = 0; // Current split range size. See PageSize property.

		double stepSize = 0; // Stepping size. See StepSize property.

		bool visible = false; // Visibility and enable indicators.
		bool enabled = false;

		Color backdropColor = Color.FromKnownColor(KnownColor.ControlDark); 	// Background color.
		Color thumbColor = Color.FromKnownColor(KnownColor.Control); 	// Slider color.
		Color lineColor  = Color.FromKnownColor(KnownColor.WindowFrame); 	// Border color.

		int thickness = 10;

		#endregion

		#region Constructors
		/// <summary>
		/// Create new instance of this class.
		/// </summary>
		public ChartScrollBar()
		{
			// Create step commands.
			stepBackHandler = new StepBackHandler(this);
			stepForwardHandler = new StepForwardHandler(this);
			pageBackHandler = new PageBackHandler(this);
			pageForwardHandler = new PageForwardHandler(this);

			thumbHandler = new ThumbHandler(this);
		}
		#endregion

		#region Visual properties

		/// <summary>
		/// Get or set minimum value for draggable range.
		/// </summary>
		/// <remarks>
		/// A call of this setter can result in <see cref="EndPosition"/> value change.
		/// </remarks>
		public double Position
		{
			get
			{
				return position;
			}
			set
			{
				// NaN never equals itself, so without the NaN test, setting NaN over NaN would
				// raise PositionChanged every time.
				bool bChange = (position != value) && !((double.IsNaN(position) && double.IsNaN(value)));
				position = value;
				// The event reports the value already stored, so handlers see the new Position.
				if (bChange && (positionChanged != null))
					positionChanged(this, new PositionChangedEventArgs(Position));
			}
		}

		/// <summary>
		/// Get or set draggable range size.
		/// </summary>
		/// <remarks>
		/// Negative setting value is stored as its absolute value.
		/// </remarks>
		public double PageSize
		{
			get
			{
				return pageSize;
			}
			set
			{
				pageSize = Math.Abs(value);
			}
		}

		/// <summary>
		/// Get draggable range max. value.
		/// </summary>
		/// <remarks>
		/// It actually returns <c>Position + PageSize</c>.
		/// </remarks>
		public double EndPosition
		{
			get
			{
				return position + pageSize;
			}
		}

		/// <summary>
		/// Get or set step size.
		/// </summary>
		/// <remarks>
		/// This is size of one step of the draggable range when it is changing
		/// in the Enabled mode. See <see cref="IsEnabled"/> property.
		/// </remarks>
		public double StepSize
		{
			get
			{
				return stepSize;
			}
			set
			{
				stepSize = Math.Abs(value);
			}
		}

		/// <summary>
		/// Get or set drawing of position slider support.
		/// </summary>
		/// <remarks>
		/// This property is joined with the <see cref="IsEnabled"/> property value.
		/// </remarks>
		public bool IsVisible
		{
			get
			{
				// Drawing needs the control to be enabled, marked visible and to have a positive
				// thickness; setting visible alone does not show it.
				return( IsEnabled && visible && (Thickness > 0) );
			}

			set
			{
				visible = value;
			}
		}

		/// <summary>
		/// Get or set enable support.
		/// </summary>
		/// <remarks>
		/// This property is joined with the <see cref="IsVisible"/> property value.
		/// </remarks>
		public bool IsEnabled
		{
			get
			{
				return enabled;
			}

			set
			{
				enabled = value;
			}
		}

		/// <summary>
		/// Get or set BackColor value.
		/// </summary>
		public Color BackdropColor
		{
			get
			{
				return backdropColor;
			}

			set
			{
				backdropColor = value;
			}
		}

		/// <summary>
		/// Get or set SliderColor value.
		/// </summary>
		public Color ThumbColor
		{
			get
			{
				return thumbColor;
			}

			set
			{
				thumbColor = value;
			}
		}

		/// <summary>
		/// Get or set BorderColor value.
		/// </summary>
		public Color LineColor
		{
			get
			{
				return lineColor;
			}

			set
			{
				lineColor = value;
			}
		}

		/// <summary>
		/// Get or set current axis zoom control size.
		/// </summary>
		/// <remarks>
		/// Negative setting value is reformed to zero.
		/// </remarks>
		public int Thickness
		{
			get
			{
				return thickness;
			}
			set
			{
				thickness = Math.Max(0, value);
			}
		}

		#region PositionChanged event
		/// <summary>
		/// Add or remove a callback function to be called on position changed.
		/// </summary>
		public event PositionChangedHandler PositionChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				positionChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				positionChanged -= value;
			}
		}
		#endregion
		#endregion

		#region Working functions

		/// <summary>
		/// Draw this axis control within the specified rectangle.
		/// </summary>
		/// <param name="device"></param>
		/// <param name="rect"></param>
		/// <param name="coordReverser"></param>
		public void Draw(GraphicsDevice device, RectangleF rect, ICoordinateTransform coordReverser)
		{
			if (!(rect.Width > 0) || !(rect.Height > 0) || !IsVisible)
				return;

			Line line = new Line(lineColor, 1);
			Backdrop backdrop = new Backdrop(backdropColor);

			RectangleF nRectArrow;
			// The arrow buttons are square, Thickness on each side, and are drawn only when more
			// than three of them fit; otherwise the whole width is used as the track.
			if (rect.Width > Thickness*3)
			{
				nRectArrow = rect;
				nRectArrow.Width = nRectArrow.Height = Thickness;
				device.RegisteredDrawStart();
				DrawGlyph(device, nRectArrow, ThumbGlyph.LeftArrow);
				device.RegisteredDrawEnd(stepBackHandler);

				nRectArrow.X = rect.Right - nRectArrow.Width;
				device.RegisteredDrawStart();
				DrawGlyph(device, nRectArrow, ThumbGlyph.RightArrow);
				device.RegisteredDrawEnd(stepForwardHandler);

				// Removes both arrow squares from the track so the thumb and page areas sit
				// between them.
				rect.Width -= 2 * Thickness;
				rect.X += Thickness;
			}

			// When the range is empty, no thumb and no page areas are drawn, which also avoids
			// dividing by zero below.
			double workRange = Math.Max(0, Math.Abs(rangeMin - rangeMax));
			if (workRange > 0)
			{
				RectangleF nRectWork = rect;
				// The thumb width and offset are the page and position as fractions of the range.
				// Example: range 0..100, PageSize 25, Position 50 on a 200-wide track gives a
				// thumb 50 wide starting 100 in.
				nRectWork.Width = rect.Width * (float)(PageSize / workRange);
				nRectWork.X += rect.Width * (float)((Position - rangeMin) / workRange);
				nRectWork.Height = Thickness;

				device.RegisteredDrawStart();
				DrawGlyph(device, nRectWork, ThumbGlyph.Grip);
				DrawParameters snsr = new DrawParameters(-1, coordReverser);
				device.RegisteredDrawEnd(thumbHandler, snsr);

				// The area before the thumb pages backward when clicked; it is drawn only when
				// there is a gap before the thumb.
				if (nRectWork.X > rect.X)
				{
					RectangleShape workRectBack = new RectangleShape(line, backdrop, rect.X, rect.Y, nRectWork.X - rect.X, rect.Height);
					device.RegisteredDrawStart();
					device.DrawShape(workRectBack);
					device.RegisteredDrawEnd(pageBackHandler);
				}
				// The area after the thumb pages forward, drawn only when the thumb stops short of
				// the track end.
				if (nRectWork.Right < rect.Right)
				{
					RectangleShape nRectBack = new RectangleShape(line, backdrop, nRectWork.Right, rect.Y, rect.Right - nRectWork.Right, rect.Height);
					device.RegisteredDrawStart();
					device.DrawShape(nRectBack);
					device.RegisteredDrawEnd(pageForwardHandler);
				}
			}
		}

		/// <summary>
		/// Draw individual element of dependent drawing.
		/// </summary>
		/// <param name="device">device interface to draw</param>
		/// <param name="rect">bounds of element for draw in current coordinate system</param>
		/// <param name="type">type of element</param>
		private void DrawGlyph(GraphicsDevice device, RectangleF rect, ThumbGlyph type)
		{
			Line line = new Line(lineColor, 1);
			RectangleShape rectObj = new RectangleShape(line, new Backdrop(thumbColor), rect.X, rect.Y, rect.Width, rect.Height);
			device.DrawShape(rectObj);

			// At a thickness of 6 or less there is no room for decoration, so only the plain
			// filled rectangle is drawn.
			if (thickness <= 6)
				return;
			if (type == ThumbGlyph.Line)
			{
				LineDrawCommand poly = new LineDrawCommand(line, new PointF(rect.X + 3, rect.Y + rect.Height / 2),
					new PointF(rect.Right - 3,	rect.Y + rect.Height / 2));
				device.DrawShape(poly);
			}
			else if (type == ThumbGlyph.Grip)
			{
				LineDrawCommand grip = new LineDrawCommand(line, PointF.Empty, PointF.Empty);
				// Three short vertical lines, 3 units apart, centred on the thumb, form the grip.
				for (int segmentsCount = 0; segmentsCount < 3; ++segmentsCount)
				{
					grip.Points = new PointF[] {
						new PointF(rect.X + rect.Width/2 + 3 * (segmentsCount-1), rect.Y + 3),
						new PointF(rect.X + rect.Width/2 + 3 * (segmentsCount-1), rect.Bottom - 3)
					};
					device.DrawShape(grip);
				}
			}
			else if (type == ThumbGlyph.LeftArrow)
			{
				// Half-size of the arrow head. Example: a width of 14 gives floor(floor(10/2)/2) =
				// 2, so the arrow spans 4 across and 8 high.
				float groveThickness = (float)Math.Floor((Math.Floor((double)((rect.Width - 4) / 2)) / 2));
				LineDrawCommand polySec = new LineDrawCommand(new PointF[] {
					new PointF(rect.X + rect.Width / 2 + groveThickness, rect.Y + rect.Height / 2 - 2 * groveThickness),
					new PointF(rect.X + rect.Width / 2 - groveThickness, rect.Y + rect.Height / 2),
					new PointF(rect.X + rect.Width / 2 + groveThickness, rect.Y + rect.Height / 2 + 2 * groveThickness)
				});
				polySec.LineStyle = line;
				device.DrawShape(polySec);
			}
			else if (type == ThumbGlyph.RightArrow)
			{
				float maxArrowSide = (float)Math.Floor((Math.Floor((double)((rect.Width - 4) / 2)) / 2));
				LineDrawCommand polyArrow = new LineDrawCommand(line, new PointF[] {
					new PointF(rect.X + rect.Width / 2 - maxArrowSide, rect.Y + rect.Height / 2 - 2 * maxArrowSide),
					new PointF(rect.X + rect.Width / 2 + maxArrowSide, rect.Y + rect.Height / 2),
					new PointF(rect.X + rect.Width / 2 - maxArrowSide, rect.Y + rect.Height / 2 + 2 * maxArrowSide)
				});
				device.DrawShape(polyArrow);
			}
		}

		/// <summary>
		/// Set new working range.
		/// </summary>
		/// <param name="min">new fixed minimum value</param>
		/// <param name="max">new fixed maximum value</param>
		/// <remarks>
		/// This method should be called before <see cref="ResetToRange"/> method.
		/// </remarks>
		public void SetRange(double min, double max)
		{
			// The bounds are stored in order, so callers may pass them in either order.
			rangeMin = Math.Min(min, max);
			rangeMax = Math.Max(min, max);
		}

		/// <summary>
		/// Shrink zooming range according to current work range.
		/// </summary>
		/// <remarks>
		/// This function must be called after <see cref="SetRange"/> method.
		/// </remarks>
		public void ResetToRange()
		{
			double workRange = Math.Max(0, Math.Abs(rangeMin - rangeMax));
			if (IsEnabled)
			{
				// When enabled, the page is clamped into the range: its size first, then its
				// start, so the page end does not pass rangeMax.
				PageSize = Math.Min(workRange, this.PageSize);
				Position = Math.Max(Position, rangeMin);
				Position = Math.Min(Position, rangeMax - PageSize);
			}
			else
			{
				// When disabled, the page covers the whole range.
				PageSize = workRange;
				Position = rangeMin;
			}
		}

		/// <summary>
		/// Process all user's commands for moving of zooming range (both size and position).
		/// </summary>
		/// <param name="cmd">command type</param>
		/// <remarks>
		/// This internal function uses only during device mouse events processing.
		/// </remarks>
		public void Scroll(ScrollCommand cmd)
		{
			if (!IsEnabled)
				return;
			// A page command moves by PageSize and any other command by StepSize; the result is
			// clamped to the range.
			double workStep = ((cmd & ScrollCommand.Page) != 0) ? PageSize : StepSize;
			if ((cmd & ScrollCommand.Forward) != 0)
				Position = Math.Min(Position + workStep, rangeMax - PageSize);
			else
				Position = Math.Max(Position - workStep, rangeMin);
			// Snaps the result onto a step boundary from rangeMin, in the same way as dragging.
			// Each assignment here can raise PositionChanged.
			double dft = Math.IEEERemainder(this.Position - rangeMin, StepSize);
			if (dft > StepSize / 2)
				Position += StepSize;
			Position -= dft;
		}
		#endregion
	}
}
