/*
 * Opens the byte stream behind a StorageAccess inside the machine-wide isolated store of the
 * calling assembly. It then flushes, closes and disposes both the stream and that store. The store
 * is obtained first because the stream is created inside it, and Close and Dispose release them in
 * reverse order, stream before store.
 */
using System.IO;
using System.IO.IsolatedStorage;

namespace SysLib.IO
{
    public class IsolatedStorageAccess : StorageAccess
	{
        IsolatedStorageFile     _storageFile;
        IsolatedStorageFileStream   _stream;

        #region StorageAccess
        protected internal override void InitStream(FileExOptions options)
        {
            // If either field is set, an earlier call already opened storage. Close leaves both
            // fields set, so reopening needs Dispose first.
            if(_storageFile!=null) return;
            if(_stream      !=null) return;

            _storageFile = IsolatedStorageFile.GetStore(IsolatedStorageScope.Assembly | IsolatedStorageScope.Machine, null, null);

            // Unlike the plain file, a Read mode still opens read-write and creates the file when
            // missing; Write replaces what the file held.
            FileMode    mode    = options.AppendOnly ? FileMode.Append      : options.StorageAccessMode == StorageAccessMode.Write ? FileMode.Create : FileMode.OpenOrCreate;
            // Only the append case is write-only, which FileMode.Append requires; every other mode
            // both reads and writes.
            FileAccess  access  = options.AppendOnly ? FileAccess.Write     : FileAccess.ReadWrite;
            FileShare   share   = options.AppendOnly ? FileShare.Write      : FileShare.ReadWrite;

            _stream = new IsolatedStorageFileStream(options.StorageName, mode, access, share, _storageFile);
        }
        public override void    Flush     ()
        {
            // Any exception from Flush is swallowed, so a failed flush is not reported to the
            // caller.
            if(_stream!=null) try { _stream.Flush(); } catch {}
        }
        public override void    Close     ()
        {
            if(_stream      !=null)    _stream      .Close();
            // The store is closed after the stream that lives in it.
            if(_storageFile !=null)    _storageFile .Close();
        }
        public override void    Dispose   (bool disposing)
        {
            if(_stream!=null)
            {
                _stream.Close ();
                _stream.Dispose();
            }
            _stream = null;

            if(_storageFile!=null)
            {
                _storageFile.Close ();
                _storageFile.Dispose ();
            }
            // Clearing both fields lets a later InitStream fetch a fresh store and open a new
            // stream.
            _storageFile = null;
            
            base.Dispose (disposing);
        }

        #endregion

        protected internal override Stream  BaseStream { get { return _stream;  } }
	}


}
