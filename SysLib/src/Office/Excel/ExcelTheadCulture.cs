namespace SysLib.Office.Excel {
    using System.Linq;
    using System.Threading;
    using System.Globalization;

    /// <summary>
    /// Support to overwrite the Thread for Office Excel Library
    /// It is a problem when setting to the ThreadCulture on Excel Library Sometimes that it is not happened in 'Regional section included Date and Number'
    /// Because open XML version of Excel application always saves numbers to an overall English-US locale as same as VBA does saving VBA numbers to Excel.
    /// 
    /// The working principle is simple.
    /// [Add]
    /// 1. Save the original Current CultureInfo.
    /// 2. Overwite New Current Cultureinfo of English-US for Saving data.
    /// 
    /// [Restore]
    /// 1. Restore the original Current Cultureinfo from the original CultureInfo you saved previously.
    /// 2. End of Using.
    /// </summary>
    internal class ExcelTheadCulture {

        /// <summary>
        /// Create Instance
        /// </summary>
        private static ExcelTheadCulture _instance;

        /// <summary>
        /// The original Current CultureInfo
        /// </summary>
        private CultureInfo oldCi;

        /// <summary>
        /// Create Instance
        /// </summary>
        public static ExcelTheadCulture Instance {
            // The first read creates the instance, whose constructor saves the caller's culture
            // and sets en-US. Reading Instance therefore changes the culture: 1,5 under de-DE is
            // written as 1.5.
            get {
                // CurrentCulture belongs to one thread, so only the thread that makes the first
                // read is switched here.
                if (_instance == null)
                    lock (typeof(ExcelTheadCulture))
                        _instance = new ExcelTheadCulture();
                // Later reads return the same object and do not switch the culture again. Original
                // keeps the culture saved by the first read.
                return _instance;
            }
        }

        /// <summary>
        /// Static Constructor
        /// </summary>
        static ExcelTheadCulture() {
        }

        /// <summary>
        /// Create Instance
        /// </summary>
        private ExcelTheadCulture() {
            // Overwrite
            this.OverwriteCulture();
        }

        /// <summary>
        /// Save Culture Info and Overwrite
        /// </summary>
        private void OverwriteCulture() {
            // Check
            if (this.oldCi == null) {
                // Save
                this.oldCi = System.Threading.Thread.CurrentThread.CurrentCulture;
            }
            // Overwrite
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        }

        /// <summary>
        /// Restore
        /// </summary>
        private void RestoreCulture() {
            // Check
            if (this.oldCi != null) {
                // Restore
                System.Threading.Thread.CurrentThread.CurrentCulture = this.oldCi;
            }
            // Reset
            this.oldCi = null;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ExcelTheadCulture() {
            // Restore
            this.RestoreCulture();
        }

        /// <summary>
        /// For re-overwriting by ThreadCulture
        /// </summary>
        public void Init() {
            // Overwrite
            this.OverwriteCulture();
        }

        /// <summary>
        /// The current culture info
        /// </summary>
        public CultureInfo Current { get { return System.Threading.Thread.CurrentThread.CurrentCulture; } }

        /// <summary>
        /// the original Current CultureInfo. (from ExcelLibrary)
        /// </summary>
        public CultureInfo Original { get { return oldCi; } }
    }
}
