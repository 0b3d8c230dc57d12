/*
 * Routes debug messages into a rolling text log file, with a per-type enable switch kept in an XML
 * config file. Start subscribes once to the "LogManager" debugger from DebugManager and loads or
 * creates the config. It then copies the size and count limits and the log path into the shared
 * LogTextFileWriter before setting the running flag. Each debug event reaches Write, which
 * registers any declaring type it has not seen, saves the config, and, if that type is enabled,
 * writes one line per message and per variable. Shutdown unsubscribes, clears the flag and can
 * save the config.
 */
using System;
using System.Xml.Serialization;
using SysLib.Xml;
using System.Reflection;
using System.IO;
using System.Globalization;
using SysLib.IO;
using Process = System.Diagnostics.Process;

namespace SysLib.Logs
{
	/// <summary>
	/// File limits read from the config, plus the enable state that a newly seen type receives.
	/// </summary>
	[Serializable]
    public class FileOptions
    {
		private bool		_autoEnable;
		/// <summary>
		/// By default, up to 10 log files are kept when rolling, and a file rolls once it exceeds 1
		/// MiB (1,048,576 bytes).
		/// </summary>
		private uint		_maxFileLimit = 10;
		private long		_maxFileSize = 1024*1024;

        public FileOptions()
		{			
		}

        [XmlAttribute]
		public uint MaxFileLimit
		{
			get{ return _maxFileLimit; }
			set{ _maxFileLimit = value; }
		}

		[XmlAttribute]
		public long MaxFileSize
		{
			get{ return _maxFileSize; }
			set{ _maxFileSize = value; }
		}

		[XmlAttribute]
		public bool AutoEnable
		{
			get{ return _autoEnable; }
			set{ _autoEnable = value; }
		}
	}

    public class LogManager
    {
        /// <summary>
        /// _lockOption guards loading, saving and adding settings; _lockLog serializes writing the
        /// formatted lines.
        /// </summary>
        private static object				_lockOption = new object();
        private static object				_lockLog = new object();

        /// <summary>
        /// Write drops every event while this is false, that is, before Start and after Shutdown.
        /// </summary>
        private static bool					_isRunning = false;

        /// <summary>
        /// Both names stay empty until first computed. The folder properties and Open methods
        /// return early while they are empty.
        /// </summary>
        private static string				_configFileName = string.Empty;
        private static string				_logFileName = string.Empty;

        private static LogTextFileWriter	_logger = new LogTextFileWriter();
		
		private static LogOptions			_options = new LogOptions();
        private static RuntimeDebugger		_debugger = null;

        /// <summary>
        /// Builds the path once and caches it: &lt;local app data&gt;\&lt;app file
        /// name&gt;\Configurations\&lt;app file name&gt;.log.config.xml.
        /// </summary>
        private static string GetConfigFileName()
        {
            if (_configFileName == string.Empty)
            {
                _configFileName = SysLib.IO.Paths.Apps.LocalApplicationDataDirectory +
                     "\\" + SysLib.IO.Paths.Assemblies.ApplicationFileName +
                     "\\Configurations\\" + SysLib.IO.Paths.Assemblies.ApplicationFileName +
                     ".log.config.xml";
            }

			return _configFileName;
        }

		/// <summary>
		/// Recomputes the path on every call using the calling assembly's file name. If building
		/// the path throws, the previous cached value is returned instead.
		/// </summary>
		private static string GetConfigFileName(Assembly callingAssembly)
		{
			try
			{
				_configFileName = SysLib.IO.Paths.Apps.LocalApplicationDataDirectory +
					 "\\" + SysLib.IO.Paths.Assemblies.ApplicationFileName +
					 "\\Configurations\\" + SysLib.IO.Paths.Assemblies.GetAssemblyFileName(callingAssembly) +
					 ".log.config.xml";
			}
			catch
			{}

			return _configFileName;
		}

        /// <summary>
        /// Cached the same way as the config name: &lt;local app data&gt;\&lt;app file
        /// name&gt;\Logs\&lt;app file name&gt;.log.
        /// </summary>
        private static string GetLogFileName()
        {
            if (_logFileName == string.Empty)
            {
                _logFileName = SysLib.IO.Paths.Apps.LocalApplicationDataDirectory +
                     "\\" + SysLib.IO.Paths.Assemblies.ApplicationFileName +
                     "\\Logs\\" + SysLib.IO.Paths.Assemblies.ApplicationFileName +
                     ".log";
            }

			return _logFileName;
        }

		private static string GetLogFileName(Assembly callingAssembly)
		{
			try
			{
				_logFileName = SysLib.IO.Paths.Apps.LocalApplicationDataDirectory +
					 "\\" + SysLib.IO.Paths.Assemblies.ApplicationFileName +
					 "\\Logs\\" + SysLib.IO.Paths.Assemblies.GetAssemblyFileName(callingAssembly) +
					 ".log";
			}
			catch
			{}

			return _logFileName;
		}

