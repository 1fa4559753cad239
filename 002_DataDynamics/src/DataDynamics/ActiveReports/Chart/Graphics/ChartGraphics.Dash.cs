namespace DataDynamics.ActiveReports.Chart.Graphics
{
	partial class ChartGraphics
	{
		/// <summary>Dash and gap lengths, in pen widths, of a dashed line style.</summary>
		internal static float[] GetDashPattern(LineStyle style)
		{
			switch (style)
			{
				case LineStyle.Dash:
					return new float[] { 4, 2 };
				case LineStyle.Dot:
					return new float[] { 1, 2 };
				case LineStyle.DashDot:
					return new float[] { 4, 2, 1, 2 };
				case LineStyle.DashDotDot:
					return new float[] { 4, 2, 1, 2, 1, 2 };
				default:
					return new float[] { 1 };
			}
		}
	}
}
