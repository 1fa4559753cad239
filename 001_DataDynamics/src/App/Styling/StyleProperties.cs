/*
 * Groups style values by category into plain structs, each pairing a field-by-field copy
 * constructor with a Reset that calls the clearing method of every field it holds. It also
 * supplies a process-wide table that maps keyword strings to numeric codes and back. Single values
 * are CssValue fields, while four-sided and linked groups are small nested structs (FourSideGroup,
 * ValueNode, LayerNode, ShadowNode, BorderLink) whose release methods reset only their CssValue
 * members, so a Next link survives a Reset. StyleInitializer keeps its table in static fields
 * guarded by a reference count: Initialize must run before LookupKeyword can find anything, and
 * each ReleaseReference undoes one Initialize.
 */
using System.Collections;

namespace App.Styling
{
    /// <summary>
    /// Three values cleared together by Reset. As with every group here, a new field must
    /// be added both to the copy constructor and to the release method, or it is neither copied nor
    /// cleared.
    /// </summary>
    internal struct ListStyleProperties
    {
        public CssValue ListStyleImage; 
        public CssValue ListStylePosition; 
        public CssValue ListStyleType; 
        /// <summary>
        /// Copies the three fields one by one, which for this struct gives the same result as
        /// assigning the whole struct, since these are all of its fields.
        /// </summary>
        public ListStyleProperties(ListStyleProperties aCopy)
        {
            this.ListStyleImage = aCopy.ListStyleImage;
            this.ListStylePosition = aCopy.ListStylePosition;
            this.ListStyleType = aCopy.ListStyleType;
        }

        /// <summary>
        /// Because this is a struct, Reset changes only the instance it is called on; calling it on
        /// a copy, such as a value returned from a property or method, leaves the stored original
        /// as it was.
        /// </summary>
        public void Reset()
        {
            this.ListStyleImage.Reset();
            this.ListStylePosition.Reset();
            this.ListStyleType.Reset();
        }
    }



    /// <summary>
    /// Mixes three kinds of nested node with one plain value. Reset clears the values
    /// inside every node but leaves each node's Next link in place.
    /// </summary>
    internal struct GeneratedContentProperties
    {
        public ValueNode Content; 
        public LayerNode CounterIncrement; 
        public LayerNode CounterReset; 
        public CssValue MarkerOffset; 
        public ShadowNode Quotes; 
        /// <summary>
        /// ValueNode and ShadowNode have no copy constructor, so Content and Quotes are copied by
        /// plain struct assignment, which carries their Next links along just as the LayerNode
        /// constructor does. Afterwards both instances refer to the same Next objects, since Next
        /// is typed as object.
        /// </summary>
        public GeneratedContentProperties(GeneratedContentProperties aCopy)
        {
            this.Content = aCopy.Content;
            this.CounterIncrement = aCopy.CounterIncrement;
            this.CounterReset = aCopy.CounterReset;
            this.MarkerOffset = aCopy.MarkerOffset;
            this.Quotes = aCopy.Quotes;
        }

        /// <summary>
        /// Clears eight values in all: one in Content, two each in CounterIncrement, CounterReset
        /// and Quotes, and MarkerOffset. Each node type has its own release method name, so the
        /// field's type decides which call belongs here.
        /// </summary>
        public void Reset()
        {
            this.Content.ReleasePairWithObject();
            this.CounterIncrement.ReleaseObjectPair();
            this.CounterReset.ReleaseObjectPair();
            this.MarkerOffset.Reset();
            this.Quotes.ReleasePair();
        }
    }



    /// <summary>
    /// Reset clears more than the eight plain values: the four values in Offsets and
    /// ZIndex are reset too, 13 values in all.
    /// </summary>
    internal struct SizeProperties
    {
        public CssValue BoxSizing; 
        public CssValue Height; 
        public CssValue MaxHeight; 
        public CssValue MaxWidth; 
        public CssValue MinHeight; 
        public CssValue MinWidth; 
        public CssValue Position; 
        public CssValue Width; 
        /// <summary>
        /// Offsets is a FourSideGroup, which offers ReleaseQuad rather than Reset, so Reset below
        /// reaches its four values through that call.
        /// </summary>
        public FourSideGroup Offsets; 
        public CssValue ZIndex; 
        /// <summary>
        /// Offsets is copied by plain struct assignment rather than through the FourSideGroup copy
        /// constructor; both give the same four values.
        /// </summary>
        public SizeProperties(SizeProperties aCopy)
        {
            this.BoxSizing = aCopy.BoxSizing;
            this.Height = aCopy.Height;
            this.MaxHeight = aCopy.MaxHeight;
            this.MaxWidth = aCopy.MaxWidth;
            this.MinHeight = aCopy.MinHeight;
            this.MinWidth = aCopy.MinWidth;
            this.Position = aCopy.Position;
            this.Width = aCopy.Width;
            this.Offsets = aCopy.Offsets;
            this.ZIndex = aCopy.ZIndex;
        }

