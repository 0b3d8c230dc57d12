/*
 * Wraps a raw kernel32 file handle. Kernel declares the native file, mapping, semaphore and
 * system-info calls, plus overloads that split 64-bit sizes and offsets into high and low 32-bit
 * halves. Win32File keeps one handle in _hFile: callers set FileName and the mode properties, call
 * Open, then use Read, Write, Position and Length, and finish with Close or Dispose. Every member
 * treats both the null and the invalid handle value as "not open". Failed native calls are turned
 * into .NET exceptions from the thread's last Win32 error.
 */
using System;

namespace SysLib.IO.Win32 {
    // A class to wrap the native win32 functions
    internal class Kernel {

        /// <summary>
        /// The struct is filled in place through ref, so its field order must match the native
        /// layout.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GetSystemInfo")]
        public static extern void GetSystemInfo([
            System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
		ref Kernel.SYSTEM_INFO lpSystemInfo );

        /// <summary>
        /// Win32File does not call this; it reads the error through Marshal instead, which works
        /// because the imports it uses set SetLastError=true.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32", CharSet=System.Runtime.InteropServices.CharSet.Auto, SetLastError=true)]
        public static extern uint GetLastError();
        
        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto, SetLastError=true)]
        public static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);       

        /// <summary>
        /// Security attributes are a class, so null can be passed, as InternalOpen does. On failure
        /// the returned handle is the invalid-handle value.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto, SetLastError=true)]
        public static extern IntPtr CreateFile(string lpFileName, int dwDesiredAccess, int dwShareMode,
            SECURITY_ATTRIBUTES lpSecurityAttributes, int dwCreationDisposition,
            int dwFlagsAndAttributes, IntPtr hTemplateFile);

        /// <summary>
        /// With a zero overlapped pointer the read is synchronous. A true result with zero bytes
        /// read means end of file.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError=true)]
        public static extern bool ReadFile( IntPtr hFile, byte[] aBuffer, uint cbToRead, ref uint cbThatWereRead, 
            IntPtr pOverlapped );

        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError=true)]
        public static extern bool WriteFile( IntPtr hFile, byte[] aBuffer, uint cbToWrite, ref uint cbThatWereWritten, 
            IntPtr pOverlapped );

        /// <summary>
        /// With a zero high-part pointer only a 32-bit distance is used, and the native side reads
        /// it as signed, so values above int.MaxValue become backward moves. The result is the new
        /// low 32-bit position.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError=true)]
        internal static extern uint SetFilePointer( 
            IntPtr hFile,
            uint cbDistanceToMove,
            IntPtr pDistanceToMoveHigh,
            uint fMoveMethod );
        
        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError=true)]
        internal static extern bool SetEndOfFile(IntPtr hFile);

        /// <summary>
        /// With a zero high-part pointer only the low 32 bits of the size are returned.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError=true)]
        internal static extern uint GetFileSize( 
                    IntPtr hFile,
                    IntPtr pFileSizeHigh );


        /// <summary>
        /// The maximum size is split into two 32-bit halves; the overloads below do that split.
        /// </summary>
        [ System.Runtime.InteropServices.DllImport("Kernel32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto, SetLastError=true)]
        public static extern IntPtr CreateFileMapping( 
            IntPtr hFile, IntPtr lpSecurityAttributes, MapProtection flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, string lpName );


        [ System.Runtime.InteropServices.DllImport("Kernel32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto, SetLastError=true)]
        public static extern IntPtr OpenFileMapping( MapAccess dwDesiredAccess, bool bInheritHandle, string lpName );

#region MapViewOfFilexxx
        /// <summary>
        /// The file offset of a view must be a multiple of the allocation granularity, which
        /// SYSTEM_INFO reports in dwAllocationGranularity.
        /// </summary>
        [ System.Runtime.InteropServices.DllImport("Kernel32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto, SetLastError=true)]
        public static extern IntPtr MapViewOfFile( IntPtr hFileMappingObject, MapAccess dwDesiredAccess, int dwFileOffsetHigh, 
            int dwFileOffsetLow, int dwNumberOfBytesToMap );
#endregion


        /// <summary>
        /// A byte count of zero flushes from the base address to the end of the view.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern bool FlushViewOfFile(IntPtr lpBaseAddress, int dwNumberOfBytesToFlush);
       


        [ System.Runtime.InteropServices.DllImport("Kernel32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto, SetLastError=true)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public static extern bool UnmapViewOfFile(
            IntPtr lpBaseAddress
            );

        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto, SetLastError=true)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public static extern bool CloseHandle(IntPtr hHandle);
	   

    
        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto, SetLastError=true)]
        public static extern IntPtr CreateSemaphore(SECURITY_ATTRIBUTES lpSemaphoreAttributes, int initialCount, int maximumCount, 
            string lpName);

        /// <summary>
        /// Adds lReleaseCount to the semaphore count and returns the count it had before.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32", CharSet=System.Runtime.InteropServices.CharSet.Auto, SetLastError=true)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        internal static extern bool ReleaseSemaphore(
            IntPtr hSemaphore,
            int lReleaseCount,
            out int lpPreviousCount);

        #region CreateFileMapping

        /// <summary>
        /// Example: a ddMaxSize of 5,000,000,000 gives maxSizeHi 1 and maxSizeLo 705,032,704. A
        /// size of zero for both halves makes the mapping as large as the file. The FileStream
        /// keeps ownership of its handle.
        /// </summary>
        public static IntPtr CreateFileMapping(System.IO.FileStream File, MapProtection flProtect, long ddMaxSize, string lpName) {
            uint maxSizeHi = (uint)(ddMaxSize >> 32) ;
            uint maxSizeLo = (uint)(ddMaxSize & 0xFFFFFFFF) ;
            return CreateFileMapping( File.SafeFileHandle.DangerousGetHandle(), System.IntPtr.Zero, flProtect, maxSizeHi, maxSizeLo, lpName );
        }

        /// <summary>
        /// No file is opened here; the invalid-handle value goes in the handle slot. The high size is always
        /// 0, so ddMaxSize must be above 0 and at most int.MaxValue.
        /// </summary>
        public static IntPtr CreateFileMapping ( MapProtection flProtect, int ddMaxSize, string lpName) {
            // A handle of -1 (INVALID_HANDLE_VALUE) makes Windows back the mapping with the paging
            // file. A named mapping can be reached from elsewhere through OpenFileMapping with the
            // same lpName.
            IntPtr fileNum=new IntPtr(-1);
            return CreateFileMapping(fileNum, IntPtr.Zero, flProtect, 0,(uint)ddMaxSize, lpName); 
			
        }
        #endregion

        #region MapViewOfFIle

		/// <summary>
		/// Example: an offset of 0x100010000 gives fileOffHi 1 and fileOffLo 0x10000. In an
		/// unchecked context a low half above int.MaxValue becomes negative, but its bit pattern is
		/// kept.
		/// </summary>
		static public IntPtr MapViewOfFile ( IntPtr hFileMapping, MapAccess dwDesiredAccess, long ddFileOffset, int dwNumberOfBytesToMap ) {
            Int32 fileOffHi = (Int32)(ddFileOffset >> 32) ;
            Int32 fileOffLo = (Int32)(ddFileOffset & 0xFFFFFFFF) ;
            return MapViewOfFile ( hFileMapping,dwDesiredAccess, fileOffHi, fileOffLo, dwNumberOfBytesToMap);
        }

        #endregion



        #region wrapper of .NET
        /// <summary>
        /// Sequential layout keeps the fields in the native order. Because it is a class, it is
        /// passed by reference and can be null.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        public class SECURITY_ATTRIBUTES {
            public uint nLegnth = 12;
            public object lpSecurityDescriptor;
            // set this to false if we dont want the handle to be inheritable, which means
            // if any child process is created any inheritable handle of the parent would be duplicated
            // to the child with the same value
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
            public bool bInheritHandle = true;
            public SECURITY_ATTRIBUTES(object securityDescriptor) {
                lpSecurityDescriptor = securityDescriptor;
            }
        }
        #endregion

        #region GetSystemInfo native structure----------------------------------------------------------->

        /// <summary>
        /// The union has to come first so that dwPageSize and the fields after it land at their
        /// native offsets.
        /// </summary>
        public struct SYSTEM_INFO {
            internal _PROCESSOR_INFO_UNION uProcessorInfo;   // DUMMYUNIONNAME
            public uint dwPageSize;        // size of memory page
            public System.IntPtr lpMinimumApplicationAddress;     // minimum address
            public System.IntPtr lpMaximumApplicationAddress;     // maximum address
            public System.IntPtr dwActiveProcessorMask;           // active processor mask
            public uint dwNumberOfProcessors;   // number of processors
            public uint dwProcessorType;        // type of processor
            public uint dwAllocationGranularity;// allocation granularity
            public ushort dwProcessorLevel;      	// processor level
            public ushort dwProcessorRevision;	     // processor revision
        }

        /// <summary>
        /// Explicit offsets overlay dwOemId with wProcessorArchitecture at byte 0 and wReserved at
        /// byte 2.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
        public struct _PROCESSOR_INFO_UNION {
            [System.Runtime.InteropServices.FieldOffset(0)]
            internal uint dwOemId;          // Obsolete field...do not use
            [System.Runtime.InteropServices.FieldOffset(0)]
            internal ushort wProcessorArchitecture;
            [System.Runtime.InteropServices.FieldOffset(2)]
            internal ushort wReserved;      // reserved
        }
        #endregion
    }	
}

