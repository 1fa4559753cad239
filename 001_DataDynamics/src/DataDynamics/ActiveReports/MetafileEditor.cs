/*
 * Editor for metafile pictures: it restricts the file choice to EMF and WMF and wraps the loaded
 * Metafile in a report Image.
 */
using System.ComponentModel.Design;
using System.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.IO;

namespace DataDynamics.ActiveReports 
{
	public class MetafileEditor : ImageEditor 
	{

		public MetafileEditor() {
		}

		protected override string[] GetExtensions() 
		{
			return new string[] {"emf", "wmf"};
		}

		protected override string GetFileDialogDescription() 
		{
			return "Metafile";
		}

		/// <summary>
		/// The file stream is decoded directly as a Metafile, so a raster file cannot be loaded
		/// here.
		/// </summary>
		protected override Image LoadFromStream(Stream stream) 
		{
			System.IO.MemoryStream stm = new System.IO.MemoryStream();
			Image img = new Image(stm, new Metafile(stream));
			return img;
		}
	}
}
