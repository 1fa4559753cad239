namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Layout change types
	/// </summary>
	public enum LayoutChangeType
	{
		/// <summary>
		/// Control add
		/// </summary>
		ControlAdd,
		/// <summary>
		/// Control delete
		/// </summary>
		ControlDelete,
		/// <summary>
		/// Control move
		/// </summary>
		ControlMove,
		/// <summary>
		/// Control size
		/// </summary>
		ControlSize,
		/// <summary>
		/// Control z-order
		/// </summary>
		ControlZOrder,
		/// <summary>
		/// Section add
		/// </summary>
		SectionAdd,
		/// <summary>
		/// Section size
		/// </summary>
		SectionSize,
		/// <summary>
		/// Section delete
		/// </summary>
		SectionDelete,
		/// <summary>
		/// Section move
		/// </summary>
		SectionMove,
		/// <summary>
		/// Report clear
		/// </summary>
		ReportClear,
		/// <summary>
		/// Report load
		/// </summary>
		ReportLoad,
		/// <summary>
		/// Report size
		/// </summary>
		ReportSize
	}

	/// <summary>
	/// "Layout changed" event handler
	/// </summary>
	public delegate void LayoutChangedHandler(object sender, LayoutChangedArgs e);

	/// <summary>
	/// "Layout changed" event arguments: the kind of change
	/// </summary>
	public class LayoutChangedArgs : System.EventArgs
	{
		private LayoutChangeType type;

		public LayoutChangedArgs(LayoutChangeType type)
		{
			this.type = type;
		}

		/// <summary>
		/// Layout change type
		/// </summary>
		public LayoutChangeType Type
		{
			get { return type; }
		}
	}
}
