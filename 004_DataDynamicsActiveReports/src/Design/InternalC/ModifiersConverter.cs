/*
 * Converts a modifier code between the five access-level names shown in the property grid and
 * ModifierValue instances. It also converts to an InstanceDescriptor so designer serialization can
 * rebuild a value through ModifierValue's short constructor. Codes run 0 Public, 1 Protected, 2
 * Protected Internal, 3 Internal, 4 Private.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Reflection;

namespace DataDynamics.ActiveReports.Design.InternalC
{
	/// <summary>
	/// Summary description for ModifiersConverter.
	/// </summary>
	public class ModifiersConverter:TypeConverter{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Listed in the same order as codes 0 to 4.
			string[]values={
                "Public",
                "Protected",
                "Protected Internal",
                "Internal",
                "Private"};
			return new StandardValuesCollection(values);
		}
		
		public override bool CanConvertFrom(ITypeDescriptorContext context,System.Type sourceType)
		{
			if(sourceType==typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context,sourceType);
		}
		
		/// <summary>
		/// InstanceDescriptor is declared here; the string case is left to the base converter's
		/// answer.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context,System.Type destinationType)
		{
			if(destinationType==typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context,destinationType);
		}
		
		public override object ConvertFrom(ITypeDescriptorContext context,System.Globalization.CultureInfo culture,object value)
		{
			if(value is string)
			{
				// Any text that matches none of the cases, including "Private" and unknown words,
				// yields code 4.
				short modifierValue=4;
				// Comparison ignores case through invariant upper-casing, so "protected internal"
				// maps to 2.
				switch(((string)value).ToUpper(System.Globalization.CultureInfo.InvariantCulture))
				{
                    case "PUBLIC":
                        modifierValue=0;
						break;
                    case "PROTECTED":
                        modifierValue = 1;
						break;
                    case "PROTECTED INTERNAL":
                        modifierValue = 2;
						break;
                    case "INTERNAL":
                        modifierValue = 3;
						break;
				}
				return new ModifierValue(modifierValue);
			}
			return base.ConvertFrom(context,culture,value);
		}

		public override object ConvertTo(ITypeDescriptorContext context,System.Globalization.CultureInfo culture,object val,System.Type destinationType)
		{
			if(destinationType==null)
			{
				// A null destination type throws before any conversion is tried.
				throw new System.ArgumentNullException(global::Resources.Localizer.GetLocalizedString("UnitConverterArgumentError","destinationType"));
			}
			if((destinationType==typeof(string))&&val is ModifierValue)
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
				}
                // A code outside 0 to 4 becomes an empty string.
                return "";
			}
			if(destinationType==typeof(InstanceDescriptor)&&val is ModifierValue)
			{
				short cc=((ModifierValue)val).Value;
                // Serializing looks up the ModifierValue(short) constructor and passes the code as
                // its only argument; if none is found, the base converter handles the request.
                ConstructorInfo ctor = typeof(ModifierValue).GetConstructor(new System.Type[] { typeof(short) });
				if(ctor!=null)
				{
					object[] args=new object[1];
					args[0]=cc;
					return new InstanceDescriptor(ctor,args);
				}
			}
			return base.ConvertTo(context,culture,val,destinationType);
		}
	}
}
