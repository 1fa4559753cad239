/*
 * Maps RTF control words to parser metadata. A static array of KeywordEntry values pairs each
 * keyword string with a SymbolCode, an RtfKeywordKind, an optional integer and a flag for
 * parameter parsing. TryGetKeyword is the only non-private way into the array. On its first call
 * it builds a Hashtable from keyword string to array index, then answers that call and every later
 * one through that table while holding a lock on the array. Many keywords share one SymbolCode and
 * differ only in the integer they carry, so a caller that reads Id usually needs DefaultValue and
 * HasValue as well. Matching is exact and case-sensitive: "clFitText" is found, but "clfittext" is
 * not.
 */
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
        /// Value type describing one keyword. Which of the four constructors a table entry calls
        /// decides HasValue and ParsesParameter, so the shape of each entry's argument list matters
        /// as much as the values it passes.
        /// </summary>
        internal struct KeywordEntry
        {
            /// <summary>
            /// Full form, used when an entry both carries a value and is flagged to parse a
            /// parameter. For example, "b" gives Id rtfBold, DefaultValue 1, HasValue true and
            /// ParsesParameter true, and "paperw" gives the same flags with 12240.
            /// </summary>
            public KeywordEntry(SymbolCode id, string keyword, RtfKeywordKind type, int defaultValue, bool bParseParam)
            {
                // Id, Keyword and Kind are assigned the same way in all four constructors; only
                // the last three fields vary between overloads.
                Id = id;
                Keyword = keyword;
                Kind = type;
                // HasValue is true because a number was supplied. It is the only field that tells
                // a stored 0 apart from "no value".
                HasValue = true;
                // Taken from the caller here, unlike the constant overload below, which forces it
                // to false.
                ParsesParameter = bParseParam;
                // For "margl" this stores 1800. The number is stored the same way whether
                // ParsesParameter is true or false.
                DefaultValue = defaultValue;
            }


            /// <summary>
            /// Flag-only form: the entry carries no value but is marked to parse a parameter, as
            /// "pgnx", "pgny", "sb", "sa", "sl" and "slmult" are. Passing true, rather than an int,
            /// is what selects this overload.
            /// </summary>
            public KeywordEntry(SymbolCode id, string keyword, RtfKeywordKind type, bool bParseParam)
            {
                // Same identity fields as the other constructors; the difference lies in the value
                // fields that follow.
                Id = id;
                Keyword = keyword;
                Kind = type;
                // False, so the DefaultValue written below is a placeholder and not data.
                HasValue = false;
                ParsesParameter = bParseParam;
                // Zeroed so that every entry built without a value reads DefaultValue as 0 instead
                // of relying on the struct default.
                DefaultValue = 0;
            }

            /// <summary>
            /// Constant form: the integer belongs to the keyword itself. For example, "qc" stores 1
            /// and "qr" stores 2, both under Id rtfAlignment. A char argument such as '{' converts
            /// implicitly to int and also lands here, storing that character's code.
            /// </summary>
            public KeywordEntry(SymbolCode id, string keyword, RtfKeywordKind type, int constValue)
            {
                // Identity fields first; the remaining lines fix the value and clear the parse
                // flag.
                Id = id;
                Keyword = keyword;
                Kind = type;
                // True even when the constant is 0, as for "ulnone", "ql" or "trql". Readers must
                // therefore test HasValue and not compare DefaultValue with 0.
                HasValue = true;
                DefaultValue = constValue;
                // Forced to false. An entry that needs both a value and the parse flag must use
                // the five-argument overload instead, as "facingp" and "landscape" do.
                ParsesParameter = false;
            }

            /// <summary>
            /// Bare form, with no value and no parse flag. It is used for most property keywords
            /// such as "li", "fs" and "pard", and for every destInfo and specialChar entry in the
            /// table.
            /// </summary>
            public KeywordEntry(SymbolCode id, string keyword, RtfKeywordKind type)
            {
                // Only the identity is meaningful for entries built this way.
                Id = id;
                Keyword = keyword;
                Kind = type;
                // With HasValue false and DefaultValue 0, such entries hold nothing beyond Id,
                // Keyword and Kind.
                HasValue = false;
                DefaultValue = 0;
                // Cleared like HasValue, so a bare entry never reports a parameter flag.
                ParsesParameter = false;
            }

            /// <summary>
            /// Symbol the keyword resolves to. It is not unique: one Id can be shared by many
            /// keywords, and rtfBorderType alone covers 25 entries numbered 0 to 24 in
            /// DefaultValue.
            /// </summary>
            public SymbolCode Id;
            /// <summary>
            /// The exact string TryGetKeyword matches against. Each value must be distinct across
            /// the whole table, because the index is built with Hashtable.Add.
            /// </summary>
            public string Keyword;
            /// <summary>
            /// Category taken from RtfKeywordKind. Examples are propChar for formatting words,
            /// destInfo for groups such as "fonttbl" or "header", unicodeChar for "emdash" and
            /// "bullet", and specialChar for "par" and "bin".
            /// </summary>
            public RtfKeywordKind Kind;
            /// <summary>
            /// Whether DefaultValue is meaningful. Only the two constructors that take an int set
            /// it to true.
            /// </summary>
            public bool HasValue;
            /// <summary>
            /// Whether the keyword is flagged to read a parameter. It is true only for entries
            /// built with an explicit true argument.
            /// </summary>
            public bool ParsesParameter;
            /// <summary>
            /// Value carried by the entry. It can be a selector within a shared Id (3 for "qj"), a
            /// default (15480 for "paperh"), or a character code for unicodeChar and destChar
            /// entries (8212 for "emdash", 9 for "tab"). It is 0 whenever HasValue is false.
            /// </summary>
            public int DefaultValue;
        }
        #endregion

        /// <summary>
        /// Position within this array has no effect on lookup, since the hash index maps each
        /// keyword to wherever it sits. New entries can go anywhere, provided their keyword is not
        /// already present. Entries sharing an Id form enumerations told apart by DefaultValue, for
        /// instance "trql" 0, "trqr" 1 and "trqc" 2 under rtfRowAlignment. Passing 1 is not the
        /// same as passing 1, true: "cols" gets a constant with ParsesParameter false, while
        /// "facingp" gets both.
        /// </summary>
        private static RtfKeywords.KeywordEntry[] keywords = new RtfKeywords.KeywordEntry[] {
            //                                   Types:    0    text character
            //                                             1    special character
            //                                             2    destination
            //                                             3    property
            //                                             4    special control
            //                                             5    document header data
            new KeywordEntry(SymbolCode.rtfUnderline, "ulnone", RtfKeywordKind.propChar, 0),
            new KeywordEntry(SymbolCode.rtfUnderline, "ulwave", RtfKeywordKind.propChar, 11),                      // wavy underline
            new KeywordEntry(SymbolCode.rtfUnderline, "uldash", RtfKeywordKind.propChar, 7),
            new KeywordEntry(SymbolCode.rtfUnderline, "uldashd", RtfKeywordKind.propChar, 9),
            new KeywordEntry(SymbolCode.rtfUnderline, "uldashdd", RtfKeywordKind.propChar, 10),
            new KeywordEntry(SymbolCode.rtfUnderline, "ulhair", RtfKeywordKind.propChar, 5),
            new KeywordEntry(SymbolCode.rtfUnderline, "ulth", RtfKeywordKind.propChar, 6),                    // thick underline
            new KeywordEntry(SymbolCode.rtfUnderline, "uldb", RtfKeywordKind.propChar, 3),
            new KeywordEntry(SymbolCode.rtfUnderline, "ulw", RtfKeywordKind.propChar, 2),
            new KeywordEntry(SymbolCode.rtfUnderline, "uld", RtfKeywordKind.propChar, 4),
            new KeywordEntry(SymbolCode.rtfUnderline, "ul", RtfKeywordKind.propChar, 1),
            new KeywordEntry(SymbolCode.rtfUnicodeSkip, "uc", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfUnicode, "u", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfDefaultLanguageFE, "deflangfe", RtfKeywordKind.propChar),

            // Paragraphs
            new KeywordEntry(SymbolCode.rtfLeftIndent, "li", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfRightIndent, "ri", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfFirstIndent, "fi", RtfKeywordKind.propChar),

            // Character
            new KeywordEntry(SymbolCode.rtfFontSize, "fs", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfFont, "f", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfItalic, "i", RtfKeywordKind.propChar, 1, true),
            new KeywordEntry(SymbolCode.rtfBold, "b", RtfKeywordKind.propChar, 1, true),
            new KeywordEntry(SymbolCode.rtfHidden, "v", RtfKeywordKind.propChar), // hidden
            new KeywordEntry(SymbolCode.rtfDeleted, "deleted", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfProtect, "protect", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfStrike, "strike", RtfKeywordKind.propChar, 1, true),    // strikethrough
            new KeywordEntry(SymbolCode.rtfPlain, "plain", RtfKeywordKind.propChar), // all direct formatting

            new KeywordEntry(SymbolCode.rtfCaps, "caps", RtfKeywordKind.propChar, 2, true),
            new KeywordEntry(SymbolCode.rtfNoCharWrap, "nocwrap", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfNoWordWrap, "nowwrap", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfNoOverflow, "nooverflow", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfDirection, "rtlpar", RtfKeywordKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfDirection, "ltrpar", RtfKeywordKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfSubscript, "sub", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfSuperscript, "super", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfNoSuperSub, "nosupersub", RtfKeywordKind.propChar), // delete all super/subscript commands
            new KeywordEntry(SymbolCode.rtfDown, "dn", RtfKeywordKind.propChar), // subscript
            new KeywordEntry(SymbolCode.rtfUp, "up", RtfKeywordKind.propChar), // superscript

            new KeywordEntry(SymbolCode.rtfForeColor, "cf", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfBackColor, "cb", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfBackColor, "highlight", RtfKeywordKind.propChar),

            new KeywordEntry(SymbolCode.rtfColumns, "cols", RtfKeywordKind.propChar, 1), // default to 1 column

            new KeywordEntry(SymbolCode.rtfRowDefault, "trowd", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowEnd, "row", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellEnd, "cell", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfInTable, "intbl", RtfKeywordKind.propChar),

            new KeywordEntry(SymbolCode.rtfRowAlignment, "trql", RtfKeywordKind.propChar, 0),
            new KeywordEntry(SymbolCode.rtfRowAlignment, "trqr", RtfKeywordKind.propChar, 1),
            new KeywordEntry(SymbolCode.rtfRowAlignment, "trqc", RtfKeywordKind.propChar, 2),

            new KeywordEntry(SymbolCode.rtfRowBorder, "trbrdrt", RtfKeywordKind.propChar, 0),
            new KeywordEntry(SymbolCode.rtfRowBorder, "trbrdrb", RtfKeywordKind.propChar, 1),
            new KeywordEntry(SymbolCode.rtfRowBorder, "trbrdrl", RtfKeywordKind.propChar, 2),
            new KeywordEntry(SymbolCode.rtfRowBorder, "trbrdrr", RtfKeywordKind.propChar, 3),
            new KeywordEntry(SymbolCode.rtfRowBorder, "trbrdrh", RtfKeywordKind.propChar, 4),
            new KeywordEntry(SymbolCode.rtfRowBorder, "trbrdrv", RtfKeywordKind.propChar, 5),
            new KeywordEntry(SymbolCode.rtfRowGap, "trgaph", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowLeft, "trleft", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowHeight, "trrh", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowKeep, "trkeep", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellRight, "cellx", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellWidth, "clwWidth", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellWidthUnit, "clftsWidth", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellMergeFirst, "clmgf", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellMerge, "clmrg", RtfKeywordKind.propChar),

            new KeywordEntry(SymbolCode.rtfTablePosY, "tposy", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfTablePosX, "tposx", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfTableWrapLeft, "tdfrmtxtLeft", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfTableWrapRight, "tdfrmtxtRight", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfTableWrapTop, "tdfrmtxtTop", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfTableWrapBottom, "tdfrmtxtBottom", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfTableWidthValue, "tableWidthValue", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfTableWidthUnit, "tableWidthUnit", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowWidth, "trwWidth", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowWidthUnit, "trftsWidth", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowWidthBefore, "trwWidthB", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowWidthBeforeUnit, "trftsWidthB", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowWidthAfter, "trwWidthA", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfRowWidthAfterUnit, "trftsWidthA", RtfKeywordKind.propChar),

            new KeywordEntry(SymbolCode.rtfCellVerticalMergeFirst, "clvmgf", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellVerticalMerge, "clvmrg", RtfKeywordKind.propChar),

            new KeywordEntry(SymbolCode.rtfCellBorder, "clbrdrt", RtfKeywordKind.propChar, 0),
            new KeywordEntry(SymbolCode.rtfCellBorder, "clbrdrl", RtfKeywordKind.propChar, 2),
            new KeywordEntry(SymbolCode.rtfCellBorder, "clbrdrb", RtfKeywordKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfCellBorder, "clbrdrr", RtfKeywordKind.propChar,3),

            new KeywordEntry(SymbolCode.rtfRowAutoFit, "trautofit", RtfKeywordKind.propChar),

            new KeywordEntry(SymbolCode.rtfRowSpacing, "trspdt", RtfKeywordKind.propChar, 0),
            new KeywordEntry(SymbolCode.rtfRowSpacing, "trspdb", RtfKeywordKind.propChar, 1),
            new KeywordEntry(SymbolCode.rtfRowSpacing, "trspdl", RtfKeywordKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfRowSpacing, "trspdr", RtfKeywordKind.propChar,3),

            new KeywordEntry(SymbolCode.rtfRowSpacingUnit, "trspdft", RtfKeywordKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfRowSpacingUnit, "trspdfb", RtfKeywordKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfRowSpacingUnit, "trspdfl", RtfKeywordKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfRowSpacingUnit, "trspdfr", RtfKeywordKind.propChar,3),

            new KeywordEntry(SymbolCode.rtfCellFitText, "clFitText", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellNoWrap, "clNoWrap", RtfKeywordKind.propChar),

            new KeywordEntry(SymbolCode.rtfCellPadding, "clpadt", RtfKeywordKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfCellPadding, "clpadb", RtfKeywordKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfCellPadding, "clpadl", RtfKeywordKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfCellPadding, "clpadr", RtfKeywordKind.propChar,3),

            new KeywordEntry(SymbolCode.rtfCellPaddingUnit, "clpadft", RtfKeywordKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfCellPaddingUnit, "clpadfl", RtfKeywordKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfCellPaddingUnit, "clpadfb", RtfKeywordKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfCellPaddingUnit, "clpadfr", RtfKeywordKind.propChar,3),

            new KeywordEntry(SymbolCode.rtfRowPadding, "trpaddt", RtfKeywordKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfRowPadding, "trpaddb", RtfKeywordKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfRowPadding, "trpaddl", RtfKeywordKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfRowPadding, "trpaddr", RtfKeywordKind.propChar,3),

            new KeywordEntry(SymbolCode.rtfRowPaddingUnit, "trpaddft", RtfKeywordKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfRowPaddingUnit, "trpaddfl", RtfKeywordKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfRowPaddingUnit, "trpaddfb", RtfKeywordKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfRowPaddingUnit, "trpaddfr", RtfKeywordKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfNestCell, "nestcell", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfNestRow, "nestrow", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfNestTableProps, "nesttableprops", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfNoNestTables, "nonesttables", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfTableLevel, "itap", RtfKeywordKind.propChar),

            new KeywordEntry(SymbolCode.rtfCellPattern, "clbghoriz",RtfKeywordKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgvert",RtfKeywordKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgfdiag",RtfKeywordKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgbdiag",RtfKeywordKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgcross",RtfKeywordKind.propChar,4),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgdcross",RtfKeywordKind.propChar,5),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgdkhor",RtfKeywordKind.propChar,6),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgdkvert",RtfKeywordKind.propChar,7),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgdkfdiag",RtfKeywordKind.propChar,8),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgdkbdiag",RtfKeywordKind.propChar,9),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgdkcross",RtfKeywordKind.propChar,10),
            new KeywordEntry(SymbolCode.rtfCellPattern, "clbgdkdcross",RtfKeywordKind.propChar,11),
            new KeywordEntry(SymbolCode.rtfCellPatternForeColor, "clcfpat",RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellPatternBackColor, "clcbpat",RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellShading, "clshdng",RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfCellPatternBackColorRaw, "clcbpatraw",RtfKeywordKind.propChar),

            new KeywordEntry(SymbolCode.rtfCellVerticalAlignment, "clvertalt",RtfKeywordKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfCellVerticalAlignment, "clvertalc",RtfKeywordKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfCellVerticalAlignment, "clvertalb",RtfKeywordKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfCellVerticalAlignment, "cltxlrtb",RtfKeywordKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfCellVerticalAlignment, "cltxtbrl",RtfKeywordKind.propChar,4),
            new KeywordEntry(SymbolCode.rtfCellVerticalAlignment, "cltxbtlr",RtfKeywordKind.propChar,5),
            new KeywordEntry(SymbolCode.rtfCellVerticalAlignment, "cltxlrtbv",RtfKeywordKind.propChar,6),
            new KeywordEntry(SymbolCode.rtfCellVerticalAlignment, "cltxtbrlv",RtfKeywordKind.propChar,7),

            new KeywordEntry(SymbolCode.rtfBorderType, "brdrs",RtfKeywordKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrth",RtfKeywordKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrsh",RtfKeywordKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrdb",RtfKeywordKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrdot",RtfKeywordKind.propChar,4),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrdash",RtfKeywordKind.propChar,5),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrhair",RtfKeywordKind.propChar,6),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrdashsm",RtfKeywordKind.propChar,7),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrdashd",RtfKeywordKind.propChar,8),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrdashdd",RtfKeywordKind.propChar,9),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrtriple",RtfKeywordKind.propChar,10),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrtnthsg",RtfKeywordKind.propChar,11),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrthtnsg",RtfKeywordKind.propChar,12),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrtnthtnsg",RtfKeywordKind.propChar,13),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrtnthmg",RtfKeywordKind.propChar,14),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrthtnmg",RtfKeywordKind.propChar,15),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrtnthtnmg",RtfKeywordKind.propChar,16),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrtnthlg",RtfKeywordKind.propChar,17),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrthtnlg",RtfKeywordKind.propChar,18),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrtnthtnlg",RtfKeywordKind.propChar,19),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrwavy",RtfKeywordKind.propChar,20),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrwavydb",RtfKeywordKind.propChar,21),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrdashdotstr",RtfKeywordKind.propChar,22),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdremboss",RtfKeywordKind.propChar,23),
            new KeywordEntry(SymbolCode.rtfBorderType, "brdrengrave",RtfKeywordKind.propChar,24),

            new KeywordEntry(SymbolCode.rtfBorderWidth, "brdrw",RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfBorderColor, "brdrcf",RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfBorderSpace, "brsp",RtfKeywordKind.propChar),

            // section attribute keywords
            new KeywordEntry(SymbolCode.rtfSectionBreak, "sbknone", RtfKeywordKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfSectionBreak, "sbkcol", RtfKeywordKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfSectionBreak, "sbkeven", RtfKeywordKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfSectionBreak, "sbkodd", RtfKeywordKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfSectionBreak, "sbkpage", RtfKeywordKind.propChar,4),
            new KeywordEntry(SymbolCode.rtfPageNumberX, "pgnx", RtfKeywordKind.propChar,true),
            new KeywordEntry(SymbolCode.rtfPageNumberY, "pgny", RtfKeywordKind.propChar,true),
            new KeywordEntry(SymbolCode.rtfFacingPages, "facingp", RtfKeywordKind.propChar,1,true),
            new KeywordEntry(SymbolCode.rtfLandscape, "landscape", RtfKeywordKind.propChar,1,true),
            new KeywordEntry(SymbolCode.rtfPageNumberStart, "pgnstart", RtfKeywordKind.propChar,1,true),
            new KeywordEntry(SymbolCode.rtfPageNumberFormat, "pgndec", RtfKeywordKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfPageNumberFormat, "pgnucrm", RtfKeywordKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfPageNumberFormat, "pgnlcrm", RtfKeywordKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfPageNumberFormat, "pgnucltr", RtfKeywordKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfPageNumberFormat, "pgnlcltr", RtfKeywordKind.propChar,4),

            // paragraph attribute keywords
            new KeywordEntry(SymbolCode.rtfAlignment, "qc", RtfKeywordKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfAlignment, "ql", RtfKeywordKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfAlignment, "qr", RtfKeywordKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfAlignment, "qj", RtfKeywordKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfAlignment, "qd", RtfKeywordKind.propChar,6),

            // Doc attributes keywords
            new KeywordEntry(SymbolCode.rtfPaperWidth, "paperw", RtfKeywordKind.propChar,12240,true),
            new KeywordEntry(SymbolCode.rtfPaperHeight, "paperh", RtfKeywordKind.propChar,15480,true),
            new KeywordEntry(SymbolCode.rtfMarginLeft, "margl", RtfKeywordKind.propChar,1800,true),
            new KeywordEntry(SymbolCode.rtfMarginRight, "margr", RtfKeywordKind.propChar,1800,true),
            new KeywordEntry(SymbolCode.rtfMarginTop, "margt", RtfKeywordKind.propChar,1440,true),
            new KeywordEntry(SymbolCode.rtfMarginBottom, "margb", RtfKeywordKind.propChar,1440,true),

            new KeywordEntry(SymbolCode.rtfParagraphDefault, "pard", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfSpaceBefore, "sb", RtfKeywordKind.propChar,true),
            new KeywordEntry(SymbolCode.rtfSpaceAfter, "sa", RtfKeywordKind.propChar,true),
            new KeywordEntry(SymbolCode.rtfLineSpacing, "sl", RtfKeywordKind.propChar,true),
            new KeywordEntry(SymbolCode.rtfLineSpacingMultiple, "slmult", RtfKeywordKind.propChar,true),

            // special character keywords
            new KeywordEntry(SymbolCode.rtfText, "~", RtfKeywordKind.destChar,32),
            new KeywordEntry(SymbolCode.rtfText, "bullet", RtfKeywordKind.unicodeChar,8226),
            new KeywordEntry(SymbolCode.rtfText, "lquote", RtfKeywordKind.unicodeChar,8216),
            new KeywordEntry(SymbolCode.rtfText, "rquote", RtfKeywordKind.unicodeChar,8217),
            new KeywordEntry(SymbolCode.rtfText, "endash", RtfKeywordKind.unicodeChar,8211),
            new KeywordEntry(SymbolCode.rtfText, "emdash", RtfKeywordKind.unicodeChar,8212),
            new KeywordEntry(SymbolCode.rtfText, "ldblquote", RtfKeywordKind.unicodeChar,8220),
            new KeywordEntry(SymbolCode.rtfText, "rdblquote", RtfKeywordKind.unicodeChar,8221),

            new KeywordEntry(SymbolCode.rtfSkipDestination, "author", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "buptim", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "comment", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "creatim", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "doccomm", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfColorTable, "colortbl", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfFontTable, "fonttbl", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfPicture, "pict", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "footer", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "footerf", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "footerl", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "footerr", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "footnote", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "ftncn", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "ftnsep", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "ftnsepc", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "header", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "headerf", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "headerl", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "headerr", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "info", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "keywords", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "operator", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "printim", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "private1", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "revtim", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "rxe", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfStyleSheet, "stylesheet", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "subject", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "tc", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "title", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "txe", RtfKeywordKind.destInfo),
            new KeywordEntry(SymbolCode.rtfSkipDestination, "xe", RtfKeywordKind.destInfo),

            //character mark keywords
            new KeywordEntry(SymbolCode.rtfText, "{", RtfKeywordKind.destChar,'{'),
            new KeywordEntry(SymbolCode.rtfText, "}", RtfKeywordKind.destChar,'}'),
            new KeywordEntry(SymbolCode.rtfText, "\\", RtfKeywordKind.destChar,'\\'),

            // document header data keywords
            new KeywordEntry(SymbolCode.rtfVersion, "rtf", RtfKeywordKind.docDefTypeDef),
            new KeywordEntry(SymbolCode.rtfAnsi, "ansi", RtfKeywordKind.docDefTypeDef),
            new KeywordEntry(SymbolCode.rtfMac, "mac", RtfKeywordKind.docDefTypeDef),
            new KeywordEntry(SymbolCode.rtfPc, "pc", RtfKeywordKind.docDefTypeDef),
            new KeywordEntry(SymbolCode.rtfPca, "pca", RtfKeywordKind.docDefTypeDef),
            new KeywordEntry(SymbolCode.rtfAnsiCodePage, "ansicpg", RtfKeywordKind.docDefTypeDef),
            new KeywordEntry(SymbolCode.rtfDefaultFont, "deff", RtfKeywordKind.docDefTypeDef),
            new KeywordEntry(SymbolCode.rtfDefaultLanguage, "deflang", RtfKeywordKind.docDefTypeDef),
            new KeywordEntry(SymbolCode.rtfLanguage, "lang", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfDefaultTab, "deftab", RtfKeywordKind.docDefTypeDef),

            // tabs
            new KeywordEntry(SymbolCode.rtfTabPosition, "tx", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfTabBar, "tb", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfTabAlignment, "tqr", RtfKeywordKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfTabAlignment, "tqc", RtfKeywordKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfTabAlignment, "tqdec", RtfKeywordKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfTabLeader, "tldot", RtfKeywordKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfTabLeader, "tlhyph", RtfKeywordKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfTabLeader, "tlul", RtfKeywordKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfTabLeader, "tlth", RtfKeywordKind.propChar,4),
            new KeywordEntry(SymbolCode.rtfTabLeader, "tleq", RtfKeywordKind.propChar,5),
            new KeywordEntry(SymbolCode.rtfWidowControl, "widowctrl", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfWidowControlParagraph, "nowidctlpar", RtfKeywordKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfWidowControlParagraph, "widctlpar", RtfKeywordKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfAutoSpaceAlpha, "aspalpha", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfAutoSpaceNumber, "aspnum", RtfKeywordKind.propChar),
            new KeywordEntry(SymbolCode.rtfFontAlignment, "faauto", RtfKeywordKind.propChar,0),
            new KeywordEntry(SymbolCode.rtfFontAlignment, "fahang", RtfKeywordKind.propChar,1),
            new KeywordEntry(SymbolCode.rtfFontAlignment, "facenter", RtfKeywordKind.propChar,2),
            new KeywordEntry(SymbolCode.rtfFontAlignment, "faroman", RtfKeywordKind.propChar,3),
            new KeywordEntry(SymbolCode.rtfFontAlignment, "favar", RtfKeywordKind.propChar,4),
            new KeywordEntry(SymbolCode.rtfFontAlignment, "fafixed", RtfKeywordKind.propChar,5),

            // special chars

            new KeywordEntry(SymbolCode.rtfPage, "page", RtfKeywordKind.specialChar),
            new KeywordEntry(SymbolCode.rtfBinary, "bin", RtfKeywordKind.specialChar),
            new KeywordEntry(SymbolCode.rtfIgnorable, "*", RtfKeywordKind.specialChar),
            new KeywordEntry(SymbolCode.rtfHex, "'", RtfKeywordKind.specialChar),
            new KeywordEntry(SymbolCode.rtfParagraph, "par", RtfKeywordKind.specialChar),
            new KeywordEntry(SymbolCode.rtfParagraph, "line", RtfKeywordKind.specialChar),
            new KeywordEntry(SymbolCode.rtfParagraph, "\n", RtfKeywordKind.specialChar),
            new KeywordEntry(SymbolCode.rtfParagraph, "\r", RtfKeywordKind.specialChar),

            // character resource
            new KeywordEntry(SymbolCode.rtfText, "tab", RtfKeywordKind.destChar,9),

            // styles
            new KeywordEntry(SymbolCode.rtfStyle, "s", RtfKeywordKind.propChar),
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
            // Locking on the static keywords array serializes the lazy build of keywordIndex with
            // every read of it. Two threads making the first call therefore cannot both build the
            // table, or read it while it is half filled. The lock is taken on every call, not only
            // the first.
            System.Threading.Monitor.Enter(keywords);
            // The try/finally makes Monitor.Exit run on every exit path, including the early
            // return false below and any exception thrown while building the index.
            try
            {
                // the first access to the array builds the hashtable keyword->index
                if (keywordIndex == null)
                {
                    // Hashtable compares string keys with their default equality, so matching is
                    // ordinal and case-sensitive; "b" and "B" are different keys.
                    keywordIndex = new System.Collections.Hashtable();
                    // Stores each keyword's array position, boxed, rather than the entry itself.
                    // Every Keyword must be distinct, because Hashtable.Add throws
                    // ArgumentException on a repeated key, and that exception would leave this
                    // first lookup.
                    for (int i = 0; i < keywords.Length; i++)
                        keywordIndex.Add(keywords[i].Keyword, i);
                }
                // The Hashtable indexer returns null for a missing key instead of throwing. A null
                // keyword argument, however, makes it throw ArgumentNullException.
                object obj = keywordIndex[keyword];
                // On a miss, item is left exactly as the caller passed it, so callers must rely on
                // the return value and not on item's contents.
                if (obj == null)
                    return false;
                // Unboxes the stored index and copies the struct into the caller's ref variable.
                // For example, "qr" yields Id rtfAlignment, Kind propChar, DefaultValue 2,
                // HasValue true and ParsesParameter false.
                item = keywords[(int)obj];
            }
            finally
            {
                // Releases the lock on every path out of the try, so neither a miss nor an
                // exception leaves the keywords array locked for later callers.
                System.Threading.Monitor.Exit(keywords);
            }
            // Reached only on a hit, because the miss path has already returned false from inside
            // the try.
            return true;
        }
        #endregion
    }
}
