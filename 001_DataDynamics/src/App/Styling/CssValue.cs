/*
 * A mutable value type that pairs a CssUnit tag with a CssValueStorage slot; the unit's numeric
 * range decides which slot has meaning. Units 10 to 14 hold text, Number and Ident hold integers,
 * 80 to 83 hold a colour plus its source text, and high-numbered units hold floats. The int, float
 * and string constructors and setters keep a value only when its unit fits, and otherwise leave it
 * Undefined. The int, float, percent and string getters return 0, 0f or an empty string, rather
 * than throwing, for a slot the unit does not own. CopyFrom and Equals dispatch on these same
 * ranges.
 */
using System;
using System.Drawing;

namespace App.Styling
{
	internal struct CssValue
	{
		/// <summary>
		/// Also exposed through Kind. Writing either one changes only the tag, never the stored
		/// value.
		/// </summary>
		internal CssUnit Unit;
		private CssValueStorage storage;

		public CssUnit Kind
		{
			get
			{
				return this.Unit;
			}
			set
			{
				this.Unit = value;
			}
		}

		public CssValue(CssUnit aUnit)
		{
			this.Unit = aUnit;
			this.storage = default(CssValueStorage);
		}

		/// <summary>
		/// Only Number and Ident accept an integer. Any other unit leaves the value Undefined with
		/// 0 stored, so new CssValue(5, CssUnit.Point) reads back as Undefined.
		/// </summary>
		public CssValue(int aValue, CssUnit aUnit)
		{
			this.Unit = aUnit;
			this.storage = default(CssValueStorage);
			if (CssUnit.Number == aUnit || CssUnit.Ident == aUnit)
			{
				this.storage.IntValue = aValue;
				return;
			}
			this.Unit = CssUnit.Undefined;
			this.storage.IntValue = 0;
		}

		/// <summary>
		/// Accepts units numbered 90 and up; a smaller unit leaves the value Undefined.
		/// </summary>
		public CssValue(float aValue, CssUnit aUnit)
		{
			this.Unit = aUnit;
			this.storage = default(CssValueStorage);
			if (90 <= (int)aUnit)
			{
				this.storage.FloatValue = aValue;
				return;
			}
			this.Unit = CssUnit.Undefined;
			this.storage.IntValue = 0;
		}

		public CssValue(string aValue, CssUnit aUnit)
		{
			this.Unit = aUnit;
			this.storage = default(CssValueStorage);
			if (10 <= (int)aUnit && (int)aUnit <= 14)
			{
				this.storage.StringValue = aValue;
				return;
			}
			this.Unit = CssUnit.Undefined;
			this.storage.IntValue = 0;
		}

		/// <summary>
		/// Stores the colour and its source text under whatever unit is passed, with no range
		/// check. GetStringValue returns that text only while the unit lies in 80 to 83.
		/// </summary>
		public CssValue(CssUnit eColorUnit, Color aValue, string sOriginalSyntax)
		{
			this.Unit = eColorUnit;
			this.storage = default(CssValueStorage);
			this.storage.ColorValue = aValue;
			this.storage.StringValue = sOriginalSyntax;
		}

		/// <summary>
		/// Values in this 80 to 83 range carry a colour, and that is how CssConverter,
		/// GetStringValue, CopyFrom and Equals use this test.
		/// </summary>
		public bool IsAbsoluteLength()
		{
			return 80 <= (int)this.Unit && !(83 < (int)this.Unit);
		}

		public bool IsLengthUnit()
		{
			// These tests compare by enum value, so they include every unit whose number lies
			// between the named bounds, whatever it is called.
			return CssUnit.Inch <= this.Unit && !(CssUnit.Pixel < this.Unit);
		}

		public bool IsFixedLength()
		{
			return CssUnit.Inch <= this.Unit && !(CssUnit.Cicero < this.Unit);
		}

		public bool IsRelativeSize()
		{
			return CssUnit.Em <= this.Unit && !(CssUnit.Pixel < this.Unit);
		}

		public bool IsAngleUnit()
		{
			return 1000 <= (int)this.Unit && !(1002 < (int)this.Unit);
		}

		public bool IsTimeUnit()
		{
			return 2000 <= (int)this.Unit && !(2001 < (int)this.Unit);
		}

		public bool IsFrequencyUnit()
		{
			return 3000 <= (int)this.Unit && !(3001 < (int)this.Unit);
		}

		public int GetIntValue()
		{
			if (this.Unit == CssUnit.Number || this.Unit == CssUnit.Ident)
			{
				return this.storage.IntValue;
			}
			return 0;
		}

		public float GetPercent()
		{
			if (this.Unit == CssUnit.Percent)
			{
				return this.storage.FloatValue;
			}
			return 0f;
		}

