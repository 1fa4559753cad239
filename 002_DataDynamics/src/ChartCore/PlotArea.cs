using System;
using System.Drawing;

namespace ChartCore
{
	/// <summary>
	/// Plot area of a chart that lays out the axes, walls and series layers in 3D space.
	/// </summary>
	internal sealed partial class PlotArea : CompositeElement
	{
		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether the horizontal and vertical dimensions are swapped.
		/// </summary>
		public bool SwapAxes
		{
			get { return swapAxes; }
			set { swapAxes = value; }
		}

		/// <summary>
		/// Gets the series layers of the plot area.
		/// </summary>
		public LayerCollection Series
		{
			get { return layers; }
		}

		/// <summary>
		/// Gets or sets the type of projection employed to lay out the chart.
		/// </summary>
		public DataDynamics.ActiveReports.Chart.Graphics.ProjectionType Projection
		{
			get { return projection; }
			set { projection = value; }
		}

		/// <summary>
		/// Gets or sets the horizontal view angle.
		/// </summary>
		/// <value>An angle value in degrees.</value>
		public float ViewAngleX
		{
			get { return viewAngleX; }
			set { viewAngleX = value; }
		}

		/// <summary>
		/// Gets or sets the vertical view angle.
		/// </summary>
		/// <value>An angle value in degrees.</value>
		public float ViewAngleY
		{
			get { return viewAngleY; }
			set { viewAngleY = value; }
		}

		/// <summary>
		/// Gets or sets the horizontal view offset.
		/// </summary>
		public float ViewOffsetX
		{
			get { return viewOffsetX; }
			set { viewOffsetX = value; }
		}

		/// <summary>
		/// Gets or sets the vertical view offset.
		/// </summary>
		public float ViewOffsetY
		{
			get { return viewOffsetY; }
			set { viewOffsetY = value; }
		}

		/// <summary>
		/// Gets or sets the view depth of the plot.
		/// </summary>
		public float ViewDepth
		{
			get { return viewDepth; }
			set { viewDepth = value; }
		}

		/// <summary>
		/// Gets or sets the depth ratio, the depth of the plot relative to the smaller of its width and height.
		/// Not used in orthogonal projection.
		/// </summary>
		public float DepthRatio
		{
			get { return depthRatio; }
			set { depthRatio = value; }
		}

		/// <summary>
		/// Gets or sets the primary x-axis.
		/// </summary>
		/// <value>The primary x-axis.</value>
		public CoreAxis XAxis
		{
			get { return xAxis; }
			set
			{
				xAxis = value;
				// Keeps the walls that the x-axis spans in step with it: the floor pairs it with
				// the y-axis, the back wall with the z-axis.
				SetWallAxes(FloorWall, xAxis, yAxis);
				SetWallAxes(BackWall, zAxis, xAxis);
			}
		}

		/// <summary>
		/// Gets or sets the primary y-axis.
		/// </summary>
		/// <value>The primary y-axis.</value>
		public CoreAxis YAxis
		{
			get { return yAxis; }
			set
			{
				yAxis = value;
				// The y-axis is shared by the floor and the side wall, so both are rewired.
				SetWallAxes(FloorWall, xAxis, yAxis);
				SetWallAxes(SideWall, yAxis, zAxis);
			}
		}

		/// <summary>
		/// Gets or sets the secondary x-axis.
		/// </summary>
		/// <value>The secondary x-axis.</value>
		public CoreAxis TopAxis
		{
			get { return topAxis; }
			set
			{
				topAxis = value;
				// The comparison skips the assignment when the wall already holds this axis, as in
				// SetWallAxes.
				if (FloorWall != null && FloorWall.OppositeFirstAxis != topAxis)
				{
					FloorWall.OppositeFirstAxis = topAxis;
				}
				if (BackWall != null && BackWall.OppositeSecondAxis != topAxis)
				{
					BackWall.OppositeSecondAxis = topAxis;
				}
			}
		}

		/// <summary>
		/// Gets or sets the secondary y-axis.
		/// </summary>
		/// <value>The secondary y-axis.</value>
		public CoreAxis RightAxis
		{
			get { return rightAxis; }
			set
			{
				rightAxis = value;
				if (FloorWall != null && FloorWall.OppositeSecondAxis != rightAxis)
				{
					FloorWall.OppositeSecondAxis = rightAxis;
				}
				if (SideWall != null && SideWall.OppositeFirstAxis != rightAxis)
				{
					SideWall.OppositeFirstAxis = rightAxis;
				}
			}
		}