		/// <summary>
		/// A missing config file is first created from the current options. A load that returns
		/// null falls back to defaults. Any exception is reported and ignored, which leaves the
		/// earlier options in place.
		/// </summary>
		private static void LoadConfig()
        {
			try
			{
				string config = GetConfigFileName();

				if(!File.Exists(config))
					SaveConfig();

				lock(_lockOption)	_options = 
						XmlManager.LoadFromFile<LogOptions>(config);
				
				if(_options == null)
					_options = new LogOptions();
			}
			catch(Exception ex)
			{ ExceptionManager.Instance.Report(ex, ExceptionMode.Ignore, typeof(LogManager), MethodInfo.GetCurrentMethod()); }
        }

        /// <summary>
        /// SaveConfig uses the parameterless GetConfigFileName. Because the line below has just
        /// cached the assembly-based name, that name is returned there, so the file is created and
        /// then read at the same path.
        /// </summary>
        private static void LoadConfig(Assembly callingAssembly)
        {
			try
			{
				string config = GetConfigFileName(callingAssembly);

				if(!File.Exists(config))
					SaveConfig();

				object obj = null;
				lock (_lockOption)	obj =
						XmlManager.LoadFromFile<LogOptions>(config);

				if(obj == null)
					_options = new LogOptions();
				else
					_options = (LogOptions)obj;

			}
			catch(Exception ex)
			{ ExceptionManager.Instance.Report(ex, ExceptionMode.Ignore, typeof(LogManager), MethodInfo.GetCurrentMethod()); }
		}

		/// <summary>
		/// Writes the current options to the config path and replaces null options with defaults
		/// first. A false result from SaveToFile is reported as a message, not thrown.
		/// </summary>
		private static void SaveConfig()
		{
			try
			{
				string config = GetConfigFileName();

				if(_options == null)
					_options = new LogOptions();

				bool success = false;

				lock (_lockOption)	success =
					XmlManager.SaveToFile<LogOptions>(config, _options);

				if(!success)
					ExceptionManager.Instance.Report("Cannot save Log options.", ExceptionMode.Ignore, typeof(LogManager), MethodInfo.GetCurrentMethod());
			}
			catch(Exception ex)
			{ ExceptionManager.Instance.Report(ex, ExceptionMode.Ignore, typeof(LogManager), MethodInfo.GetCurrentMethod()); }
		}

		/// <summary>
		/// Hooks domain unload and process exit so that both are recorded as info messages.
		/// </summary>
		static LogManager()
        {
            AppDomain.CurrentDomain.DomainUnload += new EventHandler(CurrentDomain_DomainUnload);
            AppDomain.CurrentDomain.ProcessExit  += new EventHandler(CurrentDomain_ProcessExit);
        }

        private static void CurrentDomain_DomainUnload(object sender, EventArgs e)
        {
			DebugManager.Instance.Info("Domain Unload...", typeof(LogManager), MethodInfo.GetCurrentMethod());
        }

        private static void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
			DebugManager.Instance.Info("Process Exit...", typeof(LogManager), MethodInfo.GetCurrentMethod());
        }

		private static void _debugger_OnDebug(object sender, RuntimeDebugEventArgs e)
		{
			Write(e.Info);
		}

		/// <summary>
		/// Settings are looked up by the declaring type name. The first event from a new type adds
		/// a setting, enabled according to FileOptions.AutoEnable, and saves the whole config. A
		/// type's first message therefore costs a file write.
		/// </summary>
		private static void Write(DebugInfo info)
		{
			if(!_isRunning || info == null)
                return;

			string typeName = info.DeclareTypeName;
			if(_options == null)
				_options = new LogOptions();

			if(_options.Settings.GetByKey(typeName) == null)
			{
				lock(_lockOption)
				{
					// create new log setting.
					LogSetting log = new LogSetting(typeName, _options.FileOptions.AutoEnable);

					// add to collection.
					_options.Settings.Add(log);
				}

				// save all settings to file.
				SaveConfig();
			}

			if(_options.Settings.IsEnable(typeName))
            {
                bool isError = info.MessageType == DebugMessageType.Error;

                // The format gives a fixed layout with four fractional-second digits, and the
                // invariant culture keeps the separators independent of the machine locale.
                string date = info.DebugDateTime.ToString("yyyy/MM/dd HH:mm:ss.ffff", DateTimeFormatInfo.InvariantInfo);
                string type = (!isError) ? "INFO" : "ERR";
                string threadId = info.ThreadId.ToString();
				string from = info.DeclareTypeName + "." + info.CallingMethodName;

				// Each line is date|[INFO or ERR]|<thread>|<Type.Method>|[marker]|text. The first
				// message gets marker "+" and later messages get a blank, so three messages
				// produce markers +, blank, blank, which shows where a multi-line entry starts.
				int count = 0;
				string separate = "+";

				foreach(string s in info.Messages)
				{
					if(count == 0)
						separate = "+";
					else
						separate = " ";

					lock(_lockLog)
					{
						string msg = string.Format("{0}|[{1}]|<{2}>|<{3}>|[{4}]|{5}",
						   				                date, type, threadId,
						   				                from, separate, s);
						_logger.WriteLine(msg.Trim());
					}

					count += 1;
				}

				// Every variable line uses marker "#" and text "Name = Value", so variables can be
				// told apart from message lines.
				count = 0;
				separate = "#";

				foreach(VariableInfo v in info.Variables)
				{
					string s = string.Format("{0} = {1}", v.Name, v.Value);

					lock(_lockLog)
					{
						string msg = string.Format("{0}|[{1}]|<{2}>|<{3}>|[{4}]|{5}",
															date, type, threadId,
															from, separate, s);
						_logger.WriteLine(msg.Trim());
					}

					count += 1;
				}

			}
        }

