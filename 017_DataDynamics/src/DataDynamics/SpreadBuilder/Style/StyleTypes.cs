/*
 * Defines the spread builder's style values: border line and diagonal styles, underline styles,
 * alignments, and internal codes for indents, font families, border styles, tints, edges, colours,
 * locking, fill patterns and protection. All members are plain numbers with no behaviour. Several
 * enums repeat a value under two names, so a value read back may print with either name.
 */
namespace DataDynamics.SpreadBuilder.Style
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Both is 3, the OR of Down 1 and Up 2, so Down | Up equals Both.
    /// </summary>
    public enum BorderDiagonalStyles : byte
    {
        Both = 3,
        Down = 1,
        None = 0,
        Up = 2,
    }
    public enum BorderLineStyle : short
    {
        Dashed = 3,
        DashDot = 9,
        DashDotDot = 11,
        Dotted = 4,
        Double = 6,
        Hair = 7,
        MediumDashDot = 10,
        MediumDashDotDot = 12,
        MediumDashed = 8,
        Medium = 2,
        None = 0,
        SlantedDashDot = 13,
        Thick = 5,
        Thin = 1,
    }
    /// <summary>
    /// The Description text is read through System.ComponentModel, and the accounting styles jump
    /// to 0x21 and 0x22.
    /// </summary>
    public enum FontUnderlineStyles
    {
        [Description("No underline")]
        None = 0,
        [Description("Single underline")]
        Single = 1,
        [Description("Double underline")]
        Double = 2,
        [Description("Single Accounting underline")]
        SingleAcc = 0x21,
        [Description("Double Accounting underline")]
        DoubleAcc = 0x22,
    }
    internal enum DiagonalKind : byte
    {
        Kind0 = 0,
        Kind1 = 1,
        Kind2 = 2,
        Kind33 = 0x21,
        Kind34 = 0x22,
    }
    /// <summary>
    /// Each step is a multiple of 16, so the step count sits in the high four bits: 0x30 &gt;&gt; 4
    /// gives 3 for Indent48.
    /// </summary>
    internal enum IndentSteps : byte
    {
        Indent0 = 0,
        Indent16 = 0x10,
        Indent32 = 0x20,
        Indent48 = 0x30,
        Indent64 = 0x40,
        Indent80 = 0x50,
    }
    internal enum FontFamilyKind : byte
    {
        Kind0 = 0,
        Kind1 = 1,
        Kind2 = 2,
    }
    internal enum BorderStyleCode : byte
    {
        Code0 = 0,
        Code1 = 1,
        Code2 = 2,
        Code128 = 0x80,
        Code129 = 0x81,
        Code129Alias = 0x81,
        Code134 = 0x86,
        Code136 = 0x88,
        Code255 = 0xff,
        Code130 = 130,
        Code177 = 0xb1,
        Code178 = 0xb2,
        Code161 = 0xa1,
        Code162 = 0xa2,
        Code163 = 0xa3,
        Code222 = 0xde,
        Code238 = 0xee,
        Code204 = 0xcc,
        Code77 = 0x4d,
        Code186 = 0xba,
    }
    public enum HorzAlignments : short
    {
        CenterAcrossSelection = 6,
        Center = 2,
        Fill = 4,
        General = 0,
        Justify = 5,
        Left = 1,
        Right = 3,
    }
    /// <summary>
    /// Each Alias member repeats a value, so equality can't tell it from the original.
    /// </summary>
    internal enum ColorTint
    {
        Tint0 = 0,
        Tint100 = 100,
        Tint200 = 200,
        Tint300 = 300,
        Tint400 = 400,
        Tint500 = 500,
        Tint600 = 600,
        Tint700 = 700,
        Tint800 = 800,
        Tint900 = 900,
        Tint200Alias = 200,
        Tint400Alias = 400,
        Tint600Alias = 600,
        Tint800Alias = 800,
        Tint900Alias = 900,
    }
    /// <summary>
    /// Not marked [Flags] although each value is one bit, so Flag2 | Flag8 gives 10 but prints as a
    /// number.
    /// </summary>
    internal enum BorderEdgeFlags : ushort
    {
        Flag2 = 2,
        Flag8 = 8,
        Flag16 = 0x10,
        Flag32 = 0x20,
    }
    internal struct ArgbColor
    {
        public byte Alpha;
        public byte Red;
        public byte Green;
        public byte Blue;
    }
    /// <summary>
    /// The XF property selectors reuse 0 to 2, so HorizontalAlignment equals Unlocked and Rotation
    /// equals Hidden.
    /// </summary>
    internal enum CellLockKind
    {
        Unlocked = 0,
        Locked = 1,
        Hidden = 2,
        // The XF properties that Workbook.SetXFProperty changes.
        HorizontalAlignment = 0, VerticalAlignment = 1, Rotation = 2,
    }
    internal enum ColorIndexKind : ushort
    {
        Automatic = 0,
        Indexed = 1,
        Custom = 2,
    }
    internal enum FillPatternKind : ushort
    {
        Pattern0 = 0,
        Pattern1 = 1,
        Pattern2 = 2,
        Pattern3 = 3,
        Pattern4 = 4,
        Pattern5 = 5,
        Pattern6 = 6,
    }
    internal enum ProtectionKind : ushort
    {
        Level0 = 0,
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
    }
}
