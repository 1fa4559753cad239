/*
 * Lets designer code serialization rebuild a RectangleF property by describing it as a call to its
 * four-float constructor with the current X, Y, Width and Height. All other conversions fall
 * through to the base converter.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Drawing;
using System.Reflection;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Summary description for RectangleFTypeConverter.
	/// </summary>
	public class RectangleFTypeConverter : TypeConverter
	{
		/// <summary>
		/// CanConvertTo
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor)) 
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// ConvertTo
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,object value,Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor)) 
			{
				ConstructorInfo ctor;
				// For an InstanceDescriptor request the value must be a RectangleF, because this
				// cast throws on any other type.
				RectangleF c = (RectangleF)value;
				Type[] types = new Type[4];
				types[0] = typeof(float);
				types[1] = typeof(float);
				types[2] = typeof(float);
				types[3] = typeof(float);
				// The argument order matches the constructor's parameters: x, y, width, height.
				// For example, a rectangle at (1, 2) sized 3 by 4 is described as new
				// RectangleF(1, 2, 3, 4).
				ctor = typeof(RectangleF).GetConstructor(types);
					object[] args = new object[4];
					args[0] = c.X;
					args[1] = c.Y;
					args[2] = c.Width;
					args[3] = c.Height;
					return new InstanceDescriptor(ctor, args);
			}
			return base.ConvertTo (context, culture,value,destinationType);
		}
	}
}
