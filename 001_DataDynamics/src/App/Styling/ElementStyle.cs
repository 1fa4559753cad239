using System;

namespace App.Styling
{
	/// <summary>
	/// A style backed by a parsed CSS declaration; any property not set or set to inherit is
	/// resolved from the parent style, but only when CanInherit() is true.
	/// </summary>
	internal class ElementStyle : IStyleBase
	{
		private StyleDeclaration declarationData;
		private IStyleBase parentStyle;								// parent CSS Style	(there can only be one by position of creation only)
		private bool fontDirty = true;
		private System.Drawing.Font cachedFont = null;

		private string styleClassName = string.Empty;			// external stylesheet class name
		private StyleSheet ownerStyleSheet = null;
		
		/// <summary>
		/// constructor with default
		/// </summary>
		public ElementStyle() 
		{
			declarationData = new StyleDeclaration();
			parentStyle = null;
			ownerStyleSheet = null;
			styleClassName = string.Empty;
		}

		/// <summary>
		/// constructor that takes the CSSText to be parsed and the ClassName for this Style Object
		/// </summary>
		/// <param name="cssText">string of CSS text to be parsed for this class</param>
		/// <param name="className">string the pertains to what class this is</param>
		/// <param name="parentStyleSheet">	reference to the parent stylesheet object </param>
		public ElementStyle(string cssText, string className, StyleSheet parentStyleSheet)
		{
			styleClassName = className;
			ownerStyleSheet = parentStyleSheet;

			parentStyle = null;
			declarationData = new StyleDeclaration();

			// A null text leaves an empty declaration, and so does blank text, because parsing
			// only runs when the trimmed text is non-empty.
			if(cssText == null) {
				return;
			}

			if(String.Empty != cssText.Trim()) 
			{
				CssParser parser = new CssParser();
				parser.ParseDeclarations (cssText, declarationData);
			}
			return;
		}


		/// <summary>
		/// Returns the CSS Style object parent
		/// </summary>
		public IStyleBase ParentStyle
		{
			get { return parentStyle; }
			set { parentStyle = value; fontDirty = true; }
		}

		/// <summary>
		/// Returns the name of the CSS class in the style sheet
		/// </summary>
		public string ClassName
		{
			get
			{
				return styleClassName;
			}
			set
			{
				styleClassName = value;
			}
		}


		/// <summary>
		/// Returns the parent style sheet.
		/// </summary>
		public StyleSheet ParentStyleSheet
		{
			get { return ownerStyleSheet; }
		}

		/// <summary>
		/// Returns the datastore object used to store the key value pairs for the style/selector
		/// </summary>
		public StyleDeclaration Declaration
		{
			get { return declarationData; }
			set { declarationData = value; }
		}
		

		/// <summary>
		/// Returns true when the font-family is not set or is inherited in the datastore;
		/// without a datastore, returns whether there is a parent
		/// </summary>
		public bool HasFontFamily
		{
			get
			{
				if(declarationData != null)
				{
					// This is true when the value is absent (None) or marked inherit, so "Has"
					// means the value comes from elsewhere, not that it is set here.
					return (CssUnit.None == declarationData.Font.FontFamily.Kind) || (CssUnit.ExplicitValueInherit == declarationData.Font.FontFamily.Kind);
				}

				if(parentStyle != null)
				{
					return true;
				}
				return false;
			}
		}


		/// <summary>
		/// Returns the font-family property as a string
		/// </summary>
		public string FontFamily2
		{
			get
			{
				if(declarationData != null)
				{
					if((CssUnit.None != declarationData.Font.FontFamily.Kind) && (CssUnit.ExplicitValueInherit != declarationData.Font.FontFamily.Kind))
					{
						return CssConverter.ToFontFamilyName(declarationData.Font.FontFamily);
					}
				}

				// Inheritance needs both a parent and a parent OwnerSection; a parent with no
				// OwnerSection is ignored here and empty is returned.
				if(CanInherit())
				{
					return parentStyle.FontFamily;
				}
				return string.Empty;
			}
			set
			{
				fontDirty = true;
				if(declarationData == null) 
				{
					declarationData = new StyleDeclaration();
				}
				declarationData.SetProperty(CssPropertyId.Font_Family, new CssValue(value, CssUnit.String));
			}
		}


