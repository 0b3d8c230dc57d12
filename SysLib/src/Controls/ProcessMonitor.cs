namespace SysLib.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using SysLib.Components;

    /// <summary>
    /// Console view over a ProcessRedirect: runs the program named in the command box with its
    /// arguments, lists every output line and sends the typed commands to its standard input.
    /// Start returns when the process ends, pumping window messages meanwhile as ProcessRedirect does.
    /// </summary>
    public partial class ProcessMonitor : UserControl
    {
        private string _exitCommand = "exit";

        public ProcessMonitor()
        {
            InitializeComponent();
            UpdateButtons(false);
        }

        #region Properties
        /// <summary>
        /// Get/Set the program to run, as in the command box.
        /// </summary>
        [Category("Process")]
        [Description("Get/Set Executable File's Name or Command like cmd, ping, etc.")]
        public string ExecutableName
        {
            get { return txtCommand.Text; }
            set { txtCommand.Text = value; }
        }

        /// <summary>
        /// Get/Set the command line arguments, as in the arguments box.
        /// </summary>
        [Category("Process")]
        [Description("Get/Set Command line argument.")]
        public string Arguments
        {
            get { return txtArguments.Text; }
            set { txtArguments.Text = value; }
        }

        /// <summary>
        /// Get/Set the input command that ends the session (compared without case).
        /// </summary>
        [Category("Process")]
        [Description("Get/Set the input command that ends the process.")]
        [DefaultValue("exit")]
        public string ExitCommand
        {
            get { return _exitCommand; }
            set { _exitCommand = value; }
        }

        /// <summary>
        /// Get the output lines received so far.
        /// </summary>
        [Browsable(false)]
        public string OutputText
        {
            get { return txtOutput.Text; }
        }

        [Browsable(false)]
        public bool IsRunning
        {
            get { return processRedirect.IsRunning; }
        }
        #endregion

        #region Public
        /// <summary>
        /// Runs the program until it ends, is stopped or is sent the exit command.
        /// </summary>
        public void Start()
        {
            if (processRedirect.IsRunning)
            {
                return;
            }
            processRedirect.ExecutableName = txtCommand.Text.Trim();
            processRedirect.Arguments = txtArguments.Text.Trim();
            try
            {
                processRedirect.Start();
            }
            catch (Exception ex)
            {
                // A program that cannot be started is reported in the output.
                txtOutput.AppendText(ex.Message + Environment.NewLine);
            }
            // A program that could not be started leaves the redirect holding it; release it.
            if (processRedirect.IsRunning)
            {
                processRedirect.Shutdown();
            }
        }

        /// <summary>
        /// Stops the running program.
        /// </summary>
        public void Stop()
        {
            if (processRedirect.IsRunning)
            {
                processRedirect.Shutdown();
            }
        }

        /// <summary>
        /// Sends one command line to the running program.
        /// </summary>
        public void Send(string command)
        {
            if (processRedirect.IsRunning)
            {
                processRedirect.Send(command);
            }
        }
        #endregion

        private void UpdateButtons(bool running)
        {
            btnStart.Enabled = !running;
            btnStop.Enabled = running;
            btnSend.Enabled = running;
            txtCommand.ReadOnly = running;
            txtArguments.ReadOnly = running;
        }

        #region Event handlers
        private void processRedirect_OnStart(object sender, EventArgs e)
        {
            txtOutput.Clear();
            UpdateButtons(true);
        }

        private void processRedirect_OnReceived(object sender, ProcessReceivedEventArgs e)
        {
            txtOutput.AppendText(e.ReceivedText + Environment.NewLine);
        }

        private void processRedirect_OnVerify(object sender, ProcessVerifyEventArgs e)
        {
            e.IsExit = string.Compare(e.InputCommandText.Trim(), _exitCommand, true) == 0;
        }

        private void processRedirect_OnStopped(object sender, EventArgs e)
        {
            UpdateButtons(false);
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            Start();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            Stop();
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            Send(txtInput.Text);
            txtInput.Clear();
        }

        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                btnSend_Click(sender, e);
            }
        }
        #endregion
    }
}
