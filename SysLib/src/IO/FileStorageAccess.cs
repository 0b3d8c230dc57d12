/*
 * Opens a plain file on disk as the byte stream behind a StorageAccess. The mode, access and
 * sharing are chosen once from the options, and the stream is then flushed, closed and disposed on
 * request. InitStream must run before BaseStream returns anything but null.
 */
using System.IO;

namespace SysLib.IO
{
	public class FileStorageAccess : StorageAccess
	{
        FileStream              _stream;

        #region StorageAccess

        protected internal override void InitStream(FileExOptions options)
        {
            // Later calls keep the first stream. Close does not clear the field, so only Dispose
            // lets a new stream be opened.
            if(_stream!=null) return;

            FileMode mode;
            FileAccess access;
            FileShare share;

            // AppendOnly takes precedence over the access mode, and FileMode.Append accepts only
            // write-only access.
            if (options.AppendOnly)
            {
                mode = FileMode.Append;
                access = FileAccess.Write;
                share = FileShare.Write;
            }
            else if (options.StorageAccessMode == StorageAccessMode.Read)
            {
                // Open throws when the file is missing, unlike the write path, which creates it.
                mode = FileMode.Open;
                access = FileAccess.Read;
                share = FileShare.ReadWrite;
            }
            else
            {
                // Write replaces what the file held, so a shorter content leaves no old tail.
                mode = FileMode.Create;
                access = FileAccess.ReadWrite;
                share = FileShare.ReadWrite;
            }

            _stream = new FileStream(options.StorageName, mode, access, share);
        }
        public override void            Flush ()
        {
            // Any exception from Flush is dropped here, so a failed flush is not reported.
            if(_stream!=null) try { _stream.Flush(); } catch {}
        }
        public override void            Close()
        {
            if(_stream!=null) _stream.Close ();
        }
        public override void            Dispose(bool disposing)
        {
            if(_stream!=null)
            {
                _stream.Close();
                _stream.Dispose();
            }
            _stream = null;

            base.Dispose (disposing);
        }

        #endregion

        protected internal override Stream  BaseStream { get { return _stream;  } }
	}


}
