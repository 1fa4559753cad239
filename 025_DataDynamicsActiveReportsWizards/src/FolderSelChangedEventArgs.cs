/*
 * Carries a shell item ID list pointer for a folder selection and resolves it to a file-system
 * path on demand through SHGetPathFromIDList. Dispose passes the pointer to SHMemFree, so read
 * both properties before disposing.
 */
using System;
using System.Text;


namespace DataDynamics.ActiveReports.Wizards.AccessImport
{
	public class FolderSelChangedEventArgs: EventArgs, IDisposable 
	{
		private	IntPtr	pidlNewSelect;
		
		internal FolderSelChangedEventArgs(IntPtr pidlNewSelect)
		{
			this.pidlNewSelect	=	pidlNewSelect;
		}
		
		
		public IntPtr CurSelFolderPidl
		{
			get
			{
				return pidlNewSelect;
			}
		}
		
		public string CurSelFolderPath
		{
			get
			{	
				StringBuilder	fullPath	=	new StringBuilder(260);
				UnManagedMethods.SHGetPathFromIDList(pidlNewSelect, fullPath);
				return	fullPath.ToString();
			}
		}

		public void Dispose()
		{
			UnManagedMethods.SHMemFree(pidlNewSelect);
		}
	}
}
