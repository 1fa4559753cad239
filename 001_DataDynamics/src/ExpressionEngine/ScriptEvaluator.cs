/*
 * Runs a compiled expression as a postfix program on a stack. A parser fills the instruction list
 * through the Emit methods, with operands before their operator. Evaluate then replays the list on
 * each call, resolving identifiers first from the names and values lists, matched by position, and
 * then through the GetNamedValue event. Member access, calls and indexers go through reflection,
 * case-insensitively. Operators go through Binary, which handles comparisons and the boolean,
 * string and null cases, and passes the rest to Arithmetic, where both numbers are converted to
 * one common type before a dynamic C# operator runs.
 */
namespace ExpressionEngine {
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Reflection;

    /// <summary>
    /// The stack machine behind ExpressionEvaluator: the parser emits postfix instructions, and
    /// Evaluate runs them against the current named values (fields are asked for at each run).
    /// </summary>
    internal class ScriptEvaluator {
        internal delegate void NamedValueResolver(string name, out object result);

        /// <summary>Asked for identifiers that are not among the named values.</summary>
        internal event NamedValueResolver GetNamedValue;

        /// <summary>
        /// Kind selects the action. Operand holds the constant, name or Type. Count is the number
        /// of arguments or indices the instruction pops.
        /// </summary>
        private struct Instruction {
            public ElementKind Kind;
            public object Operand;
            public int Count;
        }

        /// <summary>A type on the stack, the target of a static member access or call.</summary>
        private class TypeTarget {
            public Type Type;
            public TypeTarget(Type type) { Type = type; }
        }

        /// <summary>
        /// Instructions in emit order. Evaluate only reads this list, so one program can run many
        /// times against different values.
        /// </summary>
        private readonly ArrayList code = new ArrayList();

        private void Emit(ElementKind kind, object operand, int count) {
            Instruction i;
            i.Kind = kind;
            i.Operand = operand;
            i.Count = count;
            code.Add(i);
        }

        public void EmitOpcode(ElementKind kind) { Emit(kind, null, 0); }
        public void EmitConstant(object value) { Emit(ElementKind.Constant, value, 0); }
        public void EmitConvert(Type type) { Emit(ElementKind.Convert, type, 0); }
        public void EmitTypeReference(Type type) { Emit(ElementKind.TypeReference, type, 0); }
        public void EmitTypeArgument(Type type) { Emit(ElementKind.TypeArgument, type, 0); }
        public void EmitTypeLiteral(Type type) { Emit(ElementKind.TypeLiteral, type, 0); }
        public void EmitIdentifier(string name) { Emit(ElementKind.Identifier, name, 0); }
        public void EmitMemberAccess(string name) { Emit(ElementKind.MemberAccess, name, 0); }
        public void EmitMethodCall(string name, int argCount) { Emit(ElementKind.MethodCall, name, argCount); }
        public void EmitArrayElement(int count) { Emit(ElementKind.ArrayElement, null, count); }
        public void EmitNew(int argCount) { Emit(ElementKind.New, null, argCount); }

