namespace App.Documents.Formatting
{
	internal class CharEscapeRules
	{
	}
}