		/// <summary>
		/// Gets or sets the z-axis.
		/// </summary>
		/// <value>The z-axis.</value>
		public CoreAxis ZAxis
		{
			get { return zAxis; }
			set
			{
				zAxis = value;
				// The z-axis is shared by the back and side walls, so both are rewired.
				SetWallAxes(BackWall, zAxis, xAxis);
				SetWallAxes(SideWall, yAxis, zAxis);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether walls and axes are left undrawn.
		/// </summary>
		public bool HideWalls
		{
			get { return hideWalls; }
			set { hideWalls = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to clip chart elements to the bounds of the plot area.
		/// </summary>
		public bool ClipToBounds
		{
			get { return clipToBounds; }
			set { clipToBounds = value; }
		}

		#endregion Properties

		/// <summary>
		/// Does nothing for a null wall, so axes can be set before the walls exist. Each axis is
		/// assigned only when it differs from the current one.
		/// </summary>
		private void SetWallAxes(PlotWall wall, CoreAxis axis1, CoreAxis axis2)
		{
			if (wall != null)
			{
				if (wall.FirstAxis != axis1)
				{
					wall.FirstAxis = axis1;
				}
				if (wall.SecondAxis != axis2)
				{
					wall.SecondAxis = axis2;
				}
			}
		}

		/// <summary>
		/// Gets or sets the wall spanned by the primary x-axis and y-axis.
		/// </summary>
		/// <value>A <see cref="PlotWall"/> value.</value>
		public PlotWall FloorWall
		{
			get { return floorWall; }
			set
			{
				floorWall = value;
				// The wall setters read the properties rather than the fields, so a wall assigned
				// after its axes picks up all current axes, including the opposite ones.
				SetWallAxes(floorWall, XAxis, YAxis);
				if (floorWall != null && floorWall.OppositeSecondAxis != RightAxis)
				{
					floorWall.OppositeSecondAxis = RightAxis;
				}
				if (floorWall != null && floorWall.OppositeFirstAxis != TopAxis)
				{
					floorWall.OppositeFirstAxis = TopAxis;
				}
			}
		}

		/// <summary>
		/// Gets or sets the wall spanned by the primary y-axis and the z-axis.
		/// </summary>
		/// <value>A <see cref="PlotWall"/> value.</value>
		public PlotWall SideWall
		{
			get { return sideWall; }
			set
			{
				sideWall = value;
				SetWallAxes(sideWall, YAxis, ZAxis);
				if (sideWall != null && sideWall.OppositeFirstAxis != RightAxis)
				{
					sideWall.OppositeFirstAxis = RightAxis;
				}
			}
		}

		/// <summary>
		/// Gets or sets the wall spanned by the z-axis and the primary x-axis.
		/// </summary>
		/// <value>A <see cref="PlotWall"/> value.</value>
		public PlotWall BackWall
		{
			get { return backWall; }
			set
			{
				backWall = value;
				SetWallAxes(backWall, ZAxis, XAxis);
				if (backWall != null && backWall.OppositeSecondAxis != TopAxis)
				{
					backWall.OppositeSecondAxis = TopAxis;
				}
			}
		}

		/// <summary>
		/// Gets or sets the grid lines drawn on the walls.
		/// </summary>
		/// <value>A <see cref="WallGridLineCollection"/> value.</value>
		public WallGridLineCollection Decorations
		{
			get { return decorations; }
			set { decorations = value; }
		}

		/// <summary>
		/// Gets or sets the shading value passed to the rendering device.
		/// </summary>
		public float Shading
		{
			get { return shading; }
			set { shading = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether edges are smoothed.
		/// </summary>
		public bool SmoothEdges
		{
			get { return smoothEdges; }
			set { smoothEdges = value; }
		}

		public DataDynamics.ActiveReports.Chart.Graphics.Vector3d LightSource
		{
			get { return lightSource; }
			set { lightSource = value; }
		}

		#region Methods

		/// <summary>
		/// Recalculates the ranges of the auto-scaled axes.
		/// </summary>
		public void Recalculate()
		{
			AutoScaleAxes();
		}

		/// <summary>
		/// Prepares axes taking into account auto-scale properties and adjusts plot projection matrix.
		/// </summary>
		/// <param name="device">Rendering device used to display the chart.</param>
		public override void Prepare(DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device)
		{
			using (new DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice.DeviceScope(device))
			{
				ApplyView(device);
				device.Volume = new DataDynamics.ActiveReports.Chart.Graphics.Bar(100, 100, 100);
				device.Viewport = new Rectangle(0, 0, 100, 100);
				// set axes ranges depending on what series are present
				xAxis.WallThickness = backWall.Visible ? backWall.Thickness : 0;
				yAxis.WallThickness = sideWall.Visible ? sideWall.Thickness : 0;
				// All axes start from a fixed 0..1000 range, so any limit that is not auto-scaled
				// keeps this value.
				zAxis.SetWorldRange(0, 1000);
				// By default: Axes ranges along with tick properties are set to some fixed initial values.

				xAxis.SetWorldRange(0, 1000);
				yAxis.SetWorldRange(0, 1000);
				topAxis.SetWorldRange(0, 1000);
				rightAxis.SetWorldRange(0, 1000);
				// Runs after the fixed ranges are set, so axes whose flags turn off auto min or
				// max fall back to 0..1000.
				AutoScaleAxes();	// Auto min/max calculations must be executed before the axes are prepared
				// The x-axis is marked for a crossing position only when its crossing value is a
				// number lying inside the y range and is not the y minimum. Crossing exactly at
				// the minimum is left to the default placement.
				xAxis.HasCrossing = !double.IsNaN(xAxis.CrossingValue) && ChartData.ChartUtil.IsInRange(xAxis.CrossingValue, yAxis.StartValue, yAxis.EndValue) &&
					!(xAxis.CrossingValue == yAxis.StartValue);
				yAxis.HasCrossing = !double.IsNaN(yAxis.CrossingValue) && ChartData.ChartUtil.IsInRange(yAxis.CrossingValue, xAxis.StartValue, xAxis.EndValue) &&
					!(yAxis.CrossingValue == xAxis.StartValue);
				topAxis.IsSecondary = true;
				rightAxis.IsSecondary = true;
				// Axes are prepared before the walls, so the walls see their final ranges.
				xAxis.Prepare(device);
				topAxis.Prepare(device);
				yAxis.Prepare(device);
				rightAxis.Prepare(device);
				zAxis.Prepare(device);
				floorWall.Prepare(device);
				sideWall.Prepare(device);
				backWall.Prepare(device);

				foreach (WallGridLine grid in decorations)
				{
					grid.Prepare(device);
				}
			}
			// Runs after the using block has been disposed.
			base.Prepare(device);
		}


		/// <summary>
		/// Passes the view settings to the rendering device.
		/// </summary>
		private void ApplyView(DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device)
		{
			device.AngleX = ViewAngleX;
			device.AngleY = ViewAngleY;
			device.OffsetX = viewOffsetX;
			device.OffsetY = viewOffsetY;
			device.ViewDepth = ViewDepth;
			device.ProjectionType = projection;
			device.Shading = shading;
			device.InfiniteLight = smoothEdges;
			device.LightSource = lightSource;
			device.SwapAxes = swapAxes;
		}

		/// <summary>
		/// Gathers the axes that require automatic min/max calculation together with their series.
		/// </summary>
		private void CollectAutoScaleAxes(System.Collections.Hashtable autoScaleAxes)
		{
			// Gather axes for autoscaling into a hashtable (avoids duplicates).
			foreach (ChartLayer plotBase in layers)
			{
				if (plotBase.Visible)
				{
					if (plotBase.AxisX.AutoScale != 0 || plotBase.AxisY.AutoScale != 0)
					{
						// The axis must be autoscaled somehow.
						System.Collections.ArrayList axes = new System.Collections.ArrayList(2);
						if (plotBase.AxisX.AutoScale != 0)
						{
							axes.Add(plotBase.AxisX);
						}
						if (plotBase.AxisY.AutoScale != 0)
						{
							axes.Add(plotBase.AxisY);
						}
						foreach (CoreAxis axis in axes)
						{
							// Picks which value component to read: x values for the layer's
							// x-axis, y values for every other axis.
							Charting.ScaleMode series_place = (axis == plotBase.AxisX) ? Charting.ScaleMode.xvalues : Charting.ScaleMode.yvalues;
							if (!autoScaleAxes.Contains(axis))
							{
								// Each axis gets one AxisScaleInfo, shared by every layer bound to
								// it.
								autoScaleAxes.Add(axis, new AxisScaleInfo());
							}
							AxisScaleInfo data = autoScaleAxes[axis] as AxisScaleInfo;
							System.Collections.IEnumerable series_coll = plotBase.Renderer.GetFilteredSeriesColl();
							foreach (ChartSeries series in series_coll)
							{
								// Skips series that have fewer point entries than the renderer's
								// value index.
								if (series.Points.Count >= plotBase.Renderer.SeriesIndex(Charting.ScaleMode.values))
								// Some series can have less components (e.g. Area
								// has no x/y values).
								{
									// A null index list means the renderer has no component for
									// this axis. A point axis then falls back to index 0, and any
									// other axis skips the series.
									int[] seriesIndices = plotBase.Renderer.SeriesIndexA(series_place);
									if (seriesIndices == null)
									{
										if (axis is PointAxis)
										{
											// Note! This is needed for charts having only one series as "y" is not supplied.
											// In this case we use the index which is not present in ChartData.
											seriesIndices = new int[] { 0 };	// 0-th item of the chart data will
											// always be empty.
										}
										else
										{
											continue;
										}
									}

									foreach (int seriesIndex in seriesIndices)
									{
										ChartData.StatisticsDataProvider coll = (ChartData.StatisticsDataProvider)series.Points[seriesIndex];

										// A data collection is stored once per axis. If several
										// layers share it, the last one wins as owner in
										// ItemOwners.
										int idx = data.Values.IndexOfSeries(coll);
										if (idx < 0)
										{
											idx = data.Values.AddSeries(coll);
										}
										data.ItemOwners[idx] = plotBase;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds a value close to the specified value which has the form 1, 2 or 5 multiplied
		/// by an integral power of 10.
		/// </summary>
		/// <param name="x">The value to round.</param>
		/// <param name="round">If set to <c>true</c>, the resultant value will be close to the specified value,
		/// either greater or smaller. Otherwise the calculated value will be greater than or equal to the specified value.</param>
		/// <param name="roundedFraction">The leading factor of the rounded value.</param>
		/// <returns>The rounded value.</returns>
		private double RoundStep(double x, bool round, out int roundedFraction)
		{
			// Zero, negative and NaN-free non-positive inputs all return 1, so the Log10 below
			// never sees them.
			if (x <= 0)
			{
				roundedFraction = 1;
				return 1;
			}
			// Splits x into frac in [1,10) and a power of ten. Example: 370 gives exp 2, frac 3.7.
			int exp = (int)System.Math.Floor(System.Math.Log10(x));
			double frac = x / System.Math.Pow(10, exp);
			double div;
			if (round)
			{
				// With round set, the nearest of 1, 2, 5 or 10 is taken; 3.7 gives 5, so 500.
				// Without it, the next one up is taken; 2.1 gives 5 as well.
				if (frac < 1.5)
				{
					div = 1;
				}
				else if (frac < 3)
				{
					div = 2;
				}
				else if (frac < 7)
				{
					div = 5;
				}
				else
				{
					div = 10;
				}
			}
			else
			{
				if (frac <= 1)
				{
					div = 1;
				}
				else if (frac <= 2)
				{
					div = 2;
				}
				else if (frac <= 5)
				{
					div = 5;
				}
				else
				{
					div = 10;
				}
			}
			// 10 is kept as the fraction, so the caller may get 10 as a minor tick divisor.
			roundedFraction = (int)div;
			return div * System.Math.Pow(10, exp);
		}


		/// <summary>
		/// Calculates the tick intervals, range and label format for an axis.
		/// </summary>
		/// <param name="axis">The axis.</param>
		/// <param name="min">The minimum value.</param>
		/// <param name="max">The maximum value.</param>
		private void ScaleAxis(LogarithmicAxis axis, double min, double max)
		{
			int roundedFraction;	// not used
			int divisions = axis.MajorDivisions;
			// The span is widened first to 1, 2 or 5 times a power of ten. Example: min 3, max 87
			// gives span 84, widened to 100; with 5 divisions, 100/4 = 25, rounded to a step of
			// 20.
			double range = RoundStep(max - min, false, out roundedFraction);
			int minorDiv;
			// Divisions of 1 or less give a step of 1 or a negative range, and RoundStep then
			// returns 1.
			double step = RoundStep(range / (divisions - 1), true, out minorDiv);
			if (axis.MajorTick != null)
			{
				axis.MajorTick.Step = step;
			}
			if (axis.MinorTick != null)
			{
				// The minor interval is the major step divided by its leading factor. A step of 20
				// gives factor 2 and minor ticks every 10.
				axis.MinorTick.Step = step / minorDiv;
			}
			// The axis ends are snapped outward to whole steps. Example: 3..87 with step 20 gives
			// 0..100.
			axis.Minimum = System.Math.Floor(min / step) * step;
			axis.Maximum = System.Math.Ceiling(max / step) * step;
			double mult = 1;
			// When the step is smaller than 0.01 or larger than 100, labels are scaled by a power
			// of ten. Example: a step of 0.0005 gives mult 0.001, so the step becomes 0.5 and the
			// format becomes "{0:0.#}".
			if (System.Math.Abs(System.Math.Log10(step)) > 2)
			{
				mult = System.Math.Pow(10, System.Math.Ceiling(System.Math.Log10(step)));
			}
			int sig = (int)System.Math.Max(-System.Math.Floor(System.Math.Log10(step / mult)), 0);
			System.Text.StringBuilder format = new System.Text.StringBuilder("0");
			if (sig > 0)
			{
				format.Append('.');
				format.Append('#', sig);
			}
			axis.LabelFormat = "{0:" + format.ToString() + "}";
			axis.LabelScale = mult;
		}


		/// <summary>
		/// Automatic axes min/max calculation, if this is required by attributes.
		/// </summary>
		private void AutoScaleAxes()
		{
			System.Collections.Hashtable autoScaleAxes = new System.Collections.Hashtable(4);
			CollectAutoScaleAxes(autoScaleAxes);
			// Calculate values to apply to the autoscaled axes and plotbases.
			foreach (CoreAxis axis in autoScaleAxes.Keys)
			{
				AxisScaleInfo data = autoScaleAxes[axis] as AxisScaleInfo;
				double minB = double.MaxValue;
				double maxB = double.MinValue;
				// Point axes count items, not values: the range runs from 0 to the largest series
				// length. Pie and slice layers give 0..1.
				if (axis is PointAxis) // Special case: X axis of a pie has no related series.
				{
					// The loop stops at the first layer that is not a pie or slice, so only a
					// chart made purely of pies keeps 0..1.
					bool regularBase = false;
					minB = maxB = 0;
					foreach (ChartLayer plotBase in this.Series)
					{
						if ((plotBase.Renderer is Charting.PieSeriesRenderer) || (plotBase.Renderer is Charting.SliceSeriesRenderer))
						{
							minB = 0;
							maxB = 1;
						}
						else
						{
							regularBase = true;
							break;
						}
					}
					if (regularBase)
					{
						foreach (ChartData.StatisticsDataProvider coll in data.Values)
						{
							maxB = System.Math.Max(maxB, coll.Count);
						}
					}
					// Where the flag for auto minimum or auto maximum is clear, the axis keeps its
					// current end.
					if ((axis.AutoScale & AxisAutoScale.Min) == 0)
					{
						minB = axis.Minimum;
					}
					if ((axis.AutoScale & AxisAutoScale.Max) == 0)
					{
						maxB = axis.Maximum;
					}
					axis.Minimum = minB;
					// The maximum is never allowed below the minimum.
					axis.Maximum = System.Math.Max(minB, maxB);
				}
				else
				{
					// Calculate min and max of each series.
					System.Collections.Hashtable min = new System.Collections.Hashtable(this.Series.Count);
					System.Collections.Hashtable max = new System.Collections.Hashtable(this.Series.Count);
					bool regularBase = false;
					double minY = 0, maxY = 0;
					bool stack100 = false;
					foreach (ChartLayer plotBase in Series)
					{
						if ((plotBase.Renderer is Charting.PieSeriesRenderer) || (plotBase.Renderer is Charting.SliceSeriesRenderer))
						{
							minY = 0;
							maxY = 1;
						}
						else
						{
							// Area, bar-base and stacked renderers start from 0, so their range
							// always includes zero. BarRenderer is still treated as free-ranging.
							if (!((plotBase.Renderer is Charting.AreaRenderer) ||
								(plotBase.Renderer is Charting.BarLayerBase) ||
								(plotBase.Renderer is Charting.StackedSeries)) ||
								(plotBase.Renderer is Charting.BarRenderer))
							{
								min[plotBase] = double.MaxValue;
								max[plotBase] = double.MinValue;
							}
							else
							{
								min[plotBase] = max[plotBase] = 0.0;
							}
							regularBase = true;
						}
					}
					for (int i = 0; i < data.Values.Count; i++)
					{
						// Every owner layer was given a min/max entry above, because owners come
						// from the visible layers gathered in CollectAutoScaleAxes.
						ChartLayer plotBase = data.ItemOwners[i] as ChartLayer;
						Charting.IRangeCalculator valCol = plotBase.Renderer as Charting.IRangeCalculator;
						double mins, maxs;
						if (valCol != null)
						{
							valCol.CalcMinMaxValue(data.Values[i], out mins, out maxs);
						}
						else
						{
							data.Values[i].GetRange(out mins, out maxs);
						}
						// Stacked series add negative minimums and positive maximums, so the range
						// covers the whole stack height; a 100% stack draws percentages, so it spans 100.
						if (plotBase.Renderer is Charting.StackedSeries)
						{
							bool pct = ((Charting.StackedSeries)plotBase.Renderer).IsStacked100Pct;
							stack100 |= pct;
							if (mins < 0)
							{
								min[plotBase] = pct ? -100.0 : (double)min[plotBase] + mins;
							}
							if (maxs > 0)
							{
								max[plotBase] = pct ? 100.0 : (double)max[plotBase] + maxs;
							}
						}
						else
						{
							min[plotBase] = System.Math.Min((double)min[plotBase], mins);
							max[plotBase] = System.Math.Max((double)max[plotBase], maxs);
						}
					}
					// With only pie or slice layers, the start values are 0..1, not the
					// MaxValue/MinValue sentinels.
					if (!regularBase)
					{
						minB = minY;
						maxB = maxY;
					}
					// Calculate maximums.
					foreach (double val in min.Values)
					{
						minB = System.Math.Min(minB, val);
					}
					foreach (double val in max.Values)
					{
						maxB = System.Math.Max(maxB, val);
					}
					// Now adjust maximums for BasePlots and axes.
					if (minB > maxB)		// When no valid series are bound to the axis, values get double.MaxValue/double.MinValue
					{	// which is obviously incorrect.
						minB = maxB = 0;
					}
					// Adds 1% headroom on each side; a minimum of exactly 0 is kept so baselines
					// stay at zero. Example: 0..200 becomes 0..202. A 100% stack fills the plot.
					double delt = stack100 ? 0 : System.Math.Abs(maxB - minB) * 0.01;
					if (minB != 0)
					{
						minB -= delt;
					}
					maxB += delt;
					if ((axis.AutoScale & AxisAutoScale.Min) == 0)
					{
						minB = axis.Minimum;
					}
					if ((axis.AutoScale & AxisAutoScale.Max) == 0)
					{
						maxB = axis.Maximum;
					}
					if ((axis.AutoScale & AxisAutoScale.SmartLabels) != 0)
					{
						// This cast throws when an axis whose flags ask for log scaling is not a
						// LogarithmicAxis.
						ScaleAxis((LogarithmicAxis)axis, minB, maxB);
					}
					else
					{
						// Axis interval should not be less than 1
						double interv = 1;
						if ((axis.MajorTick != null) && (axis.MajorTick.Step > 0))
						{
							interv = axis.MajorTick.Step;
						}
						// Snaps outward to whole major intervals; the interval is 1 unless a
						// positive major tick interval is set. Example: -0.5..202 gives -1..202.
						axis.Minimum = System.Math.Floor(minB / interv) * interv;
						axis.Maximum = System.Math.Ceiling(maxB / interv) * interv;
					}
				}
			}

			autoScaleAxes.Clear();
		}

		/// <summary>
		/// Calculates total size.
		/// </summary>
		/// <param name="device">The device to draw on.</param>
		/// <returns>The calculated size.</returns>
		protected override System.Drawing.SizeF calcInternalSize(DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device)
		{
			return new System.Drawing.SizeF(50, 50);
		}

		/// <summary>
		/// Calculates the height to width ratio of the plot whose projection fits the specified screen area.
		/// </summary>
		/// <param name="device">The graphics device used to project the 3D scene on 2D field of view.</param>
		/// <param name="screenArea">The screen area the plot must fit into.</param>
		/// <returns>The height to width ratio.</returns>
		private float CalcAspectRatio(DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device, RectangleF screenArea)
		{
			RectangleF newCalcArea = screenArea;
			// Two secant passes: the plot is projected at size s and at s+10, and the size grows
			// in proportion to how far the projected size falls short of the screen area.
			for (int i = 0; i < 2; ++i)
			{
				int calcWidth = (int)newCalcArea.Width;
				int calcHeight = (int)newCalcArea.Height;
				// New space size
				DataDynamics.ActiveReports.Chart.Graphics.Bar spaceSize = new DataDynamics.ActiveReports.Chart.Graphics.Bar(
					calcWidth, calcHeight,
					(int)(System.Math.Min(calcWidth, calcHeight) * (projection != DataDynamics.ActiveReports.Chart.Graphics.ProjectionType.Orthogonal ? depthRatio : 0.0f))
					);
				device.Volume = spaceSize;
				device.Viewport = Rectangle.Ceiling(newCalcArea);

				// This cast throws for any device that is not a GdiDevice.
				RectangleF range1 = GetProjectedBounds((ChartRendering.Text.GdiDevice)device, spaceSize);

				DataDynamics.ActiveReports.Chart.Graphics.Bar calcSpaceSize = new DataDynamics.ActiveReports.Chart.Graphics.Bar(
					calcWidth + 10, calcHeight + 10,
					(int)((10 + System.Math.Min(calcWidth, calcHeight)) * (projection != DataDynamics.ActiveReports.Chart.Graphics.ProjectionType.Orthogonal ? depthRatio : 0.0f))
					);

				RectangleF range2 = GetProjectedBounds((ChartRendering.Text.GdiDevice)device, calcSpaceSize);
				// The 0.001 keeps the division finite when the two projections are the same size.
				// The result is truncated to whole pixels.
				newCalcArea.Width += (int)((screenArea.Width - range1.Width) / (range2.Width - range1.Width + 0.001f) * 10);
				newCalcArea.Height += (int)((screenArea.Height - range1.Height) / (range2.Height - range1.Height + 0.001f) * 10);
			}
			// Guards the division below; a zero width reports a square aspect ratio.
			if (newCalcArea.Width == 0)
			{
				return 1;
			}
			return newCalcArea.Height / newCalcArea.Width;
		}


		private RectangleF GetProjectedBounds(ChartRendering.Text.GdiDevice device, DataDynamics.ActiveReports.Chart.Graphics.Bar spaceSize)
		{
			//get the rectangle
			if (this.ClipToBounds)
			{
				// When clipping is on, the device rectangle itself is the bound and no projection
				// is done.
				return device.Viewport;
			}
			if (device.Viewport.Width <= 1 || device.Viewport.Height <= 1)
			{
				return RectangleF.Empty;
			}
			DataDynamics.ActiveReports.Chart.Graphics.Vector3d offset = DataDynamics.ActiveReports.Chart.Graphics.Vector3d.Zero;
			// The face at the near depth, in plot space, is projected on one plane and its copy at
			// full depth on another. The eight corners bound the projected box.
			PointF[] segment = new PointF[]{
												   new PointF((float)offset.X,(float)offset.Y),
													(new PointF((float)offset.X + spaceSize.Width,(float)offset.Y)),
													(new PointF ((float)offset.X + spaceSize.Width,(float)offset.Y + spaceSize.Height)),
													(new PointF((float)offset.X,(float)offset.Y + spaceSize.Height))
													};
			PointF[] front = (PointF[])segment.Clone();
			device.SetPlane(DataDynamics.ActiveReports.Chart.Graphics.Vector3d.Multiply(DataDynamics.ActiveReports.Chart.Graphics.Vector3d.UnitZ, offset.Z), DataDynamics.ActiveReports.Chart.Graphics.Vector3d.UnitX, DataDynamics.ActiveReports.Chart.Graphics.Vector3d.UnitY);
			segment = device.ToScreen(segment);
			device.SetPlane(DataDynamics.ActiveReports.Chart.Graphics.Vector3d.Multiply(DataDynamics.ActiveReports.Chart.Graphics.Vector3d.UnitZ, offset.Z + spaceSize.Depth), DataDynamics.ActiveReports.Chart.Graphics.Vector3d.UnitX, DataDynamics.ActiveReports.Chart.Graphics.Vector3d.UnitY);
			front = device.ToScreen(front);
			PointF[] all = new PointF[8];
			segment.CopyTo(all, 0);
			front.CopyTo(all, 4);
			float maxX = float.MinValue;
			float minX = float.MaxValue;
			float maxY = float.MinValue;
			float minY = float.MaxValue;
			foreach (PointF p in all)
			{
				minX = System.Math.Min(minX, p.X);
				maxX = System.Math.Max(maxX, p.X);
				minY = System.Math.Min(minY, p.Y);
				maxY = System.Math.Max(maxY, p.Y);
			}
			return new RectangleF(minX, minY, maxX - minX, maxY - minY);
		}


		/// <summary>
		/// Shrinks the bounds by the space the axes need.
		/// </summary>
		/// <param name="device">The graphics device.</param>
		/// <param name="bounds">The bounds to adjust.</param>
		private void AdjustBounds(DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device, ref RectangleF bounds)
		{
			// Degenerate device areas of 1 pixel or less leave the bounds unchanged.
			if (device.Viewport.Width <= 1 || device.Viewport.Height <= 1)
			{
				return;
			}

			float subDistance = 0;
			float addDistance = 0;
			float subLeftDistance = 0;
			float addRightDistance = 0;
			if (!hideWalls)
			{
				float maxTop = 0;
				float maxBottom = 0;
				float maxLeft = 0;
				float maxRight = 0;
				foreach (CoreAxis axis in new CoreAxis[] { XAxis, YAxis, TopAxis, RightAxis })
				{
					if (axis.Visible)
					{
						// Each axis is paired with the axis it runs against: x with y, top with
						// right.
						CoreAxis otherAxis = axis == XAxis ? YAxis : axis == TopAxis ? RightAxis : axis == YAxis ? XAxis : axis == RightAxis ? TopAxis : null;
						// Compares against the field rightAxis, not the property.
						bool topBottom = axis == TopAxis || axis == rightAxis;
						if (DataDynamics.ActiveReports.Chart.Graphics.Vector3d.IsEqual(axis.Axis, DataDynamics.ActiveReports.Chart.Graphics.Vector3d.UnitX))
						{
							// Where the axis draws depends on the side its partner is on, flipped
							// for the secondary axes. Its label space goes on that edge and its
							// tick space on the other axis of the plane.
							if (otherAxis.LabelsOnFarSide ^ topBottom) // top
							{
								subDistance += axis.Space;
							}
							else // Bottom
							{
								addDistance += axis.Space;
							}
							if (axis.LabelsOnFarSide)
							{
								subLeftDistance += GetTickSpace(axis);
							}
							else
							{
								addRightDistance += GetTickSpace(axis);
							}
						}
						else if (DataDynamics.ActiveReports.Chart.Graphics.Vector3d.IsEqual(axis.Axis, DataDynamics.ActiveReports.Chart.Graphics.Vector3d.UnitY))
						{
							if (otherAxis.LabelsOnFarSide ^ topBottom)
							{
								addRightDistance += axis.Space;
							}
							else
							{
								subLeftDistance += axis.Space;
							}
							if (!axis.LabelsOnFarSide) // Top
							{
								subDistance += (int)GetTickSpace(axis);
							}
							else // Bottom
							{
								addDistance += (int)GetTickSpace(axis);
							}
						}

						maxLeft = System.Math.Max(maxLeft, axis.EndMargins.Left);
						maxRight = System.Math.Max(maxRight, axis.EndMargins.Right);
						maxTop = System.Math.Max(maxTop, axis.EndMargins.Top);
						maxBottom = System.Math.Max(maxBottom, axis.EndMargins.Bottom);
					}
				}
				// Each edge takes the larger of the summed axis space and the largest margin any
				// axis asked for.
				addRightDistance = System.Math.Max(addRightDistance, maxRight);
				addDistance = System.Math.Max(addDistance, maxBottom);
				subDistance = System.Math.Max(subDistance, maxTop);
				subLeftDistance = System.Math.Max(subLeftDistance, maxLeft);
				bounds.Offset(subLeftDistance, subDistance);
				bounds.Width -= subLeftDistance + addRightDistance;
				bounds.Height -= subDistance + addDistance;
			}
		}

		private float GetTickSpace(CoreAxis axis)
		{
			float width = 0;
			if (axis.IsPrimary)
			{
				// Tick space is 3 times the tick weight, at least 2, times 1.9. Example: weight 1
				// gives 3*2*1.9 = 11.4. Axes without ticks give 0.
				width = 3 * System.Math.Max((float)axis.AxisLine.Weight, 2.0f);
			}
			return width * 1.9f;
		}

		/// <summary>
		/// Draws the specified device.
		/// </summary>
		/// <param name="device">The device to draw on.</param>
		protected override void draw(DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device)
		{
			base.draw(device);
			object clipMask = device.State;
			try
			{
				ApplyView(device);
				// Keeps a 12-unit margin inside the element bounds. If the first layout fails,
				// nothing is drawn.
				RectangleF bounds = RectangleF.Inflate(this.Bounds, -12f, -12f);
				if (!FitPlot(device, bounds))
				{
					return;
				}
				topAxis.IsSecondary = true;
				rightAxis.IsSecondary = true;
				float width = (!swapAxes) ? plotSize.Width : plotSize.Height;
				float height = (!swapAxes) ? plotSize.Height : plotSize.Width;
				float oldwidth;
				float oldheight;
				// adjust space size to fit.
				do
				{
					oldwidth = width;
					oldheight = height;
					xAxis.SetWorldRange(0, width);
					yAxis.SetWorldRange(0, height);
					topAxis.SetWorldRange(0, width);
					rightAxis.SetWorldRange(0, height);
					zAxis.SetWorldRange(0, plotSize.Depth);
					xAxis.Prepare(device);
					yAxis.Prepare(device);
					topAxis.Prepare(device);
					rightAxis.Prepare(device);
					zAxis.Prepare(device);
					FitPlot(device, bounds);
					width = (!swapAxes) ? plotSize.Width : plotSize.Height;
					height = (!swapAxes) ? plotSize.Height : plotSize.Width;
				}
				while ((System.Math.Abs(oldwidth - width) > 1f) || (System.Math.Abs(oldheight - height) > 1f));

				// Crossing positions are set only after the layout settles, since they depend on
				// the final axis scaling.
				if (xAxis.HasCrossing)
				{
					xAxis.CrossingWorld = yAxis.ToWorldFromValue(xAxis.CrossingValue);
				}
				if (yAxis.HasCrossing)
				{
					yAxis.CrossingWorld = xAxis.ToWorldFromValue(yAxis.CrossingValue);
				}
				device.Volume = plotSize;
				device.Viewport = Rectangle.Ceiling(plotBounds);
				// draw the walls that lie behind the series
				if (!hideWalls)
				{
					// The shared grid lines are lent to the walls only while the back walls draw,
					// then cleared again.
					sideWall.gridLines = floorWall.gridLines = backWall.gridLines = decorations;
					// draw the grid
					if (IsWallVisible(device, floorWall))
					{
						floorWall.Draw(device);
						DrawAxis(device, topAxis, yAxis, true);
						DrawAxis(device, rightAxis, xAxis, true);
					}
					if (IsWallVisible(device, backWall))
					{
						backWall.Draw(device);
					}
					if (IsWallVisible(device, sideWall))
					{
						sideWall.Draw(device);
					}
					sideWall.gridLines = floorWall.gridLines = backWall.gridLines = null;
				}
				device.SetClip(ClipToBounds ? Bounds : bounds);
				System.Collections.ArrayList list = new System.Collections.ArrayList();
				foreach (ChartLayer item in layers)
				{
					if (item.Visible)
					{
						list.Add(item);
					}
				}
				// Layers are drawn in Z order. Spacing passes each layer's depth gap to the
				// previous one.
				list.Sort(new ChartLayer.LayerZOrderComparer(true));
				float depth = 0;
				{
					Buffers.RenderBuffer clipParams = new Buffers.RenderBuffer();
					clipParams.Source = device;
					clipParams.Index = plotSize.Depth;
					foreach (ChartLayer plotBase in list)
					{
						clipParams.Spacing = plotBase.ZOrder - depth;
						plotBase.Draw(ref clipParams);
						depth = plotBase.ZOrder;
					}
					device.SetClip(this.Bounds);
					if (!hideWalls)
					{
						if (!IsWallVisible(device, floorWall))
						{
							floorWall.Draw(device);
							DrawAxis(device, topAxis, yAxis, true);
							DrawAxis(device, rightAxis, xAxis, true);
						}
						if (!IsWallVisible(device, backWall))
						{
							backWall.Draw(device);
						}
						if (!IsWallVisible(device, sideWall))
						{
							sideWall.Draw(device);
						}
					}
					// draw axes
					DrawAxis(device, xAxis, yAxis, false);
					DrawAxis(device, yAxis, xAxis, false);
					// Markers are collected while the layers draw and rendered last, so they stay
					// on top of walls and axes.
					foreach (Buffers.MarkerRenderer render in clipParams.Items)
					{
						render.Render(clipParams.Source);
					}
				}
			}
			catch (Exception e)
			{
				// A LegendLayoutException silently stops this draw. Other exceptions are rethrown
				// with "throw e", which resets their stack trace.
				if (!(e is LegendLayoutException))
				{
					throw e;
				}
			}
			finally
			{
				// The clip and clip mask are restored on every path, including the early return.
				device.SetClip(RectangleF.Empty);
				device.State = clipMask;
			}
		}

		private void DrawAxis(DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device, CoreAxis axis, CoreAxis adjacentAxis, bool invertInsideValue)
		{
			if (hideWalls)
			{
				return;
			}
			if (axis == null || adjacentAxis == null)
			{
				return;
			}
			// The inside flag is flipped for secondary axes and restored afterwards, so the axis
			// state is unchanged after the call.
			if (invertInsideValue)
			{
				axis.LabelsInside = !axis.LabelsInside;
			}
			bool skipAdjustment = axis != topAxis && axis != rightAxis;

			// Primary axes are placed at full depth; the top and right axes are placed at the far
			// height or width, swapped when SwapAxes is set.
			DataDynamics.ActiveReports.Chart.Graphics.Vector3d scale = skipAdjustment ? DataDynamics.ActiveReports.Chart.Graphics.Vector3d.Multiply(DataDynamics.ActiveReports.Chart.Graphics.Vector3d.UnitZ, plotSize.Depth) :
				axis == topAxis ^ swapAxes ?
				DataDynamics.ActiveReports.Chart.Graphics.Vector3d.Multiply(DataDynamics.ActiveReports.Chart.Graphics.Vector3d.UnitY, plotSize.Height) :
				DataDynamics.ActiveReports.Chart.Graphics.Vector3d.Multiply(DataDynamics.ActiveReports.Chart.Graphics.Vector3d.UnitX, plotSize.Width);

			device.SetPlane(scale, axis.Axis, DataDynamics.ActiveReports.Chart.Graphics.Vector3d.Multiply(adjacentAxis.Axis, axis.LabelsInside ? 1 : -1));
			axis.Draw(device);
			if (invertInsideValue)
			{
				axis.LabelsInside = !axis.LabelsInside;
			}
		}


		public static bool IsWallVisible(DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device, PlotWall wall)
		{
			// Swapped axes (SwapAxes) mirror the plot, which turns every wall's orientation around.
			return device.IsPlaneOrientedToObserver(DataDynamics.ActiveReports.Chart.Graphics.Vector3d.Zero, wall.FirstAxis.Axis, wall.SecondAxis.Axis) ^ device.SwapAxes;
		}

		#endregion Methods

		private const float DefaultMargin = 20f;
		private const float DefaultPadding = 10f;

		private float depthRatio;
		private float viewAngleX;
		private float viewAngleY;
		private DataDynamics.ActiveReports.Chart.Graphics.ProjectionType projection;
		private float viewDepth;
		private float viewOffsetX;
		private float viewOffsetY;
		private PlotWall floorWall;
		private PlotWall sideWall;
		private PlotWall backWall;
		private CoreAxis xAxis;
		private CoreAxis yAxis;
		private CoreAxis zAxis;
		private CoreAxis topAxis;
		private CoreAxis rightAxis;
		private float shading;
		private bool smoothEdges;

		private DataDynamics.ActiveReports.Chart.Graphics.Vector3d lightSource;

		private LayerCollection layers;
		private WallGridLineCollection decorations;

		private DataDynamics.ActiveReports.Chart.Graphics.Bar plotSize;
		private RectangleF plotBounds;
		private bool hideWalls;

		private bool clipToBounds;
		private bool swapAxes;

		/// <summary>
		/// Fixed elasticity: the plot takes twice the share vertically of what it takes
		/// horizontally.
		/// </summary>
		public override float OffsetX
		{
			get { return 1.0f; }
		}

		public override float OffsetY
		{
			get { return 2.0f; }
		}

		/// <summary>
		/// Class used to calculate ranges for plotbase the axes are connected to
		/// and to auto-scale them if necessary.
		/// </summary>
		private class AxisScaleInfo
		{
			public AxisScaleInfo()
			{
			}

			public ChartData.StatisticsProviderCollection Values
			{
				get { return values; }
			}

			public System.Collections.Hashtable ItemOwners
			{
				get { return itemOwners; }
			}

			private ChartData.StatisticsProviderCollection values = new ChartData.StatisticsProviderCollection();
			private System.Collections.Hashtable itemOwners = new System.Collections.Hashtable();
		}
	}


	///<summary>
	/// Layout element without content size whose offsets are given by its elasticity.
	///</summary>
	internal class ElasticSpace : CompositeElement
	{
		private float offsetX;
		private float offsetY;

		public ElasticSpace()
			: this(1.0f)
		{
		}

		public ElasticSpace(float elasticity)
		{
			// The same elasticity is used on both axes; the default is 1.
			offsetX = offsetY = elasticity;
		}
		public override float OffsetX
		{
			get
			{
				return offsetX;
			}
		}
		public override float OffsetY
		{
			get
			{
				return offsetY;
			}
		}

		public override System.Drawing.SizeF ContentSize
		{
			get { return System.Drawing.SizeF.Empty; }
		}

	}
}
