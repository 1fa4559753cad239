using System;
using System.Collections;
using System.Globalization;
using System.Text;
namespace App.Styling
{
	/// <summary>
	/// Holds one CSS declaration block, with properties grouped into the value structs below.
	/// PropertyOrder records the order in which properties were set, and ToString writes them back
	/// as CSS text in that order. Parent is consulted for important values.
	/// </summary>
	internal class StyleDeclaration
	{
		public FontProperties Font;
		public BackgroundProperties Background;
		public BorderProperties Border;
		public EdgeProperties Edges;
		public SizeProperties Sizing;
		public OutlineProperties Outline;
		public ClipProperties Display;
		public LayoutProperties Layout;
		public TextProperties Transition;
		public TableProperties Table;
		public ShadowProperties Shadow;
		public ImageProperties Image;
		public TextDecorationProperties Text;
		public CursorProperties Cursor;
		public ContentProperties Content;
		/// <summary>
		/// Entries are either Encoding2 ids cast to int (zero or more) or negative keys into
		/// CustomProperties. ToString uses the sign to tell the two apart.
		/// </summary>
		internal ArrayList PropertyOrder = null;
		/// <summary>
		/// Keys are the negative ints made by AddCustomProperty; values are NameEntry items whose
		/// Name and Path hold the custom property's name and value text.
		/// </summary>
		public Hashtable CustomProperties = new Hashtable(10);
		/// <summary>
		/// When the parent has a defined value for a property, that property counts as important
		/// here, and its text is taken from the parent.
		/// </summary>
		internal StyleDeclaration Parent = null;
		public StyleDeclaration()
		{
			// The shared helper tables are set up before any value is stored or written out. The
			// keyword, colour and property names used by AppendValue and ToString come from
			// StyleHelper.
			StyleHelper.Initialize();
			StyleInitializer.Initialize();
			this.PropertyOrder = new ArrayList();
			// The background colour starts as Undefined, so the Background shorthand leaves it out
			// until it is set.
			this.Background.BackgroundColor.Kind = ErrorCode.Undefined;
		}
		/// <summary>
		/// Clears every group, the order list and the custom entries. Because the parent is reset
		/// too, IsImportant afterwards reports false for every property.
		/// </summary>
		public void Reset()
		{
			this.Font.Reset();
			this.Background.Reset();
			this.Border.Reset();
			this.Edges.Reset();
			this.Sizing.Reset();
			this.Outline.Reset();
			this.Display.Reset();
			this.Layout.Reset();
			this.Transition.Reset();
			this.Table.Reset();
			this.Shadow.Reset();
			this.Image.Reset();
			this.Text.Reset();
			// The parent is shared by reference, so resetting it also clears values seen by any
			// other declaration that uses the same parent.
			if (this.Parent != null)
			{
				this.Parent.Reset();
			}
			this.Cursor.Reset();
			this.Content.Reset();
			// With CustomProperties empty again, the next custom key starts over at -2.
			this.PropertyOrder.Clear();
			this.CustomProperties.Clear();
		}
		/// <summary>
		/// Stores one longhand value in the group field mapped to aProperty. A shorthand id, or any
		/// id not listed here, stores nothing. Invalid and Count throw.
		/// </summary>
		public void SetProperty(Encoding2 aProperty, CssValue aValue)
		{
			switch (aProperty)
			{
			case Encoding2.FontFamily:
			case Encoding2.FontSize:
			case Encoding2.FontSizeAdjust:
			case Encoding2.FontStretch:
			case Encoding2.FontStyle:
			case Encoding2.FontVariant:
			case Encoding2.FontWeight:
				switch (aProperty)
				{
				case Encoding2.FontFamily:
					this.Font.FontFamily = aValue;
					break;
				case Encoding2.FontStyle:
					this.Font.FontStyle = aValue;
					break;
				case Encoding2.FontVariant:
					this.Font.FontVariant = aValue;
					break;
				case Encoding2.FontWeight:
					this.Font.FontWeight = aValue;
					break;
				case Encoding2.FontSize:
					this.Font.FontSize = aValue;
					break;
				case Encoding2.FontSizeAdjust:
					this.Font.FontSizeAdjust = aValue;
					break;
				case Encoding2.FontStretch:
					this.Font.FontStretch = aValue;
					break;
				}
				break;
			case Encoding2.BackgroundAttachment:
			case Encoding2.BackgroundColor:
			case Encoding2.BackgroundImage:
			case Encoding2.BackgroundRepeat:
			case Encoding2.BackgroundXPosition:
			case Encoding2.BackgroundYPosition:
			case Encoding2.Color:
			case Encoding2.Cursor:
			case Encoding2.Opacity:
				switch (aProperty)
				{
				case Encoding2.Color:
					this.Background.Color = aValue;
					break;
				case Encoding2.BackgroundColor:
					this.Background.BackgroundColor = aValue;
					break;
				case Encoding2.BackgroundImage:
					this.Background.BackgroundImage = aValue;
					break;
				case Encoding2.BackgroundRepeat:
					this.Background.BackgroundRepeat = aValue;
					break;
				case Encoding2.BackgroundAttachment:
					this.Background.BackgroundAttachment = aValue;
					break;
				case Encoding2.BackgroundXPosition:
					this.Background.BackgroundXPosition = aValue;
					break;
				case Encoding2.BackgroundYPosition:
					this.Background.BackgroundYPosition = aValue;
					break;
				case Encoding2.Cursor:
					// Setting Cursor through here keeps only this single value. Any chained list
					// of cursor values is cut off by clearing Next.
					this.Background.Cursor.Value = aValue;
					this.Background.Cursor.Next = null;
					break;
				case Encoding2.Opacity:
					this.Background.Opacity = aValue;
					break;
				}
				break;
			case Encoding2.LetterSpacing:
			case Encoding2.LineHeight:
			case Encoding2.TextAlign:
			case Encoding2.TextDecoration:
			case Encoding2.TextIndent:
			case Encoding2.TextTransform:
			case Encoding2.UnicodeBidi:
			case Encoding2.VerticalAlign:
			case Encoding2.WhiteSpace:
			case Encoding2.WordSpacing:
				switch (aProperty)
				{
				case Encoding2.LetterSpacing:
					this.Border.LetterSpacing = aValue;
					break;
				case Encoding2.TextDecoration:
					this.Border.TextDecoration = aValue;
					break;
				case Encoding2.WordSpacing:
					this.Border.WordSpacing = aValue;
					break;
				case Encoding2.VerticalAlign:
					this.Border.VerticalAlign = aValue;
					break;
				case Encoding2.TextTransform:
					this.Border.TextTransform = aValue;
					break;
				case Encoding2.TextIndent:
					this.Border.TextIndent = aValue;
					break;
				case Encoding2.TextAlign:
					this.Border.TextAlign = aValue;
					break;
				case Encoding2.UnicodeBidi:
					this.Border.UnicodeBidi = aValue;
					break;
				case Encoding2.LineHeight:
					this.Border.LineHeight = aValue;
					break;
				case Encoding2.WhiteSpace:
					this.Border.WhiteSpace = aValue;
					break;
				}
				break;
			case Encoding2.TextShadowColor:
			case Encoding2.TextShadowRadius:
			case Encoding2.TextShadowX:
			case Encoding2.TextShadowY:
				switch (aProperty)
				{
				case Encoding2.TextShadowColor:
					this.Border.TextShadow.Color = aValue;
					break;
				case Encoding2.TextShadowRadius:
					this.Border.TextShadow.Radius = aValue;
					break;
				case Encoding2.TextShadowX:
					this.Border.TextShadow.XOffset = aValue;
					break;
				case Encoding2.TextShadowY:
					this.Border.TextShadow.YOffset = aValue;
					break;
				}
				// Setting any single text-shadow part drops the rest of the shadow chain, so the
				// shorthand then writes only this first shadow.
				this.Border.TextShadow.Next = null;
				break;
			case Encoding2.Clear:
			case Encoding2.Direction:
			case Encoding2.Display:
			case Encoding2.Float:
			case Encoding2.Overflow:
			case Encoding2.Visibility:
				switch (aProperty)
				{
				case Encoding2.Float:
					this.Display.Float = aValue;
					break;
				case Encoding2.Clear:
					this.Display.Clear = aValue;
					break;
				case Encoding2.Display:
					this.Display.Display = aValue;
					break;
				case Encoding2.Direction:
					this.Display.Direction = aValue;
					break;
				case Encoding2.Visibility:
					this.Display.Visibility = aValue;
					break;
				case Encoding2.Overflow:
					this.Display.Overflow = aValue;
					break;
				}
				break;
			case Encoding2.ClipBottom:
			case Encoding2.ClipLeft:
			case Encoding2.ClipRight:
			case Encoding2.ClipTop:
				switch (aProperty)
				{
				case Encoding2.ClipTop:
					this.Display.Clip.Top = aValue;
					break;
				case Encoding2.ClipRight:
					this.Display.Clip.Right = aValue;
					break;
				case Encoding2.ClipBottom:
					this.Display.Clip.Bottom = aValue;
					break;
				case Encoding2.ClipLeft:
					this.Display.Clip.Left = aValue;
					break;
				}
				break;
			case Encoding2.MarginBottom:
			case Encoding2.MarginLeft:
			case Encoding2.MarginRight:
			case Encoding2.MarginTop:
				switch (aProperty)
				{
				case Encoding2.MarginTop:
					this.Edges.Margin.Top = aValue;
					break;
				case Encoding2.MarginRight:
					this.Edges.Margin.Right = aValue;
					break;
				case Encoding2.MarginBottom:
					this.Edges.Margin.Bottom = aValue;
					break;
				case Encoding2.MarginLeft:
					this.Edges.Margin.Left = aValue;
					break;
				}
				break;
			case Encoding2.PaddingBottom:
			case Encoding2.PaddingLeft:
			case Encoding2.PaddingRight:
			case Encoding2.PaddingTop:
				switch (aProperty)
				{
				case Encoding2.PaddingTop:
					this.Edges.Padding.Top = aValue;
					break;
				case Encoding2.PaddingRight:
					this.Edges.Padding.Right = aValue;
					break;
				case Encoding2.PaddingBottom:
					this.Edges.Padding.Bottom = aValue;
					break;
				case Encoding2.PaddingLeft:
					this.Edges.Padding.Left = aValue;
					break;
				}
				break;
			case Encoding2.BorderBottomWidth:
			case Encoding2.BorderLeftWidth:
			case Encoding2.BorderRightWidth:
			case Encoding2.BorderTopWidth:
				switch (aProperty)
				{
				case Encoding2.BorderTopWidth:
					this.Edges.BorderWidth.Top = aValue;
					break;
				case Encoding2.BorderRightWidth:
					this.Edges.BorderWidth.Right = aValue;
					break;
				case Encoding2.BorderBottomWidth:
					this.Edges.BorderWidth.Bottom = aValue;
					break;
				case Encoding2.BorderLeftWidth:
					this.Edges.BorderWidth.Left = aValue;
					break;
				}
				break;
			case Encoding2.BorderBottomColor:
			case Encoding2.BorderLeftColor:
			case Encoding2.BorderRightColor:
			case Encoding2.BorderTopColor:
				switch (aProperty)
				{
				case Encoding2.BorderTopColor:
					this.Edges.BorderColor.Top = aValue;
					break;
				case Encoding2.BorderRightColor:
					this.Edges.BorderColor.Right = aValue;
					break;
				case Encoding2.BorderBottomColor:
					this.Edges.BorderColor.Bottom = aValue;
					break;
				case Encoding2.BorderLeftColor:
					this.Edges.BorderColor.Left = aValue;
					break;
				}
				break;
			case Encoding2.BorderBottomStyle:
			case Encoding2.BorderLeftStyle:
			case Encoding2.BorderRightStyle:
			case Encoding2.BorderTopStyle:
				switch (aProperty)
				{
				case Encoding2.BorderTopStyle:
					this.Edges.BorderStyle.Top = aValue;
					break;
				case Encoding2.BorderRightStyle:
					this.Edges.BorderStyle.Right = aValue;
					break;
				case Encoding2.BorderBottomStyle:
					this.Edges.BorderStyle.Bottom = aValue;
					break;
				case Encoding2.BorderLeftStyle:
					this.Edges.BorderStyle.Left = aValue;
					break;
				}
				break;
			case Encoding2.BorderRadiusTopLeft:
			case Encoding2.BorderRadiusTopRight:
			case Encoding2.BorderRadiusBottomLeft:
			case Encoding2.BorderRadiusBottomRight:
				switch (aProperty)
				{
				case Encoding2.BorderRadiusTopLeft:
					// Corners map onto the four-side group as TopLeft to Top, TopRight to Right,
					// BottomRight to Bottom and BottomLeft to Left. GetProperty and the
					// BorderRadius shorthand use the same mapping.
					this.Edges.BorderRadius.Top = aValue;
					break;
				case Encoding2.BorderRadiusTopRight:
					this.Edges.BorderRadius.Right = aValue;
					break;
				case Encoding2.BorderRadiusBottomRight:
					this.Edges.BorderRadius.Bottom = aValue;
					break;
				case Encoding2.BorderRadiusBottomLeft:
					this.Edges.BorderRadius.Left = aValue;
					break;
				}
				break;
			case Encoding2.OutlineRadiusTopLeft:
			case Encoding2.OutlineRadiusTopRight:
			case Encoding2.OutlineRadiusBottomLeft:
			case Encoding2.OutlineRadiusBottomRight:
				switch (aProperty)
				{
				case Encoding2.OutlineRadiusTopLeft:
					this.Edges.OutlineRadius.Top = aValue;
					break;
				case Encoding2.OutlineRadiusTopRight:
					this.Edges.OutlineRadius.Right = aValue;
					break;
				case Encoding2.OutlineRadiusBottomRight:
					this.Edges.OutlineRadius.Bottom = aValue;
					break;
				case Encoding2.OutlineRadiusBottomLeft:
					this.Edges.OutlineRadius.Left = aValue;
					break;
				}
				break;
			case Encoding2.OutlineOffset:
			case Encoding2.OutlineColor:
			case Encoding2.OutlineStyle:
			case Encoding2.OutlineWidth:
				switch (aProperty)
				{
				case Encoding2.OutlineWidth:
					this.Edges.OutlineWidth = aValue;
					break;
				case Encoding2.OutlineColor:
					this.Edges.OutlineColor = aValue;
					break;
				case Encoding2.OutlineStyle:
					this.Edges.OutlineStyle = aValue;
					break;
				case Encoding2.OutlineOffset:
					this.Edges.OutlineOffset = aValue;
					break;
				}
				break;
			case Encoding2.BoxSizing:
			case Encoding2.Height:
			case Encoding2.MaxHeight:
			case Encoding2.MaxWidth:
			case Encoding2.MinHeight:
			case Encoding2.MinWidth:
			case Encoding2.Position:
			case Encoding2.Width:
			case Encoding2.ZIndex:
				switch (aProperty)
				{
				case Encoding2.BoxSizing:
					this.Sizing.BoxSizing = aValue;
					break;
				case Encoding2.Height:
					this.Sizing.Height = aValue;
					break;
				case Encoding2.Position:
					this.Sizing.Position = aValue;
					break;
				case Encoding2.Width:
					this.Sizing.Width = aValue;
					break;
				case Encoding2.MinWidth:
					this.Sizing.MinWidth = aValue;
					break;
				case Encoding2.MaxWidth:
					this.Sizing.MaxWidth = aValue;
					break;
				case Encoding2.MinHeight:
					this.Sizing.MinHeight = aValue;
					break;
				case Encoding2.MaxHeight:
					this.Sizing.MaxHeight = aValue;
					break;
				case Encoding2.ZIndex:
					this.Sizing.ZIndex = aValue;
					break;
				}
				break;
			case Encoding2.Bottom:
			case Encoding2.Left:
			case Encoding2.Right:
			case Encoding2.Top:
				switch (aProperty)
				{
				case Encoding2.Top:
					this.Sizing.Offsets.Top = aValue;
					break;
				case Encoding2.Right:
					this.Sizing.Offsets.Right = aValue;
					break;
				case Encoding2.Bottom:
					this.Sizing.Offsets.Bottom = aValue;
					break;
				case Encoding2.Left:
					this.Sizing.Offsets.Left = aValue;
					break;
				}
				break;
			case Encoding2.ListStyleImage:
			case Encoding2.ListStylePosition:
			case Encoding2.ListStyleType:
				switch (aProperty)
				{
				case Encoding2.ListStyleType:
					this.Outline.ListStyleType = aValue;
					break;
				case Encoding2.ListStyleImage:
					this.Outline.ListStyleImage = aValue;
					break;
				case Encoding2.ListStylePosition:
					this.Outline.ListStylePosition = aValue;
					break;
				}
				break;
			case Encoding2.BorderCollapse:
			case Encoding2.BorderXSpacing:
			case Encoding2.BorderYSpacing:
			case Encoding2.CaptionSide:
			case Encoding2.EmptyCells:
			case Encoding2.TableLayout:
				switch (aProperty)
				{
				case Encoding2.BorderCollapse:
					this.Layout.BorderCollapse = aValue;
					break;
				case Encoding2.BorderXSpacing:
					this.Layout.BorderXSpacing = aValue;
					break;
				case Encoding2.BorderYSpacing:
					this.Layout.BorderYSpacing = aValue;
					break;
				case Encoding2.CaptionSide:
					this.Layout.CaptionSide = aValue;
					break;
				case Encoding2.EmptyCells:
					this.Layout.EmptyCells = aValue;
					break;
				case Encoding2.TableLayout:
					this.Layout.TableLayout = aValue;
					break;
				}
				break;
			case Encoding2.Orphans:
			case Encoding2.Page:
			case Encoding2.PageBreakAfter:
			case Encoding2.PageBreakBefore:
			case Encoding2.PageBreakInside:
			case Encoding2.Widows:
				switch (aProperty)
				{
				case Encoding2.Orphans:
					this.Transition.Orphans = aValue;
					break;
				case Encoding2.Widows:
					this.Transition.Widows = aValue;
					break;
				case Encoding2.Page:
					this.Transition.Page = aValue;
					break;
				case Encoding2.PageBreakAfter:
					this.Transition.PageBreakAfter = aValue;
					break;
				case Encoding2.PageBreakBefore:
					this.Transition.PageBreakBefore = aValue;
					break;
				case Encoding2.PageBreakInside:
					this.Transition.PageBreakInside = aValue;
					break;
				}
				break;
			case Encoding2.Marks:
			case Encoding2.SizeHeight:
			case Encoding2.SizeWidth:
				switch (aProperty)
				{
				case Encoding2.Marks:
					this.Table.Marks = aValue;
					break;
				case Encoding2.SizeWidth:
					this.Table.SizeWidth = aValue;
					break;
				case Encoding2.SizeHeight:
					this.Table.SizeHeight = aValue;
					break;
				}
				break;
			case Encoding2.Content:
			case Encoding2.CounterIncrement:
			case Encoding2.CounterReset:
			case Encoding2.MarkerOffset:
			case Encoding2.QuotesClose:
			case Encoding2.QuotesOpen:
				switch (aProperty)
				{
				case Encoding2.Content:
					// Content, Quotes and Icon are linked lists. A single set replaces the head
					// and drops every later node.
					this.Shadow.Content.Value = aValue;
					this.Shadow.Content.Next = null;
					break;
				case Encoding2.CounterIncrement:
					// Only the counter name is set here. Amount keeps its earlier value and is
					// written only if it is defined.
					this.Shadow.CounterIncrement.Name = aValue;
					break;
				case Encoding2.CounterReset:
					this.Shadow.CounterReset.Name = aValue;
					break;
				case Encoding2.MarkerOffset:
					this.Shadow.MarkerOffset = aValue;
					break;
				case Encoding2.QuotesOpen:
					this.Shadow.Quotes.Open = aValue;
					this.Shadow.Quotes.Next = null;
					break;
				case Encoding2.QuotesClose:
					this.Shadow.Quotes.Close = aValue;
					this.Shadow.Quotes.Next = null;
					break;
				}
				break;
			case Encoding2.Binding:
			case Encoding2.Icon:
			case Encoding2.Resize:
			case Encoding2.UserFocus:
			case Encoding2.UserInput:
			case Encoding2.UserModify:
			case Encoding2.UserSelect:
				switch (aProperty)
				{
				case Encoding2.UserInput:
					this.Image.UserInput = aValue;
					break;
				case Encoding2.UserModify:
					this.Image.UserModify = aValue;
					break;
				case Encoding2.UserSelect:
					this.Image.UserSelect = aValue;
					break;
				case Encoding2.Icon:
					this.Image.Icon.Value = aValue;
					this.Image.Icon.Next = null;
					break;
				case Encoding2.UserFocus:
					this.Image.UserFocus = aValue;
					break;
				case Encoding2.Resize:
					this.Image.Resize = aValue;
					break;
				case Encoding2.Binding:
					this.Image.Binding = aValue;
					break;
				}
				break;
			case Encoding2.Azimuth:
			case Encoding2.CueAfter:
			case Encoding2.CueBefore:
			case Encoding2.Elevation:
			case Encoding2.PauseAfter:
			case Encoding2.PauseBefore:
			case Encoding2.Pitch:
			case Encoding2.PitchRange:
			case Encoding2.PlayDuring:
			case Encoding2.PlayDuringMode:
			case Encoding2.Richness:
			case Encoding2.Speak:
			case Encoding2.SpeakHeader:
			case Encoding2.SpeakNumeral:
			case Encoding2.SpeakPunctuation:
			case Encoding2.SpeechRate:
			case Encoding2.Stress:
			case Encoding2.VoiceFamily:
			case Encoding2.Volume:
				switch (aProperty)
				{
				case Encoding2.Azimuth:
					this.Text.Azimuth = aValue;
					break;
				case Encoding2.CueAfter:
					this.Text.CueAfter = aValue;
					break;
				case Encoding2.CueBefore:
					this.Text.CueBefore = aValue;
					break;
				case Encoding2.Elevation:
					this.Text.Elevation = aValue;
					break;
				case Encoding2.PauseAfter:
					this.Text.PauseAfter = aValue;
					break;
				case Encoding2.PauseBefore:
					this.Text.PauseBefore = aValue;
					break;
				case Encoding2.Pitch:
					this.Text.Pitch = aValue;
					break;
				case Encoding2.PitchRange:
					this.Text.PitchRange = aValue;
					break;
				case Encoding2.PlayDuring:
					this.Text.PlayDuring = aValue;
					break;
				case Encoding2.PlayDuringMode:
					this.Text.PlayDuringMode = aValue;
					break;
				case Encoding2.Richness:
					this.Text.Richness = aValue;
					break;
				case Encoding2.Speak:
					this.Text.Speak = aValue;
					break;
				case Encoding2.SpeakHeader:
					this.Text.SpeakHeader = aValue;
					break;
				case Encoding2.SpeakNumeral:
					this.Text.SpeakNumeral = aValue;
					break;
				case Encoding2.SpeakPunctuation:
					this.Text.SpeakPunctuation = aValue;
					break;
				case Encoding2.SpeechRate:
					this.Text.SpeechRate = aValue;
					break;
				case Encoding2.Stress:
					this.Text.Stress = aValue;
					break;
				case Encoding2.VoiceFamily:
					this.Text.VoiceFamily = aValue;
					break;
				case Encoding2.Volume:
					this.Text.Volume = aValue;
					break;
				}
				break;
			case Encoding2.Extension1:
			case Encoding2.Extension2:
			case Encoding2.Extension3:
			case Encoding2.Extension4:
				switch (aProperty)
				{
				case Encoding2.Extension1:
					this.Cursor.Extension1 = aValue;
					break;
				case Encoding2.Extension3:
					this.Cursor.Extension3 = aValue;
					break;
				case Encoding2.Extension2:
					this.Cursor.Extension2 = aValue;
					break;
				case Encoding2.Extension4:
					this.Cursor.Extension4 = aValue;
					break;
				}
				break;
			case Encoding2.Extension5:
			case Encoding2.Extension6:
			case Encoding2.Extension7:
			case Encoding2.Language:
				switch (aProperty)
				{
				case Encoding2.Extension5:
				case Encoding2.Language:
					this.Content.Extension5 = aValue;
					break;
				case Encoding2.Extension6:
					this.Content.Extension6 = aValue;
					break;
				case Encoding2.Extension7:
					this.Content.Extension7 = aValue;
					break;
				}
				break;
			case Encoding2.Invalid:
			case Encoding2.Count:
				throw new ApplicationException(Localization.ResourceStrings.GetString("CSSException1", "Invalid property specified."));
			}
			// An Undefined value is stored but not recorded in the order, so ToString skips it. A
			// property that was listed before keeps its earlier place in the list.
			if (aValue.Kind != ErrorCode.Undefined)
			{
				this.AddToOrder((int)aProperty);
			}
		}
		/// <summary>
		/// Drops the id from the output order if it is there; it does nothing when the id is
		/// absent.
		/// </summary>
		internal void RemoveFromOrder(int ePropId)
		{
			int num = this.PropertyOrder.IndexOf(ePropId);
			if (num != -1)
			{
				this.PropertyOrder.RemoveAt(num);
			}
		}
		/// <summary>
		/// Moves the id to the end of the list, so each id appears at most once. For example, with
		/// order [Color, Width], setting Color again gives [Width, Color].
		/// </summary>
		internal void AddToOrder(int ePropId)
		{
			if (this.PropertyOrder == null)
			{
				this.PropertyOrder = new ArrayList();
			}
			int num = this.PropertyOrder.IndexOf(ePropId);
			if (-1 != num)
			{
				this.PropertyOrder.RemoveAt(num);
			}
			this.PropertyOrder.Add(ePropId);
		}
		/// <summary>
		/// Records a property that has no Encoding2 id, as raw name and value text, and appends it
		/// to the output order.
		/// </summary>
		public void AddCustomProperty(string sPropertyName, string sPropertyValue)
		{
			NameEntry entry = default(NameEntry);
			// Keys count down from -2: the first custom entry gets -2, the second -3, and so on.
			// Being negative keeps them apart from Encoding2 ids in PropertyOrder.
			entry.Length = -2 - this.CustomProperties.Count;
			entry.Name = sPropertyName;
			entry.Path = sPropertyValue;
			// Hashtable.Add throws if the key already exists. Keys come from the current count, so
			// two entries with the same name still get separate keys.
			this.CustomProperties.Add(entry.Length, entry);
			this.AddToOrder(entry.Length);
		}
		public void ClearProperty(Encoding2 aProperty)
		{
		}
		/// <summary>
		/// Returns the stored longhand value, or Undefined for a known longhand that was never set.
		/// Shorthand ids throw because they have no single stored value, so they must be composed
		/// by GetPropertyText.
		/// </summary>
		public CssValue GetProperty(Encoding2 aProperty)
		{
			// Stays Undefined only if a listed group has no inner case for aProperty.
			CssValue result = new CssValue(ErrorCode.Undefined);
			switch (aProperty)
			{
			case Encoding2.FontFamily:
			case Encoding2.FontSize:
			case Encoding2.FontSizeAdjust:
			case Encoding2.FontStretch:
			case Encoding2.FontStyle:
			case Encoding2.FontVariant:
			case Encoding2.FontWeight:
				switch (aProperty)
				{
				case Encoding2.FontFamily:
					result = this.Font.FontFamily;
					break;
				case Encoding2.FontStyle:
					result = this.Font.FontStyle;
					break;
				case Encoding2.FontVariant:
					result = this.Font.FontVariant;
					break;
				case Encoding2.FontWeight:
					result = this.Font.FontWeight;
					break;
				case Encoding2.FontSize:
					result = this.Font.FontSize;
					break;
				case Encoding2.FontSizeAdjust:
					result = this.Font.FontSizeAdjust;
					break;
				case Encoding2.FontStretch:
					result = this.Font.FontStretch;
					break;
				}
				break;
			case Encoding2.BackgroundAttachment:
			case Encoding2.BackgroundColor:
			case Encoding2.BackgroundImage:
			case Encoding2.BackgroundRepeat:
			case Encoding2.BackgroundXPosition:
			case Encoding2.BackgroundYPosition:
			case Encoding2.Color:
			case Encoding2.Cursor:
			case Encoding2.Opacity:
				switch (aProperty)
				{
				case Encoding2.Color:
					result = this.Background.Color;
					break;
				case Encoding2.BackgroundColor:
					result = this.Background.BackgroundColor;
					break;
				case Encoding2.BackgroundImage:
					result = this.Background.BackgroundImage;
					break;
				case Encoding2.BackgroundRepeat:
					result = this.Background.BackgroundRepeat;
					break;
				case Encoding2.BackgroundAttachment:
					result = this.Background.BackgroundAttachment;
					break;
				case Encoding2.BackgroundXPosition:
					result = this.Background.BackgroundXPosition;
					break;
				case Encoding2.BackgroundYPosition:
					result = this.Background.BackgroundYPosition;
					break;
				case Encoding2.Cursor:
					// For list-valued properties only the head value is returned. GetPropertyText
					// walks the full chain.
					result = this.Background.Cursor.Value;
					break;
				case Encoding2.Opacity:
					result = this.Background.Opacity;
					break;
				}
				break;
			case Encoding2.LetterSpacing:
			case Encoding2.LineHeight:
			case Encoding2.TextAlign:
			case Encoding2.TextDecoration:
			case Encoding2.TextIndent:
			case Encoding2.TextTransform:
			case Encoding2.UnicodeBidi:
			case Encoding2.VerticalAlign:
			case Encoding2.WhiteSpace:
			case Encoding2.WordSpacing:
				switch (aProperty)
				{
				case Encoding2.LetterSpacing:
					result = this.Border.LetterSpacing;
					break;
				case Encoding2.TextDecoration:
					result = this.Border.TextDecoration;
					break;
				case Encoding2.WordSpacing:
					result = this.Border.WordSpacing;
					break;
				case Encoding2.VerticalAlign:
					result = this.Border.VerticalAlign;
					break;
				case Encoding2.TextTransform:
					result = this.Border.TextTransform;
					break;
				case Encoding2.TextIndent:
					result = this.Border.TextIndent;
					break;
				case Encoding2.TextAlign:
					result = this.Border.TextAlign;
					break;
				case Encoding2.UnicodeBidi:
					result = this.Border.UnicodeBidi;
					break;
				case Encoding2.LineHeight:
					result = this.Border.LineHeight;
					break;
				case Encoding2.WhiteSpace:
					result = this.Border.WhiteSpace;
					break;
				}
				break;
			case Encoding2.TextShadowColor:
			case Encoding2.TextShadowRadius:
			case Encoding2.TextShadowX:
			case Encoding2.TextShadowY:
				switch (aProperty)
				{
				case Encoding2.TextShadowColor:
					result = this.Border.TextShadow.Color;
					break;
				case Encoding2.TextShadowX:
					result = this.Border.TextShadow.XOffset;
					break;
				case Encoding2.TextShadowY:
					result = this.Border.TextShadow.YOffset;
					break;
				case Encoding2.TextShadowRadius:
					result = this.Border.TextShadow.Radius;
					break;
				}
				break;
			case Encoding2.Clear:
			case Encoding2.Direction:
			case Encoding2.Display:
			case Encoding2.Float:
			case Encoding2.Overflow:
			case Encoding2.Visibility:
				switch (aProperty)
				{
				case Encoding2.Float:
					result = this.Display.Float;
					break;
				case Encoding2.Clear:
					result = this.Display.Clear;
					break;
				case Encoding2.Display:
					result = this.Display.Display;
					break;
				case Encoding2.Direction:
					result = this.Display.Direction;
					break;
				case Encoding2.Visibility:
					result = this.Display.Visibility;
					break;
				case Encoding2.Overflow:
					result = this.Display.Overflow;
					break;
				}
				break;
			case Encoding2.ClipBottom:
			case Encoding2.ClipLeft:
			case Encoding2.ClipRight:
			case Encoding2.ClipTop:
				switch (aProperty)
				{
				case Encoding2.ClipTop:
					result = this.Display.Clip.Top;
					break;
				case Encoding2.ClipRight:
					result = this.Display.Clip.Right;
					break;
				case Encoding2.ClipBottom:
					result = this.Display.Clip.Bottom;
					break;
				case Encoding2.ClipLeft:
					result = this.Display.Clip.Left;
					break;
				}
				break;
			case Encoding2.MarginBottom:
			case Encoding2.MarginLeft:
			case Encoding2.MarginRight:
			case Encoding2.MarginTop:
				switch (aProperty)
				{
				case Encoding2.MarginTop:
					result = this.Edges.Margin.Top;
					break;
				case Encoding2.MarginRight:
					result = this.Edges.Margin.Right;
					break;
				case Encoding2.MarginBottom:
					result = this.Edges.Margin.Bottom;
					break;
				case Encoding2.MarginLeft:
					result = this.Edges.Margin.Left;
					break;
				}
				break;
			case Encoding2.PaddingBottom:
			case Encoding2.PaddingLeft:
			case Encoding2.PaddingRight:
			case Encoding2.PaddingTop:
				switch (aProperty)
				{
				case Encoding2.PaddingTop:
					result = this.Edges.Padding.Top;
					break;
				case Encoding2.PaddingRight:
					result = this.Edges.Padding.Right;
					break;
				case Encoding2.PaddingBottom:
					result = this.Edges.Padding.Bottom;
					break;
				case Encoding2.PaddingLeft:
					result = this.Edges.Padding.Left;
					break;
				}
				break;
			case Encoding2.BorderBottomWidth:
			case Encoding2.BorderLeftWidth:
			case Encoding2.BorderRightWidth:
			case Encoding2.BorderTopWidth:
				switch (aProperty)
				{
				case Encoding2.BorderTopWidth:
					result = this.Edges.BorderWidth.Top;
					break;
				case Encoding2.BorderRightWidth:
					result = this.Edges.BorderWidth.Right;
					break;
				case Encoding2.BorderBottomWidth:
					result = this.Edges.BorderWidth.Bottom;
					break;
				case Encoding2.BorderLeftWidth:
					result = this.Edges.BorderWidth.Left;
					break;
				}
				break;
			case Encoding2.BorderBottomColor:
			case Encoding2.BorderLeftColor:
			case Encoding2.BorderRightColor:
			case Encoding2.BorderTopColor:
				switch (aProperty)
				{
				case Encoding2.BorderTopColor:
					result = this.Edges.BorderColor.Top;
					break;
				case Encoding2.BorderRightColor:
					result = this.Edges.BorderColor.Right;
					break;
				case Encoding2.BorderBottomColor:
					result = this.Edges.BorderColor.Bottom;
					break;
				case Encoding2.BorderLeftColor:
					result = this.Edges.BorderColor.Left;
					break;
				}
				break;
			case Encoding2.BorderBottomStyle:
			case Encoding2.BorderLeftStyle:
			case Encoding2.BorderRightStyle:
			case Encoding2.BorderTopStyle:
				switch (aProperty)
				{
				case Encoding2.BorderTopStyle:
					result = this.Edges.BorderStyle.Top;
					break;
				case Encoding2.BorderRightStyle:
					result = this.Edges.BorderStyle.Right;
					break;
				case Encoding2.BorderBottomStyle:
					result = this.Edges.BorderStyle.Bottom;
					break;
				case Encoding2.BorderLeftStyle:
					result = this.Edges.BorderStyle.Left;
					break;
				}
				break;
			case Encoding2.BorderRadiusTopLeft:
			case Encoding2.BorderRadiusTopRight:
			case Encoding2.BorderRadiusBottomLeft:
			case Encoding2.BorderRadiusBottomRight:
				switch (aProperty)
				{
				case Encoding2.BorderRadiusTopLeft:
					result = this.Edges.BorderRadius.Top;
					break;
				case Encoding2.BorderRadiusTopRight:
					result = this.Edges.BorderRadius.Right;
					break;
				case Encoding2.BorderRadiusBottomRight:
					result = this.Edges.BorderRadius.Bottom;
					break;
				case Encoding2.BorderRadiusBottomLeft:
					result = this.Edges.BorderRadius.Left;
					break;
				}
				break;
			case Encoding2.OutlineRadiusTopLeft:
			case Encoding2.OutlineRadiusTopRight:
			case Encoding2.OutlineRadiusBottomLeft:
			case Encoding2.OutlineRadiusBottomRight:
				switch (aProperty)
				{
				case Encoding2.OutlineRadiusTopLeft:
					result = this.Edges.OutlineRadius.Top;
					break;
				case Encoding2.OutlineRadiusTopRight:
					result = this.Edges.OutlineRadius.Right;
					break;
				case Encoding2.OutlineRadiusBottomRight:
					result = this.Edges.OutlineRadius.Bottom;
					break;
				case Encoding2.OutlineRadiusBottomLeft:
					result = this.Edges.OutlineRadius.Left;
					break;
				}
				break;
			case Encoding2.OutlineOffset:
			case Encoding2.OutlineColor:
			case Encoding2.OutlineStyle:
			case Encoding2.OutlineWidth:
				switch (aProperty)
				{
				case Encoding2.OutlineWidth:
					result = this.Edges.OutlineWidth;
					break;
				case Encoding2.OutlineColor:
					result = this.Edges.OutlineColor;
					break;
				case Encoding2.OutlineStyle:
					result = this.Edges.OutlineStyle;
					break;
				case Encoding2.OutlineOffset:
					result = this.Edges.OutlineOffset;
					break;
				}
				break;
			case Encoding2.BoxSizing:
			case Encoding2.Height:
			case Encoding2.MaxHeight:
			case Encoding2.MaxWidth:
			case Encoding2.MinHeight:
			case Encoding2.MinWidth:
			case Encoding2.Position:
			case Encoding2.Width:
			case Encoding2.ZIndex:
				switch (aProperty)
				{
				case Encoding2.BoxSizing:
					result = this.Sizing.BoxSizing;
					break;
				case Encoding2.Height:
					result = this.Sizing.Height;
					break;
				case Encoding2.Position:
					result = this.Sizing.Position;
					break;
				case Encoding2.Width:
					result = this.Sizing.Width;
					break;
				case Encoding2.MinWidth:
					result = this.Sizing.MinWidth;
					break;
				case Encoding2.MaxWidth:
					result = this.Sizing.MaxWidth;
					break;
				case Encoding2.MinHeight:
					result = this.Sizing.MinHeight;
					break;
				case Encoding2.MaxHeight:
					result = this.Sizing.MaxHeight;
					break;
				case Encoding2.ZIndex:
					result = this.Sizing.ZIndex;
					break;
				}
				break;
			case Encoding2.Bottom:
			case Encoding2.Left:
			case Encoding2.Right:
			case Encoding2.Top:
				switch (aProperty)
				{
				case Encoding2.Top:
					result = this.Sizing.Offsets.Top;
					break;
				case Encoding2.Right:
					result = this.Sizing.Offsets.Right;
					break;
				case Encoding2.Bottom:
					result = this.Sizing.Offsets.Bottom;
					break;
				case Encoding2.Left:
					result = this.Sizing.Offsets.Left;
					break;
				}
				break;
			case Encoding2.ListStyleImage:
			case Encoding2.ListStylePosition:
			case Encoding2.ListStyleType:
				switch (aProperty)
				{
				case Encoding2.ListStyleType:
					result = this.Outline.ListStyleType;
					break;
				case Encoding2.ListStyleImage:
					result = this.Outline.ListStyleImage;
					break;
				case Encoding2.ListStylePosition:
					result = this.Outline.ListStylePosition;
					break;
				}
				break;
			case Encoding2.BorderCollapse:
			case Encoding2.BorderXSpacing:
			case Encoding2.BorderYSpacing:
			case Encoding2.CaptionSide:
			case Encoding2.EmptyCells:
			case Encoding2.TableLayout:
				switch (aProperty)
				{
				case Encoding2.BorderCollapse:
					result = this.Layout.BorderCollapse;
					break;
				case Encoding2.BorderXSpacing:
					result = this.Layout.BorderXSpacing;
					break;
				case Encoding2.BorderYSpacing:
					result = this.Layout.BorderYSpacing;
					break;
				case Encoding2.CaptionSide:
					result = this.Layout.CaptionSide;
					break;
				case Encoding2.EmptyCells:
					result = this.Layout.EmptyCells;
					break;
				case Encoding2.TableLayout:
					result = this.Layout.TableLayout;
					break;
				}
				break;
			case Encoding2.Orphans:
			case Encoding2.Page:
			case Encoding2.PageBreakAfter:
			case Encoding2.PageBreakBefore:
			case Encoding2.PageBreakInside:
			case Encoding2.Widows:
				switch (aProperty)
				{
				case Encoding2.Orphans:
					result = this.Transition.Orphans;
					break;
				case Encoding2.Widows:
					result = this.Transition.Widows;
					break;
				case Encoding2.Page:
					result = this.Transition.Page;
					break;
				case Encoding2.PageBreakAfter:
					result = this.Transition.PageBreakAfter;
					break;
				case Encoding2.PageBreakBefore:
					result = this.Transition.PageBreakBefore;
					break;
				case Encoding2.PageBreakInside:
					result = this.Transition.PageBreakInside;
					break;
				}
				break;
			case Encoding2.Marks:
			case Encoding2.SizeHeight:
			case Encoding2.SizeWidth:
				switch (aProperty)
				{
				case Encoding2.Marks:
					result = this.Table.Marks;
					break;
				case Encoding2.SizeWidth:
					result = this.Table.SizeWidth;
					break;
				case Encoding2.SizeHeight:
					result = this.Table.SizeHeight;
					break;
				}
				break;
			case Encoding2.Content:
			case Encoding2.CounterIncrement:
			case Encoding2.CounterReset:
			case Encoding2.MarkerOffset:
			case Encoding2.QuotesClose:
			case Encoding2.QuotesOpen:
				switch (aProperty)
				{
				case Encoding2.Content:
					result = this.Shadow.Content.Value;
					break;
				case Encoding2.CounterIncrement:
					result = this.Shadow.CounterIncrement.Name;
					break;
				case Encoding2.CounterReset:
					result = this.Shadow.CounterReset.Name;
					break;
				case Encoding2.MarkerOffset:
					result = this.Shadow.MarkerOffset;
					break;
				case Encoding2.QuotesOpen:
					result = this.Shadow.Quotes.Open;
					break;
				case Encoding2.QuotesClose:
					result = this.Shadow.Quotes.Close;
					break;
				}
				break;
			case Encoding2.Binding:
			case Encoding2.Icon:
			case Encoding2.Resize:
			case Encoding2.UserFocus:
			case Encoding2.UserInput:
			case Encoding2.UserModify:
			case Encoding2.UserSelect:
				switch (aProperty)
				{
				case Encoding2.UserInput:
					result = this.Image.UserInput;
					break;
				case Encoding2.UserModify:
					result = this.Image.UserModify;
					break;
				case Encoding2.UserSelect:
					result = this.Image.UserSelect;
					break;
				case Encoding2.Icon:
					result = this.Image.Icon.Value;
					break;
				case Encoding2.UserFocus:
					result = this.Image.UserFocus;
					break;
				case Encoding2.Resize:
					result = this.Image.Resize;
					break;
				case Encoding2.Binding:
					result = this.Image.Binding;
					break;
				}
				break;
			case Encoding2.Azimuth:
			case Encoding2.CueAfter:
			case Encoding2.CueBefore:
			case Encoding2.Elevation:
			case Encoding2.PauseAfter:
			case Encoding2.PauseBefore:
			case Encoding2.Pitch:
			case Encoding2.PitchRange:
			case Encoding2.PlayDuring:
			case Encoding2.PlayDuringMode:
			case Encoding2.Richness:
			case Encoding2.Speak:
			case Encoding2.SpeakHeader:
			case Encoding2.SpeakNumeral:
			case Encoding2.SpeakPunctuation:
			case Encoding2.SpeechRate:
			case Encoding2.Stress:
			case Encoding2.VoiceFamily:
			case Encoding2.Volume:
				switch (aProperty)
				{
				case Encoding2.Azimuth:
					result = this.Text.Azimuth;
					break;
				case Encoding2.CueAfter:
					result = this.Text.CueAfter;
					break;
				case Encoding2.CueBefore:
					result = this.Text.CueBefore;
					break;
				case Encoding2.Elevation:
					result = this.Text.Elevation;
					break;
				case Encoding2.PauseAfter:
					result = this.Text.PauseAfter;
					break;
				case Encoding2.PauseBefore:
					result = this.Text.PauseBefore;
					break;
				case Encoding2.Pitch:
					result = this.Text.Pitch;
					break;
				case Encoding2.PitchRange:
					result = this.Text.PitchRange;
					break;
				case Encoding2.PlayDuring:
					result = this.Text.PlayDuring;
					break;
				case Encoding2.PlayDuringMode:
					result = this.Text.PlayDuringMode;
					break;
				case Encoding2.Richness:
					result = this.Text.Richness;
					break;
				case Encoding2.Speak:
					result = this.Text.Speak;
					break;
				case Encoding2.SpeakHeader:
					result = this.Text.SpeakHeader;
					break;
				case Encoding2.SpeakNumeral:
					result = this.Text.SpeakNumeral;
					break;
				case Encoding2.SpeakPunctuation:
					result = this.Text.SpeakPunctuation;
					break;
				case Encoding2.SpeechRate:
					result = this.Text.SpeechRate;
					break;
				case Encoding2.Stress:
					result = this.Text.Stress;
					break;
				case Encoding2.VoiceFamily:
					result = this.Text.VoiceFamily;
					break;
				case Encoding2.Volume:
					result = this.Text.Volume;
					break;
				}
				break;
			case Encoding2.Extension1:
			case Encoding2.Extension2:
			case Encoding2.Extension3:
			case Encoding2.Extension4:
				switch (aProperty)
				{
				case Encoding2.Extension1:
					result = this.Cursor.Extension1;
					break;
				case Encoding2.Extension3:
					result = this.Cursor.Extension3;
					break;
				case Encoding2.Extension2:
					result = this.Cursor.Extension2;
					break;
				case Encoding2.Extension4:
					result = this.Cursor.Extension4;
					break;
				}
				break;
			case Encoding2.Extension5:
			case Encoding2.Extension6:
			case Encoding2.Extension7:
			case Encoding2.Language:
				switch (aProperty)
				{
				case Encoding2.Extension5:
				case Encoding2.Language:
					result = this.Content.Extension5;
					break;
				case Encoding2.Extension6:
					result = this.Content.Extension6;
					break;
				case Encoding2.Extension7:
					result = this.Content.Extension7;
					break;
				}
				break;
			case Encoding2.BorderRadius:
			case Encoding2.OutlineRadius:
			case Encoding2.Background:
			case Encoding2.BackgroundPosition:
			case Encoding2.Border:
			case Encoding2.BorderBottom:
			case Encoding2.BorderColor:
			case Encoding2.BorderLeft:
			case Encoding2.BorderRight:
			case Encoding2.BorderSpacing:
			case Encoding2.BorderStyle:
			case Encoding2.BorderTop:
			case Encoding2.BorderWidth:
			case Encoding2.Clip:
			case Encoding2.Cue:
			case Encoding2.Font:
			case Encoding2.ListStyle:
			case Encoding2.Margin:
			case Encoding2.Outline:
			case Encoding2.Padding:
			case Encoding2.Pause:
			case Encoding2.Quotes:
			case Encoding2.Size:
			case Encoding2.TextShadow:
				throw new ApplicationException(Localization.ResourceStrings.GetString("CSSException2", "Shorthand property values cannot be obtained."));
			default:
				throw new ApplicationException(Localization.ResourceStrings.GetString("CSSException3", "Unexpected property value requested."));
			}
			return result;
		}
		/// <summary>
		/// Writes aValue as CSS text, built from an optional function prefix, the value itself, and
		/// a unit or closing suffix. It returns false and writes nothing for Undefined, so callers
		/// use the result to decide whether to add a separator.
		/// </summary>
		private bool AppendValue(Encoding2 aProperty, CssValue aValue, ref StringBuilder aResult)
		{
			ErrorCode kind = aValue.Kind;
			if (kind == ErrorCode.Undefined)
			{
				return false;
			}
			// Kinds from String to Counters carry text. Url, Attr, Counter and Counters also open
			// a function here, and the switch at the end writes the matching ')'. For example, a
			// Url kind with text a.png becomes "url(a.png)".
			if (kind >= ErrorCode.String && kind <= ErrorCode.Counters)
			{
				switch (kind)
				{
				case ErrorCode.Url:
					aResult.Append("url(");
					break;
				case ErrorCode.Attr:
					aResult.Append("attr(");
					break;
				case ErrorCode.Counter:
					aResult.Append("counter(");
					break;
				case ErrorCode.Counters:
					aResult.Append("counters(");
					break;
				}
				string str = aValue.GetStringValue();
				aResult.Append(str);
			}
			else
			{
				if (ErrorCode.Integer == kind)
				{
					// Integer colours are written by name when StyleHelper knows one; otherwise
					// the raw integer is written.
					if (aProperty == Encoding2.BackgroundColor || aProperty == Encoding2.Color)
					{
						string str2 = "";
						if (StyleHelper.TryGetColorName(aValue.GetIntValue(), ref str2))
						{
							aResult.Append(str2);
						}
						else
						{
							aResult.Append(aValue.GetIntValue().ToString());
						}
					}
					else
					{
						aResult.Append(aValue.GetIntValue().ToString());
					}
				}
				else
				{
					if (ErrorCode.Keyword == kind)
					{
						if (Encoding2.TextDecoration == aProperty)
						{
							int num = aValue.GetIntValue();
							if (num != 0)
							{
								// TextDecoration keywords are bit flags 1, 2, 4 and 8, written
								// lowest first and separated by spaces. For example, 5 writes the
								// names for 1 and 4 with one space between them. Zero writes the
								// name for keyword 0.
								for (int i = 1; i <= 8; i <<= 1)
								{
									if ((i & num) == i)
									{
										aResult.Append(StyleHelper.GetKeywordName(aProperty, i));
										// Clearing each written bit lets the check below add a
										// space only when more flags remain, so there is no
										// trailing space.
										num &= ~i;
										if (num != 0)
										{
											aResult.Append(' ');
										}
									}
								}
							}
							else
							{
								aResult.Append(StyleHelper.GetKeywordName(aProperty, 0));
							}
						}
						else
						{
							string str3 = StyleHelper.GetKeywordName(aProperty, aValue.GetIntValue());
							aResult.Append(str3);
						}
					}
					else
					{
						// Absolute lengths write their own string form here. The unit suffix for
						// the kind is still added by the switch below.
						if (aValue.IsAbsoluteLength())
						{
							aResult.Append(aValue.GetStringValue());
						}
						else
						{
							if (ErrorCode.Percent == kind)
							{
								// Percent values are stored as fractions and scaled here. For
								// example, 0.25 becomes 25, and the switch below adds "%".
								aResult.Append(aValue.GetPercent() * 100f);
							}
							else
							{
								// Kinds ordered after Percent are numeric units. The number goes
								// here and the switch below appends its unit, so 12 with Point
								// becomes "12pt".
								if (ErrorCode.Percent < kind)
								{
									aResult.Append(aValue.GetFloatValue());
								}
							}
						}
					}
				}
			}
			// Second pass: value-less kinds (auto, inherit, none, normal) write their keyword, and
			// unit kinds write their suffix. Kinds not listed add nothing.
			switch (kind)
			{
			case ErrorCode.Auto:
				aResult.Append("auto");
				break;
			case ErrorCode.Inherit:
				aResult.Append("inherit");
				break;
			case ErrorCode.None:
				aResult.Append("none");
				break;
			case ErrorCode.Normal:
				aResult.Append("normal");
				break;
			case ErrorCode.Url:
			case ErrorCode.Attr:
			case ErrorCode.Counter:
			case ErrorCode.Counters:
				aResult.Append(')');
				break;
			case ErrorCode.Percent:
				aResult.Append("%");
				break;
			case ErrorCode.Inch:
				aResult.Append("in");
				break;
			case ErrorCode.Foot:
				aResult.Append("ft");
				break;
			case ErrorCode.Mile:
				aResult.Append("mi");
				break;
			case ErrorCode.Millimeter:
				aResult.Append("mm");
				break;
			case ErrorCode.Centimeter:
				aResult.Append("cm");
				break;
			case ErrorCode.Meter:
				aResult.Append("m");
				break;
			case ErrorCode.Kilometer:
				aResult.Append("km");
				break;
			case ErrorCode.Point:
				aResult.Append("pt");
				break;
			case ErrorCode.Pica:
				aResult.Append("pc");
				break;
			case ErrorCode.Didot:
				aResult.Append("dt");
				break;
			case ErrorCode.Cicero:
				aResult.Append("cc");
				break;
			case ErrorCode.Em:
				aResult.Append("em");
				break;
			case ErrorCode.En:
				aResult.Append("en");
				break;
			case ErrorCode.Ex:
				aResult.Append("ex");
				break;
			case ErrorCode.Cap:
				aResult.Append("cap");
				break;
			case ErrorCode.Ch:
				aResult.Append("ch");
				break;
			case ErrorCode.Pixel:
				aResult.Append("px");
				break;
			case ErrorCode.Degree:
				aResult.Append("deg");
				break;
			case ErrorCode.Grad:
				aResult.Append("grad");
				break;
			case ErrorCode.Radian:
				aResult.Append("rad");
				break;
			case ErrorCode.Hertz:
				aResult.Append("Hz");
				break;
			case ErrorCode.Kilohertz:
				aResult.Append("kHz");
				break;
			case ErrorCode.Second:
				aResult.Append("s");
				break;
			case ErrorCode.Millisecond:
				aResult.Append("ms");
				break;
			}
			return true;
		}
		/// <summary>
		/// Looks up a stored longhand and writes it. This throws for shorthand ids, because
		/// GetProperty does.
		/// </summary>
		private bool AppendProperty(Encoding2 aProperty, ref StringBuilder aResult)
		{
			CssValue value = this.GetProperty(aProperty);
			return this.AppendValue(aProperty, value, ref aResult);
		}
		/// <summary>
		/// Builds the CSS text for one property, composing shorthands from their longhands. When
		/// the property is important, the parent's text is used instead.
		/// </summary>
		public void GetPropertyText(Encoding2 aProperty, ref string sValue)
		{
			bool flag = false;
			this.IsImportant(aProperty, ref flag);
			if (flag)
			{
				// Parent is not null here, because IsImportant only sets the flag when a parent
				// exists.
				this.Parent.GetPropertyText(aProperty, ref sValue);
				return;
			}
			StringBuilder stringBuilder = new StringBuilder(20);
			switch (aProperty)
			{
			case Encoding2.BorderRadius:
				// Four-value shorthands are written only when all four sides are defined, in the
				// order top, right, bottom, left. Otherwise the text is empty and ToString leaves
				// the property out.
				if (this.HasAllSides(this.Edges.BorderRadius))
				{
					this.AppendProperty(Encoding2.BorderRadiusTopLeft, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.BorderRadiusTopRight, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.BorderRadiusBottomRight, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.BorderRadiusBottomLeft, ref stringBuilder);
				}
				break;
			case Encoding2.OutlineRadius:
				if (this.HasAllSides(this.Edges.OutlineRadius))
				{
					this.AppendProperty(Encoding2.OutlineRadiusTopLeft, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.OutlineRadiusTopRight, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.OutlineRadiusBottomRight, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.OutlineRadiusBottomLeft, ref stringBuilder);
				}
				break;
			case Encoding2.Background:
				if (this.AppendProperty(Encoding2.BackgroundColor, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.AppendProperty(Encoding2.BackgroundImage, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.AppendProperty(Encoding2.BackgroundRepeat, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.AppendProperty(Encoding2.BackgroundAttachment, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				// The position is written only as an X and Y pair. If either is Undefined, both
				// are left out.
				if (this.Background.BackgroundXPosition.Kind != ErrorCode.Undefined && this.Background.BackgroundYPosition.Kind != ErrorCode.Undefined)
				{
					this.AppendProperty(Encoding2.BackgroundXPosition, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.BackgroundYPosition, ref stringBuilder);
				}
				break;
			case Encoding2.BackgroundPosition:
				if (this.Background.BackgroundXPosition.Kind != ErrorCode.Undefined && this.Background.BackgroundYPosition.Kind != ErrorCode.Undefined)
				{
					this.AppendProperty(Encoding2.BackgroundXPosition, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.BackgroundYPosition, ref stringBuilder);
				}
				break;
			case Encoding2.Border:
			// The plain Border shorthand is written from the top side's width, style and colour.
			case Encoding2.BorderTop:
				if (this.AppendProperty(Encoding2.BorderTopWidth, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.AppendProperty(Encoding2.BorderTopStyle, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				// The colour is written last with no trailing space. If it is Undefined, the text
				// can end with the space after the style.
				this.AppendProperty(Encoding2.BorderTopColor, ref stringBuilder);
				break;
			case Encoding2.BorderBottom:
				if (this.AppendProperty(Encoding2.BorderBottomWidth, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.AppendProperty(Encoding2.BorderBottomStyle, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				this.AppendProperty(Encoding2.BorderBottomColor, ref stringBuilder);
				break;
			case Encoding2.BorderLeft:
				if (this.AppendProperty(Encoding2.BorderLeftWidth, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.AppendProperty(Encoding2.BorderLeftStyle, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				this.AppendProperty(Encoding2.BorderLeftColor, ref stringBuilder);
				break;
			case Encoding2.BorderRight:
				if (this.AppendProperty(Encoding2.BorderRightWidth, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.AppendProperty(Encoding2.BorderRightStyle, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				this.AppendProperty(Encoding2.BorderRightColor, ref stringBuilder);
				break;
			case Encoding2.BorderColor:
				if (this.HasAllSides(this.Edges.BorderColor))
				{
					this.AppendProperty(Encoding2.BorderTopColor, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.BorderRightColor, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.BorderBottomColor, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.BorderLeftColor, ref stringBuilder);
				}
				break;
			case Encoding2.BorderStyle:
				if (this.HasAllSides(this.Edges.BorderStyle))
				{
					this.AppendProperty(Encoding2.BorderTopStyle, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.BorderRightStyle, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.BorderBottomStyle, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.BorderLeftStyle, ref stringBuilder);
				}
				break;
			case Encoding2.BorderWidth:
				if (this.HasAllSides(this.Edges.BorderWidth))
				{
					this.AppendProperty(Encoding2.BorderTopWidth, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.BorderRightWidth, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.BorderBottomWidth, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.BorderLeftWidth, ref stringBuilder);
				}
				break;
			case Encoding2.BorderSpacing:
				// The Y spacing is written only after a defined X spacing.
				if (this.AppendProperty(Encoding2.BorderXSpacing, ref stringBuilder))
				{
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.BorderYSpacing, ref stringBuilder);
				}
				break;
			case Encoding2.Clip:
				if (this.HasAllSides(this.Display.Clip))
				{
					// Written as rect(top right bottom left), for example "rect(0px 10px 20px
					// 0px)".
					stringBuilder.Append("rect(");
					this.AppendProperty(Encoding2.ClipTop, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.ClipRight, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.ClipBottom, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.ClipLeft, ref stringBuilder);
					stringBuilder.Append(")");
				}
				break;
			case Encoding2.Content:
			{
				ValueNode node = this.Shadow.Content;
				bool more = true;
				// The head node is always visited, and an Undefined value there writes nothing. A
				// space goes between nodes, not after the last one.
				do
				{
					this.AppendValue(Encoding2.Content, node.Value, ref stringBuilder);
					if (node.Next == null)
					{
						more = false;
					}
					else
					{
						node = (ValueNode)node.Next;
					}
					if (more)
					{
						stringBuilder.Append(' ');
					}
				}
				while (more);
				break;
			}
			case Encoding2.CounterIncrement:
			{
				LayerNode counter = this.Shadow.CounterIncrement;
				bool more = true;
				do
				{
					// A counter amount is written only when the name was written and the amount is
					// defined. For example, a counter named c with amount 2 gives "c 2".
					if (this.AppendValue(Encoding2.CounterIncrement, counter.Name, ref stringBuilder) && counter.Amount.Kind != ErrorCode.Undefined)
					{
						stringBuilder.Append(' ');
						this.AppendValue(Encoding2.CounterIncrement, counter.Amount, ref stringBuilder);
					}
					if (counter.Next == null)
					{
						more = false;
					}
					else
					{
						counter = (LayerNode)counter.Next;
					}
					if (more)
					{
						stringBuilder.Append(' ');
					}
				}
				while (more);
				break;
			}
			case Encoding2.CounterReset:
			{
				LayerNode counter = this.Shadow.CounterReset;
				bool more = true;
				do
				{
					if (this.AppendValue(Encoding2.CounterReset, counter.Name, ref stringBuilder) && counter.Amount.Kind != ErrorCode.Undefined)
					{
						stringBuilder.Append(' ');
						this.AppendValue(Encoding2.CounterReset, counter.Amount, ref stringBuilder);
					}
					if (counter.Next == null)
					{
						more = false;
					}
					else
					{
						counter = (LayerNode)counter.Next;
					}
					if (more)
					{
						stringBuilder.Append(' ');
					}
				}
				while (more);
				break;
			}
			case Encoding2.Cue:
				// Both parts must be defined. They are written as after, then before.
				if (this.Text.CueAfter.Kind != ErrorCode.Undefined && this.Text.CueBefore.Kind != ErrorCode.Undefined)
				{
					this.AppendProperty(Encoding2.CueAfter, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.CueBefore, ref stringBuilder);
				}
				break;
			case Encoding2.Cursor:
			{
				ValueNode node = this.Background.Cursor;
				bool more = true;
				do
				{
					this.AppendValue(Encoding2.Cursor, node.Value, ref stringBuilder);
					if (node.Next == null)
					{
						more = false;
					}
					else
					{
						node = (ValueNode)node.Next;
					}
					if (more)
					{
						stringBuilder.Append(' ');
					}
				}
				while (more);
				break;
			}
			case Encoding2.Font:
				// The font shorthand is written only when a size is set. Style, variant and weight
				// are optional and each is followed by a space only when written. The family
				// always follows the size after one space.
				if (this.Font.FontSize.Kind != ErrorCode.Undefined)
				{
					if (this.AppendProperty(Encoding2.FontStyle, ref stringBuilder))
					{
						stringBuilder.Append(' ');
					}
					if (this.AppendProperty(Encoding2.FontVariant, ref stringBuilder))
					{
						stringBuilder.Append(' ');
					}
					if (this.AppendProperty(Encoding2.FontWeight, ref stringBuilder))
					{
						stringBuilder.Append(' ');
					}
					this.AppendProperty(Encoding2.FontSize, ref stringBuilder);
					// A defined line height follows the size after a slash. For example, 12pt with
					// a line height of 14pt gives "12pt/14pt".
					if (this.Border.LineHeight.Kind != ErrorCode.Undefined)
					{
						stringBuilder.Append('/');
						this.AppendProperty(Encoding2.LineHeight, ref stringBuilder);
					}
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.FontFamily, ref stringBuilder);
				}
				break;
			case Encoding2.FontSize:
			{
				string text = null;
				// The number is formatted with the en-US culture, so a decimal point is always
				// '.', whatever the thread's culture. For example, 10.5 points becomes "10.5pt".
				NumberFormatInfo format = new CultureInfo("en-US", false).NumberFormat;
				float size = this.Font.FontSize.GetFloatValue();
				text = size.ToString(format);
				if (this.Font.FontSize.Kind == ErrorCode.Percent)
				{
					// Percent sizes are stored as fractions. For example, 1.2 becomes "120%".
					size = this.Font.FontSize.GetPercent() * 100f;
					text = size.ToString(format);
				}
				switch (this.Font.FontSize.Kind)
				{
				case ErrorCode.Keyword:
					// Size keywords 0 to 8 run from xx-small up to xx-large, followed by larger
					// and smaller. Any other index writes nothing.
					switch (this.Font.FontSize.GetIntValue())
					{
					case 0:
						stringBuilder.Append("xx-small");
						break;
					case 1:
						stringBuilder.Append("x-small");
						break;
					case 2:
						stringBuilder.Append("small");
						break;
					case 3:
						stringBuilder.Append("medium");
						break;
					case 4:
						stringBuilder.Append("large");
						break;
					case 5:
						stringBuilder.Append("x-large");
						break;
					case 6:
						stringBuilder.Append("xx-large");
						break;
					case 7:
						stringBuilder.Append("larger");
						break;
					case 8:
						stringBuilder.Append("smaller");
						break;
					}
					break;
				case ErrorCode.Percent:
					stringBuilder.Append(text);
					stringBuilder.Append("%");
					break;
				case ErrorCode.Inch:
					stringBuilder.Append(text);
					stringBuilder.Append("in");
					break;
				case ErrorCode.Millimeter:
					stringBuilder.Append(text);
					stringBuilder.Append("mm");
					break;
				case ErrorCode.Centimeter:
					stringBuilder.Append(text);
					stringBuilder.Append("cm");
					break;
				case ErrorCode.Point:
					stringBuilder.Append(text);
					stringBuilder.Append("pt");
					break;
				case ErrorCode.Em:
					stringBuilder.Append(text);
					stringBuilder.Append("em");
					break;
				case ErrorCode.Pixel:
					stringBuilder.Append(text);
					stringBuilder.Append("px");
					break;
				case ErrorCode.Ex:
					stringBuilder.Append(text);
					stringBuilder.Append("ex");
					break;
				}
				break;
			}
			case Encoding2.Icon:
			{
				ValueNode node = this.Image.Icon;
				bool more = true;
				do
				{
					this.AppendValue(Encoding2.Icon, node.Value, ref stringBuilder);
					if (node.Next == null)
					{
						more = false;
					}
					else
					{
						node = (ValueNode)node.Next;
					}
					if (more)
					{
						stringBuilder.Append(' ');
					}
				}
				while (more);
				break;
			}
			case Encoding2.ListStyle:
				if (this.AppendProperty(Encoding2.ListStyleType, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.AppendProperty(Encoding2.ListStylePosition, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				this.AppendProperty(Encoding2.ListStyleImage, ref stringBuilder);
				break;
			case Encoding2.Margin:
				if (this.HasAllSides(this.Edges.Margin))
				{
					this.AppendProperty(Encoding2.MarginTop, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.MarginRight, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.MarginBottom, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.MarginLeft, ref stringBuilder);
				}
				break;
			case Encoding2.Outline:
				if (this.AppendProperty(Encoding2.OutlineColor, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.AppendProperty(Encoding2.OutlineStyle, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				this.AppendProperty(Encoding2.OutlineWidth, ref stringBuilder);
				break;
			case Encoding2.Padding:
				if (this.HasAllSides(this.Edges.Padding))
				{
					this.AppendProperty(Encoding2.PaddingTop, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.PaddingRight, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.PaddingBottom, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.PaddingLeft, ref stringBuilder);
				}
				break;
			case Encoding2.Pause:
				if (this.Text.PauseAfter.Kind != ErrorCode.Undefined && this.Text.PauseBefore.Kind != ErrorCode.Undefined)
				{
					this.AppendProperty(Encoding2.PauseAfter, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.PauseBefore, ref stringBuilder);
				}
				break;
			case Encoding2.Size:
				if (this.Table.SizeWidth.Kind != ErrorCode.Undefined && this.Table.SizeHeight.Kind != ErrorCode.Undefined)
				{
					this.AppendProperty(Encoding2.SizeWidth, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(Encoding2.SizeHeight, ref stringBuilder);
				}
				break;
			case Encoding2.TextShadow:
				// A shadow whose X offset is not a length is written as that single value alone.
				if (this.Border.TextShadow.XOffset.IsLengthUnit())
				{
					BorderLink shadow = this.Border.TextShadow;
					// The chain is written only when all four parts of the first shadow are
					// defined.
					if (shadow.Color.Kind != ErrorCode.Undefined && shadow.Radius.Kind != ErrorCode.Undefined && shadow.XOffset.Kind != ErrorCode.Undefined && shadow.YOffset.Kind != ErrorCode.Undefined)
					{
						bool more = true;
						while (more)
						{
							// Each shadow is written as colour, X, Y, radius. Each written part is
							// followed by a space, so the text ends with one.
							if (this.AppendValue(Encoding2.TextShadowColor, shadow.Color, ref stringBuilder))
							{
								stringBuilder.Append(' ');
							}
							if (this.AppendValue(Encoding2.TextShadowX, shadow.XOffset, ref stringBuilder))
							{
								stringBuilder.Append(' ');
								this.AppendValue(Encoding2.TextShadowY, shadow.YOffset, ref stringBuilder);
								stringBuilder.Append(' ');
							}
							if (this.AppendValue(Encoding2.TextShadowRadius, shadow.Radius, ref stringBuilder))
							{
								stringBuilder.Append(' ');
							}
							if (shadow.Next == null)
							{
								more = false;
							}
							else
							{
								shadow = (BorderLink)shadow.Next;
							}
						}
					}
				}
				else
				{
					this.AppendProperty(Encoding2.TextShadowX, ref stringBuilder);
				}
				break;
			case Encoding2.PlayDuring:
				// The mode is written only after a defined PlayDuring value.
				if (this.Text.PlayDuring.Kind != ErrorCode.Undefined)
				{
					this.AppendProperty(Encoding2.PlayDuring, ref stringBuilder);
					if (this.Text.PlayDuringMode.Kind != ErrorCode.Undefined)
					{
						stringBuilder.Append(' ');
						this.AppendProperty(Encoding2.PlayDuringMode, ref stringBuilder);
					}
				}
				break;
			case Encoding2.Quotes:
			{
				ShadowNode quote = this.Shadow.Quotes;
				bool more = true;
				do
				{
					// Each open and close pair is written with a space between them, and pairs are
					// separated by spaces. For example, two pairs give "a b c d".
					this.AppendValue(Encoding2.QuotesOpen, quote.Open, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendValue(Encoding2.QuotesClose, quote.Close, ref stringBuilder);
					if (quote.Next == null)
					{
						more = false;
					}
					else
					{
						quote = (ShadowNode)quote.Next;
					}
					if (more)
					{
						stringBuilder.Append(' ');
					}
				}
				while (more);
				break;
			}
			default:
				// Longhands, and shorthands not handled above, pass through AppendProperty. A
				// shorthand that reaches this point throws in GetProperty.
				this.AppendProperty(aProperty, ref stringBuilder);
				break;
			}
			sValue = stringBuilder.ToString();
		}
		public void GetParent(ref StyleDeclaration pResult)
		{
			if (this.Parent != null)
			{
				pResult = this.Parent;
				return;
			}
			pResult = null;
		}
		/// <summary>
		/// Returns true when a parent exists and holds a defined value for aProperty. Any defined
		/// parent value counts, not only values marked important. A shorthand id makes the parent's
		/// GetProperty throw.
		/// </summary>
		public void IsImportant(Encoding2 aProperty, ref bool bImportant)
		{
			if (this.Parent != null)
			{
				if (this.Parent.GetProperty(aProperty).Kind != ErrorCode.Undefined)
				{
					bImportant = true;
					return;
				}
				bImportant = false;
			}
			else
			{
				bImportant = false;
			}
		}
		/// <summary>
		/// Maps the CSS name to its id through StyleHelper, then applies the same parent check.
		/// </summary>
		public void IsImportantByName(string aProperty, ref bool aIsImportant)
		{
			Encoding2 aProperty2 = StyleHelper.GetPropertyId(aProperty);
			this.IsImportant(aProperty2, ref aIsImportant);
		}
		/// <summary>
		/// Counts both built-in and custom entries. It returns 0 when no order list exists.
		/// </summary>
		public int PropertyCount()
		{
			if (this.PropertyOrder != null)
			{
				return this.PropertyOrder.Count;
			}
			return 0;
		}
		/// <summary>
		/// Custom entries come back as their negative key cast to Encoding2, which matches no
		/// declared id. Callers need to check the sign.
		/// </summary>
		public Encoding2 GetPropertyAt(int nIndex)
		{
			return (Encoding2)((int)this.PropertyOrder[nIndex]);
		}
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder(100);
			if (this.PropertyOrder != null)
			{
				int count = this.PropertyOrder.Count;
				for (int i = 0; i < count; i++)
				{
					int num = (int)this.PropertyOrder[i];
					// A negative key is a custom entry and is written verbatim as "name: value; ".
					if (num < 0)
					{
						NameEntry entry = (NameEntry)this.CustomProperties[num];
						stringBuilder.Append(entry.Name);
						stringBuilder.Append(": ");
						stringBuilder.Append(entry.Path);
						if (i < count)
						{
							stringBuilder.Append("; ");
						}
					}
					else
					{
						Encoding2 property = (Encoding2)num;
						// Only ids above Invalid are written. Properties whose text comes out
						// empty are skipped entirely, including their name.
						if (Encoding2.Invalid < property)
						{
							string str = "";
							this.GetPropertyText(property, ref str);
							if (str != "")
							{
								stringBuilder.Append(StyleHelper.GetPropertyName(property));
								stringBuilder.Append(": ");
								this.GetPropertyText(property, ref str);
								stringBuilder.Append(str);
								if (i < count)
								{
									stringBuilder.Append("; ");
								}
							}
						}
					}
				}
			}
			return stringBuilder.ToString();
		}
		/// <summary>
		/// True only when all four sides hold a defined value. The four-value shorthands need this
		/// before writing.
		/// </summary>
		private bool HasAllSides(FourSideGroup theMember)
		{
			return theMember.Top.Kind != ErrorCode.Undefined && theMember.Right.Kind != ErrorCode.Undefined && theMember.Bottom.Kind != ErrorCode.Undefined && ErrorCode.Undefined != theMember.Left.Kind;
		}
	}
}
