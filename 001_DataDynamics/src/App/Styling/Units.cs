namespace App.Styling
{
	/// <summary>
	/// Length conversions that go through points, at 20 twips per point, into twips.
	/// </summary>
	internal class Units
	{
		private const float aTwipsPerPoint = 20;
		private const float aRoundingDelta = 0.5f;

		public Units()
		{
		}



		// ------------------- conversion method section ---------------------
		/// <summary>
		/// convert Inches into Twips (1440 Twips = 1 Inch)
		/// </summary>
		/// <param name="fInches">Inches to be converted</param>
		/// <returns>Twips</returns>
		public static float InchesToTwips(float fInches)
		{
			// 72 points per inch times 20 gives 1440 twips per inch.
			return UnitsToTwips( fInches, 72);
		}

		/// <summary>
		/// convert Feet into Twips (17,280 Twips = 1 Foot)
		/// </summary>
		/// <param name="fFeet">Feet to be converted</param>
		/// <returns>Twips</returns>
		public static float FeetToTwips(float fFeet)
		{
			return UnitsToTwips( fFeet, 864);
		}

		/// <summary>
		/// convert Miles into Twips (91,238,400 Twips = 1 Mile)
		/// </summary>
		/// <param name="fMiles">Miles to be converted</param>
		/// <returns>Twips</returns>
		public static float MilesToTwips(float fMiles)
		{
			return UnitsToTwips( fMiles, 4561920);
		}

		/// <summary>
		/// convert Millimeters into Twips (56.6929133855772 Twips = 1 Millimeter)
		/// </summary>
		/// <param name="fMillimeters">Millimeters to be converted</param>
		/// <returns>Twips</returns>
		public static float MillimetersToTwips(float fMillimeters)
		{
			// The factor is points per unit. For example, 1 mm is 2.83464 points, which is about
			// 56.69 twips.
			return UnitsToTwips( fMillimeters, 2.83464f);
		}

		/// <summary>
		/// convert Centimeters into Twips (566.929133855772 Twips = 1 Centimeter)
		/// </summary>
		/// <param name="fCentimeters">Centimeters to be converted</param>
		/// <returns>Twips</returns>
		public static float CentimetersToTwips(float fCentimeters)
		{
			return UnitsToTwips( fCentimeters, 28.346401f);
		}

		/// <summary>
		/// convert Meters into Twips (56692.9133855772 Twips = 1 Meter)
		/// </summary>
		/// <param name="fMeters">Meters to be converted</param>
		/// <returns>Twips</returns>
		public static float MetersToTwips(float fMeters)
		{
			return UnitsToTwips( fMeters, 2834.64f);
		}

		/// <summary>
		/// convert Kilometers into Twips (56,692,913.3855772 Twips = 1 Kilometer)
		/// </summary>
		/// <param name="fKilometers">Kilometers to be converted</param>
		/// <returns>Twips</returns>
		public static float KilometersToTwips(float fKilometers)
		{
			return UnitsToTwips( fKilometers, 2.83464E+06f);
		}

		/// <summary>
		/// convert Picas into Twips (240 Twips = 1 Pica)
		/// </summary>
		/// <param name="fPicas">Picas to be converted</param>
		/// <returns>Twips</returns>
		public static float PicasToTwips(float fPicas)
		{
			return UnitsToTwips( fPicas, 12);
		}

		/// <summary>
		/// convert Didots into Twips (about 21.33 Twips = 1 Didot)
		/// </summary>
		/// <param name="fDidots">Didots to be converted</param>
		/// <returns>Twips</returns>
		public static float DidotsToTwips(float fDidots)
		{
			return UnitsToTwips( fDidots, 1.0666667f);
		}

		/// <summary>
		/// convert Ciceros into Twips (256 Twips = 1 Cicero)
		/// </summary>
		/// <param name="fCiceros">Ciceros to be converted</param>
		/// <returns>Twips</returns>
		public static float CiceroToTwips(float fCiceros)
		{
			return UnitsToTwips( fCiceros, 12.8f);
		}

		//twips -> Y

		/// <summary>
		/// convert Twips into Inches (1440 Twips = 1 Inch)
		/// </summary>
		/// <param name="fTwips">Twips to be inches</param>
		/// <returns>Inches</returns>
		public static float TwipsToInches(float fTwips)
		{
			// The factor here is units per point, divided by 20. For example, 1440 twips ×
			// (0.013888889 / 20) gives 1 inch.
			return TwipsToUnits( fTwips, 0.013888889f);
		}

		/// <summary>
		/// convert Twips into Feet (17,280 Twips = 1 Foot)
		/// </summary>
		/// <param name="fTwips">Twips to be Feet</param>
		/// <returns>Feet</returns>
		public static float TwipsToFeet(float fTwips)
		{
			return TwipsToUnits( fTwips, 0.0011574074f);
		}

		/// <summary>
		/// convert Twips into Miles (91,238,400 Twips = 1 Mile)
		/// </summary>
		/// <param name="fTwips">Twips to be Miles</param>
		/// <returns>Miles</returns>
		public static float TwipsToMiles(float fTwips)
		{
			return TwipsToUnits( fTwips, 2.1920594E-07f);
		}

		/// <summary>
		/// convert Twips into any unit defined by aUnitsPerPoint
		/// </summary>
		/// <param name="aTwips">Source value</param>
		/// <param name="aUnitsPerPoint">units/point ratio</param>
		/// <returns>Desired unit</returns>
		public static float TwipsToUnits(float aTwips, float aUnitsPerPoint)
		{
			// This is the inverse of UnitsToTwips, but it takes the reciprocal factor (units per
			// point), not points per unit.
			return aTwips * (aUnitsPerPoint / aTwipsPerPoint);
		}

		/// <summary>
		/// convert any input value to Twips
		/// </summary>
		/// <param name="aValue">Source value in Points</param>
		/// <param name="aPointsPerUnit">Factor to convert from desired units into points</param>
		/// <returns>Resulting value in Twips</returns>
		public static float UnitsToTwips(float aValue, float aPointsPerUnit)
		{
			return aValue * aPointsPerUnit * aTwipsPerPoint;
		}
		
		/// <summary>
		/// Adds the rounding delta to the value, away from zero
		/// </summary>
		/// <param name="aValue">Floating point value</param>
		/// <returns>Value moved by the rounding delta, truncated to a whole number</returns>
		private static float RoundToInt(float aValue)
		{
			// Negated test: any value that is not >= 0, including NaN, takes the subtract branch.
			if(!(0.0f <= aValue))
			{
				return (float)System.Math.Truncate(aValue - Units.aRoundingDelta);
			}
			return (float)System.Math.Truncate(aValue + Units.aRoundingDelta);
		}

		/// <summary>
		/// Converts poins to Twips
		/// </summary>
		/// <param name="aPoints">Points</param>
		/// <returns>Twips</returns>
		public static float PointsToTwips(float aPoints)
		{
			// This moves the value half a unit away from zero and then truncates, so the result
			// is a whole number. For example, 1.03 points gives 20.6 + 0.5 = 21.1, truncated to 21.
			return RoundToInt(aPoints * aTwipsPerPoint);
		}

		/// <summary>
		/// Converts twips to pixels
		/// </summary>
		/// <param name="aTwips">Twips</param>
		/// <param name="aPixelsPerTwip">Factor to convert from Twips to pixels</param>
		/// <returns>Pixels</returns>
		public static float TwipsToPixels(float aTwips, float aPixelsPerTwip)
		{
			return aTwips * aPixelsPerTwip;
		}

		/// <summary>
		/// Converts pixels to Twips
		/// </summary>
		/// <param name="aPixels">Pixels</param>
		/// <param name="aTwipsPerPixel">Factor to convert from pixels to Twips</param>
		/// <returns>Twips</returns>
		public static float PixelsToTwips(float aPixels, float aTwipsPerPixel)
		{
			return aPixels * aTwipsPerPixel;
		}

	}//END of class






}//END of namespace
