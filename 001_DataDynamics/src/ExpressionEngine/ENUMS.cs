using System;

namespace ExpressionEngine
{
    /// <summary>
    /// Numeric codes whose meaning is fixed only by the code that reads them; the values run 0 to
    /// 37 with no gaps.
    /// </summary>
    internal enum ElementKind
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
    }
}
namespace Results
{
    /// <summary>
    /// Declared out of order, but the numeric values still run 0 to 2; callers depend on the
    /// number, not the order.
    /// </summary>
    internal enum LoadState
    {
        Item1 = 1,
        Item2 = 2,
        Item0 = 0,
    }

    /// <summary>
    /// Zero and the positive values sit alongside negative values from -1 to -6, so a caller must
    /// test the actual value and cannot treat every nonzero result alike.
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
    /// Unlike the other handlers here, this one returns an int that the caller receives back from
    /// the handler.
    /// </summary>
    internal delegate int ValidationHandler(object sender, ValidationEventArgs eventArgs);

    /// <summary>
    /// The range runs from -1 to 4, so the default value of a new field of this type is Item0, not
    /// the lowest member.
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
    /// The values are not consecutive: 9 and -1 sit beside 0 and 1, so no code should loop over or
    /// range-check them as a span.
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
    internal enum ListKind
    {
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
        Item3 = 3,
        Item4 = 4,
    }

    /// <summary>
    /// Codes from 0 to 169 with no gaps; adding a member in the middle would shift the meaning of
    /// any value already stored as a number.
    /// </summary>
    internal enum SymbolCode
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
    }

    internal enum Justification
    {
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
    }

    internal enum TabKind
    {
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
    }

    internal enum ImageKind
    {
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
        Item3 = 3,
        Item4 = 4,
        Item5 = 5,
    }

    internal enum BreakKind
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
    }

    internal enum Anchor
    {
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
        Item3 = 3,
    }

    /// <summary>
    /// Sink through which formatted text, tables and pictures are written out as rich text. The
    /// Merge methods return through destIndex the position the merged font, style or color takes in
    /// the destination.
    /// </summary>
    internal interface IRtfWriter
    {
        void SyncCharFormat(App.Documents.Formatting.CharFormat charFormat);
        void SyncParaFormat(App.Documents.Formatting.ParaFormat paragraphFormat);
        void ExternalInsertChar(char ch);
        void ExternalEndParagraph();
        void ExternalMergeFont(App.Documents.Formatting.FontEntry fontEntry, out int destIndex);
        void ExternalMergeStyle(string styleName, int styleID, App.Documents.Formatting.ParaFormat 
            paraFormat, out int destIndex);
        void ExternalMergeColor(System.Drawing.Color color, out int destIndex);
        void SetDefaultTabWidth(int val);
        void SetWidowCtrl(bool val);
        void SetLeftMargin(int val);
        void SetRightMargin(int val);
        void SetPaperWidth(int val);
        void SetPaperHeight(int val);
        void ExternalTableStart();
        /// <summary>
        /// Two overloads: one begins a table with no description, the other takes the table to copy
        /// settings from.
        /// </summary>
        void ExternalTableStart(App.Documents.Formatting.ReportTable table);
        void ExternalInsertTableRow(App.Documents.Formatting.BoxStyle row);
        void ExternalTableRowEnd();
        void ExternalInsertTableCell(App.Documents.Formatting.TableCell cell);
        void ExternalTableCellEnd();
        void ExternalTableEnd();
        void InsertPicture(System.Drawing.Image image, ImageState pictInfo);
    }

    /// <summary>
    /// Codes from 0 to 57 with no gaps; stored values rely on these numbers staying fixed.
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

    internal enum LineStyle2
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
    }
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
    /// Plain holder for layout values, with no checks, so every field starts at zero, false or an
    /// empty rectangle until it is set.
    /// </summary>
    internal class LayoutInfo
    {
        internal int BorderTop;
        internal int BorderLeft;
        internal int BorderRight;
        internal byte BorderTopStyle;
        internal int BorderBottom;
        internal byte BorderBottomStyle;
        internal int BorderLeftWidth;
        internal byte BorderRightStyle;
        internal int Padding;
        internal byte PaddingStyle;
        internal bool IsVisible;
        internal bool CanGrow;
        internal bool CanShrink;
        internal bool KeepTogether;
        internal System.Drawing.Rectangle ContentBounds;
        internal System.Drawing.Rectangle ClipBounds;
        internal bool IsFixed;
        internal float Weight;
        internal int Rows;
        internal int Columns;
        internal int SpanRows;
        internal int SpanColumns;
        internal int Index;
        internal int Count;

        internal enum Mode
        {
            Item0 = 0,
            Item1 = 1,
            Item2 = 2,
        }
    }
}
namespace App.Styling
{
    /// <summary>
    /// Value type, so assigning it copies every field, and a default instance has a null Name.
    /// </summary>
    internal struct StyleInfo
    {
        public bool Enabled;
        public System.Drawing.Color Color;
        public int Index;
        public float Size;
        public string Name;
    }