namespace SysLib.IO.Win32 {
    /// <summary>
    /// Summary description for File.
    /// </summary>
    public sealed class Win32File : Win32Base {

        /// <summary>
        /// Set to true by Close and Dispose, and reset to false by InternalOpen, so a closed
        /// instance can be opened again.
        /// </summary>
        bool _fDisposed = false;
        Win32FileAttributes _attrs;
        System.IntPtr _hFile = Win32FileConsts.NULL_HANDLE;
        string _sFileName="";
        /// <summary>
        /// These defaults open an existing file or create a new one, with read/write access, and
        /// let others read and write while it is open.
        /// </summary>
        Win32FileCreateMode _createMode = Win32FileCreateMode.OPEN_ALWAYS;
        Win32FileShareMode _shareMode = Win32FileShareMode.FILE_SHARE_READ_WRITE;
        Win32FileAccess _accessMode = Win32FileAccess.GENERIC_READ_WRITE;
        Win32FileFlags _flags = Win32FileFlags.FILE_FLAG_NONE;

        public Win32File() { }
        
        /// <summary>
        /// Dispose(false) skips the first block in Dispose, but the second block still closes a
        /// handle that is still open.
        /// </summary>
        ~Win32File() {
            Dispose(false);
            System.GC.Collect(0, System.GCCollectionMode.Optimized);
        }