		public float GetFloatValue()
		{
			if ((int)this.Unit >= 91)
			{
				return this.storage.FloatValue;
			}
			return 0f;
		}

		public string GetStringValue()
		{
			if (10 <= (int)this.Unit && (int)this.Unit <= 14 || this.IsAbsoluteLength())
			{
				return this.storage.StringValue;
			}
			return string.Empty;
		}

		public Color GetColorValue()
		{
			return this.storage.ColorValue;
		}

		/// <summary>
		/// Returns the result of the matching Units.*ToTwips conversion for each length unit. Only
		/// the pixel case uses aTwipsPerPixel, and non-length units give 0.
		/// </summary>
		public float ToPixels(float aTwipsPerPixel)
		{
			if (this.IsLengthUnit())
			{
				switch (this.Unit)
				{
				case CssUnit.Inch:
					return Units.InchesToTwips(this.storage.FloatValue);
				case CssUnit.Foot:
					return Units.FeetToTwips(this.storage.FloatValue);
				case CssUnit.Mile:
					return Units.MilesToTwips(this.storage.FloatValue);
				case CssUnit.Millimeter:
					return Units.MillimetersToTwips(this.storage.FloatValue);
				case CssUnit.Centimeter:
					return Units.CentimetersToTwips(this.storage.FloatValue);
				case CssUnit.Meter:
					return Units.MetersToTwips(this.storage.FloatValue);
				case CssUnit.Kilometer:
					return Units.KilometersToTwips(this.storage.FloatValue);
				case CssUnit.Point:
					return Units.PointsToTwips(this.storage.FloatValue);
				case CssUnit.Pica:
					return Units.PicasToTwips(this.storage.FloatValue);
				case CssUnit.Didot:
					return Units.DidotsToTwips(this.storage.FloatValue);
				case CssUnit.Cicero:
					return Units.CiceroToTwips(this.storage.FloatValue);
				case CssUnit.Pixel:
					return Units.PixelsToTwips(this.storage.FloatValue, aTwipsPerPixel);
				}
			}
			return 0f;
		}

		/// <summary>
		/// Converts an absolute unit with the matching Units.*ToTwips call, then passes the result
		/// through Units.TwipsToPixels with aPixelsPerTwip. A pixel value returns its stored number
		/// unchanged, and non-length units give 0.
		/// </summary>
		public float ToTwips(float aPixelsPerTwip)
		{
			float num = 0f;
			if (this.IsLengthUnit())
			{
				switch (this.Unit)
				{
				case CssUnit.Inch:
					num = Units.InchesToTwips(this.storage.FloatValue);
					break;
				case CssUnit.Foot:
					num = Units.FeetToTwips(this.storage.FloatValue);
					break;
				case CssUnit.Mile:
					num = Units.MilesToTwips(this.storage.FloatValue);
					break;
				case CssUnit.Millimeter:
					num = Units.MillimetersToTwips(this.storage.FloatValue);
					break;
				case CssUnit.Centimeter:
					num = Units.CentimetersToTwips(this.storage.FloatValue);
					break;
				case CssUnit.Meter:
					num = Units.MetersToTwips(this.storage.FloatValue);
					break;
				case CssUnit.Kilometer:
					num = Units.KilometersToTwips(this.storage.FloatValue);
					break;
				case CssUnit.Point:
					num = Units.PointsToTwips(this.storage.FloatValue);
					break;
				case CssUnit.Pica:
					num = Units.PicasToTwips(this.storage.FloatValue);
					break;
				case CssUnit.Didot:
					num = Units.DidotsToTwips(this.storage.FloatValue);
					break;
				case CssUnit.Cicero:
					num = Units.CiceroToTwips(this.storage.FloatValue);
					break;
				case CssUnit.Pixel:
					return this.storage.FloatValue;
				default:
					return 0f;
				}
				num = Units.TwipsToPixels(num, aPixelsPerTwip);
				return num;
			}
			return 0f;
		}

		/// <summary>
		/// An unsupported unit is not an error here, nor in SetFloatValue or SetStringValue: the
		/// value simply stays reset to Undefined.
		/// </summary>
		public void SetIntValue(int aValue, CssUnit aUnit)
		{
			this.Reset();
			if (CssUnit.Number == aUnit || CssUnit.Ident == aUnit)
			{
				this.Unit = aUnit;
				this.storage.IntValue = aValue;
			}
		}

		public void SetPercent(float aValue)
		{
			this.Reset();
			this.Unit = CssUnit.Percent;
			this.storage.FloatValue = aValue;
		}

		/// <summary>
		/// Every setter starts here. FloatValue is written last, so the storage's kind tag ends as
		/// FloatValue, and ToString of a reset value prints the float 0 rather than an empty
		/// string.
		/// </summary>
		public void Reset()
		{
			this.Unit = CssUnit.Undefined;
			this.storage.StringValue = string.Empty;
			this.storage.ColorValue = Color.Transparent;
			this.storage.IntValue = 0;
			this.storage.FloatValue = 0f;
		}

