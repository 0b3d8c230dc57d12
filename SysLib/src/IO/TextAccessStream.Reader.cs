/*
 * Reading half of the text wrapper. Each method forwards to the StreamReader and, instead of
 * letting an exception leave, passes it by kind to a Mark method and returns a fallback value.
 * With no reader, as in write mode or after Close, the call ends in MarkNullException.
 */
using System;
using System.IO;

namespace SysLib.IO
{
    public sealed partial class TextAccessStream : StreamAccess
    {
        /// <summary>
        /// Returns the next character as an int, or -1 at end of stream. A failure also returns -1,
        /// so end and error look alike from the return value alone.
        /// </summary>
        public int      Read                ()                                                              { int l =-1;    try { l=_reader.Read        (    );         } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)         {MarkEOFException();} catch (ObjectDisposedException)       {MarkDisposeException();} catch (IOException)               {MarkIOException();} catch(Exception ex) { MarkException(ex); } return l; }
        /// <summary>
        /// Returns how many chars were stored, 0 at end, or -1 on failure. A null buffer or a bad
        /// range throws an argument exception, which reaches MarkException.
        /// </summary>
        public int      Read                (char[] buffer, int index, int count)                           { int l =-1;    try { l=_reader.Read        (buffer,index,count);   } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)         {MarkEOFException();} catch (ObjectDisposedException)       {MarkDisposeException();} catch (IOException)               {MarkIOException();} catch(Exception ex) { MarkException(ex); } return l; }
        /// <summary>
        /// Unlike Read, this keeps reading until count chars are stored or the stream ends. For
        /// example, count 10 with 4 chars left returns 4.
        /// </summary>
        public int      ReadBlock           (char[] buffer, int index, int count)                           { int l =-1;    try { l=_reader.ReadBlock   (buffer,index,count);   } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)         {MarkEOFException();} catch (ObjectDisposedException)       {MarkDisposeException();} catch (IOException)               {MarkIOException();} catch(Exception ex) { MarkException(ex); } return l; }
        /// <summary>
        /// The line comes back without its line ending. Null means either end of stream or a
        /// failure.
        /// </summary>
        public string   ReadLine            ()                                                              { string s =null;try { s=_reader.ReadLine   (    );         } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)         {MarkEOFException();} catch (ObjectDisposedException)       {MarkDisposeException();} catch (IOException)               {MarkIOException();} catch(Exception ex) { MarkException(ex); } return s; }
        /// <summary>
        /// Gives an empty string at end of stream and null only on failure.
        /// </summary>
        public string   ReadToEnd           ()                                                              { string s =null;try { s=_reader.ReadToEnd  (    );         } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)         {MarkEOFException();} catch (ObjectDisposedException)       {MarkDisposeException();} catch (IOException)               {MarkIOException();} catch(Exception ex) { MarkException(ex); } return s; }

    }
}
