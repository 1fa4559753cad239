/*
 * Wraps the platform's WinINet URL cache functions to list every cache entry as a CacheDataSet and
 * to empty the cache. Both operations use the same enumeration pattern: a first call with no
 * buffer reports the needed size, a buffer of that size is allocated, and each later call fills it
 * with one entry, which is read back through the UrlCacheEntryInfo layout. ClearCache first
 * deletes every cache group and then deletes the individual entries. FileTimeToDateTime and
 * DateTimeToFileTime convert between the native FILETIME pair of 32-bit halves and DateTime.
 */
using System;
using System.Runtime.InteropServices;

namespace DataDynamics.ActiveReports.WebBrowser
{
    internal class UrlCacheNative
    {
        /// <summary>
        /// Win32 error codes that the enumeration loops compare with Marshal.GetLastWin32Error.
        /// </summary>
        private const int ErrorFileNotFound = 2;
        private const int ErrorNoMoreItems = 259;
        private const int CacheGroupFlagFlushUrlOnDelete = 2;

        /// <summary>
        /// SetLastError is set on every import so Marshal.GetLastWin32Error reports the error from
        /// the last call.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern IntPtr FindFirstUrlCacheGroup(int dwFlags, int dwFilter, IntPtr lpSearchCondition, int dwSearchCondition, ref long lpGroupId, IntPtr lpReserved);

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern bool FindNextUrlCacheGroup(IntPtr hFind, ref long lpGroupId, IntPtr lpReserved);

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern bool DeleteUrlCacheGroup(long GroupId, int dwFlags, IntPtr lpReserved);

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern IntPtr FindFirstUrlCacheEntry([MarshalAs(UnmanagedType.LPTStr)] string lpszUrlSearchPattern, IntPtr lpFirstCacheEntryInfo, ref int lpdwFirstCacheEntryInfoBufferSize);

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern bool FindNextUrlCacheEntry(IntPtr hFind, IntPtr lpNextCacheEntryInfo, ref int lpdwNextCacheEntryInfoBufferSize);

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern bool DeleteUrlCacheEntry(IntPtr lpszUrlName);

