/*
 * Represents one standard chart axis that turns its settings into a cached ChartCore axis and
 * tells its owning AxesCollection to recalculate min/max whenever its dirty flag changes.
 * ToCoreObject builds the core axis through the inherited CreateCoreAxis and keeps it until the
 * axis is dirty or a different non-zero generation is requested. Clone drops that cache so a copy
 * builds its own.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using DataDynamics.ActiveReports.Chart.InternalC;
using ChartCore;

namespace DataDynamics.ActiveReports.Chart
{
	[TypeConverter(typeof(AxisTypeConverter))]
	[DesignerSerializer(typeof(NodeSerializer), typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))]
	public sealed class Axis : AxisBase, IEqualsByProperties
	{
		/// <summary>
		/// CopyPropertiesTo gives the clone its own fonts, ticks, line, scroll and labels. Clearing
		/// coreAxis makes the clone's first ToCoreObject call build a new core axis.
		/// </summary>
		public override object Clone()
		{
			Axis c = (Axis)base.Clone();
			CopyPropertiesTo(c);
			c.__coreObjGeneration = 0;
			c.coreAxis = null;
			return c;
		}
		#region Fields
		private int __coreObjGeneration = 0;
		#endregion
		#region Ctor
		/// <summary> Creates a new default Axis instance.
		/// </summary>
		public Axis() : base()
		{
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Name
		{
			get { return base.Name; }
			// Standard axes get their names only through SetNameInternal, so any public assignment
			// throws.
			set { throw new InvalidOperationException("Can't change name for standard axis"); }
		}

		internal void SetNameInternal(string name)
		{
			base.Name = name;
		}
		#endregion

		protected override bool IsDirty
		{
			set
			{
				// Returning on an unchanged value means the owning collection recalculates min/max
				// only when the flag actually flips.
				if (this.IsDirty == value)
				{
					return;
				}
				base.IsDirty = value;
				AxesCollection axesCollection = ((IGraphItem)this).Parent as AxesCollection;
				if (axesCollection != null)
				{
					axesCollection.ForceMinMaxRecalculation();
				}
			}
		}


		#region Properties
		internal override ObjectBase ToCoreObject(int generation)
		{
		    // Generation 0 never forces a rebuild. With a cache built at generation 3, a request
		    // for 3 or 0 reuses it, while a request for 4 rebuilds it.
		    if (((IGraphItem)this).IsDirty || coreAxis == null || (generation != 0 && generation != __coreObjGeneration))
		    {
                coreAxis = CreateCoreAxis(null, generation);
                ((IGraphItem)this).IsDirty = false;
                __coreObjGeneration = generation;
                ApplyAntiAliasMode(coreAxis);
		    }

            return coreAxis;
		}
		#endregion

		#region IEqualsByProperties Members

		bool IEqualsByProperties.EqualsByProperties(object obj)
		{
			if (obj is Axis)
			{
				Axis axis = (Axis)obj;
				// Labels match when both are null, or when they have equal counts and each pair
				// passes the != check in order.
				if (this.Labels == null && axis.Labels != null ||
				    axis.Labels == null && this.Labels != null)
				{
					return false;
				}
				if (this.Labels != null && axis.Labels != null)
				{
					if (this.Labels.Count == axis.Labels.Count)
					{
						for (int i=0;i<this.Labels.Count;i++)
						{
							if (this.Labels[i] != axis.Labels[i]) return false;
						}
					}
					else
					{
						return false;
					}
				}
				// Arrow, SmartLabels, Position, TickOffset and StaggerLabels take no part in the
				// comparison.
				if (!this.AxisType.Equals(axis.AxisType)) return false;
				if (!this.Min.Equals(axis.Min)) return false;
				if (!this.Max.Equals(axis.Max)) return false;
				if (!this.Title.Equals(axis.Title)) return false;
				if (!this.TitleFont.Equals(axis.TitleFont)) return false;
				if (!this.MajorTick.Equals(axis.MajorTick)) return false;
				if (!this.MinorTick.Equals(axis.MinorTick)) return false;
				if (!this.Line.Equals(axis.Line)) return false;
				if (!this.LabelFont.Equals(axis.LabelFont)) return false;
				if (!this.LabelsGap.Equals(axis.LabelsGap)) return false;
				if (this.LabelFormat != axis.LabelFormat) return false;
				if (!this.LabelsInside.Equals(axis.LabelsInside)) return false;
				if (!this.Scale.Equals(axis.Scale)) return false;
				if (!this.DisplayScale.Equals(axis.DisplayScale)) return false;
				if (!this.Visible.Equals(axis.Visible)) return false;
				if (!this.LabelsVisible.Equals(axis.LabelsVisible)) return false;
				return true;
			}
			// Arguments that are not an Axis fall back to base.Equals.
			return base.Equals(obj);
		}

		#endregion
	}
}