		/// <summary>
		/// Returns the language property "lang" as a string
		/// </summary>
		public string FontName
		{
			get
			{
				if(declarationData != null)
				{
					// CssPropertyId.Language (the font's character set) is kept in the Content store's Extension5 slot.
					if((CssUnit.None != declarationData.Content.Extension5.Kind) && (CssUnit.ExplicitValueInherit != declarationData.Content.Extension5.Kind))
					{
						return declarationData.Content.Extension5.GetStringValue();
					}
				}

				if(CanInherit())
				{
					return parentStyle.FontName;
				}
				return string.Empty;
			}
			set
			{
				fontDirty = true;
				if(declarationData == null) 
				{
					declarationData = new StyleDeclaration();
				}
				declarationData.SetProperty(CssPropertyId.Language, new CssValue(value, CssUnit.String));
			}
		}

		/// <summary>
		/// Returns true when the font-size is not set or is inherited in the datastore;
		/// without a datastore, returns whether there is a parent.
		/// Setting it to true clears the font-size in the datastore.
		/// </summary>
		public bool HasFontSize
		{
			get
			{
				if(declarationData != null)
				{
					return ((CssUnit.None == declarationData.Font.FontSize.Kind) || (CssUnit.ExplicitValueInherit == declarationData.Font.FontSize.Kind));
				}

				return parentStyle != null;
			}
			set
			{
				// Setting false does nothing; only true clears the stored size, and it does so by
				// resetting Kind rather than removing the property.
				if(value == true && declarationData != null)
				{
					declarationData.Font.FontSize.Kind = CssUnit.None;
				}
			}
		}


		/// <summary>
		/// Returns the floating point value for the current CSS font-size setting
		/// </summary>
		public float FontSize
		{
			get
			{
				if(declarationData != null)
				{
					if((CssUnit.None != declarationData.Font.FontSize.Kind) && (CssUnit.ExplicitValueInherit != declarationData.Font.FontSize.Kind))
					{
						// The parent is passed in so relative sizes can be resolved against it.
						return CssConverter.ToFontSizePoints(declarationData.Font.FontSize, parentStyle);
					}

					// Unlike the other properties, this checks the parent directly and not through
					// CanInherit(), so a parent without an OwnerSection still supplies the size.
					if(parentStyle != null)
					{
						return parentStyle.FontSize;
					}

					// With no local size and no parent, the getter throws instead of returning a
					// default; fetchParsedFontData catches this and falls back to 10.
					throw new ApplicationException(Localization.ResourceStrings.GetString("CSSException14","Font-size was not specified."));
				}

				if(parentStyle != null)
				{
					return parentStyle.FontSize;
				}
				
				throw new ApplicationException(Localization.ResourceStrings.GetString("CSSException15","There is no value in this instance nor the parent."));
			}
			set
			{
				fontDirty = true;
				if(declarationData == null) 
				{
					declarationData = new StyleDeclaration();
				}
				declarationData.SetProperty(CssPropertyId.Font_Size, new CssValue(value, CssUnit.Points));
			}
		}


		/// <summary>
		/// Returns true when the font-style is not set or is inherited in the datastore;
		/// without a datastore, returns whether there is a parent
		/// </summary>
		public bool HasFontStyle
		{
			get
			{
				if(declarationData != null)
				{
					return ((CssUnit.None == declarationData.Font.FontStyle.Kind) 
						|| (CssUnit.ExplicitValueInherit == declarationData.Font.FontStyle.Kind));
				}
				else if (parentStyle != null)
				{
					return true;
				}
				return false;
			}
		}



