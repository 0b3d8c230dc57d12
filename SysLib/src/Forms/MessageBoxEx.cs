/*
 * Shows a custom message box that works like MessageBox: a caption, message text the form is sized
 * to fit, an icon, and up to three right-aligned buttons chosen by MessageBoxButtons. Show creates
 * the form and calls AdjustLayouts, which fills in the texts, icon and colors. Show then runs the
 * form either modally through ShowDialog or modelessly with a polling loop. AdjustLayouts stores
 * the options in _options, and the click handlers later read them to turn a button position into a
 * DialogResult. The modeless path depends on _waitForUserInput: AdjustLayouts sets it true, and
 * any button click or the form closing sets it false.
 */
using System;
using System.Windows.Forms;

namespace SysLib.Forms
{
    public class MessageBoxEx : Form
    {
        private System.ComponentModel.IContainer components;
        private Panel paButtons;
        private Button button3;
        private Button button2;
        private Button button1;
        private Panel paClient;
        private Label lbMessage;
        private PictureBox picIcon;
        /// <summary>
        /// Options from the last AdjustLayouts call; the click handlers switch on its Buttons
        /// value.
        /// </summary>
        private MessageBoxExOptions _options;
        /// <summary>
        /// True while a modeless box waits for an answer; Show polls it through WaitForUserInput,
        /// and every button click and the FormClosing handler set it false.
        /// </summary>
        private bool _waitForUserInput;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.paButtons = new System.Windows.Forms.Panel();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.paClient = new System.Windows.Forms.Panel();
            this.lbMessage = new System.Windows.Forms.Label();
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.paButtons.SuspendLayout();
            this.paClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // paButtons
            // 
            this.paButtons.Controls.Add(this.button3);
            this.paButtons.Controls.Add(this.button2);
            this.paButtons.Controls.Add(this.button1);
            this.paButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.paButtons.Location = new System.Drawing.Point(0, 107);
            this.paButtons.Name = "paButtons";
            this.paButtons.Size = new System.Drawing.Size(344, 45);
            this.paButtons.TabIndex = 0;
            // 
            // button3
            // 
            this.button3.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.button3.Location = new System.Drawing.Point(249, 9);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(86, 26);
            this.button3.TabIndex = 2;
            this.button3.Text = "button3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Visible = false;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            this.button3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            // 
            // button2
            // 
            this.button2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.button2.Location = new System.Drawing.Point(156, 9);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(86, 26);
            this.button2.TabIndex = 1;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            this.button2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            // 
            // button1
            // 
            this.button1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(63, 9);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(86, 26);
            this.button1.TabIndex = 0;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.button1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            // 
            // paClient
            // 
            this.paClient.BackColor = System.Drawing.SystemColors.Window;
            this.paClient.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.paClient.Controls.Add(this.lbMessage);
            this.paClient.Controls.Add(this.picIcon);
            this.paClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.paClient.Location = new System.Drawing.Point(0, 0);
            this.paClient.Name = "paClient";
            this.paClient.Size = new System.Drawing.Size(344, 107);
            this.paClient.TabIndex = 1;
            // 
            // lbMessage
            // 
            this.lbMessage.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right));
            this.lbMessage.Location = new System.Drawing.Point(64, 13);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new System.Drawing.Size(267, 81);
            this.lbMessage.TabIndex = 1;
            this.lbMessage.Text = "-";
            this.lbMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picIcon
            // 
            this.picIcon.Location = new System.Drawing.Point(22, 26);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(32, 32);
            this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picIcon.TabIndex = 0;
            this.picIcon.TabStop = false;
            // 
            // MessageBoxEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(344, 152);
            this.Controls.Add(this.paClient);
            this.Controls.Add(this.paButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageBoxEx";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "MessageBoxEx";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MessageBoxEx_FormClosing);
            this.Load += new System.EventHandler(this.MessageBoxEx_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            this.paButtons.ResumeLayout(false);
            this.paClient.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
        }

        public MessageBoxEx()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A single label goes on button3, the rightmost slot, so one button sits at the right
        /// edge; nothing changes until AdjustLayouts has stored options.
        /// </summary>
        private void ShowButtons(string text)
        {
            if (_options == null)
            {
                return;
            }

            button3.Text = text;
            button3.Visible = true;
        }

        /// <summary>
        /// Two labels fill button2 and button3 from left to right, leaving button1 hidden.
        /// </summary>
        private void ShowButtons(string text, string text2)
        {
            if (_options == null)
            {
                return;
            }

            button2.Text = text;
            button2.Visible = true;

            button3.Text = text2;
            button3.Visible = true;
        }

        /// <summary>
        /// Three labels fill every slot, in the order button1, button2, button3.
        /// </summary>
        private void ShowButtons(string text, string text2, string text3)
        {
            if (_options == null)
            {
                return;
            }

            button1.Text = text;
            button1.Visible = true;

            button2.Text = text2;
            button2.Visible = true;

            button3.Text = text3;
            button3.Visible = true;
        }

        private void MessageBoxEx_Load(object sender, EventArgs e)
        {
        }

        private void MessageBoxEx_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clearing the flag here ends Show's polling loop however the form closes, including
            // Escape or the title-bar close box.
            _waitForUserInput = false;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the box whether the form or a focused button has the key, since all
            // three buttons also route KeyDown here; Handled stops further processing of the key.
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                Close();
            }
        }

        /// <summary>
        /// button1 is visible only in three-button layouts, so only AbortRetryIgnore and
        /// YesNoCancel are mapped, each to its first choice.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            _waitForUserInput = false;

            switch (_options.Buttons)
            {
                case MessageBoxButtons.AbortRetryIgnore:
                    this.DialogResult = System.Windows.Forms.DialogResult.Abort;
                    break;

                case MessageBoxButtons.YesNoCancel:
                    this.DialogResult = System.Windows.Forms.DialogResult.Yes;
                    break;
            }
        }

        /// <summary>
        /// button2 is the middle slot for three buttons or the left slot for two, so its meaning
        /// depends on Buttons: YesNo puts Yes here while YesNoCancel puts No here. For a modal box,
        /// assigning DialogResult also closes the form.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            _waitForUserInput = false;

            switch (_options.Buttons)
            {
                case MessageBoxButtons.OKCancel:
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    break;

                case MessageBoxButtons.AbortRetryIgnore:
                    this.DialogResult = System.Windows.Forms.DialogResult.Retry;
                    break;

                case MessageBoxButtons.YesNoCancel:
                    this.DialogResult = System.Windows.Forms.DialogResult.No;
                    break;

                case MessageBoxButtons.YesNo:
                    this.DialogResult = System.Windows.Forms.DialogResult.Yes;
                    break;

                case MessageBoxButtons.RetryCancel:
                    this.DialogResult = System.Windows.Forms.DialogResult.Retry;
                    break;
            }
        }

        /// <summary>
        /// button3 always holds the last label shown, so it maps to the last choice of each Buttons
        /// value, such as Cancel for OKCancel and No for YesNo.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            _waitForUserInput = false;

            switch (_options.Buttons)
            {
                case MessageBoxButtons.OK:
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    break;

                case MessageBoxButtons.OKCancel:
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    break;

                case MessageBoxButtons.AbortRetryIgnore:
                    this.DialogResult = System.Windows.Forms.DialogResult.Ignore;
                    break;

                case MessageBoxButtons.YesNoCancel:
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    break;

                case MessageBoxButtons.YesNo:
                    this.DialogResult = System.Windows.Forms.DialogResult.No;
                    break;

                case MessageBoxButtons.RetryCancel:
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    break;
            }
        }

        /// <summary>
        /// Must run before the form is shown. It returns early and leaves the form as designed when
        /// the application is exiting or options is null.
        /// </summary>
        public void AdjustLayouts(MessageBoxExOptions options)
        {
            if (ApplicationManager.Instance.IsExit)
            {
                return;
            }

            _options = options;

            if (options == null)
            {
                return;
            }

            this.Text = options.Caption;

            System.Drawing.SizeF stringSize = System.Drawing.Size.Empty;
            System.Drawing.Size orgBasterSize = lbMessage.Size;
            System.Drawing.Graphics g = null;

            try
            {
                g = lbMessage.CreateGraphics();
            }
            catch
            {
                g = null;
            }

            // If no Graphics can be made, the method stops after setting the caption, so the
            // message stays "-" and no buttons become visible.
            if (g == null)
            {
                return;
            }

            if (g != null)
            {
                stringSize = g.MeasureString(options.Message, lbMessage.Font);
                g.Dispose();
            }

            g = null;

            // The form grows by the measured text size minus the label's design size, plus a
            // 20-pixel pad. Example: text measured at 400x30 against the 267x81 label gives +133
            // width and -51 height. Width becomes Width+153 and height becomes Height-31, and each
            // is then raised to at least 350 and 180.
            int margeWidth = (Convert.ToInt32(stringSize.Width) - orgBasterSize.Width);
            int margeHeight = (Convert.ToInt32(stringSize.Height) - orgBasterSize.Height);

            int minimumSizeWidth = this.Width + margeWidth + 20;
            int minimumSizeHeight = this.Height + margeHeight + 20;

            if (minimumSizeWidth < 350)
            {
                minimumSizeWidth = 350;
            }

            if (minimumSizeHeight < 180)
            {
                minimumSizeHeight = 180;
            }

            // The minimum stays fixed at 350x180, while the maximum is pinned to the computed
            // size, so the form cannot grow beyond what fits the text.
            this.MinimumSize = new System.Drawing.Size(350, 180);
            this.Width = minimumSizeWidth;
            this.Height = minimumSizeHeight;
            this.MaximumSize = new System.Drawing.Size(minimumSizeWidth, minimumSizeHeight);

            lbMessage.Text = options.Message;
            switch (options.Buttons)
            {
                case MessageBoxButtons.OK:
                    ShowButtons("OK");
                    break;

                case MessageBoxButtons.OKCancel:
                    ShowButtons("OK", "Cancel");
                    break;

                case MessageBoxButtons.AbortRetryIgnore:
                    ShowButtons("Abort", "Retry", "Ignore");
                    break;

                case MessageBoxButtons.YesNoCancel:
                    ShowButtons("Yes", "No", "Cancel");
                    break;

                case MessageBoxButtons.YesNo:
                    ShowButtons("Yes", "No");
                    break;

                case MessageBoxButtons.RetryCancel:
                    ShowButtons("Retry", "Cancel");
                    break;

                default:
                    ShowButtons("OK");
                    break;
            }

            // MessageBoxIcon aliases share values (Error and Stop equal Hand, Warning equals
            // Exclamation, Information equals Asterisk), so these cases cover every defined icon.
            switch (options.Icon)
            {
                case MessageBoxIcon.None:
                    picIcon.Image = System.Drawing.SystemIcons.Application.ToBitmap();
                    break;

                case MessageBoxIcon.Hand:
                    picIcon.Image = System.Drawing.SystemIcons.Error.ToBitmap();
                    break;

                case MessageBoxIcon.Question:
                    picIcon.Image = System.Drawing.SystemIcons.Question.ToBitmap();
                    break;

                case MessageBoxIcon.Exclamation:
                    picIcon.Image = System.Drawing.SystemIcons.Exclamation.ToBitmap();
                    break;

                case MessageBoxIcon.Asterisk:
                    picIcon.Image = System.Drawing.SystemIcons.Asterisk.ToBitmap();
                    break;

                default:
                    picIcon.Image = System.Drawing.SystemIcons.Application.ToBitmap();
                    break;
            }

            paClient.BackColor = options.BackColor;
            lbMessage.ForeColor = options.ForeColor;
            paClient.BackgroundImage = options.BackgroundImage;

            // Both branches center the box on screen; only the modeless case arms the wait flag
            // that Show polls.
            if (options.IsDialog)
            {
                this.StartPosition = FormStartPosition.CenterScreen;
                _waitForUserInput = false;
            }
            else
            {
                this.StartPosition = FormStartPosition.CenterScreen;
                _waitForUserInput = true;
            }
        }

        public bool WaitForUserInput
        {
            get
            {
                return _waitForUserInput;
            }
        }

        /// <summary>
        /// Returns DialogResult.None for null options. A modal box returns ShowDialog's result. A
        /// modeless box is shown with Show while this thread pumps messages until the user answers
        /// or the application exits, and then the form's DialogResult is read.
        /// </summary>
        public static DialogResult Show(MessageBoxExOptions options)
        {
            DialogResult result = DialogResult.None;

            if (options == null)
            {
                return result;
            }

            MessageBoxEx dialog = new MessageBoxEx();
            dialog.AdjustLayouts(options);

            if (options.IsDialog)
            {
                result = dialog.ShowDialog(options.Owner);
            }
            else
            {
                dialog.Show(options.Owner);

                // Each pass calls ApplicationManager.Wait(100) and then Application.DoEvents, so
                // the box keeps handling input while this call blocks.
                while (dialog.WaitForUserInput && !ApplicationManager.Instance.IsExit)
                {
                    ApplicationManager.Wait(100);
                    Application.DoEvents();
                }

                result = dialog.DialogResult;
            }

            // Close and Dispose each run in their own try block with errors ignored. Dispose is
            // needed because closing a form shown with ShowDialog does not dispose it.
            try
            {
                if (dialog != null && !dialog.IsDisposed && !dialog.Disposing)
                {
                    dialog.Close();
                }
            }
            catch
            {
            }

            try
            {
                if (dialog != null && !dialog.IsDisposed && !dialog.Disposing)
                {
                    dialog.Dispose();
                }
            }
            catch
            {
            }

            dialog = null;

            return result;
        }
    }
}
