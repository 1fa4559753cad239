namespace DataDynamics.ActiveReports.Design.Dialogs
{
	using System.Drawing;

	/// <summary>
	/// The tab images of the data source dialog. The product's pictures are in no part, so each
	/// is a blank 16x16 placeholder.
	/// </summary>
	internal sealed class Images
	{
		internal static Image OleDbTab
		{
			get { return new Bitmap(16, 16); }
		}

		internal static Image SqlTab
		{
			get { return new Bitmap(16, 16); }
		}

		internal static Image XmlTab
		{
			get { return new Bitmap(16, 16); }
		}

		internal static Image UnboundTab
		{
			get { return new Bitmap(16, 16); }
		}
	}
}
