/*
 * Holds the chart-wide settings of a SharpGraph and acts as the root of its item tree, so it has
 * no parent and cannot be attached or cloned. Each property setter stores its value and passes it
 * to SetItem. SetItem attaches graph items as children of this holder and marks the holder dirty
 * for any other value. Marking it dirty may invalidate the owning graph, depending on
 * InvalidateOnChange, suspendDirty and refreshAxes.
 */
using System;
using DataDynamics.ActiveReports.Chart;

namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>
	/// Property holder object associated with graph control direct or indirect.
	/// </summary>
	class SharpGraphPropertyHolder : IGraphItem, ICloneable
	{
		#region Fields (12)

		/// <summary>
		/// The dirty setter calls into this control, so the public constructor must have set it
		/// before anything marks the holder dirty.
		/// </summary>
		internal SharpGraph graph;
		BackdropItem _backdrop;
		Border _border;
		SeriesCollection _series;
		ChartAreasCollection _chartAreas;
		bool _invalidateOnChange;
		UIOptions _uiOptions;
		DeviceModes _deviceModes;
		GridLayout _gridLayout;
		LegendsCollection _legends;
		TitlesCollection _titles;
		ColorPalette _palette;

		#endregion Fields

		#region Constructors (2)

		public object Clone()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Starts true, so a new holder counts as changed until the flag is cleared.
		/// </summary>
		bool IsDirty = true;
		/// <exclude/>
		internal bool suspendDirty = false;
		/// <exclude/>
		internal bool refreshAxes = false;

		bool IGraphItem.IsAttachable
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		IGraphItem IGraphItem.Parent
		{
			get
			{
				return null;
			}
		}

		void IGraphItem.AttachParent( IGraphItem parent )
		{
			throw new InvalidOperationException( "Main chart object can't be attached to parent." );
		}

		bool IGraphItem.IsDirty
		{
			get
			{
				return IsDirty;
			}
			set
			{
				// While suspendDirty is set, only clearing the flag has any effect; requests to
				// mark dirty are dropped without being stored.
				if( value && suspendDirty )
					return;
				if( value )
				{
					// Every true assignment that passes this test invalidates, even if the holder
					// is already dirty. With refreshAxes true and InvalidateOnChange false, the
					// graph is still invalidated and is also told to set itself dirty.
					if( InvalidateOnChange || refreshAxes )
					{
						graph.Invalidate();
						if( refreshAxes )
							graph.RaiseSetDirty( true );
					}
				}
				IsDirty = value;
			}
		}

		private SharpGraphPropertyHolder()
		{
		}

		public SharpGraphPropertyHolder( SharpGraph control )
		{
			graph = control;
		}

		#endregion Constructors

		#region Properties (11)

		void SetItem( object newValue )
		{
			// Values that are not graph items, null included, mark the holder dirty directly.
			if( newValue != null && newValue is IGraphItem )
				((IGraphItem)newValue).AttachParent( this );
			else
				((IGraphItem)this).IsDirty = true;
		}

		public BackdropItem Backdrop
		{
			get
			{
				return _backdrop;
			}
			set
			{
				BackdropItem backdrop = value;
				// A null assignment installs a fresh default backdrop, so the getter never returns
				// null after a set.
				if( backdrop == null )
					backdrop = new BackdropItem();

				_backdrop = backdrop;
				SetItem( backdrop );
			}
		}

		public Border ChartBorder
		{
			get
			{
				return _border;
			}
			set
			{
				Border border = value;
				if( border == null )
					border = new Border();

				_border = border;
				SetItem( border );
			}
		}

		public GridLayout Layout
		{
			get
			{
				return _gridLayout;
			}
			set
			{
				_gridLayout = value;
				if( _gridLayout == null )
					_gridLayout = new GridLayout();

				SetItem( value );
			}
		}

		public SeriesCollection Series
		{
			get
			{
				return _series;
			}
			set
			{
				// Collections reject null instead of substituting an empty one.
				if( value == null )
					throw new ArgumentNullException( "Series" );

				_series = value;
				SetItem( value );
			}
		}

		public ChartAreasCollection ChartAreas
		{
			get
			{
				return _chartAreas;
			}
			set
			{
				if( value == null )
					throw new ArgumentNullException( "ChartAreas" );

				_chartAreas = value;
				SetItem( value );
			}
		}

		public LegendsCollection Legends
		{
			get
			{
				return _legends;
			}
			set
			{
				if( value == null )
					throw new ArgumentNullException( "Legends" );

				_legends = value;
				SetItem( value );
			}
		}

		public TitlesCollection Titles
		{
			get
			{
				return _titles;
			}
			set
			{
				if( value == null )
					throw new ArgumentNullException( "Titles" );

				_titles = value;
				SetItem( value );
			}
		}


		public bool InvalidateOnChange
		{
			get
			{
				return _invalidateOnChange;
			}
			set
			{
				// Only a real change reaches SetItem, so assigning the same value again triggers
				// no invalidation.
				if( _invalidateOnChange != value )
				{
					_invalidateOnChange = value;
					SetItem( value );
				}
			}
		}


		public UIOptions Options
		{
			get
			{
				return _uiOptions;
			}
			set
			{
				if( _uiOptions != value )
				{
					_uiOptions = value;
					SetItem( value );
				}
			}
		}
		public DeviceModes DeviceMode
		{
			get
			{
				return _deviceModes;
			}
			set
			{
				if( _deviceModes != value )
				{
					_deviceModes = value;
					SetItem( value );
				}
			}
		}

		public ColorPalette Palette
		{
			get
			{
				return _palette;
			}
			set
			{
				if( _palette != value )
				{
					_palette = value;
					// Each series is notified before the holder is marked dirty. Series must
					// already be assigned because it is enumerated here.
					foreach( Series ser in Series )
						ser.NotifyOfPaletteChange();
					SetItem( value );
				}
			}
		}


		#endregion Properties

	}
}
