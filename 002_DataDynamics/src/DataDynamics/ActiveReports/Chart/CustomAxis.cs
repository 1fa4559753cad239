/*
 * Describes a secondary axis tied to a standard Axis through Parent, from which it takes its
 * direction and whose core axis it uses when building its own. ToCoreObject returns null until a
 * Parent is set, and it adds the derived-bound flags and placement values to the core axis.
 * Marking the axis dirty also marks its parent dirty. ClearIngoingReferences points series that
 * use this axis back to the parent.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using DataDynamics.ActiveReports.Chart.InternalC;
using ChartCore;

namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>
	/// CustomAxis is basically a Axis with additional options like axes placement and customizable range.
	/// </summary>
	[DesignerSerializer(typeof(NodeSerializer), typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))]
	[TypeConverter(typeof(CustomAxisTypeConverter))]
	public sealed class CustomAxis : AxisBase
	{
		/// <summary>
		/// Clearing the cached core axis and its generation makes the clone build its own core axis
		/// on first use.
		/// </summary>
		public override object Clone()
		{
			CustomAxis c = (CustomAxis)base.Clone();
			CopyPropertiesTo(c);
			c.coreObjGeneration = 0;
			c.coreAxis = null;
			return c;
		}
		#region Fields
		private Axis parent = null;
		/// <summary>
		/// MinDerived and MaxDerived default to true, and the placement values default to NaN,
		/// which is shown as Auto.
		/// </summary>
		private	bool minDerrived	= true;
		private	bool maxDerrived	= true;
		private	double placementLength	= double.NaN;
		private	double placementLocation	= double.NaN;
		#endregion

		private int coreObjGeneration = 0;
		#region Ctor
		public CustomAxis()
		{
		}
		#endregion

		#region Properties

		[DefaultValue(null),
		RefreshProperties(RefreshProperties.Repaint)]
		public Axis Parent
		{
			get { return parent; }
			set
			{
				// Only a non-null parent updates Direction, so clearing Parent keeps the last
				// direction.
				if (parent != value)
				{
					parent = value;
					if (value != null)
					{
						Direction = value.Direction;
					}
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(true)]
		public bool MinDerived
		{
			get { return this.minDerrived; }
			set
			{
				if (minDerrived != value)
				{
					minDerrived = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(true)]
		public bool MaxDerived
		{
			get { return this.maxDerrived; }
			set
			{
				if (maxDerrived != value)
				{
					maxDerrived = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint),
		TypeConverter(typeof(DoubleConverterWithAuto)),
		DefaultValue(Double.NaN)]
		public double PlacementLength
		{
			get { return this.placementLength; }
			set
			{
				// NaN passes, since NaN < 0 is false, so Auto can be restored, while any negative
				// length throws.
				if (value < 0.0)
				{
					throw new ArgumentException(Globalization.ResourceLoader.GetFormattedString("Exception_Argument_InvalidValueNegative", new object[] { value, "PlacementLength" }), "PlacementLength");
				}
				if (placementLength != value)
				{
					placementLength = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint),
		TypeConverter(typeof(DoubleConverterWithAuto)),
		DefaultValue(Double.NaN)]
		public double PlacementLocation
		{
			get { return this.placementLocation; }
			set
			{
				if (placementLocation != value)
				{
					placementLocation = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}
		#endregion

		protected override bool IsDirty
		{
			get
			{
				return base.IsDirty;
			}
			set
			{
				base.IsDirty = value;
				if (value && this.parent != null)
				{
// force parent recalc so that the MinMax won't miss default values
					((IGraphItem)parent).IsDirty = true;
				}
			}
		}
		internal override ObjectBase ToCoreObject(int generation)
		{
		    // With no Parent the method returns null and leaves any earlier cache untouched.
		    // Otherwise the parent's core axis is fetched with the same generation, and this axis
		    // is built on it.
		    if (((IGraphItem)this).IsDirty || coreAxis == null || (generation != 0 && generation != coreObjGeneration))
		    {
                if (Parent == null) return null;
                CoreAxis parentAxis = (CoreAxis)Parent.GetCoreObject(generation);
                coreAxis = CreateCoreAxis(parentAxis, generation);
                coreAxis.MaxDerived = maxDerrived;
                coreAxis.MinDerived = minDerrived;
                coreAxis.PlacementLength = placementLength;
                coreAxis.PlacementLocation = PlacementLocation;
                ((IGraphItem)this).IsDirty = false;
                coreObjGeneration = generation;
		    }

		    // Unlike in Axis, anti-aliasing is applied on every call, including when the cached
		    // axis is returned.
		    ApplyAntiAliasMode(coreAxis);

		    return coreAxis;
		}

		override internal void ClearIngoingReferences()
		{
			// For each Series among the parents that uses this axis as AxisX or AxisY, that
			// reference is switched to Parent. Exceptions from those setters are swallowed so the
			// loop continues, and then the base cleanup runs.
			if (Parents == null)
				return;

			foreach (object x in Parents)
			{
				Series ser = x as Series;
				if (ser != null)
				{
					try
					{
						// remove ingoing references only.
						if (object.ReferenceEquals(ser.AxisX, this)) ser.AxisX = this.Parent;
						if (object.ReferenceEquals(ser.AxisY, this)) ser.AxisY = this.Parent;
					}
					catch {}
				}
			}

			base.ClearIngoingReferences ();
		}
	}
}
