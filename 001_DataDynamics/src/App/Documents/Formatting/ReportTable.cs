namespace App.Documents.Formatting
{
	internal class ReportTable
	{
	}
}