        /// <summary>
        /// The debugger is subscribed only while _debugger is null, so calling Start again reloads
        /// the config and resets the writer without adding a second handler.
        /// </summary>
        public static void Start()
        {
			if(_debugger == null)
			{
				_debugger = DebugManager.Instance
					.BeginDebug("LogManager");

				if(_debugger != null)
					_debugger.OnDebug += new RuntimeDebugEventHandler(_debugger_OnDebug);
			}

			// The config must be loaded before the limits are copied below, because they are read
			// from _options.FileOptions.
			LoadConfig();

			// assign properties.
			_logger.MaxFileSize = _options.FileOptions.MaxFileSize;
			_logger.MaxFileLimit = _options.FileOptions.MaxFileLimit;
			_logger.FullFileName = GetLogFileName();

			_isRunning = true;

			DebugManager.Instance.Info("Log system Start...", typeof(LogManager), MethodInfo.GetCurrentMethod());
        }

		/// <summary>
		/// Same order as Start(), but the config and log file names come from the calling
		/// assembly's file name, while the folder is still the application's.
		/// </summary>
		public static void Start(Assembly callingAssembly)
		{
			if(_debugger == null)
			{
				_debugger = DebugManager.Instance.BeginDebug("LogManager");
				if(_debugger != null)
					_debugger.OnDebug += new RuntimeDebugEventHandler(_debugger_OnDebug);
			}

			LoadConfig(callingAssembly);

			// assign properties.
			_logger.MaxFileSize = _options.FileOptions.MaxFileSize;
			_logger.MaxFileLimit = _options.FileOptions.MaxFileLimit;
			_logger.FullFileName = GetLogFileName(callingAssembly);

			_isRunning = true;

			DebugManager.Instance.Info("Log system Start...", typeof(LogManager), MethodInfo.GetCurrentMethod());
		}

        public static void Shutdown()
        {
			Shutdown(false);
        }        

        /// <summary>
        /// EndDebug is called before the handler is removed. Saving is optional, so changes made
        /// through Options are lost unless true is passed.
        /// </summary>
        public static void Shutdown(bool autoSaveConfig)
        {
			DebugManager.Instance.Info("Log system Shutdown...", typeof(LogManager), MethodInfo.GetCurrentMethod());

			DebugManager.Instance.EndDebug("LogManager");

			if(_debugger != null)
				_debugger.OnDebug -= new RuntimeDebugEventHandler(_debugger_OnDebug);

			_debugger = null;

			_isRunning = false;

            if(autoSaveConfig)
				SaveConfig();
        }

        /// <summary>
        /// Empty until a config path has been computed, normally by Start.
        /// </summary>
        public static string LogConfigFolder
        {
            get
            {
                if (_configFileName == string.Empty)    return string.Empty;

                return Path.GetDirectoryName(_configFileName);
            }
        }

        /// <summary>
        /// Opens the config folder through the shell. The path is quoted so that spaces survive.
        /// Nothing happens if no path is known yet or the folder does not exist.
        /// </summary>
        public static void OpenLogConfigFolder()
        {
            if (_configFileName == string.Empty)    return;

            string configFolder = Path.GetDirectoryName(_configFileName);

            if (!Directory.Exists(configFolder))    configFolder = string.Empty;

            if (configFolder == string.Empty)       return;

            Process proc = new Process();
            proc.StartInfo.UseShellExecute = true;
            proc.StartInfo.FileName = "\"" + configFolder + "\"";
            proc.Start();

            // Runs after the folder window is launched, so each call of either Open method ends
            // with this step.
            SysLib.Threads.ProcessManager.Instance.KillConsoleIME();
        }

        /// <summary>
        /// Same as OpenLogConfigFolder, but for the folder that holds the log file.
        /// </summary>
        public static void OpenLogDataFolder()
        {
            if (_logFileName == string.Empty)    return;

            string dataFolder = Path.GetDirectoryName(_logFileName);

            if (!Directory.Exists(dataFolder))  dataFolder = string.Empty;

            if (dataFolder == string.Empty)     return;

            Process proc = new Process();
            proc.StartInfo.UseShellExecute = true;
            proc.StartInfo.FileName = "\"" + dataFolder + "\"";
            proc.Start();

            SysLib.Threads.ProcessManager.Instance.KillConsoleIME();
        }

        /// <summary>
        /// Returns the live options object, so changes take effect in Write at once and reach the
        /// file only on a later save.
        /// </summary>
        public static LogOptions Options
        {
            get
            {
                return _options;
            }
        }
	}
}
