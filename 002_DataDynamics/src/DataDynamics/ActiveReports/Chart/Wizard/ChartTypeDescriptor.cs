using System;
using System.Collections;
using System.Drawing;

namespace DataDynamics.ActiveReports.Chart.Wizard
{
	/// <summary>The groups the wizard lists chart types in.</summary>
	internal enum ChartTypeGroup { All, Area, Bar, Line, Point, Pie, Financial }

	/// <summary>The kind of chart a wizard descriptor stands for: one value per chart type, -1 for none.</summary>
	internal enum WizardChartType { None = -1 }

	/// <summary>
	/// A chart type as the wizard offers it: its group, whether it is flat or 3D, whether its
	/// X axis is categorical, and the image it is listed with.
	/// </summary>
	internal sealed class ChartTypeDescriptor
	{
		private static readonly ChartTypeDescriptor[] all;
		private static readonly ArrayList images = new ArrayList();

		public static readonly ChartTypeDescriptor None = new ChartTypeDescriptor((ChartType)(-1), ChartTypeGroup.All, 2, -1);

		private readonly ChartType chartType;
		private readonly ChartTypeGroup category;
		private readonly int dimension;
		private readonly int imageIndex;

		static ChartTypeDescriptor()
		{
			ChartTypeGroup[] groups = {
				ChartTypeGroup.Area, ChartTypeGroup.Area, ChartTypeGroup.Line, ChartTypeGroup.Line, ChartTypeGroup.Line, ChartTypeGroup.Line,
				ChartTypeGroup.Line, ChartTypeGroup.Line, ChartTypeGroup.Line, ChartTypeGroup.Line, ChartTypeGroup.Point, ChartTypeGroup.Point,
				ChartTypeGroup.Bar, ChartTypeGroup.Bar, ChartTypeGroup.Bar, ChartTypeGroup.Bar, ChartTypeGroup.Bar, ChartTypeGroup.Bar, ChartTypeGroup.Bar,
				ChartTypeGroup.Area, ChartTypeGroup.Area, ChartTypeGroup.Area, ChartTypeGroup.Area,
				ChartTypeGroup.Bar, ChartTypeGroup.Bar, ChartTypeGroup.Bar, ChartTypeGroup.Bar,
				ChartTypeGroup.Point, ChartTypeGroup.Point, ChartTypeGroup.Pie, ChartTypeGroup.Pie, ChartTypeGroup.Pie, ChartTypeGroup.Pie, ChartTypeGroup.Pie, ChartTypeGroup.Pie,
				ChartTypeGroup.Financial, ChartTypeGroup.Financial, ChartTypeGroup.Financial, ChartTypeGroup.Financial, ChartTypeGroup.Financial,
				ChartTypeGroup.Financial, ChartTypeGroup.Financial, ChartTypeGroup.Financial, ChartTypeGroup.Financial, ChartTypeGroup.Financial };
			ChartType[] types = (ChartType[])Enum.GetValues(typeof(ChartType));
			all = new ChartTypeDescriptor[types.Length];
			for (int i = 0; i < types.Length; i++)
			{
				string name = types[i].ToString();
				int dimension = name.IndexOf("3D") >= 0 || types[i] == ChartType.ClusteredBar ? 3 : 2;
				all[i] = new ChartTypeDescriptor(types[i], groups[(int)types[i]], dimension, images.Count);
				images.Add(DrawImage(name));
			}
		}

		private ChartTypeDescriptor(ChartType chartType, ChartTypeGroup category, int dimension, int imageIndex)
		{
			this.chartType = chartType;
			this.category = category;
			this.dimension = dimension;
			this.imageIndex = imageIndex;
		}

		/// <summary>The list images of the chart types, one per descriptor, by ListDisplayString.</summary>
		public static IList Images { get { return images; } }

		public ChartType ChartType { get { return chartType; } }
		public ChartTypeGroup Category { get { return category; } }

