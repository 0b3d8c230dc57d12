using System;
using System.ComponentModel;
using System.IO;
using SysLib.IO.Win32;

namespace SysLib.IO.MMF
{
    /// <summary>
    /// Class provide a memory-mapped file.
    /// </summary>
	public sealed class MemoryMappedFile : SysLib.IO.Win32.Win32Base
	{
		#region Core Members

		/// <summary>
		/// Guards the creation and closing of the mapping handle.
		/// </summary>
		private object guard = new object();
		
		private string _name = string.Empty;
		private string _fileName = string.Empty;
		private IntPtr _fileMapping = Win32FileConsts.NULL_HANDLE;
		private bool _fDisposed = false;
		private Win32.MapProtection _protection;
		private long _maxSize;
		private System.IO.FileStream _fs;
		/// <summary>
		/// Shared by all instances and queried once. 0 means not yet known.
		/// </summary>
		private static uint _allocationGranularity;

		#region Object Constructor

		/// <summary>
		/// Constructor of the object.
		/// </summary>
		private MemoryMappedFile()
			: base()
		{
		}
		/// <summary>
		/// Create a new sharing-kernal-object memory space.
		/// </summary>
		/// <param name="uniqueName">sharing memory kernal object unique name.</param>
		public MemoryMappedFile( string uniqueName )
			: this( uniqueName, string.Empty, false, 1024 * 64 ) 
		{
		}
		/// <summary>
		/// Create a new sharing-kernal-object memory space.
		/// </summary>
		/// <param name="uniqueName">sharing memory kernal object unique name.</param>
		/// <param name="maxSize">Size of memory block.</param>
		public MemoryMappedFile( string uniqueName, long maxSize )
			: this( uniqueName, string.Empty, false, maxSize ) 
		{
		}
		/// <summary>
		/// Create a file mapping or open a published file mapping.
		/// </summary>
		/// <param name="uniqueName">sharing memory kernal object unique name.</param>
		/// <param name="fileName">file's name to be mapped.</param>
		/// <param name="maxSize">Size of memory block.</param>
		public MemoryMappedFile( string uniqueName, string fileName, long maxSize )
			: this( uniqueName, fileName, false, maxSize )
		{
		}

		/// <summary>
		/// Create by file and specific read only or read write.
		/// </summary>
		/// <param name="uniqueName">sharing-object shared unique named.</param>
		/// <param name="fileName">file name. 
		/// if empty, memory created, otherwise, create file mapping.</param>
		/// <param name="readOnly">read/write mode.</param>
		/// <param name="maxSize">max file size
		/// if max size == 0, if file access is read/write, virtual file failed. 
		/// Ignored if exist file is opened. the mumber should not be zero.</param>
		public MemoryMappedFile( string uniqueName, string fileName, bool readOnly, long maxSize )
			: this()
		{
			// A null uniqueName or fileName throws here, because Trim is called on it.
			_name = uniqueName.Trim();
			_fileName = fileName.Trim();
			if ( readOnly )
			{
				_protection = SysLib.IO.Win32.MapProtection.PAGE_READ_ONLY;
			}
			else
			{
				_protection = SysLib.IO.Win32.MapProtection.PAGE_READ_WRITE;
			}
			_maxSize = maxSize;
			// Counts as disposed until InternalMappedFile creates a handle. After that it reflects
			// whether the handle is null.
			_fDisposed = true;
			InternalMappedFile();
		}
		#endregion
		/// <summary>
		/// The finalizer of the object.
		/// </summary>
		~MemoryMappedFile()
		{
			/// Free memory-mapped file.
			this.Dispose( false );
			/// Generational garbage collection.
			GC.Collect(0, GCCollectionMode.Optimized);
		}
		#endregion
		#region Auxiliary Methods

		/// <summary>
		/// Calling function internal mehthod for map thread-safety file.
		/// </summary>
		private void InternalMappedFile()
		{
			// An existing handle is kept, so re-mapping must close it first.
			if ( IsMapped == true )
			{
				return;
			}
			if ( IsFileMapped )
			{
				// OpenOrCreate creates the file if it is missing. ReadWrite sharing lets other
				// processes open the same file.
				_fs = File.Open(_fileName, FileMode.OpenOrCreate, ( _protection == MapProtection.PAGE_READ_ONLY ) ? FileAccess.Read : FileAccess.ReadWrite, FileShare.ReadWrite);
				_fileMapping = SysLib.IO.Win32.Kernel.CreateFileMapping(_fs, _protection, ( _protection == MapProtection.PAGE_READ_ONLY ) ? 0 : (uint)_maxSize, _name);
			}
			else
			{
				// A page-file mapping takes the maxSize given, at most int.MaxValue bytes.
				int size = (int)_maxSize;
				_fileMapping = SysLib.IO.Win32.Kernel.CreateFileMapping( MapProtection.PAGE_READ_WRITE, size, _name );
				_maxSize = size;
			}
			_fDisposed = ( _fileMapping == Win32FileConsts.NULL_HANDLE );
		}