        public void Reset()
        {
            this.BoxSizing.Reset();
            this.Height.Reset();
            this.MaxHeight.Reset();
            this.MaxWidth.Reset();
            this.MinHeight.Reset();
            this.MinWidth.Reset();
            this.Position.Reset();
            this.Width.Reset();
            // ReleaseQuad is called on the stored Offsets field itself, so its Top, Right, Bottom
            // and Left are cleared in place and not in a temporary copy.
            this.Offsets.ReleaseQuad();
            this.ZIndex.Reset();
        }
    }



    /// <summary>
    /// Seven four-value groups and four single values. Reset clears all 32 of them (7 × 4
    /// + 4).
    /// </summary>
    internal struct EdgeProperties
    {
        public FourSideGroup BorderColor; 
        public FourSideGroup BorderRadius; 
        public FourSideGroup BorderStyle; 
        public FourSideGroup BorderWidth; 
        public FourSideGroup Margin; 
        /// <summary>
        /// OutlineRadius is a four-value group like the border groups, while the other outline
        /// members are single values, so Reset must call ReleaseQuad on this one and Reset on the
        /// others.
        /// </summary>
        public FourSideGroup OutlineRadius; 
        public CssValue OutlineColor; 
        public CssValue OutlineOffset; 
        public CssValue OutlineStyle; 
        public FourSideGroup Padding; 
        public CssValue OutlineWidth; 
        /// <summary>
        /// Eleven assignments cover all 32 values, because each of the seven four-value groups is
        /// copied whole by struct assignment.
        /// </summary>
        public EdgeProperties(EdgeProperties aCopy)
        {
            this.BorderColor = aCopy.BorderColor;
            this.BorderRadius = aCopy.BorderRadius;
            this.BorderStyle = aCopy.BorderStyle;
            this.BorderWidth = aCopy.BorderWidth;
            this.Margin = aCopy.Margin;
            this.OutlineRadius = aCopy.OutlineRadius;
            this.OutlineColor = aCopy.OutlineColor;
            this.OutlineOffset = aCopy.OutlineOffset;
            this.OutlineStyle = aCopy.OutlineStyle;
            this.Padding = aCopy.Padding;
            this.OutlineWidth = aCopy.OutlineWidth;
        }


        /// <summary>
        /// Traced for Margin: Margin.ReleaseQuad resets Margin.Top, Right, Bottom and Left, four of
        /// the 32 values; the same happens for the other six groups, and the four outline singles
        /// add one each.
        /// </summary>
        public void Reset()
        {
            this.BorderColor.ReleaseQuad();
            this.BorderRadius.ReleaseQuad();
            this.BorderStyle.ReleaseQuad();
            this.BorderWidth.ReleaseQuad();
            this.Margin.ReleaseQuad();
            this.OutlineRadius.ReleaseQuad();
            this.OutlineColor.Reset();
            this.OutlineOffset.Reset();
            this.OutlineStyle.Reset();
            this.Padding.ReleaseQuad();
            this.OutlineWidth.Reset();
        }
    }



    /// <summary>
    /// Reset clears 14 values, the ten single values plus the four inside TextShadow,
    /// and keeps TextShadow.Next.
    /// </summary>
    internal struct TextProperties
    {
        public CssValue LetterSpacing; 
        public CssValue LineHeight; 
        public CssValue TextAlign; 
        public CssValue TextDecoration; 
        public CssValue TextIndent; 
        public CssValue TextTransform; 
        public CssValue UnicodeBidi; 
        /// <summary>
        /// TextShadow is the only nested member here; the constructor assigns it as a whole struct,
        /// so both copies end up sharing its Next object.
        /// </summary>
        public BorderLink TextShadow; 
        public CssValue VerticalAlign; 
        public CssValue WhiteSpace; 
        public CssValue WordSpacing; 
        public TextProperties(TextProperties aCopy)
        {
            this.LetterSpacing = aCopy.LetterSpacing;
            this.LineHeight = aCopy.LineHeight;
            this.TextAlign = aCopy.TextAlign;
            this.TextDecoration = aCopy.TextDecoration;
            this.TextIndent = aCopy.TextIndent;
            this.TextTransform = aCopy.TextTransform;
            this.UnicodeBidi = aCopy.UnicodeBidi;
            this.TextShadow = aCopy.TextShadow;
            this.VerticalAlign = aCopy.VerticalAlign;
            this.WhiteSpace = aCopy.WhiteSpace;
            this.WordSpacing = aCopy.WordSpacing;
        }

