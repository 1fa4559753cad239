/*
 * Turns an expression string into tokens, one per call to NextToken, which moves a shared cursor
 * (position) through expressionText. NextToken skips whitespace and itself recognizes operators,
 * punctuation, string and character literals and keywords. It hands numbers to ScanNumber, which
 * passes 0x literals on to ScanHex, and names to ScanIdentifier. A token's payload is left in
 * shared fields: text in tokenText (read through GetText) and numeric or verbatim-string values in
 * tokenValue (read through Value). Callers must therefore read them after each NextToken and
 * before the next call. PeekToken restores only the cursor, while setting Expression resets both
 * cursor and payload for a new input.
 */
using System;
using System.Globalization;
using System.Text;
using Localization;

namespace ExpressionEngine
{
    /// <summary>
    /// Splits an expression string into lexical tokens.
    /// </summary>
    internal class ExpressionLexer
    {
        #region Token Enum
        /// <summary>
        /// Lexical tokens for expression scanning.
        /// </summary>
        public enum Token
        { 
            /// <summary>
            /// Returned for a lone '?'; there is no two-character form, so "??" yields two
            /// CONDITIONAL tokens in a row.
            /// </summary>
            CONDITIONAL,
            COLON,
            LOGOR,
            BITWISEOR,
            BITWISEXOR,
            BITWISEAND,
            LOGAND,
            /// <summary>
            /// Both '=' and '==' map to this one token; the lexer makes no distinction between the
            /// single and doubled forms.
            /// </summary>
            EQUAL,
            NOTEQUAL,
            LESSTHAN,
            LESSTHAN_OR_EQUAL,
            GREATERTHAN,
            GREATERTHAN_OR_EQUAL,
            IS_KEYWORD,
            AS_KEYWORD,
            LEFT_SHIFT,
            RIGHT_SHIFT,
            PLUS,
            MINUS,
            STAR,
            SLASH,
            MOD,
            LEFTPAREN,
            RIGHTPAREN,
            LEFTBRACKET,
            RIGHTBRACKET,
            BITWISENOT,
            DOT,
            BANG,
            TRUE_KEYWORD,
            FALSE_KEYWORD,
            /// <summary>
            /// Produced by the word null.
            /// </summary>
            NOTHING_KEYWORD,
            /// <summary>
            /// Tag for every integral result, decimal or hex (byte, short, int, uint, long, ulong);
            /// the concrete CLR type is carried in Value.
            /// </summary>
            NUMBERSINGLE,
            /// <summary>
            /// Tag for real results; Value then holds a float for the F suffix, a decimal for M,
            /// and a double for D or no suffix.
            /// </summary>
            NUMBERDOUBLE,
            /// <summary>
            /// A regular "..." literal leaves its translated text in GetText, while a verbatim
            /// @"..." literal leaves its content in Value.
            /// </summary>
            StringValue,
            /// <summary>
            /// The character is exposed through GetText as a one-character string; Value stays
            /// null.
            /// </summary>
            Character,
            /// <summary>
            /// The scanned name is exposed through GetText.
            /// </summary>
            IDENTIFIER,
            Size_Of,
            Type_Of,
            THIS_KEYWORD,
            NEW_KEYWORD,
            VOID,
            COMMA,
            BOOL,
            BYTE,
            CHAR,
            Decimal,
            DOUBLE,
            FLOAT,
            INT,
            LONG,
            OBJECT,
            SBYTE,
            SHORT,
            STRING,
            UINT,
            ULONG,
            USHORT,
            /// <summary>
            /// Returned when the cursor is at or past the end of the text, including when only
            /// whitespace remains.
            /// </summary>
            EndOfInput,
            /// <summary>
            /// Some error paths record a message through SetError first, while failed number parses
            /// return this without one.
            /// </summary>
            Error,
        }
        #endregion

        #region Private Variables
        //data attributes:
        private string errorMessage;							//holds error message for lexxer
        /// <summary>
        /// Set by regular string, character and identifier scans; it is reset to null only after
        /// whitespace is skipped, so an EndOfInput returned before that point leaves the previous
        /// text in place.
        /// </summary>
        private string tokenText = null;				//holds string representing current token
        /// <summary>
        /// Cleared on entry to NextToken, so any token whose scan assigns no payload reports null
        /// here.
        /// </summary>
        private object tokenValue = null;				//holds value of current token
        /// <summary>
        /// Must be non-null before NextToken runs, since its Length is read before any character is
        /// examined.
        /// </summary>
        private string expressionText = null;							//holds text defining the expression
        /// <summary>
        /// Index of the next unread character; a successful token leaves it just past its last
        /// character, while error paths may leave it inside the token.
        /// </summary>
        private int position = 0;							//current char pointer for text expression
        #endregion
               
        #region Constructor
        /// <summary>
        /// constructor for Lexxer class.
        /// </summary>
        /// <param name="expression">Expression to be parsed.</param>
        public ExpressionLexer(string expression)
        {
            // Nothing is scanned here; tokens are produced on demand by NextToken, starting from
            // index 0.
            expressionText = expression;
            position = 0;
        }
        #endregion
        
        #region Interface
        /// <summary>
        /// Current expression to lex.
        /// </summary>
        public string Expression
        {
            get
            {
                return expressionText;
            }
            set
            {
                expressionText = value;
                // Clearing the payload as well as the cursor keeps GetText and Value from
                // reporting a token of the previous expression.
                tokenText = null;
                tokenValue = null;
                position = 0;
                
            }
        }

        /// <summary>
        /// current character position.
        /// </summary>
        public int Position
        {
            get
            {
                return position;
            }
            set
            {
                // No range check is made; a value at or beyond the text length makes the next
                // NextToken return EndOfInput, and a saved earlier value re-scans from there.
                position = value;
            }
        }

