/*
 * A CodeDom type declaration that adds nothing beyond a parameterless constructor.
 */
using System.CodeDom;

namespace DataDynamics.ActiveReports.Design
{
	internal class DesignCodeTypeDeclaration : CodeTypeDeclaration
	{
		public DesignCodeTypeDeclaration()
		{
		}
	}
}
