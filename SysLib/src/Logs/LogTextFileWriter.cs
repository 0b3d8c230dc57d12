/*
 * Appends log lines to one text file and rolls it when it grows too large. Each WriteLine makes
 * sure the target folder exists, opens the file in append mode, writes, then flushes and closes.
 * If the file length is then above MaxFileSize, it calls Paths.Rolling.RollFile with MaxFileLimit
 * and creates a new empty file at the same path. Errors are reported to ExceptionManager and
 * swallowed, so a failed write loses only that line.
 */
using System;
using SysLib.Logs;
using SysLib.Reflection;
using System.Reflection;
using System.Security.Permissions;
using System.IO;
using System.ComponentModel;

namespace SysLib.Logs
{
	[FileIOPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
	public class LogTextFileWriter : LogWriter, ILogWtiter
    {
        private string			_fullFileName = string.Empty;
		private uint			_maxFileLimit = 10;
		/// <summary>
		/// Defaults match FileOptions: 10 files and 1 MiB. LogManager overwrites them in Start.
		/// </summary>
		private long			_maxFileSize = 1024*1024;

        public LogTextFileWriter() : base() { }

        ~LogTextFileWriter() { }

        #region ILogWtiter Members

        public void WriteLine(string message)
		{
			// With no file name set, lines are dropped silently.
			if(_fullFileName.Length <= 0)
				return;

			string dir = Path.GetDirectoryName(_fullFileName);

			// A plain file name is relative to the current directory.
			if(dir == null || dir.Length <= 0)
				dir = Directory.GetCurrentDirectory();

			// A failure to create the folder is reported. The check below then stops the write,
			// because the folder still does not exist.
			if(!Directory.Exists(dir))
			{
				try
				{
					Directory.CreateDirectory(dir);
				}
				catch(Exception ex)
				{
					if(ex != null)
						ExceptionManager.Instance.Report(ex,
															ExceptionMode.Ignore, GetType(),
															MethodInfo.GetCurrentMethod());
					else
						ExceptionManager.Instance.Report("Create Directory Unknown exception.",
															ExceptionMode.Ignore, GetType(),
															MethodInfo.GetCurrentMethod());
				}
			}

			if(!Directory.Exists(dir))
				return;

			// Holding the instance lock across open, write, close and roll stops two threads from
			// rolling the same file at once.
			lock(this)
			{
				FileStream fileStream = null;
				StreamWriter writer = null;

				try
				{
					// FileMode.Append creates the file if it is missing and positions at its end.
					// FileShare.Write lets other writers open it at the same time.
					fileStream = File.Open(_fullFileName, FileMode.Append,
															FileAccess.Write,
															FileShare.Write);
	
						if(fileStream != null)
						{
							writer = new StreamWriter(fileStream);
							if(writer != null)
								writer.WriteLine(message);
						}
				}
				catch(Exception ex)
				{
					if(ex != null)
						ExceptionManager.Instance.Report(ex,
															ExceptionMode.Ignore, GetType(),
															MethodInfo.GetCurrentMethod());
					else
						ExceptionManager.Instance.Report("Create and Write StremWriter Unknown exception.",
															ExceptionMode.Ignore, GetType(),
															MethodInfo.GetCurrentMethod());

				}
				finally
				{
					// Size is checked after Flush, so it includes the line just written. With a
					// 1,048,576-byte limit, a file that reaches 1,048,600 bytes rolls, while one
					// of exactly 1,048,576 does not.
					bool bRollFile = false;

					if(writer != null)
					{
						try
						{
							writer.Flush();

							if(writer.BaseStream.Length > _maxFileSize)
								bRollFile = true;

							writer.Close();
						}
						catch(Exception ex)
						{
							if(ex != null)
								ExceptionManager.Instance.Report(ex,
																	ExceptionMode.Ignore, GetType(),
																	MethodInfo.GetCurrentMethod());
							else
								ExceptionManager.Instance.Report("Flush and Close StreamWriter Unknown exception.",
																	ExceptionMode.Ignore, GetType(),
																	MethodInfo.GetCurrentMethod());
						}
					}

					writer = null;

					if(fileStream != null)
					{
						try
						{
							fileStream.Close();
						}
						catch(Exception ex)
						{
							if(ex != null)
								ExceptionManager.Instance.Report(ex,
																	ExceptionMode.Ignore, GetType(),
																	MethodInfo.GetCurrentMethod());
							else
								ExceptionManager.Instance.Report("Close FileStream Unknown exception.",
																	ExceptionMode.Ignore, GetType(),
																	MethodInfo.GetCurrentMethod());
						}
					}

					fileStream = null;
					
					// Rolling happens only after both streams are closed, so the file being rolled
					// is no longer held open here.
					if(bRollFile)
					{	
						lock(this)
						{
							// Shifts the current file into the rolled set, keeping at most
							// MaxFileLimit files, and then leaves an empty file at the original
							// path for the next line.
							SysLib.IO.Paths.Rolling.RollFile(this.FullFileName, this.MaxFileLimit);
						
							// Create New LogFile
							FileStream newLog = File.Create(this.FullFileName);
                        
							newLog.Flush();
							newLog.Close();
							newLog = null;
						}
					}
				}
			}
		}

		[Category("Files")]
		[Description("Get/Set Full File's Name")]
		public string FullFileName
		{
			get{ return _fullFileName; }
			// Only the stored name changes. The next WriteLine opens the new path, and nothing is
			// moved or closed.
			set{
                if (_fullFileName != value)
                {
                    _fullFileName = value;
                }
            }
		}

        [Category("Files")]
		[Description("Get/Set Max file limit")]
		public uint MaxFileLimit
		{
			get{ return _maxFileLimit; }
			set{ _maxFileLimit = value; }
		}

		[Description("Get/Set Max file size")]
		[Category("Files")]
		public long MaxFileSize
		{
			get{ return _maxFileSize; }
			set{ _maxFileSize = value; }
		}
		#endregion
	}
}
