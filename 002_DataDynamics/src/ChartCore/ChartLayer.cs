using System;
using System.Drawing;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;

using DataDynamics.ActiveReports.Chart.Graphics;
using ChartData;

namespace ChartCore
{
	/// <summary>
	/// Holds one graphical layer with its own two axes and series collection.
	/// Layers may be stacked in chart Z depth.
	/// </summary>
	/// <exclude/>
	internal class ChartLayer : RenderableElement
	{
		/// <summary>
		/// Orders layers by ZOrder, ascending when built with true and descending when built with
		/// false. A null or non-layer item sorts before any layer.
		/// </summary>
		internal class LayerZOrderComparer : IComparer
		{
			private int direction = 1;
			public LayerZOrderComparer (bool accending)
			{
				this.direction = accending ? 1 : -1;
			}
			public int Compare(object x, object y) 
			{
				ChartLayer xl = x as ChartLayer;
				ChartLayer yl = y as ChartLayer;
				if(xl == null) return -1;
				if(yl == null) return 1;
				// Math.Sign reduces the float difference to -1, 0 or 1, so fractional Z gaps such
				// as 0.25 against 0.75 still compare, where casting the difference to int would
				// make them equal.
				return direction * Math.Sign(xl.ZOrder - yl.ZOrder);
			}
		}
		#region Constructors and Destructors

		/// <summary>
		/// Constructs new layer with predifined parameters.
		/// </summary>
		/// <param name="axisX">X axis of this layer.</param>
		/// <param name="axisY">Y axis of this layer.</param>
		public ChartLayer(CoreAxis axisX, CoreAxis axisY, float z)
		{
			this.axisX_ = axisX;
			this.axisY_ = axisY;
			this.z_ =  z;
		}

		#endregion //Constructors and Destructors

