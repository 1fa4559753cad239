/*
 * Each getter reads the live value from the section's Access object on every call. Convert turns
 * Access's value into the declared type.
 */
using System;

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	/// <summary>
	/// A section of an Access report; Height in twips, BackColor an OLE colour.
	/// </summary>
	public class AccessSection : AccessObject
	{
		internal AccessSection(object section) : base(section) {}

		public string Name { get { return (string)Get("Name"); } }
		public float Height { get { return Convert.ToSingle(Get("Height")); } }
		public int BackColor { get { return Convert.ToInt32(Get("BackColor")); } }
		public bool KeepTogether { get { return Convert.ToBoolean(Get("KeepTogether")); } }
		public bool CanGrow { get { return Convert.ToBoolean(Get("CanGrow")); } }
		public bool CanShrink { get { return Convert.ToBoolean(Get("CanShrink")); } }
		/// <summary>
		/// This is one of the ControlForceNewPage values, from 0 (None) to 3 (before and after).
		/// </summary>
		public byte ForceNewPage { get { return Convert.ToByte(Get("ForceNewPage")); } }
		public bool Visible { get { return Convert.ToBoolean(Get("Visible")); } }

		public AccessControlCollection OpenControlCollection()
		{
			// Each call gives a new wrapper, and the controls are read only when it is enumerated.
			return new AccessControlCollection(Get("Controls"));
		}
	}
}
