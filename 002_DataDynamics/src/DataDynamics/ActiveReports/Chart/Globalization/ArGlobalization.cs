/*
 * Defines the resource key names for localized chart and designer strings, two attributes that
 * localize property-grid categories and descriptions, and the loader that reads strings from the
 * assembly's embedded resources. Every lookup goes through ResourceLoader's static methods. On
 * first use they create one shared ResourceManager, and they return null if it could not be
 * created. The key constants only name resources: each value must match an entry in the strings
 * resource, or the lookup yields null instead of text.
 */
namespace DataDynamics.ActiveReports.Chart.Globalization
{
	using System;
	using System.Resources;

	/// <summary>
	/// Container for constant key names; since they are const, their values are compiled into each
	/// use site. Most values take the form Owner_Member, so the text differs from the constant's
	/// name by the inserted underscore, as AxisMin holds "Axis_Min".
	/// </summary>
	internal sealed class ChartStringKeys
	{
		#region --- Common ---

		// ---------- Common -------
		// SharpGraph
		public const string Chart = "Chart";
		/// <summary>
		/// Values must be the exact resource names; changing a value without renaming the resource
		/// entry makes its lookup return null.
		/// </summary>
		public const string TitleTextItem = "Title_TextItem";
		public const string ChartArea = "ChartArea";
		public const string ChartAreaChartBox = "ChartArea_ChartBox";
		public const string Layout = "Layout";
		public const string LegendItemMarker = "LegendItem_Marker";
		public const string WallRange = "WallRange";
		public const string SharpGraphBackdrop = "SharpGraph_Backdrop";
		public const string SharpGraphBorder = "SharpGraph_Border";
		public const string SharpGraphTitles = "SharpGraph_Titles";
		public const string SharpGraphSeries = "SharpGraph_Series";
		public const string SharpGraphDataSource = "SharpGraph_DataSource";
		public const string SharpGraphChartAreas = "SharpGraph_ChartAreas";
		public const string SharpGraphGridLayout = "SharpGraph_GridLayout";
		public const string SharpGraphLegends = "SharpGraph_Legends";
		public const string SharpGraphAutoRefresh = "SharpGraph_AutoRefresh";
		public const string SharpGraphUIOptions = "SharpGraph_UIOptions";
		public const string SharpGraphDeviceMode = "SharpGraph_DeviceMode";
		public const string SharpGraphColorPalette = "SharpGraph_ColorPalette";

		// SG.Axis
		public const string AxisTickOffset = "Axis_TickOffset";
		/// <summary>
		/// The Owner_ part of each value matches the group comment above it, so a key added to a
		/// group keeps that group's prefix.
		/// </summary>
		public const string AxisPosition = "Axis_Position";
		public const string AxisSmartLabels = "Axis_SmartLabels";
		public const string AxisArrow = "Axis_Arrow";
		public const string AxisAxisType = "Axis_AxisType";
		public const string AxisMin = "Axis_Min";
		public const string AxisMax = "Axis_Max";
		public const string AxisTitle = "Axis_Title";
		public const string AxisTitleFont = "Axis_TitleFont";
		public const string AxisMajorTick = "Axis_MajorTick";
		public const string AxisMinorTick = "Axis_MinorTick";
		public const string AxisLine = "Axis_Line";
		public const string AxisLabelFont = "Axis_LabelFont";
		public const string AxisLabelsGap = "Axis_LabelsGap";
		public const string AxisLabelFormat = "Axis_LabelFormat";
		public const string AxisLabels = "Axis_Labels";
		public const string AxisLabelsInside = "Axis_LabelsInside";
		public const string AxisLabelsVisible = "Axis_LabelsVisible";
		public const string AxisScale = "Axis_Scale";
		public const string AxisDisplayScale = "Axis_DisplayScale";
		public const string AxisVisible = "Axis_Visible";
		public const string AxisStaggerLabels = "Axis_StaggerLabels";
		public const string AxisScroll = "Axis_Scroll";

		// SG.AxisScroll
		public const string AxisScrollScrollPosition = "AxisScroll_ScrollPosition";
		/// <summary>
		/// The axis's scroll property itself is Axis_Scroll above; the settings inside it use the
		/// separate AxisScroll_ prefix.
		/// </summary>
		public const string AxisScrollScrollLength = "AxisScroll_ScrollLength";
		public const string AxisScrollScrollStepSize = "AxisScroll_ScrollStepSize";
		public const string AxisScrollVisible = "AxisScroll_Visible";
		public const string AxisScrollEnabled = "AxisScroll_Enabled";
		public const string AxisScrollBackColor = "AxisScroll_BackColor";
		public const string AxisScrollButtonColor = "AxisScroll_ButtonColor";
		public const string AxisScrollOutlineColor = "AxisScroll_OutlineColor";
		public const string AxisScrollWidth = "AxisScroll_Width";

