/*
 * Resolves shell special folder paths through Shell32. GetFolder obtains the shell allocator, asks
 * for the folder's item ID list, converts that list to a path and frees it with the same
 * allocator. Each public getter passes one FolderKind value, and an empty string is returned
 * whenever a step fails.
 */
using System;
using System.Text;
using ShellApi;

namespace DataDynamics.ActiveReports
{
    internal class SpecialFolders
    {
        internal enum FolderKind
        {
            FirstFolder = 2,
            SecondFolder = 23,
            ThirdFolder = 43
        }

        private const int MAX_PATH = 260;

        private static string GetFolder(int folderType)
        {

            string strPath = String.Empty;

            IntPtr pidl = IntPtr.Zero;

            IMalloc pIMalloc = null;
            // A non-negative HRESULT means success. On failure no folder lookup is attempted.
            long hr = Shell32.SHGetMalloc(ref pIMalloc);
            if (hr >= 0)
            {

                hr = Shell32.SHGetSpecialFolderLocation(
                    IntPtr.Zero,
                    folderType,
                    ref pidl);

                if (hr >= 0)
                {
                    StringBuilder FilePath;

                    FilePath = new StringBuilder(MAX_PATH);
                    // The call fills a buffer sized to MAX_PATH characters. A nonzero return means
                    // success, and the buffer is read only then.
                    hr = Shell32.SHGetPathFromIDList(
                                    pidl,
                                    FilePath);

                    // The ID list is freed before the result check, so it is released even when
                    // the path conversion fails.
                    pIMalloc.Free(pidl);

                    if (hr != 0)
                        strPath = FilePath.ToString();
                }
                pIMalloc = null;
            }

            return strPath;

        }

        public static string GetFirstFolderPath()
        {
            return GetFolder((int)FolderKind.FirstFolder);
        }


        public static string GetSecondFolderPath()
        {

            return GetFolder((int)FolderKind.SecondFolder);


        }

        public static string GetThirdFolderPath()
        {
            return GetFolder((int)FolderKind.ThirdFolder);
        }
    }
}