		/// <summary>
		/// Returns true when the font-weight is not set or is inherited in the datastore;
		/// without a datastore, returns whether there is a parent
		/// </summary>
		public bool HasFontWeight
		{
			get
			{
				if(declarationData != null)
				{
					return ((CssUnit.None == declarationData.Font.FontWeight.Kind) 
						|| (CssUnit.ExplicitValueInherit == declarationData.Font.FontWeight.Kind));
				}
				else if (parentStyle != null)
				{
					return true;
				}
				return false;
			}
		}


		/// <summary>
		/// Returns true when the text-decoration is not set or is inherited in the datastore;
		/// without a datastore, returns whether there is a parent
		/// </summary>
		public bool HasTextDecoration
		{
			get
			{
				if(declarationData != null)
				{
					return ((CssUnit.None == declarationData.Text.TextDecoration.Kind)
						|| (CssUnit.ExplicitValueInherit == declarationData.Text.TextDecoration.Kind));
				}
				else if (parentStyle != null)
				{
					return true;
				}
				return false;
			}
		}



		/// <summary>
		/// Returns the font-style property value that is specified in the instance or on the parent.
		/// default will be Normal
		/// </summary>
		public CssFontStyle FontStyle
		{
			get
			{
				if(declarationData != null)
				{
					if((CssUnit.None != declarationData.Font.FontStyle.Kind) && (CssUnit.ExplicitValueInherit != declarationData.Font.FontStyle.Kind))
					{
						return CssConverter.ToFontStyle(declarationData.Font.FontStyle);
					}

					// Both branches fall back the same way; Normal is the default when nothing is
					// inherited.
					if(CanInherit())
					{
						return parentStyle.FontStyle;
					}
					
					return CssFontStyle.Normal;
				}

				if(CanInherit())
				{
					return parentStyle.FontStyle;
				}
				return CssFontStyle.Normal;
			}
			set
			{
				fontDirty = true;
				if(declarationData == null) 
				{
					declarationData = new StyleDeclaration();
				}
				declarationData.SetProperty(CssPropertyId.Font_Style, CssConverter.FromFontStyle(value));
			}
		}


		/// <summary>
		/// Returns the weight of the font.  normal, bolder, light, explictwieghtdetermined
		/// </summary>
		public CssFontWeight FontWeight
		{
			get
			{
				if(declarationData != null)
				{
					if((CssUnit.None != declarationData.Font.FontWeight.Kind)
						&& (CssUnit.ExplicitValueInherit != declarationData.Font.FontWeight.Kind))
					{
						return CssConverter.ToFontWeight(declarationData.Font.FontWeight);
					}
					else if(CanInherit())
					{
						return parentStyle.FontWeight;
					}
				}
				else if(CanInherit())
				{
					return parentStyle.FontWeight;
				}
				return CssFontWeight.normal;
			}
			set
			{
				fontDirty = true;
				if(declarationData == null) 
				{
					declarationData = new StyleDeclaration();
				}
				declarationData.SetProperty(CssPropertyId.Font_Weight, CssConverter.FromFontWeight(value));
			}
		}


		/// <summary>
		/// Returns the text decorations done through css that pertain to this 
		/// text.  This can be return NONE, OVERLINE, UNDERLINE, LINETHROUGH
		/// </summary>
		public CssTextDecoration TextDecoration
		{
			get
			{
				if(declarationData != null)
				{
					if((CssUnit.None != declarationData.Text.TextDecoration.Kind) && (CssUnit.ExplicitValueInherit != declarationData.Text.TextDecoration.Kind))
					{
						return CssConverter.ToTextDecoration(declarationData.Text.TextDecoration);
					}
					else if(CanInherit())
					{
						return parentStyle.TextDecoration;
					}
				}
				else if(CanInherit())
				{
					return parentStyle.TextDecoration;
				}
				return CssTextDecoration.None;
			}
			set
			{
				fontDirty = true;
				if(declarationData == null) 
				{
					declarationData = new StyleDeclaration();
				}
				declarationData.SetProperty(CssPropertyId.Text_Decoration, CssConverter.FromTextDecoration(value));
			}
		}

