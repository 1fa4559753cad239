using System.Collections;

namespace App.Styling
{
    /// <summary>
    /// Three values cleared together by ReleaseTriple. As with every group here, a new field must
    /// be added both to the copy constructor and to the release method, or it is neither copied nor
    /// cleared.
    /// </summary>
    internal struct OutlineProperties
    {
        public CssValue PrimaryHandle; 
        public CssValue SecondaryHandle; 
        public CssValue TertiaryHandle; 
        public OutlineProperties(OutlineProperties aCopy)
        {
            this.PrimaryHandle = aCopy.PrimaryHandle;
            this.SecondaryHandle = aCopy.SecondaryHandle;
            this.TertiaryHandle = aCopy.TertiaryHandle;
        }

        public void ReleaseTriple()
        {
            this.PrimaryHandle.Reset();
            this.SecondaryHandle.Reset();
            this.TertiaryHandle.Reset();
        }
    }



    /// <summary>
    /// Mixes three kinds of nested node with one plain value. ReleaseMixed clears the handles
    /// inside every node but leaves each node's Tag in place.
    /// </summary>
    internal struct ShadowProperties
    {
        public ValueNode PairTaggedHandle; 
        public LayerNode FirstObjectPair; 
        public LayerNode SecondObjectPair; 
        public CssValue SingleHandle; 
        public ShadowNode HandlePairWithTag; 
        public ShadowProperties(ShadowProperties aCopy)
        {
            this.PairTaggedHandle = aCopy.PairTaggedHandle;
            this.FirstObjectPair = aCopy.FirstObjectPair;
            this.SecondObjectPair = aCopy.SecondObjectPair;
            this.SingleHandle = aCopy.SingleHandle;
            this.HandlePairWithTag = aCopy.HandlePairWithTag;
        }

        public void ReleaseMixed()
        {
            this.PairTaggedHandle.ReleasePairWithObject();
            this.FirstObjectPair.ReleaseObjectPair();
            this.SecondObjectPair.ReleaseObjectPair();
            this.SingleHandle.Reset();
            this.HandlePairWithTag.ReleasePair();
        }
    }



    /// <summary>
    /// ReleaseOctet clears more than the eight plain handles: the four values in QuadHandle and
    /// TrailingHandle are reset too, 13 values in all.
    /// </summary>
    internal struct SizeProperties
    {
        public CssValue HandleOne; 
        public CssValue HandleTwo; 
        public CssValue HandleThree; 
        public CssValue HandleFour; 
        public CssValue HandleFive; 
        public CssValue HandleSix; 
        public CssValue HandleSeven; 
        public CssValue HandleEight; 
        public FourSideGroup QuadHandle; 
        public CssValue TrailingHandle; 
        public SizeProperties(SizeProperties aCopy)
        {
            this.HandleOne = aCopy.HandleOne;
            this.HandleTwo = aCopy.HandleTwo;
            this.HandleThree = aCopy.HandleThree;
            this.HandleFour = aCopy.HandleFour;
            this.HandleFive = aCopy.HandleFive;
            this.HandleSix = aCopy.HandleSix;
            this.HandleSeven = aCopy.HandleSeven;
            this.HandleEight = aCopy.HandleEight;
            this.QuadHandle = aCopy.QuadHandle;
            this.TrailingHandle = aCopy.TrailingHandle;
        }

        public void ReleaseOctet()
        {
            this.HandleOne.Reset();
            this.HandleTwo.Reset();
            this.HandleThree.Reset();
            this.HandleFour.Reset();
            this.HandleFive.Reset();
            this.HandleSix.Reset();
            this.HandleSeven.Reset();
            this.HandleEight.Reset();
            this.QuadHandle.ReleaseQuad();
            this.TrailingHandle.Reset();
        }
    }



