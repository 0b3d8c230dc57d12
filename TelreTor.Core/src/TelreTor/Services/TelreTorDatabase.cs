/*
 * Wraps one Access database file for the application. It opens, closes and reconnects the file,
 * loads and saves settings, and reads and writes presentations, questions, question items,
 * registers, answers, teams and chart pair options. Many public methods first call
 * IsValidConnection, which reconnects to the last file name when the link has dropped. They then
 * build SQL text, with quoted values escaped by EscapeSqlText, and run it through the shared
 * ConnectionManager while holding a lock on this instance. Connect loads the settings list into
 * the shared TelreTorConfig, and the item-marking and rule methods later read their scoring values
 * from that Config. Rows refer to each other by string row ids, and the delete methods remove
 * child rows before their parents.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.Xml.Serialization;

//_____________________________

using TelreTor.Domains;
using TelreTor.Configs;

//_____________________________

using SysLib;
using SysLib.IO;
using SysLib.Services;
using SysLib.DataAccess;
using SysLib.Reflection;
using SysLib.DataAccess.Common;
using SysLib.Compressions;
using SysLib.Components;
using SysLib.Networks;
using SysLib.Office.PowerPoint;

//_____________________________

namespace TelreTor.Services
{
    /// <summary>
    /// Service-style wrapper over the database. Its service state, set by OnStart and OnShutdown,
    /// is separate from whether a database file is connected. Most callers go through the static
    /// Instance, while ConvertFrom builds a private instance so the shared connection is left
    /// alone.
    /// </summary>
    public class TelreTorDatabase : ServiceBase
    {
        #region [Events Handler]

        /// <summary>
        /// Raised after a successful Connect, once the settings have been loaded into Config. It is
        /// not raised when the manager fails to connect.
        /// </summary>
        [Category("Connections")]
        [Description("On connected event.")]
        public event EventHandler OnConnected;
        /// <summary>
        /// Raised at the very start of Disconnect, before the manager is closed. Because of that,
        /// it is also raised when Disconnect runs before any Connect has created a manager.
        /// </summary>
        [Category("Connections")]
        [Description("On disconnected event.")]
        public event EventHandler OnDisconnected;

        /// <summary>
        /// Raised from LoadSettings right after the settings list is read and before the Config
        /// sections are rebuilt. Handlers run while the instance lock is held.
        /// </summary>
        [Category("Connections")]
        [Description("On LoadSettings event.")]
        public event EventHandler OnLoadSettings;
        /// <summary>
        /// Raised after SaveSettings has written the list, outside the instance lock. It is skipped
        /// entirely while no settings list has been loaded.
        /// </summary>
        [Category("Connections")]
        [Description("On SaveSettings event.")]
        public event EventHandler OnSaveSettings;


        #endregion
        #region [Members declareration]
        
        /// <summary>
        /// Backing field for Instance. Once assigned, it stays the same object for the life of the
        /// process.
        /// </summary>
        private static TelreTorDatabase _instance = null;
        /// <summary>
        /// Created on the first Connect and reused afterwards. Each Connect only replaces its
        /// FileName and turns AutoDetectBroken off again.
        /// </summary>
        private MsAccessConfig accessConfig = null;
        /// <summary>
        /// Created on the first Connect and kept after that. Disconnect closes the connection but
        /// leaves this object in place, so IsConnected asks the manager for its state instead of
        /// testing for null.
        /// </summary>
        private ConnectionManager manager = null;
        /// <summary>
        /// Created when the field is initialised and exposed through Tables. DeletePresentations
        /// uses it to delete rows in bulk.
        /// </summary>
        private TableOps _tableOps = TableOps.Create();
        /// <summary>
        /// Stays null until the first LoadSettings. The section getters and the Save and Restore
        /// methods pass this list to TelreTorConfigManager, so before any connect they all receive
        /// null.
        /// </summary>
        private List<Constant> _settings = null;
        
        /// <summary>
        /// Path given to the last Connect call. IsValidConnection reconnects to this path, and
        /// Disconnect(true) clears it so that no reconnect happens.
        /// </summary>
        private string _databaseFullFileName = string.Empty;

        /// <summary>
        /// Manifest resource name of the compressed empty template database.
        /// </summary>
        private const string TelreTorDb = "TelreTor.Resources.Databases.TelreTorDb2.7z";

        /// <summary>
        /// Set by OnStart and cleared by OnShutdown. Only GetServiceState reads it, and it has no
        /// effect on the database connection.
        /// </summary>
        private bool _started = false;
        /// <summary>
        /// Cached result of HasQuestions. It is only trusted for about one second after
        /// _lastCheckQuestionExists.
        /// </summary>
        private bool _hasQuestion = false;
        /// <summary>
        /// Starts at the construction time. Because of that, a HasQuestions call within one second
        /// of creating the instance returns the cached false without running a query.
        /// </summary>
        private DateTime _lastCheckQuestionExists = DateTime.Now;
        
        #endregion
        #region [Prorperties declareration]
        
        /// <summary>
        /// XmlIgnore keeps this property out of XmlSerializer output. Its value changes only
        /// through Connect and Disconnect(true).
        /// </summary>
        [XmlIgnore]
        public string DatabaseFullFileName
        {
            get { return this._databaseFullFileName; }
        }


        /// <summary>
        /// Null until the first Connect. Methods that call it without IsValidConnection, such as
        /// UpdateQt or GetPiorityOptions(), do not try to reconnect first.
        /// </summary>
        [XmlIgnore]
        public ConnectionManager DbManager
        {
            get { return this.manager; }
        }

        /// <summary>
        /// Reports the manager's current state without reconnecting. Unlike IsValidConnection, it
        /// does not touch the file system or call Connect.
        /// </summary>
        [XmlIgnore]
        public bool IsConnected
        {
            get
            { 
                if (this.manager == null)
                    return false;
                return this.manager.IsConnected; 
            }
        }


        /// <summary>
        /// Table-level operations object, shared for the life of this instance and never replaced.
        /// </summary>
        [XmlIgnore]
        public TableOps Tables
        {
            get { return this._tableOps; }
        }

        /// <summary>
        /// The same list the section getters read. Each LoadSettings assigns it again, so a
        /// reference kept by a caller may point to an older list. It has no XmlIgnore, so
        /// XmlSerializer would include it.
        /// </summary>
        public List<Constant> Settings
        {
            get { return this._settings; }
        }

        /// <summary>
        /// Read from TelreTorConfigManager on every access, so it always gives whatever Current is
        /// at that moment. The section getters below write into that shared object.
        /// </summary>
        public TelreTorConfig Config 
        { 
            get { return TelreTorConfigManager.Instance.Current; } 
        }

        /// <summary>
        /// Created on first use. The lock covers only the construction, not the null check.
        /// </summary>
        public static TelreTorDatabase Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (typeof(TelreTorDatabase))
                    {
                        _instance = new TelreTorDatabase();
                    }
                }
                return _instance;
            }
        }


        #endregion
        #region [Constructors, Destructor declarations]

        /// <summary>
        /// Internal, so code outside the assembly goes through Instance. ConvertFrom uses this
        /// constructor to get a second, independent instance.
        /// </summary>
        internal TelreTorDatabase()
        {
        }


        /// <summary>
        /// The finalizer calls Disconnect, so OnDisconnected handlers also run on the finalizer
        /// thread when an instance is collected.
        /// </summary>
        ~TelreTorDatabase()
        {
            this.Disconnect();
            this.manager = null;
            this.accessConfig = null;
        }

        #endregion
        #region [Utilities procedures]

        /// <summary>
        /// CreateNewDatabase passes this path to CreateResource as the extraction target, so the
        /// archive ends up at the same path with .7z appended.
        /// </summary>
        private static string ResourceOutputFileName
        {
            // Temporary path for the unpacked template, under local application data.
            get { return Paths.Apps.LocalApplicationDataDirectory + @"\Temp\TelreTorDb2.mdb"; }
        }

        /// <summary>
        /// Doubles single quotes for Access string literals, so O'Neil becomes O''Neil. Null stays
        /// null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            if (value == null)
                return null;
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Writes the embedded 7z template next to FullFileName with a .7z suffix and returns
        /// whether that archive exists. If the target exists and AutoOverwrite is false, the method
        /// returns true right away without touching the archive.
        /// </summary>
        private bool CreateResource(string resourceName, string FullFileName, bool AutoOverwrite)
        {
            // Result first records whether the target .mdb exists. At the end it records whether
            // the .7z archive exists.
            bool Result;

            Result = File.Exists(FullFileName);
            // The non-short-circuit & is used on two plain bools, so it gives the same result as
            // && here. With overwrite off and an existing target, nothing else is done.
            if (!AutoOverwrite & Result)
            {
                return Result;
            }
            // With overwrite on, the old .mdb is removed so that the later extraction in
            // CreateNewDatabase writes a fresh file.
            if (AutoOverwrite & Result)
            {
                File.Delete(FullFileName);
            }

            // The parent folder is created here because FileStream cannot create missing folders
            // on its own.
            string directoryPath = Path.GetDirectoryName(FullFileName);
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            // An archive already left on disk is reused, not extracted again from the assembly.
            if (!File.Exists(FullFileName + ".7z"))
            {
                // The resource is read from the assembly that declares this class, using its full
                // manifest name.
                System.Reflection.Assembly assembly = Assembly.GetAssembly(typeof(TelreTorDatabase));
                // GetManifestResourceStream returns null when no resource has that name. The
                // method then reports false and writes nothing.
                Stream fileStream = assembly.GetManifestResourceStream(resourceName);
                if (fileStream == null)
                    return false;
                // CreateNew throws if the archive appears between the existence check and this
                // call.
                FileStream outFile = new FileStream(FullFileName + ".7z", FileMode.CreateNew);
                // Copies one byte per loop pass, up to the stream's Length. Each ReadByte result
                // is cast to byte before it is written.
                for (int i = 0; i < fileStream.Length; i++)
                    outFile.WriteByte((byte)fileStream.ReadByte());
                outFile.Flush();
                outFile.Close();
                outFile = null;
                fileStream.Close();
                fileStream = null;
            }

            // Checked again so the result is true whether the archive was just written or was
            // already on disk.
            Result = File.Exists(FullFileName + ".7z");

            return Result;
        }


        /// <summary>
        /// The null check skips the call when no handler is attached. DelegateInvoker.Invoke
        /// receives the handler and its sender and EventArgs pair as an object array. The three
        /// raise helpers below follow the same pattern for their own events.
        /// </summary>
        private void RaiseConnectedEvent()
        {
            if (this.OnConnected != null)
                DelegateInvoker.Invoke(this.OnConnected, new object[] { this, EventArgs.Empty });
        }

        private void RaiseDisconnectedEvent()
        {
            if (this.OnDisconnected != null)
                DelegateInvoker.Invoke(this.OnDisconnected, new object[] { this, EventArgs.Empty });
        }

        private void RaiseOnLoadSettings()
        {
            if (this.OnLoadSettings != null)
                DelegateInvoker.Invoke(this.OnLoadSettings, new object[] { this, EventArgs.Empty });
        }

        private void RaiseOnSaveSettings()
        {
            if (this.OnSaveSettings != null)
                DelegateInvoker.Invoke(this.OnSaveSettings, new object[] { this, EventArgs.Empty });
        }


        /// <summary>
        /// Reconnects to the last file when the connection has dropped. Returns false if no file is
        /// set, the file is gone, or the reconnect fails.
        /// </summary>
        internal bool IsValidConnection()
        {
            // An empty name means Connect was never called or Disconnect(true) has run.
            // File.Exists also catches a file that has been moved or deleted since it was opened.
            if (_databaseFullFileName == string.Empty
                || !File.Exists(_databaseFullFileName))
                return false;

            if (this.manager == null
                || !this.manager.IsConnected)
            {
                // Connect reuses the stored path, reloads the settings and raises OnConnected when
                // it succeeds. It returns without any signal when it fails.
                Connect();
            }

            // Checked again because Connect gives no result. A failed reconnect shows up only in
            // the manager's state.
            if (this.manager == null
                || !this.manager.IsConnected)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called by Connect after a successful connection. It loads the settings so that Config
        /// matches the newly opened file.
        /// </summary>
        private void InitData()
        {
            this.LoadSettings();
        }

        /// <summary>
        /// Called at the end of Disconnect. The settings list and the Config sections are left as
        /// they were after disconnecting.
        /// </summary>
        private void ReleaseData()
        {
        }

        #endregion
        #region [Abstract Procedures]

        /// <summary>
        /// Reports Ready only between OnStart and OnShutdown, whether or not a database file is
        /// connected.
        /// </summary>
        protected override ServiceState GetServiceState()
        {
            if (_started)
                return ServiceState.Ready;
            else
                return ServiceState.Down;
        }

        /// <summary>
        /// Only marks the service as started. It does not open any database.
        /// </summary>
        protected override void OnStart()
        {
            _started = true;
        }

        protected override void OnShutdown()
        {
            _started = false;
        }

        #endregion
        #region [Public Procedures]
        
        /// <summary>
        /// Reconnects to the stored path. IsValidConnection calls it only after checking that the
        /// path is not empty and that the file exists.
        /// </summary>
        private void Connect()
        {
            this.Connect(this._databaseFullFileName);
        }

        /// <summary>
        /// Each connect reloads the settings and pushes them into Config before the Connected event
        /// is raised.
        /// </summary>
        public void Connect(string databaseFileName)
        {
            // The lock covers setting up the config and the connect call. InitData and the event
            // run after the lock is released, although LoadSettings takes the same lock again.
            lock (this)
            {
                // The name is stored before connecting. It is kept even if the connect fails, so
                // later IsValidConnection calls will try this file again.
                this._databaseFullFileName = databaseFileName;

                if (accessConfig == null)
                {
                    accessConfig = new MsAccessConfig();
                }
                // Set on each call together with the new file name, so a config reused from an
                // earlier file is set up the same way as a new one.
                accessConfig.AutoDetectBroken = false;
                accessConfig.FileName = databaseFileName;
                
                if (this.manager == null)
                {
                    manager = new ConnectionManager();
                }
                // The same config object is attached again on each call, and ShareConnection is
                // turned on for the manager.
                this.manager.Config = this.accessConfig;
                this.manager.ShareConnection = true;
                
                // On failure the method returns here. It does not load settings, and it does not
                // raise OnConnected.
                if (!this.manager.Connect())
                    return;
            }
            this.InitData();
            this.RaiseConnectedEvent();
        }

        public void Disconnect()
        {
            // Handlers run while the connection is still open, so they can still save data.
            this.RaiseDisconnectedEvent();
            
            // The manager is only closed when it exists. Calling this before any Connect still
            // raises the event and then does nothing more.
            lock (this)
            {
                if (this.manager != null)
                {
                    this.manager.Disconnect();
                }
            }

            // Runs after the connection is closed and the lock is released.
            this.ReleaseData();
        }

        /// <summary>
        /// reset forgets the file name, so later IsValidConnection calls fail until Connect is
        /// called again.
        /// </summary>
        public void Disconnect(bool reset)
        {
            // When not connected, the inner Disconnect and its event are skipped, but reset still
            // clears the stored name.
            if (this.IsConnected)
            {
                Disconnect();
            }

            if (reset)
            {
                this._databaseFullFileName = string.Empty;
            }
        }

        #region [Database Operation]

        public void CreateNewDatabase(string databaseFullFileName)
        {
            // Always false here. With false, CreateResource returns early when a temp .mdb is
            // already present, without writing the archive.
            bool AutoOverwrite = false;

            string FullFileName = databaseFullFileName;
            // An empty path returns without creating anything.
            if (FullFileName.Length <= 0)
                return;

            // make sure have directory
            if (!Directory.Exists(Path.GetDirectoryName(FullFileName)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FullFileName));
            }

            // The template is unpacked to a temp path and moved to the target. Any existing target
            // file is deleted first, so it is replaced.
            if (this.CreateResource(TelreTorDb, TelreTorDatabase.ResourceOutputFileName, AutoOverwrite))
            {
                // The archive next to the temp path is extracted there. The next check looks for
                // the result at ResourceOutputFileName.
                SevenZipManager.Decompress(TelreTorDatabase.ResourceOutputFileName + ".7z");
                string path = TelreTorDatabase.ResourceOutputFileName;

                // The move is skipped when the target is the temp path itself, because the
                // extracted file is already in place.
                if (File.Exists(TelreTorDatabase.ResourceOutputFileName) && path != FullFileName)
                {
                    if (File.Exists(FullFileName))
                    {
                        try
                        {
                            // A failed delete, for example on a locked or read-only target,
                            // reaches the caller before any move takes place.
                            File.Delete(FullFileName);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }
                    // Checked again because File.Move fails when the target already exists.
                    if (!File.Exists(FullFileName))
                    {
                        // Moving instead of copying leaves no temp .mdb behind, so the next
                        // CreateResource call does not return early on a leftover file.
                        File.Move(path, FullFileName);
                    }
                }
            }

            // The temp archive is removed either way, so the next creation extracts it again from
            // the assembly.
            if (File.Exists(TelreTorDatabase.ResourceOutputFileName + ".7z"))
            {
                File.Delete(TelreTorDatabase.ResourceOutputFileName + ".7z");
            }

            // The new file is opened once to copy the current settings into it, then closed. The
            // caller must connect again to use it.
            Connect(FullFileName);

            // When this runs on Instance, the shared connection now points at the new file, so
            // settings are copied through the same manager that the rest of the program uses.
            lock (this)
            {
                // TelreTorConfigManager writes its settings through the manager, which is now
                // connected to the new file.
                TelreTorConfigManager.Instance.CopySettings(this.manager);
            }

            // This also raises OnDisconnected. The stored file name still points at the new file,
            // so a later IsValidConnection call will reconnect to it.
            Disconnect();
        }

        public bool HasQuestions()
        {
            // When disconnected, the cache is set to false but the timestamp is not renewed, so
            // the first connected call after a second has passed runs the query.
            if (!this.IsConnected)
            {
                this._hasQuestion = false;
                return this._hasQuestion;
            }

            // The count is cached for one second, so callers that poll HasQuestions often do not
            // hit the database on every call.
            TimeSpan check = DateTime.Now - _lastCheckQuestionExists;
            // The window includes its end point, so exactly 1000 ms since the last check still
            // returns the cached value.
            if (check.TotalMilliseconds <= 1000)
            {
                return this._hasQuestion;
            }

            string sqlText = "select count(QuestionRowId) from Question";
            // The result is cast to ExecuteResult<object>. COUNT comes back as a typed value
            // inside it.
            ExecuteResult<object> Result = (ExecuteResult<object>)this.DbManager.ExecuteScalar(sqlText);
            // Only a boxed int counts. A count returned as another numeric type, DBNull, a null
            // result or an exception all give false.
            if (Result != null
                && !Result.HasException
                && Result.Result != null
                && Result.Result != DBNull.Value
                && Result.Result.GetType() == typeof(int))
            {
                this._hasQuestion = ((int)Result.Result > 0);
            }
            else
            {
                this._hasQuestion = false;
            }

            // The time is recorded after both success and failure, so a failing query is also
            // repeated at most once per second.
            _lastCheckQuestionExists = DateTime.Now;
            return this._hasQuestion;
        }

        #endregion

        #region [Settings Operation]

        /// <summary>
        /// Config is locked while each section is replaced, and its event is raised once at the
        /// end, not once per section.
        /// </summary>
        public void LoadSettings()
        {
            lock (this)
            {
                // The settings are read through the connected manager. The OnLoadSettings handlers
                // then see the new list before any Config section is rebuilt.
                this._settings = TelreTorConfigManager.Instance.LoadSettings(this.DbManager);
                this.RaiseOnLoadSettings();

                // Each Get*Config call below also writes its section into Config, so each section
                // is assigned twice with the same value.
                this.Config.Lock();
                this.Config.Timer = this.GetTimerConfig();
                this.Config.ScoreRule = this.GetScoreRuleConfig();



                // There is no DatabaseInfo step: GetDatabaseInfoConfig only returns its section
                // and never stores it in Config.
                this.Config.BarChart = this.GetBarChartConfig();
                this.Config.PieChart = this.GetPieChartConfig();
                this.Config.Network = this.GetNetworkConfig();
                this.Config.Password = this.GetPasswordConfig();
                this.Config.ProgramOptions = this.GetProgramOptionsConfig();
                this.Config.Unlock();
                this.Config.RaiseEvent();
            }
        }

        public void SaveSettings()
        {
            // Nothing is written and no event is raised until LoadSettings has run at least once.
            if (this._settings != null)
            {
                lock (this)
                {
                    // The write holds the instance lock. The event below is raised only after the
                    // lock is released.
                    TelreTorConfigManager.Instance.SaveSettings(this.DbManager, this._settings);
                }

                this.RaiseOnSaveSettings();
            }
        }

        public Constant GetSetting(string key)
        {
            // The key is looked up in the cached list, not in the database, so the value reflects
            // the last LoadSettings and any Save or Restore calls since then.
            return TelreTorConfigManager.Instance.GetSetting(this._settings, key);
        }

        /// <summary>
        /// defaultValue is passed to TelreTorConfigManager together with the cached list, which is
        /// still null if no settings have been loaded.
        /// </summary>
        public T GetSetting<T>(string key, T defaultValue)
        {
            return TelreTorConfigManager.Instance.GetSetting<T>(this._settings, key, defaultValue);
        }

        /// <summary>
        /// Each getter also stores the section into the shared Config. Save and Restore call it
        /// afterwards so Config matches what was written.
        /// </summary>
        public TimerConfig GetTimerConfig()
        {
            this.Config.Timer = TelreTorConfigManager.Instance.GetTimerConfig(this._settings);
            return this.Config.Timer;
        }

        /// <summary>
        /// Passes the manager and the cached list to TelreTorConfigManager, then reads the section
        /// back into Config so that Config matches what was written.
        /// </summary>
        public void SaveTimerConfig(TimerConfig value)
        {
            TelreTorConfigManager.Instance.SaveTimerConfig(this.DbManager, this._settings, value);
            this.Config.Timer = this.GetTimerConfig();
        }

        /// <summary>
        /// TelreTorConfigManager decides what the restored values are. Config.Timer is then read
        /// again from the list. AddQuestion reads these timer values for each new question.
        /// </summary>
        public void RestoreTimerConfig()
        {
            TelreTorConfigManager.Instance.RestoreTimerConfig(this.DbManager, this._settings);
            this.Config.Timer = this.GetTimerConfig();
        }

        /// <summary>
        /// Builds the scoring rule from the cached list. The Mark and Apply methods read
        /// Config.ScoreRule, so they use this result.
        /// </summary>
        public ScoreRuleConfig GetScoreRuleConfig()
        {
            this.Config.ScoreRule = TelreTorConfigManager.Instance.GetScoreRuleConfig(this._settings);
            return this.Config.ScoreRule;
        }

        /// <summary>
        /// Writes the scoring rule and reads it back into Config. Items marked after this call take
        /// the new correct, incorrect, penalty or choice-list values. Items that already exist keep
        /// their old values until ApplyDefaultRule, ApplyChoiceListRule or
        /// UpdateChoiceValueSettings runs.
        /// </summary>
        public void SaveScoreRuleConfig(ScoreRuleConfig value)
        {
            TelreTorConfigManager.Instance.SaveScoreRuleConfig(this.DbManager, this._settings, value);
            this.Config.ScoreRule = this.GetScoreRuleConfig();
        }

        /// <summary>
        /// After restoring, Config.ScoreRule is read again, so the Mark methods switch to the
        /// restored mode and values right away.
        /// </summary>
        public void RestoreScoreRuleConfig()
        {
            TelreTorConfigManager.Instance.RestoreScoreRuleConfig(this.DbManager, this._settings);
            this.Config.ScoreRule = this.GetScoreRuleConfig();
        }

        /// <summary>
        /// Bar chart section, read from the cached list and stored in Config.
        /// </summary>
        public BarChartConfig GetBarChartConfig()
        {
            this.Config.BarChart = TelreTorConfigManager.Instance.GetBarChartConfig(this._settings);
            return this.Config.BarChart;
        }

        /// <summary>
        /// Same write-then-reread order as the other sections, for the bar chart settings.
        /// </summary>
        public void SaveBarChartConfig(BarChartConfig value)
        {
            TelreTorConfigManager.Instance.SaveBarChartConfig(this.DbManager, this._settings, value);
            this.Config.BarChart = this.GetBarChartConfig();
        }

        /// <summary>
        /// Restores the bar chart section, then reads it back into Config.
        /// </summary>
        public void RestoreBarChartConfig()
        {
            TelreTorConfigManager.Instance.RestoreBarChartConfig(this.DbManager, this._settings);
            this.Config.BarChart = this.GetBarChartConfig();
        }

        /// <summary>
        /// Pie chart section, read from the cached list and stored in Config.
        /// </summary>
        public PieChartConfig GetPieChartConfig()
        {
            this.Config.PieChart = TelreTorConfigManager.Instance.GetPieChartConfig(this._settings);
            return this.Config.PieChart;
        }

        /// <summary>
        /// Writes the pie chart section, then reads it back into Config.
        /// </summary>
        public void SavePieChartConfig(PieChartConfig value)
        {
            TelreTorConfigManager.Instance.SavePieChartConfig(this.DbManager, this._settings, value);
            this.Config.PieChart = this.GetPieChartConfig();
        }

        /// <summary>
        /// Restores the pie chart section, then reads it back into Config.
        /// </summary>
        public void RestorePieChartConfig()
        {
            TelreTorConfigManager.Instance.RestorePieChartConfig(this.DbManager, this._settings);
            this.Config.PieChart = this.GetPieChartConfig();
        }

        /// <summary>
        /// Unlike the other getters, this one does not write its result into Config.
        /// </summary>
        public DatabaseInfoConfig GetDatabaseInfoConfig()
        {
            return TelreTorConfigManager.Instance.GetDatabaseInfoConfig(this._settings);
        }

        /// <summary>
        /// Network section, read from the cached list and stored in Config.
        /// </summary>
        public NetworkConfig GetNetworkConfig()
        {
            this.Config.Network = TelreTorConfigManager.Instance.GetNetworkConfig(this._settings);
            return this.Config.Network;
        }

        /// <summary>
        /// Writes the network section, then reads it back into Config.
        /// </summary>
        public void SaveNetworkConfig(NetworkConfig value)
        {
            TelreTorConfigManager.Instance.SaveNetworkConfig(this.DbManager, this._settings, value);
            this.Config.Network = this.GetNetworkConfig();
        }

        /// <summary>
        /// Restores the network section, then reads it back into Config.
        /// </summary>
        public void RestoreNetworkConfig()
        {
            TelreTorConfigManager.Instance.RestoreNetworkConfig(this.DbManager, this._settings);
            this.Config.Network = this.GetNetworkConfig();
        }

        /// <summary>
        /// Password section, read from the cached list and stored in Config.
        /// </summary>
        public PasswordConfig GetPasswordConfig()
        {
            this.Config.Password = TelreTorConfigManager.Instance.GetPasswordConfig(this._settings);
            return this.Config.Password;
        }

        /// <summary>
        /// Writes the password section, then reads it back into Config.
        /// </summary>
        public void SavePasswordConfig(PasswordConfig value)
        {
            TelreTorConfigManager.Instance.SavePasswordConfig(this.DbManager, this._settings, value);
            this.Config.Password = this.GetPasswordConfig();
        }

        /// <summary>
        /// Restores the password section, then reads it back into Config.
        /// </summary>
        public void RestorePasswordConfig()
        {
            TelreTorConfigManager.Instance.RestorePasswordConfig(this.DbManager, this._settings);
            this.Config.Password = this.GetPasswordConfig();
        }

        /// <summary>
        /// Program options section, read from the cached list and stored in Config.
        /// </summary>
        public ProgramOptionsConfig GetProgramOptionsConfig()
        {
            this.Config.ProgramOptions = TelreTorConfigManager.Instance.GetProgramOptionsConfig(this._settings);
            return this.Config.ProgramOptions;
        }

        /// <summary>
        /// Writes the program options section, then reads it back into Config.
        /// </summary>
        public void SaveProgramOptionsConfig(ProgramOptionsConfig value)
        {
            TelreTorConfigManager.Instance.SaveProgramOptionsConfig(this.DbManager, this._settings, value);
            this.Config.ProgramOptions = this.GetProgramOptionsConfig();
        }

        /// <summary>
        /// Restores the program options section, then reads it back into Config.
        /// </summary>
        public void RestoreProgramOptionsConfig()
        {
            TelreTorConfigManager.Instance.RestoreProgramOptionsConfig(this.DbManager, this._settings);
            this.Config.ProgramOptions = this.GetProgramOptionsConfig();
        }

        #endregion

        #region [Presentation Operation]

        /// <summary>
        /// Returns the first row of an unfiltered select on Presentation. With several
        /// presentations stored, which one comes first depends on the manager's row order.
        /// </summary>
        public Presentation GetPresentation()
        {
            List<Presentation> pres = null;
            if (!this.IsValidConnection())
                return null;
            // This select runs without taking the instance lock.
            pres = (List<Presentation>)this.DbManager.Select<Presentation>();
            if (pres != null
                && pres.Count > 0)
            {
                return pres[0];
            }
            return null;
        }

        /// <summary>
        /// Deletes through TableOps instead of SQL built here, and only when IsValidConnection
        /// succeeds.
        /// </summary>
        public void DeletePresentations()
        {
            if (!this.IsValidConnection())
                return;

            // Rows are deleted children first: answers, items, questions, then presentations.
            this.Tables.DeleteAnswer();
            this.Tables.DeleteQuestionItem();
            this.Tables.DeleteQuestion();
            this.Tables.DeletePresentation();
        }

        #endregion

        #region [Presentation Operation]

        public Presentation AddPresentation(string presentationFileName)
        {
            // Only the exact empty string is rejected. A null name passes this check.
            if (presentationFileName == string.Empty)
                return null;
            if (!this.IsValidConnection())
                return null;

            Presentation pres = ObjectFactory.Create<Presentation>();
            pres.PPTFullFileName = presentationFileName;
            // A new GUID string becomes the row id. Questions link to the presentation through
            // PresentationRowID.
            pres.PresentationRowID = Guid.NewGuid().ToString();

            // Every new presentation gets sort order 1. GetPresentation returns only the first
            // row.
            pres.SortOrder = 1;

            bool Result = false;
            // The insert result is cast to bool. Only a true result returns the new object,
            // otherwise null is returned.
            Result = (bool)this.DbManager.Insert<Presentation>(pres);
            if (Result)
            {
                return pres;
            }
            return null;
        }

        public bool SavePresentation(Presentation pres)
        {
            // The connection is checked before the argument, so a null presentation may still
            // cause a reconnect before false is returned.
            if (!this.IsValidConnection())
                return false;
            if (pres == null)
                return false;

            bool Result = false;
            // Writes every mapped field of the object back to its row, and returns the manager's
            // result cast to bool.
            Result = (bool)this.DbManager.Update<Presentation>(pres);

            return Result;
        }



        #endregion
        #region [Question Operation]

        /// <summary>
        /// Returns every question of every presentation in the manager's order, or null when the
        /// file cannot be reached.
        /// </summary>
        public List<Question> GetQuestions()
        {
            List<Question> Questions = null;
            if (!this.IsValidConnection())
                return Questions;
            lock (this)
            {
                Questions = (List<Question>)this.DbManager.Select<Question>();
            }
            return Questions;
        }

        /// <summary>
        /// The overload called inside takes this lock again. C# locks can be re-entered on the same
        /// thread, so this does not block.
        /// </summary>
        public List<Question> GetQuestions(Presentation pres)
        {
            List<Question> Questions = null;
            if (pres == null)
                return Questions;
            if (!this.IsValidConnection())
                return Questions;
            lock (this)
            {
                Questions = GetQuestions(pres.PresentationRowID);
            }
            return Questions;
        }

        public List<Question> GetQuestions(string presentationRowId)
        {
            List<Question> Questions = null; 
            // A blank or whitespace-only id returns null without a query.
            if (presentationRowId.Trim() == string.Empty)
                return Questions;
            if (!this.IsValidConnection())
                return Questions;
            string whereClause = null;
            // The where text also carries the ordering, so the questions come back sorted by sort
            // order.
            whereClause = string.Format("PresentationRowID = '{0}' order by sortorder", EscapeSqlText(presentationRowId.Trim()));
            lock (this)
            {
                Questions = (List<Question>)this.DbManager.Select<Question>(whereClause);
            }
            return Questions;
        }

        /// <summary>
        /// Looks a question up by presentation and slide. When several rows match, the one with the
        /// lowest sort order is returned.
        /// </summary>
        public Question GetQuestion(Presentation pres, string slideName)
        {
            Question Ques = null;
            if (pres == null)
                return Ques;
            if (!this.IsValidConnection())
                return Ques;
            // This empty list is replaced by the select result, which may be null.
            List<Question> Questions = new List<Question>();
            string whereClause = null;
            whereClause = string.Format("PresentationRowID = '{0}' and SlideName = '{1}' order by sortorder",
                EscapeSqlText(pres.PresentationRowID.Trim()), EscapeSqlText(slideName.Trim()));
            lock (this)
            {
                Questions = (List<Question>)this.DbManager.Select<Question>(whereClause);
            }
            if (Questions != null
                && Questions.Count > 0)
            {
                Ques = Questions[0];
            }
            return Ques;
        }

        /// <summary>
        /// Finds the presentation by its stored PowerPoint path first, then the question on the
        /// given slide. The chart pair methods use this to reach questions of the current
        /// presentation.
        /// </summary>
        public Question GetQuestion(string presFullName, string slideName)
        {
            Question Ques = null;
            List<Question> Questions = null;
            if (string.IsNullOrEmpty(presFullName))
                return Ques;
            if (!this.IsValidConnection())
                return Ques;
            // The presentation lookup runs without the instance lock. Only the question select
            // below takes it.
            List<Presentation> Presentations
                = (List<Presentation>)this.DbManager.Select<Presentation>(
                    string.Format("PPTFullFileName = '{0}'", presFullName.Replace("'","''"))
                    );
            if (Presentations == null
                || Presentations.Count <= 0
                || Presentations[0] == null)
                return Ques;

            Presentation pres = Presentations[0];
            
            Questions = new List<Question>();
            string whereClause = null;
            whereClause = string.Format("PresentationRowID = '{0}' and SlideName = '{1}' order by sortorder",
                EscapeSqlText(pres.PresentationRowID.Trim()), EscapeSqlText(slideName.Trim()));
            lock (this)
            {
                Questions = (List<Question>)this.DbManager.Select<Question>(whereClause);
            }
            if (Questions != null
                && Questions.Count > 0)
            {
                Ques = Questions[0];
            }
            return Ques;
        }

        /// <summary>
        /// Row ids are generated GUIDs, so at most one row is expected. The ordering matters only
        /// if ids repeat.
        /// </summary>
        public Question GetQuestion(string questionRowId)
        {
            Question Ques = null;
            if (questionRowId == null
                || questionRowId.Trim() == string.Empty)
                return Ques;
            if (!this.IsValidConnection())
                return Ques;
            string whereClause = null;
            whereClause = string.Format("QuestionRowID = '{0}' order by sortorder",
                EscapeSqlText(questionRowId.Trim()));
            List<Question> Questions = null;
            lock (this)
            {
                Questions = (List<Question>)this.DbManager.Select<Question>(whereClause);
            }
            if (Questions != null
                && Questions.Count > 0)
            {
                Ques = Questions[0];
            }
            return Ques;
        }


        /// <summary>
        /// Returns the stored QuestionTime text of one question. It returns null for a blank id, an
        /// unreachable file, a missing row or an empty value. UpdateQt writes the same column.
        /// </summary>
        public string CheckVersions(string questionRowId)
        {
            Question Ques = null;
            if (questionRowId == null
                || questionRowId.Trim() == string.Empty)
                return null;
            if (!this.IsValidConnection())
                return null;
            string whereClause = null;
            whereClause = string.Format("QuestionRowID = '{0}' order by sortorder", EscapeSqlText(questionRowId.Trim()));
            List<Question> Questions = null;
            lock (this)
            {
                Questions = (List<Question>)this.DbManager.Select<Question>(whereClause);
            }
            if (Questions != null && Questions.Count > 0)
            {
                Ques = Questions[0];
            }
            if (Ques == null)
                return null;
            return Ques.QuestionTime;
        }
       

        /// <summary>
        /// A null presentation returns null. Otherwise the call is passed on with the
        /// presentation's row id.
        /// </summary>
        public Question AddQuestion(Presentation pres, string slideName, short questionType, short questionSubType, byte maxAnswerTime, string questionGroupName)
        {
            if (pres == null)
                return null;
            return AddQuestion(pres.PresentationRowID, slideName, questionType, questionSubType, maxAnswerTime, questionGroupName);
        }

        public Question AddQuestion(string presentationRowId, string slideName, short questionType, short questionSubType, byte maxAnswerTime, string questionGroupName)
        {
            Question Ques = null;
            // A blank id returns null before any connection attempt.
            if (presentationRowId.Trim() == string.Empty)
                return Ques;
            if (!this.IsValidConnection())
                return Ques;

            // Every new question starts at sort order 1. ReorderQuestions assigns the final
            // positions later.
            Int16 SortOrder = 1;

            Ques = ObjectFactory.Create<Question>();
            Ques.PresentationRowID = presentationRowId.Trim();
            Ques.QuestionRowID = Guid.NewGuid().ToString();
            Ques.QuestionType = questionType;
            Ques.QuestionSubType = questionSubType;
            Ques.SlideName = slideName;
            Ques.SortOrder = SortOrder;
            // New questions take the timer settings currently in Config, begin at answer round 1,
            // and start with a play counter of 0.
            Ques.TimeInSecond = (int)this.Config.Timer.GetTimeInSecond();
            Ques.TimerType = (byte)this.Config.Timer.GetTimeType();
            Ques.CurrTimes = 1;
            Ques.PlayCounter = 0;
            Ques.SyncStatus = 0;
            Ques.QuestionGroupName = questionGroupName;

            lock (this)
            {
                // The insert result is not read directly. The id check below is used in its place.
                this.DbManager.Insert<Question>(Ques);
            }

            // QuestionID remains 0 when the insert did not assign an id. In that case null is
            // returned.
            if (Ques.QuestionID == 0)
            {
                return null;
            }

            return Ques;
        }

        /// <summary>
        /// Writes the QuestionTime text of one question. It does not call IsValidConnection, so the
        /// manager must already be connected.
        /// </summary>
        public void UpdateQt(string Qt, string questionRowID)
        {
            // Only the exact empty string is skipped.
            if (questionRowID == string.Empty)
                return;
            string ExecSQL = null;
            ExecSQL = string.Format("Update Question Set QuestionTime = '{0}' "
                                    , EscapeSqlText(Qt));
            ExecSQL = ExecSQL + string.Format(" Where QuestionRowID = '{0}'", EscapeSqlText(questionRowID));
            ExecuteResult<int> Result = null;
            lock (this)
            {
                Result = this.DbManager.ExecuteNonQuery(ExecSQL);
            }
        }

        public void RemoveQuestion(string questionRowID)
        {
            // The connection is checked before the id, so even an empty id may cause a reconnect.
            if (!this.IsValidConnection())
                return;
            if (questionRowID == string.Empty)
                return;

            Question Ques = null;
            // The row is loaded first so that the object overload can also clear its answers,
            // items, options and chart pair. A missing row gives null, which that overload
            // ignores.
            Ques = this.GetQuestion(questionRowID);
            this.RemoveQuestion(Ques);
        }

        public void RemoveQuestion(Question question)
        {
            if (!this.IsValidConnection())
                return;
            if (question == null)
                return;

            // Child rows are removed before the question row: answers, then items of each type,
            // then open-mode options. The question is then unlinked from its paired chart group.
            this.RemoveAnswers(question);
            this.RemoveQuestionItem(question, QuestionItemType.Question);
            this.RemoveQuestionItem(question, QuestionItemType.Choice);
            this.RemoveQuestionItem(question, QuestionItemType.Answer);

            // Open-mode options are found by the question row id alone.
            this.RemoveOpenedModeOption(question.QuestionRowID);
            // The question's slide is cleared from the pair. The pair row is deleted once both
            // slides are empty.
            this.RemovePiorityModeOption(question.QuestionGroupName, question.SlideName);

            bool Result = false;
            lock (this)
            {
                // The question row is deleted last, after every statement that removes its
                // children has run.
                Result = (bool)this.DbManager.Delete<Question>(question);
            }
        }

        /// <summary>
        /// Questions are given sort orders 1..n following the order of slideNames. Null and empty
        /// names are skipped, and they do not use up a number.
        /// </summary>
        public void ReorderQuestions(Presentation pres, string[] slideNames)
        {
            if (!this.IsValidConnection())
                return;
            if (pres == null)
                return;
            if (slideNames == null || slideNames.Length == 0)
            {
                return;
            }
            // The presentation id is escaped again in each statement below.
            string PresId;
            PresId = pres.PresentationRowID;

            int i;
            i = 1;

            lock (this)
            {
                // Runs one UPDATE per slide name. For example, ["S1", "", "S3"] gives S1 order 1
                // and S3 order 2. A name that matches no question changes no rows but still takes
                // a number.
                foreach (string slideName in slideNames)
                {
                    if (slideName == null)
                        continue;
                    if (string.Empty == slideName)
                        continue;

                    string sqlString = string.Empty;
                    sqlString += "UPDATE Question ";
                    sqlString += "   SET SortOrder = {0} ";
                    sqlString += " WHERE PresentationRowID = '{1}' ";
                    sqlString += "   AND SlideName = '{2}' ";
                    // When two questions in this presentation share a slide name, both get the
                    // same number.
                    this.DbManager.ExecuteNonQuery(string.Format(sqlString, i, EscapeSqlText(PresId), EscapeSqlText(slideName)));
                    i++;
                }
            }

            List<string> slideNameList = null;
            // Built from the full input array, including any null or empty entries.
            slideNameList = new List<string>(slideNames);
            List<Question> removeList = null;
            removeList = new List<Question>();
            List<Question> questions = null;
            // Read after the renumbering, so each question already carries its new sort order.
            questions = this.GetQuestions(pres);
            if (slideNames != null
                && questions != null
                && questions.Count > 0)
            {
                // Questions whose slide is no longer listed are deleted along with their items and
                // answers.
                foreach (Question q in questions)
                {
                    // A question is marked for removal when its slide is not in the list. A null
                    // SlideName is kept only if the list itself holds a null entry.
                    if (slideNameList != null && !slideNameList.Contains(q.SlideName))
                    {
                        removeList.Add(q);
                    }
                }

                // Each RemoveQuestion call checks the connection again and takes this same lock
                // again on this thread.
                lock (this)
                {
                    foreach (Question q in removeList)
                    {
                        this.RemoveQuestion(q);
                    }
                }
            }
        }

        /// <summary>
        /// Returns -1 for a null question or when the file cannot be reached. Callers store the
        /// result directly as the new item's sort order.
        /// </summary>
        private short GetNextQuestionItemSortOrder(Question question)
        {
            if (question == null)
                return -1;
            if (!this.IsValidConnection())
                return -1;

            string sqlText = string.Empty;
            // MAX is taken over every item of this question, whatever its type.
            sqlText = string.Format("SELECT MAX(SortOrder) FROM QuestionItem where QuestionRowID = '{0}'",
                EscapeSqlText(question.QuestionRowID));
            ExecuteResult<object> ret = null;
            lock (this)
            {
                ret = this.DbManager.ExecuteScalar(sqlText);
            }
            if (ret == null
                || ret.HasException
                || ret.Result == null)
                return -1;

            short result = 0;
            if (ret.Result != DBNull.Value)
            {
                // The value goes through its string form. For example, a stored maximum of 3 gives
                // 3 here and 4 after the increment.
                result = (short)Convert.ToInt16(ret.Result.ToString());
            }
            // A table with no items returns DBNull, which leaves result at 0, so the first item
            // gets 1.
            result = (short)(result + 1);
            return result;
        }
       
        #endregion
        #region [Question Item Operation]

        /// <summary>
        /// Returns one question's items in sort order, or null when the question is null or the
        /// file cannot be reached.
        /// </summary>
        public List<QuestionItem> GetQuestionItems(Question question)
        {
            List<QuestionItem> Qitems = null;
            if (question == null)
                return Qitems;
            if (!this.IsValidConnection())
                return Qitems;
            string whereClause = null;
            whereClause = string.Format("QuestionRowID = '{0}' Order By SortOrder", EscapeSqlText(question.QuestionRowID));
            lock (this)
            {
                Qitems = (List<QuestionItem>)this.DbManager.Select<QuestionItem>(whereClause);
            }
            return Qitems;
        }


        /// <summary>
        /// Same query as above, keyed by row id. A null or empty id returns null.
        /// </summary>
        public List<QuestionItem> GetQuestionItems(string questionRowId)
        {
            List<QuestionItem> Qitems = null;
            if (string.IsNullOrEmpty(questionRowId))
                return Qitems;
            if (!this.IsValidConnection())
                return Qitems;
            
            string whereClause = null;
            whereClause = string.Format("QuestionRowID = '{0}' Order By SortOrder", EscapeSqlText(questionRowId));
            lock (this)
            {
                Qitems = (List<QuestionItem>)this.DbManager.Select<QuestionItem>(whereClause);
            }

            return Qitems;
        }


        /// <summary>
        /// Narrows the query to one shape and paragraph line. The Mark methods use it to choose
        /// between inserting a new row and converting an existing one.
        /// </summary>
        public List<QuestionItem> GetQuestionItems(Question question, string ctrlName, int paraIndex)
        {
            List<QuestionItem> Qitems = null;
            if (question == null)
                return Qitems;
            if (!this.IsValidConnection())
                return Qitems;
            string whereClause = string.Empty;
            whereClause += "QuestionRowID = '{0}' and ";
            whereClause += "ShapeName = '{1}' and ";
            whereClause += "LineIndex = {2} ";
            whereClause += "Order By SortOrder";
            // paraIndex is written without quotes, as a numeric value for LineIndex. The text
            // values are escaped.
            whereClause = string.Format(whereClause, EscapeSqlText(question.QuestionRowID), EscapeSqlText(ctrlName), paraIndex);
            lock (this)
            {
                Qitems = (List<QuestionItem>)this.DbManager.Select<QuestionItem>(whereClause);
            }
            return Qitems;
        }


        /// <summary>
        /// Returns every question item in the file, or null when the file cannot be reached.
        /// </summary>
        public List<QuestionItem> GetQuestionItems()
        {
            List<QuestionItem> Qitems = null;
            if (!this.IsValidConnection())
                return Qitems;
            lock (this)
            {
                Qitems = (List<QuestionItem>)this.DbManager.Select<QuestionItem>();
            }
            return Qitems;
        }

        /// <summary>
        /// Deletes every item of one type for one question. The enum is sent as its byte value, not
        /// as its name.
        /// </summary>
        public void RemoveQuestionItem(Question question, QuestionItemType itemType)
        {
            if (!this.IsValidConnection())
                return;
            if (question == null)
                return;

            string sqlText = string.Empty;
            sqlText = sqlText + "DELETE FROM QuestionItem " + Environment.NewLine;
            sqlText = sqlText + " WHERE QuestionRowID = '{0}' " + Environment.NewLine;
            sqlText = sqlText + "   AND ItemType = {1} " + Environment.NewLine;
            int result = 0;

            lock (this)
            {
                result = (int)this.DbManager.ExecuteNonQuery(string.Format(sqlText, EscapeSqlText(question.QuestionRowID), (byte)itemType));
            }
        }

        /// <summary>
        /// Returns the manager's result as an int. It also returns -1 for an empty id or when the
        /// file cannot be reached.
        /// </summary>
        public int RemoveQuestionItem(string itemRowID, QuestionItemType itemType)
        {
            if (!this.IsValidConnection())
                return -1;
            if (itemRowID == string.Empty)
                return -1;

            string sqlText = string.Empty;
            sqlText = sqlText + "DELETE FROM QuestionItem " + Environment.NewLine;
            sqlText = sqlText + " WHERE ItemRowID = '{0}' " + Environment.NewLine;
            sqlText = sqlText + "   AND ItemType = {1} " + Environment.NewLine;
            int result = 0;

            lock (this)
            {
                result = (int)this.DbManager.ExecuteNonQuery(string.Format(sqlText, EscapeSqlText(itemRowID), (byte)itemType));
            }

            return result;
        }

        /// <summary>
        /// Deletes the item with this row id, whatever its type.
        /// </summary>
        public int RemoveQuestionItem(string itemRowID)
        {
            if (!this.IsValidConnection())
                return -1;
            if (itemRowID == string.Empty)
                return -1;

            string sqlText = string.Empty;
            sqlText = sqlText + "DELETE FROM QuestionItem " + Environment.NewLine;
            sqlText = sqlText + " WHERE ItemRowID = '{0}' " + Environment.NewLine;
            int result = 0;

            lock (this)
            {
                result = (int)this.DbManager.ExecuteNonQuery(string.Format(sqlText, EscapeSqlText(itemRowID)));
            }

            return result;
        }

        /// <summary>
        /// Marks the paragraph at ctrlName and paraIndex on the slide's question as the question
        /// text, of type Question. It stores the display text and the bullet numbering.
        /// </summary>
        public void MarkQuestionItem(Presentation pres, string slideName, string ctrlName, string dispText, Int16 paraIndex,
            int bulletType, int startNumber, int currentNumber)
        {
            if (pres == null)
                return;
            Question Ques = null;
            // The question is looked up before the connection check below. GetQuestion checks the
            // connection on its own.
            Ques = this.GetQuestion(pres, slideName);
            if (Ques == null)
                return;
            if (!this.IsValidConnection())
                return;

            // Only one Normal item may exist per question. The existing one is deleted before the
            // new text is stored.
            this.RemoveQuestionItem(Ques, QuestionItemType.Question);
            List<QuestionItem> Qarr = null;
            // Since every Question-type item was just deleted, a row found here is normally of
            // another type, so the else branch converts it.
            Qarr = this.GetQuestionItems(Ques, ctrlName, paraIndex);

            // When no item exists at this shape and paragraph, a new Normal item is inserted. An
            // existing item is converted only if it is not already Normal. An existing Normal item
            // is left unchanged.
            if (Qarr == null
                || Qarr.Count <= 0)
            {
                // Changes any remaining Question-type items to type 0. After the delete above, it
                // normally finds none.
                this.UnmarkQuestionItem(Ques);
                QuestionItem Qitem = ObjectFactory.Create<QuestionItem>();
                Qitem.QuestionRowID = Ques.QuestionRowID;
                Qitem.ShapeName = ctrlName;
                Qitem.DisplayText = dispText;
                Qitem.LineIndex = paraIndex;
                Qitem.ItemRowID = Guid.NewGuid().ToString();
                Qitem.ItemType = (byte)QuestionItemType.Question;
                // Question text items take sort order 0, which keeps them out of the choice
                // numbering.
                Qitem.SortOrder = 0;
                Qitem.BulletType = bulletType;
                Qitem.StartNumber = startNumber;
                Qitem.CurrentNumber = currentNumber;

                // Both rule modes give the penalty value. With no rule loaded, the default rule's
                // penalty is used instead.
                if (this.Config != null && this.Config.ScoreRule != null)
                {
                    if (this.Config.ScoreRule.RuleMode == ScoreRuleMode.Standard)
                    {
                        Qitem.ChoiceValue = this.Config.ScoreRule.PenaltyValue;
                    }
                    else
                    {
                        Qitem.ChoiceValue = this.Config.ScoreRule.PenaltyValue;
                    }
                }
                else
                {
                    Qitem.ChoiceValue = ScoreRuleConfig.Default.PenaltyValue;
                }

                bool Result = false;
                lock (this)
                {
                    Result = (bool)this.DbManager.Insert<QuestionItem>(Qitem);
                }
            }
            else
            {
                // Only the first matching row is converted. Its sort order, shape and row id stay
                // as they were.
                if (Qarr[0].ItemType != (byte)QuestionItemType.Question)
                {
                    this.UnmarkQuestionItem(Ques);
                    Qarr[0].DisplayText = dispText;
                    Qarr[0].ItemType = (byte)QuestionItemType.Question;
                    if (this.Config != null && this.Config.ScoreRule != null)
                    {
                        if (this.Config.ScoreRule.RuleMode == ScoreRuleMode.Standard)
                        {
                            Qarr[0].ChoiceValue = this.Config.ScoreRule.PenaltyValue;
                        }
                        else
                        {
                            Qarr[0].ChoiceValue = this.Config.ScoreRule.PenaltyValue;
                        }
                    }
                    else
                    {
                        Qarr[0].ChoiceValue = ScoreRuleConfig.Default.PenaltyValue;
                    }
                    Qarr[0].BulletType = bulletType;
                    Qarr[0].StartNumber = startNumber;
                    Qarr[0].CurrentNumber = currentNumber;
                    bool Result = false;
                    lock (this)
                    {
                        Result = (bool)this.DbManager.Update<QuestionItem>(Qarr[0]);
                    }
                }
            }
        }

        public void UnmarkQuestionItem(Question question)
        {
            if (!this.IsValidConnection())
                return;
            if (question == null)
                return;

            // Demotion sets the type to 0 and leaves ChoiceValue unchanged.
            string ExecSQL = string.Format("Update QuestionItem Set ItemType = 0 " +
                                 " Where QuestionRowID = '{0}' AND ItemType = {1}",
                                 EscapeSqlText(question.QuestionRowID), (Int16)QuestionItemType.Question);
            int Result = 0;
            lock (this)
            {
                Result = (int)this.DbManager.ExecuteNonQuery(ExecSQL);
            }
        }


        /// <summary>
        /// Marks one paragraph as the correct answer of the slide's question. It inserts a new
        /// Answer-type item or converts an existing row at the same shape and line.
        /// </summary>
        public void MarkAnswerItem(Presentation pres, string slideName, string ctrlName, string dispText, Int16 paraIndex
            , int bulletType, int startNumber, int currentNumber)
        {
            if (pres == null)
                return;
            if (!this.IsValidConnection())
                return;

            Question Ques = null;
            // GetQuestion returns null when the slide has no question, and then nothing is marked.
            Ques = this.GetQuestion(pres, slideName);
            if (Ques == null)
                return;

            List<QuestionItem> Qarr = null;
            Qarr = this.GetQuestionItems(Ques, ctrlName, paraIndex);
            if (Qarr == null
                || Qarr.Count <= 0)
            {
                // Other Choices items of this question are demoted to type 0 before this one is
                // marked. This keeps at most one correct answer per question.
                this.UnmarkAnswerItem(Ques);
                QuestionItem Qitem = ObjectFactory.Create<QuestionItem>();
                Qitem.QuestionRowID = Ques.QuestionRowID;
                Qitem.ShapeName = ctrlName;
                Qitem.DisplayText = dispText;
                Qitem.LineIndex = paraIndex;
                Qitem.ItemRowID = Guid.NewGuid().ToString();
                Qitem.ItemType = (byte)QuestionItemType.Answer;
                // The next sort order is MAX+1 over this question's items, or 1 when it has none.
                // It is -1 when the query fails or there is no connection, and the clamp below
                // then maps that to entry 0.
                Qitem.SortOrder = this.GetNextQuestionItemSortOrder(Ques);
                Qitem.BulletType = bulletType;
                Qitem.StartNumber = startNumber;
                Qitem.CurrentNumber = currentNumber;

                if (this.Config != null && this.Config.ScoreRule != null)
                {
                    if (this.Config.ScoreRule.RuleMode == ScoreRuleMode.Standard)
                    {
                        // In Standard mode, every correct item gets the one correct value,
                        // whatever its position.
                        Qitem.ChoiceValue = this.Config.ScoreRule.CorrectValue;
                    }
                    else
                    {
                        // ChoiceValues is indexed by the item's 1-based sort order, clamped to the
                        // list bounds. Sort order 1 takes entry 0, and an order past the end takes
                        // the last entry. The list must not be empty, or the clamp gives -1 and
                        // the lookup throws.
                        int i = Qitem.SortOrder - 1;
                        if (i < 0)
                            i = 0;
                        // For example, with 4 choice values, sort order 6 gives i = 5, which is
                        // clamped to 3, the last entry.
                        if (i >= this.Config.ScoreRule.ChoiceValues.Count)
                            i = this.Config.ScoreRule.ChoiceValues.Count - 1;
                        decimal a = this.Config.ScoreRule.ChoiceValues[i].Value;
                        Qitem.ChoiceValue = a;
                    }
                }
                else
                {
                    Qitem.ChoiceValue = ScoreRuleConfig.Default.CorrectValue;
                }
                lock (this)
                {
                    // The insert result is not checked.
                    this.DbManager.Insert<QuestionItem>(Qitem);
                }
            }
            else
            {
                // An item that is already a Choices item is left as it is, so its value and text
                // are not overwritten.
                if (Qarr[0].ItemType != (byte)QuestionItemType.Answer)
                {
                    // Demotion runs first, as in the insert branch. The converted row keeps its
                    // existing sort order, which then selects its choice value.
                    this.UnmarkAnswerItem(Ques);
                    Qarr[0].DisplayText = dispText;
                    Qarr[0].ItemType = (byte)QuestionItemType.Answer;

                    if (this.Config != null && this.Config.ScoreRule != null)
                    {
                        if (this.Config.ScoreRule.RuleMode == ScoreRuleMode.Standard)
                        {
                            Qarr[0].ChoiceValue = this.Config.ScoreRule.CorrectValue;
                        }
                        else
                        {
                            // The row's existing sort order is used. A row created by
                            // MarkQuestionItem has 0, so 0 - 1 = -1 is clamped to the first choice
                            // value.
                            int i = Qarr[0].SortOrder - 1;
                            if (i < 0)
                                i = 0;
                            if (i >= this.Config.ScoreRule.ChoiceValues.Count)
                                i = this.Config.ScoreRule.ChoiceValues.Count - 1;
                            decimal a = this.Config.ScoreRule.ChoiceValues[i].Value;
                            Qarr[0].ChoiceValue = a;
                        }
                    }
                    else
                    {
                        Qarr[0].ChoiceValue = ScoreRuleConfig.Default.CorrectValue;
                    }
                    Qarr[0].BulletType = bulletType;
                    Qarr[0].StartNumber = startNumber;
                    Qarr[0].CurrentNumber = currentNumber;
                    lock (this)
                    {
                        this.DbManager.Update<QuestionItem>(Qarr[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Same marking as the presentation overload, for a question the caller already has. A null
        /// question does nothing after the connection check.
        /// </summary>
        public void MarkAnswerItem(Question ques, string ctrlName, string dispText, Int16 paraIndex
            , int bulletType, int startNumber, int currentNumber)
        {
            if (!this.IsValidConnection())
                return;

            if (ques != null)
            {
                List<QuestionItem> Qarr = null;
                Qarr = this.GetQuestionItems(ques, ctrlName, paraIndex);
                if (Qarr == null
                    || Qarr.Count <= 0)
                {
                    this.UnmarkAnswerItem(ques);
                    QuestionItem Qitem = ObjectFactory.Create<QuestionItem>();
                    Qitem.QuestionRowID = ques.QuestionRowID;
                    Qitem.ShapeName = ctrlName;
                    Qitem.DisplayText = dispText;
                    Qitem.LineIndex = paraIndex;
                    Qitem.ItemRowID = Guid.NewGuid().ToString();
                    Qitem.ItemType = (byte)QuestionItemType.Answer;
                    // A -1 from a failed sort-order query is stored as it is. In choice-list mode
                    // it maps to the first value.
                    Qitem.SortOrder = this.GetNextQuestionItemSortOrder(ques);
                    Qitem.BulletType = bulletType;
                    Qitem.StartNumber = startNumber;
                    Qitem.CurrentNumber = currentNumber;

                    if (this.Config != null && this.Config.ScoreRule != null)
                    {
                        if (this.Config.ScoreRule.RuleMode == ScoreRuleMode.Standard)
                        {
                            Qitem.ChoiceValue = this.Config.ScoreRule.CorrectValue;
                        }
                        else
                        {
                            int i = Qitem.SortOrder - 1;
                            if (i < 0)
                                i = 0;
                            if (i >= this.Config.ScoreRule.ChoiceValues.Count)
                                i = this.Config.ScoreRule.ChoiceValues.Count - 1;
                            decimal a = this.Config.ScoreRule.ChoiceValues[i].Value;
                            Qitem.ChoiceValue = a;
                        }
                    }
                    else
                    {
                        Qitem.ChoiceValue = ScoreRuleConfig.Default.CorrectValue;
                    }

                    lock (this)
                    {
                        this.DbManager.Insert<QuestionItem>(Qitem);
                    }
                }
                else
                {
                    if (Qarr[0].ItemType != (byte)QuestionItemType.Answer)
                    {
                        // Other Answer-type items are demoted before this row takes their place,
                        // so the question keeps at most one.
                        this.UnmarkAnswerItem(ques);
                        Qarr[0].DisplayText = dispText;
                        Qarr[0].ItemType = (byte)QuestionItemType.Answer;

                        if (this.Config != null && this.Config.ScoreRule != null)
                        {
                            if (this.Config.ScoreRule.RuleMode == ScoreRuleMode.Standard)
                            {
                                Qarr[0].ChoiceValue = this.Config.ScoreRule.CorrectValue;
                            }
                            else
                            {
                                int i = Qarr[0].SortOrder - 1;
                                if (i < 0)
                                    i = 0;
                                if (i >= this.Config.ScoreRule.ChoiceValues.Count)
                                    i = this.Config.ScoreRule.ChoiceValues.Count - 1;
                                decimal a = this.Config.ScoreRule.ChoiceValues[i].Value;
                                Qarr[0].ChoiceValue = a;
                            }
                        }
                        else
                        {
                            Qarr[0].ChoiceValue = ScoreRuleConfig.Default.CorrectValue;
                        }
                        Qarr[0].BulletType = bulletType;
                        Qarr[0].StartNumber = startNumber;
                        Qarr[0].CurrentNumber = currentNumber;

                        lock (this)
                        {
                            this.DbManager.Update<QuestionItem>(Qarr[0]);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Turns every Answer-type item of the question back into type 0 and resets its score.
        /// </summary>
        public void UnmarkAnswerItem(Question question)
        {
            if (!this.IsValidConnection())
                return;
            if (question == null)
                return;

            decimal incorrectValue = default(decimal);
            if (this.Config != null && this.Config.ScoreRule != null)
            {
                incorrectValue = this.Config.ScoreRule.IncorrectValue;
            }

            // Demoted items take the incorrect value from the scoring rule, or 0 when no rule is
            // loaded. The update is retried once when it reports an exception.
            string ExecSQL = string.Format(CultureInfo.InvariantCulture, "Update QuestionItem Set ItemType = 0, ChoiceValue = {0} "
                + " Where QuestionRowID = '{1}' AND ItemType = {2}",
                incorrectValue,
                EscapeSqlText(question.QuestionRowID),
                (Int16)QuestionItemType.Answer);
            ExecuteResult<int> Result = null;
            lock (this)
            {
                Result = this.DbManager.ExecuteNonQuery(ExecSQL);
            }
            if (Result != null && Result.HasException)
            {
                // The report passes the error together with default(ExceptionMode), this type and
                // this method.
                ExceptionManager.Instance.Report("Unmark answer item detected error try again.", Result.Exception, default(ExceptionMode), this.GetType(), MethodBase.GetCurrentMethod());
                lock (this)
                {
                    Result = this.DbManager.ExecuteNonQuery(ExecSQL);
                }
                if (Result != null && Result.HasException)
                {
                    ExceptionManager.Instance.Report("Unmark answer item second time. detected error try again.", Result.Exception, default(ExceptionMode), this.GetType(), MethodBase.GetCurrentMethod());
                }
            }
        }
     

        /// <summary>
        /// Looks up the slide's question and passes it on. A missing question is ignored by the
        /// other overload.
        /// </summary>
        public void MarkChoiceItem(Presentation pres, string slideName, string ctrlName, string dispText, Int16 paraIndex
            , int bulletType, int startNumber, int currentNumber)
        {
            if (pres == null)
                return;
            if (!this.IsValidConnection())
                return;

            Question Ques = null;
            Ques = this.GetQuestion(pres, slideName);
            this.MarkChoiceItem(Ques, ctrlName, dispText, paraIndex, bulletType, startNumber, currentNumber);
        }

        /// <summary>
        /// Marks one paragraph as a plain choice, of type Choice. It inserts a new row or converts
        /// an existing one at the same shape and line.
        /// </summary>
        public void MarkChoiceItem(Question ques, string ctrlName, string dispText, Int16 paraIndex
            , int bulletType, int startNumber, int currentNumber)
        {
            if (ques != null)
            {
                if (!this.IsValidConnection())
                    return;
                List<QuestionItem> Qarr = null;
                Qarr = this.GetQuestionItems(ques, ctrlName, paraIndex);
                // Placeholder marking does not demote other items. Many placeholders may exist
                // alongside each other.
                if (Qarr == null || Qarr.Count <= 0)
                {
                    QuestionItem Qitem = ObjectFactory.Create<QuestionItem>();
                    Qitem.QuestionRowID = ques.QuestionRowID;
                    Qitem.ShapeName = ctrlName;
                    Qitem.DisplayText = dispText;
                    Qitem.LineIndex = paraIndex;
                    Qitem.ItemRowID = Guid.NewGuid().ToString();
                    Qitem.ItemType = (byte)QuestionItemType.Choice;
                    Qitem.SortOrder = this.GetNextQuestionItemSortOrder(ques);
                    Qitem.BulletType = bulletType;
                    Qitem.StartNumber = startNumber;
                    Qitem.CurrentNumber = currentNumber;

                    if (this.Config != null && this.Config.ScoreRule != null)
                    {
                        if (this.Config.ScoreRule.RuleMode == ScoreRuleMode.Standard)
                        {
                            // Standard mode gives choices the incorrect value. Choice-list mode
                            // picks a value by sort order, with the same clamping as
                            // MarkAnswerItem.
                            Qitem.ChoiceValue = this.Config.ScoreRule.IncorrectValue;
                        }
                        else
                        {
                            int i = Qitem.SortOrder - 1;
                            if (i < 0)
                                i = 0;
                            if (i >= this.Config.ScoreRule.ChoiceValues.Count)
                                i = this.Config.ScoreRule.ChoiceValues.Count - 1;
                            decimal a = this.Config.ScoreRule.ChoiceValues[i].Value;
                            Qitem.ChoiceValue = a;
                        }
                    }
                    else
                    {
                        Qitem.ChoiceValue = ScoreRuleConfig.Default.IncorrectValue;
                    }

                    lock (this)
                    {
                        this.DbManager.Insert<QuestionItem>(Qitem);
                    }
                }
                else
                {
                    // An existing row of any other type is converted here, including the current
                    // correct answer. A converted Answer-type row loses its correct value.
                    if (Qarr[0].ItemType != (byte)QuestionItemType.Choice)
                    {
                        Qarr[0].DisplayText = dispText;
                        Qarr[0].ItemType = (byte)QuestionItemType.Choice;
                        if (this.Config != null && this.Config.ScoreRule != null)
                        {
                            if (this.Config.ScoreRule.RuleMode == ScoreRuleMode.Standard)
                            {
                                Qarr[0].ChoiceValue = this.Config.ScoreRule.IncorrectValue;
                            }
                            else
                            {
                                int i = Qarr[0].SortOrder - 1;
                                if (i < 0)
                                    i = 0;
                                if (i >= this.Config.ScoreRule.ChoiceValues.Count)
                                    i = this.Config.ScoreRule.ChoiceValues.Count - 1;
                                decimal a = this.Config.ScoreRule.ChoiceValues[i].Value;
                                Qarr[0].ChoiceValue = a;
                            }
                        }
                        else
                        {
                            Qarr[0].ChoiceValue = ScoreRuleConfig.Default.IncorrectValue;
                        }
                        Qarr[0].BulletType = bulletType;
                        Qarr[0].StartNumber = startNumber;
                        Qarr[0].CurrentNumber = currentNumber;

                        lock (this)
                        {
                            this.DbManager.Update<QuestionItem>(Qarr[0]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives each listed item the sort order of its 1-based position. For example, [a, "", c]
        /// sets a to 1 and c to 3.
        /// </summary>
        public void ReorderQuestionItems(List<string> itemRowIDs)
        {
            if (itemRowIDs == null || itemRowIDs.Count <= 0)
                return;
            // The counter also advances for skipped empty ids, so positions match indexes in the
            // input list.
            Int16 i = 1;

            // The whole renumbering holds one lock, so other code that locks this instance cannot
            // run its statements in between.
            lock (this)
            {
                foreach (string itemRowID in itemRowIDs)
                {
                    // Only the exact empty string is skipped. A null id is escaped to null, which
                    // string.Format prints as an empty string.
                    if (itemRowID != string.Empty)
                    {
                        string sqlString = string.Empty;
                        sqlString = sqlString + "UPDATE QuestionItem " + Environment.NewLine;
                        sqlString += "   SET SortOrder = {0} ";
                        sqlString += " WHERE ItemRowID = '{1}' ";
                        int result = (int)this.DbManager.ExecuteNonQuery(string.Format(sqlString, i, EscapeSqlText(itemRowID)));
                    }
                    i++;
                }
            }

            // After renumbering, every item of type 1 is reset to sort order 0, so those items
            // stay out of the choice numbering.
            string cmd = string.Empty;
            cmd = string.Empty;
            cmd += "UPDATE QuestionItem ";
            cmd += "   SET SortOrder = 0 ";
            cmd += " WHERE ItemType = 1 ";

            // This statement has no question filter, so it affects every question in the file, not
            // only the items just reordered.
            lock (this)
            {
                this.DbManager.ExecuteNonQuery(cmd);
            }
        }

        #endregion
        #region [Register Operation]

        /// <summary>
        /// An empty where clause is passed, so every register row is selected.
        /// </summary>
        public List<Register> GetRegisters()
        {
            List<Register> Regs = null;
            if (!this.IsValidConnection())
                return Regs;
            string whereClause = string.Empty;
            lock (this)
            {
                Regs = (List<Register>)this.DbManager.Select<Register>(whereClause);
            }
            return Regs;
        }

        /// <summary>
        /// No fields are filled in here. The object is inserted exactly as the caller built it.
        /// </summary>
        public void AddRegister(Register register)
        {
            if (register == null)
                return;
            if (!this.IsValidConnection())
                return;
            lock (this)
            {
                this.DbManager.Insert<Register>(register);
            }
        }

        /// <summary>
        /// Writes the caller's object back to its row. The result is not checked.
        /// </summary>
        public void UpdateRegister(Register register)
        {
            if (register == null)
                return;
            if (!this.IsValidConnection())
                return;

            lock (this)
            {
                this.DbManager.Update<Register>(register);
            }
        }
        #endregion
        #region [Answer Operation]

        /// <summary>
        /// ques and reg must not be null, because their row ids are read directly. Together with
        /// the round number they identify one answer.
        /// </summary>
        public Answer GetAnswer(Question ques, Register reg, int answerNo)
        {
            if (!this.IsValidConnection())
                return null;
            string whereClause = string.Format("QuestionRowID = '{0}' AND RegisterRowID = '{1}' AND AnswerNo = {2}",
                EscapeSqlText(ques.QuestionRowID), EscapeSqlText(reg.RegisterRowID), answerNo);
            List<Answer> Ans = null;
            lock (this)
            {
                Ans = (List<Answer>)this.DbManager.Select<Answer>(whereClause);
            }
            if (Ans != null && Ans.Count > 0)
            {
                return Ans[0];
            }
            return null;
        }

        /// <summary>
        /// Same lookup as above, using row ids the caller already has.
        /// </summary>
        public Answer GetAnswer(string questionRowID, string regRowID, int answerNo)
        {
            if (!this.IsValidConnection())
                return null;
            
            string whereClause = string.Format("QuestionRowID = '{0}' AND RegisterRowID = '{1}' AND AnswerNo = {2}",
                EscapeSqlText(questionRowID), EscapeSqlText(regRowID), answerNo);
            List<Answer> Ans = null;
            lock (this)
            {
                Ans = (List<Answer>)this.DbManager.Select<Answer>(whereClause);
            }
            if (Ans != null && Ans.Count > 0)
            {
                return Ans[0];
            }
            return null;
        }


        /// <summary>
        /// Returns all answers of one round for a question. The question must not be null.
        /// </summary>
        public List<Answer> GetAnswers(Question ques, int answerNo)
        {
            if (!this.IsValidConnection())
                return null;

            string whereClause = string.Format("QuestionRowID = '{0}' AND AnswerNo = {1}",
                EscapeSqlText(ques.QuestionRowID), answerNo);
            List<Answer> Ans = null;
            lock (this)
            {
                Ans = (List<Answer>)this.DbManager.Select<Answer>(whereClause);
            }
            return Ans;
        }

        public List<Answer> GetAnswers(string quesRowID, int answerNo)
        {
            if (!this.IsValidConnection())
                return null;

            string whereClause = string.Format("QuestionRowID = '{0}' AND AnswerNo = {1}",
                EscapeSqlText(quesRowID), answerNo);
            List<Answer> Ans = null;
            lock (this)
            {
                Ans = (List<Answer>)this.DbManager.Select<Answer>(whereClause);
            }
            return Ans;
        }


        /// <summary>
        /// Returns the answers of every round. HasAnswers uses it to test for any answer at all.
        /// </summary>
        private List<Answer> GetAnswers(Question ques)
        {
            if (!this.IsValidConnection())
                return null;
            string whereClause = string.Format("QuestionRowID = '{0}'", EscapeSqlText(ques.QuestionRowID));
            List<Answer> Ans = null;
            lock (this)
            {
                Ans = (List<Answer>)this.DbManager.Select<Answer>(whereClause);
            }
            return Ans;
        }

        /// <summary>
        /// Same as above, keyed by row id.
        /// </summary>
        private List<Answer> GetAnswers(string quesRowID)
        {
            if (!this.IsValidConnection())
                return null;
            string whereClause = string.Format("QuestionRowID = '{0}'", EscapeSqlText(quesRowID));
            List<Answer> Ans = null;
            lock (this)
            {
                Ans = (List<Answer>)this.DbManager.Select<Answer>(whereClause);
            }
            return Ans;
        }

        /// <summary>
        /// Errors are only written to the console. The caller gets no result.
        /// </summary>
        public void AddAnswer(Answer ans)
        {
            if (ans == null)
                return;
            if (!this.IsValidConnection())
                return;

            ExecuteResult<bool> Result = null;
            lock (this)
            {
                Result = this.DbManager.Insert<Answer>(ans);
            }
            if (Result != null)
            {
                if (Result.Exception != null)
                {
                    Console.WriteLine("Execute Error.");
                }
            }
            else
            {
                Console.WriteLine("Execute Error.");
            }
        }

        /// <summary>
        /// Same console-only error handling as AddAnswer. Here the connection is checked before the
        /// argument.
        /// </summary>
        public void UpdateAnswer(Answer ans)
        {
            if (!this.IsValidConnection())
                return;
            if (ans == null)
                return;

            ExecuteResult<bool> Result = null;
            lock (this)
            {
                Result = this.DbManager.Update<Answer>(ans);
            }
            if (Result != null)
            {
                if (Result.Exception != null)
                {
                    Console.WriteLine("Execute Error.");
                }
            }
            else
            {
                Console.WriteLine("Execute Error.");
            }
        }

        /// <summary>
        /// Sets the value and timestamp of one answer, found by question, register and round. It
        /// returns false when the file cannot be reached.
        /// </summary>
        public bool UpdateAnswer(string questionRowID, string regRowID, int answerNo, decimal answer)
        {
            if (!this.IsValidConnection())
                return false;
            string sqlText = string.Empty;
            sqlText = sqlText + "UPDATE Answer " + Environment.NewLine;
            sqlText = sqlText + "   SET AnswerValue = {3}, " + Environment.NewLine;
            // Access date literals are enclosed in # signs.
            sqlText = sqlText + "       LastUpdated = #{4}# " + Environment.NewLine;
            sqlText = sqlText + " WHERE QuestionRowID = '{0}' " + Environment.NewLine;
            sqlText = sqlText + "   AND RegisterRowID = '{1}' " + Environment.NewLine;
            sqlText = sqlText + "   AND AnswerNo = {2} " + Environment.NewLine;

            string dtm;
            // The timestamp uses the invariant culture with an English month name, such as
            // 05/Mar/2024 14:03:09. This stops the Access #date# literal from depending on the
            // machine's locale.
            dtm = DateTime.Now.ToString("dd/MMM/yyyy HH:mm:ss", DateTimeFormatInfo.InvariantInfo);

            string Exec;
            // InvariantCulture also writes the answer with a dot separator, for example 2.5.
            Exec = string.Format(CultureInfo.InvariantCulture, sqlText, EscapeSqlText(questionRowID), EscapeSqlText(regRowID), answerNo, answer, dtm);

            int Result;
            Result = -1;

            lock (this)
            {
                Result = (int)this.DbManager.ExecuteNonQuery(Exec);
            }

            // ExecuteNonQuery returns -1 on failure. Zero rows matched still counts as success.
            return (Result != -1);
        }

        /// <summary>
        /// Deletes this question's answers in every round.
        /// </summary>
        public void RemoveAnswers(Question question)
        {
            if (!this.IsValidConnection())
                return;
            if (question == null)
                return;

            string sqlText = string.Empty;
            sqlText = sqlText + "DELETE FROM Answer " + Environment.NewLine;
            sqlText = sqlText + " WHERE QuestionRowID = '{0}' " + Environment.NewLine;

            int result = 0;
            lock (this)
            {
                result = (int)this.DbManager.ExecuteNonQuery(string.Format(sqlText, EscapeSqlText(question.QuestionRowID)));
            }
        }

        /// <summary>
        /// answerNo is unsigned, so only rounds from 0 upward can be named.
        /// </summary>
        public void RemoveAnswers(Question question, uint answerNo)
        {
            if (!this.IsValidConnection())
                return;
            if (question == null)
                return;

            string sqlText = string.Empty;
            sqlText = sqlText + "DELETE FROM Answer " + Environment.NewLine;
            sqlText = sqlText + " WHERE QuestionRowID = '{0}' " + Environment.NewLine;
            sqlText = sqlText + "   AND AnswerNo = {1} " + Environment.NewLine;

            int result = 0;
            lock (this)
            {
                result = (int)this.DbManager.ExecuteNonQuery(string.Format(sqlText, EscapeSqlText(question.QuestionRowID), answerNo));
            }
        }


        /// <summary>
        /// Resets the stored scores of one question's items to the Standard values from Config,
        /// whatever the current rule mode is.
        /// </summary>
        public void ApplyDefaultRule(string questionRowID)
        {
            if (questionRowID == string.Empty)
                return;
            if (!this.IsValidConnection())
                return;

            // Correct, incorrect and penalty values go to the Choices, Placeholder and Normal
            // items in that order. Each update is retried once after a reported exception.
            decimal CorrectValue = this.Config.ScoreRule.CorrectValue;
            decimal IncorrectValue = this.Config.ScoreRule.IncorrectValue;
            decimal PenaltyValue = this.Config.ScoreRule.PenaltyValue;

            string ExecSQL = string.Format(CultureInfo.InvariantCulture, "Update QuestionItem Set ChoiceValue = {0} Where ItemType = {1} And QuestionRowID = '{2}'",
                CorrectValue, (Int16)QuestionItemType.Answer, EscapeSqlText(questionRowID));
            ExecuteResult<int> Result = null;
            lock (this)
            {
                Result = this.DbManager.ExecuteNonQuery(ExecSQL);
            }

            if (Result != null && Result.HasException)
            {
                ExceptionManager.Instance.Report("Update Correct Value detected error try again.", Result.Exception, default(ExceptionMode), this.GetType(), MethodBase.GetCurrentMethod());
                lock (this)
                {
                    Result = this.DbManager.ExecuteNonQuery(ExecSQL);
                }
                if (Result != null && Result.HasException)
                {
                    ExceptionManager.Instance.Report("Update Correct Value second time. detected error try again.", Result.Exception, default(ExceptionMode), this.GetType(), MethodBase.GetCurrentMethod());
                }
            }

            // Each statement runs on its own, so a failure in the correct-value update does not
            // stop this one or the penalty update.
            ExecSQL = string.Format(CultureInfo.InvariantCulture, "Update QuestionItem Set ChoiceValue = {0} Where ItemType = {1} And QuestionRowID = '{2}'",
                IncorrectValue, (Int16)QuestionItemType.Choice, EscapeSqlText(questionRowID));
            Result = null;
            lock (this)
            {
                Result = this.DbManager.ExecuteNonQuery(ExecSQL);
            }
            if (Result != null && Result.HasException)
            {
                ExceptionManager.Instance.Report("Update Incorrect Value detected error try again.", Result.Exception, default(ExceptionMode), this.GetType(), MethodBase.GetCurrentMethod());
                lock (this)
                {
                    Result = this.DbManager.ExecuteNonQuery(ExecSQL);
                }
                if (Result != null && Result.HasException)
                {
                    ExceptionManager.Instance.Report("Update Incorrect Value second time. detected error try again.", Result.Exception, default(ExceptionMode), this.GetType(), MethodBase.GetCurrentMethod());
                }
            }

            ExecSQL = string.Format(CultureInfo.InvariantCulture, "Update QuestionItem Set ChoiceValue = {0} Where ItemType = {1} And QuestionRowID = '{2}'",
                PenaltyValue, (Int16)QuestionItemType.Question, EscapeSqlText(questionRowID));
            Result = null;
            lock (this)
            {
                Result = this.DbManager.ExecuteNonQuery(ExecSQL);
            }
            if (Result != null && Result.HasException)
            {
                ExceptionManager.Instance.Report("Update Penalty Value detected error try again.", Result.Exception, default(ExceptionMode), this.GetType(), MethodBase.GetCurrentMethod());
                lock (this)
                {
                    Result = this.DbManager.ExecuteNonQuery(ExecSQL);
                }
                if (Result != null && Result.HasException)
                {
                    ExceptionManager.Instance.Report("Update Penalty Value second time. detected error try again.", Result.Exception, default(ExceptionMode), this.GetType(), MethodBase.GetCurrentMethod());
                }

            }


        }

        /// <summary>
        /// Renumbers one question's non-text items and gives them choice-list values by position.
        /// Only rows whose order or value actually changes are written.
        /// </summary>
        public void ApplyChoiceListRule(string questionRowID)
        {
            if (questionRowID == string.Empty)
                return;
            if (!this.IsValidConnection())
                return;

            // The list is read from Config when this runs. A null list leaves the items untouched.
            List<ChoiceValue> choiceValues = this.Config.ScoreRule.ChoiceValues;
            if (choiceValues == null)
                return;
            
            // Items come back sorted by SortOrder, so the renumbering keeps their current relative
            // order.
            List<QuestionItem> questionItems = this.GetQuestionItems(questionRowID);
            if (questionItems != null && questionItems.Count > 0)
            {
                lock (this)
                {
                    // For example, items [Question, A, B, C] with values [5, 3] become A = 1 with
                    // 5, B = 2 with 3, and C = 3 with its old value.
                    Int16 sequence = 1;
                    foreach (QuestionItem questionItem in questionItems)
                    {
                        // Normal items are the question text and always keep sort order 0. Only
                        // the other item types take part in the 1-based numbering, so choice value
                        // lookups stay aligned with their positions.
                        if (questionItem.ItemType == (byte)QuestionItemType.Question)
                        {
                            if (questionItem.SortOrder != 0)
                            {
                                questionItem.SortOrder = 0;
                                this.DbManager.Update<QuestionItem>(questionItem);
                            }
                        }
                        else
                        {
                            bool blnUpdate = false;
                            if (questionItem.SortOrder != sequence)
                            {
                                questionItem.SortOrder = sequence;
                                blnUpdate = true;
                            }
                            // Sequence numbers past the end of the choice list keep their current
                            // value. Only the sort order is renumbered for them.
                            if ((sequence - 1) < choiceValues.Count
                                && questionItem.ChoiceValue != choiceValues[sequence - 1].Value)
                            {
                                questionItem.ChoiceValue = choiceValues[sequence - 1].Value;
                                blnUpdate = true;
                            }

                            if (blnUpdate)
                            {
                                this.DbManager.Update<QuestionItem>(questionItem);
                            }
                            sequence++;
                        }
                    } // end for
                } // end lock
            } // end null checking
        }

        /// <summary>
        /// Writes the timer of one question. Like UpdateQt, it makes no connection check.
        /// </summary>
        public void UpdateTimerSetting(string questionRowID, int timerType, int timeInSecond)
        {
            if (questionRowID == string.Empty)
                return;
            // Both numbers are written without quotes. The id is escaped.
            string ExecSQL = string.Format("Update Question Set TimerType = {0}, TimeInSecond = {1} Where QuestionRowID = '{2}'"
                , timerType, timeInSecond, EscapeSqlText(questionRowID));
            ExecuteResult<int> Result = null;
            lock (this)
            {
                Result = this.DbManager.ExecuteNonQuery(ExecSQL);
            }
            if (Result != null && Result.HasException)
            {
                ExceptionManager.Instance.Report("Update TimerType and TimeInSecond detected error try again.", Result.Exception, default(ExceptionMode), this.GetType(), MethodBase.GetCurrentMethod());
                lock (this)
                {
                    Result = this.DbManager.ExecuteNonQuery(ExecSQL);
                }
                if (Result != null && Result.HasException)
                {
                    ExceptionManager.Instance.Report("Update TimerType and TimeInSecond second time. detected error try again.", Result.Exception, default(ExceptionMode), this.GetType(), MethodBase.GetCurrentMethod());
                }
            }

        }

        /// <summary>
        /// The statement has no WHERE clause, so every question in the file gets the same timer.
        /// </summary>
        public void UpdateTimerSetting(int timerType, int timeInSecond)
        {
            string ExecSQL = string.Format("Update Question Set TimerType = {0}, TimeInSecond = {1}"
                , timerType, timeInSecond);
            ExecuteResult<int> Result = null;
            lock (this)
            {
                Result = this.DbManager.ExecuteNonQuery(ExecSQL);
            }
            if (Result != null && Result.HasException)
            {
                ExceptionManager.Instance.Report("Update TimerType and TimeInSecond detected error try again.", Result.Exception, default(ExceptionMode), this.GetType(), MethodBase.GetCurrentMethod());
                lock (this)
                {
                    Result = this.DbManager.ExecuteNonQuery(ExecSQL);
                }
                if (Result != null && Result.HasException)
                {
                    ExceptionManager.Instance.Report("Update TimerType and TimeInSecond second time. detected error try again.", Result.Exception, default(ExceptionMode), this.GetType(), MethodBase.GetCurrentMethod());
                }
            }
        }

        /// <summary>
        /// Sets one item's score directly, written with InvariantCulture. There is no connection
        /// check.
        /// </summary>
        public void SetChoiceValue(string itemRowId, decimal value)
        {
            if (itemRowId == string.Empty)
                return;
            
            string sqlText = string.Empty;
            sqlText = sqlText + "UPDATE QuestionItem " + Environment.NewLine;
            sqlText += "   SET ChoiceValue = {0} ";
            sqlText += " WHERE ItemRowID = '{1}' ";
            int result = -1;
            lock (this)
            {
                result = (int)this.DbManager.ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, sqlText, value, EscapeSqlText(itemRowId)));
            }
        }

        /// <summary>
        /// Applies the three Standard values to every item of every question, by type number. There
        /// is no connection check.
        /// </summary>
        public void UpdateChoiceValueSettings(decimal currectValue, decimal incorrectValue, decimal penaltyValue)
        {
            string sqlText = string.Empty;
            int result = 0;

            // Types 0, 1 and 2 take the incorrect, penalty and correct values, for every question
            // in the database.
            sqlText = string.Empty;
            sqlText = sqlText + "UPDATE QuestionItem " + Environment.NewLine;
            sqlText += "   SET ChoiceValue = {0} ";
            sqlText += " WHERE ItemType = 0 ";
            lock (this)
            {
                result = (int)this.DbManager.ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, sqlText, incorrectValue));
            }

            sqlText = string.Empty;
            sqlText = sqlText + "UPDATE QuestionItem " + Environment.NewLine;
            sqlText += "   SET ChoiceValue = {0} ";
            sqlText += " WHERE ItemType = 1 ";
            result = (int)this.DbManager.ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, sqlText, penaltyValue));

            sqlText = string.Empty;
            sqlText = sqlText + "UPDATE QuestionItem " + Environment.NewLine;
            sqlText += "   SET ChoiceValue = {0} ";
            sqlText += " WHERE ItemType = 2 ";
            lock (this)
            {
                result = (int)this.DbManager.ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, sqlText, currectValue));
            }
        }


        /// <summary>
        /// Choice-list version: the penalty goes to every type 1 item first, and then other items
        /// take values from the array by position.
        /// </summary>
        public void UpdateChoiceValueSettings(decimal penaltyValue, decimal[] choiceValues)
        {
            string sqlText = string.Empty;
            int result = 0;

            sqlText = string.Empty;
            sqlText = sqlText + "UPDATE QuestionItem " + Environment.NewLine;
            sqlText = sqlText + "   SET ChoiceValue = {0} " + Environment.NewLine;
            sqlText += " WHERE ItemType = 1 ";
            lock (this)
            {
                result = (int)this.DbManager.ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, sqlText, penaltyValue));
            }

            // The penalty update always runs, even when no choice values are given.
            if (choiceValues == null || choiceValues.Length == 0)
                return;

            sqlText = string.Empty;
            sqlText = sqlText + "UPDATE QuestionItem " + Environment.NewLine;
            sqlText = sqlText + "   SET ChoiceValue = {0} " + Environment.NewLine;
            sqlText += " WHERE ItemRowID = '{1}' ";
            // Every question's items are read, and each gets its value by position.
            List<Question> allQuestions = this.GetQuestions();
            if (allQuestions != null && allQuestions.Count > 0)
            {
                lock (this)
                {
                    foreach (Question question in allQuestions)
                    {
                        if (question != null)
                        {
                            List<QuestionItem> allQuestionItems = this.GetQuestionItems(question);
                            if (allQuestionItems != null && allQuestionItems.Count > 0)
                            {
                                // This pumps the UI message loop between questions so the form
                                // stays responsive during a long pass over every item.
                                Application.DoEvents();
                                int i = 0;
                                foreach (QuestionItem questionItem in allQuestionItems)
                                {
                                    // The choice values repeat in a cycle over each question's
                                    // non-Normal items in sort order. For example, with 3 values,
                                    // the 4th item gets the 1st value again. The index restarts at
                                    // 0 for every question.
                                    if (questionItem != null && questionItem.ItemType != (byte)QuestionItemType.Question)
                                    {
                                        result = (int)this.DbManager.ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, sqlText, choiceValues[i], EscapeSqlText(questionItem.ItemRowID)));
                                        i++;
                                        if (i >= choiceValues.Length)
                                        {
                                            i = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
        #region [Statistic Parameter Operations]

        /// <summary>
        /// Returns the first open-mode option row of a question, or null. There is no connection
        /// check, so the manager must already be connected.
        /// </summary>
        public OpenedModeOption GetStatisticParameters(string questionRowID)
        {
            if (questionRowID == string.Empty)
                return null;

            List<OpenedModeOption> Params = null;
            lock (this)
            {
                Params = (List<OpenedModeOption>)this.DbManager.Select<OpenedModeOption>(string.Format("QuestionRowID = '{0}'", EscapeSqlText(questionRowID)));
            }
            if (Params == null || Params.Count <= 0)
                return null;
            return Params[0];
        }

        /// <summary>
        /// Replaces all four statistic fields at once and writes the row back.
        /// </summary>
        public void SetStatisticParameters(string questionRowID, decimal classInterval, byte decimalPlaces, decimal minAnswer, decimal maxAnswer)
        {
            // Parameters are updated only when an option row already exists. Missing rows are not
            // created.
            OpenedModeOption opt = this.GetStatisticParameters(questionRowID);
            if (opt != null)
            {
                opt.ClassInterval = classInterval;
                opt.DecimalPlaces = decimalPlaces;
                opt.MinAnswer = minAnswer;
                opt.MaxAnswer = maxAnswer;
                lock (this)
                {
                    this.DbManager.Update<OpenedModeOption>(opt);
                }
            }
        }

        /// <summary>
        /// Inserts a new option row without checking whether one exists. GetStatisticParameters
        /// only returns the first row it finds.
        /// </summary>
        public void AddOpenedModeOption(string questionRowID)
        {
            if (questionRowID == string.Empty)
                return;
            OpenedModeOption opt = ObjectFactory.Create<OpenedModeOption>();
            // A null from the factory skips the insert.
            if (opt != null)
            {
                opt.QuestionRowID = questionRowID;
                // New open-mode options start with an interval of 1, 0 decimal places and a range
                // of 1 to 9999.
                opt.ClassInterval = 1;
                opt.DecimalPlaces = 0;
                opt.MinAnswer = 1;
                opt.MaxAnswer = 9999;
                ExecuteResult<bool> ret = null;
                lock (this)
                {
                    ret = this.DbManager.Insert<OpenedModeOption>(opt);
                }
                if (ret != null && ret.HasException)
                {
                    // Insert errors are only written to the console.
                    Console.WriteLine(ret.Exception);
                }
            }
        }

        /// <summary>
        /// Deletes every option row of the question, so duplicates from AddOpenedModeOption are
        /// removed as well.
        /// </summary>
        public void RemoveOpenedModeOption(string questionRowID)
        {
            if (!this.IsValidConnection())
                return;
            if (questionRowID == string.Empty)
                return;
            
            string sqlText = string.Empty;
            sqlText = sqlText + "DELETE FROM OpenedModeOption " + Environment.NewLine;
            sqlText = sqlText + " WHERE QuestionRowID = '{0}' " + Environment.NewLine;

            int result = 0;
            lock (this)
            {
                result = (int)this.DbManager.ExecuteNonQuery(string.Format(sqlText, EscapeSqlText(questionRowID)));
            }
        }

        #endregion
        #region [PiorityModeOption Operations]

        /// <summary>
        /// Finds the pair that holds the slide on either axis. The same escaped name fills both
        /// placeholders.
        /// </summary>
        public PiorityModeOption FindPiorityOptions(string slideName)
        {
            if (slideName == string.Empty || !this.IsConnected)
                return null;
            List<PiorityModeOption> Params = null;
            lock (this)
            {
                Params = (List<PiorityModeOption>)this.DbManager.Select<PiorityModeOption>(
                    string.Format("SlideNameX = '{0}' OR SlideNameY = '{0}'", EscapeSqlText(slideName)));
            }
            if (Params == null || Params.Count <= 0)
                return null;
            return Params[0];
        }

        /// <summary>
        /// Checks IsConnected without reconnecting, unlike methods that call IsValidConnection.
        /// </summary>
        public PiorityModeOption GetPiorityOptions(string groupName)
        {
            if (groupName == string.Empty)
                return null;
            if (!this.IsConnected)
                return null;
            
            List<PiorityModeOption> Params = null;
            lock (this)
            {
                Params = (List<PiorityModeOption>)this.DbManager.Select<PiorityModeOption>(
                    string.Format("QuestionGroupName = '{0}'", EscapeSqlText(groupName)));
            }
            if (Params == null || Params.Count <= 0)
                return null;
            return Params[0];
        }

        /// <summary>
        /// Returns every pair, with no connection check and no lock.
        /// </summary>
        public List<PiorityModeOption> GetPiorityOptions()
        {
            List<PiorityModeOption> Params = null;
            Params = (List<PiorityModeOption>)this.DbManager.Select<PiorityModeOption>();
            return Params;
        }

        /// <summary>
        /// Puts a slide on the X side of a chart pair. The pair is found by group name or by slide,
        /// a new one is created when none exists, and the pair is returned.
        /// </summary>
        public PiorityModeOption SetSlideX(string slideName, string groupName)
        {
            if (slideName == string.Empty)
                return null;
            if (!this.IsConnected)
                return null;
            PiorityModeOption opt = null;
            // An empty group name means the pair is looked up by slide, on either axis. A new pair
            // then gets a generated group name.
            if (groupName != string.Empty)
            {
                // A group name with no matching row leads to a new pair that uses the given name.
                opt = this.GetPiorityOptions(groupName);
            }
            else
            {
                opt = this.FindPiorityOptions(slideName);
            }
            if (opt != null)
            {
                // Moving a pair's X slide deletes the question on the previous X slide of the
                // current presentation after the new slide name is stored, so the pair is not
                // deleted with it as one left without slides.
                if (opt.SlideNameX != slideName)
                {
                    // we have to change it and need to writeback
                    string presFullFileName = ProjectService.Instance.CurrentPresentation != null ? ProjectService.Instance.CurrentPresentation.PPTFullFileName : string.Empty;
                    // The old question is looked up before its slide name is overwritten.
                    Question que = Instance.GetQuestion(presFullFileName, opt.SlideNameX);
                    opt.SlideNameX = slideName;
                    lock (this)
                    {
                        this.DbManager.Update<PiorityModeOption>(opt);
                    }
                    if (que != null)
                    {
                        
                        Instance.RemoveQuestion(que);
                    }
                }
            }
            else
            {
                opt = ObjectFactory.Create<PiorityModeOption>();
                if (groupName == string.Empty)
                {
                    opt.QuestionGroupName = this.GetUniqueGroupName();
                }
                else
                {
                    opt.QuestionGroupName = groupName;
                }
                // Only X is set on a new pair. Y keeps whatever the factory gives it until
                // SetSlideY runs.
                opt.SlideNameX = slideName;
                lock (this)
                {
                    this.DbManager.Insert<PiorityModeOption>(opt);
                }
            }
            return opt;
        }

        /// <summary>
        /// Mirror of SetSlideX for the Y side of the pair.
        /// </summary>
        public PiorityModeOption SetSlideY(string slideName, string groupName)
        {
            if (slideName == string.Empty)
                return null;
            if (!this.IsConnected)
                return null;

            PiorityModeOption opt = null;
            if (groupName != string.Empty)
            {
                opt = this.GetPiorityOptions(groupName);
            }
            else
            {
                opt = this.FindPiorityOptions(slideName);
            }
            
            
            if (opt != null)
            {
                // The Y side works the same way: the question on the old Y slide is removed after
                // the new slide is saved.
                if (opt.SlideNameY != slideName)
                {
                    // we have to change it and need to writeback
                    string presFullFileName = ProjectService.Instance.CurrentPresentation != null ? ProjectService.Instance.CurrentPresentation.PPTFullFileName : string.Empty;
                    // Looked up before the old Y name is replaced.
                    Question que = Instance.GetQuestion(presFullFileName, opt.SlideNameY);

                    opt.SlideNameY = slideName;
                    lock (this)
                    {
                        this.DbManager.Update<PiorityModeOption>(opt);
                    }
                    if (que != null)
                    {
                        Instance.RemoveQuestion(que);
                    }
                }
            }
            else
            {
                opt = ObjectFactory.Create<PiorityModeOption>();
                if (groupName == string.Empty)
                {
                    opt.QuestionGroupName = this.GetUniqueGroupName();
                }
                else
                {
                    opt.QuestionGroupName = groupName;
                }
                // Only Y is set on a new pair. X keeps whatever the factory gives it.
                opt.SlideNameY = slideName;
                lock (this)
                {
                    this.DbManager.Insert<PiorityModeOption>(opt);
                }
            }
            return opt;
        }

        /// <summary>
        /// Clears the slide from its group's pair. When the slide is on both sides, only X is
        /// cleared.
        /// </summary>
        public void RemovePiorityModeOption(string questionGroupName, string slideName)
        {
            if (!this.IsValidConnection())
                return;
            // Questions outside any group have an empty group name and stop here.
            if (questionGroupName == string.Empty)
                return;

            PiorityModeOption opt = this.GetPiorityOptions(questionGroupName);
            if (opt != null)
            {
                if (opt.SlideNameX == slideName)
                {
                    opt.SlideNameX = string.Empty;
                }
                else if (opt.SlideNameY == slideName)
                {
                    opt.SlideNameY = string.Empty;
                }
                // A pair whose X and Y slides are both empty is deleted. Otherwise the row is
                // updated with the remaining slide.
                if (opt.SlideNameX == string.Empty && opt.SlideNameY == string.Empty)
                {
                    lock (this)
                    {
                        this.DbManager.Delete<PiorityModeOption>(opt);
                    }
                }
                else
                {
                    lock (this)
                    {
                        this.DbManager.Update<PiorityModeOption>(opt);
                    }
                }
            }
        }

        #endregion

        #region [Other functions]

        public string GetUniqueGroupName()
        {
            // A group name is "G" followed by the time to the millisecond. For example,
            // G20240101120000123. Two calls within the same millisecond give the same name.
            return "G" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }

        /// <summary>
        /// Stores the current answer round of a question in CurrTimes. There is no connection
        /// check, so the manager must already be connected.
        /// </summary>
        public bool SetCurrentAnswerNumber(string questionRowID, int currentAnswerNo)
        {
            string sqlText = string.Empty;
            sqlText += "UPDATE Question ";
            sqlText += "   SET CurrTimes = {0} ";
            sqlText += " WHERE QuestionRowID = '{1}' ";
            string cmd = string.Format(sqlText, currentAnswerNo, EscapeSqlText(questionRowID));
            int stat = (int)this.DbManager.ExecuteNonQuery(cmd);
            // True only when at least one question row was changed.
            return (stat > 0);
        }

        /// <summary>
        /// Stores PlayCounter and returns true only when a row changed, so an unknown id gives
        /// false.
        /// </summary>
        public bool SetCounter(string questionRowID, int counterValue)
        {
            string sqlText = string.Empty;
            sqlText += "UPDATE Question ";
            sqlText += "   SET PlayCounter = {0} ";
            sqlText += " WHERE QuestionRowID = '{1}' ";
            string cmd = string.Format(sqlText, counterValue, EscapeSqlText(questionRowID));
            int stat = (int)this.DbManager.ExecuteNonQuery(cmd);
            return (stat > 0);
        }

        /// <summary>
        /// Returns the X and Y texts of a chart pair. Each entry is the question text of that
        /// slide's question, or a not-set message when the question has no such item, or empty when
        /// the group, slide or question is missing.
        /// </summary>
        public string[] GetXYAxisText(string groupName)
        {
            string[] rtn = new string[] { string.Empty, string.Empty };
            if (string.Empty == groupName)
                return rtn;
            PiorityModeOption opt = this.GetPiorityOptions(groupName);
            if (opt != null)
            {
                string presFullFileName = ProjectService.Instance.CurrentPresentation != null ? ProjectService.Instance.CurrentPresentation.PPTFullFileName : string.Empty;
                // Slides are only looked up in the current presentation.
                Question xAxisQuestion = opt.SlideNameX != string.Empty ? Instance.GetQuestion(presFullFileName, opt.SlideNameX) : null;
                Question yAxisQuestion = opt.SlideNameY != string.Empty ? Instance.GetQuestion(presFullFileName, opt.SlideNameY) : null;

                if (xAxisQuestion != null)
                {
                    List<QuestionItem> qarr1 = this.GetQuestionItems(xAxisQuestion);
                    if (qarr1 != null && qarr1.Count > 0)
                    {
                        // Find returns the first Question-type item in sort order.
                        QuestionItem qitem1 = qarr1.Find(delegate(QuestionItem value)
                        {
                            return value.ItemType == (byte)QuestionItemType.Question;
                        });
                        if (qitem1 != null)
                        {
                            rtn[0] = qitem1.DisplayText;
                        }
                        else
                        {
                            rtn[0] = "[Question is not set].";
                        }
                    }
                    else
                    {
                        rtn[0] = "[Question is not set].";
                    }
                }
                if (yAxisQuestion != null)
                {
                    List<QuestionItem> qarr1 = this.GetQuestionItems(yAxisQuestion);
                    if (qarr1 != null && qarr1.Count > 0)
                    {
                        QuestionItem qitem1 = qarr1.Find(delegate(QuestionItem value)
                        {
                            return value.ItemType == (byte)QuestionItemType.Question;
                        });
                        if (qitem1 != null)
                        {
                            rtn[1] = qitem1.DisplayText;
                        }
                        else
                        {
                            rtn[1] = "[Question is not set].";
                        }
                    }
                    else
                    {
                        rtn[1] = "[Question is not set].";
                    }
                }
            }
            return rtn;
        }

        /// <summary>
        /// Deletes every answer and every registered sender in the file.
        /// </summary>
        public void ClearRegisterAndAnswer()
        {
            if (!this.IsValidConnection())
                return;
            
            lock (this)
            {
                // Answers are deleted before registers, since answers refer to registers by
                // RegisterRowID.
                this.DbManager.ExecuteNonQuery("Delete * From Answer");
                this.DbManager.ExecuteNonQuery("Delete * From Register");
            }
        }

        /// <summary>
        /// Deletes every answer of every question. Registers are kept.
        /// </summary>
        public void ClearAnswers()
        {
            if (!this.IsValidConnection())
                return;

            lock (this)
            {
                this.DbManager.ExecuteNonQuery("Delete * From Answer");
            }
        }


        /// <summary>
        /// Deletes one round's answers for a question. The id is escaped but not checked for empty.
        /// </summary>
        public void ClearAnswers(string questionRowId, Int16 answerNo)
        {
            if (!this.IsValidConnection())
                return;
            lock (this)
            {
                string execSql = string.Empty;
                execSql += "DELETE * From Answer";
                execSql += " WHERE QuestionRowId = '{0}' ";
                execSql += "   AND AnswerNo = {1} ";
                this.DbManager.ExecuteNonQuery(string.Format(execSql, EscapeSqlText(questionRowId), answerNo));
            }
        }

        /// <summary>
        /// Clears a sender's answers for the current slide, then blanks its card, name and gender
        /// while keeping its register row.
        /// </summary>
        public void ResetSender(string group, string address, int answerNo)
        {
            if (!this.IsValidConnection())
                return;

            string cmd = string.Empty;

            this.ResetAnswer(group, address, answerNo);

            cmd = string.Empty;
            cmd += "UPDATE REGISTER  ";
            cmd += " SET CardID = '', FullName = '', Gender = 0";
            cmd += " WHERE GroupName = '{0}' AND Address = '{1}'";
            lock (this)
            {
                this.DbManager.ExecuteNonQuery(string.Format(cmd, EscapeSqlText(group), EscapeSqlText(address)));
            }
        }

        /// <summary>
        /// Deletes the answers of one sender, found by group and address, for the question on the
        /// slide shown in PowerPoint.
        /// </summary>
        public void ResetAnswer(string group, string address, int answerNo)
        {
            if (!this.IsValidConnection())
                return;

            string cmd = string.Empty;
            string quesRowId = string.Empty;
            string slideName = string.Empty;

            // The question is found by the slide currently shown in PowerPoint. With no slide
            // open, the slide name stays empty.
            if (PPTApplication.Instance.Current != null
                && PPTApplication.Instance.Current.Slide != null)
            {
                slideName = PPTApplication.Instance.Current.Slide.SlideName;
            }

            System.Data.DataTable dtView = null;
            cmd = string.Empty;
            // Matches by slide name alone across all presentations, and uses the first row
            // returned.
            cmd += "SELECT QuestionRowID FROM Question WHERE SlideName = '{0}'";
            lock (this)
            {
                dtView = (System.Data.DataTable)this.DbManager.Query(string.Format(cmd, EscapeSqlText(slideName)));
            }
            if (dtView != null
                && dtView.Rows.Count > 0
                && dtView.Rows[0][0] != DBNull.Value)
            {
                try
                {
                    // The first column is read as text. On any error the id falls back to empty.
                    quesRowId = dtView.Rows[0][0].ToString();
                    dtView.Dispose();
                }
                catch 
                { 
                    quesRowId = string.Empty;
                }
            }
            dtView = null;

            // An answerNo of -1 clears all answer rounds for this sender. Any other value limits
            // the subquery to that round.
            if (answerNo == -1)
            {
                cmd = string.Empty;
                cmd += "DELETE FROM ANSWER WHERE ";
                cmd += " RegisterRowID in ";
                cmd += " (";
                // The sender's register rows are matched on group, address and the question id,
                // and their answers are deleted.
                cmd += "   SELECT RegisterRowID FROM Register WHERE GroupName = '{0}' AND Address = '{1}' AND QuestionRowID = '{2}'";
                cmd += " )";
                lock (this)
                {
                    this.DbManager.ExecuteNonQuery(string.Format(cmd, EscapeSqlText(group), EscapeSqlText(address), EscapeSqlText(quesRowId)));
                }
            }
            else
            {
                cmd = string.Empty;
                cmd += "DELETE FROM ANSWER WHERE ";
                cmd += " RegisterRowID in ";
                cmd += " (";
                cmd += "   SELECT RegisterRowID FROM Register WHERE GroupName = '{0}' AND Address = '{1}' AND QuestionRowID = '{2}' and AnswerNo = {3}";
                cmd += " )";
                lock (this)
                {
                    this.DbManager.ExecuteNonQuery(string.Format(cmd, EscapeSqlText(group), EscapeSqlText(address), EscapeSqlText(quesRowId), answerNo));
                }
            }
        }

        /// <summary>
        /// Same as IsValidConnection, but public. It may reconnect as a side effect.
        /// </summary>
        public bool CheckConnection()
        {
            if (!this.IsValidConnection())
                return false; //not connection to db

            return true; // connection

        }

        /// <summary>
        /// Returns true when no team has this name. It returns false for a blank name, when the
        /// file cannot be reached, or when a team already has it.
        /// </summary>
        public bool CheckUpdateName(string Teamname)
        {
            if (Teamname == null
                || Teamname.Trim() == string.Empty)
                return false;
            if (!this.IsValidConnection())
                return false; //not connection to db

            List<Teams> TeamArr = null;
            lock (this)
            {
                TeamArr = (List<Teams>)this.DbManager.Select<Teams>();
            }

            // Team names are compared exactly, so matching is case-sensitive and includes spaces.
            foreach (Teams Team in TeamArr)
            {
                if (Team.TeamName == Teamname)
                {
                    return false; // same name in db found
                }
            }
            return true; // no same name
        }

        public void UpdateName(string TeamName, Int32 TeamID)
        {
            if (!this.IsValidConnection())
                return; //not connection to db

            string Exec = string.Format("Update Teams Set TeamName = '{0}' "
                        , EscapeSqlText(TeamName));
            // The database TeamID is the caller's 0-based index plus 1. For example, index 0
            // updates TeamID 1.
            Exec = Exec + string.Format(" Where TeamID = {0}", TeamID + 1);
            lock (this)
            {
                this.DbManager.ExecuteNonQuery(Exec);
            }
        }

        /// <summary>
        /// Returns every team row, or null when the file cannot be reached.
        /// </summary>
        public List<Teams> GetAllTeam()
        {
            if (!this.IsValidConnection())
                return null;

            List<Teams> teams = null;
            lock (this)
            {
                teams = (List<Teams>)this.DbManager.Select<Teams>();
            }
            return teams;
        }

        /// <summary>
        /// The bonus is stored as text. Teams are matched by name, so every team with that name
        /// receives it.
        /// </summary>
        public void UpdateBonus(string bonus, string teamName)
        {
            if (!this.IsValidConnection())
                return; //not connection to db
            string Exec = string.Format("UPDATE Teams SET Bonus = '{0}' "
                    , EscapeSqlText(bonus));
            Exec = Exec + string.Format(" Where TeamName = '{0}'", EscapeSqlText(teamName));
            lock (this)
            {
                this.DbManager.ExecuteNonQuery(Exec);
            }
        }

        public string GetBonus(Int32 Team)
        {
            if (!this.IsValidConnection())
                return null; //not connection to db
            List<Teams> TeamArr = null;
            lock (this)
            {
                TeamArr = (List<Teams>)this.DbManager.Select<Teams>();
            }

            string Bonus;
            // Team is a 0-based position in the list as returned by Select. It is not a TeamID.
            Bonus = TeamArr[Team].Bonus;


            return Bonus;

        }

        /// <summary>
        /// Sets the Teams text on every register row with this address, whatever its group.
        /// </summary>
        public void AddtoTeams(string address, string Teams)
        {
            if (!this.IsValidConnection())
                return; //not connection to db

            string Exec = string.Format("UPDATE REGISTER SET Teams = '{0}' "
                    , EscapeSqlText(Teams));
            Exec = Exec + string.Format(" Where  Address = '{0}'", EscapeSqlText(address));
            lock (this)
            {
                this.DbManager.ExecuteNonQuery(Exec);
            }
        }

        /// <summary>
        /// Matches on both group and address, unlike AddtoTeams, which matches on address only.
        /// </summary>
        public void DeletefromTeams(string group, string address)
        {
            if (!this.IsValidConnection())
                return; //not connection to db
            string Exec = string.Format("UPDATE REGISTER SET Teams = ''  Where GroupName = '{0}' AND  Address = '{1}'", EscapeSqlText(group), EscapeSqlText(address));
            lock (this)
            {
                this.DbManager.ExecuteNonQuery(Exec);
            }
        }

        /// <summary>
        /// The connection is checked here and again inside ClearRegisterAndAnswer.
        /// </summary>
        public void DeleteSenders()
        {
            if (!this.IsValidConnection())
                return; //not connection to db
            this.ClearRegisterAndAnswer();
        }

        /// <summary>
        /// The connection is checked here and again inside ClearAnswers.
        /// </summary>
        public void DeleteAnswers()
        {
            if (!this.IsValidConnection())
                return; //not connection to db
            this.ClearAnswers();
        }

        /// <summary>
        /// Removes one sender completely, with its answers in every round.
        /// </summary>
        public void DeleteSender(string group, string address)
        {
            if (!this.IsValidConnection())
                return; //not connection to db

            string cmd = string.Empty;

            cmd = string.Empty;
            // This sender's answers are deleted first, then the sender's register row.
            cmd += "DELETE FROM ANSWER WHERE ";
            cmd += " RegisterRowID in ";
            cmd += " (";
            cmd += "   SELECT RegisterRowID FROM Register WHERE GroupName = '{0}' AND Address = '{1}' ";
            cmd += " )";
            lock (this)
            {
                this.DbManager.ExecuteNonQuery(string.Format(cmd, EscapeSqlText(group), EscapeSqlText(address)));
            }

            cmd = string.Empty;
            cmd += "DELETE FROM REGISTER WHERE ";
            cmd += " GroupName = '{0}' AND Address = '{1}' ";
            lock (this)
            {
                this.DbManager.ExecuteNonQuery(string.Format(cmd, EscapeSqlText(group), EscapeSqlText(address)));
            }

        }

        /// <summary>
        /// True when the slide's question has any answer in any round.
        /// </summary>
        public bool HasAnswers(Presentation pres, string slideName)
        {
            bool Result = false;
            if (!this.IsValidConnection())
                return Result;

            // GetQuestion returns null for a null presentation, which makes the result false.
            Question ques = this.GetQuestion(pres, slideName);
            if (ques != null)
            {
                List<Answer> answers = null;
                answers = this.GetAnswers(ques);
                Result = (answers != null && answers.Count > 0);
            }

            return Result;
        }

        /// <summary>
        /// True when the slide's question has answers in the given round.
        /// </summary>
        public bool HasAnswers(Presentation pres, string slideName, int answerNo)
        {
            bool Result = false;
            if (pres == null)
                return Result;
            if (!this.IsValidConnection())
                return Result;

            Question ques = this.GetQuestion(pres, slideName);
            if (ques != null)
            {
                Result = this.HasAnswers(ques, answerNo);
            }

            return Result;
        }

        /// <summary>
        /// Checks one round of a question the caller already has.
        /// </summary>
        public bool HasAnswers(Question ques, int answerNo)
        {
            bool Result = false;
            if (!this.IsValidConnection())
                return Result;
            if (ques != null)
            {
                List<Answer> answers = this.GetAnswers(ques, answerNo);
                Result = (answers != null && answers.Count > 0);
            }
            return Result;
        }

        /// <summary>
        /// Same check as above, keyed by row id. A null or empty id gives false.
        /// </summary>
        public bool HasAnswers(string questionRowId, int answerNo)
        {
            bool Result = false;
            if (!this.IsValidConnection())
                return Result;
            
            if (!(questionRowId == null || questionRowId == string.Empty))
            {
                List<Answer> answers = this.GetAnswers(questionRowId, answerNo);
                Result = (answers != null && answers.Count > 0);
            }
            return Result;
        }

        /// <summary>
        /// An empty where clause selects every row of this view type.
        /// </summary>
        public List<QuestionRegisterAnswer> GetQuestionRegisterAnswerView()
        {
            List<QuestionRegisterAnswer> Result = null;
            if (!this.IsValidConnection())
                return Result;
            string whereClause = string.Empty;
            lock (this)
            {
                Result = (List<QuestionRegisterAnswer>)this.DbManager.Select<QuestionRegisterAnswer>(whereClause);
            }
            return Result;
        }

        /// <summary>
        /// Returns every row of the register-answer view.
        /// </summary>
        public List<RegisterAnswer> GetRegisterAnswerView()
        {
            List<RegisterAnswer> Result = null;
            if (!this.IsValidConnection())
                return Result;
            string whereClause = string.Empty;
            lock (this)
            {
                Result = (List<RegisterAnswer>)this.DbManager.Select<RegisterAnswer>(whereClause);
            }
            return Result;
        }

        /// <summary>
        /// Limits the register-answer view to one round.
        /// </summary>
        public List<RegisterAnswer> GetRegisterAnswerView(int answerNo)
        {
            List<RegisterAnswer> Result = null;
            if (!this.IsValidConnection())
                return Result;
            string whereClause = string.Empty;
            whereClause += string.Format("AnswerNo = {0}", answerNo);
            lock (this)
            {
                Result = (List<RegisterAnswer>)this.DbManager.Select<RegisterAnswer>(whereClause);
            }
            return Result;
        }

        /// <summary>
        /// Returns defaultValue when the column is missing, holds null or DBNull, or cannot be
        /// converted to T.
        /// </summary>
        private T GetData<T>(System.Data.DataRow row, string columnName, T defaultValue)
        {
            T rtn = defaultValue;
            if (row == null
                || row.Table == null
                || row.Table.Columns == null
                || !row.Table.Columns.Contains(columnName)
                || row[columnName] == DBNull.Value
                || row[columnName] == null)
                return rtn;
            object obj = null;
            try
            {
                // ChangeType converts between numeric types, for example an Int16 column read into
                // Int32. Any failure returns defaultValue.
                obj = Convert.ChangeType(row[columnName], typeof(T));
                rtn = (T)obj;
            }
            catch
            {
                rtn = defaultValue;
            }
            return rtn;
        }

        /// <summary>
        /// Builds one QuestionView per question item, joined to its question, with answer counts
        /// and weights computed for each row.
        /// </summary>
        public List<QuestionView> GetQuestionView()
        {
            List<QuestionView> result = null;
            if (!this.IsValidConnection())
                return result;

            string cmd = string.Empty;
            cmd = cmd + "SELECT " + Environment.NewLine;
            cmd = cmd + " B.QuestionRowID, " + Environment.NewLine;
            cmd = cmd + " B.ItemRowID, " + Environment.NewLine;
            cmd = cmd + " A.QuestionType, " + Environment.NewLine;
            cmd = cmd + " A.QuestionGroupName, " + Environment.NewLine;
            cmd = cmd + " A.TimerType, " + Environment.NewLine;
            cmd = cmd + " A.TimeInSecond, " + Environment.NewLine;
            cmd = cmd + " B.ItemType, " + Environment.NewLine;
            cmd = cmd + " B.DisplayText, " + Environment.NewLine;
            cmd = cmd + " B.BulletType, " + Environment.NewLine;
            cmd = cmd + " B.StartNumber, " + Environment.NewLine;
            cmd = cmd + " B.CurrentNumber, " + Environment.NewLine;
            cmd = cmd + " B.ChoiceValue, " + Environment.NewLine;
            cmd = cmd + " A.SortOrder As QSortOrder, " + Environment.NewLine;
            cmd = cmd + " B.SortOrder As ISortOrder " + Environment.NewLine;
            // This is an inner join, so questions with no items do not appear.
            cmd = cmd + "  FROM Question A, QuestionItem B " + Environment.NewLine;
            cmd = cmd + " WHERE A.QuestionRowID = B.QuestionRowID " + Environment.NewLine;
            cmd += Environment.NewLine;
            cmd = cmd + " ORDER BY A.SortOrder, A.QuestionRowID, B.SortOrder" + Environment.NewLine;
            cmd += Environment.NewLine;

            System.Data.DataTable dtView = null;
            ExecuteResult<System.Data.DataTable> res = null;
            lock (this)
            {
                // The join runs under the lock. The count queries below go straight to the manager
                // without it.
                res = this.DbManager.Query(cmd);
            }
            if (res != null && !res.HasException)
            {
                dtView = res.Result;

                int qID = -1;
                string qRowID = null;

                // With no rows, result stays null rather than becoming an empty list.
                if (dtView.Rows != null && dtView.Rows.Count > 0)
                {
                    result = new List<QuestionView>();
                    foreach (System.Data.DataRow res1 in dtView.Rows)
                    {
                        QuestionView view1 = new QuestionView();
                        view1.QuestionRowID = this.GetData<string>(res1, "QuestionRowID", string.Empty);
                        view1.ItemRowID = this.GetData<string>(res1, "ItemRowID", string.Empty);
                        view1.QuestionType = this.GetData<Int16>(res1, "QuestionType", 0);
                        view1.QuestionGroupName = this.GetData<string>(res1, "QuestionGroupName", string.Empty);
                        view1.TimerType = this.GetData<byte>(res1, "TimerType", 0);
                        view1.TimeInSecond = this.GetData<Int32>(res1, "TimeInSecond", 0);
                        view1.ItemType = this.GetData<byte>(res1, "ItemType", 0);
                        view1.DisplayText = this.GetData<string>(res1, "DisplayText", string.Empty);
                        view1.ChoiceValue = this.GetData<decimal>(res1, "ChoiceValue", decimal.Zero);
                        view1.BulletType = this.GetData<Int32>(res1, "BulletType", 0);
                        view1.StartNumber = this.GetData<Int32>(res1, "StartNumber", 0);
                        view1.CurrentNumber = this.GetData<Int32>(res1, "CurrentNumber", 0);

                        // The view's SortOrder is the question's order. The item's own order goes
                        // to QSubID.
                        view1.SortOrder = this.GetData<Int16>(res1, "QSortOrder", 0);
                        // QID goes up by one each time another question appears. The rows arrive
                        // ordered by A.SortOrder and A.QuestionRowID, so all items of one question
                        // share a QID, even where questions share a sort order.
                        if (view1.QuestionRowID != qRowID)
                        {
                            qID = qID + 1;
                            qRowID = view1.QuestionRowID;
                        }
                        // qID starts at -1 and is raised to 0 for the first question, so QID is
                        // 1-based.
                        view1.QID = qID + 1;
                        view1.QSubID = this.GetData<Int16>(res1, "ISortOrder", 0);

                        // A QSubID of zero or less marks the question's own text row. It gets the
                        // total count of answers for the question. Choice rows count only the
                        // answers whose AnswerValue equals their item sort order.
                        if (view1.QSubID <= 0)
                        {
                            string sql1 = string.Empty;
                            sql1 = sql1 + "SELECT COUNT(A.AnswerValue) As TotalAmount " + Environment.NewLine;
                            sql1 = sql1 + "  FROM Answer A " + Environment.NewLine;
                            sql1 = sql1 + " WHERE A.QuestionRowID = '" + EscapeSqlText(view1.QuestionRowID) + "' ";
                            // One extra query runs for each item row, so the cost grows with the
                            // number of items.
                            ExecuteResult<object> tmpView1 = manager.ExecuteScalar(sql1);
                            if (tmpView1 != null && !tmpView1.HasException)
                            {
                                int t = 0;
                                try
                                {
                                    // A null result throws in ToString, which is caught and gives
                                    // 0.
                                    t = System.Convert.ToInt32(tmpView1.Result.ToString());
                                }
                                catch
                                {
                                    t = 0;
                                }
                                view1.Amount = t;
                                view1.Weight = t;
                                view1.TotalAmount = t;
                            }
                        }
                        else
                        {
                            string sql1 = string.Empty;
                            sql1 = sql1 + "SELECT COUNT(A.AnswerValue) As Amount " + Environment.NewLine;
                            sql1 = sql1 + "  FROM Answer A " + Environment.NewLine;
                            sql1 = sql1 + " WHERE A.QuestionRowID = '" + EscapeSqlText(view1.QuestionRowID) + "' ";
                            // AnswerValue is compared as a number with the item's sort order, so
                            // an answer value of 3 counts for the item at position 3.
                            sql1 = sql1 + "   AND A.AnswerValue = " + view1.QSubID.ToString();
                            ExecuteResult<object> tmpView1 = manager.ExecuteScalar(sql1);
                            if (tmpView1 != null && !tmpView1.HasException)
                            {
                                int t;
                                try
                                {
                                    t = System.Convert.ToInt32(tmpView1.Result.ToString());
                                }
                                catch
                                {
                                    t = 0;
                                }
                                view1.Amount = t;
                                // Weight is the count times the choice's sort order. For example,
                                // 4 answers on choice 3 give a weight of 12. TotalAmount is set
                                // only on the question row, so summing it over rows never counts a
                                // question twice.
                                view1.Weight = (decimal)(t * view1.QSubID);
                                view1.TotalAmount = 0;
                            }
                        }
                        result.Add(view1);
                    } // end for
                }
            }

            // The table is disposed only after every view has copied its values out.
            try
            {
                if (dtView != null)
                    dtView.Dispose();
            }
            catch { }
            dtView = null;

            return result;

        }


        #region [Convert Database from v1.07 to v2.00]

        /// <summary>
        /// A missing file returns the input path unchanged. Otherwise the method returns the path
        /// of a new .mcdb2 file next to the source. All rows are copied with their row ids, and
        /// fields missing in v1 are filled with fixed defaults.
        /// </summary>
        public string ConvertFrom(string telretorDbV1FileName)
        {
            // A missing file returns the input path, so callers cannot tell a failure from success
            // just by looking at the result.
            if (!File.Exists(telretorDbV1FileName))
                return telretorDbV1FileName;

            string Result = string.Empty;
            
            // The whole conversion holds this instance's lock. The new instance below has its own
            // lock.
            lock (this)
            {
                List<TelreTor.Domains.V1.Presentation> presentations = null;
                List<TelreTor.Domains.V1.Question> questions = null;
                List<TelreTor.Domains.V1.QuestionItem> questionItems = null;
                List<TelreTor.Domains.V1.Register> registers = null;
                List<TelreTor.Domains.V1.Answer> answers = null;
                
                MsAccessConfig accessCfg = null;
                ConnectionManager v1Mgr = null;

                accessCfg = new MsAccessConfig();
                accessCfg.AutoDetectBroken = false;
                accessCfg.FileName = telretorDbV1FileName;
                v1Mgr = new ConnectionManager();
                v1Mgr.Config = accessCfg;
                v1Mgr.ShareConnection = true;
                // If the v1 file cannot be opened, every list stays null and the new file is still
                // created with no rows.
                if (v1Mgr.Connect())
                {
                    presentations = (List<TelreTor.Domains.V1.Presentation>)v1Mgr.Select<TelreTor.Domains.V1.Presentation>();
                    questions = (List<TelreTor.Domains.V1.Question>)v1Mgr.Select<TelreTor.Domains.V1.Question>();
                    questionItems = (List<TelreTor.Domains.V1.QuestionItem>)v1Mgr.Select<TelreTor.Domains.V1.QuestionItem>();
                    registers = (List<TelreTor.Domains.V1.Register>)v1Mgr.Select<TelreTor.Domains.V1.Register>();
                    answers = (List<TelreTor.Domains.V1.Answer>)v1Mgr.Select<TelreTor.Domains.V1.Answer>();
                    v1Mgr.Disconnect();
                }

                v1Mgr = null;

                string directoryPath = Path.GetDirectoryName(telretorDbV1FileName);
                // For example, quiz.mdb becomes quiz.mcdb2 in the same folder.
                string fileName = Path.GetFileNameWithoutExtension(telretorDbV1FileName) + ".mcdb2";

                Result = Path.Combine(directoryPath, fileName);

                // A separate instance is used so the shared Instance connection stays on its
                // current file.
                TelreTorDatabase telretorDb = new TelreTorDatabase();
                // CreateNewDatabase replaces any existing file at that path, copies the settings
                // and disconnects. The next line opens the file again.
                telretorDb.CreateNewDatabase(Result);
                telretorDb.Connect(Result);

                if (presentations != null)
                {
                    foreach (TelreTor.Domains.V1.Presentation pres in presentations)
                    {
                        Presentation pres2 = ObjectFactory.Create<Presentation>();
                        pres2.PresentationRowID = pres.PresentationRowID;
                        pres2.PPTFullFileName = pres.PPTFullFileName;
                        pres2.SortOrder = pres.SortOrder;

                        bool rslt = false;
                        // The results of the inserts are not checked.
                        rslt = (bool)telretorDb.DbManager.Insert<Presentation>(pres2);
                    }

                }

                if (questions != null)
                {
                    foreach (TelreTor.Domains.V1.Question ques in questions)
                    {
                        Question ques2 = ObjectFactory.Create<Question>();
                        ques2.PresentationRowID = ques.PresentationRowID;
                        ques2.QuestionRowID = ques.QuestionRowID;
                        ques2.QuestionType = (Int16)TelreTor.QuestionType.Single;
                        ques2.SlideName = ques.SlideName;
                        ques2.SortOrder = ques.SortOrder;
                        // Converted questions become single-choice with a 30 second timer, since
                        // v1 has no such fields.
                        ques2.TimeInSecond = 30;
                        ques2.TimerType = 0;
                        ques2.QuestionGroupName = string.Empty;
                        ques2.CurrTimes = 1;
                        ques2.PlayCounter = 0;
                        ques2.SyncStatus = 0;

                        bool rslt = false;
                        rslt = (bool)telretorDb.DbManager.Insert<Question>(ques2);
                    }
                }

                if (questionItems != null)
                {
                    foreach (TelreTor.Domains.V1.QuestionItem item in questionItems)
                    {
                        QuestionItem item2 = ObjectFactory.Create<QuestionItem>();
                        // The v1 value is cast to decimal. Its type is kept as a byte.
                        item2.ChoiceValue = (decimal)item.ChoiceValue;
                        item2.DisplayText = item.DisplayText;
                        item2.ItemRowID = item.ItemRowID;
                        item2.ItemType = Convert.ToByte(item.ItemType);
                        item2.LineIndex = item.ParagraphLineIndex;
                        // A v1 line index of -1 is stored as 0.
                        if (item2.LineIndex == -1)
                        {
                            item2.LineIndex = 0;
                        }
                        item2.QuestionRowID = item.QuestionRowID;
                        item2.ShapeName = item.ControlName;
                        item2.SortOrder = item.SortOrder;
                        item2.BulletType = 0;
                        item2.StartNumber = 0;
                        item2.CurrentNumber = 0;

                        bool rslt = false;
                        rslt = (bool)telretorDb.DbManager.Insert<QuestionItem>(item2);
                    }

                }

                if (registers != null)
                {
                    foreach (TelreTor.Domains.V1.Register reg in registers)
                    {
                        Register reg2 = ObjectFactory.Create<Register>();
                        reg2.Address = reg.Address;
                        reg2.CardID = reg.CardID;
                        reg2.ClientID = reg.ClientID;
                        reg2.FullName = reg.FullName;
                        reg2.Gender = reg.Gender;
                        reg2.GroupName = reg.GroupName;
                        // The v1 EditDate is stored as LastUpdated.
                        reg2.LastUpdated = reg.EditDate;
                        reg2.RegisterRowID = reg.RegisterRowID;

                        bool rslt = false;
                        rslt = (bool)telretorDb.DbManager.Insert<Register>(reg2);
                    }
                }

                if (answers != null)
                {
                    foreach (TelreTor.Domains.V1.Answer ans in answers)
                    {
                        Answer ans2 = ObjectFactory.Create<Answer>();
                        // The answer time is kept as invariant-culture text in year/month/day
                        // order with milliseconds.
                        ans2.AnswerDateTime = ans.EditDate.ToString("yyyy/MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
                        // v1 has a single answer round, so every answer becomes round 1.
                        ans2.AnswerNo = 1;
                        ans2.AnswerValue = (decimal)ans.AnswerValue;
                        ans2.LastUpdated = ans.EditDate;
                        ans2.QuestionRowID = ans.QuestionRowID;
                        ans2.RegisterRowID = ans.RegisterRowID;

                        bool rslt = false;
                        rslt = (bool)telretorDb.DbManager.Insert<Answer>(ans2);
                    }
                }

                // The new file is closed, and Instance stays on whatever file it had before.
                telretorDb.Disconnect();
            }

            return Result;
        }

        // constid = 1001 , constvalue = 2.0
        // constid = 1002 , constvalue = 1337
        // get data from constant table
        public bool IsSupportVersion()
        {
            // Uses IsConnected without reconnecting, so a dropped connection returns false.
            bool result = false;
            if (!this.IsConnected)
                return result;

            // The file is accepted only when both constant rows hold exactly the expected strings.
            // A missing row leaves its value empty, and the check fails.
            string whereClause = "ConstID = 1001 OR ConstID = 1002";
            List<TelreTor.Domains.Constant> constList = (List<TelreTor.Domains.Constant>)this.DbManager.Select<TelreTor.Domains.Constant>(whereClause);
            if (constList != null && constList.Count > 0)
            {
                string ver = string.Empty;
                string cod = string.Empty;
                // If a ConstID appears more than once, the last row read decides its value.
                foreach (TelreTor.Domains.Constant c in constList)
                {
                    if (c.ConstID == 1001)
                    {
                        ver = c.ConstValue;
                    }
                    else if (c.ConstID == 1002)
                    {
                        cod = c.ConstValue;
                    }
                }

                if (ver == "2.0" && cod == "1337")
                {
                    result = true;
                }
            }
            return result;

        }

        #endregion


        #endregion

        #endregion

    }

}
