/*
 * Defines the numbers and plain structs the spread builder uses for BIFF data: the BIFF version,
 * function and record identifiers, cell and window option bits, border and substream kinds, and
 * structs for record headers, ranges and cell blocks. None of the types has behaviour. Several
 * enums give one value more than one name, sometimes from unrelated groups, so compare by the
 * member meant and don't rely on ToString or Enum.GetName. The structs are value types and are
 * copied on assignment and when passed by value.
 */
namespace DataDynamics.SpreadBuilder
{
    using System;

    public enum BiffVersion
    {
        V7 = 7,
        V8 = 8,
    }
    /// <summary>
    /// Ids are held as short, so every value must fit in -32768 to 32767, and each FunctionN member
    /// has the value N.
    /// </summary>
    internal enum BiffFunctionIds : short
    {
        True = 34,
        Function135 = 135,
        Function194 = 194,
        Function545 = 545,
        Function158 = 158,
        Function157 = 157,
        Match = 64,
        Function513 = 513,
        Function2057 = 2057,
        Function1033 = 1033,
        Function521 = 521,
        Function9 = 9,
        Function218 = 218,
        Function517 = 517,
        Function41 = 41,
        Function133 = 133,
        Function12 = 12,
        Function13 = 13,
        Function433 = 433,
        Function432 = 432,
        Time = 66,
        /// <summary>
        /// Shares 66 with Time, so ToString on that value may return either name.
        /// </summary>
        TimeAlias = 66,
        Cell = 125,
        Rate = 60,
        CountA = 169,
        Function140 = 140,
        Function90 = 90,
        Function215 = 215,
        Function80 = 80,
        Function437 = 437,
        Search = 82,
        Function81 = 81,
        Function549 = 549,
        Function85 = 85,
        Function195 = 195,
        Function16 = 16,
        Function512 = 512,
        Count = 0,
        Function184 = 184,
        Function353 = 353,
        Function446 = 446,
        Function434 = 434,
        Function136 = 136,
        NA = 10,
        Ln = 22,
        False = 35,
        Log10 = 23,
        Function255 = 255,
        Dvar = 47,
        Function91 = 91,
        Function421 = 421,
        Function155 = 155,
        Function156 = 156,
        Function154 = 154,
        Linest = 49,
        Exp = 21,
        Function1054 = 1054,
        Min = 6,
        Function171 = 171,
        T = 130,
        IsNumber = 128,
        N = 131,
        Sqrt = 20,
        Function141 = 141,
        Function440 = 440,
        Round = 27,
        IsText = 127,
        Function523 = 523,
        Function226 = 226,
        Function225 = 225,
        Tan = 17,
        Function516 = 516,
        Function253 = 253,
        Not = 38,
        Function149 = 149,
        Function148 = 148,
        Function152 = 152,
        Function229 = 229,
        Function193 = 193,
        Function236 = 236,
        Function235 = 235,
        Function237 = 237,
        Function190 = 190,
        Function189 = 189,
        Abs = 24,
        Lookup = 28,
        Function515 = 515,
        Function93 = 93,
        Acos = 99,
        Function211 = 211,
        Function222 = 222,
        Function146 = 146,
        Date = 65,
        Function220 = 220,
        Pi = 19,
        Columns = 77,
        Fixed = 14,
        Dmin = 43,
        Daverage = 42,
        Atan = 18,
        Function431 = 431,
        Function429 = 429,
        Function185 = 185,
        Sin = 15,
        Function439 = 439,
        Mod = 39,
        IsErr = 126,
        Function520 = 520,
        Row = 8,
        Function214 = 214,
        Function95 = 95,
        Function175 = 175,
        Function174 = 174,
        Function221 = 221,
        Function160 = 160,
        Index = 29,
        Function161 = 161,
        Function188 = 188,
        Indirect = 144,
        Function150 = 150,
        Function252 = 252,
        Function153 = 153,
        Function519 = 519,
        Function659 = 659,
        Function145 = 145,
        Function430 = 430,
        Function198 = 198,
        Function290 = 290,
        Function197 = 197,
        Function241 = 241,
        Function220Alias = 220,
        Function443 = 443,
        Function242 = 242,
        Function251 = 251,
        Function259 = 259,
        Function249 = 249,
        Function213 = 213,
        Function180 = 180,
        Function181 = 181,
        Function246 = 246,
        Function248 = 248,
        Function182 = 182,
        Function240 = 240,
        Function205 = 205,
        Function247 = 247,
        Function208 = 208,
        Function210 = 210,
        Function209 = 209,
        Function177 = 177,
        Function256 = 256,
        Function178 = 178,
        Function176 = 176,
        Function227 = 227,
        Function317 = 317,
        Function234 = 234,
        Function566 = 566,
        Function96 = 96,
        Dsum = 40,
        Function438 = 438,
        Function223 = 223,
        Function94 = 94,
        Function425 = 425,
        Function426 = 426,
        Function427 = 427,
        Function352 = 352,
        Function132 = 132,
        Int = 26,
        Mirr = 61,
        Function574 = 574,
        Sign = 25,
        Function92 = 92,
        Function134 = 134,
        IsBlank = 129,
        Function89 = 89,
        Function224 = 224,
        Function354 = 354,
        // Record identifiers the sheet and page writers use.
        VerticalPageBreaks = 0x1A, VERTICALPAGEBREAKS = 0x1A, HorizontalPageBreaks = 0x1B, HORIZONTALPAGEBREAKS = 0x1B,
        /// <summary>
        /// These record ids share numbers with the function ids above, e.g. PageMargins_Left 0x26
        /// is 38 like Not and PageMargins_Top 0x28 is 40 like Dsum, so a raw short maps back to a
        /// member only when its context is known.
        /// </summary>
        PageMargins_Left = 0x26, PageMargins_Right = 0x27, PageMargins_Top = 0x28, PageMargins_Bottom = 0x29,
        /// <summary>
        /// CONTINUE 0x3C equals Rate 60, IMDATA 0x7F equals IsText 127, and Obj and OBJ name one
        /// value.
        /// </summary>
        CONTINUE = 0x3C, Obj = 0x5D, OBJ = 0x5D, IMDATA = 0x7F, MsoDrawing = 0xEC,
    }
    [Flags]
    internal enum CellAttributeFlags : ushort
    {
        Flag1 = 1,
        Flag2 = 2,
        Flag4 = 4,
        Flag8 = 8,
        Flag16 = 0x10,
        Flag32 = 0x20,
        Flag64 = 0x40,
        Flag128 = 0x80,
        Flag256 = 0x100,
        Flag512 = 0x200,
        /// <summary>
        /// Each mask selects a group of bits rather than one flag: MaskLow 0xfdff keeps every bit
        /// but 0x200, and MaskHigh 0xf800 keeps the top five bits; for example 0x0602 &amp; MaskLow
        /// gives 0x0402, clearing Flag512.
        /// </summary>
        MaskLow = 0xfdff,
        Flag1024 = 0x400,
        /// <summary>
        /// Keeps every bit but 0x400; because the WINDOW2 bits below reuse these numbers, MaskMid
        /// also clears Active and MaskLow clears Selected.
        /// </summary>
        MaskMid = 0xfbff,
        MaskHigh = 0xf800,
        // WINDOW2 option bits.
        ShowGridLines = 2, ShowHeaders = 4, ShowZeros = 0x10, DefaultGridColor = 0x20, ShowOutline = 0x80, Selected = 0x200, Active = 0x400,
    }
    /// <summary>
    /// The border names Left to Diagonal cover the same values 0 to 4 as KindZero to KindFour, so
    /// Left equals KindZero.
    /// </summary>
    internal enum BiffRecordKind
    {
        KindZero = 0,
        KindOne = 1,
        KindTwo = 2,
        KindThree = 3,
        KindFour = 4,
        // The cell borders.
        Left = 0, Right = 1, Top = 2, Bottom = 3, Diagonal = 4,
    }
    /// <summary>
    /// Workbook shares 5 with Kind5 and Worksheet shares 0x10 with Kind16, so a value match hits
    /// both names.
    /// </summary>
    internal enum RecordOptions : ushort
    {
        Kind5 = 5,
        Kind6 = 6,
        Kind16 = 0x10,
        Kind32 = 0x20,
        Kind64 = 0x40,
        Kind256 = 0x100,
        // BOF substream types.
        Workbook = 5, Worksheet = 0x10,
    }
    /// <summary>
    /// RowIndex, ColumnIndex and Count are ushort and stop at 65535, while Offset and Length are
    /// uint and reach 4294967295.
    /// </summary>
    internal struct BiffRangeInfo
    {
        internal uint Offset;
        internal uint Length;
        internal ushort RowIndex;
        internal ushort ColumnIndex;
        internal ushort Count;
    }
    /// <summary>
    /// Rows and columns are unsigned, but both offsets are signed short, so an offset may be
    /// negative, down to -32768.
    /// </summary>
    internal struct CellRangeInfo
    {
        internal CellAttributeFlags Flags;
        internal ushort FirstRow;
        internal ushort LastRow;
        internal short RowOffset;
        internal ushort FirstColumn;
        internal ushort LastColumn;
        internal short ColumnOffset;
    }
    /// <summary>
    /// Length is a ushort, so it can hold at most 65535; each byte field holds 0 to 255.
    /// </summary>
    internal struct BiffHeader
    {
        public ushort Length;
        public byte RecordType;
        public byte RecordFlags;
    }
}
