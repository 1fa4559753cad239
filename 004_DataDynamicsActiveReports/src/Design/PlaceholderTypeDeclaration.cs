/*
 * Supplies an empty CodeTypeDeclaration subclass that the host registers as a service.
 */
namespace DataDynamics.ActiveReports.Design {
	using System.CodeDom;
	using System.Runtime.CompilerServices;

	internal class PlaceholderTypeDeclaration : CodeTypeDeclaration {
		public PlaceholderTypeDeclaration() : base() {
		}
	}
}