		// SG.Border
		public const string BorderLine = "Border_Line";
		public const string BorderShadowWeight = "Border_ShadowWeight";
		public const string BorderShadowColor = "Border_ShadowColor";

		// SG.ChartArea
		public const string ChartAreaBackdrop = "ChartArea_Backdrop";
		/// <summary>
		/// ChartArea_ChartBox, declared in the first block, shares this ChartArea_ prefix.
		/// </summary>
		public const string ChartAreaBorder = "ChartArea_Border";
		public const string ChartAreaZDepthRatio = "ChartArea_ZDepthRatio";
		public const string ChartAreaWallXZ = "ChartArea_WallXZ";
		public const string ChartAreaWallXY = "ChartArea_WallXY";
		public const string ChartAreaWallYZ = "ChartArea_WallYZ";
		public const string ChartAreaProjection = "ChartArea_Projection";
		public const string ChartAreaLight = "ChartArea_Light";
		public const string ChartAreaAxes = "ChartArea_Axes";
		public const string ChartAreaSwapAxesDirection = "ChartArea_SwapAxesDirection";
		public const string ChartAreaWallRanges = "ChartArea_WallRanges";

		// SG.DataPoint
		public const string DataPointProperties = "DataPoint_Properties";
		public const string DataPointIsEmpty = "DataPoint_IsEmpty";
		public const string DataPointXValue = "DataPoint_XValue";
		public const string DataPointYValues = "DataPoint_YValues";
		public const string DataPointDisplayInLegend = "DataPoint_DisplayInLegend";
		public const string DataPointLegendText = "DataPoint_LegendText";

		// SG.FontInfo
		public const string FontInfoColor = "FontInfo_Color";
		public const string FontInfoAngle = "FontInfo_Angle";
		public const string FontInfoFont = "FontInfo_Font";

		// SG.GridLayout
		public const string GridLayoutColumns = "GridLayout_Columns";
		public const string GridLayoutRows = "GridLayout_Rows";

		// SG.Item
		public const string ItemAntiAliasMode = "Item_AntiAliasMode";
		public const string ItemName = "Item_Name";
		public const string ItemContextMenu = "Item_ContextMenu";

		// SG.Label
		public const string LabelBorder = "Label_Border";
		public const string LabelBackdrop = "Label_Backdrop";
		public const string LabelFont = "Label_Font";
		public const string LabelFormat = "Label_Format";
		public const string LabelAlignment = "Label_Alignment";

		// SG.Legend
		public const string LegendBackdrop = "Legend_Backdrop";
		public const string LegendBorder = "Legend_Border";
		public const string LegendVisible = "Legend_Visible";
		public const string LegendHeader = "Legend_Header";
		public const string LegendFooter = "Legend_Footer";
		public const string LegendLabelsFont = "Legend_LabelsFont";
		public const string LegendLegendItems = "Legend_LegendItems";
		public const string LegendAlignment = "Legend_Alignment";
		public const string LegendMarginX = "Legend_MarginX";
		public const string LegendMarginY = "Legend_MarginY";
		public const string LegendDockInsideArea = "Legend_DockInsideArea";
		public const string LegendDockArea = "Legend_DockArea";
		public const string LegendGridLayout = "Legend_GridLayout";

		// SG.LegendItem
		public const string LegendItemText = "LegendItem_Text";
		public const string LegendItemStyle = "LegendItem_Style";
		public const string LegendItemLine = "LegendItem_Line";
		public const string LegendItemBackdrop = "LegendItem_Backdrop";
		public const string LegendItemBorder = "LegendItem_Border";
		/// <summary>
		/// Holds the same value as LegendItemMarker in the first block, so both constants resolve
		/// to one resource entry and changing that text affects both.
		/// </summary>
		public const string LegendItemMarker2 = "LegendItem_Marker";

		// SG.Light
		public const string LightType = "Light_Type";
		public const string LightSource = "Light_Source";
		public const string LightDirectionalRatio = "Light_DirectionalRatio";

