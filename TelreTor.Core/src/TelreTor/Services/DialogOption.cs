/*
 * Holds dialog display preferences, currently whether the license dialog shows at startup, in one
 * lazily created manager that stores them as XML in a per-application folder under local
 * application data. When no file exists, LoadDialogOptions first saves the in-memory defaults and
 * then reads them back in place of the current options. Callers read or change values through
 * Options and write them back with SaveDialogOptions.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace TelreTor.Services
{
    [Serializable]
    public class LicenseDialogOption
    {
        public LicenseDialogOption()
        {
            // New options start with the license dialog enabled, and this is the value written
            // when no options file exists yet.
            ShowOnStartUp = true;
        }
        [XmlAttribute]
        public bool ShowOnStartUp { get; set; }
    }

    [Serializable]
    public class DialogOptions
    {
        /// <summary>
        /// Set at construction so Options is non-null before any load.
        /// </summary>
        private LicenseDialogOption _licenseDlg = new LicenseDialogOption();

        public DialogOptions()
        {
        }

        [XmlElement]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public LicenseDialogOption LicenseDialig
        {
            get { return _licenseDlg; }
            set { _licenseDlg = value; }
        }
    }

    public class DialogOptionManager
    {
        private static DialogOptionManager _instance;
        public static DialogOptionManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (typeof(DialogOptionManager))
                    {
                        _instance = new DialogOptionManager();
                    }
                }

                return _instance;
            }
        }

        private DialogOptions _options = new DialogOptions();

        private DialogOptionManager()
        {
        }

        string DialogOptionFileName
        {
            get
            {
                string dataFolder = SysLib.IO.Paths.Apps.LocalApplicationDataDirectory;
                string appName = SysLib.IO.Paths.Assemblies.ApplicationFileName;
                string baseFolder = System.IO.Path.Combine(dataFolder, appName);
                // The path has the form
                // LocalApplicationDataDirectory\ApplicationFileName\DialogOptions.xml and is
                // rebuilt on every access.
                return System.IO.Path.Combine(baseFolder, "DialogOptions.xml");
            }
        }

        public void LoadDialogOptions()
        {
            if (!System.IO.File.Exists(DialogOptionFileName))
            {
                // Writing the current defaults first means the load below has a file to read.
                SaveDialogOptions();
            }

            var options = SysLib.Xml.XmlManager.LoadFromFile<DialogOptions>(DialogOptionFileName);
            // A null load result keeps the options already held.
            if (options != null)
            {
                _options = options;
            }
            else
            {
                if (_options == null)
                {
                    lock (this)
                        _options = new DialogOptions();
                }
            }

        }

        public void SaveDialogOptions()
        {
            if (_options == null)
            {
                lock (this)
                    _options = new DialogOptions();
            }

            SysLib.Xml.XmlManager.SaveToFile(DialogOptionFileName, _options);
        }

        public DialogOptions Options
        {
            // Returns the live object, so changes stay in memory until SaveDialogOptions runs.
            get { return _options; }
        }
    }
}