        /// <summary>
        /// Each run gets a fresh stack. For example, "a + 2" emits Identifier a, Constant 2 and
        /// Add; with names ["a"] and values [3], the run pushes 3, then 2, then Add pops both and
        /// pushes 5.
        /// </summary>
        public object Evaluate(object mainObject, ArrayList names, ArrayList values) {
            Stack stack = new Stack();
            foreach (Instruction i in code) {
                switch (i.Kind) {
                    case ElementKind.Constant:
                    case ElementKind.TypeLiteral:
                        stack.Push(i.Operand);
                        break;
                    case ElementKind.This:
                        stack.Push(mainObject);
                        break;
                    case ElementKind.TypeReference:
                    case ElementKind.TypeArgument:
                        stack.Push(new TypeTarget((Type)i.Operand));
                        break;
                    case ElementKind.Identifier: {
                        string name = (string)i.Operand;
                        // The lookup is an exact, case-sensitive match in names. The event is
                        // asked only for names not found there; with no handler, the identifier
                        // evaluates to null.
                        int index = names == null ? -1 : names.IndexOf(name);
                        object value = null;
                        if (index >= 0)
                            value = values[index];
                        else if (GetNamedValue != null)
                            GetNamedValue(name, out value);
                        stack.Push(value);
                        break;
                    }
                    case ElementKind.MemberAccess: {
                        object target = stack.Pop();
                        // The member is read as a public property or field, ignoring case; a
                        // TypeTarget reads a static member.
                        stack.Push(Invoke(target, (string)i.Operand, BindingFlags.GetProperty | BindingFlags.GetField, new object[0]));
                        break;
                    }
                    case ElementKind.MethodCall: {
                        object[] args = PopArgs(stack, i.Count);
                        // Arguments are popped first. The value left beneath them is the call's
                        // target; when the stack is then empty, the call goes to mainObject.
                        object target = stack.Count > 0 ? stack.Pop() : mainObject;
                        stack.Push(Invoke(target, (string)i.Operand, BindingFlags.InvokeMethod, args));
                        break;
                    }
                    case ElementKind.ArrayElement: {
                        // The target sits above its indices. For an array, each index is converted
                        // to Int32, so a[1,2] reads GetValue(new[] {1, 2}). Any other object has
                        // its default member (indexer) invoked with the indices.
                        object target = stack.Pop();
                        object[] args = PopArgs(stack, i.Count);
                        Array array = target as Array;
                        if (array != null) {
                            int[] indices = new int[args.Length];
                            for (int k = 0; k < args.Length; k++)
                                indices[k] = Convert.ToInt32(args[k]);
                            stack.Push(array.GetValue(indices));
                        } else
                            stack.Push(Invoke(target, "", BindingFlags.GetProperty, args));
                        break;
                    }
                    case ElementKind.New: {
                        // The Type sits on top, above the constructor arguments; Activator picks
                        // the constructor that matches those arguments.
                        Type type = (Type)stack.Pop();
                        stack.Push(Activator.CreateInstance(type, PopArgs(stack, i.Count)));
                        break;
                    }
                    case ElementKind.Convert:
                        stack.Push(ConvertTo(stack.Pop(), (Type)i.Operand));
                        break;
                    case ElementKind.Conditional: {
                        // The stack holds the condition, then the true value, then the false
                        // value. Both branches have already been evaluated, and only the choice is
                        // made here.
                        object no = stack.Pop(), yes = stack.Pop();
                        stack.Push(Convert.ToBoolean(stack.Pop()) ? yes : no);
                        break;
                    }
                    case ElementKind.Not:
                        stack.Push(!Convert.ToBoolean(stack.Pop()));
                        break;
                    case ElementKind.Negate:
                        // Negation is computed as 0 - v, so it follows the same conversions: -x
                        // with x = "2.5" gives the double -2.5, and a null operand gives null.
                        stack.Push(Arithmetic(ElementKind.Subtract, 0, stack.Pop()));
                        break;
                    case ElementKind.BitwiseNot: {
                        object v = stack.Pop();
                        // The complement is taken as Int64 and converted back to the operand's
                        // type: ~5 (Int32) gives -6. A byte's complement is negative, so
                        // ChangeType throws OverflowException.
                        stack.Push(v == null ? null : Convert.ChangeType(~Convert.ToInt64(v), v.GetType()));
                        break;
                    }
                    case ElementKind.Indirection:
                        throw new NotSupportedException("*");
                    // Every other kind is a binary operator; the right operand was pushed last, so
                    // it is popped first.
                    default: {
                        object right = stack.Pop();
                        object left = stack.Pop();
                        stack.Push(Binary(i.Kind, left, right));
                        break;
                    }
                }
            }
            // The result is the value on top of the stack; an empty program gives null.
            return stack.Count > 0 ? stack.Pop() : null;
        }

