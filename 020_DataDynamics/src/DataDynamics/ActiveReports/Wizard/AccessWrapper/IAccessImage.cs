/*
 * Read-only view of an image's size mode, picture and picture type.
 */
namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	internal interface IAccessImage
	{
		byte SizeMode{get;}
		string Picture{get;}
		byte PictureType{get;}
	}
}
