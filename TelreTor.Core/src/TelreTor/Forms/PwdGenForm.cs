using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TelreTor.Devices;
using TelreTor.Services;

namespace TelreTor.Forms
{
    /// <summary>
    /// Picks the room and its password: building, floor and room come from the password database
    /// (PasswordManager), the password from the ones listed for that room; the room server name
    /// can be typed.
    /// </summary>
    public class PwdGenForm : Form
    {
        private Label lblBuilding;
        private Label lblFloor;
        private Label lblRoom;
        private Label lblPassword;
        private Label lblServer;
        private ComboBox cboBuilding;
        private ComboBox cboFloor;
        private ComboBox cboRoom;
        private ComboBox cboPassword;
        private TextBox txtServer;
        private Button btnOK;
        private Button btnCancel;

        public PwdGenForm()
        {
            InitializeComponent();
            txtServer.Text = DataShareProvider.Instance.RoomServerHostName;
        }

        private void InitializeComponent()
        {
            this.lblBuilding = new Label();
            this.lblFloor = new Label();
            this.lblRoom = new Label();
            this.lblPassword = new Label();
            this.lblServer = new Label();
            this.cboBuilding = new ComboBox();
            this.cboFloor = new ComboBox();
            this.cboRoom = new ComboBox();
            this.cboPassword = new ComboBox();
            this.txtServer = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            Label[] labels = { lblBuilding, lblFloor, lblRoom, lblPassword, lblServer };
            string[] texts = { "Building", "Floor", "Room", "Password", "Room server" };
            Control[] inputs = { cboBuilding, cboFloor, cboRoom, cboPassword, txtServer };
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].Text = texts[i];
                labels[i].Location = new Point(12, 15 + i * 30);
                labels[i].Size = new Size(90, 20);
                inputs[i].Location = new Point(108, 12 + i * 30);
                inputs[i].Size = new Size(180, 21);
                this.Controls.Add(labels[i]);
                this.Controls.Add(inputs[i]);
            }
            this.cboBuilding.SelectedIndexChanged += new EventHandler(cboBuilding_SelectedIndexChanged);
            this.cboFloor.SelectedIndexChanged += new EventHandler(cboFloor_SelectedIndexChanged);
            this.cboRoom.SelectedIndexChanged += new EventHandler(cboRoom_SelectedIndexChanged);

            this.btnOK.Location = new Point(132, 165);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = DialogResult.OK;

            this.btnCancel.Location = new Point(213, 165);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(300, 202);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Room Password";
            this.ResumeLayout(false);
        }

        private static void Fill(ComboBox box, List<string> items, string select)
        {
            box.Items.Clear();
            if (items != null)
            {
                foreach (string item in items)
                    box.Items.Add(item);
            }
            // A value that is not in the list stays as typed text.
            int index = (select != null) ? box.Items.IndexOf(select) : -1;
            if (index != -1)
                box.SelectedIndex = index;
            else
                box.Text = (select != null) ? select : string.Empty;
        }

        private void cboBuilding_SelectedIndexChanged(object sender, EventArgs e)
        {
            Fill(cboFloor, PasswordManager.Instance.GetFloors(cboBuilding.Text), null);
            Fill(cboRoom, null, null);
            Fill(cboPassword, null, null);
        }

        private void cboFloor_SelectedIndexChanged(object sender, EventArgs e)
        {
            Fill(cboRoom, PasswordManager.Instance.GetClassess(cboBuilding.Text, cboFloor.Text), null);
            Fill(cboPassword, null, null);
        }

        private void cboRoom_SelectedIndexChanged(object sender, EventArgs e)
        {
            List<string> passwords = PasswordManager.Instance.GetPasswords(cboBuilding.Text, cboFloor.Text, cboRoom.Text);
            // The first password listed for the room is proposed.
            Fill(cboPassword, passwords, (passwords != null && passwords.Count > 0) ? passwords[0] : null);
        }

        /// <summary>
        /// Selects the current building, floor and room (each list filled from the one before).
        /// </summary>
        public void Setup(string building, string floor, string room)
        {
            Fill(cboBuilding, PasswordManager.Instance.GetBuildings(), building);
            Fill(cboFloor, PasswordManager.Instance.GetFloors(cboBuilding.Text), floor);
            Fill(cboRoom, PasswordManager.Instance.GetClassess(cboBuilding.Text, cboFloor.Text), room);
            Fill(cboPassword, PasswordManager.Instance.GetPasswords(cboBuilding.Text, cboFloor.Text, cboRoom.Text), null);
        }

        public string Building
        {
            get { return cboBuilding.Text.Trim(); }
        }

        public string Floor
        {
            get { return cboFloor.Text.Trim(); }
        }

        public string RoomNumber
        {
            get { return cboRoom.Text.Trim(); }
        }

        public string Password
        {
            get { return cboPassword.Text.Trim(); }
            set
            {
                int index = (value != null) ? cboPassword.Items.IndexOf(value) : -1;
                if (index != -1)
                    cboPassword.SelectedIndex = index;
                else
                    cboPassword.Text = (value != null) ? value : string.Empty;
            }
        }

        public string Server
        {
            get { return txtServer.Text.Trim(); }
        }
    }
}
