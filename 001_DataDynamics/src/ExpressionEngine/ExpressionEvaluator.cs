/*
 * Compiles a text expression into a sequence of opcodes on a ScriptEvaluator and then evaluates
 * it. Parsing is recursive descent with one method per precedence level. Each level parses its
 * operands first and then emits its operator, so the engine receives operations in postfix order.
 * Dotted identifier paths are collected in IDStack and resolved only when the path ends, as a
 * loaded type plus member accesses, or as a named value plus member accesses. The expected order
 * is: set the expression, add named values, Compile, SetContext, then GetResult. Setting
 * Expression afterwards discards any named values and context.
 */
namespace ExpressionEngine {
    using System;
    using System.Collections;
    using System.Text;
    using System.Reflection;

    /// <summary>
    /// Recursive decent parser for expression language.
    /// </summary>
	internal class ExpressionEvaluator {
        #region Private Members
        /// <summary>
        /// Lexer over the current expression text; the parser moves through it with PeekToken and
        /// NextToken, and rewinds it through Position when trying a cast.
        /// </summary>
        private ExpressionLexer Scanner = null;
        /// <summary>
        /// Receives the emitted opcodes; Compile creates a new one each time, and GetResult needs
        /// it to exist.
        /// </summary>
        private ScriptEvaluator Engine = null;
        /// <summary>
        /// Identifier segments of the dotted path being parsed, such as "a", "b", "c" for a.b.c,
        /// held until ParseIDStack turns them into type, identifier and member emits.
        /// </summary>
        private ArrayList IDStack = null;
        /// <summary>
        /// Parse error messages, left null until AddErrText adds the first one.
        /// </summary>
        private ArrayList ErrText = null;
        /// <summary>
        /// Context object set by SetContext and passed as the first argument to Engine.Evaluate.
        /// </summary>
        private object MainObject = null;
        /// <summary>
        /// Values of named values, kept index-aligned with NamedValueNames; both lists are created
        /// together by the first AddNamedValue call.
        /// </summary>
        private ArrayList NamedValueList = null;
        /// <summary>
        /// Names of named values, consulted during parsing by CheckNamedValue to decide whether the
        /// first segment of a path is a named value.
        /// </summary>
        private ArrayList NamedValueNames = null;
        #endregion

        /// <summary>
        /// Leaves Scanner null, so Expression must be assigned before Compile or before the
        /// Expression getter is read.
        /// </summary>
        public ExpressionEvaluator() {
            Init();
        }

        /// <summary>
        /// Init runs first so that every other field starts from its reset state before the lexer
        /// is attached.
        /// </summary>
        public ExpressionEvaluator(string expression) {
            Init();
            this.Scanner = new ExpressionLexer(expression);
        }

        /// <summary>
        /// Resets all parser and evaluation state, including named values and context. Both
        /// constructors and the Expression setter call it.
        /// </summary>
        private void Init() {
            this.Scanner = null;
            this.Engine = null;
            this.ErrText = null;
            this.IDStack = new ArrayList();
            this.MainObject = null;
            this.NamedValueList = null;
            this.NamedValueNames = null;
        }

		/// <summary>
		/// Expression Text
		/// </summary>
        public string Expression {
            // Reads the text back from the lexer, so it needs a Scanner, which is set either by
            // the string constructor or by an earlier assignment.
            get { return Scanner.Expression; }
            set {
                // Reset before attaching the new lexer: the identifier stack, errors, context and
                // named values from a previous expression are all dropped, so AddNamedValue must
                // be called after this assignment.
                Init();
                this.Scanner = new ExpressionLexer(value);
            }
        }

        /// <summary>
        /// Builds a fresh engine, hooks its named-value lookup back to this object, and parses the
        /// whole expression into it. Returns false when a parse step fails, with messages in
        /// ErrText. Unknown identifiers and unsupported constructs throw instead.
        /// </summary>
        public bool Compile() {
            this.Engine = new ScriptEvaluator();
            // Routes the engine's requests for named values through ResolveNamedValue, and from
            // there to this class's GetNamedValue event.
            this.Engine.GetNamedValue += new ScriptEvaluator.NamedValueResolver(this.ResolveNamedValue);
            return ParseExpr();
        }

        /// <summary>
        /// Forwards to whoever handles GetNamedValue; with no handler attached it throws the
        /// localized unknown-identifier exception.
        /// </summary>
        public void ResolveNamedValue(string name, out object result) {
            if (GetNamedValue != null)
                GetNamedValue(name, out result);
			else throw new Exception(Localization.ResourceStrings.GetString("DDExpressionException1", "Unknown script identifier"));
        }

        #region Parser
        /*
            <expr> ::= <logical_OR_expr>
                        |<logical_OR_expr>  ? <logical_OR_expr> : <logical_OR_expr>
        */
        bool ParseExpr() {
            // Top level: a logical-OR expression, optionally followed by a ternary. Both branches
            // are also logical-OR expressions, so a nested ternary inside a branch needs
            // parentheses.
            bool success;

            success = Parse_LogicalOR_Expr();
            if (!success)
                return false;

            // Peek rather than consume: if no '?' follows, the token belongs to the caller, for
            // example a ')' or ',' that an enclosing parse expects.
            ExpressionLexer.Token type = Scanner.PeekToken();

            if (type == ExpressionLexer.Token.CONDITIONAL) {
                Scanner.NextToken();			//>>>>>>>>>Move to next token
                success = Parse_LogicalOR_Expr();
                if (!success) {
                    AddErrText("Expecting expression after '?'");
                    return false;
                }
                type = Scanner.NextToken();			//>>>>>>>>>Move to next token
                if (type != ExpressionLexer.Token.COLON) {
                    AddErrText("Expecting ':' in   expr1 ? expr2 : expr2");
                }
                success = Parse_LogicalOR_Expr();
                if (!success) {
                    AddErrText("Expecting expression ':' ");
                    return false;
                }
                // Emitted after all three operands, so "c ? a : b" yields c, a, b, Conditional.
                Engine.EmitOpcode(ElementKind.Conditional);
                return true;
            }
            return true;
        }