    /// <summary>
    /// Seven four-value groups and four single values. ReleaseGrouped clears all 32 of them (7 × 4
    /// + 4).
    /// </summary>
    internal struct EdgeProperties
    {
        public FourSideGroup FirstQuad; 
        public FourSideGroup SecondQuad; 
        public FourSideGroup ThirdQuad; 
        public FourSideGroup FourthQuad; 
        public FourSideGroup FifthQuad; 
        public FourSideGroup SixthQuad; 
        public CssValue FirstHandle; 
        public CssValue SecondHandle; 
        public CssValue ThirdHandle; 
        public FourSideGroup SeventhQuad; 
        public CssValue FourthHandle; 
        public EdgeProperties(EdgeProperties aCopy)
        {
            this.FirstQuad = aCopy.FirstQuad;
            this.SecondQuad = aCopy.SecondQuad;
            this.ThirdQuad = aCopy.ThirdQuad;
            this.FourthQuad = aCopy.FourthQuad;
            this.FifthQuad = aCopy.FifthQuad;
            this.SixthQuad = aCopy.SixthQuad;
            this.FirstHandle = aCopy.FirstHandle;
            this.SecondHandle = aCopy.SecondHandle;
            this.ThirdHandle = aCopy.ThirdHandle;
            this.SeventhQuad = aCopy.SeventhQuad;
            this.FourthHandle = aCopy.FourthHandle;
        }


        public void ReleaseGrouped()
        {
            this.FirstQuad.ReleaseQuad();
            this.SecondQuad.ReleaseQuad();
            this.ThirdQuad.ReleaseQuad();
            this.FourthQuad.ReleaseQuad();
            this.FifthQuad.ReleaseQuad();
            this.SixthQuad.ReleaseQuad();
            this.FirstHandle.Reset();
            this.SecondHandle.Reset();
            this.ThirdHandle.Reset();
            this.SeventhQuad.ReleaseQuad();
            this.FourthHandle.Reset();
        }
    }



    /// <summary>
    /// ReleaseExtended clears 14 values, the ten single handles plus the four inside QuintetTagged,
    /// and keeps QuintetTagged.Tag.
    /// </summary>
    internal struct BorderProperties
    {
        public CssValue HandleOne; 
        public CssValue HandleTwo; 
        public CssValue HandleThree; 
        public CssValue HandleFour; 
        public CssValue HandleFive; 
        public CssValue HandleSix; 
        public CssValue HandleSeven; 
        public BorderLink QuintetTagged; 
        public CssValue HandleEight; 
        public CssValue HandleNine; 
        public CssValue HandleTen; 
        public BorderProperties(BorderProperties aCopy)
        {
            this.HandleOne = aCopy.HandleOne;
            this.HandleTwo = aCopy.HandleTwo;
            this.HandleThree = aCopy.HandleThree;
            this.HandleFour = aCopy.HandleFour;
            this.HandleFive = aCopy.HandleFive;
            this.HandleSix = aCopy.HandleSix;
            this.HandleSeven = aCopy.HandleSeven;
            this.QuintetTagged = aCopy.QuintetTagged;
            this.HandleEight = aCopy.HandleEight;
            this.HandleNine = aCopy.HandleNine;
            this.HandleTen = aCopy.HandleTen;
        }

        public void ReleaseExtended()
        {
            this.HandleOne.Reset();
            this.HandleTwo.Reset();
            this.HandleThree.Reset();
            this.HandleFour.Reset();
            this.HandleFive.Reset();
            this.HandleSix.Reset();
            this.HandleSeven.Reset();
            this.QuintetTagged.ReleaseQuintet();
            this.HandleEight.Reset();
            this.HandleNine.Reset();
            this.HandleTen.Reset();
        }
    }

    /// <summary>
    /// ReleaseWide clears ten values: eight handles, PairWithObject.Handle and TrailingHandle.
    /// PairWithObject.Tag is kept.
    /// </summary>
    internal struct BackgroundProperties
    {
        public CssValue HandleOne; 
        public CssValue HandleTwo; 
        public CssValue HandleThree; 
        public CssValue HandleFour; 
        public CssValue HandleFive; 
        public CssValue HandleSix; 
        public CssValue HandleSeven; 
        public CssValue HandleEight; 
        public ValueNode PairWithObject; 
        public CssValue TrailingHandle; 

        public BackgroundProperties(BackgroundProperties aCopy)
        {
            this.HandleOne = aCopy.HandleOne;
            this.HandleTwo = aCopy.HandleTwo;
            this.HandleThree = aCopy.HandleThree;
            this.HandleFour = aCopy.HandleFour;
            this.HandleFive = aCopy.HandleFive;
            this.HandleSix = aCopy.HandleSix;
            this.HandleSeven = aCopy.HandleSeven;
            this.HandleEight = aCopy.HandleEight;
            this.PairWithObject = aCopy.PairWithObject;
            this.TrailingHandle = aCopy.TrailingHandle;
        }

