/*
 * Sets or reads the primary selected design object, and counts the whole selection.
 */
namespace DataDynamics.ActiveReports.Design
{
	internal interface ISelectionService
	{
		void SetPrimarySelection(IDesignCanvas surface, IDesignObject primarySel);

		IDesignObject GetPrimaryDesObject();

		int GetTotalSelectionCount();
	} 
}
