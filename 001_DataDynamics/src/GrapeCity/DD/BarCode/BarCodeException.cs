using System;

namespace GrapeCity.DD.BarCode
{
	/// <summary>
	/// BarCodeException
	/// </summary>
	[Serializable]
	internal class BarCodeException : ApplicationException
	{
		internal string errorMessage;
		internal ErrorCode errorCode;

		public BarCodeException()
		{}
		public BarCodeException( string message )
			: base( message )
		{}
		public BarCodeException( string message, Exception innerException )
		{}
		protected BarCodeException( System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context )
		{}

		/// <summary>
		/// Looks up the code's text in the table. A code with no entry, such as 4, gives "Error = "
		/// followed by the enum name.
		/// </summary>
		public BarCodeException( ErrorCode code )
		{
			errorCode = code;
			int i = 0;
			for( ; i < ErrorInfo.ErrorTable.Length; ++i )
			{
				if( ErrorInfo.ErrorTable[i].Code == code )
					break;
			}

			if( i < ErrorInfo.ErrorTable.Length )
				errorMessage = ErrorInfo.ErrorTable[i].Text;
			else
				errorMessage = "Error = " + code;

		}
		public BarCodeException( ErrorCode code, string message )
		{
			errorCode = code;
			errorMessage = message;
		}

		/// <summary>
		/// Only the code-based constructors set this text; the message-only constructors leave it
		/// null.
		/// </summary>
		public override string Message
		{
			get
			{
				return errorMessage;
			}
		}

		public ErrorCode Code
		{
			get
			{
				return errorCode;
			}
		}

		#region Static members
		private struct ErrorInfo
		{
			public ErrorCode Code;
			public string Text;
			/// <summary>
			/// Default text comes from resources under the key "bcd.err." plus the numeric code,
			/// e.g. "bcd.err.3", falling back to "Barcode error 3".
			/// </summary>
			public ErrorInfo( ErrorCode cd ) {Code = cd; Text = Localization.ResourceStrings.GetText("bcd.err."+((int)cd).ToString(), string.Format( "Barcode error {0}", (int) cd ) );}
			public ErrorInfo( ErrorCode cd, string msg ) {Code = cd; Text = msg;}
			public static ErrorInfo[] ErrorTable =
			{
				new ErrorInfo( ErrorCode.Error1 ),
				new ErrorInfo( ErrorCode.ConvertBitmapFailed, "ConvertBitmap Error" ),
				new ErrorInfo( ErrorCode.Error3 ),
				new ErrorInfo( ErrorCode.Error5 ),
				new ErrorInfo( ErrorCode.Error6 ),
				new ErrorInfo( ErrorCode.Error7 ),
				new ErrorInfo( ErrorCode.Error8 ),
				new ErrorInfo( ErrorCode.Error9 ),
				new ErrorInfo( ErrorCode.Error10 ),
				new ErrorInfo( ErrorCode.Error11 ),
				new ErrorInfo( ErrorCode.Error12 ),
				new ErrorInfo( ErrorCode.Error13 ),
				new ErrorInfo( ErrorCode.Error14 ),
				new ErrorInfo( ErrorCode.Error15 ),
				new ErrorInfo( ErrorCode.Error16 ),
				new ErrorInfo( ErrorCode.Error17 ),
				new ErrorInfo( ErrorCode.InternalAtolError, "Internal error (ATOL)" ),
				new ErrorInfo( ErrorCode.InternalPdf417Error, "Internal error (PDF417:CodeConv)" ),
			};
		}

		internal enum ErrorCode
		{
			Error1 = 1,
			ConvertBitmapFailed = 2,
			Error3 = 3,
			Error5 = 5,
			Error6 = 6,
			Error7 = 7,
			Error8 = 8,
			Error9 = 9,
			Error10 = 10,
			Error11 = 11,
			Error12 = 12,
			Error13 = 13,
			Error14 = 14,
			Error15 = 15,
			Error16 = 16,
			Error17 = 17,
			InternalAtolError = 100,
			InternalPdf417Error = 101,
		}

		#endregion
	}
}
