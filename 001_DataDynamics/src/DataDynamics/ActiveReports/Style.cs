using System.Drawing;
using App.Styling;

namespace DataDynamics.ActiveReports
{

	/// <summary>
	/// Summary description for Style.
	/// </summary>
	public class Style
	{
		private IStyleBase _rule;

		/// <summary>
		/// The wrapper holds the rule itself, so changes through it reach the style sheet directly.
		/// </summary>
		internal Style(IStyleBase rule)
		{
			_rule = rule;
		}

		/// <summary>
		/// Gets the parent style.
		/// </summary>
		public Style Parent
		{
			get
			{
				// Each call creates a new wrapper, so two reads of Parent are not reference-equal.
				if (_rule.Parent != null)
					return new Style(_rule.Parent);
				else
					return null;
			}
		}

		/// <summary>
		/// Gets the style name.
		/// </summary>
		public string Name
		{
			get{return _rule.Name;}
		}


		/// <summary>
		/// Gets/Sets the style value for output.
		/// </summary>
		public string Value
		{
			get{return _rule.CssText;}
			set{_rule.CssText = value;}
		}

		/// <summary>
		/// Gets/sets font name in style.
		/// </summary>
		public object FontName
		{
			//If Font name was not assigned, return null.
			get
			{
				// The cast throws InvalidCastException if the rule is not an ElementStyle.
				ElementStyle rule = (ElementStyle)this._rule;
				return rule.HasFontFamily? null:this._rule.FontFamily;
			}
			set
			{
				this._rule.FontFamily = (value as string);
			}
		}

		/// <summary>
		/// Gets/sets font size (float) in style.
		/// </summary>
		public object FontSize
		{
			//If font size was not assigned, return null.
			get
			{
                ElementStyle rule = (ElementStyle)this._rule;
                return rule.HasFontSize? null:(object)(this._rule.FontSize);
			}
			set
			{
				ElementStyle rule = (ElementStyle)this._rule;
				// A null value resets the size; any other value must be a boxed float or the cast
				// throws.
				if (value == null)
					rule.HasFontSize = true;
				else
					this._rule.FontSize = (float)value;
			}
		}

		/// <summary>
		/// Gets/Sets bold in font style.
		/// When user sets this property to null, the bold setting is cleared,
		/// user can also set Bold = true to set font to bold.
		/// If font bold was not assigned, return null.
		/// </summary>
		public object FontBold
		{
			get
			{
				ElementStyle rule = (ElementStyle)this._rule;
				if (rule.HasFontWeight)
					return null;
				return this._rule.FontWeight == CssFontWeight.Bold? true : false;
			}
			set
			{
				ElementStyle rule = (ElementStyle)this._rule;
				// A null value clears the weight; a non-null value must be a bool.
				if (value == null)
					//If font bold was null, clear the font weight.
					rule.FontWeight = CssFontWeight.NotSet;
				else
					rule.FontWeight = (bool)value == true? CssFontWeight.Bold : CssFontWeight.Normal;
			}
		}

		/// <summary>
		/// Gets/Sets the italic in font style. When user sets this property to True,
		/// the font will display as italic.  When user sets this property to null,
		/// the italic setting is cleared.
		/// If font bold was not assigned, return null.
		/// </summary>
		public object FontItalic
		{
			get
			{
				ElementStyle rule = (ElementStyle)this._rule;
				if (rule.HasFontStyle)
					return null;
				return ((this._rule.FontStyle & CssFontStyle.Italic) != 0) ? true : false;
			}
			set
			{
				ElementStyle rule = (ElementStyle)this._rule;
				if (value == null)
					rule.FontStyle = CssFontStyle.NotSet;
				else
					rule.FontStyle = (bool)value ? CssFontStyle.Italic : CssFontStyle.Normal;
			}
		}

		/// <summary>
		/// Gets/sets underline in font style. When user sets this property to True,
		/// the font will be drawn a line under characters.
		/// When user sets this property to null, the text decoration is cleared.
		/// If font bold was not assigned, return null.
		/// </summary>
		public object FontUnderline
		{
			get
			{
				ElementStyle rule = (ElementStyle)this._rule;
				if (rule.HasTextDecoration)
					return null;
				return ((this._rule.TextDecoration & App.Styling.CssTextDecoration.Underline)!=0) ? true : false ;
			}
			set
			{
				ElementStyle rule = (ElementStyle)this._rule;
				if (value == null)
					rule.TextDecoration = App.Styling.CssTextDecoration.NotSet;
				else
				{
					// Setting underline keeps any line-through already present, because both share
					// one decoration value.
					App.Styling.CssTextDecoration newStyle =this._rule.TextDecoration;
					App.Styling.CssTextDecoration tmp = (bool)value? App.Styling.CssTextDecoration.Underline :App.Styling.CssTextDecoration.None;
					if ((newStyle & App.Styling.CssTextDecoration.LineThrough) != 0)
						tmp |= App.Styling.CssTextDecoration.LineThrough;
					rule.TextDecoration = tmp;
				}
			}
		}

