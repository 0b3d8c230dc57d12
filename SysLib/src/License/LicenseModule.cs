/*
 * Base class for license modules that keeps its identity and licensing settings in a keyed
 * LicenseDataModule store instead of in fields. Construction seeds code, signature, version and
 * sub-version from a LicenseModuleInfoAttribute on the runtime type, and each typed property reads
 * and writes a named key in that single store. The working-time properties derive elapsed time
 * from the stored install date. Internal Serialized and Deserialized calls pass the store through
 * virtual hooks that subclasses can extend, while Convert and Verify are overridable hooks that do
 * nothing here.
 */
using System;

namespace SysLib.License
{
    public abstract class LicenseModule
    {
        /// <summary>
        /// Single backing store for every property below; the field initializer runs before the
        /// constructor body, so the store already exists when LoadModuleInfo writes to it.
        /// </summary>
        private LicenseDataModule _module = new LicenseDataModule();

        /// <summary>
        /// Constructor
        /// </summary>
        public LicenseModule()
        {
            // Runs on every construction, so a derived class sees its attribute-supplied code,
            // signature and versions already set when its own constructor body runs.
            LoadModuleInfo();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~LicenseModule()
        {
        }

        /// <summary>
        /// Gets internal module info.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public LicenseDataModule DataModule
        {
            get { return _module; }
        }

        /// <summary>
        /// Gets (or set internally) Module Code.
        /// </summary>
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Gets (or set internally) Module Code.")]
        public uint Code
        {
            // Each property pairs a getter and setter on the same key string, so renaming a key in
            // one place but not the other splits reads from writes.
            get { return _module.Get<uint>("__CODE__"); }
            protected internal set { _module.Set<uint>("__CODE__", value); }
        }

        /// <summary>
        /// Gets (or set internally) Module Signature.
        /// </summary>
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Gets (or set internally) Module Signature.")]
        public string Signature
        {
            get { return _module.Get<string>("__SIGNATURE__"); }
            protected internal set { _module.Set<string>("__SIGNATURE__", value); }
        }

        /// <summary>
        /// Gets (or set internally) Module Version.
        /// </summary>
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Gets (or set internally) Module Signature.")]
        public int Version
        {
            get { return _module.Get<int>("__VERSION__"); }
            protected internal set { _module.Set<int>("__VERSION__", value); }
        }

        /// <summary>
        /// Gets (or set internally) Module Sub Version.
        /// </summary>
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Gets (or set internally) Module Signature.")]
        public int SubVersion
        {
            get { return _module.Get<int>("__SUB_VERSION__"); }
            protected internal set { _module.Set<int>("__SUB_VERSION__", value); }
        }

        /// <summary>
        /// Gets (or set internally) Module Installed Date.
        /// </summary>
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Gets (or set internally) Module Installed Date.")]
        public DateTime InstalledDate
        {
            // Current time is passed as the fallback, which makes WorkingTimes come out near zero
            // for a module whose install date was never written.
            get { return _module.Get<DateTime>("__INSTALL_DATE__", DateTime.Now); }
            protected internal set { _module.Set<DateTime>("__INSTALL_DATE__", value); }
        }

        /// <summary>
        /// Gets or sets License Mode.
        /// </summary>
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Gets or sets License Mode.")]
        public LicenseMode LicenseMode
        {
            // Mode is stored as a byte and cast back, with NoExpire as the fallback; enum values
            // must fit in a byte to round-trip.
            get { return (LicenseMode)_module.Get<byte>("__LICENSE_MODE__", (byte)LicenseMode.NoExpire); }
            protected internal set { _module.Set<byte>("__LICENSE_MODE__", (byte)value); }
        }
        
        /// <summary>
        /// Gets or sets limit time.
        /// </summary>
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Gets or sets limit time.")]
        public TimeSpan LimitTime
        {
            // Fallback is 30 days; unlike the other settings, this setter is public.
            get { return _module.Get<TimeSpan>("__LIMIT_TIME__", new TimeSpan(30, 0, 0, 0)); }
            set { _module.Set<TimeSpan>("__LIMIT_TIME__", value); }
        }

        /// <summary>
        /// Gets working times.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TimeSpan WorkingTimes
        {
            // Elapsed time since installation, recomputed on every read from the clock and the
            // stored date.
            get { return DateTime.Now - InstalledDate; }
        }

        /// <summary>
        /// Gets working days.
        /// </summary>
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Gets working days.")]
        public int WorkingDays
        {
            get
            {
                TimeSpan ts = WorkingTimes;
                // Days, Hours, Minutes and Seconds are components, not totals: installed 3 days 5
                // hours 20 minutes ago gives WorkingDays 3, WorkingHours 5, WorkingMins 20.
                return ts.Days;
            }
        }

        /// <summary>
        /// Gets working hours.
        /// </summary>
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Gets working hours.")]
        public int WorkingHours
        {
            get
            {
                TimeSpan ts = WorkingTimes;
                // Each working-time getter reads the clock separately, so values read one after
                // another can straddle a boundary.
                return ts.Hours;
            }
        }

        /// <summary>
        /// Gets working minutes.
        /// </summary>
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Gets working minutes.")]
        public int WorkingMins
        {
            get
            {
                TimeSpan ts = WorkingTimes;
                return ts.Minutes;
            }
        }

        /// <summary>
        /// Gets working second.
        /// </summary>
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Gets working second.")]
        public int WorkingSeconds
        {
            get
            {
                TimeSpan ts = WorkingTimes;
                return ts.Seconds;
            }
        }

        /// <summary>
        /// Load LicenseModuleInfoAttribute
        /// </summary>
        private void LoadModuleInfo()
        {
            // 1. Load LicenseModuleInfoAttribute
            LicenseModuleInfoAttribute info = null;
            Type type = typeof(LicenseModuleInfoAttribute);
            // Inherited attributes are included; when several are returned, the last one in the
            // array is used.
            object[] objs = this.GetType().GetCustomAttributes(type, true);
            if (objs != null && objs.Length > 0 &&
                objs[objs.Length - 1] != null && objs[objs.Length - 1] is LicenseModuleInfoAttribute)
            {
                info = (LicenseModuleInfoAttribute)objs[objs.Length - 1];
            }

            // 2. Initialize Module Info.
            if (info != null)
            {
                this.Code = info.Code;
                this.Signature = info.Signature;
                this.Version = info.Version;
                this.SubVersion = info.SubVersion;
            }
            else
            {
                // Without an attribute the module gets code 0, an empty signature and version 1.0.
                this.Code = 0;
                this.Signature = string.Empty;
                this.Version = 1;
                this.SubVersion = 0;
            }
        }

        /// <summary>
        /// Processes serialized.
        /// </summary>
        internal void Serialized()
        {
            // Both entry points pass the module's own store to the hooks, so the hooks read and
            // write the same store the properties use.
            if (_module == null) return;
            OnSerialized(_module);
        }

        /// <summary>
        /// Processes de-serialized
        /// </summary>
        internal void Deserialized()
        {
            if (_module == null) return;
            OnDeserialized(_module);
        }
        
        /// <summary>
        /// Gets string.
        /// </summary>
        public override string ToString()
        {
            // Signature "ABC", Version 2, SubVersion 1 gives "ABC v2.1"; with no attribute it
            // gives " v1.0".
            return string.Format("{0} v{1}.{2}", this.Signature, this.Version, this.SubVersion);
        }
        
        /// <summary>
        /// Processes serialized.
        /// </summary>
        protected virtual void OnSerialized(LicenseDataModule module)
        {
            // Writes each property back through the getters, so values that were only fallbacks,
            // such as the default mode or the 30-day limit, become explicit entries in the store.
            module.Set<uint>("__CODE__", Code);
            module.Set<string>("__SIGNATURE__", Signature);
            module.Set<int>("__VERSION__", Version);
            module.Set<int>("__SUB_VERSION__", SubVersion);

            // An install date still at DateTime.MinValue is stamped with the current time before
            // it is written.
            if (InstalledDate == DateTime.MinValue) InstalledDate = DateTime.Now;
            module.Set<DateTime>("__INSTALL_DATE__", InstalledDate);
            module.Set<byte>("__LICENSE_MODE__", (byte)LicenseMode);
            module.Set<TimeSpan>("__LIMIT_TIME__", LimitTime);
        }

        /// <summary>
        /// Processes deserialized.
        /// </summary>
        protected virtual void OnDeserialized(LicenseDataModule module)
        {
            // Reassigns every property from the given store through the setters, which write into
            // this module's own store.
            Code = module.Get<uint>("__CODE__");
            Signature = module.Get<string>("__SIGNATURE__");
            Version = module.Get<int>("__VERSION__");
            SubVersion = module.Get<int>("__SUB_VERSION__");
            // No fallbacks are passed here, unlike the property getters.
            InstalledDate = module.Get<DateTime>("__INSTALL_DATE__");
            LicenseMode = (LicenseMode)module.Get<byte>("__LICENSE_MODE__");
            LimitTime = module.Get<TimeSpan>("__LIMIT_TIME__");
        }

        /// <summary>
        /// Convert old module to new mdoule.
        /// </summary>
        protected virtual void OnConvert(LicenseModule oldModule)
        {
        }

        /// <summary>
        /// Convert Module
        /// </summary>
        internal void Convert(LicenseModule oldModule)
        {
            // The base OnConvert is empty, so converting copies nothing unless a subclass
            // overrides it.
            OnConvert(oldModule);
        }

        /// <summary>
        /// Verifies module information.
        /// </summary>
        public virtual void Verify(params object[] values)
        {
        }
    }
}
