/*
 * Describes a chart light by its type, source point and directional ratio, with validation on each
 * setter and equality across those three values. The nested Converter controls how a light is
 * presented and serialized in a designer. It filters the Source and DirectionalRatio descriptors
 * for ambient lights and emits an instance descriptor for code generation. It also turns the
 * string "(Default)" back into a default light.
 */
namespace DataDynamics.ActiveReports.Chart
{
	#region Imports
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Globalization;
	using System.Reflection;
	using DataDynamics.ActiveReports.Chart.Globalization;
	using DataDynamics.ActiveReports.Chart.Graphics;
	using DataDynamics.ActiveReports.Chart.InternalC;
	#endregion

	[TypeConverter(typeof(Light.Converter))]
	public sealed class Light : Item
	{
		#region IsDirty

		/// <summary>
		/// Reading IsDirty through this override always yields false for a light.
		/// </summary>
		protected override bool IsDirty
		{
			get
			{
				return false;
			}
		}
		#endregion

		public override object Clone()
		{
			// Source is deep-copied so the copy does not share the point with this light.
			Light light = (Light)base.Clone();

			//	Clone nested components.
			light.Source = (Point3d)_source.Clone();

			return light;
		}

		/// <summary>
		/// The default light is ambient, with its source at (10, 40, 20) and a ratio of 0.5,
		/// matching the DefaultValue attributes on the properties.
		/// </summary>
		public Light()
			: this(new Point3d(10, 40, 20), LightType.Ambient, 0.5F) 
		{
		}

		/// <summary>
		/// Values go through the property setters, so an undefined type or a ratio outside 0 to 1
		/// throws here too, and source must not be null.
		/// </summary>
		public Light(Point3d source, LightType type, float directionalRatio)
		{
			Source = source;
			Type = type;
			DirectionalRatio = directionalRatio;
		}

		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(typeof(LightType), "Ambient")]
		public LightType Type
		{
			get { return _type; }
			set
			{
				if (!Enum.IsDefined(typeof(LightType), value))
					throw new InvalidEnumArgumentException("LightType", (int)value, typeof(LightType));

				if (_type != value)
				{
					_type = value;
					((IGraphItem) this).IsDirty = true;
				}
			}
		}

		[DefaultValue(typeof(Point3d), "10; 40; 20")]
		[RefreshProperties(RefreshProperties.All)]
		public Point3d Source
		{
			get { return _source; }
			set
			{
				_source = value;
				((IGraphItem)value).AttachParent(this);
			}
		}

		[DefaultValue(0.5F)]
		[RefreshProperties(RefreshProperties.All)]
		public float DirectionalRatio
		{
			get { return _directionalRatio; }
			set
			{
				// The negated comparisons reject NaN as well as out-of-range values: for NaN both
				// comparisons are false, so the check throws. A value of 1.5 also throws, while 0
				// and 1 are accepted.
				if (!(value >= 0.0F) || !(value <= 1.0F))
				{
					throw new ArgumentException(
						ResourceLoader.GetFormattedString("Exception_Argument_InvalidRange" , new object[] { value , 
						"DirectionalRatio" , 0.0F , 1.0F }) , "DirectionalRatio");
				}

				if (_directionalRatio != value)
				{
					_directionalRatio = value;
					((IGraphItem) this).IsDirty = true;
				}
			}
		}

		#region Fields
		private Point3d _source;
		private LightType _type;
		private float _directionalRatio;
		#endregion

		#region ValueImplMembers

		/// <summary>
		/// Indicates whether this instance of light and a specified object are equal.
		/// </summary>
		/// <param name="obj">Another object to compare to.</param>
		/// <returns>true if obj and this instance are the same type and represent the same value; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			// Two lights are equal when source, type and ratio all match; any other object falls
			// back to the base comparison.
			if (obj is Light)
			{
				Light light = (Light)obj;
				bool ret =
					Source.Equals(light.Source) &&
					Type.Equals(light.Type) &&
					DirectionalRatio.Equals(light.DirectionalRatio);
				return ret;
			}
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion

		[Browsable(false)]
		public class Converter : TxExpandableObjectConverter
		{
			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
			{
				PropertyDescriptorCollection pd = base.GetProperties(context , value , attributes);
				Light light = (Light)value;
				// For an ambient light the descriptor set is filtered with the Source and
				// DirectionalRatio names; other types get the full set.
				if (light.Type == LightType.Ambient)
					return ObjectCloner.FilterPropertyDescriptors(pd , new string[] { "Source" , "DirectionalRatio" });
				return pd;
			}
		
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				if (destinationType == typeof(InstanceDescriptor))
					return true;
				return base.CanConvertTo(context, destinationType);
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == null)
					throw new ArgumentNullException("destinationType");
				// A light converts to an empty string; when ObjectCloner yields no instance
				// descriptor, conversion falls back to the base converter.
				if (destinationType == typeof(string) && value is Light)
					return "";
				if (destinationType == typeof(InstanceDescriptor) && value is Light)
				{
					InstanceDescriptor id = ObjectCloner.TryCreateInstanceDescriptor(value);
					if (id != null)
						return id;
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}

			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				if (sourceType == typeof(string))
					return true;
				return base.CanConvertFrom(context, sourceType);
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				string s = value as string;
				// Only the exact string "(Default)" builds a new default light; any other string
				// goes to the base converter.
				if (s == "(Default)")
					return new Light();
				return base.ConvertFrom(context, culture, value);
			}
		}
	}
}
