using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;

namespace DataDynamics.ActiveReports.Document
{
    /// <summary>
    /// Converts Document object to string and vice-versa.
    /// </summary>
    public class DocumentTypeConverter : ExpandableObjectConverter
    {
		#region CanConvertFrom
		
        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of a Document.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param> 
        /// <param name="sourceType">A Type that represents the type you wish to convert from. </param> 
        /// <returns></returns>
        /// <remarks>Supports conversion from strings.</remarks>
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType) 
		{
            // Strings are accepted so a document can be typed as a name in a property grid; every
            // other source type is left to the base converter.
            if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}
		
		#endregion CanConvertFrom
		
		#region CanConvertTo
		
        /// <summary>
        /// Returns whether this converter can convert the object to the specified type,
        /// using the specified context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context. </param> 
        /// <param name="destinationType">A Type that represents the type you wish to convert to. </param> 
        /// <returns></returns>
        /// <remarks>Supports conversion to strings and to InstanceDescriptor.</remarks>
        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType) 
		{
			if (destinationType == typeof(string)) 
			{
				return true;
			}
			// InstanceDescriptor support lets the designer write code that rebuilds the document
			// from its name alone.
			if (destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		#endregion CanConvertTo
		
		#region ConvertFrom
		
        /// <summary>
        /// Converts the given object to the type of a Document.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context. </param> 
        /// <param name="culture">CultureInfo. If a null reference (Nothing in Visual Basic) is passed, the current culture is assumed. </param> 
        /// <param name="value">The Object to convert. </param> 
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) 
		{
            // Only the name survives a string round trip; any other state of the document is not
            // carried by the string.
            if (value is string)
            {
                string s = value as string;
                // A fresh Document is built for each conversion, so two conversions of the same
                // name give two separate objects.
                Document doc = new Document();
                doc.Name = s;
                return doc;
            }

            return base.ConvertFrom(context, culture, value);
        }
		
		#endregion ConvertFrom
		
		#region ConvertTo
		
        /// <summary>
        /// Converts the given object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context. </param> 
        /// <param name="culture">CultureInfo. If a null reference (Nothing in Visual Basic) is passed, the current culture is assumed. </param> 
        /// <param name="value">The Object to convert. </param> 
        /// <param name="destinationType">The Type to convert the value parameter to.</param> 
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, 
			System.Type destinationType) 
		{
			if (destinationType == typeof(string))
			{
                // The value is expected to be a Document; any other type makes the cast yield null
                // and the Name read throws.
                Document doc = value as Document;
                return doc.Name;
			}
			
			// Converts to an executable object that constructs
			// the component.
			//
			if (destinationType == typeof(InstanceDescriptor)) 
			{
                Document doc = value as Document;
                System.Type t = doc.GetType();
                // The descriptor relies on the runtime type having a public constructor taking a
                // single string; if it has none, GetConstructor returns null.
                MemberInfo info = t.GetConstructor(new System.Type[] { typeof(string) });
                // The name is the only constructor argument, matching what ConvertFrom restores.
                return new InstanceDescriptor(info, new object[] { doc.Name });
            }
			
			return base.ConvertTo(context, culture, value, destinationType);
		}
		
		#endregion ConvertTo
		
	} // class DocumentTypeConverter
	
} // namespace DataDynamics.ActiveReports.Document
