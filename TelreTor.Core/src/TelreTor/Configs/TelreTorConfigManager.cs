/*
 * Keeps the application's settings as key/value Constant rows in an Access database under the
 * local application data folder. When that file is missing, it rebuilds it from a 7z archive
 * embedded in the assembly. LoadSettings reads every row into the shared _settings list, patches
 * old version rows, then rebuilds the typed sections on Default. Each Get/Save/Restore trio
 * converts one section to and from string rows. The parameterless variants work on _settings and
 * the reused manager connection. SaveSetting edits list items in place before writing them, so
 * rereading _settings afterwards shows the change. Instances are created only through Instance.
 */
#region Using Directives
using System;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Collections.Generic;

using System.Windows.Forms;

using SysLib;
using SysLib.Services;
using SysLib.IO;
using SysLib.Security;
using SysLib.Components;
using SysLib.DataAccess;
using SysLib.DataAccess.Common;
using SysLib.Reflection;
using SysLib.Compressions;
using TelreTor.Domains;
#endregion

namespace TelreTor.Configs
{
    /// <summary>TelreTor 系統設定管理</summary>
    public class TelreTorConfigManager 
        : ServiceBase
    {
        #region Members

        /// <summary>設定檔全域存取</summary>
        private static TelreTorConfigManager _instance = null;

        /// <summary>
        /// Reused by every Connect call; Connect rewrites its FileName each time, so it points at
        /// the path built in the constructor.
        /// </summary>
        private MsAccessConfig accessConfig = null;
        /// <summary>
        /// The connection the parameterless methods pass on; Connect creates it on first use, so it
        /// stays null until something connects.
        /// </summary>
        private ConnectionManager manager = null;
        /// <summary>
        /// In-memory copy of the Constant rows, filled by LoadSettings and null before that; the
        /// no-argument Get and Save methods read it, and SaveSetting changes its items in place.
        /// </summary>
        private List<Constant> _settings = null;

        #endregion

        #region Constant

        /// <summary>
        /// Manifest resource name of the compressed template database that CreateResource writes
        /// out.
        /// </summary>
        private const string TelreTorConfigDb = @"TelreTor.Resources.Databases.TelreTorConfig2.7z";

        #endregion

        #region Private Constructors

        /// <summary>
        /// Private, so instances come only from Instance; it sets the database path and opens
        /// nothing, so LoadSettings must run before settings are usable.
        /// </summary>
        private TelreTorConfigManager()
            : base()
        {
            // The path is LocalApplicationDataDirectory\<application file
            // name>\Configurations\TelreTorSettings.cdb; the folder need not exist yet, since
            // CreateNewConfigDatabase creates it.
            _configDatabaseFileName = Paths.Apps.LocalApplicationDataDirectory
                + @"\" + Paths.Assemblies.ApplicationFileName 
                + @"\Configurations\TelreTorSettings.cdb";
        }//TelreTorConfigManager

        /// <summary>解構子</summary>
        ~TelreTorConfigManager() { this.Disconnect(); }//Destructor

        #endregion

        #region Events

        /// <summary>當讀取設定時執行</summary>
        public event EventHandler OnLoadSettings;

        /// <summary>當儲存設定時執行</summary>
        public event EventHandler OnSaveSettings;

        /// <summary>當預設設定檔改變時執行</summary>
        public event EventHandler OnDefaultConfigChanged;

        /// <summary>當目前使用設定檔改變時執行</summary>
        public event EventHandler OnCurrentConfigChanged;

        #endregion

        #region Invoke Events

        /// <summary>
        /// Each Raise method does nothing without subscribers and otherwise hands the delegate to
        /// DelegateInvoker with this manager as sender and EventArgs.Empty.
        /// </summary>
        private void RaiseOnLoadSettings()
        {
            if (OnLoadSettings != null) DelegateInvoker.Invoke(OnLoadSettings, new object[] { this, EventArgs.Empty });
        }//RaiseOnLoadSettings

        private void RaiseOnSaveSettings()
        {
            if (OnSaveSettings != null) DelegateInvoker.Invoke(OnSaveSettings, new object[] { this, EventArgs.Empty });
        }//RaiseOnSaveSettings

        private void RaiseOnDefaultConfigChanged()
        {
            if (OnDefaultConfigChanged != null) DelegateInvoker.Invoke(OnDefaultConfigChanged, new object[] { this, EventArgs.Empty });
        }//RaiseOnDefaultConfigChanged

        private void RaiseOnCurrentConfigChanged()
        {
            if (OnCurrentConfigChanged != null) DelegateInvoker.Invoke(OnCurrentConfigChanged, new object[] { this, EventArgs.Empty });
        }//RaiseOnCurrentConfigChanged

        #endregion

        /// <summary>
        /// Full path of the settings database, set in the constructor and read by Connect,
        /// CreateNewConfigDatabase, LoadSettings, SaveSettings and RestoreDefaultSettings.
        /// </summary>
        private string _configDatabaseFileName = string.Empty;

        /// <summary>
        /// Scratch location for the template: the archive is written to this name plus .7z, and the
        /// unpacked database is expected at this name before it is moved to the real path.
        /// </summary>
        private static string ResourceOutputFileName
        {
            get { return SysLib.IO.Paths.Apps.LocalApplicationDataDirectory + @"\Temp\TelreTorConfig2.mdb"; }
        }//ResourceOutputFileName

        /// <summary>
        /// Writes the embedded resource to FullFileName + ".7z" and reports whether that archive
        /// exists afterwards. The entry test looks at FullFileName itself. If that file is already
        /// there and AutoOverwrite is false, it returns true at once without writing anything. With
        /// AutoOverwrite it deletes that file first.
        /// </summary>
        private bool CreateResource(string resourceName, string FullFileName, bool AutoOverwrite)
        {
            bool bolResult = false;

            bolResult = File.Exists(FullFileName);

            if (!AutoOverwrite && bolResult) return bolResult;

            if (AutoOverwrite && bolResult)
            {
                //檔案若已經存在，則刪除此檔案
                File.Delete(FullFileName);
            }//if

            string strPath = Path.GetDirectoryName(FullFileName);

            if (!Directory.Exists(strPath))
                Directory.CreateDirectory(strPath);

            // An archive already present is kept as is rather than rewritten from the resource.
            if (!File.Exists(FullFileName + ".7z"))
            {
                Assembly assembly = Assembly.GetAssembly(typeof(TelreTorConfigManager));

                // Null when no resource with this name is embedded; then nothing is written and
                // the method returns false.
                System.IO.Stream rs = assembly.GetManifestResourceStream(resourceName);

                if (rs == null)
                    return false;

                // FileMode.CreateNew throws if the file exists, which the check above has ruled
                // out.
                FileStream fs = new FileStream(FullFileName + ".7z", FileMode.CreateNew);

                // Copies one byte per iteration for rs.Length bytes, which needs a stream whose
                // Length is known; manifest resource streams are seekable.
                for (int index = 0; index < rs.Length; index++)
                {
                    fs.WriteByte((byte)rs.ReadByte());
                }//for

                fs.Flush();
                fs.Close();
                fs = null;
                rs.Close();
                rs = null;
            }//if

            return File.Exists(FullFileName + ".7z");
        }//CreateResource

        /// <summary>
        /// Rebuilds the settings database from the embedded template. It writes the archive to the
        /// temp folder and decompresses it. It then replaces any file at _configDatabaseFileName
        /// with the result and deletes the archive. With an empty path it does nothing.
        /// </summary>
        private void CreateNewConfigDatabase()
        {
            // False, so an unpacked temp file that already exists is not deleted before the
            // archive step.
            bool bolAutoOverwrite = false;
            string FileName = _configDatabaseFileName;

            if (FileName.Length <= 0)
                return;

            // Creates the Configurations folder that the move below needs.
            if (!Directory.Exists(Path.GetDirectoryName(FileName)))
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));