        /// <summary>
        /// Joins the two halves into one 64-bit count, and returns DateTime.MaxValue when that
        /// count is outside what DateTime can represent.
        /// </summary>
        public DateTime FileTimeToDateTime(FILETIME ft)
        {
            DateTime result = DateTime.MaxValue;
            // The low half is cast to uint so it is not sign-extended; for example, high 1 and low
            // -1 (all bits set) give 4294967296 + 4294967295 = 8589934591.
            long fileTime = ((long)ft.dwHighDateTime << 32) + (uint)ft.dwLowDateTime;
            try
            {
                result = DateTime.FromFileTimeUtc(fileTime);
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            return result;
        }

        /// <summary>
        /// Splits the UTC file time into halves; for example 8589934591 gives a low half whose bits
        /// are all set, stored as the int -1, and a high half of 1.
        /// </summary>
        public FILETIME DateTimeToFileTime(DateTime dt)
        {
            FILETIME ft = default(FILETIME);
            long fileTime = dt.ToFileTimeUtc();
            ft.dwLowDateTime = (int)(fileTime & 4294967295L);
            ft.dwHighDateTime = (int)(fileTime >> 32);
            return ft;
        }

        /// <summary>
        /// Returns null when the cache has no entries, and otherwise a dataset with one row per
        /// entry; it reads every field of each entry from the native structure in the buffer.
        /// </summary>
        public CacheDataSet EnumerateCacheEntries()
        {
            int size = 0;
            int bufferSize = 0;
            IntPtr buffer = IntPtr.Zero;
            UrlCacheEntryInfo info;
            bool found = false;
            // A null buffer with size 0 makes the call report the size it needs in size.
            IntPtr handle = FindFirstUrlCacheEntry(null, IntPtr.Zero, ref size);
            if (handle == IntPtr.Zero && ErrorNoMoreItems == Marshal.GetLastWin32Error())
            {
                return null;
            }
            bufferSize = size;
            buffer = Marshal.AllocHGlobal(bufferSize);
            handle = FindFirstUrlCacheEntry(null, buffer, ref size);
            CacheDataSet cache = new CacheDataSet();
            while (true)
            {
                info = (UrlCacheEntryInfo)Marshal.PtrToStructure(buffer, typeof(UrlCacheEntryInfo));
                // Resets size to the buffer's real capacity before the next call, which overwrites
                // it with the size the entry actually needs.
                size = bufferSize;
                CacheDataSet.CacheEntryRow row = cache.CacheEntry.NewCacheEntryRow();
                row.Url = Marshal.PtrToStringAnsi(info.SourceUrlName);
                row.Extension = Marshal.PtrToStringAnsi(info.Extension);
                row.File = Marshal.PtrToStringAnsi(info.LocalFileName);
                row.UseCount = (int)info.UseCount;
                row.HitRate = (int)info.HitRate;
                row.LastModified = FileTimeToDateTime(info.LastModifiedTime);
                row.LastAccessTime = FileTimeToDateTime(info.LastAccessTime);
                row.ExpireTime = FileTimeToDateTime(info.ExpireTime);
                row.LastSyncTime = FileTimeToDateTime(info.LastSyncTime);
                row.HeaderInfo = Marshal.PtrToStringAnsi(info.HeaderInfo);
                cache.CacheEntry.AddRow(row);
                found = FindNextUrlCacheEntry(handle, buffer, ref size);
                // Running out of entries ends the loop.
                if (!found && ErrorNoMoreItems == Marshal.GetLastWin32Error())
                {
                    break;
                }
                if (!found)
                {
                    // When the next entry does not fit, the buffer is grown to the reported size
                    // and the same entry is requested again.
                    if (size > bufferSize)
                    {
                        bufferSize = size;
                        buffer = Marshal.ReAllocHGlobal(buffer, (IntPtr)bufferSize);
                        found = FindNextUrlCacheEntry(handle, buffer, ref size);
                    }
                }
            }
            Marshal.FreeHGlobal(buffer);
            return cache;
        }

        /// <summary>
        /// Deletes every cache group first, then walks and deletes the remaining entries by their
        /// source URL.
        /// </summary>
        public void ClearCache()
        {
            long groupId = 0L;
            int size = 0;
            int bufferSize = 0;
            IntPtr buffer = IntPtr.Zero;
            UrlCacheEntryInfo info;
            IntPtr handle = IntPtr.Zero;
            bool result = false;
            handle = FindFirstUrlCacheGroup(0, 0, IntPtr.Zero, 0, ref groupId, IntPtr.Zero);
            if (handle != IntPtr.Zero && ErrorNoMoreItems == Marshal.GetLastWin32Error())
            {
                return;
            }
            if (handle != IntPtr.Zero)
            do
            {
                // The flag asks for the group's URLs to be flushed along with the group; a
                // file-not-found result moves on to the next group.
                result = DeleteUrlCacheGroup(groupId, CacheGroupFlagFlushUrlOnDelete, IntPtr.Zero);
                if (!result && ErrorFileNotFound == Marshal.GetLastWin32Error())
                {
                    result = FindNextUrlCacheGroup(handle, ref groupId, IntPtr.Zero);
                }
            }
            while (result || ErrorNoMoreItems != Marshal.GetLastWin32Error() && ErrorFileNotFound != Marshal.GetLastWin32Error());
            // Same size-query-then-fill pattern as EnumerateCacheEntries.
            handle = FindFirstUrlCacheEntry(null, IntPtr.Zero, ref size);
            if (handle == IntPtr.Zero && ErrorNoMoreItems == Marshal.GetLastWin32Error())
            {
                return;
            }
            bufferSize = size;
            buffer = Marshal.AllocHGlobal(bufferSize);
            handle = FindFirstUrlCacheEntry(null, buffer, ref size);
            while (true)
            {
                info = (UrlCacheEntryInfo)Marshal.PtrToStructure(buffer, typeof(UrlCacheEntryInfo));
                size = bufferSize;
                result = DeleteUrlCacheEntry(info.SourceUrlName);
                // When the delete fails, the next entry is fetched into the buffer instead.
                if (!result)
                {
                    result = FindNextUrlCacheEntry(handle, buffer, ref size);
                }
                if (!result && ErrorNoMoreItems == Marshal.GetLastWin32Error())
                {
                    break;
                }
                if (!result)
                {
                    if (size > bufferSize)
                    {
                        bufferSize = size;
                        buffer = Marshal.ReAllocHGlobal(buffer, (IntPtr)bufferSize);
                        result = FindNextUrlCacheEntry(handle, buffer, ref size);
                    }
                }
            }
            Marshal.FreeHGlobal(buffer);
        }

        public UrlCacheNative()
        {
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 272, CharSet = CharSet.Unicode)]
        internal struct UrlCacheGroupInfo
        {
            public uint Value1;
            public uint Value2;
            public uint Value3;
            public uint Value4;
            public uint Value5;
            public uint Value6;
            public uint Value7;
            public uint Value8;
            public uint Value9;
            public string Name;
        }

        /// <summary>
        /// Explicit layout of one cache entry as read from the buffer; the offsets step four bytes
        /// per pointer field, the size a pointer has in a 32-bit process, for a total of 80 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 80)]
        internal struct UrlCacheEntryInfo
        {
            [FieldOffset(0)]
            public uint StructSize;
            [FieldOffset(4)]
            public IntPtr SourceUrlName;
            [FieldOffset(8)]
            public IntPtr LocalFileName;
            [FieldOffset(12)]
            public uint EntryType;
            [FieldOffset(16)]
            public uint UseCount;
            [FieldOffset(20)]
            public uint HitRate;
            [FieldOffset(24)]
            public uint SizeLow;
            [FieldOffset(28)]
            public uint SizeHigh;
            /// <summary>
            /// Each FILETIME takes eight bytes, so the four time fields sit at offsets 32, 40, 48
            /// and 56.
            /// </summary>
            [FieldOffset(32)]
            public FILETIME LastModifiedTime;
            [FieldOffset(40)]
            public FILETIME ExpireTime;
            [FieldOffset(48)]
            public FILETIME LastAccessTime;
            [FieldOffset(56)]
            public FILETIME LastSyncTime;
            [FieldOffset(64)]
            public IntPtr HeaderInfo;
            [FieldOffset(68)]
            public uint HeaderInfoSize;
            [FieldOffset(72)]
            public IntPtr Extension;
            [FieldOffset(76)]
            public uint Reserved1;
            [FieldOffset(76)]
            public uint Reserved2;
        }
    }
}
