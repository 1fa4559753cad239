using System;
using System.Drawing;

namespace DataDynamics.SpreadBuilder.Style
{
	/// <summary>
	/// Colour palette and colour conversion helpers.
	/// </summary>
    internal class ColorPalette
    {
        #region Constants

        /// <summary>
        /// <p>Number of colours in the palette.</p>
        /// </summary>
        public const int PaletteSize = 56;

        #endregion

        #region Basic Colour Methods

        /// <summary>
        /// Gets the red byte from a <see cref="ColorValue"/> struct.
        /// </summary>
        /// <param name="rgb">The <see cref="ColorValue">Colour</see> to extract from.</param>
        /// <returns>The red byte of the <see cref="ColorValue"/>.</returns>
        public static byte GetRed(ColorValue rgb)
        {
            // Values are stored as 0x00BBGGRR, so red is the lowest byte; the cast drops
            // everything above it.
            return (byte) (rgb.Value);
        }

        /// <summary>
        /// Gets the green byte from a <see cref="ColorValue"/> struct.
        /// </summary>
        /// <param name="rgb">The <see cref="ColorValue">Colour</see> to extract from.</param>
        /// <returns>The green byte of the <see cref="ColorValue"/>.</returns>
        public static byte GetGreen(ColorValue rgb)
        {
            return (byte) (rgb.Value >> 8);
        }

        /// <summary>
        /// Gets the blue byte from a <see cref="ColorValue"/> struct.
        /// </summary>
        /// <param name="rgb">The <see cref="ColorValue">Colour</see> to extract from.</param>
        /// <returns>The blue byte of the <see cref="ColorValue"/>.</returns>
        public static byte GetBlue(ColorValue rgb)
        {
            // Blue sits in bits 16 to 23; the top byte is dropped by the cast.
            return (byte) (rgb.Value >> 16);
        }


        /// <summary>
        /// Gets the HLS (hue, luminance and satuation) values of the
        /// <see cref="ColorValue">Colour</see> passed in.
        /// </summary>
        /// <param name="color">The <see cref="ColorValue">Colour</see> to analyse.</param>
        /// <param name="H">The hue value of the <see cref="ColorValue">Colour</see>.</param>
        /// <param name="L">The luminance value of the <see cref="ColorValue">Colour</see>.</param>
        /// <param name="S">The saturation value of the <see cref="ColorValue">Colour</see>.</param>
        public static void ToHls(ColorValue color, ref byte H, ref byte L, ref byte S)
        {
            // Get RGB values
            short r = GetRed(color);
            short g = GetGreen(color);
            short b = GetBlue(color);

            byte cmax = (byte) Math.Max(Math.Max(r, g), b);
            byte cmin = (byte) Math.Min(Math.Min(r, g), b);

            // Adding 255 before dividing by 510 rounds to the nearest value instead of truncating;
            // white gives (510*240+255)/510 = 240.
            L = (byte) (((cmax + cmin)*240 + 255)/510);

            // Any grey has no hue and no saturation; the branch also keeps the divisions by (cmax
            // - cmin) below from dividing by zero.
            if (cmax == cmin)
            {
                // r == g == b --> hue undefined
                S = 0;
                // Arbitrarily defined as 160 
                H = 160;
            }
            else
            {
                // Compute a saturation value.
                if (L <= 120)
                {
                    // Here cmax + cmin is never zero, since cmax > cmin; half the divisor is added
                    // to round.
                    S = (byte) (((cmax - cmin)*240 + (cmax + cmin)/2)/(cmax + cmin));
                }
                else
                {
                    // L > 120 means cmax + cmin > 255, so 510 - cmax - cmin stays between 1 and
                    // 254 and is never zero.
                    S = (byte) (((cmax - cmin)*240 + (510 - cmax - cmin)/2)/(510 - cmax - cmin));
                }
                short tempShortH, tempShortS, tempShortL;
                // Each channel's distance from the maximum is scaled to one sixth of the hue
                // circle, 40 steps of 240.
                tempShortH = (short) (((cmax - r)*40 + (cmax - cmin)/2)/(cmax - cmin));
                tempShortS = (short) (((cmax - g)*40 + (cmax - cmin)/2)/(cmax - cmin));
                tempShortL = (short) (((cmax - b)*40 + (cmax - cmin)/2)/(cmax - cmin));

                short hue;
                if (r == cmax)
                {
                    // The starting points 0, 80 and 160 place red, green and blue a third of the
                    // circle apart.
                    hue = (short) (tempShortL - tempShortS);
                }
                else
                {
                    if (g == cmax)
                    {
                        hue = (short) (80 + tempShortH - tempShortL);
                    }
                    else
                    {
                        hue = (short) (160 + tempShortS - tempShortH);
                    }
                }
                // Pulls the hue back into range; a result of exactly 240 is left as it is, so 240
                // and 0 both mean red.
                if (hue < 0)
                {
                    hue = (short) (hue + 240);
                }
                if (hue > 240)
                {
                    hue = (short) (hue - 240);
                }
                H = (byte) hue;
            }
        }