        /*
              <logical_OR_expr> ::=	 <logical_AND_expr>
                                    |<logical_OR_expr>   || <logical_AND_expr>
        */
        private bool Parse_LogicalOR_Expr() {
            bool success;

            // Each binary level has this shape: parse one operand at the next-higher precedence,
            // then loop while this level's operator follows. The loop makes the operators
            // left-associative, so "a || b || c" emits a, b, LogicalOr, c, LogicalOr.
            success = Parse_LogicalAND_Expr();
            if (!success)
                return false;

            while (Scanner.PeekToken() == ExpressionLexer.Token.LOGOR) {
                Scanner.NextToken();			//>>>>>>>>>Move to next token
                success = Parse_LogicalAND_Expr();
                if (!success) {
                    AddErrText("Expection expression after ||");
                    return false;
                }
                // Emitted after the right operand, so the engine sees both operands before the
                // operator.
                Engine.EmitOpcode(ElementKind.LogicalOr);
            }
            return true;
        }

        private bool Parse_LogicalAND_Expr() {
            bool success;

            // '&&' binds tighter than '||' because this level sits below Parse_LogicalOR_Expr.
            success = Parse_Inclusive_OR_Expr();
            if (!success)
                return false;

            while (Scanner.PeekToken() == ExpressionLexer.Token.LOGAND) {
                Scanner.NextToken();			//>>>>>>>>>Move to next token
                success = Parse_Inclusive_OR_Expr();
                if (!success) {
                    AddErrText("Expection expression after &&");
                    return false;
                }
                // Emitted for '&&'.
                Engine.EmitOpcode(ElementKind.And);
            }
            return true;
        }

        private bool Parse_Inclusive_OR_Expr() {
            bool success;

            success = Parse_Exclusive_OR_Expr();
            if (!success)
                return false;

            // Precedence below '^' and above '&&', following the C-style order of the calls.
            while (Scanner.PeekToken() == ExpressionLexer.Token.BITWISEOR) {
                Scanner.NextToken();			//>>>>>>>>>Move to next token
                success = Parse_Exclusive_OR_Expr();
                if (!success) {
                    AddErrText("Expection expression after |");
                    return false;
                }
                Engine.EmitOpcode(ElementKind.BitwiseOr);
            }
            return true;
        }

        private bool Parse_Exclusive_OR_Expr() {
            bool success;

            success = Parse_And_Expr();
            if (!success)
                return false;

            // '^' sits between '|' and '&' in precedence.
            while (Scanner.PeekToken() == ExpressionLexer.Token.BITWISEXOR) {
                Scanner.NextToken();			//>>>>>>>>>Move to next token
                success = Parse_And_Expr();
                if (!success) {
                    AddErrText("Expection expression after ^");
                    return false;
                }
                Engine.EmitOpcode(ElementKind.BitwiseXor);
            }
            return true;
        }

        private bool Parse_And_Expr() {
            bool success;

            success = Parse_Equality();
            if (!success)
                return false;

            // This level handles '&'; the loop emits ElementKind.And after each right operand.
            while (Scanner.PeekToken() == ExpressionLexer.Token.BITWISEAND) {
                Scanner.NextToken();			//>>>>>>>>>Move to next token
                success = Parse_Equality();
                if (!success) {
                    AddErrText("Expection expression after &");
                    return false;
                }
                Engine.EmitOpcode(ElementKind.And);
            }
            return true;
        }

        private bool Parse_Equality() {
            bool success;
            ExpressionLexer.Token type;

            // Equality sits below relational, so "a < b == c" compares the result of a < b with c.
            success = Parse_Relational();
            if (!success)
                return false;

            // Unlike the simpler levels, this loop keeps the operator token in type, because the
            // opcode and the error text depend on which of the two operators was seen.
            while (true) {
                type = Scanner.PeekToken();
                if (type != ExpressionLexer.Token.EQUAL
                  && type != ExpressionLexer.Token.NOTEQUAL)
                    break;

                Scanner.NextToken();			//>>>>>>>>>Move to next token
                success = Parse_Relational();
                if (!success) {
                    if (type == ExpressionLexer.Token.EQUAL)
                        AddErrText("Expection expression after ==");
                    else
                        AddErrText("Expection expression after !=");
                    return false;
                }
                if (type == ExpressionLexer.Token.EQUAL) {
                    Engine.EmitOpcode(ElementKind.Equal);
                } else {
                    Engine.EmitOpcode(ElementKind.NotEqual);
                }
            }
            return true;
        }