		// SG.Marker
		public const string MarkerSize = "Marker_Size";
		public const string MarkerStyle = "Marker_Style";
		public const string MarkerBackdrop = "Marker_Backdrop";
		public const string MarkerLine = "Marker_Line";
		public const string MarkerLabel = "Marker_Label";

		// SG.Wall
		public const string WallWidth = "Wall_Width";
		public const string WallBackdrop = "Wall_Backdrop";
		public const string WallVisible = "Wall_Visible";

		// SG.Projection
		public const string ProjectionType = "Projection_Type";
		public const string ProjectionDX = "Projection_DX";
		public const string ProjectionDY = "Projection_DY";
		public const string ProjectionHorizontalRotation = "Projection_HorizontalRotation";
		public const string ProjectionVerticalRotation = "Projection_VerticalRotation";

		// SG.Series
		public const string SeriesValueMemberX = "Series_ValueMemberX";
		public const string SeriesValueMembersY = "Series_ValueMembersY";
		public const string SeriesType = "Series_Type";
		public const string SeriesAxisX = "Series_AxisX";
		public const string SeriesAxisY = "Series_AxisY";
		public const string SeriesZOrder = "Series_ZOrder";
		public const string SeriesVisible = "Series_Visible";
		public const string SeriesChartArea = "Series_ChartArea";
		public const string SeriesLegend = "Series_Legend";
		public const string SeriesProperties = "Series_Properties";
		public const string SeriesPoints = "Series_Points";
		public const string SeriesAnnotations = "Series_Annotations";
		public const string SeriesColorPalette = "Series_ColorPalette";
		public const string SeriesDisplayInLegend = "Series_DisplayInLegend";
		public const string SeriesLegendText = "Series_LegendText";
		public const string SeriesName = "Series_Name";
		public const string SeriesLegendItemsMode = "Series_LegendItemsMode";

		// SG.Tick
		public const string TickLine = "Tick_Line";
		public const string TickGridLine = "Tick_GridLine";
		public const string TickStep = "Tick_Step";
		public const string TickLength = "Tick_Length";
		public const string TickVisible = "Tick_Visible";

		// SG.Title
		public const string TitleText = "Title_Text";
		public const string TitleBackdrop = "Title_Backdrop";
		public const string TitleVisible = "Title_Visible";
		public const string TitleDocking = "Title_Docking";
		public const string TitleDockArea = "Title_DockArea";
		public const string TitleBorder = "Title_Border";
		public const string TitleFont = "Title_Font";
		public const string TitleAlignment = "Title_Alignment";
		public const string TitleName = "Title_Name";

		// SG.WallRange
		public const string WallRangeAdjacentAxes = "WallRange_AdjacentAxes";
		public const string WallRangePrimaryAxis = "WallRange_PrimaryAxis";
		public const string WallRangeDrawOnTopOfGridLines = "WallRange_DrawOnTopOfGridLines";
		public const string WallRangeStartValue = "WallRange_StartValue";
		public const string WallRangeEndValue = "WallRange_EndValue";
		public const string WallRangeBackdrop = "WallRange_Backdrop";
		public const string WallRangeVisible = "WallRange_Visible";
		public const string WallRangeBorder = "WallRange_Border";

		public const string StringNoChartAreas = "String_NoChartAreas";
		/// <summary>
		/// Unlike the grouped keys, these two use the String_ and ContextMenu_ prefixes rather than
		/// an element name.
		/// </summary>
		public const string ContextMenuCustomize = "ContextMenu_Customize";
		#endregion


		#region --- Designer ---
		/// <summary>
		/// A format pattern rather than a key: string.Format with a class name builds the key, so
		/// {0} = Legend gives "Class.Name.Legend", with dots instead of underscores.
		/// </summary>
		public const string ClassNameFormat = "Class.Name.{0}";

		// VERBS 
		public const string DesignerVerbLoad = "Designer_Verb_Load";
		/// <summary>
		/// Verb keys use a three-part Designer_Verb_Name form.
		/// </summary>
		public const string DesignerVerbSaveAs = "Designer_Verb_SaveAs";
		public const string DesignerVerbChartDesigner = "Designer_Verb_ChartDesigner";
		public const string DesignerVerbWizard = "Designer_Verb_Wizard";
		public const string DesignerVerbRefreshData = "Designer_Verb_RefreshData";
		public const string DesignerVerbClear = "Designer_Verb_Clear";