    internal enum SectionKind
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
    }
    internal interface IStyleBase
    {
        string Text { get; set; }

        float Width { get; set; }

        Spacing Alignment { get; set; }

        Scale Shading { get; set; }

        Flags Borders { get; set; }

        System.Drawing.Font Font { get; set; }

        System.Drawing.Color ForeColor { get; set; }

        System.Drawing.Color BackColor { get; set; }

        Level Quality { get; set; }

        Density Pitch { get; set; }

        Direction Orientation { get; set; }

        string FontFamily { get; set; }

        IStyleBase Parent { get; set; }

        StyleSheet Sheet { get; }

        string Language { get; set; }

        StyleDeclaration OwnerSection { get; }

        string Caption { get; set; }
    }

    /// <summary>
    /// Starts at -1, so the default value 0 is Item0 and not the lowest member; values then run to
    /// 306 with no gaps.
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
    internal enum Spacing
    {
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
        Item3 = 3,
    }
}
namespace App.Styling
{
    internal struct NameEntry
    {
        public string Name;
        public string Path;
        public int Length;
    }
    /// <summary>
    /// The codes run from -1 to 166; a zeroed field reads as Item0.
    /// </summary>
    internal enum Encoding2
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
    }
}

namespace App.Styling
{
    internal enum Direction
    {
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
        Item3 = 3,
    }
}
namespace App.Styling
{
    /// <summary>
    /// The codes come in separate groups with gaps between them; new codes must keep existing
    /// numbers unchanged.
    /// </summary>
    internal enum ErrorCode
    {
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
        Item3 = 3,
        Item4 = 4,
        Item10 = 10,
        Item11 = 11,
        Item12 = 12,
        Item13 = 13,
        Item14 = 14,
        Item50 = 50,
        Item51 = 51,
        Item80 = 80,
        Item81 = 81,
        Item82 = 82,
        Item83 = 83,
        Item90 = 90,
        Item91 = 91,
        Item100 = 100,
        Item101 = 101,
        Item102 = 102,
        Item207 = 207,
        Item208 = 208,
        Item210 = 210,
        Item213 = 213,
        Item300 = 300,
        Item301 = 301,
        Item400 = 400,
        Item401 = 401,
        Item800 = 800,
        Item801 = 801,
        Item802 = 802,
        Item803 = 803,
        Item804 = 804,
        Item900 = 900,
        Item1000 = 1000,
        Item1001 = 1001,
        Item1002 = 1002,
        Item2000 = 2000,
        Item2001 = 2001,
        Item3000 = 3000,
        Item3001 = 3001,
    }
}
namespace App.Styling
{
    /// <summary>
    /// There is no zero member, so a zeroed field of this type holds a value that matches no name.
    /// </summary>
    internal enum Level
    {
        Item1 = 1,
        Item2 = 2,
        Item3 = 3,
        Item4 = 4,
        Item5 = 5,
    }
}
namespace App.Styling
{
    /// <summary>
    /// Zero is declared last but still exists, so the default value matches Item0; the other values
    /// run from 10 to 17.
    /// </summary>
    internal enum Density
    {
        Item10 = 10,
        Item11 = 11,
        Item12 = 12,
        Item13 = 13,
        Item14 = 14,
        Item15 = 15,
        Item16 = 16,
        Item17 = 17,
        Item0 = 0,
    }
}
namespace App.Styling
{
    /// <summary>
    /// Several names share one value (Item14 and Item14Alt are both 14, Item10 and Item10Alt are
    /// both 10). Converting such a value to text may give either name, so compare by number.
    /// </summary>
    internal enum Flags
    {
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
        Item4 = 4,
        Item8 = 8,
        Item16 = 16,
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
    }
}
namespace App.Styling
{
    /// <summary>
    /// The values form two ranges, 0 to 4 and 100 to 900 in steps of 100; nothing in between is
    /// named.
    /// </summary>
    internal enum Scale
    {
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
        Item3 = 3,
        Item4 = 4,
        Item100 = 100,
        Item200 = 200,
        Item300 = 300,
        Item400 = 400,
        Item500 = 500,
        Item600 = 600,
        Item700 = 700,
        Item800 = 800,
        Item900 = 900,
    }
}
namespace NotifyModel
{
    /// <summary>
    /// There is no zero member, so a zeroed field of this type matches no name.
    /// </summary>
    internal enum Unit
    {
        Item1 = 1,
        Item2 = 2,
        Item3 = 3,
        Item4 = 4,
    }
}
namespace NotifyModel
{
    internal enum Side
    {
        Item0 = 0,
        Item1 = 1,
        Item2 = 2,
        Item3 = 3,
        Item4 = 4,
    }
}
namespace NotifyModel
{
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
    /// Each name carries its angle in degrees as its value, so the number can be used directly as
    /// the angle.
    /// </summary>
    internal enum Rotation
    {
        Item0 = 0,
        Item90 = 90,
        Item180 = 180,
        Item270 = 270,
    }
}
namespace NotifyModel
{
    /// <summary>
    /// The values are sparse and listed out of order; only the listed numbers are named.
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
    internal enum Flag
    {
        Item1 = 1,
    }
}
