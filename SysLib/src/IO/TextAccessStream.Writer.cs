/*
 * Writing half of the text wrapper. Every overload forwards its arguments unchanged to the
 * StreamWriter and turns any exception into a call to a Mark method chosen by the exception type,
 * so callers look at the marked state instead of catching. With AutoFlush set when the writer is
 * created, each call also pushes its text to the base stream, so disk errors show up in the call
 * that caused them. A stream opened for reading has no writer, and every write on it ends in
 * MarkNullException.
 */
using System;
using System.IO;

namespace SysLib.IO
{
    public sealed partial class TextAccessStream : StreamAccess
    {
        /// <summary>
        /// Writes the bool's text, True or False, with no separator, so consecutive Write calls run
        /// together on one line.
        /// </summary>
        public void Write             (bool value)                                           { try { _writer.Write           (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// The catch clauses go from specific to general. EndOfStreamException derives from
        /// IOException, so it must come before it to be reached at all. ObjectDisposedException is
        /// caught separately, and the final Exception clause takes argument and format errors.
        /// </summary>
        public void Write             (char value)                                           { try { _writer.Write           (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// A null array writes nothing instead of failing.
        /// </summary>
        public void Write             (char[] buffer)                                        { try { _writer.Write           (buffer);               } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// Writes count chars starting at index. A null buffer or a range past the end throws an
        /// argument exception that lands in MarkException; for example, index 8 with count 4 on a
        /// 10-char buffer fails before any char is written.
        /// </summary>
        public void Write             (char[] buffer, int index, int count)                  { try { _writer.Write           (buffer,index,count);   } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// Decimal, double and float text is formatted with the writer's FormatProvider, which by
        /// default is the current culture, so the decimal separator follows that culture.
        /// </summary>
        public void Write             (decimal value)                                        { try { _writer.Write           (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// Special values such as NaN or infinity are written as the culture's symbols for them,
        /// not as digits.
        /// </summary>
        public void Write             (double value)                                         { try { _writer.Write           (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// The float keeps its own overload, so it is formatted as a float and is not widened to
        /// double first.
        /// </summary>
        public void Write             (float value)                                          { try { _writer.Write           (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// Integers are written as decimal digits with the culture's negative sign, so -42 gives
        /// "-42".
        /// </summary>
        public void Write             (int value)                                            { try { _writer.Write           (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// Uses the same digit form as the int overload, covering the full 64-bit range.
        /// </summary>
        public void Write             (long value)                                           { try { _writer.Write           (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// A null object writes nothing. Otherwise the object's text is written, and an exception
        /// thrown by its ToString goes to MarkException like any other failure.
        /// </summary>
        public void Write             (object value)                                         { try { _writer.Write           (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// A null string writes nothing and marks nothing.
        /// </summary>
        public void Write             (string value)                                         { try { _writer.Write           (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// uint and ulong keep their own overloads, so values above the signed maximum, such as
        /// 4294967295, print unchanged rather than as negatives.
        /// </summary>
        public void Write             (uint value)                                           { try { _writer.Write           (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        public void Write             (ulong value)                                          { try { _writer.Write           (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// The format string is expanded with the writer's FormatProvider; "{0} items" with 3
        /// writes "3 items". A null format, or a placeholder such as "{1}" with only one argument,
        /// throws and reaches MarkException.
        /// </summary>
        public void Write             (string format, object arg0)                           { try { _writer.Write           (format,arg0);          } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// The fixed overloads for one to three arguments let callers pass values without building
        /// an array.
        /// </summary>
        public void Write             (string format, object arg0, object arg1)              { try { _writer.Write           (format,arg0,arg1);     } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        public void Write             (string format, object arg0, object arg1, object arg2) { try { _writer.Write           (format,arg0,arg1,arg2);} catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// Placeholders map to array elements by position. A null array throws an argument
        /// exception that lands in MarkException.
        /// </summary>
        public void Write             (string format, params object[] args)                  { try { _writer.Write           (format,args);          } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }

        /// <summary>
        /// Writes only the writer's NewLine, which by default is the platform line ending, such as
        /// "\r\n" on Windows.
        /// </summary>
        public void WriteLine         ()                                           { try { _writer.WriteLine       (   );                  } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// Each WriteLine writes the same text as the matching Write and then NewLine. With
        /// AutoFlush on, the whole line has reached the base stream when the call returns.
        /// </summary>
        public void WriteLine         (bool value)                                 { try { _writer.WriteLine       (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        public void WriteLine         (char value)                                 { try { _writer.WriteLine       (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// A null array still writes the line ending on its own, giving an empty line.
        /// </summary>
        public void WriteLine         (char[] buffer)                              { try { _writer.WriteLine       (buffer);               } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// The range is checked before anything is written, so a bad index or count adds neither
        /// chars nor a line ending.
        /// </summary>
        public void WriteLine         (char[] buffer, int index, int count)        { try { _writer.WriteLine       (buffer,index,count);   } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// Uses the same culture-dependent decimal text as Write(decimal), followed by the line
        /// ending.
        /// </summary>
        public void WriteLine         (decimal value)                              { try { _writer.WriteLine       (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        public void WriteLine         (double value)                               { try { _writer.WriteLine       (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        public void WriteLine         (float value)                                { try { _writer.WriteLine       (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        public void WriteLine         (int value)                                  { try { _writer.WriteLine       (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        public void WriteLine         (long value)                                 { try { _writer.WriteLine       (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// A null object produces just the line ending.
        /// </summary>
        public void WriteLine         (object value)                               { try { _writer.WriteLine       (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// A null string gives an empty line. A string holding its own line breaks is written as
        /// is, so one call can add several lines.
        /// </summary>
        public void WriteLine         (string value)                               { try { _writer.WriteLine       (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        public void WriteLine         (uint value)                                 { try { _writer.WriteLine       (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        public void WriteLine         (ulong value)                                { try { _writer.WriteLine       (value);                } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// After formatting, NewLine is appended; "{0}:{1}" with 1 and 2 writes "1:2" and then the
        /// line ending.
        /// </summary>
        public void WriteLine         (string format, object arg0)                 { try { _writer.WriteLine       (format,arg0);          } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        public void WriteLine         (string format, object arg0, object arg1)    { try { _writer.WriteLine       (format,arg0,arg1);     } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        public void WriteLine         (string format, object arg0, object arg1, object arg2)    { try { _writer.WriteLine       (format,arg0,arg1,arg2);} catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
        /// <summary>
        /// The formatted text is built before anything is written, so a format error leaves the
        /// stream unchanged.
        /// </summary>
        public void WriteLine         (string format, params object[] args)        { try { _writer.WriteLine       (format,args);          } catch (NullReferenceException)  {MarkNullException();} catch (EndOfStreamException)  {MarkEOFException();} catch (ObjectDisposedException) {MarkDisposeException();} catch (IOException) {MarkIOException();} catch (Exception ex) { MarkException(ex); } }
    }
}
