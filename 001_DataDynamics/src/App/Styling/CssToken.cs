namespace App.Styling
{
	/// <summary>
	/// A container for token data.
	/// </summary>
	internal struct CssToken
	{
		/// <summary>
		/// A value type, so the scanner takes it by ref and fills it in place.
		/// </summary>
		public CssTokenKind	tokenType;
		public char			symbol;
		public string		text;
		public float		fNumeric;
		public bool			bInteger;
		public int			numeric;

		/// <summary>
		/// Whether the token is a dimension or a zero number.
		/// </summary>
		public bool IsDimension() {
			// A unitless zero counts as a length, since CSS allows "0" without a unit.
			return tokenType == CssTokenKind.eDimension 
				|| (tokenType == CssTokenKind.eNumeric && fNumeric == 0.0f);
		}


		/// <summary>
		/// Whether the token is the given symbol.
		/// </summary>
		/// <param name="aSymbol">The symbol to compare with.</param>
		public bool IsSymbol(char aSymbol) {
			return tokenType == CssTokenKind.eSymbol && symbol == aSymbol;
		}


		/// <summary>
		/// Append the token's text form to the buffer.
		/// </summary>
		/// <param name="aBuffer">The buffer to append to.</param>
		public void AppendValueToString (ref System.Text.StringBuilder aBuffer) {
			switch (tokenType) {
				case CssTokenKind.eAtKeyword:
					aBuffer.Append('@');
					aBuffer.Append(text);
					break; 
				case CssTokenKind.eIdent:
					aBuffer.Append(text);
					break;
				case CssTokenKind.eFunction:
					aBuffer.Append(text);
					break;
				case CssTokenKind.eTokenWhiteSpace:
					aBuffer.Append(text);
					break;
				case CssTokenKind.eBlockFunction:
					aBuffer.Append(text);
					break;
				case CssTokenKind.eBlockEnd:
					aBuffer.Append(text);
					break;
				case CssTokenKind.eHTMLComment:
					aBuffer.Append(text);
					break;
				case CssTokenKind.eNumeric:
					// Integers print from numeric, all others from fNumeric.
					aBuffer.Append(bInteger ? numeric.ToString() : fNumeric.ToString());
					break;
				case CssTokenKind.ePercentage:
					if (bInteger)
					{
						aBuffer.Append(numeric.ToString());
					}
					else
					{
						aBuffer.Append(fNumeric.ToString());
					}
					aBuffer.Append('%');
					break;
				case CssTokenKind.eDimension:
					if (bInteger)
					{
						aBuffer.Append(numeric.ToString());
					}
					else
					{
						aBuffer.Append(fNumeric.ToString());
					}
					aBuffer.Append(text);
					break;
				case CssTokenKind.eString:
					// symbol holds the opening quote. text is written as is, with no escapes
					// added.
					aBuffer.Append(symbol);
					aBuffer.Append(text);
					aBuffer.Append(symbol);
					break;
				case CssTokenKind.eSymbol:
					aBuffer.Append(symbol);
					break;
				case CssTokenKind.eHexcolor:
					aBuffer.Append('#');
					aBuffer.Append(text);
					break;
				case CssTokenKind.eIncludes:
					aBuffer.Append('~');
					aBuffer.Append('=');
					break;
				case CssTokenKind.eDashMatch:
					aBuffer.Append('|');
					aBuffer.Append('=');
					break;
				// Types not listed append nothing.
				default:
					break;
			}//end switch
		}	//end AppendValueToString
	}	//end struct CssToken
}