        public void ReleaseWide()
        {
            this.HandleOne.Reset();
            this.HandleTwo.Reset();
            this.HandleThree.Reset();
            this.HandleFour.Reset();
            this.HandleFive.Reset();
            this.HandleSix.Reset();
            this.HandleSeven.Reset();
            this.HandleEight.Reset();

            this.PairWithObject.ReleasePairWithObject();
            this.TrailingHandle.Reset();
        }
    }



    internal struct FontProperties
    {
        public CssValue HandleOne; 
        public CssValue HandleTwo; 
        public CssValue HandleThree; 
        public CssValue HandleFour; 
        public CssValue HandleFive; 
        public CssValue HandleSix; 
        public CssValue HandleSeven; 
        public FontProperties(FontProperties aCopy)
        {
            this.HandleOne = aCopy.HandleOne;
            this.HandleTwo = aCopy.HandleTwo;
            this.HandleThree = aCopy.HandleThree;
            this.HandleFour = aCopy.HandleFour;
            this.HandleFive = aCopy.HandleFive;
            this.HandleSix = aCopy.HandleSix;
            this.HandleSeven = aCopy.HandleSeven;
        }

        public void ReleaseSeptet()
        {
            this.HandleOne.Reset();
            this.HandleTwo.Reset();
            this.HandleThree.Reset();
            this.HandleFour.Reset();
            this.HandleFive.Reset();
            this.HandleSix.Reset();
            this.HandleSeven.Reset();
        }
    }



    internal struct ContentProperties
    {
        public CssValue HandleOne; 
        public CssValue HandleTwo; 
        public CssValue HandleThree; 
        public ContentProperties(ContentProperties aCopy)
        {
            this.HandleOne = aCopy.HandleOne;
            this.HandleTwo = aCopy.HandleTwo;
            this.HandleThree = aCopy.HandleThree;
        }

        public void ReleaseVector()
        {
            this.HandleOne.Reset();
            this.HandleTwo.Reset();
            this.HandleThree.Reset();
        }
    }



    internal struct TableProperties
    {
        public CssValue HandleOne; 
        public CssValue HandleTwo; 
        public CssValue HandleThree; 
        public TableProperties(TableProperties aCopy)
        {
            this.HandleOne = aCopy.HandleOne;
            this.HandleTwo = aCopy.HandleTwo;
            this.HandleThree = aCopy.HandleThree;
        }

        public void ReleaseTrio()
        {
            this.HandleOne.Reset();
            this.HandleTwo.Reset();
            this.HandleThree.Reset();
        }
    }



    /// <summary>
    /// Nineteen values handled one by one with no loop, so each new field needs its own line in
    /// both the constructor and ReleaseNineteen.
    /// </summary>
    internal struct TextDecorationProperties
    {
        public CssValue HandleOne; 
        public CssValue HandleTwo; 
        public CssValue HandleThree; 
        public CssValue HandleFour; 
        public CssValue HandleFive; 
        public CssValue HandleSix; 
        public CssValue HandleSeven; 
        public CssValue HandleEight; 
        public CssValue HandleNine; 
        public CssValue HandleTen; 
        public CssValue HandleEleven; 
        public CssValue HandleTwelve; 
        public CssValue HandleThirteen; 
        public CssValue HandleFourteen; 
        public CssValue HandleFifteen; 
        public CssValue HandleSixteen; 
        public CssValue HandleSeventeen; 
        public CssValue HandleEighteen; 
        public CssValue HandleNineteen; 
        public TextDecorationProperties(TextDecorationProperties aCopy)
        {
            this.HandleOne = aCopy.HandleOne;
            this.HandleTwo = aCopy.HandleTwo;
            this.HandleThree = aCopy.HandleThree;
            this.HandleFour = aCopy.HandleFour;
            this.HandleFive = aCopy.HandleFive;
            this.HandleSix = aCopy.HandleSix;
            this.HandleSeven = aCopy.HandleSeven;
            this.HandleEight = aCopy.HandleEight;
            this.HandleNine = aCopy.HandleNine;
            this.HandleTen = aCopy.HandleTen;
            this.HandleEleven = aCopy.HandleEleven;
            this.HandleTwelve = aCopy.HandleTwelve;
            this.HandleThirteen = aCopy.HandleThirteen;
            this.HandleFourteen = aCopy.HandleFourteen;
            this.HandleFifteen = aCopy.HandleFifteen;
            this.HandleSixteen = aCopy.HandleSixteen;
            this.HandleSeventeen = aCopy.HandleSeventeen;
            this.HandleEighteen = aCopy.HandleEighteen;
            this.HandleNineteen = aCopy.HandleNineteen;
        }
        public void ReleaseNineteen()
        {
            this.HandleOne.Reset();
            this.HandleTwo.Reset();
            this.HandleThree.Reset();
            this.HandleFour.Reset();
            this.HandleFive.Reset();
            this.HandleSix.Reset();
            this.HandleSeven.Reset();
            this.HandleEight.Reset();
            this.HandleNine.Reset();
            this.HandleTen.Reset();
            this.HandleEleven.Reset();
            this.HandleTwelve.Reset();
            this.HandleThirteen.Reset();
            this.HandleFourteen.Reset();
            this.HandleFifteen.Reset();
            this.HandleSixteen.Reset();
            this.HandleSeventeen.Reset();
            this.HandleEighteen.Reset();
            this.HandleNineteen.Reset();
        }
    }



