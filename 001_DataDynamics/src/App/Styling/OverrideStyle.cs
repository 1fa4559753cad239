/*
 * Keeps explicit style overrides in a Hashtable keyed by CssPropertyId. Each value is a StyleInfo
 * with only the field for that property's type filled: Index for enums, Size for font size, Name
 * for strings, and Color plus Name for colours. Every getter looks in the table first, then asks
 * the parent style, then falls back to a fixed default. The parent is found by name in the owning
 * StyleSheet. CssText converts between the table and a StyleDeclaration in both directions. The
 * System.Drawing.Font is built lazily and cached; setters that change font inputs, the parent or
 * the CSS text set fontDirty so the next read rebuilds it.
 */
using System;
using System.Collections;
using System.Drawing;

namespace App.Styling
{
	/// <summary>
	/// A style that keeps explicit overrides in a hashtable keyed by CssPropertyId. Anything not
	/// present there is read from the parent style, falling back to a fixed default.
	/// </summary>
	internal class OverrideStyle : IStyleBase
	{
		/// <summary>
		/// Only properties set through the setters or parsed by CssText appear here; a missing key
		/// means "inherit from the parent".
		/// </summary>
		private Hashtable styleData = new Hashtable(20);
		private IStyleBase parentStyle = null;		// parent CSS Style	(there can only be one by position of creation only)
		private StyleSheet ownerStyleSheet= null;
		/// <summary>
		/// Stays null until CssText is read or written, so Declaration can return null and the
		/// removal code guards against it.
		/// </summary>
		private StyleDeclaration declarationData = null;
		/// <summary>
		/// Starts true so the first Font3 read builds the font.
		/// </summary>
		private bool fontDirty = true;
		private System.Drawing.Font cachedFont = null;

		/// <summary>
		/// constructor with default
		/// </summary>
		public OverrideStyle() 
		{
		}

		/// <summary>
		/// sets the parent style sheet
		/// </summary>
		/// <param name="parentStyleSheet">parent style sheet</param>
		public void ApplyParentStyleSheet( StyleSheet parentStyleSheet) 
		{
			// StyleName is read below before parentStyle changes. With no parent yet it yields
			// "Normal"; otherwise the current parent's name is looked up again in the new sheet.
			ownerStyleSheet= parentStyleSheet;
			if(parentStyleSheet != null) {
				parentStyle = parentStyleSheet.GetStyle( StyleName);
			}
			fontDirty = true;
		}

		private void addColorData(CssPropertyId eProp, System.Drawing.Color oColor, string sColor) 
		{
			StyleInfo oTempDataBean = new StyleInfo();
			oTempDataBean.Color = oColor;
			oTempDataBean.Name = sColor;
			// Hashtable.Add throws on a duplicate key, so any old entry is removed first; Remove
			// on a missing key does nothing.
			styleData.Remove(eProp);
			styleData.Add(eProp, oTempDataBean);
			return;
		}

		/// <summary>
		/// Each overload fills a different StyleInfo field, and the matching getter must read that
		/// same field. Enums are stored as their int value in Index.
		/// </summary>
		private void addStyleDatum(CssPropertyId eProp, int iVal) 
		{
			StyleInfo oTempDataBean = new StyleInfo();
			oTempDataBean.Index = iVal;
			styleData.Remove(eProp);
			styleData.Add(eProp, oTempDataBean);
			return;
		}

		private void addStyleDatum(CssPropertyId eProp, bool bVal) 
		{
			StyleInfo oTempDataBean = new StyleInfo();
			oTempDataBean.Enabled = bVal;
			styleData.Remove(eProp);
			styleData.Add(eProp, oTempDataBean);
			return;
		}

		private void addStyleDatum(CssPropertyId eProp, float fVal) 
		{
			StyleInfo oTempDataBean = new StyleInfo();
			oTempDataBean.Size = fVal;
			styleData.Remove(eProp);
			styleData.Add(eProp, oTempDataBean);
			return;
		}

		private void addStyleDatum(CssPropertyId eProp, string sVal) 
		{
			StyleInfo oTempDataBean = new StyleInfo();
			oTempDataBean.Name = sVal;
			styleData.Remove(eProp);
			styleData.Add(eProp, oTempDataBean);
			return;
		}

