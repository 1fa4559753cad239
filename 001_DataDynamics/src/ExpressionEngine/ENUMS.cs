/*
 * Declares value sets and small data holders for an expression evaluator, status codes, an RTF
 * reader, RTF table rows and CSS styling; none of them contains executable code. Each member is
 * given an explicit number, so declaration order never sets a value. Reordering members is
 * therefore harmless, while renumbering one changes what stored or compared integers mean. Many
 * enums add alias members that repeat another member's value, so a switch can use only one name
 * from each such group, and Enum.ToString may print any of them for that value. Members named
 * ItemN carry the value N, with Minus marking negatives and Alt marking second copies.
 */
using System;

namespace ExpressionEngine
{
    /// <summary>
    /// The instructions of ScriptEvaluator's stack machine: operators (0-24) and the operand,
    /// member and call instructions its Emit methods add (25-34).
    /// </summary>
    internal enum ElementKind
    {
        /// <summary>
        /// Values run from 0 to 37 with no gap, in declaration order, so the cast value can index a
        /// 38-entry array directly; an unassigned ElementKind reads Conditional.
        /// </summary>
        Conditional = 0,
        LogicalOr = 1,
        And = 2,
        BitwiseOr = 3,
        BitwiseXor = 4,
        Equal = 5,
        NotEqual = 6,
        LessThan = 7,
        LessThanOrEqual = 8,
        GreaterThan = 9,
        GreaterThanOrEqual = 10,
        Is = 11,
        As = 12,
        LeftShift = 13,
        RightShift = 14,
        Add = 15,
        Subtract = 16,
        Multiply = 17,
        Divide = 18,
        Modulo = 19,
        Not = 20,
        BitwiseNot = 21,
        Negate = 22,
        Indirection = 23,
        This = 24,
        Constant = 25,
        Convert = 26,
        TypeReference = 27,
        TypeArgument = 28,
        TypeLiteral = 29,
        Identifier = 30,
        MemberAccess = 31,
        MethodCall = 32,
        ArrayElement = 33,
        New = 34,
        /// <summary>
        /// Item35 to Item37 continue the numbering past New (34) without a gap.
        /// </summary>
        Item35 = 35,
        Item36 = 36,
        Item37 = 37,
    }
}
namespace Results
{
    /// <summary>
    /// Listed out of numeric order; because Item0 is 0, a field never assigned reads Item0, not the
    /// first-listed Item1.
    /// </summary>
    internal enum LoadState
    {
        Item1 = 1,
        Item2 = 2,
        Item0 = 0,
    }

    /// <summary>
    /// Three non-negative members, 0 to 2, and six negative ones, -1 to -6, with no gap between
    /// them. A sign test such as result &lt; 0 picks out exactly the negatives, and any int outside
    /// -6 to 2 cast to ReadResult has no name.
    /// </summary>
    internal enum ReadResult
    {
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
        ItemMinus1 = -1,
        ItemMinus2 = -2,
        ItemMinus3 = -3,
        ItemMinus4 = -4,
        ItemMinus5 = -5,
        ItemMinus6 = -6,
    }

    /// <summary>
    /// Unlike EventHandler, this delegate returns an int; when several handlers are combined on one
    /// delegate, invoking it returns only the value from the last handler called.
    /// </summary>
    internal delegate int ValidationHandler(object sender, ValidationEventArgs eventArgs);

    /// <summary>
    /// Adds nothing to EventArgs, so handlers get no data through it beyond the sender argument.
    /// </summary>
    internal class ValidationEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Contiguous from -1 to 4; the default is Item0, not the lowest member ItemMinus1, so a fresh
    /// field does not start at the bottom of the range.
    /// </summary>
    internal enum ProcessState
    {
        ItemMinus1 = -1,
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
        Item3 = 3,
        Item4 = 4,
    }

    /// <summary>
    /// Values jump from 1 to 9 and include -1, so an int from 2 to 8 cast to CompletionState is
    /// accepted but matches no member, and Enum.IsDefined returns false for it.
    /// </summary>
    internal enum CompletionState
    {
        Item0 = 0,
        Item1 = 1,
        Item9 = 9,
        ItemMinus1 = -1,
    }
}
namespace App.Rtf
{
    /// <summary>
    /// Five values, 0 to 4; Item0 is the default.
    /// </summary>
    internal enum ListKind
    {
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
        Item3 = 3,
        Item4 = 4,
    }

