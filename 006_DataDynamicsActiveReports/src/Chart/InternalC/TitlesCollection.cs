/*
 * Exposes a chart control's title list through the non-generic IList interface so a designer
 * collection editor can edit it, forwarding every read and write to the chart's own Titles
 * collection. Add, Insert, Remove, RemoveAt and Clear are wrapped in OnComponentChanging and
 * OnComponentChanged calls when the chart is sited and its site supplies a component change
 * service. Clear first stores clones of the chart's series, legends and titles. The object-based
 * Add and both AddRange overloads later pass those stored arrays to Utils.UpdateDesignerItems.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace DataDynamics.ActiveReports.Chart.InternalC
{
	/// <summary>
	/// Represents a collection of Title.
	/// </summary>
	[
	Editor( typeof(DataDynamics.ActiveReports.Chart.ComponentlessCollectionEditor),
	typeof(UITypeEditor) ),
	TypeConverter( typeof(DataDynamics.ActiveReports.Chart.InternalC.StdCollectionTypeConverter) ),
	]
	public class TitlesCollection : IList, ICollection, IEnumerable
	{
		/// <summary>
		/// The chart is used for all forwarding and is also handed to the Utils helper that runs
		/// after adds.
		/// </summary>
		internal TitlesCollection( DataDynamics.ActiveReports.ChartControl chart )
		{
			_mpChart = chart;
			_mpUtils = new Utils(_mpChart);
		}

		#region Designer Support
		private IComponentChangeService	_mmpComponentChangeService = null;
		private PropertyDescriptor	_mpPropDescriptor;
		/// <summary>
		/// Resolved lazily from the chart's site. While the chart is unsited or the site offers no
		/// service, the lookup is repeated on each access and null is returned, so callers must
		/// check for null. The descriptor of the chart's Titles property is captured here too, so
		/// every mutating method reads this property before it sends notifications.
		/// </summary>
		internal IComponentChangeService ComponentChangeService
		{
			
			get
			{
				if( _mmpComponentChangeService == null )
				{
					// Looked up by name through TypeDescriptor. It is the member passed to
					// OnComponentChanging and OnComponentChanged, which tells the designer which
					// property changed.
					_mpPropDescriptor = TypeDescriptor.GetProperties( _mpChart )[ "Titles" ];

					IComponent component = _mpChart as IComponent;
				
					if( component != null && component.Site != null )
						_mmpComponentChangeService =
                            component.Site.GetService(typeof(IComponentChangeService))
							as IComponentChangeService;
				}

				return _mmpComponentChangeService;
			}
		}
	
		#endregion

		/// <summary>
		/// Gets the Title in a collection at the specified titleName.
		/// </summary>
		public Title this[ string titleName ]
		{
			get
			{
				// The lookup by name is done entirely by the chart's Titles collection.
				return _mpChart.Titles[ titleName ];
			}
		}


		/// <summary>
		/// Unlike the object overload, this one does not call UpdateDesignerItems. It returns the
		/// index reported by the chart's collection.
		/// </summary>
		public int Add( Title value )
		{
			IComponentChangeService changeService = ComponentChangeService;
			if( changeService != null )
				// Notify the component change service that this component is changing
				changeService.OnComponentChanging( _mpChart, _mpPropDescriptor );

			int iRet = _mpChart.Titles.Add( value );

			if( changeService != null )
				// Notify the component change service that the change is complete
				changeService.OnComponentChanged( _mpChart, _mpPropDescriptor, null, null );

			return iRet;
		}


		/// <summary>
		/// Each title goes through Add(Title), so each one raises its own changing/changed pair,
		/// and the designer item update runs once at the end. A null or empty array does nothing,
		/// not even the update.
		/// </summary>
		public void AddRange( Title[] value )
		{
			if (value != null && value.Length > 0)
			{
				foreach (Title title in value)
				{
					this.Add(title);
				}
				// The arrays are the ones stored by the most recent Clear, and they are null if
				// Clear has not run on this instance.
				_mpUtils.UpdateDesignerItems(_mpChart, _mmpOldSeriesCollection, _mmpOldLegendCollection, _mmpOldTitleCollection);
			}
		}

		#region ICollection Members

		/// <summary>
		/// Reports no synchronization support, and SyncRoot correspondingly returns null.
		/// </summary>
		[Browsable(false)]
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		public int Count
		{
			get
			{
				return _mpChart.Titles.Count;
			}
		}

		public void CopyTo(Array array, int index)
		{
			// A target that is not a Title[] becomes null through the as cast before it is passed
			// on.
			_mpChart.Titles.CopyTo( array as Title[], index );
		}

		[Browsable(false)]
		public object SyncRoot
		{
			get
			{
				return null;
			}
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return _mpChart.Titles.GetEnumerator();
		}

		#endregion

		#region IList Members

		[Browsable(false)]
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public object this[int index]
		{
			get
			{
				return _mpChart.Titles[ index ];
			}
			set
			{
				// Setting by index sends no change notifications, and a value that is not a Title
				// reaches the chart's collection as null.
				_mpChart.Titles[ index ] = value as Title;
			}
		}

		public void RemoveAt( int index )
		{
			IComponentChangeService changeService = ComponentChangeService;
			if( changeService != null )
				// Notify the component change service that this component is changing
				changeService.OnComponentChanging( _mpChart, _mpPropDescriptor );

			_mpChart.Titles.RemoveAt( index );

			if( changeService != null )
				// Notify the component change service that the change is complete
				changeService.OnComponentChanged( _mpChart, _mpPropDescriptor, null, null );
		}


		public void Insert( int index, object value )
		{
			IComponentChangeService changeService = ComponentChangeService;
			if( changeService != null )
				// Notify the component change service that this component is changing
				changeService.OnComponentChanging( _mpChart, _mpPropDescriptor );

			_mpChart.Titles.Insert( index, value as Title );

			if( changeService != null )
				// Notify the component change service that the change is complete
				changeService.OnComponentChanged( _mpChart, _mpPropDescriptor, null, null );
		}

		public void Remove( object value )
		{
			IComponentChangeService changeService = ComponentChangeService;
			if( changeService != null )
				// Notify the component change service that this component is changing
				changeService.OnComponentChanging( _mpChart, _mpPropDescriptor );

			_mpChart.Titles.Remove( value as Title );

			if( changeService != null )
				// Notify the component change service that the change is complete
				changeService.OnComponentChanged( _mpChart, _mpPropDescriptor, null, null );
		}


		public bool Contains( object value )
		{
			return _mpChart.Titles.Contains( value as Title );
		}


		public void Clear()
		{
			// Before clearing, every series, legend and title is cast to Item and cloned. A later
			// AddRange or Add(object) can then give UpdateDesignerItems the earlier state. For
			// example, a chart with 2 series, 1 legend and 3 titles yields arrays of lengths 2, 1
			// and 3.
			_mmpOldSeriesCollection = new object[_mpChart.Series.Count];
			for( int i = 0; i < _mpChart.Series.Count; i++)
			{
				_mmpOldSeriesCollection[i] = ((Item)_mpChart.Series[i]).Clone();
			}
			_mmpOldLegendCollection = new object[_mpChart.Legends.Count];
			for( int i = 0; i < _mpChart.Legends.Count; i++)
			{
				_mmpOldLegendCollection[i] = ((Item)_mpChart.Legends[i]).Clone();
			}
			_mmpOldTitleCollection = new object[_mpChart.Titles.Count];
			for( int i = 0; i < _mpChart.Titles.Count; i++)
			{
				_mmpOldTitleCollection[i] = ((Item)_mpChart.Titles[i]).Clone();
			}
			IComponentChangeService changeService = ComponentChangeService;
			if( changeService != null )
				// Notify the component change service that this component is changing
				changeService.OnComponentChanging( _mpChart, _mpPropDescriptor );

			// Titles are cleared only after the clones are taken, because the title array would
			// otherwise be empty.
			_mpChart.Titles.Clear();

			if( changeService != null )
				// Notify the component change service that the change is complete
				changeService.OnComponentChanged( _mpChart, _mpPropDescriptor, null, null );
		}


		public int IndexOf( object value )
		{
			return _mpChart.Titles.IndexOf( value as Title );
		}

		#endregion
		private DataDynamics.ActiveReports.ChartControl _mpChart;

        private Utils _mpUtils;

        #region Implement ImplicitItem Changes
        /// <summary>
        /// These arrays are set by Clear and read by the AddRange overloads and Add(object). They
        /// are replaced on each Clear and are not reset after use.
        /// </summary>
        private object[] _mmpOldSeriesCollection = null;
        private object[] _mmpOldLegendCollection = null;
        private object[] _mmpOldTitleCollection = null;
        /// <summary>
        /// The foreach casts each element to Title. Because the loop variable is typed Title, the
        /// call resolves to Add(Title), so the designer update still runs only once, after all
        /// items are added.
        /// </summary>
        public void AddRange(object[] value)
        {
            if (value != null && value.Length > 0)
            {
                foreach (Title title in value)
                {
                    this.Add(title);
                }
                _mpUtils.UpdateDesignerItems(_mpChart, _mmpOldSeriesCollection, _mmpOldLegendCollection, _mmpOldTitleCollection);
            }
        }
        public int Add(object value)
        {
            IComponentChangeService changeService = ComponentChangeService;
            if (changeService != null)
                // Notify the component change service that this component is changing
                changeService.OnComponentChanging(_mpChart, _mpPropDescriptor);

            int iRet = _mpChart.Titles.Add(value as Title);

            if (changeService != null)
                // Notify the component change service that the change is complete
                changeService.OnComponentChanged(_mpChart, _mpPropDescriptor, null, null);
            // Runs after every single object-based add, following the changed notification.
            _mpUtils.UpdateDesignerItems(_mpChart, _mmpOldSeriesCollection, _mmpOldLegendCollection, _mmpOldTitleCollection);

            return iRet;
        }

        [Browsable(false)]
        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }
        #endregion
    }
}
