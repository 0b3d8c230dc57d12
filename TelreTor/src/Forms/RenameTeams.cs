using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using TelreTor.Domains;
using TelreTor.Services;

namespace TelreTor.Forms
{
    /// <summary>
    /// Renames the project's ten teams. Each changed name is written to the Teams table
    /// (TelreTorDatabase.UpdateName) and carried over to the participants of that team
    /// (DataBroker.UpdateTeam).
    /// </summary>
    public class RenameTeams : Form
    {
        private const int TeamCount = 10;

        private Label[] lblTeams;
        private TextBox[] txtTeams;
        private Button btnOK;
        private Button btnCancel;
        /// <summary>
        /// The names as loaded, by team index (0 to 9).
        /// </summary>
        private string[] _oldNames = new string[TeamCount];

        public RenameTeams()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblTeams = new Label[TeamCount];
            this.txtTeams = new TextBox[TeamCount];
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            for (int i = 0; i < TeamCount; i++)
            {
                Label lbl = new Label();
                lbl.Location = new Point(12, 15 + i * 26);
                lbl.Size = new Size(60, 20);
                lbl.Text = string.Format("Team {0}", i + 1);
                this.lblTeams[i] = lbl;

                TextBox txt = new TextBox();
                txt.Location = new Point(78, 12 + i * 26);
                txt.Size = new Size(160, 20);
                txt.MaxLength = 50;
                txt.Name = string.Format("txtTeam{0}", i + 1);
                this.txtTeams[i] = txt;

                this.Controls.Add(lbl);
                this.Controls.Add(txt);
            }

            this.btnOK.Name = "btnOK";
            this.btnOK.Location = new Point(82, 12 + TeamCount * 26 + 6);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Location = new Point(163, 12 + TeamCount * 26 + 6);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(250, 12 + TeamCount * 26 + 43);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Rename Teams";
            this.Load += new EventHandler(this.RenameTeams_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Without an open project there is nothing to rename: the boxes stay read-only and OK is
        /// disabled.
        /// </summary>
        private void RenameTeams_Load(object sender, EventArgs e)
        {
            List<Teams> teams = null;
            if (TelreTorDatabase.Instance.CheckConnection())
                teams = TelreTorDatabase.Instance.GetAllTeam();

            for (int i = 0; i < TeamCount; i++)
            {
                string name = (teams != null && i < teams.Count) ? teams[i].TeamName : string.Empty;
                _oldNames[i] = name;
                txtTeams[i].Text = name;
                txtTeams[i].ReadOnly = (teams == null || i >= teams.Count);
            }
            btnOK.Enabled = (teams != null);
        }

        /// <summary>
        /// Writes the changed names. An empty name, or one another team already has, stops at that
        /// box with a message; names written before it stay written.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < TeamCount; i++)
            {
                if (txtTeams[i].ReadOnly)
                    continue;

                string newName = txtTeams[i].Text.Trim();
                if (newName == _oldNames[i])
                    continue;

                if (!TelreTorDatabase.Instance.CheckUpdateName(newName))
                {
                    MessageBox.Show(this, string.Format("The team name \"{0}\" is empty or already used.", newName), this.Text);
                    txtTeams[i].Focus();
                    return;
                }

                TelreTorDatabase.Instance.UpdateName(newName, i);
                DataBroker.Instance.UpdateTeam(_oldNames[i], newName);
                _oldNames[i] = newName;
            }

            DataBroker.Instance.refcombo();
            this.DialogResult = DialogResult.OK;
        }
    }
}