		/// <summary>
		/// Returns a true font object that represents the font css representation.
		/// If the font is not in any of the css nor on the parent a font object miust be passed from the outside.
		/// </summary>
		public System.Drawing.Font Font2
		{
			get
			{
				// The cache is rebuilt whenever a font-affecting setter has set fontDirty. Colour
				// and alignment setters leave it alone because they don't change the font.
				if(fontDirty == true || (cachedFont == null))
				{
					fetchParsedFontData();
				}
				
				return cachedFont;				
			}
			set
			{			
				if((cachedFont == null) || (fontDirty == true))
				{
					fetchParsedFontData();
				}

				// The cache must be current before this call, because ApplyFontChanges receives
				// the old font together with the new one.
				CssConverter.ApplyFontChanges(this, cachedFont, value);
			}
		}

		/// <summary>
		/// Builds the font from the resolved properties. Any failure to get a size falls back to 10
		/// points.
		/// </summary>
		private void fetchParsedFontData()
		{
			string sFamily = this.FontFamily2;

			float fSize = 10.0f;
			System.Drawing.FontStyle fs = 0;
			try
			{
				fSize = this.FontSize;
			}
			catch(Exception e)
			{
				fSize = 10.0f;
			}
			CssFontStyle faSyle = this.FontStyle;
			CssTextDecoration fcDecor = this.TextDecoration;
			if(CssFontStyle.Italic == faSyle)
			{
				fs |= System.Drawing.FontStyle.Italic;
			}
			// Text decoration is a bit set, so underline and line-through can both apply at once.
			if(((int)CssTextDecoration.Line_Through & (int)fcDecor) != 0)
			{
				fs |= System.Drawing.FontStyle.Strikeout;
			}
			if(((int)CssTextDecoration.Underline & (int)fcDecor) != 0)
			{
				fs |= System.Drawing.FontStyle.Underline;
			}

			CssFontWeight weight = this.FontWeight;
			switch(weight)
			{
				case CssFontWeight.Bold:
					fs |= System.Drawing.FontStyle.Bold;
					break;
				case CssFontWeight.bolder:
					fs |= System.Drawing.FontStyle.Bold;
					break;
				case CssFontWeight.normal:
					break;
				case CssFontWeight.lighter:
					break;
				default:
					// Numeric weights are cast to CssFontWeight. For example, 700 or 900 gives Bold, while
					// 600 does not.
					if((int)weight >= 700)
					{
						fs |= System.Drawing.FontStyle.Bold;
					}
					break;
			}

			// The value passed as the GDI charset comes from the Language property when it parses
			// as a byte. Otherwise it stays 1, and a parse failure is ignored.
			byte byteAntiAlias = 1;
			try
			{
				byteAntiAlias = 	byte.Parse(this.FontName);
			}
			catch(Exception e)
			{
			}
			// The flag is cleared before the constructor runs, so if construction throws, the old
			// cache stays and is treated as current.
			fontDirty = false;
			cachedFont = new System.Drawing.Font(sFamily, fSize, fs, System.Drawing.GraphicsUnit.Point, byteAntiAlias);
		}

		
		/// <summary>
		/// Returns true when the background color is not set or is inherited in the datastore;
		/// without a datastore, returns whether there is a parent
		/// </summary>
		public bool HasBackgroundColor
		{
			get
			{
				if(declarationData != null)
				{
					return ((CssUnit.None == declarationData.Background.BackgroundColor.Kind) 
						|| (CssUnit.ExplicitValueInherit == declarationData.Background.BackgroundColor.Kind));
				}
				else if (parentStyle != null)
				{
					return true;
				}
				return false;
			}
		}


