using System;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing.Design;
using DataDynamics.ActiveReports.Chart.Graphics;
using DataDynamics.ActiveReports.Chart.Globalization;

namespace DataDynamics.ActiveReports.Chart
{	/// <summary>
	/// projection defines the way one to many coordinates are mapped to chart coordinates.
	/// </summary>
	[TypeConverter(typeof(Converter))]
	public sealed class Projection : Item
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="Projection"/> class using the identity projection.
		/// </summary>
        public Projection()
            : this(ProjectionType.Identical, 0.1f, 0.1f, 0f, 0f)
        {
        }

        public Projection(ProjectionType projectionType, float projectionDX, float projectionDY)
            : this(projectionType, projectionDX, projectionDY, 0f, 0f)
        {
            
        }	
		/// <summary>
		/// Initializes a new instance of the <see cref="Projection"/> class using the specified <see cref="ProjectionType"/>, ProjectionDX, ProjectionDY, HorizontalRotation and VerticalRotation
		/// </summary>
		/// <param name="projectionType">Value indicating the types of projection.</param>
		/// <param name="projectionDX">Value indicating the depth by the X axis; default is 0.1f</param>
		/// <param name="projectionDY">Value indicating the depth by the Y axis; default is 0.1f</param>
		/// <param name="horizontalRotation">Value indicating the horizontal rotation angle.</param>
		/// <param name="verticalRotation">Value indicating the vertical rotation angle.</param>
        public Projection(ProjectionType projectionType, float projectionDX, float projectionDY, float horizontalRotation, float verticalRotation)
            : this(projectionType, projectionDX, projectionDY, horizontalRotation, verticalRotation, 50f)
        {
            
        }	

		/// <summary>
		/// Initializes a new instance of the <see cref="Projection"/> class using the specified <see cref="ProjectionType"/>, ProjectionDX, ProjectionDY, HorizontalRotation, VerticalRotation and PerspectiveRatioPct
		/// </summary>
		/// <param name="projectionType">Value indicating the types of projection.</param>
		/// <param name="projectionDX">Value indicating the depth by the X axis; default is 0.1f</param>
		/// <param name="projectionDY">Value indicating the depth by the Y axis; default is 0.1f</param>
		/// <param name="horizontalRotation">Value indicating the horizontal rotation angle.</param>
		/// <param name="verticalRotation">Value indicating the vertical rotation angle.</param>
		/// <param name="perspectiveRatio">Value indicating the perspective ratio.</param>
		public Projection(ProjectionType projectionType, float projectionDX, float projectionDY, float horizontalRotation, float verticalRotation, float perspectiveRatio)
		{
			// ProjectionType is assigned first, but the other setters do not depend on it. DX and
			// DY are validated here, so an out-of-range argument makes construction throw.
			ProjectionType = projectionType;
            ProjectionDX = projectionDX;
            ProjectionDY = projectionDY;
            HorizontalRotation = horizontalRotation;
			VerticalRotation = verticalRotation;
			PerspectiveRatioPct = perspectiveRatio;
		}
		#endregion

		#region Clone

		/// <summary>
		/// Clones the current projection.
		/// </summary>
		/// <returns>The cloned projection.</returns>
		public override object Clone()
		{
			object result = base.Clone();
			return result;
		}
		/// <summary>
		/// Always reports not dirty, whatever the property changes.
		/// </summary>
		protected override bool IsDirty
		{
			get {return false;}
        }
		#endregion

        #region ProjectionType

        /// <summary>
        /// The field initializers are overwritten by every constructor. The default constructor
        /// sets DX and DY to 0.1, which matches the DefaultValue attributes, not the 0 initializer.
        /// </summary>
        private ProjectionType pt = ProjectionType.Identical;
        [RefreshProperties(RefreshProperties.All)]
        [XmlAttribute("Type")]
        [DefaultValue(typeof(ProjectionType), "Identical")]
        public ProjectionType ProjectionType
        {
            get { return pt; }
            set
            {
                // Undefined enum values, such as casted integers, are rejected before they are
                // assigned.
                if (!Enum.IsDefined(typeof(ProjectionType), value))
                    throw new InvalidEnumArgumentException("ProjectionType",
                        (int)value, typeof(ProjectionType));
                // The notification is raised only on a real change, unlike the rotation setters.
                if (pt != value)
                {
                    pt = value;
                    NotifyOnAnyPropertyChange(value);
                }
            }
        }
        #endregion

        #region ProjectionDX

        const float _min_ProjectionDX = 0;
        const float _max_ProjectionDX = 3;

