/*
 * Defines a chart legend as a set of designer-editable properties that is turned into a core
 * rendering element on demand. Setters validate their input and call NotifyOnAnyPropertyChange, in
 * most cases only when the value actually changes. ToCoreObject keeps a cached CompositeElement
 * that stacks an optional header, the items area and an optional footer. Through IChartAreaHost
 * the legend reports the chart area it docks to and a dock side derived from Alignment.
 */
namespace DataDynamics.ActiveReports.Chart
{
	#region Imports
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing.Design;
	using System.Drawing.Text;
	using System.Reflection;

	using DataDynamics.ActiveReports.Chart.Globalization;
	using DataDynamics.ActiveReports.Chart.Graphics;
	using DataDynamics.ActiveReports.Chart.InternalC;

    #endregion

	[TypeConverter(typeof(LegendTypeConverter))]
	[DesignerSerializer(typeof(NodeSerializer), typeof(CodeDomSerializer))]
	public sealed class Legend : DrawCustomizableComponent, IChartAreaHost
	{
		#region Const

		/// <summary>
		/// Inclusive bounds for MarginX and MarginY; the int value is compared against these
		/// floats, so 0 and 999 pass while -1 and 1000 throw.
		/// </summary>
		private const float minMarginValue = 0F;
		private const float maxMarginValue = 999F;
		#endregion

		#region Fields

		private BackdropItem _backdrop;
		private Border _border;
		private bool _bVisible;
		private	Title _header;
		private	Title _footer;
		private FontInfo _labelsFont;

		private bool _dockInsideArea = false;

		private ChartArea _dockArea;

		/// <summary>
		/// Layout.
		/// </summary>
		private GridLayout _gridLayout;

		/// <summary>
		/// Alignment.
		/// </summary>
		private Alignment _alignment;

		private int _marginX = 0;

		private int _marginY = 0;

		/// <summary>
		/// Custom Border Drawer.
		/// </summary>
		private ICustomBorderDrawer _customBorderDrawer = null;

		/// <summary>
		/// Legend's items collection.
		/// </summary>
		LegendItemsCollection _items;

		/// <summary>
		/// Set once a dock area has been assigned.
		/// </summary>
		internal bool dockAreaAssigned = false;

		/// <summary>
		/// Core element built by ToCoreObject and the generation it was built for; Clone resets
		/// both so a copy builds its own.
		/// </summary>
		private ChartCore.CompositeElement _coreCache;
		private int _coreCacheGeneration = 0;
		#endregion