		/// <summary>
		/// Returns true and replaces modData only when the key exists; the Hashtable indexer yields
		/// null for a missing key. Callers pass a new StyleInfo only because a ref argument must be
		/// initialised.
		/// </summary>
		private bool fetchStyleDatum(CssPropertyId eProp, ref StyleInfo modData) 
		{
			object oObj = styleData[eProp];
			if(oObj != null) 
			{
				modData = (StyleInfo)oObj;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns a true font object that represents the font css representation.
		/// If the font is not in any of the css nor on the parent a font object miust be passed from the outside.
		/// </summary>
		public System.Drawing.Font Font3
		{
			get
			{
				// cachedFont can stay null if both font constructions fail, so the null test makes
				// every later read try again.
				if(fontDirty == true || (cachedFont == null))
				{
					fetchParsedFontData();
				}
				
				return cachedFont;				
			}
			set
			{			
				// Brings the cache up to date first, so ApplyFontChanges receives the font this
				// style currently resolves to and not a stale or null one.
				if((cachedFont == null) || (fontDirty == true))
				{
					fetchParsedFontData();
				}

				CssConverter.ApplyFontChanges(this, cachedFont, value);
			}
		}

		public CssWhiteSpace WhiteSpace
		{
			get
			{
				StyleInfo modData = new StyleInfo();
				if(fetchStyleDatum(CssPropertyId.WhiteSpace, ref modData)) 
				{
					// The stored int is cast back to the enum; the parent and then Left are used
					// only when no override exists.
					return (CssWhiteSpace)modData.Index;
				}
				if(parentStyle != null) 
				{
					return parentStyle.WhiteSpace;
				}
				return CssWhiteSpace.Left;
			}
			set
			{
				addStyleDatum(CssPropertyId.WhiteSpace, (int)value);
			}
		}
		
		public CssVerticalAlign VerticalAlign
		{
			get
			{
				StyleInfo modData = new StyleInfo();
				if(fetchStyleDatum(CssPropertyId.VerticalAlign, ref modData)) 
				{
					return (CssVerticalAlign)modData.Index;
				}
				if(parentStyle != null) 
				{
					return parentStyle.VerticalAlign;
				}
				return CssVerticalAlign.normal;
			}
			set
			{
				addStyleDatum(CssPropertyId.VerticalAlign, (int)value);
			}
		}

		public CssTextDecoration TextDecoration
		{
			get
			{
				StyleInfo modData = new StyleInfo();
				if(fetchStyleDatum(CssPropertyId.Text_Decoration, ref modData)) 
				{
					return (CssTextDecoration)modData.Index;
				}
				if(parentStyle != null) 
				{
					return parentStyle.TextDecoration;
				}
				return CssTextDecoration.None;
			}
			set
			{
				fontDirty = true;
				addStyleDatum(CssPropertyId.Text_Decoration, (int)value);
			}
		}
		
		public CssHorizontalAlign HorizontalAlign
		{
			get
			{
				StyleInfo modData = new StyleInfo();
				if(fetchStyleDatum(CssPropertyId.TextAlign, ref modData)) 
				{
					return (CssHorizontalAlign)modData.Index;
				}
				if(parentStyle != null) 
				{
					return parentStyle.HorizontalAlign;
				}
				return CssHorizontalAlign.baseline;
			}
			set
			{
				addStyleDatum(CssPropertyId.TextAlign, (int)value);
			}
		}
		
		public System.Drawing.Color Color
		{
			get
			{
				StyleInfo modData = new StyleInfo();
				if(fetchStyleDatum(CssPropertyId.Color, ref modData)) 
				{
					return modData.Color;
				}
				if(parentStyle != null) 
				{
					return parentStyle.Color;
				}
				// With no override and no parent the text colour is Black, not Transparent.
				return System.Drawing.Color.Black;
			}
			set
			{
				// Empty or Transparent means "no override". The entry is dropped from the table
				// and from the declaration's order, so the colour is inherited again. Colour
				// changes do not mark the font dirty.
				if(System.Drawing.Color.Empty == value || System.Drawing.Color.Transparent == value)
				{
					if(styleData != null)
					{
						styleData.Remove(CssPropertyId.Color);
					}
					if(declarationData != null)
					{
						declarationData.RemoveFromOrder((int)CssPropertyId.Color);
					}
					return;
				}
				string sColor;
				// Color equality also compares known-colour state, so only the HotTrack system
				// colour itself matches, not an ARGB colour with the same value. It is stored
				// under the name "Hottrack" instead of its HTML text.
				if(SystemColors.HotTrack == value)
					sColor = "Hottrack";	
				else 
					sColor = ColorTranslator.ToHtml(value);
				addColorData(CssPropertyId.Color, value, sColor);
			}
		}
		
		public CssFontWeight FontWeight
		{
			get
			{
				StyleInfo modData = new StyleInfo();
				if(fetchStyleDatum(CssPropertyId.Font_Weight, ref modData)) 
				{
					return (CssFontWeight)modData.Index;
				}
				if(parentStyle != null) 
				{
					return parentStyle.FontWeight;
				}
				return CssFontWeight.normal;
			}
			set
			{
				fontDirty = true;
				addStyleDatum(CssPropertyId.Font_Weight, (int)value);
			}
		}
		
		public CssFontStyle FontStyle
		{
			get
			{
				StyleInfo modData = new StyleInfo();
				if(fetchStyleDatum(CssPropertyId.Font_Style, ref modData)) 
				{
					return (CssFontStyle)modData.Index;
				}
				if(parentStyle != null) 
				{
					return parentStyle.FontStyle;
				}
				return CssFontStyle.Normal;
			}
			set
			{
				fontDirty = true;
				addStyleDatum(CssPropertyId.Font_Style, (int)value);
			}
		}
		
		public float FontSize
		{
			get
			{
				StyleInfo modData = new StyleInfo();
				if(fetchStyleDatum(CssPropertyId.Font_Size, ref modData)) 
				{
					return modData.Size;
				}
				if(parentStyle != null) 
				{
					return parentStyle.FontSize;
				}
				// Same 10-point default that fetchParsedFontData uses when the size cannot be
				// read.
				return 10.0f;
			}
			set
			{
				fontDirty = true;
				addStyleDatum(CssPropertyId.Font_Size, value);
			}
		}
	
		public string FontFamily3
		{
			get
			{
				StyleInfo modData = new StyleInfo();
				if(fetchStyleDatum(CssPropertyId.Font_Family, ref modData)) 
				{
					return modData.Name;
				}
				if(parentStyle != null) 
				{
					return parentStyle.FontFamily;
				}
				return string.Empty;
			}
			set
			{
				fontDirty = true;
				// A null or empty family clears the override, so the parent's family shows through
				// again.
				if(value == null || value == string.Empty) 
				{
					styleData.Remove(CssPropertyId.Font_Family);
					if(declarationData != null)
					{
						declarationData.RemoveFromOrder((int)CssPropertyId.Font_Family);
					}
					return;
				}
				addStyleDatum(CssPropertyId.Font_Family, value);
			}
		}
		
		public string FontName
		{
			get
			{
				StyleInfo modData = new StyleInfo();
				if(fetchStyleDatum(CssPropertyId.Language, ref modData)) 
				{
					return modData.Name;
				}
				if(parentStyle != null) 
				{
					return parentStyle.FontName;
				}
				return string.Empty;
			}
			set
			{
				fontDirty = true;
				// An empty value removes only the table entry.
				if(value == null || value == string.Empty) 
				{
					styleData.Remove(CssPropertyId.Language);
					return;
				}
				addStyleDatum(CssPropertyId.Language, value);
			}
		}
		
		public StyleDeclaration Declaration
		{
			get { return declarationData; }
		}
		
		public string StyleName
		{
			get
			{
				// The style's name is its parent's name, with "Normal" when there is no parent.
				if(parentStyle != null) 
				{
					return parentStyle.Name;
				}
				return "Normal";
			}
			set
			{
				// Needs ownerStyleSheet to be set. An empty name and a name the sheet does not
				// know both fall back to the "Normal" style.
				if(string.Empty == value) 
				{
					parentStyle = ownerStyleSheet.GetStyle("Normal");
				} 
				else 
				{
					parentStyle = ownerStyleSheet.GetStyle(value);
					if(parentStyle == null)
					{
						parentStyle = ownerStyleSheet.GetStyle("Normal");
					}
				}
				fontDirty = true;
			}
		}
		
		public System.Drawing.Color BackgroundColor
		{
			get
			{
				StyleInfo modData = new StyleInfo();
				if(fetchStyleDatum(CssPropertyId.Background_Color, ref modData)) 
				{
					return modData.Color;
				}
				if(parentStyle != null) 
				{
					return parentStyle.BackgroundColor;
				}
				return System.Drawing.Color.Transparent;
			}
			set
			{
				// Same clearing rule as Color: Empty or Transparent removes the override from the
				// declaration order and the table.
				if(System.Drawing.Color.Empty == value || System.Drawing.Color.Transparent == value) 
				{
					if(declarationData != null) 
					{
						declarationData.RemoveFromOrder((int)CssPropertyId.Background_Color);
					}
					styleData.Remove(CssPropertyId.Background_Color);
					return;
				}
				string sColor;
				if(SystemColors.HotTrack == value)
					sColor = "Hottrack";	
				else 
					sColor = ColorTranslator.ToHtml(value);
				addColorData(CssPropertyId.Background_Color, value, sColor);
			}
		}

		public IStyleBase ParentStyle
		{
			get { return parentStyle; }
			set { parentStyle = value; fontDirty = true; }
		}

		public string CssText
		{
			get {
				// With no declaration and no overrides the CSS text is empty and no declaration is
				// created.
				if(declarationData == null) {
					if(styleData == null || styleData.Count == 0) {return "";}
				}

				if(declarationData == null) 
				{
					declarationData = new StyleDeclaration();
					declarationData.Reset();
				}

				object oObj;

				StyleInfo modData;
				// Each table entry is written into the declaration with SetProperty. Enum entries
				// go back through the CssConverter From* methods, and colours are written with
				// their stored name.
				foreach(CssPropertyId property in styleData.Keys)
				{
					oObj = styleData[property];
					modData = (StyleInfo)oObj;
					switch(property)	
					{
						case CssPropertyId.Background_Color:
							declarationData.SetProperty(property,new CssValue(CssUnit.ColorString,modData.Color,modData.Name));
							break;
						case CssPropertyId.Color:
							System.Drawing.Color oC = modData.Color;
							ColorTranslator.ToHtml(oC);
							declarationData.SetProperty(property,new CssValue(CssUnit.ColorString,modData.Color,modData.Name));
							break;
						case CssPropertyId.Font_Family:
							declarationData.SetProperty(property,new CssValue(modData.Name, CssUnit.String));
							break;
						case CssPropertyId.Font_Size:
							declarationData.SetProperty(property,new CssValue(modData.Size, CssUnit.Points));
							break;
						case CssPropertyId.Font_Style:
							declarationData.SetProperty(property,CssConverter.FromFontStyle((CssFontStyle)modData.Index));
							break;
						case CssPropertyId.Font_Weight:
							declarationData.SetProperty(property,CssConverter.FromFontWeight((CssFontWeight)modData.Index));
							break;
						case CssPropertyId.WhiteSpace:
							declarationData.SetProperty(property,CssConverter.FromWhiteSpace((CssWhiteSpace)modData.Index));
							break;
						case CssPropertyId.Text_Decoration:
							declarationData.SetProperty(property,CssConverter.FromTextDecoration((CssTextDecoration)modData.Index));
							break;
						case CssPropertyId.TextAlign:
							declarationData.SetProperty(property,CssConverter.FromHorizontalAlign((CssHorizontalAlign)modData.Index));
							break;
						case CssPropertyId.VerticalAlign:
							declarationData.SetProperty(property,CssConverter.FromVerticalAlign((CssVerticalAlign)modData.Index));
							break;
						case CssPropertyId.Language:
							declarationData.SetProperty(property,new CssValue(modData.Name, CssUnit.String));
							break;
					}
				}
				// The CSS text is whatever the declaration serialises after the overrides are
				// copied in.
				return declarationData.ToString();
			}

			set 
			{
				// Assigning CSS text replaces everything. The declaration is reset and the table
				// is cleared before parsing, so earlier overrides are lost.
				fontDirty = true;
				if(declarationData == null) 
				{
					declarationData = new StyleDeclaration();
				}
				declarationData.Reset();
				styleData.Clear();
				CssParser parser = new CssParser();
				parser.ParseDeclarations(value,declarationData);
				// The parsed properties are walked in declaration order. Properties without a case
				// below stay only in the declaration and never reach the getters.
				ArrayList oParceldStore = declarationData.PropertyOrder;
				CssPropertyId eDatum = CssPropertyId.UNKNOWN;
				int count = oParceldStore.Count;
				for(int c = 0 ; c < count ; c++)
				{
					eDatum = (CssPropertyId)oParceldStore[c];
					string sColor;
					System.Drawing.Color oColor;
					CssValue eCpvTemp;
					switch(eDatum)
					{
						case CssPropertyId.Background_Color:
							eCpvTemp = declarationData.GetProperty(eDatum);
							oColor = CssConverter.ToColor(eCpvTemp);
							// A parsed background that converts to Transparent is kept as an
							// explicit entry named "Transparent". Unlike assigning Transparent to
							// BackgroundColor, this blocks inheritance from the parent.
							sColor = (oColor == System.Drawing.Color.Transparent ) ? "Transparent" : eCpvTemp.GetStringValue();
							addColorData(eDatum, oColor, sColor);
							break;
						case CssPropertyId.Color:
							eCpvTemp = declarationData.GetProperty(eDatum);
							oColor = CssConverter.ToColorOrTransparent(eCpvTemp);
							sColor = eCpvTemp.GetStringValue();
							addColorData(eDatum, oColor, sColor);
							break;
						case CssPropertyId.Font_Family:
							addStyleDatum(eDatum, declarationData.GetProperty(eDatum).GetStringValue());
							break;
						case CssPropertyId.Font_Size:
							// Converted to points with the current parent passed in. The stored
							// Size is not recomputed if the parent changes later, so set the
							// parent before assigning CSS text.
							addStyleDatum(eDatum, CssConverter.ToFontSizePoints(declarationData.GetProperty(eDatum), parentStyle));
							break;
						case CssPropertyId.Font_Style:
							addStyleDatum(eDatum, (int)CssConverter.ToFontStyle(declarationData.GetProperty(eDatum)));
							break;
						case CssPropertyId.Font_Weight:
							addStyleDatum(eDatum, (int)CssConverter.ToFontWeight(declarationData.GetProperty(eDatum)));
							break;
						case CssPropertyId.Language:
							addStyleDatum(eDatum, declarationData.GetProperty(eDatum).GetStringValue());
							break;
						case CssPropertyId.WhiteSpace:
							addStyleDatum(eDatum, (int)CssConverter.ToWhiteSpace(declarationData.GetProperty(eDatum)));
							break;
						case CssPropertyId.Text_Decoration:
							addStyleDatum(eDatum, (int)CssConverter.ToTextDecoration(declarationData.GetProperty(eDatum)));
							break;
						case CssPropertyId.TextAlign:
							addStyleDatum(eDatum, (int)CssConverter.ToHorizontalAlign(declarationData.GetProperty(eDatum)));
							break;
						case CssPropertyId.VerticalAlign:
							addStyleDatum(eDatum, (int)CssConverter.ToVerticalAlign(declarationData.GetProperty(eDatum)));
							break;
					}
				}
			}
		}

		public StyleSheet ParentStyleSheet
		{
			get { return ownerStyleSheet; }
			set { ownerStyleSheet = value; }
		}

		/// <summary>
		/// Resolves every font input through the public getters, so overrides and parent values are
		/// both applied, then builds and caches the font.
		/// </summary>
		private void fetchParsedFontData()
		{
			string sFamily = this.FontFamily3;

			float fSize = 10.0f;
			System.Drawing.FontStyle fs = 0;
			try
			{
				// The value can come from the parent, and a parent's FontSize getter may throw, as
				// ElementStyle's does when no size is found. That case falls back to 10 points.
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
			// Text decoration is tested as bit flags. A value with both the Line_Through and
			// Underline bits yields Strikeout plus Underline.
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
					// Other weights are numeric values cast to the enum, and only 700 and above
					// add Bold; for example 800 is bold and 650 is not.
					if((int)weight >= 700)
					{
						fs |= System.Drawing.FontStyle.Bold;
					}
					break;
			}
			// FontName is parsed as the byte passed as the Font constructor's gdiCharSet. Empty,
			// non-numeric or out-of-range text (such as "300", which overflows a byte) leaves the
			// value 1.
			byte byteAntiAlias = 1;
			string[] familyParts;

			try
			{
				if(this.FontName != null && this.FontName.Length > 0)
				{
					byteAntiAlias = byte.Parse(this.FontName);
				}
			}
			catch(Exception e)
			{
			}
			
			// Cleared before construction, so a failed build is not retried because of this flag;
			// only the null check in Font3 triggers a retry.
			fontDirty = false;
			// Keeps the first name of a CSS family list and strips quotes and spaces, so "'Times
			// New Roman', serif" becomes "Times New Roman". Split always returns at least one
			// element.
			familyParts = sFamily.Split(new char[]{','});

			if(familyParts.Length > 0)
			{
				sFamily = familyParts[0];
			}
			
			sFamily = sFamily.Trim(new char[]{'\'','\"',' '});

			try
			{
				// If this name or charset is rejected, the build is tried again with Arial and the
				// default charset. If that also throws, cachedFont is left null.
				cachedFont = new System.Drawing.Font(sFamily, fSize, fs, System.Drawing.GraphicsUnit.Point, byteAntiAlias);
			}
			catch(Exception e)
			{
				try
				{
					cachedFont = new System.Drawing.Font("Arial", fSize, fs, System.Drawing.GraphicsUnit.Point);
				}
				catch(Exception d)
				{
					cachedFont = null;
				}
			}
		}

		// IStyleBase
		string IStyleBase.FontFamily { get { return FontFamily3; } set { FontFamily3 = value; } }
		/// <summary>
		/// Explicit IStyleBase members forward to the public ones. Font maps to Font3, FontFamily
		/// to FontFamily3 and Name to StyleName, so setting Name through the interface re-parents
		/// the style.
		/// </summary>
		float IStyleBase.FontSize { get { return FontSize; } set { FontSize = value; } }
		CssFontStyle IStyleBase.FontStyle { get { return FontStyle; } set { FontStyle = value; } }
		CssFontWeight IStyleBase.FontWeight { get { return FontWeight; } set { FontWeight = value; } }
		CssTextDecoration IStyleBase.TextDecoration { get { return TextDecoration; } set { TextDecoration = value; } }
		System.Drawing.Font IStyleBase.Font { get { return Font3; } set { Font3 = value; } }
		// BackgroundColor inherits a parent's ForeColor, and Style.BackColor sets it; Color is the text colour.
		System.Drawing.Color IStyleBase.BackgroundColor { get { return BackgroundColor; } set { BackgroundColor = value; } }
		System.Drawing.Color IStyleBase.Color { get { return Color; } set { Color = value; } }
		CssHorizontalAlign IStyleBase.HorizontalAlign { get { return HorizontalAlign; } set { HorizontalAlign = value; } }
		CssVerticalAlign IStyleBase.VerticalAlign { get { return VerticalAlign; } set { VerticalAlign = value; } }
		CssWhiteSpace IStyleBase.WhiteSpace { get { return WhiteSpace; } set { WhiteSpace = value; } }
		string IStyleBase.CssText { get { return CssText; } set { CssText = value; } }
		IStyleBase IStyleBase.Parent { get { return ParentStyle; } set { ParentStyle = value; } }
		StyleSheet IStyleBase.Sheet { get { return ParentStyleSheet; } }
		string IStyleBase.Name { get { return StyleName; } set { StyleName = value; } }
		StyleDeclaration IStyleBase.Declaration { get { return Declaration; } }
		string IStyleBase.FontName { get { return FontName; } set { FontName = value; } }
	}
}
