/*
 * Supplies the IDataSeries building blocks for chart data: an empty singleton series, an
 * arithmetic range series, and a statistics wrapper. The wrapper forwards to an inner series and
 * adds bounds checks, min/max scanning and aggregates. StatisticsProviderCollection keeps those
 * wrappers in an indexed list. ChartUtil gathers small helpers: a half-open range test, a
 * value/flag pair, and a string list that pads on write and tolerates bad indexes on read. It also
 * holds a formatter that renders numbers as dates when the format starts with "!", and a
 * disposable scope that brackets a drawing step with start and end calls on a GraphicsDevice.
 */
using System;

namespace ChartData
{
	#region Series Data Provider Implementations

	/// <summary>
	/// Represents a provider of series objects.
	/// </summary>
	internal sealed class EmptyDataProvider : IDataSeries
	{
		#region Singleton

		/// <summary>
		/// StatisticsDataProvider holds this instance in place of a null inner series, and
		/// InnerProvider recognises it with Equals, which compares references because the class
		/// does not override it.
		/// </summary>
		public static readonly IDataSeries Empty = new EmptyDataProvider();

		#endregion Singleton

		#region Constructors

		/// <summary>
		/// Private, so outside code cannot create instances; Empty is the one created here.
		/// </summary>
		private EmptyDataProvider()
		{
		}

		#endregion Constructors

		#region IDataSeries Members

		/// <summary>
		/// Zero items, so loops bounded by Count or LastIndex never reach the indexer; every index
		/// reports as both empty and null.
		/// </summary>
		public int Count => 0;

		public double this[int index] =>0.0;

		public bool IsEmpty(int index) => true;

		public bool IsNull(int index) => true;

		public int Offset => 0;

		public bool IsSorted => false;

		/// <summary>
		/// LastIndex equals Count here, so it is one past the last item and callers loop with i
		/// &lt; LastIndex.
		/// </summary>
		int IDataSeries.LastIndex => Count;

		int IDataSeries.FirstIndex => Offset;

		bool IDataSeries.HasValues => IsSorted;

		#endregion
	}

	/// <summary>
	/// Represents an array of doubles.
	/// </summary>
	internal sealed class RangeDataProvider : IDataSeries
	{
		#region Private Members

		/// <summary>
		/// First value of the sequence; item i is start + step * i.
		/// </summary>
		private double start;
		/// <summary>
		/// Read only when count is computed in the constructor.
		/// </summary>
		private double end;
		private double step;
		private int count;

		#endregion Private Members

		#region IDataSeries Members

		public int Count => count;

		/// <summary>
		/// No bounds check: any index yields a value on the line, so callers use IsEmpty to tell
		/// real items from points beyond the range. For example, start 0, step 2.5 and index 3 give
		/// 7.5.
		/// </summary>
		public double this[int index] => (start + step * index);

		public int Offset => 0;

		/// <summary>
		/// An index is empty only when it lies outside 0..Count-1, and IsNull uses the same rule,
		/// so the range has no gaps.
		/// </summary>
		public bool IsEmpty(int index) => 0 > index || index >= Count;

		public bool IsNull(int index) => IsEmpty(index);

		public bool IsSorted => false;

		int IDataSeries.LastIndex => Count;

		int IDataSeries.FirstIndex => Offset;

		bool IDataSeries.HasValues => IsSorted;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes the class.
		/// </summary>
		public RangeDataProvider(double minValue, double maxValue, double delta)
		{
			// Rejected because the count below divides by the step.
			if (delta == 0)
				throw new ArgumentException("delta shouldn't be equal to 0", "delta");

			start = minValue;
			end = maxValue;
			step = delta;

			// Counts both ends and truncates toward zero. (0, 10, 2.5) gives 1 + 4 = 5 items: 0,
			// 2.5, 5, 7.5 and 10. (0, 10, 3) gives 1 + 3 = 4 items ending at 9, below maxValue.
			count = 1 + (int)((end - start)/step);
		}

		/// <summary>
		/// Initializes the class.
		/// </summary>
		/// <param name="minValue">Minimum value.</param>
		/// <param name="maxValue">Maximum value.</param>
		public RangeDataProvider(double minValue, double maxValue):this(minValue, maxValue, 1.0)
		{
		}

		#endregion Constructors
	}