    /// <summary>
    /// RTF control words: the reader's names first, each with its value, then the names the keyword
    /// table uses for the same codes, paired by what the reader's case does to the format (\fs sets
    /// the size field, the case the reader calls Language). Ansi, Mac, Pc and Pca stay consecutive
    /// (the charset kind is the offset from Ansi).
    /// </summary>
    internal enum SymbolCode
    {
        /// <summary>
        /// Primary members run from 0 to 183 with no gap; every member after RowPaddingLeftUnit
        /// repeats one of their values instead of adding a new one.
        /// </summary>
        FontSize = 0,
        UnicodeSkip = 1,
        Unicode = 2,
        /// <summary>
        /// Primaries that keep the rtf prefix, such as this one, are never the target of an alias
        /// below, so each has a single name.
        /// </summary>
        rtfDefaultLanguageFE = 3,
        LeftIndent = 4,
        RightIndent = 5,
        FirstLineIndent = 6,
        Language = 7,
        FontNumber = 8,
        Italic = 9,
        Bold = 10,
        Strike = 11,
        rtfDeleted = 12,
        rtfProtect = 13,
        Underline = 14,
        CharDefault = 15,
        Caps = 16,
        rtfNoCharWrap = 17,
        rtfNoWordWrap = 18,
        rtfNoOverflow = 19,
        RightToLeft = 20,
        Subscript = 21,
        Superscript = 22,
        NoSuperSub = 23,
        Down = 24,
        Up = 25,
        ForeColor = 26,
        BackColor = 27,
        rtfColumns = 28,
        RowDefaults = 29,
        RowEnd = 30,
        CellEnd = 31,
        InTable = 32,
        RowAlignment = 33,
        RowBorderSide = 34,
        RowGap = 35,
        RowLeft = 36,
        RowHeight = 37,
        rtfRowKeep = 38,
        CellRight = 39,
        CellWidth = 40,
        CellWidthUnit = 41,
        CellMergeFirst = 42,
        CellMerge = 43,
        rtfTablePosY = 44,
        rtfTablePosX = 45,
        rtfTableWrapLeft = 46,
        rtfTableWrapRight = 47,
        rtfTableWrapTop = 48,
        rtfTableWrapBottom = 49,
        rtfTableWidthValue = 50,
        rtfTableWidthUnit = 51,
        RowWidth = 52,
        RowWidthUnit = 53,
        RowWidthBefore = 54,
        RowWidthBeforeUnit = 55,
        RowWidthAfter = 56,
        RowWidthAfterUnit = 57,
        CellVerticalMergeFirst = 58,
        CellVerticalMerge = 59,
        CellBorderSide = 60,
        RowAutoFit = 61,
        RowInset = 62,
        RowInsetUnit = 63,
        CellFitText = 64,
        CellNoWrap = 65,
        CellPadding = 66,
        CellPaddingUnit = 67,
        RowPadding = 68,
        RowPaddingUnit = 69,
        rtfNestCell = 70,
        rtfNestRow = 71,
        rtfNestTableProps = 72,
        rtfNoNestTables = 73,
        rtfTableLevel = 74,
        rtfCellPattern = 75,
        CellPatternColor = 76,
        CellFillColor = 77,
        CellShading = 78,
        rtfCellPatternBackColorRaw = 79,
        CellVerticalAlign = 80,
        BorderStyle = 81,
        BorderWidth = 82,
        BorderColor = 83,
        rtfBorderSpace = 84,
        rtfSectionBreak = 85,
        rtfPageNumberX = 86,
        rtfPageNumberY = 87,
        rtfFacingPages = 88,
        rtfLandscape = 89,
        rtfPageNumberStart = 90,
        rtfPageNumberFormat = 91,
        Alignment = 92,
        PaperWidth = 93,
        PaperHeight = 94,
        LeftMargin = 95,
        RightMargin = 96,
        rtfMarginTop = 97,
        rtfMarginBottom = 98,
        ParagraphDefault = 99,
        SpaceBefore = 100,
        SpaceAfter = 101,
        LineSpacing = 102,
        LineSpacingMultiple = 103,
        rtfText = 104,
        /// <summary>
        /// SkipDestination (105) is the only value here with three names, because
        /// rtfSkipDestination and rtfIgnorable both alias it. A switch may use only one of the
        /// three as a case label, since duplicate case values do not compile.
        /// </summary>
        SkipDestination = 105,
        ColorTable = 106,
        FontTable = 107,
        Picture = 108,
        StyleSheet = 109,
        Rtf = 110,
        Ansi = 111,
        Mac = 112,
        Pc = 113,
        Pca = 114,
        AnsiCodePage = 115,
        DefaultFont = 116,
        DefaultLanguage = 117,
        ParaLanguage = 118,
        DefaultTab = 119,
        TabPosition = 120,
        TabBar = 121,
        TabKind = 122,
        TabLeader = 123,
        WidowControl = 124,
        rtfWidowControlParagraph = 125,
        rtfAutoSpaceAlpha = 126,
        rtfAutoSpaceNumber = 127,
        rtfFontAlignment = 128,
        Line = 129,
        Bin = 130,
        Hex = 131,
        Par = 132,
        Style = 133,
        EmfBlip = 134,
        PngBlip = 135,
        JpegBlip = 136,
        MacPict = 137,
        PmMetafile = 138,
        WMetafile = 139,
        DiBitmap = 140,
        WBitmap = 141,
        WbmBitsPixel = 142,
        WbmPlanes = 143,
        WbmWidthBytes = 144,
        PicW = 145,
        PicH = 146,
        PicWGoal = 147,
        PicHGoal = 148,
        PicScaleX = 149,
        PicScaleY = 150,
        PicScaled = 151,
        PicCropT = 152,
        PicCropB = 153,
        PicCropR = 154,
        PicCropL = 155,
        PicBmp = 156,
        PicBpp = 157,
        PicBin = 158,
        Outline = 159,
        Shadow = 160,
        UnicodeCount = 161,
        OutlineLevel = 162,
        SideBySide = 163,
        NoHyphenate = 164,
        PageBreakBefore = 165,
        KeepWithNext = 166,
        KeepTogether = 167,
        ShadingPercent = 168,
        ListStart = 169,
        ListLength = 170,
        ListIndex = 171,
        ListSource = 172,
        ListTarget = 173,
        SectionDefault = 174,
        RowHeader = 175,
        CellTextFlow = 176,
        RowIndex = 177,
        RowPaddingTop = 178,
        RowPaddingLeft = 179,
        RowPaddingBottom = 180,
        RowPaddingRight = 181,
        RowPaddingTopUnit = 182,
        /// <summary>
        /// Highest value in the enum; a new primary would take 184 to keep the range without gaps.
        /// The aliases are written as member names, so they follow any renumbered primary.
        /// </summary>
        RowPaddingLeftUnit = 183,
        /// <summary>
        /// rtfUnderline shares value 0 with FontSize. Likewise rtfHidden equals Strike (11),
        /// rtfStrike equals Underline (14) and rtfPage equals Line (129), so an alias's name does
        /// not always match its partner's name; go by the value.
        /// </summary>
        rtfUnderline = FontSize,
        rtfUnicodeSkip = UnicodeSkip,
        rtfUnicode = Unicode,
        rtfLeftIndent = LeftIndent,
        rtfRightIndent = RightIndent,
        rtfFirstIndent = FirstLineIndent,
        rtfFontSize = Language,
        rtfFont = FontNumber,
        rtfItalic = Italic,
        rtfBold = Bold,
        rtfHidden = Strike,
        rtfStrike = Underline,
        rtfPlain = CharDefault,
        rtfCaps = Caps,
        rtfDirection = RightToLeft,
        rtfSubscript = Subscript,
        rtfSuperscript = Superscript,
        rtfNoSuperSub = NoSuperSub,
        rtfDown = Down,
        rtfUp = Up,
        rtfForeColor = ForeColor,
        rtfBackColor = BackColor,
        rtfRowDefault = RowDefaults,
        rtfRowEnd = RowEnd,
        rtfCellEnd = CellEnd,
        rtfInTable = InTable,
        rtfRowAlignment = RowAlignment,
        rtfRowBorder = RowBorderSide,
        rtfRowGap = RowGap,
        rtfRowLeft = RowLeft,
        rtfRowHeight = RowHeight,
        rtfCellRight = CellRight,
        rtfCellWidth = CellWidth,
        rtfCellWidthUnit = CellWidthUnit,
        rtfCellMergeFirst = CellMergeFirst,
        rtfCellMerge = CellMerge,
        rtfRowWidth = RowWidth,
        rtfRowWidthUnit = RowWidthUnit,
        rtfRowWidthBefore = RowWidthBefore,
        rtfRowWidthBeforeUnit = RowWidthBeforeUnit,
        rtfRowWidthAfter = RowWidthAfter,
        rtfRowWidthAfterUnit = RowWidthAfterUnit,
        rtfCellVerticalMergeFirst = CellVerticalMergeFirst,
        rtfCellVerticalMerge = CellVerticalMerge,
        rtfCellBorder = CellBorderSide,
        rtfRowAutoFit = RowAutoFit,
        rtfRowSpacing = RowInset,
        rtfRowSpacingUnit = RowInsetUnit,
        rtfCellFitText = CellFitText,
        rtfCellNoWrap = CellNoWrap,
        rtfCellPadding = CellPadding,
        rtfCellPaddingUnit = CellPaddingUnit,
        rtfRowPadding = RowPadding,
        rtfRowPaddingUnit = RowPaddingUnit,
        rtfCellPatternForeColor = CellPatternColor,
        /// <summary>
        /// rtfCellPatternBackColor equals CellFillColor (77), not the separate primary
        /// rtfCellPatternBackColorRaw (79); those two names remain distinct values.
        /// </summary>
        rtfCellPatternBackColor = CellFillColor,
        rtfCellShading = CellShading,
        rtfCellVerticalAlignment = CellVerticalAlign,
        rtfBorderType = BorderStyle,
        rtfBorderWidth = BorderWidth,
        rtfBorderColor = BorderColor,
        rtfAlignment = Alignment,
        rtfPaperWidth = PaperWidth,
        rtfPaperHeight = PaperHeight,
        rtfMarginLeft = LeftMargin,
        rtfMarginRight = RightMargin,
        rtfParagraphDefault = ParagraphDefault,
        rtfSpaceBefore = SpaceBefore,
        rtfSpaceAfter = SpaceAfter,
        rtfLineSpacing = LineSpacing,
        rtfLineSpacingMultiple = LineSpacingMultiple,
        rtfSkipDestination = SkipDestination,
        rtfColorTable = ColorTable,
        rtfFontTable = FontTable,
        rtfPicture = Picture,
        rtfStyleSheet = StyleSheet,
        rtfVersion = Rtf,
        rtfAnsi = Ansi,
        rtfMac = Mac,
        rtfPc = Pc,
        rtfPca = Pca,
        rtfAnsiCodePage = AnsiCodePage,
        rtfDefaultFont = DefaultFont,
        rtfDefaultLanguage = DefaultLanguage,
        rtfLanguage = ParaLanguage,
        rtfDefaultTab = DefaultTab,
        rtfTabPosition = TabPosition,
        rtfTabBar = TabBar,
        rtfTabAlignment = TabKind,
        rtfTabLeader = TabLeader,
        rtfWidowControl = WidowControl,
        rtfPage = Line,
        rtfBinary = Bin,
        rtfIgnorable = SkipDestination,
        rtfHex = Hex,
        rtfParagraph = Par,
        rtfStyle = Style,
    }

