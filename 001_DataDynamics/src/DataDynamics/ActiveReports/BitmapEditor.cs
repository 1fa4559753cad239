/*
 * Two methods tell the base image editor which file extensions and dialog description to use, and
 * LoadFromStream decodes the chosen file as a GDI+ Bitmap and wraps it in a report Image.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Resources;
using System.Design;
namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Summary description for BitmapEditor.
	/// </summary>
	public class BitmapEditor : ImageEditor 
	{
		public BitmapEditor()
		{
		}

		protected override string[] GetExtensions() 
		{
			// Covers the common raster formats; GIF, PNG and ICO files are all read through the
			// Bitmap constructor in LoadFromStream.
			return new string[] {"bmp", "gif", "jpg", "jpeg", "png", "ico"};
		}

		protected override string GetFileDialogDescription() 
		{
			return "Images";
		}

		protected override DataDynamics.ActiveReports.Image LoadFromStream(System.IO.Stream stream)
		{
			System.IO.MemoryStream stm = new System.IO.MemoryStream();
			Image img = new Image(stm, new Bitmap(stream));
			return img;
		}
	}

}