        /// <summary>
        /// Fills the array from the end so arguments keep their source order: f(1, 2) pushes 1 then
        /// 2, and 2 is popped into args[1].
        /// </summary>
        private static object[] PopArgs(Stack stack, int count) {
            object[] args = new object[count];
            for (int k = count - 1; k >= 0; k--)
                args[k] = stack.Pop();
            return args;
        }

        /// <summary>
        /// Members bind case-insensitively and must be public. A null target throws
        /// NullReferenceException carrying the member name, so the message tells which member
        /// failed.
        /// </summary>
        private static object Invoke(object target, string name, BindingFlags kind, object[] args) {
            TypeTarget typeTarget = target as TypeTarget;
            if (typeTarget != null)
                return typeTarget.Type.InvokeMember(name, kind | BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase, null, null, args);
            if (target == null)
                throw new NullReferenceException(name);
            return target.GetType().InvokeMember(name, kind | BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase, null, target, args);
        }

        /// <summary>
        /// Null and values already of the type pass through unchanged; anything else goes through
        /// Convert.ChangeType, which throws if the value cannot be converted.
        /// </summary>
        private static object ConvertTo(object value, Type type) {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            return Convert.ChangeType(value, type);
        }

        /// <summary>
        /// Null and bool are not numeric; char is, by its code. The TypeCode range SByte through
        /// Decimal covers every integer type, Single, Double and Decimal.
        /// </summary>
        private static bool IsNumeric(object v) {
            if (v == null || v is bool || v is char)
                return v is char;
            TypeCode code = Type.GetTypeCode(v.GetType());
            return code >= TypeCode.SByte && code <= TypeCode.Decimal;
        }

        /// <summary>The type both numbers are brought to before an operator works on them.</summary>
        private static TypeCode CommonType(object a, object b) {
            TypeCode ca = Type.GetTypeCode(a.GetType()), cb = Type.GetTypeCode(b.GetType());
            if (ca == TypeCode.Double || cb == TypeCode.Double || ca == TypeCode.Single || cb == TypeCode.Single)
                return TypeCode.Double;
            if (ca == TypeCode.Decimal || cb == TypeCode.Decimal)
                return TypeCode.Decimal;
            if (ca == TypeCode.UInt64 || cb == TypeCode.UInt64)
                return TypeCode.UInt64;
            // Double and Decimal were handled above, so codes from UInt32 up are now only UInt32
            // or Int64. Both go to Int64, so 4000000000u + 1 does not wrap; smaller types,
            // including char, go to Int32.
            if (ca >= TypeCode.UInt32 || cb >= TypeCode.UInt32)
                return TypeCode.Int64;
            return TypeCode.Int32;
        }

        private static object Binary(ElementKind kind, object left, object right) {
            switch (kind) {
                case ElementKind.LogicalOr:
                    // Both sides were already evaluated on the stack, so nothing is
                    // short-circuited.
                    return Convert.ToBoolean(left) || Convert.ToBoolean(right);
                case ElementKind.Is:
                    return ((TypeTarget)right).Type.IsInstanceOfType(left);
                case ElementKind.As:
                    return ((TypeTarget)right).Type.IsInstanceOfType(left) ? left : null;
                // Comparisons run before the null check below, so equality works with null
                // operands.
                case ElementKind.Equal:
                    return AreEqual(left, right);
                case ElementKind.NotEqual:
                    return !AreEqual(left, right);
                case ElementKind.LessThan:
                    return Compare(left, right) < 0;
                case ElementKind.LessThanOrEqual:
                    return Compare(left, right) <= 0;
                case ElementKind.GreaterThan:
                    return Compare(left, right) > 0;
                case ElementKind.GreaterThanOrEqual:
                    return Compare(left, right) >= 0;
            }
            // When either side is bool, these operators act logically on both sides: true And 0
            // gives false.
            if ((left is bool || right is bool) && (kind == ElementKind.And || kind == ElementKind.BitwiseOr || kind == ElementKind.BitwiseXor)) {
                bool l = Convert.ToBoolean(left), r = Convert.ToBoolean(right);
                return kind == ElementKind.And ? l & r : kind == ElementKind.BitwiseOr ? l | r : l ^ r;
            }
            // Concatenation wins when either side is a string, before the null check, so "a" +
            // null gives "a".
            if (kind == ElementKind.Add && (left is string || right is string))
                return string.Concat(left, right);
            // Any other operator with a null operand gives null.
            if (left == null || right == null)
                return null;
            return Arithmetic(kind, left, right);
        }