	/// <summary>
	/// Represents a default provider implementation.
	/// </summary>
	internal sealed class StatisticsDataProvider : IDataSeries
	{
		/// <summary>
		/// The setter replaces null with EmptyDataProvider.Empty, so the forwarding members below
		/// have an object to call.
		/// </summary>
		private IDataSeries provider = EmptyDataProvider.Empty;

		public IDataSeries InnerProvider
		{
			get
			{
				// Reports the empty singleton as null, so callers see null for "no inner series",
				// and assigning that result back restores the singleton.
				return provider.Equals(EmptyDataProvider.Empty) ? null : provider;
			}
			set
			{
				this.provider = (value == null ? EmptyDataProvider.Empty : value);
			}
		}

		public StatisticsDataProvider(IDataSeries dataProvider)
		{
			this.provider = dataProvider;
		}

		/// <summary>
		/// Gets minimum and maximum values.
		/// </summary>
		public void GetRange(out double minValue, out double maxValue)
		{
			// Starts inverted, with max at the lowest double and min at the highest, so the first
			// non-null value replaces both. With no non-null item the outputs stay inverted and
			// minValue > maxValue.
			maxValue = double.MinValue;
			minValue = double.MaxValue;
			// Counts down from Count - 1 to 0; the visiting order does not change the result.
			for (int i = this.Count; --i >= 0;)
				if (!this.IsNull(i))
				{
					double val = this[i];
					if (val > maxValue) maxValue = val;
					if (val < minValue) minValue = val;
				}
		}

		#region Aggregate Functions

		/// <summary>
		/// Applies an aggregate function.
		/// </summary>
		/// <param name="func">Aggregate function</param>
		/// <returns>Calculated value</returns>
		public double Aggregate(FrameStyle func)
		{
			// Covers the whole series: start 0 and the full Count.
			return AggregateRange(func , 0, Count);
		}

		/// <summary>
		/// Applies an aggregate function
		/// </summary>
		/// <param name="func">Aggregate function</param>
		/// <param name="startPoint">Start point index</param>
		/// <param name="count">Number of points</param>
		/// <returns>Calculated value</returns>
		public double AggregateRange(FrameStyle func, int startPoint, int count)
		{
			// Count ignores startPoint and count and returns the whole series length, null items
			// included.
			if (func == FrameStyle.Count)
				return this.Count;

			double result = 0;
			// A negative start is clamped to 0.
			startPoint = Math.Max(0, startPoint);
			
			// A count of -1 means "to the end of the series".
			if (count == -1)
				count = Count - startPoint;
			
			// Clamps the span to what is left after startPoint. With Count 10, startPoint 3 and
			// count 20, min(20, 7) = 7 covers indexes 3 to 9. A startPoint past the end makes
			// count negative, so every loop below runs zero times.
			count = Math.Min(count, this.Count - startPoint);

			switch (func)
			{
				case FrameStyle.Maximum:
					// Seeded with the lowest double so any non-null value wins; a span with no
					// non-null item returns double.MinValue.
					result = double.MinValue;
					for(int i = count; --i >= 0;)
						if (!IsNull(i + startPoint))
							result = Math.Max(result, this[i + startPoint]);
					break;
				case FrameStyle.Minimum:
					// Mirror of Maximum; a span with no non-null item returns double.MaxValue.
					result = double.MaxValue;
					for(int i = count; --i >= 0;)
						if (!IsNull(i + startPoint))
							result = Math.Min(result, this[i + startPoint]);
					break;
				// Adds the non-null items; the result is 0 when there are none.
				case FrameStyle.Sum:
					for(int i = count; --i >= 0;)
						if (!IsNull(i + startPoint))
							result += this[i + startPoint];
					break;
				// Negative values count as 0: items 3, -2 and 5 give 8.
				case FrameStyle.PositiveSum:
					for (int i = count; --i >= 0;)
						if (!IsNull(i + startPoint))
							result += Math.Max(0, this[i + startPoint]);
					break;
			}
			// Any FrameStyle without a case above returns 0.
			return result;
		}

		#endregion Aggregate Functions

		#region IDataSeries Members

		/// <summary>
		/// Count comes from the inner series' LastIndex, which the providers in this file set equal
		/// to their own Count.
		/// </summary>
		public int Count => provider.LastIndex;

		public double this[int index] => provider[index];

		public int Offset => provider.FirstIndex;

		/// <summary>
		/// Bounds are checked first, so the inner provider is asked only about indexes inside
		/// 0..Count-1.
		/// </summary>
		public bool IsEmpty(int index) => (0 > index || index >= Count) || provider.IsEmpty(index);

