using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using SysLib.IO;

namespace TelreTor.Forms
{
    /// <summary>
    /// Lets the designer pick a slide template. A template is a folder under "Templates" beside the
    /// program holding template.ppt and template.txt; SelectedTemplatePath is that folder.
    /// </summary>
    public class QATemplateBrowser : Form
    {
        private ListBox lstTemplates;
        private Button btnOK;
        private Button btnCancel;

        public QATemplateBrowser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The folder that holds the template folders.
        /// </summary>
        public static string TemplatesDirectory
        {
            get { return Path.Combine(Paths.Assemblies.ApplicationDirectory, "Templates"); }
        }

        /// <summary>
        /// The chosen template's folder, or an empty string when none is chosen.
        /// </summary>
        public string SelectedTemplatePath
        {
            get
            {
                if (lstTemplates.SelectedIndex < 0)
                    return string.Empty;
                return Path.Combine(TemplatesDirectory, lstTemplates.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Lists the template folders, by name.
        /// </summary>
        public void LoadTemplates()
        {
            lstTemplates.Items.Clear();
            if (!Directory.Exists(TemplatesDirectory))
                return;

            string[] dirs = Directory.GetDirectories(TemplatesDirectory);
            Array.Sort(dirs, StringComparer.OrdinalIgnoreCase);
            foreach (string dir in dirs)
            {
                if (File.Exists(Path.Combine(dir, "template.ppt")) && File.Exists(Path.Combine(dir, "template.txt")))
                    lstTemplates.Items.Add(Path.GetFileName(dir));
            }
            if (lstTemplates.Items.Count > 0)
                lstTemplates.SelectedIndex = 0;
        }

        private void InitializeComponent()
        {
            this.lstTemplates = new ListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lstTemplates.Location = new Point(12, 12);
            this.lstTemplates.Size = new Size(276, 186);
            this.lstTemplates.DoubleClick += new EventHandler(this.lstTemplates_DoubleClick);

            this.btnOK.Location = new Point(132, 206);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = DialogResult.OK;

            this.btnCancel.Location = new Point(213, 206);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(300, 242);
            this.Controls.Add(this.lstTemplates);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Slide Templates";
            this.ResumeLayout(false);
        }

        private void lstTemplates_DoubleClick(object sender, EventArgs e)
        {
            if (lstTemplates.SelectedIndex >= 0)
                this.DialogResult = DialogResult.OK;
        }
    }
}
