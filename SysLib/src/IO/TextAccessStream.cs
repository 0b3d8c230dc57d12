/*
 * Holds the reader or writer that turns a byte stream into text. InitStream creates it from the
 * options, Close releases it, and the Reader and Writer partial files call through these two
 * fields. Read mode gets only a reader and Write mode only a writer.
 */
using System.IO;
using System.Text;

namespace SysLib.IO
{
    public sealed partial class TextAccessStream : StreamAccess
    {
        Stream                      _baseStream;
		
        StreamReader                _reader;
        StreamWriter                _writer;

        protected internal override void InitStream(FileExOptions options, Stream baseStream)
        {
            // Once either a reader or a writer exists, further calls are ignored. If options or
            // the stream were null, neither is made and a later call may try again.
            if(_reader!=null||_writer!=null) return;

            _baseStream = baseStream;
            ResetVars();    

            if(_reader==null&&options!=null&&baseStream!=null&&options.StorageAccessMode == StorageAccessMode.Read  )
                _reader = new StreamReader(baseStream, options.Encoding);

            if(_writer==null&&options!=null&&baseStream!=null&&options.StorageAccessMode == StorageAccessMode.Write)
            {
                // Writer and reader use the encoding from the options; the reader still follows a
                // byte order mark found in the stream.
                _writer             = new StreamWriter(baseStream, options.Encoding);
                // Every write is flushed to the base stream at once, so written text reaches it
                // without an explicit Flush call.
                _writer.AutoFlush   = true;
            }
        }
        public override void        Close()
        {
            // Closing the reader or writer also closes the base stream it wraps.
            if(_reader!=null) _reader.Close();
            _reader = null;

            if(_writer!=null) _writer.Close();
            _writer = null;

            // Clearing the fields lets Close run twice and lets InitStream build new ones. Reads
            // or writes after this end in MarkNullException.
            _baseStream = null;     
            ResetVars();
        }
        public override void        Dispose(bool disposing)
        {
            // On the finalizer path, the managed reader and writer are left untouched.
            if(disposing) Close();
            base.Dispose (disposing);
        }
        
        protected internal override Stream  BaseStream  { get { return _baseStream;    } }
        public          StreamReader        Reader      { get { return _reader;         } }
        public          StreamWriter        Writer      { get { return _writer;         } }
    }
}
