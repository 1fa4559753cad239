using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;

namespace DataDynamics.ActiveReports.Options
{
	/// <summary>
	/// PDF417 typ.
	/// </summary>
	public enum PDF417Type
	{
		/// <summary>
		/// A normal PDF417 (default type).
		/// </summary>
		Normal = 0,
		/// <summary>
		/// A simple PDF417 is the smallest version to fit the PDF417 keyword in one block symbol.
		/// </summary>
		Simple = 1,
	}

	/// <summary>
	/// PDF417 options.
	/// </summary>
	public class PDF417Options : ISerializable
	{
		/// <summary>
		/// -1 means the value is left unspecified; ToString omits any field that is -1.
		/// </summary>
		private int mErrorLevel = -1;
		private int mRow = -1;
		private int mColumn = -1;
		private PDF417Type mType = PDF417Type.Normal;

		/// <summary>
		/// Constructs the PDF417Options.
		/// </summary>
		public PDF417Options()
		{
			mColumn = mRow = mErrorLevel = -1;
			mType = PDF417Type.Normal;
		}

		/// <summary>
		/// Constructs the PDF417Option from the string.
		/// </summary>
		/// <param name="str"></param>
		public PDF417Options(string str)
		{
			// Parses a comma list such as "Col=4,Row=10,Err=2,Simple". Only the first three
			// letters name a field and the number starts after the fourth character; a non-number
			// throws FormatException.
			if (str.Length == 0)
			{
				str = "";
			}
			mColumn = mRow = mErrorLevel = -1;
			mType = PDF417Type.Normal;

			string[] arr = str.Split(',');
			foreach (String item in arr)
			{
				// Items shorter than five characters are skipped, and "simple" is only matched
				// when the prefix is none of col, row or err.
				if (item.Length >= 5)
				{
					string vl = item.Substring(0, 3).ToLower(CultureInfo.CurrentCulture);
					if (vl == "col")
					{
						mColumn = int.Parse(item.Substring(4), CultureInfo.CurrentCulture);
					}
					else if (vl == "row")
					{
						mRow = int.Parse(item.Substring(4), CultureInfo.CurrentCulture);
					}
					else if (vl == "err")
					{
						mErrorLevel = int.Parse(item.Substring(4), CultureInfo.CurrentCulture);
					}
					else if (item.ToLower(CultureInfo.CurrentCulture) == "simple")
					{
						mType = PDF417Type.Simple;
					}
				}
			}
		}

		#region ISerializable 成员

		protected PDF417Options(SerializationInfo info, StreamingContext context)
		{
			mErrorLevel = (int)info.GetValue("ErrorLevel", typeof(int));
			mColumn = (int)info.GetValue("Column", typeof(int));
			mRow = (int)info.GetValue("Row", typeof(int));
			mType = (PDF417Type)info.GetValue("Type", typeof(PDF417Type));

		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("ErrorLevel", mErrorLevel);
			info.AddValue("Column", mColumn);
			info.AddValue("Row", mRow);
			info.AddValue("Type", mType);
		}

		#endregion

		/// <summary>
		/// object Checks to see if the object passed in is equal to the current object.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Equality compares the string forms, so objects with the same column, row, error
			// level and type are equal.
			return obj != null && obj.ToString() == this.ToString();
		}

		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// string Returns a String that represents the current object.
		/// </summary>
		public override string ToString()
		{
			string s = "";
			if (mColumn != -1)
			{
				s += ",Col=" + mColumn;
			}
			if (mRow != -1)
			{
				s += ",Row=" + mRow;
			}
			if (mErrorLevel != -1)
			{
				s += ",Err=" + mErrorLevel;
			}
			// Only the Simple type is written; Normal is the default and is left out.
			if (mType != PDF417Type.Normal)
			{
				s += ",Simple";
			}
			if (s.Length == 0)
			{
				return "";
			}
			// Drops the leading comma, so column 4 and error level 2 give "Col=4,Err=2".
			return s.Substring(1);
		}

		/// <summary>
		///  Type of the PDF417 barcode, PDF417 or simple PDF417.
		/// </summary>
		[DefaultValue(PDF417Type.Normal), Category("Behavior")]
		public PDF417Type Type
		{
			get
			{
				return mType;
			}
			set
			{
				mType = value;
				OnChanged();
			}
		}

		/// <summary>
		/// Error Level to use when encoding, values are 0-8, -1 is the default.
		/// </summary>
		[DefaultValue(-1), Category("Behavior")]
		public int ErrorLevel
		{
			get
			{
				return mErrorLevel;
			}
			set
			{
				mErrorLevel = value;
				OnChanged();
			}
		}

		/// <summary>
		/// Number of rows to generate, -1 (default) is unspecified.
		/// </summary>
		[DefaultValue(-1), Category("Behavior")]
		public int Row
		{
			get
			{
				return mRow;
			}
			set
			{
				mRow = value;
				OnChanged();
			}
		}

		/// <summary>
		/// Number of columns to generate.
		/// </summary>
		[DefaultValue(-1), Category("Behavior")]
		public int Column
		{
			get
			{
				return mColumn;
			}
			set
			{
				mColumn = value;
				OnChanged();
			}
		}

		/// <summary>
		/// An event raised when an option property has changed.
		/// </summary>
		public EventHandler Changed;

		private void OnChanged()
		{
			if (Changed != null)
			{
				Changed(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// Converts <see cref="PDF417Options"/> to and from its string form ("Col=4,Row=10,Err=2,Simple").
	/// </summary>
	public class PDF417Converter : TypeConverterBase
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
				return new PDF417Options((string)value);
			return base.ConvertFrom(context, culture, value);
		}

		public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
		{
			PDF417Options val = new PDF417Options();
			val.Column = (int)propertyValues["Column"];
			val.Row = (int)propertyValues["Row"];
			val.ErrorLevel = (int)propertyValues["ErrorLevel"];
			val.Type = (PDF417Type)propertyValues["Type"];
			return val;
		}
	}
}