    /// <summary>
    /// Normal is 0, so a reader state that is never set starts in Normal rather than Binary or Hex.
    /// </summary>
    internal enum RtfInputState
    {
        Normal = 0,
        Binary = 1,
        Hex = 2,
    }

    /// <summary>
    /// Three values, 0 to 2; this type is unrelated to SymbolCode.TabKind, which is a member of
    /// that enum with value 122.
    /// </summary>
    internal enum TabKind
    {
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
    }

    /// <summary>
    /// Six kinds, 0 to 5, each given one lower-case alias, so every value has two names;
    /// Enum.ToString may print either, and a switch can list only one of each pair.
    /// </summary>
    internal enum RtfKeywordKind
    {
        Char = 0,
        DirectChar = 1,
        Destination = 2,
        Property = 3,
        Special = 4,
        DocumentProperty = 5,
        destChar = Char,
        unicodeChar = DirectChar,
        destInfo = Destination,
        propChar = Property,
        specialChar = Special,
        docDefTypeDef = DocumentProperty,
    }

    /// <summary>
    /// Nine destinations, 0 to 8, with Normal as the default. ColorTable (3), FontTable (2),
    /// StyleSheet (4) and Picture (5) here are not the SymbolCode members with those names (106,
    /// 107, 109 and 108); a cast between the two enums keeps the number, so it does not map one
    /// name onto the other.
    /// </summary>
    internal enum RtfDestination
    {
        Normal = 0,
        Skip = 1,
        FontTable = 2,
        ColorTable = 3,
        StyleSheet = 4,
        Picture = 5,
        Info = 6,
        ListTable = 7,
        Item8 = 8,
    }