        private static object Arithmetic(ElementKind kind, object left, object right) {
            if (right == null)
                return null;
            // Numeric text becomes double here, so "3" * 2 gives 6.0.
            left = Number(left);
            right = Number(right);
            if (!IsNumeric(left) || !IsNumeric(right))
                throw new InvalidOperationException(string.Format("{0} {1} {2}", left.GetType(), kind, right.GetType()));
            // Both operands are brought to their common type; the operator then works as C# does
            // on that type (integer division for integers, bit operators only for integers).
            TypeCode common = CommonType(left, right);
            // Dynamic dispatch picks the C# operator for the converted runtime type: 7 / 2 gives 3
            // (Int32), while 7 / 2.0 gives 3.5 (Double).
            dynamic a = Convert.ChangeType(left, common), b = Convert.ChangeType(right, common);
            switch (kind) {
                case ElementKind.Add: return a + b;
                case ElementKind.Subtract: return a - b;
                case ElementKind.Multiply: return a * b;
                case ElementKind.Divide: return a / b;
                case ElementKind.Modulo: return a % b;
                case ElementKind.And: return a & b;
                case ElementKind.BitwiseOr: return a | b;
                case ElementKind.BitwiseXor: return a ^ b;
                // The shift count is the right operand as Int32, and the value keeps the common
                // type: 1 << 3 gives 8.
                case ElementKind.LeftShift: return a << (int)Convert.ToInt32(right);
                case ElementKind.RightShift: return a >> (int)Convert.ToInt32(right);
            }
            throw new InvalidOperationException(kind.ToString());
        }

        /// <summary>A numeric text (XML data gives every field as text) counts as a double, as a TextBox formats it.</summary>
        private static object Number(object v) {
            double d;
            // Parsing uses the current culture and NumberStyles.Float, which allows no thousands
            // separator; text that fails to parse stays a string.
            return v is string && double.TryParse((string)v, NumberStyles.Float, CultureInfo.CurrentCulture, out d) ? d : v;
        }

        private static bool AreEqual(object left, object right) {
            // Numbers compare by value across types, so 1 equals 1.0. Text is not parsed here, so
            // "1" does not equal 1.
            if (IsNumeric(left) && IsNumeric(right))
                return Compare(left, right) == 0;
            return object.Equals(left, right);
        }

        private static int Compare(object left, object right) {
            if (IsNumeric(left) && IsNumeric(right)) {
                // Both sides are compared in their common type. Single and Double compare as
                // Double, and Int32 or Int64 compare as Int64.
                switch (CommonType(left, right)) {
                    case TypeCode.Double: return Convert.ToDouble(left).CompareTo(Convert.ToDouble(right));
                    case TypeCode.Decimal: return Convert.ToDecimal(left).CompareTo(Convert.ToDecimal(right));
                    case TypeCode.UInt64: return Convert.ToUInt64(left).CompareTo(Convert.ToUInt64(right));
                    default: return Convert.ToInt64(left).CompareTo(Convert.ToInt64(right));
                }
            }
            if (left is string || right is string)
                return string.CompareOrdinal(Convert.ToString(left), Convert.ToString(right));
            // Otherwise Comparer.Default places null first and throws ArgumentException for values
            // that are not comparable.
            return Comparer.Default.Compare(left, right);
        }
    }
}
