/*
 * Keeps the values of a chart's data and custom properties, and gives them to the drawing core.
 * DoubleArray holds the Y values of a DataPoint and writes them as a string; DataPointsCollection
 * builds points by hand or from bound data. CustomProperties stores named values per series or
 * point, converting and checking them against the KeyValuePair descriptions the chart type
 * registers, and passes its dirty flag up to its parent. The Series part reads its cached
 * PointData through accessors that turn X and Y arguments into numbers, and SeriesLayerBinding
 * merges a point's own properties over the series' ones to give each point its style.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Xml;
using DataDynamics.ActiveReports.Chart.Graphics;
using DataDynamics.ActiveReports.Chart.InternalC;
using ChartData;

namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>The Y values of a data point; each remembers whether it was a date.</summary>
	[TypeConverter(typeof(DoubleArray.Converter))]
	public sealed class DoubleArray
	{
		/// <summary>
		/// Parallel to values: dates[i] tells whether values[i] came from a date.
		/// </summary>
		private readonly double[] values;
		private readonly bool[] dates;

		/// <summary>
		/// Every value is marked as not a date; with no arguments this gives the empty array that
		/// DataPoint starts with.
		/// </summary>
		public DoubleArray(params double[] values) : this(values, new bool[values.Length])
		{
		}

		public DoubleArray(double[] values, bool[] isDateTime)
		{
			this.values = values;
			dates = isDateTime;
		}

		/// <summary>
		/// The array itself, not a copy, so writing into it changes this instance.
		/// </summary>
		public double[] Values { get { return values; } }

		public int Length { get { return values.Length; } }

		public double this[int index] { get { return values[index]; } }

		public bool IsDateTime(int index)
		{
			// An index past the end of the flags reads as not a date, so a flag array shorter than
			// the values is allowed.
			return index < dates.Length && dates[index];
		}

		public override string ToString()
		{
			// Example: values {1, 39448} with flags {false, true} give "1;d39448". The "R" format
			// keeps full precision, so Converter.ConvertFrom reads back the same doubles.
			string[] parts = new string[values.Length];
			for (int i = 0; i < values.Length; i++)
				parts[i] = IsDateTime(i) ? "d" + values[i].ToString("R", CultureInfo.InvariantCulture) : values[i].ToString("R", CultureInfo.InvariantCulture);
			return string.Join(";", parts);
		}

		/// <summary>Reads and writes "1;2.5;d39448" (a "d" marks a date kept as an OLE automation date).</summary>
		public sealed class Converter : TypeConverter
		{
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				string s = value as string;
				if (s == null)
					return base.ConvertFrom(context, culture, value);
				// An empty string gives no values, because Split would return one empty part that
				// double.Parse cannot read.
				string[] parts = s.Length == 0 ? new string[0] : s.Split(';');
				double[] values = new double[parts.Length];
				bool[] dates = new bool[parts.Length];
				for (int i = 0; i < parts.Length; i++)
				{
					// Each part is trimmed, so " d39448 " is read as a date of value 39448; a part
					// that is not a number makes double.Parse throw FormatException.
					string p = parts[i].Trim();
					dates[i] = p.StartsWith("d");
					values[i] = double.Parse(dates[i] ? p.Substring(1) : p, CultureInfo.InvariantCulture);
				}
				return new DoubleArray(values, dates);
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				// Writes through ToString, so the string reads back through ConvertFrom.
				if (destinationType == typeof(string) && value is DoubleArray)
					return value.ToString();
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}

	/// <summary>One point of data as read from a data source: an X argument and its Y arguments.</summary>
	internal sealed class PointData
	{
		public object xArgument;
		public object[] yArguments;
		/// <summary>
		/// Set on a point the chart treats as empty; both accessors in Series report such points as
		/// null.
		/// </summary>
		public bool valueAsEmpty;

		public PointData(object x, object[] y)
		{
			xArgument = x;
			// A null Y list becomes an empty one, so readers can take its Length without a null
			// check.
			yArguments = y ?? new object[0];
		}
	}

	/// <summary>A data point of a series: X value, Y values and its own custom properties.</summary>
	public sealed class DataPoint : Item
	{
		private object xValue;
		private DoubleArray yValues = new DoubleArray();
		private bool isEmpty;
		private bool displayInLegend = true;
		private string legendText = string.Empty;
		private CustomProperties properties;

		public DataPoint()
		{
			Properties = new CustomProperties();
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so the point always has a property set.
		/// </summary>
		public DataPoint(object xValue, DoubleArray yValues, bool isEmpty) : this()
		{
			this.xValue = xValue;
			this.yValues = yValues;
			this.isEmpty = isEmpty;
		}

		public DataPoint(object xValue, params double[] yValues) : this(xValue, new DoubleArray(yValues), false)
		{
		}

		public object XValue
		{
			get { return xValue; }
			set { xValue = value; NotifyOnAnyPropertyChange(value); }
		}

		public DoubleArray YValues
		{
			get { return yValues; }
			set { yValues = value ?? new DoubleArray(); NotifyOnAnyPropertyChange(value); }
		}

		[DefaultValue(false)]
		public bool IsEmpty
		{
			get { return isEmpty; }
			set { isEmpty = value; NotifyOnAnyPropertyChange(value); }
		}

		[DefaultValue(true)]
		public bool DisplayInLegend
		{
			get { return displayInLegend; }
			set { displayInLegend = value; NotifyOnAnyPropertyChange(value); }
		}

		[DefaultValue("")]
		public string LegendText
		{
			get { return legendText; }
			set { legendText = value; NotifyOnAnyPropertyChange(value); }
		}

		public CustomProperties Properties
		{
			get { return properties; }
			set
			{
				// A null set is replaced by an empty one. Attaching marks the set dirty, and that
				// flag reaches this point as its parent, so later changes to the properties also
				// mark the point dirty.
				properties = value ?? new CustomProperties();
				((IGraphItem)properties).AttachParent(this);
			}
		}

		public override object Clone()
		{
			DataPoint clone = (DataPoint)base.Clone();
			// The clone gets its own copy of the property table, attached to the clone through the
			// setter, so setting a property on one point does not change the other.
			clone.Properties = (CustomProperties)properties.Clone();
			return clone;
		}
	}

	/// <summary>The data points of a series.</summary>
	public sealed class DataPointsCollection : ItemCollection
	{
		public DataPoint this[int index]
		{
			get { return (DataPoint)List[index]; }
			set { List[index] = value; }
		}

		public int Add(DataPoint point)
		{
			return List.Add(point);
		}

		public void Remove(DataPoint point)
		{
			List.Remove(point);
		}

		/// <summary>Adds a point of the X value and Y values.</summary>
		public int AddXY(object x, params double[] y)
		{
			return Add(new DataPoint(x, y));
		}

		/// <summary>Adds a point of Y values only.</summary>
		public int AddY(params double[] y)
		{
			return Add(new DataPoint(null, y));
		}

		/// <summary>Replaces the points by the values of xMember in xSource and of the comma separated yMembers in ySource.</summary>
		public void DataBindXY(object xSource, string xMember, object ySource, string yMembers)
		{
			ArrayList providersX, providersY = new ArrayList();
			// providersX comes back from the call; providersY is filled in by it.
			BindingUtil.GetDataProviders(xMember, xSource, null, yMembers, ySource, out providersX, providersY);
			// Existing points are removed even when the sources yield no rows.
			Clear();
			// With Y members the count starts at int.MaxValue and drops to the shortest Y
			// provider, so each row has a value in each column: providers of 5 and 3 rows give 3
			// points. Without Y members no point is added.
			int count = providersY.Count == 0 ? 0 : int.MaxValue;
			foreach (DataProvider provider in providersY)
				count = Math.Min(count, provider.Count);
			for (int i = 0; i < count; i++)
			{
				double[] y = new double[providersY.Count];
				for (int j = 0; j < y.Length; j++)
					y[j] = Convert.ToDouble(((DataProvider)providersY[j])[i], CultureInfo.InvariantCulture);
				// Without an X member every point gets a null X value, and the category accessor
				// then places it at its index.
				AddXY(providersX.Count > 0 ? ((DataProvider)providersX[0])[i] : null, y);
			}
		}
	}

	/// <summary>A custom property a chart type knows: its name, its type and how its values are checked.</summary>
	public sealed class KeyValuePair
	{
		private readonly string key;
		private readonly Type type;
		private readonly NumericRangeValidator validator;
		private readonly bool pointOverridable;

		public KeyValuePair(string key, Type type) : this(key, type, null, true)
		{
		}

		public KeyValuePair(string key, Type type, bool isPointOverridable) : this(key, type, null, isPointOverridable)
		{
		}

		public KeyValuePair(string key, Type type, NumericRangeValidator validator) : this(key, type, validator, true)
		{
		}

		public KeyValuePair(string key, Type type, NumericRangeValidator validator, bool isPointOverridable)
		{
			this.key = key;
			this.type = type;
			this.validator = validator;
			pointOverridable = isPointOverridable;
		}

		public string Key { get { return key; } }
		/// <summary>
		/// Holds the declared Type of the property, not a value; CustomProperties casts it back to
		/// Type to convert what is set.
		/// </summary>
		public object Value { get { return type; } }
		public NumericRangeValidator Validator { get { return validator; } }
		/// <summary>Data points may set the property for themselves.</summary>
		public bool IsPointOverridable { get { return pointOverridable; } }
	}

	/// <summary>Checks a numeric property value against a lower and an optional upper bound.</summary>
	public sealed class NumericRangeValidator
	{
		/// <summary>
		/// max is positive infinity when only a lower bound is given.
		/// </summary>
		private readonly double min, max;
		private readonly bool inclusive;

		/// <summary>Values must be at least min (or above it, when not inclusive).</summary>
		public NumericRangeValidator(double min, bool inclusive) : this(min, double.PositiveInfinity, inclusive)
		{
		}

		public NumericRangeValidator(double min, double max, bool inclusive)
		{
			this.min = min;
			this.max = max;
			this.inclusive = inclusive;
		}

		public void Validate(string name, object value)
		{
			// A null value passes, so a property can always be removed.
			if (value == null)
				return;
			double v = Convert.ToDouble(value, CultureInfo.InvariantCulture);
			// Example: min 0 with no max, not inclusive: 0 fails and 0.5 passes; inclusive, 0
			// passes too. NaN fails either way, since every comparison with it is false.
			bool ok = inclusive ? v >= min && v <= max : v > min && v < max;
			if (!ok)
				throw new ArgumentException(Globalization.ResourceLoader.GetFormattedString("Exception_Argument_InvalidRange", value, name, min, max), name);
		}
	}

	/// <summary>
	/// The custom properties of a series or data point, by name. The chart type registers the names
	/// it knows with their types and checks; values are checked when they are set.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class CustomProperties : IGraphItem, ICloneable, IGraphXmlSerializable
	{
		/// <summary>
		/// Only properties that are set have an entry here; SeriesLayerBinding relies on this to
		/// find a point's own properties.
		/// </summary>
		private Hashtable values = new Hashtable();
		private Hashtable descriptions = new Hashtable();
		/// <summary>
		/// Registration order of the names, which is the order the property grid shows them in.
		/// </summary>
		private ArrayList order = new ArrayList();
		private IGraphItem parent;
		private bool attachable = true;
		private bool dirty;

		internal ColorSet PaletteColorer;
		internal ColorStyleBase ColorPaletteHandler;

		public object this[string name]
		{
			get { return values[name]; }
			set
			{
				// Names that are not registered skip conversion and checking and are stored as
				// given.
				KeyValuePair description = (KeyValuePair)descriptions[name];
				if (description != null && value != null)
				{
					Type type = (Type)description.Value;
					if (!type.IsInstanceOfType(value))
						value = value is string ? TypeDescriptor.GetConverter(type).ConvertFromInvariantString((string)value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
					if (description.Validator != null)
						description.Validator.Validate(name, value);
				}
				// Null removes the entry instead of storing it, so Keys lists only properties that
				// are set.
				if (value == null)
					values.Remove(name);
				else
				{
					values[name] = value;
					// A value that is itself a chart item gets this set as its parent, so its
					// changes mark the set dirty.
					if (value is IGraphItem)
						((IGraphItem)value).AttachParent(this);
				}
				((IGraphItem)this).IsDirty = true;
			}
		}

		internal ICollection Keys { get { return values.Keys; } }

		/// <summary>
		/// Only the registrations are dropped; values already set stay in the table.
		/// </summary>
		internal void ResetPropertyDescriptions()
		{
			descriptions.Clear();
			order.Clear();
		}

		internal void AddPropertyDescription(string name, Type type, NumericRangeValidator validator)
		{
			// A name registered again keeps its first place in the order but takes the new type
			// and checker.
			if (!descriptions.Contains(name))
				order.Add(name);
			// This constructor marks the property as one data points may override.
			descriptions[name] = new KeyValuePair(name, type, validator);
		}

		internal bool IsPropertyDescriptorExists(string name)
		{
			return descriptions.Contains(name);
		}

		/// <summary>One property descriptor per registered property.</summary>
		internal PropertyDescriptorCollection PropertyDescriptions
		{
			get
			{
				ArrayList list = new ArrayList();
				foreach (string name in order)
					list.Add(new ValueDescriptor(name, (Type)((KeyValuePair)descriptions[name]).Value));
				return new PropertyDescriptorCollection((PropertyDescriptor[])list.ToArray(typeof(PropertyDescriptor)));
			}
		}

		public object Clone()
		{
			// MemberwiseClone shares the tables, so each is replaced: values are cloned when they
			// can be, descriptions share the KeyValuePair objects, which have no setters. The
			// parent is cleared so the clone's changes do not mark the original's owner dirty.
			CustomProperties clone = (CustomProperties)MemberwiseClone();
			clone.values = new Hashtable();
			foreach (DictionaryEntry entry in values)
				clone.values[entry.Key] = entry.Value is ICloneable ? ((ICloneable)entry.Value).Clone() : entry.Value;
			clone.descriptions = (Hashtable)descriptions.Clone();
			clone.order = (ArrayList)order.Clone();
			clone.parent = null;
			return clone;
		}

		#region IGraphItem

		bool IGraphItem.IsAttachable { get { return attachable; } set { attachable = value; } }

		IGraphItem IGraphItem.Parent { get { return parent; } }

		void IGraphItem.AttachParent(IGraphItem newParent)
		{
			// A set that is not attachable keeps its parent and is not marked dirty.
			if (!attachable)
				return;
			parent = newParent;
			((IGraphItem)this).IsDirty = true;
		}

		bool IGraphItem.IsDirty
		{
			get { return dirty; }
			set
			{
				dirty = value;
				// Only setting the flag is passed up; clearing it stays local.
				if (value && parent != null)
					parent.IsDirty = true;
			}
		}

		#endregion

		#region XML

		XmlNode IGraphXmlSerializable.ToXml(string nodeName, GraphXmlSerializationContext context)
		{
			XmlElement node = context.Doc.CreateElement(nodeName);
			foreach (DictionaryEntry entry in values)
			{
				// Each value becomes a child named after its runtime type, with a key attribute
				// holding the property name; FromXml resolves the type back from that child name.
				XmlNode item = Exchange.GraphXmlHelper.SerializeNode(entry.Value, entry.Value.GetType().Name, context);
				XmlAttribute key = context.Doc.CreateAttribute("key");
				key.Value = (string)entry.Key;
				item.Attributes.Append(key);
				node.AppendChild(item);
			}
			return node;
		}

		void IGraphXmlSerializable.FromXml(XmlNode node, GraphXmlSerializationContext context)
		{
			foreach (XmlNode item in node.ChildNodes)
			{
				// Children without a key attribute, or without attributes at all, such as text
				// nodes, are skipped.
				XmlAttribute key = item.Attributes == null ? null : item.Attributes["key"];
				if (key == null)
					continue;
				object value = null;
				Exchange.GraphXmlHelper.DeserializeNode(ref value, item, Exchange.GraphXmlHelper.ResolveTypeName(item.Name), context);
				// Values read from XML are written straight into the table, without conversion or
				// checks, and existing entries not in the XML stay.
				values[key.Value] = value;
				if (value is IGraphItem)
					((IGraphItem)value).AttachParent(this);
			}
			((IGraphItem)this).IsDirty = true;
		}

		#endregion

		/// <summary>Shows a registered custom property in a property grid.</summary>
		private sealed class ValueDescriptor : PropertyDescriptor
		{
			private readonly Type type;

			public ValueDescriptor(string name, Type type) : base(name, null)
			{
				this.type = type;
			}

			public override Type ComponentType { get { return typeof(CustomProperties); } }
			public override bool IsReadOnly { get { return false; } }
			public override Type PropertyType { get { return type; } }
			public override bool CanResetValue(object component) { return true; }
			public override object GetValue(object component) { return ((CustomProperties)component)[Name]; }
			/// <summary>
			/// Setting null removes the entry, so the property returns to unset.
			/// </summary>
			public override void ResetValue(object component) { ((CustomProperties)component)[Name] = null; }
			public override void SetValue(object component, object value) { ((CustomProperties)component)[Name] = value; }
			/// <summary>
			/// Only properties that are set are written out.
			/// </summary>
			public override bool ShouldSerializeValue(object component) { return GetValue(component) != null; }
		}
	}

	public sealed partial class Series
	{
		/// <summary>Checks the data bindings against the chart's data source and reloads the data.</summary>
		internal void BindData(SharpGraph control, int depth)
		{
			// The bindings are checked before the data is marked for reloading.
			TestSeriesProviderValidity(control, depth);
			MarkDataDirty(true);
		}

		/// <summary>The chart's palette changed: series that take it get their colours again.</summary>
		internal void NotifyOfPaletteChange()
		{
			if (colorPalette == ColorPalette.None)
				FillPropertiesForType();
			((IGraphItem)this).IsDirty = true;
		}

		/// <summary>A random walk of prices for the financial chart types (high, low, open, close).</summary>
		private PointData[] BuildDummySampleData(ChartTypeConfig config)
		{
			// Three times the number of dummy points. The first close is the middle of the dummy
			// range.
			PointData[] result = new PointData[initialDummyPointCount * 3];
			double close = (dummyYMin + dummyYMax) / 2;
			for (int i = 0; i < result.Length; i++)
			{
				double open = close;
				// Each open is the previous close; the close moves by a fifth of the random draw's
				// distance from the middle and is clamped into the range. Example: with a range of
				// 0 to 100 and a draw of 70, the close moves up by (70 - 50) / 5 = 4.
				close = Math.Max(dummyYMin, Math.Min(dummyYMax, open + (RandPrecalced() - (dummyYMin + dummyYMax) / 2) / 5));
				// High and low lie beyond the larger and smaller of open and close by a twentieth
				// of a new random draw each.
				double high = Math.Max(open, close) + RandPrecalced() / 20, low = Math.Min(open, close) - RandPrecalced() / 20;
				// Types that need four Y values get high, low, open, close; two get high and low;
				// any other count gets the close only.
				object[] y = config.RequiredSeriesCount >= 4 ? new object[] { high, low, open, close }
					: config.RequiredSeriesCount == 2 ? new object[] { high, low } : new object[] { close };
				result[i] = new PointData(null, y);
			}
			return result;
		}

		/// <summary>The X values of the data, as numbers (dates as OLE automation dates, names as their index).</summary>
		private sealed class SeriesCategoryAccessor : IDataSeries
		{
			private readonly Series series;

			public SeriesCategoryAccessor(Series series)
			{
				this.series = series;
			}

			public double this[int index]
			{
				get
				{
					// Null or text X values give the point's index, so named categories sit at 0,
					// 1, 2 and so on.
					object x = series.CachedData[index].xArgument;
					if (x == null || x is string)
						return index;
					return ToDoubleValue(x);
				}
			}

			/// <summary>
			/// Only an index out of range is empty for X values; IsNull also counts points flagged
			/// as empty.
			/// </summary>
			public bool IsEmpty(int index) { return index < 0 || index >= LastIndex; }
			public bool IsNull(int index) { return IsEmpty(index) || series.CachedData[index].valueAsEmpty; }
			public int LastIndex { get { return series.CachedData.Length; } }
			public int FirstIndex { get { return 0; } }
			/// <summary>
			/// Only the first point's X value is checked for a date.
			/// </summary>
			public bool HasValues { get { return LastIndex > 0 && series.CachedData[0].xArgument is DateTime; } }
		}

		/// <summary>The Y values of one column of the data.</summary>
		private sealed class SeriesValueAccessor : IDataSeries
		{
			private readonly Series series;
			private readonly int column;

			public SeriesValueAccessor(Series series, int column)
			{
				this.series = series;
				this.column = column;
			}

			private object Value(int index)
			{
				object[] y = series.CachedData[index].yArguments;
				// A column past the end of a row's Y values reads as null.
				return column < y.Length ? y[column] : null;
			}

			public double this[int index]
			{
				get
				{
					object v = Value(index);
					// Missing values read as 0, but IsEmpty reports them so callers can tell them
					// from a real 0.
					return v == null || v is DBNull ? 0 : ToDoubleValue(v);
				}
			}

			public bool IsEmpty(int index)
			{
				return index < 0 || index >= LastIndex || series.CachedData[index].valueAsEmpty || Value(index) == null || Value(index) is DBNull;
			}

			public bool IsNull(int index) { return IsEmpty(index); }
			public int LastIndex { get { return series.CachedData.Length; } }
			public int FirstIndex { get { return 0; } }
			public bool HasValues { get { return LastIndex > 0 && Value(0) is DateTime; } }
		}

		/// <summary>The names of the points: their X values.</summary>
		private sealed class SeriesDataSource : ChartCore.IPointNameProvider
		{
			private readonly Series series;

			public SeriesDataSource(Series series)
			{
				this.series = series;
			}

			public object GetPointName(int pointIndex)
			{
				PointData[] data = series.CachedData;
				// An index out of range gives a null name instead of throwing.
				return pointIndex >= 0 && pointIndex < data.Length ? data[pointIndex].xArgument : null;
			}
		}

		/// <summary>
		/// The style of a point: its own properties over the series' ones, and for types coloured
		/// point by point, the palette colour of the point.
		/// </summary>
		private sealed class SeriesLayerBinding : ChartCore.IPointStyleProvider
		{
			private readonly Series series;
			private readonly ChartCore.StyleBase seriesStyle;
			private readonly ChartCore.LegendMarker marker;

			public SeriesLayerBinding(Series series, ChartCore.StyleBase seriesStyle, ChartCore.LegendMarker marker)
			{
				this.series = series;
				this.seriesStyle = seriesStyle;
				this.marker = marker;
			}

			public ChartCore.PointStyle GetPointStyle(int pointIndex)
			{
				DataPointsCollection points = series.points;
				// Points beyond the series' own point list, such as rows from bound data, have no
				// properties of their own.
				CustomProperties own = points != null && pointIndex < points.Count ? points[pointIndex].Properties : null;
				bool hasOwn = own != null && own.Keys.Count > 0;
				bool perPoint = series.ChartConfig.ApplyColorPaletteOnDataPoint;
				// Without own properties or a per-point palette every point shares the series
				// style.
				if (!hasOwn && !perPoint)
					return new ChartCore.PointStyle(seriesStyle, marker);
				// A clone of the series properties, so writing the point's values over it leaves
				// the series unchanged.
				CustomProperties merged = (CustomProperties)series.Properties.Clone();
				if (hasOwn)
					foreach (string key in own.Keys)
						merged[key] = own[key];
				SeriesCollection owner = ((IGraphItem)series).Parent as SeriesCollection;
				// A per-point palette uses the point index, otherwise the series' place in its
				// collection, or 0 outside one. Example: the third point of the second series gets
				// colour 2 with a per-point palette, else 1.
				int colorIndex = perPoint ? pointIndex : owner != null ? owner.IndexOf(series) : 0;
				CustomProperties styleProps;
				ChartCore.StyleBase style = GetCoreStylePalette(series.Type, merged, colorIndex, out styleProps);
				ChartCore.LegendMarker pointMarker = marker;
				// A marker the point sets itself replaces the series marker.
				Marker ownMarker = hasOwn ? own[GetPropertyKey(CustomPropertyType.Marker)] as Marker : null;
				if (ownMarker != null)
					pointMarker = (ChartCore.LegendMarker)ownMarker.ToCoreObject(0);
				return new ChartCore.PointStyle(style, pointMarker);
			}
		}
	}
}
