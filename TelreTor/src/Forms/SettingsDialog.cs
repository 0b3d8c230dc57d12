using System;
using System.Drawing;
using System.Windows.Forms;

using TelreTor.Configs;

namespace TelreTor.Forms
{
    /// <summary>
    /// The program settings (the tray's "Properties"): one page per TelreTorConfigManager section,
    /// each a property grid over the section's config object. OK saves every page through the
    /// section's Save… method; "Restore Defaults" rebuilds the settings file
    /// (RestoreDefaultSettings) and shows the restored values.
    /// </summary>
    public class SettingsDialog : Form
    {
        private TabControl tabSections;
        private PropertyGrid gridTimer;
        private PropertyGrid gridScoreRule;
        private PropertyGrid gridBarChart;
        private PropertyGrid gridPieChart;
        private PropertyGrid gridNetwork;
        private PropertyGrid gridPassword;
        private PropertyGrid gridProgramOptions;
        private Button btnRestore;
        private Button btnOK;
        private Button btnCancel;

        public SettingsDialog()
        {
            InitializeComponent();
        }

        #region Sections
        /// <summary>
        /// Each page edits its own copy of the section; nothing is stored until OK.
        /// </summary>
        private void LoadSections()
        {
            TelreTorConfigManager config = TelreTorConfigManager.Instance;
            gridTimer.SelectedObject = config.GetTimerConfig();
            gridScoreRule.SelectedObject = config.GetScoreRuleConfig();
            gridBarChart.SelectedObject = config.GetBarChartConfig();
            gridPieChart.SelectedObject = config.GetPieChartConfig();
            gridNetwork.SelectedObject = config.GetNetworkConfig();
            gridPassword.SelectedObject = config.GetPasswordConfig();
            gridProgramOptions.SelectedObject = config.GetProgramOptionsConfig();
        }

        private void SaveSections()
        {
            TelreTorConfigManager config = TelreTorConfigManager.Instance;
            config.SaveTimerConfig(gridTimer.SelectedObject as TimerConfig);
            config.SaveScoreRuleConfig(gridScoreRule.SelectedObject as ScoreRuleConfig);
            config.SaveBarChartConfig(gridBarChart.SelectedObject as BarChartConfig);
            config.SavePieChartConfig(gridPieChart.SelectedObject as PieChartConfig);
            config.SaveNetworkConfig(gridNetwork.SelectedObject as NetworkConfig);
            config.SavePasswordConfig(gridPassword.SelectedObject as PasswordConfig);
            config.SaveProgramOptionsConfig(gridProgramOptions.SelectedObject as ProgramOptionsConfig);
            config.DefaultConfigChanged();
        }
        #endregion

        #region Event Handlers
        private void SettingsDialog_Load(object sender, EventArgs e)
        {
            LoadSections();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            SaveSections();
            this.DialogResult = DialogResult.OK;
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            TelreTorConfigManager.Instance.RestoreDefaultSettings();
            LoadSections();
        }
        #endregion

        #region Windows Form Designer generated code
        private PropertyGrid AddPage(string name, string text)
        {
            TabPage page = new TabPage(text);
            page.Name = "page" + name;
            PropertyGrid grid = new PropertyGrid();
            grid.Name = "grid" + name;
            grid.Dock = DockStyle.Fill;
            grid.ToolbarVisible = false;
            grid.PropertySort = PropertySort.Alphabetical;
            page.Controls.Add(grid);
            tabSections.TabPages.Add(page);
            return grid;
        }

        private void InitializeComponent()
        {
            this.tabSections = new TabControl();
            this.btnRestore = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.tabSections.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabSections.Location = new Point(8, 8);
            this.tabSections.Name = "tabSections";
            this.tabSections.Size = new Size(424, 330);
            this.gridTimer = AddPage("Timer", "Timer");
            this.gridScoreRule = AddPage("ScoreRule", "Score Rule");
            this.gridBarChart = AddPage("BarChart", "Bar Chart");
            this.gridPieChart = AddPage("PieChart", "Pie Chart");
            this.gridNetwork = AddPage("Network", "Network");
            this.gridPassword = AddPage("Password", "Password");
            this.gridProgramOptions = AddPage("ProgramOptions", "Options");

            this.btnRestore.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnRestore.Location = new Point(8, 346);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new Size(120, 25);
            this.btnRestore.Text = "Restore Defaults";
            this.btnRestore.Click += new EventHandler(this.btnRestore_Click);

            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(276, 346);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(357, 346);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(440, 380);
            this.Controls.Add(this.tabSections);
            this.Controls.Add(this.btnRestore);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(360, 300);
            this.Name = "SettingsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Properties";
            this.Load += new EventHandler(this.SettingsDialog_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