		// Exceptions
		public const string ExceptionArgumentInvalidRange = "Exception_Argument_InvalidRange";
		/// <summary>
		/// Exception message keys are resolved through the same loader as every other key, so they
		/// yield null whenever the loader is unavailable or the entry is missing.
		/// </summary>
		public const string ExceptionArgumentInvalidValueNegative = "Exception_Argument_InvalidValueNegative";
		public const string ExceptionArgumentInvalidAxisScaleValue = "Exception_Argument_InvalidAxisScaleValue";
		public const string ExceptionGridLayoutMaxCount = "Exception_GridLayout_MaxCount";
		public const string ExceptionArgumentNotNullString = "Exception_Argument_NotNullString";
		public const string ExceptionRequiresAxisCategory = "Exception_Requires_Axis_Category";
		public const string ExceptionRequiresAxisNumerical = "Exception_Requires_Axis_Numerical";
		public const string ExceptionInvalidValueMember = "Exception_Invalid_ValueMember";
		public const string ExceptionInvalidFormat = "Exception_Invalid_Format";
		public const string ExceptionNonUniqueName = "Exception_NonUniqueName";
		public const string ExceptionCantRemoveStandardAxis = "Exception_CantRemoveStandardAxis";
		public const string ExceptionCantSetStandardAxis = "Exception_CantSetStandardAxis";
		public const string ExceptionCantInsertStandardAxis = "Exception_CantInsertStandardAxis";
		public const string ExceptionInvalidStyleName = "Exception_InvalidStyleName";

		// StyleEditor 
		public const string StyleEditorItemNew = "StyleEditor_Item_New";
		/// <summary>
		/// Style editor keys mix two prefixes, StyleEditor_ and StyleEditorControl_, and each must
		/// be matched exactly in the resource.
		/// </summary>
		public const string StyleEditorItemEdit = "StyleEditor_Item_Edit";
		public const string StyleEditorControlSaveStyleCaption = "StyleEditorControl_Save_Style_Caption";
		public const string StyleEditorControlStyleOverrideConfirmation = "StyleEditorControl_Style_Override_Confirmation";

		public const string DescriptionUpswingLine = "Description_Upswing_Line";
		public const string DescriptionDownswingLine = "Description_Downswing_Line";
		#endregion

		/// <summary>
		/// Private so the class is used only for its constants.
		/// </summary>
		private ChartStringKeys()
		{
		}
	}

	// GLOBALIZATION GLOBALIZATION GLOBALIZATION GLOBALIZATION 
	[AttributeUsage(AttributeTargets.All & ~AttributeTargets.GenericParameter)]
	internal sealed class LocalizedCategoryAttribute : System.ComponentModel.CategoryAttribute
	{
		/// <summary>
		/// The category string given here is the suffix of a resource key, not necessarily the
		/// displayed text.
		/// </summary>
		public LocalizedCategoryAttribute(string category)
			: base(category)
		{
		}

		protected override string GetLocalizedString(string value)
		{
			// CategoryAttribute's own lookup returns text only for the framework's standard
			// category names and null for the rest; only then is Category_<value> read from the
			// chart resources, so "Axes" looks up "Category_Axes". A null from that lookup too is
			// returned as is.
			string text = base.GetLocalizedString(value);
			return text ?? ResourceLoader.GetString("Category_" + value);
		}
	}

	[AttributeUsage(AttributeTargets.All & ~AttributeTargets.GenericParameter)]
	internal class LocalizedDescriptionAttribute : System.ComponentModel.DescriptionAttribute
	{
		/// <summary>
		/// False until the first Description read, so the resource lookup runs at most once per
		/// attribute instance.
		/// </summary>
		bool descriptionLoaded;

		public LocalizedDescriptionAttribute(string description)
			: base(description)
		{
			descriptionLoaded = false;
		}