		public override object Clone()
		{
			// Each nested component is deep-copied so the copy shares none of them with this
			// legend. The item collection is cloned and attached to the copy, so changes inside it
			// mark the copy dirty rather than the original. The cache and custom border drawer are
			// cleared, not carried over.
			Legend theClone = (Legend)base.Clone();

			//	Clone nested components.
			theClone.Backdrop = (BackdropItem)_backdrop.Clone();
			theClone.Border = (Border)_border.Clone();
			theClone.Header = (Title)_header.Clone();
			theClone.Footer = (Title)_footer.Clone();
			theClone.LabelsFont = (FontInfo)_labelsFont.Clone();
			theClone.GridLayout = (GridLayout)_gridLayout.Clone();

			// nested clonable items should attach to current parent
			theClone._items = (LegendItemsCollection)_items.Clone();

            ((IGraphItem) theClone._items).AttachParent(theClone);

			//	Copy value properties.
			theClone._coreCache = null;
			theClone._coreCacheGeneration = 0;
			theClone._customBorderDrawer = null;
			theClone.Visible = Visible;

			return theClone;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Legend"/> class.
		/// </summary>
		public Legend()
		{
			Backdrop = new BackdropItem();
			Border = new Border();
			Visible = true;
			Title t1 = new Title();
			t1.Visible = false;
			Header = t1;
			Title t2 = new Title();
			t2.Visible = false;
			Footer = t2;
			LabelsFont = new FontInfo();
			GridLayout = new GridLayout();
			Alignment = Alignment.TopLeft;
			_items = new LegendItemsCollection();

			// IMPORTANT: legend items connection. it's a must
			((IGraphItem) _items).AttachParent(this);
		}

		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(typeof(BackdropItem), "(Default)")]
		public BackdropItem Backdrop
		{
			get { return _backdrop; }
			set
			{
				// A null value is replaced by a fresh default BackdropItem, so the getter never
				// returns null; the same rule applies to Border.
				BackdropItem val = value;
				if (val == null)
					val = new BackdropItem();

				if (!object.ReferenceEquals(_backdrop, val))
				{
					_backdrop = val;
					NotifyOnAnyPropertyChange(val);
				}
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(typeof(Border), "(Default)")]
		public Border Border
		{
			get { return _border; }
			set
			{
				Border val = value;
				if (val == null)
					val = new Border();

				if (!ReferenceEquals(_border, val))
				{
					_border = val;
					NotifyOnAnyPropertyChange(val);
				}
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(true)]
		public bool Visible
		{
			get { return _bVisible; }
			set
			{
				if (_bVisible != value)
				{
					_bVisible = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		public Title Header
		{
			get { return _header; }
			set
			{
				// Unlike Backdrop, a null title is rejected, and the change is notified even when
				// the same instance is assigned again.
				if (value == null) throw new ArgumentNullException("Header");
				_header = value;
				NotifyOnAnyPropertyChange(value);
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		public Title Footer
		{
			get { return _footer; }
			set
			{
				if (value==null) throw new ArgumentNullException("Footer");
				_footer = value;
				NotifyOnAnyPropertyChange(value);
			}
		}

		[DefaultValue(typeof(FontInfo), "(Default)")]
		[RefreshProperties(RefreshProperties.All)]
		public FontInfo LabelsFont
		{
			get { return _labelsFont; }
			set
			{
				if (value == null) throw new ArgumentNullException("LabelsFont");

				_labelsFont = value;
				NotifyOnAnyPropertyChange(value);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LegendItemsCollection LegendItems { get { return _items; } }

		[DefaultValue(typeof(Alignment), "TopLeft")]
		[RefreshProperties(RefreshProperties.All)]
		public Alignment Alignment
		{
			get { return _alignment; }
			set
			{
				if (!Enum.IsDefined(typeof(Alignment), value))
					throw new InvalidEnumArgumentException("Alignment", (int)value, typeof(Alignment));

				if (_alignment != value)
				{
					_alignment = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.All)]
		public int MarginX
		{
			get
			{
				return _marginX;
			}
			set
			{
				// Validation...
				if (value < minMarginValue || value > maxMarginValue)
				{
					// For example, setting 1000 throws with a message built from the value, the
					// property name and the 0 to 999 range.
					throw new ArgumentException(
						ResourceLoader.GetFormattedString("Exception_Argument_InvalidRange" , new object[] { value ,
						"MarginX" , minMarginValue , maxMarginValue }) , "MarginX");
				}

				if (_marginX != value)
				{
					_marginX = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(0)]
		public int MarginY
		{
			get
			{
				return _marginY;
			}
			set
			{
				// Validation...
				if (value < minMarginValue || value > maxMarginValue)
				{
					throw new ArgumentException(
						ResourceLoader.GetFormattedString("Exception_Argument_InvalidRange" , new object[] { value ,
						"MarginY" , minMarginValue , maxMarginValue }) , "MarginY");
				}

				if (_marginY != value)
				{
					_marginY = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		/// <summary>
		/// Get/Set Custom Border Drawer
		/// </summary>
		[DefaultValue(null)]
		[Browsable(false)]
		public ICustomBorderDrawer CustomBorderDrawer
		{
			get
			{
				return _customBorderDrawer;
			}
			set
			{
				// Notification happens before the field is stored and on every set, even for an
				// unchanged value; ToCoreObject wraps a non-null drawer as the element's Style.
				NotifyOnAnyPropertyChange(value);
				_customBorderDrawer = value;
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		public ChartArea DockArea
		{
			get { return _dockArea; }
			set
			{
				// "Mark" such legends with the dockAreaAssigned flag
				dockAreaAssigned = true;

				// The flag above is set even when null or the current area is assigned, so
				// LegendsCollection stops auto-docking this legend to the first chart area on
				// insert.
				if (!ReferenceEquals(_dockArea, value))
				{
					_dockArea = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.All)]
		public bool DockInsideArea
		{
			get { return _dockInsideArea; }
			set
			{
				if (_dockInsideArea != value)
				{
					_dockInsideArea = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[DefaultValue(typeof(GridLayout), "1; 1")]
		[RefreshProperties(RefreshProperties.All)]
		public GridLayout GridLayout
		{
			get { return _gridLayout; }
			set
			{
				// The grid's Columns and Rows become the items area's column count and items per
				// column in ToCoreObject.
				if (!ReferenceEquals(_gridLayout, value))
				{
					_gridLayout = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		internal override ChartCore.ObjectBase ToCoreObject(int generation)
		{
			// Rebuilds when dirty, uncached, or asked for a non-zero generation other than the
			// cached one. After a build at generation 3, a call with 3 or 0 reuses the cache and a
			// call with 4 rebuilds.
			if (((IGraphItem)this).IsDirty || _coreCache == null || (generation != 0 && generation != _coreCacheGeneration))
			{
				ChartCore.CompositeElement gr = new ChartCore.CompositeElement();
				gr.Backdrop = (ChartCore.BackdropElement)_backdrop.GetCoreObject(generation);
				gr.Border = _border.ToCoreObject(generation);
				gr.Visible = _bVisible;
				if (CustomBorderDrawer != null)
				{
					gr.Style = new CustomBorderDrawerAdapter(CustomBorderDrawer);
				}

				// Item attributes come from LegendItems.GetCoreItems, which leaves out null
				// results.
				ChartCore.LegendItemsArea gl = new ChartCore.LegendItemsArea();
				gl.LabelsFont = LabelsFont.GetCoreObject(generation);
				gl.CustomItems = LegendItems.GetCoreItems(generation);
				gl.ColumnCount = _gridLayout.Columns;
				gl.ItemsPerColumn = _gridLayout.Rows;
				// Header, items area and footer are registered in that order, each centered; a
				// non-null title is added regardless of its Visible setting here.
				gr.Layout = new ChartCore.LegendLayout(ChartCore.LegendLayout.LegendOrientation.Vertical);
				if ((object)_header != null)
				{
					gr.Layout.SetAlignment((ChartCore.CompositeElement)_header.GetCoreObject(generation) , ChartCore.LegendLayout.LegendAlignment.Center);
				}

				gr.Layout.SetAlignment(gl , ChartCore.LegendLayout.LegendAlignment.Center);
				if ((object)_footer != null)
				{
					gr.Layout.SetAlignment((ChartCore.CompositeElement)_footer.GetCoreObject(generation) , ChartCore.LegendLayout.LegendAlignment.Center);
				}

				_coreCache = gr;
				((IGraphItem)this).IsDirty = false;
				_coreCacheGeneration = generation;
			}
			// Anti-alias mode is applied on every call, including when the cached element is
			// returned.
			ApplyAntiAliasMode(_coreCache);
			return _coreCache;
		}

		#region IChartAreaHost Members

		DockType IChartAreaHost.DockType
		{
			get
			{
				// TopRight, Right and BottomRight dock Right, Top and Bottom dock to their side,
				// and any other value, including the default TopLeft, docks Left.
				switch (Alignment)
				{
					case Alignment.Top:
						return DockType.Top;
					case Alignment.TopRight:
					case Alignment.Right:
					case Alignment.BottomRight:
						return DockType.Right;
					case Alignment.Bottom:
						return DockType.Bottom;
					default:
						return DockType.Left;
				}
			}
		}

		ChartArea IChartAreaHost.Area
		{
			get { return _dockArea; }
		}
		#endregion
	}
}