        #endregion

        #region Static Colour Objects

        // 
        // Basic colors    0 to 7
        //
        public static readonly ColorValue Black = ColorValue.FromUInt(0);

        public static readonly ColorValue White = ColorValue.FromUInt(0xffffff);
        /// <summary>
        /// Because of the BGR byte order red is 0x0000ff and blue is 0xff0000, which is the reverse
        /// of HTML notation.
        /// </summary>
        public static readonly ColorValue Red = ColorValue.FromUInt(0x0000ff);
        public static readonly ColorValue Green = ColorValue.FromUInt(0x00ff00);
        public static readonly ColorValue Blue = ColorValue.FromUInt(0xff0000);
        public static readonly ColorValue Yellow = ColorValue.FromUInt(0x00ffff);
        public static readonly ColorValue Magenta = ColorValue.FromUInt(0xff00ff);
        public static readonly ColorValue Cyan = ColorValue.FromUInt(0xffff00);

        /// <summary>
        /// These hold the index numbers 0 to 7, not RGB values; as colour references they would
        /// decode as near-black.
        /// </summary>
        public static readonly ColorValue Indexed0 = ColorValue.FromUInt(0);
        public static readonly ColorValue Indexed1 = ColorValue.FromUInt(1);
        public static readonly ColorValue Indexed2 = ColorValue.FromUInt(2);
        public static readonly ColorValue Indexed3 = ColorValue.FromUInt(3);
        public static readonly ColorValue Indexed4 = ColorValue.FromUInt(4);
        public static readonly ColorValue Indexed5 = ColorValue.FromUInt(5);
        public static readonly ColorValue Indexed6 = ColorValue.FromUInt(6);
        public static readonly ColorValue Indexed7 = ColorValue.FromUInt(7);

        // basic colours  8 to 63
        public static readonly ColorValue[] Palette =
            {
                ColorValue.FromUInt(0),
                ColorValue.FromUInt(0xffffff),
                ColorValue.FromUInt(0x0000ff),
                ColorValue.FromUInt(0x00ff00),
                ColorValue.FromUInt(0xff0000),
                ColorValue.FromUInt(0x00ffff),
                ColorValue.FromUInt(0xff00ff),
                ColorValue.FromUInt(0xffff00),
                ColorValue.FromUInt(0x000080),
                ColorValue.FromUInt(0x008000),
                ColorValue.FromUInt(0x800000),
                ColorValue.FromUInt(0x008080),
                ColorValue.FromUInt(0x800080),
                ColorValue.FromUInt(0x808000),
                ColorValue.FromUInt(0xc0c0c0),
                ColorValue.FromUInt(0x808080),
                ColorValue.FromUInt(0xff9999),
                ColorValue.FromUInt(0x663399),
                ColorValue.FromUInt(0xccffff),
                ColorValue.FromUInt(0xffffcc),
                ColorValue.FromUInt(0x660066),
                ColorValue.FromUInt(0x8080ff),
                ColorValue.FromUInt(0xcc6600),
                ColorValue.FromUInt(0xffcccc),
                ColorValue.FromUInt(0x800000),
                ColorValue.FromUInt(0xff00ff),
                ColorValue.FromUInt(0x00ffff),
                ColorValue.FromUInt(0xffff00),
                ColorValue.FromUInt(0x800080),
                ColorValue.FromUInt(0x000080),
                ColorValue.FromUInt(0x808000),
                ColorValue.FromUInt(0xff0000),
                ColorValue.FromUInt(0xffcc00),
                ColorValue.FromUInt(0xffffcc),
                ColorValue.FromUInt(0xccffcc),
                ColorValue.FromUInt(0x99ffff),
                ColorValue.FromUInt(0xffcc99),
                ColorValue.FromUInt(0xcc99ff),
                ColorValue.FromUInt(0xff99cc),
                ColorValue.FromUInt(0x99ccff),
                ColorValue.FromUInt(0xff6633),
                ColorValue.FromUInt(0xcccc33),
                ColorValue.FromUInt(0x00cc99),
                ColorValue.FromUInt(0x00ccff),
                ColorValue.FromUInt(0x0099ff),
                ColorValue.FromUInt(0x0066ff),
                ColorValue.FromUInt(0x996666),
                ColorValue.FromUInt(0x969696),
                ColorValue.FromUInt(0x663300),
                ColorValue.FromUInt(0x669933),
                ColorValue.FromUInt(0x003300),
                ColorValue.FromUInt(0x003333),
                ColorValue.FromUInt(0x003399),
                ColorValue.FromUInt(0x663399),
                ColorValue.FromUInt(0x993333),
                ColorValue.FromUInt(0x333333)
            };

        #endregion

    }

    #region Colour Struct