        /// <summary>
        /// holds the current token value.
        /// </summary>
        public object Value
        {
            get
            {
                // After a number this is an int, long, uint, ulong, byte, short, float, double or
                // decimal; after a verbatim string it is a string; otherwise null.
                return tokenValue;
            }
        }

        /// <summary>
        /// generates tokens from supplied text.  Call nextToken to start parsing.
        /// </summary>
        /// <returns>token</returns>
        public ExpressionLexer.Token NextToken()
        {
            //vars for holding string bulder data
            StringBuilder stringToken;
            
            //init variables for token generation
            errorMessage = null;							//lexxer error message;
            // Clearing the payload first means errors and EndOfInput report a null Value.
            tokenValue = null;							//holds value of current token string

            //See if we are at the end of the buffer
            if( position >= expressionText.Length )
            {
                // An empty expression returns EndOfInput at once, and further calls at the end
                // keep returning it.
                return Token.EndOfInput;
            }
            // Each two-character lookahead below tests position != lastIndex before reading
            // position+1, so it never indexes past the end.
            int lastIndex = expressionText.Length - 1;
            
            //eat any whitespace
            while( Char.IsWhiteSpace(expressionText[position]) || expressionText[position] == '\r' || expressionText[position] == '\n' )
            {
                // Skipping whitespace may run off the end, in which case trailing blanks count as
                // end of input rather than an error.
                ++position;
                if( position >= expressionText.Length )
                {
                    return Token.EndOfInput;
                }
            }	

            //reestablish variables for token generation after we eat the whitespace
            tokenText = null;							//holds string value of current token
            tokenValue = null;							//holds value of current token string

            // From here each successful case consumes exactly the characters of one token and
            // leaves position on the first character after it.
            char currentChar = expressionText[position];
            switch( currentChar )
            {
                //one or two character conditional or conditional operators
                case '?':					//conditional
                    position++;
                    return Token.CONDITIONAL;
                case ':':					//conditional
                    position++;
                    return Token.COLON;
                case '|':					//or
                    // A doubled bar is the logical operator and a single one is bitwise; for
                    // "a||b" at the first bar, position advances by 2 and LOGOR is returned.
                    if (position != lastIndex && expressionText[position+1] == '|')
                    {
                        position+=2;
                        return Token.LOGOR;
                    }
                    position++;
                    return Token.BITWISEOR;
                case '^':					//xor
                    position++;
                    return Token.BITWISEXOR;
                // Same two-character test as for '|': "&&" gives LOGAND, a lone '&' gives
                // BITWISEAND.
                case '&':					//and
                    if (position != lastIndex && expressionText[position+1] == '&')
                    {
                        position+=2;
                        return Token.LOGAND;
                    }
                    position++;
                    return Token.BITWISEAND;
                case '=':					//equo.
                    // Consumes one or two characters depending on whether a second '=' follows,
                    // but returns EQUAL either way.
                    if (position != lastIndex && expressionText[position+1] == '=')
                        position+=2;
                    else
                        position++;
                    return Token.EQUAL;
                case '!':					//not equo.
                    // '!=' is tested first so that the two-character operator is chosen over the
                    // prefix negation BANG.
                    if (position != lastIndex && expressionText[position+1] == '=')
                    {
                        position+=2;
                        return Token.NOTEQUAL;
                    }
                    position++;
                    return Token.BANG;
                case '<':					//less than or less than equo.
                    // '<=' and '<<' are each tested against the next character before falling back
                    // to plain '<'; for "a<<2" the cursor moves two places and LEFT_SHIFT is
                    // returned. '>' below works the same way.
                    if (position != lastIndex && expressionText[position+1] == '=')
                    {
                        position+=2;
                        return Token.LESSTHAN_OR_EQUAL;
                    }
                    else if (position != lastIndex && expressionText[position+1] == '<')
                    {
                        position+=2;
                        return Token.LEFT_SHIFT;
                    }
                    position++;
                    return Token.LESSTHAN;
                case '>':					//greater than or greater than equo.
                    if (position != lastIndex && expressionText[position+1] == '=')
                    {
                        position+=2;
                        return Token.GREATERTHAN_OR_EQUAL;
                    }
                    else if (position != lastIndex && expressionText[position+1] == '>')
                    {
                        position+=2;
                        return Token.RIGHT_SHIFT;
                    }
                    position++;
                    return Token.GREATERTHAN;
                case '+':
                    position++;
                    return Token.PLUS;
                case '-':
                    position++;
                    return Token.MINUS;
                case '*':
                    position++;
                    return Token.STAR;
                case '/':
                    position++;
                    return Token.SLASH;
                case '%':
                    position++;
                    return Token.MOD;
                case '(':
                    position++;
                    return Token.LEFTPAREN;
                case ')':
                    position++;
                    return Token.RIGHTPAREN;
                case '[':
                    position++;
                    return Token.LEFTBRACKET;
                case ']':
                    position++;
                    return Token.RIGHTBRACKET;
                case '~':
                    position++;
                    return Token.BITWISENOT;
                case '.':
                    // A dot followed by a digit begins a real number such as .5, so it is handed
                    // to ScanNumber without being consumed; any other dot is returned as DOT.
                    if( position != lastIndex && Char.IsDigit(expressionText[position+1]))
                    {
                        return ScanNumber();
                    }
                    position++;
                    return Token.DOT;								
                case ',':
                    position++;
                    return Token.COMMA;
				
                //string and character definitions
                case '\"':
                    // Characters are collected into a builder with backslash escapes translated;
                    // the result goes to GetText, not Value.
                    stringToken = new StringBuilder();
                    position++;
                    while( position <= lastIndex )
                    {
                        if( expressionText[position] == '\\' )
                        {
                            position++;
                            // The escape letter must leave room for a closing quote; if the
                            // backslash or its letter is the last character, the string is
                            // rejected here.
                            if( position >= lastIndex)
                            {
                                SetError( "Expecting valid character or escape sequence in string definition" );
                                return Token.Error;
                            }
                            switch( expressionText[position] )
                            {
                                case '\'':
                                    stringToken.Append("\'");
                                    break;
                                case '\"':
                                    stringToken.Append("\"");
                                    break;
                                case '\\':
                                    stringToken.Append("\\");
                                    break;
                                case '0':
                                    stringToken.Append("\0");
                                    break;
                                case 'a':
                                    stringToken.Append("\a");
                                    break;
                                case 'b':
                                    stringToken.Append("\b");
                                    break;
                                case 'f':
                                    stringToken.Append("\f");
                                    break;
                                case 'n':
                                    stringToken.Append("\n");
                                    break;
                                case 'r':
                                    stringToken.Append("\r");
                                    break;
                                case 't':
                                    stringToken.Append("\t");
                                    break;
                                case 'v':
                                    stringToken.Append("\v");
                                    break;
                                case 'x':
                                    throw new Exception(ResourceStrings.GetString("DDExpressionException4", "not impl"));
                                case 'u':
                                    throw new Exception(ResourceStrings.GetString("DDExpressionException4", "not impl"));
                                case 'U':
                                    throw new Exception(ResourceStrings.GetString("DDExpressionException4", "not impl"));
                                // Any escape letter not listed above returns Error with a message.
                                default:
                                    SetError( "Invalid character escape sequence" );
                                    return Token.Error;
                            }
                        }
                        else if( expressionText[position] == '\"' )
                        {
                            // The closing quote is consumed too, so the next token starts after
                            // it; for example "a\tb" yields the three characters a, tab, b.
                            tokenText = stringToken.ToString();
                            position++;
                            return Token.StringValue;
                        }
                        else
                            stringToken.Append(expressionText[position]);
                        // Advances past either a plain character or, when an escape was handled,
                        // past the escape letter, since position already moved past the backslash.
                        position++;
                    }

                    // Reached when the text ends before a closing double quote.
                    SetError( "String not terminated. Missing double quote" );
                    return Token.Error;
                case '@':
                    // Verbatim form: the @ must be followed directly by a double quote.
                    if( position == lastIndex || expressionText[position+1] != '\"' )
                    {
                        SetError( "Expecting @\" missing double quote" );
                        return Token.Error;
                    }
                    // No escapes are translated; the content runs up to the first double quote
                    // after the opening one.
                    int closingQuote = expressionText.IndexOf( '\"', position+2);
                    if( closingQuote == -1 )
                    {
                        SetError( "Missing quote in string definition " );
                        return Token.Error;
                    }
                    int literalLength = (closingQuote-(position+2));
                    if( literalLength < 0 )
                    {
                        return Token.Error;
                    }
                    // Unlike the regular string case, the content is placed in Value and GetText
                    // stays null.
                    tokenValue = expressionText.Substring( position+2, literalLength);
                    // Skips the @, both quotes and the content: for @"ab" at index 0, closingQuote
                    // is 4, literalLength is 2, and position becomes 5.
                    position += (3+literalLength);
                    return Token.StringValue;
				
                case '\'':
                    position++;
                    // The character and a closing quote must both follow the opening quote, so an
                    // opening quote on the last or second-to-last index is an error.
                    if (position >= lastIndex)
                    {
                        SetError( "Expecting character after single quote" );
                        return Token.Error;
                    }
                    // An empty literal '' is rejected, as are the two specific character codes
                    // tested here.
                    if( expressionText[position] == '\'' || expressionText[position] == 19 || expressionText[position] == (char)16 )
                    {
                        SetError( "Expecting character after single quote" );
                        return Token.Error;
                    }
                    if( expressionText[position] == '\\' )
                    {
                        position ++;
                        // The escape letter cannot be the final character, because the closing
                        // quote would then be missing.
                        if( position == lastIndex )
                        {
                            SetError( "Expecting valid character or escape sequence after single quote" );
                            return Token.Error;
                        }
                        // Accepts the same escapes as regular strings; the translated character is
                        // stored in GetText as a one-character string.
                        switch( expressionText[position] )
                        {
                            case '\'':
                                tokenText = (string)"\'";
                                break;
                            case '\"':
                                tokenText = (string)"\"";
                                break;
                            case '\\':
                                tokenText = (string)"\\";
                                break;
                            case '0':
                                tokenText = (string)"\0";
                                break;
                            case 'a':
                                tokenText = (string)"\a";
                                break;
                            case 'b':
                                tokenText = (string)"\b";
                                break;
                            case 'f':
                                tokenText = (string)"\f";
                                break;
                            case 'n':
                                tokenText = (string)"\n";
                                break;
                            case 'r':
                                tokenText = (string)"\r";
                                break;
                            case 't':
                                tokenText = (string)"\t";
                                break;
                            case 'v':
                                tokenText = (string)"\v";
                                break;
                            case 'x':
                                throw new Exception(ResourceStrings.GetString("DDExpressionException4", "not impl"));
                            case 'u':
                                throw new Exception(ResourceStrings.GetString("DDExpressionException4", "not impl"));
                            case 'U':
                                throw new Exception(ResourceStrings.GetString("DDExpressionException4", "not impl"));
                            default:
                                SetError( "Invalid character escape sequence" );
                                return Token.Error;
                        }
                    }
                    else
                    {
                        tokenText = expressionText[position].ToString();
                    }
                    // Steps onto the expected closing quote; the checks above keep this index
                    // inside the text. For 'a' at index 0, position goes to 1 for the a, then 2
                    // for the quote, and is 3 when Character is returned.
                    position ++;
                    currentChar = expressionText[position];
                    if( currentChar != '\'' )
                    {
                        SetError( "Expecting single quote after character definition" );
                        return Token.Error;
                    }
                    position ++;
                    return Token.Character;
                // Any leading digit starts a number; ScanNumber chooses between integer, real,
                // suffixed and hex forms.
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
				
                    //integer or real number definition
                    return ScanNumber();
                    
                // Everything else is a keyword, an identifier or an invalid character. len caps
                // the lookahead at 7, the length of the longest keyword, decimal, so the Substring
                // calls below stay within the text.
                default:
                    //text checking
                    int len;

                    //minimize key word matching from 7 to however many characters we can get away with
                    if( (lastIndex-position+1)> 7 )
                        len = 7;
                    else 
                        len = lastIndex-position+1;

				
                    //unfortunately C# does not allow switch statements to branch on strings. Switching on the first character
                    // and then checking for the exact match of the string will have to do.
                    string match;
                    // wordEnd marks the end of the run of letters, digits and underscores starting
                    // here, so a keyword is recognized only when it is the whole word.
                    int wordEnd = position;
                    while( wordEnd <= lastIndex && (Char.IsLetterOrDigit(expressionText[wordEnd]) || expressionText[wordEnd] == '_') )
                        wordEnd++;
                    // When the word is not in the keyword list, the switch gets '\0', which
                    // matches no case, so control drops through to identifier scanning. For
                    // example, null switches on 'n' and returns NOTHING_KEYWORD, while nullable is
                    // scanned as an identifier.
                    switch( IsKeyword( expressionText.Substring( position, wordEnd - position ) ) ? currentChar : '\0' )
                    {
                        case 'a':
                            // Keywords are matched only when the whole word is a keyword, so
                            // "assets" and "integer" scan as identifiers.
                            if (position != lastIndex && expressionText[position+1] == 's')
                            {
                                position+=2;
                                return Token.AS_KEYWORD;
                            }
                            break;
                        // The whole word is already known to be a keyword, so these prefix tests
                        // only need to tell apart keywords that share a first letter.
                        case 'b':
                            if (len >= 4)
                            {
                                match = expressionText.Substring( position, 4 );
                                if (match == "bool")
                                {
                                    position+=4;
                                    return Token.BOOL;
                                }
                                if (match == "byte")
                                {
                                    position+=4;
                                    return Token.BYTE;
                                }
                            }
                            break;
                        case 'c':
                            if (len >= 4)
                            {
                                if (expressionText.Substring( position, 4 ) == "char")
                                {
                                    position+=4;
                                    return Token.CHAR;
                                }
                            }
                            break;
                        case 'd':
                            if( len >= 6 && expressionText.Substring( position, 6 ) == "double")
                            {
                                position+=6;
                                return Token.DOUBLE;
                            }
                            if( len >= 7 && expressionText.Substring( position, 7 ) == "decimal")
                            {
                                position+=7;
                                return Token.Decimal;
                            }
                            break;
                        case 'f':
                            if (len >= 5)
                            {
                                match = expressionText.Substring( position, 5 );
                                if (match == "false")
                                {
                                    position+=5;
                                    return Token.FALSE_KEYWORD;
                                }
                                if (match == "float")
                                {
                                    position+=5;
                                    return Token.FLOAT;
                                }
                            }
                            break;
                        case 'i':
                            // "is" is tested before "int"; since the whole word is a keyword, the
                            // second letter alone separates them.
                            if (len >=2 && expressionText[position+1] == 's')
                            {
                                position+=2;
                                return Token.IS_KEYWORD;
                            }
                            if (len>=3 && expressionText[position+1] == 'n' && expressionText[position+2] == 't')
                            {
                                position+=3;
                                return Token.INT;
                            }
                            break;
                        case 'l':
                            if (len >= 4 && expressionText.Substring( position, 4 ) == "long")
                            {
                                position+=4;
                                return Token.LONG;
                            }
                            break;
                        case 'n':
                            // "new" and "null" share a first letter; the word null is reported as
                            // NOTHING_KEYWORD.
                            if (len>=3 && expressionText[position+1] == 'e' && expressionText[position+2] == 'w')
                            {
                                position+=3;
                                return Token.NEW_KEYWORD;
                            }
                            if (len>=4 && expressionText.Substring( position, 4 ) == "null")
                            {
                                position+=4;
                                return Token.NOTHING_KEYWORD;
                            }
                            break;
                        case 'o':
                            if (len>=6 && expressionText.Substring( position, 6 ) == "object")
                            {
                                position+=6;
                                return Token.OBJECT;
                            }
                            break;
                        case 's':
                            if (len>=4)
                            {
                                // Keywords starting with s differ at their second letter, which
                                // picks the candidate before the full comparison; the t and u
                                // branches below work the same way.
                                switch (expressionText[position+1])
                                {
                                    case 'b':
                                        if (len>=5 && expressionText.Substring( position, 5 ) == "sbyte")
                                        {
                                            position+=5;
                                            return Token.SBYTE;
                                        }
                                        break;
                                    case 'h':
                                        if (len>=5 && expressionText.Substring( position, 5 ) == "short")
                                        {
                                            position+=5;
                                            return Token.SHORT;
                                        }
                                        break;
                                    case 'i':
                                        if (len>=6 && expressionText.Substring( position, 6 ) == "sizeof")
                                        {
                                            position+=6;
                                            return Token.Size_Of;
                                        }
                                        break;
                                    case 't':
                                        if (len>=6 && expressionText.Substring( position, 6 ) == "string")
                                        {
                                            position+=6;
                                            return Token.STRING;
                                        }
                                        break;
                                }
                            }
                            break;
                        case 't':
                            if (len>=4)
                            {
                                switch (expressionText[position+1])
                                {
                                    case 'h':
                                        if (len>=4 && expressionText.Substring( position, 4 ) == "this")
                                        {
                                            position+=4;
                                            return Token.THIS_KEYWORD;
                                        }
                                        break;
                                    case 'r':
                                        if (len>=4 && expressionText.Substring( position, 4 ) == "true")
                                        {
                                            position+=4;
                                            return Token.TRUE_KEYWORD;
                                        }
                                        break;
                                    case 'y':
                                        if (len>=6 && expressionText.Substring( position, 6 ) == "typeof")
                                        {
                                            position+=6;
                                            return Token.Type_Of;
                                        }
                                        break;
                                }
                            }
                            break;
                        case 'u':
                            if (len>=4)
                            {
                                switch (expressionText[position+1])
                                {
                                    case 'i':
                                        if (len>=4 && expressionText.Substring( position, 4 ) == "uint")
                                        {
                                            position+=4;
                                            return Token.UINT;
                                        }
                                        break;
                                    case 'l':
                                        if (len>=5 && expressionText.Substring( position, 5 ) == "ulong")
                                        {
                                            position+=5;
                                            return Token.ULONG;
                                        }
                                        break;
                                    case 's':
                                        if (len>=6 && expressionText.Substring( position, 6 ) == "ushort")
                                        {
                                            position+=6;
                                            return Token.USHORT;
                                        }
                                        break;
                                }
                            }
                            break;
                        case 'v':
                            if (len>=4 && expressionText.Substring( position, 4 ) == "void")
                            {
                                position+=4;
                                return Token.VOID;
                            }
                            break;
                    }

                    //check for identifiers, it is not a keyword because we are at this point
                    if( Char.IsDigit( currentChar ) || currentChar == '.' )
                        return ScanNumber();
                    // Underscore may start an identifier even though its Unicode category is not
                    // one of the letter categories tested next.
                    if( currentChar == '_' )
                        return ScanIdentifier();

                    // Identifier starts are the Unicode letter categories plus LetterNumber;
                    // ScanIdentifier repeats this test for the first character.
                    System.Globalization.UnicodeCategory cat = Char.GetUnicodeCategory( currentChar );
                    if(
                        cat == System.Globalization.UnicodeCategory.UppercaseLetter ||
                        cat == System.Globalization.UnicodeCategory.LowercaseLetter ||
                        cat == System.Globalization.UnicodeCategory.TitlecaseLetter ||
                        cat == System.Globalization.UnicodeCategory.ModifierLetter  ||
                        cat == System.Globalization.UnicodeCategory.OtherLetter     ||
                        cat == System.Globalization.UnicodeCategory.LetterNumber    
                    )   //valid start chars for identifiers
                    {
                        return ScanIdentifier();
                    }

                    //somethings wrong, out of data
                    if(position > lastIndex)
                    {
                        return Token.EndOfInput;
                    }
                    //or junk was found
                    SetError( "Unrecognized input token" );
                    // Any other character, such as # or $, returns Error with a message and leaves
                    // position on that character.
                    return Token.Error;

            }
        }
        
