/*
 * Named codes for picture and line settings. ImageInfo takes the line style, weight and direction
 * enums, and LineInfo takes the line style, move type and arrow-head enums. The internal enums
 * only name raw byte and int values. Members appear out of numeric order, and since the numbers
 * are the stored values, each one must stay as given.
 */
namespace DataDynamics.SpreadBuilder.Imaging
{
    using System;

    internal enum ImageMarker : byte
    {
        Empty = 0,
        Filled = 1,
        Full = 0xff,
    }
    public enum ImageLineStyle : byte
    {
        DarkGray = 6,
        Dash = 1,
        DashDot = 3,
        DashDotDot = 4,
        Dot = 2,
        LightGray = 8,
        MediumGray = 7,
        /// <summary>
        /// Null is 5, between the dash styles and the gray styles. Do not treat it as zero.
        /// </summary>
        Null = 5,
        Solid = 0,
        /// <summary>
        /// lsNone has the same value as Null, so ImageInfo's default line style compares equal to
        /// Null, and converting it to a name may give either.
        /// </summary>
        lsNone = 5,
    }
    public enum ImageLineWeight : byte
    {
        Double = 2,
        Hairline = 0,
        Single = 1,
        Thick = 3,
    }
    public enum LineArrowHeadLengths
    {
        Long = 2,
        Medium = 1,
        Short = 0,
    }
    public enum LineArrowHeadStyles
    {
        DoubleEndedFilled = 4,
        DoubleEndedOpen = 3,
        Filled = 2,
        None = 0,
        Open = 1,
        /// <summary>
        /// AH_NONE equals None and AH_ARROWHEADS equals Open, so the two pairs cannot be told apart
        /// at run time.
        /// </summary>
        AH_NONE = 0, AH_ARROWHEADS = 1,
    }
    public enum LineArrowHeadWidths
    {
        Medium = 1,
        Narrow = 0,
        Wide = 2,
    }
    public enum LineStyles
    {
        Dash = 6,
        DashDot = 8,
        LongDash = 7,
        LongDashDot = 9,
        LongDashDotDot = 10,
        LooselySpacedSquareDot = 5,
        OldTransparent = 15,
        RoundDot = 11,
        SmallDash = 1,
        Solid = 0,
        SquareDot = 2,
        SmallDashSquareDot = 3,
        SmallDashSquareDotSquareDot = 4,
    }
    /// <summary>
    /// LineInfo.iQu and ImageInfo.QuadrantIndex both default to UpperLeftToLowerRight, which is 0.
    /// </summary>
    public enum ObjectDirection : byte
    {
        LowerLeftToUpperRight = 3,
        LowerRightToUpperLeft = 2,
        UpperLeftToLowerRight = 0,
        UpperRightToLowerLeft = 1,
    }
    public enum SBFloatingMoveType
    {
        MoveNoSize = 0,
        MoveSize = 1,
        NoMoveNoSize = 2,
    }
    /// <summary>
    /// Only the listed bytes are named. 0x20 and 0xFF lie outside the 0 to 7 run.
    /// </summary>
    internal enum PictureKind : byte
    {
        Kind0 = 0,
        Kind1 = 1,
        Kind2 = 2,
        Kind3 = 3,
        Kind4 = 4,
        Kind5 = 5,
        Kind6 = 6,
        Kind7 = 7,
        Kind32 = 0x20,
        Kind255 = 0xff,
        /// <summary>
        /// Emf and Png share values with Kind2 and Kind6, so they are the same values under other
        /// names.
        /// </summary>
        Emf = 2, Png = 6,
    }
    internal enum ImageDimension
    {
        SizeZero = 0,
        Size534 = 0x216,
        Size980 = 0x3d4,
        Size1346 = 0x542,
        Size1760 = 0x6e0,
        /// <summary>
        /// Size1130 and Size1130Alias share a value, so converting back to a name gives either one.
        /// </summary>
        Size1130 = 0x46a,
        Size1130Alias = 0x46a,
        Size1960 = 0x7a8,
        Size2048 = 0x800,
    }
    internal enum PaletteMarkerA : byte
    {
        IndexZero = 0,
        Index254 = 0xfe,
        Index255 = 0xff,
    }
    /// <summary>
    /// Same values as PaletteMarkerA, but it is a separate type, so moving a value between the two
    /// needs a cast.
    /// </summary>
    internal enum PaletteMarkerB : byte
    {
        IndexZero = 0,
        Index254 = 0xfe,
        Index255 = 0xff,
    }
}