    /// <summary>
    /// <p>
    /// Represents a colour based on the RGB values and allows use of a number
    /// of methods to manipulate the colour's value without converting it into 
    /// a <see cref="Color"/> struct.
    /// </p>
    /// </summary>
    /// <remarks>
    /// Colour is stored in a colour reference. Each colour is encoded within 4 bytes encoding the values of red,
    /// greeen and blue, the bytes are eencoded in LSB format i.e. 0x00BBGGRR.
    /// </remarks>
    internal struct ColorValue
    {
        /// <summary>
        /// The colour reference value.
        /// </summary>
        public uint  Value;

        #region Constructors

        /// <summary>
        /// Initializes a new <see cref="ColorValue"/> from a colour reference value.
        /// </summary>
        /// <param name="colorInt">The uint value of the colour.</param>
        public ColorValue(uint colorInt)
        {
            Value = colorInt;
        }

        #endregion

        #region Basic methods

        /// <summary>
        /// <p>Returns the underlying int value of a <see cref="ColorValue"/> struct.</p>
        /// </summary>
        /// <param name="cRef">The <see cref="ColorValue"/> to retrieve the value from.</param>
        /// <returns>The underlying value of the <see cref="ColorValue"/> structure.</returns>
        public static uint ToUInt(ColorValue cRef)
        {
            return cRef.Value;
        }

        /// <summary>
        /// Creates a <see cref="ColorValue"/> from a given uint value.
        /// </summary>
        /// <param name="iColor">The value of the <see cref="ColorValue"/>.</param>
        /// <returns>The resultant <see cref="ColorValue"/>.</returns>
        public static ColorValue FromUInt(uint iColor)
        {
            return new ColorValue(iColor);
        }

        /// <summary>
        /// Returns a <see cref="ColorValue"/> struct from an existing <see cref="Color"/> object.
        /// </summary>
        /// <param name="oColor">The <see cref="Color"/> to be converted into a <see cref="ColorValue"/>.</param>
        /// <returns>A building <see cref="ColorValue"/> struct.</returns>
        public static ColorValue FromColor(Color oColor)
        {
            uint retInt = 0;
            uint temp = 0;
            temp = oColor.B;
            // Packs the colour into 0x00BBGGRR; alpha is dropped. For example Color.Orange
            // (255,165,0) becomes 0x0000A5FF.
            retInt |= temp << 16;
            temp = oColor.G;
            retInt |= temp << 8;
            temp = oColor.R;
            retInt |= temp;
            return new ColorValue(retInt);
        }

        /// <summary>
        /// Gets the underlying <see cref="Color"/> struct of the <see cref="ColorValue"/> struct passed in.
        /// </summary>
        /// <param name="cRef">The <see cref="ColorValue"/> to retrieve the <see cref="Color"/> on.</param>
        /// <returns>The <see cref="Color"/> struct that has the same Red, Green and Blue values as the
        /// <see cref="ColorValue"/> struct.</returns>
        public static Color ToColor(ColorValue cRef)
        {
            int b, g, r;
            b = ColorPalette.GetBlue(cRef);
            g = ColorPalette.GetGreen(cRef);
            r = ColorPalette.GetRed(cRef);
            // The alpha of the result is always 255, since the value carries no alpha; the top
            // byte of Value is ignored.
            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Tests if two <see cref="ColorValue">Colours</see> are equal by value.
        /// </summary>
        /// <param name="colA">The <see cref="ColorValue">Colour</see> on the left of the operator.</param>
        /// <param name="colB">The <see cref="ColorValue">Colour</see> on the right of the operator.</param>
        /// <returns><c>true</c> if the <see cref="ColorValue">Colours</see> are equal, otherwise <c>false</c></returns>
        public static bool AreEqual(ColorValue colA, ColorValue colB)
        {
            return (colA.Value == colB.Value);
		}

        /// <summary>
        /// Tests if two <see cref="ColorValue">Colours</see> are inequal by value.
        /// </summary>
        /// <param name="colA">The <see cref="ColorValue">Colour</see> on the left of the operator.</param>
        /// <param name="colB">The <see cref="ColorValue">Colour</see> on the right of the operator.</param>
        /// <returns><c>true</c> if the <see cref="ColorValue">Colours</see> are not equal, otherwise <c>false</c></returns>
        public static bool NotEqual(ColorValue colA, ColorValue colB)
        {
            return (!ColorValue.AreEqual(colA, colB));
		}

        /// <summary>
        /// Determines if the <see cref="ColorValue">Colours</see> are equal.
        /// </summary>
        /// <param name="obj">The object to check equality with.</param>
        /// <returns><c>true</c> if the objects are equal; otherwise <c>false</c>.</returns>
        public override bool Equals(Object obj)
        {
            // Any non-ColorValue object makes the unboxing cast throw, and that is turned into
            // false here.
            try
            {
                if (ReferenceEquals(obj, null))
                {
                    return false;
                }
                ColorValue other = (ColorValue) obj;
                return (other.Value == Value);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Hashes on Value alone, consistent with Equals, so equal colours fall into the same hash
        /// bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Value.GetHashCode();
        }
        #endregion
    }

    #endregion
}