        /// <summary>
        /// Generates a string from information in input stream.  Allowable characters are:
        /// letters, digits, and underscores (A -Z a-z 0-9 _).  The string must start with
        /// letter or underscore.
        /// </summary>
        /// <returns>token</returns>
        private Token ScanIdentifier()
        {
            //local storage for stringToken
            StringBuilder stringToken = new StringBuilder();
            
            //helpers - one line saves on Text.Length calls
            int len = expressionText.Length-1;
            char uChar;

            //check first character
            uChar = expressionText[position];
            // The start test matches NextToken's, so digits, combining marks and format characters
            // can only appear after the first character.
            if( uChar == '_' )
            {
                stringToken.Append(uChar);
            }
            else 
            {
                System.Globalization.UnicodeCategory cat = System.Char.GetUnicodeCategory(uChar);
                if( 
                    cat == System.Globalization.UnicodeCategory.UppercaseLetter  ||
                    cat == System.Globalization.UnicodeCategory.LowercaseLetter  ||
                    cat == System.Globalization.UnicodeCategory.TitlecaseLetter  ||
                    cat == System.Globalization.UnicodeCategory.ModifierLetter   ||
                    cat == System.Globalization.UnicodeCategory.OtherLetter      ||
                    cat == System.Globalization.UnicodeCategory.LetterNumber    
                )   //valid start chars for identifiers
                {
                    stringToken.Append(uChar);
                }
                else
                {
                    SetError( "Invalid identifier start character" );
                    return Token.Error;
                }
            }
            
            //increment to next character
            position++;

            //Check rest of string for valid cahracters
            bool scanning = true;
            // Continuation characters add digits, connector punctuation, combining marks and
            // format characters to the start set. The first character outside these ends the name
            // and stays unread: "ab1+c" yields ab1 with position on '+'.
            while( scanning && position <= len )
            {
                //grab uChar and check for type
                uChar = expressionText[position];
                System.Globalization.UnicodeCategory cat = System.Char.GetUnicodeCategory(uChar);
                switch( cat )
                {
                    //Valid start chars can also be valid internal chars
                    case System.Globalization.UnicodeCategory.UppercaseLetter:
                    case System.Globalization.UnicodeCategory.LowercaseLetter:
                    case System.Globalization.UnicodeCategory.TitlecaseLetter:
                    case System.Globalization.UnicodeCategory.ModifierLetter:
                    case System.Globalization.UnicodeCategory.OtherLetter:
                    case System.Globalization.UnicodeCategory.LetterNumber:

                    case System.Globalization.UnicodeCategory.DecimalDigitNumber:
                    case System.Globalization.UnicodeCategory.ConnectorPunctuation:  //'_'
                    case System.Globalization.UnicodeCategory.NonSpacingMark:
                    case System.Globalization.UnicodeCategory.SpacingCombiningMark:
                    case System.Globalization.UnicodeCategory.Format:
                        stringToken.Append(uChar);
                        position++;
                        break;
                    default:
                        scanning = false;
                        break;
                }
            }
            //exit while loop and store identifier
            tokenText = stringToken.ToString();
            // Value stays null for identifiers; the name is read through GetText.
            return Token.IDENTIFIER;
        }