            if (CreateResource(TelreTorConfigDb, ResourceOutputFileName, bolAutoOverwrite))
            {
                // The check below expects the decompressed database at ResourceOutputFileName; if
                // it is not there, nothing is moved and only the archive cleanup runs.
                SevenZipManager.Decompress(ResourceOutputFileName + ".7z");

                string strFullFileName = ResourceOutputFileName;
                

                // The name comparison keeps a file from being moved onto itself when both paths
                // are equal.
                if (File.Exists(ResourceOutputFileName) && strFullFileName != FileName)
                {
                    if (File.Exists(FileName))
                    {
                        // A failed delete is rethrown, so a locked settings file makes this
                        // method, and LoadSettings or RestoreDefaultSettings above it, throw.
                        try
                        {
                            File.Delete(FileName);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }//try
                    }//if

                    // File.Move does not overwrite, hence the delete above; after the move the
                    // temp copy is gone, so a later rebuild unpacks the template again.
                    if (!File.Exists(FileName))
                        File.Move(strFullFileName, FileName);
                }//if
            }//if

            // Removes the archive whether or not the move happened, so a later rebuild writes it
            // afresh from the resource.
            if (File.Exists(ResourceOutputFileName + ".7z"))
                File.Delete(ResourceOutputFileName + ".7z");
        }//CreateNewConfigDatabase

        /// <summary>
        /// Points the shared manager at the settings file and opens it, with AutoDetectBroken off
        /// and ShareConnection on before Connect. The same MsAccessConfig and ConnectionManager
        /// objects are reused, so a caller that passed manager in sees that object become
        /// connected.
        /// </summary>
        private void Connect()
        {
            if (accessConfig == null)
                accessConfig = new MsAccessConfig();

            accessConfig.AutoDetectBroken = false;
            accessConfig.FileName = _configDatabaseFileName;

            if (manager == null)
                manager = new ConnectionManager();

            manager.Config = accessConfig;
            manager.ShareConnection = true;
            manager.Connect();
        }//Connect

        /// <summary>
        /// Does nothing when no connection object has been created yet.
        /// </summary>
        private void Disconnect()
        {
            if (manager != null)
                manager.Disconnect();
        }//Disconnect

        /// <summary>
        /// Reports Running only between OnStart and OnShutdown; no loading or saving method reads
        /// the flag.
        /// </summary>
        protected override ServiceState GetServiceState()
        {
            return (_started ? ServiceState.Running : ServiceState.NotRunning);
        }//GetServiceState

        private bool _started = false;
        protected override void OnStart()
        {
            _started = true;
        }//OnStart

        protected override void OnShutdown()
        {
            _started = false;
        }//OnShutdown

        /// <summary>
        /// Resets every setting by deleting the database file, regenerating it from the template
        /// and reloading. A delete failure here is swallowed. CreateNewConfigDatabase tries the
        /// delete again, and a second failure there is thrown.
        /// </summary>
        public void RestoreDefaultSettings()
        {
            if (_configDatabaseFileName == string.Empty)
                return;

            if (File.Exists(_configDatabaseFileName))
            {
                try
                {
                    File.Delete(_configDatabaseFileName);
                }
                catch { ;/*do nothing*/ }//try
            }//if

            CreateNewConfigDatabase();
            LoadSettings();
        }//RestoreDefaultSettings

        #region Base Methods

        #region InsertConstant

        /// <summary>新增 TelreTorConfig Constant</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="value">Constant 物件</param>
        /// <returns></returns>
        public bool InsertConstant(ConnectionManager connectionManager, Constant value)
        {
            #region 結果宣告

            // Returns true only when the insert ran and reported true. Every other outcome returns
            // false: no open connection, ConstID 0, a null result or an exception result. The last
            // two are also sent to ExceptionManager.
            bool bolResult = false;
            #endregion

            #region 內部變數宣告

            bool needConnectDB = false;
            
            #endregion

            // With no open caller connection, the manager's own connection is opened here and
            // closed before returning. That makes the check below pass only when the caller passed
            // the manager field itself, because Connect opens that object.
            if (connectionManager == null || !connectionManager.IsConnected)
            {
                needConnectDB = true;
                this.Connect();
            }//if

            if (connectionManager == null || !connectionManager.IsConnected)
                return bolResult;

            // A ConstID of 0 is turned away before any database call, closing the connection
            // opened above.
            if (value.ConstID == 0)
            {
                if (needConnectDB)
                    this.Disconnect();

                return bolResult;
            }//if

            ExecuteResult<bool> result = connectionManager.Insert<Constant>(value);

            #region 錯誤處理
            if (result == null)
            {
                ExceptionManager.Instance.Report(
                    "Insert error with null result.",
                    this.GetType(),
                    System.Reflection.MethodBase.GetCurrentMethod()
                    );

                bolResult = false;
            }//if

            else if (result.HasException)
            {
                ExceptionManager.Instance.Report(
                    "Insert error with null result.",
                    result.Exception,
                    this.GetType(),
                    System.Reflection.MethodBase.GetCurrentMethod()
                    );

                bolResult = false;
            }
            else
            {
                bolResult = result.Result;
            }//if
            #endregion

            // Closes only a connection this call opened, leaving a caller's open connection as it
            // was.
            if (needConnectDB)
                this.Disconnect();

            return bolResult;

        }//InsertConstant

        #endregion

        #region UpdateConstant

        /// <summary>修改 TelreTorConfig Constant</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="value">Constant 物件</param>
        /// <returns></returns>
        public bool UpdateConstant(ConnectionManager connectionManager, Constant value)
        {
            #region 結果宣告

            // Same connection handling, ConstID check and error reporting as InsertConstant, but
            // calls Update, so a Constant whose ConstID is 0 is never written.
            bool bolResult = false;

            #endregion

            #region 內部變數宣告

            bool needConnectDB = false;

            #endregion

            if (connectionManager == null || !connectionManager.IsConnected)
            {
                needConnectDB = true;
                this.Connect();
            }//if

            if (connectionManager == null || !connectionManager.IsConnected)
                return bolResult;

            if (value.ConstID == 0)
            {
                if (needConnectDB)
                    this.Disconnect();

                return bolResult;
            }//if

            ExecuteResult<bool> result = connectionManager.Update<Constant>(value);

            #region 錯誤處理
            if (result == null)
            {
                ExceptionManager.Instance.Report(
                    "Update error with null result.",
                    this.GetType(),
                    System.Reflection.MethodBase.GetCurrentMethod()
                    );

                bolResult = false;
            }//if

            else if (result.HasException)
            {
                ExceptionManager.Instance.Report(
                    "Update error with null result.",
                    result.Exception,
                    this.GetType(),
                    System.Reflection.MethodBase.GetCurrentMethod()
                    );

                bolResult = false;
            }
            else
            {
                bolResult = result.Result;
            }//if
            #endregion

            if (needConnectDB)
                this.Disconnect();

            return bolResult;

        }//UpdateConstant

        #endregion

        #region DeleteAll

        /// <summary>刪除所有 TelreTorConfig Constant</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        public void DeleteAll(ConnectionManager connectionManager)
        {
            #region 內部變數宣告

            bool needConnectDB = false;

            #endregion

            if (connectionManager == null || !connectionManager.IsConnected)
            {
                needConnectDB = true;
                this.Connect();
            }//if

            if (connectionManager == null || !connectionManager.IsConnected)
                return;

            // The statement has no WHERE clause, so every row of the Constants table is removed.
            connectionManager.ExecuteNonQuery("DELETE FROM Constants");

            if (needConnectDB)
                this.Disconnect();

        }
        #endregion

        #endregion

        #region DefaultConfigChanged

        /// <summary>當預設設定檔改變時執行</summary>
        public void DefaultConfigChanged()
        {
            RaiseOnDefaultConfigChanged();
        }//DefaultConfigChanged
        #endregion

        #region CurrentConfigChanged

        /// <summary>當使用者設定檔改變時執行</summary>
        public void CurrentConfigChanged()
        {
            RaiseOnCurrentConfigChanged();
        }//CurrentConfigChanged

        #endregion

        #region ConfigChanged

        /// <summary>當任一設定檔改變時執行</summary>
        public void ConfigChanged()
        {
            // Raises both change events, default first, then current.
            RaiseOnDefaultConfigChanged();
            RaiseOnCurrentConfigChanged();
        }//ConfigChanged

        #endregion

        #region CheckVersion

        /// <summary>
        /// Normalizes version rows left by older databases. Version 2.0.4 is rewritten to 2.0, and
        /// its Build is not checked in this pass. Version 2.0 with Build 1200 gives 1200 &lt; 1337,
        /// so Build becomes 1337 and UpdateDate is reset. Missing keys fall back to values that
        /// trigger neither update, and SaveSetting changes only rows that exist.
        /// </summary>
        private void CheckVersion()
        {
            string Version = GetSetting<string>(_settings, "Version", "2.0");
            string Build = GetSetting<string>(_settings, "Build", "1337");
            string UpdateDate = GetSetting<string>(_settings, "UpdateDate", "2011-03-11 07:00");
            bool NeedUpdateVersion = false;
            bool NeedUpdateBuild = false;

            if (Version == "2.0.3" || Version == "2.0.4" || Version == "2.0.5")
            {
                NeedUpdateVersion = true;                
            }
            else if (Version == "2.0")
            {
                // Build must parse as a 32-bit integer here; a non-numeric value makes
                // Convert.ToInt32 throw out of LoadSettings.
                int number = Convert.ToInt32(Build);

                if (number < 1337)
                    NeedUpdateBuild = true;
            }//if

            if (NeedUpdateVersion)
            {
                // Passes manager, which LoadSettings has already opened, so UpdateConstant writes
                // without reconnecting; the matching _settings item changes too.
                SaveSetting<string>(manager, _settings, "Version", "2.0");
            }//if

            if (NeedUpdateBuild)
            {
                SaveSetting<string>(manager, _settings, "Build", "1337");
                SaveSetting<string>(manager, _settings, "UpdateDate", "2011-03-11 07:00");
            }//if

        }//CheckVersion

        #endregion

        #region LoadSettings

        /// <summary>讀取設定檔</summary>
        public void LoadSettings()
        {
            // A missing file is regenerated from the template before connecting.
            if (!File.Exists(_configDatabaseFileName))
                CreateNewConfigDatabase();

            Connect();
           
            // Replaces the whole list; it becomes null if the connection did not open.
            _settings = this.LoadSettings(manager);

            // Runs while the connection is still open, since its writes reuse it.
            CheckVersion();

            Disconnect();

            // Subscribers are notified after the raw list is loaded but before Default's typed
            // sections are rebuilt.
            RaiseOnLoadSettings();

            // The sections are rebuilt between Lock and Unlock, and RaiseEvent is called after
            // Unlock. Each Get...Config() call also assigns the same Default property itself, so
            // every section is set twice with the same object.
            Default.Lock();
            {
                Default.Timer = GetTimerConfig();
                Default.ScoreRule = GetScoreRuleConfig();
                Default.BarChart = GetBarChartConfig();
                Default.PieChart = GetPieChartConfig();
                Default.Network = GetNetworkConfig();
                Default.Password = GetPasswordConfig();
                Default.ProgramOptions = GetProgramOptionsConfig();
            }
            Default.Unlock();
            Default.RaiseEvent();
        }//LoadSettings

        /// <summary>讀取設定檔</summary>        
        /// <param name="connectionManager">ConnectionManager 物件</param>
        public List<Constant> LoadSettings(ConnectionManager connectionManager)
        {
            // Returns null unless the given connection exists and is open; otherwise all Constant
            // rows are selected and cast to List<Constant>.
            List<Constant> constants = null;

            if (connectionManager != null)
            {
                if (connectionManager.IsConnected)
                    constants = (List<Constant>)connectionManager.Select<Constant>();
            }//if

            return constants;
        }//LoadSettings

        #endregion

        #region SaveSettings

        /// <summary>儲存設定檔</summary>
        public void SaveSettings()
        {
            // Writes the whole in-memory list back as updates; with no list loaded it does nothing
            // and raises no event.
            if (!File.Exists(_configDatabaseFileName))
                CreateNewConfigDatabase();

            if (_settings != null)
            {
                // Opening once here means each UpdateConstant call finds the connection open and
                // skips its own connect and disconnect.
                Connect();

                this.SaveSettings(manager, _settings);

                Disconnect();

                RaiseOnSaveSettings();
            }//if
        }//SaveSettings

        /// <summary>儲存設定檔</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="settings">設定值列表</param>
        public void SaveSettings(ConnectionManager connectionManager, List<Constant> settings)
        {
            // Only updates existing rows. Items with ConstID 0 are skipped by UpdateConstant,
            // nothing is inserted or deleted, and each result is ignored.
            if (settings != null && settings.Count > 0)
            {
                if (connectionManager != null)
                {
                    if (connectionManager.IsConnected)
                    {
                        foreach(Constant item in settings)
                        {
                            this.UpdateConstant(connectionManager, item);
                        }//foreach
                    }//if
                }//if
            }//if
        }//SaveSettings

        #endregion

        #region CopySettings

        /// <summary>複製目前設定值</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        public void CopySettings(ConnectionManager connectionManager)
        {
            // Rereads this manager's own database first, so the copy reflects the file rather than
            // the current in-memory list.
            this.LoadSettings();

            bool needConnectDB = false;

            if (connectionManager == null || !connectionManager.IsConnected)
            {
                needConnectDB = true;
                this.Connect();
            }//if

            if (_settings == null || _settings.Count <= 0)
                return;

            if (connectionManager == null || !connectionManager.IsConnected)
                return;

            // The target table is cleared before the inserts. It ends with the rows loaded above,
            // less any whose ConstID is 0 or whose insert fails.
            this.DeleteAll(connectionManager);

            for (int i = 0; i < _settings.Count; i++)
            {
                this.InsertConstant(connectionManager, _settings[i]);
            }//for

            if (needConnectDB)
                this.Disconnect();

        }//CopySettings

        #endregion

        #region Get / Set / Read Settings

        #region GetSetting

        /// <summary>取得設定值</summary>
        /// <param name="key">key 值</param>
        public Constant GetSetting(string key)
        {
            return GetSetting(_settings, key);
        }//GetSetting

        /// <summary>取得設定值</summary>
        /// <param name="settings">設定值列表</param>
        /// <param name="key">key 值</param>        
        public Constant GetSetting(List<Constant> settings, string key)
        {
            // Returns the first item whose key matches after trimming both sides and ignoring
            // case, e.g. " timertype " finds "TimerType". A null or empty list, or a key that is
            // blank after trimming, gives null.
            Constant result = null;

            string sKey = key.Trim().ToLower();

            if (settings == null || settings.Count <= 0 || sKey == string.Empty)
                return result;

            result = settings.Find(delegate(Constant value)
            {
                return
                    string.Compare(value.ConstKey.Trim(), sKey, true) == 0;
            });

            return result;
        }//GetSetting

        #endregion

        #region GetSetting<T>

        /// <summary>取得設定值</summary>
        /// <typeparam name="T">T</typeparam>
        /// <param name="key">key 值</param>
        /// <param name="defaultValue">若發生錯誤時回傳的預設值</param>       
        public T GetSetting<T>(string key, T defaultValue)
        {
            return GetSetting<T>(_settings, key, defaultValue);
        }//GetSetting

        /// <summary>取得設定值</summary>
        /// <typeparam name="T">T</typeparam>
        /// <param name="settings">設定值列表</param>
        /// <param name="key">key 值</param>
        /// <param name="defaultValue">若發生錯誤時回傳的預設值</param>        
        public T GetSetting<T>(List<Constant> settings, string key, T defaultValue)
        {
            // Falls back to defaultValue when the key is missing or the stored value cannot be
            // converted to T. Example: TimeInSecond stored as -5 and read as uint makes
            // Convert.ChangeType throw an overflow, so 30 is returned.
            Constant constant = GetSetting(settings, key);

            if (constant == null)
                return defaultValue;

            Type type = typeof(T);

            object obj = null;

            try
            {
                obj = Convert.ChangeType(constant.ConstValue, type);
            }
            catch
            {
                obj = null;
            }//try

            if (obj == null)
                return defaultValue;

            return (T)obj;
        }//GetSetting

        #endregion

        #region SaveSetting

        /// <summary>存入設定值</summary>
        /// <param name="key">key 值</param>
        /// <param name="value">設定值</param>
        public void SaveSetting(string key, string value)
        {
            // Uses the shared manager; if it is closed, UpdateConstant opens and closes it around
            // the single write. If no connection has been created yet, the write is skipped,
            // though the in-memory value is still changed.
            SaveSetting(manager, _settings, key, value);
        }//SaveSetting

        /// <summary>存入設定值</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="settings">設定值列表</param>
        /// <param name="key">key 值</param>
        /// <param name="value">設定值</param>
        public void SaveSetting(ConnectionManager connectionManager, List<Constant> settings, string key, string value)
        {
            // Only existing keys are saved; a missing key is ignored without adding a row. The
            // found item is changed in place, so the in-memory list is updated whether or not the
            // database write succeeds.
            Constant constant = GetSetting(settings, key);

            if (constant == null)
                return;

            constant.ConstValue = value;
            UpdateConstant(connectionManager, constant);

        }//SaveSetting

        #endregion

        #region SaveSetting<T>

        /// <summary>存入設定值</summary>
        /// <typeparam name="T">T</typeparam>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="settings">設定值列表</param>
        /// <param name="key">key 值</param>
        /// <param name="value">設定值</param>
        public void SaveSetting<T>(ConnectionManager connectionManager, List<Constant> settings, string key, T value)
        {
            SaveSetting<T>(connectionManager, settings, key, value, string.Empty);
        }//SaveSetting

        /// <summary>存入設定值</summary>
        /// <typeparam name="T">T</typeparam>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="settings">設定值列表</param>
        /// <param name="key">key 值</param>
        /// <param name="value">設定值</param>
        /// <param name="defaultValue">若發生錯誤時回傳的預設值</param>
        public void SaveSetting<T>(ConnectionManager connectionManager, List<Constant> settings, string key, T value, string defaultValue)
        {
            // defaultValue is stored only when value is null or Convert.ToString throws. For value
            // types such as byte or decimal, value is never null, so the fallback strings passed
            // by the Save...Config methods apply only on a conversion error.
            string strValue = defaultValue;

            if (value != null)
            {
                try
                {
                    strValue = Convert.ToString(value);
                }
                catch
                {
                    strValue = defaultValue;
                }//try
            }//if

            SaveSetting(connectionManager, settings, key, strValue);
        }//SaveSetting

        #endregion

        #region Timer


        /// <summary>讀取/計時器設定</summary>        
        public TimerConfig GetTimerConfig()
        {
            // Each parameterless Get...Config here builds from _settings, stores the result on
            // Default and returns it, so reading also refreshes Default.
            Default.Timer = GetTimerConfig(_settings);
            return Default.Timer;
        }//GetTimerConfig

        /// <summary>讀取/計時器設定</summary>
        /// <param name="settings">設定值列表</param>
        public TimerConfig GetTimerConfig(List<Constant> settings)
        {
            // A null list gives null rather than a config of defaults.
            if (settings == null)
                return null;

            // Missing or unconvertible values fall back to TimerType 0 and 30 seconds.
            byte byteTimeType = GetSetting<byte>(settings, "TimerType", 0);
            uint uintSeconds = GetSetting<uint>(settings, "TimeInSecond", 30);
            
            return new TimerConfig(byteTimeType, uintSeconds);
        }//GetTimerConfig

        /// <summary>儲存/計時器設定</summary>
        /// <param name="value">TimerConfig 物件</param>
        public void SaveTimerConfig(TimerConfig value)
        {
            if (value == null)
                return;

            // Each parameterless Save...Config writes through manager and _settings, then rereads
            // _settings to refresh Default. The reread sees the new values because SaveSetting
            // changed the list items in place.
            SaveTimerConfig(manager, _settings, value);

            Default.Timer = GetTimerConfig();
        }//SaveTimerConfig

        /// <summary>儲存/計時器設定</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="settings">設定值列表</param>
        /// <param name="value">TimerConfig 物件</param>
        public void SaveTimerConfig(ConnectionManager connectionManager, List<Constant> settings, TimerConfig value)
        {
            if (value == null) return;

            // Stored as their string forms, e.g. 45 seconds becomes "45" under TimeInSecond.
            byte byteTimeType = value.GetTimeType();
            uint uintSeconds = value.GetTimeInSecond();

            SaveSetting<byte>(connectionManager, settings,
                "TimerType", byteTimeType, "0");

            SaveSetting<uint>(connectionManager, settings,
                "TimeInSecond", uintSeconds, "30");

        }//SaveTimerConfig

        /// <summary>回復/計時器預設值</summary>
        public void RestoreTimerConfig()
        {
            // Restoring writes TimerConfig.Default through the same save path, then refreshes
            // Default.
            RestoreTimerConfig(manager, _settings);

            Default.Timer = GetTimerConfig();
        }//RestoreTimerConfig

        /// <summary>回復/計時器預設值</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="settings">設定值列表</param>
        public void RestoreTimerConfig(ConnectionManager connectionManager, List<Constant> settings)
        {
            this.SaveTimerConfig(connectionManager, settings, TimerConfig.Default);
        }//RestoreTimerConfig

        #endregion

        #region Score Rule

        /// <summary>讀取/配分規則</summary>        
        public ScoreRuleConfig GetScoreRuleConfig()
        {
            Default.ScoreRule = GetScoreRuleConfig(_settings);
            return Default.ScoreRule;
        }//GetScoreRuleConfig

        /// <summary>讀取/配分規則</summary>
        /// <param name="settings">設定值列表</param>
        public ScoreRuleConfig GetScoreRuleConfig(List<Constant> settings)
        {
            if (settings == null)
                return null;

            string strDefaultRule = GetSetting<string>(settings, "DefaultRule", "Standard");

            // Missing or unconvertible numbers fall back to 1 for CorrectValue and 0 for
            // IncorrectValue and PenaltyValue.
            decimal decCorrentValue = GetSetting<decimal>(settings, "CorrectValue", 1m);

            decimal decInCorrentValue = GetSetting<decimal>(settings, "IncorrectValue", 0m);

            decimal decPenaltyValue = GetSetting<decimal>(settings, "PenaltyValue", 0m);

            string strChoiceValues = GetSetting<string>(settings, "ChoiceValues", string.Empty);

            // An empty ChoiceValues row and a missing one are treated alike and replaced by the
            // string form of ConfigConsts.DEFAULT_CHOICE_VALUES.
            if (strChoiceValues == string.Empty)
                strChoiceValues = ConfigUtils.ChoiceValuesToString(ConfigConsts.DEFAULT_CHOICE_VALUES);


            return new ScoreRuleConfig(strDefaultRule, decCorrentValue, decInCorrentValue, decPenaltyValue, strChoiceValues);
        }//GetScoreRuleConfig

        /// <summary>儲存/配分規則</summary>
        /// <param name="value">ScoreRuleConfig 物件</param>
        public void SaveScoreRuleConfig(ScoreRuleConfig value)
        {
            if (value == null)
                return;

            SaveScoreRuleConfig(manager, _settings, value);

            Default.ScoreRule = GetScoreRuleConfig();
        }//SaveScoreRuleConfig

        /// <summary>儲存/配分規則設定</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="settings">設定值列表</param>
        /// <param name="value">ScoreRuleConfig 物件</param>
        public void SaveScoreRuleConfig(ConnectionManager connectionManager, List<Constant> settings, ScoreRuleConfig value)
        {
            if (value == null) return;

            // The rule mode comes from GetRuleMode and the choice values from
            // GetChoiceValuesString, the string forms the reader above reads back.
            string strRuleMode = value.GetRuleMode();
            decimal decCorrentValue = value.CorrectValue;
            decimal decInCorrentValue = value.IncorrectValue;

            decimal decPenaltyValue = value.PenaltyValue;

            string strChoiceValues = value.GetChoiceValuesString();

            SaveSetting<string>(connectionManager, settings, "DefaultRule", strRuleMode, "Standard");
            SaveSetting<decimal>(connectionManager, settings, "CorrectValue", decCorrentValue, "1");
            SaveSetting<decimal>(connectionManager, settings, "IncorrectValue", decInCorrentValue, "0");
            SaveSetting<decimal>(connectionManager, settings, "PenaltyValue", decPenaltyValue, "0");
            // An empty choice string saved here reads back as the default choice values.
            SaveSetting<string>(connectionManager, settings, "ChoiceValues", strChoiceValues);
        }//SaveScoreRuleConfig

        /// <summary>回復/配分規則預設值</summary>
        public void RestoreScoreRuleConfig()
        {
            RestoreScoreRuleConfig(manager, _settings);

            Default.ScoreRule = GetScoreRuleConfig();
        }//RestoreScoreRuleConfig

        /// <summary>回復/配分規則預設值</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="settings">設定值列表</param>
        public void RestoreScoreRuleConfig(ConnectionManager connectionManager, List<Constant> settings)
        {
            this.SaveScoreRuleConfig(connectionManager, settings, ScoreRuleConfig.Default);
        }//RestoreScoreRuleConfig

        #endregion

        #region GetBarChartConfig

        /// <summary>讀取/長條圖設定</summary>        
        public BarChartConfig GetBarChartConfig()
        {
            Default.BarChart = GetBarChartConfig(_settings);
            return Default.BarChart;
        }//GetBarChartConfig

        /// <summary>讀取/長條圖設定</summary>
        /// <param name="settings">設定值列表</param>
        public BarChartConfig GetBarChartConfig(List<Constant> settings)
        {
            if (settings == null) return null;

            string strBarFont = GetSetting<string>(settings, "BarFont", string.Empty);
            string strBarForeColor = GetSetting<string>(settings, "BarForeColor", string.Empty);
            string strBarBackColor = GetSetting<string>(settings, "BarBackColor", string.Empty);

            // Empty strings select the ConfigConsts defaults. Non-empty ones are parsed by
            // ConfigUtils, so the stored text must be in the form FontToString and ColorToString
            // produce.
            Font barFont = (strBarFont != string.Empty ? ConfigUtils.StringToFont(strBarFont) : ConfigConsts.DEFAULT_BAR_CHART_FONT);
            Color clrBarForeColor = (strBarForeColor != string.Empty ? ConfigUtils.StringToColor(strBarForeColor) : ConfigConsts.DEFAULT_FORECOLOR);
            Color clrBarBackColor = (strBarBackColor != string.Empty ? ConfigUtils.StringToColor(strBarBackColor) : ConfigConsts.DEFAULT_BACKCOLOR);

            return new BarChartConfig(barFont, clrBarForeColor, clrBarBackColor);            
        }//GetBarChartConfig

        /// <summary>儲存/長條圖設定</summary>
        /// <param name="value">BarChartConfig 物件</param>
        public void SaveBarChartConfig(BarChartConfig value)
        {
            if (value == null)
                return;

            SaveBarChartConfig(manager, _settings, value);

            Default.BarChart = GetBarChartConfig();
        }//SaveBarChartConfig

        /// <summary>儲存/長條圖設定</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="settings">設定值列表</param>
        /// <param name="value">BarChartConfig 物件</param>
        public void SaveBarChartConfig(ConnectionManager connectionManager, List<Constant> settings, BarChartConfig value)
        {
            if (value == null) return;

            // Converted with ConfigUtils so GetBarChartConfig can parse them back.
            string strFont = ConfigUtils.FontToString(value.Font);
            string strForeColor = ConfigUtils.ColorToString(value.ForeColor);
            string strBackColor = ConfigUtils.ColorToString(value.BackColor);

            SaveSetting<string>(connectionManager, settings,
                "BarFont", strFont);

            SaveSetting<string>(connectionManager, settings,
                "BarForeColor", strForeColor);

            SaveSetting<string>(connectionManager, settings,
                "BarBackColor", strBackColor);

        }//SaveBarChartConfig

        /// <summary>回復/長條圖預設值</summary>
        public void RestoreBarChartConfig()
        {
            RestoreBarChartConfig(manager, _settings);

            Default.BarChart = GetBarChartConfig();
        }//RestoreBarChartConfig

        /// <summary>回復/長條圖預設值</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="settings">設定值列表</param>
        public void RestoreBarChartConfig(ConnectionManager connectionManager, List<Constant> settings)
        {
            this.SaveBarChartConfig(connectionManager, settings, BarChartConfig.Default);
        }//RestoreBarChartConfig

        #endregion

        #region GetPieConfig

        /// <summary>讀取/圓餅圖設定</summary>        
        public PieChartConfig GetPieChartConfig()
        {
            Default.PieChart = GetPieChartConfig(_settings);
            return Default.PieChart;
        }//GetPieChartConfig

        /// <summary>讀取/圓餅圖設定</summary>
        /// <param name="settings">設定值列表</param>
        public PieChartConfig GetPieChartConfig(List<Constant> settings)
        {
            if (settings == null)
                return null;

            string strPieFont = GetSetting<string>(settings, "PieFont", string.Empty);
            string strPieForeColor = GetSetting<string>(settings, "PieForeColor", string.Empty);
            string strPieBackColors = GetSetting<string>(settings, "PieBackColors", string.Empty);

            Font pieFont = (strPieFont != string.Empty ? ConfigUtils.StringToFont(strPieFont) : ConfigConsts.DEFAULT_PIE_CHART_FONT);
            Color clrForeColor = (strPieForeColor != string.Empty ? ConfigUtils.StringToColor(strPieForeColor) : ConfigConsts.DEFAULT_FORECOLOR);
            // Background colors are kept as one string holding the whole array, parsed by
            // StringToColorArray; an empty string gives ConfigConsts.DEFAULT_BACKCOLORS.
            Color[] clrBackColors = (strPieBackColors != string.Empty ? ConfigUtils.StringToColorArray(strPieBackColors) : ConfigConsts.DEFAULT_BACKCOLORS);

            return new PieChartConfig(pieFont, clrForeColor, clrBackColors);
        }//GetPieChartConfig

        /// <summary>儲存/圓餅圖設定</summary>
        /// <param name="value">PieChartConfig 物件</param>
        public void SavePieChartConfig(PieChartConfig value)
        {
            if (value == null)
                return;

            SavePieChartConfig(manager, _settings, value);

            Default.PieChart = GetPieChartConfig();
        }//SavePieChartConfig

        /// <summary>儲存/圓餅圖設定</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="settings">設定值列表</param>
        /// <param name="value">PieChartConfig 物件</param>
        public void SavePieChartConfig(ConnectionManager connectionManager, List<Constant> settings, PieChartConfig value)
        {
            if (value == null)
                return;

            string strPieFont = ConfigUtils.FontToString(value.Font);
            string strPieForeColor = ConfigUtils.ColorToString(value.ForeColor);
            // BackColors is turned into an array before encoding, matching what StringToColorArray
            // reads.
            string strPieBackColors = ConfigUtils.ColorArrayToString(value.BackColors.ToArray());

            SaveSetting<string>(connectionManager, settings,
                "PieFont", strPieFont);

            SaveSetting<string>(connectionManager, settings,
                "PieForeColor", strPieForeColor);

            SaveSetting<string>(connectionManager, settings,
                "PieBackColors", strPieBackColors);

        }//SavePieChartConfig

        /// <summary>回復/圓餅圖預設值</summary>
        public void RestorePieChartConfig()
        {
            RestorePieChartConfig(manager, _settings);

            Default.PieChart = GetPieChartConfig();
        }//RestorePieChartConfig

        /// <summary>回復/圓餅圖預設值</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="settings">設定值列表</param>
        public void RestorePieChartConfig(ConnectionManager connectionManager, List<Constant> settings)
        {
            this.SavePieChartConfig(connectionManager, settings, PieChartConfig.Default);
        }//RestorePieChartConfig

        #endregion

        #region DatabaseInfo

        /// <summary>讀取/關於資料庫資訊</summary>        
        public DatabaseInfoConfig GetDatabaseInfoConfig()
        {
            // Unlike the other sections, this read does not update Default.
            return GetDatabaseInfoConfig(_settings);
        }//GetDatabaseInfoConfig

        /// <summary>讀取/關於資料庫資訊</summary>
        /// <param name="settings">設定值列表</param>
        public DatabaseInfoConfig GetDatabaseInfoConfig(List<Constant> settings)
        {
            if (settings == null)
                return null;

            // These fallbacks, 2.0.5 and build 1225, differ from the ones CheckVersion uses, so
            // with the rows missing this reports these values.
            string strVersion = GetSetting<string>(settings, "Version", "2.0.5");

            string strBuild = GetSetting<string>(settings, "Build", "1225");

            string strUpdateDate = GetSetting<string>(settings, "UpdateDate", "2011-02-28 23:00");

            return new DatabaseInfoConfig(strVersion, strBuild, strUpdateDate);
        }//GetDatabaseInfoConfig
        #endregion

        #region GetNetworkConfig

        /// <summary>讀取/網路設定</summary>        
        public NetworkConfig GetNetworkConfig()
        {
            Default.Network = GetNetworkConfig(_settings);
            return Default.Network;
        }//GetNetworkConfig

        /// <summary>讀取/網路設定</summary>
        /// <param name="settings">設定值列表</param>
        public NetworkConfig GetNetworkConfig(List<Constant> settings)
        {
            if (settings == null)
                return null;

            // The host name is read from the Phase2RoomServerName key, defaulting to
            // ConfigConsts.DEFAULT_ROOMSERVER.
            string strRoomServerHostName = GetSetting<string>(settings, "Phase2RoomServerName", ConfigConsts.DEFAULT_ROOMSERVER);
            // Conversion to bool accepts "True" or "False" in any case; a value such as "1" fails
            // and gives false.
            bool bolUsedLocalRoomServer = GetSetting<bool>(settings, "UsedLocalRoomServer", false);

            return new NetworkConfig(strRoomServerHostName, bolUsedLocalRoomServer);
        }//GetNetworkConfig

        /// <summary>存入/網路設定</summary>
        /// <param name="value">NetworkConfig 物件</param>
        public void SaveNetworkConfig(NetworkConfig value)
        {
            if (value == null)
                return;

            this.SaveNetworkConfig(manager, _settings, value);

            Default.Network = GetNetworkConfig();
        }//SaveNetworkConfig

        /// <summary>存入/網路設定</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="settings">設定值列表</param>
        /// <param name="value">NetworkConfig 物件</param>
        public void SaveNetworkConfig(ConnectionManager connectionManager, List<Constant> settings, NetworkConfig value)
        {
            if (value == null) return;

            string strRoomServerHostName = value.RoomServerHostName;
            bool bolUsedLocalRoomServer = value.UsedLocalRoomServer;

            SaveSetting<string>(connectionManager, settings, 
                "Phase2RoomServerName", strRoomServerHostName);

            // A bool is stored as "True" or "False", which the reader parses back.
            SaveSetting<bool>(connectionManager, settings,
                "UsedLocalRoomServer", bolUsedLocalRoomServer);
        }//SaveNetworkConfig

        /// <summary>回復/網路預設值</summary>
        public void RestoreNetworkConfig()
        {
            this.RestoreNetworkConfig(manager, _settings);

            Default.Network = GetNetworkConfig();
        }//RestoreNetworkConfig

        /// <summary>回復/網路預設值</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="settings">設定值列表</param>
        public void RestoreNetworkConfig(ConnectionManager connectionManager, List<Constant> settings)
        {
            this.SaveNetworkConfig(connectionManager, settings, NetworkConfig.Default);
        }//RestoreNetworkConfig

        #endregion

        #region GetPasswordConfig

        /// <summary>讀取/廣播密碼設定</summary>        
        public PasswordConfig GetPasswordConfig()
        {
            Default.Password = GetPasswordConfig(_settings);
            return Default.Password;
        }//GetPasswordConfig

        /// <summary>讀取/廣播密碼設定</summary>
        /// <param name="settings">設定值列表</param>
        public PasswordConfig GetPasswordConfig(List<Constant> settings)
        {
            if (settings == null)
                return null;

            // All four parts default to empty strings when missing.
            string strBuilding = GetSetting<string>(settings, "Building", string.Empty);

            string strFloor = GetSetting<string>(settings, "Floor", string.Empty);

            string strRoomNumber = GetSetting<string>(settings, "RoomNumber", string.Empty);

            string strPassword = GetSetting<string>(settings, "Password", string.Empty);


            return new PasswordConfig(strBuilding, strFloor, strRoomNumber, strPassword);
        }//GetPasswordConfig

        /// <summary>儲存/廣播密碼設定</summary>
        /// <param name="value">PasswordConfig 物件</param>
        public void SavePasswordConfig(PasswordConfig value)
        {
            if (value == null)
                return;

            SavePasswordConfig(manager, _settings, value);

            Default.Password = GetPasswordConfig();
        }//SavePasswordConfig

        /// <summary>儲存/廣播密碼設定</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="settings">設定值列表</param>
        /// <param name="value">PasswordConfig 物件</param>
        public void SavePasswordConfig(ConnectionManager connectionManager, List<Constant> settings, PasswordConfig value)
        {
            if (value == null) return;

            string strBuilding = value.Building;
            string strFloor = value.Floor;
            // The Room property is stored under the RoomNumber key that GetPasswordConfig reads.
            string strRoom = value.Room;
            string strPassword = value.Password;

            SaveSetting<string>(connectionManager, settings, "Building", strBuilding);
            SaveSetting<string>(connectionManager, settings, "Floor", strFloor);
            SaveSetting<string>(connectionManager, settings, "RoomNumber", strRoom);
            SaveSetting<string>(connectionManager, settings, "Password", strPassword);

        }//SavePasswordConfig

        /// <summary>回復/廣播密碼預設值</summary>
        public void RestorePasswordConfig()
        {
            RestorePasswordConfig(manager, _settings);

            Default.Password = GetPasswordConfig();
        }//RestorePasswordConfig

        /// <summary>回復/廣播密碼預設值</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="settings">設定值列表</param>
        public void RestorePasswordConfig(ConnectionManager connectionManager, List<Constant> settings)
        {
            this.SavePasswordConfig(connectionManager, settings, PasswordConfig.Default);
        }//RestorePasswordConfig

        #endregion

        #region GetProgramOptionsConfig

        /// <summary>讀取/系統設定</summary>        
        public ProgramOptionsConfig GetProgramOptionsConfig()
        {
            Default.ProgramOptions = GetProgramOptionsConfig(_settings);
            return Default.ProgramOptions;
        }//GetProgramOptionsConfig

        /// <summary>讀取/系統設定</summary>
        /// <param name="settings">設定值列表</param>
        public ProgramOptionsConfig GetProgramOptionsConfig(List<Constant> settings)
        {
            if (settings == null)
                return null;

            // Defaults are "Dialog" mode with both flags true.
            string strQuestionTypeSelectionMode = GetSetting<string>(settings, "QuestionTypeSelectionMode", "Dialog");

            bool bolShowAutoMarkChoiceDialog = GetSetting<bool>(settings, "ShowAutoMarkChoiceDialog", true);

            // Read from the AutoMarkBulletToChoice key, the same key the save below writes.
            bool bolAutoMarkChoiceToChoice = GetSetting<bool>(settings, "AutoMarkBulletToChoice", true);

            return new ProgramOptionsConfig(strQuestionTypeSelectionMode, bolShowAutoMarkChoiceDialog, bolAutoMarkChoiceToChoice);
        }//GetProgramOptionsConfig

        /// <summary>儲存/程式選項設定</summary>
        /// <param name="value">ProgramOptionsConfig 物件</param>
        public void SaveProgramOptionsConfig(ProgramOptionsConfig value)
        {
            if (value == null)
                return;

            SaveProgramOptionsConfig(manager, _settings, value);

            Default.ProgramOptions = GetProgramOptionsConfig();
        }//SaveProgramOptionsConfig

        /// <summary>儲存/程式選項設定</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="settings">設定值列表</param>
        /// <param name="value">ProgramOptionsConfig 物件</param>
        public void SaveProgramOptionsConfig(ConnectionManager connectionManager, List<Constant> settings, ProgramOptionsConfig value)
        {
            if (value == null) return;

            // The mode is written as the string from GetQuestionTypeSelectionMode and read back as
            // a string.
            string strQuestionTypeSelectionMode = value.GetQuestionTypeSelectionMode();

            bool bolShowAutoMarkChoiceDialog = value.ShowAutoMarkChoiceDialog;
            bool bolAutoMarkChoiceToChoice = value.AutoMarkBulletToChoice;

            SaveSetting<string>(connectionManager, settings,
                "QuestionTypeSelectionMode", strQuestionTypeSelectionMode);

            SaveSetting<bool>(connectionManager, settings,
                "ShowAutoMarkChoiceDialog", bolShowAutoMarkChoiceDialog);

            SaveSetting<bool>(connectionManager, settings,
                "AutoMarkBulletToChoice", bolAutoMarkChoiceToChoice);

        }//SaveProgramOptionsConfig

        /// <summary>回復/程式選項預設值</summary>
        public void RestoreProgramOptionsConfig()
        {
            this.RestoreProgramOptionsConfig(manager, _settings);

            Default.ProgramOptions = GetProgramOptionsConfig();
        }//RestoreProgramOptionsConfig

        /// <summary>回復/程式選項預設值</summary>
        /// <param name="connectionManager">ConnectionManager 物件</param>
        /// <param name="settings">設定值列表</param>
        public void RestoreProgramOptionsConfig(ConnectionManager connectionManager, List<Constant> settings)
        {
            this.SaveProgramOptionsConfig(connectionManager, settings, ProgramOptionsConfig.Default);
        }//RestoreProgramOptionsConfig

        #endregion

        #endregion

        #region Properties

        #region Instance

        /// <summary>設定檔全域存取</summary>
        public static TelreTorConfigManager Instance
        {
            get
            {
                // Created lazily on first access; the constructor does not touch the database, so
                // callers still need LoadSettings.
                if (_instance == null)
                {
                    lock (typeof(TelreTorConfigManager))
                    {
                        _instance = new TelreTorConfigManager();
                    }
                }
                return _instance;
            }
        }

        #endregion

        #region Settings

        /// <summary>設定值列表</summary>
        public List<Constant> Settings { get { return _settings; } }

        #endregion

        #region Default

        /// <summary>
        /// Holds the typed sections rebuilt by LoadSettings and by each Get, Save and Restore
        /// method.
        /// </summary>
        private TelreTorConfig _defaultConfig = new TelreTorConfig(true);

        /// <summary>預設設定值類別</summary>
        public TelreTorConfig Default
        {
            get
            {
                // Rebuilt under a lock on this instance if the field is ever null.
                if (_defaultConfig == null)
                {
                    lock (this)
                    {
                        _defaultConfig = new TelreTorConfig(true);
                    }
                }
                return _defaultConfig;
            }
        }

        #endregion

        #region Current

        /// <summary>
        /// Built with false rather than true; no method in this class assigns its sections, unlike
        /// Default.
        /// </summary>
        private TelreTorConfig _currentConfig = new TelreTorConfig(false);

        /// <summary>目前使用中設定值類別</summary>
        public TelreTorConfig Current
        {
            get
            {
                if (_currentConfig == null)
                {
                    lock (this)
                    {
                        _currentConfig = new TelreTorConfig(false);
                    }
                }
                return _currentConfig;
            }
        }

        #endregion

        #endregion

    }//TelreTorConfigManager
}//namespace TelreTor.Configs
