using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace SysLib.Services
{
	using License;

	/// <summary>
	/// Singleton Sample Code in C#
	/// </summary>
	public sealed class LicenseService
	{
		/// <summary>
		/// The static instance pointer
		/// </summary>
		static LicenseService _instance;

		/// <summary>
		/// The master initial instance function.
		/// </summary>
		/// <remarks>
		/// if this singleton object is not initial then "Singleton.instance" default(null) 
		/// is return, after call this function, the code will initial a instance for this 
		/// class, so the check code will changed "Singleton.instance == null" is false.
		/// And then, this function return the instance of this singleton object.
		/// </remarks>
		/// <returns>the initial Singleton object</returns>
		public static LicenseService Instance
		{
			get
			{
				if (_instance == null)
				{
					System.Type _type = typeof(LicenseService);
					lock (_type)
					{
						_instance = new LicenseService();
					}
				}
				return _instance;
			}
		}

		/// <summary>
		/// Status Checking Thread
		/// </summary>
		Thread _th;
		/// <summary>
		/// running flag
		/// </summary>
		bool _isRunning;

		/// <summary>
		/// checking status
		/// </summary>
		bool _onChecking;

		LicenseDataFile _licDbFile;

		/// <summary>
		/// Constructor
		/// </summary>
		private LicenseService()
		{
		}
		/// <summary>
		/// Destructor
		/// </summary>
		~LicenseService()
		{
			// The finalizer stops the thread and closes the file when the caller never called
			// Shutdown.
			this.Shutdown();
		}

		/// <summary>
		/// This is measured from construction, not from Start, so a service started over a second
		/// later checks on its first pass.
		/// </summary>
		DateTime _lastUpdated = DateTime.Now;

		/// <summary>
		/// Raised after each license check.
		/// </summary>
		public event EventHandler Tick;

		/// <summary>
		/// RaiseEvent
		/// </summary>
		/// <param name="handler"></param>
		private void RaiseEventHandler(EventHandler handler)
		{
			if (handler != null)
				Reflection.DelegateInvoker.Invoke(handler, new object[] { this, EventArgs.Empty });
		}
		/// <summary>
		/// Thread Main Loop Process
		/// </summary>
		/// <remarks>
		/// this is a thread loop function, when thread is started , 
		/// this function will called, so do not exit this function because call 
		/// some function to exit the thread.
		/// </remarks>
		private void ThreadMainProcess()
		{
			TimeSpan _tsp = DateTime.Now - _lastUpdated;
			//over 1000ms
			while (_isRunning && !ApplicationManager.Instance.IsExit)
			{
				// The loop wakes every 50 ms but checks only once more than a second has passed.
				// The gap is about 1 to 1.05 seconds plus the time spent in the check.
				_tsp = DateTime.Now - _lastUpdated;
				if (_tsp.TotalSeconds > 1)
				{
					// The time is taken before the check, so the check's own duration counts
					// toward the next interval.
					_lastUpdated = DateTime.Now;

					CheckLicense();
					// Tick is raised after every CheckLicense call, also when that call returned
					// at once.
					RaiseEventHandler(Tick);
				}

				ApplicationManager.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
		}

		private void CheckLicense()
		{
			// A call made while a check is still marked as running returns without doing anything.
			if (_onChecking) return;

			_onChecking = true;
			try
			{
			}
			finally
			{
				_onChecking = false;
			}
		}
		/// <summary>
		/// Start thread
		/// </summary>
		public void Start()
		{
			// A second Start while the thread exists does nothing. Shutdown clears _th, so the
			// service can be started again.
			if (_th != null) return;
			_isRunning = true;
			this._th = new Thread(new ThreadStart(this.ThreadMainProcess));
			// A background thread does not keep the process alive on exit.
			this._th.IsBackground = true;
			this._th.Name = "License Service";
			this._th.Priority= ThreadPriority.BelowNormal;
			this._th.Start();
		}
		/// <summary>
		/// Shutdown thread
		/// </summary>
		public void Shutdown()
		{
			if (_th != null)
			{
				// Clearing the flag also ends the loop through its own condition.
				_isRunning = false;
				try
				{
					_th.Abort();
				}
				catch (ThreadAbortException)
				{
					Thread.ResetAbort();
				}
			}
			_th = null;
			// Shutdown always closes the data file, even when no thread was started.
			Close();
		}

		/// <summary>
		/// Open Designated License DbFile
		/// </summary>
		/// <param name="licenseDatabaseFileName"></param>
		/// <param name="format"></param>
		public void Open(string licenseDatabaseFileName, LicenseDataFileFormat format)
		{
			// Any open file is closed first, even when the format is null and the call then
			// throws.
			Close();
			if (format == null) throw new ArgumentException("License File Format is null.", "format");
			_licDbFile = new LicenseDataFile(format);
			_licDbFile.Open(licenseDatabaseFileName);
		}
		/// <summary>
		/// Close current file.
		/// </summary>
		public void Close()
		{
			if (_licDbFile != null)
			{
				try
				{
					_licDbFile.Close();
				}
				catch { }
			}
			_licDbFile = null;
		}
		/// <summary>
		/// Save data to file.
		/// </summary>
		public void Save()
		{
			if (_licDbFile != null)
			{
				try
				{
					// Errors are swallowed here. ApplyLicense uses the file's own Save result
					// instead.
					_licDbFile.Save();
				}
				catch { }
			}
		}

		/// <summary>
		/// Get Current License Modules
		/// </summary>
		/// <returns></returns>
		public LicenseModule[] GetModules()
		{
			if (_licDbFile != null) return _licDbFile.GetModules();
			else return null;
		}

		public void Verify(string signature, params object[] values)
		{
			// Nothing happens when no file or module is open, the signature is empty, or no module
			// matches it.
			if (_licDbFile != null && _licDbFile.Module != null)
			{
				if (!String.IsNullOrEmpty(signature))
				{
					LicenseModule module = _licDbFile.Module.GetModule(signature);
					if(module != null) module.Verify(values);
				}
			}
		}

		/// <summary>
		/// Apply new license definition file into current data file.
		/// </summary>
		/// <param name="defFile">Definition File</param>
		/// <returns></returns>
		public LicenseApplyResult ApplyLicense(LicenseDefinitionFile defFile)
		{
			if (_licDbFile == null ||
				_licDbFile.FileFormat == null || _licDbFile.FileFormat.HeaderFormat == null ||
				defFile == null || defFile.FileFormat == null || defFile.FileFormat.HeaderFormat == null)
				return LicenseApplyResult.ParameterIsNull;

			if (!(_licDbFile.FileFormat.HeaderFormat is LicenseDataFileHeaderFormat))
				return LicenseApplyResult.InvalidDataFileFormat;

			if (!(defFile.FileFormat.HeaderFormat is LicenseDefinitionHeaderFormat))
				return LicenseApplyResult.InvalidDefinitionFileFormat;
			
			LicenseDefinitionHeaderFormat hbuf = defFile.FileFormat.HeaderFormat as LicenseDefinitionHeaderFormat;
		
			if (!hbuf.IsValid)
				return LicenseApplyResult.DefinitionIsOutDate;
			
			bool snMatch = false;
			// A fresh instance of the data file's format is built only to compare serial numbers.
			// The open file is not changed until they match.
			object dbFile = Activator.CreateInstance(_licDbFile.FileFormat.GetType());

			if (dbFile != null)
			{
				LicenseDataFileFormat format = dbFile as LicenseDataFileFormat;
				if (format != null && format.HeaderFormat != null &&
					format.HeaderFormat is LicenseDataFileHeaderFormat)
				{
					LicenseDataFileHeaderFormat hdef = format.HeaderFormat as LicenseDataFileHeaderFormat;

					// SerialNumber is read only after the definition's license type and customer
					// name are set on this fresh header.
					hdef.LicenseType = hbuf.LicenseType;
					hdef.CustomerName = hbuf.CustomerName;

					string snCustHbuf = string.Empty;
					string snCustDef = string.Empty;



					#region get serial number from customer header file.
					// A serial number getter that throws is treated as empty, and an empty number
					// counts as a mismatch.
					try
					{
						snCustHbuf = hbuf.CustomerSerialNumber;
					}
					catch(Exception ex)
					{
						Console.Write(ex);
						snCustHbuf = string.Empty;
					}
					#endregion

					#region get serial number from customer definition header file.
					try
					{
						snCustDef = hdef.SerialNumber;
					}catch(Exception ex)
					{
						Console.Write(ex);
						snCustDef = string.Empty;
					}
					#endregion

					// The comparison ignores case: "ab12" matches "AB12". An empty number on
					// either side never matches.
					if (hdef != null &&
						hbuf != null &&
						!string.IsNullOrEmpty(snCustHbuf) &&
						!string.IsNullOrEmpty(snCustDef) &&
						string.Compare(snCustHbuf, snCustDef, true) == 0
						)
					{
						snMatch = true;
					}
				}
			}

			if (!snMatch) return LicenseApplyResult.SerialNumberMisMatch;

			_licDbFile.FileFormat.HeaderFormat.LicenseType = hbuf.LicenseType;
			_licDbFile.FileFormat.HeaderFormat.CustomerName = hbuf.CustomerName;

			foreach (LicenseModuleDefinition def in defFile.ModuleDefs)
			{
				// Definitions whose signature has no module in the open file are skipped.
				LicenseModule module = _licDbFile.GetModule(def.Signature);
				if (module != null)
				{
					// The stored value is converted by its type name before it is set on the
					// module.
					object value = LicenseValueConverterManager.Instance.Convert(def.TypeName, def.Value);
					module.DataModule.SetValue(def.Key, value);
				}
			}

			// If Save returns false, the header and module changes stay in memory only.
			if (_licDbFile.Save()) return LicenseApplyResult.Success;
			else return LicenseApplyResult.DataFileSaveFailed;
		}

		

		public LicenseDataFile LicenseDatabaseFile
		{
			get { return _licDbFile; }
		}
	}
}
