using System;
using System.IO;
using System.Windows.Forms;

using SysLib.IO;
using SysLib.License;
using SysLib.Services;
using TelreTor.License;
using TelreTor.Services;

namespace TelreTor.Forms {
    /// <summary>
    /// The licence dialog shown at start while DialogOptions.LicenseDialig.ShowOnStartUp is set:
    /// lists the licence modules of the open licence data file with their trial state, applies a
    /// licence definition file, and keeps the "show at start-up" choice.
    /// </summary>
    public partial class LicenseForm : Form {
        public LicenseForm() {
            InitializeComponent();
        }
        private void LicenseForm_Load(object sender, EventArgs e) {
            chkShowOnStartUp.Checked = DialogOptionManager.Instance.Options.LicenseDialig.ShowOnStartUp;
            RefreshModules();
        }
        /// <summary>
        /// Fills the list from LicenseService; the state comes from each module's own Verify.
        /// </summary>
        private void RefreshModules() {
            lvModules.BeginUpdate();
            lvModules.Items.Clear();
            LicenseDataFile file = LicenseService.Instance.LicenseDatabaseFile;
            lblCustomer.Text = (file != null && file.FileFormat != null && file.FileFormat.HeaderFormat != null)
                ? string.Format("Licensed to: {0} ({1})", file.FileFormat.HeaderFormat.CustomerName, file.FileFormat.HeaderFormat.LicenseType)
                : "No licence data is open.";
            LicenseModule[] modules = LicenseService.Instance.GetModules();
            if (modules != null) {
                foreach (LicenseModule module in modules) {
                    if (module == null) continue;
                    ListViewItem item = new ListViewItem(module.Signature);
                    item.SubItems.Add(string.Format("{0}.{1}", module.Version, module.SubVersion));
                    item.SubItems.Add(module.InstalledDate.ToShortDateString());
                    item.SubItems.Add(GetState(module));
                    lvModules.Items.Add(item);
                }
            }
            lvModules.EndUpdate();
        }
        private static string GetState(LicenseModule module) {
            TelreTorLicenseValidateResult result = new TelreTorLicenseValidateResult();
            module.Verify(result, null);
            if (result.IsExpired) return "Expired";
            if (module.LicenseMode == LicenseMode.Full) return "Licensed";
            TimeSpan left = module.LimitTime - module.WorkingTimes;
            return string.Format("Trial, {0} day(s) {1} hour(s) left", left.Days, left.Hours);
        }
        private void btnApply_Click(object sender, EventArgs e) {
            SysLib.IO.DialogOptions options = SysLib.IO.DialogOptions.Create("Apply licence definition file");
            options.Owner = this;
            string fileName = FileTypes.OpenFile(options, FileTypes.General.All);
            if (fileName == string.Empty) return;
            // Opening an empty or missing file would write a new definition into it.
            if (!File.Exists(fileName) || new FileInfo(fileName).Length == 0) {
                MessageBox.Show(this, "This is not a licence definition file.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            LicenseDefinitionFile defFile = new LicenseDefinitionFile(new TelreTorLicenseDefinitionFileFormat());
            LicenseApplyResult result;
            try {
                if (!defFile.Open(fileName)) {
                    MessageBox.Show(this, "This is not a licence definition file.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                result = LicenseService.Instance.ApplyLicense(defFile);
            } finally {
                defFile.Close();
            }
            if (result == LicenseApplyResult.Success) {
                MessageBox.Show(this, "The licence has been applied.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            } else {
                MessageBox.Show(this, "The licence could not be applied: " + result, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            RefreshModules();
        }
        private void chkShowOnStartUp_CheckedChanged(object sender, EventArgs e) {
            if (DialogOptionManager.Instance.Options.LicenseDialig.ShowOnStartUp == chkShowOnStartUp.Checked) return;
            DialogOptionManager.Instance.Options.LicenseDialig.ShowOnStartUp = chkShowOnStartUp.Checked;
            DialogOptionManager.Instance.SaveDialogOptions();
        }
        private void btnClose_Click(object sender, EventArgs e) {
            Close();
        }
    }
}