        public void Reset()
        {
            this.LetterSpacing.Reset();
            this.LineHeight.Reset();
            this.TextAlign.Reset();
            this.TextDecoration.Reset();
            this.TextIndent.Reset();
            this.TextTransform.Reset();
            this.UnicodeBidi.Reset();
            // ReleaseQuintet acts on the stored TextShadow field, clearing its Color, XOffset,
            // YOffset and Radius in place.
            this.TextShadow.ReleaseQuintet();
            this.VerticalAlign.Reset();
            this.WhiteSpace.Reset();
            this.WordSpacing.Reset();
        }
    }

    /// <summary>
    /// Reset clears ten values: eight values, Cursor.Value and TrailingHandle.
    /// Cursor.Next is kept.
    /// </summary>
    internal struct BackgroundProperties
    {
        public CssValue BackgroundAttachment; 
        public CssValue BackgroundColor; 
        public CssValue BackgroundImage; 
        public CssValue BackgroundRepeat; 
        public CssValue BackgroundXPosition; 
        public CssValue BackgroundYPosition; 
        public CssValue Color; 
        public CssValue Opacity; 
        /// <summary>
        /// Cursor is a ValueNode, so copying the group copies its Next reference along with its
        /// value, and both copies then share that Next object.
        /// </summary>
        public ValueNode Cursor; 
        /// <summary>
        /// A plain value treated like the eight above, but declared after Cursor and reset after it
        /// too.
        /// </summary>
        public CssValue TrailingHandle; 

        public BackgroundProperties(BackgroundProperties aCopy)
        {
            this.BackgroundAttachment = aCopy.BackgroundAttachment;
            this.BackgroundColor = aCopy.BackgroundColor;
            this.BackgroundImage = aCopy.BackgroundImage;
            this.BackgroundRepeat = aCopy.BackgroundRepeat;
            this.BackgroundXPosition = aCopy.BackgroundXPosition;
            this.BackgroundYPosition = aCopy.BackgroundYPosition;
            this.Color = aCopy.Color;
            this.Opacity = aCopy.Opacity;
            this.Cursor = aCopy.Cursor;
            this.TrailingHandle = aCopy.TrailingHandle;
        }

        /// <summary>
        /// Resets in declaration order: the eight background and colour values first, then Cursor's
        /// value, then TrailingHandle.
        /// </summary>
        public void Reset()
        {
            this.BackgroundAttachment.Reset();
            this.BackgroundColor.Reset();
            this.BackgroundImage.Reset();
            this.BackgroundRepeat.Reset();
            this.BackgroundXPosition.Reset();
            this.BackgroundYPosition.Reset();
            this.Color.Reset();
            this.Opacity.Reset();

            this.Cursor.ReleasePairWithObject();
            this.TrailingHandle.Reset();
        }
    }



    /// <summary>
    /// Seven font values, copied and reset one by one in declaration order; nothing but these seven
    /// fields is touched by either method.
    /// </summary>
    internal struct FontProperties
    {
        public CssValue FontFamily; 
        public CssValue FontSize; 
        public CssValue FontSizeAdjust; 
        public CssValue FontStretch; 
        public CssValue FontStyle; 
        public CssValue FontVariant; 
        public CssValue FontWeight; 
        public FontProperties(FontProperties aCopy)
        {
            this.FontFamily = aCopy.FontFamily;
            this.FontSize = aCopy.FontSize;
            this.FontSizeAdjust = aCopy.FontSizeAdjust;
            this.FontStretch = aCopy.FontStretch;
            this.FontStyle = aCopy.FontStyle;
            this.FontVariant = aCopy.FontVariant;
            this.FontWeight = aCopy.FontWeight;
        }