		public override string Description
		{
			get
			{
				// The flag is set before the lookup, so if GetString throws, later reads return
				// the constructor text without retrying.
				if (!descriptionLoaded)
				{
					descriptionLoaded = true;

					// The key is "Description_" plus the constructor text, so "Axis_Min" becomes
					// "Description_Axis_Min". Whatever comes back, including null when the loader
					// is missing or the name is unknown, replaces the stored text for good.
					DescriptionValue = ResourceLoader.GetString("Description_" + base.Description);
				}

				return base.Description;
			}
		}
	}
	
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal sealed class ResourceLoader
	{    
		/// <summary>
		/// One manager serves every culture for a single base name; it is created once and shared
		/// by all static lookups through instance.
		/// </summary>
		private ResourceManager resourceManager;

		private ResourceLoader()
		{
			// loads resources named {namespace}.strings
			string resource = this.GetType().Namespace + ".strings";
			// For a class in namespace N the base name is N.strings, searched in the assembly that
			// holds this class's module. ResourceManager does not load anything here, so a missing
			// resource only shows up later, as an exception from GetString.
			resourceManager = new ResourceManager(
				resource,
				this.GetType().Module.Assembly);
		}

		private static ResourceLoader GetLoader()
		{
			// This check runs without the lock, so once the loader exists no lock is taken.
			if (instance == null)
			{
				System.Diagnostics.Trace.WriteLine(string.Format(
					"Begin GetLoader (loader==null, CurrentUICulture:[{0}], CurrentCulture:[{1}])",
					System.Globalization.CultureInfo.CurrentUICulture,
					System.Globalization.CultureInfo.CurrentCulture));

				string exString = "<none>";

				Type theType;
				// The lock's body is the whole try statement, so creation, error capture and the
				// closing trace all run while holding the lock on the type object.
				lock (theType = typeof(ResourceLoader))
				try
				{
					// Checked again under the lock so that two threads passing the outer check
					// cannot both create a loader.
					if (instance == null)
						instance = new ResourceLoader();
				}
				catch (Exception ex)
				{
					// A failed construction is logged, not rethrown. instance stays null, this
					// call and its callers return null, and the next call tries to create the
					// loader again.
					exString = ex.ToString();
				}
				finally
				{
					System.Diagnostics.Trace.WriteLine(string.Format(
						"End GetLoader (loader==null, CurrentUICulture:[{0}], CurrentCulture:[{1}], ExceptionString=[{2}])",
						System.Globalization.CultureInfo.CurrentUICulture,
						System.Globalization.CultureInfo.CurrentCulture, 
						exString));
				} // finally
			}

			// Outside the locked path this is the loader created earlier, or null if creation
			// keeps failing.
			return instance;
		}
		
		public static string GetFormattedString(string name, params object[] args)
		{
			// A null culture makes ResourceManager use the current UI culture.
			return GetFormattedStringForCulture(null, name, args);
		}

		public static string GetFormattedStringForCulture(System.Globalization.CultureInfo culture, string name, params object[] args)
		{
			ResourceLoader loader = GetLoader();

			if (loader == null)
				return null;

			string resource = loader.resourceManager.GetString(name, culture);
			// Formatting happens only when arguments are passed, so a resource "Max {0}" with args
			// {10} yields "Max 10". With no arguments the text comes back raw and literal braces
			// survive. If the name is unknown while arguments are given, string.Format receives
			// null and throws ArgumentNullException.
			if (args != null && args.Length > 0)
				return string.Format(resource, args);
			else
				return resource;
		}

		public static string GetString(string name)
		{
			// Follows the same null-culture rule; gives null when the loader is missing or the
			// name is unknown.
			return GetStringForCulture(null, name);
		}

		public static string GetStringForCulture(System.Globalization.CultureInfo culture, string name)
		{
			// Each call goes through GetLoader, so a loader that failed before gets another chance
			// here.
			ResourceLoader loader = GetLoader();

			if (loader == null)
				return null;

			return loader.resourceManager.GetString(name, culture);
		}

		/// <summary>
		/// Shared by all static methods; assigned only inside GetLoader under the lock and never
		/// cleared afterwards.
		/// </summary>
		private static ResourceLoader instance = null;
	}

	// GLOBALIZATION GLOBALIZATION GLOBALIZATION GLOBALIZATION 
	internal sealed class DesignerStringKeys
	{
        /// <summary>
        /// Keys for the wizard and designer screens, resolved by the same loader. The Desc and Name
        /// groups cover the same six wizard steps, one key for each step's description and one for
        /// its name.
        /// </summary>
        public const string WizardTitleSharpGraph = "Wizard_Title_SharpGraph";
        public const string WizardTitleArChart = "Wizard_Title_ArChart";
        public const string WizardStepDescChartType = "WizardStep_Desc_ChartType";
        public const string WizardStepDescAppearance = "WizardStep_Desc_Appearance";
        public const string WizardStepDescDefineSeries = "WizardStep_Desc_DefineSeries";
        public const string WizardStepDescTitles = "WizardStep_Desc_Titles";
        public const string WizardStepDescAxes = "WizardStep_Desc_Axes";
        public const string WizardStepDescLegends = "WizardStep_Desc_Legends";

