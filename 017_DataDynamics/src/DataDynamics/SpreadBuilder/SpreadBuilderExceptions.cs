/*
 * Declares the library's exception types, all derived from SpreadBuilderException so callers can
 * catch them together. Each type is marked serializable and has the protected (info, context)
 * constructor that deserialization uses.
 */
namespace DataDynamics.SpreadBuilder
{
	using System;
	using System.Runtime.Serialization;

	#region clsSpreadBuilderExceptions.cs

	[Serializable]
	public class SpreadBuilderException : ApplicationException
	{
		public SpreadBuilderException(string message, Exception innerException) : base (message, innerException) {}
		public SpreadBuilderException(string message) : base(message) {}
		protected SpreadBuilderException(SerializationInfo info, StreamingContext context) : base (info, context) {}
		public SpreadBuilderException(){}
	}

	[Serializable]
	public class NoDDSheetsException : SpreadBuilderException
	{
		public NoDDSheetsException() {}
		protected NoDDSheetsException(SerializationInfo info, StreamingContext context) : base (info, context) {}

		/// <summary>
		/// Ignores any stored message and always returns this fixed text.
		/// </summary>
		public override string Message {get{return "There must be at least one sheet in the Workbook.Sheets collection.";}}
	}

	[Serializable]
	public class VersionNotImplementedException : SpreadBuilderException
	{
		public VersionNotImplementedException(string message) : base(message) {}
		public VersionNotImplementedException(string message, Exception innerException) : base(message, innerException) {}
		protected VersionNotImplementedException(SerializationInfo info, StreamingContext context) : base (info, context) {}

		/// <summary>
		/// Adds no behaviour beyond the base property.
		/// </summary>
		public override string Message 
		{
			// Message is overridden and returns the message passed to a constructor.
			get {return base.Message;}
		}
	}
	
	#endregion clsSpreadBuilderExceptions.cs

	#region clsCompressionExceptions.cs

	/// <summary>
	/// DeflateStream exceptions.
	/// </summary>
	[Serializable]
	public class CompressionException : SpreadBuilderException 
	{
		/// <summary>
		/// The parameterless constructor leaves the message to the base class default.
		/// </summary>
		public CompressionException() {}
		public CompressionException(string sMessage) : base(sMessage) {}
		public CompressionException(string sMessage, Exception oInnerException) : base(sMessage, oInnerException) {}
		protected CompressionException(SerializationInfo info, StreamingContext context) : base(info, context) {}
	}

	#endregion clsCompressionExceptions.cs
}
