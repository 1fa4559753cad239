using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Text.RegularExpressions;
using DataDynamics.ActiveReports.Chart.InternalC;
using DataDynamics.ActiveReports.Chart.Globalization;
using DataDynamics.ActiveReports.Chart.Annotations;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartCore;
using ChartData;
using Charting;

namespace DataDynamics.ActiveReports.Chart
{
    /// <summary>
    /// Series of data associated with the chart.
    /// </summary>
    [TypeConverter(typeof(SeriesTypeConverter))]
    [DesignerSerializer(typeof(NodeSerializer), typeof(CodeDomSerializer))]
    public sealed partial class Series : MouseEnabledComponent, StandardProperties
    {
        #region Private Fields

        private const int initialDummyPointCount = 10;
        private const int initialDummyYValueCount = 4;
        private const double dummyYMin = 10.0, dummyYMax = 100.0;
        private const double dummyXMin = 50.0, dummyXMax = 70.0;

        /// <summary>
        /// Current chart type. It selects the ChartTypeConfig used for property descriptions, axis
        /// checks, renderer, style and transforms.
        /// </summary>
        private ChartType type;
        private AxisBase axisX;
        private AxisBase axisY;
        private ChartArea chartArea;
        private DataPointsCollection points;

        /// <summary>
        /// Set by the ChartArea and Legend setters so other code can tell that an explicit
        /// assignment was made, even a null one.
        /// </summary>
        internal bool chartAreaAssigned = false;
        internal bool legendAssigned = false;

        private XYValueChangedEventHandler _ValueChangedEvent = null;

        /// <summary>
        /// One counter hands out increasing generation numbers. dataChangeCounter (bound data
        /// changed) and pointsChangeCounter (Points edited) draw from it, so comparing either with
        /// dataChangedLastSeen shows whether data was rebuilt after that change.
        /// </summary>
        private GenerationCounter counter = new GenerationCounter();
        private int dataChangeCounter = 0;
        private int pointsChangeCounter = 0;
        private int dataChangedLastSeen = 0;
        /// <summary>
        /// Flat point array read by the core accessors. Starts empty rather than null so CachedData
        /// can return it before any refresh.
        /// </summary>
        private PointData[] data = new PointData[0];
        private PointData[] dummyData = null;
        /// <summary>
        /// Index of the point whose tooltip is showing, or -1. It stops the same tooltip being
        /// re-sent on every mouse move over one point.
        /// </summary>
        private int lastTooltipIndex = -1;
        /// <summary>
        /// The core view built by GetCoreSeriesView. Mouse handling reads it to find the owning
        /// layer, so tooltips work only after a view has been built.
        /// </summary>
        private ChartSeries coreSeriesView = null;
        /// <summary>
        /// Generation number of the last core view build. A different nonzero generation forces a
        /// rebuild.
        /// </summary>
        private int lastGeneration = -1;

        /// <summary>
        /// Replaces the points collection, makes this series its parent, and subscribes to its
        /// Change event so any later edit bumps pointsChangeCounter. With forcePointsChanged the
        /// change is recorded at once, so the next CachedData read converts the new collection. The
        /// constructor passes false because nothing can have been cached yet.
        /// </summary>
        internal void SetPoints(DataPointsCollection newPoints, bool forcePointsChanged)
        {
            points = newPoints;
            ((IGraphItem)points).AttachParent(this);
            points.Change += PointsChanged;
            if (forcePointsChanged)
            {
                PointsChanged(this, null);
            }
        }

        /// <summary>
        /// Every Points edit gets a fresh generation number. That number beats dataChangedLastSeen,
        /// so CachedData will run RefreshPoints unless a newer bound-data change is pending.
        /// </summary>
        private void PointsChanged(object sender, EventArgs e)
        {
            pointsChangeCounter = counter.NextGeneration;
            RequestSeriesRefresh();
        }

        float zorder = float.NaN;
        bool visible = true;
        private Annotations.AnnotationsCollection annotations;
        Legend legend = null;

        CustomProperties properties = new CustomProperties();

        string valueMemberX = null;
        string valueMemberY = null;

        ColorPalette colorPalette = ColorPalette.None;

        bool displayInLegend = true;
        string legendText = null;


        /// <summary>
        /// Raises the data generation only when the series is bound (ValueMembersY not blank) or
        /// the caller forces it. An unbound series therefore keeps serving its Points. Binding
        /// setters force the bump when either the old or the new member is non-blank, so removing a
        /// binding also invalidates the cache.
        /// </summary>
        internal void MarkDataDirty(bool forceIncrease)
        {
            if (IsBound || forceIncrease)
            {
                dataChangeCounter = counter.NextGeneration;
            }
        }
        /// <summary>
        /// Whitespace-only member names count as unbound, matching IsStringNullOrEmpty below.
        /// </summary>
        private bool IsBound
        {
            get { return !IsStringNullOrEmpty(this.valueMemberY); }
        }
        private bool IsStringNullOrEmpty(string value)
        {
            return (value == null) || (value.Trim().Length == 0);
        }


        /// <summary>
        /// Asks the owning SeriesCollection to reset the series that depend on this one. It does
        /// nothing while the series is detached or has no parent.
        /// </summary>
        private void RequestSeriesRefresh()
        {
            SeriesCollection col = (SeriesCollection)((IGraphItem)this).Parent;
            if (col != null)
            {
                col.ResetDependentSeries(this);
            }
        }

        /// <summary>
        /// Returns the current point array, rebuilding it first if needed. A pending bound-data
        /// change wins over a pending Points edit, because it is checked first. Example: Points
        /// edited (generation 1), then a binding set (generation 2), with last seen at 0.
        /// RefreshData runs and sets last seen to 2. The points edit (1) is then no longer newer,
        /// so RefreshPoints is skipped.
        /// </summary>
        internal PointData[] CachedData
        {
            get
            {
                if (dataChangeCounter > dataChangedLastSeen)
                {
                    RefreshData();
                }
                else if (pointsChangeCounter > dataChangedLastSeen)
                {
                    RefreshPoints();
                }

                // The empty-bodied loop climbs Parent links to the root item. For a detached
                // series the root is the series itself.
                IGraphItem obj;
                for (obj = (IGraphItem)this; obj.Parent != null; obj = obj.Parent)
                    ;

                SharpGraphPropertyHolder sharpGraphHolder = obj as SharpGraphPropertyHolder;
                if (sharpGraphHolder != null && sharpGraphHolder.refreshAxes)
                {
                    if (data == null || data.Length == 0)
                    {
                        return DummyData;
                    }
                }
                return data;
            }
        }


        private bool HasDummyDataSupport(ChartType type)
        {
            switch (type)
            {
                case ChartType.Candle:
                case ChartType.HiLo:
                case ChartType.HiLoOpenClose:
                case ChartType.Kagi:
                case ChartType.Kagi3D:
                case ChartType.PointAndFigure:
                case ChartType.Renko:
                case ChartType.Renko3D:
                case ChartType.ThreeLineBreak:
                case ChartType.ThreeLineBreak3D:
                    {
                        return true;
                    }
            }
            return false;
        }

        private PointData[] DummyData
        {
            get
            {
                // Built once and reused until Type resets dummyData. If BuildDummySampleData
                // yields null, the generic block below fills the field instead.
                if ((dummyData == null) && HasDummyDataSupport(type))
                {
                    // try to generate dummy financial data
                    dummyData = BuildDummySampleData(ChartConfig);
                }

                if (dummyData == null)
                {
                    dummyData = new PointData[initialDummyPointCount];
                    for (int i = 0; i < initialDummyPointCount; i++)
                    {
                        object[] yValues = new object[initialDummyYValueCount];
                        for (int j = 0; j < initialDummyYValueCount; j++)
                        {
                            yValues[j] = RandPrecalced();
                        }
                        object xValue = null;

                        // Categorical charts take their X position from the point order, so X
                        // stays null. Numeric charts get a random X value from the same generator.
                        if (!ChartConfig.IsCategorical)
                            xValue = RandPrecalced();

                        dummyData[i] = new PointData(xValue, yValues);
                    }
                }

                return dummyData;
            }

        }


        private static Random randSeeded = new Random(32784748);
        /// <summary>
        /// Returns whole numbers from 10 to 99, offered as doubles. Example: NextDouble 0.5 gives
        /// 10 + (int)(90 × 0.5) = 55. Since NextDouble is below 1, the largest result is 10 + 89 =
        /// 99.
        /// </summary>
        private static double RandPrecalced()
        {
            return dummyYMin + (int)((dummyYMax - dummyYMin) * randSeeded.NextDouble());
        }

        /// <summary>
        /// Reads bound values from the data source of the chart at the root. The loop's extra null
        /// check lets a detached series bind against a null source. A null result becomes an empty
        /// array so readers never see null. Recording dataChangeCounter as last seen marks the data
        /// as current.
        /// </summary>
        private void RefreshData()
        {
            IGraphItem obj;
            for (obj = (IGraphItem)this; obj != null && obj.Parent != null; obj = obj.Parent)
                ;

            SharpGraphPropertyHolder holder = obj as SharpGraphPropertyHolder;
            object dataSource = holder != null ? holder.graph.DataSource : null;
            data = BindingUtil.GetData(this, dataSource);
            if (data == null)
            {
                data = new PointData[0];
            }
            dataChangedLastSeen = dataChangeCounter;
        }



        /// <summary>
        /// Rebuilds the flat array from the Points collection. Y values are stored as doubles; a
        /// slot flagged as a date is turned back into a DateTime from its OLE Automation value, so
        /// formatting sees the original type. The empty flag of each point is carried over.
        /// </summary>
        private void RefreshPoints()
        {
            int pointCount = points.Count;
            data = new PointData[pointCount];
            for (int i = 0; i < pointCount; i++)
            {
                DataPoint p = points[i];
                object[] args = new object[p.YValues.Values.Length];
                int j;
                for (j = 0; j < p.YValues.Values.Length; j++)
                {
                    if (p.YValues.IsDateTime(j))
                    {
                        args[j] = DateTime.FromOADate(p.YValues.Values[j]);
                    }
                    else
                    {
                        args[j] = p.YValues.Values[j];
                    }
                }
                PointData d = new PointData(p.XValue, args);
                d.valueAsEmpty = p.IsEmpty;
                data[i] = d;
            }
            // Sets last seen to the points generation, not the data generation. A bound-data
            // change made later still has a higher number and will trigger RefreshData.
            dataChangedLastSeen = pointsChangeCounter;
        }