        public void Reset()
        {
            this.FontFamily.Reset();
            this.FontSize.Reset();
            this.FontSizeAdjust.Reset();
            this.FontStretch.Reset();
            this.FontStyle.Reset();
            this.FontVariant.Reset();
            this.FontWeight.Reset();
        }
    }



    /// <summary>
    /// Three plain values named Extension5 to Extension7; the copy constructor and Reset treat them
    /// like any other single value.
    /// </summary>
    internal struct ContentProperties
    {
        public CssValue Extension5; 
        public CssValue Extension6; 
        public CssValue Extension7; 
        public ContentProperties(ContentProperties aCopy)
        {
            this.Extension5 = aCopy.Extension5;
            this.Extension6 = aCopy.Extension6;
            this.Extension7 = aCopy.Extension7;
        }

        public void Reset()
        {
            this.Extension5.Reset();
            this.Extension6.Reset();
            this.Extension7.Reset();
        }
    }



    /// <summary>
    /// Reset offers no partial clear: Marks, SizeHeight and SizeWidth are always cleared together,
    /// so clearing just one needs a direct Reset on that field.
    /// </summary>
    internal struct PageBoxProperties
    {
        public CssValue Marks; 
        public CssValue SizeHeight; 
        public CssValue SizeWidth; 
        public PageBoxProperties(PageBoxProperties aCopy)
        {
            this.Marks = aCopy.Marks;
            this.SizeHeight = aCopy.SizeHeight;
            this.SizeWidth = aCopy.SizeWidth;
        }

        public void Reset()
        {
            this.Marks.Reset();
            this.SizeHeight.Reset();
            this.SizeWidth.Reset();
        }
    }



    /// <summary>
    /// Nineteen values handled one by one with no loop, so each new field needs its own line in
    /// both the constructor and Reset.
    /// </summary>
    internal struct AuralProperties
    {
        public CssValue Azimuth; 
        public CssValue CueAfter; 
        public CssValue CueBefore; 
        public CssValue Elevation; 
        public CssValue PauseAfter; 
        public CssValue PauseBefore; 
        public CssValue Pitch; 
        public CssValue PitchRange; 
        public CssValue PlayDuring; 
        public CssValue PlayDuringMode; 
        public CssValue Richness; 
        public CssValue Speak; 
        public CssValue SpeakHeader; 
        public CssValue SpeakNumeral; 
        public CssValue SpeakPunctuation; 
        public CssValue SpeechRate; 
        public CssValue Stress; 
        public CssValue VoiceFamily; 
        public CssValue Volume; 
        /// <summary>
        /// Copies all nineteen values in the same order as Reset clears them, which is also their
        /// declaration order.
        /// </summary>
        public AuralProperties(AuralProperties aCopy)
        {
            this.Azimuth = aCopy.Azimuth;
            this.CueAfter = aCopy.CueAfter;
            this.CueBefore = aCopy.CueBefore;
            this.Elevation = aCopy.Elevation;
            this.PauseAfter = aCopy.PauseAfter;
            this.PauseBefore = aCopy.PauseBefore;
            this.Pitch = aCopy.Pitch;
            this.PitchRange = aCopy.PitchRange;
            this.PlayDuring = aCopy.PlayDuring;
            this.PlayDuringMode = aCopy.PlayDuringMode;
            this.Richness = aCopy.Richness;
            this.Speak = aCopy.Speak;
            this.SpeakHeader = aCopy.SpeakHeader;
            this.SpeakNumeral = aCopy.SpeakNumeral;
            this.SpeakPunctuation = aCopy.SpeakPunctuation;
            this.SpeechRate = aCopy.SpeechRate;
            this.Stress = aCopy.Stress;
            this.VoiceFamily = aCopy.VoiceFamily;
            this.Volume = aCopy.Volume;
        }
        public void Reset()
        {
            this.Azimuth.Reset();
            this.CueAfter.Reset();
            this.CueBefore.Reset();
            this.Elevation.Reset();
            this.PauseAfter.Reset();
            this.PauseBefore.Reset();
            this.Pitch.Reset();
            this.PitchRange.Reset();
            this.PlayDuring.Reset();
            this.PlayDuringMode.Reset();
            this.Richness.Reset();
            this.Speak.Reset();
            this.SpeakHeader.Reset();
            this.SpeakNumeral.Reset();
            this.SpeakPunctuation.Reset();
            this.SpeechRate.Reset();
            this.Stress.Reset();
            this.VoiceFamily.Reset();
            this.Volume.Reset();
        }
    }



