using System;
using DataDynamics.ActiveReports.Chart.Graphics;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Chart {
    /// <summary>
    /// Describes single plot area plane item that provides visual representation of plane held by <see cref="SharpGraph"/> control
    /// </summary>
    /// <remarks>
    /// Plane item is used to specify look-and-feel of one of the three planes managed by <see cref="SharpGraph"/> control.
    /// <para><b>Note</b> that plane is always full with – it always occupies whole <see cref="SharpGraph"/> area.
    /// Plane width specifies fraction of the plot area width which is taken into account upon rendering the plane.
    /// Visible flag specifies if plane is visible or not. To make plane invisible set plane property <see cref="Visible"/> to false.
    /// If plane item is invisible its other properties are ignored by the <see cref="SharpGraph"/> control.
    /// </para>
    /// </remarks>
    [TypeConverter(typeof(PlaneItem.Converter))]
    [Editor(typeof(DataDynamics.ActiveReports.Chart.Styling.StyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public sealed class PlaneItem : MouseEnabledItem {
        #region Private
        /// <summary>
        /// Width is a percentage. For example, 10 on a 300-pixel plot area gives a 30-pixel plane.
        /// </summary>
        private const float WidthMin = 0;
        private const float WidthMax = 100f;
        private Backdrop _backdrop;
        private bool _visible;
        private float _width;
        #endregion
        #region Cloning
        /// <summary>
        /// Creates deep copy of the <see cref="PlaneItem"/> object.
        /// </summary>
        /// <returns>Deep copy of this <see cref="PlaneItem"/> object.</returns>
        public override object Clone() {
            PlaneItem copy = (PlaneItem)base.Clone();
            copy.Backdrop = (Backdrop)_backdrop.Clone();
            // The clone drops the cached core wall, so it builds its own instead of sharing the
            // original's.
            copy._coreWallDirect = null;
            copy._generation = 0;
            return copy;
        }
        #endregion
        #region Construction
        /// <summary>
        /// Initializes item
        /// </summary>
        public PlaneItem()
            : this(new Backdrop(), true, 0) {
        }

        public PlaneItem(AntiAliasMode antiAliasMode)
            : this(new Backdrop(), true, 0, antiAliasMode) {
        }
        /// <summary>Initializes object with the specified backdrop</summary>
        /// <param name="backdrop">Backdrop parameters</param>
        public PlaneItem(Backdrop backdrop)
            : this(backdrop, true, 0) {
        }

        public PlaneItem(Backdrop backdrop, AntiAliasMode antiAliasMode)
            : this(backdrop, true, 0, antiAliasMode) {
        }
        /// <summary>Initializes object with the specified backdrop and width</summary>
        /// <param name="backdrop">Backdrop parameters</param>
        /// <param name="width">Width (in percent of the whole width)</param>
        public PlaneItem(Backdrop backdrop, float width)
            : this(backdrop, true, width) {
        }

        public PlaneItem(Backdrop backdrop, float width, AntiAliasMode antiAliasMode)
            : this(backdrop, true, width, antiAliasMode) {
        }
        private global::ChartCore.PlotWall _coreWallDirect = null;
        private int _generation = 0;
        /// <summary>Initializes object with the specified backdrop, visibility and width</summary>
        /// <param name="backdrop">Backdrop parameters</param>
        /// <param name="visible">Visibility flag</param>
        /// <param name="width">Width (in percent of the whole width)</param>
        public PlaneItem(Backdrop backdrop, bool visible, float width) {
            Backdrop = backdrop;
            Visible = visible;
            Width = width;
        }

        public PlaneItem(Backdrop backdrop, bool visible, float width, AntiAliasMode antiAliasMode)
            : base(antiAliasMode) {
            Backdrop = backdrop;
            Visible = visible;
            Width = width;
        }

        public PlaneItem(
            AntiAliasMode antiAliasMode,
            Backdrop backdrop,
            bool visible,
            float width,
            System.Windows.Forms.ContextMenu contextMenu)
            : base(antiAliasMode) {
            _backdrop = backdrop;
            _visible = visible;
            // This constructor writes the fields directly, so Width range checks, parent
            // attachment of the backdrop and the dirty flag are all bypassed.
            _width = width;
            ContextMenu = contextMenu;
        }
        #endregion
        /// <summary>
        /// Gets or sets plane width.
        /// </summary>
        /// <remarks>
        /// Plane width is specified in percents of the width of the 
        /// actual plotting area. That is, plot area with of 300 pixels with
        /// plane width of 10% results in 30 pixels wide plane box.
        /// </remarks>
        [DefaultValue(WidthMin)]
        [RefreshProperties(RefreshProperties.All)]
        public float Width {
            get {
                return _width;
            }
            set {
                // The range 0 to 100 is inclusive. Setting the same value does not mark the item
                // dirty.
                if (value < WidthMin || value > WidthMax) {
                    throw new ArgumentException(Globalization.ResourceLoader.GetFormattedString("Exception_Argument_InvalidRange", new object[] { value, "Width", WidthMin, WidthMax }), "Width");
                }
                if (_width != value) {
                    _width = value;
                    ((IGraphItem)this).IsDirty = true;
                }
            }
        }
        /// <summary>
        /// Gets or sets backdrop of the plot area plane. This property cannot be <b>null</b>.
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
        /// Gets or sets visibility flag (true means wall is visible, otherwise it is invisible).
        /// </summary>
        [DefaultValue(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Visible {
            get {
                return _visible;
            }
            set {
                // Always marks dirty, even when the value is unchanged.
                _visible = value;
                ((IGraphItem)this).IsDirty = true;
            }
        }
        /// <summary>
        /// Returns core wall object that represents this item in terms of the Graphics Core.
        /// </summary>
        /// <returns>Core wall object.</returns>
        internal global::ChartCore.PlotWall BuildCorePlane(global::ChartCore.CoreAxis axis1, global::ChartCore.CoreAxis axis2, int generation) {
            // The cached wall is rebuilt when the item is dirty, when no wall exists, or when a
            // nonzero generation differs from the one used to build it. Generation 0 never forces
            // a rebuild.
            if (((IGraphItem)this).IsDirty || _coreWallDirect == null || (generation != 0 && generation != _generation)) {
                _coreWallDirect = new global::ChartCore.PlotWall(axis1, axis2);
                _coreWallDirect.Visible = this.Visible;
                _coreWallDirect.Backdrop = (global::ChartCore.BackdropElement)this.Backdrop.GetCoreObject(generation);
                _coreWallDirect.Thickness = this.Width;
                // The item becomes the render state only when mouse handling is needed, so hit
                // tests can map back to it.
                if (((IMouseEnabled)this).NeedMouseHandling())
                    _coreWallDirect.RenderState = this;

                ((IGraphItem)this).IsDirty = false;

                _generation = generation;

                AttachCoreHandlers(_coreWallDirect);
            }

            // Runs on every call, including cached walls, so anti-alias changes apply without a
            // rebuild.
            ApplyAntiAliasMode(_coreWallDirect);
            return _coreWallDirect;
        }
        /// <summary>
        /// Determines whether two <see cref="PlaneItem"/> object instances are equal.
        /// </summary>
        /// <param name="obj">Tested <see cref="PlaneItem"/> instance.</param>
        /// <returns>true, if two object instances are equal, otherwise false.</returns>
        public override bool Equals(object obj) {
            if (obj is PlaneItem) {
                PlaneItem val = (PlaneItem)obj;
                // ContextMenu is compared by reference. It is left out of GetHashCode, as is the
                // anti-alias mode, which stays consistent with Equals.
                return HasSameAntiAliasMode(val) && Backdrop.Equals(val.Backdrop) && Visible.Equals(val.Visible) && Width.Equals(val.Width) && ContextMenu == val.ContextMenu;
            }
            return base.Equals(obj);
        }
        /// <summary>
        /// Calculates hash code of <see cref="PlaneItem"/> instance.
        /// </summary>
        /// <returns><see cref="PlaneItem"/> instance hash code.</returns>
        public override int GetHashCode() {
            return Backdrop.GetHashCode() ^ Visible.GetHashCode() ^ Width.GetHashCode();
        }
        #region Private
        internal override global::ChartCore.ObjectBase GetCoreObject(int generation) {
            // Planes are built only through BuildCorePlane because a wall needs its two axes.
            throw new InvalidOperationException("This method is not supported, see getCoreWall instead.");
        }
        internal override global::ChartCore.ObjectBase ToCoreObject(int generation) {
            throw new InvalidOperationException("This method is not supported, see getCoreWall instead.");
        }
        #endregion
        #region Nested Classes
        /// <summary>
        /// Describes PlaneItem type converter.
        /// </summary>
        [Browsable(false)]
        public class Converter : TxExpandableObjectConverter {
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes) {
                PropertyDescriptorCollection properties = base.GetProperties(context, value, attributes);
                // The properties are sorted so these names appear first in this order. The rest
                // follow alphabetically.
                return properties.Sort(new string[] { "Visible", "Backdrop", "Border" });
            }

            public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType) {
                if (sourceType == typeof(string))
                    return true;

                return base.CanConvertFrom(context, sourceType);
            }

            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
                if (value is string) {
                    // Text is treated as a style name and resolved by StyleManager.
                    return Styling.StyleManager.GetValue(typeof(PlaneItem), (string)value);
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

                if (destinationType == typeof(string) && value is PlaneItem) {
                    return Styling.StyleManager.GetName(value);
                }

                if (destinationType == typeof(InstanceDescriptor) && value is PlaneItem) {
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
