using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using ChartData;

namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>The values a value member names, row by row.</summary>
	internal abstract class DataProvider
	{
		public abstract int Count { get; }
		public abstract object this[int index] { get; }
	}

	/// <summary>A column (or property) of the rows of a data source.</summary>
	internal sealed class AdoDataProvider : DataProvider
	{
		private readonly IList rows;
		private readonly PropertyDescriptor member;

		public AdoDataProvider(IList rows, PropertyDescriptor member)
		{
			this.rows = rows;
			this.member = member;
		}

		public override int Count { get { return rows.Count; } }

		public override object this[int index]
		{
			get
			{
				object value = member.GetValue(rows[index]);
				return value is DBNull ? null : value;
			}
		}
	}

	/// <summary>The X values or one column of Y values of another series ("Series1.X", "Series1.Y", "Series1.Y2").</summary>
	internal sealed class SeriesReferenceDataProvider : DataProvider
	{
		private readonly Series series;
		private readonly int column;

		public SeriesReferenceDataProvider(Series series, int column)
		{
			this.series = series;
			this.column = column;
		}

		public Series ReferencedSeries { get { return series; } }

		public override int Count { get { return series.CachedData.Length; } }

		public override object this[int index]
		{
			get
			{
				PointData point = series.CachedData[index];
				if (column < 0)
					return point.xArgument;
				return column < point.yArguments.Length ? point.yArguments[column] : null;
			}
		}
	}

	/// <summary>Two value members combined by +, -, * or / ("Sales-Costs").</summary>
	internal sealed class FormulaDataProvider : DataProvider
	{
		private readonly ArrayList providers = new ArrayList();
		private readonly char operation;

		public FormulaDataProvider(DataProvider left, char operation, DataProvider right)
		{
			providers.Add(left);
			providers.Add(right);
			this.operation = operation;
		}

		public ArrayList InternalDataProviders { get { return providers; } }

		public override int Count
		{
			get { return Math.Min(((DataProvider)providers[0]).Count, ((DataProvider)providers[1]).Count); }
		}

		public override object this[int index]
		{
			get
			{
				object a = ((DataProvider)providers[0])[index], b = ((DataProvider)providers[1])[index];
				if (a == null || b == null)
					return null;
				double x = Series.ToDoubleValue(a), y = Series.ToDoubleValue(b);
				switch (operation)
				{
					case '+': return x + y;
					case '-': return x - y;
					case '*': return x * y;
					default: return x / y;
				}
			}
		}
	}

	/// <summary>Values a label or tooltip format reads from the data source ({ColumnName}).</summary>
	internal sealed class BoundValueArray : IDataSeries
	{
		private readonly object[] values;

		public BoundValueArray(object[] values)
		{
			this.values = values;
		}

		public double this[int index]
		{
			get { return IsNull(index) ? 0 : Series.ToDoubleValue(values[index]); }
		}

		public bool IsEmpty(int index) { return index < 0 || index >= values.Length; }
		public bool IsNull(int index) { return IsEmpty(index) || values[index] == null; }
		public int LastIndex { get { return values.Length; } }
		public int FirstIndex { get { return 0; } }
		public bool HasValues { get { return values.Length > 0 && values[0] is DateTime; } }
	}

	/// <summary>Rows a binding prepared and has to release.</summary>
	internal sealed class DataBinder
	{
		private readonly ArrayList prepared = new ArrayList();

		public void Unprepare()
		{
			prepared.Clear();
		}
	}

	/// <summary>Resolves the value members of series against the chart's data source.</summary>
	internal sealed class BindingUtil
	{
		private BindingUtil()
		{
		}

		/// <summary>The rows of a data source: a DataSet's first table, a list source's list or a list.</summary>
		private static IList GetRows(object dataSource)
		{
			DataSet set = dataSource as DataSet;
			if (set != null)
				return set.Tables.Count > 0 ? ((IListSource)set.Tables[0]).GetList() : new ArrayList();
			IListSource source = dataSource as IListSource;
			if (source != null)
				return source.GetList();
			IList list = dataSource as IList;
			if (list != null)
				return list;
			IEnumerable items = dataSource as IEnumerable;
			if (items != null)
			{
				ArrayList copy = new ArrayList();
				foreach (object item in items)
					copy.Add(item);
				return copy;
			}
			return null;
		}

		private static PropertyDescriptorCollection GetMembers(IList rows)
		{
			ITypedList typed = rows as ITypedList;
			if (typed != null)
				return typed.GetItemProperties(null);
			return rows.Count > 0 ? TypeDescriptor.GetProperties(rows[0]) : new PropertyDescriptorCollection(null);
		}

		/// <summary>Throws when the object cannot be a chart's data source.</summary>
		internal static void CheckDataSource(object dataSource)
		{
			if (dataSource != null && !(dataSource is DataSet) && !(dataSource is IListSource) && !(dataSource is IEnumerable))
				throw new ArgumentException(Globalization.ResourceLoader.GetString("Message_DataSource_NotSupportedType"), "DataSource");
		}

		/// <summary>Names of the members of the data source; for Y values only numeric and date ones.</summary>
		internal static ArrayList GetDataMembers(object dataSource, bool forYValue)
		{
			ArrayList names = new ArrayList();
			IList rows = GetRows(dataSource);
			if (rows == null)
				return names;
			foreach (PropertyDescriptor member in GetMembers(rows))
			{
				TypeCode code = Type.GetTypeCode(Nullable.GetUnderlyingType(member.PropertyType) ?? member.PropertyType);
				bool numeric = code >= TypeCode.SByte && code <= TypeCode.Decimal || code == TypeCode.DateTime;
				if (!forYValue || numeric)
					names.Add(member.Name);
			}
			return names;
		}

		/// <summary>
		/// The provider of a value member: "A+B" (also -, *, /) combines two members, "Series1.Y" (or
		/// X, Y2, ...) reads another series, anything else names a member of the data source.
		/// </summary>
		internal static DataProvider GetDataProvider(string member, object dataSource, SeriesCollection series)
		{
			member = member.Trim();
			int op = member.IndexOfAny(new char[] { '+', '-', '*', '/' }, 1);
			if (op > 0)
				return new FormulaDataProvider(GetDataProvider(member.Substring(0, op), dataSource, series), member[op], GetDataProvider(member.Substring(op + 1), dataSource, series));
			int dot = member.LastIndexOf('.');
			if (dot > 0 && series != null)
			{
				Series referenced = series[member.Substring(0, dot)];
				string part = member.Substring(dot + 1).ToUpperInvariant();
				if (referenced != null && (part == "X" || part.StartsWith("Y")))
				{
					int column = part == "X" ? -1 : part.Length == 1 ? 0 : int.Parse(part.Substring(1), CultureInfo.InvariantCulture) - 1;
					return new SeriesReferenceDataProvider(referenced, column);
				}
			}
			// Without a data source (a report's chart binds its series itself) a member has no values yet.
			if (dataSource == null)
				return new AdoDataProvider(new ArrayList(), null);
			IList rows = GetRows(dataSource);
			if (rows == null)
				throw new ArgumentException(Globalization.ResourceLoader.GetString("Exception_Invalid_ValueMember"), member);
			PropertyDescriptor descriptor = GetMembers(rows).Find(member, true);
			if (descriptor == null)
				throw new ArgumentException(Globalization.ResourceLoader.GetString("Exception_Invalid_ValueMember"), member);
			return new AdoDataProvider(rows, descriptor);
		}

		/// <summary>The providers of the X member (none when it is empty) and of the comma separated Y members.</summary>
		internal static void GetDataProviders(string memberX, object dataSource, SeriesCollection series, string membersY, object defaultDataSource, out ArrayList providersX, ArrayList providersY)
		{
			providersX = new ArrayList();
			if (memberX != null && memberX.Trim().Length > 0)
				providersX.Add(GetDataProvider(memberX, dataSource, series));
			if (membersY == null)
				return;
			foreach (string member in membersY.Split(','))
				if (member.Trim().Length > 0)
					providersY.Add(GetDataProvider(member, defaultDataSource, series));
		}

		/// <summary>The binder of providers that had to prepare child rows; the providers here read flat rows.</summary>
		internal static DataBinder HasChildRows(ArrayList providers)
		{
			return null;
		}

		/// <summary>Rejects a series that refers to itself through other series (deeper than the number of series).</summary>
		internal static void TestProviderValidity(SharpGraph control, DataProvider provider, int seriesCount, int depth)
		{
			if (depth > seriesCount)
				throw new ArgumentException(Globalization.ResourceLoader.GetString("Exception_Invalid_ValueMember"));
			SeriesReferenceDataProvider reference = provider as SeriesReferenceDataProvider;
			if (reference != null)
				reference.ReferencedSeries.TestSeriesProviderValidity(control, depth + 1);
			FormulaDataProvider formula = provider as FormulaDataProvider;
			if (formula != null)
				foreach (DataProvider inner in formula.InternalDataProviders)
					TestProviderValidity(control, inner, seriesCount, depth);
		}

		/// <summary>The points of a bound series read from the data source (null for an unbound series).</summary>
		internal static PointData[] GetData(Series series, object dataSource)
		{
			if (series.ValueMembersY == null || series.ValueMembersY.Trim().Length == 0)
				return null;
			SeriesCollection all = ((IGraphItem)series).Parent as SeriesCollection;
			ArrayList providersX, providersY = new ArrayList();
			GetDataProviders(series.ValueMemberX, dataSource, all, series.ValueMembersY, dataSource, out providersX, providersY);
			int count = int.MaxValue;
			foreach (DataProvider provider in providersY)
				count = Math.Min(count, provider.Count);
			if (count == int.MaxValue)
				return null;
			PointData[] data = new PointData[count];
			for (int i = 0; i < count; i++)
			{
				object[] y = new object[providersY.Count];
				for (int j = 0; j < y.Length; j++)
					y[j] = ((DataProvider)providersY[j])[i];
				object x = providersX.Count > 0 && i < ((DataProvider)providersX[0]).Count ? ((DataProvider)providersX[0])[i] : null;
				data[i] = new PointData(x, y);
			}
			return data;
		}
	}
}