		/// <summary>2 for a flat type, 3 for a 3D one.</summary>
		public int Dimension { get { return dimension; } }

		/// <summary>Whether the X axis of the type is categorical.</summary>
		public bool AxisKind { get { return !IsNone() && ChartTypeRegistry.GetChartTypeConfig(chartType).IsCategorical; } }

		public WizardChartType WizardType { get { return (WizardChartType)(int)chartType; } }

		/// <summary>The index of the type's image in Images.</summary>
		public int ListDisplayString { get { return imageIndex; } }

		/// <summary>Bar-like types, which take a categorical X axis (the wizard gives them one; Series.AxisX requires it).</summary>
		public bool IsBar { get { return AxisKind; } }

		public bool IsNone()
		{
			return imageIndex < 0;
		}

		/// <summary>A chosen type needs series (data points) to show.</summary>
		public bool NeedsDataPoints()
		{
			return !IsNone();
		}

		/// <summary>The descriptor a quick chart of this type uses.</summary>
		public ChartTypeDescriptor GetQuickChart()
		{
			return this;
		}

		public void SetChartType(Series series)
		{
			series.Type = chartType;
		}

		public void ApplyTo(Series series)
		{
			SetChartType(series);
		}

		/// <summary>The types of a group (every type for All) of the given dimension.</summary>
		public static ArrayList GetChartTypes(ChartTypeGroup group, bool is3D)
		{
			ArrayList list = new ArrayList();
			foreach (ChartTypeDescriptor d in all)
				if ((group == ChartTypeGroup.All || d.category == group) && (d.dimension == 3) == is3D)
					list.Add(d);
			return list;
		}

		/// <summary>The types a series can switch to within a chart: same group, dimension and kind of X axis.</summary>
		public static ArrayList GetCompatibleDescriptors(ChartTypeGroup category, int dimension, bool axisKind)
		{
			ArrayList list = new ArrayList();
			foreach (ChartTypeDescriptor d in all)
				if (d.category == category && d.dimension == dimension && d.AxisKind == axisKind)
					list.Add(d);
			return list;
		}

		public static ChartTypeDescriptor FromSeries(Series series)
		{
			int index = Array.IndexOf(Enum.GetValues(typeof(ChartType)), series.Type);
			return index < 0 ? None : all[index];
		}

		public static ChartTypeDescriptor GetQuickChartType(Series series)
		{
			return FromSeries(series);
		}

		/// <summary>The counterpart of a type in the other dimension (Bar2D and Bar3D), or None.</summary>
		public static ChartTypeDescriptor GetStandardType(ChartTypeDescriptor type)
		{
			if (type.IsNone())
				return None;
			string key = BaseName(type.chartType);
			foreach (ChartTypeDescriptor d in all)
				if (d.dimension != type.dimension && BaseName(d.chartType) == key)
					return d;
			return None;
		}

		private static string BaseName(ChartType chartType)
		{
			return chartType.ToString().Replace("3D", "").Replace("2D", "");
		}

		public override bool Equals(object obj)
		{
			ChartTypeDescriptor other = obj as ChartTypeDescriptor;
			return other != null && other.chartType == chartType;
		}

		public override int GetHashCode()
		{
			return chartType.GetHashCode();
		}

		public override string ToString()
		{
			return IsNone() ? string.Empty : Designer.EditorHelpers.LocalizedItem.GetDisplayText(chartType, typeof(ChartType));
		}

		/// <summary>A plain list image: a framed tile with the type's name.</summary>
		private static System.Drawing.Image DrawImage(string name)
		{
			Bitmap bitmap = new Bitmap(48, 40);
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
			using (Font font = new Font(FontFamily.GenericSansSerif, 6f))
			{
				g.Clear(Color.White);
				g.DrawRectangle(Pens.SteelBlue, 0, 0, 47, 39);
				g.DrawString(name, font, Brushes.SteelBlue, new RectangleF(2, 2, 44, 36));
			}
			return bitmap;
		}
	}
}
