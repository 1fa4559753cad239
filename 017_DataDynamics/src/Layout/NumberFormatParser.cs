/*
 * Turns a text value into a double and an Excel number-format string, and offers debug views of a
 * spreadsheet layout. TryParseNumberFormat scans the string once. It records accounting
 * parentheses, a currency symbol, separators, percent and exponent markers, and copies the digits,
 * sign and decimal separator into a buffer that double.Parse reads. The recorded flags then choose
 * one format template, and getNFormatString supplies zero runs that keep leading zeros. The
 * separator and currency helpers all read the culture passed in. TweakDiagnostics tests flag
 * masks, draws rows, columns and cells into a clickable form, and writes column statistics into a
 * DDSheet using a column-letter table built once.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.Collections;
using System.Text;
using System.Windows.Forms;

using DataDynamics.ActiveReports;
using DataDynamics.SpreadBuilder;
using DataDynamics.SpreadBuilder.Cells;

using Layout;
using Units;

namespace Layout
{
	/// <summary>
	/// Holds only read-only static lookups and static methods, so no state carries over from one
	/// parse to the next.
	/// </summary>
	internal class NumberFormatParser
	{
		#region members

		/// <summary>
		/// Symbols accepted as currency under any culture; isCurrencySymbol also accepts the
		/// culture's own symbol on top of these.
		/// </summary>
		private static readonly string[] s_currencySymbols = new string[] {"$", "€", "￥", "£", "¥"}; 
		
		/// <summary>
		/// When a trimmed string starts with this character and ends with accountingEnd, the inner
		/// text is parsed and the result negated.
		/// </summary>
		private static readonly char accountingStart = '(';
		
		private static readonly char accountingEnd = ')';
		
		private static readonly char percentSymbol = '%';

		/// <summary>
		/// A minus is accepted only as the first scanned character, and only once.
		/// </summary>
		private static readonly char s_minus = '-';

		#endregion

		#region static methods

		/// <summary>
		/// Converts inputString to a number and format string.
		/// </summary>
		/// <remarks>
		/// <para>This routine takes in a string that may represent a number. If the string cannot be read as a number, false is returned. 
		/// In this case the number argument is filled in with 0 and format is filled in with "".</para>
		/// <para>A string like "$1,234.56" will be recognized as a number (actually, Excel would regard this as a string unless told specifically
		/// to make it a number).  Parentheses are regarded as accounting format, so "(123)" is regarded as -123.
		/// Percent signs and exponents are recognized as well.</para>
		/// </remarks>
		/// <param name="inputString">a string to be converted into a number and formatting string, if possible.</param>
		/// <param name="number">the numerical equivalent of inputString is filled into this out parameter on return. If inputString cannot be converted 0 is returned.</param>
		/// <param name="format">If inputString can be converted into a number, format will contain an Excel formatting string. Otherwise, format contains "".</param>
		/// <param name="culture">the culture info to use when reading inputString</param>
		/// <returns>Returns true if the string was successfully converted, otherwise false.</returns>
		public static bool TryParseNumberFormat(string inputString, 
			out double number, out string format, CultureInfo culture)
		{
			// The separator helpers read culture without a null check, so this fallback guarantees
			// they receive one within this method.
			if (culture == null)
				culture = CultureInfo.InvariantCulture;

			if(inputString == null)
			{
				number = 0;
				format = "";
				return false;
			}					           
			// Trimming first lets the parenthesis test look at the real first and last characters;
			// a whitespace-only input becomes empty and fails here.
			inputString = inputString.Trim();			
			if (inputString.Length == 0)
			{
				number = 0;
				format = "";
				return false; 
			}
			
			// any type of accounting representation?
			bool isAccounting = false;

			// any type of currency symbol?
			bool isCurrency = false;

			// Cleared by every character that is not skipped and set right after a currency
			// symbol. At the end it is therefore true only when the symbol was the last
			// significant character, as in "1,234.56 €", and the decimal currency formats then
			// place the symbol after the number.
			bool isSymbolOnly= false;
			string theCurrencySymbol = "$";
			// Input position of the decimal separator, or -1 if none. It also serves as the switch
			// that starts counting fraction digits.
			int  indexOfDecimal = -1;
			int numberOfNumbersAfterDecimal =0; // for percent fmting
			// The separator actually matched, either the number or the currency form. After the
			// loop it is used to find the separator again in the buffer.
			string decimalSeperatorString = null; // for loc.
			string thisDecimalSeperatorString = null;
			// Only compared with -1: any group separator selects a grouped pattern. Group
			// separators are never copied into the buffer, so "1,234" is parsed as "1234".
			int indexOfThousandSeperator = -1;
		
			
			// Set only when a minus sign is accepted; a second minus then fails.
			bool hasZeroDigit = false;
			bool hasPercent = false;		
			bool hasExponent = false;			

			char[] theChars = inputString.ToCharArray();
			int inputStringLength = theChars.Length;

			// Receives only what double.Parse should see: digits, one leading minus, the decimal
			// separator and an exponent such as "E+06". Its length is also what the 15-character
			// limit below checks.
			System.Text.StringBuilder theNumberStrBuilder = new System.Text.StringBuilder(25);

			int startLoopIndex = 0;
			int endLoopIndex = inputStringLength;
			// Both parentheses are needed. The scan range then excludes them, so "(123)" is
			// scanned as "123".
			if (theChars[0] == accountingStart && theChars[inputStringLength-1] == accountingEnd)
			{
				isAccounting = true;
				startLoopIndex = 1;
				endLoopIndex = inputStringLength - 1;
			}
			for(int i=startLoopIndex;i<endLoopIndex;i++)
			{
				char theChar = theChars[i];
				string charString = new string(theChar,1);			
				// Whitespace is skipped unless the culture uses that character as a group or
				// decimal separator; the space in "1,234.56 €" contributes nothing.
				if(!Char.IsWhiteSpace(theChar) ||
					IsGroupSeparator(charString, culture) ||
					IsDecimalSeparator(charString, out thisDecimalSeperatorString, culture))
				{
					isSymbolOnly = false;
					// Digits after a decimal separator are counted so that the ungrouped decimal
					// formats can repeat that many places; "1.5" ends up as "0.0".
					if(Char.IsDigit(theChar))
					{
						theNumberStrBuilder.Append(theChar);
						if (indexOfDecimal > -1)
							numberOfNumbersAfterDecimal++;
					}						
					else if (IsGroupSeparator(charString, culture))
						indexOfThousandSeperator = i;	
					else
					{
						thisDecimalSeperatorString = null;
						if (IsDecimalSeparator(charString, out thisDecimalSeperatorString, culture))
						{
							// A second decimal separator rejects the input, which is how
							// "2002.12.25" fails under the invariant culture.
							if (indexOfDecimal > -1)
							{
								// must have already found a decimal seperator
								number = 0;
								format = "";
								return false; // 2 decimal points isn't valid.
							}
							
							decimalSeperatorString = thisDecimalSeperatorString;

							indexOfDecimal = i;
							theNumberStrBuilder.Append(theChar);
						}
						else
						{
							// Only the first currency symbol is taken. A second one falls through
							// to the checks below, matches none of them and fails the parse.
							if(!isCurrency)
							{
								// take care of case where currency symbol
								// is defined by multiple characters
								if (culture.NumberFormat.CurrencySymbol.Length != 1)
								{
									// For a culture symbol longer than one character, that many
									// input characters starting here are joined and compared. Near
									// the end of the input the candidate is cut short.
									string candidateSymbol = string.Empty;
									int indexToLook = Math.Min(i + culture.NumberFormat.CurrencySymbol.Length, theChars.Length);
									for(int j = i; j < indexToLook; j++)
									{
										candidateSymbol += theChars[j].ToString();
									}
									if (isCurrencySymbol(candidateSymbol, culture))
									{
										isCurrency = true;
										theCurrencySymbol = candidateSymbol;
										isSymbolOnly = true;														
										// Leaving i on the symbol's last character lets the loop
										// increment step past the whole symbol.
										i = indexToLook = indexToLook - 1;
										// subtracting cause if this succeeds when we add one to i at the end of the loop
										// we'll be good
										continue;
									}
								}
								// The single-character test also covers the fixed symbols when the
								// multi-character culture symbol did not match.
								if (isCurrencySymbol(charString, culture))
								{
									isCurrency = true;
									theCurrencySymbol = theChar.ToString();
									isSymbolOnly = true;
									continue;
								}
							}				
							if(theChar == s_minus)
							{
								if (hasZeroDigit)
								{
									number = 0;
									format = "";
									return false;
								}
								// Rejects a minus after any scanned character, a currency symbol
								// or skipped space included: "-$5" parses but "$-5" does not.
								if (i > startLoopIndex)
								{
									// no minus signs can be found in the middle of the string
									number = 0;
									format = "";
									return false;
								}
								hasZeroDigit = true;
								theNumberStrBuilder.Append(theChar);
							}	
							else if (theChar == percentSymbol)
							{
								// The percent sign is not buffered and may appear anywhere. It
								// only marks the value for division by 100 later.
								hasPercent = true;
							}
							else if (theChar == 'E' || theChar == 'e')
							{
								// only acceptable if there's at least one character on either side of the 'E'
								if (i > 0 && i < endLoopIndex - 2)
								{
									if (theChars[i+1] == '-' || theChars[i+1] == '+')
									{
										// only acceptable if the exponent is a number
										if (char.IsDigit(theChars[i+2]))
										{
											// Digits of the exponent beyond the first are appended
											// by the digit branch on later passes.
											hasExponent = true;
											// the next char has to be a + or - sign
											theNumberStrBuilder.Append(theChar);
											theNumberStrBuilder.Append(theChars[i+1]);
											theNumberStrBuilder.Append(theChars[i+2]);
											i += 2; // don't need to process the exponent sign or the first exponent digit in the loop.
											continue;

										}
										else
										{
											number = 0;
											format = "";
											return false; // no number after the e-
										}										
									}
								}
								number = 0;
								format = "";
								return false;
							}
							else
							{
								// Any other character ends the parse, such as the letters in
								// "hello world" or the slash in "12/25/2002".
								number = 0;
								format = "";
								return false;
							}												
						}
					}

					
					
				}
				
			}
			
			bool hasLeadingZero = false;
			// Starts as the buffer length and is cut to the characters before the decimal
			// separator. For "000012345.13" that is 12 - 3 = 9, later written as nine zeros.
			int theNumberSize = theNumberStrBuilder.Length;
			if (indexOfDecimal > -1)
			{
				// count only the characters in front of the decimal separator
				string theNumberString = theNumberStrBuilder.ToString();
				int lastSeperatorIndex = theNumberString.LastIndexOf(decimalSeperatorString);
				if (lastSeperatorIndex > -1)
				{
					theNumberSize -= theNumberString.Length - lastSeperatorIndex;
				}
			}
			// An empty buffer means the input held only symbols, spaces, parentheses or percent
			// signs, such as "$", "%" or "()".
			if (theNumberStrBuilder.Length < 1)
			{
				number = 0;
				format = "";
				return false;
			}
			// A leading zero, after an optional minus, makes the formats keep the digit count
			// before the separator as a run of zeros so the zeros stay visible. The minus is
			// removed from that count, so "-0001" gives 4.
			if (theNumberStrBuilder[0] == '0')
			{
				hasLeadingZero = true;
			}
			else if (theNumberStrBuilder.Length > 1 && theNumberStrBuilder[0] == '-' && theNumberStrBuilder[1] == '0')
			{
				hasLeadingZero = true;
				theNumberSize --;
			}

			try
			{
				// NumberStyles.Any with the same culture reads the buffered decimal separator,
				// minus and exponent. Input it cannot parse, such as a lone "-", is caught below.
				number = double.Parse(theNumberStrBuilder.ToString(),
					NumberStyles.Any,
					culture);	
				format = "";
				// The length counts every buffered character (minus, separator and exponent as
				// well as digits). On this path the method returns false with number already
				// parsed and format empty.
				if (theNumberStrBuilder.ToString().Length > 15)
				{
					// Excel only can represent 15 significant digits of a longer string as a double.  By not returning true,
					// we allow AR to export it as a string.  
					return false;
				}
			}
			catch (Exception)
			{
				number = 0;
				format = "";
				return false;									
			}

			// Negation comes after parsing and the length check, so "(1,234.56)" yields -1234.56.
			if (isAccounting)
				number *= -1;
			
			// Currency takes precedence over percent and exponent: a currency string containing %
			// keeps its undivided value. The [$sym-0] token is Excel's bracketed currency literal.
			// "_)" pads a positive value by the width of a parenthesis so it lines up with
			// negatives shown in parentheses.
			if (isCurrency)
			{
				if (indexOfDecimal > -1)
				{
					if (isAccounting)
					{
						// A trailing symbol selects the symbol-after layout, so "(1,234.56 €)"
						// gives "#,##0.00 [$€-0]_);(#,##0.00 [$€-0])".
						if (isSymbolOnly)
						{
							if (hasLeadingZero)
							{
								format = string.Format("{1}.00 [${0}-0]_);({1}0.00 [${0}-0])",
									theCurrencySymbol, getNFormatString(theNumberSize));
							}
							else
							{
								format = string.Format("#,##0.00 [${0}-0]_);(#,##0.00 [${0}-0])",
									theCurrencySymbol);
							}
						}
						else
						{
							if (hasLeadingZero)
							{
								format = string.Format("[${0}-0]{1}.00_);([${0}-0]{1}.00)",
									theCurrencySymbol, getNFormatString(theNumberSize));
							}
							else
							{
								format = string.Format("[${0}-0]#,##0.00_);([${0}-0]#,##0.00)",
									theCurrencySymbol);
							}
						}
					}
					else
					{
						if (isSymbolOnly)
						{
							// Without group separators the zero run stays ungrouped: "000001234.56
							// €" gives "000000000.00 [$€-0]". With separators it is grouped.
							if (indexOfThousandSeperator < 0)
							{
								if (hasLeadingZero)
								{
									format = string.Format("{1}.00 [${0}-0]", theCurrencySymbol, new string('0', theNumberSize));
								}
								else
								{
									format = string.Format("0.00 [${0}-0]",
										theCurrencySymbol);
								}
							}
							else
							{
								if (hasLeadingZero)
								{
									format = string.Format("{1}.00 [${0}-0]", theCurrencySymbol,
										getNFormatString(theNumberSize));
								}
								else
								{
									format = string.Format("#,##0.00 [${0}-0]",
										theCurrencySymbol);
								}
							}	
						}
						else
						{
							// Symbol in front, such as "-$00001,2345.13". The buffer
							// "-000012345.13" gives 9 places before the separator, and the result
							// is "[$$-0]000,000,000.00".
							if (hasLeadingZero)
							{
								format = string.Format("[${0}-0]{1}.00", theCurrencySymbol,
									getNFormatString(theNumberSize));
							}
							else
							{
								format = string.Format("[${0}-0]#,##0.00",
									theCurrencySymbol);
							}
						}
					}
				}
				else 
				{
					// Without a decimal separator isSymbolOnly is not consulted, and the symbol
					// always goes in front.
					if (isAccounting)
					{
						if (indexOfThousandSeperator < 0)
						{
							if (hasLeadingZero)
							{
								format = string.Format("[${0}-0]{1}_);([${0}-0]{1})",
									theCurrencySymbol, new string('0', theNumberSize));
							}
							else
							{
								format = string.Format("[${0}-0]0_);([${0}-0]0)",
									theCurrencySymbol);
							}
						}
						else
						{
							if (hasLeadingZero)
							{
								format = string.Format("[${0}-0]{1}_);([${0}-0]{1})",
									theCurrencySymbol, getNFormatString(theNumberSize));
							}
							else
							{
								format = string.Format("[${0}-0]#,##0_);([${0}-0]#,##0)",
									theCurrencySymbol);
							}
						}
					}
					else
					{
						// A non-accounting currency integer is always grouped: "$1234" gives
						// "[$$-0]#,##0" and "$0001234" gives "[$$-0]0,000,000".
						if (hasLeadingZero)
						{
							format = string.Format("[${0}-0]{1}", theCurrencySymbol,
								getNFormatString(theNumberSize));
						}
						else
						{
							format = string.Format("[${0}-0]#,##0",
								theCurrencySymbol);
						}
					}
				}
				return true;
			}
			else if (hasPercent)
			{
				// The % format multiplies by 100 when it displays a value, so the stored value is
				// divided here: "123.45%" stores 1.2345 and shows with "0.00%".
				if (number != 0.0d)
					number = number / 100.0d;
				if (indexOfDecimal < 0)
				{					
					if (hasLeadingZero)
					{
						// Leading zeros are kept as a count: "-00000000123.45%" has 11 places
						// before the separator, which gives "00000000000.00%".
						format = new string('0', theNumberSize) + "%";
					}
					else
					{
						format = "0" + "%";						
					}
				}
				else
				{					
					if (indexOfThousandSeperator < 0)
					{
						if (hasLeadingZero)
						{
							format = new string('0',theNumberSize) + "." +
								new string('0',numberOfNumbersAfterDecimal) + "%";
						}
						else
						{
							format =  "0."
								+ new string('0', numberOfNumbersAfterDecimal) + "%";
						}
					}
					else
					{
						if (hasLeadingZero)
						{
							format = getNFormatString(theNumberSize) + "." +
								new string('0',numberOfNumbersAfterDecimal) + "%";
						}
						else
						{							
							format = "#,##0." + new string('0', numberOfNumbersAfterDecimal) + "%";
						}
					}
				}
				return true;
			}
			else if (hasExponent)
			{
				// Exponent input always gets two decimals and a two-digit exponent, whatever
				// precision was written; "1.23E+09" stores 1230000000.
				format = "0.00E+00";
				return true;
			}
			else 
			{
				// Plain numbers pick between accounting and signed layouts, and between grouped
				// and ungrouped zero runs.
				if (indexOfDecimal < 0)
				{
					if (isAccounting)
					{
						if (indexOfThousandSeperator < 0)
						{
							if (hasLeadingZero)
							{
								// "(000123)" keeps six places, giving "000000_);(000000)".
								format = string.Format("{0}_);({0})", new string('0', theNumberSize));
							}
							else
							{
								format = "0_);(0)";
							}
						}
						else
						{
							if (hasLeadingZero)
							{
								format = string.Format("{0}0_);({0}0)", getNFormatString(theNumberSize));
							}
							else
							{
								format = "#,##0_);(#,##0)";
							}
						}
					}
					else
					{
						if (indexOfThousandSeperator < 0)
						{
							if (hasLeadingZero)
							{
								format = new string('0', theNumberSize);
							}
							else
							{
								format = "0";
							}
						}
						else
						{
							if (hasLeadingZero)
							{
								format = getNFormatString(theNumberSize);
							}
							else
							{
								format = "#,##0";
							}
						}
					}
					return true;
				}
				else
				{
					// With a decimal separator, the accounting and grouped layouts fix two
					// decimals. Only the plain ungrouped layout repeats the number of fraction
					// digits written.
					if (isAccounting)
					{
						if (indexOfThousandSeperator < 0)
						{
							if (hasLeadingZero)
							{
								format = string.Format("{0}.00_);({0}.00)", new string('0', theNumberSize));
							}
							else
							{
								format = "#,##0.00_);(#,##0.00)";
							}
						}
						else
						{
							if (hasLeadingZero)
							{
								format = string.Format("{0}.00_);({0}.00)", getNFormatString(theNumberSize));
							}
							else
							{
								format = "#,##0.00_);(#,##0.00)";
							}
						}
						return true;
					}
					else
					{
						if (indexOfThousandSeperator < 0)
						{
							if (hasLeadingZero)
							{
								format = new string('0', theNumberSize) + "." +
									new string('0', numberOfNumbersAfterDecimal);
							}
							else
							{
								format = "0." + new string('0', numberOfNumbersAfterDecimal);
							}
						}
						else
						{
							if (hasLeadingZero)
							{
								format = getNFormatString(theNumberSize) + ".00";
							}
							else
							{
								format = "#,##0.00";
							}
						}
						return true;
					}
				}
			}		
		}

		/// <summary>
		/// Fills from the right, writing a comma before every zero after each third one. The array
		/// of twice the count is more than enough, and leftover leading spaces are trimmed. A count
		/// of 4 gives "0,000"; a count of 0 gives an empty string.
		/// </summary>
		private static string getNFormatString(int numberOfZeros)
		{
			// outputs:
			// if numberOfZeros is 10, returns:
			// "0,000,000,000"
			char[] finalChars = new char[numberOfZeros * 2];
			for(int i=0;i<finalChars.Length;i++)
			{
				finalChars[i] = ' ';
			}
			int curZeroCount = 0;
			int lastIndex = finalChars.Length - 1;
			while(curZeroCount < numberOfZeros)
			{				
				// Writes a comma ahead of the 4th, 7th, 10th zero and so on, counting from the
				// right.
				if (curZeroCount > 0 && curZeroCount % 3 == 0)
				{
					finalChars[lastIndex] = ',';
					lastIndex--;
				}
				finalChars[lastIndex] = '0';
				curZeroCount++;
				lastIndex--;
			}
			string rstr = new string(finalChars, 0, finalChars.Length);
			rstr = rstr.TrimStart(new char[]{' '});
			return rstr;

		}

		/// <summary>
		/// Compares whole strings, so a multi-character candidate matches only the culture's symbol
		/// or an identical fixed entry.
		/// </summary>
		private static bool isCurrencySymbol(string c, CultureInfo culture)
		{
			for (int i = 0; i < s_currencySymbols.Length; i++)
			{
				if (s_currencySymbols[i] == c)
					return true;
			}
			// include the local currency symbol
			if (culture != null)
			{
				if (c == culture.NumberFormat.CurrencySymbol)
					return true;
			}
			return false;
		}
		
		/// <summary>
		/// Matches either the number or the currency group separator of culture. culture must not
		/// be null, since its NumberFormat is read directly. A multi-character separator never
		/// equals the single characters the parser passes in.
		/// </summary>
		public static bool IsGroupSeparator(string c, CultureInfo culture)
		{
			if (c == culture.NumberFormat.NumberGroupSeparator || c == culture.NumberFormat.CurrencyGroupSeparator)
				return true;
			return false;
		}

		/// <summary>
		/// Checks the number separator before the currency separator. The out value is the
		/// separator matched, or null when neither matches.
		/// </summary>
		public static bool IsDecimalSeparator(string c, out string decimalSeperator,
			CultureInfo culture)
		{
			if (c == culture.NumberFormat.NumberDecimalSeparator)
			{
				decimalSeperator = culture.NumberFormat.NumberDecimalSeparator;
				return true;
			}
			else if (c == culture.NumberFormat.CurrencyDecimalSeparator)
			{
				decimalSeperator = culture.NumberFormat.CurrencyDecimalSeparator;
				return true;
			}
			decimalSeperator = null;
			return false;
		}

		#endregion

		#region Debugging util

		/// <summary>
		/// test routine that tests the string to number excel methods we have.
		/// Calls to this method are only compiled when the condition DEBUG is defined.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		internal static void RunSelfTests()
		{
			// run each test on an invariant culture.
			TestOneInput("123", true, 123, "0", CultureInfo.InvariantCulture);
			// The cases cover plain, grouped, accounting, leading-zero, currency-before and
			// currency-after, percent and exponent inputs under the invariant culture, then inputs
			// that must be rejected.
			TestOneInput("-123", true, -123, "0", CultureInfo.InvariantCulture);
			TestOneInput("(123)", true, -123, "0_);(0)", CultureInfo.InvariantCulture);
			TestOneInput("000012345", true, 12345, "000000000", CultureInfo.InvariantCulture);
			TestOneInput("1,234.56", true, 1234.56, "#,##0.00", CultureInfo.InvariantCulture);
			TestOneInput("-1,234.56", true, -1234.56, "#,##0.00", CultureInfo.InvariantCulture);
			TestOneInput("(1,234.56)", true, -1234.56, "#,##0.00_);(#,##0.00)",
				CultureInfo.InvariantCulture);
			TestOneInput("1,234,456.78", true, 1234456.78, "#,##0.00", CultureInfo.InvariantCulture);
			TestOneInput("1.5", true, 1.5, "0.0", CultureInfo.InvariantCulture);
			TestOneInput("000012345.13", true, 12345.13, "000000000.00", CultureInfo.InvariantCulture);

			TestOneInput("$1,234.56", true, 1234.56, "[$$-0]#,##0.00", CultureInfo.InvariantCulture);
			TestOneInput("-$1,234.56", true, -1234.56, "[$$-0]#,##0.00", CultureInfo.InvariantCulture);
			TestOneInput("($1,234.56)", true, -1234.56, "[$$-0]#,##0.00_);([$$-0]#,##0.00)",
				CultureInfo.InvariantCulture);
			TestOneInput("-$00001,2345.13", true, -12345.13, "[$$-0]000,000,000.00",
				CultureInfo.InvariantCulture);

			TestOneInput("$1234", true, 1234, "[$$-0]#,##0",
				CultureInfo.InvariantCulture);
			TestOneInput("-$1234", true, -1234, "[$$-0]#,##0",
				CultureInfo.InvariantCulture);
			TestOneInput("($1234)", true, -1234, "[$$-0]0_);([$$-0]0)",
				CultureInfo.InvariantCulture);
			TestOneInput("$0001234", true, 1234, "[$$-0]0,000,000",
				CultureInfo.InvariantCulture);

			TestOneInput("1,234.56 €", true, 1234.56, "#,##0.00 [$€-0]",
				CultureInfo.InvariantCulture);
			TestOneInput("-1,234.56 €", true, -1234.56, "#,##0.00 [$€-0]",
				CultureInfo.InvariantCulture);
			TestOneInput("(1,234.56 €)", true, -1234.56, "#,##0.00 [$€-0]_);(#,##0.00 [$€-0])",
				CultureInfo.InvariantCulture);
			TestOneInput("000001234.56 €", true, 1234.56, "000000000.00 [$€-0]",
				CultureInfo.InvariantCulture);

			
			TestOneInput("123%", true, 1.23, "0%", CultureInfo.InvariantCulture);
			TestOneInput("-123%", true, -1.23, "0%", CultureInfo.InvariantCulture);
			TestOneInput("123.45%", true, 1.2345, "0.00%", CultureInfo.InvariantCulture);
			TestOneInput("-123.45%", true, -1.2345, "0.00%", CultureInfo.InvariantCulture);
			TestOneInput("-00000000123.45%", true, -1.2345, "00000000000.00%", CultureInfo.InvariantCulture);
					
			TestOneInput("1.00E+00", true, 1, "0.00E+00", CultureInfo.InvariantCulture);
			TestOneInput("1.23E+00", true, 1.23, "0.00E+00", CultureInfo.InvariantCulture);
			TestOneInput("-1.23E+00", true, -1.23, "0.00E+00", CultureInfo.InvariantCulture);
			TestOneInput("1.00E+06", true, 1000000, "0.00E+00", CultureInfo.InvariantCulture);
			TestOneInput("1.23E+09", true, 1230000000, "0.00E+00", CultureInfo.InvariantCulture);

			// Exercises the grouping helper, which gives "0", "000", "0,000" and "0,000,000,000"
			// for these counts.
			string str = getNFormatString(1);
			str = getNFormatString(3);
			str = getNFormatString(4);
			str = getNFormatString(10);

			// Letters, two decimal points, slashes and whitespace only must all return false.
			TestOneInput("hello world", false, 0, "", CultureInfo.InvariantCulture);
			TestOneInput("2002.12.25", false, 0, "", CultureInfo.InvariantCulture);
			TestOneInput("12/25/2002", false, 0, "", CultureInfo.InvariantCulture);
			TestOneInput("       ", false, 0, "", CultureInfo.InvariantCulture);

		}
		
		/// <summary>
		/// for tests only
		/// </summary>
		private static void TestOneInput(string test, bool expectedResult, double expectedNumber,
			string expectedFormat, CultureInfo culture)
		{
			bool actualResult = false;
			double actualNumber = 0;
			string actualFormat = "";

			actualResult = TryParseNumberFormat(test, out actualNumber, out actualFormat, culture);
		}
		#endregion

	}
}

namespace DataDynamics.ActiveReports.Export.Xls
{
	/// <summary>
	/// Static debug helpers for the xls layout: flag tests, on-screen pictures of rows, columns and
	/// cells, and a column report written to a sheet.
	/// </summary>
	internal sealed class TweakDiagnostics {

		/// <summary>
		/// Column letters for indexes 0 to 255, "A" through "IV", filled by the static constructor.
		/// </summary>
		private static readonly string[] _columnNames=new string[256];
		static TweakDiagnostics()
		{
			_columnNames[0]="A"; _columnNames[1]="B"; _columnNames[2]="C"; _columnNames[3]="D";
			_columnNames[4]="E"; _columnNames[5]="F"; _columnNames[6]="G"; _columnNames[7]="H";
			_columnNames[8]="I"; _columnNames[9]="J"; _columnNames[10]="K"; _columnNames[11]="L";
			_columnNames[12]="M"; _columnNames[13]="N"; _columnNames[14]="O"; _columnNames[15]="P";
			_columnNames[16]="Q"; _columnNames[17]="R"; _columnNames[18]="S"; _columnNames[19]="T";
			_columnNames[20]="U"; _columnNames[21]="V"; _columnNames[22]="W"; _columnNames[23]="X";
			_columnNames[24]="Y"; _columnNames[25]="Z";
			int highOrder=0;
			for (int x=26;x<_columnNames.Length;x++)
			{
				// The first letter comes from x/26 - 1 and the second from x%26: 26 gives "AA", 52
				// gives "BA" and 255 gives "IV". highOrder never exceeds 8, so it always points at
				// a single letter.
				highOrder=(x/26)-1;
				_columnNames[x]=_columnNames[highOrder]+_columnNames[x%26];
			}
		}
		#region [static] Bit Field Methods
		/// <summary> Checks to see if the tweak has a bit field
		/// </summary>
		internal static bool IsSuppressed(XlsFlagOptions tweakToCheck, XlsFlagOptions tweakValue)
		{
			// True when any bit of tweakValue is also set in tweakToCheck; with a multi-bit value,
			// one shared bit is enough.
			return (tweakToCheck & tweakValue) != 0;
		}

		/// <summary> Checks to see if the tweak has a bit field as an int
		/// </summary>
		internal static bool IsSet(XlsFlagOptions tweakToCheck, int tweakValue)
		{
			// Same test as IsSuppressed, but with the mask given as an int.
			return ((int)tweakToCheck & tweakValue) != 0;
		}


	#endregion

		#region Display using PictureBox control

		public static void TraceLayout(ArrayList rows, ArrayList columns)
		{
			// Collects every cell drawn; it becomes the PictureBox Tag for click hit-testing.
			System.Collections.IList p=new ArrayList();
			// The picture's extent comes from the last row and the last column, so both lists are
			// expected in position order.
			if (rows.Count<1 || columns.Count<1)
				return;
			float bHeight=0.0f,bWidth=0.0f;
			RowLayout lastRow=(RowLayout)rows[rows.Count-1];
			bHeight=lastRow.Position+lastRow.Height;
			ColumnBand lastColumn=(ColumnBand)columns[columns.Count-1];
			bWidth=lastColumn.Left+lastColumn.Width;
			
			// The bitmap is sized in pixels, but after PageUnit is set to Inch all row, column and
			// cell coordinates are drawn as inches.
			Bitmap b=new Bitmap(UnitConverter.InchesToScreenPixels(bWidth),UnitConverter.InchesToScreenPixels(bHeight));
			Graphics g = Graphics.FromImage(b);
			g.PageUnit=System.Drawing.GraphicsUnit.Inch;
			g.Clear(Color.White);
			Pen structBorderPen=new Pen(Color.DarkBlue,0.01f);

			foreach (RowLayout item in rows)
			{
				// Rows are drawn as full-width bands and columns as full-height bands, so the grid
				// shows where they cross.
				g.DrawRectangle(structBorderPen,0,item.Position,bWidth,item.Height);
			}
			Pen columnBorderPen=new Pen(Color.LightGreen,0.01f);

			foreach (ColumnBand cc in columns)
			{
				g.DrawRectangle(columnBorderPen,cc.Left,0,cc.Width,bHeight);
			}
			// An alpha of 25 gives a faint red, so overlapping cells show darker and grid lines
			// stay visible underneath.
			Color fillColor=Color.FromArgb(25,Color.Red);
			Brush fillBrush=new SolidBrush(fillColor);
			Font font=new Font("Arial",6,GraphicsUnit.Point);
			Brush strokeBrush=new SolidBrush(Color.Black);
            StringFormat stringFormat=new StringFormat(StringFormat.GenericTypographic);
			#region сама индикация объектов
			foreach (RowLayout pageItem in rows)
			{
				foreach (LayoutElement item2 in pageItem.Cells)
				{
					p.Add(item2);
					g.FillRectangle(fillBrush, item2.Bounds );
					if (item2 is TextCell)
					{
						TextCell textItem=(TextCell)item2;
						// Clipping to the cell keeps text inside its bounds; ResetClip restores
						// full drawing for the next cell.
						g.SetClip(item2.Bounds);
						g.DrawString(textItem.Content, font, strokeBrush, textItem.Bounds, stringFormat);
						g.ResetClip();
					}
				}
			}
			#endregion
			// Only the Graphics is released; the bitmap stays alive as the PictureBox image.
			g.Dispose();

			System.Windows.Forms.Form f=new System.Windows.Forms.Form();
			f.AutoScroll =true ;
			System.Windows.Forms.PictureBox pb=new System.Windows.Forms.PictureBox();
			pb.SizeMode=System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			pb.Image=b;
			pb.Anchor=System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Left;
			pb.Location=new System.Drawing.Point(0,0);
			pb.MouseUp += new System.Windows.Forms.MouseEventHandler(pb_MouseUp);
			pb.Tag=p;
			f.Controls.Add(pb);
			f.Size=new Size(800,600);
			Screen primaryScreen = Screen.PrimaryScreen;
			f.Location = new Point(primaryScreen.Bounds.Left + (primaryScreen.Bounds.Width - f.Width) / 2,
				primaryScreen.Bounds.Top + (primaryScreen.Bounds.Height - f.Height) / 2);
			// Show does not block, so the form stays open while the caller continues.
			f.Show();
		}

		public static void TraceItems(System.Collections.IList pageItems, string caption)
		{
			float bHeight=0.0f;
			float bWidth=0.0f;

			// The extent is the largest right and bottom edge over all items, measured from the
			// origin.
			foreach (LayoutElement item in pageItems)
			{
				bWidth =Math.Max(item.Bounds.Right,bWidth);
				bHeight=Math.Max(item.Bounds.Bottom,bHeight);
			}
			
			Bitmap b=new Bitmap(UnitConverter.InchesToScreenPixels(bWidth),UnitConverter.InchesToScreenPixels(bHeight));
			Graphics g = Graphics.FromImage(b);
			g.PageUnit=System.Drawing.GraphicsUnit.Inch;
			g.Clear(Color.White);
			Color fillColor=Color.FromArgb(25,Color.Red);
			Brush fillBrush=new SolidBrush(fillColor);
			Font font=new Font("Arial",6,GraphicsUnit.Point);
			Brush strokeBrush=new SolidBrush(Color.Black);
			StringFormat stringFormat=new StringFormat(StringFormat.GenericTypographic);

			foreach (LayoutElement item in pageItems)
			{
				TextCell textItem = item as TextCell;
				// Text is drawn clipped first, and the translucent fill goes on top after the clip
				// is reset. The low alpha keeps the text readable.
				g.SetClip(item.Bounds);
				if (textItem != null)
				{
					g.DrawString(textItem.Content, font, strokeBrush, textItem.Bounds, stringFormat);
				}
				g.ResetClip();
				g.FillRectangle(fillBrush, item.Bounds);
			}
			g.Dispose();

			System.Windows.Forms.Form f=new System.Windows.Forms.Form();
			f.AutoScroll=true;
			System.Windows.Forms.PictureBox pictBox=new System.Windows.Forms.PictureBox();
			pictBox.SizeMode=System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			pictBox.Image=b;
			pictBox.Anchor=System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Left;
			pictBox.Location=new System.Drawing.Point(0,0);
			pictBox.MouseUp += new System.Windows.Forms.MouseEventHandler(pb_MouseUp);
			pictBox.Tag=pageItems;
			f.Controls.Add(pictBox);
			f.Text = caption;
			f.Size=new Size(800,600);
			Screen primaryScreen = Screen.PrimaryScreen;
			f.Location = new Point(primaryScreen.Bounds.Left + (primaryScreen.Bounds.Width - f.Width) / 2,
				primaryScreen.Bounds.Top + (primaryScreen.Bounds.Height - f.Height) / 2);
			f.Show();
		}
		
		private static void pb_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			System.Windows.Forms.Control c=sender as System.Windows.Forms.Control;
			if (c==null)
				return;
			// Works with any control whose Tag holds an IList of layout elements; other senders
			// and tags are ignored.
			System.Collections.IList l=c.Tag as System.Collections.IList;
			if (l==null)
				return;
			foreach (LayoutElement item in l)
			{
				// Dividing pixels by 96 gives inches to match the bounds. Every element containing
				// the point is reported, one message box each.
				PointF p=new PointF(e.X/96.0f,e.Y/96.0f);
				if (item.Bounds.Contains(p))
				{
					Graphics g=c.CreateGraphics();
					try
					{
						Pen pen=new Pen(Color.Red);
						// Under the inch page unit a width of 1 would be an inch; scaling by 1/96
						// makes the outline roughly one pixel wide.
						pen.ScaleTransform(1.0f/96.0f,1.0f/96.0f);
						g.PageUnit=System.Drawing.GraphicsUnit.Inch;
						g.DrawRectangle(pen,item.Bounds.X,item.Bounds.Y,item.Bounds.Width,item.Bounds.Height);
						String s=String.Format("Type=[{0}]\n Bounds:[\n\tTop:{1}\n\tLeft:{2}\n\tRight:{3}\n\tBottom:{4}]",item.GetType().Name,item.Bounds.Top,item.Bounds.Left,item.Bounds.Right,item.Bounds.Bottom);
						System.Windows.Forms.MessageBox.Show(s);
						// The message box blocks until closed, so the outline stays visible
						// meanwhile; Refresh then repaints the image and erases it.
						c.Refresh();
					}
					finally
					{
						if (g!=null)
							g.Dispose();
					}
				}
			}
		}
		#endregion
			
		#region Display using Spreadbuilder

		public static void TraceColumnStatistics(ArrayList cols, 
			DataDynamics.SpreadBuilder.DDSheet destSheet, string sheetName)
		{
			// Row 0 holds column headings and row 1 item headings. After them, each column gets a
			// summary row followed by one row per item, with rowIndex advancing past each.
			int rowIndex = 0;
			destSheet.Name = sheetName;
			DDCell currentCell = destSheet.Cell(rowIndex,0);
			currentCell.SetValue("Column");
			ConfigureColHeaderCell(currentCell,true);
			currentCell = destSheet.Cell(rowIndex,1);
			currentCell.SetValue("Col Position");
			ConfigureColHeaderCell(currentCell,true);
			currentCell = destSheet.Cell(rowIndex,2);
			currentCell.SetValue("Col Width");
			ConfigureColHeaderCell(currentCell,true);
			currentCell = destSheet.Cell(rowIndex,3);
			currentCell.SetValue("# of Items Begining at Col");
			ConfigureColHeaderCell(currentCell,true);
			rowIndex++;
			currentCell = destSheet.Cell(rowIndex,1);
			currentCell.SetValue("Item X");
			ConfigureColItemCell(currentCell,true);
			currentCell = destSheet.Cell(rowIndex,2);
			currentCell.SetValue("Item Y");
			ConfigureColItemCell(currentCell,true);
			currentCell = destSheet.Cell(rowIndex,3);
			currentCell.SetValue("Item Width");
			ConfigureColItemCell(currentCell,true);
			currentCell = destSheet.Cell(rowIndex,4);
			currentCell.SetValue("Item Height");
			ConfigureColItemCell(currentCell,true);
			currentCell = destSheet.Cell(rowIndex,5);
			currentCell.SetValue("Item Type");
			ConfigureColItemCell(currentCell,true);
			currentCell = destSheet.Cell(rowIndex,6);
			currentCell.SetValue("Item Value/Color");
			ConfigureColItemCell(currentCell,true);
			rowIndex++;


			for (int colIndex =0; colIndex < cols.Count; colIndex++)
			{
				ColumnBand curItem = (ColumnBand)cols[colIndex];
				currentCell = destSheet.Cell(rowIndex,0);
				// Letters come from the 256-entry table, so cols can hold at most 256 bands.
				currentCell.SetValue(_columnNames[colIndex]);
				ConfigureColHeaderCell(currentCell,false);
				currentCell = destSheet.Cell(rowIndex,1);
				currentCell.SetValue((double)curItem.Left);
				ConfigureColHeaderCell(currentCell,false);
				currentCell = destSheet.Cell(rowIndex,2);
				currentCell.SetValue((double)curItem.Width);
				ConfigureColHeaderCell(currentCell,false);
				currentCell = destSheet.Cell(rowIndex,3);
				currentCell.SetValue((double)curItem.Items.Count);
				ConfigureColHeaderCell(currentCell,false);
				rowIndex++;
				for (int rowItemIndex = 0; rowItemIndex < curItem.Items.Count; rowItemIndex++)
				{
					LayoutElement innerItem = curItem.Items[rowItemIndex];
					currentCell = destSheet.Cell(rowIndex,1);
					currentCell.SetValue((double)innerItem.Bounds.X);
					ConfigureColItemCell(currentCell,false);
					currentCell = destSheet.Cell(rowIndex,2);
					currentCell.SetValue((double)innerItem.Bounds.Y);
					ConfigureColItemCell(currentCell,false);
					currentCell = destSheet.Cell(rowIndex,3);
					currentCell.SetValue((double)innerItem.Bounds.Width);
					ConfigureColItemCell(currentCell,false);
					currentCell = destSheet.Cell(rowIndex,4);
					currentCell.SetValue((double)innerItem.Bounds.Height);
					ConfigureColItemCell(currentCell,false);
					string cellType = "unknown";
					string cellContent="";
					currentCell = destSheet.Cell(rowIndex,5);
					// The type decides the last two cells: text content, a back colour name, or an
					// empty value for images and other elements.
					if (innerItem is TextCell)
					{
						cellType="text";
						cellContent = ((TextCell)innerItem).Content;
					}
					else if (innerItem is SpacerElement)
					{
						cellType="backcolor";
						cellContent = ((SpacerElement)innerItem).StyleContext.BackColor.ToString();
					}
					else if (innerItem is ImageItem)
					{
						cellType="image";
					}
					else
					{
						cellType="unknown?";
					}
					currentCell.SetValue(cellType);
					ConfigureColItemCell(currentCell,false);
					currentCell = destSheet.Cell(rowIndex,6);
					currentCell.SetValue(cellContent);
					ConfigureColItemCell(currentCell,false);
					
					rowIndex++;
				}
			}
		}

		/// <summary>
		/// Heading cells are bold 12 pt; callers pass wrap true only for the heading row and false
		/// for column summary rows.
		/// </summary>
		private static void ConfigureColHeaderCell(DataDynamics.SpreadBuilder.Cells.DDCell cell, bool wrap)
		{
			cell.FontBold = true;
			cell.FontSize = 12;
			cell.WrapText = wrap;
		}
		
		/// <summary>
		/// Item cells are bold 10 pt; wrap is true only for the item heading row.
		/// </summary>
		private static void ConfigureColItemCell(DataDynamics.SpreadBuilder.Cells.DDCell cell, bool wrap)
		{
			cell.FontBold = true;
			cell.FontSize = 10;
			cell.WrapText = wrap;
		}
		#endregion
	}
}