		/// <summary>
		/// An empty item is always null; an in-range item is also null when the inner series says
		/// so.
		/// </summary>
		public bool IsNull(int index) => IsEmpty(index) || provider.IsNull(index);

		/// <summary>The values are dates.</summary>
		public bool HasDates => provider.HasValues;

		int IDataSeries.LastIndex => Count;

		int IDataSeries.FirstIndex => Offset;

		bool IDataSeries.HasValues => HasDates;

		#endregion
	}

	#endregion

	#region Series Data Providers Collection

	/// <summary>
	/// Represents a collection of series objects.
	/// </summary>
	internal class StatisticsProviderCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Returns the position the item was stored at, as IList.Add does; Add below is the same
		/// call.
		/// </summary>
		public int AddSeries(StatisticsDataProvider anObject) => List.Add(anObject);

		public int Add(StatisticsDataProvider anObject) => AddSeries(anObject);

		public void RemoveSeries(StatisticsDataProvider value) => List.Remove(value);

		public StatisticsDataProvider this[int index]
		{
			// Casts the untyped list entry back to StatisticsDataProvider.
			get => (StatisticsDataProvider)List[index];
			set => List[index] = value;
		}

		public int IndexOfSeries(StatisticsDataProvider value) => List.IndexOf(value);
	}

	#endregion
	
	/// <summary>
	/// Contains miscellaneous classes.
	/// </summary>
	internal sealed class ChartUtil
	{
		#region Double Functions

		/// <summary>
		/// Half-open test that accepts the bounds in either order. IsInRange(5, 10, 0) is true, but
		/// a value equal to the larger bound is outside, so IsInRange(10, 0, 10) is false.
		/// </summary>
		public static bool IsInRange(double value, double min, double max) => Math.Min(min, max) <= value && value < Math.Max(min, max);

		#endregion

		#region Types

		/// <summary>
		/// Contains data for midpoint.
		/// </summary>
		internal struct FlaggedValue
		{
			public bool IsDerived;
			public double Value;
			
			public FlaggedValue(bool isDerived, double val)
			{
				IsDerived = isDerived;
				Value = val;
			}
		}

		/// <summary>
		/// Implements collection class for strings.
		/// </summary>
		internal sealed class StringItemCollection : System.Collections.CollectionBase
		{
			#region Constructors

			public StringItemCollection()
			{
			}

			public StringItemCollection(string[] initialValues)
			{
				SetValues(initialValues);
			}

			#endregion

			public int AddValue(string value) => List.Add(value);

			/// <summary>
			/// Replaces the whole contents and stores null entries as empty strings.
			/// </summary>
			public void SetValues(string[] initialValues)
			{
				Clear();
				foreach (string item in initialValues)
					List.Add(item == null ? string.Empty : item);
			}

			public string this[int index]
			{
				// Out-of-range reads return an empty string instead of throwing.
				get => index < 0 || index >= List.Count ? string.Empty : (string)List[index];
				set
				{
					// Writing past the end pads with empty strings first. With 2 items, setting
					// index 4 adds entries at 2, 3 and 4 and then stores the value at 4.
					while (List.Count <= index)
						List.Add(string.Empty);
					List[index] = value;
				}
			}

			public int IndexOfValue(string val) => List.IndexOf(val);
		}

		/// <summary>
		/// Represents a custom formatter that formats integer or floating point values 
		/// as culture sensitive date and time.
		/// </summary>
		internal sealed class OaDateFormatter : System.IFormatProvider, System.ICustomFormatter
		{
			public OaDateFormatter()
			{
			}

			/// <summary>
			/// Represents a static instance of <see cref="OaDateFormatter"/>.
			/// </summary>
			public static OaDateFormatter Instance = new OaDateFormatter();

			/// <summary>
			/// Returns itself only when asked for ICustomFormatter, which is how string.Format
			/// reaches Format; any other service gets null.
			/// </summary>
			public object GetFormat(System.Type service)
			{
				if (service == typeof (System.ICustomFormatter))
					return this;
				else 
					return null;
			}

			public string Format(string format, object arg, System.IFormatProvider provider)
			{
				// With no format string, arg gets its plain current-culture text.
				if (format == null)
					return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}", arg);

				// process escape formatting symbol - '!'
				if (!format.StartsWith("!"))
				{
					// Without a leading '!' the value is formatted normally, with format and
					// provider passed through when arg supports IFormattable.
					if (arg is System.IFormattable)
						return ((System.IFormattable)arg).ToString(format, provider);
					else if (arg != null) 
						return arg.ToString();
				}

				// remove first '!' character
				format = format.Substring(1);

				// process ! formatting when user uses ! symbol explicitly 
				// i.e. when date pattern begins with '!' 
				// e.g. "!!mm/yyyy"
				if (format.StartsWith("!"))
					format = format.Substring(1);

				// The number is read as an OLE Automation date, whole days plus a fraction for the
				// time of day, and formatted with what remains of the pattern. For example,
				// "!MM/yyyy" is formatted as "MM/yyyy".
				double val = ToDouble(arg);
				System.DateTime dt = System.DateTime.FromOADate(val);
				return dt.ToString(format, provider);
			}

			/// <summary>
			/// Unboxing needs the exact boxed type, so int, long, float and double are tried in
			/// that order. Any other boxed type, such as decimal or short, ends in an
			/// InvalidCastException from the last cast.
			/// </summary>
			private double ToDouble(object arg)
			{
				try
				{
					return (int)arg;
				}
				catch (System.InvalidCastException)
				{
					try
					{
						return (long)arg;
					}
					catch(System.InvalidCastException)
					{
						try
						{
							return (float)arg;
						}
						catch (System.InvalidCastException)
						{
							return (double)arg;
						}
					}
				}
			}
		}

		/// <summary>
		/// Meant for a using block: the constructor opens a registered draw on the device, and
		/// Dispose closes it with an end call chosen by the constructor overload used.
		/// </summary>
		internal sealed class RegisteredDrawScope : System.IDisposable
		{
			#region Public Members

			public RegisteredDrawScope(DataDynamics.ActiveReports.Chart.Graphics.IMouseHandler handler, DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device)
			{
				drawHandler = handler;
				drawDevice = device;

				// Start is called only when both the handler and the device exist. Dispose tests
				// the same pair, and neither field changes after construction, so each start gets
				// one end and no end is sent without a start.
				if (drawHandler != null && drawDevice != null)
					device.RegisteredDrawStart();

			}

			public RegisteredDrawScope(DataDynamics.ActiveReports.Chart.Graphics.IMouseHandler handler, DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device, int itemIndex) : this(handler, device)
			{
				drawItemIndex = itemIndex;
				hasItemIndex = true;
			}

			public RegisteredDrawScope(DataDynamics.ActiveReports.Chart.Graphics.IMouseHandler handler, DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device, DataDynamics.ActiveReports.Chart.Graphics.DrawParameters drawParams) : this(handler, device)
			{
				drawParameters = drawParams;
			}

			/// <summary>
			/// The element's RenderState serves as the handler; a null element gives a null
			/// handler, so no draw is registered.
			/// </summary>
			public RegisteredDrawScope(ChartCore.ChartElement drawnObject, DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device) : this(drawnObject != null ? drawnObject.RenderState : null, device) { }

			public RegisteredDrawScope(ChartCore.ChartElement drawnObject, DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device, DataDynamics.ActiveReports.Chart.Graphics.DrawParameters drawParams) : this(drawnObject, device)
			{
				drawParameters = drawParams;
			}

			public RegisteredDrawScope(ChartCore.ChartElement drawnObject, DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device, int itemIndex) : this(drawnObject, device)
			{
				drawItemIndex = itemIndex;
				hasItemIndex = true;
			}

			#endregion Public Members

			#region IDisposable Members

			public void Dispose()
			{
				if (drawHandler != null && drawDevice != null)
				{
					// Checks parameters first, then the item index, then falls back to the plain
					// end call, matching the constructor that filled those fields.
					if (drawParameters != null)
						drawDevice.RegisteredDrawEnd(drawHandler, drawParameters);
					else if(hasItemIndex)
						drawDevice.RegisteredItemDrawEnd(drawHandler, drawItemIndex);
					else
						drawDevice.RegisteredDrawEnd(drawHandler);
				}
			}

			#endregion

			#region Private Members

			private DataDynamics.ActiveReports.Chart.Graphics.IMouseHandler drawHandler = null;
			private DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice drawDevice = null;
			private DataDynamics.ActiveReports.Chart.Graphics.DrawParameters drawParameters = null;
			private int drawItemIndex = 0;
			private bool hasItemIndex = false;

			#endregion Private Members
		}

		#endregion
	}
}
