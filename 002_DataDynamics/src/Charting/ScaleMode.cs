namespace Charting
{
	/// <summary>
	/// What SeriesRenderer.SeriesIndex is asked for: the number of value series a point needs, the
	/// series that give the Y and X axis ranges, the series of the point's value (tooltips) and the
	/// series of its end value. The renderers use different names for the same five questions.
	/// </summary>
	internal enum ScaleMode
	{
		None = 0, values = 0, STKX_HIGH = 0, Y = 0, Range = 0,
		yvalues = 1, STKX_CLOSE = 1, X = 1, Category = 1,
		xvalues = 2, XValue = 2, STKX_LOW = 2, Label = 2,
		YValue = 3, STKX_OPEN = 3, Value = 3,
		YEnd = 4
	}
}
