using System;
using System.IO;
using MimeMessages;



namespace DataDynamics.ActiveReports.Export.Html
{
	
	
	/// <summary>
	/// Collects every exported part in one MIME message and writes it to the target stream only
	/// when Finish is called.
	/// </summary>
	internal class  HtmlMultiPartOutput : IOutputHtml
	{
		
		
		#region Fields (3) 

		private System.IO.Stream targetStream;
		private MimeMessage multiPartDoc;
		private int pageParts;

		#endregion Fields 

		#region Constructors (1) 

		public HtmlMultiPartOutput (System.IO.Stream targetStream, string multiPartDocumentSubject)
		{ 
			if (targetStream == null)
			{
				throw new System.ArgumentNullException("targetStream");
			}
			if (multiPartDocumentSubject == null)
			{
				throw new System.ArgumentNullException("multiPartDocumentSubject");
			}
			
			this.targetStream = targetStream;
			this.multiPartDoc = new MimeMessage(multiPartDocumentSubject);
		}

		#endregion Constructors 

		#region Methods (3) 


		/// <summary>
		/// Adds the data in <paramref name="info"/> as a part of the multipart document.
		/// </summary>
		/// <param name="info">The information about what to output.</param>
		/// <returns>A "cid:" reference to the added part.</returns>
		public string OutputHtmlData (HtmlOutputInfoArgs info)
		{
			byte[] buf;
			string contentId = "";
			
			// The cast limits a part to int.MaxValue bytes, and the whole stream is read from
			// position 0, whatever its position was before.
			int length = (int)info.OutputStream.Length;
			
			if(length>0)
			{
				buf = new byte[length];
				info.OutputStream.Position = 0;
				info.OutputStream.Read(buf, 0, length);
			}
			else
				buf = new byte[1];
			
			switch (info.OutputKind)
			{
				case HtmlOutputKind.ImagePng:
					contentId = CreateContentId("png");
					multiPartDoc.Parts.Add(new MimePart("image/png", "base64", contentId, buf));
					return "cid:" + contentId;
				case HtmlOutputKind.ImageJpeg:
					contentId = CreateContentId("jpg");
					multiPartDoc.Parts.Add(new MimePart("image/jpeg", "base64", contentId, buf));
					return "cid:" + contentId;
				case HtmlOutputKind.HtmlPage:
					contentId = CreateContentId("html");
					// Pages go to the front, in their order, so the first page part comes first in
					// the message; a later frameset insert goes ahead of them.
					multiPartDoc.Parts.Insert(pageParts++, new MimePart("text/html", "quoted-printable", contentId, buf));
					return "cid:" + contentId;
				case HtmlOutputKind.Bookmarks:
					contentId = CreateContentId("html");
					multiPartDoc.Parts.Add(new MimePart("text/html", "quoted-printable", contentId, buf));
					return "cid:" + contentId;
				case HtmlOutputKind.Frameset:
					contentId = CreateContentId("framehtml");
					multiPartDoc.Parts.Insert(0, new MimePart("text/html", "quoted-printable", contentId, buf));
					return "cid:" + contentId;
				default:
					contentId = CreateContentId("html");
					multiPartDoc.Parts.Add(new MimePart("text/html", "quoted-printable", contentId, buf));
					return "cid:" + contentId;
			}
		}


		/// <summary>
		/// Nothing reaches the target stream before this call, and calling it twice writes the
		/// message twice.
		/// </summary>
		public void Finish ()
		{
			multiPartDoc.WriteTo(targetStream);
		}


		public static string CreateContentId (string postFix)
		{
			// A new GUID on each call keeps ids unique, so adding the same data twice gives two
			// parts with different ids.
			return System.Guid.NewGuid().ToString() + postFix;
		}


		#endregion Methods 
	}
}