    /// <summary>
    /// Four values, 0 to 3, with Item0 as the default.
    /// </summary>
    internal enum Anchor
    {
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
        Item3 = 3,
    }


    /// <summary>
    /// Contiguous from 0 to 57, so 58 members, with Item0 as the default.
    /// </summary>
    internal enum FieldCode
    {
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
        Item3 = 3,
        Item4 = 4,
        Item5 = 5,
        Item6 = 6,
        Item7 = 7,
        Item8 = 8,
        Item9 = 9,
        Item10 = 10,
        Item11 = 11,
        Item12 = 12,
        Item13 = 13,
        Item14 = 14,
        Item15 = 15,
        Item16 = 16,
        Item17 = 17,
        Item18 = 18,
        Item19 = 19,
        Item20 = 20,
        Item21 = 21,
        Item22 = 22,
        Item23 = 23,
        Item24 = 24,
        Item25 = 25,
        Item26 = 26,
        Item27 = 27,
        Item28 = 28,
        Item29 = 29,
        Item30 = 30,
        Item31 = 31,
        Item32 = 32,
        Item33 = 33,
        Item34 = 34,
        Item35 = 35,
        Item36 = 36,
        Item37 = 37,
        Item38 = 38,
        Item39 = 39,
        Item40 = 40,
        Item41 = 41,
        Item42 = 42,
        Item43 = 43,
        Item44 = 44,
        Item45 = 45,
        Item46 = 46,
        Item47 = 47,
        Item48 = 48,
        Item49 = 49,
        Item50 = 50,
        Item51 = 51,
        Item52 = 52,
        Item53 = 53,
        Item54 = 54,
        Item55 = 55,
        Item56 = 56,
        Item57 = 57,
    }

    /// <summary>
    /// Ok is 0, so a code never assigned reads Ok, and a test code != RtfErrorCode.Ok catches every
    /// other member, 1 to 16; values 11 to 16 have only Item names.
    /// </summary>
    internal enum RtfErrorCode
    {
        Ok = 0,
        StackUnderflow = 1,
        UnmatchedBrace = 2,
        InvalidHex = 3,
        BadTable = 4,
        EndOfFile = 5,
        InvalidCharCode = 6,
        InvalidPicture = 7,
        MissingFont = 8,
        UnknownColorIndex = 9,
        UnknownFontIndex = 10,
        Item11 = 11,
        Item12 = 12,
        Item13 = 13,
        Item14 = 14,
        Item15 = 15,
        Item16 = 16,
    }
    /// <summary>
    /// Five values, 0 to 4; Item0 is the default.
    /// </summary>
    internal enum ColorIndex
    {
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
        Item3 = 3,
        Item4 = 4,
    }
}
namespace App.Documents.Formatting
{
    /// <summary>
    /// The row settings an RTF table row definition (\\trowd ...) gives: values in twips, units as
    /// the RTF width-unit codes.
    /// </summary>
    internal class LayoutInfo
    {
        /// <summary>
        /// A new instance starts with every number at 0 and both flags false, since no field has an
        /// initializer.
        /// </summary>
        internal int RowGap;
        internal int RowHeight;
        internal int RowWidth;
        /// <summary>
        /// Unit codes are held as bytes, 0 to 255; an unchecked cast from an int keeps only the low
        /// 8 bits, so 256 would be stored as 0 and 300 as 44.
        /// </summary>
        internal byte RowWidthUnit;
        internal int WidthBefore;
        internal byte WidthBeforeUnit;
        internal int WidthAfter;
        internal byte WidthAfterUnit;
        /// <summary>
        /// A short, so it holds -32768 to 32767 twips, while the other measurements are ints; an
        /// unchecked cast from a larger int wraps, e.g. 40000 is stored as -25536.
        /// </summary>
        internal short RowLeft;
        internal byte RowAlignment;
        internal bool IsHeader;
        internal bool AutoFit;
        internal int RowIndex;
        internal int PaddingTop;
        internal int PaddingLeft;
        internal int PaddingBottom;
        internal int PaddingRight;
        /// <summary>
        /// These two units are ints, unlike the byte unit fields above, so they take an int value
        /// with no cast.
        /// </summary>
        internal int PaddingTopUnit;
        internal int PaddingLeftUnit;
    }
}
namespace App.Styling
{
    /// <summary>
    /// A struct, so assignment and by-value passing copy all five fields, and changing a copy
    /// leaves the original unchanged; its default has Enabled false, Color equal to Color.Empty,
    /// Index 0, Size 0 and Name null.
    /// </summary>
    internal struct StyleInfo
    {
        public bool Enabled;
        public System.Drawing.Color Color;
        public int Index;
        public float Size;
        public string Name;
    }

    /// <summary>
    /// Fifteen token kinds, 0 to 14; eIdent is the default.
    /// </summary>
    internal enum CssTokenKind
    {
        eIdent = 0,
        eAtKeyword = 1,
        eString = 2,
        eHexcolor = 3,
        eNumeric = 4,
        ePercentage = 5,
        eDimension = 6,
        eFunction = 7,
        eBlockFunction = 8,
        eBlockEnd = 9,
        eSymbol = 10,
        eIncludes = 11,
        eDashMatch = 12,
        eTokenWhiteSpace = 13,
        eHTMLComment = 14,
    }
    /// <summary>
    /// Sheet and Declaration have only getters; the other fifteen properties can be set. Parent is
    /// itself an IStyleBase, so styles can link into a chain of any length.
    /// </summary>
    internal interface IStyleBase
    {
        string FontFamily { get; set; }

