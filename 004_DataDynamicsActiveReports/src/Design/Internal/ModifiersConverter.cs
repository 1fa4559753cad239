/*
 * Converts between access-modifier display names and ModifierValue codes 0 to 4, for property
 * editing and code serialization. GetStandardValues supplies the five names for a drop-down list.
 * ConvertFrom maps a chosen name to a code without regard to case. ConvertTo maps a code back to
 * its name, or to an InstanceDescriptor that rebuilds the value through the ModifierValue(short)
 * constructor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;


namespace DataDynamics.ActiveReports.Design.Internal
{
	public class ModifiersConverter : TypeConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
            string[] nameList = {
                                    "Public",
                                    "Protected",
                                    "Protected Internal",
                                    "Internal",
                                    "Private"
                                };

            return new StandardValuesCollection(nameList);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;

			return base.CanConvertFrom (context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
				return true;

			return base.CanConvertTo (context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				// Starts at 4 (Private) because there is no case for "Private". That name, and any
				// unrecognized text, falls through and yields 4.
				short nModifier = 4;

				// ToUpperInvariant makes the match independent of culture, so "protected internal"
				// and "Protected Internal" both give 2.
				switch(((string) value).ToUpperInvariant())
				{
					case "PUBLIC":
						nModifier = 0;
						break;

					case "PROTECTED":
						nModifier = 1;
						break;

					case "PROTECTED INTERNAL":
						nModifier = 2;
						break;

					case "INTERNAL":
						nModifier = 3;
						break;
				}
				
				return new ModifierValue((short)nModifier);
			}
			return base.ConvertFrom (context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object val, Type destinationType)
		{
			if (destinationType == null) throw new ArgumentNullException("destinationType");

			if ((destinationType == typeof(string)) && (val is ModifierValue))
			{
				switch(((ModifierValue)val).Value)
				{
					case 0:
						return "Public";
						
					case 3:
						return "Internal";

					case 4:
						return "Private";

					case 1:
						return "Protected";

					case 2:
						return "Protected Internal";

					// Codes outside 0 to 4 return an empty string instead of throwing.
					default:
						return "";
				}
			}

			// An InstanceDescriptor lets a code serializer emit a constructor call with the stored
			// code instead of setting properties.
			if ((destinationType == typeof(InstanceDescriptor)) && val is ModifierValue)
			{
				short strVal = (short)((ModifierValue)val).Value;
				
				ConstructorInfo cInfo = typeof(ModifierValue).GetConstructor(new Type[] {typeof(short)});
				if (cInfo != null)
				{
					object[] Values = new object[1];
					Values[0] = strVal;

					return new InstanceDescriptor(cInfo,Values);
				}
			}
			// Other target types, or a value that is not a ModifierValue, go to the base
			// converter. For string it uses ToString; for other types it throws
			// NotSupportedException.
			return base.ConvertTo(context, culture, val, destinationType);
		}
	}
}