        /// <summary>
        /// Converts a PointData array to a DataPointsCollection.
        /// </summary>
        /// <param name="pointsArray">Array of data as provided by feed data functions</param>
        /// <returns></returns>
        internal static DataPointsCollection CreatePointsFromData(PointData[] pointsArray)
        {
            // Inverse of RefreshPoints. A null Y argument marks the whole point empty and stops
            // converting that point's values, so the remaining slots stay 0 and not flagged as
            // dates. Example: Y {5, null, 7} gives values {5, 0, 0} and the point is empty.
            DataPointsCollection dataPoints = new DataPointsCollection();
            for (int i = 0; i < pointsArray.Length; i++)
            {
                PointData d = pointsArray[i];
                int count = d.yArguments.Length;

                double[] dx = new double[count];
                bool[] adt = new bool[count];
                bool emptyValue = false;
                for (int j = 0; j < count; j++)
                {
                    object arg = d.yArguments[j];
                    if (arg == null)
                    {
                        emptyValue = true;
                        break;
                    }
                    dx[j] = ToDoubleValue(arg);
                    // Date detection uses the runtime type of the argument, so the DateTime flag
                    // survives the round trip into DataPoint.
                    adt[j] = typeof(DateTime).IsAssignableFrom(d.yArguments[j].GetType());
                }
                DataPoint p = new DataPoint(d.xArgument, new DoubleArray(dx, adt), emptyValue);

                dataPoints.Add(p);

            }
            return dataPoints;
        }

        internal static double ToDoubleValue(object arg)
        {
            try
            {
                return Convert.ToDouble(arg, CultureInfo.InvariantCulture);
            }
            catch (InvalidCastException)
            {
                DateTime dt = Convert.ToDateTime(arg, CultureInfo.InvariantCulture);
                return dt.ToOADate();
            }
        }


        internal IPointNameProvider CreateDataSource()
        {
            return new SeriesDataSource(this);
        }
        /// <summary>
        /// Builds one accessor per value column. Slot 0 is the category/X accessor and slots 1..n
        /// read Y value n−1. The width is the largest Y count over all points. Example: points
        /// holding 1 and 4 Y values give an array of 5. With no points the array holds only the
        /// category accessor.
        /// </summary>
        internal IDataSeries[] CreateValueAccessors()
        {
            int maxYArgs = 0;
            foreach (PointData d in CachedData)
            {
                int yArgCount = d.yArguments.Length;
                if (yArgCount > maxYArgs)
                {
                    maxYArgs = yArgCount;
                }
            }
            IDataSeries[] list = new IDataSeries[maxYArgs + 1];
            list[0] = new SeriesCategoryAccessor(this);
            for (int i = 0; i < maxYArgs; i++)
            {
                list[i + 1] = new SeriesValueAccessor(this, i);
            }
            return list;
        }

        /// <summary>
        /// Always true, so GetCoreSeriesView sets this series as the view's container and mouse
        /// events reach it.
        /// </summary>
        protected override bool NeedMouseHandling()
        {
            return true;
        }

