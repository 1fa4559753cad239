/*
 * Represents a chart title: text, backdrop, border, font, alignment, dock side and an optional
 * chart area to dock against. Setters replace null sub-objects with fresh defaults and notify on
 * change. While the title sits in a TitlesCollection, the Name setter rejects blank or duplicate
 * names and restores the old name on failure. Custom serialization writes the main settings under
 * fixed keys, which the private constructor reads back. ToCoreObject turns the settings into a
 * cached ChartCore.TextLabel, and the dock side and area are exposed separately through
 * IChartAreaHost.
 */
namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>
	/// Title class represents a title of a chart.
	/// </summary>
	[System.Serializable]
	[System.ComponentModel.Design.Serialization.DesignerSerializer(typeof(DataDynamics.ActiveReports.Chart.InternalC.NodeSerializer), typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))]
	[System.ComponentModel.TypeConverter(typeof(DataDynamics.ActiveReports.Chart.InternalC.TitleTypeConverter))]
	public sealed class Title : MouseEnabledComponent, System.Runtime.Serialization.ISerializable, IChartAreaHost
	{
		private string _text;
		private DataDynamics.ActiveReports.Chart.Graphics.Backdrop _backdrop;
		private bool _visible;
		private Border _border;
		private FontInfo _font;
		private DataDynamics.ActiveReports.Chart.Alignment _textAlignment;
		private DataDynamics.ActiveReports.Chart.DockType _dockAlignment;

		#region ISerializable Members

		/// <summary>
		/// Keys written here must match those read by the serialization constructor; TextAlignment
		/// and Dock differ from the property names. DockArea and CustomBorderDrawer are not
		/// written, so a deserialized title has neither.
		/// </summary>
		public void GetObjectData( System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context )
		{
			info.AddValue ( "Text", _text );
			info.AddValue ( "Backdrop", _backdrop );
			info.AddValue ( "Visible", _visible );
			info.AddValue ( "Border", _border );
			info.AddValue ( "Font", _font );
			info.AddValue ( "TextAlignment", _textAlignment );
			info.AddValue ( "Dock", _dockAlignment );
		}

		/// <summary>
		/// Explicit interface entry that forwards to the public method, so both paths write the
		/// same data.
		/// </summary>
		void System.Runtime.Serialization.ISerializable.GetObjectData ( System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context)
		{
			GetObjectData ( info, context );
		}
		#endregion

		/// <summary>
		/// Backdrop, border and font are cloned and assigned through their setters, so the clone
		/// owns its own copies. The border drawer and cached core title are cleared so the clone
		/// builds its own label.
		/// </summary>
		public override object Clone()
		{
			Title clone		 = (Title)base.Clone ();
			clone.Backdrop = (DataDynamics.ActiveReports.Chart.Graphics.Backdrop) _backdrop.Clone ();
			clone.Border   = (Border) _border.Clone ();
			clone.Font     = (FontInfo) _font.Clone ();
			clone.CustomBorderDrawer = null;
			clone.coreTitle = null;
			clone.m_ToCoreGeneration = 0;
			
			return clone;
		}

		/// <summary>
		/// Prefers a non-empty Name. Otherwise it returns the text in double quotes, so a title
		/// with text Sales shows as "Sales" and null text shows as two quote marks.
		/// </summary>
		public override string ToString()
		{
			if (this.Name != null && this.Name != string.Empty)
				return this.Name;

			return string.Format("\"{1}\"", this.GetType().Name, this.Text);
		}

		/// <summary>
		/// Runtime-only fields are reset first, then values go through the setters. As a result,
		/// null sub-objects become defaults and an undefined alignment throws
		/// InvalidEnumArgumentException.
		/// </summary>
		private Title(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			_dockArea = null;
			_customBorderDrawer = null;
			dockAreaSet = false;
			coreTitle = null;
			m_ToCoreGeneration = 0;
			
			this.Text				= (string)info.GetValue ( "Text",			typeof ( string ) );
			this.Backdrop			= (DataDynamics.ActiveReports.Chart.Graphics.Backdrop)
										info.GetValue ( "Backdrop",		typeof ( DataDynamics.ActiveReports.Chart.Graphics.Backdrop ) );
			this.Visible			= (bool)info.GetValue ( "Visible",		typeof ( bool ) );
			this.Border				= (Border)info.GetValue ( "Border",		typeof ( Border ) );
			this.Font				= (FontInfo)info.GetValue ( "Font",		typeof ( FontInfo ) );
			this.Alignment		= (DataDynamics.ActiveReports.Chart.Alignment)
										info.GetValue ( "TextAlignment",	typeof ( DataDynamics.ActiveReports.Chart.Alignment ) );
			this.Docking			= (DataDynamics.ActiveReports.Chart.DockType)
										info.GetValue ( "Dock",	typeof ( DataDynamics.ActiveReports.Chart.DockType ) );
		}

		/// <summary>
		/// Runtime-only state: the dock area, the border drawer, and the flag recording that the
		/// DockArea setter has been called. None of these is serialized.
		/// </summary>
		private ChartArea _dockArea = null;
		private ICustomBorderDrawer _customBorderDrawer = null;
		internal bool dockAreaSet = false;

		/// <summary>
		/// Cached label returned by ToCoreObject. Clone and the serialization constructor clear it,
		/// so copies build their own.
		/// </summary>
		internal global::ChartCore.TextLabel coreTitle = null;

		// Store generation count to detect if cached coreTitle object is valid (uptodate)
		private int m_ToCoreGeneration = 0;

		/// <summary>
		/// Constructs a default instance of Title.
		/// </summary>
		public Title()
		{
			// Text stays null. The other defaults match the DefaultValue attributes: visible,
			// TopLeft alignment and docked at the top.
			this.Backdrop = new DataDynamics.ActiveReports.Chart.Graphics.Backdrop();
			this.Visible = true;
			this.Border = new Border();
			this.Font = new FontInfo();
			this.Alignment = DataDynamics.ActiveReports.Chart.Alignment.TopLeft;
			this.Docking = DataDynamics.ActiveReports.Chart.DockType.Top;
		}

		#region properties	
		/// <summary>
		/// Text is the "text" of the title. Not visible if set to <c>null</c>.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				// Unlike the other setters, this one has no equality check, so assigning the same
				// text still notifies.
				_text = value;
				NotifyOnAnyPropertyChange(value);
			}
		}

		/// <summary>
		/// The backdrop for the title.
		/// </summary>
		[
		System.ComponentModel.DefaultValue( typeof(DataDynamics.ActiveReports.Chart.Graphics.Backdrop), "(Default)" ),
		System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
		]
		public DataDynamics.ActiveReports.Chart.Graphics.Backdrop Backdrop
		{
			get
			{
				return _backdrop;
			}
			set
			{
				DataDynamics.ActiveReports.Chart.Graphics.Backdrop backdrop = value;
				if (backdrop == null)
					backdrop = new DataDynamics.ActiveReports.Chart.Graphics.Backdrop();

				if (!object.ReferenceEquals(_backdrop, backdrop))
				{					
					_backdrop = backdrop;
					NotifyOnAnyPropertyChange(backdrop);
				}
			}
		}

		/// <summary>
		/// If Visible is false, the title is not displayed on the graph.
		/// </summary>
		[
		System.ComponentModel.DefaultValue ( true ),
		System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
		]
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				if (_visible != value)
				{
					_visible=value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that determines the area against which the window will dock. 
		/// </summary>
		/// <see cref="DataDynamics.ActiveReports.Chart.ChartArea"/>
		[
		System.ComponentModel.DefaultValue ( typeof(DataDynamics.ActiveReports.Chart.DockType), "Top" ),
		System.ComponentModel.RefreshProperties ( System.ComponentModel.RefreshProperties.All )
		]
		public DataDynamics.ActiveReports.Chart.DockType Docking
		{
			get
			{
				return _dockAlignment;
			}
			set
			{
				if (_dockAlignment!=value)
				{
					_dockAlignment=value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that determines the <see cref="DataDynamics.ActiveReports.Chart.ChartArea"/> against which the window will dock. 
		/// </summary>
		/// <see cref="DataDynamics.ActiveReports.Chart.DockType"/>
		[
		System.ComponentModel.RefreshProperties ( System.ComponentModel.RefreshProperties.All )
		]
		public ChartArea DockArea
		{
			get
			{
				return _dockArea;
			}
			set
			{
				// The flag is set before the comparison, so assigning the current value, including
				// null, still marks the dock area as set. Null is kept as is rather than replaced.
				dockAreaSet = true;
				if (_dockArea != value)
				{
					_dockArea = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		/// <summary>
		/// The border that is drawn around the title, if any.
		/// </summary>
		[
		System.ComponentModel.DefaultValue( typeof(Border), "(Default)" ),
		System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
		]
		public Border Border
		{
			get
			{
				return _border;
			}
			set
			{
				Border border = value;
				if (border == null)
					border = new Border();

				if (!object.ReferenceEquals(_border, border))
				{					
					_border = border;
					NotifyOnAnyPropertyChange(border);
				}
			}
		}

		/// <summary>
		/// The font of the title.
		/// </summary>
		[
		System.ComponentModel.DefaultValue( typeof(FontInfo), "(Default)" ),
		System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
		]
		public FontInfo Font
		{
			get
			{
				return _font;
			}
			set
			{
				FontInfo font = value;
				if (font == null)
					font = new FontInfo();

				if (!object.ReferenceEquals(_font, font))
				{					
					_font = font;
					NotifyOnAnyPropertyChange(font);
				}				
			}
		}

		/// <summary>
		/// Sets the alignment of the title to the chart.
		/// </summary>
		[
		System.ComponentModel.DefaultValue( typeof(DataDynamics.ActiveReports.Chart.Alignment), "TopLeft" ),
		System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
		]
		public DataDynamics.ActiveReports.Chart.Alignment Alignment
		{
			get
			{
				return _textAlignment;
			}
			set
			{
				// Values outside the enum, such as an arbitrary cast integer, throw before any
				// state changes.
				if (!System.Enum.IsDefined(typeof(DataDynamics.ActiveReports.Chart.Alignment), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException("Alignment", (int)value, typeof(DataDynamics.ActiveReports.Chart.Alignment));
				}

				if (_textAlignment != value)
				{
					_textAlignment = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		/// <summary>
		/// The name of the object is used by the chart to uniquely identify it.
		/// </summary>
		[System.ComponentModel.DefaultValue ( null ),]
		public override string Name
		{
			get
			{
				return base.Name;
			}
			// The new name is applied before validation so that ValidateUniqueNames sees it. A
			// blank name is rejected only when a parent is a TitlesCollection, so a title without
			// one accepts null. Any ArgumentException restores the old name and is rethrown
			// without notifying. A successful set notifies even when the name is unchanged.
			set
			{
				string oldValue = base.Name;
				try
				{					
					base.Name = value;

					foreach (IGraphItem obj in this.Parents)
					{
						TitlesCollection titlesCollection = obj as TitlesCollection;
						if (titlesCollection != null)
						{
							if (base.Name == null || base.Name.Trim().Length == 0)
							{
								throw new System.ArgumentException(DataDynamics.ActiveReports.Chart.Globalization.ResourceLoader.GetFormattedString("Exception_Argument_NotNullString", new object[] { "Name" }), "Name");
							}

							titlesCollection.ValidateUniqueNames();
						}
					}
				}
				catch (System.ArgumentException)
				{
					base.Name = oldValue;
					throw;					
				}

				NotifyOnAnyPropertyChange(value);
			}
		}

		/// <summary>
		/// Sets the drawer that is used to draw the border.
		/// </summary>
		/// <seealso cref="BorderType"/>
		[
		System.ComponentModel.Browsable(false),
		System.ComponentModel.DefaultValue( null ),
		]
		public ICustomBorderDrawer CustomBorderDrawer
		{
			get
			{
				return _customBorderDrawer;
			}

			// Sets IsDirty before storing the drawer instead of calling NotifyOnAnyPropertyChange,
			// and does so even when the value is unchanged.
			set
			{
				((IGraphItem)this).IsDirty = true;

				_customBorderDrawer = value;
			}
		}

		#endregion

		/// <summary>
		/// Rebuilds when the title is dirty, nothing is cached, or a non-zero generation differs
		/// from the stored one; a generation of 0 reuses any cached label. The anti-alias mode is
		/// applied on every call, including when the cached label is returned.
		/// </summary>
		internal override global::ChartCore.ObjectBase ToCoreObject(int generation)
		{
			if (((IGraphItem)this).IsDirty || 
				coreTitle == null ||
				( generation != 0 && generation != m_ToCoreGeneration ) 
				)
			{
				coreTitle = new global::ChartCore.TextLabel();
				PopulateCoreTitle(coreTitle, generation);

				((IGraphItem)this).IsDirty = false;
				m_ToCoreGeneration = generation;
			}
			ApplyAntiAliasMode(coreTitle);
			return coreTitle;
		}

		/// <summary>
		/// Copies backdrop, border and font through their own core conversions using the same
		/// generation, then copies text, visibility and alignment. Alignment is cast straight to
		/// ItemPlacement, so the two enums must agree by value. The mouse handler and custom border
		/// style are set only when needed. Docking is not copied; it is read through
		/// IChartAreaHost.
		/// </summary>
		internal void PopulateCoreTitle( global::ChartCore.TextLabel coreTitle, int generation )
		{
			coreTitle.Backdrop = (global::ChartCore.BackdropElement)this.Backdrop.GetCoreObject( generation );
			coreTitle.Border = Border.ToCoreObject(generation);
			coreTitle.TextStyle = Font.GetCoreObject( generation );
			coreTitle.Text = Text;
			coreTitle.Visible = Visible;
			coreTitle.Alignment = (global::ChartCore.ItemPlacement) Alignment;
			if( ((IMouseEnabled)this).NeedMouseHandling() )
			{
				coreTitle.MouseHandler = this;
			}
			if(CustomBorderDrawer != null)
			{
				coreTitle.Style = new CustomBorderDrawerAdapter(CustomBorderDrawer);
			}
		}

		/// <summary>
		/// Both IChartAreaHost members return the backing fields directly, giving the dock side and
		/// the optional area.
		/// </summary>
		DockType IChartAreaHost.DockType
		{
			get
			{
				return this._dockAlignment;
			}
		}

		ChartArea IChartAreaHost.Area
		{
			get
			{
				return this._dockArea;
			}
		}
	}
}
