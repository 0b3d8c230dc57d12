using System;
using System.Drawing;
using System.Windows.Forms;

using TelreTor.Devices;
using TelreTor.Services;

namespace TelreTor.Controls
{
    /// <summary>
    /// The receiver window's top bar: the room and password the receivers use, the room server
    /// they are registered with, and a button that opens the password setup
    /// (DeviceManager.ChangePassword).
    /// </summary>
    public class PasswordInfoBar : BaseBrokerControl
    {
        private Label lblRoom;
        private Label lblPassword;
        private Label lblServer;
        private Button btnChange;

        public PasswordInfoBar()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblRoom = new Label();
            this.lblPassword = new Label();
            this.lblServer = new Label();
            this.btnChange = new Button();
            this.SuspendLayout();

            this.lblRoom.Location = new Point(6, 6);
            this.lblRoom.Size = new Size(300, 18);

            this.lblPassword.Location = new Point(6, 26);
            this.lblPassword.Size = new Size(300, 18);

            this.lblServer.Location = new Point(6, 46);
            this.lblServer.Size = new Size(300, 18);

            this.btnChange.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnChange.Location = new Point(440, 6);
            this.btnChange.Size = new Size(100, 25);
            this.btnChange.Text = "Password...";
            this.btnChange.Click += new EventHandler(this.btnChange_Click);

            this.Controls.Add(this.lblRoom);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.btnChange);
            this.Name = "PasswordInfoBar";
            this.Size = new Size(553, 70);
            this.ResumeLayout(false);
        }

        private void ShowPassword()
        {
            DataShareProvider info = DataShareProvider.Instance;
            lblRoom.Text = string.Format("Building: {0}   Floor: {1}   Room: {2}", info.CurrentBuilding, info.CurrentFloor, info.CurrentRoom);
            lblPassword.Text = string.Format("Password: {0}", info.CurrentPwd);
            lblServer.Text = string.Format("Room server: {0}", info.RoomServerHostName);
        }

        protected override void OnStart()
        {
            ShowPassword();
        }

        protected override void OnPasswordChanged()
        {
            ShowPassword();
        }

        protected override void OnRefreshScreen()
        {
            ShowPassword();
        }

        private void btnChange_Click(object sender, EventArgs e)
        {
            DeviceManager.Instance.ChangePassword(this.FindForm(), true, string.Empty);
            ShowPassword();
        }
    }
}
