using System;
using System.Runtime.Serialization;
using GrapeCity.DD.BarCode;
using NotifyModel;

namespace Options
{
	/// <summary>
	/// QR Code settings of the engine's QRCodeBarCode: the model (Model), error level (ErrorLevel, 0 = M,
	/// 1 = L, 2 = H, 3 = Q as in the format bits), version (Version, -1 = smallest that fits), mask
	/// (Mask, -1 = best), and structured append (Connection on, ConnectionNo = index of the symbol to draw).
	/// Each change marks the owning bar code for a rebuild.
	/// </summary>
	[Serializable]
	internal class ModeOptions : NotifyingObject, IBarCodeOptions, ISerializable
	{
		internal enum OptionMode
		{
			ModeOne = 1,
			ModeTwo = 2,
		}

		private OptionMode mode = OptionMode.ModeTwo;
		private int errorLevel;
		private int version = -1;
		private int mask = -1;
		private bool connection;
		private int connectionNo;

		public ModeOptions()
		{
		}

		protected ModeOptions(SerializationInfo info, StreamingContext context)
		{
			mode = (OptionMode)info.GetInt32("Model");
			errorLevel = info.GetInt32("ErrorLevel");
			version = info.GetInt32("Version");
			mask = info.GetInt32("Mask");
			connection = info.GetBoolean("Connection");
			connectionNo = info.GetInt32("ConnectionNo");
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Model", (int)mode);
			info.AddValue("ErrorLevel", errorLevel);
			info.AddValue("Version", version);
			info.AddValue("Mask", mask);
			info.AddValue("Connection", connection);
			info.AddValue("ConnectionNo", connectionNo);
		}

		void IBarCodeOptions.Dummy()
		{
		}

		public OptionMode Model
		{
			get { return mode; }
			set { mode = value; NotifyChange(); }
		}

		public int ErrorLevel
		{
			get { return errorLevel; }
			set { errorLevel = value; NotifyChange(); }
		}

		public int Version
		{
			get { return version; }
			set { version = value; NotifyChange(); }
		}

		public int Mask
		{
			get { return mask; }
			set { mask = value; NotifyChange(); }
		}

		public bool Connection
		{
			get { return connection; }
			set { connection = value; NotifyChange(); }
		}

		public int ConnectionNo
		{
			get { return connectionNo; }
			set { connectionNo = value; NotifyChange(); }
		}
	}
}
