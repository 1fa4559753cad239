/*
 * Appends messages to a log file, opening and closing the file on every call.
 */
namespace DataDynamics.ActiveReports.InternalC 
{
	using System.IO;

	internal class FileLogger
	{
		private string logFileName = null;

		public FileLogger(string fileName)
		{
			logFileName = fileName;
		}

		public void WriteText(string message)
		{
			// BinaryWriter.Write(string) writes a length prefix before the UTF-8 text, so each
			// record in the file starts with its encoded length.
			FileStream fs = new FileStream(logFileName,FileMode.Append,FileAccess.Write);
			BinaryWriter bw = new BinaryWriter(fs);

			bw.Write(message);

			bw.Close();
			fs.Close();

		}

		public void WriteLine(string message)
		{
			WriteText(message + "\r\n");
		}
	}
}
