namespace App.Rtf
{
	/// <summary>
	/// The problems the HTML importer met; the import goes on past them.
	/// </summary>
	internal class ErrorList : System.Collections.ArrayList
	{
		public void AddError(string message)
		{
			Add(message);
		}
	}
}