        private bool Parse_Relational() {
            bool success;
            ExpressionLexer.Token type;
            string oper;

            // Relational operators include the 'is' and 'as' keywords, so their right-hand side is
            // parsed as a shift expression, like any other operand.
            success = Parse_Shift();
            if (!success)
                return false;

            // oper is read before the token is consumed and used only in the error message below.
            while (true) {
                type = Scanner.PeekToken();
                oper = Scanner.GetText();
                if (type != ExpressionLexer.Token.LESSTHAN
                    && type != ExpressionLexer.Token.LESSTHAN_OR_EQUAL
                    && type != ExpressionLexer.Token.GREATERTHAN
                    && type != ExpressionLexer.Token.GREATERTHAN_OR_EQUAL
                    && type != ExpressionLexer.Token.IS_KEYWORD
                    && type != ExpressionLexer.Token.AS_KEYWORD)
                    break;

                Scanner.NextToken();			//>>>>>>>>>Move to next token
                success = Parse_Shift();
                if (!success) {
                    AddErrText(String.Format("Expection expression after {0}", oper));
                    return false;
                }

                // Exactly one case matches here, because the check above has already limited type
                // to these six tokens.
                switch (type) {
                    case ExpressionLexer.Token.LESSTHAN:
                        Engine.EmitOpcode(ElementKind.LessThan);
                        break;
                    case ExpressionLexer.Token.LESSTHAN_OR_EQUAL:
                        Engine.EmitOpcode(ElementKind.LessThanOrEqual);
                        break;
                    case ExpressionLexer.Token.GREATERTHAN:
                        Engine.EmitOpcode(ElementKind.GreaterThan);
                        break;
                    case ExpressionLexer.Token.GREATERTHAN_OR_EQUAL:
                        Engine.EmitOpcode(ElementKind.GreaterThanOrEqual);
                        break;
                    case ExpressionLexer.Token.IS_KEYWORD:
                        Engine.EmitOpcode(ElementKind.Is);
                        break;
                    case ExpressionLexer.Token.AS_KEYWORD:
                        Engine.EmitOpcode(ElementKind.As);
                        break;
                }
            }
            return true;
        }

        private bool Parse_Shift() {
            bool success;
            ExpressionLexer.Token type;
            string oper;

            // Shift operators apply to additive results, so "a << b + c" shifts a by b + c.
            success = Parse_Additive_Expr();
            if (!success)
                return false;

            while (true) {
                type = Scanner.PeekToken();
                oper = Scanner.GetText();

                if (type != ExpressionLexer.Token.LEFT_SHIFT
                  && type != ExpressionLexer.Token.RIGHT_SHIFT)
                    break;

                Scanner.NextToken();			//>>>>>>>>>Move to next token
                success = Parse_Additive_Expr();
                if (!success) {
                    AddErrText(String.Format("Expection expression after {0}", oper));
                    return false;
                }
                if (type == ExpressionLexer.Token.LEFT_SHIFT) {
                    Engine.EmitOpcode(ElementKind.LeftShift);
                } else {
                    Engine.EmitOpcode(ElementKind.RightShift);
                }
            }
            return true;
        }

        private bool Parse_Additive_Expr() {
            bool success;
            ExpressionLexer.Token type;
            string oper;

            // Parses the left operand at multiplicative precedence. For "1 + 2 * 3" this yields
            // Const 1, Const 2, Const 3, Multiply, Add: the inner level consumes "2 * 3" before
            // the '+' loop emits Add.
            success = Parse_Multiplicative_Expr();
            if (!success)
                return false;

            while (true) {
                type = Scanner.PeekToken();
                oper = Scanner.GetText();

                if (type != ExpressionLexer.Token.PLUS
                  && type != ExpressionLexer.Token.MINUS)
                    break;

                Scanner.NextToken();			//>>>>>>>>>Move to next token
                success = Parse_Multiplicative_Expr();
                if (!success) {
                    AddErrText(String.Format("Expection expression after {0}", oper));
                    return false;
                }

                // MINUS is the only other token that reaches here, so the else branch emits
                // Subtract.
                if (type == ExpressionLexer.Token.PLUS) {
                    Engine.EmitOpcode(ElementKind.Add);
                } else {
                    Engine.EmitOpcode(ElementKind.Subtract);
                }
            }
            return true;
        }

        private bool Parse_Multiplicative_Expr() {
            bool success;
            ExpressionLexer.Token type;
            string oper;

            // Operands of '*', '/' and '%' are unary expressions, so "-a * b" negates a before
            // multiplying.
            success = Parse_Unary_Expr();
            if (!success)
                return false;

            while (true) {
                type = Scanner.PeekToken();
                oper = Scanner.GetText();
                if (type != ExpressionLexer.Token.STAR
                  && type != ExpressionLexer.Token.SLASH
                  && type != ExpressionLexer.Token.MOD)
                    break;

                Scanner.NextToken();			//>>>>>>>>>Move to next token
                success = Parse_Unary_Expr();
                if (!success) {
                    AddErrText(String.Format("Expection expression after {0}", oper));
                    return false;
                }

                switch (type) {
                    case ExpressionLexer.Token.STAR:
                        Engine.EmitOpcode(ElementKind.Multiply);
                        break;
                    case ExpressionLexer.Token.SLASH:
                        Engine.EmitOpcode(ElementKind.Divide);
                        break;
                    case ExpressionLexer.Token.MOD:
                        Engine.EmitOpcode(ElementKind.Modulo);
                        break;
                }
            }
            return true;
        }

        private bool Parse_Unary_Expr() {
            bool success;
            ExpressionLexer.Token type;

            // Prefix operators recurse into this method, so they stack, as in "!-x". Each emits
            // its opcode after its operand.
            type = Scanner.PeekToken();
            switch (type) {
                // Unary plus consumes the token and emits no opcode.
                case ExpressionLexer.Token.PLUS:					// + <unary_expr>
                    Scanner.NextToken();
                    return Parse_Unary_Expr();
                case ExpressionLexer.Token.BANG:                   // ! <unary_expr>
                    Scanner.NextToken();
                    success = Parse_Unary_Expr();
                    Engine.EmitOpcode(ElementKind.Not);
                    return success;
                case ExpressionLexer.Token.BITWISENOT:                   // ~ <unary_expr>
                    Scanner.NextToken();
                    success = Parse_Unary_Expr();
                    Engine.EmitOpcode(ElementKind.BitwiseNot);
                    return success;
                case ExpressionLexer.Token.MINUS:					// - <unary_expr>
                    Scanner.NextToken();
                    success = Parse_Unary_Expr();
                    Engine.EmitOpcode(ElementKind.Negate);
                    return success;
                // A prefix '*' emits Indirection after its operand, the same way as the other
                // prefix operators.
                case ExpressionLexer.Token.STAR:					// * <unary_expr>
                    Scanner.NextToken();
                    success = Parse_Unary_Expr();
                    Engine.EmitOpcode(ElementKind.Indirection);
                    return success;
                // A '(' may start either a cast such as "(int)x" or a parenthesized expression
                // such as "(a+b)", so a cast is tried first.
                case ExpressionLexer.Token.LEFTPAREN:
                    // Saved so that the lexer can be rewound when the cast attempt fails.
                    // Parse_Type may already have consumed identifier tokens, as it does for
                    // "(a+b)".
                    int pos = Scanner.Position;
                    bool cast = Parse_Cast_Expr();
                    if (cast)
                        return cast;
                    // Rewinds to the '(' and drops the cast attempt's error messages;
                    // Parse_primary_Expr then reparses the same text as a parenthesized
                    // expression.
                    Scanner.Position = pos;
                    ErrText.Clear();
                    break;

            }
            return Parse_primary_Expr();
        }

