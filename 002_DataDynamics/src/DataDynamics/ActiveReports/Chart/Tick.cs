/*
 * Holds the settings for axis tick marks: mark line, grid line, step, mark length in points, and
 * visibility. It turns them into a cached ChartCore.AxisTick. Setters validate input, replace null
 * lines with fresh ones, and call NotifyOnAnyPropertyChange only on a real change. ToCoreTick
 * reuses its last AxisTick until the tick is dirty or a different non-zero generation is
 * requested. The nested Converter maps strings to styles through StyleManager and builds
 * InstanceDescriptors through ObjectCloner for designer serialization.
 */
namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>
	/// Draws ticks for a line in a stipplish way.
	/// </summary>
	[System.ComponentModel.Editor(typeof(DataDynamics.ActiveReports.Chart.Styling.StyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[System.ComponentModel.TypeConverter(typeof(Tick.Converter))]
	public sealed class Tick : Item
	{
		/// <summary>
		/// Property-grid converter. A string converts to the Tick that StyleManager finds under
		/// that name for the Tick type, and a Tick converts back to its style name or to an
		/// InstanceDescriptor.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public sealed class Converter : TxExpandableObjectConverter
		{
			/// <summary>
			/// Overrides <see cref="System.ComponentModel.TypeConverter.CanConvertFrom"/>
			/// </summary>
			public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
			{
				if (sourceType == typeof(string))
				{
					return true;
				}
				return base.CanConvertFrom(context, sourceType);
			}

			/// <summary>
			/// Overrides <see cref="System.ComponentModel.TypeConverter.ConvertFrom"/>
			/// </summary>
			public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
			{
				if (value is string)
				{
					return DataDynamics.ActiveReports.Chart.Styling.StyleManager.GetValue( typeof(Tick), (string)value );
				}
				return base.ConvertFrom(context, culture, value);
			}

			/// <summary>
			/// Overrides <see cref="System.ComponentModel.TypeConverter.CanConvertTo"/>
			/// </summary>
			public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
			{
				if( destinationType == typeof( System.ComponentModel.Design.Serialization.InstanceDescriptor ) )
				{
					return true;
				}

				return base.CanConvertTo(context, destinationType);
			}

			/// <summary>
			/// Overrides <see cref="System.ComponentModel.TypeConverter.ConvertTo"/>
			/// </summary>
			public override object ConvertTo( System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType )
			{
				// A null destinationType throws before any other check. When ObjectCloner returns
				// no descriptor, the call falls through to the base converter.
				if ( destinationType == null ) 
				{
					throw new System.ArgumentNullException( "destinationType" );
				}

				if ( destinationType == typeof( System.String ) &&
					value is Tick )
				{
					return DataDynamics.ActiveReports.Chart.Styling.StyleManager.GetName( value );
				}

				if( destinationType == typeof( System.ComponentModel.Design.Serialization.InstanceDescriptor ) &&
					value is Tick )
				{
					System.ComponentModel.Design.Serialization.InstanceDescriptor idesc = ObjectCloner.TryCreateInstanceDescriptor( value );
					if( idesc != null ) return idesc;
				}

				return base.ConvertTo( context, culture, value, destinationType );
			}
		}


		/// <summary>
		/// Length must lie between DEF_LENGTH and MAX_LENGTH inclusive, that is 0 to 20. Both
		/// bounds appear in the out-of-range error message.
		/// </summary>
		private const float DEF_LENGTH = 0;
		private const float MAX_LENGTH = 20;

		private DataDynamics.ActiveReports.Chart.Graphics.Line _line;
		private DataDynamics.ActiveReports.Chart.Graphics.Line _gridLine;
		private double _step;
		private float _length;
		private bool _visible;
		/// <summary>
		/// Cached core tick and the generation it was built for. ToCoreTick compares against these
		/// to decide whether to rebuild.
		/// </summary>
		private global::ChartCore.AxisTick _nativeTick = null;
		private int m_ToCoreGeneration = 0;

		/// <summary>
		/// Lines are cloned and assigned through the setters, so the clone never shares them with
		/// this tick. The cache is reset so the clone builds its own AxisTick.
		/// </summary>
		public override object Clone()
		{
			Tick tick = (Tick)base.Clone();
			tick.Line = (DataDynamics.ActiveReports.Chart.Graphics.Line)_line.Clone();
			tick.GridLine = (DataDynamics.ActiveReports.Chart.Graphics.Line)_gridLine.Clone();
			tick._nativeTick = null;
			tick.m_ToCoreGeneration = 0;
			return tick;
		}

		/// <summary>
		/// The defaults of step 1, length 5 and visible match the DefaultValue attributes of Step,
		/// Length and Visible.
		/// </summary>
		public Tick() : this(new DataDynamics.ActiveReports.Chart.Graphics.Line(),
			new DataDynamics.ActiveReports.Chart.Graphics.Line(), 1, 5, true)
		{
		}

		/// <summary>
		/// Uses length 3 with a fresh mark line and grid line, and stays visible.
		/// </summary>
		public Tick(double step) : this(new DataDynamics.ActiveReports.Chart.Graphics.Line(), step, 3)
		{}

		public Tick(DataDynamics.ActiveReports.Chart.Graphics.Line line, double step, float length) : this(line, new DataDynamics.ActiveReports.Chart.Graphics.Line(), step, length, true)
		{}

		/// <summary>
		/// Assigns through the setters, so null lines become new ones, a negative step throws, and
		/// a length outside 0 to 20 throws. Visible goes straight to its field.
		/// </summary>
		public Tick(DataDynamics.ActiveReports.Chart.Graphics.Line line, DataDynamics.ActiveReports.Chart.Graphics.Line gridLine, double step, float length, bool visible)
		{
			this.Line = line;
			this.GridLine = gridLine;
			this.Step = step;
			this.Length = length;
			this._visible = visible;
		}

		/// <summary>
		/// The line for the marking.
		/// </summary>
		[
		System.ComponentModel.DefaultValue( typeof(DataDynamics.ActiveReports.Chart.Graphics.Line), "(Default)" ),
		System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
		]
		public DataDynamics.ActiveReports.Chart.Graphics.Line Line
		{
			get
			{
				return _line;
			}
			// Null becomes a new default Line. The change test is by reference, so assigning a
			// different but equal Line still notifies.
			set
			{
				DataDynamics.ActiveReports.Chart.Graphics.Line line = value;
				if (line == null)
					line = new DataDynamics.ActiveReports.Chart.Graphics.Line();

				if (!object.ReferenceEquals(_line, line))
				{					
					_line = line;
					NotifyOnAnyPropertyChange(line);
				}
			}
		}

		[
		System.ComponentModel.DefaultValue( typeof(DataDynamics.ActiveReports.Chart.Graphics.Line), "(Default)" ),
		System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
		]
		public DataDynamics.ActiveReports.Chart.Graphics.Line GridLine
		{
			get
			{
				return _gridLine;
			}
			set
			{
				DataDynamics.ActiveReports.Chart.Graphics.Line gridLine = value;
				if (gridLine == null)
					gridLine = new DataDynamics.ActiveReports.Chart.Graphics.Line();

				if (!object.ReferenceEquals(_gridLine, gridLine))
				{					
					_gridLine = gridLine;
					NotifyOnAnyPropertyChange(gridLine);
				}
			}
		}

		/// <summary>
		/// The step (in "units") between the markings on it.
		/// "Units" refers to the units of the axis for axes, and the values of the associated 
		/// option for the Value ticks of the coordinate system
		/// </summary>
		[
		System.ComponentModel.RefreshProperties ( System.ComponentModel.RefreshProperties.All ),
		System.ComponentModel.TypeConverter( typeof(System.ComponentModel.DoubleConverter) ),
		System.ComponentModel.DefaultValue ( 1.0 ),
		]
		public double Step
		{
			get
			{
				return _step;
			}
			// Zero is accepted. Only negative values throw, and they do so before any state
			// changes.
			set
			{
				if (value < 0)
					throw new System.ArgumentException( DataDynamics.ActiveReports.Chart.Globalization.ResourceLoader.GetFormattedString("Exception_Argument_InvalidValueNegative", new object[] { value, "Step" }), "Step" );

				if (_step!=value)
				{
					_step=value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		/// <summary>
		/// The length of the markings, in pt.
		/// </summary>
		[
		System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All ),
		System.ComponentModel.DefaultValue ( 5.0f ),
		]
		public float Length
		{
			get
			{
				return _length;
			}

			set
			{
				// Both bounds are inclusive: 0 and 20 are accepted, while 20.5 or -1 throws
				// ArgumentException with the range in the message.
				if (value < 0 || value > MAX_LENGTH)
					throw new System.ArgumentException( DataDynamics.ActiveReports.Chart.Globalization.ResourceLoader.GetFormattedString("Exception_Argument_InvalidRange", new object[] { value, "Length", DEF_LENGTH, MAX_LENGTH }), "Length" );

				if (_length!=value)
				{
					_length=value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		/// <summary>
		/// Determines whether individual markings will be drawn on their own.
		/// </summary>
		[
		System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All ),
		System.ComponentModel.DefaultValue ( true ),
		]
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				if (_visible!=value)
				{
					_visible=value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		/// <summary>
		/// Rebuilds when the tick is dirty, nothing is cached, or a non-zero generation differs
		/// from the stored one. With a tick built for generation 3, calling with 3 or 0 reuses it,
		/// while 4 builds a new AxisTick and stores 4. Clearing IsDirty after the build stops the
		/// next call from rebuilding without a change.
		/// </summary>
		internal global::ChartCore.AxisTick ToCoreTick( int generation )
		{
			if( ((IGraphItem)this).IsDirty || _nativeTick == null ||
				( generation != 0 && generation != m_ToCoreGeneration ) )
			{
				_nativeTick = new global::ChartCore.AxisTick ();
				_nativeTick.GridLine = GridLine;
				_nativeTick.MarkLine = Line;
				_nativeTick.Step = Step;
				_nativeTick.MarkLength = Length;
				_nativeTick.Visible = Visible;

				((IGraphItem)this).IsDirty = false;
				m_ToCoreGeneration = generation;
			}

			return _nativeTick;
		}

		#region global

		/// <summary>
		/// Overrided <see cref="Object.Equals"/>.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Compares all five settings one by one; objects that are not a Tick fall back to the
			// base comparison.
			if (obj is Tick)
			{
				Tick tick = (Tick)obj;					
				if (this.Line.Equals(tick.Line) &&
					this.GridLine.Equals(tick.GridLine) &&
					this.Step.Equals(tick.Step) &&
					this.Length.Equals(tick.Length) &&
					this.Visible.Equals(tick.Visible)
					)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			return base.Equals(obj);
		}

		/// <summary>
		/// Overrided <see cref="Object.GetHashCode"/>
		/// </summary>
		public override int GetHashCode()
		{
			// XOR of the same five values that Equals compares, so equal ticks hash alike.
			return this.Line.GetHashCode() ^
				this.GridLine.GetHashCode() ^
				this.Step.GetHashCode() ^
				this.Length.GetHashCode() ^
				this.Visible.GetHashCode();
		}

		#endregion
	}
}
