using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Xml;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.DataSources;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.Chart;
using DataDynamics.ActiveReports.InternalC;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// ActiveReports Chart Control class
	/// </summary>
	[DefaultProperty("Name")]
	[DefaultSize(3f, 1.75f)]
	public sealed class ChartControl : ARControl, IPersistControl, IControlLayout, IDisposable
	{
		#region Private data members

		internal SharpGraph chartGraph;
		internal DataCursor ChartRunner;
		internal SectionBindingManager ChartResourceHost;

		#region DataSource variables

		string _sql;
		object _objectSaver;		// special object to keep ChartControl's dataSource in Reports Designer
		string _queryVariable;		// old query
		Parameters _params;			// parameter list
		bool _disposing;
		ImageTypes _imageType = ImageTypes.Metafile;
		EventHandler _dataSourceChanged;
		Hashtable _columns;

		#endregion

		#endregion

		#region Protected data members

		#region DataSource variables

		/// <summary>
		/// Query paramers
		/// </summary>
		internal Parameters Parameters
		{
			get
			{
				IDataSourceInfo dataSource = DataSource as IDataSourceInfo;

				string queryVariable;

				if (dataSource != null)
					queryVariable = dataSource.Name;
				else
					queryVariable = _queryVariable;

				// The parameter list is rebuilt only when none exists yet or the data source name
				// has changed. Otherwise values filled by SubstituteParams survive between calls.
				// Without an IDataSourceInfo source, an empty list is created once and kept.
				if (_params == null || queryVariable != _queryVariable)
				{
					_params = new Parameters();

					if (dataSource != null)
					{
						_params.Parse(queryVariable);
						_queryVariable = queryVariable;
					}
				}
				return _params;
			}
		}

		///<summary>
		///Called when binding data
		///</summary>
		///<returns></returns>
		private object ReturnDataSource()
		{
			// This returns an unexecuted command for OleDb and SqlClient sources, throws for XML
			// sources, and otherwise returns the stored object unchanged. Connections are created
			// here but are opened only in LoadXYData.
			if (_objectSaver == null)
			{
				// if no any datasource return from here
				return null;
			}

			// boundValue is resolved to the hosting ActiveReport when the site component is one,
			// because ParamQuery.Build needs the report to expand parameters.
			if (boundValue != null)
			{
				if (boundValue is ActiveReport)
					boundValue = (ActiveReport)boundValue;
				else
				{
					if (ParentSite != null && (ParentSite.Component is ActiveReport))
					{
						boundValue = (ActiveReport)ParentSite.Component;
					}
				}
			}
			else
			{
				if (ParentSite != null && (ParentSite.Component is ActiveReport))
				{
					boundValue = (ActiveReport)ParentSite.Component;
				}
			}

			// if OLEDBDataSource create connection and own data record
			if (_objectSaver is OleDBDataSource)
			{
				OleDBDataSource ods = (OleDBDataSource)_objectSaver;
				// With both the connection string and the SQL empty, no command is built and the
				// OleDBDataSource itself is returned.
				if (ods.ConnectionString.Length != 0 || ods.SQL.Length != 0)
				{
					System.Data.OleDb.OleDbConnection AconChart = new System.Data.OleDb.OleDbConnection();
					AconChart.ConnectionString = ods.ConnectionString;

					System.Data.OleDb.OleDbCommand AcmdChart;

					string sql;

					// if query string has <% %> delimiters - parameters found
					if (ContainsParameters(ods.SQL))
					{
						// When the query contains parameter delimiters, it is expanded before the
						// command is built. _sql then holds the expanded text rather than the
						// template.
						sql = ParamQuery.Build((ActiveReport)boundValue, this.Parameters, ods.SQL, false);

						AcmdChart = new System.Data.OleDb.OleDbCommand(sql, AconChart);

						_sql = sql;
					}
					else
					{
						AcmdChart = new System.Data.OleDb.OleDbCommand(ods.SQL, AconChart);

						_sql = ods.SQL;
					}
					return AcmdChart;
				}
			}
			else if (_objectSaver is SqlDBDataSource)
			{
				SqlDBDataSource ods = (SqlDBDataSource)_objectSaver;
				System.Data.SqlClient.SqlConnection sqlconn = new System.Data.SqlClient.SqlConnection(ods.ConnectionString);

				System.Data.SqlClient.SqlCommand sqlcmd;

				string sql;

				// if query string has <% %> delimiters - parameters found
				if (ContainsParameters(ods.SQL))
				{
					sql = ParamQuery.Build((ActiveReport)boundValue, this.Parameters, ods.SQL, false);

					sqlcmd = new System.Data.SqlClient.SqlCommand(sql, sqlconn);

					_sql = sql;
				}
				else
				{
					sqlcmd = new System.Data.SqlClient.SqlCommand(ods.SQL, sqlconn);

					_sql = ods.SQL;
				}
				return sqlcmd;
			}
			else if (_objectSaver is XMLDataSource)
			{
				// XML sources are stored and persisted, but binding one to the chart always throws
				// here.
				NotImplementedException ex = new NotImplementedException("Chart Control does not support XML data sources");
				throw ex;
			}
			return _objectSaver;
		}

		/// <summary>
		/// Called in design time
		/// </summary>
		private void SetDataSource()
		{
			bool designMode = ParentSite != null ? ParentSite.DesignMode : false;

			// in design mode load data from datasorce and show it
			if (designMode)
			{
				//set the data source

				object _dataSource = null;
				// Design-time loading errors are swallowed, so a broken connection only leaves the
				// chart unbound instead of breaking the designer.
				try
				{
					_dataSource = ReturnDataSource();
				}
				catch(Exception)
				{
				}

				// with nothing delete it
				if (_dataSource == null)
				{
					chartGraph.DataSource = null;
				}
				else if (chartGraph.DataSource != _dataSource)
				{
					chartGraph.DataSource = _dataSource;
				}
			}
			else
			{
				BindSeries();
			}
		}

		/// <summary>
		/// Returns the data source in its persistable form
		/// </summary>
		private object GetPersistedDataSource()
		{
			// A live OleDb or SqlClient command is converted back into the matching data source
			// object so it can be written as XML. This also overwrites _sql with the command text.
			// Other command types and all other objects are returned as they are.
			if (_objectSaver is System.Data.IDbCommand)
			{
				System.Data.IDbCommand cmd = _objectSaver as System.Data.OleDb.OleDbCommand;
				if (cmd != null)
				{
					OleDBDataSource ods = new OleDBDataSource();
					ods.CommandTimeout = cmd.CommandTimeout;
					ods.ConnectionString = cmd.Connection.ConnectionString;
					_sql = cmd.CommandText;
					ods.SQL = _sql;
					return ods;
				}

				cmd = _objectSaver as System.Data.SqlClient.SqlCommand;
				if (cmd != null)
				{
					SqlDBDataSource sds = new SqlDBDataSource();
					sds.CommandTimeout = cmd.CommandTimeout;
					sds.ConnectionString = cmd.Connection.ConnectionString;
					_sql = cmd.CommandText;
					sds.SQL = _sql;
					return sds;
				}
			}
			return _objectSaver;
		}
		#endregion

		#endregion

		#region Public methods

		#region Protected data members

		#region DataSource variables

		/// <summary>
		/// Returns true if query contains parameters <% %>
		/// </summary>
		/// <param name="sql"></param>
		/// <returns></returns>
		static bool ContainsParameters(string sql)
		{
			if (sql == null) return false;
			// Only the opening "<%" delimiter is checked. A closing "%>" is not required here.
			if (sql.IndexOf("<%") != -1) return true;
			return false;
		}

		/// <summary>
		/// Fills the parameter values from the report fields
		/// </summary>
		private bool SubstituteParams()
		{
			if (this.Parameters == null)
				return false;

			int count = this.Parameters.Count;
			if (count <= 0)
				return false;

			// boundValue must already be an ActiveReport, since its Fields supply the values.
			FieldCollection fields = ((ActiveReport)boundValue).Fields;
			if (fields == null)
				return false;
			if (fields.Count == 0)
				return false;

			for (int i = 0; i < count; i++)
			{
				Parameter param = _params[i];

				#region Fields

				int index = fields.FindIndex(param.Key);
				if (index != -1)
				{
					// Parameters with no matching field keep their previous value. A null field
					// value becomes an empty string.
					if (fields[index].Value != null)
						param.Value = fields[index].Value.ToString();
					else
						param.Value = "";
				}

				#endregion

			}
			return true;
		}

		/// <summary>
		/// Substitude Params with data
		/// </summary>
		private void SubstituteQueryParams()
		{
			string sql = null;

			object obj = GetPersistedDataSource();

			if (obj is OleDBDataSource)
				sql = ((OleDBDataSource)obj).SQL;

			if (obj is SqlDBDataSource)
				sql = ((SqlDBDataSource)obj).SQL;

			if (obj is System.Data.IDbCommand)
			{
				System.Data.IDbCommand cmd = obj as System.Data.OleDb.OleDbCommand;
				if (cmd != null)
				{
					if (sql == null) sql = cmd.CommandText;

					if (sql != null)
					{
						sql = ParamQuery.Build((ActiveReport)boundValue,
							this.Parameters, sql, false);
					}

					if (sql != null)
						cmd.CommandText = sql;
				}
				else
				{
					cmd = obj as System.Data.SqlClient.SqlCommand;
					if (cmd != null)
					{
						if (sql == null) sql = cmd.CommandText;

						if (sql != null)
						{
							sql = ParamQuery.Build((ActiveReport)boundValue,
								this.Parameters, sql, false);
						}

						if (sql != null)
							cmd.CommandText = sql;
					}
				}
			}
		}

		internal void RefreshData()
		{
			// The query is rewritten and the series rebound only when at least one parameter could
			// be filled from report fields.
			bool substituted = SubstituteParams();
			if(substituted)
			{
				SubstituteQueryParams();
				BindSeries();
			}
		}
		#endregion

		#region Utility methods

		///<summary>
		///Initialize Chart Control
		///</summary>
		internal void CreateGraph()
		{
			chartGraph = new SharpGraph();
			chartGraph.ParentHost = this;
			chartGraph.Site = ParentSite;
			chartGraph.IsDesignMode = ParentSite != null ? ParentSite.DesignMode : false;
			chartGraph.SetDirtyFired+=new EventHandler(OnGraphDirtyFired);

			// Series changes rebind data only at run time. In the designer, the data is set
			// through SetDataSource.
			if(!chartGraph.IsDesignMode)
			{
				// Removing the handler before adding it keeps it attached only once if this code
				// runs again.
				if(chartGraph.Series != null)
					chartGraph.Series.SeriesCollectionChangedHandler -= new XYValueChangedEventHandler(OnXYValueChangedHandler);

				chartGraph.Series.SeriesCollectionChangedHandler += new XYValueChangedEventHandler(OnXYValueChangedHandler);
			}
		}

		/// <summary>
		/// Marks the control as changed when the chart changes
		/// </summary>
		internal void OnGraphDirtyFired(object sender, EventArgs e)
		{
			RaiseViewChanged();
			MarkDirty(true);

			bool b = (chartGraph.DeviceMode == DeviceModes.BlackAndWhite) ? true : false;
			// Old and new values are the same. The event only tells the property grid to re-read
			// BlackAndWhiteMode, because DeviceMode may have changed inside the graph.
			RaisePropertyChanged("BlackAndWhiteMode",b,b);
		}

		#endregion

		#endregion

		#endregion

		#region IDisposable <->

		///<summary>
		///Dispose
		///</summary>
		public void Dispose()
		{
			Dispose(true);
			// After explicit disposal the finalizer is no longer needed.
			GC.SuppressFinalize(this);
		}

		///<summary>
		///Dispose(bool disposing)
		///</summary>
		protected override void Dispose(bool disposing)
		{
			// Cleanup runs at most once. The flag is set even for the finalizer call, so a later
			// Dispose(true) does nothing. The finalizer path skips the managed members, which may
			// already be finalized.
			if(! _disposing)
			{
				if(disposing)
				{
					#region SharpGraph

					if(chartGraph != null)
					{
						chartGraph.Dispose();
						chartGraph = null;
					}

					#endregion

					#region UIAdapter

					if(ChartRunner != null)
						((IDisposable)(ChartRunner)).Dispose();

					#endregion

					#region CommunicationBridge

					if(ChartResourceHost != null)
					{
						ChartResourceHost.Release();
						ChartResourceHost = null;
					}

					#endregion

					#region Columns member

					if(_columns != null)
					{
						_columns.Clear();
						_columns = null;
					}

					#endregion

				}
				base.Dispose(disposing);
			}

			_disposing = true;
		}

		///<summary>
		///Destructor
		///</summary>
		~ChartControl()
		{
			Dispose(false);
		}


		#endregion

		/// <summary>
		/// Creates a chart control with default parameters.
		/// </summary>
		[Browsable(false)]
		public void CreateDefaultChart()
		{
			if(chartGraph == null)
				CreateGraph();

			// The host is reassigned in case the graph was created or loaded elsewhere.
			chartGraph.ParentHost = this;
			chartGraph.DoCommand(UICommand.Wizard);
		}

		/// <summary>
		/// Design Time uses this method by reflection
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CreateDefaultChart(object parameters)
		{
			if (chartGraph == null)
				CreateGraph();

			chartGraph.ParentHost = this;
			chartGraph.DoCommand(UICommand.Wizard, parameters);
		}

		/// <summary>
		/// Kept for compatibility; does nothing.
		/// </summary>
		[Browsable(false)]
		public void SetupDefaultBarChart()
		{
		}

		/// <summary>
		/// Looks up the first chart area for the given series data.
		/// </summary>
		/// <param name="seriesA">data to chart.</param>
		internal void SetSeriesData(double[] seriesA)
		{
			SetSeriesDataAt(0,0,0,seriesA);
		}

		/// <summary>
		/// Looks up the given chart area for the given series data.
		/// </summary>
		/// <param name="whichChartArea">chart area to chart</param>
		/// <param name="whichLayerIndex">layer index</param>
		/// <param name="whichViewIndex">view index</param>
		/// <param name="seriesA">data to chart.</param>
		internal void SetSeriesDataAt(int whichChartArea, int whichLayerIndex,
			int whichViewIndex, double[] seriesA)
		{
			// An out-of-range area index is ignored rather than thrown.
			if (whichChartArea < 0 || whichChartArea >= ChartAreas.Count)
				return;

			// find the chart area
			DataDynamics.ActiveReports.Chart.ChartArea chartArea = ChartAreas[whichChartArea];

			if (chartArea == null)
				return;
		}

		/// <summary>
		/// Restarts the chart.
		/// </summary>
		public void Restart()
		{
			if(ChartRunner != null) ChartRunner.Close2();
		}

		/// <summary>
		/// Load chart from xml file
		/// </summary>
		/// <param name="filename"></param>
		public void Load(string filename)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, loading fetches no external DTDs or entities.
			doc.XmlResolver = null;
			doc.Load(filename);
			XmlElement root = doc.DocumentElement;
			chartGraph.ReadXml(root);
		}

		/// <summary>
		/// Save chart to xml file
		/// </summary>
		/// <param name="filename"></param>
		public void Save(string filename)
		{
			XmlDocument doc = new XmlDocument();
			// The root element is named "SharpGraph". The graph's own XML goes beneath it.
			XmlElement root = doc.CreateElement("SharpGraph");
			doc.AppendChild(root);
			chartGraph.WriteXml(root);
			doc.Save(filename);
		}

		#region Properties

		/// <summary>
		/// Defines the Image type used for rendering within Active Reports.
		/// </summary>
		/// <remarks>
		/// The default Image type is <see href="DataDynamics.ActiveReports.ChartControl.ImageTypes">Metafile</see>, which allows
		/// rendering the chart control in vector mode (which will get rastorized if the output device needs it). 
		/// </remarks>
		[DefaultValue(typeof(ImageTypes), "Metafile")]
		public ImageTypes ImageType
		{
			get { return _imageType; }
			set
			{
				// The view and dirty flag are touched only when the type actually changes.
				if (_imageType != value)
				{
					_imageType = value;
					RaiseViewChanged();
					MarkDirty(true);
				}
			}
		}

		/// <summary>
		/// Enables or disables the Active Reports 5.0 style black and white mode.  This mode is
		/// provided for backward compatability with older PNG generation code.
		/// </summary>
		/// <remarks>
		/// If black and white mode is enabled, no anti-aliasing is used for a more crisp rendering if
		/// the chart control is rendered to a PNG image instead of a metafile vector-based image.
		/// This property is an alias for <see cref="DeviceMode">DeviceMode</see>, and is redundant.
		/// </remarks>
		[RefreshProperties(RefreshProperties.All), DefaultValue(false), Category("Appearance")]
		public bool BlackAndWhiteMode
		{
			get { return chartGraph.DeviceMode == DeviceModes.BlackAndWhite ? true : false; }
			set
			{
				// This setter always raises the change and marks the control dirty, even when the
				// mode is unchanged.
				if (value == true)
					chartGraph.DeviceMode = DeviceModes.BlackAndWhite;
				else
					chartGraph.DeviceMode = DeviceModes.Normal;
						
				RaiseViewChanged();
				MarkDirty(true);
			}
		}

		#region SharpGraph properties

		/// <summary>
		/// Backcolor property.
		/// </summary>
		[Category("Appearance"), RefreshProperties(RefreshProperties.All)]
		[Description("Chart background color")]
		[Browsable(false)]
		internal Color BackColor
		{
			get { return chartGraph.BackColor; }
			set
			{
				chartGraph.BackColor = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
		}

		/// <summary>
		/// background image property
		/// </summary>
		[Category("Appearance"), DefaultValue(typeof(System.Drawing.Image), "(Default)"), RefreshProperties(RefreshProperties.All)]
		[Description("Chart background image")]
		[Browsable(false)]
		internal System.Drawing.Image BackgroundImage
		{
			get { return chartGraph.BackgroundImage; }
			set
			{
				chartGraph.BackgroundImage = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
		}

		/// <summary>
		/// text font property
		/// </summary>
		[Category("Appearance"), RefreshProperties(RefreshProperties.All)]
		[Description("Chart font")]
		[Browsable(false)]
		internal Font Font
		{
			get { return chartGraph.Font; }
			set
			{
				chartGraph.Font = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
		}

		/// <summary>
		/// text color property
		/// </summary>
		[Category("Appearance"), RefreshProperties(RefreshProperties.All)]
		[Description("Chart foreground color")]
		[Browsable(false)]
		internal Color ForeColor
		{
			get { return chartGraph.ForeColor; }
			set
			{
				chartGraph.ForeColor = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
		}

		/// <summary>
		/// The direction in which text should be displayed and UI elements should be positioned.
		/// </summary>
		[Category("Appearance"), RefreshProperties(RefreshProperties.All)]
		public RightToLeft RightToLeft
		{
			get { return chartGraph.RightToLeft; }
			set
			{
				chartGraph.RightToLeft = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
		}

		/// <summary>
		/// text property
		/// </summary>
		[Category("Appearance"), RefreshProperties(RefreshProperties.All)]
		[Description("Chart text")]
		[Browsable(false)]
		internal string Text
		{
			get { return chartGraph.Text; }
			set
			{
				chartGraph.Text = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
		}

		/// <summary>
		/// Gets or sets the ImeMode property.
		/// </summary>
		[Category("Appearance"), RefreshProperties(RefreshProperties.All)]
		public ImeMode ImeMode
		{
			get { return chartGraph.ImeMode; }
			set
			{
				chartGraph.ImeMode = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
		}
		#endregion

		#region Custom Properties
		/// <summary>
		/// Gets/Sets render backdrop property.
		/// </summary>
		[TypeConverter("DataDynamics.ActiveReports.ChartControl.Backdrop.Converter"),
		Editor(typeof(DataDynamics.ActiveReports.Chart.Styling.StyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Category("Chart"), RefreshProperties(RefreshProperties.All), DefaultValue(typeof(DataDynamics.ActiveReports.Chart.Graphics.Backdrop), "(Default)")]
		public DataDynamics.ActiveReports.Chart.Graphics.Backdrop Backdrop
		{
			get
			{
				return chartGraph.Backdrop;
			}
			// The value is copied into the graph's existing backdrop rather than replacing the
			// reference, so edits to the assigned object later do not affect the chart.
			set
			{
				((DataDynamics.ActiveReports.Chart.Graphics.Backdrop)chartGraph.Backdrop).CopyFrom(value);
				RaiseViewChanged();
				MarkDirty(true);
			}
		}


		/// <summary>
		/// Border for chart.
		/// </summary>
		[Category("Chart"), RefreshProperties(RefreshProperties.All), DefaultValue(typeof(DataDynamics.ActiveReports.Chart.Border), "(Default)")]
		[TypeConverter("DataDynamics.ActiveReports.Chart.Border.Converter, ActiveReports.Chart"),
		Editor(typeof(DataDynamics.ActiveReports.Chart.Styling.StyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public DataDynamics.ActiveReports.Chart.Border ChartBorder
		{
			get
			{
				return chartGraph.Border;
			}
			set
			{
				chartGraph.Border = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
		}

		/// <summary>
		/// GridLayout for a ChartControl.
		/// </summary>
		[Category("Chart"), TypeConverter(typeof(DataDynamics.ActiveReports.Chart.GridLayout.Converter)),
		DefaultValue(typeof(DataDynamics.ActiveReports.Chart.GridLayout), "1; 1"),
		RefreshProperties(RefreshProperties.All)]
		public GridLayout GridLayout
		{
			get { return chartGraph.GridLayout; }
			set
			{
				chartGraph.GridLayout = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
		}

		/// <summary>
		/// Gets Legends.
		/// </summary>
		[Category("Chart"), RefreshProperties(RefreshProperties.All),
		TypeConverter(typeof(LegendsCollection)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LegendsCollection Legends
		{
			// The setter is intentionally empty. The designer serializes the collection's contents
			// and edits the collection in place.
			set { }
			get { return chartGraph.Legends; }
		}

		/// <summary>
		/// Gets ChartAreas.
		/// </summary>
		[Category("Chart"), RefreshProperties(RefreshProperties.All),
		TypeConverter(typeof(DataDynamics.ActiveReports.Chart.ChartAreasCollection)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ChartAreasCollection ChartAreas
		{
			set { }
			get { return chartGraph.ChartAreas; }
		}

		/// <summary>
		/// Gets Series.
		/// </summary>
		[Category("Chart"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(SeriesCollection))]
		public SeriesCollection Series
		{
			set { }
			get { return chartGraph.Series; }
		}

		/// <summary>
		/// Gets Titles.
		/// </summary>
		[Category("Chart"), RefreshProperties(RefreshProperties.All),
		TypeConverter(typeof(TitlesCollection)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TitlesCollection Titles
		{
			set { }
			get { return chartGraph.Titles; }
		}

		/// <summary>
		/// Gets/Sets AutoRedraw property
		/// </summary>
		/// <value></value>
		[Category("Chart"), RefreshProperties(RefreshProperties.All), DefaultValue("false")]
		public bool AutoRefresh
		{
			get { return chartGraph.AutoRefresh; }
			set
			{
				bool oldValue = chartGraph.AutoRefresh;
				if (oldValue != value)
				{
					chartGraph.AutoRefresh = value;
					RaiseViewChanged();
					MarkDirty(true);
				}
			}
		}

		/// <summary>
		/// Gets/Sets the ColorPalette property.
		/// </summary>
		[Category("Chart"),DefaultValue(typeof(ColorPalette), "Default"), RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(ColorPalette))]
		public ColorPalette ColorPalette
		{
			get { return chartGraph.ColorPalette; }
			set
			{
				if (chartGraph.ColorPalette != value)
				{
					chartGraph.ColorPalette = value;
					RaiseViewChanged();
					MarkDirty(true);
				}
			}
		}

		/// <summary>
		/// Gets/Sets the UIOptions property
		/// </summary>
		[Category("Chart"), DefaultValue(typeof(UIOptions), "None"), RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(UIOptions))]
		public UIOptions UIOptions
		{
			get { return chartGraph.UIOptions; }
			set
			{
				if (chartGraph.UIOptions != value)
				{
					chartGraph.UIOptions = value;
					RaiseViewChanged();
					MarkDirty(true);
				}
			}
		}

		/// <summary>
		/// Gets/Sets the Cursor property
		/// </summary>
		[Category("Chart"),DefaultValue(typeof(Cursor), "Default"), RefreshProperties(RefreshProperties.All)]
		[Browsable(false)]
		[Description("The cursor that appears when mouse passes over the control.")]
		[TypeConverter(typeof(Cursor))]
		internal Cursor Cursor
		{
			get { return chartGraph.Cursor; }
			set
			{
				if (chartGraph.Cursor != value)
				{
					chartGraph.Cursor = value;
				}
			}
		}

		/// <summary>
		/// Gets/Sets the DeviceMode property.
		/// </summary>
		[Category("Chart"), DefaultValue(DeviceModes.Normal), RefreshProperties(RefreshProperties.All)]
		[Browsable(false)]
		DeviceModes DeviceMode
		{
			get { return chartGraph.DeviceMode; }
			set
			{
				chartGraph.DeviceMode = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
		}

		/// <summary>
		/// For Persist. Reserved for internal use only
		/// </summary>
		/// <value></value>
		[Browsable(false), Category("Data")]
		public string DataField
		{
			get { return null; }
		}

		/// <summary>
		/// Occurs when the data source of the control changes.
		/// </summary>
		[Browsable(false)]
		public event EventHandler DataSourceChanged
		{
			// Synchronized accessors lock on this instance while the delegate is combined or
			// removed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _dataSourceChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _dataSourceChanged -= value; }
		}

		/// <summary>
		/// Gets or sets a control's data source.
		/// </summary>
		[Category("Chart"), DefaultValue(null)]
		[TypeConverter("DataDynamics.ActiveReports.Chart.SharpGraph.DataSourceConverter")]
		public object DataSource
		{
			get { return _objectSaver; }
			set
			{
				// The value is stored before SetDataSource runs, because ReturnDataSource reads
				// _objectSaver.
				_objectSaver = value;

				if(value != null)
				{
					SetDataSource();
					RaiseViewChanged();
					MarkDirty(true);
					if(_dataSourceChanged != null)
						_dataSourceChanged(this, null);
				}
				else
				{
					// Clearing the source unbinds the graph but neither marks the control dirty
					// nor raises DataSourceChanged.
					chartGraph.DataSource = null;
				}
			}
		}

		#endregion

		#endregion

		#region Public Methodes

		/// <summary>
		/// Performs an action within the chart control.
		/// </summary>
		/// <param name="action">The action to perform.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ExecuteAction(UIAction action)
		{
			// The cast keeps the numeric value, so each UIAction value must equal the UICommand it
			// stands for. This is why the enum values are not consecutive.
			UICommand uicmd = (UICommand)action;
			chartGraph.DoCommand(uicmd);

			//Force control to redraw chart to display either customized or updated chart
			chartGraph.Invalidate();
			//Notify report that the chart has been changed
			RaiseViewChanged();
			MarkDirty(true);
			// The command may have changed DeviceMode, so BlackAndWhiteMode is re-announced with
			// the same old and new value.
			bool b = (chartGraph.DeviceMode == DeviceModes.BlackAndWhite) ? true : false;
			RaisePropertyChanged("BlackAndWhiteMode",b,b);
		}

		/// <summary>
		/// Performs an action within the chart control.
		/// </summary>
		/// <param name="action">The action to perform.</param>
		/// <param name="designer">Visual studio designer.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ExecuteAction(UIAction action, object designer)
		{
			UICommand uicmd = (UICommand)action;
			// The host is set before the command runs so the command acts on this control.
			chartGraph.ParentHost = this;
			chartGraph.DoCommand(uicmd, designer);
			//Force control to redraw chart to display either customized or updated chart
			chartGraph.Invalidate();
			//Notify report that the chart has been changed
			RaiseViewChanged();
			MarkDirty(true);
			bool b = (chartGraph.DeviceMode == DeviceModes.BlackAndWhite) ? true : false;
			RaisePropertyChanged("BlackAndWhiteMode",b,b);
		}

		#region Chart Control Actions

		#region Primary

		/// <summary>
		/// Primary Actions that an be completed with a chart control.
		/// </summary>
		public enum UIAction
		{
			/// <summary>Open a chart xml file</summary>
			OpenXml = 2,
			/// <summary>Save a chart as an xml file</summary>
			SaveXml = 3,
			/// <summary>Display the userinterface for customizing the look of the chart.</summary>
			Customize = 6,
			/// <summary>Display the userinterface wiard for configuring the current chart type and settings.</summary>
			Wizard = 7,
			/// <summary>Clear the chart</summary>
			Clear = 8
		};

		#endregion

		#endregion

		#endregion

		#region IPersistControl <->

		bool IPersistControl.WriteXml(XmlElement controlNode)
		{

			// write type
			ReportFormatHelper.AppendStringAttribute(controlNode, "Type", "AR.ChartControl");

			// write base props
			WriteXmlNode(controlNode);
			ReportFormatHelper.AppendBoundsAttributes(controlNode, controlLocation, controlSize);

			// graph
			chartGraph.WriteXml(controlNode);

			// write datasource
			WriteDataSource(controlNode);

			// write image type
			ReportFormatHelper.AppendIntAttribute(controlNode, "ImageType", (int)_imageType);

			// Writing the layout counts as saving, so the dirty flag is cleared.
			MarkDirty(false);
			return true;
		}

		private void WriteDataSource(XmlElement root)
		{
			// When there is no data source, no DataSources element is written, and ReadXml then
			// leaves DataSource unset.
			if (DataSource == null) return;
			XmlDocument doc = root.OwnerDocument;
			XmlElement datasourceElem = doc.CreateElement("DataSources");
			root.AppendChild(datasourceElem);

			object dataSource = GetPersistedDataSource();
			if (dataSource is OleDBDataSource)
			{
				OleDBDataSource ds = (OleDBDataSource)dataSource;
				ds.SaveToXml(doc, datasourceElem);
			}
			else if (dataSource is XMLDataSource)
			{
				XMLDataSource ds = (XMLDataSource)dataSource;
				ds.WriteLayout(doc, datasourceElem);
			}
			else if (dataSource is SqlDBDataSource)
			{
				SqlDBDataSource ds = (SqlDBDataSource)dataSource;
				ds.SaveToXml(doc, datasourceElem);
			}
		}


		void ReadDataSource(XmlNode node)
		{
			// Only the first child is examined. Unknown element names leave DataSource unchanged.
			// Assigning DataSource triggers SetDataSource, which binds or shows data.
			if(node.ChildNodes.Count == 0) return;
			XmlNode child = node.ChildNodes[0];

			if(child.Name == "OleDbDataSource")
			{
				OleDBDataSource ds = new OleDBDataSource();
				ds.LoadFromXml(child);
				this.DataSource = ds;
			}
			else if (child.Name == "XmlDataSource")
			{
				XMLDataSource ds = new XMLDataSource();
				ds.ReadLayout(child);
				this.DataSource = ds;
			}
			else if (child.Name == "SqlDbDataSource")
			{
				SqlDBDataSource ds = new SqlDBDataSource();
				ds.LoadFromXml(child);
				this.DataSource = ds;
			}
		}

		bool IPersistControl.ReadXml(XmlNode controlNode)
		{
			// The graph must exist before base properties, graph XML and the data source are
			// applied.
			CreateGraph();

			if (!ReadXmlNode(controlNode))
			{
				return false;
			}

			XmlElement el = controlNode as XmlElement;

			chartGraph.ReadXml(el);

			// read the data source the graph is bound to
			XmlNode datasourcesNode = controlNode["DataSources"];

			if(datasourcesNode != null)			// datasource (OleDB, SqlDB or XML) info
				ReadDataSource(datasourcesNode);

			// If the ImageType attribute is missing, the enum value 0 is used.
			int imageType = 0;
			XmlAttributeReader.GetInt32Attr(controlNode, "ImageType", ref imageType);

			_imageType = (ImageTypes)imageType;

			return true;
		}

		#endregion

		#region IQuickPersistControl <->

		/// <summary>
		/// QuickLoad reads these fields in this exact order: base state, graph, inline data source,
		/// image type. Any change here must be mirrored there.
		/// </summary>
		void IControlLayout.QuickSave(BinaryWriter binWriter)
		{
			// write base props
			WriteState(binWriter);

			// chart
			chartGraph.QuickSave(binWriter);

			// data source
			WriteInlineDataSource(binWriter);

			// image type
			binWriter.Write((int)_imageType);
		}

		void IControlLayout.QuickLoad(BinaryReader binReader)
		{
			// The graph is created before any state is read because chartGraph.QuickLoad and the
			// DataSource setter reached from ReadInlineDataSource both use it.
			CreateGraph();

			// read base props
			ReadState(binReader);

			// graph
			chartGraph.QuickLoad(binReader);

			// data source
			ReadInlineDataSource(binReader);

			// image type
			_imageType = (ImageTypes)binReader.ReadInt32();
		}

		void WriteInlineDataSource(BinaryWriter binWriter)
		{
			XmlDocument doc = new XmlDocument();
			// The outer "DataSources" element is only a wrapper. WriteDataSource appends its own
			// "DataSources" element inside it, so ReadInlineDataSource passes root.FirstChild (the
			// inner element) to ReadDataSource. When DataSource is null the wrapper stays empty
			// and the reader binds nothing.
			XmlElement datasourcesElement = doc.CreateElement("DataSources");
			doc.AppendChild(datasourcesElement);

			WriteDataSource(datasourcesElement);

			// write xml in the binary stream

			MemoryStream ms = new MemoryStream();
			doc.Save(ms);
			byte[] bytes = ms.ToArray();
			int length = bytes.Length;
			binWriter.Write(length);
			binWriter.Write(bytes);
		}

		void ReadInlineDataSource(BinaryReader binReader)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, as in Load, the embedded XML cannot pull in external resources.
			doc.XmlResolver = null;

			// read from the binary stream
			int length = binReader.ReadInt32();
			// The inline data source is a 4-byte length followed by that many bytes of XML, as
			// written by WriteInlineDataSource. For example, a 120-byte document is stored as the
			// int 120 and then 120 bytes. The read must consume exactly that many bytes, or every
			// field read after it by QuickLoad is misaligned.
			byte[] bytes = binReader.ReadBytes(length);
			MemoryStream ms = new MemoryStream(bytes);

			doc.Load(ms);
			XmlElement root = doc.FirstChild as XmlElement;
			if (root != null && root.FirstChild != null)
			{
				ReadDataSource(root.FirstChild);
			}
		}

		#endregion

		#region IARControl <->
		void IControlLayout.Draw(IARControlSite controlSite, GraphicsCache cache, PointF offsetP)
		{
			chartGraph.IsDesignMode = ParentSite!=null ? ParentSite.DesignMode : false;

			Graphics g = cache.Graphics;
			RectangleF rcf = new RectangleF(controlLocation, controlSize);
			rcf.Offset(offsetP);

			controlSite.ToDeviceF(rcf);
			Rectangle rc = controlSite.ToDevice(rcf);

			// The clip and graphics state are saved before IntersectClip and restored after
			// drawing, so the caller's clip is unchanged when Draw returns.
			GraphicsState gs = g.Save();
			Region curClip = g.Clip.Clone();
			g.IntersectClip(rc);

			if(chartGraph.BackColor != Color.Empty && chartGraph.BackColor != Color.Transparent)
			{
				SolidBrush brush = new SolidBrush(chartGraph.BackColor);
				g.FillRectangle(brush, rc);
				brush.Dispose();
			}

			// The chart is drawn into an offscreen bitmap at origin (0,0) and then copied into rc.
			// The bitmap takes its resolution from g, so the copy keeps the device scale.
			Bitmap bitmap = new Bitmap(rc.Width, rc.Height, g);
			Graphics gOption = Graphics.FromImage(bitmap);
			RectangleF rcf2 = (RectangleF)rc;
			rcf2.Offset(-rc.X, -rc.Y);
			DrawContent(gOption, Rectangle.Round(rcf2), Rectangle.Round(rcf2));
			gOption.Dispose();

			g.DrawImage(bitmap, rc);
			bitmap.Dispose();
			gOption = null;
			bitmap = null;

			g.Clip = curClip;
			g.Restore(gs);
			curClip.Dispose();
		}

		/// <summary>
		/// Common method for Render/Draw(design)
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="rectangle"></param>
		/// <param name="clipRect"></param>
		private void DrawContent(Graphics graphics, Rectangle rectangle, Rectangle clipRect)
		{
			GraphicsState gs = null;
			// Save and Restore sit in try/finally so the extra clip is removed even if the graph
			// throws while drawing.
			try
			{
				gs = graphics.Save();
				graphics.IntersectClip(clipRect);

				chartGraph.DrawContent(graphics,rectangle);
			}
			finally
			{
				if(gs != null)
					graphics.Restore(gs);
			}
		}

		/// <summary>
		/// Renders an object to a print device.
		/// </summary>
		/// <param name="cache">The GraphicsCache to use when rendering objects at this position.</param>
		/// <param name="pageOffset">Offsets for object's inner location.</param>
		void IControlLayout.Render(GraphicsCache cache, Page page, PointF pageOffset, float startPos, float endPos)
		{
			chartGraph.IsDesignMode = ParentSite!=null? ParentSite.DesignMode : false;
			Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
			float dpix = graphics.DpiX, dpiy = graphics.DpiY;

			// controlSize is multiplied by the screen DPI, so it is taken to be in inches. The
			// default 3 x 1.75 at 96 DPI gives a 288 x 168 pixel image.
			float width = (float)controlSize.Width * dpix;
			float height = (float)controlSize.Height * dpiy;

			System.Drawing.Image image = null;

			RectangleF rectF = RectangleF.Empty;
			rectF.Width = width;
			rectF.Height = height;
			page.ControlInfoBegin(DataDynamics.ActiveReports.Document.ControlType.ChartControl, Name, rectF);

			switch(_imageType)
			{
				case ImageTypes.Metafile:
				{
					// Mono's GDI+ records no metafiles: there the chart is drawn into a bitmap.
					if (Type.GetType("Mono.Runtime") != null)
						goto case ImageTypes.PNG;
					// The metafile is referenced to the screen DC from Graphics.FromHwnd. The DC
					// must be released before that Graphics is disposed below.
					IntPtr hdc = graphics.GetHdc();
					image = new System.Drawing.Imaging.Metafile(hdc, rectF, System.Drawing.Imaging.MetafileFrameUnit.Pixel, System.Drawing.Imaging.EmfType.EmfPlusOnly);
					graphics.ReleaseHdc(hdc);
					break;
				}
				case ImageTypes.PNG:
				{
					// The PNG path rasterizes at screen resolution. A larger control or a higher
					// DPI gives a proportionally larger bitmap.
					image = new Bitmap((int)width, (int)height);
					break;
				}
			}
			graphics.Dispose();

			// Only Metafile and PNG produce an image. Any other ImageTypes value leaves image null
			// at this point.
			Graphics stemp = Graphics.FromImage(image);

			if(chartGraph.BackColor != Color.Empty && chartGraph.BackColor != Color.Transparent)
			{
				page.BackColor = chartGraph.BackColor;
				page.FillRect(Location.X + pageOffset.X, Location.Y + pageOffset.Y, controlSize.Width, controlSize.Height);
			}

			Rectangle rc = Rectangle.Round(rectF);
			DrawContent(stemp,Rectangle.Round(rectF), rc);
			stemp.Dispose();

			// The image is placed in report units at the control's offset location and stretched
			// to controlSize, whatever its pixel size.
			page.DrawImage(image, pageOffset.X + controlLocation.X, pageOffset.Y + controlLocation.Y, controlSize.Width, controlSize.Height);
		}

		void BindSeries()
		{
			object dataSource = GetChartData();
			if (dataSource == null) return;

			// Series with no X or Y members keep their existing points. The others have their
			// points cleared before rebinding so old rows do not remain.
			for(int i=0, count = chartGraph.Series.Count; i<count; i++)
			{
				DataDynamics.ActiveReports.Chart.Series ser = chartGraph.Series[i];
				if (ser == null) continue;
				if (ser.ValueMembersY == null && ser.ValueMemberX == null) continue; // default series
				if (ser.ValueMembersY != null && ser.ValueMembersY.Length == 0 && ser.ValueMemberX != null && ser.ValueMemberX.Length == 0) continue;
				if (ser.ValueMembersY == null && ser.ValueMemberX == null) continue;

				// clear points and bind
				ser.Points.Clear();
				ser.Points.DataBindXY(dataSource, ser.ValueMemberX, dataSource, ser.ValueMembersY);
			}
		}

		object GetChartData()
		{
			// Commands are executed into a DataTable. Any other returned object, such as a DataSet
			// or list, is handed to the chart as it is.
			object obj = ReturnDataSource();
			if (obj is IDbCommand)
			{
				return LoadXYData(obj as IDbCommand);
			}
			else
			{
				obj = GetPersistedDataSource();
				if (obj is IDbCommand)
				{
					return LoadXYData(obj as IDbCommand);
				}
			}
			return obj;
		}

		private DataTable LoadXYData(System.Data.IDbCommand src) 
		{
			IDbCommand cmd=null;
			IDataReader rdr = null;
			try
			{
				cmd = src;
				// An already open connection is reused rather than reopened, which would throw.
				if (cmd.Connection.State != ConnectionState.Open)
				{
					cmd.Connection.Open();
				}
				rdr = cmd.ExecuteReader();

				ReportDataAdapter adapter = new ReportDataAdapter();
				DataTable dt = new DataTable();
				// The invariant culture keeps values in the filled table independent of the
				// culture the report runs under.
				dt.Locale = System.Globalization.CultureInfo.InvariantCulture;
				adapter.FillTable(dt, rdr);

				return dt;
			}
			catch(Exception)
			{
				try
				{
					rdr.Close();
					cmd.Connection.Close();
				}
				catch(Exception){}
			}
			finally
			{
				try
				{

					if (!rdr.IsClosed)
					{
						rdr.Close();
						cmd.Connection.Close();
					}
				}
				catch(Exception){}
			}
			// Any failure while loading yields null, and callers then skip binding.
			return null;
		}

	    internal bool IsGraphDatasourceNull
	    {
            get { return (chartGraph.DataSource == null); }
	    }
		#endregion

		bool IControlLayout.CanCut(float pos)
		{
			// The control is never split across pages. CalcCut always reports 0 as the cut
			// position.
			return false;
		}

		bool IControlLayout.CalcCut(ref float pos)
		{
			pos = 0;
			return true;
		}

        bool IControlLayout.SupportsFlexSize()
        {
            return true;
        }

		private void OnXYValueChangedHandler(object sender, XYVAlueChangedEventArgs e)
		{
			object dataSource = GetChartData();
			if (dataSource == null) return;

			DataDynamics.ActiveReports.Chart.Series series = sender as DataDynamics.ActiveReports.Chart.Series;
			if (series == null) return;

			// A rebind happens only for a real change to ValueMemberX, or to a non-empty
			// ValueMembersY, and only when data is available.
			if (e.OldValue == e.NewValue) return;
			if (e.NewValue == null) return;

			if (e.PropertyName == "ValueMemberX")
			{
				series.Points.Clear();
				series.Points.DataBindXY(dataSource, series.ValueMemberX, dataSource, series.ValueMembersY);
			}
			else if (e.PropertyName == "ValueMembersY")
			{
				if (e.NewValue.Length == 0) return;
				
				series.Points.Clear();
				series.Points.DataBindXY(dataSource, series.ValueMemberX, dataSource, series.ValueMembersY);
			}
		}
	}
}