        #region validHandle
        private bool IsValidHandle() { 
            return _hFile !=Win32FileConsts.NULL_HANDLE && _hFile !=Win32FileConsts.INVALID_HANDLE;
        }
        #endregion

        #region ThrowLastWin32Err
        // This method throws exception based on the last error on the current thread(WIN32).
        //exception is mapped based on the error to coresponding specific .net exception(eg filenotfoundexception)
        private void ThrowLastWin32Err () {
            // Must run right after the failed native call, because any P/Invoke in between can
            // overwrite the saved error. ThrowExceptionForHR picks the exception type from the
            // HRESULT.
            System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(System.Runtime.InteropServices.Marshal.GetHRForLastWin32Error());
        }
        #endregion

        #region InternalOpen
        private void InternalOpen () {
            
            // An empty name is reported as ArgumentNullException with the parameter name
            // "FileName".
            if ( _sFileName.Length == 0 ) {
                throw new System.ArgumentNullException("FileName");
            }

            // if we already have a handle, clean it and dispose fully
            if ( IsValidHandle() ) {
                // Close already closes and nulls the handle and marks the instance disposed, so
                // the Dispose(true) that follows only reaches base.Dispose.
                Close();
                Dispose(true);
                System.GC.Collect(0, System.GCCollectionMode.Optimized);
            }

            // Flags and attributes are ORed together because CreateFile takes both in the same
            // argument. No security attributes are passed, so the handle cannot be inherited.
            _hFile = Kernel.CreateFile(
                _sFileName,
                (int) _accessMode,
                (int) _shareMode,
                null,
                (int) _createMode,
                (int) _flags | (int) _attrs,
                System.IntPtr.Zero) ;

            if ( !IsValidHandle() ) {
                // The handle is reset to null first, so IsOpen is false even though the call below
                // throws.
                _hFile = Win32FileConsts.NULL_HANDLE;
                ThrowLastWin32Err();
            }
            // Cleared so that a later Dispose(true) closes this new handle.
            _fDisposed = false;
        }
        #endregion
        
