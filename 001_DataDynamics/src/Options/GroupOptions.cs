using System;
using System.Runtime.Serialization;
using GrapeCity.DD.BarCode;
using NotifyModel;

namespace Options
{
	/// <summary>
	/// PDF417 settings of the engine's PDF417BarCode: data columns (Column), rows (Row), error
	/// correction level (ErrorLevel, 0-8), each -1 for automatic, and the truncated form (Truncated).
	/// Each change marks the owning bar code for a rebuild.
	/// </summary>
	[Serializable]
	internal class GroupOptions : NotifyingObject, IBarCodeOptions, ISerializable
	{
		private int columns = -1;
		private int rows = -1;
		private int errorLevel = -1;
		private bool truncated;

		public GroupOptions()
		{
		}

		protected GroupOptions(SerializationInfo info, StreamingContext context)
		{
			columns = info.GetInt32("Column");
			rows = info.GetInt32("Row");
			errorLevel = info.GetInt32("ErrorLevel");
			truncated = info.GetBoolean("Truncated");
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Column", columns);
			info.AddValue("Row", rows);
			info.AddValue("ErrorLevel", errorLevel);
			info.AddValue("Truncated", truncated);
		}

		void IBarCodeOptions.Dummy()
		{
		}

		public int Column
		{
			get { return columns; }
			set { columns = value; NotifyChange(); }
		}

		public int Row
		{
			get { return rows; }
			set { rows = value; NotifyChange(); }
		}

		public int ErrorLevel
		{
			get { return errorLevel; }
			set { errorLevel = value; NotifyChange(); }
		}

		public bool Truncated
		{
			get { return truncated; }
			set { truncated = value; NotifyChange(); }
		}
	}
}