		/// <summary>
		/// ReadWrite allows value to be set or it defaults to this style instance or the parent
		/// </summary>
		public System.Drawing.Color BackgroundColor
		{
			get
			{
				// The datastore is dereferenced before the null check below, so a null declaration
				// throws here.
				CssValue oCurrentColorDatum = declarationData.Background.BackgroundColor;
				if(declarationData != null)
				{
					bool boolTest = false;
					if(CssUnit.None == oCurrentColorDatum.Kind)
					{
						boolTest = true;
					}
					else if(CssUnit.ExplicitValueInherit == oCurrentColorDatum.Kind)
					{
						boolTest = true;
					}
					if(!boolTest)
					{
						return CssConverter.ToColor(oCurrentColorDatum);
					}
					// Inherited from the parent's ForeColor member of IStyleBase.
					if(CanInherit())
					{
						return parentStyle.BackgroundColor;
					}
					else
					{
						return System.Drawing.Color.Transparent;
					}
				}
				else if(CanInherit())
				{
					return parentStyle.BackgroundColor;
				}
				else
				{
					return System.Drawing.Color.Transparent;
				}
			}
			set
			{
				if(declarationData == null) 
				{
					declarationData = new StyleDeclaration();
				}
				
				// Transparent is stored by clearing the value, so the getter then falls back to
				// the parent or to Transparent.
				if(value == System.Drawing.Color.Transparent)
				{
					declarationData.Background.BackgroundColor.Kind = CssUnit.None;
					return;
				}
						
				string sCurrentColor = System.Drawing.ColorTranslator.ToHtml(value);
				declarationData.SetProperty(CssPropertyId.Background_Color,  new CssValue(CssUnit.ColorString, value, sCurrentColor));
			}
		}


		/// <summary>
		/// Returns true when the color is not set or is inherited in the datastore;
		/// without a datastore, returns whether there is a parent
		/// </summary>
		public bool HasColor
		{
			get
			{
				if(declarationData != null)
				{
					return ((CssUnit.None == declarationData.Background.Color.Kind) 
						|| (CssUnit.ExplicitValueInherit == declarationData.Background.Color.Kind));
				}
				else if (parentStyle != null)
				{
					return true;
				}
				return false;
			}
		}


		/// <summary>
		/// Returns ReadWrite Color which is the text color of the class or the parent if nothing is 
		/// set.
		/// </summary>
		public System.Drawing.Color Color
		{
			get
			{
				// As in BackgroundColor, the datastore is dereferenced before it is checked for
				// null.
				CssValue oCurrentBackColorDatum = declarationData.Background.Color;
				if(declarationData != null)
				{
					bool boolTest = (CssUnit.None == oCurrentBackColorDatum.Kind) || (CssUnit.ExplicitValueInherit == oCurrentBackColorDatum.Kind);
					if(!boolTest)
					{
						return CssConverter.ToColorOrTransparent(oCurrentBackColorDatum);
					}
					if(CanInherit())
					{
						return parentStyle.Color;
					}
					else
					{
						return System.Drawing.Color.Transparent;
					}
				}
				else if(CanInherit())
				{
					return parentStyle.Color;
				}
				else
				{
					return System.Drawing.Color.Transparent;
				}
			}
			set
			{
				if(declarationData == null) 
				{
					declarationData = new StyleDeclaration();
				}
				string sCurrentColor = System.Drawing.ColorTranslator.ToHtml(value);
				declarationData.SetProperty(CssPropertyId.Color, new CssValue(CssUnit.ColorString, value, sCurrentColor));
			}
		}
		
		
		/// <summary>
		/// Returns true when the horizontal alignment (text-align) is not set or is inherited in the datastore;
		/// without a datastore, returns whether there is a parent
		/// </summary>
		public bool HasHorizontalAlign
		{
			get
			{
				if(declarationData != null)
				{
					CssValue oCurrentHorzAlignDatum = declarationData.Text.TextAlign;
					return (CssUnit.ExplicitValueInherit == oCurrentHorzAlignDatum.Kind) || (CssUnit.None == oCurrentHorzAlignDatum.Kind);
				}
				else if (parentStyle != null)
				{
					return true;
				}
				return false;
			}
		}


