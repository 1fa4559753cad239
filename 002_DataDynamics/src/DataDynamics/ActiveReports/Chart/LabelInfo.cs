using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;

using DataDynamics.ActiveReports.Chart.Graphics;
using DataDynamics.ActiveReports.Chart.Styling;
using DataDynamics.ActiveReports.Chart.Globalization;
using System.Security.Permissions;

namespace DataDynamics.ActiveReports.Chart
{
	using Line = DataDynamics.ActiveReports.Chart.Graphics.Line;
	/// <summary>
	/// Contains label information.
	/// </summary>
	[Editor(typeof(StyleEditor),typeof(UITypeEditor))]
	[TypeConverter(typeof(LabelInfo.Converter))]
	public sealed class LabelInfo : DrawCustomizableItem
	{
		internal const string DefaultFormat = "{Value}";

		private Graphics.Line	_border;
		private Backdrop		_backdrop;
		private FontInfo		_font;
		private string			_format;
		private Alignment		_alignment;
		private global::ChartCore.PointLabel which;
		private string	_internalFormat = null;
		private int		_generationNumber = 0;

		/// <summary>
		/// Creates a clone of this LabelInfo instance.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			// The parts are cloned and reattached through the setters so the clone owns its own
			// border, backdrop and font, and rebuilds its cached label.
			LabelInfo cloned = (LabelInfo) base.Clone();
			cloned.Border = (Line) _border.Clone();
			cloned.Backdrop = (Backdrop) _backdrop.Clone();
			cloned.Font = (FontInfo) _font.Clone();
			cloned.which = null;
			cloned._generationNumber = 0;
			return cloned;
		}

		/// <exclude/>
		protected override void CheckPropertiesValidityImpl(SharpGraph control)
		{
			object dataSource = control.DataSource;
			// Checks the format string against the current data source of the control.
			Series.SeriesLabelFormatter.ValidateFormat(Format,dataSource);
		}

		/// <summary>
		/// Creates a new instance of the LabelInfo class.
		/// </summary>
		/// <remarks></remarks>
		public LabelInfo() : this(new Line(),new Backdrop(),new FontInfo(),DefaultFormat,Alignment.Bottom)
		{
		}
		
		/// <summary>
		/// Creates a new instance of the LabelInfo class.
		/// </summary>
		/// <param name="antiAliasMode"></param>
		public LabelInfo( AntiAliasMode antiAliasMode ) : this(new Line(),new Backdrop(),new FontInfo(),DefaultFormat,Alignment.Bottom, antiAliasMode)
		{
		}

		/// <summary>
		/// Creates a new instance of the LabelInfo class using the specified parameters.
		/// </summary>
		/// <param name="border"></param>
		/// <param name="backdrop"></param>
		/// <param name="font"></param>
		/// <param name="format"></param>
		/// <param name="alignment"></param>
		/// <remarks></remarks>
		public LabelInfo(Line border,Backdrop backdrop,FontInfo font,string format,Alignment alignment)
		{
			Border = border;
			Backdrop = backdrop;
			Font = font;
			Format = format;
			Alignment = alignment;
		}

		/// <summary>
		/// Creates a new instance of the LabelInfo class using the specified parameters.
		/// </summary>
		/// <param name="border"></param>
		/// <param name="backdrop"></param>
		/// <param name="font"></param>
		/// <param name="format"></param>
		/// <param name="alignment"></param>
		/// <param name="antiAliasMode"></param>
		/// <remarks></remarks>
		public LabelInfo(Line border,Backdrop backdrop,FontInfo font,string format,Alignment alignment,AntiAliasMode antiAliasMode) : base( antiAliasMode )
		{
			Border = border;
			Backdrop = backdrop;
			Font = font;
			Format = format;
			Alignment = alignment;
		}

		/// <summary>
		/// Gets or sets the <see cref="Line"/> for this label.
		/// </summary>
		[DefaultValue(typeof(Line),"(Default)")]
		[RefreshProperties(RefreshProperties.All)]
		public Line Border
		{
			get {return _border;}
			set
			{
				// Attaching the parent links the child to this label; a null value would fail
				// here.
				_border = value;
				((IGraphItem)value).AttachParent(this);
			}
		}

