using System;
using System.IO;
using System.Security.Permissions;

using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Export.Html
{
	/// <summary>
	/// <para> Provides methods and properties for outputing Html files.</para>
	/// </summary>
	public class OutputHtmlFiles : IOutputHtml
	{
		private string targetFile;
		private string targetFileNameWithoutExtension;
		private string targetDirectory;
		protected HtmlExport htmlExport;

		private FileInfo targetFileInfo = null;

		private int outputFileCounter = 0;
		private int imageFileNameCounter = 0;
		private bool targetNameUsed = false;

		/// <summary>
		/// Initializes a new instance of the OutputHtmlFiles class.
		/// </summary>
		public OutputHtmlFiles(string filePath, HtmlExport htmlExport)
		{
			// The path is resolved to a full path once, and all output files are placed in its
			// directory.
			this.targetFile = filePath;

			FileInfo finfo = new FileInfo(filePath);
			this.targetFileInfo = finfo;
			this.targetFile = finfo.FullName;
			this.targetDirectory = finfo.DirectoryName;
			this.targetFileNameWithoutExtension = Path.GetFileNameWithoutExtension(finfo.Name);

			this.htmlExport = htmlExport;
			// Write access to the target directory is demanded at construction, so a denial fails
			// before any output is produced.
			FileIOPermission permission = new FileIOPermission(FileIOPermissionAccess.Write | FileIOPermissionAccess.Append, this.targetFileInfo.DirectoryName);
			permission.Demand();
		}

		/// <summary>
		/// Outputs the assigned output information.
		/// </summary>
		/// <param name="info">Output information to be processed.</param>
		string IOutputHtml.OutputHtmlData(HtmlOutputInfoArgs info)
		{
			string uniqueFileName = String.Empty;
			string outputFileName;

			Stream outputStream = info.OutputStream;
			HtmlOutputKind outputKind = info.OutputKind;

			// get output filename
			switch (outputKind)
			{
				case HtmlOutputKind.ImagePng:
					{
						string imageExtension;
						int counterImage;
						// PNG and JPEG images share one counter, so their numbers do not repeat
						// across the two types.
						counterImage = this.imageFileNameCounter = this.imageFileNameCounter + 1;
						imageExtension = ".png";
						uniqueFileName = this.GetUniqueFileName(imageExtension, counterImage, false);
						break;
					}

				case HtmlOutputKind.ImageJpeg:
					{
						string imageExtension;
						int counterImage;
						counterImage = this.imageFileNameCounter = this.imageFileNameCounter + 1;
						imageExtension = ".jpg";
						uniqueFileName = this.GetUniqueFileName(imageExtension, counterImage, false);
						break;
					}

				case HtmlOutputKind.HtmlPage:
					// The first page takes the exact target file name; later pages get a number,
					// so the second page of "r.html" becomes "r1.html".
					if (!this.targetNameUsed)
					{
						uniqueFileName = this.targetFileInfo.Name;
						this.targetNameUsed = true;
						if (this.outputFileCounter == 0)
						{
							this.outputFileCounter++;
						}
					}
					else
					{
						string outputPageExtension = ".html";
						int counterPage;
						counterPage = this.outputFileCounter;
						this.outputFileCounter = counterPage + 1;
						uniqueFileName = this.GetUniqueFileName(outputPageExtension, counterPage, false);
					}
					break;

				case HtmlOutputKind.Bookmarks:
					// A negative postfix adds no number, so every table of contents goes to the
					// same "name.toc.html" and a later one overwrites it.
					uniqueFileName = this.GetUniqueFileName(".toc.html", -1, false);
					break;

				case HtmlOutputKind.Frameset:
					uniqueFileName = this.GetUniqueFileName(".frame.html", -1, false);
					break;

				default:
					// This shares the page counter, so a page written after this output takes the
					// next number.
					if (this.outputFileCounter == 0)
					{
						this.outputFileCounter = 1;
					}
					uniqueFileName = this.GetUniqueFileName(".html", this.outputFileCounter, false);
					this.outputFileCounter = this.outputFileCounter + 1;
					break;
			}//switch


			outputFileName = String.Format(@"{0}{1}{2}", 
				this.targetDirectory , Path.DirectorySeparatorChar , uniqueFileName);
			// Existing files are overwritten; the stream length is only used as the buffer size.
			FileStream fileStream = File.Create(outputFileName, (int)outputStream.Length);
			// The source stream is rewound because the renderer may leave it positioned at the
			// end.
			outputStream.Seek(0, SeekOrigin.Begin);
			if (outputStream is MemoryStream)
			{
				MemoryStream mstrm = outputStream as MemoryStream;
				mstrm.WriteTo(fileStream);
			}
			else
			{
				byte[] bytes = new byte[outputStream.Length];
				// A single Read call may return fewer bytes than asked for; the unread part of the
				// buffer is still written, as zeros.
				outputStream.Read(bytes, 0, (int) outputStream.Length);
				fileStream.Write(bytes, 0, bytes.Length);
			}
			fileStream.Close();

			return uniqueFileName;
		}

		/// <summary>
		/// Carries out processing of the output items collection after the last html data string has been 
		/// output by the renderer object. 
		/// </summary>
		void IOutputHtml.Finish()
		{
		}

		/// <summary>
		/// Builds the name of an output file from the name of the target file, a postfix and an extension.
		/// </summary>
		/// <param name="fileExtensionWithDot">File extension to be added after <paramref name="uniquePostFix"/> in the name of the target file.</param>
		/// <param name="uniquePostFix">Number to be added after the name of target file; a negative value adds nothing.</param>
		/// <param name="includeFolderPath">Indicates whether to include the folder path with the name of the target file.</param>
		/// <returns>Output file name.</returns>
		private string GetUniqueFileName(
			string fileExtensionWithDot, int uniquePostFix, bool includeFolderPath)
		{
			string result = "";

			System.Text.StringBuilder sb = new System.Text.StringBuilder(96);
			result = String.Empty;
			sb.Append(this.targetDirectory);
			sb.Append(Path.DirectorySeparatorChar);
			sb.Append(this.targetFileNameWithoutExtension);
			// Any postfix of 0 or more is appended directly before the extension, for example
			// "report" with 3 and ".png" becomes "report3.png".
			if (uniquePostFix >= 0)
			{
				sb.Append(uniquePostFix);
			}
			sb.Append(fileExtensionWithDot);
			result = sb.ToString();
			if (!includeFolderPath)
			{
				result = Path.GetFileName(result);
			}

			return result;
		}
	}
}
