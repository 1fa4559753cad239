/*
 * Converts Border values to and from one comma-separated string of Key=Value pairs, with the
 * ExpandableObjectConverter base handling other types and expansion. Reading builds a new Border,
 * splits the text with SplitPairs, and passes each value to the Color or BorderLineStyle type
 * converter before storing it on the matching side. Writing emits a side's style only when it is
 * not None and its colour only when it is not Black. Reading such text back leaves the omitted
 * properties at a new Border's own values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.Collections;

namespace DataDynamics.ActiveReports 
{
	public class BorderConverter : ExpandableObjectConverter 
	{
		/// <summary>
		/// Strings are accepted so that typed text can be parsed; any other source type goes to the
		/// base converter.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			if (sourceType == typeof(string)) 
			{
				return true;
			}
			return base.CanConvertFrom (context, sourceType);
		}


		/// <summary>
		/// Keys are matched case-sensitively and are not trimmed, so " TopColor" or an unknown key
		/// is skipped. A pair whose value holds another '=' splits into more than two parts and is
		/// skipped too.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
		{
			if (value.GetType() == typeof(string)) 
			{
				string[] mstr;
				Border br = new Border();
				string strValue = value as string;
				// An empty string gives one piece with no '=', which matches no key, so the result
				// is a new Border with nothing changed; "(None)" is read the same way.
				foreach (string str in SplitPairs(strValue))
				{
					mstr = str.Split('=');
					if (mstr.Length == 2) 
					{
						switch (mstr[0]) 
						{
							case "TopColor":
								// The culture argument is not passed on; each value goes through
								// the nested converter's plain ConvertFromString.
								br.TopColor = (Color) TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(mstr[1]);
								break;
							case "LeftColor":
								br.LeftColor = (Color) TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(mstr[1]);
								break;
							case "BottomColor":
								br.BottomColor = (Color) TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(mstr[1]);
								break;
							case "RightColor":
								br.RightColor = (Color) TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(mstr[1]);
								break;
							case "TopStyle":
								br.TopStyle = (BorderLineStyle) TypeDescriptor.GetConverter(typeof(BorderLineStyle)).ConvertFromString(mstr[1]);
								break;
							case "LeftStyle":
								br.LeftStyle = (BorderLineStyle) TypeDescriptor.GetConverter(typeof(BorderLineStyle)).ConvertFromString(mstr[1]);
								break;
							case "BottomStyle":
								br.BottomStyle = (BorderLineStyle) TypeDescriptor.GetConverter(typeof(BorderLineStyle)).ConvertFromString(mstr[1]);
								break;
							case "RightStyle":
								br.RightStyle = (BorderLineStyle) TypeDescriptor.GetConverter(typeof(BorderLineStyle)).ConvertFromString(mstr[1]);
								break;
						} 
					}
				}
				return br;
			}
			return base.ConvertFrom (context, culture, value);
		}


		// Splits on ',' but joins a piece with no '=' back onto the previous piece, so that
		// colour values holding commas stay whole.
		private static string[] SplitPairs(string text)
		{
			// Example: "TopColor=10, 20, 30,TopStyle=Solid" splits into "TopColor=10", " 20", "
			// 30" and "TopStyle=Solid", and the two middle pieces are joined back, giving
			// "TopColor=10, 20, 30" and "TopStyle=Solid". A first piece with no '=' stays as its
			// own part because nothing comes before it.
			ArrayList parts = new ArrayList();
			foreach (string piece in text.Split(','))
			{
				if (piece.IndexOf('=') < 0 && parts.Count > 0)
				{
					parts[parts.Count - 1] = (string) parts[parts.Count - 1] + "," + piece;
				}
				else
				{
					parts.Add(piece);
				}
			}
			return (string[]) parts.ToArray(typeof(string));
		}


		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
		{
			if (destinationType == typeof(string)) 
			{
				return true;
			} 
			return base.CanConvertTo (context, destinationType);
		}


		/// <summary>
		/// Sides are written in the order Top, Bottom, Left, Right, each with its style before its
		/// colour, and commas go only between entries. A Border with every style None and every
		/// colour Black gives an empty string, and a null value gives "(None)".
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
		{
			if (destinationType == typeof(string)) 
			{
				string str = "";
				if (value != null) 
				{
					Border br = (Border) value;
					if (br.TopStyle != BorderLineStyle.None) 
					{
						str = str + string.Format("TopStyle={0}", br.TopStyle.ToString()); 
					}
					if (br.TopColor != Color.Black) 
					{
						if (str.Length != 0) 
						{
							str = str + ",";
						}
						str = str + string.Format("TopColor={0}", TypeDescriptor.GetConverter(typeof(Color)).ConvertToString(br.TopColor));
					}
					if (br.BottomStyle != BorderLineStyle.None) 
					{
						if (str.Length != 0) 
						{
							str = str + ",";
						}
						str = str + string.Format("BottomStyle={0}", br.BottomStyle.ToString()); 
					}
					if (br.BottomColor != Color.Black) 
					{
						if (str.Length != 0) 
						{
							str = str + ",";
						}
						str = str + string.Format("BottomColor={0}", TypeDescriptor.GetConverter(typeof(Color)).ConvertToString(br.BottomColor));
					}
					if (br.LeftStyle != BorderLineStyle.None) 
					{
						if (str.Length != 0) 
						{
							str = str + ",";
						}
						str = str + string.Format("LeftStyle={0}", br.LeftStyle.ToString()); 
					}
					if (br.LeftColor != Color.Black) 
					{
						if (str.Length != 0) 
						{
							str = str + ",";
						}
						str = str + string.Format("LeftColor={0}", TypeDescriptor.GetConverter(typeof(Color)).ConvertToString(br.LeftColor));
					}
					if (br.RightStyle != BorderLineStyle.None) 
					{
						if (str.Length != 0) 
						{
							str = str + ",";
						}
						str = str + string.Format("RightStyle={0}", br.RightStyle.ToString()); 
					}
					if (br.RightColor != Color.Black) 
					{
						if (str.Length != 0) 
						{
							str = str + ",";
						}
						str = str + string.Format("RightColor={0}", TypeDescriptor.GetConverter(typeof(Color)).ConvertToString(br.RightColor));
					}
				} 
				else 
				{
					str = "(None)";
				} 
				return str;
			} 
			return base.ConvertTo (context, culture, value, destinationType);
		}
	}
}
