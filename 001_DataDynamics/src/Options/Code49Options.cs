/*
 * Holds the Code 49 grouping setting in three forms: the Grouping and GroupNo properties, which
 * call NotifyChange; a comma-separated text form read by the string constructor and written by
 * ToString; and the serialized fields Grouping and GroupNo. Equals compares the text forms.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using GrapeCity.DD.BarCode;
using NotifyModel;

namespace Options
{
	[Serializable]
	[TypeConverter(typeof(GrapeCity.DD.BarCode.Options.Code49.Code49Convert))]
	internal class Code49Options : NotifyingObject, IBarCodeOptions, ISerializable
	{
		private const string DefaultLabel = "(Ћ©“®)";
		internal const string Empty = "";
		private bool grouping;
		private int groupNo;

		void IBarCodeOptions.Dummy()
		{
		}

		protected Code49Options(SerializationInfo info, StreamingContext context)
		{
			// Grouping must be restored before GroupNo, because the GroupNo setter keeps a value
			// only while grouping is true.
			Grouping = (bool)info.GetValue("Grouping", typeof(bool));
			GroupNo = (int)info.GetValue("GroupNo", typeof(int));
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Grouping", grouping);
			info.AddValue("GroupNo", groupNo);
		}

		public Code49Options()
		{
		}

		public Code49Options(string str)
		{
			if (str.Length == 0)
			{
				str = "";
			}
			grouping = false;
			groupNo = 0;
			foreach (string item in str.Split(new char[] { ',' }))
			{
				// Matches the prefix case-insensitively, e.g. "GROUP=3" gives grouping true and
				// groupNo 3; a bare "Group=" is skipped, and a non-numeric remainder makes
				// int.Parse throw.
				if (item.Length > 6 && item.Substring(0, 6).ToLower(CultureInfo.CurrentCulture) == "group=")
				{
					grouping = true;
					groupNo = int.Parse(item.Substring(6), CultureInfo.CurrentCulture);
				}
			}
		}

		public override bool Equals(object obj)
		{
			return obj != null && obj.ToString() == ToString();
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			string result = "";
			// With grouping on and groupNo 3 this builds ",Group=3", and Substring(1) drops the
			// leading comma to give "Group=3".
			if (grouping)
			{
				result += ",Group=" + groupNo;
			}
			if (result.Length == 0)
			{
				return "";
			}
			return result.Substring(1);
		}

		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public bool Grouping
		{
			get
			{
				return grouping;
			}
			set
			{
				grouping = value;
				if (!grouping)
				{
					groupNo = 0;
				}
				NotifyChange();
			}
		}

		[DefaultValue(0)]
		[NotifyParentProperty(true)]
		public int GroupNo
		{
			get
			{
				return groupNo;
			}
			set
			{
				// While grouping is false the value is dropped without a range check; otherwise
				// only 0 to 8 is accepted.
				if (grouping)
				{
					if (value < 0 || value > 8)
					{
						throw new BarCodeException(BarCodeException.ErrorCode.GroupNoOutOfRange);
					}
					groupNo = value;
				}
				NotifyChange();
			}
		}
	}
}
