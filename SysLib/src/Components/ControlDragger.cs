/*
 * Lets the user drag a form by pressing the left mouse button on one chosen control, and can cycle
 * the form's window state on double-click. Setting ActiveControl detaches the MouseDown and
 * DoubleClick handlers from the previous control and attaches them to the new one; the finalizer
 * also detaches them. A single left press releases mouse capture and sends the owning form a
 * non-client button-down on its caption, so Windows runs its own window-move loop.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;

namespace SysLib.Components
{
    [ToolboxItem(true)]
    public class ControlDragger : System.ComponentModel.Component
    {
        [DllImport("user32.dll")]
        private static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        #region Const

        /// <summary>
        /// With HTCAPTION as wParam, the form handles the press as if its title bar had been
        /// pressed.
        /// </summary>
        const int WM_NCLBUTTONDOWN = 0xA1;
        const int HTCAPTION = 0x2;
        #endregion

        private System.Windows.Forms.Control ctrl = null;

        ~ControlDragger()
        {
            UnhookControl();
            ctrl = null;
        }

        #region Control

        private void HookControl()
        {
            if (ctrl == null) { return; }
            ctrl.MouseDown += new MouseEventHandler(ctrl_MouseDown);
            ctrl.DoubleClick += new EventHandler(ctrl_DoubleClick);
        }
        private void UnhookControl()
        {
            if (ctrl == null) { return; }
            // Removing a newly built delegate works because delegates compare equal by target and
            // method.
            ctrl.MouseDown -= new MouseEventHandler(ctrl_MouseDown);
            ctrl.DoubleClick -= new EventHandler(ctrl_DoubleClick);
        }

        private void ctrl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (ctrl == null) { return; }
            DragMoveForm(e);
        }

        private void ctrl_DoubleClick(object sender, System.EventArgs e)
        {
            if (ctrl == null) { return; }
            // Double-clicks change nothing unless AutoChangeWindowState is true.
            if (!_AutoChangeWindowState) { return; }
            Form mForm = ctrl.FindForm();
            if (mForm == null)
            {
                return;
            }
            // Each double-click advances one step: Normal to Maximized, Maximized to Minimized,
            // Minimized back to Normal.
            if (mForm.WindowState == System.Windows.Forms.FormWindowState.Normal)
            {
                mForm.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            }
            else if (mForm.WindowState == System.Windows.Forms.FormWindowState.Maximized)
            {
                mForm.WindowState = System.Windows.Forms.FormWindowState.Minimized;

            }
            else if (mForm.WindowState == System.Windows.Forms.FormWindowState.Minimized)
            {
                mForm.WindowState = System.Windows.Forms.FormWindowState.Normal;
            }
        }

        /// <summary>
        /// DragMove Form
        /// </summary>
        /// <param name="e"></param>
        private void DragMoveForm(System.Windows.Forms.MouseEventArgs e)
        {
            if (ctrl == null) { return; }
            // The second press of a double-click has Clicks of 2, so it starts no drag.
            if (e.Clicks > 1) { return; }
            if (e.Button == System.Windows.Forms.MouseButtons.Left)   /*如果左键是按下状态*/
            {
                ReleaseCapture();//发送会windows消息系统当前无任何占用鼠标，这样可以让windows系统发送鼠标消息到窗体上
                // The message goes to the form that contains the control, not to the control
                // itself, so the whole window moves.
                SendMessage(ctrl.FindForm().Handle, WM_NCLBUTTONDOWN, HTCAPTION, 0);
            }
        }
        #endregion

        #region Properties

        [Description("Get/Set Target Control")]
        [Category("Controls")]
        [System.ComponentModel.DefaultValue(null)]
        public System.Windows.Forms.Control ActiveControl
        {
            set
            {
                // Assigning the same control again is ignored, so its handlers are never attached
                // twice.
                if (ctrl != value)
                {
                    UnhookControl();
                    ctrl = value;
                    this.HookControl();
                }
            }

            get
            {
                return ctrl;
            }

        }

        private bool _AutoChangeWindowState = false;

        public bool AutoChangeWindowState
        {
            get
            {
                return _AutoChangeWindowState;
            }

            set
            {
                _AutoChangeWindowState = value;
            }
        }
        #endregion
    }
}