        float dx = _min_ProjectionDX;
        [XmlAttribute("DX")]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(0.1f)]
        public float ProjectionDX
        {
            get { return dx; }
            set
            {
                // Valid range is 0 to 3 inclusive. A value outside it throws before the field
                // changes, so the stored value stays in range. Because 0.1f is a legal default,
                // the constructors pass validation.
                if (value < _min_ProjectionDX || value > _max_ProjectionDX)
                    throw new ArgumentException(ResourceLoader.GetFormattedString("Exception_Argument_InvalidRange", value, "ProjectionDX", _min_ProjectionDX, _max_ProjectionDX), "ProjectionDX");
                if (dx != value)
                {
                    dx = value;
                    NotifyOnAnyPropertyChange(value);
                }
            }
        }
        #endregion

        #region ProjectionDY

        const float _min_ProjectionDY = 0;
        const float _max_ProjectionDY = 3;

        float dy = _min_ProjectionDY;
        [XmlAttribute("DY")]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(0.1f)]
        public float ProjectionDY
        {
            get { return dy; }
            set
            {
                if (value < _min_ProjectionDY || value > _max_ProjectionDY)
                    throw new ArgumentException(ResourceLoader.GetFormattedString("Exception_Argument_InvalidRange", value, "ProjectionDY", _min_ProjectionDY, _max_ProjectionDY), "ProjectionDY");
                if (dy != value)
                {
                    dy = value;
                    NotifyOnAnyPropertyChange(value);
                }
            }
        }

        #endregion

        #region HorizontalRotation / VerticalRotation

        float hrot = 0f;
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(0f)]
		public float HorizontalRotation
		{
			get {return hrot;}
			set 
			{
				// The rotation angles and the perspective ratio accept any value, and every
				// assignment raises a change notification, even when the value is unchanged.
				// Clamping happens only through ClampHorizontalRotation/ClampVerticalRotation.
				hrot = value;
				NotifyOnAnyPropertyChange(value);
			}
		}

		float vrot = 0f;
        [DefaultValue(0f)]
		[RefreshProperties(RefreshProperties.All)]
		public float VerticalRotation
		{
			get {return vrot;}
			set 
			{
				vrot = value;
				NotifyOnAnyPropertyChange(value);
			}
		}
		#endregion

		#region	PerspectiveRatioPct
		float persp = 50;
		[DefaultValue(50f)]
		[RefreshProperties(RefreshProperties.All)]
		public float PerspectiveRatioPct
		{
			get {return persp;}
			set 
			{
				persp = value;
				NotifyOnAnyPropertyChange(value);
			}
		}
		#endregion

		#region MinVerticalRotation / MaxVerticalRotation
		private float MinVerticalRotation
		{
			get
			{
				// An orthogonal projection shifts the lower bound by the angle of the DY offset.
				// For example, DY = 0.1 gives atan(0.1) ≈ 5.71°, so the range becomes about
				// −95.71° to 84.29°. Other projection types keep −90° to 90°.
				if (ProjectionType == ProjectionType.Orthogonal)
                    return -90f - (float)(Math.Atan(ProjectionDY) / Math.PI * 180d);
				return -90f;
			}
		}

		private float MaxVerticalRotation
		{
			// The allowed range is always 180° wide and starts at the minimum, so it follows any
			// offset change.
			get {return MinVerticalRotation + 180;}
		}
		#endregion

		#region MinHorizontalRotation / MaxHorizontalRotation
		private float MinHorizontalRotation
		{
			get
			{
				// Same rule as the vertical bound, but it uses DX. DX = 3 gives atan(3) ≈ 71.57°,
				// so the range becomes about −161.57° to 18.43°.
				if (ProjectionType == ProjectionType.Orthogonal)
                    return -90f - (float)(Math.Atan(ProjectionDX) / Math.PI * 180d);
				return -90;
			}
		}

        private float MaxHorizontalRotation
        {
            get { return MinHorizontalRotation + 180; }
        }

		#endregion

        /// <summary>
        /// Returns true when the surface faces the viewer, with a and b as angles in radians and
        /// dx, dy as the depth offsets. The value is the view component of the rotated normal:
        /// cos(a)·cos(b) − dx·sin(b) − dy·sin(a)·cos(b). With a = b = 0 it is 1, so the surface
        /// faces the viewer whatever the offsets. Zero counts as facing.
        /// </summary>
        internal static bool IsFacingViewer(double a, double b, double dx, double dy)
        {
            return -dx * Math.Sin(b) - dy * Math.Sin(a) * Math.Cos(b) + Math.Cos(a) * Math.Cos(b) >= 0;
        }

        internal float ClampHorizontalRotation(float angle)
        {
            // Min is applied before Max, so the lower bound wins if the two ever cross. The width
            // is 180, so they do not cross. NaN input is not clamped by Math.Min/Max and passes
            // through.
            angle = (float)Math.Max(Math.Min(angle, MaxHorizontalRotation), MinHorizontalRotation);
            return angle;
        }

        internal float ClampVerticalRotation(float angle)
        {
            angle = (float)Math.Max(Math.Min(angle, MaxVerticalRotation), MinVerticalRotation);
            return angle;
        }

        #region Equality
        /// <summary>
        /// Determines whether the specified <see cref="Object"/> is equal to the current <see cref="Projection"/>.
        /// </summary>
        /// <param name="obj">The <see cref="Object"/> to compare to the current <see cref="Projection"/>.</param>
        /// <returns><B>true</B> if the specified <see cref="Object"/> is equal to the current <see cref="Projection"/>; otherwise, <B>false</B></returns>
        public override bool Equals(object obj)
        {
            if (obj is Projection)
            {
                Projection proj = (Projection)obj;
                // PerspectiveRatioPct is not part of equality, so two projections that differ only
                // in perspective compare equal.
                return ProjectionType.Equals(proj.ProjectionType) &&
                    ProjectionDX.Equals(proj.ProjectionDX) &&
                    ProjectionDY.Equals(proj.ProjectionDY) &&
                    VerticalRotation.Equals(proj.VerticalRotation) &&
                    HorizontalRotation.Equals(proj.HorizontalRotation);
            }
            else
                return base.Equals(obj);
        }

        /// <summary>
        /// Returns a hash code for the current <see cref="Projection"/>.
        /// </summary>
        /// <returns>A hash code for the current <see cref="Projection"/></returns>
        public override int GetHashCode()
        {
            // The hash comes from the base class, not from the compared fields.
            return base.GetHashCode();
        }

        #endregion

        #region Converter

        /// <summary>
        /// Type converter class for <see cref="Projection"/>.
        /// </summary>
        [Browsable(false)]
		public class Converter : TxExpandableObjectConverter
		{
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
			{
                PropertyDescriptorCollection pdc = base.GetProperties(context, value, attributes);
                
                //filter out the properties if they are not relevant in the current projection mode.
				if (((Projection)value).ProjectionType == ProjectionType.Identical)
                    pdc = ObjectCloner.FilterPropertyDescriptors(pdc, new string[] { "ProjectionDX", "ProjectionDY", "HorizontalRotation", "VerticalRotation", "PerspectiveRatioPct" });
                
				if (((Projection)value).ProjectionType == ProjectionType.Orthogonal)
                    pdc = ObjectCloner.FilterPropertyDescriptors(pdc, new string[] { "PerspectiveRatioPct" });
                
				if (((Projection)value).ProjectionType == ProjectionType.Perspective)
                    pdc = ObjectCloner.FilterPropertyDescriptors(pdc, new string[] { "ProjectionDX", "ProjectionDY" });

                // Sorting gives the designer a fixed order no matter which properties remain.
                pdc = pdc.Sort(new string[] { "ProjectionType", "ProjectionDX", "ProjectionDY", "HorizontalRotation", "VerticalRotation", "PerspectiveRatioPct" });
				
				return pdc;
			}

			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				if (destinationType==typeof(InstanceDescriptor))
					return true;
				return base.CanConvertTo (context, destinationType);
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				#region Check Arguments
                if (destinationType == null)
                    throw new ArgumentNullException("destinationType");
				#endregion

				if (destinationType==typeof(string) && value is Projection)
				{
					// Converts to an empty display string, so the designer shows the object only
					// as expandable.
					return "";
				}
				if (destinationType==typeof(InstanceDescriptor) && value is Projection)
				{
					// Falls back to the base conversion when no instance descriptor can be built.
					InstanceDescriptor id = ObjectCloner.TryCreateInstanceDescriptor(value);
					if (id!=null)
						return id;
				}

				return base.ConvertTo (context, culture, value, destinationType);
			}

			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				if (sourceType==typeof(string))
					return true;
				return base.CanConvertFrom (context, sourceType);
			}
			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				string s = value as string;
				// Only "(Default)" produces a new default projection. Other strings go to the base
				// converter.
				if (s=="(Default)")
					return new Projection();
				return base.ConvertFrom (context, culture, value);
			}
		}

		#endregion
    }
}
