using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SysLib.Logs
{
    /// <summary>
    /// The log system's settings as saved to its config file: the file options (FileOptions, in
    /// LogManager.cs) and a switch per type that has logged.
    /// </summary>
    [Serializable]
    public class LogOptions
    {
        private FileOptions _fileOptions = new FileOptions();
        private LogSettingCollection _settings = new LogSettingCollection();

        public FileOptions FileOptions
        {
            get { return _fileOptions; }
            set { _fileOptions = value; }
        }

        public LogSettingCollection Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }
    }

    /// <summary>
    /// Whether the entries of one type are written.
    /// </summary>
    [Serializable]
    public class LogSetting
    {
        public LogSetting()
        {
        }

        public LogSetting(string key, bool enable)
        {
            Key = key;
            Enable = enable;
        }

        [XmlAttribute]
        public string Key { get; set; }
        [XmlAttribute]
        public bool Enable { get; set; }
    }

    /// <summary>
    /// The per-type switches, looked up by type name.
    /// </summary>
    [Serializable]
    public class LogSettingCollection : List<LogSetting>
    {
        public LogSetting GetByKey(string key)
        {
            return Find(delegate(LogSetting s) { return s.Key == key; });
        }

        /// <summary>
        /// True when the type has a setting that is switched on.
        /// </summary>
        public bool IsEnable(string key)
        {
            LogSetting setting = GetByKey(key);
            return setting != null && setting.Enable;
        }
    }
}
