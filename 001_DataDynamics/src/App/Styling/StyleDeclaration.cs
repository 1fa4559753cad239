/*
 * Holds one CSS declaration block as typed CssValue slots grouped by area, such as font,
 * background, text, box edges, sizing, tables, paged media, generated content and aural. It also
 * keeps free-form custom entries and can write the whole block back out as CSS text. SetProperty
 * and GetProperty route each longhand CssPropertyId to its slot through nested switches.
 * SetProperty also records every defined id in PropertyOrder, so output follows the order of the
 * most recent assignments. AddCustomProperty stores unknown properties as raw name and value text
 * under negative keys in that same order list. ToString walks the list and asks GetPropertyText
 * for each id; GetPropertyText rebuilds shorthands from their longhands, formats values through
 * AppendValue, and defers to a Parent declaration that defines the same property.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
namespace App.Styling
{
	/// <summary>
	/// PropertyOrder and CustomProperties have to stay in step. ToString looks up the
	/// CustomProperties entry for every negative id in the order and casts it to NameEntry, so a
	/// negative id without a matching key makes that read fail. Reset clears both collections
	/// together, and AddCustomProperty adds to both in one call, which keeps the pairing intact.
	/// </summary>
	internal class StyleDeclaration
	{
		/// <summary>
		/// Font longhands. FontSize also decides whether the font shorthand is written at all:
		/// GetPropertyText emits nothing for it while FontSize is undefined.
		/// </summary>
		public FontProperties Font;
		/// <summary>
		/// Besides the background longhands, this group holds the foreground Color, Opacity and the
		/// Cursor value list. SetProperty replaces only the head of that list and drops the rest of
		/// the chain. AppendValue turns integer values of Color and BackgroundColor into colour
		/// names where StyleHelper knows one.
		/// </summary>
		public BackgroundProperties Background;
		/// <summary>
		/// Text longhands, including LineHeight, which the font shorthand appends after a slash,
		/// and the TextShadow chain, whose head holds color, radius and the two offsets.
		/// </summary>
		public TextProperties Text;
		/// <summary>
		/// Margin, padding, border width, border color, border style and both radius sets are
		/// four-side groups. Radius corners are stored clockwise from the top-left: TopLeft in Top,
		/// TopRight in Right, BottomRight in Bottom and BottomLeft in Left. The outline longhands
		/// sit here as single values.
		/// </summary>
		public EdgeProperties Edges;
		/// <summary>
		/// Box size, min and max limits, box-sizing, position and z-index, plus Offsets, a
		/// four-side group that holds the top, right, bottom and left positioning values.
		/// </summary>
		public SizeProperties Sizing;
		public ListStyleProperties ListStyle;
		/// <summary>
		/// Despite its type name, this group holds float, clear, display, direction, visibility and
		/// overflow, as well as the Clip four-side group that the clip shorthand prints as
		/// rect(...).
		/// </summary>
		public ClipProperties Display;
		/// <summary>
		/// Table layout values. The border-spacing shorthand is read back from BorderXSpacing and
		/// BorderYSpacing here.
		/// </summary>
		public TableProperties Table;
		/// <summary>
		/// Orphans, widows, page name and the three page-break values.
		/// </summary>
		public PagedMediaProperties PagedMedia;
		/// <summary>
		/// Page box marks and the two size values that the size shorthand writes as a width and
		/// height pair.
		/// </summary>
		public PageBoxProperties PageBox;
		/// <summary>
		/// Content is a value list, CounterIncrement and CounterReset are lists of name and amount
		/// pairs, and Quotes is a list of open and close pairs. SetProperty writes only the head of
		/// each list; GetPropertyText walks the full chains.
		/// </summary>
		public GeneratedContentProperties GeneratedContent;
		/// <summary>
		/// User-interface values. Icon is a value list whose head SetProperty replaces, dropping
		/// the rest of the chain.
		/// </summary>
		public UserInterfaceProperties UserInterface;
		/// <summary>
		/// Aural longhands. Cue, Pause and play-during are rebuilt from pairs of these fields in
		/// GetPropertyText.
		/// </summary>
		public AuralProperties Aural;
		/// <summary>
		/// This group holds Extension1 to Extension4. The cursor property itself is stored in
		/// Background.Cursor, not here.
		/// </summary>
		public CursorProperties Cursor;
		/// <summary>
		/// This group holds Extension5 to Extension7. The Language id is stored in Extension5 as
		/// well, so Language and Extension5 read and write the same slot.
		/// </summary>
		public ContentProperties Content;
		/// <summary>
		/// Entries are either CssPropertyId ids cast to int (zero or more) or negative keys into
		/// CustomProperties. ToString uses the sign to tell the two apart.
		/// </summary>
		internal ArrayList PropertyOrder = null;
		/// <summary>
		/// Maps each negative key from AddCustomProperty to a NameEntry whose Name is the property
		/// name and whose Path is the raw value text. Its Count drives the next key, so entries are
		/// only ever added, or all cleared by Reset.
		/// </summary>
		public Hashtable CustomProperties = new Hashtable(10);
		/// <summary>
		/// When set, any property this declaration's Parent defines counts as important:
		/// GetPropertyText returns the Parent's text for it instead of this object's. Reset also
		/// resets the Parent.
		/// </summary>
		internal StyleDeclaration Parent = null;
		/// <summary>
		/// Every construction runs the StyleHelper and StyleInitializer setup first, so the
		/// keyword, colour and property-name lookups used during formatting are ready before any
		/// property is set.
		/// </summary>
		public StyleDeclaration()
		{
			StyleHelper.Initialize();
			StyleInitializer.Initialize();
			// Created here, so PropertyOrder is not null on a constructed instance. AddToOrder
			// still checks for null before use.
			this.PropertyOrder = new ArrayList();
			// BackgroundColor starts Undefined, so the background shorthand and ToString skip it
			// until a value is set.
			this.Background.BackgroundColor.Kind = CssUnit.Undefined;
		}
		/// <summary>
		/// Clears every property group, then the order list and the custom entries. Because
		/// CustomProperties is empty afterwards, the next custom key starts again at -2. Extension
		/// slots in Cursor and Content are cleared along with the rest.
		/// </summary>
		public void Reset()
		{
			this.Font.Reset();
			this.Background.Reset();
			this.Text.Reset();
			this.Edges.Reset();
			this.Sizing.Reset();
			this.ListStyle.Reset();
			this.Display.Reset();
			this.Table.Reset();
			this.PagedMedia.Reset();
			this.PageBox.Reset();
			this.GeneratedContent.Reset();
			this.UserInterface.Reset();
			this.Aural.Reset();
			// The reset cascades upward: the Parent, and through its own Reset every ancestor, is
			// cleared along with this declaration.
			if (this.Parent != null)
			{
				this.Parent.Reset();
			}
			this.Cursor.Reset();
			this.Content.Reset();
			this.PropertyOrder.Clear();
			this.CustomProperties.Clear();
		}
		/// <summary>
		/// Stores a longhand value in its slot, then records the id in PropertyOrder if the value
		/// is defined. An id with no case here, such as a shorthand like Border, stores nothing but
		/// is still appended to the order when its value is defined. ToString later builds that
		/// shorthand's text from the longhand fields. Invalid and Count throw.
		/// </summary>
		public void SetProperty(CssPropertyId aProperty, CssValue aValue)
		{
			// The outer switch picks the property group and the inner switch picks the field. Both
			// must list the same ids, or an id would match the outer case and silently store
			// nothing.
			switch (aProperty)
			{
			case CssPropertyId.FontFamily:
			case CssPropertyId.FontSize:
			case CssPropertyId.FontSizeAdjust:
			case CssPropertyId.FontStretch:
			case CssPropertyId.FontStyle:
			case CssPropertyId.FontVariant:
			case CssPropertyId.FontWeight:
				switch (aProperty)
				{
				case CssPropertyId.FontFamily:
					this.Font.FontFamily = aValue;
					break;
				case CssPropertyId.FontStyle:
					this.Font.FontStyle = aValue;
					break;
				case CssPropertyId.FontVariant:
					this.Font.FontVariant = aValue;
					break;
				case CssPropertyId.FontWeight:
					this.Font.FontWeight = aValue;
					break;
				case CssPropertyId.FontSize:
					this.Font.FontSize = aValue;
					break;
				case CssPropertyId.FontSizeAdjust:
					this.Font.FontSizeAdjust = aValue;
					break;
				case CssPropertyId.FontStretch:
					this.Font.FontStretch = aValue;
					break;
				}
				break;
			case CssPropertyId.BackgroundAttachment:
			case CssPropertyId.BackgroundColor:
			case CssPropertyId.BackgroundImage:
			case CssPropertyId.BackgroundRepeat:
			case CssPropertyId.BackgroundXPosition:
			case CssPropertyId.BackgroundYPosition:
			case CssPropertyId.Color:
			case CssPropertyId.Cursor:
			case CssPropertyId.Opacity:
				switch (aProperty)
				{
				case CssPropertyId.Color:
					this.Background.Color = aValue;
					break;
				case CssPropertyId.BackgroundColor:
					this.Background.BackgroundColor = aValue;
					break;
				case CssPropertyId.BackgroundImage:
					this.Background.BackgroundImage = aValue;
					break;
				case CssPropertyId.BackgroundRepeat:
					this.Background.BackgroundRepeat = aValue;
					break;
				case CssPropertyId.BackgroundAttachment:
					this.Background.BackgroundAttachment = aValue;
					break;
				case CssPropertyId.BackgroundXPosition:
					this.Background.BackgroundXPosition = aValue;
					break;
				case CssPropertyId.BackgroundYPosition:
					this.Background.BackgroundYPosition = aValue;
					break;
				// Setting the cursor replaces the head value and cuts off any further values
				// chained after it, so the list afterwards holds just this one value.
				case CssPropertyId.Cursor:
					this.Background.Cursor.Value = aValue;
					this.Background.Cursor.Next = null;
					break;
				case CssPropertyId.Opacity:
					this.Background.Opacity = aValue;
					break;
				}
				break;
			case CssPropertyId.LetterSpacing:
			case CssPropertyId.LineHeight:
			case CssPropertyId.TextAlign:
			case CssPropertyId.TextDecoration:
			case CssPropertyId.TextIndent:
			case CssPropertyId.TextTransform:
			case CssPropertyId.UnicodeBidi:
			case CssPropertyId.VerticalAlign:
			case CssPropertyId.WhiteSpace:
			case CssPropertyId.WordSpacing:
				switch (aProperty)
				{
				case CssPropertyId.LetterSpacing:
					this.Text.LetterSpacing = aValue;
					break;
				case CssPropertyId.TextDecoration:
					this.Text.TextDecoration = aValue;
					break;
				case CssPropertyId.WordSpacing:
					this.Text.WordSpacing = aValue;
					break;
				case CssPropertyId.VerticalAlign:
					this.Text.VerticalAlign = aValue;
					break;
				case CssPropertyId.TextTransform:
					this.Text.TextTransform = aValue;
					break;
				case CssPropertyId.TextIndent:
					this.Text.TextIndent = aValue;
					break;
				case CssPropertyId.TextAlign:
					this.Text.TextAlign = aValue;
					break;
				case CssPropertyId.UnicodeBidi:
					this.Text.UnicodeBidi = aValue;
					break;
				case CssPropertyId.LineHeight:
					this.Text.LineHeight = aValue;
					break;
				case CssPropertyId.WhiteSpace:
					this.Text.WhiteSpace = aValue;
					break;
				}
				break;
			// Any of the four shadow parts can be set on its own. Whichever one is set, the chain
			// after the first shadow is dropped below, so only the head shadow survives.
			case CssPropertyId.TextShadowColor:
			case CssPropertyId.TextShadowRadius:
			case CssPropertyId.TextShadowX:
			case CssPropertyId.TextShadowY:
				switch (aProperty)
				{
				case CssPropertyId.TextShadowColor:
					this.Text.TextShadow.Color = aValue;
					break;
				case CssPropertyId.TextShadowRadius:
					this.Text.TextShadow.Radius = aValue;
					break;
				case CssPropertyId.TextShadowX:
					this.Text.TextShadow.XOffset = aValue;
					break;
				case CssPropertyId.TextShadowY:
					this.Text.TextShadow.YOffset = aValue;
					break;
				}
				this.Text.TextShadow.Next = null;
				break;
			case CssPropertyId.Clear:
			case CssPropertyId.Direction:
			case CssPropertyId.Display:
			case CssPropertyId.Float:
			case CssPropertyId.Overflow:
			case CssPropertyId.Visibility:
				switch (aProperty)
				{
				case CssPropertyId.Float:
					this.Display.Float = aValue;
					break;
				case CssPropertyId.Clear:
					this.Display.Clear = aValue;
					break;
				case CssPropertyId.Display:
					this.Display.Display = aValue;
					break;
				case CssPropertyId.Direction:
					this.Display.Direction = aValue;
					break;
				case CssPropertyId.Visibility:
					this.Display.Visibility = aValue;
					break;
				case CssPropertyId.Overflow:
					this.Display.Overflow = aValue;
					break;
				}
				break;
			case CssPropertyId.ClipBottom:
			case CssPropertyId.ClipLeft:
			case CssPropertyId.ClipRight:
			case CssPropertyId.ClipTop:
				switch (aProperty)
				{
				case CssPropertyId.ClipTop:
					this.Display.Clip.Top = aValue;
					break;
				case CssPropertyId.ClipRight:
					this.Display.Clip.Right = aValue;
					break;
				case CssPropertyId.ClipBottom:
					this.Display.Clip.Bottom = aValue;
					break;
				case CssPropertyId.ClipLeft:
					this.Display.Clip.Left = aValue;
					break;
				}
				break;
			case CssPropertyId.MarginBottom:
			case CssPropertyId.MarginLeft:
			case CssPropertyId.MarginRight:
			case CssPropertyId.MarginTop:
				switch (aProperty)
				{
				case CssPropertyId.MarginTop:
					this.Edges.Margin.Top = aValue;
					break;
				case CssPropertyId.MarginRight:
					this.Edges.Margin.Right = aValue;
					break;
				case CssPropertyId.MarginBottom:
					this.Edges.Margin.Bottom = aValue;
					break;
				case CssPropertyId.MarginLeft:
					this.Edges.Margin.Left = aValue;
					break;
				}
				break;
			case CssPropertyId.PaddingBottom:
			case CssPropertyId.PaddingLeft:
			case CssPropertyId.PaddingRight:
			case CssPropertyId.PaddingTop:
				switch (aProperty)
				{
				case CssPropertyId.PaddingTop:
					this.Edges.Padding.Top = aValue;
					break;
				case CssPropertyId.PaddingRight:
					this.Edges.Padding.Right = aValue;
					break;
				case CssPropertyId.PaddingBottom:
					this.Edges.Padding.Bottom = aValue;
					break;
				case CssPropertyId.PaddingLeft:
					this.Edges.Padding.Left = aValue;
					break;
				}
				break;
			case CssPropertyId.BorderBottomWidth:
			case CssPropertyId.BorderLeftWidth:
			case CssPropertyId.BorderRightWidth:
			case CssPropertyId.BorderTopWidth:
				switch (aProperty)
				{
				case CssPropertyId.BorderTopWidth:
					this.Edges.BorderWidth.Top = aValue;
					break;
				case CssPropertyId.BorderRightWidth:
					this.Edges.BorderWidth.Right = aValue;
					break;
				case CssPropertyId.BorderBottomWidth:
					this.Edges.BorderWidth.Bottom = aValue;
					break;
				case CssPropertyId.BorderLeftWidth:
					this.Edges.BorderWidth.Left = aValue;
					break;
				}
				break;
			case CssPropertyId.BorderBottomColor:
			case CssPropertyId.BorderLeftColor:
			case CssPropertyId.BorderRightColor:
			case CssPropertyId.BorderTopColor:
				switch (aProperty)
				{
				case CssPropertyId.BorderTopColor:
					this.Edges.BorderColor.Top = aValue;
					break;
				case CssPropertyId.BorderRightColor:
					this.Edges.BorderColor.Right = aValue;
					break;
				case CssPropertyId.BorderBottomColor:
					this.Edges.BorderColor.Bottom = aValue;
					break;
				case CssPropertyId.BorderLeftColor:
					this.Edges.BorderColor.Left = aValue;
					break;
				}
				break;
			case CssPropertyId.BorderBottomStyle:
			case CssPropertyId.BorderLeftStyle:
			case CssPropertyId.BorderRightStyle:
			case CssPropertyId.BorderTopStyle:
				switch (aProperty)
				{
				case CssPropertyId.BorderTopStyle:
					this.Edges.BorderStyle.Top = aValue;
					break;
				case CssPropertyId.BorderRightStyle:
					this.Edges.BorderStyle.Right = aValue;
					break;
				case CssPropertyId.BorderBottomStyle:
					this.Edges.BorderStyle.Bottom = aValue;
					break;
				case CssPropertyId.BorderLeftStyle:
					this.Edges.BorderStyle.Left = aValue;
					break;
				}
				break;
			// Corners map clockwise from the top-left into the four-side fields. This mapping must
			// match the one in GetProperty and the output order in GetPropertyText.
			case CssPropertyId.BorderRadiusTopLeft:
			case CssPropertyId.BorderRadiusTopRight:
			case CssPropertyId.BorderRadiusBottomLeft:
			case CssPropertyId.BorderRadiusBottomRight:
				switch (aProperty)
				{
				case CssPropertyId.BorderRadiusTopLeft:
					this.Edges.BorderRadius.Top = aValue;
					break;
				case CssPropertyId.BorderRadiusTopRight:
					this.Edges.BorderRadius.Right = aValue;
					break;
				case CssPropertyId.BorderRadiusBottomRight:
					this.Edges.BorderRadius.Bottom = aValue;
					break;
				case CssPropertyId.BorderRadiusBottomLeft:
					this.Edges.BorderRadius.Left = aValue;
					break;
				}
				break;
			// Outline radius corners use the same clockwise mapping as the border radius above.
			case CssPropertyId.OutlineRadiusTopLeft:
			case CssPropertyId.OutlineRadiusTopRight:
			case CssPropertyId.OutlineRadiusBottomLeft:
			case CssPropertyId.OutlineRadiusBottomRight:
				switch (aProperty)
				{
				case CssPropertyId.OutlineRadiusTopLeft:
					this.Edges.OutlineRadius.Top = aValue;
					break;
				case CssPropertyId.OutlineRadiusTopRight:
					this.Edges.OutlineRadius.Right = aValue;
					break;
				case CssPropertyId.OutlineRadiusBottomRight:
					this.Edges.OutlineRadius.Bottom = aValue;
					break;
				case CssPropertyId.OutlineRadiusBottomLeft:
					this.Edges.OutlineRadius.Left = aValue;
					break;
				}
				break;
			case CssPropertyId.OutlineOffset:
			case CssPropertyId.OutlineColor:
			case CssPropertyId.OutlineStyle:
			case CssPropertyId.OutlineWidth:
				switch (aProperty)
				{
				case CssPropertyId.OutlineWidth:
					this.Edges.OutlineWidth = aValue;
					break;
				case CssPropertyId.OutlineColor:
					this.Edges.OutlineColor = aValue;
					break;
				case CssPropertyId.OutlineStyle:
					this.Edges.OutlineStyle = aValue;
					break;
				case CssPropertyId.OutlineOffset:
					this.Edges.OutlineOffset = aValue;
					break;
				}
				break;
			case CssPropertyId.BoxSizing:
			case CssPropertyId.Height:
			case CssPropertyId.MaxHeight:
			case CssPropertyId.MaxWidth:
			case CssPropertyId.MinHeight:
			case CssPropertyId.MinWidth:
			case CssPropertyId.Position:
			case CssPropertyId.Width:
			case CssPropertyId.ZIndex:
				switch (aProperty)
				{
				case CssPropertyId.BoxSizing:
					this.Sizing.BoxSizing = aValue;
					break;
				case CssPropertyId.Height:
					this.Sizing.Height = aValue;
					break;
				case CssPropertyId.Position:
					this.Sizing.Position = aValue;
					break;
				case CssPropertyId.Width:
					this.Sizing.Width = aValue;
					break;
				case CssPropertyId.MinWidth:
					this.Sizing.MinWidth = aValue;
					break;
				case CssPropertyId.MaxWidth:
					this.Sizing.MaxWidth = aValue;
					break;
				case CssPropertyId.MinHeight:
					this.Sizing.MinHeight = aValue;
					break;
				case CssPropertyId.MaxHeight:
					this.Sizing.MaxHeight = aValue;
					break;
				case CssPropertyId.ZIndex:
					this.Sizing.ZIndex = aValue;
					break;
				}
				break;
			case CssPropertyId.Bottom:
			case CssPropertyId.Left:
			case CssPropertyId.Right:
			case CssPropertyId.Top:
				switch (aProperty)
				{
				case CssPropertyId.Top:
					this.Sizing.Offsets.Top = aValue;
					break;
				case CssPropertyId.Right:
					this.Sizing.Offsets.Right = aValue;
					break;
				case CssPropertyId.Bottom:
					this.Sizing.Offsets.Bottom = aValue;
					break;
				case CssPropertyId.Left:
					this.Sizing.Offsets.Left = aValue;
					break;
				}
				break;
			case CssPropertyId.ListStyleImage:
			case CssPropertyId.ListStylePosition:
			case CssPropertyId.ListStyleType:
				switch (aProperty)
				{
				case CssPropertyId.ListStyleType:
					this.ListStyle.ListStyleType = aValue;
					break;
				case CssPropertyId.ListStyleImage:
					this.ListStyle.ListStyleImage = aValue;
					break;
				case CssPropertyId.ListStylePosition:
					this.ListStyle.ListStylePosition = aValue;
					break;
				}
				break;
			case CssPropertyId.BorderCollapse:
			case CssPropertyId.BorderXSpacing:
			case CssPropertyId.BorderYSpacing:
			case CssPropertyId.CaptionSide:
			case CssPropertyId.EmptyCells:
			case CssPropertyId.TableLayout:
				switch (aProperty)
				{
				case CssPropertyId.BorderCollapse:
					this.Table.BorderCollapse = aValue;
					break;
				case CssPropertyId.BorderXSpacing:
					this.Table.BorderXSpacing = aValue;
					break;
				case CssPropertyId.BorderYSpacing:
					this.Table.BorderYSpacing = aValue;
					break;
				case CssPropertyId.CaptionSide:
					this.Table.CaptionSide = aValue;
					break;
				case CssPropertyId.EmptyCells:
					this.Table.EmptyCells = aValue;
					break;
				case CssPropertyId.TableLayout:
					this.Table.TableLayout = aValue;
					break;
				}
				break;
			case CssPropertyId.Orphans:
			case CssPropertyId.Page:
			case CssPropertyId.PageBreakAfter:
			case CssPropertyId.PageBreakBefore:
			case CssPropertyId.PageBreakInside:
			case CssPropertyId.Widows:
				switch (aProperty)
				{
				case CssPropertyId.Orphans:
					this.PagedMedia.Orphans = aValue;
					break;
				case CssPropertyId.Widows:
					this.PagedMedia.Widows = aValue;
					break;
				case CssPropertyId.Page:
					this.PagedMedia.Page = aValue;
					break;
				case CssPropertyId.PageBreakAfter:
					this.PagedMedia.PageBreakAfter = aValue;
					break;
				case CssPropertyId.PageBreakBefore:
					this.PagedMedia.PageBreakBefore = aValue;
					break;
				case CssPropertyId.PageBreakInside:
					this.PagedMedia.PageBreakInside = aValue;
					break;
				}
				break;
			case CssPropertyId.Marks:
			case CssPropertyId.SizeHeight:
			case CssPropertyId.SizeWidth:
				switch (aProperty)
				{
				case CssPropertyId.Marks:
					this.PageBox.Marks = aValue;
					break;
				case CssPropertyId.SizeWidth:
					this.PageBox.SizeWidth = aValue;
					break;
				case CssPropertyId.SizeHeight:
					this.PageBox.SizeHeight = aValue;
					break;
				}
				break;
			// Content, QuotesOpen and QuotesClose each reset their chain to a single node. The
			// counters only set the head name, leaving the amount and any chained counters
			// untouched.
			case CssPropertyId.Content:
			case CssPropertyId.CounterIncrement:
			case CssPropertyId.CounterReset:
			case CssPropertyId.MarkerOffset:
			case CssPropertyId.QuotesClose:
			case CssPropertyId.QuotesOpen:
				switch (aProperty)
				{
				case CssPropertyId.Content:
					this.GeneratedContent.Content.Value = aValue;
					this.GeneratedContent.Content.Next = null;
					break;
				case CssPropertyId.CounterIncrement:
					this.GeneratedContent.CounterIncrement.Name = aValue;
					break;
				case CssPropertyId.CounterReset:
					this.GeneratedContent.CounterReset.Name = aValue;
					break;
				case CssPropertyId.MarkerOffset:
					this.GeneratedContent.MarkerOffset = aValue;
					break;
				case CssPropertyId.QuotesOpen:
					this.GeneratedContent.Quotes.Open = aValue;
					this.GeneratedContent.Quotes.Next = null;
					break;
				case CssPropertyId.QuotesClose:
					this.GeneratedContent.Quotes.Close = aValue;
					this.GeneratedContent.Quotes.Next = null;
					break;
				}
				break;
			case CssPropertyId.Binding:
			case CssPropertyId.Icon:
			case CssPropertyId.Resize:
			case CssPropertyId.UserFocus:
			case CssPropertyId.UserInput:
			case CssPropertyId.UserModify:
			case CssPropertyId.UserSelect:
				// Icon is a list like Cursor: its head is replaced and the rest of the chain
				// dropped. The other user-interface values are plain slots.
				switch (aProperty)
				{
				case CssPropertyId.UserInput:
					this.UserInterface.UserInput = aValue;
					break;
				case CssPropertyId.UserModify:
					this.UserInterface.UserModify = aValue;
					break;
				case CssPropertyId.UserSelect:
					this.UserInterface.UserSelect = aValue;
					break;
				case CssPropertyId.Icon:
					this.UserInterface.Icon.Value = aValue;
					this.UserInterface.Icon.Next = null;
					break;
				case CssPropertyId.UserFocus:
					this.UserInterface.UserFocus = aValue;
					break;
				case CssPropertyId.Resize:
					this.UserInterface.Resize = aValue;
					break;
				case CssPropertyId.Binding:
					this.UserInterface.Binding = aValue;
					break;
				}
				break;
			case CssPropertyId.Azimuth:
			case CssPropertyId.CueAfter:
			case CssPropertyId.CueBefore:
			case CssPropertyId.Elevation:
			case CssPropertyId.PauseAfter:
			case CssPropertyId.PauseBefore:
			case CssPropertyId.Pitch:
			case CssPropertyId.PitchRange:
			case CssPropertyId.PlayDuring:
			case CssPropertyId.PlayDuringMode:
			case CssPropertyId.Richness:
			case CssPropertyId.Speak:
			case CssPropertyId.SpeakHeader:
			case CssPropertyId.SpeakNumeral:
			case CssPropertyId.SpeakPunctuation:
			case CssPropertyId.SpeechRate:
			case CssPropertyId.Stress:
			case CssPropertyId.VoiceFamily:
			case CssPropertyId.Volume:
				switch (aProperty)
				{
				case CssPropertyId.Azimuth:
					this.Aural.Azimuth = aValue;
					break;
				case CssPropertyId.CueAfter:
					this.Aural.CueAfter = aValue;
					break;
				case CssPropertyId.CueBefore:
					this.Aural.CueBefore = aValue;
					break;
				case CssPropertyId.Elevation:
					this.Aural.Elevation = aValue;
					break;
				case CssPropertyId.PauseAfter:
					this.Aural.PauseAfter = aValue;
					break;
				case CssPropertyId.PauseBefore:
					this.Aural.PauseBefore = aValue;
					break;
				case CssPropertyId.Pitch:
					this.Aural.Pitch = aValue;
					break;
				case CssPropertyId.PitchRange:
					this.Aural.PitchRange = aValue;
					break;
				case CssPropertyId.PlayDuring:
					this.Aural.PlayDuring = aValue;
					break;
				case CssPropertyId.PlayDuringMode:
					this.Aural.PlayDuringMode = aValue;
					break;
				case CssPropertyId.Richness:
					this.Aural.Richness = aValue;
					break;
				case CssPropertyId.Speak:
					this.Aural.Speak = aValue;
					break;
				case CssPropertyId.SpeakHeader:
					this.Aural.SpeakHeader = aValue;
					break;
				case CssPropertyId.SpeakNumeral:
					this.Aural.SpeakNumeral = aValue;
					break;
				case CssPropertyId.SpeakPunctuation:
					this.Aural.SpeakPunctuation = aValue;
					break;
				case CssPropertyId.SpeechRate:
					this.Aural.SpeechRate = aValue;
					break;
				case CssPropertyId.Stress:
					this.Aural.Stress = aValue;
					break;
				case CssPropertyId.VoiceFamily:
					this.Aural.VoiceFamily = aValue;
					break;
				case CssPropertyId.Volume:
					this.Aural.Volume = aValue;
					break;
				}
				break;
			// The Extension1 to Extension4 ids are stored in the Cursor group, not in
			// Background.Cursor.
			case CssPropertyId.Extension1:
			case CssPropertyId.Extension2:
			case CssPropertyId.Extension3:
			case CssPropertyId.Extension4:
				switch (aProperty)
				{
				case CssPropertyId.Extension1:
					this.Cursor.Extension1 = aValue;
					break;
				case CssPropertyId.Extension3:
					this.Cursor.Extension3 = aValue;
					break;
				case CssPropertyId.Extension2:
					this.Cursor.Extension2 = aValue;
					break;
				case CssPropertyId.Extension4:
					this.Cursor.Extension4 = aValue;
					break;
				}
				break;
			case CssPropertyId.Extension5:
			case CssPropertyId.Extension6:
			case CssPropertyId.Extension7:
			case CssPropertyId.Language:
				switch (aProperty)
				{
				// Language falls through to the Extension5 slot, so setting either id overwrites
				// the other.
				case CssPropertyId.Extension5:
				case CssPropertyId.Language:
					this.Content.Extension5 = aValue;
					break;
				case CssPropertyId.Extension6:
					this.Content.Extension6 = aValue;
					break;
				case CssPropertyId.Extension7:
					this.Content.Extension7 = aValue;
					break;
				}
				break;
			// These two ids are sentinels rather than real properties, so they are rejected before
			// anything reaches the order list.
			case CssPropertyId.Invalid:
			case CssPropertyId.Count:
				throw new ApplicationException(Localization.ResourceStrings.GetString("CSSException1", "Invalid property specified."));
			}
			// Only defined values enter the order. Setting a value whose kind is Undefined blanks
			// the slot but leaves any earlier order entry in place; ToString then finds empty text
			// for it and skips it. Example: setting A, then B, then A again leaves the order as
			// [B, A].
			if (aValue.Kind != CssUnit.Undefined)
			{
				this.AddToOrder((int)aProperty);
			}
		}
		/// <summary>
		/// Removes the id from the output order so ToString skips it. The stored slot value is left
		/// as it is, and an id that is absent is ignored.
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
		/// Moves an id to the end of the order, or appends it if new, so each id appears at most
		/// once and its position reflects its latest assignment. Example: with order [A, B, C],
		/// AddToOrder(A) gives [B, C, A].
		/// </summary>
		internal void AddToOrder(int ePropId)
		{
			if (this.PropertyOrder == null)
			{
				this.PropertyOrder = new ArrayList();
			}
			// IndexOf compares the boxed ints by value, so an id added earlier is found even
			// though a new boxed object is passed in.
			int num = this.PropertyOrder.IndexOf(ePropId);
			if (-1 != num)
			{
				this.PropertyOrder.RemoveAt(num);
			}
			this.PropertyOrder.Add(ePropId);
		}
		/// <summary>
		/// Records a property that has no CssPropertyId id, as raw name and value text, and appends it
		/// to the output order.
		/// </summary>
		public void AddCustomProperty(string sPropertyName, string sPropertyValue)
		{
			// NameEntry fields are reused here: Length carries the negative key, Name the property
			// name and Path the raw value text that ToString prints.
			NameEntry entry = default(NameEntry);
			// Keys count down from -2: the first custom entry gets -2, the second -3, and so on.
			// Being negative keeps them apart from CssPropertyId ids in PropertyOrder.
			entry.Length = -2 - this.CustomProperties.Count;
			entry.Name = sPropertyName;
			entry.Path = sPropertyValue;
			// Hashtable.Add throws on a duplicate key. The keys stay distinct because each add
			// raises Count by one, and Reset clears the table and the order together.
			this.CustomProperties.Add(entry.Length, entry);
			this.AddToOrder(entry.Length);
		}
		public void ClearProperty(CssPropertyId aProperty)
		{
		}
		/// <summary>
		/// Reads the slot for a longhand id. For list-valued properties (Cursor, Content, Icon,
		/// quotes, counters) only the head value is returned. Shorthand ids throw with the
		/// CSSException2 text. Any id with no case, including Invalid and Count, throws with
		/// CSSException3, so callers must pass longhands only.
		/// </summary>
		public CssValue GetProperty(CssPropertyId aProperty)
		{
			// A placeholder: every case that does not throw overwrites it from its slot.
			CssValue result = new CssValue(CssUnit.Undefined);
			switch (aProperty)
			{
			case CssPropertyId.FontFamily:
			case CssPropertyId.FontSize:
			case CssPropertyId.FontSizeAdjust:
			case CssPropertyId.FontStretch:
			case CssPropertyId.FontStyle:
			case CssPropertyId.FontVariant:
			case CssPropertyId.FontWeight:
				switch (aProperty)
				{
				case CssPropertyId.FontFamily:
					result = this.Font.FontFamily;
					break;
				case CssPropertyId.FontStyle:
					result = this.Font.FontStyle;
					break;
				case CssPropertyId.FontVariant:
					result = this.Font.FontVariant;
					break;
				case CssPropertyId.FontWeight:
					result = this.Font.FontWeight;
					break;
				case CssPropertyId.FontSize:
					result = this.Font.FontSize;
					break;
				case CssPropertyId.FontSizeAdjust:
					result = this.Font.FontSizeAdjust;
					break;
				case CssPropertyId.FontStretch:
					result = this.Font.FontStretch;
					break;
				}
				break;
			case CssPropertyId.BackgroundAttachment:
			case CssPropertyId.BackgroundColor:
			case CssPropertyId.BackgroundImage:
			case CssPropertyId.BackgroundRepeat:
			case CssPropertyId.BackgroundXPosition:
			case CssPropertyId.BackgroundYPosition:
			case CssPropertyId.Color:
			case CssPropertyId.Cursor:
			case CssPropertyId.Opacity:
				switch (aProperty)
				{
				case CssPropertyId.Color:
					result = this.Background.Color;
					break;
				case CssPropertyId.BackgroundColor:
					result = this.Background.BackgroundColor;
					break;
				case CssPropertyId.BackgroundImage:
					result = this.Background.BackgroundImage;
					break;
				case CssPropertyId.BackgroundRepeat:
					result = this.Background.BackgroundRepeat;
					break;
				case CssPropertyId.BackgroundAttachment:
					result = this.Background.BackgroundAttachment;
					break;
				case CssPropertyId.BackgroundXPosition:
					result = this.Background.BackgroundXPosition;
					break;
				case CssPropertyId.BackgroundYPosition:
					result = this.Background.BackgroundYPosition;
					break;
				case CssPropertyId.Cursor:
					result = this.Background.Cursor.Value;
					break;
				case CssPropertyId.Opacity:
					result = this.Background.Opacity;
					break;
				}
				break;
			case CssPropertyId.LetterSpacing:
			case CssPropertyId.LineHeight:
			case CssPropertyId.TextAlign:
			case CssPropertyId.TextDecoration:
			case CssPropertyId.TextIndent:
			case CssPropertyId.TextTransform:
			case CssPropertyId.UnicodeBidi:
			case CssPropertyId.VerticalAlign:
			case CssPropertyId.WhiteSpace:
			case CssPropertyId.WordSpacing:
				switch (aProperty)
				{
				case CssPropertyId.LetterSpacing:
					result = this.Text.LetterSpacing;
					break;
				case CssPropertyId.TextDecoration:
					result = this.Text.TextDecoration;
					break;
				case CssPropertyId.WordSpacing:
					result = this.Text.WordSpacing;
					break;
				case CssPropertyId.VerticalAlign:
					result = this.Text.VerticalAlign;
					break;
				case CssPropertyId.TextTransform:
					result = this.Text.TextTransform;
					break;
				case CssPropertyId.TextIndent:
					result = this.Text.TextIndent;
					break;
				case CssPropertyId.TextAlign:
					result = this.Text.TextAlign;
					break;
				case CssPropertyId.UnicodeBidi:
					result = this.Text.UnicodeBidi;
					break;
				case CssPropertyId.LineHeight:
					result = this.Text.LineHeight;
					break;
				case CssPropertyId.WhiteSpace:
					result = this.Text.WhiteSpace;
					break;
				}
				break;
			case CssPropertyId.TextShadowColor:
			case CssPropertyId.TextShadowRadius:
			case CssPropertyId.TextShadowX:
			case CssPropertyId.TextShadowY:
				switch (aProperty)
				{
				case CssPropertyId.TextShadowColor:
					result = this.Text.TextShadow.Color;
					break;
				case CssPropertyId.TextShadowX:
					result = this.Text.TextShadow.XOffset;
					break;
				case CssPropertyId.TextShadowY:
					result = this.Text.TextShadow.YOffset;
					break;
				case CssPropertyId.TextShadowRadius:
					result = this.Text.TextShadow.Radius;
					break;
				}
				break;
			case CssPropertyId.Clear:
			case CssPropertyId.Direction:
			case CssPropertyId.Display:
			case CssPropertyId.Float:
			case CssPropertyId.Overflow:
			case CssPropertyId.Visibility:
				switch (aProperty)
				{
				case CssPropertyId.Float:
					result = this.Display.Float;
					break;
				case CssPropertyId.Clear:
					result = this.Display.Clear;
					break;
				case CssPropertyId.Display:
					result = this.Display.Display;
					break;
				case CssPropertyId.Direction:
					result = this.Display.Direction;
					break;
				case CssPropertyId.Visibility:
					result = this.Display.Visibility;
					break;
				case CssPropertyId.Overflow:
					result = this.Display.Overflow;
					break;
				}
				break;
			case CssPropertyId.ClipBottom:
			case CssPropertyId.ClipLeft:
			case CssPropertyId.ClipRight:
			case CssPropertyId.ClipTop:
				switch (aProperty)
				{
				case CssPropertyId.ClipTop:
					result = this.Display.Clip.Top;
					break;
				case CssPropertyId.ClipRight:
					result = this.Display.Clip.Right;
					break;
				case CssPropertyId.ClipBottom:
					result = this.Display.Clip.Bottom;
					break;
				case CssPropertyId.ClipLeft:
					result = this.Display.Clip.Left;
					break;
				}
				break;
			case CssPropertyId.MarginBottom:
			case CssPropertyId.MarginLeft:
			case CssPropertyId.MarginRight:
			case CssPropertyId.MarginTop:
				switch (aProperty)
				{
				case CssPropertyId.MarginTop:
					result = this.Edges.Margin.Top;
					break;
				case CssPropertyId.MarginRight:
					result = this.Edges.Margin.Right;
					break;
				case CssPropertyId.MarginBottom:
					result = this.Edges.Margin.Bottom;
					break;
				case CssPropertyId.MarginLeft:
					result = this.Edges.Margin.Left;
					break;
				}
				break;
			case CssPropertyId.PaddingBottom:
			case CssPropertyId.PaddingLeft:
			case CssPropertyId.PaddingRight:
			case CssPropertyId.PaddingTop:
				switch (aProperty)
				{
				case CssPropertyId.PaddingTop:
					result = this.Edges.Padding.Top;
					break;
				case CssPropertyId.PaddingRight:
					result = this.Edges.Padding.Right;
					break;
				case CssPropertyId.PaddingBottom:
					result = this.Edges.Padding.Bottom;
					break;
				case CssPropertyId.PaddingLeft:
					result = this.Edges.Padding.Left;
					break;
				}
				break;
			case CssPropertyId.BorderBottomWidth:
			case CssPropertyId.BorderLeftWidth:
			case CssPropertyId.BorderRightWidth:
			case CssPropertyId.BorderTopWidth:
				switch (aProperty)
				{
				case CssPropertyId.BorderTopWidth:
					result = this.Edges.BorderWidth.Top;
					break;
				case CssPropertyId.BorderRightWidth:
					result = this.Edges.BorderWidth.Right;
					break;
				case CssPropertyId.BorderBottomWidth:
					result = this.Edges.BorderWidth.Bottom;
					break;
				case CssPropertyId.BorderLeftWidth:
					result = this.Edges.BorderWidth.Left;
					break;
				}
				break;
			case CssPropertyId.BorderBottomColor:
			case CssPropertyId.BorderLeftColor:
			case CssPropertyId.BorderRightColor:
			case CssPropertyId.BorderTopColor:
				switch (aProperty)
				{
				case CssPropertyId.BorderTopColor:
					result = this.Edges.BorderColor.Top;
					break;
				case CssPropertyId.BorderRightColor:
					result = this.Edges.BorderColor.Right;
					break;
				case CssPropertyId.BorderBottomColor:
					result = this.Edges.BorderColor.Bottom;
					break;
				case CssPropertyId.BorderLeftColor:
					result = this.Edges.BorderColor.Left;
					break;
				}
				break;
			case CssPropertyId.BorderBottomStyle:
			case CssPropertyId.BorderLeftStyle:
			case CssPropertyId.BorderRightStyle:
			case CssPropertyId.BorderTopStyle:
				switch (aProperty)
				{
				case CssPropertyId.BorderTopStyle:
					result = this.Edges.BorderStyle.Top;
					break;
				case CssPropertyId.BorderRightStyle:
					result = this.Edges.BorderStyle.Right;
					break;
				case CssPropertyId.BorderBottomStyle:
					result = this.Edges.BorderStyle.Bottom;
					break;
				case CssPropertyId.BorderLeftStyle:
					result = this.Edges.BorderStyle.Left;
					break;
				}
				break;
			case CssPropertyId.BorderRadiusTopLeft:
			case CssPropertyId.BorderRadiusTopRight:
			case CssPropertyId.BorderRadiusBottomLeft:
			case CssPropertyId.BorderRadiusBottomRight:
				switch (aProperty)
				{
				case CssPropertyId.BorderRadiusTopLeft:
					result = this.Edges.BorderRadius.Top;
					break;
				case CssPropertyId.BorderRadiusTopRight:
					result = this.Edges.BorderRadius.Right;
					break;
				case CssPropertyId.BorderRadiusBottomRight:
					result = this.Edges.BorderRadius.Bottom;
					break;
				case CssPropertyId.BorderRadiusBottomLeft:
					result = this.Edges.BorderRadius.Left;
					break;
				}
				break;
			case CssPropertyId.OutlineRadiusTopLeft:
			case CssPropertyId.OutlineRadiusTopRight:
			case CssPropertyId.OutlineRadiusBottomLeft:
			case CssPropertyId.OutlineRadiusBottomRight:
				switch (aProperty)
				{
				case CssPropertyId.OutlineRadiusTopLeft:
					result = this.Edges.OutlineRadius.Top;
					break;
				case CssPropertyId.OutlineRadiusTopRight:
					result = this.Edges.OutlineRadius.Right;
					break;
				case CssPropertyId.OutlineRadiusBottomRight:
					result = this.Edges.OutlineRadius.Bottom;
					break;
				case CssPropertyId.OutlineRadiusBottomLeft:
					result = this.Edges.OutlineRadius.Left;
					break;
				}
				break;
			case CssPropertyId.OutlineOffset:
			case CssPropertyId.OutlineColor:
			case CssPropertyId.OutlineStyle:
			case CssPropertyId.OutlineWidth:
				switch (aProperty)
				{
				case CssPropertyId.OutlineWidth:
					result = this.Edges.OutlineWidth;
					break;
				case CssPropertyId.OutlineColor:
					result = this.Edges.OutlineColor;
					break;
				case CssPropertyId.OutlineStyle:
					result = this.Edges.OutlineStyle;
					break;
				case CssPropertyId.OutlineOffset:
					result = this.Edges.OutlineOffset;
					break;
				}
				break;
			case CssPropertyId.BoxSizing:
			case CssPropertyId.Height:
			case CssPropertyId.MaxHeight:
			case CssPropertyId.MaxWidth:
			case CssPropertyId.MinHeight:
			case CssPropertyId.MinWidth:
			case CssPropertyId.Position:
			case CssPropertyId.Width:
			case CssPropertyId.ZIndex:
				switch (aProperty)
				{
				case CssPropertyId.BoxSizing:
					result = this.Sizing.BoxSizing;
					break;
				case CssPropertyId.Height:
					result = this.Sizing.Height;
					break;
				case CssPropertyId.Position:
					result = this.Sizing.Position;
					break;
				case CssPropertyId.Width:
					result = this.Sizing.Width;
					break;
				case CssPropertyId.MinWidth:
					result = this.Sizing.MinWidth;
					break;
				case CssPropertyId.MaxWidth:
					result = this.Sizing.MaxWidth;
					break;
				case CssPropertyId.MinHeight:
					result = this.Sizing.MinHeight;
					break;
				case CssPropertyId.MaxHeight:
					result = this.Sizing.MaxHeight;
					break;
				case CssPropertyId.ZIndex:
					result = this.Sizing.ZIndex;
					break;
				}
				break;
			case CssPropertyId.Bottom:
			case CssPropertyId.Left:
			case CssPropertyId.Right:
			case CssPropertyId.Top:
				switch (aProperty)
				{
				case CssPropertyId.Top:
					result = this.Sizing.Offsets.Top;
					break;
				case CssPropertyId.Right:
					result = this.Sizing.Offsets.Right;
					break;
				case CssPropertyId.Bottom:
					result = this.Sizing.Offsets.Bottom;
					break;
				case CssPropertyId.Left:
					result = this.Sizing.Offsets.Left;
					break;
				}
				break;
			case CssPropertyId.ListStyleImage:
			case CssPropertyId.ListStylePosition:
			case CssPropertyId.ListStyleType:
				switch (aProperty)
				{
				case CssPropertyId.ListStyleType:
					result = this.ListStyle.ListStyleType;
					break;
				case CssPropertyId.ListStyleImage:
					result = this.ListStyle.ListStyleImage;
					break;
				case CssPropertyId.ListStylePosition:
					result = this.ListStyle.ListStylePosition;
					break;
				}
				break;
			case CssPropertyId.BorderCollapse:
			case CssPropertyId.BorderXSpacing:
			case CssPropertyId.BorderYSpacing:
			case CssPropertyId.CaptionSide:
			case CssPropertyId.EmptyCells:
			case CssPropertyId.TableLayout:
				switch (aProperty)
				{
				case CssPropertyId.BorderCollapse:
					result = this.Table.BorderCollapse;
					break;
				case CssPropertyId.BorderXSpacing:
					result = this.Table.BorderXSpacing;
					break;
				case CssPropertyId.BorderYSpacing:
					result = this.Table.BorderYSpacing;
					break;
				case CssPropertyId.CaptionSide:
					result = this.Table.CaptionSide;
					break;
				case CssPropertyId.EmptyCells:
					result = this.Table.EmptyCells;
					break;
				case CssPropertyId.TableLayout:
					result = this.Table.TableLayout;
					break;
				}
				break;
			case CssPropertyId.Orphans:
			case CssPropertyId.Page:
			case CssPropertyId.PageBreakAfter:
			case CssPropertyId.PageBreakBefore:
			case CssPropertyId.PageBreakInside:
			case CssPropertyId.Widows:
				switch (aProperty)
				{
				case CssPropertyId.Orphans:
					result = this.PagedMedia.Orphans;
					break;
				case CssPropertyId.Widows:
					result = this.PagedMedia.Widows;
					break;
				case CssPropertyId.Page:
					result = this.PagedMedia.Page;
					break;
				case CssPropertyId.PageBreakAfter:
					result = this.PagedMedia.PageBreakAfter;
					break;
				case CssPropertyId.PageBreakBefore:
					result = this.PagedMedia.PageBreakBefore;
					break;
				case CssPropertyId.PageBreakInside:
					result = this.PagedMedia.PageBreakInside;
					break;
				}
				break;
			case CssPropertyId.Marks:
			case CssPropertyId.SizeHeight:
			case CssPropertyId.SizeWidth:
				switch (aProperty)
				{
				case CssPropertyId.Marks:
					result = this.PageBox.Marks;
					break;
				case CssPropertyId.SizeWidth:
					result = this.PageBox.SizeWidth;
					break;
				case CssPropertyId.SizeHeight:
					result = this.PageBox.SizeHeight;
					break;
				}
				break;
			case CssPropertyId.Content:
			case CssPropertyId.CounterIncrement:
			case CssPropertyId.CounterReset:
			case CssPropertyId.MarkerOffset:
			case CssPropertyId.QuotesClose:
			case CssPropertyId.QuotesOpen:
				switch (aProperty)
				{
				case CssPropertyId.Content:
					// Only the first content value is returned; GetPropertyText walks the rest of
					// the chain.
					result = this.GeneratedContent.Content.Value;
					break;
				case CssPropertyId.CounterIncrement:
					// Counters return only their name; the amount and any further counters are
					// read in GetPropertyText.
					result = this.GeneratedContent.CounterIncrement.Name;
					break;
				case CssPropertyId.CounterReset:
					result = this.GeneratedContent.CounterReset.Name;
					break;
				case CssPropertyId.MarkerOffset:
					result = this.GeneratedContent.MarkerOffset;
					break;
				case CssPropertyId.QuotesOpen:
					result = this.GeneratedContent.Quotes.Open;
					break;
				case CssPropertyId.QuotesClose:
					result = this.GeneratedContent.Quotes.Close;
					break;
				}
				break;
			case CssPropertyId.Binding:
			case CssPropertyId.Icon:
			case CssPropertyId.Resize:
			case CssPropertyId.UserFocus:
			case CssPropertyId.UserInput:
			case CssPropertyId.UserModify:
			case CssPropertyId.UserSelect:
				switch (aProperty)
				{
				case CssPropertyId.UserInput:
					result = this.UserInterface.UserInput;
					break;
				case CssPropertyId.UserModify:
					result = this.UserInterface.UserModify;
					break;
				case CssPropertyId.UserSelect:
					result = this.UserInterface.UserSelect;
					break;
				case CssPropertyId.Icon:
					result = this.UserInterface.Icon.Value;
					break;
				case CssPropertyId.UserFocus:
					result = this.UserInterface.UserFocus;
					break;
				case CssPropertyId.Resize:
					result = this.UserInterface.Resize;
					break;
				case CssPropertyId.Binding:
					result = this.UserInterface.Binding;
					break;
				}
				break;
			case CssPropertyId.Azimuth:
			case CssPropertyId.CueAfter:
			case CssPropertyId.CueBefore:
			case CssPropertyId.Elevation:
			case CssPropertyId.PauseAfter:
			case CssPropertyId.PauseBefore:
			case CssPropertyId.Pitch:
			case CssPropertyId.PitchRange:
			case CssPropertyId.PlayDuring:
			case CssPropertyId.PlayDuringMode:
			case CssPropertyId.Richness:
			case CssPropertyId.Speak:
			case CssPropertyId.SpeakHeader:
			case CssPropertyId.SpeakNumeral:
			case CssPropertyId.SpeakPunctuation:
			case CssPropertyId.SpeechRate:
			case CssPropertyId.Stress:
			case CssPropertyId.VoiceFamily:
			case CssPropertyId.Volume:
				switch (aProperty)
				{
				case CssPropertyId.Azimuth:
					result = this.Aural.Azimuth;
					break;
				case CssPropertyId.CueAfter:
					result = this.Aural.CueAfter;
					break;
				case CssPropertyId.CueBefore:
					result = this.Aural.CueBefore;
					break;
				case CssPropertyId.Elevation:
					result = this.Aural.Elevation;
					break;
				case CssPropertyId.PauseAfter:
					result = this.Aural.PauseAfter;
					break;
				case CssPropertyId.PauseBefore:
					result = this.Aural.PauseBefore;
					break;
				case CssPropertyId.Pitch:
					result = this.Aural.Pitch;
					break;
				case CssPropertyId.PitchRange:
					result = this.Aural.PitchRange;
					break;
				case CssPropertyId.PlayDuring:
					result = this.Aural.PlayDuring;
					break;
				case CssPropertyId.PlayDuringMode:
					result = this.Aural.PlayDuringMode;
					break;
				case CssPropertyId.Richness:
					result = this.Aural.Richness;
					break;
				case CssPropertyId.Speak:
					result = this.Aural.Speak;
					break;
				case CssPropertyId.SpeakHeader:
					result = this.Aural.SpeakHeader;
					break;
				case CssPropertyId.SpeakNumeral:
					result = this.Aural.SpeakNumeral;
					break;
				case CssPropertyId.SpeakPunctuation:
					result = this.Aural.SpeakPunctuation;
					break;
				case CssPropertyId.SpeechRate:
					result = this.Aural.SpeechRate;
					break;
				case CssPropertyId.Stress:
					result = this.Aural.Stress;
					break;
				case CssPropertyId.VoiceFamily:
					result = this.Aural.VoiceFamily;
					break;
				case CssPropertyId.Volume:
					result = this.Aural.Volume;
					break;
				}
				break;
			case CssPropertyId.Extension1:
			case CssPropertyId.Extension2:
			case CssPropertyId.Extension3:
			case CssPropertyId.Extension4:
				switch (aProperty)
				{
				case CssPropertyId.Extension1:
					result = this.Cursor.Extension1;
					break;
				case CssPropertyId.Extension3:
					result = this.Cursor.Extension3;
					break;
				case CssPropertyId.Extension2:
					result = this.Cursor.Extension2;
					break;
				case CssPropertyId.Extension4:
					result = this.Cursor.Extension4;
					break;
				}
				break;
			case CssPropertyId.Extension5:
			case CssPropertyId.Extension6:
			case CssPropertyId.Extension7:
			case CssPropertyId.Language:
				switch (aProperty)
				{
				case CssPropertyId.Extension5:
				case CssPropertyId.Language:
					result = this.Content.Extension5;
					break;
				case CssPropertyId.Extension6:
					result = this.Content.Extension6;
					break;
				case CssPropertyId.Extension7:
					result = this.Content.Extension7;
					break;
				}
				break;
			// These shorthands have no single slot. GetPropertyText builds each of them from its
			// longhands instead of calling this method.
			case CssPropertyId.BorderRadius:
			case CssPropertyId.OutlineRadius:
			case CssPropertyId.Background:
			case CssPropertyId.BackgroundPosition:
			case CssPropertyId.Border:
			case CssPropertyId.BorderBottom:
			case CssPropertyId.BorderColor:
			case CssPropertyId.BorderLeft:
			case CssPropertyId.BorderRight:
			case CssPropertyId.BorderSpacing:
			case CssPropertyId.BorderStyle:
			case CssPropertyId.BorderTop:
			case CssPropertyId.BorderWidth:
			case CssPropertyId.Clip:
			case CssPropertyId.Cue:
			case CssPropertyId.Font:
			case CssPropertyId.ListStyle:
			case CssPropertyId.Margin:
			case CssPropertyId.Outline:
			case CssPropertyId.Padding:
			case CssPropertyId.Pause:
			case CssPropertyId.Quotes:
			case CssPropertyId.Size:
			case CssPropertyId.TextShadow:
				throw new ApplicationException(Localization.ResourceStrings.GetString("CSSException2", "Shorthand property values cannot be obtained."));
			default:
				throw new ApplicationException(Localization.ResourceStrings.GetString("CSSException3", "Unexpected property value requested."));
			}
			return result;
		}
		/// <summary>
		/// Writes one value as CSS text into aResult and reports whether it was defined. It returns
		/// false and writes nothing for Undefined, which lets callers add a separating space only
		/// after a value that was actually written. The first block writes the number, text or
		/// keyword; the switch at the end then adds the unit suffix, the closing parenthesis, or
		/// the bare keyword text for kinds that have no number.
		/// </summary>
		private bool AppendValue(CssPropertyId aProperty, CssValue aValue, ref StringBuilder aResult)
		{
			CssUnit kind = aValue.Kind;
			if (kind == CssUnit.Undefined)
			{
				return false;
			}
			// String-like kinds written as text. Url, Attr, Counter and Counters open their
			// function name here and are closed with ')' by the suffix switch; a plain String is
			// written raw, with no quotes added.
			if (kind >= CssUnit.String && kind <= CssUnit.Counters)
			{
				switch (kind)
				{
				case CssUnit.Url:
					aResult.Append("url(");
					break;
				case CssUnit.Attr:
					aResult.Append("attr(");
					break;
				case CssUnit.Counter:
					aResult.Append("counter(");
					break;
				case CssUnit.Counters:
					aResult.Append("counters(");
					break;
				}
				string str = aValue.GetStringValue();
				aResult.Append(str);
			}
			else
			{
				if (CssUnit.Integer == kind)
				{
					// Integer colours are written by name when StyleHelper knows the value,
					// otherwise as the decimal integer. Other integer properties are always
					// written as plain decimals.
					if (aProperty == CssPropertyId.BackgroundColor || aProperty == CssPropertyId.Color)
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
					if (CssUnit.Keyword == kind)
					{
						// Text decoration keywords are bit flags, so each set bit among 1, 2, 4
						// and 8 is written by name. Example: num = 5; at i = 1 the name for 1 is
						// appended and num becomes 4, which is non-zero, so a space follows; i = 2
						// is skipped; at i = 4 its name is appended and num becomes 0, so no space
						// follows. Bits above 8 are not visited and add nothing. A value of 0
						// writes the keyword for 0.
						if (CssPropertyId.TextDecoration == aProperty)
						{
							int num = aValue.GetIntValue();
							if (num != 0)
							{
								for (int i = 1; i <= 8; i <<= 1)
								{
									if ((i & num) == i)
									{
										aResult.Append(StyleHelper.GetKeywordName(aProperty, i));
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
							// Other keywords are looked up by property and integer code, so the
							// same code can print different names for different properties.
							string str3 = StyleHelper.GetKeywordName(aProperty, aValue.GetIntValue());
							aResult.Append(str3);
						}
					}
					else
					{
						// Absolute lengths print their stored string form. The suffix switch below
						// then appends the unit letters.
						if (aValue.IsAbsoluteLength())
						{
							aResult.Append(aValue.GetStringValue());
						}
						else
						{
							if (CssUnit.Percent == kind)
							{
								// The value from GetPercent is scaled by 100 before writing, so
								// 0.25 prints as 25, followed by the % from the suffix switch.
								aResult.Append(aValue.GetPercent() * 100f);
							}
							else
							{
								// Kinds ordered after Percent that are not absolute lengths print
								// their float through StringBuilder.Append(float). That uses the
								// current culture, unlike the FontSize branch of GetPropertyText,
								// which formats with en-US.
								if (CssUnit.Percent < kind)
								{
									aResult.Append(aValue.GetFloatValue());
								}
							}
						}
					}
				}
			}
			// Runs for every defined kind after the value text. Kinds with no case here, such as
			// Integer, Keyword and String, get no suffix.
			switch (kind)
			{
			case CssUnit.Auto:
				aResult.Append("auto");
				break;
			case CssUnit.Inherit:
				aResult.Append("inherit");
				break;
			case CssUnit.None:
				aResult.Append("none");
				break;
			case CssUnit.Normal:
				aResult.Append("normal");
				break;
			case CssUnit.Url:
			case CssUnit.Attr:
			case CssUnit.Counter:
			case CssUnit.Counters:
				aResult.Append(')');
				break;
			case CssUnit.Percent:
				aResult.Append("%");
				break;
			case CssUnit.Inch:
				aResult.Append("in");
				break;
			case CssUnit.Foot:
				aResult.Append("ft");
				break;
			case CssUnit.Mile:
				aResult.Append("mi");
				break;
			case CssUnit.Millimeter:
				aResult.Append("mm");
				break;
			case CssUnit.Centimeter:
				aResult.Append("cm");
				break;
			case CssUnit.Meter:
				aResult.Append("m");
				break;
			case CssUnit.Kilometer:
				aResult.Append("km");
				break;
			case CssUnit.Point:
				aResult.Append("pt");
				break;
			case CssUnit.Pica:
				aResult.Append("pc");
				break;
			case CssUnit.Didot:
				aResult.Append("dt");
				break;
			case CssUnit.Cicero:
				aResult.Append("cc");
				break;
			case CssUnit.Em:
				aResult.Append("em");
				break;
			case CssUnit.En:
				aResult.Append("en");
				break;
			case CssUnit.Ex:
				aResult.Append("ex");
				break;
			case CssUnit.Cap:
				aResult.Append("cap");
				break;
			case CssUnit.Ch:
				aResult.Append("ch");
				break;
			case CssUnit.Pixel:
				aResult.Append("px");
				break;
			case CssUnit.Degree:
				aResult.Append("deg");
				break;
			case CssUnit.Grad:
				aResult.Append("grad");
				break;
			case CssUnit.Radian:
				aResult.Append("rad");
				break;
			case CssUnit.Hertz:
				aResult.Append("Hz");
				break;
			case CssUnit.Kilohertz:
				aResult.Append("kHz");
				break;
			case CssUnit.Second:
				aResult.Append("s");
				break;
			case CssUnit.Millisecond:
				aResult.Append("ms");
				break;
			}
			return true;
		}
		/// <summary>
		/// Shorthand helper: reads a longhand through GetProperty and formats it. It passes on
		/// AppendValue's result, so callers can add a space only after text that was actually
		/// written.
		/// </summary>
		private bool AppendProperty(CssPropertyId aProperty, ref StringBuilder aResult)
		{
			CssValue value = this.GetProperty(aProperty);
			return this.AppendValue(aProperty, value, ref aResult);
		}
		/// <summary>
		/// Produces the CSS value text for one id, longhand or shorthand, in sValue. Longhands
		/// without a special case go through GetProperty and AppendValue. Every shorthand that
		/// GetProperty rejects has its own case here, built from the matching longhands. When
		/// nothing applicable is defined, sValue becomes the empty string, which ToString treats as
		/// "skip this entry".
		/// </summary>
		public void GetPropertyText(CssPropertyId aProperty, ref string sValue)
		{
			bool flag = false;
			// If the Parent defines this property, its text wins completely and nothing from this
			// declaration is used.
			this.IsImportant(aProperty, ref flag);
			if (flag)
			{
				this.Parent.GetPropertyText(aProperty, ref sValue);
				return;
			}
			StringBuilder stringBuilder = new StringBuilder(20);
			switch (aProperty)
			{
			// Four-side shorthands are written only when all four sides are defined, in top,
			// right, bottom, left order. For radii that is top-left, top-right, bottom-right,
			// bottom-left. With any side missing the text stays empty.
			case CssPropertyId.BorderRadius:
				if (this.HasAllSides(this.Edges.BorderRadius))
				{
					this.AppendProperty(CssPropertyId.BorderRadiusTopLeft, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.BorderRadiusTopRight, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.BorderRadiusBottomRight, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.BorderRadiusBottomLeft, ref stringBuilder);
				}
				break;
			case CssPropertyId.OutlineRadius:
				if (this.HasAllSides(this.Edges.OutlineRadius))
				{
					this.AppendProperty(CssPropertyId.OutlineRadiusTopLeft, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.OutlineRadiusTopRight, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.OutlineRadiusBottomRight, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.OutlineRadiusBottomLeft, ref stringBuilder);
				}
				break;
			// Each defined part is followed by one space, and the position is added only when both
			// X and Y are defined. Example: with only a colour and an image set, the text is the
			// colour, a space, the image and one trailing space.
			case CssPropertyId.Background:
				if (this.AppendProperty(CssPropertyId.BackgroundColor, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.AppendProperty(CssPropertyId.BackgroundImage, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.AppendProperty(CssPropertyId.BackgroundRepeat, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.AppendProperty(CssPropertyId.BackgroundAttachment, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.Background.BackgroundXPosition.Kind != CssUnit.Undefined && this.Background.BackgroundYPosition.Kind != CssUnit.Undefined)
				{
					this.AppendProperty(CssPropertyId.BackgroundXPosition, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.BackgroundYPosition, ref stringBuilder);
				}
				break;
			case CssPropertyId.BackgroundPosition:
				// Background position is all or nothing: with either coordinate undefined the
				// result is empty.
				if (this.Background.BackgroundXPosition.Kind != CssUnit.Undefined && this.Background.BackgroundYPosition.Kind != CssUnit.Undefined)
				{
					this.AppendProperty(CssPropertyId.BackgroundXPosition, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.BackgroundYPosition, ref stringBuilder);
				}
				break;
			// The border shorthand shares this branch with border-top, so both are built from the
			// top side's width, style and colour only. Width and style each add a trailing space
			// when written; with just a colour defined the text is the colour alone.
			case CssPropertyId.Border:
			case CssPropertyId.BorderTop:
				if (this.AppendProperty(CssPropertyId.BorderTopWidth, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.AppendProperty(CssPropertyId.BorderTopStyle, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				this.AppendProperty(CssPropertyId.BorderTopColor, ref stringBuilder);
				break;
			case CssPropertyId.BorderBottom:
				// The remaining single-side border shorthands follow the same width, style, colour
				// pattern for their own side.
				if (this.AppendProperty(CssPropertyId.BorderBottomWidth, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.AppendProperty(CssPropertyId.BorderBottomStyle, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				this.AppendProperty(CssPropertyId.BorderBottomColor, ref stringBuilder);
				break;
			case CssPropertyId.BorderLeft:
				if (this.AppendProperty(CssPropertyId.BorderLeftWidth, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.AppendProperty(CssPropertyId.BorderLeftStyle, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				this.AppendProperty(CssPropertyId.BorderLeftColor, ref stringBuilder);
				break;
			case CssPropertyId.BorderRight:
				if (this.AppendProperty(CssPropertyId.BorderRightWidth, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.AppendProperty(CssPropertyId.BorderRightStyle, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				this.AppendProperty(CssPropertyId.BorderRightColor, ref stringBuilder);
				break;
			case CssPropertyId.BorderColor:
				if (this.HasAllSides(this.Edges.BorderColor))
				{
					this.AppendProperty(CssPropertyId.BorderTopColor, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.BorderRightColor, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.BorderBottomColor, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.BorderLeftColor, ref stringBuilder);
				}
				break;
			case CssPropertyId.BorderStyle:
				if (this.HasAllSides(this.Edges.BorderStyle))
				{
					this.AppendProperty(CssPropertyId.BorderTopStyle, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.BorderRightStyle, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.BorderBottomStyle, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.BorderLeftStyle, ref stringBuilder);
				}
				break;
			case CssPropertyId.BorderWidth:
				if (this.HasAllSides(this.Edges.BorderWidth))
				{
					this.AppendProperty(CssPropertyId.BorderTopWidth, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.BorderRightWidth, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.BorderBottomWidth, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.BorderLeftWidth, ref stringBuilder);
				}
				break;
			// Y spacing is written only after a defined X spacing. With X alone the text ends in a
			// space, because an undefined Y writes nothing.
			case CssPropertyId.BorderSpacing:
				if (this.AppendProperty(CssPropertyId.BorderXSpacing, ref stringBuilder))
				{
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.BorderYSpacing, ref stringBuilder);
				}
				break;
			// Clip is written as rect(top right bottom left) and only when all four clip sides are
			// defined.
			case CssPropertyId.Clip:
				if (this.HasAllSides(this.Display.Clip))
				{
					stringBuilder.Append("rect(");
					this.AppendProperty(CssPropertyId.ClipTop, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.ClipRight, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.ClipBottom, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.ClipLeft, ref stringBuilder);
					stringBuilder.Append(")");
				}
				break;
			// Walks the whole content chain, writing each value and putting one space between
			// values. The do-while always visits the head; an undefined head writes nothing, so an
			// unset content gives empty text.
			case CssPropertyId.Content:
			{
				ValueNode node = this.GeneratedContent.Content;
				bool more = true;
				do
				{
					this.AppendValue(CssPropertyId.Content, node.Value, ref stringBuilder);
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
			// Each counter writes its name, and its amount only when both the name was written and
			// the amount is defined. Counters are separated by single spaces. Example: a counter
			// with name n and amount 2, then a counter m with no amount, gives "n 2 m".
			case CssPropertyId.CounterIncrement:
			{
				LayerNode counter = this.GeneratedContent.CounterIncrement;
				bool more = true;
				do
				{
					if (this.AppendValue(CssPropertyId.CounterIncrement, counter.Name, ref stringBuilder) && counter.Amount.Kind != CssUnit.Undefined)
					{
						stringBuilder.Append(' ');
						this.AppendValue(CssPropertyId.CounterIncrement, counter.Amount, ref stringBuilder);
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
			case CssPropertyId.CounterReset:
			{
				// Same layout as the counter-increment chain, applied to the counter-reset list.
				LayerNode counter = this.GeneratedContent.CounterReset;
				bool more = true;
				do
				{
					if (this.AppendValue(CssPropertyId.CounterReset, counter.Name, ref stringBuilder) && counter.Amount.Kind != CssUnit.Undefined)
					{
						stringBuilder.Append(' ');
						this.AppendValue(CssPropertyId.CounterReset, counter.Amount, ref stringBuilder);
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
			// Written only when both cues are defined, with CueAfter first and CueBefore second.
			case CssPropertyId.Cue:
				if (this.Aural.CueAfter.Kind != CssUnit.Undefined && this.Aural.CueBefore.Kind != CssUnit.Undefined)
				{
					this.AppendProperty(CssPropertyId.CueAfter, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.CueBefore, ref stringBuilder);
				}
				break;
			case CssPropertyId.Cursor:
			{
				// Writes every cursor value in the chain, separated by spaces, as the Content case
				// does.
				ValueNode node = this.Background.Cursor;
				bool more = true;
				do
				{
					this.AppendValue(CssPropertyId.Cursor, node.Value, ref stringBuilder);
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
			// Written only when FontSize is defined. Optional style, variant and weight each add a
			// trailing space when present; then comes the size, then "/" and the line height when
			// LineHeight is defined, then a space and the family. The size here goes through
			// AppendValue, not the FontSize case below.
			case CssPropertyId.Font:
				if (this.Font.FontSize.Kind != CssUnit.Undefined)
				{
					if (this.AppendProperty(CssPropertyId.FontStyle, ref stringBuilder))
					{
						stringBuilder.Append(' ');
					}
					if (this.AppendProperty(CssPropertyId.FontVariant, ref stringBuilder))
					{
						stringBuilder.Append(' ');
					}
					if (this.AppendProperty(CssPropertyId.FontWeight, ref stringBuilder))
					{
						stringBuilder.Append(' ');
					}
					this.AppendProperty(CssPropertyId.FontSize, ref stringBuilder);
					if (this.Text.LineHeight.Kind != CssUnit.Undefined)
					{
						stringBuilder.Append('/');
						this.AppendProperty(CssPropertyId.LineHeight, ref stringBuilder);
					}
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.FontFamily, ref stringBuilder);
				}
				break;
			// The font-size longhand has its own formatting: numbers use en-US digits regardless
			// of the current culture, and keyword codes 0 to 8 map to the size names below. Only
			// the listed keyword and unit kinds produce text; any other kind, such as inherit or
			// Foot, or a keyword code above 8, leaves the result empty.
			case CssPropertyId.FontSize:
			{
				string text = null;
				NumberFormatInfo format = new CultureInfo("en-US", false).NumberFormat;
				// Computed for every kind, but used only by the unit cases below. Keyword kinds
				// ignore it.
				float size = this.Font.FontSize.GetFloatValue();
				text = size.ToString(format);
				// Percent sizes are rescaled first: if GetPercent returns 1.5, the text becomes
				// "150" and the case below adds "%".
				if (this.Font.FontSize.Kind == CssUnit.Percent)
				{
					size = this.Font.FontSize.GetPercent() * 100f;
					text = size.ToString(format);
				}
				switch (this.Font.FontSize.Kind)
				{
				case CssUnit.Keyword:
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
				case CssUnit.Percent:
					stringBuilder.Append(text);
					stringBuilder.Append("%");
					break;
				case CssUnit.Inch:
					stringBuilder.Append(text);
					stringBuilder.Append("in");
					break;
				case CssUnit.Millimeter:
					stringBuilder.Append(text);
					stringBuilder.Append("mm");
					break;
				case CssUnit.Centimeter:
					stringBuilder.Append(text);
					stringBuilder.Append("cm");
					break;
				case CssUnit.Point:
					stringBuilder.Append(text);
					stringBuilder.Append("pt");
					break;
				case CssUnit.Em:
					stringBuilder.Append(text);
					stringBuilder.Append("em");
					break;
				case CssUnit.Pixel:
					stringBuilder.Append(text);
					stringBuilder.Append("px");
					break;
				case CssUnit.Ex:
					stringBuilder.Append(text);
					stringBuilder.Append("ex");
					break;
				}
				break;
			}
			case CssPropertyId.Icon:
			{
				// Writes every icon value in the chain, separated by spaces, in the same way as
				// the Content and Cursor lists.
				ValueNode node = this.UserInterface.Icon;
				bool more = true;
				do
				{
					this.AppendValue(CssPropertyId.Icon, node.Value, ref stringBuilder);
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
			// Type, then position, then image; each of the first two adds a trailing space only
			// when it was written.
			case CssPropertyId.ListStyle:
				if (this.AppendProperty(CssPropertyId.ListStyleType, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.AppendProperty(CssPropertyId.ListStylePosition, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				this.AppendProperty(CssPropertyId.ListStyleImage, ref stringBuilder);
				break;
			case CssPropertyId.Margin:
				if (this.HasAllSides(this.Edges.Margin))
				{
					this.AppendProperty(CssPropertyId.MarginTop, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.MarginRight, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.MarginBottom, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.MarginLeft, ref stringBuilder);
				}
				break;
			// Outline parts are written as colour, style, width, each of the first two followed by
			// a space when written.
			case CssPropertyId.Outline:
				if (this.AppendProperty(CssPropertyId.OutlineColor, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				if (this.AppendProperty(CssPropertyId.OutlineStyle, ref stringBuilder))
				{
					stringBuilder.Append(' ');
				}
				this.AppendProperty(CssPropertyId.OutlineWidth, ref stringBuilder);
				break;
			case CssPropertyId.Padding:
				if (this.HasAllSides(this.Edges.Padding))
				{
					this.AppendProperty(CssPropertyId.PaddingTop, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.PaddingRight, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.PaddingBottom, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.PaddingLeft, ref stringBuilder);
				}
				break;
			// Written only when both pauses are defined, with PauseAfter first and PauseBefore
			// second.
			case CssPropertyId.Pause:
				if (this.Aural.PauseAfter.Kind != CssUnit.Undefined && this.Aural.PauseBefore.Kind != CssUnit.Undefined)
				{
					this.AppendProperty(CssPropertyId.PauseAfter, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.PauseBefore, ref stringBuilder);
				}
				break;
			// Page size is written as width then height, and only when both are defined.
			case CssPropertyId.Size:
				if (this.PageBox.SizeWidth.Kind != CssUnit.Undefined && this.PageBox.SizeHeight.Kind != CssUnit.Undefined)
				{
					this.AppendProperty(CssPropertyId.SizeWidth, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendProperty(CssPropertyId.SizeHeight, ref stringBuilder);
				}
				break;
			// When the first shadow's X offset is a length, every shadow in the chain is written
			// as colour, X, Y and radius, each part followed by a space. This happens only if all
			// four parts of the first shadow are defined; later shadows write whatever parts they
			// have. When X is not a length (a keyword, say), only that X value is written.
			case CssPropertyId.TextShadow:
				if (this.Text.TextShadow.XOffset.IsLengthUnit())
				{
					BorderLink shadow = this.Text.TextShadow;
					if (shadow.Color.Kind != CssUnit.Undefined && shadow.Radius.Kind != CssUnit.Undefined && shadow.XOffset.Kind != CssUnit.Undefined && shadow.YOffset.Kind != CssUnit.Undefined)
					{
						bool more = true;
						while (more)
						{
							if (this.AppendValue(CssPropertyId.TextShadowColor, shadow.Color, ref stringBuilder))
							{
								stringBuilder.Append(' ');
							}
							if (this.AppendValue(CssPropertyId.TextShadowX, shadow.XOffset, ref stringBuilder))
							{
								stringBuilder.Append(' ');
								this.AppendValue(CssPropertyId.TextShadowY, shadow.YOffset, ref stringBuilder);
								stringBuilder.Append(' ');
							}
							if (this.AppendValue(CssPropertyId.TextShadowRadius, shadow.Radius, ref stringBuilder))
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
					this.AppendProperty(CssPropertyId.TextShadowX, ref stringBuilder);
				}
				break;
			// Play-during writes its value and then, when defined, its mode after a space. An
			// undefined value gives empty text even if the mode is set.
			case CssPropertyId.PlayDuring:
				if (this.Aural.PlayDuring.Kind != CssUnit.Undefined)
				{
					this.AppendProperty(CssPropertyId.PlayDuring, ref stringBuilder);
					if (this.Aural.PlayDuringMode.Kind != CssUnit.Undefined)
					{
						stringBuilder.Append(' ');
						this.AppendProperty(CssPropertyId.PlayDuringMode, ref stringBuilder);
					}
				}
				break;
			// Each quote pair is written as open, space, close, with a space between pairs. The
			// space inside a pair is added even when both values are undefined, so this text is
			// never empty; an unset head gives a single space.
			case CssPropertyId.Quotes:
			{
				ShadowNode quote = this.GeneratedContent.Quotes;
				bool more = true;
				do
				{
					this.AppendValue(CssPropertyId.QuotesOpen, quote.Open, ref stringBuilder);
					stringBuilder.Append(' ');
					this.AppendValue(CssPropertyId.QuotesClose, quote.Close, ref stringBuilder);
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
			// All other longhands are formatted straight from their slot. An id that GetProperty
			// does not handle throws from there.
			default:
				this.AppendProperty(aProperty, ref stringBuilder);
				break;
			}
			sValue = stringBuilder.ToString();
		}
		/// <summary>
		/// Returns the Parent through pResult, or null when none is set.
		/// </summary>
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
		/// A property counts as important only when a Parent exists and holds a defined value for
		/// the same id. GetPropertyText uses this to take the text from the Parent. The check calls
		/// the Parent's GetProperty, so it follows that method's rules for which ids it accepts.
		/// </summary>
		public void IsImportant(CssPropertyId aProperty, ref bool bImportant)
		{
			if (this.Parent != null)
			{
				if (this.Parent.GetProperty(aProperty).Kind != CssUnit.Undefined)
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
		/// Resolves the name to an id through StyleHelper.GetPropertyId, then applies the same
		/// Parent test as IsImportant.
		/// </summary>
		public void IsImportantByName(string aProperty, ref bool aIsImportant)
		{
			CssPropertyId aProperty2 = StyleHelper.GetPropertyId(aProperty);
			this.IsImportant(aProperty2, ref aIsImportant);
		}
		/// <summary>
		/// Counts both CssPropertyId entries and custom entries, since both share PropertyOrder.
		/// Returns 0 when the list is null.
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
		/// Custom entries come back as their negative key cast to CssPropertyId, which matches no
		/// declared id. Callers need to check the sign.
		/// </summary>
		public CssPropertyId GetPropertyAt(int nIndex)
		{
			// Indexes PropertyOrder directly, so nIndex must lie between 0 and PropertyCount() -
			// 1, or the ArrayList indexer throws.
			return (CssPropertyId)((int)this.PropertyOrder[nIndex]);
		}
		/// <summary>
		/// Writes the declarations in PropertyOrder order as "name: value; " pairs. Negative ids
		/// are printed from their custom entries, and other ids are printed through
		/// GetPropertyText. Entries whose text comes back empty are left out, name included.
		/// Example: order [FontSize, -2], with a custom entry named x with value y, prints the
		/// FontSize name and text, then "x: y; ".
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder(100);
			if (this.PropertyOrder != null)
			{
				int count = this.PropertyOrder.Count;
				for (int i = 0; i < count; i++)
				{
					int num = (int)this.PropertyOrder[i];
					// Negative ids are custom entries. Their raw name and value text are copied as
					// stored, with no formatting or parent check.
					if (num < 0)
					{
						NameEntry entry = (NameEntry)this.CustomProperties[num];
						stringBuilder.Append(entry.Name);
						stringBuilder.Append(": ");
						stringBuilder.Append(entry.Path);
						// Inside the loop i is always below count, so every entry written, the
						// last one included, is followed by "; ".
						if (i < count)
						{
							stringBuilder.Append("; ");
						}
					}
					else
					{
						CssPropertyId property = (CssPropertyId)num;
						// Only ids ordered after Invalid are formatted; any others in the order
						// list are skipped.
						if (CssPropertyId.Invalid < property)
						{
							string str = "";
							this.GetPropertyText(property, ref str);
							// The text is computed once for the empty check and again for the
							// output. Both calls go through the same GetPropertyText path, Parent
							// lookup included.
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
		/// True only when all four sides of the group are defined. The four-side shorthands in
		/// GetPropertyText use this to decide between full output and empty text.
		/// </summary>
		private bool HasAllSides(FourSideGroup theMember)
		{
			return theMember.Top.Kind != CssUnit.Undefined && theMember.Right.Kind != CssUnit.Undefined && theMember.Bottom.Kind != CssUnit.Undefined && CssUnit.Undefined != theMember.Left.Kind;
		}
	}
}