        /// <summary>
        /// Built-in tooltips run only when the control exists and its UIOptions lack
        /// UseCustomTooltips. The base handler always runs afterwards.
        /// </summary>
        public override void OnMouseMove(GraphMouseEventArgs e)
        {
            SharpGraph control = e.Control as SharpGraph;
            if (control != null && (control.UIOptions & UIOptions.UseCustomTooltips) == 0)
            {
                ChartLayer layer = coreSeriesView.ParentLayer;
                // When the core gives no point index, the X position in user units, truncated, is
                // used instead. For example, UserX 3.7 selects point 3.
                int pointIndex = e.PointIndex;
                if (pointIndex < 0)
                {
                    pointIndex = (int)e.UserX;
                }
                // A tooltip is re-sent only when the hovered index changes. lastTooltipIndex is
                // updated only when a tooltip was actually shown.
                if (layer != null && pointIndex >= 0 && lastTooltipIndex != pointIndex)
                {
                    LabelInfo tooltip = GetTooltip(pointIndex);
                    if (tooltip != null)
                    {
                        // InternalFormat holds the format with data-binding placeholders already
                        // rewritten by ConfigureCoreSeriesView. The raw Format is used when no
                        // rewrite was stored.
                        string text = layer.FormatLabel(coreSeriesView, pointIndex, tooltip.InternalFormat != null ? tooltip.InternalFormat : tooltip.Format);
                        control.ShowToolTipText(text);
                        lastTooltipIndex = pointIndex;
                    }
                }
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Starts from the series-wide tooltip. A point-level tooltip replaces it only when the
        /// index lies inside Points and that point has its own setting. Either result may be null,
        /// and then no tooltip is shown.
        /// </summary>
        private LabelInfo GetTooltip(int itemNo)
        {
            LabelInfo tooltip = (LabelInfo)Properties[GetPropertyKey(CustomPropertyType.Tooltip)];
            if (Points.Count > itemNo)
            {
                LabelInfo pointTooltip = (LabelInfo)Points[itemNo].Properties[GetPropertyKey(CustomPropertyType.Tooltip)];
                if (pointTooltip != null)
                {
                    tooltip = pointTooltip;
                }
            }
            return tooltip;
        }

        /// <summary>
        /// Clears the layer's Series reference and repaints when one is set. It then hides any
        /// shown tooltip and resets lastTooltipIndex to -1, so hovering the same point again
        /// re-shows it.
        /// </summary>
        public override void OnMouseLeave(GraphMouseEventArgs e)
        {
            if (coreSeriesView != null && coreSeriesView.ParentLayer != null && coreSeriesView.ParentLayer.Series != null)
            {
                SharpGraph control = e.Control as SharpGraph;
                coreSeriesView.ParentLayer.Series = null;
                control.Invalidate();
            }
            if (lastTooltipIndex >= 0)
            {
                SharpGraph control = e.Control as SharpGraph;
                if (control != null)
                {
                    control.ShowToolTipText(null);
                }
                lastTooltipIndex = -1;
            }
            base.OnMouseLeave(e);
        }


        /// <summary>
        /// Sets the ValueMemberX and ValueMembersY to blank.
        /// </summary>
        internal void ResetBindings()
        {
            // X is cleared on the field, so it gets no validation, notification or event. Y goes
            // through its setter, which validates, marks data dirty, requests a refresh and raises
            // ValueChangedEvent.
            valueMemberX = null;
            this.ValueMembersY = null;
        }

        #endregion
        #region event ValueChangedEvent;
        /// <summary>
        /// Raises ValueChangedEvent with the property name and old and new member strings. Both
        /// binding setters call it after a change has been applied.
        /// </summary>
        private void OnValueChange(string propName, string oldValue, string newValue)
        {
            if (this._ValueChangedEvent != null)
            {
                this._ValueChangedEvent(this, new XYVAlueChangedEventArgs(propName, oldValue, newValue));
            }
        }
        #endregion event ValueChangedEvent;
        /// <summary>
        /// Represents series point value changed event.
        /// </summary>
        internal event XYValueChangedEventHandler ValueChangedEvent
        {
            add
            {
                _ValueChangedEvent += value;
            }
            remove
            {
                _ValueChangedEvent -= value;
            }
        }
        /// <summary>
        /// Instantiates a new instance of the <see cref="Series"/> class.
        /// </summary>
        public Series()
            : base()
        {
            // Points, properties and annotations are attached to this series before Type is set.
            // The Type setter runs FillPropertiesForType, which writes into properties and reads
            // Points.
            SetPoints(new DataPointsCollection(), false);
            ((IGraphItem)this.properties).AttachParent(this);

            annotations = new DataDynamics.ActiveReports.Chart.Annotations.AnnotationsCollection();
            ((IGraphItem)annotations).AttachParent(this);

            // Set through the setter rather than the field. Because type starts at the enum
            // default, this runs validation and fills the property descriptions for Bar2D, unless
            // Bar2D is itself that default, in which case the setter does nothing.
            Type = ChartType.Bar2D;
        }

        /// <summary>
        /// Palette defaults can only be resolved once a parent chain exists, because a series with
        /// ColorPalette.None inherits the palette of the root holder.
        /// </summary>
        internal override void AttachParent(IGraphItem parent)
        {
            base.AttachParent(parent);
            AttachDefaultProperties(this.colorPalette, this.properties, ChartConfig, false);
        }

        /// <summary>
        /// Creates a new object that is a copy of the current object.
        /// </summary>
        /// <returns>
        /// New object that is a copy of the current object.
        /// </returns>
        public override object Clone()
        {
            // After the base copy, properties, points and annotations are replaced by clones owned
            // and parented by the copy. Points are forced changed so the copy records a points
            // generation. Clearing data and resetting last seen to 0 makes the copy's first
            // CachedData read rebuild from its own sources.
            Series temp = (Series)base.Clone();

            // Assigned through the setter, so the copy also refills its property descriptions for
            // its type and sends a change notification.
            temp.Properties = (CustomProperties)properties.Clone();
            temp.SetPoints((DataPointsCollection)points.Clone(), true);

            temp.annotations = (Annotations.AnnotationsCollection)annotations.Clone();
            ((IGraphItem)temp.annotations).AttachParent(temp);

            temp.dataChangedLastSeen = 0;
            temp.data = null;

            return temp;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartTypeConfig ChartConfig
        {
            get
            {
                return ChartTypeRegistry.GetChartTypeConfig(type);
            }
        }

        /// <summary>
        /// Resolves the palette in effect and attaches its colorer and handler to the properties.
        /// For a series set to None, the palette of the root holder is used; without a root holder
        /// nothing changes. A data point never inherits, so None on a point clears both colorer and
        /// handler.
        /// </summary>
        private static void AttachDefaultProperties(ColorPalette colorPalette, CustomProperties customProperties, ChartTypeConfig chartTypeConfig, bool isDataPoint)
        {
            if (colorPalette == ColorPalette.None && !isDataPoint)
            {
                IGraphItem obj;
                for (obj = customProperties; obj.Parent != null; obj = obj.Parent)
                    ;

                SharpGraphPropertyHolder holder = obj as SharpGraphPropertyHolder;
                if (holder != null)
                    colorPalette = holder.Palette;
                else
                    return;
            }
            if (colorPalette == ColorPalette.None)
            {
                customProperties.PaletteColorer = null;
                customProperties.ColorPaletteHandler = null;
                return;
            }

            // The handler comes from the chart type's config, so palette colours are applied to
            // the properties that type uses.
            customProperties.PaletteColorer = PaletteLoader.LoadPalette(colorPalette);
            customProperties.ColorPaletteHandler = chartTypeConfig.ColorPaletteHandler;
        }


        /// <summary>
        /// Resets the property descriptions and re-adds those the chart type defines. Data points
        /// receive only the ones marked as overridable per point. Palette setup runs last so it
        /// sees the fresh descriptions.
        /// </summary>
        internal static void ApplyStyleProperties(ChartType type, ColorPalette colorPalette , CustomProperties customProperties, bool isDataPoint)
        {
            customProperties.ResetPropertyDescriptions();

            ChartTypeConfig chartTypeConfig = ChartTypeRegistry.GetChartTypeConfig(type);
            foreach (KeyValuePair description in chartTypeConfig.PropertiesTypes)
            {
                if (!isDataPoint || description.IsPointOverridable)
                {
                    customProperties.AddPropertyDescription(description.Key, (System.Type)description.Value, description.Validator);
                }
            }
            AttachDefaultProperties(colorPalette , customProperties, chartTypeConfig, isDataPoint);
        }

        /// <summary>
        /// Binding member for X values. Type conversion offers the data source's members as
        /// suggestions.
        /// </summary>
        [TypeConverter(typeof(ValueMemberXConverter))]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue("")]
        public string ValueMemberX
        {
            get
            {
                return valueMemberX;
            }
            set
            {

                // On a change the new value is applied and validated before listeners are told.
                // Validation failing reverts to the old value and re-validates. If the old value
                // is valid, the original exception is rethrown. If the old value fails too, the
                // new value is kept and applied in full, because neither is valid and keeping the
                // newer one loses nothing. The setter then returns without throwing.
                if (valueMemberX != value)
                {
                    string oldValue = valueMemberX;
                    try
                    {
                        valueMemberX = value;
                        ValidateRootProperties();
                        NotifyOnAnyPropertyChange(value);
                        #region update data
                        // Forcing the bump when either value is non-blank means setting or
                        // clearing an X binding refreshes data even while Y is unbound. Example:
                        // old null, new "Date" gives force true.
                        MarkDataDirty(!IsStringNullOrEmpty(oldValue) || !IsStringNullOrEmpty(valueMemberX));
                        RequestSeriesRefresh();
                        #endregion update data
                        OnValueChange("ValueMemberX", oldValue, this.valueMemberX);
                    }
                    catch (ArgumentException ex)
                    {
                        valueMemberX = oldValue;
                        try
                        {
                            ValidateRootProperties();
                        }
                        catch (ArgumentException)
                        {
                            valueMemberX = value;
                            NotifyOnAnyPropertyChange(value);
                            #region update data
                            MarkDataDirty(!IsStringNullOrEmpty(oldValue) || !IsStringNullOrEmpty(valueMemberX));
                            RequestSeriesRefresh();
                            #endregion update data
                            OnValueChange("ValueMemberX", oldValue, this.valueMemberX);
                            return;
                        }
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Binding member for Y values. Its non-blank state is what IsBound tests, and with it
        /// whether Points or the data source feeds the series.
        /// </summary>
        [TypeConverter(typeof(ValueMemberYConverter))]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue("")]
        public string ValueMembersY
        {
            get
            {
                return valueMemberY;
            }
            set
            {

                // Same apply, validate and revert order as ValueMemberX. The new value is kept
                // only when the old one fails validation too.
                if (valueMemberY != value)
                {
                    string oldValue = valueMemberY;
                    try
                    {
                        valueMemberY = value;
                        ValidateRootProperties();
                        NotifyOnAnyPropertyChange(value);
                        #region update data
                        // Clearing a Y binding still forces a new data generation, since the old
                        // value was non-blank. The next read then rebuilds from the data source,
                        // which is no longer bound.
                        MarkDataDirty(!IsStringNullOrEmpty(oldValue) || !IsStringNullOrEmpty(valueMemberY));
                        RequestSeriesRefresh();
                        #endregion update data
                        OnValueChange("ValueMembersY", oldValue, this.valueMemberY);
                    }
                    catch (ArgumentException ex)
                    {
                        valueMemberY = oldValue;
                        try
                        {
                            ValidateRootProperties();
                        }
                        catch (ArgumentException)
                        {
                            valueMemberY = value;
                            NotifyOnAnyPropertyChange(value);
                            #region update data
                            MarkDataDirty(!IsStringNullOrEmpty(oldValue) || !IsStringNullOrEmpty(valueMemberY));
                            RequestSeriesRefresh();
                            #endregion update data
                            OnValueChange("ValueMembersY", oldValue, this.valueMemberY);
                            return;
                        }
                        throw ex;
                    }
                }
            }
        }
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(FilteredTypeConverter))]
        public ChartType Type
        {
            get
            {
                return type;
            }
            set
            {
                if (type != value)
                {
                    ChartType oldType = type;
                    type = value;
                    NotifyOnAnyPropertyChange(value);
                    try
                    {
                        ValidateRootProperties();
                    }
                    catch (ArgumentException ex)
                    {
                        type = oldType;
                        throw ex;
                    }
                    FillPropertiesForType();
                    dummyData = null;
                }
            }
        }

        /// <summary>
        /// Pre-increments, so the first number issued is 1. Every issued generation is therefore
        /// greater than the initial 0 of the counters it is compared with.
        /// </summary>
        private class GenerationCounter
        {
            private int count = 0;

            public int NextGeneration
            {
                get
                {
                    return ++count;
                }
            }
        }

        /// <summary>
        /// Enum converter for Type that filters the offered values and rejects types that do not
        /// fit the series' current X axis.
        /// </summary>
        public sealed class FilteredTypeConverter : EnumConverter
        {
            public FilteredTypeConverter(Type type)
                : base(type)
            {
            }

            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return ObjectCloner.FilterStandardValues(context, this, base.GetStandardValues(context));
            }

            /// <summary>
            /// For a multi-selection (an array instance) every series must accept the type.
            /// Instances that are neither a series nor an array accept any value the enum allows.
            /// </summary>
            public override bool IsValid(ITypeDescriptorContext context, object value)
            {
                if (!base.IsValid(context, value))
                {
                    return false;
                }
                ChartType suggestedChartType = (ChartType)value;
                object instance = context.Instance;
                if (instance is Series)
                {
                    return IsValidForSeries((Series)instance, suggestedChartType);
                }
                if (instance is Array)
                {
                    foreach (Series s in (Array)instance)
                    {
                        if (!IsValidForSeries(s, suggestedChartType))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// A series without an X axis accepts any type. Otherwise categorical axes accept only
            /// categorical types, and numeric axes accept only non-categorical types.
            /// </summary>
            private static bool IsValidForSeries(Series series, ChartType suggestedChartType)
            {
                if (series.AxisX == null)
                {
                    return true;
                }
                ChartTypeConfig config = ChartTypeRegistry.GetChartTypeConfig(suggestedChartType);
                if (series.AxisX.AxisType == AxisType.Categorical)
                {
                    return config.IsCategorical;
                }
                return !config.IsCategorical;
            }
        }

        /// <summary>
        /// Shows a data member in the property grid's list. Names containing a space are wrapped in
        /// braces, as in "Unit Price" → "{Unit Price}". Names without spaces are shown unchanged.
        /// </summary>
        internal sealed class ValueMemberItem
        {
            private string name;
            public ValueMemberItem(string name)
            {
                this.name = name;
            }
            public override string ToString()
            {
                if (name.IndexOf(' ') < 0)
                {
                    return name;
                }
                return "{" + name + "}";
            }
        }

        /// <summary>
        /// Offers the data source's members as suggestions for a binding property. The list is not
        /// exclusive, so free text is also accepted. forYValue picks whether BindingUtil lists
        /// members suitable for Y or for X.
        /// </summary>
        [Browsable(false)]
        public abstract class ValueMemberConverter : TypeConverter
        {
            private bool forYValue;

            private ValueMemberConverter()
            {
            }

            public ValueMemberConverter(bool forYValue)
            {
                this.forYValue = forYValue;
            }

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return false;
            }



            /// <summary>
            /// Walks from the edited item to the root and casts it to SharpGraphPropertyHolder, so
            /// it works only for items attached to a chart. The members come from that chart's
            /// DataSource.
            /// </summary>
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                IGraphItem obj = (IGraphItem)context.Instance;
                for (; obj.Parent != null; obj = obj.Parent)
                    ;
                SharpGraph control = ((SharpGraphPropertyHolder)obj).graph;
                object datasource = control.DataSource;

                ArrayList members = BindingUtil.GetDataMembers(datasource, forYValue);
                ArrayList members2 = new ArrayList();
                foreach (string s in members)
                {
                    members2.Add(new ValueMemberItem(s));
                }
                return new TypeConverter.StandardValuesCollection(members2);
            }

            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                if (sourceType == typeof(string) || sourceType == typeof(ValueMemberItem))
                {
                    return true;
                }
                return base.CanConvertFrom(context, sourceType);
            }

            /// <summary>
            /// Strings pass through unchanged. A picked list item converts to its display text, so
            /// a spaced name is stored with its braces.
            /// </summary>
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                if (value is string) { return (string)value; }
                if (value is ValueMemberItem) { return value.ToString(); }
                return base.ConvertFrom(context, culture, value);
            }




        }
        [Browsable(false)]
        public sealed class ValueMemberXConverter : ValueMemberConverter
        {
            public ValueMemberXConverter()
                : base(false)
            {
            }
        }
        [Browsable(false)]
        public sealed class ValueMemberYConverter : ValueMemberConverter
        {
            public ValueMemberYConverter()
                : base(true)
            {
            }
        }

        /// <summary>
        /// Lists only the axes of the series' chart area whose Direction equals the value the
        /// subclass gives. An area-less series gets an empty list.
        /// </summary>
        [Browsable(false)]
        public abstract class FilteredAxisConverter : GraphReferenceConverter
        {
            protected abstract int Direction { get; }

            protected override INamedComponent[] findAvailableComponents(IGraphItem startSearchItem)
            {
                IGraphItem item = startSearchItem;
                // Climbs from the edited item to the nearest Series ancestor. The cast below
                // requires one to be found.
                while (!(item is Series) && item != null)
                    item = item.Parent;

                if (((Series)item).ChartArea == null)
                    return new INamedComponent[0];

                AxesCollection allAxes = ((Series)item).ChartArea.Axes;
                AxesCollection filteredAxes = new AxesCollection(false);

                foreach (AxisBase axis in allAxes)
                    if ((int)axis.Direction == this.Direction)
                        filteredAxes.Add(axis);

                INamedComponent[] ret = new INamedComponent[filteredAxes.Count];
                int i = 0;
                foreach (AxisBase axis in filteredAxes)
                    ret[i++] = axis;

                return ret;
            }
        }

        /// <summary>
        /// Offers X-direction axes and rejects an X axis whose kind does not match the series'
        /// chart type.
        /// </summary>
        [Browsable(false)]
        public sealed class FilteredXAxisConverter : FilteredAxisConverter
        {
            protected override int Direction
            {
                get
                {
                    return 1;
                }
            }

            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return ObjectCloner.FilterStandardValues(context, this, base.GetStandardValues(context));
            }

            public override bool IsValid(ITypeDescriptorContext context, object value)
            {
                if (!base.IsValid(context, value))
                {
                    return false;
                }
                // Null is accepted and means the series has no X axis. The same holds in
                // IsValidForSeries of the type converter, which allows any chart type when AxisX
                // is null.
                if (value == null)
                {
                    return true;
                }
                if (context.Instance is Series)
                {
                    return IsValidForSeries(
                        (Series)context.Instance,
                        (AxisBase)value
                        );
                }
                else if (context.Instance is Array)
                {
                    foreach (Series s in (Array)context.Instance)
                    {
                        if (!IsValidForSeries(s, (AxisBase)value))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// Mirror of the type check: a categorical chart type needs a categorical axis, and a
            /// numeric chart type needs a non-categorical one.
            /// </summary>
            private static bool IsValidForSeries(Series series, AxisBase suggestedAxisBase)
            {
                if (series.ChartConfig.IsCategorical)
                {
                    return (suggestedAxisBase.AxisType == AxisType.Categorical);
                }
                else
                {
                    return (suggestedAxisBase.AxisType != AxisType.Categorical);
                }
            }
        }

        /// <summary>
        /// Offers Y-direction axes and adds no kind check, since only the X axis decides between
        /// categorical and numeric.
        /// </summary>
        [Browsable(false)]
        public sealed class FilteredYAxisConverter : FilteredAxisConverter
        {
            protected override int Direction
            {
                get
                {
                    return 2;
                }
            }
        }


        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(FilteredXAxisConverter)), DefaultValue(null)]
        public AxisBase AxisX
        {
            get
            {
                return axisX;
            }
            // The new axis is stored before notifying so validation sees it. On an
            // ArgumentException the old axis is restored and the error rethrown. The previous axis
            // is detached from this series only after success, so a rejected change leaves its
            // link intact.
            set
            {
                if (axisX == value)
                {
                    return;
                }
                AxisBase temp = axisX;
                axisX = value;
                try
                {
                    NotifyOnAnyPropertyChange(value);
                }
                catch (ArgumentException ex)
                {
                    axisX = temp;
                    throw ex;
                }

                if (temp != null)
                    temp.RemoveParent(this);
            }
        }
        [TypeConverter(typeof(FilteredYAxisConverter)), DefaultValue(null), RefreshProperties(RefreshProperties.All)]
        public AxisBase AxisY
        {
            get
            {
                return axisY;
            }
            // Same order as AxisX: assign, notify, restore on failure, and only then detach the
            // previous axis.
            set
            {
                if (axisY == value)
                {
                    return;
                }
                AxisBase temp = axisY;
                axisY = value;
                try
                {
                    NotifyOnAnyPropertyChange(value);
                }
                catch (ArgumentException ex)
                {
                    axisY = temp;
                    throw ex;
                }
                if (temp != null)
                    temp.RemoveParent(this);
            }
        }

        [TypeConverter(typeof(FloatConverterWithAuto))]
        [DefaultValue(float.NaN)]
        public float ZOrder
        {
            get
            {
                return zorder;
            }
            // Values are clamped to 0..1. NaN is stored as is and means no explicit order.
            // Examples: 1.5 becomes 1.0 and -0.2 becomes 0. Any change marks the item dirty so the
            // core view is rebuilt.
            set
            {
                if (zorder != value)
                {
                    if (!float.IsNaN(value))
                    {
                        value = Math.Min(Math.Max(0.0f, value), 1.0f);
                    }
                    zorder = value;
                    ((IGraphItem)this).IsDirty = true;
                }
            }
        }

        [DefaultValue(true)]
        public bool Visible
        {
            get
            {
                return visible;
            }
            // Marks the item dirty on every assignment, including one that leaves the value
            // unchanged.
            set
            {
                visible = value;
                ((IGraphItem)this).IsDirty = true;
            }
        }


        [RefreshProperties(RefreshProperties.All)]
        public ChartArea ChartArea
        {
            get
            {
                return chartArea;
            }
            // Axes are chosen automatically only when the area has more than four axes. An axis
            // not in the new area is replaced by Axes[0] for X and Axes[2] for Y. Otherwise both
            // axes are cleared. Each axis assignment goes through its setter, so it is validated
            // and notified before the area itself is.
            set
            {
                chartArea = value;
                chartAreaAssigned = true;

                if (this.ChartArea != null &&
                    this.ChartArea.Axes.Count > 4 )
                {
                    if (AxisX == null || !IsValidAxis(AxisX, this.ChartArea))
                    {
                        AxisX = this.ChartArea.Axes[0];
                    }
                    if (AxisY == null || !IsValidAxis(AxisY, this.ChartArea))
                    {
                        AxisY = this.ChartArea.Axes[2];
                    }
                }
                else
                {
                    AxisX = null;
                    AxisY = null;
                }

                NotifyOnAnyPropertyChange(value);
            }
        }

        [RefreshProperties(RefreshProperties.All)]
        public Legend Legend
        {
            get
            {
                return legend;
            }
            // Records an explicit assignment, even of null, through legendAssigned.
            set
            {
                this.legend = value;
                legendAssigned = true;
                NotifyOnAnyPropertyChange(value);
            }
        }

        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(typeof(CustomProperties), "")]
        public CustomProperties Properties
        {
            get
            {
                return properties;
            }
            // A new properties object gets the property descriptions and palette for the current
            // type before listeners are notified.
            set
            {
                if (properties != value)
                {
                    properties = value;
                    FillPropertiesForType();
                    NotifyOnAnyPropertyChange(value);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [RefreshProperties(RefreshProperties.All)]
        public DataPointsCollection Points
        {
            get
            {
                if (dataChangeCounter > pointsChangeCounter)
                {
                    if (CachedData == DummyData)
                    {
                        SetPoints(CreatePointsFromData(new PointData[0]), false);
                    }
                    else
                    {
                        SetPoints(CreatePointsFromData(CachedData), false);
                    }

                    pointsChangeCounter = dataChangeCounter;
                }
                return points;

            }
        }
        /// <summary>
        /// Points are serialized only for an unbound series, with both members null or whitespace.
        /// A bound series rebuilds them from the data source.
        /// </summary>
        public bool ShouldSerializePoints()
        {
            return (this.valueMemberY == null || this.valueMemberY.Trim().Length == 0) && (this.valueMemberX == null || this.valueMemberX.Trim().Length == 0);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Annotations.AnnotationsCollection Annotations
        {
            get
            {
                return annotations;
            }
        }

        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(typeof(ColorPalette), "None")]
        public ColorPalette ColorPalette
        {
            get
            {
                return this.colorPalette;
            }
            // Rebuilds the property descriptions so the new palette's colorer and handler are
            // attached. No change notification is raised.
            set
            {
                if (this.colorPalette != value)
                {
                    this.colorPalette = value;
                    FillPropertiesForType();
                }
            }
        }
        LegendMode legendMode;
        [DefaultValue(LegendMode.Auto), RefreshProperties(RefreshProperties.All)]
        public LegendMode LegendItemsMode
        {
            get
            {
                return legendMode;
            }
            set
            {
                if (legendMode != value)
                {
                    legendMode = value;
                    this.NotifyOnAnyPropertyChange(value);

                }
            }
        }

        [RefreshProperties(RefreshProperties.All), DefaultValue(true)]
        public bool DisplayInLegend
        {

            get
            {
                return displayInLegend;
            }

            set
            {
                if (displayInLegend != value)
                {
                    displayInLegend = value;
                    this.NotifyOnAnyPropertyChange(value);
                }
            }
        }

        [RefreshProperties(RefreshProperties.All), DefaultValue(null)]
        public string LegendText
        {

            get
            {
                return legendText;
            }

            set
            {
                // A non-empty legend text turns DisplayInLegend on. Clearing the text does not
                // turn it off.
                if (legendText != value)
                {
                    legendText = value;
                    if (legendText != null && legendText.Length > 0)
                    {
                        this.DisplayInLegend = true;
                    }
                    this.NotifyOnAnyPropertyChange(value);
                }
            }
        }

        #region Style Style Mappings
        /// <summary>
        /// Passthrough to the custom properties under the key the registry uses for this property
        /// type. Whether a value exists depends on the descriptions the current chart type added.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Backdrop Backdrop
        {
            get
            {
                return (Backdrop)(Properties[GetPropertyKey(CustomPropertyType.Backdrop)]);
            }
            set
            {
                Properties[GetPropertyKey(CustomPropertyType.Backdrop)] = value;
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Graphics.Line BorderLine
        {
            get
            {
                return (Graphics.Line)(Properties[GetPropertyKey(CustomPropertyType.BorderLine)]);
            }
            set
            {
                Properties[GetPropertyKey(CustomPropertyType.BorderLine)] = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Graphics.Line Line
        {
            get
            {
                return (Graphics.Line)(Properties[GetPropertyKey(CustomPropertyType.Line)]);
            }
            set
            {
                Properties[GetPropertyKey(CustomPropertyType.Line)] = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Marker Marker
        {
            get
            {
                return (Marker)(Properties[GetPropertyKey(CustomPropertyType.Marker)]);
            }
            set
            {
                Properties[GetPropertyKey(CustomPropertyType.Marker)] = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LabelInfo Tooltip
        {
            get
            {
                return (LabelInfo)(Properties[GetPropertyKey(CustomPropertyType.Tooltip)]);
            }
            set
            {
                Properties[GetPropertyKey(CustomPropertyType.Tooltip)] = value;
            }
        }


        #endregion

        [DefaultValue(null)]
        public override string Name
        {
            get
            {
                return base.Name;
            }
            // Assigns first and then validates: blank names are rejected, and every parent
            // SeriesCollection checks that names are unique. Any ArgumentException restores the
            // previous name before rethrowing, so a rejected name is never kept or notified.
            set
            {
                string _tmp = base.Name;

                try
                {
                    base.Name = value;
                    if (Name == null || Name.Trim().Length == 0)
                    {
                        throw new System.ArgumentException(ResourceLoader.GetFormattedString("Exception_Argument_NotNullString", new object[] { "Name" }), "Name");
                    }

                    foreach (IGraphItem obj in this.Parents)
                    {
                        SeriesCollection col = obj as SeriesCollection;
                        if (col != null)
                        {
                            col.ValidateUniqueNames();
                        }
                    }
                }
                catch (ArgumentException ex)
                {
                    base.Name = _tmp;
                    throw ex;
                }
                NotifyOnAnyPropertyChange(value);
            }
        }


        /// <summary>
        /// Providers that feed this series, read by DependsOnSeries to find series this one is
        /// computed from.
        /// </summary>
        ArrayList seriesDataProviders = new ArrayList();



        internal ArrayList DataProviders
        {
            get
            {
                return seriesDataProviders;
            }
        }

        /// <summary>
        /// Collects the series referenced by series-reference providers, directly or one level
        /// inside a formula provider. Deeper nesting is not searched. A series referenced twice
        /// appears twice.
        /// </summary>
        internal ArrayList DependsOnSeries
        {
            get
            {
                ArrayList ret = new ArrayList();
                foreach (DataProvider dataProvider in DataProviders)
                {
                    SeriesReferenceDataProvider seriesReferenceDataProvider = dataProvider as SeriesReferenceDataProvider;
                    if (seriesReferenceDataProvider != null)
                    {
                        ret.Add(seriesReferenceDataProvider.ReferencedSeries);
                    }
                    else
                    {
                        FormulaDataProvider formulaDataProvider = dataProvider as FormulaDataProvider;
                        if (formulaDataProvider != null)
                        {
                            foreach (DataProvider tempProvider in formulaDataProvider.InternalDataProviders)
                            {
                                seriesReferenceDataProvider = tempProvider as SeriesReferenceDataProvider;
                                if (seriesReferenceDataProvider != null)
                                {
                                    ret.Add(seriesReferenceDataProvider.ReferencedSeries);
                                }
                            }
                        }
                    }
                }
                return ret;
            }
        }


        /// <summary>
        /// A categorical chart type requires a categorical X axis and a numeric type a
        /// non-categorical one. A mismatch throws ArgumentException before the bindings are checked
        /// at depth 0.
        /// </summary>
        protected override void CheckPropertiesValidityImpl(SharpGraph control)
        {
            if (AxisX != null)
            {
                if (ChartConfig.IsCategorical)
                {
                    if (AxisX.AxisType != AxisType.Categorical)
                    {
                        throw new ArgumentException(
                            ResourceLoader.GetFormattedString("Exception_Requires_Axis_Category", new object[] { Type, AxisX.AxisType })
                        );
                    }
                }
                else
                {
                    if (AxisX.AxisType == AxisType.Categorical)
                    {
                        throw new ArgumentException(
                            ResourceLoader.GetFormattedString("Exception_Requires_Axis_Numerical", new object[] { Type, AxisX.AxisType })
                        );
                    }

                }
            }

            TestSeriesProviderValidity(control, 0);
        }

        /// <summary>
        /// An axis is valid only if it belongs to the given area. A null area, axis or axes
        /// collection gives false.
        /// </summary>
        private bool IsValidAxis(AxisBase axis, ChartArea chartArea)
        {
            if (chartArea == null ||
                axis == null ||
                chartArea.Axes == null
                )
            {
                return false;
            }

            return chartArea.Axes.Contains(axis);
        }

        /// <summary>
        /// Resolves the X and Y providers for the current bindings and tests each Y provider
        /// against the number of series, but only when the collection is not empty. Any failure is
        /// ignored in design mode. At run time an ArgumentException is rethrown and any other
        /// exception is wrapped as an invalid value member error.
        /// </summary>
        internal void TestSeriesProviderValidity(SharpGraph control, int currentDepth)
        {
            object dataProvider = control.DataSource;

            ArrayList dataXProviders;
            ArrayList dataYProviders = new ArrayList();
            SeriesCollection seriesCollection = (SeriesCollection)Parent;
            try
            {
                BindingUtil.GetDataProviders(
                    this.valueMemberX,
                    dataProvider,     // data source
                    seriesCollection,   // series collection
                    this.valueMemberY,
                    dataProvider,     // default data source
                    out dataXProviders,       // X value data provider, result
                    dataYProviders // Y value data provider, result;
                    );
                DataBinder hasDuplicateRowsProvider = BindingUtil.HasChildRows(dataYProviders);
                foreach (DataProvider _dataProvider in dataYProviders)
                {
                    if (seriesCollection.Count > 0)
                    {
                        BindingUtil.TestProviderValidity(control, _dataProvider, seriesCollection.Count, currentDepth);
                    }
                    if (currentDepth == 0 && _dataProvider.Count > 0)
                    {
                        object u = _dataProvider[0];
                    }
                }
                // A binder reported as having child rows is unprepared once the providers have
                // been tested.
                if (hasDuplicateRowsProvider != null)
                {
                    hasDuplicateRowsProvider.Unprepare();
                }
            }
            catch (Exception ex)
            {
                if (!control.IsDesignMode)
                {
                    if (ex is ArgumentException)
                    {
                        throw ex;
                    }
                    throw new ArgumentException(ResourceLoader.GetString("Exception_Invalid_ValueMember"), ex);
                }
            }
        }


        /// <summary>
        /// Series properties are refreshed first, then each data point's. Reading Points can
        /// rebuild it from the data source and so can throw. Such failures are swallowed, which
        /// leaves the points without refreshed descriptions rather than stopping the series update.
        /// </summary>
        internal void FillPropertiesForType()
        {
            ApplyStyleProperties(this.type, this.colorPalette, this.properties, false);

            DataPointsCollection collection = null;
            try
            {
                collection = this.Points;
            }
            catch { }
            if (collection != null)
            {
                foreach (DataPoint point in collection)
                {
                    ApplyStyleProperties(this.type, this.colorPalette, point.Properties, true);
                }
            }
        }


        /// <summary>
        /// Returns the property name that the chart uses for the given property type
        /// </summary>
        /// <param name="propertyType">Custom Property Type</param>
        /// <returns>Property name that the chart recognizes</returns>
        internal static string GetPropertyKey(CustomPropertyType propertyType)
        {
            return ChartTypeRegistry.GetPropertyName(propertyType);
        }

        #region XML Serialization Related

        /// <summary>
        /// Data points go into or come out of XML only when the context includes data. This holds
        /// in both directions, so a layout-only load never replaces the points. Any other direction
        /// throws.
        /// </summary>
        internal override PropertyInfo[] GetPropertiesForXmlSerialization(GraphXmlSerializationContext context)
        {
            PropertyInfo[] properties = base.GetPropertiesForXmlSerialization(context);

            bool removePoints;
            switch (context.Direction)
            {
                case GraphXmlSerializationContext.DirectionType.ToXml:
                    removePoints = (!context.IncludeData);
                    break;
                case GraphXmlSerializationContext.DirectionType.FromXml:
                    removePoints = (!context.IncludeData);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("context.Direction");
            }

            if (removePoints)
            {
                return ObjectCloner.FilterPropertyInfos(properties, new string[] { "Points" });
            }

            return properties;
        }

        #endregion

        #region Core

        /// <summary>
        /// A series is not converted as a single object; the core uses CreateCoreLayer and
        /// GetCoreSeriesView instead.
        /// </summary>
        internal override ObjectBase ToCoreObject(int generation)
        {
            throw new InvalidOperationException("call is not valid for this object type");
        }
        /// <summary>
        /// Requires AxisX and AxisY to be set. The XOR throws when exactly one of "axis is
        /// categorical" and "type is categorical" holds. The renderer is built by reflection
        /// through a constructor that takes the layer, and a type without a renderer type is
        /// rejected.
        /// </summary>
        internal ChartLayer CreateCoreLayer(SharpGraph control, int generation)
        {
            ChartTypeConfig cfg = ChartTypeRegistry.GetChartTypeConfig(type);
            if (cfg == null)
            {
                throw new System.NotImplementedException("chart type:" + type.ToString());
            }

            if ((AxisX.AxisType == AxisType.Categorical) ^ cfg.IsCategorical)
            {
                throw new System.InvalidOperationException("Wrong type of axis. Axis X should be " + (cfg.IsCategorical ? AxisType.Categorical.ToString() : AxisType.Numerical.ToString()));
            }

            float zorder = ZOrder;

            ChartLayer layer = new ChartLayer((CoreAxis)AxisX.GetCoreObject(generation), (CoreAxis)AxisY.GetCoreObject(generation), zorder);

            if (cfg.CoreRendererType != null)
            {
                System.Reflection.ConstructorInfo cinf = cfg.CoreRendererType.GetConstructor(new Type[] { typeof(ChartLayer) });
                layer.Renderer = (SeriesRenderer)cinf.Invoke(new object[] { layer });

            }
            else
            {
                layer.Renderer = null;
                throw new System.NotImplementedException("chart type:" + type.ToString());
            }

            // The gap width is copied only when the renderer supports scaling and the properties
            // carry a usable Gap value (see HasPropertyImp).
            if ((layer.Renderer is IScalable) && HasProperty(Properties, CustomPropertyType.Gap))
            {
                (layer.Renderer as IScalable).GapWidth = Convert.ToSingle(Properties[GetPropertyKey(CustomPropertyType.Gap)]);
            }
            return layer;
        }
        /// <summary>
        /// Returns the cached view unless the item is dirty or a nonzero generation differs from
        /// the one last built. Generation 0 therefore reuses the cached view until something marks
        /// the series dirty.
        /// </summary>
        internal ChartSeries GetCoreSeriesView(int generation, int colorIndex, ChartLayer layer)
        {
            if (((IGraphItem)this).IsDirty || generation != 0 && generation != lastGeneration)
            {
                ChartTypeConfig chartTypeConfig = ChartTypeRegistry.GetChartTypeConfig(type);
                if (chartTypeConfig == null)
                {
                    throw new System.InvalidOperationException("ChartType " + type.ToString() + " is not supported.");
                }

                coreSeriesView = new ChartSeries();
                ConfigureCoreSeriesView(coreSeriesView);
                CustomProperties tempProps;

                coreSeriesView.SeriesStyle = GetCoreStylePalette(Type, Properties, colorIndex, out tempProps);
                coreSeriesView.Name = this.Name;
                coreSeriesView.Caption = this.LegendText;
                coreSeriesView.Interactive = this.displayInLegend;
                // Points mode and Series mode set Highlighted directly. Auto turns it on only for
                // non-Cartesian types.
                switch (this.LegendItemsMode)
                {
                    case LegendMode.Points:
                        coreSeriesView.Highlighted = true;
                        break;
                    case LegendMode.Series:
                        coreSeriesView.Highlighted = false;
                        break;
                    default:
                        coreSeriesView.Highlighted = SharpGraph.IsNonCartesianType(this.Type);
                        break;
                }

                if (HasProperty(tempProps, CustomPropertyType.Marker))
                {
                    Marker markerStyle = tempProps[GetPropertyKey(CustomPropertyType.Marker)] as Marker;

                    coreSeriesView.DefaultShape = (LegendMarker)markerStyle.ToCoreObject(generation);
                }
                // The binding gets the style and default marker shape, so point-level overrides
                // can be resolved per point at draw time.
                coreSeriesView.PointStyles.Rotation = new SeriesLayerBinding(this, coreSeriesView.SeriesStyle, coreSeriesView.DefaultShape);
                coreSeriesView.LabelProvider = CreateDataSource();
                IDataSeries[] accessors = CreateValueAccessors();

                int i;

                // XY types also feed the category/X accessor in slot 0. Other types start at the
                // first Y accessor.
                if (chartTypeConfig.IsXY)
                {
                    i = 0;
                }
                else
                {
                    i = 1;
                }

                int addedCount = 0;

                // Adds accessors until RequiredSeriesCount is reached. The count is tested after
                // each add, so at least one is added whenever an accessor is available. Example: a
                // non-XY type needing 4 with 2 Y values adds accessors 1 and 2; the loop below
                // then pads with two empty providers.
                while (i < accessors.Length)
                {
                    coreSeriesView.Points.Add(new StatisticsDataProvider(accessors[i++]));
                    if (++addedCount >= chartTypeConfig.RequiredSeriesCount)
                    {
                        break;
                    }
                }

                while (addedCount++ < chartTypeConfig.RequiredSeriesCount)
                {
                    coreSeriesView.Points.Add(new StatisticsDataProvider(EmptyDataProvider.Empty));
                }

                // Runs after the accessors are in place, because the transforms read Points[0]
                // (and Points[1]) as their source.
                ApplyDataTransforms(coreSeriesView, chartTypeConfig);

                ((IGraphItem)this).IsDirty = false;
                // The dirty flag is cleared and the generation recorded only after a full build.
                // An exception above leaves the series dirty, so the next call retries.
                lastGeneration = generation;

                if (NeedMouseHandling())
                {
                    coreSeriesView.Container = this;
                }
            }
            return coreSeriesView;
        }

        /// <summary>
        /// Kagi, three line break, Renko and point-and-figure types replace the raw value providers
        /// with computed series. All other types return unchanged.
        /// </summary>
        private void ApplyDataTransforms(ChartSeries seriesView, ChartTypeConfig chartTypeConfig)
        {
            bool isTransformed = type == ChartType.Kagi || type == ChartType.Kagi3D
                || type == ChartType.ThreeLineBreak || type == ChartType.ThreeLineBreak3D
                || type == ChartType.Renko || type == ChartType.Renko3D
                || type == ChartType.PointAndFigure;
            if (!isTransformed)
            {
                return;
            }

            IDataSeries source = seriesView.Points[0];
            IDataSeries topValues = null;
            ComputedSeriesData transform;
            switch (type)
            {
                case ChartType.ThreeLineBreak:
                case ChartType.ThreeLineBreak3D:
                    LabelStyle lineBreakStyle = seriesView.SeriesStyle as LabelStyle;
                    // The LabelStyle's Digits value gives the number of lines for a break; 3 is
                    // used when the style is not a LabelStyle.
                    int lineCount = lineBreakStyle != null ? lineBreakStyle.Digits : 3;
                    transform = new LineBreakTransform(lineCount, seriesView.LabelProvider, source);
                    break;
                case ChartType.Kagi:
                case ChartType.Kagi3D:
                    KagiStyle kagiStyle = seriesView.SeriesStyle as KagiStyle;
                    transform = new KagiTransform(kagiStyle, seriesView.LabelProvider, source);
                    break;
                case ChartType.Renko:
                case ChartType.Renko3D:
                    RenkoStyle renkoStyle = seriesView.SeriesStyle as RenkoStyle;
                    transform = new RenkoTransform(renkoStyle, seriesView.LabelProvider, source);
                    break;
                case ChartType.PointAndFigure:
                    TickStyle pointFigureStyle = seriesView.SeriesStyle as TickStyle;
                    // Point-and-figure reads a second provider as well and yields an extra
                    // top-value series, which is added before the main one.
                    PointFigureTransform pointFigure = new PointFigureTransform(pointFigureStyle, seriesView.LabelProvider, seriesView.Points[1], source);
                    topValues = pointFigure.TopValues;
                    transform = pointFigure;
                    break;
                default:
                    transform = null;
                    break;
            }

            // The raw providers are dropped and the computed value and index providers take their
            // place, in that order. The label source is switched to the transform's labels unless
            // it is already a computed one.
            seriesView.Points.Clear();
            if (!(seriesView.LabelProvider is ComputedSeriesData))
            {
                seriesView.LabelProvider = transform.LabelSource;
            }
            if (topValues != null)
            {
                seriesView.Points.Add(new StatisticsDataProvider(topValues));
            }
            seriesView.Points.Add(new StatisticsDataProvider(transform.SeriesDataProvider));
            seriesView.Points.Add(new StatisticsDataProvider(transform.SeriesDataIndexProvider));
        }


        /// <summary>
        /// Configures the Core Series View
        /// </summary>
        /// <param name="coreSeriesView">Core SeriesView</param>
        private void ConfigureCoreSeriesView(ChartSeries coreSeriesView)
        {
            SeriesLabelFormatter formatter = new SeriesLabelFormatter();
            SeriesCollection seriesCollection = Parent as SeriesCollection;
            SharpGraphPropertyHolder holder = ((IGraphItem)seriesCollection).Parent as SharpGraphPropertyHolder;
            
            object dataSource = holder.graph.DataSource;

            Marker marker = Properties[GetPropertyKey(CustomPropertyType.Marker)] as Marker;
            if (marker != null)
            {
                if (marker.Label != null)
                {
                    // An empty or null format clears InternalFormat, so the raw Format is used for
                    // display.
                    if (marker.Label.Format != null && marker.Label.Format.Length > 0)
                    {
                        marker.Label.InternalFormat = formatter.FormatWithBindings(marker.Label.Format, dataSource, seriesCollection);
                    }
                    else
                    {
                        marker.Label.InternalFormat = null;
                    }
                }
            }

            LabelInfo tooltip = Properties[GetPropertyKey(CustomPropertyType.Tooltip)] as LabelInfo;
            if (tooltip != null)
            {
                if ((tooltip.Format != null) && (tooltip.Format.Length > 0))
                {
                    tooltip.InternalFormat = formatter.FormatWithBindings(tooltip.Format, dataSource, seriesCollection);
                }
                else
                {
                    tooltip.InternalFormat = null;
                }
            }

            coreSeriesView.SeriesData = formatter.ToProviderArray();
        }

        /// <summary>
        /// A property counts as present only when its description exists for the current type and
        /// its value is neither null nor the text "(null)".
        /// </summary>
        private static bool HasProperty(CustomProperties styleProps, CustomPropertyType property)
        {
            return HasPropertyImp(styleProps, GetPropertyKey(property));
        }
        private static bool HasPropertyImp(CustomProperties styleProps, string propertyName)
        {
            if (styleProps.IsPropertyDescriptorExists(propertyName))
            {
                object obj = styleProps[propertyName];
                if (obj is string)
                {
                    return ((string)obj) != "(null)";
                }
                else
                {
                    return obj != null;
                }
            }
            return false;
        }
        /// <summary>
        /// Creates the style from the chart type's style type through its parameterless
        /// constructor, or a BorderFillStyle when none is configured, then fills it from the
        /// properties.
        /// </summary>
        private static StyleBase GetCoreStylePalette(ChartType type, CustomProperties styleProps, int colorIndex, out CustomProperties palettedProps)
        {
            ChartTypeConfig chartTypeConfig = ChartTypeRegistry.GetChartTypeConfig(type);

            StyleBase styleBase;
            if (chartTypeConfig.CoreStyleType != null)
            {
                styleBase = (StyleBase)chartTypeConfig.CoreStyleType.GetConstructor(new Type[] { }).Invoke(new object[] { });
            }
            else
            {
                styleBase = new BorderFillStyle();
            }

            return GetCoreStylePalette(type, styleBase, styleProps, colorIndex, out palettedProps);
        }

        /// <summary>
        /// Fills the style from a clone of the properties, so palette colouring never alters the
        /// stored settings. With a handler, the palette colour for colorIndex is applied, or
        /// Transparent if no colorer is loaded. Each block below matches one style class by type
        /// test and copies the properties present onto it. A style that derives from several of
        /// these classes receives every matching block.
        /// </summary>
        private static StyleBase GetCoreStylePalette(ChartType type, StyleBase styleBase, CustomProperties originalProps, int colorIndex, out CustomProperties styleProps)
        {
            styleProps = (CustomProperties)originalProps.Clone();

            System.Drawing.Color colorPalletes;
            if (styleProps.ColorPaletteHandler != null)
            {
                if (styleProps.PaletteColorer != null)
                {
                    colorPalletes = styleProps.PaletteColorer.GetColor(colorIndex);
                }
                else
                {
                    colorPalletes = System.Drawing.Color.Transparent;
                }
                styleProps.ColorPaletteHandler.ApplyColor(styleProps, colorPalletes);
            }
            
            BorderFillStyle borderFillStyle = styleBase as BorderFillStyle;
            // Bar styles are skipped here and handled in their own block. If both Line and
            // BorderLine are present, Line becomes the border.
            if (borderFillStyle != null && !(styleBase is BarStyle))
            {
                if (HasProperty(styleProps, CustomPropertyType.Backdrop))
                {
                    borderFillStyle.Fill = new BackdropElement(styleProps[GetPropertyKey(CustomPropertyType.Backdrop)] as DataDynamics.ActiveReports.Chart.Graphics.Backdrop);
                }
                if (HasProperty(styleProps, CustomPropertyType.Line))
                {
                    borderFillStyle.Border = (styleProps[GetPropertyKey(CustomPropertyType.Line)] as Graphics.Line);
                }
                else if (HasProperty(styleProps, CustomPropertyType.BorderLine))
                {
                    borderFillStyle.Border = (styleProps[GetPropertyKey(CustomPropertyType.BorderLine)] as Graphics.Line);
                }
            }
            BarStyle barStyle = styleBase as BarStyle;
            if (barStyle != null)
            {
                if (HasProperty(styleProps, CustomPropertyType.Backdrop))
                {
                    barStyle.Fill = new BackdropElement(styleProps[GetPropertyKey(CustomPropertyType.Backdrop)] as DataDynamics.ActiveReports.Chart.Graphics.Backdrop);
                }
                if (HasProperty(styleProps, CustomPropertyType.LineBackdrop))
                {
                    barStyle.Paint = new BackdropElement(styleProps[GetPropertyKey(CustomPropertyType.LineBackdrop)] as DataDynamics.ActiveReports.Chart.Graphics.Backdrop);
                }
                if (HasProperty(styleProps, CustomPropertyType.BorderLine))
                {
                    barStyle.Border = styleProps[GetPropertyKey(CustomPropertyType.BorderLine)] as Graphics.Line;
                }
                if (HasProperty(styleProps, CustomPropertyType.Thickness))
                {
                    // The stored values are unboxed as float, so these properties must hold float
                    // values, not double or int.
                    barStyle.Width = (float)styleProps[GetPropertyKey(CustomPropertyType.Thickness)];
                }
                if (HasProperty(styleProps, CustomPropertyType.Width))
                {
                    barStyle.Gap = (float)styleProps[GetPropertyKey(CustomPropertyType.Width)];
                }
            }
            RadialStyle radialStyle = styleBase as RadialStyle;
            if (radialStyle != null)
            {
                if (HasProperty(styleProps, CustomPropertyType.PointBarDepth))
                {
                    radialStyle.MaxRadius = (float)styleProps[GetPropertyKey(CustomPropertyType.PointBarDepth)];
                }
                if (HasProperty(styleProps, CustomPropertyType.BarType))
                {
                    radialStyle.Mode = (BarShape)(int)styleProps[GetPropertyKey(CustomPropertyType.BarType)];
                }
                if (HasProperty(styleProps, CustomPropertyType.BarTopPercent))
                {
                    radialStyle.Density = (int)((float)styleProps[GetPropertyKey(CustomPropertyType.BarTopPercent)]);
                }
                if (HasProperty(styleProps, CustomPropertyType.VertexNumber))
                {
                    radialStyle.VertexCount = (int)styleProps[GetPropertyKey(CustomPropertyType.VertexNumber)];
                }
                if (HasProperty(styleProps, CustomPropertyType.RotationAngle))
                {
                    radialStyle.Angle = (float)styleProps[GetPropertyKey(CustomPropertyType.RotationAngle)];
                }
            }
            AxisStyle axisStyle = styleBase as AxisStyle;
            if (axisStyle != null)
            {
                if (HasProperty(styleProps, CustomPropertyType.BodyDownswingBackdrop))
                {
                    axisStyle.TickFill = new BackdropElement(styleProps[GetPropertyKey(CustomPropertyType.BodyDownswingBackdrop)] as DataDynamics.ActiveReports.Chart.Graphics.Backdrop);
                }
                if (HasProperty(styleProps, CustomPropertyType.BodyUpswingBackdrop))
                {
                    axisStyle.AxisFill = new BackdropElement(styleProps[GetPropertyKey(CustomPropertyType.BodyUpswingBackdrop)] as DataDynamics.ActiveReports.Chart.Graphics.Backdrop);
                }
                if (HasProperty(styleProps, CustomPropertyType.WickLine))
                {
                    axisStyle.AxisLine = (styleProps[GetPropertyKey(CustomPropertyType.WickLine)] as Graphics.Line);
                }
                if (HasProperty(styleProps, CustomPropertyType.BorderLine))
                {
                    axisStyle.TickLine = styleProps[GetPropertyKey(CustomPropertyType.BorderLine)] as Graphics.Line;
                }
                if (HasProperty(styleProps, CustomPropertyType.BodyWidth))
                {
                    axisStyle.TickLength = (float)styleProps[GetPropertyKey(CustomPropertyType.BodyWidth)];
                }
            }
            GridStyle gridStyle = styleBase as GridStyle;
            if (gridStyle != null)
            {
                if (HasProperty(styleProps, CustomPropertyType.CloseLine))
                {
                    gridStyle.ZeroGrid = styleProps[GetPropertyKey(CustomPropertyType.CloseLine)] as Graphics.Line;
                }
                if (HasProperty(styleProps, CustomPropertyType.OpenLine))
                {
                    gridStyle.MinorGrid = styleProps[GetPropertyKey(CustomPropertyType.OpenLine)] as Graphics.Line;
                }
                if (HasProperty(styleProps, CustomPropertyType.HiloLine))
                {
                    gridStyle.MajorGrid = styleProps[GetPropertyKey(CustomPropertyType.HiloLine)] as Graphics.Line;
                }
                if (HasProperty(styleProps, CustomPropertyType.TickLen))
                {
                    gridStyle.GridSpacing = (float)styleProps[GetPropertyKey(CustomPropertyType.TickLen)];
                }
            }
            KagiStyle kagiStyle = styleBase as KagiStyle;
            if (kagiStyle != null)
            {
                if (HasProperty(styleProps, CustomPropertyType.UpswingLine))
                {
                    kagiStyle.InnerLine = styleProps[GetPropertyKey(CustomPropertyType.UpswingLine)] as Graphics.Line;
                }
                if (HasProperty(styleProps, CustomPropertyType.DownswingLine))
                {
                    kagiStyle.OuterLine = styleProps[GetPropertyKey(CustomPropertyType.DownswingLine)] as Graphics.Line;
                }
                if (HasProperty(styleProps, CustomPropertyType.ReversalAmount))
                {
                    string s = styleProps[GetPropertyKey(CustomPropertyType.ReversalAmount)].ToString().Trim();
                    // A trailing percent sign selects percentage mode. Examples: "5%" gives
                    // Percent with thickness 5, and "2.5" gives Absolute with thickness 2.5.
                    // Convert.ToSingle uses the current culture here.
                    if (s.EndsWith("%"))
                    {
                        kagiStyle.Mode = KagiStyle.ToggleMode.Percent;
                        kagiStyle.Thickness = Convert.ToSingle(s.TrimEnd('%'));
                    }
                    else
                    {
                        kagiStyle.Mode = KagiStyle.ToggleMode.Absolute;
                        kagiStyle.Thickness = Convert.ToSingle(s);
                    }
                }
            }
            BackdropBorderStyle backdropBorderStyle = styleBase as BackdropBorderStyle;
            if (backdropBorderStyle != null)
            {
                if (HasProperty(styleProps, CustomPropertyType.Width))
                {
                    backdropBorderStyle.Spread = (float)styleProps[GetPropertyKey(CustomPropertyType.Width)];
                }
                if (HasProperty(styleProps, CustomPropertyType.BodyUpswingBackdrop))
                {
                    backdropBorderStyle.InnerBackdrop = styleProps[GetPropertyKey(CustomPropertyType.BodyUpswingBackdrop)] as Graphics.Backdrop;
                }
                if (HasProperty(styleProps, CustomPropertyType.BodyDownswingBackdrop))
                {
                    backdropBorderStyle.OuterBackdrop = styleProps[GetPropertyKey(CustomPropertyType.BodyDownswingBackdrop)] as Graphics.Backdrop;
                }
            }
            RenkoStyle renkoStyle = styleBase as RenkoStyle;
            if (renkoStyle != null)
            {
                if (HasProperty(styleProps, CustomPropertyType.BoxSize))
                {
                    renkoStyle.Spacing = Convert.ToSingle(styleProps[GetPropertyKey(CustomPropertyType.BoxSize)]);
                }
                if (HasProperty(styleProps, CustomPropertyType.Line))
                {
                    renkoStyle.GridLine = styleProps[GetPropertyKey(CustomPropertyType.Line)] as Graphics.Line;
                }
                if (HasProperty(styleProps, CustomPropertyType.BodyUpswingBackdrop))
                {
                    renkoStyle.MinorBackdrop = styleProps[GetPropertyKey(CustomPropertyType.BodyUpswingBackdrop)] as Graphics.Backdrop;
                }
                if (HasProperty(styleProps, CustomPropertyType.BodyDownswingBackdrop))
                {
                    renkoStyle.MajorBackdrop = styleProps[GetPropertyKey(CustomPropertyType.BodyDownswingBackdrop)] as Graphics.Backdrop;
                }
            }
            TickStyle tickStyle = styleBase as TickStyle;
            if (tickStyle != null)
            {
                if (HasProperty(styleProps, CustomPropertyType.BoxSize))
                {
                    tickStyle.Length = Convert.ToSingle(styleProps[GetPropertyKey(CustomPropertyType.BoxSize)]);
                }
                if (HasProperty(styleProps, CustomPropertyType.ReversalAmount))
                {
                    tickStyle.Density = Convert.ToInt32(styleProps[GetPropertyKey(CustomPropertyType.ReversalAmount)]);
                }
                if (HasProperty(styleProps, CustomPropertyType.UpswingLine))
                {
                    tickStyle.MajorLine = styleProps[GetPropertyKey(CustomPropertyType.UpswingLine)] as Graphics.Line;
                }
                if (HasProperty(styleProps, CustomPropertyType.DownswingLine))
                {
                    tickStyle.MinorLine = styleProps[GetPropertyKey(CustomPropertyType.DownswingLine)] as Graphics.Line;
                }
            }
            LabelStyle labelStyle = styleBase as LabelStyle;
            if (labelStyle != null)
            {
                if (HasProperty(styleProps, CustomPropertyType.NewLineBreak))
                {
                    labelStyle.Digits = Convert.ToInt32(styleProps[GetPropertyKey(CustomPropertyType.NewLineBreak)]);
                }
                if (HasProperty(styleProps, CustomPropertyType.Line))
                {
                    labelStyle.Border = styleProps[GetPropertyKey(CustomPropertyType.Line)] as Graphics.Line;
                }
                if (HasProperty(styleProps, CustomPropertyType.BodyUpswingBackdrop))
                {
                    labelStyle.FillBackdrop = styleProps[GetPropertyKey(CustomPropertyType.BodyUpswingBackdrop)] as Graphics.Backdrop;
                }
                else
                {
                    // A missing fill or shadow backdrop gets a fixed default colour, so these
                    // styles always have both.
                    labelStyle.FillBackdrop = new DataDynamics.ActiveReports.Chart.Graphics.Backdrop(System.Drawing.Color.RoyalBlue);
                }
                if (HasProperty(styleProps, CustomPropertyType.BodyDownswingBackdrop))
                {
                    labelStyle.ShadowBackdrop = styleProps[GetPropertyKey(CustomPropertyType.BodyDownswingBackdrop)] as Graphics.Backdrop;
                }
                else
                {
                    labelStyle.ShadowBackdrop = new DataDynamics.ActiveReports.Chart.Graphics.Backdrop(System.Drawing.Color.LightCoral);
                }
            }
            RotationStyle rotationStyle = styleBase as RotationStyle;
            if (rotationStyle != null)
            {
                if (HasProperty(styleProps, CustomPropertyType.ExplodeFactor))
                {
                    rotationStyle.Brightness = (float)styleProps[GetPropertyKey(CustomPropertyType.ExplodeFactor)];
                }
                if (HasProperty(styleProps, CustomPropertyType.OutsideLabels))
                {
                    rotationStyle.Filled = (bool)styleProps[GetPropertyKey(CustomPropertyType.OutsideLabels)];
                }
                if (HasProperty(styleProps, CustomPropertyType.HoleSize))
                {
                    rotationStyle.Alpha = (float)styleProps[GetPropertyKey(CustomPropertyType.HoleSize)];
                }
                if (HasProperty(styleProps, CustomPropertyType.StartAngle))
                {
                    // The angle is stored in degrees and converted to radians. Example: 90 becomes
                    // π·90/180 ≈ 1.5708.
                    rotationStyle.Rotation = (float)(System.Math.PI * ((float)styleProps[GetPropertyKey(CustomPropertyType.StartAngle)]) / 180d);
                }
            }
            BubbleStyle bubbleStyle = styleBase as BubbleStyle;
            if (bubbleStyle != null)
            {
                if (HasProperty(styleProps, CustomPropertyType.Shape))
                {
                    bubbleStyle.Shape = (LegendMarker.MarkerShape)(MarkerStyle)styleProps[GetPropertyKey(CustomPropertyType.Shape)];
                }
                if (HasProperty(styleProps, CustomPropertyType.MaxSizeFactor))
                {
                    bubbleStyle.Transparency = (float)styleProps[GetPropertyKey(CustomPropertyType.MaxSizeFactor)];
                }
                if (HasProperty(styleProps, CustomPropertyType.MinValue))
                {
                    bubbleStyle.Offset = (double)styleProps[GetPropertyKey(CustomPropertyType.MinValue)];
                }
                if (HasProperty(styleProps, CustomPropertyType.MaxValue))
                {
                    bubbleStyle.BubbleSize = (double)styleProps[GetPropertyKey(CustomPropertyType.MaxValue)];
                }
            }
            FunnelPyramidStyle funnelPyramidStyle = styleBase as FunnelPyramidStyle;
            if (funnelPyramidStyle != null)
            {
                if (HasProperty(styleProps, CustomPropertyType.OutsideLabels))
                {
                    funnelPyramidStyle.OutsideLabels = (bool)styleProps[GetPropertyKey(CustomPropertyType.OutsideLabels)];
                }
                if (HasProperty(styleProps, CustomPropertyType.MinPointHeight))
                {
                    funnelPyramidStyle.OffsetX = (float)styleProps[GetPropertyKey(CustomPropertyType.MinPointHeight)];
                }
                if (HasProperty(styleProps, CustomPropertyType.PointGapPct))
                {
                    funnelPyramidStyle.OffsetY = (float)styleProps[GetPropertyKey(CustomPropertyType.PointGapPct)];
                }
                if (HasProperty(styleProps, CustomPropertyType.BaseStyle))
                {
                    funnelPyramidStyle.Symbol = (PyramidBase)(int)styleProps[GetPropertyKey(CustomPropertyType.BaseStyle)];
                }
                if (HasProperty(styleProps, CustomPropertyType.OutsideLabelsPlacement))
                {
                    funnelPyramidStyle.OutsideLabelsPlacement = (PieLabelSide)(int)styleProps[GetPropertyKey(CustomPropertyType.OutsideLabelsPlacement)];
                }
                if (HasProperty(styleProps, CustomPropertyType.FunnelStyle))
                {
                    funnelPyramidStyle.Stroke = (FunnelSizing)(int)styleProps[GetPropertyKey(CustomPropertyType.FunnelStyle)];
                }
                if (HasProperty(styleProps, CustomPropertyType.NeckHeight))
                {
                    funnelPyramidStyle.Height = (float)styleProps[GetPropertyKey(CustomPropertyType.NeckHeight)];
                }
                if (HasProperty(styleProps, CustomPropertyType.NeckWidth))
                {
                    funnelPyramidStyle.Width = (float)styleProps[GetPropertyKey(CustomPropertyType.NeckWidth)];
                }
                if (HasProperty(styleProps, CustomPropertyType.RotationAngle))
                {
                    funnelPyramidStyle.Rotation = (float)(System.Math.PI * ((float)styleProps[GetPropertyKey(CustomPropertyType.RotationAngle)]) / 180d);
                }
                if (HasProperty(styleProps, CustomPropertyType.CalloutLine))
                {
                    funnelPyramidStyle.Outline = styleProps[GetPropertyKey(CustomPropertyType.CalloutLine)] as Graphics.Line;
                }
            }
            OffsetStyle offsetStyle = styleBase as OffsetStyle;
            if (offsetStyle != null)
            {
                if (HasProperty(styleProps, CustomPropertyType.Tension))
                {
                    offsetStyle.Offset = (float)styleProps[GetPropertyKey(CustomPropertyType.Tension)];
                }
            }
            DepthStyle depthStyle = styleBase as DepthStyle;
            if (depthStyle != null)
            {
                if (HasProperty(styleProps, CustomPropertyType.Tension))
                {
                    depthStyle.Depth = (float)styleProps[GetPropertyKey(CustomPropertyType.Tension)];
                }
            }

            // Once the style is built, the dirty flags of the original graph-item values and of
            // the original properties are cleared. A later change is then detectable as a new
            // edit.
            foreach (System.ComponentModel.PropertyDescriptor prop in originalProps.PropertyDescriptions)
            {
                if (styleProps.IsPropertyDescriptorExists(prop.Name))
                {
                    IGraphItem temp = originalProps[prop.Name] as IGraphItem;
                    if (temp != null)
                    {
                        temp.IsDirty = false;
                    }
                }
            }
            ((IGraphItem)originalProps).IsDirty = false;
            return styleBase;

        }

        /// <summary>
        /// Rewrites label format strings so that data-field placeholders refer to arrays of bound
        /// values. Reserved keys and keys starting with "Value" are left for the core to resolve.
        /// </summary>
        internal sealed class SeriesLabelFormatter
        {
            private static readonly Regex bindingPattern;
            private static readonly Hashtable reservedKeys;

            static SeriesLabelFormatter()
            {
                // Captures the key after an opening brace up to the first ':', '|' or '}'. The
                // lazy match stops at the first of these, so "{Price:C}" yields "Price".
                bindingPattern = new Regex("\\{(.+?)[:|\\}]");
                reservedKeys = new Hashtable();
                object marker = new object();
                reservedKeys.Add("Index", marker);
                reservedKeys.Add("Name", marker);
                reservedKeys.Add("XValue", marker);
                reservedKeys.Add("YValue", marker);
                reservedKeys.Add("PTotal", marker);
                reservedKeys.Add("PPct", marker);
                reservedKeys.Add("Total", marker);
                reservedKeys.Add("Pct", marker);
            }

            private Hashtable bindingIndexes = new Hashtable();
            private ArrayList boundValues = new ArrayList();

            /// <summary>
            /// Matches are processed from last to first, so replacing one placeholder never shifts
            /// the positions of those before it. A key seen before reuses its index. A new key must
            /// resolve to an ADO provider; its values are copied into a new array whose index names
            /// the placeholder.
            /// </summary>
            public string FormatWithBindings(string formatString, object dataSource, SeriesCollection series)
            {
                string result = formatString;
                MatchCollection matches = bindingPattern.Matches(formatString);
                for (int m = matches.Count - 1; m >= 0; m--)
                {
                    Match match = matches[m];
                    string key = match.Groups[1].Value;
                    if (!reservedKeys.Contains(key) && !key.StartsWith("Value"))
                    {
                        int index;
                        if (bindingIndexes.Contains(key))
                        {
                            index = (int)bindingIndexes[key];
                        }
                        else
                        {
                            DataProvider provider = BindingUtil.GetDataProvider(key, dataSource, series);
                            if (!(provider is AdoDataProvider))
                            {
                                throw new ArgumentException("'" + key + "' can't be recognised as data binding");
                            }
                            int count = provider.Count;
                            object[] values = new object[count];
                            for (int i = 0; i < count; i++)
                            {
                                values[i] = provider[i];
                            }
                            BoundValueArray boundArray = new BoundValueArray(values);
                            index = boundValues.Add(boundArray);
                            bindingIndexes.Add(key, index);
                        }
                        // Keeps the opening brace and the closing delimiter. Example: "{Price:C}"
                        // matches "{Price:" at 0 with length 7, giving "{" + "DataBind0" + ":C}".
                        result = result.Substring(0, match.Index + 1) + "DataBind" + index + result.Substring(match.Length + match.Index - 1);
                    }
                }
                return result;
            }

            /// <summary>
            /// Checks that each non-reserved key resolves to an ADO provider from which the first
            /// value can be read. Without a data source every such key fails. Each placeholder key
            /// is then replaced by its match number and string.Format is run with dummy arguments.
            /// Example: "{Name} of {Price:N2}" becomes "{0} of {1:N2}". Any failure becomes an
            /// invalid format ArgumentException.
            /// </summary>
            public static void ValidateFormat(string formatString, object dataSource)
            {
                try
                {
                    MatchCollection matches = bindingPattern.Matches(formatString);
                    foreach (Match match in matches)
                    {
                        string key = match.Groups[1].Value;
                        if (!reservedKeys.Contains(key) && !key.StartsWith("Value"))
                        {
                            DataProvider provider = null;
                            if (dataSource != null)
                            {
                                provider = BindingUtil.GetDataProvider(key, dataSource, new SeriesCollection());
                            }
                            if (!(provider is AdoDataProvider))
                            {
                                throw new ArgumentException("'" + key + "' can't be recognised as data binding");
                            }
                            object first = provider[0];
                        }
                    }

                    int count = matches.Count;
                    object[] args = new object[count];
                    for (int i = 0; i < count; i++)
                    {
                        args[i] = i;
                    }
                    int h = matches.Count;
                    while (--h >= 0)
                    {
                        formatString = formatString.Substring(0, matches[h].Index + 1) + h.ToString(CultureInfo.InvariantCulture) + formatString.Substring(matches[h].Length + matches[h].Index - 1);
                    }
                    string.Format(formatString, args);
                }
                catch (Exception ex)
                {
                    throw new ArgumentException(ResourceLoader.GetString("Exception_Invalid_Format"), ex);
                }
            }

            /// <summary>
            /// The array order matches the DataBind indexes handed out, so placeholder N reads
            /// element N.
            /// </summary>
            public IDataSeries[] ToProviderArray()
            {
                return (IDataSeries[])boundValues.ToArray(typeof(IDataSeries));
            }
        }

        #endregion Core

    }
}