        float FontSize { get; set; }

        CssFontStyle FontStyle { get; set; }

        CssFontWeight FontWeight { get; set; }

        CssTextDecoration TextDecoration { get; set; }

        System.Drawing.Font Font { get; set; }

        System.Drawing.Color BackgroundColor { get; set; }

        System.Drawing.Color Color { get; set; }

        CssHorizontalAlign HorizontalAlign { get; set; }

        CssVerticalAlign VerticalAlign { get; set; }

        CssWhiteSpace WhiteSpace { get; set; }

        string CssText { get; set; }

        IStyleBase Parent { get; set; }

        StyleSheet Sheet { get; }

        string Name { get; set; }

        StyleDeclaration Declaration { get; }

        string FontName { get; set; }
    }

    /// <summary>
    /// Contiguous from -1 to 306, so 308 members; adding 1 to a value maps the range onto 0 to 307,
    /// and the default is Item0 rather than the lowest member ItemMinus1.
    /// </summary>
    internal enum GlyphCode
    {
        ItemMinus1 = -1,
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
        Item3 = 3,
        Item4 = 4,
        Item5 = 5,
        Item6 = 6,
        Item7 = 7,
        Item8 = 8,
        Item9 = 9,
        Item10 = 10,
        Item11 = 11,
        Item12 = 12,
        Item13 = 13,
        Item14 = 14,
        Item15 = 15,
        Item16 = 16,
        Item17 = 17,
        Item18 = 18,
        Item19 = 19,
        Item20 = 20,
        Item21 = 21,
        Item22 = 22,
        Item23 = 23,
        Item24 = 24,
        Item25 = 25,
        Item26 = 26,
        Item27 = 27,
        Item28 = 28,
        Item29 = 29,
        Item30 = 30,
        Item31 = 31,
        Item32 = 32,
        Item33 = 33,
        Item34 = 34,
        Item35 = 35,
        Item36 = 36,
        Item37 = 37,
        Item38 = 38,
        Item39 = 39,
        Item40 = 40,
        Item41 = 41,
        Item42 = 42,
        Item43 = 43,
        Item44 = 44,
        Item45 = 45,
        Item46 = 46,
        Item47 = 47,
        Item48 = 48,
        Item49 = 49,
        Item50 = 50,
        Item51 = 51,
        Item52 = 52,
        Item53 = 53,
        Item54 = 54,
        Item55 = 55,
        Item56 = 56,
        Item57 = 57,
        Item58 = 58,
        Item59 = 59,
        Item60 = 60,
        Item61 = 61,
        Item62 = 62,
        Item63 = 63,
        Item64 = 64,
        Item65 = 65,
        Item66 = 66,
        Item67 = 67,
        Item68 = 68,
        Item69 = 69,
        Item70 = 70,
        Item71 = 71,
        Item72 = 72,
        Item73 = 73,
        Item74 = 74,
        Item75 = 75,
        Item76 = 76,
        Item77 = 77,
        Item78 = 78,
        Item79 = 79,
        Item80 = 80,
        Item81 = 81,
        Item82 = 82,
        Item83 = 83,
        Item84 = 84,
        Item85 = 85,
        Item86 = 86,
        Item87 = 87,
        Item88 = 88,
        Item89 = 89,
        Item90 = 90,
        Item91 = 91,
        Item92 = 92,
        Item93 = 93,
        Item94 = 94,
        Item95 = 95,
        Item96 = 96,
        Item97 = 97,
        Item98 = 98,
        Item99 = 99,
        Item100 = 100,
        Item101 = 101,
        Item102 = 102,
        Item103 = 103,
        Item104 = 104,
        Item105 = 105,
        Item106 = 106,
        Item107 = 107,
        Item108 = 108,
        Item109 = 109,
        Item110 = 110,
        Item111 = 111,
        Item112 = 112,
        Item113 = 113,
        Item114 = 114,
        Item115 = 115,
        Item116 = 116,
        Item117 = 117,
        Item118 = 118,
        Item119 = 119,
        Item120 = 120,
        Item121 = 121,
        Item122 = 122,
        Item123 = 123,
        Item124 = 124,
        Item125 = 125,
        Item126 = 126,
        Item127 = 127,
        Item128 = 128,
        Item129 = 129,
        Item130 = 130,
        Item131 = 131,
        Item132 = 132,
        Item133 = 133,
        Item134 = 134,
        Item135 = 135,
        Item136 = 136,
        Item137 = 137,
        Item138 = 138,
        Item139 = 139,
        Item140 = 140,
        Item141 = 141,
        Item142 = 142,
        Item143 = 143,
        Item144 = 144,
        Item145 = 145,
        Item146 = 146,
        Item147 = 147,
        Item148 = 148,
        Item149 = 149,
        Item150 = 150,
        Item151 = 151,
        Item152 = 152,
        Item153 = 153,
        Item154 = 154,
        Item155 = 155,
        Item156 = 156,
        Item157 = 157,
        Item158 = 158,
        Item159 = 159,
        Item160 = 160,
        Item161 = 161,
        Item162 = 162,
        Item163 = 163,
        Item164 = 164,
        Item165 = 165,
        Item166 = 166,
        Item167 = 167,
        Item168 = 168,
        Item169 = 169,
        Item170 = 170,
        Item171 = 171,
        Item172 = 172,
        Item173 = 173,
        Item174 = 174,
        Item175 = 175,
        Item176 = 176,
        Item177 = 177,
        Item178 = 178,
        Item179 = 179,
        Item180 = 180,
        Item181 = 181,
        Item182 = 182,
        Item183 = 183,
        Item184 = 184,
        Item185 = 185,
        Item186 = 186,
        Item187 = 187,
        Item188 = 188,
        Item189 = 189,
        Item190 = 190,
        Item191 = 191,
        Item192 = 192,
        Item193 = 193,
        Item194 = 194,
        Item195 = 195,
        Item196 = 196,
        Item197 = 197,
        Item198 = 198,
        Item199 = 199,
        Item200 = 200,
        Item201 = 201,
        Item202 = 202,
        Item203 = 203,
        Item204 = 204,
        Item205 = 205,
        Item206 = 206,
        Item207 = 207,
        Item208 = 208,
        Item209 = 209,
        Item210 = 210,
        Item211 = 211,
        Item212 = 212,
        Item213 = 213,
        Item214 = 214,
        Item215 = 215,
        Item216 = 216,
        Item217 = 217,
        Item218 = 218,
        Item219 = 219,
        Item220 = 220,
        Item221 = 221,
        Item222 = 222,
        Item223 = 223,
        Item224 = 224,
        Item225 = 225,
        Item226 = 226,
        Item227 = 227,
        Item228 = 228,
        Item229 = 229,
        Item230 = 230,
        Item231 = 231,
        Item232 = 232,
        Item233 = 233,
        Item234 = 234,
        Item235 = 235,
        Item236 = 236,
        Item237 = 237,
        Item238 = 238,
        Item239 = 239,
        Item240 = 240,
        Item241 = 241,
        Item242 = 242,
        Item243 = 243,
        Item244 = 244,
        Item245 = 245,
        Item246 = 246,
        Item247 = 247,
        Item248 = 248,
        Item249 = 249,
        Item250 = 250,
        Item251 = 251,
        Item252 = 252,
        Item253 = 253,
        Item254 = 254,
        Item255 = 255,
        Item256 = 256,
        Item257 = 257,
        Item258 = 258,
        Item259 = 259,
        Item260 = 260,
        Item261 = 261,
        Item262 = 262,
        Item263 = 263,
        Item264 = 264,
        Item265 = 265,
        Item266 = 266,
        Item267 = 267,
        Item268 = 268,
        Item269 = 269,
        Item270 = 270,
        Item271 = 271,
        Item272 = 272,
        Item273 = 273,
        Item274 = 274,
        Item275 = 275,
        Item276 = 276,
        Item277 = 277,
        Item278 = 278,
        Item279 = 279,
        Item280 = 280,
        Item281 = 281,
        Item282 = 282,
        Item283 = 283,
        Item284 = 284,
        Item285 = 285,
        Item286 = 286,
        Item287 = 287,
        Item288 = 288,
        Item289 = 289,
        Item290 = 290,
        Item291 = 291,
        Item292 = 292,
        Item293 = 293,
        Item294 = 294,
        Item295 = 295,
        Item296 = 296,
        Item297 = 297,
        Item298 = 298,
        Item299 = 299,
        Item300 = 300,
        Item301 = 301,
        Item302 = 302,
        Item303 = 303,
        Item304 = 304,
        Item305 = 305,
        Item306 = 306,
    }
}
namespace App.Styling
{
    /// <summary>
    /// Only three distinct styles plus Inherit. NotSet is another name for Inherit (3), so an unset
    /// style and an inherited one are one value, while the default is Normal (0).
    /// </summary>
    internal enum CssFontStyle
    {
        Normal = 0,
        Italic = 1,
        Oblique = 2,
        Inherit = 3,
        NotSet = Inherit,
    }
}
namespace App.Styling
{
    /// <summary>
    /// A struct, so copies are independent; its default has Name and Path null and Length 0, so
    /// code reading a default entry sees null strings.
    /// </summary>
    internal struct NameEntry
    {
        public string Name;
        public string Path;
        public int Length;
    }
    /// <summary>
    /// CSS property ids from -1 (UNKNOWN) to Count; an id below the length of
    /// StyleHelper.cssPropertyNames is the index of its name there.
    /// </summary>
    internal enum CssPropertyId
    {
        /// <summary>
        /// UNKNOWN and Invalid are both -1, below every real id, so a test id &lt; 0 matches them
        /// and no property, and that value cannot serve as an array index.
        /// </summary>
        UNKNOWN = -1,
        Invalid = UNKNOWN,
        Azimuth = 0,
        BackgroundAttachment = 1,
        BackgroundPosition = 2,
        BackgroundRepeat = 3,
        BackgroundXPosition = 4,
        BackgroundYPosition = 5,
        Binding = 6,
        BorderCollapse = 7,
        MarginLeft = 8,
        MarginRight = 9,
        MarginTop = 10,
        MarginBottom = 11,
        BorderRadius = 12,
        BorderRadiusBottomLeft = 13,
        BorderRadiusBottomRight = 14,
        BorderRadiusTopLeft = 15,
        BorderRadiusTopRight = 16,
        BorderSpacing = 17,
        BorderXSpacing = 18,
        BorderYSpacing = 19,
        BoxSizing = 20,
        FontSize = 21,
        FontFamily = 22,
        FontWeight = 23,
        FontStyle = 24,
        FontVariant = 25,
        Display = 26,
        Float = 27,
        Padding = 28,
        PaddingTop = 29,
        PaddingRight = 30,
        PaddingBottom = 31,
        PaddingLeft = 32,
        Margin = 33,
        CaptionSide = 34,
        TextAlign = 35,
        Color = 36,
        BackgroundColor = 37,
        BackgroundImage = 38,
        Background = 39,
        Border = 40,
        BorderTop = 41,
        BorderRight = 42,
        BorderLeft = 43,
        BorderBottom = 44,
        BorderStyle = 45,
        BorderTopStyle = 46,
        BorderRightStyle = 47,
        BorderBottomStyle = 48,
        BorderLeftStyle = 49,
        BorderColor = 50,
        BorderTopColor = 51,
        BorderRightColor = 52,
        BorderBottomColor = 53,
        BorderLeftColor = 54,
        BorderWidth = 55,
        BorderTopWidth = 56,
        BorderRightWidth = 57,
        BorderBottomWidth = 58,
        BorderLeftWidth = 59,
        Clear = 60,
        Clip = 61,
        ClipBottom = 62,
        Height = 63,
        Width = 64,
        ClipLeft = 65,
        ClipRight = 66,
        VerticalAlign = 67,
        Right = 68,
        Bottom = 69,
        ZIndex = 70,
        ClipTop = 71,
        Content = 72,
        CounterIncrement = 73,
        CounterReset = 74,
        Cue = 75,
        CueAfter = 76,
        CueBefore = 77,
        Cursor = 78,
        Direction = 79,
        Elevation = 80,
        EmptyCells = 81,
        Extension1 = 82,
        Extension2 = 83,
        Extension3 = 84,
        Extension4 = 85,
        Extension5 = 86,
        Extension6 = 87,
        Extension7 = 88,
        Font = 89,
        FontSizeAdjust = 90,
        FontStretch = 91,
        Icon = 92,
        Language = 93,
        Left = 94,
        LetterSpacing = 95,
        LineHeight = 96,
        ListStyle = 97,
        ListStyleImage = 98,
        ListStylePosition = 99,
        ListStyleType = 100,
        MarkerOffset = 101,
        Marks = 102,
        MaxHeight = 103,
        MaxWidth = 104,
        MinHeight = 105,
        MinWidth = 106,
        Opacity = 107,
        Orphans = 108,
        Outline = 109,
        OutlineColor = 110,
        OutlineOffset = 111,
        OutlineRadius = 112,
        OutlineRadiusBottomLeft = 113,
        OutlineRadiusBottomRight = 114,
        OutlineRadiusTopLeft = 115,
        OutlineRadiusTopRight = 116,
        OutlineStyle = 117,
        OutlineWidth = 118,
        Overflow = 119,
        Page = 120,
        PageBreakAfter = 121,
        PageBreakBefore = 122,
        PageBreakInside = 123,
        Pause = 124,
        PauseAfter = 125,
        PauseBefore = 126,
        Pitch = 127,
        PitchRange = 128,
        PlayDuring = 129,
        PlayDuringMode = 130,
        Position = 131,
        Quotes = 132,
        QuotesClose = 133,
        QuotesOpen = 134,
        Resize = 135,
        Richness = 136,
        Size = 137,
        SizeHeight = 138,
        SizeWidth = 139,
        Speak = 140,
        SpeakHeader = 141,
        SpeakNumeral = 142,
        SpeakPunctuation = 143,
        SpeechRate = 144,
        Stress = 145,
        TableLayout = 146,
        TextDecoration = 147,
        TextIndent = 148,
        TextShadow = 149,
        TextShadowColor = 150,
        TextShadowRadius = 151,
        TextShadowX = 152,
        TextShadowY = 153,
        TextTransform = 154,
        Top = 155,
        UnicodeBidi = 156,
        UserFocus = 157,
        UserInput = 158,
        UserModify = 159,
        UserSelect = 160,
        Visibility = 161,
        VoiceFamily = 162,
        Volume = 163,
        WhiteSpace = 164,
        Widows = 165,
        WordSpacing = 166,
        /// <summary>
        /// Count (167) equals the number of ids 0 to 166, so a loop from 0 while id &lt; Count
        /// visits each property once; a property added before Count must raise Count by one to keep
        /// that true.
        /// </summary>
        Count = 167,
        /// <summary>
        /// The underscore names alias BackgroundColor, FontFamily, FontSize, FontStyle, FontWeight
        /// and TextDecoration; they add no ids, leave Count unchanged, and a switch may name only
        /// one of each pair.
        /// </summary>
        Background_Color = BackgroundColor,
        Font_Family = FontFamily,
        Font_Size = FontSize,
        Font_Style = FontStyle,
        Font_Weight = FontWeight,
        Text_Decoration = TextDecoration,
    }
}

