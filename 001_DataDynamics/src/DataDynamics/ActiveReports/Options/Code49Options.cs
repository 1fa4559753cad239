using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;

namespace DataDynamics.ActiveReports.Options
{
	/// <summary>
	/// CODE49 options.
	/// </summary>
	public class Code49Options : ISerializable
	{
		private bool mGrouping;
		private int mGroup;

		#region ISerializable 成员

		/// <summary>
		/// Rebuilds the options from the "Grouping" and "Group" entries written by GetObjectData.
		/// </summary>
		protected Code49Options(SerializationInfo info,StreamingContext context)
		{
			mGrouping = (bool)info.GetValue("Grouping",typeof(bool));
			mGroup = (int)info.GetValue("Group",typeof(int));
		}

		void ISerializable. GetObjectData(SerializationInfo info, StreamingContext context)
		{

			info.AddValue("Grouping",mGrouping);
			info.AddValue("Group",mGroup);
        }

		#endregion

		/// <summary>
		/// Constructs the Code49Options.
		/// </summary>
		public Code49Options()
		{
			mGrouping = false;
			mGroup = 0;
		}

		/// <summary>
		/// Constructs the Code49Options from the string.
		/// </summary>
		/// <param name="str"></param>
		public Code49Options(string str)
		{
			// Parses a string such as "Group=3" as written by ToString; any item of that form
			// turns grouping on. Unknown items are ignored and a non-number after "group=" throws
			// FormatException.
			if (str.Length == 0)
			{
				str = "";
			}
			mGrouping = false;
			mGroup = 0;

			string[] arr = str.Split(',');
			foreach (string item in arr)
			{
				if (item.Length > 6 && item.Substring(0, 6).ToLower(CultureInfo.CurrentCulture) == "group=")
				{
					mGrouping = true;
					mGroup = int.Parse(item.Substring(6), CultureInfo.CurrentCulture);
				}
			}
		}

		/// <summary>
		///  If true, grouping is done.
		/// </summary>
		/// <example>
		/// code49.Grouping = true;
		/// code49.Group = 3;
		/// </example>
		[NotifyParentProperty(true), DefaultValue(false)]
		public bool Grouping
		{
			get
			{
				return mGrouping;
			}
			set
			{
				mGrouping = value;
				// Turning grouping off also clears Group back to 0.
				if (!mGrouping)
				{
					mGroup = 0;
				}
				OnChanged();
			}
		}

		/// <summary>
		///  Number of zone groups, number of symbol blocks
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(0)]
		public int Group
		{
			get
			{
				return mGroup;
			}
			set
			{
				// Group only changes while Grouping is true, where it must be within 0 to 8;
				// otherwise the value is dropped but Changed is still raised.
				if (mGrouping)
				{
					if (value < 0 || value > 8)
					{
						throw new ArgumentOutOfRangeException("Group");
					}
					mGroup = value;
				}
				OnChanged();
			}
		}

		/// <summary>
		/// object Checks to see if the object passed in is equal to the current object.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Two option objects count as equal when their string forms match, so all-default
			// objects are equal.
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
			if (mGrouping)
			{
				// With grouping on and Group 3 this gives "Group=3"; the leading comma is removed
				// below.
				s += ",Group=" + mGroup;
			}
			if (s.Length == 0)
			{
				return "";
			}
			return s.Substring(1);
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
	/// Converts <see cref="Code49Options"/> to and from its string form ("Group=2").
	/// </summary>
	public class Code49Converter : TypeConverterBase
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
				return new Code49Options((string)value);
			return base.ConvertFrom(context, culture, value);
		}

		public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
		{
			Code49Options val = new Code49Options();
			val.Grouping = (bool)propertyValues["Grouping"];
			val.Group = (int)propertyValues["Group"];
			return val;
		}
	}
}
