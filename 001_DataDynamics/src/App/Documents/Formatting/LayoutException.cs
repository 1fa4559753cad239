namespace App.Documents.Formatting
{
	/// <summary>
	/// Thrown when rich text cannot be read or laid out.
	/// </summary>
	internal class LayoutException : System.ApplicationException
	{
		public LayoutException(string message) : base(message)
		{
		}
	}
}
