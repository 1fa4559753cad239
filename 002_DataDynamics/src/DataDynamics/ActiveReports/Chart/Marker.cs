using System.Diagnostics.CodeAnalysis;
using System;
using System.ComponentModel;
using System.Drawing;
using System.ComponentModel.Design.Serialization;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace DataDynamics.ActiveReports.Chart {
    using Line = DataDynamics.ActiveReports.Chart.Graphics.Line;
    /// <summary>
    /// Describes visual representation of one of the points in the <see cref="SharpGraph"/> control.
    /// </summary>
    /// <remarks>
    /// Marker allows to make point visually appear on the chart. 1st example below creates new
    /// black triangle marker of size 10, and sets the created marker as default marker of the very first series managed
    /// by SharpGraph. 2nd example below shows marker customization: it sets label position to above marker and second region
    /// of multi-line (well, two-line) label and marker size to 15.
    /// <example>
    /// The following code shows creation of simple marker item and setting it as
    /// a default marker renderer for the specified series:
    /// </example>
    /// <code>
    /// // create marker
    /// Marker marker = new Marker(10, MarkerStyle.Triangle);
    /// 
    /// // set default series renderer for the second series
    /// sharpGraph.Chart.Series[1].DefaultMarker = marker;
    /// </code>
    /// <example>
    /// The following code shows how to setup fine marker point markup by
    /// customizing the label. It sets the label position is set to Top.
    /// Second region of the label is customized as well: its line alignment becomes to Left.
    /// <example>
    /// Final customization steps is the point marker size customization:
    /// </example>
    /// <code>
    /// // customize marker
    /// Marker marker = sharpGraph.Chart.Series[0].SeriesRenderer.Points[1].Marker;
    /// marker.Vanish();
    /// marker.Label.Position = Position.Center;
    /// 
    /// // add text to label
    /// marker.Label.Regions.Add(new TextRegion("Second marker"));
    /// marker.Label.Regions[1].StringFormat.LineAlign = StringAlignment.Near;
    /// 
    /// // set marker size
    /// marker.Size = 15;
    /// </code>
    /// </example>
    /// </remarks>
    [TypeConverter(typeof(Converter))]
    [Editor(typeof(Styling.StyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public sealed class Marker : MouseEnabledItem {
        #region Private
        private int _size;
        private MarkerStyle _style;
        private Backdrop _backdrop;
        private Line _line;
        private LabelInfo _label;
        /// <summary>
        /// The range is 0 to 500 inclusive, compared as float against the int size.
        /// </summary>
        private const float SizeMin = 0;
        private const float SizeMax = 500f;
        #endregion

        #region Cloning
        /// <summary>
        /// Creates deep copy of this <see cref="Marker"/> object.
        /// </summary>
        /// <returns>Deep copy of this <see cref="Marker"/> object.</returns>
        public override object Clone() {
            Marker copy = (Marker)base.Clone();

            // Backdrop, line and label are copied deeply. Using the property setters reattaches
            // the copies to the clone as their parent.
            copy.Backdrop = (Backdrop)_backdrop.Clone();
            copy.Line = (Line)_line.Clone();
            copy.Label = (LabelInfo)_label.Clone();

            // The clone drops the cached core marker, so it builds its own on first use.
            copy._coreMarkerDirect = null;
            copy._generation = 0;

            return copy;
        }
        #endregion
        #region Construction
        /// <summary>
        /// The default size is 10, matching the DefaultValue attribute. The anti-alias overload
        /// uses 5 instead.
        /// </summary>
        public Marker() : this(10, MarkerStyle.Triangle, new Backdrop(), new Line(), new LabelInfo()) {
        }

        public Marker(AntiAliasMode antiAliasMode) : this(5, MarkerStyle.Triangle, new Backdrop(), new Line(), new LabelInfo(), antiAliasMode) {
        }
        private global::ChartCore.LegendMarker _coreMarkerDirect = null;
        private int _generation = 0;

        public Marker(int size, MarkerStyle style, Backdrop backdrop, Line line, LabelInfo label) {
            // Assignment goes through the setters, so size and style are validated and each part
            // gets its parent. A null part throws here.
            Size = size;
            Style = style;
            Backdrop = backdrop;
            Line = line;
            Label = label;
        }

        public Marker(int size, MarkerStyle style, Backdrop backdrop, Line line, LabelInfo label, AntiAliasMode antiAliasMode) : base(antiAliasMode) {
            Size = size;
            Style = style;
            Backdrop = backdrop;
            Line = line;
            Label = label;
        }
        #endregion
        /// <summary>
        /// Gets or sets marker size, in pixels.
        /// </summary>
        [DefaultValue(10)]
        [RefreshProperties(RefreshProperties.All)]
        public int Size {
            get {
                return _size;
            }
            set {
                if (value < SizeMin || value > SizeMax) {
                    throw new ArgumentException(Globalization.ResourceLoader.GetFormattedString("Exception_Argument_InvalidRange", new object[] { value, "Size", SizeMin, SizeMax }), "Size");
                }
                if (_size != value) {
                    _size = value;
                    ((IGraphItem)this).IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets marker style.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(typeof(MarkerStyle), "Triangle")]
        public MarkerStyle Style {
            get {
                return _style;
            }
            set {
                // Values cast into the enum that are not defined names are rejected.
                if (!System.Enum.IsDefined(typeof(MarkerStyle), value)) {
                    throw new InvalidEnumArgumentException("MarkerStyle", (int)value, typeof(MarkerStyle));
                }
                if (_style != value) {
                    _style = value;
                    ((IGraphItem)this).IsDirty = true;
                }
            }
        }
        /// <summary>
        /// Gets or sets backdrop of the marker.
        /// </summary>
        [DefaultValue(typeof(Backdrop), "(Default)")]
        [RefreshProperties(RefreshProperties.All)]
        public Backdrop Backdrop {
            get {
                return _backdrop;
            }
            set {
                // A null backdrop makes AttachParent fail. After the failure, _backdrop is already
                // null.
                _backdrop = value;
                ((IGraphItem)value).AttachParent(this);
            }
        }
        /// <summary>
        /// Gets or sets border of the marker.
        /// </summary>
        [DefaultValue(typeof(Line), "(Default)")]
        [RefreshProperties(RefreshProperties.All)]
        public Line Line {
            get {
                return _line;
            }
            set {
                _line = value;
                ((IGraphItem)value).AttachParent(this);
            }
        }
        /// <summary>
        /// Gets or sets point label info - how point's label looks
        /// like. Label is a set of regions describing attributes
        /// of each label line.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(typeof(LabelInfo), "(Default)")]
        public LabelInfo Label {
            get {
                return _label;
            }
            set {
                _label = value;
                ((IGraphItem)value).AttachParent(this);
            }
        }
        /// <summary>
        /// Retrieves GetCoreMarker core marker object representing this item in the Graphics core
        /// terms.
        /// </summary>
        /// <returns>GetCoreMarker core object representing this <see cref="Marker"/> object.</returns>
        internal override global::ChartCore.ObjectBase ToCoreObject(int generation) {
            // Same cache rule as planes: rebuild when dirty, when missing, or when a nonzero
            // generation differs.
            if (((IGraphItem)this).IsDirty || _coreMarkerDirect == null || (generation != 0 && generation != _generation)) {
                _coreMarkerDirect = new global::ChartCore.LegendMarker();

                _coreMarkerDirect.Size = _size;
                // The cast relies on MarkerStyle and MarkerShape sharing numeric values.
                _coreMarkerDirect.Shape = (global::ChartCore.LegendMarker.MarkerShape)_style;
                _coreMarkerDirect.FillStyle = (global::ChartCore.BackdropElement)_backdrop.GetCoreObject(generation);
                // The outline holds the Line item itself, not a core copy.
                _coreMarkerDirect.Outline = _line;
                _coreMarkerDirect.LabelStyle = (global::ChartCore.PointLabel)_label.ToCoreObject(generation);
                _coreMarkerDirect.Visible = true;

                if (((IMouseEnabled)this).NeedMouseHandling())
                    _coreMarkerDirect.RenderState = this;

                ((IGraphItem)this).IsDirty = false;
                _generation = generation;
            }

            // Runs on every call, including cached markers, so anti-alias changes apply without a
            // rebuild.
            ApplyAntiAliasMode(_coreMarkerDirect);
            return _coreMarkerDirect;
        }
        /// <summary>
        /// Determines whether two <see cref="Marker"/> object instances are equal.
        /// </summary>
        /// <param name="obj">Tested <see cref="Marker"/> instance.</param>
        /// <returns>true, if two object instances are equal, otherwise false.</returns>
        public override bool Equals(object obj) {
            if (obj is Marker) {
                Marker val = (Marker)obj;
                // Equality covers the anti-alias mode as well. The hash leaves it out, which stays
                // consistent with Equals.
                return HasSameAntiAliasMode(val) && Size.Equals(val.Size) && Style.Equals(val.Style) && Backdrop.Equals(val.Backdrop) && Line.Equals(val.Line) && Label.Equals(val.Label);
            }
            return base.Equals(obj);
        }
        /// <summary>
        /// Calculates hash code of <see cref="Marker"/> instance.
        /// </summary>
        /// <returns><see cref="Marker"/> instance hash code.</returns>
        public override int GetHashCode() {
            return Size.GetHashCode() ^ Style.GetHashCode() ^ Backdrop.GetHashCode() ^ Line.GetHashCode() ^ Label.GetHashCode();
        }

        #region Nested Classes
        /// <summary>
        /// Describes MarkerItem type converter.
        /// </summary>
        [Browsable(false)]
        public sealed class Converter : TxExpandableObjectConverter {
            public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType) {
                if (sourceType == typeof(string))
                    return true;

                return base.CanConvertFrom(context, sourceType);
            }

            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
                if (value is string) {
                    // Text is treated as a style name and resolved by StyleManager.
                    return Styling.StyleManager.GetValue(typeof(Marker), (string)value);
                }

                return base.ConvertFrom(context, culture, value);
            }

            public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType) {
                if (destinationType == typeof(InstanceDescriptor))
                    return true;

                return base.CanConvertTo(context, destinationType);
            }

            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType) {
                if (destinationType == null)
                    throw new ArgumentNullException("destinationType");

                if (destinationType == typeof(string) && value is Marker) {
                    return Styling.StyleManager.GetName(value);
                }

                if (destinationType == typeof(InstanceDescriptor) && value is Marker) {
                    // If no descriptor can be made, this falls through to the base converter.
                    InstanceDescriptor result = ObjectCloner.TryCreateInstanceDescriptor(value);
                    if (result != null) return result;
                }

                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
        #endregion
    }
}
