/*
 * Shared numeric defaults for chart drawing, held as constants: line widths, opacities, scale
 * factors, tick and point counts, margins, font size and padding, marker size and shadow ratios.
 * The private constructor prevents instances, so values are read as ChartDefaults followed by the
 * constant name.
 */
namespace ChartData
{
	#region Class ChartDefaults

	internal sealed class ChartDefaults
	{
		/// <summary>
		/// The public members are reachable only where the internal class is, so mixing internal
		/// and public access here does not widen their use.
		/// </summary>
		internal const float ThinLineWidth = 1.5f;
        internal const float NormalLineWidth = 2f;
        internal const float ThickLineWidth = 3f;
        internal const float LightOpacity = 0.4f;
        internal const int DefaultPointCount = 10;
        internal const float LargeScaleFactor = 1.4f;

        internal const float SmallScaleFactor = 0.6f;
        internal const float WideScaleFactor = 1.2f;
        internal const int DefaultTickCount = 5;
        internal const int MinimumTickCount = 1;
        internal const float MediumOpacity = 0.45f;

        internal const float OutlineWidth = 1.5f;
        internal const float BorderWidth = 1.5f;

		internal const float DefaultMargin = 50f;
        internal const float DefaultFontSize = 12f;
        internal const float DefaultPadding = 4f;

		public const float DefaultGapRatio = 0.9f;
		public const double UnitValue = 1.0;
		public const float ShadowOffsetRatio = 0.2f;
		public const float ShadowDepthRatio = 0.15f;
		public const float HairlineWidth = 0.03f;
        public const float MarkerSize = 3f;
        
		private ChartDefaults() {}
	}

	#endregion
}
