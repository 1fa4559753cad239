/*
 * An exception that carries a barcode ErrorCode and a message. The constructor that takes only a
 * code searches ErrorTable in order for that code and uses the entry's text. A code missing from
 * the table gets "Error = " followed by the code. Message returns errorMessage, which only the two
 * ErrorCode constructors set.
 */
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
		/// For example, DataTooLong (5) is found in the table and gets its resource text. The value
		/// (ErrorCode)4 is not in the table and gives "Error = 4".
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
			/// For DataTooLong the resource key is "bcd.err.5" and the fallback text is "Barcode
			/// error 5". The second constructor fixes the text and looks up no resource.
			/// </summary>
			public ErrorInfo( ErrorCode cd ) {Code = cd; Text = Localization.ResourceStrings.GetText("bcd.err."+((int)cd).ToString(), string.Format( "Barcode error {0}", (int) cd ) );}
			public ErrorInfo( ErrorCode cd, string msg ) {Code = cd; Text = msg;}
			/// <summary>
			/// Texts are resolved once, when this static field is initialized. Codes missing from
			/// the table use the generic message.
			/// </summary>
			public static ErrorInfo[] ErrorTable =
			{
				new ErrorInfo( ErrorCode.NoData ),
				new ErrorInfo( ErrorCode.ConvertBitmapFailed, "ConvertBitmap Error" ),
				new ErrorInfo( ErrorCode.InvalidCharacter ),
				new ErrorInfo( ErrorCode.DataTooLong ),
				new ErrorInfo( ErrorCode.InvalidNumber ),
				new ErrorInfo( ErrorCode.DimerNumber ),
				new ErrorInfo( ErrorCode.InvalidGroupNo ),
				new ErrorInfo( ErrorCode.GroupNoOutOfRange ),
				new ErrorInfo( ErrorCode.InvalidVersion ),
				new ErrorInfo( ErrorCode.InvalidErrorLevel ),
				new ErrorInfo( ErrorCode.InvalidMask ),
				new ErrorInfo( ErrorCode.InvalidColumn ),
				new ErrorInfo( ErrorCode.InvalidRow ),
				new ErrorInfo( ErrorCode.InvalidModel ),
				new ErrorInfo( ErrorCode.Error16 ),
				new ErrorInfo( ErrorCode.Error17 ),
				new ErrorInfo( ErrorCode.InternalAtolError, "Internal error (ATOL)" ),
				new ErrorInfo( ErrorCode.InternalPdf417Error, "Internal error (PDF417:CodeConv)" ),
			};
		}

		/// <summary>
		/// The numeric values become the resource keys and fallback messages, so changing a value
		/// changes the text that is looked up. There is no value 4.
		/// </summary>
		internal enum ErrorCode
		{
			NoData = 1,
			ConvertBitmapFailed = 2,
			InvalidCharacter = 3,
			DataTooLong = 5,
			InvalidNumber = 6,
			DimerNumber = 7,
			InvalidGroupNo = 8,
			GroupNoOutOfRange = 9,
			InvalidVersion = 10,
			InvalidErrorLevel = 11,
			InvalidMask = 12,
			InvalidColumn = 13,
			InvalidRow = 14,
			InvalidModel = 15,
			Error16 = 16,
			Error17 = 17,
			InternalAtolError = 100,
			InternalPdf417Error = 101,
		}

		#endregion
	}
}
