using System;
using System.Windows.Forms;

using TelreTor.Controls;
using TelreTor.Services;

namespace TelreTor.Forms
{
    /// <summary>
    /// A results window (graph, report or statistic): shows that control of the question mode that
    /// runs now. DataBroker hands it the runtime manager whenever the model changes.
    /// </summary>
    public class QAControlWindow : TelreTorBaseForm, IBrokerForm
    {
        private readonly WindowType _windowType;
        private DataBroker _broker;
        private Control _control;

        public QAControlWindow(WindowType windowType, string title)
        {
            _windowType = windowType;
            this.Name = windowType + "Window";
            this.Text = title;
            this.Load += new EventHandler(this.QAControlWindow_Load);
            this.FormClosing += new FormClosingEventHandler(this.QAControlWindow_FormClosing);
        }

        public DataBroker Broker
        {
            get { return _broker; }
            set { _broker = value; }
        }

        /// <summary>
        /// Shows the manager's control of this window's kind in place of the one shown before. As
        /// BrokerControlWindow runs its view, the control runs from the window's first show on: it
        /// is started then, or here once the window was shown, on the window's thread, and a
        /// control kept is refreshed when the context changed.
        /// </summary>
        public void Setup(IQAServiceManager manager, bool contextChanged)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { this.Setup(manager, contextChanged); }));
                return;
            }
            Control control = null;
            if (manager != null && manager.Controls != null)
            {
                if (_windowType == WindowType.Graph)
                    control = manager.Controls.GraphControl;
                else if (_windowType == WindowType.Report)
                    control = manager.Controls.ReportControl;
                else if (_windowType == WindowType.Statistic)
                    control = manager.Controls.StatisticControl;
            }
            if (control == _control)
            {
                if (contextChanged && this.IsHandleCreated)
                    this.RefreshWindow();
                return;
            }
            this.SuspendLayout();
            if (_control != null)
            {
                this.Controls.Remove(_control);
                if (_control is IBrokerControl)
                    ((IBrokerControl)_control).Stop();
            }
            _control = control;
            if (_control != null)
            {
                _control.Dock = DockStyle.Fill;
                this.Controls.Add(_control);
                if (this.IsHandleCreated && _control is IBrokerControl)
                    ((IBrokerControl)_control).Start();
            }
            this.ResumeLayout(true);
        }

        private void QAControlWindow_Load(object sender, EventArgs e)
        {
            if (_control is IBrokerControl)
                ((IBrokerControl)_control).Start();
        }

        protected override void OnRefreshWindow()
        {
            if (_control is IBrokerControl)
                ((IBrokerControl)_control).RefreshScreen();
        }

        private void QAControlWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!(SysLib.ApplicationManager.Instance.IsExit || this.NeedClosed))
            {
                e.Cancel = true;
                WindowService.Instance.HideWindow(_windowType);
            }
            else if (_control != null)
            {
                // The control belongs to the mode's plug-in, which disposes it.
                this.Controls.Remove(_control);
                if (_control is IBrokerControl)
                    ((IBrokerControl)_control).Stop();
            }
        }
    }
}