		/// <summary>
		/// Calling function internal methods for map thread-safety file.
		/// </summary>
		/// <param name="reMapped">whether map file again.</param>
		private void MappedFile( bool reMapped )
		{
			// Closing first makes InternalMappedFile create a new handle instead of returning
			// early.
			if ( reMapped == true )
			{
				UnmappedFile();
			}
			lock ( guard )
			{
				InternalMappedFile();
			}
		}

		/// <summary>
		/// Release file mapping handle.
		/// </summary>
		private void UnmappedFile()
		{
			if (this.IsMapped == true)
			{
				lock (guard)
				{
					SysLib.IO.Win32.Kernel.CloseHandle(_fileMapping);
				}
				_fileMapping = Win32FileConsts.NULL_HANDLE;
			}
			// The file stream is closed after the mapping handle.
			if (_fs != null)
			{
				_fs.Close();
				_fs.Dispose();
			}
			_fs = null;
			_fDisposed = (_fileMapping == Win32FileConsts.NULL_HANDLE);
		}
		#endregion
		#region IDisposable Support

		/// <summary>
		/// Dispose a IDisposable object.
		/// </summary>
		/// <param name="disposing">disposable flag</param>
		/// <remarks>Standard dispose pattern.</remarks>
		protected override void Dispose( bool disposing )
		{
			// The UnmappedFile call below runs in every case. It closes only a handle or stream
			// that is still open, so calling it twice closes nothing twice.
			if ( _fDisposed == false )
			{
				if ( disposing )
				{
					/// Free other state (managed objects).
					UnmappedFile();
				}
			}
			/// still release un-managed resource.
			UnmappedFile();
			base.Dispose( disposing );
		}
		/// <summary>
		/// write content data to mper object.
		/// </summary>
		/// <param name="buffer">data content*</param>
		/// <param name="atOffset">start offset*</param>
		/// <param name="bytesToWrite">length of data to write*</param>
		public void Write(byte[] Buffer, long AtOffset, int BytesToWrite)
		{
			unsafe
			{
				IntPtr pMap = IntPtr.Zero;
				try
				{
					// A view must start on an allocation-granularity boundary. Example:
					// granularity 65536 and AtOffset 70000 give viewBase 65536, an in-view offset
					// of 4464, and a view of 4464 + BytesToWrite bytes.
					long viewBase = (AtOffset / AllocationGranularity) * AllocationGranularity;
					long offsetInViewStr = AtOffset - viewBase;
					// The view size must fit in an int.
					int viewSize = (int)(offsetInViewStr + BytesToWrite);
					pMap = SysLib.IO.Win32.Kernel.MapViewOfFile(_fileMapping, SysLib.IO.Win32.MapAccess.FILE_MAP_WRITE, viewBase, viewSize);
					if (pMap == IntPtr.Zero)
					{
						throw new Win32Exception();
					}
					byte* ptrMap = (byte*)pMap.ToPointer();
					UnmanagedMemoryStream stream = new UnmanagedMemoryStream(
						(ptrMap + offsetInViewStr), BytesToWrite, BytesToWrite, FileAccess.Write);
					stream.Write(Buffer, 0, BytesToWrite);
					// Pushes the written pages to the backing store before the view is unmapped.
					SysLib.IO.Win32.Kernel.FlushViewOfFile(pMap, viewSize);
				}
				finally
				{
					// The view is unmapped on both the success and the exception path.
					if (pMap != IntPtr.Zero)
					{
						/// Unmapped
						SysLib.IO.Win32.Kernel.UnmapViewOfFile(pMap);
					}
				}
			}
		}
		/// <summary>
		/// Read content data from mper object.
		/// </summary>
		/// <param name="buffer">data content*</param>
		/// <param name="atOffset">start offset*</param>
		/// <param name="bytesToRead">length of data to read*</param>
		/// <returns>bytes actual read</returns>
		public int Read(byte[] Buffer, long AtOffset, int BytesToRead)
		{
			int count = 0;
			unsafe
			{
				IntPtr pMap = IntPtr.Zero;
				try
				{
					long viewBase = (AtOffset / AllocationGranularity) * AllocationGranularity;
					long offsetInViewStr = AtOffset - viewBase;
					pMap = SysLib.IO.Win32.Kernel.MapViewOfFile(_fileMapping, SysLib.IO.Win32.MapAccess.FILE_MAP_READ, viewBase, (int)(offsetInViewStr + BytesToRead));
					if (pMap == IntPtr.Zero)
					{
						throw new Win32Exception();
					}
					byte* ptrMap = (byte*)pMap.ToPointer();
					UnmanagedMemoryStream stream = new UnmanagedMemoryStream(
						(ptrMap + offsetInViewStr), BytesToRead, BytesToRead, FileAccess.Read);
					// Returns the number of bytes copied into Buffer from index 0.
					count = stream.Read(Buffer, 0, BytesToRead);
				}
				finally
				{
					if (pMap != IntPtr.Zero)
					{
						/// Unmapped
						SysLib.IO.Win32.Kernel.UnmapViewOfFile(pMap);
					}
				}
			}
			return count;
		}
		#endregion
		#region Public Properties

