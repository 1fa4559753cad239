/*
 * Resource service that serves one .resx file for every culture: the culture argument is ignored.
 * The reader and the writer are each created on first request and then reused. Dispose releases
 * only the writer. Callers install it on the designer in place of the usual resource service while
 * they serialize or deserialize.
 */
using System;
using System.ComponentModel.Design;
using System.Globalization;
using System.Resources;

namespace DataDynamics.ActiveReports.Design
{
	internal class FileResourceService : IResourceService, IDisposable
	{
		private string fileName;
		private System.Resources.ResXResourceReader readerForFile;
		private System.Resources.ResXResourceWriter writerForFile;

		public FileResourceService(string fileName)
		{
			this.fileName = fileName;
		}

		#region IDisposable Members

		public void Dispose()
		{
			if (writerForFile != null)
			{
				writerForFile.Dispose();
				writerForFile = null;
			}
		}
		#endregion


		#region IResourceService Members

		public IResourceReader GetResourceReader(CultureInfo info)
		{
			try
			{
				if (readerForFile == null)
				{
					// If creating the reader fails, for example because the path is bad, the
					// caller gets null, and the next call tries again.
					readerForFile = new ResXResourceReader(fileName);
				}
				return readerForFile;
			}
			catch
			{
				return null;
			}
		}

		public IResourceWriter GetResourceWriter(CultureInfo info)
		{
			try
			{
				if (writerForFile == null)
				{
					// The writer is kept so that later calls add to the same resource set; Dispose
					// is what releases it.
					writerForFile = new ResXResourceWriter(fileName);
				}
				return writerForFile;
			}
			catch
			{
				return null;
			}
		}
		#endregion
	}
}