        /// <summary>
        /// Start at an integer - eat it and if we have a 'd' or '.'
        /// we have a floating point number, and if have a 'h' or 'H' we
        /// are dealing with a hexadecimal number.
        /// </summary>
        private Token ScanNumber()
        {
            //save current character for error checking
            char uChar = expressionText[position];
            
            //increment for peeking next character
            int len = expressionText.Length-1;
                           
            //Hex number defined by lead '0x' or '0X'
            //If first char is '0' check second char for 'x' or 'X' to determine if we have a hex number
            if( uChar == '0' && position != len )
            {
                // A leading 0x or 0X hands the digits to ScanHex after skipping the prefix; a 0 on
                // the last index cannot have a prefix and skips this test.
                char hexFlag = expressionText[position+1];
                if(hexFlag == 'x' || hexFlag == 'X')
                {
                    position += 2;   //eat '0x'
                    return ScanHex();
                }
            }

            //temporary storage to build numbers
            bool hasFloat = false;
            // The literal is rebuilt from these pieces. A null piece was absent, while an empty
            // fractionPart means a dot was seen with no digits after it.
            string integerPart = null, fractionPart = null, exponentPart = null;

            //eat the integer part and see what happens
            StringBuilder numberToken;
            // A leading dot comes from NextToken's dot-digit case; integerPart stays null and the
            // fraction step below consumes the dot.
            if (uChar == '.')
                hasFloat = true;
            else
            {
                numberToken = new StringBuilder();
                // If the loop stops at the end of the text, uChar still holds the last digit,
                // which the suffix switch treats as having no suffix.
                while (Char.IsDigit(uChar))
                {
                    numberToken.Append(uChar);
                    position++;
                    if( position > len ) break;
                    uChar = expressionText[position];
                }
                integerPart = numberToken.ToString();
            }

            //if we find a period we have a floating point number
            if( uChar == '.' )      
            {
                // Any dot after the integer digits is consumed as a decimal point, even when no
                // digit follows, so 3.x is lexed as a real number followed by the identifier x.
                position++;
                // A dot at the very end still marks the number as real; for "5." the text parsed
                // is 5.
                if( position > len )
                    hasFloat = true;
                else
                {			
                    uChar = expressionText[position];
                    hasFloat = true;
                    StringBuilder fractionToken = new StringBuilder();
                    while( Char.IsDigit(uChar) )
                    {
                        fractionToken.Append(uChar);
                        position++;
                        if( position > len ) break;
                        uChar = expressionText[position];
                    }
                    fractionPart = fractionToken.ToString();

                }
            }

            //we have floating point numbers with exponentPart
            if( uChar == 'e' || uChar == 'E')
            {
                // An exponent forces a real result. The e, an optional sign and its digits are
                // kept together, so 1.5e-3 is parsed from that exact text as 0.0015.
                hasFloat = true;
                StringBuilder exponentToken = new StringBuilder();
                exponentToken.Append(uChar);

                position++;	
                // The exponent marker, and any sign after it, must be followed by more text; for
                // example, 2e at the end of input returns Error.
                if( position > len )
                {
                    SetError( "Expecting exponent in number definition" );
                    return Token.Error;
                }	
                uChar = expressionText[position];
                if( uChar == '+' || uChar == '-' )
                {
                    exponentToken.Append( uChar );
                    position++;
                }	
                if( position > len )
                {
                    SetError( "Expecting exponent in number definition" );
                    return Token.Error;
                }       
                uChar = expressionText[position];
				
                while( Char.IsDigit(uChar) )
                {
                    exponentToken.Append(uChar);
                    position++;
                    if( position > len ) break;
                    uChar = expressionText[position];
                }
                exponentPart = exponentToken.ToString();
            }

            // The character after the number selects the suffix. Letters not listed, operators and
            // a leftover digit from an end-of-text stop all go to the default case, which leaves
            // that character unread.
            string numbertext;

            //check flags
            switch( uChar )
            {
                case 'U':   //uint , ulong //decimal
                case 'u':
                    // Unsigned suffixes are integral only, so a number with a dot or an exponent
                    // is rejected.
                    if( hasFloat )
                    {
                        SetError( "Incorrect suffix for a real number" );
                        return Token.Error;
                    }
                    // "UL" and "ul" parse the full 64-bit unsigned range as ulong.
                    if( position != len )
                    {
                        uChar = expressionText[position+1];
                        if( uChar == 'L' || uChar == 'l' )
                        {
                            position+=2;
                            numbertext = integerPart==null?"":integerPart;
                            tokenValue = UInt64.Parse( numbertext );
                            return Token.NUMBERSINGLE;
                        }
                    }
                    // A single U gives a uint when the value fits and a ulong otherwise: 5u yields
                    // uint 5 and 5000000000u yields ulong 5000000000.
                    position ++;	
                    numbertext = integerPart==null?"":integerPart;
                    ulong ulResult = UInt64.Parse( numbertext );
                    if( ulResult > UInt32.MaxValue)
                    {
                        tokenValue = ulResult;
                    }
                    else
                    {
                        tokenValue = (uint)ulResult;
                    }
                    return Token.NUMBERSINGLE;
                case 'l':   //int , long
                case 'L':
                    // An L after a real number is rejected just as U is.
                    if( hasFloat )
                    {
                        SetError( "Incorrect suffix for a real number" );
                        return Token.Error;
                    }
                    if( position != len )
                    {
                        uChar = expressionText[position+1];
                        if( uChar == 'L' || uChar == 'l' )
                        {
                            position+=2;
                            numbertext = integerPart==null?"":integerPart;
                            tokenValue = (ulong)UInt32.Parse( numbertext );
                            return Token.NUMBERSINGLE;
                        }
                    }
                    // A single L consumes one character and yields a long even for small values
                    // such as 7L.
                    position ++;
                    numbertext = integerPart==null?"":integerPart;
                    // An 'L' suffix parses with Int64, so values above 9223372036854775807 raise an
                    // overflow exception here rather than returning an Error token.
                    long lResult = Int64.Parse( numbertext );
                    tokenValue = lResult;
                    return Token.NUMBERSINGLE;
                case 'F':	//float
                case 'f':
                    // The text is rebuilt and parsed with the invariant culture, so the decimal
                    // point is always '.' whatever the current culture.
                    numbertext = integerPart==null?"":integerPart;
                    if( fractionPart != null )
                    {
                        numbertext = numbertext + "." + fractionPart;
                    }
                    if( exponentPart != null )
                    {
                        numbertext += exponentPart;
                    }
                    try
                    {
                        tokenValue = Single.Parse( numbertext, CultureInfo.InvariantCulture );
                        // The cursor moves past the suffix only after a successful parse, so on
                        // failure it still points at the F.
                        position++;
                        return Token.NUMBERDOUBLE;
                    }
                    // might fail here if F is part of form like this: 1*F
					catch(Exception) 
					{
                        // No message is recorded for this failure.
                        return Token.Error;
                    }                  
                case 'D':   //double
                case 'd':
                    numbertext = integerPart==null?"":integerPart;
                    if( fractionPart != null )
                    {
                        numbertext = numbertext + "." + fractionPart;
                    }
                    if( exponentPart != null )
                    {
                        numbertext += exponentPart;
                    }
                    try
                    {
                        // Unlike the F case, the suffix is consumed before parsing, so a failed
                        // parse leaves position past the D.
                        position++;	
                        tokenValue = Double.Parse( numbertext, CultureInfo.InvariantCulture );
                        return Token.NUMBERDOUBLE;
                    }
                    catch(Exception) 
                    {
                        return Token.Error;
                    }
                case 'M':   //decimal
                case 'm':
                    numbertext = integerPart==null?"":integerPart;
                    if( fractionPart != null )
                    {
                        numbertext = numbertext + "." + fractionPart;
                    }
                    // Decimal literals take no exponent: 1e2m reaches here with exponentPart "e2"
                    // and returns Error with a message.
                    if( exponentPart != null )
                    {
                        SetError( "Exponent not allowed in decimal definition" );
                        return Token.Error;
                    }
                    try
                    {
                        position++;	
                        // Decimal.Parse keeps the written digits exactly, so 0.1m yields the
                        // decimal 0.1 rather than a binary approximation.
                        tokenValue = Decimal.Parse(numbertext, CultureInfo.InvariantCulture);
                        return Token.NUMBERDOUBLE;
                    }
                    catch(Exception) 
                    {
                        return Token.Error;
                    }
                default:
                    // An unsuffixed real is a double. This parse has no try block, so an exception
                    // from Double.Parse, for example for 1e+x where exponentPart is only e+,
                    // propagates to the caller.
                    if( hasFloat )
                    {
                        numbertext = integerPart==null?"":integerPart;
                        if( fractionPart != null )
                        {
                            numbertext = numbertext + "." + fractionPart;
                        }
                        if( exponentPart != null )
                        {
                            numbertext += exponentPart;
                        }
                        // Example: .5 arrives with integerPart null, giving the text .5 and the
                        // double 0.5.
                        tokenValue = Double.Parse(numbertext, CultureInfo.InvariantCulture);			
                        return Token.NUMBERDOUBLE;
                    }
                    // An unsuffixed integer takes the first of int, long and ulong that can hold
                    // it: 42 gives int, 3000000000 gives long, 10000000000000000000 gives ulong.
                    try
                    {
                        tokenValue = int.Parse( integerPart );
                        return Token.NUMBERSINGLE;
                    }
                    catch(Exception) 
                    {

                        try
                        {
                            tokenValue = Int64.Parse( integerPart );
                            return Token.NUMBERSINGLE;
                        }
                        catch(Exception) 
                        {
                            try
                            {
                                tokenValue = UInt64.Parse( integerPart );
                                return Token.NUMBERSINGLE;
                            }
                            catch(Exception) 
                            {
                            }
                        }
                    }		    
                    // Reached only when all three integer parses fail, for example for a value
                    // beyond ulong's range; no message is recorded.
                    return Token.Error;
            }
        }