		/// <summary>
		/// Gets/sets the strikethrough in font style. When user sets this property to True,
		/// the font will be strikethrough when it is drawn.
		/// When user sets this property to null, the text decoration is cleared.
		/// If strikethrough was not assigned, return null.
		/// </summary>
		public object FontStrikeThrough
		{
			get
			{
				ElementStyle rule = (ElementStyle)this._rule;
				if (rule.HasTextDecoration)
					return null;
				return ((this._rule.TextDecoration & App.Styling.CssTextDecoration.LineThrough)!=0) ? true : false ;
			}
			set
			{
				ElementStyle rule = (ElementStyle)this._rule;
				if (value == null)
					rule.TextDecoration = App.Styling.CssTextDecoration.NotSet;
				else
				{
					// Setting strikethrough keeps any underline already present.
					App.Styling.CssTextDecoration newStyle =this._rule.TextDecoration;
					App.Styling.CssTextDecoration tmp = (bool)value? App.Styling.CssTextDecoration.LineThrough : App.Styling.CssTextDecoration.None;
					if ((newStyle & App.Styling.CssTextDecoration.Underline) != 0)
						tmp |= App.Styling.CssTextDecoration.Underline;
					rule.TextDecoration = tmp;
				}
			}
		}

		/// <summary>
		/// Gets/sets style back color.
		/// If back color was not assigned, return null.
		/// </summary>
		public object BackColor 
		{ 		
			get 
			{
				ElementStyle rule = (ElementStyle)this._rule;
				return (rule.HasBackgroundColor? null:(object)rule.BackgroundColor);
			}		
			set 
			{
				this._rule.BackgroundColor = value == null? Color.Empty: (Color)value;
			}
		} 

		/// <summary>
		/// Gets/sets style fore color.
		/// If fore color was not assigned, return null.
		/// </summary>
		public object ForeColor 
		{
			get
			{
				ElementStyle rule = (ElementStyle)this._rule;
				return rule.HasColor?null:(object)rule.Color;
			}		
			set 
			{
				this._rule.Color = value==null?Color.Empty :(Color)value;
			}
		}

		/// <summary>
		/// Gets/Sets style text alignment.
		/// If text alignment was not assigned, return null.
		/// </summary>
		public object Alignment 
		{ 		
			get
			{
				ElementStyle rule = (ElementStyle)this._rule;
				if (rule.HasHorizontalAlign)
					return null;
				switch(rule.HorizontalAlign)
				{
					case CssHorizontalAlign.Right:
						return TextAlignment.Right;
					case CssHorizontalAlign.Center:
						return TextAlignment.Center;
					case CssHorizontalAlign.Justify:
						return TextAlignment.Justify;
					default:
						return TextAlignment.Left;
				}
			}		
			set 
			{
				// A null value clears the alignment; enum values outside the four cases are
				// ignored.
				if (value == null)
				{
					_rule.HorizontalAlign = CssHorizontalAlign.NotSet;
					return;
				}
				switch ((TextAlignment)value)
				{
					case TextAlignment.Left:
						_rule.HorizontalAlign = CssHorizontalAlign.Left;
						break;
					case TextAlignment.Right:
						_rule.HorizontalAlign = CssHorizontalAlign.Right;
						break;
					case TextAlignment.Center:
						_rule.HorizontalAlign = CssHorizontalAlign.Center;
						break;
					case TextAlignment.Justify:
						_rule.HorizontalAlign = CssHorizontalAlign.Justify;
						break;
				}
			}
		}

		/// <summary>
		/// Gets/sets the style vertical text alignment.
		/// If vertical text alignment was not assigned, return null.
		/// </summary>
		public object VerticalAlignment
		{ 
			get
			{
				ElementStyle rule = (ElementStyle)this._rule;
				if (rule.HasVerticalAlign)
					return null;
				switch(rule.VerticalAlign)
				{
					case CssVerticalAlign.Middle:
						return VerticalTextAlignment.Middle;
					case CssVerticalAlign.Bottom:
						return VerticalTextAlignment.Bottom;
					default:
						return VerticalTextAlignment.Top;
				}
			}
			set
			{
				// A null value clears the vertical alignment; unknown values leave the setting
				// unchanged.
				if (value == null)
				{
					this._rule.VerticalAlign = CssVerticalAlign.NotSet;
					return;
				}
				switch ((VerticalTextAlignment)value)
				{
					case VerticalTextAlignment.Top:
						this._rule.VerticalAlign = CssVerticalAlign.Top;
						break;
					case VerticalTextAlignment.Middle:
						this._rule.VerticalAlign = CssVerticalAlign.Middle;
						break;
					case VerticalTextAlignment.Bottom:
						this._rule.VerticalAlign = CssVerticalAlign.Bottom;
						break;
				}
			}
		}
	}
}