        #region Moving file pointer
        private void MoveFilePointer ( uint cbToMove ) {
            MoveFilePointer ( cbToMove, Win32FileMoveMethod.FILE_CURRENT );
        }

        private void MoveFilePointer ( uint cbToMove, Win32FileMoveMethod fMoveMethod ) {
            // When no file is open the move is skipped silently. The 32-bit distance limits of
            // SetFilePointer apply here.
            if ( IsValidHandle() && Kernel.SetFilePointer(_hFile, cbToMove, System.IntPtr.Zero, (uint)fMoveMethod) == Win32FileConsts.INVALID_SET_FILE_POINTER ) {
                ThrowLastWin32Err();
            }
        }
        #endregion

        #region Diseposing

        /// <summary>
        /// On the Dispose(true) path, the first block closes the handle and nulls it, so the second
        /// is skipped. On the finalizer path, the first block is skipped and the second closes any
        /// open handle. Both blocks lock the instance, as Close does.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // If you need thread safety, use a lock around these  
            // operations, as well as in your methods that use the resource. 
            if (!_fDisposed )
                if (disposing) {
                    lock ( this ) {
                        Kernel.CloseHandle(_hFile);
                        _hFile = Win32FileConsts.NULL_HANDLE;
                        _fDisposed = true;
                    }
                }
            // Indicate that the instance has been disposed.
           
            if ( _hFile !=Win32FileConsts.NULL_HANDLE && _hFile !=Win32FileConsts.INVALID_HANDLE ) {
                lock ( this ) {
                    Kernel.CloseHandle(_hFile);
                    _hFile = Win32FileConsts.NULL_HANDLE;
                    _fDisposed = true;
                }
            }
            base.Dispose( disposing); 
        }
        #endregion

        #region Open
        /// <summary>
        /// Uses the name and mode properties as they stand at this moment; changing them later has
        /// no effect until the next Open.
        /// </summary>
        public void Open() {
            InternalOpen();
        }
        #endregion Open

        #region Open with append to end?
        public void Open( bool append ) {
            InternalOpen();
            if ( append ) {
                // Moves the pointer to the end so that the next Write appends. For example, on a
                // 1000-byte file the pointer goes to 1000. Only the low 32-bit size is used.
                Position = Length;
            }
        }
        #endregion Open

        #region Close
        public void Close() {
            // Closing twice, or closing before Open, does nothing.
            if ( !IsValidHandle() ) {
                return ;
            }
            lock ( this ) {
                Kernel.CloseHandle(_hFile);
                _hFile = Win32FileConsts.NULL_HANDLE;
                _fDisposed = true;
            }
        }
        #endregion Close

        #region Read
        public uint Read(byte[] buffer, uint cbToRead ) {
            
            // Returns 0 without any native call when there is no buffer or no bytes are wanted.
            if ( buffer == null || cbToRead <= 0 ) {
                return 0;
            }

            // Clamps the count to the buffer. For example, a 512-byte buffer with cbToRead 4096
            // reads at most 512 bytes, always into the start of the buffer.
            if ( cbToRead > buffer.Length ) {
                cbToRead = (uint)buffer.Length;
            }
            uint cbThatWereRead = 0;
            // Without an open handle ReadFile fails, so the error becomes an exception. At end of
            // file it returns 0 without an error.
            if (!Kernel.ReadFile(_hFile, buffer, cbToRead, ref cbThatWereRead, System.IntPtr.Zero) ) {
                ThrowLastWin32Err();
            }
            return cbThatWereRead;
        }
        #endregion Read

