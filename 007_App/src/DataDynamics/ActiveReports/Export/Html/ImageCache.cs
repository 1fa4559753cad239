using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DataDynamics.ActiveReports.Export.Html
{
	/// <summary>
	/// The images of one page, each kept once by its encoded bytes, with the URL it was written
	/// under (null until SetImageUrl), so a repeated image is written once.
	/// </summary>
	internal class ImageCache
	{
		private ArrayList data = new ArrayList();
		private ArrayList urls = new ArrayList();
		private Hashtable keys = new Hashtable();

		public int AddImage(System.Drawing.Image image, ImageFormat format)
		{
			MemoryStream stream = new MemoryStream();
			image.Save(stream, format);
			string content = System.Convert.ToBase64String(stream.ToArray());
			if (!keys.Contains(content))
			{
				keys[content] = data.Add(stream.ToArray());
				urls.Add(null);
			}
			return (int)keys[content];
		}

		/// <summary>
		/// The image drawn at size (inches) at the default resolution first.
		/// </summary>
		public int AddResizedImage(System.Drawing.Image image, SizeF size, ImageFormat format)
		{
			using (Bitmap resized = new Bitmap(image, Imaging.UnitConverter.ToPixels(size.Width), Imaging.UnitConverter.ToPixels(size.Height)))
			{
				return AddImage(resized, format);
			}
		}

		public byte[] GetImageData(int key)
		{
			return (byte[])data[key];
		}

		public string GetImageUrl(int key)
		{
			return (string)urls[key];
		}

		public void SetImageUrl(int key, string url)
		{
			urls[key] = url;
		}
	}
}