		/// <summary>
		/// ReadWrite Property which gets the horizontal alignment (text-align) of text in theGraphElement.
		/// ex: sub, super, baseline
		/// </summary>
		public CssHorizontalAlign HorizontalAlign
		{
			get
			{
				if(declarationData == null)
				{
					if(CanInherit())
					{
						return parentStyle.HorizontalAlign;
					}
					return CssHorizontalAlign.baseline;
				}
				
				CssValue oCurrentHorzAlignDatum = declarationData.Text.TextAlign;
				bool boolTest = (CssUnit.ExplicitValueInherit == oCurrentHorzAlignDatum.Kind) || (CssUnit.None == oCurrentHorzAlignDatum.Kind);
				if(!boolTest)
				{
					// Text-align reads go through the converter named ToHorizontalAlign; it
					// must stay paired with FromHorizontalAlign in the setter.
					return CssConverter.ToHorizontalAlign(oCurrentHorzAlignDatum);
				}
				if(CanInherit())
				{
					return parentStyle.HorizontalAlign;
				}
				return CssHorizontalAlign.baseline;
			}
			set
			{
				if(declarationData == null) 
				{
					declarationData = new StyleDeclaration();
				}
				declarationData.SetProperty(CssPropertyId.TextAlign, CssConverter.FromHorizontalAlign(value));
			}
		}

		/// <summary>
		/// Returns true when the vertical alignment is not set or is inherited in the datastore;
		/// without a datastore, returns whether there is a parent
		/// </summary>
		public bool HasVerticalAlign
		{
			get
			{
				if(declarationData != null)
				{
					CssValue oCurrentVertAlignDatum = declarationData.Text.VerticalAlign;
					return (CssUnit.None == oCurrentVertAlignDatum.Kind) || (CssUnit.ExplicitValueInherit == oCurrentVertAlignDatum.Kind);
				}
				else if (parentStyle != null)
				{
					return true;
				}
				return false;
			}
		}


		/// <summary>
		/// Returns the vertical alignment Present in the style/parent
		/// </summary>
		public CssVerticalAlign VerticalAlign
		{
			get
			{
				// If there is no datastore and no inheriting parent, this falls through and
				// dereferences the null declaration.
				if(declarationData == null && CanInherit())
				{
					return parentStyle.VerticalAlign;
				}

				CssValue oCurrentVertAlignDatum = declarationData.Text.VerticalAlign;
				bool boolTest = (CssUnit.None == oCurrentVertAlignDatum.Kind) || (CssUnit.ExplicitValueInherit == oCurrentVertAlignDatum.Kind);
				if(!boolTest)
				{
					return CssConverter.ToVerticalAlign(declarationData.Text.VerticalAlign);
				}
				if(CanInherit())
				{
					return parentStyle.VerticalAlign;
				}
				return CssVerticalAlign.normal;
			}
			set
			{
				if(declarationData == null) 
				{
					declarationData = new StyleDeclaration();
				}
				declarationData.SetProperty(CssPropertyId.VerticalAlign,CssConverter.FromVerticalAlign(value));
			}
		}


