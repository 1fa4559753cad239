namespace DataDynamics.ActiveReports.Web
{
	/// <summary>
	/// The HTML viewer's toolbar button images, embedded as Resources/*.png (blank placeholders).
	/// Each call loads a new image, since requests save them on several threads at once.
	/// </summary>
	internal static class ReportImages
	{
		public static System.Drawing.Image FirstPageImage { get { return Load("First"); } }
		public static System.Drawing.Image PreviousPageImage { get { return Load("Prev"); } }
		public static System.Drawing.Image NextPageImage { get { return Load("Next"); } }
		public static System.Drawing.Image LastPageImage { get { return Load("Last"); } }

		private static System.Drawing.Image Load(string name)
		{
			return System.Drawing.Image.FromStream(typeof(ReportImages).Assembly.GetManifestResourceStream("DataDynamics.ActiveReports.Web.Resources." + name + ".png"));
		}
	}
}
