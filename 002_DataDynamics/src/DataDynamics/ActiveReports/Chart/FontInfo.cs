using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Xml.Serialization;

namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>
	/// Contains font information.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(FontInfo.Converter))]
	[Editor(typeof(Styling.StyleEditor),typeof(UITypeEditor))]
	public sealed class FontInfo : Item, ISerializable
	{
		private const string _defaultName = "Arial";
		private const int _defaultSize = 10;

		private Color	_color;
		private Font	_font;
		private float	_angle;

		internal global::ChartCore.LabelTextStyle CoreObject = null;
		int _generationNumber = 0;

		/// <summary>
		/// Creates a clone of this Font instance.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			// The base clone shares the font and the cached style; the font is copied and the
			// cache reset so the clone builds its own style and never shares it.
			FontInfo cloned = (FontInfo)base.Clone();
			cloned._font = (Font) _font.Clone();
			cloned.CoreObject = null;
			cloned._generationNumber = 0;
			return cloned;
		}

		private FontInfo(SerializationInfo info,StreamingContext context)
		{
			Color = (Color)info.GetValue("Color",typeof(Color));
			Font = (Font)info.GetValue("Font",typeof(Font));
			Angle = (float)info.GetValue("Angle",typeof(float));
		}

		/// <summary>
		/// Creates a new instance of the FontInfo class.
		/// </summary>
		/// <param name="color"></param>
		/// <param name="font"></param>
		/// <param name="angle"></param>
		/// <remarks></remarks>
		public FontInfo(Color color,Font font,float angle)
		{
			Color = color;
			Font = font;
			Angle = angle;
		}

		/// <summary>
		/// Creates a new instance of the FontInfo class.
		/// </summary>
		/// <param name="color"></param>
		/// <param name="font"></param>
		public FontInfo(Color color,Font font) : this(color,font,0f)
		{
		}

		/// <exclude></exclude>
		public void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			info.AddValue("Color",_color);
			info.AddValue("Font",_font);
			info.AddValue("Angle",_angle);
		}

		/// <exclude></exclude>
		void ISerializable.GetObjectData(SerializationInfo info,StreamingContext context)
		{
			GetObjectData(info, context);
		}

		/// <summary>
		/// Creates a new instance of the FontInfo class.
		/// </summary>
		public FontInfo() : this(Color.Black,new Font(_defaultName,_defaultSize))
		{
		}

		/// <summary>
		/// Gets or sets the <see cref="Color"/> of this font.
		/// </summary>
		[DefaultValue(typeof(Color), "Black")]
		[RefreshProperties(RefreshProperties.All)]
		public Color Color
		{
			get {return _color;}
			set
			{			
				// Empty or unnamed colors are ignored, so the current color is kept rather than
				// replaced by an unusable value.
				if (value.IsEmpty || value.ToString().Length == 0)
					return;
				if (_color != value)
				{
					_color = value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets the angle for this <see cref="Font"/>.
		/// </summary>
		/// <remarks>The default value is 0.</remarks>
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue( 0f)]
		public float Angle
		{
			get {return _angle;}
			set 
			{
				float angle;
				// The angle is kept in the range -180 to 180; for example 370 becomes 10 and 190
				// becomes -170.
				angle = (float) Math.IEEERemainder(value,360);
				if (_angle != angle)
				{
					_angle = angle;
					NotifyOnAnyPropertyChange(angle);
				}
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="Font"/> instance.
		/// </summary>
		[XmlIgnore]
		[RefreshProperties(RefreshProperties.All)]
		public Font Font
		{
			get {return _font;}
			set 
			{
				Font font = value;
				// A null font is replaced by a 10-point Arial, so Font is never null and Equals
				// and GetHashCode can call it safely.
				if (font == null)
					font = new Font(_defaultName,_defaultSize);
				// Compared by reference, so assigning an equal but distinct Font still raises a
				// change notification.
				if (!ReferenceEquals(_font,font))
				{
					_font = font;					
					NotifyOnAnyPropertyChange(font);
				}
			}
		}

		internal global::ChartCore.LabelTextStyle GetCoreObject(int generation)
		{
			// The cached style is rebuilt when a property changed, when none exists yet, or when a
			// nonzero generation differs from the one it was built for; generation 0 reuses the
			// cache.
			if (((IGraphItem)this).IsDirty || CoreObject == null || (generation != 0 && generation != _generationNumber))
			{
				CoreObject = new global::ChartCore.LabelTextStyle();
				CoreObject.TextColor = Color;
				CoreObject.Font = Font;
				// The angle is passed on through the style's OutlineWidth member.
				CoreObject.OutlineWidth = Angle;
				((IGraphItem)this).IsDirty = false;
				_generationNumber = generation;
			}

			return CoreObject;
		}

		/// <summary>
		/// Determines whether the specified <see cref="Object"/> is equal to the current <see cref="Object"/>.
		/// </summary>
		/// <param name="obj">The obj object to compare.</param>
		/// <returns>The value true if the specified object is equal to the current one; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			if (obj is FontInfo)
			{
				FontInfo fontInfo = (FontInfo) obj;
				return	Color.Equals(fontInfo.Color)
					&& Font.Equals(fontInfo.Font)
					&& Angle.Equals(fontInfo.Angle);
			}
			return base.Equals(obj);
		}

		/// <summary>
		/// Gets the hash code for the current <see cref="Object"/>.
		/// </summary>
		/// <returns>The hash code for the current instance.</returns>
		public override int GetHashCode() 
		{
			// Combines the same three values Equals compares, so equal instances give equal hash
			// codes.
			return Color.GetHashCode() ^ Font.GetHashCode() ^ Angle.GetHashCode();
		}
	
		/// <exclude/>
		/// <summary>
		/// Represents the conversion class.
		/// </summary>
		[Browsable(false)]
		public class Converter : TxExpandableObjectConverter
		{
			/// <exclude/>
			public override bool CanConvertFrom(ITypeDescriptorContext context,Type sourceType)
			{
				if (sourceType == typeof(string))
					return true;
				return base.CanConvertFrom (context, sourceType);
			}

			/// <exclude/>
			public override object ConvertFrom(ITypeDescriptorContext context,CultureInfo culture,object value) 
			{
				// A string is taken as a style name and looked up in the style manager;
				// ConvertTo(string) writes that name back.
				if (value is string)
					return Styling.StyleManager.GetValue(typeof(FontInfo),(string)value);
				return base.ConvertFrom(context,culture,value);
			}
		
			/// <exclude/>
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
			{
				if (destinationType == typeof(InstanceDescriptor))
					return true;
				return base.CanConvertTo(context,destinationType);
			}
		
			/// <exclude/>
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
			{
				if (destinationType == null)
					throw new ArgumentNullException("destinationType");
				if (destinationType == typeof(string) && value is FontInfo)
					return Styling.StyleManager.GetName(value);
				if (destinationType == typeof(InstanceDescriptor) && value is FontInfo)
				{
					// If no descriptor can be built, falls through to the base converter.
					InstanceDescriptor descriptor = ObjectCloner.TryCreateInstanceDescriptor(value);
					if (descriptor != null)
						return descriptor;
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}
}