        private bool Parse_Cast_Expr() {
            ExpressionLexer.Token type;
            // The '(' is still pending here, because Parse_Unary_Expr only peeked at it.
            type = Scanner.NextToken();
            if (type != ExpressionLexer.Token.LEFTPAREN) {
                return false;
            }
            Type castType;
            bool ok;
            // An identifier that does not name a loaded type leaves castType null, and that null
            // is what sends "(a+b)" back to the parenthesized-expression path.
            ok = Parse_Type(out castType);
            if (!ok || castType == null) {
                AddErrText("Expecting type in cast expression");
                return false;
            }
            type = Scanner.NextToken();
            if (type != ExpressionLexer.Token.RIGHTPAREN) {
                AddErrText("Expecting ')' in cast expression");
                return false;
            }
            // The operand of a cast is itself a unary expression, so "(int)-x" parses and "(int)a
            // + b" casts only a.
            ok = Parse_Unary_Expr();
            // The conversion is emitted after the operand, in the same postfix order as the
            // operators.
            Engine.EmitConvert(castType);
            return ok;
        }



        private bool Parse_primary_Expr() {
            bool Success;
            ExpressionLexer.Token Token;
            Type LiteralType = null;
            string strValue, strTemp;
            bool bOk;
            int count = 0;
            string strIdentifier;

            // Literals and keyword types are emitted immediately. Identifiers are only pushed on
            // IDStack. After the switch, indexing, invocation and '.' continuation are handled.
            Token = Scanner.PeekToken();
            switch (Token) {
                case ExpressionLexer.Token.TRUE_KEYWORD:
                    Scanner.NextToken();
                    Engine.EmitConstant(true);
                    break;
                case ExpressionLexer.Token.FALSE_KEYWORD:
                    Scanner.NextToken();
                    Engine.EmitConstant(false);
                    break;
                case ExpressionLexer.Token.NOTHING_KEYWORD:
                    Scanner.NextToken();
                    Engine.EmitConstant(null);
                    break;
                // The numeric value is taken from the lexer's Value only after the token is
                // consumed.
                case ExpressionLexer.Token.NUMBERDOUBLE:
                    Scanner.NextToken();
                    Engine.EmitConstant(Scanner.Value);
                    break;
                case ExpressionLexer.Token.NUMBERSINGLE:
                    Scanner.NextToken();
                    Engine.EmitConstant(Scanner.Value);
                    break;
                case ExpressionLexer.Token.Character:
                    Scanner.NextToken();
                    // A character literal emits only the first character of the token text.
                    Engine.EmitConstant(Scanner.GetText()[0]);
                    break;
                case ExpressionLexer.Token.StringValue:
                    Scanner.NextToken();
                    Engine.EmitConstant(Scanner.GetText());
                    break;

                case ExpressionLexer.Token.Size_Of:
                    return Parse_sizeof();

                case ExpressionLexer.Token.Type_Of:
                    if (!Parse_typeof())
                        return false;
                    break;

                case ExpressionLexer.Token.THIS_KEYWORD:
                    Scanner.NextToken();
                    Engine.EmitOpcode(ElementKind.This);
                    break;

                case ExpressionLexer.Token.NEW_KEYWORD:
                    if (!Parse_new())
                        return false;
                    break;

                // Keyword type names such as int or string emit a type reference, which lets a
                // following '.' reach static members as in "int.MaxValue".
                case ExpressionLexer.Token.BOOL:
                    Scanner.NextToken();
                    LiteralType = typeof(bool);
                    Engine.EmitTypeReference(LiteralType);
                    break;
                case ExpressionLexer.Token.Decimal:
                    Scanner.NextToken();
                    LiteralType = typeof(decimal);
                    Engine.EmitTypeReference(LiteralType);
                    break;
                case ExpressionLexer.Token.SBYTE:
                    Scanner.NextToken();
                    LiteralType = typeof(SByte);
                    Engine.EmitTypeReference(LiteralType);
                    break;
                case ExpressionLexer.Token.BYTE:
                    Scanner.NextToken();
                    LiteralType = typeof(Byte);
                    Engine.EmitTypeReference(LiteralType);
                    break;
                case ExpressionLexer.Token.SHORT:
                    Scanner.NextToken();
                    LiteralType = typeof(Int16);
                    Engine.EmitTypeReference(LiteralType);
                    break;
                case ExpressionLexer.Token.USHORT:
                    Scanner.NextToken();
                    LiteralType = typeof(System.UInt16);
                    Engine.EmitTypeReference(LiteralType);
                    break;
                case ExpressionLexer.Token.INT:
                    Scanner.NextToken();
                    LiteralType = typeof(System.Int32);
                    Engine.EmitTypeReference(LiteralType);
                    break;
                case ExpressionLexer.Token.UINT:
                    Scanner.NextToken();
                    LiteralType = typeof(System.UInt32);
                    Engine.EmitTypeReference(LiteralType);
                    break;
                case ExpressionLexer.Token.LONG:
                    Scanner.NextToken();
                    LiteralType = typeof(System.Int64);
                    Engine.EmitTypeReference(LiteralType);
                    break;
                case ExpressionLexer.Token.ULONG:
                    Scanner.NextToken();
                    LiteralType = typeof(System.UInt64);
                    Engine.EmitTypeReference(LiteralType);
                    break;
                case ExpressionLexer.Token.CHAR:
                    Scanner.NextToken();
                    LiteralType = typeof(char);
                    Engine.EmitTypeReference(LiteralType);
                    break;
                case ExpressionLexer.Token.FLOAT:
                    Scanner.NextToken();
                    LiteralType = typeof(System.Single);
                    Engine.EmitTypeReference(LiteralType);
                    break;
                case ExpressionLexer.Token.DOUBLE:
                    Scanner.NextToken();
                    LiteralType = typeof(System.Double);
                    Engine.EmitTypeReference(LiteralType);
                    break;
                case ExpressionLexer.Token.OBJECT:
                    Scanner.NextToken();
                    LiteralType = typeof(System.Object);
                    Engine.EmitTypeReference(LiteralType);
                    break;
                case ExpressionLexer.Token.STRING:
                    Scanner.NextToken();
                    LiteralType = typeof(System.String);
                    Engine.EmitTypeReference(LiteralType);
                    break;

                // An identifier emits nothing yet, because it may be the start of a dotted path
                // that names a type or a named value.
                case ExpressionLexer.Token.IDENTIFIER:
                    Scanner.NextToken();
                    strIdentifier = Scanner.GetText();
                    IDStack.Add(strIdentifier);
                    break;

                // A '(' reaching this point is a parenthesized expression, because
                // Parse_Unary_Expr rewinds to it after a failed cast attempt.
                case ExpressionLexer.Token.LEFTPAREN:
                    Scanner.NextToken();
                    Success = ParseExpr();
                    if (!Success)
                        return false;
                    Token = Scanner.NextToken();
                    if (Token != ExpressionLexer.Token.RIGHTPAREN) {
                        AddErrText("Expecting ) in parenthesized expression");
                        return false;
                    }
                    break;
                // A bracketed field name joins every identifier up to ']' with single spaces, so
                // "[Unit Price]" pushes the single segment "Unit Price".
                case ExpressionLexer.Token.LEFTBRACKET:
                    Scanner.NextToken();
                    Token = Scanner.NextToken();
                    strValue = "";
                    while (Token == ExpressionLexer.Token.IDENTIFIER) {
                        strTemp = Scanner.GetText();
                        if (strValue.Length > 0)
                            strValue += " ";
                        strValue += strTemp;
                        Token = Scanner.NextToken();
                    }
                    if (Token != ExpressionLexer.Token.RIGHTBRACKET) {
                        AddErrText("Expecting ] in field name");
                        return false;
                    }
                    // Empty brackets "[]" are rejected, so only a non-empty name reaches IDStack.
                    if (strValue.Length > 0)
                        IDStack.Add(strValue);
                    else {
                        AddErrText("Expecting field name");
                        return false;
                    }
                    break;

                default:
                    AddErrText("Expecting primary expression");
                    return false;
            }

            // A single postfix '[...]' or '(...)' may follow the primary, and after it a '.'
            // continues the path.
            Token = Scanner.PeekToken();

            //Element Access
            if (Token == ExpressionLexer.Token.LEFTBRACKET) {
                Scanner.NextToken();
                // The pending path is set aside so that identifiers inside the index expressions
                // resolve independently. Without this, "a[b]" would merge b into a's path.
                ArrayList savedIDs = IDStack;
                IDStack = new ArrayList();
                Success = Parse_Expression_List(out count);
                IDStack = savedIDs;
                if (!Success)
                    return false;
                Token = Scanner.NextToken();
                if (Token != ExpressionLexer.Token.RIGHTBRACKET) {
                    AddErrText("Expecting ] in element access");
                    return false;
                }
                // The index expressions have already been emitted by this point; the pending path
                // is resolved next, and then EmitArrayElement takes the index count. For "a[1, 2]"
                // the count is 2.
                ParseIDStack();
                Engine.EmitArrayElement(count);
                Token = Scanner.PeekToken();
            } else if (Token == ExpressionLexer.Token.LEFTPAREN) {
                int argCount = 0;
                // The last segment of the path is the method name. For "System.Math.Max(1, 2)" it
                // is "Max", and the remaining "System", "Math" resolve to the target type.
                strIdentifier = (string)IDStack[IDStack.Count - 1];
                IDStack.RemoveAt(IDStack.Count - 1);

                // The call target is emitted before the arguments. A call with no preceding
                // segments leaves IDStack empty, and ParseIDStack then emits nothing.
                ParseIDStack();
                Scanner.NextToken();

                if (Scanner.PeekToken() != ExpressionLexer.Token.RIGHTPAREN) {
                    bOk = Parse_Argument_List(out argCount);
                    if (!bOk)
                        return false;
                }

                Token = Scanner.NextToken();
                if (Token != ExpressionLexer.Token.RIGHTPAREN) {
                    AddErrText("Expecting ) in invocation expression");
                    return false;
                }
                // The call is emitted by name with its argument count. Overload choice is left to
                // the engine.
                Engine.EmitMethodCall(strIdentifier, argCount);
                Token = Scanner.PeekToken();
            }

            // A '.' recurses into this method, so the next identifier joins the same IDStack path,
            // and a.b.c builds up as three segments before anything is resolved.
            if (Token == ExpressionLexer.Token.DOT) {
                Scanner.NextToken();
                return Parse_primary_Expr();
            }
            // Reached at the end of a path, after any '.' recursion has returned, so the full
            // dotted name is resolved exactly once here.
            ParseIDStack();
            return true;

        }

