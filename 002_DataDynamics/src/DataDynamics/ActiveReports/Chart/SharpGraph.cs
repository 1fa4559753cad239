/*
 * Hosts a chart as a Windows Forms control. The public collections of titles, series, chart areas
 * and legends live in a shared property holder, and are turned on demand into a tree of core
 * layout elements that a ChartRenderer draws. Painting goes through RenderChart, which rebuilds
 * that tree with PrepareCoreEngine only while the holder is marked dirty. For opaque backdrops the
 * result is cached in a bitmap, and each draw records hot spots that later mouse events and hit
 * tests are checked against. An integer cache key, bumped by RefreshData and by palette or option
 * changes, is passed to every GetCore call made while building the tree. A nested designer routes
 * design-time verbs to DoCommand and rebinds series when the data-source component changes or is
 * removed.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Globalization;
using Microsoft.Win32;
using ResourceLoader = DataDynamics.ActiveReports.Chart.Globalization.ResourceLoader;
using ChartRenderer = global::ChartData.ChartRenderer;
using HitTestMode = global::ChartData.HitTestMode;
using GdiChartGraphics = global::ChartRendering.Text.GdiChartGraphics;
using GdiDevice = global::ChartRendering.Text.GdiDevice;
using CoreAnnotationCollection = global::ChartCore.CoreAnnotationCollection;

namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>
	/// The control implements ISupportInitialize so that, between BeginInit and EndInit, DataSource
	/// assignments are stored without validation; the ToolboxItem(false) attribute keeps it off the
	/// toolbox.
	/// </summary>
	[Designer(typeof(SharpGraph.Designer))]
	[ToolboxBitmap(typeof(SharpGraph),"sharpgraph-icon-toolbox.ico")]
	[ToolboxItem(false)]
	public sealed class SharpGraph : System.Windows.Forms.Control, ISupportInitialize
	{
		/// <summary>
		/// Design-time companion. It registers itself as the chart's CurrentDesigner and offers
		/// five verbs that all route to DoCommand. It also listens to the component change service
		/// so series bindings follow the data-source component when that component changes or is
		/// deleted.
		/// </summary>
		public sealed class Designer : ControlDesigner
		{
			/// <summary>
			/// Set in Initialize and cleared in Dispose. The verb handlers dereference it directly,
			/// while the two change-service handlers test it for null first.
			/// </summary>
			private SharpGraph m_Graph = null;
			/// <summary>
			/// Verb captions come from localized resources. The Clear verb maps to UICommand.Clear,
			/// while a newly dropped component receives UICommand.New through
			/// OnSetComponentDefaults.
			/// </summary>
			public Designer():base()
			{
				Verbs.AddRange(
					new DesignerVerb[]
						{
                            new DesignerVerb(ResourceLoader.GetString("Designer_Verb_Load"), new EventHandler(LoadVerb)),
                            new DesignerVerb(ResourceLoader.GetString("Designer_Verb_SaveAs"), new EventHandler(SaveVerb)),
                            new DesignerVerb(ResourceLoader.GetString("Designer_Verb_ChartDesigner"), new EventHandler(DesignVerb)),
                            new DesignerVerb(ResourceLoader.GetString("Designer_Verb_Wizard"), new EventHandler(WizardVerb)),
                            new DesignerVerb(ResourceLoader.GetString("Designer_Verb_Clear"), new EventHandler(NewVerb)),
						}
					);
			}

			/// <summary>
			/// Setting CurrentDesigner turns on the chart's m_IsDesignMode, which makes its mouse
			/// overrides bypass item dispatch. The handlers subscribed here react only to the
			/// component currently held as DataSource.
			/// </summary>
			public override void Initialize(IComponent component)
			{
				m_Graph = (SharpGraph)(object)component;
				m_Graph.CurrentDesigner = this;

				base.Initialize(component);

				IComponentChangeService changeService = 
					(IComponentChangeService)GetService( typeof(IComponentChangeService) );
				changeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
				changeService.ComponentRemoved+=new ComponentEventHandler(OnComponentRemoved);
			}

			/// <summary>
			/// A freshly dropped chart gets a 250 by 150 size and then the New command, which loads
			/// the default template and may open the wizard.
			/// </summary>
			public override void OnSetComponentDefaults()
			{
				m_Graph.Size = new Size(250, 150);
				NewVerb();
			}

			/// <summary>
			/// Dropping the chart reference makes the change-service handlers, which test it for
			/// null, stop acting.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if(disposing)
				{
					m_Graph=null;
				}
				base.Dispose (disposing);
			}

			private void LoadVerb(object sender, EventArgs e)
			{
				m_Graph.DoCommand(UICommand.OpenXml);
			}

			private void SaveVerb(object sender, EventArgs e)
			{
				m_Graph.DoCommand(UICommand.SaveXml);
			}

			private void DesignVerb(object sender, EventArgs e)
			{
				m_Graph.DoCommand(UICommand.Designer);
			}

			private void WizardVerb(object sender, EventArgs e)
			{
				m_Graph.DoCommand(UICommand.Wizard);
			}

			private void NewVerb(object sender, EventArgs e)
			{
				m_Graph.DoCommand(UICommand.Clear);
			}

			/// <summary>
			/// Hit-tests the hot spots recorded by the chart's last hot-spot draw. It points a
			/// DesignerLauncher at the Item under the cursor, or at none when nothing is hit or the
			/// handler there is not an Item. Before the first such draw nothing is created.
			/// </summary>
			protected override void OnContextMenu(int x, int y) 
			{
				if(m_Graph.m_LastDrawnItems!=null)
				{
					DesignerLauncher contextHandler=new DesignerLauncher(m_Graph, (Item)null);
					Graphics.ShapeRegion hitTest=m_Graph.m_LastDrawnItems.HitTest(x,y);
					if(hitTest!=null)
					{
						Item item=hitTest.Handler as Item;
						if(item!=null)
						{
							contextHandler.ActiveItem=item;
						}else
						{
							contextHandler.ActiveItem=null;
						}
					}else
					{
						contextHandler.ActiveItem=null;
					}
				}
				base.OnContextMenu (x, y);
			}
			private void NewVerb()
			{
				m_Graph.DoCommand(UICommand.New);
			}

			/// <summary>
			/// RaiseChanging and RaiseChanged bracket each editing command in DoCommand, so the
			/// host sees the edit as one component change.
			/// </summary>
			public void RaiseChanging()
			{
				base.RaiseComponentChanging( null );
			}
        
			public void RaiseChanged()
			{
				base.RaiseComponentChanged( null, 1, null );
			}

            /// <summary>
            /// Only a change to the very object held as DataSource triggers a rebind; changes to
            /// any other component are ignored.
            /// </summary>
            void OnComponentChanged(object sender, ComponentChangedEventArgs e)
			{
				if(m_Graph!=null)
				{
					if(e.Component==m_Graph.DataSource)
					{
						UpdateSeriesData();
					}
				}
			}

            /// <summary>
            /// When the data-source component is deleted, series are rebound with the field set to
            /// null, so bindings that fail without a source are reset. The field is written
            /// directly, which bypasses the DataSource setter and its RefreshData. The finally
            /// block leaves the field null whether rebinding succeeds or throws.
            /// </summary>
            void OnComponentRemoved(object sender, ComponentEventArgs e)
            {
                if (m_Graph != null)
                {
                    if (e.Component == m_Graph.DataSource)
                    {
                        try
                        {
                            object temp = m_Graph.m_DataSource;
                            m_Graph.m_DataSource = null;
                            UpdateSeriesData();
                            m_Graph.m_DataSource = temp;
                        }
                        finally
                        {
                            m_Graph.m_DataSource = null;
                        }
                    }
                }
            }

            /// <summary>
            /// For each series, a binding that throws ArgumentException is reset. Tooltip or
            /// marker-label formats that no longer validate fall back to "{Value}". Exceptions of
            /// other types propagate to the caller.
            /// </summary>
            void UpdateSeriesData()
            {
                foreach (Series series in m_Graph.Series)
                {
                    try
                    {
                        series.BindData(m_Graph, 0);
                    }
                    catch (ArgumentException)
                    {
                        series.ResetBindings();
                    }
                    if (series.Tooltip != null)
                    {
                        try
                        {
                            series.Tooltip.ValidateRootProperties();
                        }
                        catch (ArgumentException)
                        {
                            series.Tooltip.Format = "{Value}";
                        }
                    }
                    if (series.Marker != null && series.Marker.Label != null)
                    {
                        try
                        {
                            series.Marker.Label.ValidateRootProperties();
                        }
                        catch (ArgumentException)
                        {
                            series.Marker.Label.Format = "{Value}";
                        }
                    }
                }
            }
		}
        /// <summary>
        /// The DataSourceConverter converts the source DataSet.DataTable or
        /// Component to the source object to represent in PropertyGrid
        /// of Chart UI.
        /// </summary>
        public sealed class DataSourceConverter : TypeConverter
        {
            /// <summary>
            /// Determines whether a string value can be converted to source object
            /// </summary>
            /// <param name="context">see <see cref="TypeConverter"/></param>
            /// <param name="sourceType">see <see cref="TypeConverter"/></param>
            /// <returns>see <see cref="TypeConverter"/></returns>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                if (sourceType == typeof(string))
                {
                    return true;
                }

                return base.CanConvertFrom(context, sourceType);
            }

            /// <summary>
            /// Determines whether a source object can be converted to string value
            /// </summary>
            /// <param name="context">see <see cref="TypeConverter"/></param>
            /// <param name="destinationType">see <see cref="TypeConverter"/></param>
            /// <returns>see <see cref="TypeConverter"/></returns>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    return true;
                }
                return base.CanConvertTo(context, destinationType);
            }

            /// <summary>
            /// Converts the string value to a source object
            /// </summary>
            /// <param name="context">see <see cref="TypeConverter"/></param>
            /// <param name="culture">see <see cref="TypeConverter"/></param>
            /// <param name="value">see <see cref="TypeConverter"/></param>
            /// <returns>see <see cref="TypeConverter"/></returns>
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                // Accepted strings work as follows. An empty string, or "(None)" in any case,
                // gives null. A name without a dash is looked up as a component in the designer
                // container and checked by BindingUtil. The form "DataSetName - TableName" selects
                // a table of a DataSet component. Unknown names throw ArgumentException.
                if (value is string)
                {
                    string text = (string)value;
                    // The comparison ignores case, so the "(none)" that ConvertTo produces for
                    // null converts back to null.
                    if (text.Length == 0 || string.Compare(text, "(None)", true, culture) == 0)
                    {
                        return null;
                    }

                    // Any dash switches to the DataSet-and-table form, so a component name
                    // containing a dash is read that way.
                    int ind = text.IndexOf("-");
                    if (ind == -1)
                    {
                        // component
                        string dsName = text.Trim();
                        IComponent ds = context.Container.Components[dsName];
                        if (ds == null)
                        {
                            throw new ArgumentException("Can't find Data Source " + dsName);
                        }

                        BindingUtil.CheckDataSource(ds);
                        return ds;
                    }
                    else
                    {
                        // DataTable
                        string dsName = text.Substring(0, ind - 1).Trim();
                        string dtName = text.Substring(ind + 1).Trim();
                        // The as-cast makes a component that is not a DataSet report "Can't find
                        // DataSet" instead of throwing a cast exception.
                        System.Data.DataSet ds = context.Container.Components[dsName] as System.Data.DataSet;
                        if (ds == null)
                        {
                            throw new ArgumentException("Can't find DataSet " + dsName);
                        }

                        System.Data.DataTable dt = ds.Tables[dtName];
                        if (dt == null)
                        {
                            throw new ArgumentException("Can't find DataTable " + dtName);
                        }
                        return dt;
                    }
                }

                return base.ConvertFrom(context, culture, value);
            }

            /// <summary>
            /// Converts the string source object to a string
            /// </summary>
            /// <param name="context">see <see cref="TypeConverter"/></param>
            /// <param name="culture">see <see cref="TypeConverter"/></param>
            /// <param name="value">see <see cref="TypeConverter"/></param>
            /// <param name="destinationType">see <see cref="TypeConverter"/></param>
            /// <returns>see <see cref="TypeConverter"/></returns>
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType ) 
            {
                // Produces the forms ConvertFrom parses: "(none)" for null, "<DataSet site name> -
                // <table name>" for a DataTable, the site name for other components, and an empty
                // string for an unsited component.
                if (destinationType == typeof(string)) 
                {
                    if (value == null)
                    {
                        return "(none)";
                    }
                    if (value is System.Data.DataTable)
                    {
                        System.Data.DataTable dt = (System.Data.DataTable)value;
                        System.Data.DataSet ds = dt.DataSet;
                        return ds.Site.Name + " - " + dt.TableName;
                    }
                    else
                    {
                        if (((IComponent)value).Site == null)
                        {
                            return "";
                        }

                        return ((IComponent) value).Site.Name;
                    }
				}
						
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }

        #region Private Constants
        /// <summary>
        /// Name of the per-user registry value read by ReadAutoRunWizardKey.
        /// </summary>
        private const string m_AutoRunWizardKey = "AutoRunWizard";
        #endregion Private Constants

        #region Private Fields
        /// <summary>
        /// Holds the chart's collections, settings, and dirty and suspend flags. InitializeDefaults
        /// replaces it wholesale, so collections obtained from the old holder no longer belong to
        /// the chart after Clear, New or OpenXml.
        /// </summary>
        private SharpGraphPropertyHolder m_PropHolder;
        /// <summary>
        /// One renderer reused across paints. RenderChart sets its Device on every call, and
        /// PrepareCoreEngine rebuilds its plot-area tree while the holder is dirty.
        /// </summary>
        private ChartRenderer m_CoreEngine=new ChartRenderer();
        private ICustomBorderDrawer m_ChartCustomBorderDrawer=null;
        private ICustomBorderDrawer m_AreaCustomBorderDrawer=null;
        /// <summary>
        /// Kept outside the property holder, so InitializeDefaults leaves the data source in place.
        /// The designer's removal handler writes this field directly.
        /// </summary>
        private object m_DataSource=null;
        /// <summary>
        /// Starts at 1 and only grows. RefreshData and changes to UIOptions or ColorPalette
        /// increment it, and every GetCore call during tree building receives its current value.
        /// </summary>
        private int m_GlobalCacheKey=1;
        /// <summary>
        /// When true, the mouse overrides skip hit-testing and item dispatch. It is set by
        /// CurrentDesigner and SetDesignMode and is separate from the IsDesignMode property.
        /// </summary>
        private bool m_IsDesignMode=false;
        private Designer m_CurrentDesigner=null;
        ToolTip m_ToolTip=null;

        /// <summary>
        /// Off-screen copy of the last opaque render. It is reallocated only when missing or
        /// smaller than the client area, and disposed with the control.
        /// </summary>
        System.Drawing.Bitmap m_ChartImage=null;
        /// <summary>
        /// Hot spots from the last draw that requested them. HitTest, the mouse overrides and the
        /// designer context menu all query it, and it stays null until the first such draw.
        /// </summary>
        Graphics.HotSpotMap m_LastDrawnItems=null;
        #endregion Private Fields

        public object ParentHost=null;

        /// <summary>
        /// Enables full user painting with transparent-colour support and repaint on resize, builds
        /// default content, and leaves the hover timer stopped. The timer already exists here
        /// because its field initializer runs before this body.
        /// </summary>
        public SharpGraph()
		{
			SetStyle(ControlStyles.UserPaint,true);
			SetStyle(ControlStyles.AllPaintingInWmPaint,true);
			SetStyle(ControlStyles.SupportsTransparentBackColor,true);
			SetStyle(ControlStyles.ResizeRedraw,true);
			UpdateStyles();
			InitializeDefaults();
			InitClassMembers();
			m_MouseHoverTimer.Enabled=false;
			m_MouseHoverTimer.Tick += new EventHandler(MouseHoverTimer_Tick);
			m_ToolTip=new ToolTip();
			m_ToolTip.Active=true;
			m_ToolTip.ShowAlways=false;
		}

		/// <summary>
		/// Only the cached bitmap is released here; the base class disposes the rest.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(m_ChartImage!=null)
					m_ChartImage.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Rebuilds every setting on a new property holder: empty titles, series, areas and
		/// legends, plus a default backdrop, border, grid layout, options, device mode and palette.
		/// The constructor calls it, and so do the Clear, New and OpenXml commands before they load
		/// content.
		/// </summary>
		internal void InitializeDefaults()
		{
			m_PropHolder=new SharpGraphPropertyHolder(this);
			// The base property is written because this class's BackColor setter discards assigned
			// values.
			base.BackColor=Color.Transparent;
			m_PropHolder.Titles=new TitlesCollection();
			Backdrop=new BackdropItem();
			Border=new Border();
			m_PropHolder.Series=new SeriesCollection();
			m_PropHolder.ChartAreas=new ChartAreasCollection();
			m_PropHolder.Legends=new LegendsCollection();
			AutoRefresh=true;
			GridLayout=new GridLayout();
			UIOptions=UIOptions.None;
			DeviceMode=DeviceModes.None;
			ColorPalette = ColorPalette.Default;
		}

		/// <summary>
		/// Refresh chart's source to graphs.
		/// </summary>
		public void RefreshData()
		{
			// A new key, series data marked stale and a dirty holder together make the next
			// RenderChart rebuild the tree with a key no earlier build used.
			++m_GlobalCacheKey;

			foreach (Series seria in Series)
			{
				seria.MarkDataDirty(false);
			}
			
			((IGraphItem)m_PropHolder).IsDirty = true;
		}

        #region Private Methods
        /// <summary>
        /// One ToolTip serves the whole control, so each call replaces the text shown anywhere over
        /// the chart.
        /// </summary>
        internal void ShowToolTipText(string text)
        {
            m_ToolTip.SetToolTip(this, text);
        }

		/// <summary>
		/// Draw the content of graph to a handle to a device.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="rectangle"></param>
		public void DrawContent(System.Drawing.Graphics graphics, System.Drawing.Rectangle rectangle)
		{
			// Renders onto an external Graphics without attaching the control's hot-spot map, so
			// hit tests and mouse routing keep the spots from the control's own last paint. The
			// BlackWhite device-mode flag adds a grayscale filter.
			Graphics.ChartGraphics sourceProvider=new GdiChartGraphics(graphics);
			Graphics.GraphicsDevice g=new GdiDevice(sourceProvider);
			g.ColorFilter=(DeviceMode& DeviceModes.BlackWhite) !=0? new Graphics.GrayScaleFilter():null;
			RenderChart(g,rectangle, HitTestMode.HotSpots);
		}

		/// <summary>
		/// Shared step for both DrawContent overloads. It sizes the device to the target rectangle,
		/// rebuilds the element tree only while the holder is dirty, and renders with the requested
		/// hit-test modes. Any exception is drawn into the rectangle as an error instead of
		/// propagating. An exception thrown during preparation leaves the dirty flag set, so the
		/// next call tries the rebuild again.
		/// </summary>
		internal void RenderChart(Graphics.GraphicsDevice g, System.Drawing.Rectangle rectangle, HitTestMode drawnItems) 
		{
			g.Volume=new Graphics.Bar(rectangle.Width, rectangle.Height,100);
			g.Viewport=new System.Drawing.Rectangle(0, 0, 
												rectangle.Width, 
												rectangle.Height);
			m_CoreEngine.Device=g;
			try
			{
				if (((IGraphItem)m_PropHolder).IsDirty)
				{
					PrepareCoreEngine(m_CoreEngine);
					((IGraphItem)m_PropHolder).IsDirty = false;
				}
				m_CoreEngine.RenderItems((RectangleF)rectangle, drawnItems);
			}
			catch (Exception exception)
			{
				m_CoreEngine.DrawError(exception, (RectangleF)rectangle);
			}
		}
		/// <summary>
		/// Used for the control's own paints. When HotSpots is requested, the existing map is
		/// cleared, or created on first use, and attached to the device, so afterwards it holds
		/// exactly the regions of this render.
		/// </summary>
		private void DrawContent(System.Drawing.Graphics graphics, System.Drawing.Rectangle rectangle,HitTestMode drawItems) 
		{
			Graphics.ChartGraphics sourceProvider=new GdiChartGraphics(graphics);
			GdiDevice g=new GdiDevice(sourceProvider);
			if ((drawItems&HitTestMode.HotSpots)!=0)
			{
				if (m_LastDrawnItems==null)
					m_LastDrawnItems=new Graphics.HotSpotMap();
				else
					m_LastDrawnItems.Clear();
				g.HotSpots=m_LastDrawnItems;
			}

			g.ColorFilter=(DeviceMode& DeviceModes.BlackWhite) !=0? new Graphics.GrayScaleFilter():null;
			RenderChart(g,rectangle,drawItems);
		}

        /// <summary>
        /// Follows one of two paths. With a transparent backdrop the control is double-buffered,
        /// and the chart with hot spots and tooltips is drawn straight to the screen on every
        /// paint. Otherwise the chart is rendered into m_ChartImage only when there is no image or
        /// the holder is dirty, and that image is then copied to the screen. Custom tooltips are
        /// drawn on top each time.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
		{
			// Keeps the DoubleBuffer style in step with Backdrop.HasTransparency, changing the
			// style only when the two differ.
			if (GetStyle(ControlStyles.DoubleBuffer)!=Backdrop.HasTransparency)
			{
				SetStyle(ControlStyles.DoubleBuffer, Backdrop.HasTransparency);
			}
			if(Backdrop.HasTransparency)
			{
				base.OnPaint(pe);
				DrawContent(pe.Graphics,ClientRectangle, HitTestMode.HotSpots | HitTestMode.Tooltip);
				return;
			}

			bool isDirty=((IGraphItem) m_PropHolder).IsDirty;
			if (m_ChartImage==null || isDirty)
			{
				// An existing bitmap is reused when it is at least as large as the client area.
				// For example, a 300x200 image serves a 250x150 control, but growing the control
				// to 320x200 forces a new one.
				bool rectangleIsGood=m_ChartImage!=null && 
									 m_ChartImage.Width>=ClientRectangle.Width && 
									 m_ChartImage.Height>=ClientRectangle.Height;

				if(!rectangleIsGood)
				{
					if(m_ChartImage!=null)
					{
						m_ChartImage.Dispose();
					}
					// The new bitmap is created at exactly the client size and compatible with the
					// paint Graphics.
					m_ChartImage=new Bitmap(ClientRectangle.Width,
						ClientRectangle.Height, 
						pe.Graphics);
				}// if(!rectangleIsGood)

				System.Drawing.Graphics graphics=System.Drawing.Graphics.FromImage(m_ChartImage);

				// For a Picture backdrop that has no picture, or whose alignment is neither None
				// nor Tiled, the bitmap is first filled with the parent's BackColor. Without a
				// parent, the system Control colour is used.
				if(
					Backdrop.Style==Graphics.BackdropStyle.Picture && 
					(Backdrop.Picture==null || Backdrop.PictureAlignment!=Graphics.PicturePutStyle.None && Backdrop.PictureAlignment!=Graphics.PicturePutStyle.Tiled))
				{
					// Если используем прозрачный рисунок, очищаем фон фоном контрола chart.Parent
					Brush background=new SolidBrush(this.Parent!=null?this.Parent.BackColor:Color.FromKnownColor(KnownColor.Control));
					try
					{
						graphics.FillRectangle(background, ClientRectangle);
					}
					finally
					{
						if(background!=null)
							background.Dispose();
					}
				}// if

				// Only hot spots are recorded in this bitmap pass; the tooltip pass below runs
				// separately against the screen.
				DrawContent(graphics, ClientRectangle, HitTestMode.HotSpots);
				graphics.Dispose();
			}
			// Reached with either a fresh or a cached image; when the holder was clean, this copy
			// is the whole paint.
			pe.Graphics.DrawImage(m_ChartImage,0,0);

			// Tooltip-only drawing leaves the hot-spot map from the bitmap render untouched,
			// because DrawContent attaches the map only when HotSpots is requested.
			if ((UIOptions&UIOptions.UseCustomTooltips)!=0)
			{
				DrawContent(pe.Graphics,ClientRectangle, HitTestMode.Tooltip);
			}
		}

		/// <summary>
		/// The background is painted only for transparent backdrops; on the opaque path the copied
		/// bitmap covers the client area.
		/// </summary>
		protected override void OnPaintBackground (PaintEventArgs pe)
		{	
			if(Backdrop.HasTransparency)
			{
				base.OnPaintBackground(pe);
			}
		}

		/// <summary>
		/// Marking the holder dirty makes the next paint rebuild the tree and re-render the cached
		/// bitmap at the new size.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			((IGraphItem)m_PropHolder).IsDirty = true;
			base.OnResize(e);
		}

		/// <summary>
		/// Builds the element tree from the outside in: chart-level titles wrap chart-level
		/// legends, which wrap the grid of chart areas. Legends floating inside with no dock area
		/// are then placed in that innermost holder. Each area's layers and each legend's entries
		/// are cleared before BuildAreaSeries refills them, so every rebuild starts from empty
		/// lists.
		/// </summary>
		internal void PrepareCoreEngine(ChartRenderer coreEngine)
		{
			coreEngine.PlotArea.Backdrop=(ChartCore.BackdropElement)Backdrop.GetCoreObject(m_GlobalCacheKey);
			coreEngine.PlotArea.Border=Border.GetCoreBorder(m_GlobalCacheKey);
			// A chart-level custom border drawer is wrapped in an adapter and set as the plot-area
			// style. Without one, the style is left as it was.
			if(ChartCustomBorderDrawer!=null)
			{
				coreEngine.PlotArea.Style=
					new CustomBorderDrawerAdapter(ChartCustomBorderDrawer);
			}

			// Receives an out value twice: after the titles it is the region inside them, and
			// after the legends it is the region inside both.
			ChartCore.CompositeElement chartAreasHolder=null;

			// prepare titles and legends
			LayoutDockedItems(Titles, null, coreEngine.PlotArea, out chartAreasHolder);
			LayoutDockedItems(Legends, null, chartAreasHolder, out chartAreasHolder);

			// prepare holder for panels
			LayoutChartAreas(chartAreasHolder);

			// update position of docked legends
			AddDockedLegends(null, chartAreasHolder);

			// clean graphs
			foreach (ChartArea area in ChartAreas)
			{
				ChartCore.PlotArea iChartArea=(ChartCore.PlotArea)area.GetCoreObject(m_GlobalCacheKey);
				iChartArea.Series.Clear();
			}
			foreach (Legend legend in Legends)
			{
				// This assumes that every legend core object contains a LegendItemsArea child. Otherwise
				// the cast result is null and Clear throws.
				ChartCore.LegendItemsArea iLegendArea = (ChartCore.LegendItemsArea)FindRegionItemOfType(legend.GetCoreObject(m_GlobalCacheKey) as ChartCore.CompositeElement, typeof(ChartCore.LegendItemsArea));
				iLegendArea.SeriesViews.Clear();
			}

			// collect data
			foreach (ChartArea area in ChartAreas)
			{
				BuildAreaSeries(area);
			}

			coreEngine.ShowLabels=true;
		}

		/// <summary>
		/// The six doughnut, funnel and pyramid variants; every other type is treated as plotted on
		/// axes.
		/// </summary>
		internal static bool IsNonCartesianType(ChartType type)
		{
			return 
				type==ChartType.Doughnut ||
				type==ChartType.Doughnut3D ||
				type==ChartType.Funnel ||
				type==ChartType.Funnel3D ||
				type==ChartType.Pyramid ||
				type==ChartType.Pyramid3D;
		}
		/// <summary>
		/// Places chart areas on a GridLayout.Columns by GridLayout.Rows grid inside the holder,
		/// column by column, and wraps each area with the titles and legends docked to it. Cells
		/// without an area stay as empty elastic spaces. Areas beyond Columns*Rows are not placed.
		/// An empty ChartAreas collection produces a centred message instead.
		/// </summary>
		internal void LayoutChartAreas(ChartCore.CompositeElement chartAreasHolder)
		{
			// collect areas to be processed by Options -----------------
			System.Collections.ArrayList areasFromSeries=new System.Collections.ArrayList();
			// Collects areas that contain a visible non-Cartesian series, then the next loop
			// removes any area that also has a visible Cartesian series. For example, an area with
			// a Doughnut and a Line is dropped, while one with only a Pyramid stays and later gets
			// HideWalls.
			foreach (Series series in Series)
			{
				if (series.Visible && series.ChartArea!=null && IsNonCartesianType(series.Type))
				{
					if (!areasFromSeries.Contains(series.ChartArea))
						areasFromSeries.Add(series.ChartArea);
				}
			}
			foreach (Series series in Series)
			{
				if (series.Visible && series.ChartArea!=null && !IsNonCartesianType(series.Type)&&
					areasFromSeries.Contains(series.ChartArea))
				{
					areasFromSeries.Remove(series.ChartArea);
				}
			}
			//-------------------------------------------------------------

			if (ChartAreas.Count==0)
			{
				// build special holder for 0 chart areas.

				// Formula: (empty chart area) / chart area with message / (empty chart area)
				chartAreasHolder.Layout=new ChartCore.LegendLayout(ChartCore.LegendLayout.LegendOrientation.Horizontal);
				// The Horizontal layout stacks its three children top to bottom, so the two
				// elastic spaces centre the localized message vertically.
				ChartCore.TextLabel charMessageArea=new ChartCore.TextLabel();
				charMessageArea.Text=ResourceLoader.GetString("String_NoChartAreas");
				charMessageArea.Flipped=false;
				charMessageArea.Visible=true;
				charMessageArea.Alignment=ChartCore.ItemPlacement.Center;
				
				chartAreasHolder.Layout.SetAlignment(new ChartCore.ElasticSpace(), ChartCore.LegendLayout.LegendAlignment.Default);
				chartAreasHolder.Layout.SetAlignment(charMessageArea, ChartCore.LegendLayout.LegendAlignment.Default);
				chartAreasHolder.Layout.SetAlignment(new ChartCore.ElasticSpace(), ChartCore.LegendLayout.LegendAlignment.Default);
				return ;
			}

			// filling cols.
			chartAreasHolder.Layout=new ChartCore.LegendLayout(ChartCore.LegendLayout.LegendOrientation.Vertical);
			// The outer Vertical layout places one column holder per grid column side by side.
			// Each column uses a Horizontal layout that stacks its rows.
			for(int col=0;col<GridLayout.Columns;col++)
			{
				ChartCore.CompositeElement chartAreaHolderCol=new ChartCore.ElasticSpace();
				chartAreasHolder.Layout.SetAlignment(chartAreaHolderCol, ChartCore.LegendLayout.LegendAlignment.Default);
				
				chartAreaHolderCol.Layout=new ChartCore.LegendLayout(ChartCore.LegendLayout.LegendOrientation.Horizontal);

                for (int row = 0; row < GridLayout.Rows; row++)
				{
					// build Holder for chart area itself.
					ChartCore.CompositeElement chartAreaHolder=new ChartCore.ElasticSpace();

					// Column-major index. For example, with 2 columns and 3 rows, the cell at
					// column 1, row 1 takes ChartAreas[4].
					int i=col*GridLayout.Rows+row;
					if (i<ChartAreas.Count)
					{
						ChartArea chartArea;
						chartArea=ChartAreas[i];

						chartAreaHolder.Layout = new ChartCore.LegendLayout(ChartCore.LegendLayout.LegendOrientation.Vertical);

						// collect chart core
						ChartCore.CompositeElement areaCoreObject=(ChartCore.CompositeElement)chartArea.GetCoreObject(m_GlobalCacheKey);
						ChartCore.PlotArea iChartArea=areaCoreObject as ChartCore.PlotArea;

						// update chart area properties
						iChartArea.HideWalls =
							areasFromSeries.Contains(chartArea);

						ChartType actualAreaType;
						bool hasAreaType=GetAreaType(chartArea, out actualAreaType);
						// Clipping applies only when every visible series in the area is Doughnut
						// or Doughnut3D. An area with no visible series reports the uniform type
						// (ChartType)(-1), which matches none of these tests.
						iChartArea.ClipToBounds = hasAreaType &&
							(actualAreaType==ChartType.Doughnut ||
							actualAreaType==ChartType.Doughnut3D);

						// For a uniform non-Cartesian area, depth is 0 when clipped (doughnuts)
						// and 1 otherwise. ViewAngleX is negated whenever its sign equals the sign
						// of the projection's vertical rotation. For example, 20 with a rotation
						// of 30 becomes -20; a later rebuild then sees differing signs and leaves
						// it alone.
						if (hasAreaType && IsNonCartesianType(actualAreaType))
						{
							iChartArea.DepthRatio=iChartArea.ClipToBounds?0:1;
							if (Math.Sign(iChartArea.ViewAngleX)==Math.Sign(chartArea.Projection.VerticalRotation))
							{
								iChartArea.ViewAngleX*=-1;
							}
						}

						// chartAreaOwner receives the area's own docked titles, legends go inside
						// the region the titles leave, and tempChartAreaHolder ends up as the
						// innermost region.
						ChartCore.CompositeElement chartAreaOwner=new ChartCore.CompositeElement();
						ChartCore.CompositeElement tempChartAreaHolder=null;
						
						// titles and legends docked to areas
						LayoutDockedItems(Titles, chartArea, chartAreaOwner, out tempChartAreaHolder);
						LayoutDockedItems(Legends, chartArea, tempChartAreaHolder, out tempChartAreaHolder);

						// When nothing is docked to the area and no legend floats inside it,
						// LayoutDockedItems returned the owner itself, so the area goes straight
						// into the cell. In that branch AddDockedLegends below finds no legend for
						// this area and never touches the owner's null layout.
						if (chartAreaOwner==tempChartAreaHolder && !HasDockedLegend(chartArea))
						{
							chartAreaHolder.Layout.SetAlignment(areaCoreObject, ChartCore.LegendLayout.LegendAlignment.Default);
						}
						else
						{
							// multilayer

							// tempChartAreaHolder - holder for chart area
							// chartAreaOwner - container for tempChartAreaHolder

							tempChartAreaHolder.Layout=new ChartCore.LegendLayout(ChartCore.LegendLayout.LegendOrientation.Vertical);
							// In this case the area fills the innermost region, and the whole
							// owner becomes the cell's content.
							tempChartAreaHolder.Layout.SetAlignment(areaCoreObject, ChartCore.LegendLayout.LegendAlignment.Default);

							chartAreaHolder.Layout.SetAlignment(chartAreaOwner, ChartCore.LegendLayout.LegendAlignment.Default);
						}
						AddDockedLegends(chartArea,tempChartAreaHolder);
					}
					// Added for every row, including empty cells, so each column always holds Rows
					// entries.
					chartAreaHolderCol.Layout.SetAlignment(chartAreaHolder, ChartCore.LegendLayout.LegendAlignment.Default);
				}// for row
			}// for col
		}

		/// <summary>
		/// Configures a legend's item grid and, unless the legend floats inside an area, wraps it
		/// in a holder whose elastic spacers position it along the docked edge. Columns takes
		/// priority over Rows.
		/// </summary>
		internal ChartCore.HideableElement CreateLegendRegion(Legend legend, ChartCore.CompositeElement coreObject,bool isHorizontal)
		{
			// The legend's core object must have a LegendItemsArea among its direct layout
			// children, because the lines below use the result without a null check.
			ChartCore.LegendItemsArea itemsHolder = FindRegionItemOfType(coreObject, typeof (ChartCore.LegendItemsArea)) as ChartCore.LegendItemsArea;

			itemsHolder.RoundRobin = isHorizontal;
			// Example: Columns 3 and Rows 4 give ColumnCount 3 and ItemsPerColumn 0. Columns 0 and
			// Rows 4 give ItemsPerColumn 4. With both at 0, a top or bottom legend gets
			// ItemsPerColumn 2, and a left or right legend gets ColumnCount 2.
			if(legend.GridLayout.Columns>0)
			{
				itemsHolder.ColumnCount=legend.GridLayout.Columns;
				itemsHolder.ItemsPerColumn = 0;
			}
			else if (legend.GridLayout.Rows>0) 
			{
				itemsHolder.ItemsPerColumn = legend.GridLayout.Rows;
				itemsHolder.ColumnCount = 0;
			}
			else
			{
				itemsHolder.ItemsPerColumn = itemsHolder.RoundRobin?2:0;
				itemsHolder.ColumnCount = itemsHolder.RoundRobin?0:2;
			}

			if(legend.DockInsideArea)
			{
				return coreObject;
			}

			ChartCore.CompositeElement legendHolder=new ChartCore.CompositeElement();
			// The holder runs along the docked edge. For a top or bottom legend, the Vertical
			// layout puts spacer, legend and spacer side by side; for a left or right legend they
			// stack.
			legendHolder.Layout=new ChartCore.LegendLayout(isHorizontal?ChartCore.LegendLayout.LegendOrientation.Vertical:ChartCore.LegendLayout.LegendOrientation.Horizontal);
			// The leading spacer is omitted for TopLeft and TopRight, and the trailing one for
			// BottomLeft and BottomRight, which pushes the legend toward one end. Any other
			// alignment gets both spacers and sits between them.
			if (
				(
				legend.Alignment!=Alignment.TopRight && 
				legend.Alignment!=Alignment.TopLeft)
				)
				// fill by left area for alignment
				legendHolder.Layout.SetAlignment(new ChartCore.ElasticSpace(50), ChartCore.LegendLayout.LegendAlignment.Default);

			legendHolder.Layout.SetAlignment(coreObject, ChartCore.LegendLayout.LegendAlignment.Default);

			if (
				(legend.Alignment!=Alignment.BottomRight &&
				legend.Alignment!=Alignment.BottomLeft)
				)
				// fill by right area for alignment
				legendHolder.Layout.SetAlignment(new ChartCore.ElasticSpace(50), ChartCore.LegendLayout.LegendAlignment.Default);

			// Visibility is set on the wrapper, so hiding the legend also hides its spacers.
			legendHolder.Visible=legend.Visible;			
			return legendHolder;
		}

		/// <summary>
		/// True when some legend floats inside the given area. LayoutChartAreas uses it to keep
		/// such an area in its own holder even when nothing else is docked to it.
		/// </summary>
		internal bool HasDockedLegend(ChartArea areaDocked)
		{
			foreach (Legend legend in Legends)
			{
				if (legend.DockInsideArea && 
					legend.DockArea==areaDocked)
					return true;
			}
			return false;
		}
		/// <summary>
		/// For each legend floating inside areaDocked, where null means chart level, stores a
		/// placement in the container's layout built from the legend's Alignment and margins.
		/// CreateLegendRegion returns the core object itself here because DockInsideArea is true,
		/// so only the item-grid settings change.
		/// </summary>
		internal void AddDockedLegends(ChartArea areaDocked, ChartCore.CompositeElement container)
		{
			foreach (Legend legend in Legends)
			{
				if (legend.DockInsideArea && 
					legend.DockArea==areaDocked)
				{
					ChartCore.HideableElement iLegend = (ChartCore.HideableElement)legend.GetCoreObject(m_GlobalCacheKey);
					IChartAreaHost legOpts=legend;

					iLegend = CreateLegendRegion(legend, iLegend as ChartCore.CompositeElement, 
						legOpts.DockType == DockType.Top || legOpts.DockType == DockType.Bottom);

					// The legend Alignment value is cast directly to ItemPlacement, so the two enums
					// must keep matching numeric values.
					container.Layout.StoreAlignment(iLegend as ChartCore.CompositeElement, 
						new ChartCore.LabelPlacementInfo((ChartCore.ItemPlacement)legend.Alignment, legend.MarginX, legend.MarginY));
				}
			}
		}

		/// <summary>
		/// Prepares layout for set of (titles or legend) obtaining and docking process
		/// </summary>
		/// <param name="objects">Titles or Legends collections</param>
		/// <param name="areaDocked">Target area</param>
		/// <param name="region">external owner</param>
		/// <param name="innerRegion">internal owner</param>
		internal void LayoutDockedItems(System.Collections.ICollection objects, ChartArea areaDocked, ChartCore.CompositeElement region, out ChartCore.CompositeElement innerRegion)
		{
			// -1 matches no orientation, so the first accepted item always opens a layout.
			ChartCore.LegendLayout.LegendOrientation wasLayout=(ChartCore.LegendLayout.LegendOrientation)(-1);
			ChartCore.CompositeElement currentContainer=region;
			// Clearing the layout means a region with no matching items comes back unchanged as
			// innerRegion; LayoutChartAreas detects that case by comparing the two references.
			currentContainer.Layout=null;
			System.Collections.ArrayList tempList=new System.Collections.ArrayList();
			System.Collections.Hashtable tempMap=new System.Collections.Hashtable();

			// Consecutive items with the same orientation share one layout level, and each change
			// of orientation nests a new level inside the previous one. For example, titles docked
			// Top, Bottom, Left give the region [Top, H1, Bottom] and H1 [Left, H2], and H2 is
			// returned as the inner region.
			foreach (IChartAreaHost dockableItem in objects)
			{
				if (dockableItem.Area==areaDocked)
				{
					// Legends floating inside an area are placed by AddDockedLegends, not here.
					if ((dockableItem is Legend) && ((Legend)dockableItem).DockInsideArea)
						continue;

					// Top and bottom docking stack items vertically, left and right place them
					// side by side. A LegendLayout stacks Horizontal items top to bottom and
					// places Vertical ones side by side.
					ChartCore.LegendLayout.LegendOrientation layTypeHorizontal=(dockableItem.DockType==DockType.Top || 
						dockableItem.DockType==DockType.Bottom)?
						ChartCore.LegendLayout.LegendOrientation.Horizontal:ChartCore.LegendLayout.LegendOrientation.Vertical;

					DrawCustomizableItem sharpItem=dockableItem as DrawCustomizableItem;
					ChartCore.HideableElement iTitleOrLegend=(ChartCore.HideableElement)sharpItem.GetCoreObject(m_GlobalCacheKey);

					// Titles docked left or right are drawn flipped. Legends are wrapped by
					// CreateLegendRegion, which also sets their item grid for this orientation.
					if (iTitleOrLegend is ChartCore.TextLabel)
					{
						ChartCore.TextLabel titleLabel = iTitleOrLegend as ChartCore.TextLabel;
						titleLabel.Flipped = layTypeHorizontal == ChartCore.LegendLayout.LegendOrientation.Vertical;
					}
					else if ((dockableItem as Legend)!=null)
					{
						// optimize layout type for legend.
						iTitleOrLegend=
							CreateLegendRegion(dockableItem as Legend, iTitleOrLegend as ChartCore.CompositeElement, 
							layTypeHorizontal==ChartCore.LegendLayout.LegendOrientation.Horizontal);
					}

					// detect new layout.
					// put chart area to proper layout
					if (wasLayout!=layTypeHorizontal)
					{
						// Closes the current level. A new inner holder with order 1 is placed
						// between the items docked at the start (order 0) and those at the end
						// (order 2), and then becomes the container for the new orientation.
						if (currentContainer.Layout!=null)
						{
							// add titles to previous list depends to
							// they would be autofitted to propper area
							ChartCore.CompositeElement newHolderItem=new ChartCore.CompositeElement();
							tempList.Add(newHolderItem);
							tempMap[newHolderItem]=1;		// inner
							AddOrderedItems(currentContainer.Layout, tempList, tempMap);
							tempList.Clear();
							tempMap.Clear();
							currentContainer=newHolderItem;
						}
						currentContainer.Layout=new ChartCore.LegendLayout(layTypeHorizontal);
						wasLayout=layTypeHorizontal;
					}

					tempList.Add(iTitleOrLegend);
					// Top and Left items go before the inner holder; every other dock type goes
					// after it.
					tempMap[iTitleOrLegend]=(dockableItem.DockType==DockType.Top || 
						dockableItem.DockType==DockType.Left)?0:2;
				}// if area place
			}// foreach

			// Closes the last level the same way, so whenever any item was placed, the returned
			// region is a fresh empty holder inside all of them.
			if (currentContainer.Layout!=null)
			{
				// add titles to previous list depends to
				// they would be autofitted to propper area
				ChartCore.CompositeElement newHolderItem=new ChartCore.CompositeElement();
				tempList.Add(newHolderItem);
				tempMap[newHolderItem]=1;		// inner
				AddOrderedItems(currentContainer.Layout, tempList, tempMap);
				tempList.Clear();
				tempMap.Clear();
				currentContainer=newHolderItem;
			}
			innerRegion = currentContainer;
		}

		/// <summary>
		/// Fills one area's plot with layers. Visible series bound to the area are grouped by X
		/// axis, Y axis, chart type and z-order, with each group sharing one core layer. Each
		/// layer's series views are then linked into the legend of the series they came from.
		/// PrepareCoreEngine must already have cleared the area's layers and the legends' entries.
		/// </summary>
		internal void BuildAreaSeries(ChartArea areaBound)
		{
			ChartCore.PlotArea iChartArea=(ChartCore.PlotArea)areaBound.GetCoreObject(m_GlobalCacheKey);
			System.Collections.Hashtable rangeMap=new System.Collections.Hashtable();

			ChartType actualAreaType;
			bool hasAreaType=GetAreaType(areaBound,out actualAreaType);

			// Clearing the area X axis's point labels lets the first series below that uses a
			// point axis supply them again. SwapAxes is then set to SwapAxesDirection XOR
			// NeedsSwapAxes, so an area whose visible series are all horizontal bars or Gantt
			// flips the configured direction, turning false into true and true into false.
			ChartCore.PointAxis iPointAxis=iChartArea.XAxis as ChartCore.PointAxis;
			if (iPointAxis!=null && iPointAxis.Points!=null)
				iPointAxis.Points=null;

			// Reset Axes.SwapAxes
			areaBound.SetSwapAxes(areaBound.SwapAxesDirection^NeedsSwapAxes(areaBound));

			for (int seriesIndex=0;seriesIndex<Series.Count;++seriesIndex)
			{
				Series series=Series[seriesIndex];

				// Hidden series are marked clean and skipped, so they never get a layer or a
				// legend entry.
				if (!series.Visible) 
				{
					((IGraphItem)series).IsDirty=false;
					continue;
				}

				if (series.ChartArea!=areaBound)
					continue;

				// In a mixed-type area, horizontal bars are keyed as their vertical counterparts,
				// so a HorizontalBar series can share a layer with Bar2D series on the same axes.
				// serType is used only for this key.
				ChartType serType=series.Type;
        
				// convert areabound chart type to correct type.
				if (!hasAreaType)
				{
					if (serType==ChartType.HorizontalBar)
					{
						serType=ChartType.Bar2D;
					}
					else if (serType==ChartType.HorizontalBar3D)
					{
						serType=ChartType.Bar3D;
					}
				}

				// key = series.AxisX, series.AxisY, series.Type, z-order
				SeriesGroupKey axisMapKey=
					new SeriesGroupKey(series.AxisX, series.AxisY, serType, iChartArea.HideWalls?0.5f:series.ZOrder);
				// Series with equal keys reuse one layer. A ClusteredBar series always gets a new
				// layer, which also replaces the map entry, so later matching series join the
				// newest one. When the area's walls are hidden, key and layer both use z-order 0.5
				// instead of the series' own.
				ChartCore.ChartLayer iPlot=(ChartCore.ChartLayer)rangeMap[axisMapKey];
				if (iPlot==null || series.Type==ChartType.ClusteredBar)
				{
					iPlot=series.CreateCoreLayer(this, m_GlobalCacheKey);
					iPlot.ZOrder=iChartArea.HideWalls?0.5f:series.ZOrder;
					iChartArea.Series.AddLayer(iPlot);
					rangeMap[axisMapKey]=iPlot;
				}

				series.AttachCoreHandlers(iPlot);

				// annotation
				if (series.Annotations!=null)
				{
					// When the layer has no backdrop yet, the series' annotation holder becomes
					// its backdrop; otherwise the holder's items are appended to the existing one.
					CoreAnnotationCollection annotationHolder=series.Annotations.GetNativeHolder(m_GlobalCacheKey);
					if (annotationHolder!=null)
					{
						if (iPlot.Backdrop==null)
						{
							iPlot.Backdrop=annotationHolder;
						}
						else
						{
							iPlot.Backdrop.Items.AddRange(annotationHolder.Items.ToArray());
						}
					}
				}

				// collect group of data
				ChartCore.ChartSeries iSeriesItems=
					series.GetCoreSeriesView(m_GlobalCacheKey, seriesIndex,iPlot);
				iPlot.SeriesCollection.Add(iSeriesItems);

				// The first series whose X axis is a point axis without labels gives that axis the
				// label provider of its series view.
				ChartCore.PointAxis iAxis=series.AxisX.GetCoreObject(m_GlobalCacheKey) as ChartCore.PointAxis;
				if (iAxis!=null && iAxis.Points==null)
				{
					iAxis.Points = iSeriesItems.LabelProvider;
				}
				// The layer's anti-aliasing merges the series modes. A layer at Graphics with a
				// series at Text becomes Both; otherwise the greater enum value wins.
				if (iPlot.AntiAlias==Graphics.AntiAliasMode.Graphics && series.AntiAliasMode==Graphics.AntiAliasMode.Text)
					iPlot.AntiAlias=Graphics.AntiAliasMode.Both;
				else if (series.AntiAliasMode>iPlot.AntiAlias)
					iPlot.AntiAlias=series.AntiAliasMode;
			}
			iChartArea.Series.ForwardOrder();

			// collect legend
			for (int axisIndex=0;axisIndex<iChartArea.Series.Count;++axisIndex)
			{
				// Legend linking walks the filtered series of each layer and finds the owning
				// series by asking every series for its view on this layer and comparing
				// references. The first match wins, and a series without a Legend adds nothing.
				ChartCore.ChartLayer iPlot=iChartArea.Series.GetLayer(axisIndex);
				foreach (ChartCore.ChartSeries iSeriesItems in iPlot.Renderer.GetFilteredSeriesColl())
				{
					Series series=null;
					bool seriaFound=false;
					for (int seriesIndex=0; seriesIndex<Series.Count;++seriesIndex)
					{
						series = Series[seriesIndex];
						ChartCore.ChartSeries siter=series.GetCoreSeriesView(m_GlobalCacheKey,seriesIndex,iPlot);
						if (iSeriesItems==siter)
						{
							seriaFound=true;
							break; 
						}
					}
                    if (seriaFound && series.Legend!=null)
					{
                        // As in PrepareCoreEngine, the legend's core object must contain a
                        // LegendItemsArea child for this cast and Add to succeed.
                        ChartCore.LegendItemsArea iLegendArea = (ChartCore.LegendItemsArea)FindRegionItemOfType(series.Legend.GetCoreObject(m_GlobalCacheKey) as ChartCore.CompositeElement, typeof(ChartCore.LegendItemsArea));
                        iLegendArea.SeriesViews.Add(iSeriesItems);
					}
				}
			}
		}
		/// <summary>
		/// Adds items to the layout in three passes by order value: 0 first, then 1, then 2,
		/// keeping list order within each pass. Every item in the list needs an entry in orderMap.
		/// </summary>
		internal void AddOrderedItems(ChartCore.LegendLayout layout, System.Collections.ArrayList objectList, System.Collections.Hashtable orderMap)
		{
			for (int step=0;
				step<3;
				++step)
			{
				foreach (ChartCore.CompositeElement holderItem in objectList)
				{
					if ((int)orderMap[holderItem]==step)
					{
						layout.SetAlignment(holderItem, ChartCore.LegendLayout.LegendAlignment.Default);
					}
				}
			}
		}

		/// <summary>
		/// Returns the first direct layout child whose runtime type is exactly the requested one,
		/// so subclasses do not match. Returns null when the region has no layout or no such child.
		/// </summary>
		internal object FindRegionItemOfType(ChartCore.CompositeElement region, System.Type type)
		{
			if(region.Layout==null)
				return null;
			foreach (object item in region.Layout.Children)
			{
				if (item.GetType()==type)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// determines if area needs swap X and Y axes
		/// needed for horizontal bars
		/// </summary>
		/// <param name="chartArea">chart area</param>
		/// <returns>true for horizontal bars</returns>
		private bool NeedsSwapAxes(ChartArea chartArea)
		{
			ChartType chartType;
			// Requires a uniform area; for example, a mix of HorizontalBar and Bar2D series gives
			// false.
			bool hasChartType=GetAreaType(chartArea,out chartType);
			return hasChartType && 
				(chartType == ChartType.HorizontalBar || 
				chartType == ChartType.HorizontalBar3D || 
				chartType == ChartType.Gantt || 
				chartType == ChartType.Gantt3D);
		}

		/// <summary>
		/// Reports whether all visible series bound to the area share one type, and returns that
		/// type through the out parameter. For example, Line, Line gives true and Line; Line, Area
		/// gives false with Line; no visible series gives true with (ChartType)(-1).
		/// </summary>
		private bool GetAreaType(ChartArea areaBound, out ChartType chartType)
		{
			bool allSeriesWithSameType=true;

			ChartType type=(ChartType)(-1);
			// check for all series in area have the same type
			for (int i=0; i<Series.Count; ++i)
			{
				Series series=Series[i];
				if (series.Visible && series.ChartArea==areaBound)
				{
					if ((int)type<0)
					{
						type=series.Type;
					}
					else if (type!=series.Type)
					{
						allSeriesWithSameType=false;
						break;
					}
				}
			}

			chartType=type;

			return allSeriesWithSameType;
		}

		#endregion Private Methods

        #region Public Properties
		/// <summary>
		/// Gets and sets Backdrop
		/// </summary>
        [
   RefreshProperties(RefreshProperties.All),
   DefaultValue(typeof(BackdropItem), "(Default)")]
		public BackdropItem Backdrop
		{
			get {return m_PropHolder.Backdrop;}
			set { m_PropHolder.Backdrop=value;}
		}

		/// <summary>
		/// Gets and sets Border
		/// </summary>
        [RefreshProperties(RefreshProperties.All),
       DefaultValue(typeof(Border), "(Default)")]
		public Border Border
		{
			get {return m_PropHolder.ChartBorder;}
			set { m_PropHolder.ChartBorder=value;}
		}

		/// <summary>
		/// Gets a collection of titles for the chart.
		/// </summary>
		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public TitlesCollection Titles
		{
			get {return m_PropHolder.Titles;}
		}

		/// <summary>
		/// Gets the Chart series collection.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SeriesCollection Series
		{
			get {return m_PropHolder.Series;}
		}

        /// <summary>
        /// Gets and sets the object which represents Data Source
        /// </summary>
        [
        RefreshProperties(RefreshProperties.All),
        DefaultValue( null ),
        TypeConverter(typeof(DataSourceConverter))]
        public object DataSource
        {
            get { return m_DataSource; }
            // Assigning the same reference does nothing. Outside BeginInit/EndInit, the value is
            // checked by BindingUtil and every series is validated against it. An
            // ArgumentException from validation restores the previous source and is rethrown.
            // Tooltip and marker-label formats that then fail validation are reset to "{Value}".
            // During initialization the value is stored unchecked. In both cases RefreshData
            // follows.
            set
            {
                if (m_DataSource != value)
                {
                    if (!m_PropHolder.suspendDirty)
                    {
                        BindingUtil.CheckDataSource(value);

                        object save = m_DataSource;
                        try
                        {
                            m_DataSource = value;
                            foreach (Series series in Series)
                            {
                                series.ValidateRootProperties();
                            }
                        }
                        catch (ArgumentException e)
                        {
                            m_DataSource = save;
                            throw e;
                        }

                        // cleanup for old mapping to series data text fields
                        foreach (Series series in Series)
                        {
                            if (series.Tooltip != null)
                            {
                                try
                                {
                                    series.Tooltip.ValidateRootProperties();
                                }
                                catch (ArgumentException)
                                {
                                    series.Tooltip.Format = "{Value}";
                                }
                            }

                            if (series.Marker != null && series.Marker.Label != null)
                            {
                                try
                                {
                                    series.Marker.Label.ValidateRootProperties();
                                }
                                catch (ArgumentException)
                                {
                                    series.Marker.Label.Format = "{Value}";
                                }
                            }
                        }
                    }
                    else
                    {
                        m_DataSource = value;
                    }

                    RefreshData();
                }
            }
        }

        /// <summary>
        /// Gets the Chart area's collection
        /// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ChartAreasCollection ChartAreas
		{
			get {return m_PropHolder.ChartAreas;}
		}

		/// <summary>
		/// Gets and sets Chart area layout representation
		/// </summary>
        [DefaultValue(typeof(GridLayout), "1; 1")]
		public GridLayout GridLayout
		{
			get {return m_PropHolder.Layout;}
			set { m_PropHolder.Layout=value;}
		}

		/// <summary>
		/// Gets the Chart's legends collection
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LegendsCollection Legends
		{
			get {return m_PropHolder.Legends;}
		}

		/// <summary>
		/// Gets/Set Chart's autorefresh state
		/// </summary>
		[
        RefreshProperties(RefreshProperties.All),
		DefaultValue(true)]
		public bool AutoRefresh
		{
			// Stored as the holder's InvalidateOnChange flag.
			get {return m_PropHolder.InvalidateOnChange;}
			set { m_PropHolder.InvalidateOnChange=value;}
		}

		/// <summary>
		/// Gets/Set Chart's UI options. 
		/// </summary>
		[
		RefreshProperties(RefreshProperties.All),
		DefaultValue(UIOptions.None)]
		public UIOptions UIOptions
		{
			get {return m_PropHolder.Options;}
			// Only a real change increments the cache key; reassigning the current options leaves
			// it as it was. ColorPalette follows the same rule.
			set
			{
				if (m_PropHolder.Options!=value)
				{
					++m_GlobalCacheKey;
				}
				m_PropHolder.Options=value;
			}
		}

		/// <summary>
		/// Sets output device mode.
		/// </summary>
		[
		RefreshProperties(RefreshProperties.All),
		DefaultValue(DeviceModes.None)]
		public DeviceModes DeviceMode
		{
			// Both DrawContent overloads read the BlackWhite flag to add a grayscale filter.
			set { m_PropHolder.DeviceMode=value;}
			get { return m_PropHolder.DeviceMode;}
		}
		
		/// <summary>
		/// Gets or sets the custom border drawer
		/// </summary>
		[
		 DefaultValue((string)null),
		 Browsable(false)]
		public ICustomBorderDrawer ChartCustomBorderDrawer
		{
			// Setting either custom border drawer marks the holder dirty, so the next render
			// rebuilds the tree. PrepareCoreEngine consults only ChartCustomBorderDrawer.
			get {return m_ChartCustomBorderDrawer;}
			set 
			{ 
				((IGraphItem)m_PropHolder).IsDirty = true;
				m_ChartCustomBorderDrawer=value;
			}
		}

		/// <summary>
		/// Gets or sets the custom border drawer
		/// </summary>
		[
		DefaultValue((string)null),
		Browsable(false)]
		public ICustomBorderDrawer AreaCustomBorderDrawer
		{
			get {return m_AreaCustomBorderDrawer;}
			set 
			{ 
				((IGraphItem)m_PropHolder).IsDirty = true;
				m_AreaCustomBorderDrawer=value;
			}
		}

		/// <summary>
		/// Chart uses this property to determine which color palette to use when it creates new series objects. 
		/// Use this property to set a predefined palette or to a define a custom palette.
		/// </summary>
		[
		TypeConverter(typeof(ColorPaletteTypeConverter)),
		DefaultValue(typeof(ColorPalette), "Default"),
		RefreshProperties(RefreshProperties.All)]
		public ColorPalette ColorPalette
		{
			get {return m_PropHolder.Palette;}
			set { 
				if (m_PropHolder.Palette!=value)
				{
					++m_GlobalCacheKey;
				}
				m_PropHolder.Palette = value;}
		}

        /// <summary>
        /// Gets or sets the chart control's design mode state.
        /// </summary>
		[
		Browsable(false)]
		public bool IsDesignMode 
		{
            // Backed by the holder's refreshAxes flag rather than m_IsDesignMode, so it can differ
            // from the state the mouse overrides check. SetDesignMode sets both.
            get { return m_PropHolder.refreshAxes; }
            set { m_PropHolder.refreshAxes = value; }
		}

        /// <summary>
        /// Sets the chart control's design mode state.
        /// </summary>
        /// <see cref="IsDesignMode"/> property
		public void SetDesignMode(bool isDesignMode)
		{			
            if (m_PropHolder != null)
			    m_PropHolder.refreshAxes = isDesignMode;

			// change local design time state
			m_IsDesignMode = isDesignMode;
		}

        /// <summary>
        /// Property, which refers to the currently active designer
        /// </summary>
		internal Designer CurrentDesigner
		{
			// Attaching a designer turns on design mode for mouse handling, and assigning null
			// turns it off. DoCommand brackets its edits with this designer's change
			// notifications.
			set 
			{ 
				m_CurrentDesigner=value;
				m_IsDesignMode=m_CurrentDesigner!=null;
			}
			get { return m_CurrentDesigner;}
		}
        #endregion Public Properties

        #region Overriden Properties
		[
            EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false)]
		public override System.Drawing.Color BackColor
		{
			// Reports Transparent whenever the backdrop has transparency. The setter ignores
			// assignments, so the colour is controlled through Backdrop and InitializeDefaults.
			get { 
				if(Backdrop!=null && Backdrop.HasTransparency) return Color.Transparent;
				return base.BackColor;
			}
			set
			{ }
		}
		
		[Browsable(false),
		DefaultValue(null),
		EditorBrowsable(EditorBrowsableState.Never)]
		public new string AccessibleDescription
		{
			get { return base.AccessibleDescription; }
			set { base.AccessibleDescription = value; }
		}

		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(null)]
		public new string AccessibleName
		{
			get { return base.AccessibleName; }
			set { base.AccessibleName = value; }
		}

		[Browsable(false),  EditorBrowsable(EditorBrowsableState.Never)]
		public new AccessibleRole AccessibleRole
		{
			get { return base.AccessibleRole; }
			set { base.AccessibleRole = value; }
		}

		/// <summary>
		/// Ignored for <see cref="SharpGraph"/> Control, as we do not use this property.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Drawing.Image BackgroundImage
		{
			get { return base.BackgroundImage; }
			set { base.BackgroundImage = value; }
		}

		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Drawing.Font Font
		{
			get { return base.Font; }
			set { base.Font = value; }
		}

		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Drawing.Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}

		/// <summary>
		/// Ignored for <see cref="SharpGraph"/> Control, as we do not use this property.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Windows.Forms.RightToLeft RightToLeft
		{
			get { return base.RightToLeft; }
			set { base.RightToLeft = value; }
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		public override Cursor Cursor
		{
			get { return base.Cursor; }
			set { base.Cursor = value; }
		}

		[ 
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public new ImeMode ImeMode
		{
			get { return base.ImeMode; }
			set { base.ImeMode = value; }
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public new bool CausesValidation
		{
			get { return base.CausesValidation; }
			set { base.CausesValidation = value; }
		}

        #endregion Overriden Properties

		#region Serialization Methods for XML
        public void WriteXml(XmlElement controlNode)
        {
            Exchange.Persistence.ToXml(this, controlNode, true);
        }

        public void ReadXml(XmlElement controlNode)
        {
            Exchange.Persistence.FromXml(this, controlNode);
        }

        /// <summary>
        /// Fast serialization to <see cref="BinaryWriter"/>
        /// </summary>    
        /// <param name="binWriter">writer that receives the serialized chart control</param>         
        public void QuickSave(BinaryWriter binWriter)
        {
            // Format: a 32-bit byte count followed by that many bytes of the chart's XML document.
            // QuickLoad reads them back in the same order.
            XmlDocument quickSaveDocument = new XmlDocument();
            XmlElement sharpGraph = quickSaveDocument.CreateElement("SharpGraph");
            quickSaveDocument.AppendChild(sharpGraph);
            Exchange.Persistence.ToXml(this, sharpGraph, true);
            MemoryStream memoryStream = new MemoryStream();
            quickSaveDocument.Save(memoryStream);
            byte[] xmlData = memoryStream.ToArray();
            Int32 xmlDataUBound = xmlData.Length;
            binWriter.Write(xmlDataUBound);
            binWriter.Write(xmlData);
        }

        /// <summary>
        ///  Fast deserialization from <see cref="BinaryReader"/>
        ///  </summary>      
        /// <param name="binReader">comes from <see cref="BinaryReader"/> 
        /// object.</param>      
        public void QuickLoad(BinaryReader binReader)
        {
            XmlDocument quickLoadDocument = new XmlDocument();
            // With a null resolver, loading does not fetch external resources referenced by the
            // XML.
            quickLoadDocument.XmlResolver = null;
            // Reads exactly the length given in the prefix, which leaves the reader positioned
            // after this chart's data.
            Int32 xmlDataUBound = binReader.ReadInt32();
            byte[] xmlData = binReader.ReadBytes(xmlDataUBound);
            MemoryStream memoryStream = new MemoryStream(xmlData);
            quickLoadDocument.Load(memoryStream);
            // The document's first child node is taken as the chart element.
            XmlElement sharpGraph = quickLoadDocument.FirstChild as XmlElement;            
            Exchange.Persistence.FromXml(this, sharpGraph);
        }
        #endregion Serialization Methods for XML


		internal IDesignerHost GetDesignerHost()
		{
			return (IDesignerHost)(GetService(typeof(IDesignerHost)));
		}

		#region Settings Methods
		/// <summary>
		/// Opens the per-user settings key read-only, or creates or opens it for writing.
		/// OpenSubKey yields null when the key is absent.
		/// </summary>
		internal static RegistryKey OpenSettingsRegistryKey(bool forWrite)
		{
			if (!forWrite) return Registry.CurrentUser.OpenSubKey(
								  "SOFTWARE\\Data Dynamics\\ActiveReports for .Net 3.0\\Windows");
			else return Registry.CurrentUser.CreateSubKey(
							"SOFTWARE\\Data Dynamics\\ActiveReports for .Net 3.0\\Windows");
		}

		/// <summary>
		/// Defaults to true. Only a stored integer 0 disables the wizard, and a missing value reads
		/// as 1. Any failure while reading, such as an absent key or a non-integer value, is
		/// swallowed and leaves true.
		/// </summary>
		bool ReadAutoRunWizardKey()
		{
			bool state = true;
			try
			{
				using (RegistryKey rk = OpenSettingsRegistryKey(false))
					state = !(0 == (int)rk.GetValue(m_AutoRunWizardKey, 1));
			}
			catch {}
			return state;
		}
		#endregion

		#region Designer seervice methods
        /// <summary>
        /// Executes a UI command. Clear, New, OpenXml, Designer and Wizard first announce a change
        /// to an attached designer. The finally block reports the change complete even if the
        /// command throws or a dialog is cancelled. RefreshData and SaveXml send no notifications.
        /// Unknown commands throw InvalidEnumArgumentException.
        /// </summary>
        public void DoCommand(UICommand command, params object[] parameters)
        {
            bool isTransaction = false;
            try
            {
                switch (command)
                {
                    case UICommand.RefreshData:
                        {
                            RefreshData();
                        }
                        break;
                    case UICommand.Clear:
                        {
                            if (CurrentDesigner != null){CurrentDesigner.RaiseChanging();isTransaction = true;}

                            InitializeDefaults();
                        }
                        break;
                    case UICommand.New:
                        {
                            if (CurrentDesigner != null) { CurrentDesigner.RaiseChanging(); isTransaction = true; }

                            // The resource base name is built from this type's namespace as
                            // "<namespace>.Control.ControlTemplates", and its defaultTemplate
                            // string must be loadable XML.
                            string assemblyName = GetType().Namespace;
                            Assembly a = Assembly.GetExecutingAssembly();
                            ResourceManager resmgr = new ResourceManager(
                                assemblyName + ".Control.ControlTemplates", a);
                            string defaultTemplate = resmgr.GetString("defaultTemplate",
                                CultureInfo.CurrentCulture);
                            XmlDocument controlTemplates = new XmlDocument();
                            StringReader textReader = new StringReader(defaultTemplate);
                            controlTemplates.Load(textReader);

                            // Defaults are reset before the template is applied, so the template
                            // is loaded onto an empty chart.
                            InitializeDefaults();

                            Exchange.Persistence.FromXml(this, controlTemplates.DocumentElement);
                            // Whether the wizard opens depends on the per-user settings value; the
                            // command's parameters are forwarded to it.
                            if (ReadAutoRunWizardKey())
                            {
                                DesignerLauncher context = new DesignerLauncher(this, (Item)null);
                                context.ShowWizard(parameters);
                            }
                        }
                        break;
                    case UICommand.OpenXml:
                        {
                            if (CurrentDesigner != null){CurrentDesigner.RaiseChanging();isTransaction = true;}

                            OpenFileDialog dialog = new OpenFileDialog();
                            dialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";

                            // Cancelling leaves the chart untouched. On OK the chart is reset,
                            // loaded from the file, and its tree rebuilt at once.
                            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                InitializeDefaults();
                                Exchange.Persistence.FromXml(this, dialog.FileName);
                                PrepareCoreEngine(m_CoreEngine);
                            }


                        }
                        break;
                    case UICommand.SaveXml:
                        {
                            // Saving only reads the chart, so no change notifications are raised.
                            SaveFileDialog dialog = new SaveFileDialog();
                            dialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
                            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                bool save_child_content = true;

                                Exchange.Persistence.ToXml(this, dialog.FileName, save_child_content);
                            }
                        }
                        break;
                    case UICommand.Designer:
                        {
                            if (CurrentDesigner != null) { CurrentDesigner.RaiseChanging(); isTransaction = true; }

                            DesignerLauncher context = new DesignerLauncher(this, (Item)null);
                            context.ShowDesigner(parameters);
                        }
                        break;
                    case UICommand.Wizard:
                        {
                            if (CurrentDesigner != null){CurrentDesigner.RaiseChanging();isTransaction = true;}

                            DesignerLauncher context = new DesignerLauncher(this, (Item)null);
                            context.ShowWizard(parameters);
                        }
                        break;
                    default:
                        throw new InvalidEnumArgumentException("command", (int)command, typeof(UICommand));
                }
            }
            finally
            {
                // isTransaction is set only right after RaiseChanging was called on a present
                // designer, so every announced change also gets its Changed call.
                if (isTransaction)
                {
                    CurrentDesigner.RaiseChanged();
                }
            }
        }
		#endregion

		#region MouseEventHandling
		/// <summary>
		/// Looks up the last recorded hot spots. Returns null when nothing has been drawn yet,
		/// nothing is under the point, or the handler there is not an Item. The series index comes
		/// from the spot's cluster, or is -1 when there is none.
		/// </summary>
		public HitTest HitTest(int x, int y)
		{
			HitTest ret = null;
			if (m_LastDrawnItems!=null)
			{
				Graphics.ShapeRegion queryableData = m_LastDrawnItems.HitTest(x, y);
				if (queryableData!=null)
				{
					int serieIndex = -1;
					Item item = queryableData.Handler as Item;
					if (queryableData.Cluster!=null)
					{
						serieIndex = queryableData.Cluster.SeriesIndex;
					}
					if (item!=null)
					{
						ret = new HitTest(item, serieIndex);
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// At run time, while the mouse is captured and an item is tracked, moves go to that item
		/// with its original shape region. Otherwise the point is hit-tested and the item under it
		/// gets OnMouseMove and becomes the tracked item. When the item changes, the old one gets
		/// OnMouseLeave and the new one OnMouseEnter.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (m_IsDesignMode==true)
			{
				base.OnMouseMove (e);
				return;
			}
			if (Capture && m_MouseTracking!=null	&& m_MouseEventArgs!=null) 
			{
				// capture
				GraphMouseEventArgs newArgs = new GraphMouseEventArgs(e, m_MouseEventArgs.ShapeArea, this);
				m_MouseTracking.OnMouseMove(newArgs);
			}
				// hittest - move
			else if (m_LastDrawnItems!=null)
			{
				// hittest
				Graphics.IMouseHandler newItem=null;
				Graphics.ShapeRegion itemEntry = m_LastDrawnItems.HitTest(e.X, e.Y);
				GraphMouseEventArgs newItemArgs=null;
				if (itemEntry!=null) 
				{
					int serieIndex = itemEntry.Cluster!=null?itemEntry.Cluster.SeriesIndex:-1;

					newItemArgs= new GraphMouseEventArgs(e, itemEntry, this, serieIndex);
					newItem = itemEntry.Handler;
					newItem.OnMouseMove(newItemArgs);
				}
				// Previous tracking is saved before being overwritten, so the leave notification
				// gets the old handler with its own last arguments.
				Graphics.IMouseHandler wasItem=m_MouseTracking;
				GraphMouseEventArgs wasArgs=m_MouseEventArgs;
				if (itemEntry!=null) 
				{
					m_MouseTracking=newItem;
					m_MouseEventArgs=newItemArgs;
				}
				else 
				{
					m_MouseTracking=null;
					m_MouseEventArgs=null;
				}

				if (newItem!=wasItem) 
				{  
					if (wasItem!=null) 
						wasItem.OnMouseLeave(wasArgs);
            
					if (newItem!=null) 
					{
						newItem.OnMouseEnter(newItemArgs);
						// Hover fires once, 500 ms after entering a new item; moving within the
						// same item does not restart the timer.
						m_MouseHoverTimer.Interval=500;
						m_MouseHoverTimer.Enabled=true;
					}
				}
			}
			base.OnMouseMove (e);
		}

		/// <summary>
		/// Uses the same routing as moves but leaves tracking unchanged: the captured item if there
		/// is one, otherwise the item under the point. base.OnMouseDown runs in every mode.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (m_IsDesignMode==false)
			{
				if (Capture && m_MouseTracking!=null && m_MouseEventArgs!=null) 
				{
					// capture
					GraphMouseEventArgs newArgs = new GraphMouseEventArgs(e, m_MouseEventArgs.ShapeArea, this);
					m_MouseTracking.OnMouseDown(newArgs);
				}
					// hittest - move
				else if (m_LastDrawnItems!=null) 
				{
					Graphics.ShapeRegion itemEntry = m_LastDrawnItems.HitTest(e.X, e.Y);
					if (itemEntry!=null)
					{
						Graphics.IMouseHandler item=itemEntry.Handler;
						int serieIndex = itemEntry.Cluster!=null?itemEntry.Cluster.SeriesIndex:-1;						
						GraphMouseEventArgs newArgs= new GraphMouseEventArgs(e, itemEntry, this, serieIndex);
						item.OnMouseDown(newArgs);
					}
				}
			}
			base.OnMouseDown (e);
		}

		/// <summary>
		/// One-shot: the timer stops itself, then reports hover to whatever item is tracked at that
		/// moment, using the arguments from its last move.
		/// </summary>
		private  void MouseHoverTimer_Tick(object sender, EventArgs e) 
		{
			m_MouseHoverTimer.Enabled=false;
			if (m_MouseTracking!=null && m_MouseEventArgs!=null) 
			{
				m_MouseTracking.OnMouseHover(m_MouseEventArgs);
			}
		}

		/// <summary>
		/// Mirrors OnMouseDown for button release.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (m_IsDesignMode==false)
			{
				if (Capture && m_MouseTracking!=null && m_MouseEventArgs!=null) 
				{
					// capture
					GraphMouseEventArgs newArgs = new GraphMouseEventArgs(e, m_MouseEventArgs.ShapeArea, this);
					m_MouseTracking.OnMouseUp(newArgs);
				}
					// hittest
				else if (m_LastDrawnItems!=null) 
				{
					Graphics.ShapeRegion itemEntry = m_LastDrawnItems.HitTest(e.X, e.Y);
					if (itemEntry!=null)
					{
						int serieIndex = itemEntry.Cluster!=null?itemEntry.Cluster.SeriesIndex:-1;
						GraphMouseEventArgs newArgs= new GraphMouseEventArgs(e, itemEntry, this, serieIndex);
						Graphics.IMouseHandler item=itemEntry.Handler;
						item.OnMouseUp(newArgs);
					}
				}
			}
			base.OnMouseUp (e);
		}

		/// <summary>
		/// Called when the mouse wheel scrolls
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Mirrors OnMouseDown for wheel scrolling, with the same captured-first routing.
			if (m_IsDesignMode==false)
			{
				if (Capture && m_MouseTracking!=null && m_MouseEventArgs!=null) 
				{
					// capture
					GraphMouseEventArgs newArgs = new GraphMouseEventArgs(e, m_MouseEventArgs.ShapeArea, this);
					m_MouseTracking.OnMouseWheel(newArgs);
				}
				else if (m_LastDrawnItems!=null) 
				{
					Graphics.ShapeRegion itemEntry = m_LastDrawnItems.HitTest(e.X, e.Y);
					if (itemEntry!=null)
					{
						int serieIndex = itemEntry.Cluster!=null?itemEntry.Cluster.SeriesIndex:-1;
						GraphMouseEventArgs newArgs= new GraphMouseEventArgs(e, itemEntry, this, serieIndex);

						Graphics.IMouseHandler item=itemEntry.Handler;
						item.OnMouseWheel(newArgs);
					}
				}
			}
			base.OnMouseWheel (e);
		}

		/// <summary>
		/// Outside capture, leaving the control clears tracking before calling OnMouseLeave on the
		/// item that was tracked.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			if (m_IsDesignMode==false)
			{
				// not calling OnMouseLeave because
				// flags will get messed up
				if (Capture && m_MouseTracking!=null && m_MouseEventArgs!=null) 
				{
					// captured - do nothing
					return;
				}
				if (m_MouseTracking!=null) 
				{
					Graphics.IMouseHandler wasItem=m_MouseTracking;
					GraphMouseEventArgs wasArgs=m_MouseEventArgs;
					m_MouseTracking=null;
					m_MouseEventArgs=null;
					wasItem.OnMouseLeave(wasArgs);
				}
			}
		}
		#endregion

		#region ISupportInitialize Members

		/// <summary>
		/// Implementation of <see cref="ISupportInitialize"/> interface, used by
		/// designer to mark <see cref="SharpGraph"/> control to state, when we could not
		/// remove and add series etc.
		/// </summary>
		public void BeginInit()
		{
            // While set, the DataSource setter stores values without checking them or validating
            // series.
            m_PropHolder.suspendDirty = true;
		}

		/// <summary>
		/// Completes the initialization procedure of <see cref="SharpGraph"/> control,
		/// so could add, remove or modify control.
		/// enforces <see cref="SharpGraph"/> to repaint
		/// </summary>
		public void EndInit()
		{
            // Marking the holder dirty makes the next paint rebuild the tree with everything
            // loaded during initialization.
            m_PropHolder.suspendDirty = false;
			((IGraphItem)m_PropHolder).IsDirty=true;
		}

		#endregion

        /// <summary>
        /// Created with the control. The constructor stops it and hooks MouseHoverTimer_Tick, and
        /// OnMouseMove starts it.
        /// </summary>
        System.Windows.Forms.Timer m_MouseHoverTimer=new System.Windows.Forms.Timer();
        /// <summary>
        /// Handler of the item currently tracked under the mouse. m_MouseEventArgs holds the
        /// arguments from its last move, and the two are always set or cleared together.
        /// </summary>
        Graphics.IMouseHandler m_MouseTracking=null;
        GraphMouseEventArgs m_MouseEventArgs=null;


        #region SetDirtyFired CLS Compliant Event
        /// <summary>
        /// Event fires when user sets holder dirty by setting some property in SharpGraph control.
        /// </summary>
        [Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler SetDirtyFired
        {

            add{ m_SetDirtyFired += value; }
            remove{ m_SetDirtyFired -= value; }
        }



        /// <summary>
        /// Backing delegate for the explicit add and remove accessors of SetDirtyFired.
        /// </summary>
        private EventHandler m_SetDirtyFired=null;

        /// <summary>
        /// Fires event when user set parent's entity dirty.
        /// </summary>
        /// <param name="f">true to fire, false to nothing</param>
        internal void RaiseSetDirty(bool f)
        {
            // Fires only when f is true and there is a subscriber; the control is the sender.
            if (f && m_SetDirtyFired!=null)
            {
                m_SetDirtyFired(this, new EventArgs());
            }
        }
        #endregion


        private void InitClassMembers()
        {
        }


        #region Utility Methods

        /// <summary>
        /// Re-links references that point at objects outside the chart's current collections to
        /// same-named members of those collections. This covers legend and title dock areas, series
        /// areas, axes and legends, and the axes of each wall range.
        /// </summary>
        internal void ResolveChartAreaReferences()
        {
            foreach (Legend legend in Legends)
            {
                if (legend.DockArea!=null && !ChartAreas.Contains(legend.DockArea))
                {
                    legend.DockArea=ChartAreas[legend.DockArea.Name];
                }
            }
            foreach (Title title in Titles)
            {
                if (title.DockArea!=null && !ChartAreas.Contains(title.DockArea))
                {
                    title.DockArea=ChartAreas[title.DockArea.Name];
                }
            }
            foreach (Series series in Series)
            {
                if (series.ChartArea!=null && !ChartAreas.Contains(series.ChartArea))
                {
                    // The old axes are read before the area changes, because their names are
                    // needed to find the matching axes in the new area.
                    AxisBase axisX=series.AxisX;
                    AxisBase axisY=series.AxisY;
                    series.ChartArea=ChartAreas[series.ChartArea.Name];
                    if (series.ChartArea!=null)
                    {
                        if (!series.ChartArea.Axes.Contains(axisX))
                        {
                            series.AxisX=series.ChartArea.Axes[axisX.Name];
                        }
                        if (!series.ChartArea.Axes.Contains(axisY))
                        {
                            series.AxisY=series.ChartArea.Axes[axisY.Name];
                        }
                    }
                    else
                    {
                        // When the area lookup yields null, the series also loses both axes.
                        series.AxisY=series.AxisX=null;
                    }
                }
                if (series.Legend!=null && !Legends.Contains(series.Legend))
                {
                    series.Legend=Legends[series.Legend.Name];
                }
            }
            foreach (ChartArea area in ChartAreas)
            {
                foreach (WallRange range in area.WallRanges)
                {
                    AxisBase ax = range.PrimaryAxis;
                    if (range.PrimaryAxis!= null && !area.Axes.Contains(ax))
                    {
                        range.PrimaryAxis=area.Axes[ax.Name];
                    }
                    // Walks backwards so RemoveAt does not shift entries still to be visited.
                    // Adjacent axes with no same-named axis in the area are removed; the rest are
                    // replaced by the area's own.
                    for (int axIndex=range.AdjacentAxes.Count; --axIndex>=0; )
                    {
                        ax = range.AdjacentAxes[axIndex];
                        if (!area.Axes.Contains(ax))
                        {
                            AxisBase foundAxis=area.Axes[ax.Name];
                            if (foundAxis!=null)
                                range.AdjacentAxes[axIndex]=area.Axes[ax.Name];
                            else
                                range.AdjacentAxes.RemoveAt(axIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when there are no chart areas.
        /// </summary>
        internal ChartArea GetFirstChartArea()
        {
            if (ChartAreas.Count<=0)
                return null;
            return ChartAreas[0];
        }

        /// <summary>
        /// Returns null when there are no legends.
        /// </summary>
        internal Legend GetFirstLegend()
        {
            if (Legends.Count <= 0)
                return null;
            return Legends[0];
        }

        #endregion




        /// <summary>
        /// key from axes, type of chart and z-order. Required for collecting areas.
        /// </summary>
        private class SeriesGroupKey
        {
            // members -----------------------
            AxisBase m_AxisX;
            AxisBase m_AxisY;
            ChartType m_ChartType;
			float m_ZOrder;
            // members -----------------------
            private SeriesGroupKey(){}
            /// <summary>
            /// Groups series into shared layers in BuildAreaSeries, and is used as a Hashtable key
            /// there.
            /// </summary>
            public SeriesGroupKey(AxisBase axisX, AxisBase axisY, ChartType chartType, float zOrder)
            {
                m_AxisX=axisX;
                m_AxisY=axisY;
                m_ChartType=chartType;
                m_ZOrder=zOrder;
            }

			/// <summary>
			/// Overriden object's <see cref="Equals"/> method.
			/// </summary>
			/// <param name="obj"></param>
			/// <returns></returns>
			public override bool Equals(object obj) 
			{
				SeriesGroupKey other = obj as SeriesGroupKey;
				if (obj==null)
					return base.Equals(obj);
				// Axes compare by reference. Two NaN z-orders count as equal even though NaN ==
				// NaN is false, so NaN-ordered series with matching axes and type still share a
				// layer.
				return 
					(m_AxisX==other.m_AxisX)&&
					(m_AxisY==other.m_AxisY)&&
					(m_ChartType==other.m_ChartType) && 
					(m_ZOrder==other.m_ZOrder ||
					float.IsNaN(m_ZOrder) && float.IsNaN(other.m_ZOrder));
			} // public override bool Equals(object obj) 

			/// <summary>
			/// Redeclares hashcode calculation.
			/// </summary>
			/// <returns></returns>
			public override int GetHashCode() 
			{
				// Combines the hashes of type, z-order and any non-null axes with XOR; a null axis
				// contributes nothing.
				int m_hashCode=m_ChartType.GetHashCode() ^ m_ZOrder.GetHashCode();
				if (m_AxisX!=null)
					m_hashCode=m_hashCode^m_AxisX.GetHashCode();
				if (m_AxisY!=null)
					m_hashCode=m_hashCode^m_AxisY.GetHashCode();
				return m_hashCode;
			}
        }




    }

}