		/// <summary>
		/// Returns the white-space setting within the class
		/// </summary>
		public CssWhiteSpace WhiteSpace
		{
			get
			{
				if(declarationData == null && CanInherit())
				{
					return parentStyle.WhiteSpace;
				}

				CssValue oCurrentWhiteSpaceDatum = declarationData.Text.WhiteSpace;
				bool boolTest = (CssUnit.None == oCurrentWhiteSpaceDatum.Kind) || (CssUnit.ExplicitValueInherit == oCurrentWhiteSpaceDatum.Kind);
				if(!boolTest)
				{
					return CssConverter.ToWhiteSpace(oCurrentWhiteSpaceDatum);
				}

				// These are only reached for None or inherit kinds, because every other kind has
				// already been converted above.
				if(CssUnit.UnknownParcel == oCurrentWhiteSpaceDatum.Kind)
				{
					// A raw integer parcel maps 2 to Right and 1 to Center; any other value falls
					// through to inheritance.
					switch(oCurrentWhiteSpaceDatum.GetIntValue())
					{
						case 2:
							return CssWhiteSpace.Right;
						case 1:
							return CssWhiteSpace.Center;
					}
				}

				if(CssUnit.Number == oCurrentWhiteSpaceDatum.Kind)
				{
					return CssWhiteSpace.None;
				}

				if(CanInherit())
				{
					return parentStyle.WhiteSpace;
				}
				else
				{
					return CssWhiteSpace.Left;
				}
			}
			set
			{
				if(declarationData == null) 
				{
					declarationData = new StyleDeclaration();
				}
				declarationData.SetProperty(CssPropertyId.WhiteSpace,CssConverter.FromWhiteSpace(value));
			}
		}

		
		public string CssText
		{
			get
			{
				if (declarationData != null)
				{
					return declarationData.ToString();
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				// The setter assumes a datastore exists; it resets that datastore and reparses
				// into it.
				fontDirty = true;
				declarationData.Reset();
				CssParser parser = new CssParser();
				parser.ParseDeclarations(value,declarationData);
			}
		}

		/// <summary>
		/// This is true only when there is a parent and that parent has an OwnerSection. Most
		/// getters use it as the condition for inheriting.
		/// </summary>
		private bool CanInherit()
		{
			if(parentStyle != null && parentStyle.Declaration != null)
			{
				return true;
			}
			return false;
		}

		// IStyleBase
		string IStyleBase.FontFamily { get { return FontFamily2; } set { FontFamily2 = value; } }
		float IStyleBase.FontSize { get { return FontSize; } set { FontSize = value; } }
		CssFontStyle IStyleBase.FontStyle { get { return FontStyle; } set { FontStyle = value; } }
		CssFontWeight IStyleBase.FontWeight { get { return FontWeight; } set { FontWeight = value; } }
		CssTextDecoration IStyleBase.TextDecoration { get { return TextDecoration; } set { TextDecoration = value; } }
		System.Drawing.Font IStyleBase.Font { get { return Font2; } set { Font2 = value; } }
		// BackgroundColor inherits a parent's ForeColor, and Style.BackColor sets it; Color is the text colour.
		System.Drawing.Color IStyleBase.BackgroundColor { get { return BackgroundColor; } set { BackgroundColor = value; } }
		System.Drawing.Color IStyleBase.Color { get { return Color; } set { Color = value; } }
		CssHorizontalAlign IStyleBase.HorizontalAlign { get { return HorizontalAlign; } set { HorizontalAlign = value; } }
		CssVerticalAlign IStyleBase.VerticalAlign { get { return VerticalAlign; } set { VerticalAlign = value; } }
		CssWhiteSpace IStyleBase.WhiteSpace { get { return WhiteSpace; } set { WhiteSpace = value; } }
		string IStyleBase.CssText { get { return CssText; } set { CssText = value; } }
		IStyleBase IStyleBase.Parent { get { return ParentStyle; } set { ParentStyle = value; } }
		StyleSheet IStyleBase.Sheet { get { return ParentStyleSheet; } }
		string IStyleBase.Name { get { return ClassName; } set { ClassName = value; } }
		StyleDeclaration IStyleBase.Declaration { get { return Declaration; } }
		string IStyleBase.FontName { get { return FontName; } set { FontName = value; } }
	}//END of class




}//END of namespace