		public void SetFloatValue(float aValue, CssUnit aUnit)
		{
			this.Reset();
			if (91 <= (int)aUnit)
			{
				this.Unit = aUnit;
				this.storage.FloatValue = aValue;
			}
		}

		public void SetStringValue(string aValue, CssUnit aUnit)
		{
			this.Reset();
			if (10 <= (int)aUnit && (int)aUnit <= 14)
			{
				this.Unit = aUnit;
				this.storage.StringValue = aValue;
			}
		}

		/// <summary>
		/// The colour is stored before the source text, so the storage's kind tag ends as
		/// StringValue and ToString prints the original syntax.
		/// </summary>
		public void SetColorValue(CssUnit eColorUnit, Color aValue, string sOriginalSyntax)
		{
			this.Reset();
			this.Unit = eColorUnit;
			this.storage.ColorValue = aValue;
			this.storage.StringValue = sOriginalSyntax;
		}

		public void SetKeywordOne()
		{
			this.Reset();
			this.Unit = CssUnit.Auto;
		}

		public void SetKeywordTwo()
		{
			this.Reset();
			this.Unit = CssUnit.Inherit;
		}

		public void SetKeywordThree()
		{
			this.Reset();
			this.Unit = CssUnit.None;
		}

		public void SetKeywordFour()
		{
			this.Reset();
			this.Unit = CssUnit.Normal;
		}

		/// <summary>
		/// Produces text such as Unit=[Ident] Value=[2], taking the value part from the storage's
		/// ToString.
		/// </summary>
		public string ToDebugString()
		{
			return new System.Text.StringBuilder().Append("Unit=[").Append(this.Unit.ToString()).Append("] Value=[").Append(this.storage.ToString()).Append("]").ToString();
		}

		public override string ToString()
		{
			return this.storage.ToString();
		}

		public void CopyFrom(CssValue aSource)
		{
			this.Reset();
			// Dispatch order matters: string kinds, then units 50 to 51 as integers, then the
			// colour-bearing range 80 to 83, then percent, then other units below 91 as the unit
			// alone, and anything else is copied through the float setter.
			if (10 <= (int)aSource.Kind && (int)aSource.Kind <= 14)
			{
				this.SetStringValue(aSource.GetStringValue(), aSource.Kind);
				return;
			}
			if (50 <= (int)aSource.Kind && (int)aSource.Kind <= 51)
			{
				this.SetIntValue(aSource.GetIntValue(), aSource.Kind);
				return;
			}
			if (aSource.IsAbsoluteLength())
			{
				this.SetColorValue(aSource.Kind, aSource.GetColorValue(), aSource.GetStringValue());
				return;
			}
			if (aSource.Kind == CssUnit.Percent)
			{
				this.SetPercent(aSource.GetPercent());
				return;
			}
			if ((int)aSource.Kind < 91)
			{
				this.Unit = aSource.Kind;
				return;
			}
			this.SetFloatValue(aSource.GetFloatValue(), aSource.Kind);
		}

		/// <summary>
		/// Casting obj to CssValue throws for any other boxed type, and the inner catch turns that
		/// into false. Values of different kinds are never equal. After that, the kind's range
		/// picks what is compared, and for all remaining kinds both the float and the percent
		/// readings must match, so two Auto values with nothing stored are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			try
			{
				if (ReferenceEquals(obj, null))
				{
					return false;
				}
				CssValue other;
				try
				{
					other = (CssValue)obj;
				}
				catch (Exception)
				{
					return false;
				}
				if (other.Kind != this.Kind)
				{
					return false;
				}
				if (10 <= (int)this.Kind && (int)this.Kind <= 14)
				{
					return this.GetStringValue() == other.GetStringValue();
				}
				if (50 <= (int)this.Kind && (int)this.Kind <= 51)
				{
					return this.GetIntValue() == other.GetIntValue();
				}
				return this.IsAbsoluteLength() ? (this.GetColorValue() == other.GetColorValue()) : (this.GetFloatValue() == other.GetFloatValue() && this.GetPercent() == other.GetPercent());
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Compares through Equals, which boxes valB.
		/// </summary>
		public static bool Equal(CssValue valA, CssValue valB)
		{
			return ReferenceEquals(valA, null) ? ReferenceEquals(valB, null) : valA.Equals(valB);
		}

		public static bool NotEqual(CssValue valA, CssValue valB)
		{
			return ReferenceEquals(valA, null) ? !ReferenceEquals(valB, null) : (!valA.Equals(valB));
		}

		public override int GetHashCode()
		{
			return this.Unit.GetHashCode() ^ base.GetHashCode();
		}
	}
}
