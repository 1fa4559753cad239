namespace App.Rtf
{
    /// <summary>
    /// This class contains of all supported RTF keywords.
    /// Each entry holds the symbol it sets, the kind of the keyword,
    /// an optional constant value and whether the keyword parses a parameter.
    /// </summary>
    internal class RtfKeywords
    {
        #region Definition

        /// <summary>
        /// A value type, so each lookup hands the caller a copy of the table row, and changing the
        /// copy never alters the shared table.
        /// </summary>
        internal struct KeywordEntry
        {
            /// <summary>
            /// Use this for a keyword that has a default value and may also carry a number. For
            /// example, "b" is stored with 1 and true, so a plain \b gives 1 and \b0 can turn bold
            /// off when the caller honours ParsesParameter.
            /// </summary>
            public KeywordEntry(SymbolCode id, string keyword, ImageKind type, int defaultValue, bool bParseParam)
            {
                Id = id;
                Keyword = keyword;
                Kind = type;
                HasValue = true;
                ParsesParameter = bParseParam;
                DefaultValue = defaultValue;
            }


            /// <summary>
            /// No default value: HasValue is false and DefaultValue stays 0. Whether a number is
            /// read depends only on bParseParam, as for "pgnx" and "sb".
            /// </summary>
            public KeywordEntry(SymbolCode id, string keyword, ImageKind type, bool bParseParam)
            {
                Id = id;
                Keyword = keyword;
                Kind = type;
                HasValue = false;
                ParsesParameter = bParseParam;
                DefaultValue = 0;
            }

            /// <summary>
            /// A constant-value keyword. HasValue is true and ParsesParameter is always false, so
            /// the value comes from the table and never from the input. Several keywords share one
            /// SymbolCode and differ only by this value, as "ql" (0), "qc" (1) and "qr" (2) all do
            /// for rtfAlignment.
            /// </summary>
            public KeywordEntry(SymbolCode id, string keyword, ImageKind type, int constValue)
            {
                Id = id;
                Keyword = keyword;
                Kind = type;
                HasValue = true;
                DefaultValue = constValue;
                ParsesParameter = false;
            }

            /// <summary>
            /// A bare keyword with no value and no parameter parsing. Both flags end up false and
            /// DefaultValue ends up 0.
            /// </summary>
            public KeywordEntry(SymbolCode id, string keyword, ImageKind type)
            {
                Id = id;
                Keyword = keyword;
                Kind = type;
                HasValue = false;
                DefaultValue = 0;
                ParsesParameter = false;
            }

            /// <summary>
            /// Fields are public and mutable. The table stays unchanged only because callers
            /// receive copies of this struct.
            /// </summary>
            public SymbolCode Id;
            public string Keyword;
            public ImageKind Kind;
            /// <summary>
            /// When false, DefaultValue is 0 and carries no meaning, so check HasValue first. It is
            /// true for every entry built with an int value, including entries whose value is 0,
            /// such as "ulnone".
            /// </summary>
            public bool HasValue;
            /// <summary>
            /// True only for the entries built with an explicit true flag. Every other entry
            /// expects no number from the table's point of view.
            /// </summary>
            public bool ParsesParameter;
            public int DefaultValue;
        }
        #endregion

        /// <summary>
        /// Order does not matter for lookup, because entries are found through the hash index.
        /// Every Keyword string must be unique, because building the index adds each one with
        /// Hashtable.Add, which throws on a duplicate key. Matching is case-sensitive, so
        /// "clwWidth" and "tdfrmtxtLeft" must be written exactly as they appear in the input.
        /// Document defaults follow the RTF unit of twips: paperw 12240 / 1440 = 8.5 inches, paperh
        /// 15480 / 1440 = 10.75 inches, margl 1800 / 1440 = 1.25 inches, and margt 1440 = 1 inch.
        /// The unicodeChar values are code points: 8226 is U+2022 for "bullet", 8216 and 8217 are
        /// the single quotes, and 8220 and 8221 are the double quotes. The destChar entries "{",
        /// "}" and "\\" store their own character code as the value, and "tab" stores 9. The entry
        /// "~" stores 32, so it yields an ordinary space.
        /// </summary>
        private static RtfKeywords.KeywordEntry[] keywords = new RtfKeywords.KeywordEntry[] {
            //                                   Types:    0    text character
            //                                             1    special character
            //                                             2    destination
            //                                             3    property
            //                                             4    special control
            //                                             5    document header data
            new KeywordEntry(SymbolCode.rtfUnderline, "ulnone", ImageKind.propChar, 0),
            new KeywordEntry(SymbolCode.rtfUnderline, "ulwave", ImageKind.propChar, 11),                      // wavy underline
            new KeywordEntry(SymbolCode.rtfUnderline, "uldash", ImageKind.propChar, 7),
            new KeywordEntry(SymbolCode.rtfUnderline, "uldashd", ImageKind.propChar, 9),
            new KeywordEntry(SymbolCode.rtfUnderline, "uldashdd", ImageKind.propChar, 10),
            new KeywordEntry(SymbolCode.rtfUnderline, "ulhair", ImageKind.propChar, 5),
            new KeywordEntry(SymbolCode.rtfUnderline, "ulth", ImageKind.propChar, 6),                    // thick underline
            new KeywordEntry(SymbolCode.rtfUnderline, "uldb", ImageKind.propChar, 3),
            new KeywordEntry(SymbolCode.rtfUnderline, "ulw", ImageKind.propChar, 2),
            new KeywordEntry(SymbolCode.rtfUnderline, "uld", ImageKind.propChar, 4),
            new KeywordEntry(SymbolCode.rtfUnderline, "ul", ImageKind.propChar, 1),
            new KeywordEntry(SymbolCode.rtfUnicodeSkip, "uc", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfUnicode, "u", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfDefaultLanguageFE, "deflangfe", ImageKind.propChar),

            // Paragraphs
            new KeywordEntry(SymbolCode.rtfLeftIndent, "li", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfRightIndent, "ri", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfFirstIndent, "fi", ImageKind.propChar),

            // Character
            new KeywordEntry(SymbolCode.rtfFontSize, "fs", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfFont, "f", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfItalic, "i", ImageKind.propChar, 1, true),
            new KeywordEntry(SymbolCode.rtfBold, "b", ImageKind.propChar, 1, true),
            new KeywordEntry(SymbolCode.rtfHidden, "v", ImageKind.propChar), // hidden
            new KeywordEntry(SymbolCode.rtfDeleted, "deleted", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfProtect, "protect", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfStrike, "strike", ImageKind.propChar, 1, true),    // strikethrough
            new KeywordEntry(SymbolCode.rtfPlain, "plain", ImageKind.propChar), // all direct formatting

            new KeywordEntry(SymbolCode.rtfCaps, "caps", ImageKind.propChar, 2, true),
            new KeywordEntry(SymbolCode.rtfNoCharWrap, "nocwrap", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfNoWordWrap, "nowwrap", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfNoOverflow, "nooverflow", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfDirection, "rtlpar", ImageKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfDirection, "ltrpar", ImageKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfSubscript, "sub", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfSuperscript, "super", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfNoSuperSub, "nosupersub", ImageKind.propChar), // delete all super/subscript commands
            new KeywordEntry(SymbolCode.rtfDown, "dn", ImageKind.propChar), // subscript
            new KeywordEntry(SymbolCode.rtfUp, "up", ImageKind.propChar), // superscript

            new KeywordEntry(SymbolCode.rtfForeColor, "cf", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfBackColor, "cb", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfBackColor, "highlight", ImageKind.propChar),

            new KeywordEntry(SymbolCode.rtfColumns, "cols", ImageKind.propChar, 1), // default to 1 column

            new KeywordEntry(SymbolCode.rtfRowDefault, "trowd", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowEnd, "row", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellEnd, "cell", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfInTable, "intbl", ImageKind.propChar),

            new KeywordEntry(SymbolCode.rtfRowAlignment, "trql", ImageKind.propChar, 0),
            new KeywordEntry(SymbolCode.rtfRowAlignment, "trqr", ImageKind.propChar, 1),
            new KeywordEntry(SymbolCode.rtfRowAlignment, "trqc", ImageKind.propChar, 2),

            new KeywordEntry(SymbolCode.rtfRowBorder, "trbrdrt", ImageKind.propChar, 0),
            new KeywordEntry(SymbolCode.rtfRowBorder, "trbrdrb", ImageKind.propChar, 1),
            new KeywordEntry(SymbolCode.rtfRowBorder, "trbrdrl", ImageKind.propChar, 2),
            new KeywordEntry(SymbolCode.rtfRowBorder, "trbrdrr", ImageKind.propChar, 3),
            new KeywordEntry(SymbolCode.rtfRowBorder, "trbrdrh", ImageKind.propChar, 4),
            new KeywordEntry(SymbolCode.rtfRowBorder, "trbrdrv", ImageKind.propChar, 5),
            new KeywordEntry(SymbolCode.rtfRowGap, "trgaph", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowLeft, "trleft", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowHeight, "trrh", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowKeep, "trkeep", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellRight, "cellx", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellWidth, "clwWidth", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellWidthUnit, "clftsWidth", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellMergeFirst, "clmgf", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellMerge, "clmrg", ImageKind.propChar),

            new KeywordEntry(SymbolCode.rtfTablePosY, "tposy", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfTablePosX, "tposx", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfTableWrapLeft, "tdfrmtxtLeft", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfTableWrapRight, "tdfrmtxtRight", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfTableWrapTop, "tdfrmtxtTop", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfTableWrapBottom, "tdfrmtxtBottom", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfTableWidthValue, "tableWidthValue", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfTableWidthUnit, "tableWidthUnit", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowWidth, "trwWidth", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowWidthUnit, "trftsWidth", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowWidthBefore, "trwWidthB", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowWidthBeforeUnit, "trftsWidthB", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowWidthAfter, "trwWidthA", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowWidthAfterUnit, "trftsWidthA", ImageKind.propChar),

            new KeywordEntry(SymbolCode.rtfCellVerticalMergeFirst, "clvmgf", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellVerticalMerge, "clvmrg", ImageKind.propChar),

            new KeywordEntry(SymbolCode.rtfCellBorder, "clbrdrt", ImageKind.propChar, 0),
            new KeywordEntry(SymbolCode.rtfCellBorder, "clbrdrl", ImageKind.propChar, 2),
            new KeywordEntry(SymbolCode.rtfCellBorder, "clbrdrb", ImageKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfCellBorder, "clbrdrr", ImageKind.propChar,3),

            new KeywordEntry(SymbolCode.rtfRowAutoFit, "trautofit", ImageKind.propChar),

            new KeywordEntry(SymbolCode.rtfRowSpacing, "trspdt", ImageKind.propChar, 0),
            new KeywordEntry(SymbolCode.rtfRowSpacing, "trspdb", ImageKind.propChar, 1),
            new KeywordEntry(SymbolCode.rtfRowSpacing, "trspdl", ImageKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfRowSpacing, "trspdr", ImageKind.propChar,3),

            new KeywordEntry(SymbolCode.rtfRowSpacingUnit, "trspdft", ImageKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfRowSpacingUnit, "trspdfb", ImageKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfRowSpacingUnit, "trspdfl", ImageKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfRowSpacingUnit, "trspdfr", ImageKind.propChar,3),

            new KeywordEntry(SymbolCode.rtfCellFitText, "clFitText", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellNoWrap, "clNoWrap", ImageKind.propChar),

            new KeywordEntry(SymbolCode.rtfCellPadding, "clpadt", ImageKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfCellPadding, "clpadb", ImageKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfCellPadding, "clpadl", ImageKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfCellPadding, "clpadr", ImageKind.propChar,3),

            new KeywordEntry(SymbolCode.rtfCellPaddingUnit, "clpadft", ImageKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfCellPaddingUnit, "clpadfl", ImageKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfCellPaddingUnit, "clpadfb", ImageKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfCellPaddingUnit, "clpadfr", ImageKind.propChar,3),

            new KeywordEntry(SymbolCode.rtfRowPadding, "trpaddt", ImageKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfRowPadding, "trpaddb", ImageKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfRowPadding, "trpaddl", ImageKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfRowPadding, "trpaddr", ImageKind.propChar,3),

            new KeywordEntry(SymbolCode.rtfRowPaddingUnit, "trpaddft", ImageKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfRowPaddingUnit, "trpaddfl", ImageKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfRowPaddingUnit, "trpaddfb", ImageKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfRowPaddingUnit, "trpaddfr", ImageKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfNestCell, "nestcell", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfNestRow, "nestrow", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfNestTableProps, "nesttableprops", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfNoNestTables, "nonesttables", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfTableLevel, "itap", ImageKind.propChar),

            new KeywordEntry(SymbolCode.rtfCellPattern, "clbghoriz",ImageKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgvert",ImageKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgfdiag",ImageKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgbdiag",ImageKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgcross",ImageKind.propChar,4),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgdcross",ImageKind.propChar,5),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgdkhor",ImageKind.propChar,6),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgdkvert",ImageKind.propChar,7),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgdkfdiag",ImageKind.propChar,8),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgdkbdiag",ImageKind.propChar,9),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgdkcross",ImageKind.propChar,10),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgdkdcross",ImageKind.propChar,11),
            new KeywordEntry(SymbolCode.rtfCellPatternForeColor, "clcfpat",ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellPatternBackColor, "clcbpat",ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellShading, "clshdng",ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellPatternBackColorRaw, "clcbpatraw",ImageKind.propChar),

            new KeywordEntry(SymbolCode.rtfCellVerticalAlignment, "clvertalt",ImageKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfCellVerticalAlignment, "clvertalc",ImageKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfCellVerticalAlignment, "clvertalb",ImageKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfCellVerticalAlignment, "cltxlrtb",ImageKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfCellVerticalAlignment, "cltxtbrl",ImageKind.propChar,4),
            new KeywordEntry(SymbolCode.rtfCellVerticalAlignment, "cltxbtlr",ImageKind.propChar,5),
            new KeywordEntry(SymbolCode.rtfCellVerticalAlignment, "cltxlrtbv",ImageKind.propChar,6),
            new KeywordEntry(SymbolCode.rtfCellVerticalAlignment, "cltxtbrlv",ImageKind.propChar,7),

            new KeywordEntry(SymbolCode.rtfBorderType, "brdrs",ImageKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrth",ImageKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrsh",ImageKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrdb",ImageKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrdot",ImageKind.propChar,4),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrdash",ImageKind.propChar,5),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrhair",ImageKind.propChar,6),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrdashsm",ImageKind.propChar,7),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrdashd",ImageKind.propChar,8),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrdashdd",ImageKind.propChar,9),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrtriple",ImageKind.propChar,10),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrtnthsg",ImageKind.propChar,11),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrthtnsg",ImageKind.propChar,12),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrtnthtnsg",ImageKind.propChar,13),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrtnthmg",ImageKind.propChar,14),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrthtnmg",ImageKind.propChar,15),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrtnthtnmg",ImageKind.propChar,16),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrtnthlg",ImageKind.propChar,17),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrthtnlg",ImageKind.propChar,18),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrtnthtnlg",ImageKind.propChar,19),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrwavy",ImageKind.propChar,20),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrwavydb",ImageKind.propChar,21),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrdashdotstr",ImageKind.propChar,22),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdremboss",ImageKind.propChar,23),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrengrave",ImageKind.propChar,24),

            new KeywordEntry(SymbolCode.rtfBorderWidth, "brdrw",ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfBorderColor, "brdrcf",ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfBorderSpace, "brsp",ImageKind.propChar),

            // section attribute keywords
            new KeywordEntry(SymbolCode.rtfSectionBreak, "sbknone", ImageKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfSectionBreak, "sbkcol", ImageKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfSectionBreak, "sbkeven", ImageKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfSectionBreak, "sbkodd", ImageKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfSectionBreak, "sbkpage", ImageKind.propChar,4),
            new KeywordEntry(SymbolCode.rtfPageNumberX, "pgnx", ImageKind.propChar,true),
            new KeywordEntry(SymbolCode.rtfPageNumberY, "pgny", ImageKind.propChar,true),
            new KeywordEntry(SymbolCode.rtfFacingPages, "facingp", ImageKind.propChar,1,true),
            new KeywordEntry(SymbolCode.rtfLandscape, "landscape", ImageKind.propChar,1,true),
            new KeywordEntry(SymbolCode.rtfPageNumberStart, "pgnstart", ImageKind.propChar,1,true),
            new KeywordEntry(SymbolCode.rtfPageNumberFormat, "pgndec", ImageKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfPageNumberFormat, "pgnucrm", ImageKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfPageNumberFormat, "pgnlcrm", ImageKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfPageNumberFormat, "pgnucltr", ImageKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfPageNumberFormat, "pgnlcltr", ImageKind.propChar,4),

            // paragraph attribute keywords
            new KeywordEntry(SymbolCode.rtfAlignment, "qc", ImageKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfAlignment, "ql", ImageKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfAlignment, "qr", ImageKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfAlignment, "qj", ImageKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfAlignment, "qd", ImageKind.propChar,6),

            // Doc attributes keywords
            new KeywordEntry(SymbolCode.rtfPaperWidth, "paperw", ImageKind.propChar,12240,true),
            new KeywordEntry(SymbolCode.rtfPaperHeight, "paperh", ImageKind.propChar,15480,true),
            new KeywordEntry(SymbolCode.rtfMarginLeft, "margl", ImageKind.propChar,1800,true),
            new KeywordEntry(SymbolCode.rtfMarginRight, "margr", ImageKind.propChar,1800,true),
            new KeywordEntry(SymbolCode.rtfMarginTop, "margt", ImageKind.propChar,1440,true),
            new KeywordEntry(SymbolCode.rtfMarginBottom, "margb", ImageKind.propChar,1440,true),

            new KeywordEntry(SymbolCode.rtfParagraphDefault, "pard", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfSpaceBefore, "sb", ImageKind.propChar,true),
            new KeywordEntry(SymbolCode.rtfSpaceAfter, "sa", ImageKind.propChar,true),
            new KeywordEntry(SymbolCode.rtfLineSpacing, "sl", ImageKind.propChar,true),
            new KeywordEntry(SymbolCode.rtfLineSpacingMultiple, "slmult", ImageKind.propChar,true),

            // special character keywords
            new KeywordEntry(SymbolCode.rtfText, "~", ImageKind.destChar,32),
            new KeywordEntry(SymbolCode.rtfText, "bullet", ImageKind.unicodeChar,8226),
            new KeywordEntry(SymbolCode.rtfText, "lquote", ImageKind.unicodeChar,8216),
            new KeywordEntry(SymbolCode.rtfText, "rquote", ImageKind.unicodeChar,8217),
            new KeywordEntry(SymbolCode.rtfText, "endash", ImageKind.unicodeChar,8211),
            new KeywordEntry(SymbolCode.rtfText, "emdash", ImageKind.unicodeChar,8212),
            new KeywordEntry(SymbolCode.rtfText, "ldblquote", ImageKind.unicodeChar,8220),
            new KeywordEntry(SymbolCode.rtfText, "rdblquote", ImageKind.unicodeChar,8221),

            new KeywordEntry(SymbolCode.rtfSkipDestination, "author", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "buptim", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "comment", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "creatim", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "doccomm", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfColorTable, "colortbl", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfFontTable, "fonttbl", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfPicture, "pict", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "footer", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "footerf", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "footerl", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "footerr", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "footnote", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "ftncn", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "ftnsep", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "ftnsepc", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "header", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "headerf", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "headerl", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "headerr", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "info", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "keywords", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "operator", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "printim", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "private1", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "revtim", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "rxe", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfStyleSheet, "stylesheet", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "subject", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "tc", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "title", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "txe", ImageKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "xe", ImageKind.destInfo),

            //character mark keywords
            new KeywordEntry(SymbolCode.rtfText, "{", ImageKind.destChar,'{'),
            new KeywordEntry(SymbolCode.rtfText, "}", ImageKind.destChar,'}'),
            new KeywordEntry(SymbolCode.rtfText, "\\", ImageKind.destChar,'\\'),

            // document header data keywords
            new KeywordEntry(SymbolCode.rtfVersion, "rtf", ImageKind.docDefTypeDef),
            new KeywordEntry(SymbolCode.rtfAnsi, "ansi", ImageKind.docDefTypeDef),
            new KeywordEntry(SymbolCode.rtfMac, "mac", ImageKind.docDefTypeDef),
            new KeywordEntry(SymbolCode.rtfPc, "pc", ImageKind.docDefTypeDef),
            new KeywordEntry(SymbolCode.rtfPca, "pca", ImageKind.docDefTypeDef),
            new KeywordEntry(SymbolCode.rtfAnsiCodePage, "ansicpg", ImageKind.docDefTypeDef),
            new KeywordEntry(SymbolCode.rtfDefaultFont, "deff", ImageKind.docDefTypeDef),
            new KeywordEntry(SymbolCode.rtfDefaultLanguage, "deflang", ImageKind.docDefTypeDef),
            new KeywordEntry(SymbolCode.rtfLanguage, "lang", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfDefaultTab, "deftab", ImageKind.docDefTypeDef),

            // tabs
            new KeywordEntry(SymbolCode.rtfTabPosition, "tx", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfTabBar, "tb", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfTabAlignment, "tqr", ImageKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfTabAlignment, "tqc", ImageKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfTabAlignment, "tqdec", ImageKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfTabLeader, "tldot", ImageKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfTabLeader, "tlhyph", ImageKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfTabLeader, "tlul", ImageKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfTabLeader, "tlth", ImageKind.propChar,4),
            new KeywordEntry(SymbolCode.rtfTabLeader, "tleq", ImageKind.propChar,5),
            new KeywordEntry(SymbolCode.rtfWidowControl, "widowctrl", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfWidowControlParagraph, "nowidctlpar", ImageKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfWidowControlParagraph, "widctlpar", ImageKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfAutoSpaceAlpha, "aspalpha", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfAutoSpaceNumber, "aspnum", ImageKind.propChar),
            new KeywordEntry(SymbolCode.rtfFontAlignment, "faauto", ImageKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfFontAlignment, "fahang", ImageKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfFontAlignment, "facenter", ImageKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfFontAlignment, "faroman", ImageKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfFontAlignment, "favar", ImageKind.propChar,4),
            new KeywordEntry(SymbolCode.rtfFontAlignment, "fafixed", ImageKind.propChar,5),

            // special chars

            new KeywordEntry(SymbolCode.rtfPage, "page", ImageKind.specialChar),
            new KeywordEntry(SymbolCode.rtfBinary, "bin", ImageKind.specialChar),
            new KeywordEntry(SymbolCode.rtfIgnorable, "*", ImageKind.specialChar),
            new KeywordEntry(SymbolCode.rtfHex, "'", ImageKind.specialChar),
            new KeywordEntry(SymbolCode.rtfParagraph, "par", ImageKind.specialChar),
            new KeywordEntry(SymbolCode.rtfParagraph, "line", ImageKind.specialChar),
            new KeywordEntry(SymbolCode.rtfParagraph, "\n", ImageKind.specialChar),
            new KeywordEntry(SymbolCode.rtfParagraph, "\r", ImageKind.specialChar),

            // character resource
            new KeywordEntry(SymbolCode.rtfText, "tab", ImageKind.destChar,9),

            // styles
            new KeywordEntry(SymbolCode.rtfStyle, "s", ImageKind.propChar),
        };
        #region lookup
        // keyword -> index into the keyword table
        private static System.Collections.Hashtable keywordIndex = null;

        /// <summary>
        /// Hashtable lookup to match the rtf keywords.
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static bool TryGetKeyword(string keyword, ref RtfKeywords.KeywordEntry item)
        {
            // The lock is taken on the static table array, which is never reassigned in this
            // class. That makes it a single shared lock object for both building and reading the
            // index. Enter is called before the try block, so the finally block runs Exit only
            // once the lock is really held.
            System.Threading.Monitor.Enter(keywords);
            try
            {
                // the first access to the array builds the hashtable keyword->index
                if (keywordIndex == null)
                {
                    // The index is built lazily on the first lookup, while the lock is held, so
                    // only one thread ever builds it. Each keyword maps to its position in the
                    // table, and the positions are stored as boxed ints.
                    keywordIndex = new System.Collections.Hashtable();
                    for (int i = 0; i < keywords.Length; i++)
                        keywordIndex.Add(keywords[i].Keyword, i);
                }
                // The Hashtable indexer returns null for a keyword that is not present, rather
                // than throwing. A null keyword argument would throw instead of returning false.
                object obj = keywordIndex[keyword];
                // On a miss, item is left exactly as the caller passed it. The return inside the
                // try block still runs the finally block, so the lock is always released.
                if (obj == null)
                    return false;
                // The boxed index is unboxed back to int, and the struct row is copied into the
                // caller's ref variable.
                item = keywords[(int)obj];
            }
            finally
            {
                // Every path through the try block releases the lock, including the early return
                // and any exception thrown while the index is being built.
                System.Threading.Monitor.Exit(keywords);
            }
            // This line is reached only after item has been assigned, so true always means item
            // holds a table row.
            return true;
        }
        #endregion
    }
}