		#region Public Properties
		/// <summary>
		/// Specifies whether the layer is visible or not.
		/// </summary>
		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				visible = value;
			}
		}

		/// <summary>
		/// Gets axis X.
		/// </summary>
		public CoreAxis AxisX
		{
			get { return this.axisX_; }
		}

		/// <summary>
		/// Gets axis Y.
		/// </summary>
		public CoreAxis AxisY
		{
			get { return this.axisY_; }
		}

		/// <summary>
		/// Gets or sets a Z value that specifies layer position in stack.
		/// </summary>
		public float ZOrder
		{
			get { return this.z_; }
			set { this.z_ = value; }
		}

		/// <summary>
		/// Returns a reference to the layer Series collection.
		/// </summary>
		public ChartSeriesCollection SeriesCollection
		{
			get
			{
				if(this.seriesCollection_ == null)
				{
					this.seriesCollection_ = new ChartSeriesCollection(this);
				}
				return this.seriesCollection_;
			}
		}

		/// <summary>
		///		sets or returns <see cref="Charting.SeriesRenderer"/> view object for this layer.
		/// </summary>
		public Charting.SeriesRenderer Renderer
		{
			get{return this.series_;}
			set{this.series_ = value;}
		}

		public Charting.SeriesRenderer ChartStyle { get { return Renderer; } }

		public string FormatPoint(ChartSeries seriesView, int pointNo, string formatMask)
		{
			return FormatLabel(seriesView, pointNo, formatMask);
		}
		
		#endregion // Public Properties

		#region Public Methods
		
		/// <summary>
		/// RaisePostDraw runs in the finally block, so it fires even when the layer is hidden, has
		/// no renderer, or drawing throws.
		/// </summary>
		public void Draw(ref Buffers.RenderBuffer layerDrawContext)
		{
			try
			{
				this.RaisePreDraw(layerDrawContext.Source);
				if(this.Renderer == null || !this.Visible) return;

				// ContextWidth and ContextHeight are stored before any drawing, so they hold the
				// buffer's Spacing and Index even when a later step throws.
				this.ContextWidth = layerDrawContext.Spacing;
				this.ContextHeight = layerDrawContext.Index;

				// The plane depth is ZOrder scaled by the buffer Index, so a layer at Z 0.5 with
				// Index 40 is set at depth 20.
				layerDrawContext.Source.SetPlane(
					new Vector3d(0f, 0f, this.ZOrder*layerDrawContext.Index),
					this.axisX_.Axis, this.axisY_.Axis
					);

				// The previous InSeriesLayer value is saved, forced to true for the renderer, and restored
				// afterwards. If the renderer throws, the restore is skipped.
				bool addMask = layerDrawContext.Source.InSeriesLayer;
				layerDrawContext.Source.InSeriesLayer = true;

				this.Renderer.Draw(layerDrawContext.Source, ref layerDrawContext);

				layerDrawContext.Source.InSeriesLayer = addMask;


				// The backdrop is drawn after the series with Shading set to zero, and the saved Shading
				// is put back afterwards.
				if(this.Backdrop != null)
				{
					float saveZ = layerDrawContext.Source.Shading;
					layerDrawContext.Source.Shading = 0;
					this.Backdrop.Draw(layerDrawContext.Source, this.AxisX, this.AxisY);
					layerDrawContext.Source.Shading = saveZ;
				}
			}
			finally
			{
				this.RaisePostDraw(layerDrawContext.Source);
			}
		}
		
		#endregion // Public Methods
		
		#region Internal methods and properties
		#region Tooltip generation
		/// <summary>
		/// Returns true only when a non-empty label was drawn for Series at pointIndex. Shading is
		/// restored whether or not drawing happened.
		/// </summary>
		internal bool DrawLabel(GraphicsDevice device)
		{
			bool ret = false;
			if(this.Series != null)
			{
				float saveZ = device.Shading;
				device.Shading = 0;
				string toolTipText = this.FormatLabel(this.Series, this.pointIndex, this.Label.Text);
				if(toolTipText != null && toolTipText.Length > 0)
				{
					// Inside this scope the device rectangle is moved to the origin and the plane
					// is flipped on its height, so LabelAnchor is read in that frame.
					using(new GraphicsDevice.DeviceScope(device))
					{
						device.Shading = 0;
						device.Viewport = new Rectangle(Point.Empty, device.Viewport.Size);
						device.SetPlane(Vector3d.Multiply(Vector3d.UnitY, device.Viewport.Height), Vector3d.UnitX, Vector3d.Negate(Vector3d.UnitY));
						this.Label.DrawLabel(device, this.LabelAnchor, toolTipText, 0);
					}
					ret = true;
				}
				device.Shading = saveZ;
			}
			return ret;
		}

		#region Private methods used in tooltip generation.
		private void AddParameter(object[] pars, ChartUtil.StringItemCollection keys, int n, string name, object value)
		{
			pars[n] = value;
			keys[n] = name;
		}

		/// <summary>
		/// A null series throws. Any other failure while formatting comes back as "#ERROR: " plus
		/// the exception message, not as an exception.
		/// </summary>
		public string FormatLabel(ChartSeries seriesView, int pointNo, string formatMask)
		{
			if(seriesView == null)
			{
				throw new ArgumentNullException("sv");
			}
			try
			{
				return GenerateDefaultToolTip(seriesView, pointNo, formatMask);
			}
			catch(Exception ex)
			{
				return string.Format(
						CultureInfo.InvariantCulture, @"#ERROR: {0}",
						ex.Message
						);
			}
		}

		/// <summary>
		/// Builds the argument array for string.Format. Slots 0 to Points.Count-1 hold
		/// Value0..ValueN, the named values follow, and each {Name} in the mask is rewritten to its
		/// slot number.
		/// </summary>
		private string GenerateDefaultToolTip(ChartSeries sv, int pointNo, string formatMask)
		{
			// A null or empty mask gives an empty string.
			if(formatMask == null || formatMask.Length == 0)
			{
				return string.Empty;
			}
			if(this.Renderer == null || (pointNo >= sv.MinimumPointIndex
				&& sv.Points.Count < this.Renderer.SeriesIndex(Charting.ScaleMode.None)))
			{
				return string.Empty;
			}

			ChartUtil.StringItemCollection pl = new ChartUtil.StringItemCollection();
			int dbValuesCount = sv.Points.Count;
			// Nine spare slots cover Index, Name, Value, XValue, YValue, PTotal, PPct, Total and
			// Pct.
			object[] pars = new object[dbValuesCount + 9 + (sv.SeriesData == null ? 0 : sv.SeriesData.Length)];

			ChartUtil.StringItemCollection slInsertedParams = new ChartUtil.StringItemCollection();
			// Matches "{Name}" or "{Name:", and also "{Name|", because the bracket is a character
			// class containing ':', '|' and '}'.
			Regex namePattern = new Regex(@"\{(\w+)[:|\}]");
			MatchCollection mc = namePattern.Matches(formatMask);
			int c = mc.Count;
			string name;
			// Collects each distinct name used in the mask. Only these decide whether the totals
			// are computed.
			while(--c >= 0)
			{
				name = mc[c].Groups[1].Value;
				if(slInsertedParams.IndexOfValue(name) < 0)
				{
					slInsertedParams.AddValue(name);
				}
			}

			int n = dbValuesCount;

			int yValueIndex = this.Renderer.SeriesIndex(Charting.ScaleMode.YValue);
			AddParameter(pars, pl, n++, @"Index", (double)pointNo);
			if(sv.LabelProvider != null)
			{
				AddParameter(pars, pl, n++, @"Name", sv.LabelProvider.GetPointName(pointNo));
			}
			// Columns flagged HasDates hold OLE Automation dates and are turned back into DateTime, so
			// date format strings apply to them.
			if(sv.Points[yValueIndex].HasDates)
			{
				AddParameter(pars, pl, n++, @"Value", DateTime.FromOADate(sv.Points[yValueIndex][pointNo]));
			}
			else
			{
				AddParameter(pars, pl, n++, @"Value", sv.Points[yValueIndex][pointNo]);
			}
			object xvalue;
			// When the renderer has no X column, XValue falls back to the point index.
			if(this.Renderer.SeriesIndex(Charting.ScaleMode.XValue) >= 0)
			{
				double x = sv.Points[this.Renderer.SeriesIndex(Charting.ScaleMode.XValue)][pointNo];
				if(sv.Points[this.Renderer.SeriesIndex(Charting.ScaleMode.XValue)].HasDates)
				{
					xvalue = DateTime.FromOADate(x);
				}
				else
				{
					xvalue = x;
				}
			}
			else
			{
				xvalue = (double)pointNo;
			}
			AddParameter(pars, pl, n++, @"XValue", xvalue);
			object yvalue;
			// When the renderer has no YEnd column, YValue repeats the Y value.
			if(this.Renderer.SeriesIndex(Charting.ScaleMode.YEnd) >= 0)
			{
				double y = sv.Points[this.Renderer.SeriesIndex(Charting.ScaleMode.YEnd)][pointNo];
				if(sv.Points[this.Renderer.SeriesIndex(Charting.ScaleMode.YEnd)].HasDates)
				{
					yvalue = DateTime.FromOADate(y);
				}
				else
				{
					yvalue = y;
				}
			}
			else
			{
				double y = sv.Points[yValueIndex][pointNo];
				if(sv.Points[yValueIndex].HasDates)
				{
					yvalue = DateTime.FromOADate(y);
				}
				else
				{
					yvalue = y;
				}
			}
			AddParameter(pars, pl, n++, @"YValue", yvalue);

			// PTotal sums this point's Y across every series of the layer, skipping series shorter
			// than pointNo. For example, 2, 3 and 5 give 10, and a point of 2 gives a PPct of 20.
			if(slInsertedParams.IndexOfValue(@"PTotal") >= 0
				|| slInsertedParams.IndexOfValue(@"PPct") >= 0)
			{
				object total = (double)0.0;
				foreach(ChartSeries svc in this.SeriesCollection)
				{
					if(pointNo < svc.Points[yValueIndex].Count)
					{
						total = (double)total + svc.Points[yValueIndex][pointNo];
					}
				}
				AddParameter(pars, pl, n++, @"PTotal", total);
				AddParameter(pars, pl, n++, @"PPct", 
					(double)total == 0 ? double.PositiveInfinity
					: sv.Points[yValueIndex][pointNo] * 100 / (double)total
					);
			}
			if(slInsertedParams.IndexOfValue(@"Total") >= 0
				|| slInsertedParams.IndexOfValue(@"Pct") >= 0)
			{
				// Total is the sum of this series' whole Y column, and Pct is this point's share
				// of it in percent.
				object total = sv.Points[yValueIndex].Aggregate(ChartData.FrameStyle.Sum);
				AddParameter(pars, pl, n++, @"Total", total);
				AddParameter(pars, pl, n++, @"Pct", 
					(double)total == 0 ? double.PositiveInfinity
					: sv.Points[yValueIndex][pointNo] * 100 / (double)total
					);
			}
			if(sv.SeriesData != null)
			{
				double val;
				for(int i = 0; i < sv.SeriesData.Length; i++)
				{
					val = sv.SeriesData[i][pointNo];
					if(sv.SeriesData[i].HasValues)
					{
						AddParameter(pars, pl, n++, @"DataBind"+i, DateTime.FromOADate(val));
					}
					else
					{
						AddParameter(pars, pl, n++, @"DataBind"+i, val);
					}
				}
			}
			// These fill slots 0..Points.Count-1, which were left free by starting n at that
			// count.
			for(int i = 0; i < dbValuesCount; i++)
			{
				if(sv.Points[i].HasDates)
				{
					AddParameter(pars, pl, i, @"Value"+i, DateTime.FromOADate(sv.Points[i][pointNo]));
				}
				else
				{
					AddParameter(pars, pl, i, @"Value"+i, sv.Points[i][pointNo]);
				}
			}

			string result = formatMask;
			c = mc.Count;
			string paramName;
			int pind;
			// Placeholders are replaced from last to first, so the string indices of earlier
			// matches stay valid after each splice.
			while(--c >= 0)
			{
				paramName = mc[c].Groups[1].Value;
				pind = pl.IndexOfValue(paramName);
				string repl;
				if(pind < 0)
				{
					// An unknown name becomes the literal text "?#Name" followed by "{0" plus the
					// rest of the mask, so slot 0's value prints after the marker.
					repl = result.Substring(0, mc[c].Index)+"?#"+paramName+"{0"+result.Substring(mc[c].Length+mc[c].Index - 1);
				}
				else
				{
					// Keeps the "{" and swaps the name for the slot number, leaving any ":format"
					// or "}" that follows.
					repl = result.Substring(0, mc[c].Index+1) + pind.ToString(CultureInfo.InvariantCulture) + result.Substring(mc[c].Length+mc[c].Index - 1);
				}
				result = repl;
			}

			// OaDateFormatter is used as the format provider for every argument.
			return string.Format(ChartUtil.OaDateFormatter.Instance, result, pars);
		}

		#endregion // Private methods used in tooltip generation.
		#endregion // Tooltip generation
		#endregion // Internal methods and properties

		#region Fields
		internal float ContextWidth;
		internal float ContextHeight;
		internal PointF LabelAnchor;
		private ChartSeriesCollection seriesCollection_ = null;
		internal PlotArea Owner = null;
		private CoreAxis axisX_ = null;
		private CoreAxis axisY_ = null;
		private float z_ = 0f;
		private Charting.SeriesRenderer series_ = null;
		public CoreAnnotationCollection Backdrop = null;
		private bool visible = true;
		internal ChartSeries Series = null;
		internal PointLabel Label = null;
		internal int pointIndex = -1;
		#endregion // Fields
	}

	internal sealed class LayerCollection : CollectionBase
	{
		private PlotArea parent;

		public LayerCollection(PlotArea parent)
		{
			this.parent = parent;
		}

		public int AddLayer(ChartLayer newLayer)
		{
			return List.Add(newLayer);
		}

		public void RemoveLayer(ChartLayer layer)
		{
			List.Remove(layer);
		}

		public ChartLayer GetLayer(int index)
		{
			return (ChartLayer)List[index];
		}

		public int IndexOfLayer(ChartLayer layer)
		{
			return List.IndexOf(layer);
		}

		/// <summary>Gives layers without a z order their place, then sorts the layers from the back (lowest z order) to the front.</summary>
		public void ForwardOrder()
		{
			SpreadUnsetZOrder();
			InnerList.Sort(new ChartLayer.LayerZOrderComparer(true));
		}

		protected override void OnInsertComplete(int index, object value)
		{
			ChartLayer newLayer = value as ChartLayer;
			if(newLayer != null)
			{
				// Every layer inserted through the list takes this collection's PlotArea as its
				// owner.
				newLayer.Owner = this.parent;
			}
		}

		/// <summary>
		/// Gives each layer whose ZOrder is NaN an even spread in (0, 1) at the middle of equal
		/// steps. For example, three unset layers get about 0.167, 0.5 and 0.833. Layers with a set
		/// ZOrder are left unchanged.
		/// </summary>
		public void SpreadUnsetZOrder()
		{
			ArrayList unsetLayers = new ArrayList();
			foreach(ChartLayer layer in this)
			{
				if(float.IsNaN(layer.ZOrder))
				{
					unsetLayers.Add(layer);
				}
			}
			if(unsetLayers.Count == 0)
			{
				return;
			}
			float step = 1f / unsetLayers.Count;
			for(int i = 0; i < unsetLayers.Count; i++)
			{
				ChartLayer layer = (ChartLayer)unsetLayers[i];
				layer.ZOrder = step * (i + 0.5f);
			}
		}
	}

	internal class LabelTextStyle
	{
		private float Init_Angle=0f;
		public System.Drawing.Font Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif,8);
		private System.Drawing.Color Init_GridFontColor = Color.Black;

		public LabelTextStyle()
		{
		}

		public DataDynamics.ActiveReports.Chart.Graphics.ChartTextStyle ToGraphicsStyle()
		{
			DataDynamics.ActiveReports.Chart.Graphics.ChartTextStyle ret = new DataDynamics.ActiveReports.Chart.Graphics.ChartTextStyle();
			ret.Rotation = Init_Angle;
			ret.Font = Font;
			ret.Color = Init_GridFontColor;
			return ret;
		}
		
		/// <summary>
		/// OutlineWidth reads and writes the same field that ToGraphicsStyle passes as Rotation.
		/// </summary>
		public float OutlineWidth
		{
			get
			{
				return Init_Angle;
			}
			set
			{
				Init_Angle=value;
			}
		}
		
		public System.Drawing.Color TextColor
		{
			get
			{
				return Init_GridFontColor;
			}
			set
			{
				Init_GridFontColor=value;
			}
		}

	}

	internal class ObjectCollection2 : CollectionBase 
	{

		public int Add(HideableElement anObject)
		{
			// Return the zero-based index of the new Object.
			return List.Add(anObject);
		}

		public void Remove(HideableElement anObject)
		{
			List.Remove(anObject);
		}

		public HideableElement GetAt(int index)
		{
			return (HideableElement)List[index];
		}

		public int IndexOf(HideableElement value)
		{
			return List.IndexOf(value);
		}
	}

	/// <summary>
	/// Element that measures and draws its border
	/// through an <see cref="IBorderRenderer"/>.
	/// </summary>
	internal class BorderElement : BoundedElement
	{
		private IBorderRenderer dbHandler_ = null;

		private BorderElement()
		{}

		public BorderElement(ChartData.IBorderRenderer drawBorderHandler)
		{
			dbHandler_ = drawBorderHandler;
		}

		#region Protected methods
		/// <summary>
		/// Overridden. Recalculates rectangle to fit
		/// panel using specified panel settings.
		/// </summary>
		/// <param name="rect">Rectangle to be recalculated.</param>
		/// <param name="bDeflate">Value determining whether to deflate
		/// rectangle(true) or to inflate it(false).</param>
		public override void RecalcBoundRect(ref  RectangleF rect, bool bDeflate)
		{
			// Deflate (sign +1) shrinks the rectangle by the measured margins, and inflate (sign
			// -1) grows it by the same amounts.
			Margins mr = dbHandler_.MeasureBorder();
			int sign = bDeflate ? 1 : -1;
			rect.Offset( mr.Left *sign, mr.Top*sign);
			rect.Width -= (mr.Left+mr.Right)*sign;
			rect.Height -= (mr.Top+mr.Bottom)*sign;
		}

		protected override void draw(GraphicsDevice device)
		{
			this.dbHandler_.DrawBorder(this.Bounds, device);
		}
		#endregion

	}

	internal class LabelAttributes : System.ICloneable
	{
		private string aux_Name = String.Empty;
		private LegendMarkerKind aux_LockAxis = 0;
		private DataDynamics.ActiveReports.Chart.Graphics.Line aux_AuxLine = null;
		private BackdropElement aux_AuxBackdrop = null;
		private LineBorder aux_AuxTextLayout = null;
		private LegendMarker aux_AuxMarker = null;

		public LabelAttributes()
		{
		}

		/// <summary>
		/// Outline, Fill, Format and Marker are shared with the clone, not copied.
		/// </summary>
		public object Clone()
		{
			// Shallow copy.
			return base.MemberwiseClone();
		}

		public string Text
		{
			get
			{
				return aux_Name;
			}
			set
			{
				aux_Name = value;
			}
		}

		public LegendMarkerKind Kind
		{
			get
			{
				return aux_LockAxis;
			}
			set
			{
				aux_LockAxis = value;
			}
		}

		public DataDynamics.ActiveReports.Chart.Graphics.Line Outline
		{
			get
			{
				return aux_AuxLine;
			}
			set
			{
				aux_AuxLine = value;
			}
		}
		
		public BackdropElement Fill
		{
			get
			{
				return aux_AuxBackdrop;
			}
			set
			{
				aux_AuxBackdrop = value;
			}
		}
		
		public LineBorder Format
		{
			get
			{
				return aux_AuxTextLayout;
			}
			set
			{
				aux_AuxTextLayout = value;
			}
		}
		public LegendMarker Marker
		{
			get
			{
				return aux_AuxMarker;
			}
			set
			{
				aux_AuxMarker = value;
			}
		}
		
	}

	internal class LabelAttributesCollection : CollectionBase 
	{
		public int Add(LabelAttributes anObject)
		{
			return List.Add(anObject);
		}

		public void Remove(LabelAttributes anObject)
		{
			List.Remove(anObject);
		}

		public LabelAttributes GetAt(int index)
		{
			return (LabelAttributes)List[index];
		}

		public int IndexOf(LabelAttributes value)
		{
			return List.IndexOf(value);
		}
	}

	/// <summary>
	/// Class representing layer's chart legend entry.
	/// </summary>
	/// <exclude/>
	internal class EmptyPointNameSource : IPointNameProvider
	{
		#region Public Methods
		/// <summary>
		/// Returns the same placeholder name for every point index.
		/// </summary>
		public object GetPointName(int pointNo)
		{
			return @"<empty>";
		}
		
		#endregion // Public Methods
	}

	/// <summary>
	///		<p>
	///			Holds information about style (marker and/or <see cref="StyleBase"/>)
	///			for particular legend entry or series point.
	///		</p>
	/// </summary>
	internal class PointStyle
	{
		#region Constructor and destructors
		
		/// <summary>
		///		<p>
		///			Initializes state of a new instance of the
		///			<see cref="PointStyle"/> class.
		///		</p>
		/// </summary>
		public PointStyle()
		{
			
		}

		/// <summary>
		///		<p>
		///			Initializes state of a new instance of the
		///			<see cref="PointStyle"/> class with the specified
		///			<see cref="StyleBase"/> and <see cref="LegendMarker"/>.
		///		</p>
		/// </summary>
		public PointStyle(StyleBase seriesStyle, LegendMarker marker)
		: this()
		{
			this.seriesStyle = seriesStyle;
			this.marker = marker;
		}

		#endregion // Constructor and destructors

		#region *** Properties ***

		/// <summary>
		///		<p>Returns on sets the marker.</p>
		/// </summary>
		public LegendMarker Marker
		{
			get{return marker;}
			set{marker = value;}
		}

		/// <summary>
		///		<p>Returns on sets the series style.</p>
		/// </summary>
		public StyleBase SeriesStyle
		{
			get{return seriesStyle;}
			set{seriesStyle = value;}
		}

		public StyleBase Style { get { return seriesStyle; } }
		public StyleBase BarStyle { get { return seriesStyle; } }

		/// <summary>
		///		<p>
		///			Property that reruns <see langword="true"/>
		///			if both <see cref="Marker"/> and 
		///			<see cref="SeriesStyle"/> are <see langword="null"/>.
		///		</p>
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				// A style with neither a marker nor a series style is empty, and the point indexer
				// then falls back to DefaultStyle.
				return marker == null && seriesStyle == null;
			}
		}

		#endregion // *** Properties ***

		#region *** Fields ***
		private LegendMarker marker = null;
		private StyleBase seriesStyle = null;
		#endregion // *** Fields ***
	}

	/// <summary>
	///		Holds information about custom styles attached to particular
	///		series.
	/// </summary>
	internal class PointStyles
	{
		/// <summary>
		///		Initializes state of a new instance
		///		of the <see cref="PointStyles"/> class.
		///	</summary>
		/// <remarks>
		///		Sets series-default <see cref="DefaultStyle"/>
		///		to an empty <see cref="PointStyle"/>.
		///	</remarks>
		public PointStyles()
		{
			// Goes through the setter, so defaultStyle is never null and Marker and SeriesStyle
			// can dereference it.
			this.DefaultStyle = null;
		}

		/// <summary>
		///		<p>
		///			Returns <see cref="PointStyle"/> style, corresponding
		///			to the particular point in series.
		///		</p>
		/// </summary>
		/// <remarks>
		///		If <see cref="PointStyle"/> was not set by user, will return
		///		<see cref="DefaultStyle"/>.
		/// </remarks>
		public PointStyle this[int i]
		{
			get
			{
				// A provider style wins only when it is non-null and not empty. Otherwise
				// DefaultStyle is returned.
				PointStyle more = GetPointStyle(i);
				if(more != null && !more.IsEmpty)
				{
					return more;
				}
				return this.DefaultStyle;
			}
		}
		
		/// <summary>
		///		<p>Returns or sets series default <see cref="PointStyle"/> style.</p>
		/// </summary>
		public PointStyle DefaultStyle
		{
			get
			{
				return this.defaultStyle;
			}
		
			set
			{
				defaultStyle = value == null ? new PointStyle() : value;
			}
		}

		/// <summary>
		///		<p>Returns or sets series default <see cref="LegendMarker"/> style.</p>
		/// </summary>
		public LegendMarker Marker
		{
			get
			{
				return this.defaultStyle.Marker;
			}
			set
			{
				defaultStyle.Marker = value;
			}
		}

		/// <summary>
		///		<p>
		///			Returns or sets series default <see cref="StyleBase"/>
		///			style.
		///		</p>
		/// </summary>
		public StyleBase SeriesStyle
		{
			get
			{
				return this.defaultStyle.SeriesStyle;
			}
			set
			{
				defaultStyle.SeriesStyle = value;
			}
		}

		/// <summary>
		/// 	<p>
		///			Method that returns <see langword="true"/>
		///			if <see cref="StyleBase"/> has been set 
		///			in <see cref="PointStyle"/>, that corresponds to specified item index.
		///		</p>
		/// </summary>
		public bool HasSeriesStyle(int i)
		{
			PointStyle more = this.GetPointStyle(i);
			return more != null && more.SeriesStyle != null;
		}

		/// <summary>
		///		<p>
		///			Returns or sets <see cref="IPointStyleProvider"/>, that corresponds to particular
		///			points.
		///		</p>
		/// </summary>
		public IPointStyleProvider StyleProvider
		{
			get
			{
				return this.styleProvider;
			}
			set
			{
				styleProvider = value;
			}
		}

		public IPointStyleProvider Rotation { set { StyleProvider = value; } }
		public bool HasStyles { get { return HasStyleProvider; } }
		public bool IsVisible { get { return HasStyleProvider; } }

		/// <summary>
		///		<p>
		///			Returns <see langword="true"/> if <see cref="IPointStyleProvider"/> set, that corresponds to 
		///			particular	points.
		///		</p>
		/// </summary>
		/// <remarks>
		///		See <see cref="StyleProvider"/>.
		///	</remarks>
		public bool HasStyleProvider
		{
			get
			{
				return styleProvider != null;
			}
		}

		/// <summary>
		///		<p>
		///			Helper method that returns <see cref="PointStyle"/> for the particular point,
		///			or <see langword="null"/> if there's no custum style defined
		///			for the point.
		///		</p>
		/// </summary>
		private PointStyle GetPointStyle(int i)
		{
			// With no provider set, no point has its own style.
			if(this.styleProvider != null)
			{
				return this.styleProvider.GetPointStyle(i);
			}
			return null;
		}
		
		private PointStyle defaultStyle;
		private IPointStyleProvider styleProvider = null;
	}

	/// <summary>
	/// 	<p>
	///			Stores information about how to visualize data for one series.
	///		</p>
	/// </summary>
	internal class DefaultPointStyles:PointStyles
	{
		public DefaultPointStyles()
		{
		}
	}
}
