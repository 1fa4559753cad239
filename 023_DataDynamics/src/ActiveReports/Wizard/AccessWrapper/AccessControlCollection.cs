/*
 * Wraps an Access section's Controls collection. Enumeration reads the count and each item late
 * bound, then picks a wrapper class from the item's ControlType.
 */
using System;
using System.Collections;
using DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls;

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	/// <summary>
	/// The controls of an Access section, each wrapped by its ControlType; a kind without a wrapper
	/// comes as a plain AccessControl.
	/// </summary>
	public class AccessControlCollection : AccessObject, IEnumerable
	{
		internal AccessControlCollection(object controls) : base(controls) {}

		/// <summary>
		/// As an iterator this runs lazily, and Count is read once when enumeration starts. Each
		/// pass creates new wrappers that hold their own COM references, and the caller disposes
		/// them. Items are fetched by zero-based index.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			int count = Convert.ToInt32(Get("Count"));
			for (int i = 0; i < count; i++)
			{
				object control = AccessHelper.GetProperty(accessObject, "Item", new object[] {i});
				switch ((ControlID)Convert.ToInt32(AccessHelper.GetProperty(control, "ControlType")))
				{
					case ControlID.Label: yield return new AccessLabel(control); break;
					case ControlID.TextBox: yield return new AccessTextbox(control); break;
					case ControlID.Line: yield return new AccessLine(control); break;
					case ControlID.Rectangle: yield return new AccessRectangle(control); break;
					case ControlID.Image: yield return new AccessEmbeddedImage(control); break;
					case ControlID.PageBreak: yield return new AccessPagebreak(control); break;
					case ControlID.Subform: yield return new AccessSubreport(control); break;
					// A ControlType value with no case here, for example a kind the wizard does
					// not map, still comes back wrapped, with only the common properties.
					default: yield return new AccessControl(control); break;
				}
			}
		}
	}
}