namespace App.Styling
{
    /// <summary>
    /// Only four values exist, 0 to 3; every other name is an alias. Left, Wrap and HyphenWrap all
    /// equal Normal, Center equals Pre, Right and NoWrap equal Nowrap, and None equals Inherit, so
    /// once stored these cannot be told apart, and Enum.ToString may print any of them.
    /// </summary>
    internal enum CssWhiteSpace
    {
        Normal = 0,
        Pre = 1,
        Nowrap = 2,
        Inherit = 3,
        Left = Normal,
        Center = Pre,
        Right = Nowrap,
        None = Inherit,
        NoWrap = Nowrap,
        Wrap = Normal,
        HyphenWrap = Normal,
    }
}
namespace App.Styling
{
    /// <summary>
    /// Values are sparse: 5 to 9, 15 to 49 and other gaps hold no member, so casting an arbitrary
    /// int can give an unnamed unit; Undefined (0) is the default.
    /// </summary>
    internal enum CssUnit
    {
        Undefined = 0,
        Auto = 1,
        Inherit = 2,
        None = 3,
        Normal = 4,
        String = 10,
        Url = 11,
        Attr = 12,
        Counter = 13,
        Counters = 14,
        Number = 50,
        Ident = 51,
        ColorString = 80,
        UnknownParcel = 81,
        Item82 = 82,
        Item83 = 83,
        Percent = 90,
        Float = 91,
        /// <summary>
        /// From Inch on, values cluster by hundreds and thousands: 100-102, 207-213, 300-301,
        /// 400-401, 800-804, 900, 1000-1002, 2000-2001 and 3000-3001. Only the listed numbers have
        /// names, so 209 or 805 cast to CssUnit stays unnamed.
        /// </summary>
        Inch = 100,
        Foot = 101,
        Mile = 102,
        Millimeter = 207,
        Centimeter = 208,
        Meter = 210,
        Kilometer = 213,
        Point = 300,
        Pica = 301,
        Didot = 400,
        Cicero = 401,
        Em = 800,
        En = 801,
        Ex = 802,
        Cap = 803,
        Ch = 804,
        Pixel = 900,
        Degree = 1000,
        Grad = 1001,
        Radian = 1002,
        Hertz = 2000,
        Kilohertz = 2001,
        Second = 3000,
        Millisecond = 3001,
        /// <summary>
        /// Shares 0 with Undefined, so a default-initialized unit also compares equal to
        /// ExplicitValueInherit.
        /// </summary>
        ExplicitValueInherit = Undefined,
        Points = Point,
        Keyword = Ident,
        /// <summary>
        /// Integer equals Number (50), Keyword equals Ident (51) and Points equals Point (300), so
        /// each pair is one value and cannot be told apart once stored.
        /// </summary>
        Integer = Number,
    }
}
namespace App.Styling
{
    /// <summary>
    /// No member is 0, so default(CssHorizontalAlign) and any unassigned field hold a value with no
    /// name; NotSet and Default both equal Inherit (5), and baseline equals Left (1).
    /// </summary>
    internal enum CssHorizontalAlign
    {
        Left = 1,
        Right = 2,
        Center = 3,
        Justify = 4,
        Inherit = 5,
        baseline = Left,
        NotSet = Inherit,
        Default = Inherit,
    }
}
namespace App.Styling
{
    /// <summary>
    /// Inherit is 0, so it is the default and is also named NotSet; the other values sit at 10 to
    /// 17, with normal an alias of Baseline (10).
    /// </summary>
    internal enum CssVerticalAlign
    {
        Baseline = 10,
        Sub = 11,
        Super = 12,
        Top = 13,
        TextTop = 14,
        Middle = 15,
        Bottom = 16,
        TextBottom = 17,
        Inherit = 0,
        normal = Baseline,
        NotSet = Inherit,
    }
}
namespace App.Styling
{
    /// <summary>
    /// Underline, Overline, LineThrough and Blink are single bits, 1, 2, 4 and 8, with None 0 and
    /// Inherit 16. Each ItemN member names a sum of those bits, e.g. Item5 = Underline |
    /// LineThrough (1 + 4) and Item15 = 1 + 2 + 4 + 8.
    /// </summary>
    internal enum CssTextDecoration
    {
        None = 0,
        Underline = 1,
        Overline = 2,
        LineThrough = 4,
        Blink = 8,
        Inherit = 16,
        /// <summary>
        /// Item14Alt and Item10Alt repeat 14 and 10. Of the sums 0 to 15, only 6 (Overline |
        /// LineThrough) lacks a name, as does any value with Inherit's bit; with no Flags
        /// attribute, Enum.ToString prints such a value as a bare number.
        /// </summary>
        Item10 = 10,
        Item12 = 12,
        Item9 = 9,
        Item14 = 14,
        Item11 = 11,
        Item15 = 15,
        Item13 = 13,
        Item14Alt = 14,
        Item10Alt = 10,
        Item5 = 5,
        Item7 = 7,
        Item3 = 3,
        /// <summary>
        /// Line_Through is LineThrough (4) under a second name, and NotSet is Inherit (16), so an
        /// unset decoration equals an inherited one.
        /// </summary>
        Line_Through = LineThrough,
        NotSet = Inherit,
    }
}
namespace App.Styling
{
    /// <summary>
    /// Keyword weights are 0 to 4 and numeric weights 100 to 900, so Normal (0) is not W400 and
    /// Bold (1) is not W700 when compared; the lowercase names and NotSet are aliases that add no
    /// values.
    /// </summary>
    internal enum CssFontWeight
    {
        Normal = 0,
        Bold = 1,
        Bolder = 2,
        Lighter = 3,
        Inherit = 4,
        W100 = 100,
        W200 = 200,
        W300 = 300,
        W400 = 400,
        W500 = 500,
        W600 = 600,
        W700 = 700,
        W800 = 800,
        W900 = 900,
        bolder = Bolder,
        lighter = Lighter,
        normal = Normal,
        NotSet = Inherit,
    }
}
namespace NotifyModel
{
    /// <summary>
    /// No member is 0, so default(Stretch2) holds a value that none of Item1 to Item3 matches.
    /// </summary>
    internal enum Stretch2
    {
        Item1 = 1,
        Item2 = 2,
        Item3 = 3,
    }
}
namespace NotifyModel
{
    /// <summary>
    /// Listed out of numeric order, which the explicit values make harmless; 0, 2, 11, 12 and 14 to
    /// 16 have no member, and the default 0 is one of those.
    /// </summary>
    internal enum Kind
    {
        Item6 = 6,
        Item7 = 7,
        Item8 = 8,
        Item1 = 1,
        Item4 = 4,
        Item5 = 5,
        Item9 = 9,
        Item10 = 10,
        Item13 = 13,
        Item17 = 17,
        Item18 = 18,
        Item3 = 3,
        Item19 = 19,
        Item20 = 20,
    }
}
namespace Misc
{
    /// <summary>
    /// One member, Item1 = 1; a default Flag is 0, which has no name.
    /// </summary>
    internal enum Flag
    {
        Item1 = 1,
    }
}
