/*
 * Drives one chart drawing pass on a shared GraphicsDevice, which callers assign through Device.
 * RenderItems sets a flipped plane for the chart rectangle, then prepares, sizes and draws the
 * EngineElement built in the constructor. It then walks that element's nested panes to draw a
 * single point label. DrawError instead paints a framed report of an exception inside the same
 * rectangle.
 */
using System;
using System.Drawing;

using ChartData;

using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartData
{
	/// <summary>
	///		Main chart drawing class.
	/// </summary>
	internal class ChartRenderer
	{
		#region Constructors and Destructors

		/// <summary>
		/// Constructs and initializes main chart drawing class instance.
		/// </summary>
		public ChartRenderer()
		{
			// PlotArea returns this instance; the field is assigned nowhere else.
			this.detailsPane_ = new ChartCore.EngineElement(this);
		}

		#endregion //Constructors and Destructors


		#region Public properties
		/// <summary>
		/// When disabled, the chart border is drawn after the plot area.
		/// </summary>
		public bool ShowLabels
		{
			get { return this.allowChartEmbedding_; }
			set { this.allowChartEmbedding_ = value; }
		}
		#endregion
		#region Internal Properties
		/// <summary>
		///		Returns a reference to the
		///		object that is used to store and draw
		///		main chart detals.
		/// </summary>
		internal ChartCore.EngineElement PlotArea
		{
			get
			{
				return( this.detailsPane_ );
			}
		}
		#endregion

		#region Public Methods
		public void Render(RectangleF chartRect)
		{
			this.RenderItems(chartRect, HitTestMode.Chart | HitTestMode.Labels);
		}

		public void RenderItems(RectangleF chartRect, HitTestMode drawnItems)
		{
			// Nothing is drawn unless drawnItems includes Chart or Labels; any other HitTestMode
			// bits are ignored here.
			if((drawnItems & (HitTestMode.Chart | HitTestMode.Labels))==0)return;
			using(new GraphicsDevice.DeviceScope(this.Device))
			{
				// Puts the plane origin at (0, chartRect.Height) with its Y axis running opposite
				// to the device Y, so plane coordinates count from that edge along the rectangle's
				// height.
				this.Device.SetPlane( 
						new Vector3d(
						0,
						chartRect.Height,
						0
						),
						Vector3d.UnitX, Vector3d.Negate(Vector3d.UnitY)
						);

				if((drawnItems & HitTestMode.Chart)!=0)
				{
					// Prepare, SetBoundRect and Draw run in this order on every Chart pass, so the
					// layout always uses the rectangle passed in now.
					this.PlotArea.Prepare(this.Device);
					this.PlotArea.SetBoundRect(this.Device, chartRect);
					this.PlotArea.Draw(this.Device);
					if(!this.allowChartEmbedding_)
						DrawChartBorder(this.Device, chartRect);
				}

				if((drawnItems & HitTestMode.Labels)!=0)
				{
					// Labels are drawn after the chart so they are painted over it.
					this.DrawTooltips(this.PlotArea, this.Device);
				}
			}
		}

		public void DrawError(Exception e, RectangleF chartRect)
		{
			Device.SetPlane( 
				new Vector3d(
				0,
				chartRect.Height,
				0
				),
				Vector3d.UnitX, Vector3d.Negate(Vector3d.UnitY)
				);

			Line borderLine = new Line(Color.Red, 2);
			Backdrop borderBackdrop = new Backdrop(Color.White);
			ChartTextStyle exceptionMessageLayout = new ChartTextStyle();
			exceptionMessageLayout.Font = new Font(FontFamily.GenericMonospace, 10);
			ChartTextStyle exceptionTraceLayout = new ChartTextStyle();
			exceptionTraceLayout.Font = new Font(FontFamily.GenericMonospace, 8);
			ChartTextStyle headerLayout = new ChartTextStyle();
			headerLayout.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);

			// Every text block gets the full width as its layout width before width and height are
			// reduced by 1 for the frame rectangle.
			exceptionMessageLayout.LayoutWidth = exceptionTraceLayout.LayoutWidth = headerLayout.LayoutWidth = (int)chartRect.Width;
			chartRect.Width -= 1;
			chartRect.Height-= 1;

			// Any exception thrown inside this block is caught and ignored.
			try
			{
				PointF location = chartRect.Location;
				ChartRendering.Shapes.TextDrawCommand textItem0 = new ChartRendering.Shapes.TextDrawCommand(headerLayout, location, 
					"Failed to draw the chart.\n\nThe reason is:"
					);
				// Each text block starts below the previous one by that block's measured rotated
				// height, and the message gets 20 extra units before the stack trace header.
				location.Y += this.Device.MeasureText(textItem0).RotatedBounds.Height;
				ChartRendering.Shapes.TextDrawCommand textItem1 = new ChartRendering.Shapes.TextDrawCommand(exceptionMessageLayout, location, e.Message);
				location.Y += this.Device.MeasureText(textItem1).RotatedBounds.Height + 20;
				ChartRendering.Shapes.TextDrawCommand textItem2 = new ChartRendering.Shapes.TextDrawCommand(headerLayout, location, "Stack Trace:");
				location.Y += this.Device.MeasureText(textItem2).RotatedBounds.Height;
				ChartRendering.Shapes.TextDrawCommand textItem3 = new ChartRendering.Shapes.TextDrawCommand(exceptionTraceLayout, location, e.StackTrace);

				this.Device.DrawShapes(new GraphicShape[]
				{
					new ChartRendering.Shapes.RectangleShape(borderLine, borderBackdrop, chartRect),
					textItem0,
					textItem1,
					textItem2,
					textItem3
				});
			}
			catch{}
		}
		#endregion
		#region Private methods

		/// <summary>
		/// Searches Layout children depth-first and asks each PlotArea's layers, in order, to draw
		/// their label. Other CompositeElement children are searched recursively. The search ends
		/// at the first true result, so at most one label is drawn per pass, and a null Layout
		/// yields false.
		/// </summary>
		private bool DrawTooltips(ChartCore.CompositeElement region, GraphicsDevice device)
		{
			if(region.Layout==null) return false;
			foreach(ChartCore.HideableElement item in region.Layout.Children)
			{
				ChartCore.PlotArea subregion = item as ChartCore.PlotArea;
				if(subregion != null)
				{
					foreach(ChartCore.ChartLayer ar in subregion.Series)
					{
						if(ar.DrawLabel(device))
						{
							return true;
						}
					}
				}
				else
				{
					ChartCore.CompositeElement subpane = item as ChartCore.CompositeElement;
					if(subpane != null && DrawTooltips(subpane, device))
					{
						return true;
					}
				}
			}
			return false;
		}

		private void DrawChartBorder(GraphicsDevice device, RectangleF rectangle)
		{

		}
		#region Fields
		private GraphicsDevice iEngineDevice;
		private bool allowChartEmbedding_ = true;
		private ChartCore.EngineElement detailsPane_;

		#endregion

		#region Properties
		/// <summary>
		/// Must be assigned before Render, RenderItems or DrawError, which all draw through it.
		/// </summary>
		public GraphicsDevice Device
		{
			get
			{
				return this.iEngineDevice;
			}
			set
			{
				this.iEngineDevice = value;
			}
		}

		#endregion // properties
		#endregion
	}
}