    /// <summary>
    /// Six values; the copy constructor and Reset each name all six in the same order, and there is
    /// no nested group or link here.
    /// </summary>
    internal struct PagedMediaProperties
    {
        public CssValue Orphans; 
        public CssValue Page; 
        public CssValue PageBreakAfter; 
        public CssValue PageBreakBefore; 
        public CssValue PageBreakInside; 
        public CssValue Widows; 
        public PagedMediaProperties(PagedMediaProperties aCopy)
        {
            this.Orphans = aCopy.Orphans;
            this.Page = aCopy.Page;
            this.PageBreakAfter = aCopy.PageBreakAfter;
            this.PageBreakBefore = aCopy.PageBreakBefore;
            this.PageBreakInside = aCopy.PageBreakInside;
            this.Widows = aCopy.Widows;
        }
        public void Reset()
        {
            this.Orphans.Reset();
            this.Page.Reset();
            this.PageBreakAfter.Reset();
            this.PageBreakBefore.Reset();
            this.PageBreakInside.Reset();
            this.Widows.Reset();
        }
    }



    /// <summary>
    /// Six single values; BorderXSpacing and BorderYSpacing are separate fields, each copied and
    /// each reset on its own.
    /// </summary>
    internal struct TableProperties
    {
        public CssValue BorderCollapse; 
        public CssValue BorderXSpacing; 
        public CssValue BorderYSpacing; 
        public CssValue CaptionSide; 
        public CssValue EmptyCells; 
        public CssValue TableLayout; 
        public TableProperties(TableProperties aCopy)
        {
            this.BorderCollapse = aCopy.BorderCollapse;
            this.BorderXSpacing = aCopy.BorderXSpacing;
            this.BorderYSpacing = aCopy.BorderYSpacing;
            this.CaptionSide = aCopy.CaptionSide;
            this.EmptyCells = aCopy.EmptyCells;
            this.TableLayout = aCopy.TableLayout;
        }

        public void Reset()
        {
            this.BorderCollapse.Reset();
            this.BorderXSpacing.Reset();
            this.BorderYSpacing.Reset();
            this.CaptionSide.Reset();
            this.EmptyCells.Reset();
            this.TableLayout.Reset();
        }
    }



    /// <summary>
    /// Four plain values named Extension1 to Extension4; unlike BackgroundProperties.Cursor, this
    /// group holds no node and no Next link.
    /// </summary>
    internal struct CursorProperties
    {
        public CssValue Extension1; 
        public CssValue Extension2; 
        public CssValue Extension3; 
        public CssValue Extension4; 
        public CursorProperties(CursorProperties aCopy)
        {
            this.Extension1 = aCopy.Extension1;
            this.Extension2 = aCopy.Extension2;
            this.Extension3 = aCopy.Extension3;
            this.Extension4 = aCopy.Extension4;
        }
        public void Reset()
        {
            this.Extension1.Reset();
            this.Extension2.Reset();
            this.Extension3.Reset();
            this.Extension4.Reset();
        }
    }



    /// <summary>
    /// Reset clears ten values: the six single values and the four inside Clip.
    /// </summary>
    internal struct ClipProperties
    {
        public CssValue Clear; 
        public CssValue Direction; 
        public CssValue Display; 
        public CssValue Float; 
        /// <summary>
        /// Clip is a four-value group, so Reset reaches its values through ReleaseQuad rather than
        /// Reset.
        /// </summary>
        public FourSideGroup Clip; 
        public CssValue Overflow; 
        public CssValue Visibility; 
        public ClipProperties(ClipProperties aCopy)
        {
            this.Clear = aCopy.Clear;
            this.Direction = aCopy.Direction;
            this.Display = aCopy.Display;
            this.Float = aCopy.Float;
            this.Clip = aCopy.Clip;
            this.Overflow = aCopy.Overflow;
            this.Visibility = aCopy.Visibility;
        }


        public void Reset()
        {
            this.Clear.Reset();
            this.Direction.Reset();
            this.Display.Reset();
            this.Float.Reset();
            this.Clip.ReleaseQuad();
            this.Overflow.Reset();
            this.Visibility.Reset();
        }
    }