    internal struct TextProperties
    {
        public CssValue HandleOne; 
        public CssValue HandleTwo; 
        public CssValue HandleThree; 
        public CssValue HandleFour; 
        public CssValue HandleFive; 
        public CssValue HandleSix; 
        public TextProperties(TextProperties aCopy)
        {
            this.HandleOne = aCopy.HandleOne;
            this.HandleTwo = aCopy.HandleTwo;
            this.HandleThree = aCopy.HandleThree;
            this.HandleFour = aCopy.HandleFour;
            this.HandleFive = aCopy.HandleFive;
            this.HandleSix = aCopy.HandleSix;
        }
        public void ReleaseSextet()
        {
            this.HandleOne.Reset();
            this.HandleTwo.Reset();
            this.HandleThree.Reset();
            this.HandleFour.Reset();
            this.HandleFive.Reset();
            this.HandleSix.Reset();
        }
    }



    internal struct LayoutProperties
    {
        public CssValue HandleOne; 
        public CssValue HandleTwo; 
        public CssValue HandleThree; 
        public CssValue HandleFour; 
        public CssValue HandleFive; 
        public CssValue HandleSix; 
        public LayoutProperties(LayoutProperties aCopy)
        {
            this.HandleOne = aCopy.HandleOne;
            this.HandleTwo = aCopy.HandleTwo;
            this.HandleThree = aCopy.HandleThree;
            this.HandleFour = aCopy.HandleFour;
            this.HandleFive = aCopy.HandleFive;
            this.HandleSix = aCopy.HandleSix;
        }

        public void ReleaseSecondSextet()
        {
            this.HandleOne.Reset();
            this.HandleTwo.Reset();
            this.HandleThree.Reset();
            this.HandleFour.Reset();
            this.HandleFive.Reset();
            this.HandleSix.Reset();
        }
    }



    internal struct CursorProperties
    {
        public CssValue HandleOne; 
        public CssValue HandleTwo; 
        public CssValue HandleThree; 
        public CssValue HandleFour; 
        public CursorProperties(CursorProperties aCopy)
        {
            this.HandleOne = aCopy.HandleOne;
            this.HandleTwo = aCopy.HandleTwo;
            this.HandleThree = aCopy.HandleThree;
            this.HandleFour = aCopy.HandleFour;
        }
        public void ReleaseQuartet()
        {
            this.HandleOne.Reset();
            this.HandleTwo.Reset();
            this.HandleThree.Reset();
            this.HandleFour.Reset();
        }
    }



    /// <summary>
    /// ReleaseMixedSeptet clears ten values: the six single handles and the four inside QuadHandle.
    /// </summary>
    internal struct ClipProperties
    {
        public CssValue HandleOne; 
        public CssValue HandleTwo; 
        public CssValue HandleThree; 
        public CssValue HandleFour; 
        public FourSideGroup QuadHandle; 
        public CssValue HandleFive; 
        public CssValue HandleSix; 
        public ClipProperties(ClipProperties aCopy)
        {
            this.HandleOne = aCopy.HandleOne;
            this.HandleTwo = aCopy.HandleTwo;
            this.HandleThree = aCopy.HandleThree;
            this.HandleFour = aCopy.HandleFour;
            this.QuadHandle = aCopy.QuadHandle;
            this.HandleFive = aCopy.HandleFive;
            this.HandleSix = aCopy.HandleSix;
        }


