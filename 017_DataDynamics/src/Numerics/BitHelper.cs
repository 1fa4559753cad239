/*
 * Caps a ushort at the largest value that fits in a given number of bits.
 */
namespace Numerics
{
    using System;
    using DataDynamics.SpreadBuilder;

    internal class BitHelper
    {
        public static ushort ClampToBitWidth(ushort theValue, byte numberOfBits)
        {
            // For 3 bits maxVal is 7, so 10 becomes 7 and 5 passes through unchanged.
            ushort maxVal = (ushort)(Math.Pow(2, numberOfBits) - 1);
            if (theValue > maxVal)
                return maxVal;
            else if (theValue < 0)
                return 0;
            else
                return theValue;
        }
    }
}