        /// <summary>
        /// Turns the pending path segments into engine operations: either a type followed by member
        /// accesses, or a named value followed by member accesses. It clears IDStack on success and
        /// throws if nothing in the path resolves.
        /// </summary>
        private void ParseIDStack() {
            string strName;
            StringBuilder strBuilder;
            int index = 0;
            if (IDStack.Count == 0)
                return;

            strBuilder = new StringBuilder();
            int nStackSize = IDStack.Count;
            int nPathCount;
            bool bTypeFound = false;
            int nTypePos = -1;
            string strTypeName = null;
            Type lastType;

            // When the first segment is a named value, the type search is skipped, so a named
            // value takes precedence over a type whose name starts the same way.
            if (!CheckNamedValue((string)IDStack[0])) {
                nPathCount = 0;

                // Finds the longest prefix of the path that names a type. The separator switches
                // from "." to "+" once a type is found, because reflection names nested types with
                // '+'. For [System, Environment, SpecialFolder, Desktop], "System.Environment" and
                // then "System.Environment+SpecialFolder" resolve, so nTypePos ends at 3.
                for (int i = 0; i < nStackSize; i++) {
                    if (nPathCount != 0) {
                        if (nTypePos == -1) {
                            strBuilder.Append(".");
                        } else {
                            strBuilder.Append("+");
                        }
                    }

                    strBuilder.Append((string)IDStack[i]);
                    strName = strBuilder.ToString();
                    // Every prefix is looked up across all loaded assemblies, so the cost grows
                    // with the path length times the assembly count.
                    lastType = LookupType(strName);
                    if (lastType != null) {
                        // nTypePos is the index of the first segment after the type, and it keeps
                        // the last, longest match.
                        nTypePos = i + 1;
                        strTypeName = strName;
                    }

                    nPathCount++;
                }
            }

            int start;
            // The type found above is emitted as the start of the chain. Member accesses then
            // start from nTypePos; in the SpecialFolder example only "Desktop" remains.
            if (nTypePos != -1) {
                Type nestedType = LookupType(strTypeName);
                if (nestedType != null) {
                    bTypeFound = true;
                    Engine.EmitTypeArgument(nestedType);
                    index++;
                    strBuilder = new StringBuilder();
                    nPathCount = 0;
                }
                start = nTypePos;
                strBuilder = new StringBuilder();
            } else {
                start = 0;
                strBuilder = new StringBuilder();
            }

            // This loop emits the rest of the chain. Before anything resolves, it accumulates
            // segments with "." and retries type lookup. Once a type or named value has been
            // emitted, each segment becomes its own member access.
            nPathCount = 0;

            for (int i = start; i < nStackSize; i++) {
                if (nPathCount != 0) {
                    strBuilder.Append(".");
                }

                strBuilder.Append((string)IDStack[i]);
                strName = strBuilder.ToString();
                nPathCount++;

                // bTypeFound also stands for "a named value was emitted", because both start a
                // chain that later segments access.
                if (bTypeFound) {
                    Engine.EmitMemberAccess(strName);
                    index++;
                    strBuilder = new StringBuilder();
                    nPathCount = 0;
                } else {
                    // Lookup in this loop joins segments only with ".", so nested types resolve
                    // only through the first pass.
                    Type type = LookupType(strName);

                    if (type != null) {
                        bTypeFound = true;
                        Engine.EmitTypeArgument(type);
                        index++;
                        strBuilder = new StringBuilder();
                        nPathCount = 0;
                    }

                    // A named value is recognised only as the first segment; "Fields.Count" with a
                    // named value "Fields" emits Identifier("Fields") and then
                    // MemberAccess("Count").
                    if (i == 0 && CheckNamedValue(strName)) {
                        bTypeFound = true;
                        Engine.EmitIdentifier(strName);
                        index++;
                        strBuilder = new StringBuilder();
                        nPathCount = 0;
                    }
                }
            }

            // index counts the emitted elements; zero means no prefix named a type and the first
            // segment was no named value, so the path cannot be resolved.
            if (index == 0) {
                throw new Exception(Localization.ResourceStrings.GetString("DDExpressionException1", "Unknown script identifier"));
            }

            // Cleared only after a successful resolve, so the next path starts empty.
            IDStack.Clear();

        }