        public void ReleaseMixedSeptet()
        {
            this.HandleOne.Reset();
            this.HandleTwo.Reset();
            this.HandleThree.Reset();
            this.HandleFour.Reset();
            this.QuadHandle.ReleaseQuad();
            this.HandleFive.Reset();
            this.HandleSix.Reset();
        }
    }



    /// <summary>
    /// ReleaseTagged resets HandleFour before PairWithObject, although HandleFour is declared after
    /// it. Seven values are cleared in all, and PairWithObject.Tag is kept.
    /// </summary>
    internal struct ImageProperties
    {
        public CssValue HandleOne; 
        public CssValue HandleTwo; 
        public CssValue HandleThree; 
        public ValueNode PairWithObject; 
        public CssValue HandleFour; 
        public CssValue HandleFive; 
        public CssValue HandleSix; 
        public ImageProperties(ImageProperties aCopy)
        {
            this.HandleOne = aCopy.HandleOne;
            this.HandleTwo = aCopy.HandleTwo;
            this.HandleThree = aCopy.HandleThree;
            this.PairWithObject = aCopy.PairWithObject;
            this.HandleFour = aCopy.HandleFour;
            this.HandleFive = aCopy.HandleFive;
            this.HandleSix = aCopy.HandleSix;
        }

        public void ReleaseTagged()
        {
            this.HandleOne.Reset();
            this.HandleTwo.Reset();
            this.HandleThree.Reset();
            this.HandleFour.Reset();

            this.PairWithObject.ReleasePairWithObject();
            this.HandleFive.Reset();
            this.HandleSix.Reset();
        }
    }



    /// <summary>
    /// Has no copy constructor. ReleasePair resets both handles and never touches Tag.
    /// </summary>
    internal struct ShadowNode
    {
        public CssValue FirstHandle; 
        public CssValue SecondHandle; 
        public object Tag; 
        public void ReleasePair()
        {
            this.FirstHandle.Reset();
            this.SecondHandle.Reset();
        }
    }



    /// <summary>
    /// The copy constructor carries Tag along, but ReleaseObjectPair leaves it as it is.
    /// </summary>
    internal struct LayerNode
    {
        public object Tag; 
        public CssValue FirstHandle; 
        public CssValue SecondHandle; 
        public LayerNode(LayerNode aCopy)
        {
            this.FirstHandle = aCopy.FirstHandle;
            this.SecondHandle = aCopy.SecondHandle;
            this.Tag = aCopy.Tag;
        }

        public void ReleaseObjectPair()
        {
            this.FirstHandle.Reset();
            this.SecondHandle.Reset();
        }
    }



    /// <summary>
    /// ReleaseQuintet resets only the four handles. Tag, the fifth member, is kept.
    /// </summary>
    internal struct BorderLink
    {
        public object Tag; 
        public CssValue HandleOne; 
        public CssValue HandleTwo; 
        public CssValue HandleThree; 
        public CssValue HandleFour; 
        public BorderLink(BorderLink aCopy)
        {
            this.HandleOne = aCopy.HandleOne;
            this.HandleTwo = aCopy.HandleTwo;
            this.HandleThree = aCopy.HandleThree;
            this.HandleFour = aCopy.HandleFour;
            this.Tag = aCopy.Tag;
        }

        public void ReleaseQuintet()
        {
            this.HandleOne.Reset();
            this.HandleTwo.Reset();
            this.HandleThree.Reset();
            this.HandleFour.Reset();
        }
    }



    /// <summary>
    /// ReleasePairWithObject resets Handle alone, and Tag is kept.
    /// </summary>
    internal struct ValueNode
    {
        public CssValue Handle; 
        public object Tag; 
        public void ReleasePairWithObject()
        {
            this.Handle.Reset();
        }
    }