    /// <summary>
    /// Reset resets UserInput before Icon, although UserInput is declared after
    /// it. Seven values are cleared in all, and Icon.Next is kept.
    /// </summary>
    internal struct UserInterfaceProperties
    {
        public CssValue Binding; 
        public CssValue Resize; 
        public CssValue UserFocus; 
        /// <summary>
        /// Icon is a ValueNode; copying the group by this constructor or by assignment shares
        /// Icon's Next object between both copies.
        /// </summary>
        public ValueNode Icon; 
        public CssValue UserInput; 
        public CssValue UserModify; 
        public CssValue UserSelect; 
        public UserInterfaceProperties(UserInterfaceProperties aCopy)
        {
            this.Binding = aCopy.Binding;
            this.Resize = aCopy.Resize;
            this.UserFocus = aCopy.UserFocus;
            this.Icon = aCopy.Icon;
            this.UserInput = aCopy.UserInput;
            this.UserModify = aCopy.UserModify;
            this.UserSelect = aCopy.UserSelect;
        }

        public void Reset()
        {
            this.Binding.Reset();
            this.Resize.Reset();
            this.UserFocus.Reset();
            this.UserInput.Reset();

            // Moving this call next to its declaration order would change only when Icon's value
            // is cleared, not which values are cleared.
            this.Icon.ReleasePairWithObject();
            this.UserModify.Reset();
            this.UserSelect.Reset();
        }
    }



    /// <summary>
    /// Has no copy constructor. ReleasePair resets Open and Close and never touches Next.
    /// </summary>
    internal struct ShadowNode
    {
        public CssValue Open; 
        public CssValue Close; 
        /// <summary>
        /// Next is typed as object, so copying a ShadowNode by assignment copies the reference and
        /// both copies point at the same object.
        /// </summary>
        public object Next; 
        public void ReleasePair()
        {
            this.Open.Reset();
            this.Close.Reset();
        }
    }



    /// <summary>
    /// The copy constructor carries Next along, but ReleaseObjectPair leaves it as it is.
    /// </summary>
    internal struct LayerNode
    {
        public object Next; 
        public CssValue Name; 
        public CssValue Amount; 
        /// <summary>
        /// Assigns Name, Amount and Next in a different order from their declaration, but sets
        /// every field.
        /// </summary>
        public LayerNode(LayerNode aCopy)
        {
            this.Name = aCopy.Name;
            this.Amount = aCopy.Amount;
            this.Next = aCopy.Next;
        }

        /// <summary>
        /// Called twice by GeneratedContentProperties.Reset, once for CounterIncrement and once for
        /// CounterReset.
        /// </summary>
        public void ReleaseObjectPair()
        {
            this.Name.Reset();
            this.Amount.Reset();
        }
    }



    /// <summary>
    /// ReleaseQuintet resets only the four values. Next, the fifth member, is kept.
    /// </summary>
    internal struct BorderLink
    {
        public object Next; 
        public CssValue Color; 
        public CssValue XOffset; 
        public CssValue YOffset; 
        public CssValue Radius; 
        /// <summary>
        /// Assigns all five fields, Next last; TextProperties copies its TextShadow by plain
        /// assignment rather than through this constructor, with the same result.
        /// </summary>
        public BorderLink(BorderLink aCopy)
        {
            this.Color = aCopy.Color;
            this.XOffset = aCopy.XOffset;
            this.YOffset = aCopy.YOffset;
            this.Radius = aCopy.Radius;
            this.Next = aCopy.Next;
        }

        public void ReleaseQuintet()
        {
            this.Color.Reset();
            this.XOffset.Reset();
            this.YOffset.Reset();
            this.Radius.Reset();
        }
    }



    /// <summary>
    /// ReleasePairWithObject resets Value alone, and Next is kept.
    /// </summary>
    internal struct ValueNode
    {
        public CssValue Value; 
        public object Next; 
        /// <summary>
        /// Called by the Reset of GeneratedContentProperties for Content, BackgroundProperties for
        /// Cursor and UserInterfaceProperties for Icon.
        /// </summary>
        public void ReleasePairWithObject()
        {
            this.Value.Reset();
        }
    }



    /// <summary>
    /// Four values in top, right, bottom, left order, copied and cleared in that order. Used by
    /// SizeProperties.Offsets, ClipProperties.Clip and seven fields of EdgeProperties.
    /// </summary>
    internal struct FourSideGroup
    {
        public CssValue Top; 
        public CssValue Right; 
        public CssValue Bottom; 
        public CssValue Left; 
        public FourSideGroup(FourSideGroup aCopy)
        {
            this.Top = aCopy.Top;
            this.Right = aCopy.Right;
            this.Bottom = aCopy.Bottom;
            this.Left = aCopy.Left;
        }
        public void ReleaseQuad()
        {
            this.Top.Reset();
            this.Right.Reset();
            this.Bottom.Reset();
            this.Left.Reset();
        }
    }






