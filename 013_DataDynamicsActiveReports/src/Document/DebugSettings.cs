/*
 * Reads the optional DocumentDebug configuration section into a logging flag and a log filename;
 * until LoadSettings runs, or if the section is absent, LogEnabled is false and LogFilename is
 * null.
 */
using System;
using System.Collections;
using System.Configuration;

namespace DataDynamics.ActiveReports.Document
{
	class DebugSettings
	{
		private bool logActions = false;
		private string logFilename;

		public void LoadSettings()
		{
			// A ConfigurationException is swallowed, so both values keep those defaults.
			try
			{
				IDictionary config = (IDictionary)ConfigurationSettings.GetConfig("DocumentDebug");
				if( config != null )
				{
					logActions = Boolean.Parse((string)config["Log"]);
					logFilename = (string)config["Filename"];
				}
			}
			catch(ConfigurationException)
			{
			}
		}

		public string LogFilename
		{
			get
			{
				return logFilename;
			}
		}
		public bool LogEnabled
		{
			get
			{
				return logActions;
			}
		}
	}
}