        public const string WizardStepNameChartType = "WizardStep_Name_ChartType";
        public const string WizardStepNameAppearance = "WizardStep_Name_Appearance";
        public const string WizardStepNameDefineSeries = "WizardStep_Name_DefineSeries";
        public const string WizardStepNameTitles = "WizardStep_Name_Titles";
        public const string WizardStepNameAxes = "WizardStep_Name_Axes";
        public const string WizardStepNameLegends = "WizardStep_Name_Legends";
        /// <summary>
        /// Designer steps and sub-steps use the DesignerStep_ and DesignerSubStep_ prefixes,
        /// separate from the wizard's WizardStep_ keys, so both sets can carry different text.
        /// </summary>
        public const string DesignerStepNameAreas = "DesignerStep_Name_Areas";
        public const string DesignerStepNameTitles = "DesignerStep_Name_Titles";
        public const string DesignerStepNameSeries = "DesignerStep_Name_Series";
        public const string DesignerStepNameLegends = "DesignerStep_Name_Legends";
        public const string DesignerStepNameAppearance = "DesignerStep_Name_Appearance";

        public const string DesignerSubStepNameAxes = "DesignerSubStep_Name_Axes";
        public const string DesignerSubStepNameWallRanges = "DesignerSubStep_Name_WallRanges";
        public const string DesignerSubStepNameLegendItems = "DesignerSubStep_Name_LegendItems";

        /// <summary>
        /// Page title keys name the property pages; WallRange and LegendItem pages sit beside the
        /// sub-step keys of the same names above.
        /// </summary>
        public const string DesignerPageTitleArea = "Designer_PageTitle_Area";
        public const string DesignerPageTitleTitle = "Designer_PageTitle_Title";
        public const string DesignerPageTitleSeries = "Designer_PageTitle_Series";
        public const string DesignerPageTitleLegend = "Designer_PageTitle_Legend";
        public const string DesignerPageTitleAppearance = "Designer_PageTitle_Appearance";
        public const string DesignerPageTitleAxis = "Designer_PageTitle_Axis";
        public const string DesignerPageTitleWallRange = "Designer_PageTitle_WallRange";
        public const string DesignerPageTitleLegendItem = "Designer_PageTitle_LegendItem";

        public const string MessageSelectChartType = "Message_SelectChartType";
        public const string MessageDataSourceNotSupportedType = "Message_DataSource_NotSupportedType";
        public const string StringValueX = "String_ValueX";
        public const string StringValueXName = "String_ValueXName";
        public const string StringValueY = "String_ValueY";
        /// <summary>
        /// The NN in this value is part of the key name itself, not a placeholder string.Format
        /// fills.
        /// </summary>
        public const string StringColumnHeaderNN = "String_ColumnHeaderNN";
        public const string StringSample = "String_Sample";

        public const string ControlGridLayoutTooltip = "Control_GridLayout_Tooltip";
        public const string ControlGridLayoutTitle = "Control_GridLayout_Title";
        public const string ControlPropertiesPaneDefTitle = "Control_PropertiesPane_DefTitle";
        public const string ControlPropertiesPaneErrText = "Control_PropertiesPane_ErrText";
        public const string ListBoxExNoItems = "ListBoxEx_NoItems";
        public const string DropDownListNoneBtnText = "DropDownList_NoneBtnText";
        public const string DropDownListNoneListItem = "DropDownList_NoneListItem";

        /// <summary>
        /// Format patterns rather than keys. PropertyNameFormat takes one argument and EnumFormat
        /// two, so arguments LineStyle and Dash give "Enum_LineStyle_Dash". The dotted and
        /// underscored shapes must match the resource names exactly.
        /// </summary>
        public const string PropertyNameFormat = "Property.Name.{0}";
        public const string EnumFormat = "Enum_{0}_{1}";

        /// <summary>
        /// The copy-control case has a message and a title key; the add-collection-item case has a
        /// title and a body.
        /// </summary>
        public const string ErrorCopyControlFailed = "Error_CopyControl_Failed";
        public const string ErrorCopyControlMsgTitle = "Error_CopyControl_MsgTitle";
        public const string ErrorAddCollectionItemMsgTitle = "Error_AddCollectionItem_MsgTitle";
        public const string ErrorAddCollectionItemMsgBody = "Error_AddCollectionItem_MsgBody"; 

		/// <summary>
		/// Private constructor: the class exists only for its constants.
		/// </summary>
		private DesignerStringKeys()
		{
		}
	}
}
