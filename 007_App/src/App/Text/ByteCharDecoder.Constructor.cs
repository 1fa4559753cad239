/*
 * Supplies the partial ByteCharDecoder class's parameterless constructor, which does nothing.
 */
using System.Drawing.Imaging;
using System.Web;
using DataDynamics.ActiveReports.Document;

namespace App.Text
{
	internal partial class ByteCharDecoder
	{
		public ByteCharDecoder()
		{
		}
	}
}
