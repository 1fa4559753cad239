/*
 * Declares the COM interop surface for OLE structured storage: the storage and element-enumerator
 * interfaces, the mode, commit, move, stat and seek codes they take, a 16-byte class id, and a
 * managed container contract for a root document. COM binds these interfaces by IID and vtable
 * slot, so each Guid and the order of members must match the native interface exactly. Failed
 * HRESULTs surface as exceptions except where PreserveSig keeps them.
 */
namespace OleCompoundFiles
{
    using System;
    using System.Runtime.InteropServices;

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0000000D-0000-0000-C000-000000000046")]
    internal interface IStatEnumerator
    {
        /// <summary>
        /// PreserveSig returns the HRESULT as the int instead of throwing, so the caller must check
        /// it and pceltFetched to find the end of the enumeration.
        /// </summary>
        [PreserveSig]
        int Next(int celt, out STATSTG rgelt, out int pceltFetched);
        void Skip(int celt);
        void Reset();
        IStatEnumerator Clone();
    }
    /// <summary>
    /// Members are ORed into one mode, e.g. Create | ReadWrite | ShareExclusive is 0x1000 | 0x2 |
    /// 0x10 = 0x1012; Direct, Read and FailIfThere are 0, so they can't be tested for.
    /// </summary>
    internal enum StorageModes : uint
    {
        Direct = 0x0,
        Transacted = 0x10000,
        Simple = 0x8000000,
        Read = 0x0,
        Write = 0x1,
        ReadWrite = 0x2,
        /// <summary>
        /// Share modes are values in one field, not separate bits: ShareDenyRead 0x30 equals
        /// ShareExclusive | ShareDenyWrite, so compare mode &amp; 0x70 with a member.
        /// </summary>
        ShareDenyNone = 0x40,
        ShareDenyRead = 0x30,
        ShareDenyWrite = 0x20,
        ShareExclusive = 0x10,
        Priority = 0x40000,
        DeleteOnRelease = 0x4000000,
        NoScratch = 0x100000,
        Create = 0x1000,
        Convert = 0x20000,
        FailIfThere = 0x0,
        NoSnapshot = 0x200000,
        DirectSwmr = 0x400000,
    }
    /// <summary>
    /// Предоставляет необходимые методы для работы с файлами StorageFile
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0000000B-0000-0000-C000-000000000046")]
    internal interface IStorage
    {
        /// <summary>
        /// CreateStream puts the mode before both reserved ints, while OpenStream puts one reserved
        /// int first; keep each argument order as declared.
        /// </summary>
        UCOMIStream CreateStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, StorageModes grfMode, int reserved1, int reserved2);
        UCOMIStream OpenStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, int reserved1, StorageModes grfMode, int reserved2);
        IStorage CreateStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, StorageModes grfMode, int reserved1, int reserved2);
        IStorage OpenStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, int pstgPriority, StorageModes grfMode, int snbExclude, int reserved);
        void CopyTo(int ciidExclude, ClassId rgiidExclude, [MarshalAs(UnmanagedType.LPWStr)] string snbExclude, IStorage pstgDest);
        void MoveElementTo([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IStorage pstgDest, [MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName, MoveFlags grfFlags);
        void Commit(CommitFlags grfCommitFlags);
        void Revert();
        IStatEnumerator EnumElements(int reserved1, int reserved2, int reserved3);
        void DestroyElement([MarshalAs(UnmanagedType.LPWStr)] string pwcsName);
        void RenameElement([MarshalAs(UnmanagedType.LPWStr)] string pwcsOldName, [MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName);
        void SetElementTimes([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, decimal pctime, decimal patime, decimal pmtime);
        void SetClass(ClassId clsid);
        void SetStateBits(int grfStateBits, int grfMask);
        void Stat(out STATSTG pstatstg, StatFlags grfStatFlag);
    }
    /// <summary>
    /// Marshals as 16 bytes in declared order: a 4-byte int, two 2-byte shorts and 8 inline bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
    internal struct ClassId
    {
        private int data1;
        private short data2;
        private short data3;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
        private byte[] data4;
    }
    internal enum MoveFlags
    {
        MoveNone = 0,
        MoveCopy = 1,
        MoveOverwrite = 2,
    }
    internal enum CommitFlags
    {
        CommitDefault = 0,
        CommitOnly = 1,
        CommitConsolidate = 2,
        CommitNoSnapshot = 4,
        CommitFlush = 8,
    }
    /// <summary>
    /// Extends IDisposable, so an instance can be released with a using block.
    /// </summary>
    internal interface IDocFileContainer : IDisposable
    {
        /// <summary>
        /// Close the root Document
        /// </summary>
        void Close();
        /// <summary>
        /// Create a new stream within the document.
        /// </summary>
        /// <param name="streamName">The name of the new stream.</param>
        /// <returns>The stream object on success; null on error.</returns>
        DocumentStream CreateStream(string streamName);
        /// <summary>
        /// Get the Doc file as a byte array.
        /// </summary>
        byte[] GetDocFileBytes();
    }
    internal enum StatFlags
    {
        /// <summary>
        /// Return all of the information.
        /// </summary>
        StatDefault = 0,
        /// <summary>
        /// Return all but the name.
        /// </summary>
        StatNoName = 1,
        StatNoSize = 2,
    }
    /// <summary>
    /// Numbered like System.IO.SeekOrigin, Begin 0, Current 1 and End 2, so a cast between the two
    /// keeps the meaning.
    /// </summary>
    internal enum StreamOrigin
    {
        OriginStart = 0,
        OriginCurrent = 1,
        OriginEnd = 2,
    }
}
