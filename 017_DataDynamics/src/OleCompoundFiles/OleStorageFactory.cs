using System;
using System.Runtime.InteropServices;

namespace OleCompoundFiles
{
    #region DocFileUCOM

	internal class OleStorageFactory
	{
        //Creates a new storage object,
        //in a specified path
		[DllImport("ole32.dll",CharSet=CharSet.Unicode)]
		private static extern void StgCreateDocfile(
			string pwcsName,StorageModes grfMode,int reserved,
			out IStorage ppstgOpen);
        //Opens an existing root storage,
        //in a specified path
		[DllImport("ole32.dll",CharSet=CharSet.Unicode )]
		private static extern void StgOpenStorage(
			string pwcsName,IStorage pstgPriority,
            StorageModes grfMode,
			int snbExclude,int reserved,
			out IStorage ppstgOpen);

        /// <summary>
        /// Creates a new storage object, in a specified path.
        /// </summary>
        /// <param name="sFileName">The file path to use.</param>
        /// <param name="grfMode">The mode in which to create the storage.</param>
        /// <returns>If succesful the <see cref="IStorage">Storage</see> if not null;</returns>
		public static IStorage CreateDocFile(string sFileName, 
            StorageModes grfMode)
		{
			IStorage iStorage = null;

			try
			{
                // The zero is the reserved argument; the file path is passed as Unicode because
                // CharSet is set on the import.
                StgCreateDocfile(sFileName, grfMode, 0, out iStorage);
			}
			catch(Exception)
			{
				iStorage = null;
				return null;
			}

			return iStorage;
		}
	}

    #endregion
}
