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
		public SectionKind	tokenType;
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
			return tokenType == SectionKind.eDimension 
				|| (tokenType == SectionKind.eNumeric && fNumeric == 0.0f);
		}


		/// <summary>
		/// Whether the token is the given symbol.
		/// </summary>
		/// <param name="aSymbol">The symbol to compare with.</param>
		public bool IsSymbol(char aSymbol) {
			return tokenType == SectionKind.eSymbol && symbol == aSymbol;
		}


		/// <summary>
		/// Append the token's text form to the buffer.
		/// </summary>
		/// <param name="aBuffer">The buffer to append to.</param>
		public void AppendValueToString (ref System.Text.StringBuilder aBuffer) {
			switch (tokenType) {
				case SectionKind.eAtKeyword:
					aBuffer.Append('@');
					aBuffer.Append(text);
					break; 
				case SectionKind.eIdent:
					aBuffer.Append(text);
					break;
				case SectionKind.eFunction:
					aBuffer.Append(text);
					break;
				case SectionKind.eTokenWhiteSpace:
					aBuffer.Append(text);
					break;
				case SectionKind.eBlockFunction:
					aBuffer.Append(text);
					break;
				case SectionKind.eBlockEnd:
					aBuffer.Append(text);
					break;
				case SectionKind.eHTMLComment:
					aBuffer.Append(text);
					break;
				case SectionKind.eNumeric:
					// Integers print from numeric, all others from fNumeric.
					aBuffer.Append(bInteger ? numeric.ToString() : fNumeric.ToString());
					break;
				case SectionKind.ePercentage:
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
				case SectionKind.eDimension:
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
				case SectionKind.eString:
					// symbol holds the opening quote. text is written as is, with no escapes
					// added.
					aBuffer.Append(symbol);
					aBuffer.Append(text);
					aBuffer.Append(symbol);
					break;
				case SectionKind.eSymbol:
					aBuffer.Append(symbol);
					break;
				case SectionKind.eHexcolor:
					aBuffer.Append('#');
					aBuffer.Append(text);
					break;
				case SectionKind.eIncludes:
					aBuffer.Append('~');
					aBuffer.Append('=');
					break;
				case SectionKind.eDashMatch:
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
