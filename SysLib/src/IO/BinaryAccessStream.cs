/*
 * Wraps a Stream in either a BinaryReader or a BinaryWriter, chosen once by InitStream from the
 * access mode in the options, and offers typed reads and writes that forward to it. Each call runs
 * inside a try block, and any exception it raises goes to one of the inherited Mark methods
 * instead of reaching the caller. Reads then return a fixed fallback value, and writes simply
 * return. Only one of the reader and the writer exists per initialization, so reading in Write
 * mode, or writing in Read mode, hits a null field and ends in MarkNullException. Close releases
 * both and lets InitStream run again.
 */
using System;
using System.IO;
using System.Text;

namespace SysLib.IO
{
    /// <summary>
    /// Every typed call follows one pattern: forward, catch, report through a Mark method, then
    /// return a fallback. The fallbacks are ordinary values of their type; ReadByte gives 0 both
    /// for a stored zero and for a failure. A failure can therefore only be told apart through the
    /// Mark calls, not from the returned value.
    /// </summary>
    public sealed class BinaryAccessStream : StreamAccess
    {
        #region private variables

        /// <summary>
        /// Held so BaseStream can hand it out; Close drops the reference.
        /// </summary>
        private Stream	_baseStream = null;
        /// <summary>
        /// After InitStream at most one of this and _writer is non-null, picked by
        /// options.StorageAccessMode.
        /// </summary>
        private BinaryReader	_reader = null;
        private BinaryWriter	_writer = null;

        #endregion

        #region local&overrided functions

        /// <summary>
        /// Returns at once if a reader or writer already exists, so a second call is ignored until
        /// Close clears them. With null options, a null stream, or a mode other than Read or Write,
        /// neither is created. The stream reference is still stored and ResetVars still runs, and
        /// every later typed call then ends in MarkNullException.
        /// </summary>
        protected internal override void InitStream(FileExOptions options, Stream baseStream)
        {
            if (_reader != null || _writer != null)
                return;
            
            
            _baseStream = baseStream;
            ResetVars();

            // Read mode builds only the reader; the Write check below builds only the writer.
            if (_reader == null && options != null && baseStream != null &&
                options.StorageAccessMode == StorageAccessMode.Read)
                _reader = new BinaryReader(baseStream, options.Encoding);
            // The reader and the writer both use options.Encoding for chars and strings, so text
            // written in one encoding reads back through this class with the same options.
            if (_writer == null && options != null && baseStream != null &&
                options.StorageAccessMode == StorageAccessMode.Write)
                _writer = new BinaryWriter(baseStream, options.Encoding);
        }

        #region Close , Dispose

        /// <summary>
        /// Closing the BinaryReader or BinaryWriter also closes the stream it wraps, because both
        /// are built without a leave-open flag. If neither was created, the stream is only dropped,
        /// not closed. Repeat calls do nothing more, since the fields are already null.
        /// </summary>
        public override void Close()
        {
            if (_reader != null)
                _reader.Close();
            _reader = null;
            if (_writer != null)
                _writer.Close();
            _writer = null;
            _baseStream = null;
            ResetVars();
        }

        /// <summary>
        /// Close runs before base.Dispose, so the reader, writer and base stream are released
        /// when disposing; the finalizer leaves them to their own finalizers.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        #region Base Stream

        /// <summary>
        /// Null before InitStream and after Close.
        /// </summary>
        protected internal override Stream BaseStream
        {
            get { return this._baseStream; }
        }

        #endregion

        #region Reader
        /// <summary>
        /// The raw reader. Calls made through it bypass the Mark handling and throw normally. Null
        /// in Write mode and after Close.
        /// </summary>
        public BinaryReader Reader
        {
            get { return _reader; }
        }
        #endregion

        #region Writer

        /// <summary>
        /// The raw writer, with the same bypass of the Mark handling. Null in Read mode and after
        /// Close.
        /// </summary>
        public BinaryWriter Writer
        {
            get { return _writer; }
        }
        #endregion

        #endregion

        #region Read Stuff

