using System;
using System.Windows.Forms;
using TelreTor.Services;
using TelreTor.Controls;

namespace TelreTor.Services
{
    /// <summary>
    /// The opened mode version of the QA service manager.
    /// </summary>
    public sealed class OpenedModeQAManager : IQAServiceManager
    {
        #region Singleton
        private static OpenedModeQAManager _instance;

        /// <summary>
        /// Gets the singleton instance of this service.
        /// </summary>
        public static OpenedModeQAManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (typeof(OpenedModeQAManager))
                    {
                        _instance = new OpenedModeQAManager();
                    }
                }
                return _instance;
            }
        }
        #endregion

        private QAControls _controls;

        /// <summary>
        /// Initializes a new instance of <c>OpenedModeQAManager</c> class.
        /// </summary>
        private OpenedModeQAManager()
        {
            // The four views are created once with the singleton and are reused for as long as it
            // lives.
            _controls = new QAControls();
            _controls.DesignerControl = new OpenedDesigner();
            _controls.GraphControl = new FrequencyTableView();
            _controls.ReportControl = new OpenedReportView();
            _controls.StatisticControl = new OpenedStatisticView();
        }

        #region Finalizer
        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <c>OpenedModeQAManager</c> is reclaimed by garbage collection.
        /// </summary>
        ~OpenedModeQAManager()
        {
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Dispose, Start and Shutdown do nothing; the views and services live as long as the
        /// singleton.
        /// </summary>
        void IDisposable.Dispose()
        {
        }
        #endregion

        #region IQAServiceManager Members

        void IQAServiceManager.Start()
        {
        }

        void IQAServiceManager.Shutdown()
        {
        }

        /// <summary>
        /// Gets the module information.
        /// </summary>
        QAAModuleInfo IQAServiceManager.Info
        {
            get
            {
                return _moduleInfo;
            }
        }

        /// <summary>
        /// Gets the design options.
        /// </summary>
        QADesignOptions IQAServiceManager.Options
        {
            get
            {
                return _options;
            }
        }

        /// <summary>
        /// Gets the user interface controls of this serivce.
        /// </summary>
        QAControls IQAServiceManager.Controls
        {
            get
            {
                return _controls;
            }
        }

        /// <summary>
        /// Gets the design time service.
        /// </summary>
        QADesignTime IQAServiceManager.DesignTime
        {
            get
            {
                return _designTime;
            }
        }

        /// <summary>
        /// Gets the runtime service.
        /// </summary>
        QARuntime IQAServiceManager.Runtime
        {
            get
            {
                return _runtime;
            }
        }
        #endregion
        
        /// <summary>
        /// Module id 2 is the same value that OpenedModeQADesignTime stores as the question type.
        /// </summary>
        private QAAModuleInfo _moduleInfo = new QAAModuleInfo(2, "Open Ended Question");

        /// <summary>
        /// The flags are positional and follow the parameter order of the QADesignOptions
        /// constructor.
        /// </summary>
        private QADesignOptions _options = new QADesignOptions(1, false, false, false, true, false, true, true, true, true, false, false);

        /// <summary>
        /// There is one design-time and one runtime instance, so the runtime's loaded options are
        /// shared by every caller of Runtime.
        /// </summary>
        private OpenedModeQADesignTime _designTime = new OpenedModeQADesignTime();

        private OpenedModeQARuntime _runtime = new OpenedModeQARuntime();
    }
}
