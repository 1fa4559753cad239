/*
 * Holds the settings shared by standard and custom chart axes and converts them into a ChartCore
 * axis. Each setter that changes a value reports it through NotifyOnAnyPropertyChange; the
 * AxisType setter also runs root validation and rolls back when that rejects the value.
 * CreateCoreAxis picks a numeric LogarithmicAxis or a PointAxis, copies the settings across and
 * derives auto-scale flags from unset bounds. The nested FilteredTypeConverter limits the AxisType
 * choices for an axis to those that fit the series using it as their X axis.
 */
using System;
using DataDynamics.ActiveReports.Chart.Globalization;
using System.ComponentModel;
using DataDynamics.ActiveReports.Chart.Graphics;
using DataDynamics.ActiveReports.Chart.InternalC;
using ChartCore;

namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>
	/// Base abstract class for all axes types
	/// </summary>
	[TypeConverter(typeof(AxisBaseTypeConverter))]
	public abstract class AxisBase : MouseEnabledComponent
	{
		/// <summary>
		/// Class invokes FilteredTypeConverter with greatest scope value
		/// of Type for axis. It means what axis numerical type is suggested instead Categorical - enum item,
		/// if this axis is X axis determined by series which axis property points to this.
		/// Type property has Categorical value is it is possible and Numerical if it is not possible.
		/// </summary>
		public class FilteredTypeConverter : EnumConverter
		{
			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="type">Enum</param>
			public FilteredTypeConverter(Type type)
				: base(type)
			{
			}

			/// <summary>
			/// Returns a collection of standard values for the data type this type converter is designed for when provided with a format context.
			/// </summary>
			/// <param name="context">An ITypeDescriptorContext that provides a format context that can be used to extract additional information about the environment from which this converter is invoked</param>
			/// <returns>A TypeConverter.StandardValuesCollection containing a standard set of valid values, or null if the data type does not support a standard set of values.</returns>
			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				// The enum's full value list is passed, together with this converter, to
				// ObjectCloner.FilterStandardValues, which decides what remains.
				return ObjectCloner.FilterStandardValues(context, this, base.GetStandardValues(context));
			}

			/// <summary>
			/// Returns whether the given axis type is allowed for the axis or axes being edited.
			/// </summary>
			/// <param name="context">An ITypeDescriptorContext that provides a format context that can be used to extract additional information about the environment from which this converter is invoked</param>
			public override bool IsValid(ITypeDescriptorContext context, object value)
			{
				// Works for a single selected axis or for a multi-selection array. In an array,
				// one axis that rejects the type rejects it for the whole selection, and any other
				// kind of instance accepts every value.
				AxisType axisType = (AxisType)value;
				if (context.Instance is AxisBase)
				{
					AxisBase cauge = (AxisBase)context.Instance;
					return IsItemVisible(cauge, axisType);
				}
				else if (context.Instance is Array)
				{
					foreach (AxisBase cauge in (Array)context.Instance)
					{
						if (!IsItemVisible(cauge, axisType))
						{
							return false;
						}
					}
					return true;
				}
				return true;
			}

			static private bool IsItemVisible(AxisBase axis, AxisType suggestedAxisType)
			{
				// An axis with no parent accepts any type. Otherwise each parent Series that uses
				// this axis as AxisX constrains it: a categorical chart config allows only
				// Categorical, and any other config allows everything except Categorical. Series
				// that use the axis only as Y impose nothing.
				if (axis.Parent == null)
				{
					return true;
				}

				foreach (IGraphItem item in axis.Parents)
				{
					Series series = item as Series;
					if ((series != null) && (series.AxisX == axis))
					{
						if (series.ChartConfig.IsCategorical)
						{
							if (suggestedAxisType != AxisType.Categorical) return false;
						}
						else
						{
							if (suggestedAxisType == AxisType.Categorical) return false;
						}
					}
				}
				return true;
			}
		}

		#region Fields

		private AxisDirection axisDirection;
		private FontInfo titleFont;

		private Tick majorTick;
		private Tick minorTick;

		/// <summary>
		/// NaN bounds mean automatic: CreateCoreAxis sets the matching AxisAutoScale flag for a NaN
		/// or infinite value.
		/// </summary>
		private double min = double.NaN;
		private double max = double.NaN;
		private string title = "";

		private DataDynamics.ActiveReports.Chart.Graphics.Line line;

		private FontInfo labelFont;

		private int labelsGap = 1;
		private string labelFormat = "{0}";
		private LabelsCollection labels;
		private bool labelsInside = false;
		private AxisType axisType = AxisType.Numerical;

		private double scale = 1.0f;
		private bool displayScale = false;

		private bool visible = true;
		private bool labelsVisible = true;

		private ArrowType arrowType = ArrowType.None;

		private bool smartLabels = true;


		private AxisScroll scroll;

		/// <summary>
		/// Position and TickOffset default to NaN, which DoubleConverterWithAuto presents as Auto.
		/// They are passed unchanged to the core axis as CrossingValue and TickOffset.
		/// </summary>
		private double position = double.NaN;
		private double ticksOffset = double.NaN;
		/// <summary>
		/// Holds the last built core axis, which the derived classes' ToCoreObject overrides fill
		/// and reuse.
		/// </summary>
		internal CoreAxis coreAxis;
		private bool staggerLabels = false;
		#endregion

		#region Ctor

		/// <summary>
		/// Creates AxisBase.
		/// </summary>
		protected AxisBase()
		{
			// The labels collection is attached with this axis as its parent. The minor tick
			// starts from a default Tick with its step set to 0.5 and its length to 5.
			this.labels = new LabelsCollection();
			((IGraphItem)this.labels).AttachParent(this);
			this.TitleFont = new FontInfo();
			this.MajorTick = new Tick();
			Tick minorTick = new Tick();
			minorTick.Step = 0.5;
			minorTick.Length = 5;
			this.MinorTick = minorTick;
			this.Line = new DataDynamics.ActiveReports.Chart.Graphics.Line();
			this.LabelFont = new FontInfo();
			this.Scroll = new AxisScroll();
		}

		/// <summary>
		/// Copies fonts, ticks, line, scroll and labels to the clone.
		/// </summary>
		protected void CopyPropertiesTo(AxisBase clone)
		{
			// Each sub-object is replaced with its Clone() result. The labels are written straight
			// to the field and then attached to the clone as parent, while the other members go
			// through their setters and so raise change notifications.
			clone.TitleFont = (FontInfo)this.titleFont.Clone();
			clone.MajorTick = (Tick)this.majorTick.Clone();
			clone.MinorTick = (Tick)this.minorTick.Clone();
			clone.Line = (DataDynamics.ActiveReports.Chart.Graphics.Line)this.line.Clone();
			clone.LabelFont = (FontInfo)this.labelFont.Clone();
			clone.Scroll = (AxisScroll)this.scroll.Clone();
			clone.labels = (LabelsCollection)this.labels.Clone();
			((IGraphItem)clone.labels).AttachParent(clone);
		}

		protected override void CheckPropertiesValidityImpl(SharpGraph control)
		{
			// Validation is handed to the last entry in Parents when that entry is an Item, so an
			// axis without a parent is not checked.
			if (this.Parent == null)
			{
				return;
			}

			Item parentItem = this.Parents[this.Parents.Length - 1] as Item;
			if (parentItem != null)
			{
				parentItem.ValidateRootProperties();
			}
		}


		#endregion


		#region Properties

		[TypeConverter(typeof(DoubleConverterWithAuto))]
		[DefaultValue(double.NaN)]
		public double TickOffset
		{
			get { return ticksOffset; }
			set { this.ticksOffset = value; }
		}

		[TypeConverter(typeof(DoubleConverterWithAuto))]
		[DefaultValue(double.NaN)]
		public double Position
		{
			get { return position; }
			set
			{
				if (position != value)
				{
					position = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[DefaultValue(true)]
		public bool SmartLabels
		{
			get { return this.smartLabels; }
			set
			{
				if (smartLabels != value)
				{
					smartLabels = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[DefaultValue(typeof(ArrowType), "None"),
		RefreshProperties(RefreshProperties.Repaint)]
		public ArrowType Arrow
		{
			get { return arrowType; }
			set
			{
				// Numbers cast to ArrowType that are not defined members are rejected with
				// InvalidEnumArgumentException before any comparison.
				if (!Enum.IsDefined(typeof(ArrowType), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException("Arrow", (int)value, typeof(ArrowType));
				}
				if (arrowType != value)
				{
					arrowType = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[TypeConverter(typeof(FilteredTypeConverter)),
		DefaultValue(typeof(AxisType), "Numerical"),
		RefreshProperties(RefreshProperties.Repaint)]
		public AxisType AxisType
		{
			get { return this.axisType; }
			set
			{
				if (!Enum.IsDefined(typeof(AxisType), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException("Type", (int)value, typeof(AxisType));
				}
				if (axisType != value)
				{
					// The new value is stored and announced before ValidateRootProperties runs. If
					// validation throws an ArgumentException, the field is restored and the
					// exception rethrown, but the change notification has already gone out.
					AxisType oldValue = axisType;
					axisType = value;
					NotifyOnAnyPropertyChange(value);
					try
					{
						ValidateRootProperties();
					}
					catch (ArgumentException e)
					{
						axisType = oldValue;
						throw e;
					}
				}
			}
		}

		[DefaultValue(double.NaN),
		RefreshProperties(RefreshProperties.Repaint),
		TypeConverter(typeof(DoubleConverterWithAuto))]
		public double Min
		{
			get { return min; }
			set
			{
				// Assigning NaN while already NaN still notifies, because NaN != NaN is true; the
				// same holds for Max and Position.
				if (min != value)
				{
					min = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint),
		TypeConverter(typeof(DoubleConverterWithAuto)),
		DefaultValue(double.NaN)]
		public double Max
		{
			get { return max; }
			set
			{
				if (max != value)
				{
					max = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		internal AxisDirection Direction
		{
			get { return axisDirection; }
			set
			{
				if (axisDirection != value)
				{
					axisDirection = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint),
		DefaultValue("")]
		public string Title
		{
			get { return title; }
			set
			{
				if (title != value)
				{
					title = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[DefaultValue(typeof(FontInfo), "(Default)"),
		RefreshProperties(RefreshProperties.Repaint)]
		public FontInfo TitleFont
		{
			get { return titleFont; }
			set
			{
				// Null is replaced by a fresh default FontInfo. Assigning the instance already
				// held does nothing, but any other instance, even one with equal settings, is
				// stored and announced.
				FontInfo font = value;
				if (font == null)
				{
					font = new FontInfo();
				}
				if (!ReferenceEquals(titleFont, font))
				{
					titleFont = font;
					NotifyOnAnyPropertyChange(font);
				}
			}
		}

		[DefaultValue(typeof(Tick), "(Default)"),
		RefreshProperties(RefreshProperties.Repaint)]
		public Tick MajorTick
		{
			get { return majorTick; }
			set
			{
				// Unlike the font and line properties, a null tick throws. A non-null tick is
				// always stored and announced, even when it is the same instance.
				if (value == null)
				{
					throw new ArgumentNullException("MajorTick");
				}
				majorTick = value;
				NotifyOnAnyPropertyChange(value);
			}
		}

		[DefaultValue(typeof(Tick), "(Default)"),
		RefreshProperties(RefreshProperties.Repaint)]
		public Tick MinorTick
		{
			get { return minorTick; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("MinorTick");
				}
				minorTick = value;
				NotifyOnAnyPropertyChange(value);
			}
		}

		[DefaultValue(typeof(DataDynamics.ActiveReports.Chart.Graphics.Line), "(Default)"),
		RefreshProperties(RefreshProperties.Repaint)]
		public DataDynamics.ActiveReports.Chart.Graphics.Line Line
		{
			get { return line; }
			set
			{
				DataDynamics.ActiveReports.Chart.Graphics.Line line = value;
				if (line == null)
				{
					line = new DataDynamics.ActiveReports.Chart.Graphics.Line();
				}
				if (!ReferenceEquals(this.line, line))
				{
					this.line = line;
					NotifyOnAnyPropertyChange(line);
				}
			}
		}

		[DefaultValue(typeof(FontInfo), "(Default)"),
		RefreshProperties(RefreshProperties.Repaint)]
		public FontInfo LabelFont
		{
			get { return labelFont; }
			set
			{
				FontInfo font = value;
				if (font == null)
				{
					font = new FontInfo();
				}
				if (!ReferenceEquals(labelFont, font))
				{
					labelFont = font;
					NotifyOnAnyPropertyChange(font);
				}
			}
		}

		[DefaultValue(1),
		RefreshProperties(RefreshProperties.Repaint)]
		public int LabelsGap
		{
			get { return labelsGap; }
			set
			{
				// Zero passes here, and CreateCoreAxis later raises it to 1 while labels are
				// visible.
				if (value < 0)
				{
					throw new ArgumentException(ResourceLoader.GetFormattedString("Exception_Argument_InvalidValueNegative", new object[] { value, "LabelsGap" }), "LabelsGap");
				}
				if (labelsGap != value)
				{
					labelsGap = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[DefaultValue("{0}"),
		RefreshProperties(RefreshProperties.Repaint)]
		public string LabelFormat
		{
			get { return labelFormat; }
			set
			{
				// Before storing, the value is formatted once with one argument so that a bad
				// format throws and the old format stays: "{0:N2}" passes, "{1}" or "{0" throws
				// FormatException, and null throws ArgumentNullException.
				if (labelFormat != value)
				{
					/*test*/
					string.Format(value, new object());
					labelFormat = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LabelsCollection Labels
		{
			// Read-only: the collection is created in the constructor and replaced only by
			// CopyPropertiesTo, and its contents are serialized in place.
			get { return this.labels; }
		}

		[DefaultValue(false),
		RefreshProperties(RefreshProperties.Repaint)]
		public bool LabelsInside
		{
			get { return labelsInside; }
			set
			{
				if (labelsInside != value)
				{
					labelsInside = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(true)]
		public bool LabelsVisible
		{
			get { return this.labelsVisible; }
			set
			{
				if (labelsVisible != value)
				{
					labelsVisible = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint),
		TypeConverter(typeof(DoubleConverter)),
		DefaultValue(1.0)]
		public double Scale
		{
			get { return this.scale; }
			set
			{
				// The base-10 log must be a whole number, so only powers of ten pass. For example,
				// 1000 gives 3 and is accepted, 5 gives about 0.699 (remainder about -0.301) and
				// throws, and zero or a negative value gives an infinite or NaN log and throws.
				if (0.0f != Math.IEEERemainder(Math.Log10(value), (double)1))
				{
					throw new ArgumentException(ResourceLoader.GetFormattedString("Exception_Argument_InvalidAxisScaleValue", new object[] { value, "Scale" }), "Scale");
				}
				if (scale != value)
				{
					scale = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(false)]
		public bool DisplayScale
		{
			get { return this.displayScale; }
			set
			{
				if (displayScale != value)
				{
					displayScale = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[DefaultValue(true),
		RefreshProperties(RefreshProperties.Repaint)]
		public bool Visible
		{
			get { return this.visible; }
			set
			{
				if (visible != value)
				{
					visible = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[DefaultValue(false),
		RefreshProperties(RefreshProperties.Repaint)]
		public bool StaggerLabels
		{
			get { return this.staggerLabels; }
			set
			{
				if (staggerLabels != value)
				{
					staggerLabels = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}


		[RefreshProperties(RefreshProperties.Repaint)]
		internal AxisScroll Scroll
		{
			get { return this.scroll; }
			set
			{
				// There is no null check and no change test, so every assignment notifies.
				// CreateCoreAxis skips the scroll bar when this is null.
				this.scroll = value;
				NotifyOnAnyPropertyChange(value);
			}
		}
		protected virtual bool ShouldSerializeScroll()
		{
			// Scroll is serialized when it is missing or when IsDefault reports it differs from
			// its defaults.
			return this.scroll == null ? true : !this.scroll.IsDefault();
		}



		#endregion
		/// <summary>
		/// Builds a new core axis on every call, and the callers cache the result. parentAxis is
		/// null for a standard Axis and is the parent's core axis for a CustomAxis; generation is
		/// forwarded to the font, tick and scroll conversions.
		/// </summary>
		internal CoreAxis CreateCoreAxis(CoreAxis parentAxis, int generation)
		{
			CoreAxis result = null;
			// Every non-categorical type, and a Categorical axis in a Y position, becomes a
			// LogarithmicAxis; only a categorical axis outside the Y positions becomes a
			// PointAxis. LogBase is 2 for Logarithmic and 0 otherwise.
			if (this.AxisType != AxisType.Categorical
				|| (this.AxisType == AxisType.Categorical && isYAxis(this)))
			{
				// This cast assumes that parentAxis is null or a HideableElement.
				LogarithmicAxis logAxis = new LogarithmicAxis((HideableElement)parentAxis, this.Direction);
				logAxis.ShowScaleInTitle = this.DisplayScale;
				logAxis.LabelScale = this.Scale;
				logAxis.LogBase = this.AxisType == AxisType.Logarithmic ? 2d : 0d;
				result = logAxis;
			}
			else
			{
				result = new PointAxis(parentAxis, this.Direction);
			}
			result.Minimum = min;
			result.Maximum = max;
			result.Title = this.Title;
			result.TitleStyle = this.TitleFont.GetCoreObject(generation);
			result.MajorTick = this.majorTick.ToCoreTick(generation);
			// The step is assigned after ToCoreTick, so the core tick's step always equals the
			// wrapper Tick's Step.
			result.MajorTick.Step = this.MajorTick.Step;
			result.MinorTick = this.minorTick.ToCoreTick(generation);
			result.MinorTick.Step = this.MinorTick.Step;
			result.AxisLine = this.Line;
			result.Arrow = (AxisArrowType)this.Arrow;
			result.LabelStyle = this.LabelFont.GetCoreObject(generation);
			// For example, LabelsGap 0 with visible labels gives 1, LabelsGap 3 gives 3, and
			// hidden labels give 0 whatever the gap.
			result.LabelGap = this.labelsVisible
				? Math.Max(this.LabelsGap, 1)
				: 0;
			result.LabelFormat = this.LabelFormat;
			if (this.Labels != null)
			{
				result.Labels.SetLabels(this.Labels.GetLabels());
			}
			result.LabelsInside = this.labelsInside;
			result.Visible = this.visible;
			result.AutoScale = 0;
			// AutoScale starts at zero and gains Min or Max for each NaN or infinite bound, plus
			// SmartLabels when that is enabled. The defaults (both bounds NaN, SmartLabels true)
			// therefore yield all three flags.
			if (double.IsNaN(this.min) || double.IsInfinity(this.min))
			{
				result.AutoScale |= AxisAutoScale.Min;
			}
			if (double.IsNaN(this.max) || double.IsInfinity(this.max))
			{
				result.AutoScale |= AxisAutoScale.Max;
			}
			if (SmartLabels)
                result.AutoScale |= AxisAutoScale.SmartLabels;
			if(scroll != null)
			{
				result.ScrollBar = this.scroll.GetCoreObject(generation);
			}
			result.CrossingValue = this.position;
			result.TickOffset = this.ticksOffset;
			result.StaggerLabels = staggerLabels;
			// The axis registers itself as mouse handler only when NeedMouseHandling reports a
			// need.
			if (((IMouseEnabled)this).NeedMouseHandling())
			{
				result.MouseHandler = this;
			}
			return result;

		}

		/// <summary>
		/// A CustomAxis takes its answer from its parent Axis, or false when it has none. A
		/// standard axis reads its index in the owning AxesCollection as a StandardAxis value and
		/// answers true for AxisY or AxisY2; without a collection the answer is false.
		/// </summary>
		private static bool isYAxis(AxisBase axis)
		{
			bool result = false;
			if (axis is CustomAxis)
			{
				result = ((CustomAxis)axis).Parent != null ? isYAxis(((CustomAxis)axis).Parent) : false;
			}
			else
			{
				AxesCollection axesCollection = ((IGraphItem)axis).Parent as AxesCollection;
				if (axesCollection == null)return false;
				StandardAxis standardAxis = (StandardAxis)axesCollection.IndexOf(axis);
				result = (standardAxis == StandardAxis.AxisY || standardAxis == StandardAxis.AxisY2);
			}
			return result;
		}
	}
}
