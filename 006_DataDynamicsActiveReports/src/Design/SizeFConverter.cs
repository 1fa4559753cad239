/*
 * Lets the designer edit a SizeF as one line of text in ruler units or as two expandable child
 * rows, and lets it serialize the value as a constructor call. Text is parsed by DesignerSettings
 * and formatted in cm or in; the stored width and height stay in inches. The child rows use
 * FloatTypeConverter. After a row changes, the grid rebuilds the whole value through
 * CreateInstance.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Reflection;

namespace DataDynamics.ActiveReports.Design
{
	internal class SizeFConverter : ExpandableObjectConverter
	{
		public SizeFConverter()
		{
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}

			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// Advertised so that designer serialization can ask ConvertTo for an
			// InstanceDescriptor.
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Parsing is left to DesignerSettings; text it rejects falls through to the base
			// converter, which cannot read strings and raises an exception.
			if (value is string && Resources.DesignerSettings.TryParseMeasurementPair((string)value, out float w, out float h, culture))
				return new SizeF(w, h);

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object val, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException(Resources.DesignerSettings.GetString("UnitConverterArgumentError", "destinationType"));
			}

			if (destinationType == typeof(string) && val is SizeF)
			{
				SizeF size = (SizeF)val;

				if (culture == null)
				{
					culture = CultureInfo.CurrentCulture;
				}

				// With a culture whose list separator is "," this is ", ", so (1.5, 2) inches
				// shows as "1.5, 2 in".
				string separator = culture.TextInfo.ListSeparator + " ";
				float width = size.Width;
				float height = size.Height;
				if (Resources.DesignerSettings.RulerUnits == MeasurementUnits.Metric)
				{
					// In metric the same size shows as "3.81, 5.08 cm", because each side is
					// multiplied by 2.54 and kept to two decimals.
					return string.Format("{0:0.##}{2}{1:0.##} cm", width * (2.54f), height * (2.54f), separator);
				}
				return string.Format("{0:0.###}{2}{1:0.###} in", width, height, separator);
			}

			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && val is SizeF)
			{
				SizeF size = (SizeF)val;
				// Describes the value as new SizeF(width, height); if that constructor is not
				// found, the base converter is called instead.
				ConstructorInfo ctor = typeof(SizeF).GetConstructor(new Type[] { typeof(float), typeof(float) });
				if (ctor != null)
				{
					return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ctor, new object[] { size.Width, size.Height });
				}
			}

			return base.ConvertTo(context, culture, val, destinationType);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext aContext)
		{
			return true;
		}

		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Called by the property grid after a child row is edited; the dictionary must hold boxed
		/// floats under "Width" and "Height", or the cast throws.
		/// </summary>
		public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
		{
			return new SizeF(
				(float)propertyValues["Width"],
				(float)propertyValues["Height"]
				);
		}

		/// <summary>
		/// Both rows use FloatTypeConverter, so each side is shown and typed in the same ruler
		/// units as the combined text.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptor[] properties = new PropertyDescriptor[2];

			properties[0] = TypeDescriptor.CreateProperty(
				typeof(SizeF),
				"Width",
				typeof(float),
				BrowsableAttribute.Yes,
				new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
				new DescriptionAttribute(Resources.DesignerSettings.GetString("DesigerWidthDesc", "Width of an object.")),
				new TypeConverterAttribute(typeof(FloatTypeConverter)),
				CategoryAttribute.Design );

			properties[1] = TypeDescriptor.CreateProperty(
				typeof(SizeF),
				"Height",
				typeof(float),
				BrowsableAttribute.Yes,
				new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
				new DescriptionAttribute(Resources.DesignerSettings.GetString("DesigerHeightDesc", "Height of an object.")),
				new TypeConverterAttribute(typeof(FloatTypeConverter)),
				CategoryAttribute.Design );

		   // The sort fixes the row order to Width, then Height.
		   return new PropertyDescriptorCollection (properties).Sort(new string[] { "Width", "Height" });
		}
	}
}
