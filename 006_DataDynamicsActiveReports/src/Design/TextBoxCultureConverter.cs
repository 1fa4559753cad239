/*
 * Edits a TextBox control's culture name as text and offers a fixed drop-down of culture names.
 * The conversions only map empty text to null and null to empty text. No name is checked against
 * the list or against CultureInfo, so a typed name that is not in the list passes through as is.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Summary description for TextBoxCultureConverter.
	/// </summary>
	internal class TextBoxCultureConverter : TypeConverter
	{
		public TextBoxCultureConverter()
		{
		}
		/// <summary>
		/// Strings are accepted as input; every other source type is left to the base converter.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context,Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}
		/// <summary>
		/// Strings are the only extra target type; other requests go to the base converter.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context,Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo(context,destinationType);
		}
		/// <summary>
		/// Strings are not trimmed, so " " stays a one-character name while "" becomes null.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context,CultureInfo culture,object val)
		{
			if (val==null)
			{
				return val;
			}
			if (val is string)
			{
				if (((string)val).Length == 0)
				{
					return null;
				}
				return val;
			}
			return base.ConvertFrom(context,culture,val);
		}
		/// <summary>
		/// A non-null value is returned as the same object, not formatted; null yields "" so a
		/// cleared culture shows as a blank cell.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context,CultureInfo culture,object val, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (val != null)
				{
					return val;
				}
				return string.Empty;
			}
			return base.ConvertTo(context,culture, val, destinationType);
		}

		/// <summary>
		/// True for every context; instances that are not TextBox controls then receive null from
		/// GetStandardValues.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}		
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ARControl ar = context.Instance as ARControl;
			// Only a TextBox instance gets the list, and the array is built anew on each call,
			// with no cache between calls.
			if (ar != null && ar is DataDynamics.ActiveReports.TextBox)
			{
				// The entries mix neutral culture names such as "de" with specific ones such as
				// "de-DE" and are mostly grouped by language, with the neutral name before its
				// regions. A few carry a script suffix, for example "sr-SP-Latn" and "sr-SP-Cyrl".
				// The returned collection keeps the order written here.
				string[] values = new string[]
			{
				"ar", 
				"ar-SA", 
				"ar-IQ", 
				"ar-EG", 
				"ar-LY", 
				"ar-DZ", 
				"ar-MA", 
				"ar-TN", 
				"ar-OM", 
				"ar-YE", 
				"ar-SY", 
				"ar-JO", 
				"ar-LB", 
				"ar-KW", 
				"ar-AE", 
				"ar-BH", 
				"ar-QA", 
				"bg",
				"bg-BG", 
				"ca", 
				"ca-ES",
				"zh-CHS", 
				"zh-TW", 
				"zh-CN", 
				"zh-HK", 
				"zh-SG", 
				"zh-MO", 
				"zh-CHT", 
				"cs",
				"cs-CZ", 
				"da", 
				"da-DK", 
				"de", 
				"de-DE", 
				"de-CH", 
				"de-AT", 
				"de-LU", 
				"de-LI", 
				"el",
				"el-GR", 
				"en", 
				"en-US", 
				"en-GB", 
				"en-AU", 
				"en-CA", 
				"en-NZ", 
				"en-IE", 
				"en-ZA",
				"en-JM", 
				"en-CB", 
				"en-BZ", 
				"en-TT", 
				"en-ZW", 
				"en-PH", 
				"es", 
				"es-MX",
				"es-ES", 
				"es-GT", 
				"es-CR", 
				"es-PA", 
				"es-DO", 
				"es-VE", 
				"es-CO", 
				"es-PE",
				"es-AR", 
				"es-EC", 
				"es-CL", 
				"es-UY", 
				"es-PY", 
				"es-BO", 
				"es-SV", 
				"es-HN",
				"es-NI", 
				"es-PR",
				"fi", 
				"fi-FI", 
				"fr", 
				"fr-FR", 
				"fr-BE", 
				"fr-CA", 
				"fr-CH", 
				"fr-LU",
				"fr-MC", 
				"he", 
				"he-IL", 
				"hu", 
				"hu-HU", 
				"is", 
				"is-IS", 
				"it",
				"it-IT",
				"it-CH", 
				"ja", 
				"ja-JP",
				"ko", 
				"ko-KR",
				"nl", 
				"nl-NL",
				"nl-BE", 
				"no", 
				"nb-NO", 
				"nn-NO", 
				"pl", 
				"pl-PL", 
				"pt", 
				"pt-BR", 
				"pt-PT", 
				"ro",
				"ro-RO", 
				"ru", 
				"ru-RU", 
				"hr", 
				"hr-HR",
				"sr-SP-Latn", 
				"sr-SP-Cyrl", 
				"sk", 
				"sk-SK",
				"sq", 
				"sq-AL",
				"sv", 
				"sv-SE",
				"sv-FI", 
				"th", 
				"th-TH", 
				"tr", 
				"tr-TR", 
				"ur", 
				"ur-PK", 
				"id",
				"id-ID", 
				"uk", 
				"uk-UA",
				"be", 
				"be-BY", 
				"sl", 
				"sl-SI", 
				"et", 
				"et-EE", 
				"lv",
				"lv-LV", 
				"lt", 
				"lt-LT", 
				"fa", 
				"fa-IR", 
				"vi", 
				"vi-VN", 
				"hy", 
				"hy-AM", 
				"az",
				"az-AZ-Latn", 
				"az-AZ-Cyrl", 
				"eu", 
				"eu-ES", 
				"mk", 
				"mk-MK", 
				"af", 
				"af-ZA", 
				"ka", 
				"ka-GE",
				"fo", 
				"fo-FO",
				"hi", 
				"hi-IN",
				"ms", 
				"ms-MY",
				"ms-BN", 
				"kk", 
				"kk-KZ", 
				"ky", 
				"ky-KZ", 
				"sw", 
				"sw-KE",
				"uz", 
				"uz-UZ-Latn", 
				"uz-UZ-Cyrl", 
				"tt", 
				"tt-RU", 
				"pa", 
				"pa-IN", 
				"gu", 
				"gu-IN", 
				"ta", 
				"ta-IN",
				"te", 
				"te-IN",
				"kn", 
				"kn-IN",
				"mr", 
				"mr-IN", 
				"sa", 
				"sa-IN", 
				"mn", 
				"mn-MN", 
				"gl", 
				"gl-ES", 
				"kok", 
				"kok-IN",
				"syr", 
				"syr-SY",
				"div", 
				"div-MV", 
				"sr" 		
			};
				// The collection wraps the array just built, so each call hands out a separate
				// instance.
				return new TypeConverter.StandardValuesCollection(values);
			}			
			return null;
		}	
	}
}
