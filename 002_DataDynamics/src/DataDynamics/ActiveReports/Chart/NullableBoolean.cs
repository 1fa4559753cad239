/*
 * A boolean that may also hold no value, which property grids show and parse as "Auto". The
 * default struct is the empty state, while the bool constructor and the implicit conversion give a
 * set value. Equality, ==, != and CompareTo all go through Compare, which orders empty before
 * false before true. The nested converter maps empty to "Auto" and back.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Chart
{
    #region NullableBoolean
    [TypeConverter(typeof(NullableBoolean.Converter))]
    public struct NullableBoolean : IComparable
    {
        #region Data
        /// <summary>
        /// False for default(NullableBoolean), which is how the empty state is represented.
        /// </summary>
        private bool _hasValue;
        private bool _value;
        #endregion

        #region Construction
        public NullableBoolean(bool value)
        {
            _hasValue = true;
            _value = value;
        }
        #endregion

        #region Utility
        /// <summary>
        /// Example: Compare(true, false) is 1 through Comparer.Default, Compare(false, empty) is 1,
        /// and Compare(empty, empty) is 0, so two empty values are equal.
        /// </summary>
        private static int Compare(NullableBoolean n1, NullableBoolean n2)
        {
            if (n1._hasValue)
            {
                if (n2._hasValue)
                    return Comparer.Default.Compare(n1._value, n2._value);
                else
                    return 1;
            }
            else
            {
                if (n2._hasValue)
                    return -1;
                else
                    return 0;
            }
        }
        #endregion

        #region Operators
        public static implicit operator NullableBoolean(bool value)
        {
            return new NullableBoolean(value);
        }
        /// <summary>
        /// An empty value converts to false, the same as a set false, so check HasValue first when
        /// the difference matters.
        /// </summary>
        public static explicit operator bool(NullableBoolean value)
        {
            return value._value;
        }
        /// <summary>
        /// Compare gives opposite signs for swapped arguments, so either branch gives the same
        /// answer, and an empty value equals only another empty value.
        /// </summary>
        public static bool operator ==(NullableBoolean x, NullableBoolean y)
        {
            if (x._hasValue)
                return x.Equals(y);
            else
                return y.Equals(x);
        }
        public static bool operator !=(NullableBoolean x, NullableBoolean y)
        {
            if (x._hasValue)
                return !x.Equals(y);
            else
                return !y.Equals(x);
        }
        #endregion
      
        #region Object method overrides
        public override bool Equals(object other)
        {
            // Anything that is not a NullableBoolean, including null, is unequal.
            return ((other is NullableBoolean) && this.CompareTo((NullableBoolean)other) == 0);
        }
        public bool Equals(NullableBoolean other)
        {
            return NullableBoolean.Compare(this, other) == 0;
        }
        /// <summary>
        /// Empty and false both hash to 0, which is allowed because they still compare unequal.
        /// </summary>
        public override int GetHashCode()
        {
            if (_hasValue == false)
                return 0;
            else
                return this._value.GetHashCode();
        }
        public override string ToString()
        {
            if (this._hasValue == false)
                return string.Empty;
            else
                return this._value.ToString();
        }
        #endregion

        #region IComparable Members
        /// <summary>
        /// The cast throws for an argument that is not a NullableBoolean, including null.
        /// </summary>
        int IComparable.CompareTo(object other)
        {
            return CompareTo((NullableBoolean)other);
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets a value indicating whether this instance constains a valid
        /// Value.
        /// </summary>
        public bool HasValue
        {
            get
            {
                return this._hasValue;
            }
        }
        /// <summary>
        /// Gets the value of this instance.
        /// </summary>
        public bool Value
        {
            get
            {
                return this._value;
            }
        }
        #endregion

        #region IComparable Members

        public int CompareTo(NullableBoolean other)
        {
            return NullableBoolean.Compare(this, other);
        }

        #endregion

        #region Roles
        /// <summary>
        /// Lets a property grid edit the value as a drop-down of Auto, True and False.
        /// </summary>
        public sealed class Converter : BooleanConverter
        {
            #region Data
            private const string _autoString = "Auto";
            private TypeConverter.StandardValuesCollection _standardValues;
            #endregion

            #region BooleanConverter method overrides
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                if (value is string)
                {
                    // Only blank text or the exact text "Auto" after trimming gives the empty
                    // value. Any other text, such as "auto", goes to BooleanConverter for parsing.
                    string s = ((string)value).Trim();
                    if (s == null || s.Length == 0 || s == _autoString)
                        return new NullableBoolean();
                    else
                        return new NullableBoolean((bool)base.ConvertFrom(context, culture, value));
                }
                else
                    return base.ConvertFrom(context, culture, value);
            }
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    if (value is NullableBoolean)
                    {
                        NullableBoolean v = (NullableBoolean)value;
                        if (v.HasValue)
                            return v.Value.ToString();
                    }
                    // Reached for an empty value and for anything that is not a NullableBoolean,
                    // including null, so the empty state round-trips through "Auto" with
                    // ConvertFrom.
                    return Converter._autoString;
                }
                else
                    return base.ConvertTo(context, culture, value, destinationType);
            }
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                if (this._standardValues == null)
                {
                    // Built once per converter instance and then reused. ConvertTo turns the null
                    // entry into "Auto", and ConvertFrom turns "Auto" into the empty value.
                    this._standardValues = new TypeConverter.StandardValuesCollection(new object[] { null, new NullableBoolean(true), new NullableBoolean(false) });
                }
                return this._standardValues;
            }

            #endregion
        }
        #endregion
    }
    #endregion
}
