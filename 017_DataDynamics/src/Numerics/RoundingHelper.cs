/*
 * Scales an integer by a fraction with rounding, and rounds a double to the nearest multiple of a
 * step.
 */
namespace Numerics
{
    using DataDynamics.SpreadBuilder;
    using System;
	
	internal class RoundingHelper
	{
        #region [ class methods ]
        /// <summary>
        /// The product is taken in 64 bits so it cannot overflow int. Math.Round rounds midpoints
        /// to even. For (10, 2, 3), 20/3 ≈ 6.67 gives 7. A zero denominator returns -1.
        /// </summary>
        internal static int MultiplyDivideRound(int nNumber, int nNumerator, int nDenominator)
		{
			if (nDenominator == 0)
				return -1;
			
			try
			{
				long Number = nNumber;
				long Numerator = nNumerator;
				long Prod = Number * Numerator;
				double div = (double)Prod / (double)nDenominator;
				return (int)Math.Round(div);
			}
			catch(System.Exception)
			{
                return -1;
            }
        }
		
        /// <summary>
        /// For RoundToDelta(7.3, 0.5): div is 14.6, intdiv is 14 and rest is 0.6, which is at least
        /// 0.5, so the result is 15 × 0.5 = 7.5.
        /// </summary>
        internal static double RoundToDelta(double dNum, double dDelta)
		{
			double div = dNum / dDelta;
			double rest;
			
            int intdiv = (int)div;
            rest = div - intdiv;
			if (rest >= 0.5)
				return dDelta * ((double)intdiv + 1.0);
			else
				return dDelta * (double)intdiv;
		}
        
		#endregion
    }
}