		/// <summary>
		/// Gets or sets the backdrop for this label.
		/// </summary>
		/// <remarks></remarks>
		[DefaultValue(typeof(Backdrop),"(Default)")]
		[RefreshProperties(RefreshProperties.All)]
		public Backdrop Backdrop
		{
			get {return _backdrop;}
			set
			{
				_backdrop = value;
				((IGraphItem)value).AttachParent(this);
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="FontInfo"/> for this label.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(typeof(FontInfo),"(Default)")]
		public FontInfo Font
		{
			get {return _font;}
			set
			{
				_font = value;
				((IGraphItem)value).AttachParent(this);
			}
		}

		/// <summary>
		/// Gets or sets the format of the label.
		/// </summary>
		[DefaultValue(DefaultFormat)]
		[RefreshProperties(RefreshProperties.All)]
		public string Format
		{
			get {return _format;}
			set
			{
				// The new format is applied first so validation sees it, and restored if
				// validation throws, leaving the label unchanged.
				string oldValue = _format;
				_format = value;

				try
				{
					ValidateRootProperties();
				}
				catch (ArgumentException ex)
				{
					_format = oldValue;
					// Rethrowing this way resets the exception's stack trace.
					throw ex;
				}

				((IGraphItem)this).IsDirty = true;
			}
		}

		/// <summary>
		/// When set, overrides Format for the text of the drawn label.
		/// </summary>
		internal string InternalFormat
		{
			get {return _internalFormat;}
			set {_internalFormat = value;}
		}

		/// <summary>
		/// Gets or sets the alignment of the label.
		/// </summary>
		[DefaultValue(typeof(Alignment),"Bottom")]
		[RefreshProperties(RefreshProperties.All)]
		public Alignment Alignment
		{
			get {return _alignment;}
			set
			{
				_alignment = value;
				((IGraphItem)this).IsDirty = true;
			}
		}

		internal override global::ChartCore.ObjectBase ToCoreObject(int generation)
		{
			// Same cache rule as FontInfo: rebuilt when dirty, missing, or for a different nonzero
			// generation.
			if (((IGraphItem)this).IsDirty || which == null || (generation != 0 && generation != _generationNumber))
			{
				which = new global::ChartCore.PointLabel();
				which.Outline = _border;
				// Child styles are built with the same generation so they are rebuilt together
				// with the label.
				which.Fill = (global::ChartCore.BackdropElement) _backdrop.GetCoreObject(generation);
				which.Style = _font.GetCoreObject(generation);
				if (_internalFormat != null)
					which.Text = _internalFormat;
				else
					which.Text = _format;
				// Cast by numeric value, so the two enumerations must keep matching values.
				which.Alignment = (global::ChartCore.ItemPlacement) _alignment;
				((IGraphItem)this).IsDirty = false;
				_generationNumber = generation;
			}

			// Applied on every call, even when the cached label is reused.
			ApplyAntiAliasMode(which);
			return which;
		}

		/// <summary>
		/// Determines whether the specified <see cref="Object"/> is equal to the current <see cref="Object"/>.
		/// </summary>
		/// <param name="obj">The obj object to compare.</param>
		/// <returns>The value true if the specified object is equal to the current one; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			if (obj is LabelInfo)
			{
				LabelInfo labelInfo = (LabelInfo) obj;
				bool result =	Border.Equals(labelInfo.Border)
					&& Backdrop.Equals(labelInfo.Backdrop)
					&& Font.Equals(labelInfo.Font)	
					&& Format.Equals(labelInfo.Format)
					&& Alignment.Equals(labelInfo.Alignment);
				return result;
			}
			return base.Equals(obj);
		}

		/// <summary>
		/// Gets the hash code for the current <see cref="Object"/>.
		/// </summary>
		/// <returns>The hash code for the current instance.</returns>
		public override int GetHashCode() 
		{
			// Uses the same five members as Equals.
			return  Border.GetHashCode() ^ Backdrop.GetHashCode() ^ Font.GetHashCode() ^ Format.GetHashCode() ^ Alignment.GetHashCode();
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
			public override object ConvertFrom(ITypeDescriptorContext context,System.Globalization.CultureInfo culture,object value) 
			{
				if (value is string)
					return StyleManager.GetValue(typeof(LabelInfo),(string)value);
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
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) 
			{
				if (destinationType == null)
					throw new ArgumentNullException("destinationType");
				if (destinationType == typeof(string) && value is LabelInfo)
					return StyleManager.GetName(value);
				if (destinationType == typeof(InstanceDescriptor) && value is LabelInfo)
				{
					InstanceDescriptor descriptor = ObjectCloner.TryCreateInstanceDescriptor(value);
					if (descriptor != null)
						return descriptor;
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}
}