    /// <summary>
    /// Four values always released together. SizeProperties, EdgeProperties and ClipProperties
    /// embed this group, so their release methods reach these values through ReleaseQuad.
    /// </summary>
    internal struct FourSideGroup
    {
        public CssValue HandleOne; 
        public CssValue HandleTwo; 
        public CssValue HandleThree; 
        public CssValue HandleFour; 
        public FourSideGroup(FourSideGroup aCopy)
        {
            this.HandleOne = aCopy.HandleOne;
            this.HandleTwo = aCopy.HandleTwo;
            this.HandleThree = aCopy.HandleThree;
            this.HandleFour = aCopy.HandleFour;
        }
        public void ReleaseQuad()
        {
            this.HandleOne.Reset();
            this.HandleTwo.Reset();
            this.HandleThree.Reset();
            this.HandleFour.Reset();
        }
    }






    /// <summary>
    /// Shared keyword table, built on the first AddReference and dropped on the last
    /// ReleaseReference. All state is static, so every user in the process shares one count and one
    /// table.
    /// </summary>
    internal class StyleInitializer
    {
        /// <summary>
        /// A keyword's code is its position in this array, so "-moz-bg-inset" is 0, "bold" is 28
        /// and "xx-small" is 305. Inserting, removing or reordering an entry renumbers every later
        /// code. The array must hold exactly 306 names to match the literal used below, and no two
        /// names may be equal when case is ignored.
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
        /// Null until the first AddReference. LookupKeyword checks for null, so a lookup with no
        /// reference held returns -1 instead of failing.
        /// </summary>
        private static Hashtable keywordTable = (Hashtable)null;
        private static int referenceCount = 0;
        public static void AddReference()
        {
            // Post-increment means only the call that moves the count from 0 to 1 builds the
            // table. Later calls just add to the count.
            if (StyleInitializer.referenceCount++ != 0)
                return;
            // The hash provider and the comparer both ignore case, and they must agree, or a key
            // that hashes one way but compares another is never found. Hashtable.Add throws
            // ArgumentException on a duplicate key, so two names that differ only in case would
            // make the first AddReference fail. 306 is only the starting capacity.
            StyleInitializer.keywordTable = new Hashtable(306, CaseInsensitiveHashCodeProvider.Default, new CaseInsensitiveComparer());
            // Starting at -1 with a pre-increment walks indexes 0 through 305. The bound 306 must
            // equal keywordNames.Length: a longer array leaves names out of the table, and a
            // shorter one makes the loop read past its end.
            int index = -1;
            while (++index < 306)
                StyleInitializer.keywordTable.Add((object)StyleInitializer.keywordNames[index], (object)(GlyphCode)index);
        }

        public static void ReleaseReference()
        {
            // Each call is meant to match an earlier AddReference. The table is dropped only when
            // the count falls back to exactly zero, so lookups keep working while any holder
            // remains.
            if (--StyleInitializer.referenceCount != 0 || StyleInitializer.keywordTable == null)
                return;
            // From here on LookupKeyword answers -1 for every word until AddReference runs again.
            // GetKeywordName keeps working because it reads the array, not the table.
            StyleInitializer.keywordTable = (Hashtable)null;
        }

        /// <summary>
        /// Returns the keyword's code regardless of case, so "BOLD" and "Bold" both give 28. It
        /// returns -1 for an unknown word and also for any word while no reference is held, and -1
        /// alone does not tell the two apart.
        /// </summary>
        public static GlyphCode LookupKeyword(string aKeyword)
        {
            if (StyleInitializer.keywordTable != null)
            {
                // A null aKeyword makes the Hashtable indexer throw ArgumentNullException, but
                // only when the table exists. With no table, null simply returns -1.
                object obj = StyleInitializer.keywordTable[(object)aKeyword];
                if (obj != null)
                    return (GlyphCode)obj;
            }
            return (GlyphCode)(-1);
        }

        /// <summary>
        /// Maps a code back to the stored lowercase spelling, so
        /// GetKeywordName(LookupKeyword("BOLD")) gives "bold". It works with or without a held
        /// reference.
        /// </summary>
        public static string GetKeywordName(GlyphCode aKeyword)
        {
            // Codes outside 0..305, including the -1 from a failed lookup, give an empty string
            // rather than an exception.
            if (-1 < (int)aKeyword && (int)aKeyword < 306)
                return StyleInitializer.keywordNames[(int)aKeyword];
            return string.Empty;
        }
    }
}
