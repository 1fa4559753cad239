using System;
using System.Collections.Generic;

namespace DataDynamics.ActiveReports.Chart
{
    /// <summary>
    /// Describes configuration required by the chart control for given ChartType.
    /// </summary>
    public sealed class ChartTypeConfig
    {
        /// <summary>
        /// All state is readonly and set only by the constructors, so a config never changes after
        /// it is built.
        /// </summary>
        readonly bool _isCategorical;
        readonly int _requiredSeriesCount;
        readonly KeyValuePair[] _propertiesTypes;
        readonly Type _interiorStyleType = null, _chartTypeClass = null;
        readonly bool _applyColorPaletteOnDataPoints = false;
        readonly ColorStyleBase _colorPaletteHanlder = null;

        private ChartTypeConfig()
        {
        }

        internal ChartTypeConfig(Type chartTypeClass, bool isCategorical, int requiredSeriesCount, Type interiorStyleType,
            KeyValuePair [] propertiesTypes, ColorStyleBase colorPaletteHandler)
        {
            _isCategorical = isCategorical;
            _requiredSeriesCount = requiredSeriesCount;
            // The array is stored as given, not copied, so the caller and PropertiesTypes share
            // the same array.
            _propertiesTypes = propertiesTypes;
            _chartTypeClass = chartTypeClass;
            _interiorStyleType = interiorStyleType;
            _colorPaletteHanlder = colorPaletteHandler;
        }

        /// <summary>
        /// Only this overload sets the data-point palette flag; the shorter constructor leaves it
        /// false.
        /// </summary>
        internal ChartTypeConfig(Type chartTypeClass, bool isCategorical, int requiredSeriesCount, Type interiorStyleType,
            KeyValuePair [] propertiesTypes, ColorStyleBase colorPaletteHandler, bool applyColorPaletteOnDataPoint) :
            this(chartTypeClass, isCategorical, requiredSeriesCount, interiorStyleType, propertiesTypes, colorPaletteHandler)
        {
            _applyColorPaletteOnDataPoints = applyColorPaletteOnDataPoint;
        }

        /// <summary>
        /// Gets indication whether this sort of chart works in XY mode.
        /// </summary>
        public bool IsXY { get { return !IsCategorical; } }

        /// <summary>
        /// Gets indication whether this sort of chart works in categorical mode.
        /// </summary>
        public bool IsCategorical { get { return _isCategorical; } }

        /// <summary>
        /// Gets the minimal number of <see cref="T:Series"/> required by a specific <see cref="ChartType"/>.
        /// </summary>
        public int RequiredSeriesCount { get { return _requiredSeriesCount; } }

        /// <summary>
        /// Gets the collection of key-value pairs that defines a type converter for each
        /// property supported by a specific <see cref="ChartType"/>.
        /// </summary>
        public KeyValuePair[] PropertiesTypes { get { return _propertiesTypes; } }

        /// <summary>
        /// Gets the core type of interior style implementation for given <see cref="ChartType"/>.
        /// </summary>
        public Type CoreStyleType { get { return _interiorStyleType; } }

        /// <summary>
        /// Gets the core type of renderer implementation for given <see cref="ChartType"/>.
        /// </summary>
        public Type CoreRendererType { get { return _chartTypeClass; } }

        /// <summary>
        /// Gets indication whether to apply color palette on individual data points.
        /// </summary>
        public bool ApplyColorPaletteOnDataPoint { get { return _applyColorPaletteOnDataPoints; } }

        /// <summary>
        /// This is internal, unlike the other members, so the palette handler is not exposed
        /// outside the assembly.
        /// </summary>
        internal ColorStyleBase ColorPaletteHandler { get { return _colorPaletteHanlder; } }
    }
}
