/*
 * Integer and floating-point rounding helpers.
 */
using System;

namespace App.Support
{
    internal class RoundingHelper
    {
        public static int MultiplyThenDivideRounded(int nNumber, int nNumerator, int nDenominator)
        {
            if (nDenominator == 0)
                return -1;

            try
            {
                // The product is formed as a long, so it cannot overflow before dividing. Example:
                // 7 × 3 / 2 = 10.5 rounds to 10, because Math.Round rounds halves to even.
                long nResult		= (long) nNumber * (long) nNumerator;
                double d			= (double) nResult / nDenominator;
				     
                int nRet			= (int) Math.Round( d );
                return nRet;
            }
            catch(Exception e)
            {
                return -1;
            }
        }

        public static double RoundToNearestMultiple(double dNum, double dDelta)
        {
            // Rounds half up on the fractional part of the quotient. Example: 7 with delta 5 gives
            // 1.4, which becomes 5; 2.5 with delta 1 gives 3.
            double dRet = dNum / dDelta;
            int n = (int)dRet;
            double l = dRet - n;
            if (l < 0.5)
                return dDelta * n;
            else
                return dDelta * (n + 1);
        }
    }
}
