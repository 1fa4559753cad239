namespace DataDynamics.ActiveReports.Export
{
	/// <summary>
	/// <para> Provides class for creating a dictionary of hyperlinks.</para>
	/// </summary>
	internal class PageBookmark
	{
		/// <summary>
		/// Hyperlink ID.
		/// </summary>
		private int id = -1;

		/// <summary>
		/// Linked page item.
		/// </summary>
		private PageItem linkedItem = null;

		/// <summary>
		/// URL of the hyperlink item.
		/// </summary>
		private string url = "";

		/// <summary>
		/// Hyperlink caption.
		/// </summary>
		private string caption = "";

		/// <summary>
		/// Creates an instance of the <see cref="DataDynamics.ActiveReports.Export.PageBookmark"/> class.
		/// </summary>
		public PageBookmark(PageItem linkedPageItem, string caption)
		{
			linkedItem = linkedPageItem;
			this.caption = caption;
			// Every bookmark gets its own id when it is created, and BookmarkName is built from
			// that id.
			id = NextId();
		}

		/// <summary>
		/// Generate a new positive incremental value for cross bookmark hyperlink ids.
		/// </summary>
		/// <returns>New hyperlink id.</returns>
		private static int NextId()
		{
			// The counter wraps to 0 at Int32.MaxValue, so after a wrap the ids start again from 1
			// and are no longer unique.
			if (lastId < System.Int32.MaxValue)
			{
				// Reading lastId after the increment is a separate step, so two threads can both
				// see the same value and share an id.
				System.Threading.Interlocked.Increment(ref lastId);
			}
			else
			{
				System.Threading.Interlocked.Exchange(ref lastId, 0);
			}
			return lastId;
		}

		/// <summary>
		/// Gets hyperlink ID.
		/// </summary>
		public int Id
		{
			get { return id; }
		}

		/// <summary>
		/// Gets or sets linked page item.
		/// </summary>
		public PageItem LinkedItem
		{
			get { return linkedItem; }
			set { linkedItem = value; }
		}

		/// <summary>
		/// Gets hyperlink link name.
		/// </summary>
		public string BookmarkName
		{
			// Names can't begin with a digit (aspx parsing error)
			get { return ("ArBm" + this.Id); }
		}

		/// <summary>
		/// Gets or sets URL of the hyperlink item.
		/// </summary>
		public string Url
		{
			get { return url; }
			set { url = value; }
		}

		/// <summary>
		/// Gets or sets hyperlink caption.
		/// </summary>
		public string Caption
		{
			get { return caption; }
			set { caption = value; }
		}

		private static int lastId = 0;
	}
}