        #region Write
        public uint Write( byte[] buffer, uint cbToWrite ) {
            
            // Returns 0 without any native call when there is no buffer or nothing to write.
            if ( buffer == null || cbToWrite <= 0 ) {
                return 0;
            }

            // Clamps the count to the buffer length; bytes always come from the start of the
            // buffer.
            if ( cbToWrite > buffer.Length ) {
                cbToWrite = (uint)buffer.Length;
            }
            uint cbThatWereWritten = 0;
            if (!Kernel.WriteFile(_hFile, buffer, cbToWrite, ref cbThatWereWritten, System.IntPtr.Zero) ) {
                ThrowLastWin32Err();
            }

            // The count actually written can be less than requested; callers should compare it.
            return cbThatWereWritten;
        }
        #endregion Write

        #region Overall function as properties
        #region CreatMode:CreationDisposition:define what action to take on files that exist or do not exist.
        /// <summary>
        /// Like the four properties after it, this only stores a value; it takes effect at the next
        /// Open.
        /// </summary>
        public Win32FileCreateMode CreateMode {
            get { return _createMode; }
            set { _createMode = value; }
        }
        #endregion

        #region Sharing mode:
        public Win32FileShareMode ShareMode {
            get { return _shareMode; }
            set { _shareMode = value; }
        }
        #endregion

        #region File AccessMode:
        public Win32FileAccess AccessMode {
            get { return _accessMode; }
            set { _accessMode = value; }
        }
        #endregion

        #region Flags:Set some special behaviors
        public Win32FileFlags Flags {
            get { return _flags;            }
            set { _flags = value;            }
        }
        #endregion

        #region attributes
        public Win32FileAttributes Attributes {
            get { return _attrs;            }
            set { _attrs = value;            }
        }
        #endregion

        #region IsOpen
        public bool IsOpen {           
            get { return IsValidHandle(); }           
        }
        #endregion

        #region File handle
        /// <summary>
        /// Gives the raw handle; it stays owned by this instance, which closes it in Close, Dispose
        /// and the FileName setter. It is null when no file is open.
        /// </summary>
        public System.IntPtr Handle {
            get { return _hFile; }
        }
        #endregion

        #region FileName
        public string FileName {
            get { return _sFileName; }
            set {   
                // Null becomes empty and surrounding spaces are trimmed. A non-empty new name
                // leaves an open handle alone until the next Open.
                _sFileName = value == null ? "" : value.Trim();
                if ( _sFileName.Length == 0 ) {
                    // Clearing the name closes the current handle, so the instance no longer
                    // counts as open.
                    Kernel.CloseHandle(_hFile);
                    _hFile = Win32FileConsts.NULL_HANDLE;
                }
            }
        }
                
        #region Length 
        public uint Length
        {
            get{
                if ( IsValidHandle() ) {
                    // Only the low 32 bits of the size are read; the result is 0 when no file is
                    // open.
                    uint Lo = Kernel.GetFileSize(_hFile, System.IntPtr.Zero);
                    return Lo;
                }
                return 0;
            }

            set { // Truncate file or pad out to the given size.
                if (!IsValidHandle()) {
                    return ;
                }

                // Setting the length moves the pointer there and makes that the end of file. For
                // example, setting 100 on a 300-byte file leaves 100 bytes with the pointer at
                // 100; a larger value extends the file. When no file is open, the new length is
                // ignored.
                MoveFilePointer(value, Win32FileMoveMethod.FILE_BEGIN);

                if (!Kernel.SetEndOfFile(_hFile) ) {
                    ThrowLastWin32Err();
                }

            }
        }
        #endregion

        #region Position
        public uint Position {
            get {
                
                if ( IsValidHandle() ) {
                    // A zero move relative to the current position returns that position without
                    // changing it.
                    uint pos = Kernel.SetFilePointer(_hFile, 0, System.IntPtr.Zero, (uint)Win32FileMoveMethod.FILE_CURRENT);
                    
                    return pos ;
                }
                return 0;
            }
            set {
                
                // Sets an absolute position from the start of the file; this does nothing when no
                // file is open.
                MoveFilePointer(value, Win32FileMoveMethod.FILE_BEGIN);
            }
        }
        #endregion
    }
    #endregion
    #endregion Overall function as properties
}