        /// <summary>
        /// Start at Hex number, eat the hex number and place it into the token value
        /// as the smallest fitting integer type.
        /// </summary>
        private Token ScanHex()
        {
            int len = expressionText.Length - 1;

            char uChar;
            
            // Holds each hex digit's value (0 to 15) in order, most significant first; vp counts
            // the digits collected.
            int [] value_p = new int[64];
            int vp = 0;

            // Scanning stops at the first non-hex character or after 64 digits; no suffix is read
            // after hex digits.
            while( position <= len && vp < 64 )
            {
                uChar = expressionText[position];
                if( uChar >= '0' && uChar <= '9' )
                {
                    value_p[vp++] = uChar - '0';
                }
                else if( uChar >= 'a' && uChar <= 'f' )
                {
                    value_p[vp++] = ((uChar - 'a') + 10);
                }
                else if( uChar >= 'A' && uChar <= 'F' )
                {
                    value_p[vp++] = ((uChar - 'A') + 10);
                }
                else
                    break;
                position ++;
            }
            // Reaching 64 digits is reported as too large; 9 to 63 digits reach the exception at
            // the end of this method.
            if( vp == 64 )
            {
                SetError( "Hexadecimal number too large" );
                return Token.Error;
            }
            // 0x followed by no hex digit returns Error.
            if( vp == 0 )
            {
                SetError( "Expecting hexadecimal number" );
                return Token.Error;
            }
            // The result type follows the number of digits written, not the value. One or two
            // digits give a byte, so 0xAB is (10 << 4) + 11 = 171 as a byte, while 0x00AB, with
            // four digits, becomes a short.
            if( vp <= 2 )
            {
                byte byResult;
                if( vp == 1 )
                    byResult = (byte)(value_p[0]);
                else
                    byResult = (byte)(((byte)value_p[0] << 4) + (byte)value_p[1]);
                tokenValue = byResult;
                return Token.NUMBERSINGLE;
            }
            else if( vp <= 4 )
            {
                // With three or four digits, a first digit of 7 or less fits a signed short; a
                // higher one would set the sign bit, so an int is used instead. 0x7FFF gives short
                // 32767 and 0x8000 gives int 32768.
                if( value_p[0] <= 7 )
                {
                    short shResult = 0;
                    for( int i = 0; i < vp; i++ )
                    {
                        // Each step shifts in one digit: for 0x1A3 the value goes 1, 26, 419.
                        shResult = (short)(((ushort)shResult << 4) + (ushort)value_p[i]);
                    }
                    tokenValue = shResult;
                    return Token.NUMBERSINGLE;
                }
                else
                {
                    int iResult = 0;
                    for( int i = 0; i < vp; i++ )
                    {
                        iResult = (iResult << 4) + value_p[i];
                    }
                    tokenValue = iResult;
                    return Token.NUMBERSINGLE;
                }
            }
            else if( vp <= 8 )
            {
                // Five to eight digits follow the same rule one size up: a first digit of 7 or
                // less yields an int, otherwise a uint, so 0x7FFFFFFF gives int 2147483647 and
                // 0xFFFFFFFF gives uint 4294967295.
                if( value_p[0] <= 7)
                {
                    int iResult = 0;
                    for( int i = 0; i < vp; i++ )
                    {
                        iResult = (iResult << 4) + value_p[i];
                    }
                    tokenValue = iResult;
                    return Token.NUMBERSINGLE;
                }
                else
                {
                    uint uiResult = 0;
                    for( int i = 0; i < vp; i++ )
                    {
                        // In C# a uint plus an int is computed as a long, so the cast narrows the
                        // sum back to uint.
                        uiResult = (uint)((uiResult << 4) + value_p[i]);
                    }
                    tokenValue = uiResult;
                    return Token.NUMBERSINGLE;
                }
            }
            else
                throw new Exception( ResourceStrings.GetString("DDLexerException1", "64 bit hex not implemented") );
        }		


