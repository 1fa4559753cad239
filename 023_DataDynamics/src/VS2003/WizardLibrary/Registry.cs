/*
 * One static settings Hashtable shared across the wizard library; it starts as null.
 */
using System.Collections;

namespace DataDynamics.VS2003.WizardLibrary
{
	internal class Registry
	{
		internal static Hashtable settings;
	}
}