        /// <summary>
        /// Returns the next decoded character as an int. It gives -1 both at end of stream
        /// (BinaryReader's own result, with no Mark call) and after any caught exception.
        /// </summary>
        public int Read()
        {
            int ndx = -1;
            // EndOfStreamException has to be caught before IOException, its base class, or the
            // compiler rejects the later clause. The last clause catches everything else, such as
            // ArgumentException.
            try
            {
                ndx = _reader.Read();
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return ndx;
        }

        /// <summary>
        /// Returns the number of bytes copied, 0 at end of stream, or -1 after a caught exception.
        /// A null buffer raises ArgumentNullException, and an index plus count past the array end
        /// raises ArgumentException; both land in MarkException, not MarkNullException.
        /// </summary>
        public int Read(byte[] buffer, int index, int count)
        {
            int ndx = -1;
            try
            {
                ndx = _reader.Read(buffer, index, count);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return ndx;
        }

        /// <summary>
        /// Decodes with options.Encoding and may return fewer chars than count; the return values
        /// and the routing of argument errors are as for the byte overload.
        /// </summary>
        public int Read(char[] buffer, int index, int count)
        {
            int ndx = -1;
            try
            {
                ndx = _reader.Read(buffer, index, count);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return ndx;
        }

        /// <summary>
        /// Reads one byte, non-zero meaning true; false is both a real value and the failure
        /// fallback.
        /// </summary>
        public bool ReadBoolean()
        {
            bool val = false;

            try
            {
                val = _reader.ReadBoolean();
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return val;
        }

        /// <summary>
        /// The fallback is 0, so a failed read and a stored zero byte look the same.
        /// </summary>
        public byte ReadByte()
        {
            byte val = 0;
            try
            {
                val = _reader.ReadByte();
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return val;
        }

        /// <summary>
        /// At end of stream BinaryReader returns a shorter array, empty when nothing is left,
        /// rather than throwing, so no Mark call happens. Null comes back only after a caught
        /// exception. A negative count raises ArgumentOutOfRangeException, which goes to
        /// MarkException.
        /// </summary>
        public byte[] ReadBytes(int count)
        {
            byte[] val = null;
            try
            {
                val = _reader.ReadBytes(count);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return val;
        }

        /// <summary>
        /// Consumes as many bytes as one char takes in options.Encoding; '\0' is the fallback.
        /// </summary>
        public char ReadChar()
        {
            char val = '\0';
            try
            {
                val = _reader.ReadChar();
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return val;
        }

        /// <summary>
        /// Like ReadBytes: fewer chars than count at end of stream, and null only after a caught
        /// exception.
        /// </summary>
        public char[] ReadChars(int count)
        {
            char[] val = null;
            try
            {
                val = _reader.ReadChars(count);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return val;
        }

        /// <summary>
        /// Reads 16 bytes. The fallback decimal.MinusOne (-1) is also a storable value.
        /// </summary>
        public decimal ReadDecimal()
        {
            decimal val = decimal.MinusOne;
            try
            {
                val = _reader.ReadDecimal();
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return val;
        }

        /// <summary>
        /// Reads 8 bytes in BinaryReader's little-endian layout; the fallback is double.MinValue.
        /// </summary>
        public double ReadDouble()
        {
            double val = double.MinValue;
            try
            {
                val = _reader.ReadDouble();
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return val;
        }

        /// <summary>
        /// Reads 2 bytes; the fallback is Int16.MinValue (-32768).
        /// </summary>
        public Int16 ReadInt16()
        {
            Int16 val = Int16.MinValue;
            try
            {
                val = _reader.ReadInt16();
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return val;
        }

        /// <summary>
        /// Reads 4 bytes; the fallback is Int32.MinValue (-2147483648). A stream with only 3 bytes
        /// left ends in MarkEOFException.
        /// </summary>
        public Int32 ReadInt32()
        {
            Int32 val = Int32.MinValue;
            try
            {
                val = _reader.ReadInt32();
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return val;
        }

        /// <summary>
        /// Reads 8 bytes; the fallback is Int64.MinValue.
        /// </summary>
        public Int64 ReadInt64()
        {
            Int64 val = Int64.MinValue;
            try
            {
                val = _reader.ReadInt64();
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return val;
        }

        /// <summary>
        /// Reads 1 byte; the fallback is sbyte.MinValue (-128).
        /// </summary>
        public sbyte ReadSByte()
        {
            sbyte val = sbyte.MinValue;
            try
            {
                val = _reader.ReadSByte();
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return val;
        }

        /// <summary>
        /// Reads 4 bytes; the fallback is float.MinValue.
        /// </summary>
        public float ReadSingle()
        {
            float val = float.MinValue;
            try
            {
                val = _reader.ReadSingle();
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return val;
        }

        /// <summary>
        /// Reads a 7-bit-encoded byte-length prefix, then that many bytes decoded with
        /// options.Encoding, which is the layout Write(string) produces. It returns null on
        /// failure, while a stored empty string comes back as empty, so null is the only sure
        /// failure sign here.
        /// </summary>
        public string ReadString()
        {
            string val = null;
            try
            {
                val = _reader.ReadString();
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return val;
        }

        /// <summary>
        /// Reads 2 bytes; the fallback 0 is a valid value, so only the Mark calls reveal a failure.
        /// </summary>
        public UInt16 ReadUInt16()
        {
            UInt16 val = 0;
            try
            {
                val = _reader.ReadUInt16();
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return val;
        }

        /// <summary>
        /// Reads 4 bytes; same 0 fallback.
        /// </summary>
        public UInt32 ReadUInt32()
        {
            UInt32 val = 0;
            try
            {
                val = _reader.ReadUInt32();
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return val;
        }

        /// <summary>
        /// Reads 8 bytes; same 0 fallback.
        /// </summary>
        public UInt64 ReadUInt64()
        {
            UInt64 val = 0;
            try
            {
                val = _reader.ReadUInt64();
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }

            return val;
        }


        #endregion

        #region Write

        /// <summary>
        /// Writes one byte, 1 for true and 0 for false. Write calls return nothing, so their
        /// failures surface only through the Mark calls.
        /// </summary>
        public void Write(bool value)
        {
            try
            {
                _writer.Write(value);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Writes exactly one byte.
        /// </summary>
        public void Write(byte value)
        {
            try
            {
                _writer.Write(value);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Writes the bytes with no length prefix, so reading them back needs the count from
        /// elsewhere, e.g. ReadBytes with the same length. A null array raises
        /// ArgumentNullException, which goes to MarkException.
        /// </summary>
        public void Write(byte[] buffer)
        {
            try
            {
                _writer.Write(buffer);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Writes count bytes starting at index; a range past the array end goes to MarkException,
        /// and nothing is written.
        /// </summary>
        public void Write(byte[] buffer, int index, int count)
        {
            try
            {
                _writer.Write(buffer, index, count);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Encodes the char with options.Encoding. A lone surrogate half cannot be encoded by
        /// itself and raises ArgumentException, which goes to MarkException.
        /// </summary>
        public void Write(char value)
        {
            try
            {
                _writer.Write(value);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Writes the encoded chars with no length prefix; ReadChars with the same count reads them
        /// back.
        /// </summary>
        public void Write(char[] buffer)
        {
            try
            {
                _writer.Write(buffer);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Writes count chars from index with no length prefix; argument errors go to
        /// MarkException.
        /// </summary>
        public void Write(char[] buffer, int index, int count)
        {
            try
            {
                _writer.Write(buffer, index, count);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Writes 16 bytes, which ReadDecimal reads back.
        /// </summary>
        public void Write(decimal value)
        {
            try
            {
                _writer.Write(value);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Writes 8 bytes, little-endian.
        /// </summary>
        public void Write(double value)
        {
            try
            {
                _writer.Write(value);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Writes 4 bytes.
        /// </summary>
        public void Write(float value)
        {
            try
            {
                _writer.Write(value);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Writes 2 bytes; pairs with ReadInt16.
        /// </summary>
        public void Write(Int16 value)
        {
            try
            {
                _writer.Write(value);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Writes 4 bytes; pairs with ReadInt32.
        /// </summary>
        public void Write(Int32 value)
        {
            try
            {
                _writer.Write(value);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Writes 8 bytes; pairs with ReadInt64.
        /// </summary>
        public void Write(Int64 value)
        {
            try
            {
                _writer.Write(value);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Writes 1 byte; pairs with ReadSByte.
        /// </summary>
        public void Write(sbyte value)
        {
            try
            {
                _writer.Write(value);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Writes a 7-bit-encoded byte-length prefix followed by the encoded text, as ReadString
        /// expects. A null value raises ArgumentNullException, which goes to MarkException.
        /// </summary>
        public void Write(string value)
        {
            try
            {
                _writer.Write(value);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Writes 2 bytes; pairs with ReadUInt16.
        /// </summary>
        public void Write(ushort value)
        {
            try
            {
                _writer.Write(value);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Writes 4 bytes; pairs with ReadUInt32.
        /// </summary>
        public void Write(uint value)
        {
            try
            {
                _writer.Write(value);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Writes 8 bytes; pairs with ReadUInt64.
        /// </summary>
        public void Write(ulong value)
        {
            try
            {
                _writer.Write(value);
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Formats first, then writes the result as a length-prefixed string, so the text reads
        /// back through ReadString rather than as raw characters. A bad format, such as "{1}" with
        /// one argument, raises FormatException before anything is written and goes to
        /// MarkException.
        /// </summary>
        public void Write(string format, object arg0)
        {
            try
            {
                _writer.Write(string.Format(format, arg0));
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Same as the one-argument form, with placeholders {0} and {1}; "{0}-{1}" with 3 and 4
        /// writes the 3-character string "3-4" behind its length prefix.
        /// </summary>
        public void Write(string format, object arg0, object arg1)
        {
            try
            {
                _writer.Write(string.Format(format, arg0, arg1));
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Same again with placeholders {0} to {2}.
        /// </summary>
        public void Write(string format, object arg0, object arg1, object arg2)
        {
            try
            {
                _writer.Write(string.Format(format, arg0, arg1, arg2));
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        /// <summary>
        /// Formats with the whole array. An explicitly null array makes string.Format raise
        /// ArgumentNullException, which goes to MarkException, and nothing is written.
        /// </summary>
        public void Write(string format, params object[] args)
        {
            try
            {
                _writer.Write(string.Format(format, args));
            }
            catch (NullReferenceException)
            {
                MarkNullException();
            }
            catch (EndOfStreamException)
            {
                MarkEOFException();
            }
            catch (ObjectDisposedException)
            {
                MarkDisposeException();
            }
            catch (IOException)
            {
                MarkIOException();
            }
            catch (Exception ex)
            {
                MarkException(ex);
            }
        }

        #endregion
        #endregion
    }
}
