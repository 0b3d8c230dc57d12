/*
 * Wraps a stream supplied by a subclass through CreateStream, opening one BinaryReader and one
 * BinaryWriter over it only when the stream can seek, read and write. Open builds the stream and
 * both helpers; Close flushes, then releases the reader, writer and stream in that order, and
 * Dispose and the finalizer both route to Close. Typed reads and writes go through two
 * dictionaries keyed by Type and filled in the constructor. Their entries swallow exceptions,
 * report them through an out hasError flag, and return a fixed fallback value when a read fails.
 * Offset-based byte reads and writes save the position, seek, do their work, then restore the
 * position, all under a lock on the instance.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SysLib.IO.Binary
{
    /// <summary>
    /// Stream Class에 대한 생성자 및 파괴자를 구현하여 실무에서 사용할 수 있도록 구현한 클레스
    /// </summary>
    public abstract class StreamAccess : IDisposable
    {
        /// <summary>
        /// Initialize
        /// </summary>
        public StreamAccess()
        {
            // Both lookup tables are filled here, before any subclass constructor body runs, so
            // Read<T> and Write<T> work as soon as Open succeeds.
            InitReadMethods();
            InitWriteMethods();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~StreamAccess()
        {
            // 메모리가 해제될 경우 자동으로 Close 함수를 실행한다. 
            Dispose();
        }

        #region Stream

        /// <summary>
        /// Null whenever the object is closed. The reader and writer are only created while this is
        /// non-null, and Close releases all three together.
        /// </summary>
        private Stream _stream = null;
        private BinaryWriter _writer = null;
        private BinaryReader _reader = null;

        /// <summary>
        /// Returns a Stream
        /// </summary>
        protected abstract Stream CreateStream();

        /// <summary>
        /// Replaces any existing writer with a new one over the current stream, and does nothing
        /// while no stream is open.
        /// </summary>
        private void CreateWriter()
        {
            if (_stream != null)
            {
                if (_writer != null)
                {
                    FreeWriter();
                }

                lock (this)
                {
                    _writer = new BinaryWriter(_stream);
                }
            }
        }

        /// <summary>
        /// Clears the field even when Close throws, so IsClosed and CreateWriter treat the writer
        /// as gone.
        /// </summary>
        private void FreeWriter()
        {
            if (_writer != null)
            {
                lock (this)
                {
                    try
                    {
                        _writer.Close();
                    }
                    catch
                    {
                    }
                }
            }
            _writer = null;
        }

        private void CreateReader()
        {
            if (_stream != null)
            {
                if (_reader != null)
                {
                    FreeReader();
                }

                lock (this)
                {
                    _reader = new BinaryReader(_stream);
                }
            }
        }

        private void FreeReader()
        {
            if (_reader != null)
            {
                lock (this)
                {
                    try
                    {
                        // Closing a BinaryReader also closes the stream it wraps, so later steps
                        // in Close can meet an already closed stream; exceptions at each step are
                        // ignored.
                        _reader.Close();
                    }
                    catch
                    {
                    }
                }
            }
            _reader = null;
        }

        /// <summary>
        /// Calls Close and Dispose on the stream in separate try blocks, so a failure in one does
        /// not skip the other, then clears the field.
        /// </summary>
        private void FreeStream()
        {
            if (_stream != null)
            {
                lock (this)
                {
                    try
                    {
                        _stream.Close();
                    }
                    catch
                    {
                    }
                    try
                    {
                        _stream.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
            _stream = null;
        }

        #endregion

        #region Read

        /// <summary>
        /// Each reader returns a boxed value so that one dictionary can hold every type, and
        /// reports failure through hasError instead of an exception.
        /// </summary>
        private delegate object ReadDelegate(BinaryReader reader, out bool hasError);
        /// <summary>
        /// Maps a requested type to its reader. Only the sixteen types registered in
        /// InitReadMethods are looked up; Read&lt;T&gt; skips any other T and returns default(T).
        /// </summary>
        private Dictionary<Type, ReadDelegate> _readMethods = new Dictionary<Type, ReadDelegate>();

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each type may appear only once; this runs
        /// only from the constructor.
        /// </summary>
        private void InitReadMethods()
        {
            _readMethods.Add(typeof(bool), new ReadDelegate(ReadBoolean));
            _readMethods.Add(typeof(byte), new ReadDelegate(ReadByte));
            _readMethods.Add(typeof(char), new ReadDelegate(ReadChar));
            _readMethods.Add(typeof(decimal), new ReadDelegate(ReadDecimal));
            _readMethods.Add(typeof(double), new ReadDelegate(ReadDouble));
            _readMethods.Add(typeof(short), new ReadDelegate(ReadInt16));
            _readMethods.Add(typeof(int), new ReadDelegate(ReadInt32));
            _readMethods.Add(typeof(long), new ReadDelegate(ReadInt64));
            _readMethods.Add(typeof(sbyte), new ReadDelegate(ReadSByte));
            _readMethods.Add(typeof(float), new ReadDelegate(ReadSingle));
            _readMethods.Add(typeof(string), new ReadDelegate(ReadString));
            _readMethods.Add(typeof(ushort), new ReadDelegate(ReadUInt16));
            _readMethods.Add(typeof(uint), new ReadDelegate(ReadUInt32));
            _readMethods.Add(typeof(ulong), new ReadDelegate(ReadUInt64));
            _readMethods.Add(typeof(DateTime), new ReadDelegate(this.ReadDateTime));
            _readMethods.Add(typeof(TimeSpan), new ReadDelegate(this.ReadTimeSpan));
        }

        /// <summary>
        /// Every reader follows the same pattern: start from a fallback value, set hasError from
        /// whether the reader field is null, attempt the read, and on any exception return the
        /// fallback with hasError true. For bool the fallback is false.
        /// </summary>
        private object ReadBoolean(BinaryReader reader, out bool hasError)
        {
            bool val = false;
            hasError = null == _reader;
            try
            {
                val = reader.ReadBoolean();
            }
            catch
            {
                hasError = true;
                val = false;
            }
            return val;
        }

        private object ReadByte(BinaryReader reader, out bool hasError)
        {
            byte val = 0;
            hasError = null == _reader;
            try
            {
                val = reader.ReadByte();
            }
            catch
            {
                hasError = true;
                val = 0;
            }
            return val;
        }

        private object ReadChar(BinaryReader reader, out bool hasError)
        {
            char val = '\0';
            hasError = null == _reader;
            try
            {
                val = reader.ReadChar();
            }
            catch
            {
                hasError = true;
                val = '\0';
            }
            return val;
        }

        private object ReadDecimal(BinaryReader reader, out bool hasError)
        {
            decimal val = new decimal(0);
            hasError = null == _reader;
            try
            {
                val = reader.ReadDecimal();
            }
            catch
            {
                hasError = true;
                val = new decimal(0);
            }
            return val;
        }

        private object ReadDouble(BinaryReader reader, out bool hasError)
        {
            // Signed and floating-point types fall back to their MinValue. A returned
            // double.MinValue with hasError true marks a failed read, while the same value read
            // successfully comes with hasError false.
            double val = double.MinValue;
            hasError = null == _reader;
            try
            {
                val = reader.ReadDouble();
            }
            catch
            {
                hasError = true;
                val = double.MinValue;
            }
            return val;
        }

        private object ReadInt16(BinaryReader reader, out bool hasError)
        {
            short val = short.MinValue;
            hasError = null == _reader;
            try
            {
                val = reader.ReadInt16();
            }
            catch
            {
                hasError = true;
                val = short.MinValue;
            }
            return val;
        }

        private object ReadInt32(BinaryReader reader, out bool hasError)
        {
            int val = int.MinValue;
            hasError = null == _reader;
            try
            {
                val = reader.ReadInt32();
            }
            catch
            {
                hasError = true;
                val = int.MinValue;
            }
            return val;
        }

        private object ReadInt64(BinaryReader reader, out bool hasError)
        {
            long val = long.MinValue;
            hasError = null == _reader;
            try
            {
                val = reader.ReadInt64();
            }
            catch
            {
                hasError = true;
                val = long.MinValue;
            }
            return val;
        }

        private object ReadSByte(BinaryReader reader, out bool hasError)
        {
            sbyte val = sbyte.MinValue;
            hasError = null == _reader;
            try
            {
                val = reader.ReadSByte();
            }
            catch
            {
                hasError = true;
                val = sbyte.MinValue;
            }
            return val;
        }

        private object ReadSingle(BinaryReader reader, out bool hasError)
        {
            float val = float.MinValue;
            hasError = null == _reader;
            try
            {
                val = reader.ReadSingle();
            }
            catch
            {
                hasError = true;
                val = float.MinValue;
            }
            return val;
        }

        private object ReadString(BinaryReader reader, out bool hasError)
        {
            // ReadString expects the length-prefixed layout that BinaryWriter.Write(string)
            // produces; a failure yields an empty string.
            string val = string.Empty;
            hasError = null == _reader;
            try
            {
                val = reader.ReadString();
            }
            catch
            {
                hasError = true;
                val = string.Empty;
            }
            return val;
        }

        private object ReadUInt16(BinaryReader reader, out bool hasError)
        {
            // Unsigned types fall back to 0, which is also a valid stored value, so only hasError
            // tells the two cases apart.
            ushort val = 0;
            hasError = null == _reader;
            try
            {
                val = reader.ReadUInt16();
            }
            catch
            {
                hasError = true;
                val = 0;
            }
            return val;
        }

        private object ReadUInt32(BinaryReader reader, out bool hasError)
        {
            uint val = 0;
            hasError = null == _reader;
            try
            {
                val = reader.ReadUInt32();
            }
            catch
            {
                hasError = true;
                val = 0;
            }
            return val;
        }

        private object ReadUInt64(BinaryReader reader, out bool hasError)
        {
            ulong val = 0;
            hasError = null == _reader;
            try
            {
                val = reader.ReadUInt64();
            }
            catch
            {
                hasError = true;
                val = 0;
            }
            return val;
        }

        private object ReadDateTime(BinaryReader reader, out bool hasError)
        {
            DateTime val = DateTime.MinValue;
            hasError = null == _reader;
            try
            {
                // A DateTime is stored as the Int64 from ToBinary, which keeps its Kind, and
                // FromBinary restores it; either way eight bytes are consumed.
                val = DateTime.FromBinary(reader.ReadInt64());
            }
            catch
            {
                hasError = true;
                val = DateTime.MinValue;
            }
            return val;
        }

        private object ReadTimeSpan(BinaryReader reader, out bool hasError)
        {
            TimeSpan val = TimeSpan.MinValue;
            hasError = null == _reader;
            try
            {
                // A TimeSpan is stored as its tick count in eight bytes. For example,
                // TimeSpan.FromSeconds(1) is read back from the value 10000000.
                val = TimeSpan.FromTicks(reader.ReadInt64());
            }
            catch
            {
                hasError = true;
                val = TimeSpan.MinValue;
            }
            return val;
        }
        #endregion

        #region Write

        /// <summary>
        /// Writers receive the value boxed. Convert turns it into the exact type of the
        /// BinaryWriter overload, so the matching byte count is written, and an unconvertible or
        /// out-of-range value sets hasError instead of throwing.
        /// </summary>
        private delegate void WriteDelegate(BinaryWriter writer, object value, out bool hasError);
        private Dictionary<Type, WriteDelegate> _writeMethods = new Dictionary<Type, WriteDelegate>();

        /// <summary>
        /// Registers the same sixteen types as InitReadMethods, so any T that Write&lt;T&gt;
        /// accepts is also accepted by Read&lt;T&gt;.
        /// </summary>
        private void InitWriteMethods()
        {
            _writeMethods.Add(typeof(bool), new WriteDelegate(WriteBoolean));
            _writeMethods.Add(typeof(byte), new WriteDelegate(WriteByte));
            _writeMethods.Add(typeof(char), new WriteDelegate(WriteChar));
            _writeMethods.Add(typeof(decimal), new WriteDelegate(WriteDecimal));
            _writeMethods.Add(typeof(double), new WriteDelegate(WriteDouble));
            _writeMethods.Add(typeof(short), new WriteDelegate(WriteInt16));
            _writeMethods.Add(typeof(int), new WriteDelegate(WriteInt32));
            _writeMethods.Add(typeof(long), new WriteDelegate(WriteInt64));
            _writeMethods.Add(typeof(sbyte), new WriteDelegate(WriteSByte));
            _writeMethods.Add(typeof(float), new WriteDelegate(WriteSingle));
            _writeMethods.Add(typeof(string), new WriteDelegate(WriteString));
            _writeMethods.Add(typeof(ushort), new WriteDelegate(WriteUInt16));
            _writeMethods.Add(typeof(uint), new WriteDelegate(WriteUInt32));
            _writeMethods.Add(typeof(ulong), new WriteDelegate(WriteUInt64));
            _writeMethods.Add(typeof(DateTime), new WriteDelegate(this.WriteDateTime));
            _writeMethods.Add(typeof(TimeSpan), new WriteDelegate(this.WriteTimeSpan));
        }

        /// <summary>
        /// Each writer sets hasError from the reader field, then sets it to true if conversion or
        /// writing throws. A failed conversion throws before writer.Write runs, so nothing is
        /// written.
        /// </summary>
        private void WriteBoolean(BinaryWriter writer, object value, out bool hasError)
        {
            hasError = null == _reader;
            try
            {
                writer.Write(Convert.ToBoolean(value));
            }
            catch
            {
                hasError = true;
            }
        }

        private void WriteByte(BinaryWriter writer, object value, out bool hasError)
        {
            hasError = null == _reader;
            try
            {
                writer.Write(Convert.ToByte(value));
            }
            catch
            {
                hasError = true;
            }
        }

        private void WriteChar(BinaryWriter writer, object value, out bool hasError)
        {
            hasError = null == _reader;
            try
            {
                writer.Write(Convert.ToChar(value));
            }
            catch
            {
                hasError = true;
            }
        }

        private void WriteDecimal(BinaryWriter writer, object value, out bool hasError)
        {
            hasError = null == _reader;
            try
            {
                // A decimal takes 16 bytes in BinaryWriter's layout, matching what ReadDecimal
                // consumes.
                writer.Write(Convert.ToDecimal(value));
            }
            catch
            {
                hasError = true;
            }
        }

        private void WriteDouble(BinaryWriter writer, object value, out bool hasError)
        {
            hasError = null == _reader;
            try
            {
                writer.Write(Convert.ToDouble(value));
            }
            catch
            {
                hasError = true;
            }
        }

        private void WriteInt16(BinaryWriter writer, object value, out bool hasError)
        {
            hasError = null == _reader;
            try
            {
                writer.Write(Convert.ToInt16(value));
            }
            catch
            {
                hasError = true;
            }
        }

        private void WriteInt32(BinaryWriter writer, object value, out bool hasError)
        {
            hasError = null == _reader;
            try
            {
                writer.Write(Convert.ToInt32(value));
            }
            catch
            {
                hasError = true;
            }
        }

        private void WriteInt64(BinaryWriter writer, object value, out bool hasError)
        {
            hasError = null == _reader;
            try
            {
                writer.Write(Convert.ToInt64(value));
            }
            catch
            {
                hasError = true;
            }
        }

        private void WriteSByte(BinaryWriter writer, object value, out bool hasError)
        {
            hasError = null == _reader;
            try
            {
                writer.Write(Convert.ToSByte(value));
            }
            catch
            {
                hasError = true;
            }
        }

        private void WriteSingle(BinaryWriter writer, object value, out bool hasError)
        {
            hasError = null == _reader;
            try
            {
                writer.Write(Convert.ToSingle(value));
            }
            catch
            {
                hasError = true;
            }
        }

        private void WriteString(BinaryWriter writer, object value, out bool hasError)
        {
            hasError = null == _reader;
            try
            {
                // Convert.ToString turns a null object into an empty string, so a null value is
                // written as a zero-length string and reads back as empty.
                writer.Write(Convert.ToString(value));
            }
            catch
            {
                hasError = true;
            }
        }

        private void WriteUInt16(BinaryWriter writer, object value, out bool hasError)
        {
            hasError = null == _reader;
            try
            {
                writer.Write(Convert.ToUInt16(value));
            }
            catch
            {
                hasError = true;
            }
        }

        private void WriteUInt32(BinaryWriter writer, object value, out bool hasError)
        {
            hasError = null == _reader;
            try
            {
                writer.Write(Convert.ToUInt32(value));
            }
            catch
            {
                hasError = true;
            }
        }

        private void WriteUInt64(BinaryWriter writer, object value, out bool hasError)
        {
            hasError = null == _reader;
            try
            {
                writer.Write(Convert.ToUInt64(value));
            }
            catch
            {
                hasError = true;
            }
        }

        private void WriteDateTime(BinaryWriter writer, object value, out bool hasError)
        {
            hasError = null == _reader;
            try
            {
                // ToBinary produces the Int64 that ReadDateTime passes to DateTime.FromBinary.
                writer.Write(((DateTime)value).ToBinary());
            }
            catch
            {
                hasError = true;
            }
        }

        private void WriteTimeSpan(BinaryWriter writer, object value, out bool hasError)
        {
            hasError = null == _reader;
            try
            {
                writer.Write(((TimeSpan)value).Ticks);
            }
            catch
            {
                hasError = true;
            }
        }

        #endregion

        /// <summary>
        /// a Stream
        /// </summary>
        protected internal Stream BaseStream
        {
            // Exposes the raw stream to subclasses. Reader and Writer share this stream, so moving
            // its Position also moves where they read and write.
            get { return _stream; }
        }

        /// <summary>
        /// BinaryWriter
        /// </summary>
        protected internal BinaryWriter Writer
        {
            get { return _writer; }
        }

        /// <summary>
        /// BinaryReader
        /// </summary>
        protected internal BinaryReader Reader
        {
            get { return _reader; }
        }

        /// <summary>
        /// Dispose all
        /// </summary>
        public void Dispose()
        {
            // Only closes. Open can be called again afterwards, because it builds everything anew
            // from CreateStream.
            Close();
        }

        /// <summary>
        /// Open
        /// </summary>
        public bool Open()
        {
            bool rtn = false;
            if (_stream != null)
            {
                // Reopening first releases the old stream, reader and writer.
                Close();
            }
            _stream = CreateStream();
            if (_stream != null)
            {
                // A stream that cannot seek, read and write gets no reader or writer, so Open
                // returns false and IsClosed stays true, while _stream still holds that stream
                // until Close.
                if (_stream.CanSeek && _stream.CanWrite && _stream.CanRead)
                {
                    CreateWriter();
                    CreateReader();
                }
                rtn = _stream != null && _writer != null && null != _reader;
            }
            return rtn;
        }

        /// <summary>
        /// Close
        /// </summary>
        public void Close()
        {
            if (_stream != null)
            {
                // Flushes while the stream is still open, before closing the reader shuts it down.
                Flush();

                // Close Reader
                FreeReader();

                // Close Writer
                FreeWriter();

                // Close Stream
                FreeStream();
            }
            _stream = null;
        }

        /// <summary>
        /// Flush
        /// </summary>
        public void Flush()
        {
            if (_stream != null)
            {
                lock (this)
                {
                    try
                    {
                        _stream.Flush();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Position
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        public bool SetPosition(long offset)
        {
            // Returns true only when a seek actually happens. With Length 100 and Position 10:
            // offset 10 returns false because the stream is already there, offset 100 returns
            // false because it is not below Length, and offset 50 seeks and returns true. A
            // negative offset makes Seek throw, which also gives false.
            bool rtn = false;
            if (_stream != null)
            {
                lock (this)
                {
                    if (offset != _stream.Position && offset < _stream.Length)
                    {
                        try
                        {
                            _stream.Seek(offset, SeekOrigin.Begin);
                            rtn = true;
                        }
                        catch
                        {
                            rtn = false;
                        }
                    }
                }
            }
            return rtn;
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public byte[] ReadBytes(long offset, int size)
        {
            // Returns null unless a stream and a reader exist, offset is not negative and size is
            // positive. Exceptions from Seek or Read are not caught here.
            byte[] value = null;
            if (
                _stream != null && _reader != null &&
                offset >= 0 && size > 0
            )
            {
                long position;
                int readSize;
                lock (this)
                {
                    // Saves the caller's position and restores it at the end, so this read does
                    // not disturb sequential Read<T> calls.
                    position = _stream.Position;
                    _stream.Seek(offset, SeekOrigin.Begin);

                    readSize = size;
                    // Clamps the read to the bytes present. With Length 100, offset 90 and size 20
                    // it shrinks to 10 bytes; with offset 120 it shrinks to 0 and an empty array
                    // is returned.
                    if (_stream.Length < offset + size)
                    {
                        readSize =(int)Math.Max(0, _stream.Length - offset);
                    }

                    value = new byte[readSize];
                    _reader.Read(value, 0, readSize);
                    _stream.Position = position;
                }
            }
            return value;
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <returns></returns>
        public byte[] ReadBytes(int count, out bool hasError)
        {
            // Reads up to count bytes from the current position. BinaryReader.ReadBytes returns a
            // shorter array at end of stream rather than failing, so hasError false does not
            // guarantee count bytes.
            byte[] value = null;
            hasError = _stream == null || null == _reader;
            if (_stream != null && _reader != null)
            {
                try
                {
                    value = _reader.ReadBytes(count);
                    hasError = false;
                }
                catch
                {
                    hasError = true;
                }
            }
            return value;
        }

        /// <summary>
        /// ReadChars
        /// </summary>
        /// <param name="count"></param>
        /// <param name="hasError"></param>
        /// <returns></returns>
        public char[] ReadChars(int count, out bool hasError)
        {
            // Decodes with the reader's encoding, which is UTF-8 for a BinaryReader built without
            // one, so count chars may consume more than count bytes.
            char[] value = null;
            hasError = _stream == null || null == _reader;
            if (_stream != null && _reader != null)
            {
                try
                {
                    value = _reader.ReadChars(count);
                    hasError = false;
                }
                catch
                {
                    hasError = true;
                }
            }
            return value;
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <returns></returns>
        public T Read<T>(out bool hasError)
        {
            // typeof(T) must match a registered type exactly. For example, Read<int?> or
            // Read<object> finds no entry, performs no read and returns default(T).
            T val = default(T);
            Type type = typeof(T);
            hasError = _stream == null || null == _reader;
            if (_stream != null && _reader != null && _readMethods.ContainsKey(type))
            {
                // The boxed result unboxes directly to T because each entry returns exactly the
                // type it is registered under.
                val = (T)_readMethods[type](_reader, out hasError);
            }
            return val;
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="values"></param>
        public void WriteBytes(long offset, byte[] values)
        {
            // Grows the stream when the block ends past Length: with Length 100, offset 95 and 10
            // bytes, Length becomes 105 before writing. The method then flushes and restores the
            // previous position, so sequential writes continue where they left off.
            if (
                _stream != null && _writer != null && 
                offset >= 0 && values != null && values.Length > 0
            )
            {
                long position;
                lock (this)
                {
                    position = _stream.Position;
                    _stream.Seek(offset, SeekOrigin.Begin);
                    if (_stream.Length < offset + values.Length)
                    {
                        _stream.SetLength(offset + values.Length);
                    }
                    _writer.Write(values, 0, values.Length);
                    _stream.Flush();
                    _stream.Position = position;
                }
            }
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="values"></param>
        public void Write(byte[] values, out bool hasError)
        {
            // Writes the raw bytes at the current position with no length prefix. A null array
            // makes BinaryWriter throw, which sets hasError.
            hasError = _stream == null || null == _writer;
            if (_stream != null && _writer != null)
            {
                try
                {
                    _writer.Write(values);
                }
                catch
                {
                    hasError = true;
                }
            }
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="values"></param>
        public void Write(char[] values, out bool hasError)
        {
            // Chars are encoded with the writer's encoding, UTF-8 by default, so the bytes written
            // can outnumber the chars.
            hasError = _stream == null || null == _writer;
            if (_stream != null && _writer != null)
            {
                try
                {
                    _writer.Write(values);
                }
                catch
                {
                    hasError = true;
                }
            }
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="value"></param>
        public void Write<T>(T value, out bool hasError)
        {
            // For a T not registered in InitWriteMethods nothing is written, and hasError only
            // reflects whether a stream and a writer exist.
            Type type = typeof(T);
            hasError = _stream == null || null == _writer;
            if (_stream != null && _writer != null && _writeMethods.ContainsKey(type))
            {
                _writeMethods[type](_writer, value, out hasError);
            }
        }

        /// <summary>
        /// Length
        /// </summary>
        public long Length
        {
            get
            {
                lock (this)
                {
                    // Reports 0 while closed instead of throwing.
                    return _stream == null ? 0 : _stream.Length;
                }
            }

            set
            {
                lock (this)
                {
                    if (_stream != null)
                    {
                        // Rewinds to 0 before SetLength, so after any length change, whether
                        // growing or shrinking, the position is at the start.
                        _stream.Seek(0, SeekOrigin.Begin);
                        _stream.Position = 0;
                        _stream.SetLength(value);
                    }
                }
            }
        }

        /// <summary>
        /// Position
        /// </summary>
        public long Position
        {
            get
            {
                lock (this)
                {
                    return _stream == null ? 0 : _stream.Position;
                }
            }

            // Goes through SetPosition, so assigning the current position, or a value at or past
            // Length, is ignored.
            set { SetPosition(value); }
        }

        /// <summary>
        /// Check the current state is Closed.
        /// </summary>
        public bool IsClosed
        {
            // True unless the stream, writer and reader all exist, so a stream opened without
            // seek, read or write support still counts as closed.
            get { return _stream == null || _writer == null || null == _reader; }
        }
    }
}
