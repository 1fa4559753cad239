using DataDynamics.ActiveReports;

namespace DataDynamics.ActiveReports.Export.Html
{
	/// <summary>
	/// <para> Provides class for storing text content and style for one row in the text document.</para>
	/// </summary>
	internal class VerticalSpan
	{
		private DataDynamics.ActiveReports.Export.PageItemCollection attributes;

		private float bottom;
		private float top;

		/// <summary>
		/// Initializes a new instance of the <see cref="VerticalSpan"/> class.
		/// </summary>
		public VerticalSpan(float top, float bottom)
		{
			// Top and bottom are stored as given; nothing checks that top is not greater than
			// bottom.
			this.attributes = new DataDynamics.ActiveReports.Export.PageItemCollection();
			this.top = top;
			this.bottom = bottom;
		}

		/// <summary>
		/// Gets a collection of style info items for each textbox in the row.
		/// </summary>
		public DataDynamics.ActiveReports.Export.PageItemCollection Attributes
		{
			get { return attributes; }
		}

		/// <summary>
		/// Gets or sets the position of the bottom of the row.
		/// </summary>
		public float Bottom
		{
			get { return bottom; }
			set { bottom = value; }
		}

		/// <summary>
		/// Gets or sets the position of the top of the row.
		/// </summary>
		public float Top
		{
			get { return top; }
			set { top = value; }
		}
	}
}
