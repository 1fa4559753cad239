using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design 
{
	#region Selection class
	/// <summary>
	/// Represents a selection of report controls in the designer window
	/// </summary>
	public class Selection
	{
		/// <summary>
		/// Every member is forwarded to the owning design surface; no selection state is kept here.
		/// </summary>
		private ReportDesignSurface m_DesignWin;
		internal Selection(ReportDesignSurface owner)
		{
			m_DesignWin = owner;
		}

		/// <summary>
		/// Gets a number of selected objects
		/// </summary>
		public int Count
		{
			get{ return(m_DesignWin.GetSelectionCount());}
		}

		/// <summary>
		/// Gets an object at index
		/// </summary>
		public object this[int index]
		{
			get {return m_DesignWin.GetSelectedObject(index);}
		}

		/// <summary>
		/// Adds an object to selection
		/// </summary>
		/// <param name="selectObject"></param>
		public void Select(object selectObject)
		{
			m_DesignWin.SelectObject(selectObject, false);
		}

		/// <summary>
		/// Adds an object to selection with option to add or replace existing ones
		/// </summary>
		/// <param name="selectObject"></param>
		/// <param name="continous"></param>
		public void Select(object selectObject, bool continous)
		{
			m_DesignWin.SelectObject(selectObject, continous);
		}

		/// <summary>
		/// Clears selection
		/// </summary>
		public void Clear()
		{
			// A null object with no add flag empties the selection.
			m_DesignWin.SelectObject(null, false);
		}
	}

	#endregion Selection class
}
