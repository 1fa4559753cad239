/*
 * Appends text to a log file, opening and closing the file on every call.
 */
using System.IO;

namespace DataDynamics.ActiveReports.InternalC
{
	internal class LogWriter
	{
		private string logFileName;

		public LogWriter(string fileName)
		{
			logFileName=fileName;
		}

		public void AppendText(string message)
		{  
			FileStream stream=new FileStream(logFileName,FileMode.Append,FileAccess.Write);
			BinaryWriter m_binWriter=new BinaryWriter(stream);
			// BinaryWriter writes a length prefix before the characters, so the file is not plain
			// text.
			m_binWriter.Write(message);
			m_binWriter.Close();
			stream.Close();
		}

		public void AppendLine(string message)
		{  
			// Adds a carriage return and line feed after the message.
			AppendText(message + "\r\n");
		}
	}
}