        private Type LookupType(string className) {
            // Searches every assembly loaded in the current AppDomain and returns the first whose
            // Assembly.GetType finds the name. The name must be namespace-qualified, so
            // "System.Math" resolves and "Math" does not.
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            for (int i = 0, assemble = assemblies.Length; i < assemble; i++) {
                Type type = assemblies[i].GetType(className);
                if (type != null) {
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves a dotted type name in which nested types are also written with dots, rewriting
        /// the separators after the outer type to '+'. "System.Environment.SpecialFolder" becomes
        /// "System.Environment+SpecialFolder".
        /// </summary>
        private Type LookupTypeInDot(string className) {
            Type type;
            string[] splits;

            // A direct match is tried first, since the name may already be a plain
            // namespace-qualified type.
            type = LookupType(className);
            if (type != null) {
                return type;
            }

            int index = -1;
            Type idxType = null;

            splits = className.Split('.');
            StringBuilder strBuilder = new StringBuilder();
            for (int size = 0; size < splits.Length; size++) {
                // Once a type has matched at some segment, every later separator is '+', because
                // later segments can only be nested types.
                if (index != -1) {
                    strBuilder.Append("+");
                } else {
                    if (size != 0) {
                        strBuilder.Append(".");
                    }
                }

                strBuilder.Append(splits[size]);
                string typeName = strBuilder.ToString();
                type = LookupType(typeName);
                if (type != null) {
                    index = size + 1;
                    idxType = type;
                }
            }

            // The match must end at the last segment. "System.Environment.Foo" matches only up to
            // index 2 of 3 and so returns null instead of the outer type.
            if (index != splits.Length) {
                return null;
            }

            return idxType;
        }

        /// <summary>
        /// Name callback
        /// </summary>
        internal event ItemCheckHandler CheckNamedItem;
        /// <summary>
        /// True when the name was registered through AddNamedValue, or when the CheckNamedItem
        /// handler accepts it. If AddNamedValue was never called, it returns false without
        /// consulting the handler.
        /// </summary>
        private bool CheckNamedValue(string name) {
            if (NamedValueNames == null) return false;
            bool bOk = NamedValueNames.Contains(name);
            if (bOk) return true;
            // The handler gives the host a way to accept names it will supply later through
            // GetNamedValue.
            if (CheckNamedItem != null)
                return CheckNamedItem(name);
            else
                return false;
        }

        /// <summary>
        /// Checks the full "sizeof(type)" syntax so that malformed input still reports a parse
        /// error. A well-formed sizeof then throws.
        /// </summary>
        private bool Parse_sizeof() {
            ExpressionLexer.Token token = Scanner.NextToken();
            if (token != ExpressionLexer.Token.Size_Of) {
                AddErrText("Expecting 'sizeof' keyword");
                return false;
            }
            token = Scanner.NextToken();
            if (token != ExpressionLexer.Token.LEFTPAREN) {
                AddErrText("Expecting ( in sizeof expression");
                return false;
            }
            Type unmanagedType;
            bool bOk = Parse_Unmanaged_Type(out unmanagedType);
            if (!bOk) {
                AddErrText("Expecting unmanaged type in sizeof expression");
                return false;
            }

            token = Scanner.NextToken();
            if (token != ExpressionLexer.Token.RIGHTPAREN) {
                AddErrText("Expecting ) in sizeof expression");
                return false;
            }

            // Reached only when the syntax is valid, so "sizeof(int)" throws the localized
            // not-supported exception and emits nothing.
            throw new Exception(Localization.ResourceStrings.GetString("DDExpressionException2", "sizeof is not supported in managed context"));
        }

        /// <summary>
        /// Parses "typeof(type)", including "typeof(void)", and emits the type as a literal.
        /// </summary>
        private bool Parse_typeof() {
            ExpressionLexer.Token token = Scanner.NextToken();
            if (token != ExpressionLexer.Token.Type_Of) {
                AddErrText("Expecting 'typeof' keyword");
                return false;
            }
            token = Scanner.NextToken();
            if (token != ExpressionLexer.Token.LEFTPAREN) {
                AddErrText("Expecting ( in typeof expression");
                return false;
            }

            Type type = null;
            // Handle "void"
            if (Scanner.PeekToken() == ExpressionLexer.Token.VOID) {
                Scanner.NextToken();
                type = typeof(void);
            } else {
                bool bOk = Parse_Type(out type);
                if (!bOk || type == null) {
                    AddErrText("Expecting type in typeof expression");
                    return false;
                }
            }

            token = Scanner.NextToken();
            if (token != ExpressionLexer.Token.RIGHTPAREN) {
                AddErrText("Expecting ) in typeof expression");
                return false;
            }

            // Both branches above assign a non-null type or return first, so this check does not
            // fail in practice.
            if (type == null) {
                throw new Exception(Localization.ResourceStrings.GetString("DDExpressionException3", "Invalid type name in typeof expression"));
            }
            Engine.EmitTypeLiteral(type);
            return true;
        }

        /// <summary>
        /// Parses "new Type(args)". The arguments are emitted first, then the type as a constant,
        /// then New with the count. "new System.Text.StringBuilder(16)" yields Const 16, Const
        /// StringBuilder, New(1).
        /// </summary>
        private bool Parse_new() {
            ExpressionLexer.Token token = Scanner.NextToken();
            if (token != ExpressionLexer.Token.NEW_KEYWORD) {
                AddErrText("Expecting 'new' keyword");
                return false;
            }

            Type type = null;
            // Parse_Type reads the dotted name up to the '('; a type that is not found fails here,
            // with the type-expected message.
            bool bOk = Parse_Type(out type);
            if (!bOk || type == null) {
                AddErrText("Expecting data type after new keyword");
                return false;
            }

            token = Scanner.NextToken();
            if (token != ExpressionLexer.Token.LEFTPAREN) {
                AddErrText("Expecting ( in typeof expression");
                return false;
            }

            int nCount = 0;
            if (Scanner.PeekToken() != ExpressionLexer.Token.RIGHTPAREN) {
                bOk = Parse_Argument_List(out nCount);
                if (!bOk) {
                    AddErrText("Expecting argument list in object create expression");
                    return false;
                }
            }

            token = Scanner.NextToken();
            if (token != ExpressionLexer.Token.RIGHTPAREN) {
                AddErrText("Expecting ) in typeof expression");
                return false;
            }

            // The type object travels to the engine as an ordinary constant, and EmitNew is given
            // the argument count.
            Engine.EmitConstant(type);
            Engine.EmitNew(nCount);

            return true;
        }

        /// <summary>
        /// Parses one or more comma-separated full expressions and counts them. Each is emitted in
        /// order, so "f(a, b ? c : d)" has count 2.
        /// </summary>
        private bool Parse_Expression_List(out int listCount) {
            listCount = 0;
            while (true) {
                bool bOk = ParseExpr();
                if (!bOk)
                    return false;

                listCount++;
                ExpressionLexer.Token token = Scanner.PeekToken();
                // Any token other than a comma ends the list and is left unconsumed for the
                // caller's closing ')' or ']'.
                if (token != ExpressionLexer.Token.COMMA)
                    break;
                Scanner.NextToken();
            }
            return true;
        }


        /// <summary>
        /// Arguments use the same grammar as index lists.
        /// </summary>
        private bool Parse_Argument_List(out int listCount) {
            return Parse_Expression_List(out listCount);
        }

        /// <summary>
        /// Accepts any type Parse_Type accepts; sizeof throws after parsing anyway.
        /// </summary>
        private bool Parse_Unmanaged_Type(out Type sysType) {
            return Parse_Type(out sysType);
        }
        /// <summary>
        /// Maps keyword types directly and resolves identifiers as dotted type names. It returns
        /// true on every path that does not throw, so callers detect failure through a null type.
        /// </summary>
        private bool Parse_Type(out Type type) {
            type = null;
            ExpressionLexer.Token token = Scanner.PeekToken();
            switch (token) {
                case ExpressionLexer.Token.BOOL:
                    Scanner.NextToken();
                    type = typeof(System.Boolean);
                    break;

                case ExpressionLexer.Token.Decimal:
                    Scanner.NextToken();
                    type = typeof(Decimal);
                    break;

                case ExpressionLexer.Token.SBYTE:
                    Scanner.NextToken();
                    type = typeof(SByte);
                    break;

                case ExpressionLexer.Token.BYTE:
                    Scanner.NextToken();
                    type = typeof(Byte);
                    break;

                case ExpressionLexer.Token.SHORT:
                    Scanner.NextToken();
                    type = typeof(Int16);
                    break;

                case ExpressionLexer.Token.USHORT:
                    Scanner.NextToken();
                    type = typeof(UInt16);
                    break;

                case ExpressionLexer.Token.INT:
                    Scanner.NextToken();
                    type = typeof(System.Int32);
                    break;

                case ExpressionLexer.Token.UINT:
                    Scanner.NextToken();
                    type = typeof(System.UInt32);
                    break;

                case ExpressionLexer.Token.LONG:
                    Scanner.NextToken();
                    type = typeof(System.Int64);
                    break;

                case ExpressionLexer.Token.ULONG:
                    Scanner.NextToken();
                    type = typeof(System.UInt64);
                    break;

                case ExpressionLexer.Token.CHAR:
                    Scanner.NextToken();
                    type = typeof(System.Char);
                    break;

                case ExpressionLexer.Token.FLOAT:
                    Scanner.NextToken();
                    type = typeof(System.Single);
                    break;

                case ExpressionLexer.Token.DOUBLE:
                    Scanner.NextToken();
                    type = typeof(System.Double);
                    break;

                case ExpressionLexer.Token.OBJECT:
                    Scanner.NextToken();
                    type = typeof(System.Object);
                    break;

                case ExpressionLexer.Token.STRING:
                    Scanner.NextToken();
                    type = typeof(System.String);
                    break;

                // The whole dotted name is consumed even when it does not resolve, which is why a
                // failed cast attempt has to rewind the lexer.
                case ExpressionLexer.Token.IDENTIFIER:
                    string typeText = ParseIdentiferString();
                    type = LookupTypeInDot(typeText);
                    break;
            }

            // An array suffix such as "int[]" after a resolved type throws the localized
            // not-implemented exception.
            token = Scanner.PeekToken();
            if (type != null && token == ExpressionLexer.Token.LEFTBRACKET) {
                throw new Exception(Localization.ResourceStrings.GetString("DDExpressionException4", "not impl"));
            }

            return true;
        }

        /// <summary>
        /// Reads identifiers joined by '.' and stops at the first identifier that no '.' follows. A
        /// trailing dot with no identifier after it stays at the end of the text.
        /// </summary>
        private string ParseIdentiferString() {
            StringBuilder strBuilder = new StringBuilder();

            while (Scanner.PeekToken() == ExpressionLexer.Token.IDENTIFIER) {
                Scanner.NextToken();
                strBuilder.Append(Scanner.GetText());

                if (Scanner.PeekToken() != ExpressionLexer.Token.DOT) {
                    break;
                }

                Scanner.NextToken();
                strBuilder.Append(".");
            }

            return strBuilder.ToString();
        }
        #endregion

        /// <summary>
        /// Creates the list on first use, so ErrText stays null on a clean parse.
        /// </summary>
        private void AddErrText(string Message) {
            if (ErrText == null) {
                ErrText = new ArrayList();
            }
            ErrText.Add(Message);
        }

        /// <summary>
        /// Needs Compile to have run, since Engine is null until then. The context and named values
        /// are read at this call, so they can change between evaluations.
        /// </summary>
        public object GetResult() {
            return Engine.Evaluate(MainObject, NamedValueNames, NamedValueList);
        }

        public void SetContext(object Value) {
            this.MainObject = Value;
        }

        /// <summary>
        /// Name callback
        /// </summary>
        internal event NamedValueHandler GetNamedValue;

        /// <summary>
        /// Registers a name and its value at matching positions in the two lists. Duplicate names
        /// are added again rather than replaced. Call it after setting Expression, because Init
        /// clears both lists, and before Compile, so that the parser recognises the name.
        /// </summary>
        public void AddNamedValue(string name, object Value) {
            if (NamedValueNames == null) {
                NamedValueNames = new ArrayList();
                NamedValueList = new ArrayList();
            }
            NamedValueNames.Add(name);
            NamedValueList.Add(Value);
        }

        /// <summary>
        /// The value comes back through an out parameter; ResolveNamedValue passes the engine's
        /// request straight to a handler of this shape.
        /// </summary>
        internal delegate void NamedValueHandler(string name, out object Value);

        /// <summary>
        /// Returns whether the host recognises a name; CheckNamedValue consults it for names that
        /// are not registered.
        /// </summary>
        internal delegate bool ItemCheckHandler(string name);
    }
}
