/*
 * Gates UI elements and expiry results on a licensed module's install date and time limit, and
 * defines the concrete license modules. TelreTorModule.Verify works out whether the feature may be
 * active and applies that to a button, tool strip item, context menu or
 * TelreTorLicenseValidateResult. Each concrete module adds one string setting, V10Options, kept in
 * its DataModule under the key "__V10_OPTIONS__". That value is written and read back during
 * serialization and carried over when converting from a StandardModeLicenseModule.
 */
using System;
using SysLib.License;
using System.Windows.Forms;

namespace TelreTor.License
{
    /// <summary>
    /// Lets Verify report expiry to callers that have no control to enable or disable; IsExpired is
    /// set to the inverse of the computed active state.
    /// </summary>
    public class TelreTorLicenseValidateResult
    {
        private bool _isExpired = false;

        public TelreTorLicenseValidateResult()
        {
        }

        public bool IsExpired
        {
            get { return this._isExpired; }
            set { this._isExpired = value; }
        }
    }
    
    public abstract class TelreTorModule : LicenseModule
    {
        #region Public Methods
        /// <summary>
        /// values[0] is the target whose state is set, and values[1] is an optional extra bool
        /// condition; with null or no values nothing changes. Active requires the current time to
        /// be on or after InstalledDate, and also either Full license mode or less elapsed time
        /// than LimitTime. Example: a module installed 10 days ago with a 30-day LimitTime in a
        /// non-Full mode is active, unless values[1] is false.
        /// </summary>
        public override void Verify(params object[] values)
        {
            if (values == null || values.Length == 0)
            {
                return;
            }
            // limitTime is negative when InstalledDate lies in the future, which would pass the
            // LimitTime test; isDayOverToInstalledDay rules that case out.
            TimeSpan limitTime = DateTime.Now - this.InstalledDate;
            bool isDayOverToInstalledDay = DateTime.Now >= this.InstalledDate
                , isTimeOver = LicenseMode == LicenseMode.Full
                        || (limitTime < this.LimitTime)
                        ;
            bool canActive = false;
            // A values[1] that is not a bool, including null, is ignored rather than treated as
            // false.
            if (values[1] != null && values[1].GetType() == typeof(bool))
            {
                canActive = isDayOverToInstalledDay
                                 && isTimeOver
                                 && (bool)values[1]
                                 ;
            }
            else
            {
                canActive = isDayOverToInstalledDay && isTimeOver;
            }
            // Enabled is written only when it differs from the computed state. A target of any
            // other type is left untouched.
            if (values[0] is Button)
            {
                if ((values[0] as Button).Enabled != canActive)
                {
                    (values[0] as Button).Enabled = canActive;
                }
            }
            else if (values[0] is ToolStripButton)
            {
                if ((values[0] as ToolStripButton).Enabled != canActive)
                {
                    (values[0] as ToolStripButton).Enabled = canActive;
                }
            }
            else if (values[0] is ToolStripDropDownItem)
            {
                if ((values[0] as ToolStripDropDownItem).Enabled != canActive)
                {
                    (values[0] as ToolStripDropDownItem).Enabled = canActive;
                }
            }
            else if (values[0] is ContextMenuStrip)
            {
                if ((values[0] as ContextMenuStrip).Enabled != canActive)
                {
                    (values[0] as ContextMenuStrip).Enabled = canActive;
                }
            }
            else if (values[0] is TelreTorLicenseValidateResult)
            {
                bool expire = !canActive;
                if ((values[0] as TelreTorLicenseValidateResult).IsExpired != expire)
                {
                    (values[0] as TelreTorLicenseValidateResult).IsExpired = expire;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Registers the module's ID, display name and version with the license system.
    /// </summary>
    [LicenseModuleInfo(0x10a110, "WiFi Service", 1, 0)]
    public class WiFiServiceLicenseModule : TelreTorModule
    {
        #region Protected Override Methods
        /// <summary>
        /// Adds V10Options to the serialized module after the base data is written; OnDeserialized
        /// reads it back, defaulting to an empty string.
        /// </summary>
        protected override void OnSerialized(LicenseDataModule module)
        {
            base.OnSerialized(module);
            module.Set<string>("__V10_OPTIONS__", this.V10Options);
        }

        protected override void OnDeserialized(LicenseDataModule module)
        {
            base.OnDeserialized(module);
            this.V10Options = module.Get<string>("__V10_OPTIONS__", string.Empty);
        }

        /// <summary>
        /// Options are copied only from a StandardModeLicenseModule source with a non-empty
        /// V10Options; with any other source, V10Options is not touched here.
        /// </summary>
        protected override void OnConvert(LicenseModule oldModule)
        {
            base.OnConvert(oldModule);
            if (oldModule is StandardModeLicenseModule
                && string.Empty != (oldModule as StandardModeLicenseModule).V10Options
                )
            {
                this.V10Options = (oldModule as StandardModeLicenseModule).V10Options;
            }
        }
        #endregion


        #region Public Properties

        /// <summary>
        /// Gets or sets V10 Options.
        /// </summary>
        [System.ComponentModel.Category("Options")]
        [System.ComponentModel.Description("Gets Options string.")]
        public string V10Options
        {
            // Reads from the live DataModule and returns an empty string when the key is absent.
            get { return DataModule.Get<string>("__V10_OPTIONS__", string.Empty);}
            set { DataModule.Set<string>("__V10_OPTIONS__", value);}
        }

        #endregion
    }

    /// <summary>
    /// Same options handling as WiFiServiceLicenseModule; converting from another
    /// StandardModeLicenseModule carries its non-empty options over.
    /// </summary>
    [LicenseModuleInfo(0x20f110, "Standard Mode", 1, 0)]
    public class StandardModeLicenseModule : TelreTorModule
    {
        #region Protected Override Methods
        protected override void OnSerialized(LicenseDataModule module)
        {
            base.OnSerialized(module);
            module.Set<string>("__V10_OPTIONS__", this.V10Options);
        }

        protected override void OnDeserialized(LicenseDataModule module)
        {
            base.OnDeserialized(module);
            this.V10Options = module.Get<string>("__V10_OPTIONS__", string.Empty);
        }

        protected override void OnConvert(LicenseModule oldModule)
        {
            base.OnConvert(oldModule);
            if (oldModule is StandardModeLicenseModule
                && string.Empty != (oldModule as StandardModeLicenseModule).V10Options
                )
            {
                this.V10Options = (oldModule as StandardModeLicenseModule).V10Options;
            }
        }
        #endregion


        #region Public Properties

        /// <summary>
        /// Gets or sets V10 Options.
        /// </summary>
        [System.ComponentModel.Category("Options")]
        [System.ComponentModel.Description("Gets Options string.")]
        public string V10Options
        {
            get { return DataModule.Get<string>("__V10_OPTIONS__", string.Empty);}
            set { DataModule.Set<string>("__V10_OPTIONS__", value);}
        }

        #endregion
    }

   
    /// <summary>
    /// Same options handling and conversion rule as the other modules, under its own module ID.
    /// </summary>
    [LicenseModuleInfo(0x20f210, "Opened End Mode", 1, 0)]
    public class OpenedEndLicenseModule : TelreTorModule
    {
        #region Protected Override Methods
        protected override void OnSerialized(LicenseDataModule module)
        {
            base.OnSerialized(module);
            module.Set<string>("__V10_OPTIONS__", this.V10Options);
        }

        protected override void OnDeserialized(LicenseDataModule module)
        {
            base.OnDeserialized(module);
            this.V10Options = module.Get<string>("__V10_OPTIONS__", string.Empty);
        }

        protected override void OnConvert(LicenseModule oldModule)
        {
            base.OnConvert(oldModule);
            if (oldModule is StandardModeLicenseModule
                && string.Empty != (oldModule as StandardModeLicenseModule).V10Options
                )
            {
                this.V10Options = (oldModule as StandardModeLicenseModule).V10Options;
            }
        }
        #endregion


        #region Public Properties

        /// <summary>
        /// Gets or sets V10 Options.
        /// </summary>
        [System.ComponentModel.Category("Options")]
        [System.ComponentModel.Description("Gets Options string.")]
        public string V10Options
        {
            get { return DataModule.Get<string>("__V10_OPTIONS__", string.Empty);}
            set { DataModule.Set<string>("__V10_OPTIONS__", value);}
        }

        #endregion
    }

    /// <summary>
    /// Same options handling and conversion rule as the other modules, registered under the display
    /// name "2D Mode".
    /// </summary>
    [LicenseModuleInfo(0x20f310, "2D Mode", 1, 0)]
    public class PiorityModeLicenseModule : TelreTorModule
    {
        #region Protected Override Methods
        protected override void OnSerialized(LicenseDataModule module)
        {
            base.OnSerialized(module);
            module.Set<string>("__V10_OPTIONS__", this.V10Options);
        }

        protected override void OnDeserialized(LicenseDataModule module)
        {
            base.OnDeserialized(module);
            this.V10Options = module.Get<string>("__V10_OPTIONS__", string.Empty);
        }

        protected override void OnConvert(LicenseModule oldModule)
        {
            base.OnConvert(oldModule);
            if (oldModule is StandardModeLicenseModule
                && string.Empty != (oldModule as StandardModeLicenseModule).V10Options
                )
            {
                this.V10Options = (oldModule as StandardModeLicenseModule).V10Options;
            }
        }
        #endregion


        #region Public Properties

        /// <summary>
        /// Gets or sets V10 Options.
        /// </summary>
        [System.ComponentModel.Category("Options")]
        [System.ComponentModel.Description("Gets Options string.")]
        public string V10Options
        {
            get { return DataModule.Get<string>("__V10_OPTIONS__", string.Empty);}
            set { DataModule.Set<string>("__V10_OPTIONS__", value);}
        }

        #endregion
    }
}