		/// <summary>
		/// get max size of memory-mapped file
		/// the maximum allowed size of a memory-mapped file.
		/// for example, the maximum file size is:
		/// windows 98   - 2G
		/// windows xp   - 2G on 32 bit systems, 4G on 64 bit systems.
		/// windows vista- 2G on 32 bit systems, 4G on 64 bit systems.
		/// windows 2000 - 2G
		/// windows nt   - 2G
		/// </summary>
		public long MaxSize { get { return _maxSize; } }

		/// <summary>
		/// get whether this object mapped or not.
		/// </summary>
		public bool IsMapped { get { return (_fileMapping != Win32FileConsts.NULL_HANDLE); } }

		/// <summary>
		/// Is this object mapped to file or system page?
		/// System page file mapping is a temporary object. but, File is presistent. 
		/// </summary>
		public bool IsSystemPageMapped
		{
			get
			{
				// A null file name is treated like an empty one and counts as a page-file mapping.
				if ( _fileName != null )
				{
					return string.Empty == _fileName;
				}
				return true;
			}
		}

		/// <summary>
		/// Is locate in System Page File or file?
		/// </summary>
		public bool IsFileMapped { get { return !this.IsSystemPageMapped; } }
		
		/// <summary>
		/// get file name if this object is mapped by file physical device.
		/// </summary>
		public string FileName { get { return _fileName; } }
		
		/// <summary>
		/// get sharable object mapping's unique name
		/// </summary>
		public string UniqueName { get { return _name; } }
		
		/// <summary>
		/// get underlying mapping handle
		/// </summary>
		public IntPtr FileMappingHandle { get { return _fileMapping; } }
		
		/// <summary>
		/// get mapping protection
		/// </summary>
		public Win32.MapProtection Protection { get { return _protection; } }
		#endregion
		#region 内存页分配计算. 以64K为单位粒度...

		/// <summary>
		/// 得到内存分页信息 -- 块单元大小64k.
		/// </summary>
		private static void GetSystemInfo()
		{
			// Only the first call queries the system, and the result is cached in the static
			// field.
			if (_allocationGranularity == 0)
			{
				try
				{
					SysLib.IO.Win32.Kernel.SYSTEM_INFO si = new SysLib.IO.Win32.Kernel.SYSTEM_INFO();
					SysLib.IO.Win32.Kernel.GetSystemInfo(ref si);
					_allocationGranularity = si.dwAllocationGranularity;
				}
				catch
				{
					_allocationGranularity = 0;
				}
				// A zero granularity would make the view offset arithmetic divide by zero, so this
				// throws instead.
				if (_allocationGranularity == 0)
				{
					throw new SysLib.IO.Win32.MemoryMappingFailedException("Cannot get allocation granularity.");
				}
			}
		}
		
		/// <summary>
		/// 得到内存分页信息 -- 块单元大小64k.
		/// </summary>
		public static uint AllocationGranularity
		{
			get 
			{
				if (_allocationGranularity == 0)
				{
					GetSystemInfo();
				}
				return _allocationGranularity; 
			} 
		}
		#endregion
	}
}