        /// <summary>
        /// return a string corresponding to current token stream
        /// </summary>
        public string GetText()
        {
            // Holds the text that NextToken stores for regular strings, characters and
            // identifiers.
            return tokenText;
        }             

        #region Peek Functions
        /// <summary>
        /// Peek at next token - used to determine what is beeing defined
        /// </summary>
        public Token PeekToken()
        {
            // Only the cursor is restored; NextToken has already replaced Value and GetText with
            // the peeked token's payload, so read them before peeking. After scanning a in "a+b",
            // peeking returns PLUS, leaves position at 1 and makes GetText null.
            int lastPos = position;
            Token nextTok = NextToken(); 
            position = lastPos;
            return nextTok;
        }
        #endregion
        #endregion

        #region Private Routines
        /// <summary>
        /// private error reporting
        /// </summary>
        private void SetError( string message )
        {
            // NextToken clears this at the start of each call, so it describes only the most
            // recent scan, including one made by PeekToken.
            errorMessage = message;
        }

        /// <summary>
        /// Must hold every word the keyword switch in NextToken matches; a word missing here is
        /// scanned as an identifier even if a case there would recognize it.
        /// </summary>
        private static readonly string[] keywords = { "as", "bool", "byte", "char", "double", "decimal", "false", "float",
            "is", "int", "long", "new", "null", "object", "sbyte", "short", "sizeof", "string",
            "this", "true", "typeof", "uint", "ulong", "ushort", "void" };

        /// <summary>
        /// returns true when the word is one of the keywords matched in NextToken.
        /// </summary>
        private static bool IsKeyword( string word )
        {
            // Linear search with case-sensitive string equality, so words such as Int or NULL are
            // scanned as identifiers.
            return Array.IndexOf( keywords, word ) >= 0;
        }
        #endregion
    }
}