    /// <summary>
    /// Shared keyword table, built on the first Initialize and dropped on the last
    /// ReleaseReference. All state is static, so every user in the process shares one count and one
    /// table.
    /// </summary>
    internal class StyleInitializer
    {
        /// <summary>
        /// Holds 306 names in a fixed order, and a name's position is its code: Initialize maps the
        /// first entry to 0 and "above", the ninth, to 8. Inserting or removing an entry shifts the
        /// code of every later name, and the bound 306 written in Initialize and GetKeywordName
        /// must equal the array's length.
        /// </summary>
        private static string[] keywordNames = { 
    "-moz-bg-inset", "-moz-bg-outset", "-moz-center", "-moz-right", "-moz-pre-wrap", "-moz-scrollbars-none", "-moz-scrollbars-horizontal", "-moz-scrollbars-vertical", 
    "above", "absolute", "activeborder", "activecaption", "alias", "all", "always", "appworkspace", 
    "arabic-indic", "armenian", "auto", "avoid", "background", "baseline", "behind", "below", 
    "bengali", "bidi-override", "blink", "block", "bold", "bolder", "border-box", "both", 
    "bottom", "button", "buttonface", "buttonhighlight", "buttonshadow", "buttontext", "capitalize", "caption", 
    "captiontext", "cell", "center", "center-left", "center-right", "ch", "circle", "cjk-earthly-branch", 
    "cjk-heavenly-stem", "cjk-ideographic", "close-quote", "cm", "code", "collapse", "compact", "condensed", 
    "content-box", "context-menu", "continuous", "copy", "count-down", "count-up", "count-up-down", "crop", 
    "cross", "crosshair", "dashed", "decimal", "decimal-leading-zero", "default", "deg", "desktop", 
    "devanagari", "dialog", "digits", "disabled", "disc", "document", "dotted", "double", 
    "e-resize", "element", "elements", "em", "embed", "enabled", "ex", "expanded", 
    "extra-condensed", "extra-expanded", "far-left", "far-right", "fast", "faster", "field", "fixed", 
    "georgian", "grab", "grabbing", "grad", "graytext", "groove", "gujarati", "gurmukhi", 
    "hebrew", "help", "hidden", "hide", "high", "higher", "highlight", "highlighttext", 
    "hiragana", "hiragana-iroha", "horizontal", "hottrack", "hz", "icon", "ignore", "in", 
    "inactiveborder", "inactivecaption", "inactivecaptiontext", "info", "infobackground", "infotext", "inherit", "inline", 
    "inline-block", "inline-table", "inset", "inside", "invert", "italic", "japanese-formal", "japanese-informal", 
    "justify", "kannada", "katakana", "katakana-iroha", "khmer", "khz", "landscape", "lao", 
    "large", "larger", "left", "left-side", "leftwards", "level", "lighter", "line-through", 
    "list", "list-item", "loud", "low", "lower", "lower-alpha", "lower-greek", "lower-latin", 
    "lower-roman", "lowercase", "ltr", "malayalam", "margin-box", "marker", "medium", "menu", 
    "menutext", "message-box", "middle", "mix", "mm", "move", "ms", "myanmar", 
    "n-resize", "narrower", "ne-resize", "no-close-quote", "no-open-quote", "no-repeat", "none", "normal", 
    "noshade", "nowrap", "nw-resize", "oblique", "once", "open-quote", "oriya", "outset", 
    "outside", "overline", "padding-box", "paragraph", "pc", "persian", "pointer", "portrait", 
    "pre", "pt", "pull-down-menu", "px", "rad", "read-only", "read-write", "relative", 
    "repeat", "repeat-x", "repeat-y", "ridge", "right", "right-side", "rightwards", "rtl", 
    "run-in", "s", "s-resize", "scroll", "scrollbar", "se-resize", "select-all", "select-before", 
    "select-after", "select-same", "select-menu", "semi-condensed", "semi-expanded", "separate", "show", "silent", 
    "simp-chinese-formal", "simp-chinese-informal", "slow", "slower", "small", "small-caps", "small-caption", "smaller", 
    "soft", "solid", "spell-out", "spinning", "square", "static", "status-bar", "sub", 
    "super", "sw-resize", "table", "table-caption", "table-cell", "table-column", "table-column-group", "table-footer-group", 
    "table-header-group", "table-row", "table-row-group", "tamil", "telugu", "text", "text-bottom", "text-top", 
    "thai", "thick", "thin", "threeddarkshadow", "threedface", "threedhighlight", "threedlightshadow", "threedshadow", 
    "toggle", "top", "trad-chinese-formal", "trad-chinese-informal", "transparent", "tri-state", "ultra-condensed", "ultra-expanded", 
    "underline", "upper-alpha", "upper-latin", "upper-roman", "uppercase", "urdu", "vertical", "visible", 
    "w-resize", "wait", "wider", "window", "windowframe", "windowtext", "workspace", "write-only", 
    "x-fast", "x-high", "x-large", "x-loud", "x-low", "x-slow", "x-small", "x-soft", 
    "xx-large", "xx-small"
  };
        /// <summary>
        /// Null until the first Initialize. LookupKeyword checks for null, so a lookup with no
        /// reference held returns -1 instead of failing.
        /// </summary>
        private static Hashtable keywordTable = (Hashtable)null;
        /// <summary>
        /// Initialize builds the table only when this is zero on entry, and ReleaseReference drops
        /// the table only when its decrement brings this back to zero.
        /// </summary>
        private static int referenceCount = 0;
        public static void Initialize()
        {
            // The post-increment tests the old count: the first caller sees 0 and goes on to build
            // the table, while a second caller sees 1, leaves the count at 2 and returns at once.
            if (StyleInitializer.referenceCount++ != 0)
                return;
            // The hash provider and the comparer both ignore case, and they must agree, or a key
            // that hashes one way but compares another is never found. Hashtable.Add throws
            // ArgumentException on a duplicate key, so two names that differ only in case would
            // make the first Initialize fail. 306 is only the starting capacity.
            StyleInitializer.keywordTable = new Hashtable(306, CaseInsensitiveHashCodeProvider.Default, new CaseInsensitiveComparer());
            // Starting at -1 with a pre-increment runs the loop for indices 0 through 305, storing
            // each name with its own index as a GlyphCode value.
            int index = -1;
            while (++index < 306)
                StyleInitializer.keywordTable.Add((object)StyleInitializer.keywordNames[index], (object)(GlyphCode)index);
        }

        /// <summary>
        /// Example: after two Initialize calls the count is 2; the first ReleaseReference brings it
        /// to 1 and returns, and the second brings it to 0 and drops the table.
        /// </summary>
        public static void ReleaseReference()
        {
            // Each call is meant to match an earlier Initialize. The table is dropped only when
            // the count falls back to exactly zero, so lookups keep working while any holder
            // remains.
            if (--StyleInitializer.referenceCount != 0 || StyleInitializer.keywordTable == null)
                return;
            // From here on LookupKeyword answers -1 for every word until Initialize runs again.
            // GetKeywordName keeps working because it reads the array, not the table.
            StyleInitializer.keywordTable = (Hashtable)null;
        }

        /// <summary>
        /// Returns the stored code for a known keyword in any letter case, so "Above" and "ABOVE"
        /// both give 8. An unknown word, or any word while the table is absent, gives -1 cast to
        /// GlyphCode.
        /// </summary>
        public static GlyphCode LookupKeyword(string aKeyword)
        {
            if (StyleInitializer.keywordTable != null)
            {
                // The Hashtable indexer returns null for a missing key instead of throwing, so the
                // null check below is enough. A null aKeyword, however, makes the indexer throw
                // ArgumentNullException while the table exists.
                object obj = StyleInitializer.keywordTable[(object)aKeyword];
                if (obj != null)
                    return (GlyphCode)obj;
            }
            return (GlyphCode)(-1);
        }

        /// <summary>
        /// Returns the spelling stored in the array, so a lookup of "ABOVE" followed by this call
        /// yields "above".
        /// </summary>
        public static string GetKeywordName(GlyphCode aKeyword)
        {
            // Both bounds are checked so that a negative code, including the -1 LookupKeyword
            // gives for unknown words, never indexes the array. Example: 8 gives "above", while
            // 306 gives an empty string.
            if (-1 < (int)aKeyword && (int)aKeyword < 306)
                return StyleInitializer.keywordNames[(int)aKeyword];
            return string.Empty;
        }
    }
}
