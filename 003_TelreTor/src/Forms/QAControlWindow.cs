using System;
using System.Windows.Forms;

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
            this.FormClosing += new FormClosingEventHandler(this.QAControlWindow_FormClosing);
        }

        public DataBroker Broker
        {
            get { return _broker; }
            set { _broker = value; }
        }

        /// <summary>
        /// Shows the manager's control of this window's kind in place of the one shown before.
        /// </summary>
        public void Setup(IQAServiceManager manager, bool contextChanged)
        {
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
                return;
            this.SuspendLayout();
            if (_control != null)
                this.Controls.Remove(_control);
            _control = control;
            if (_control != null)
            {
                _control.Dock = DockStyle.Fill;
                this.Controls.Add(_control);
            }
            this.ResumeLayout(true);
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
            }
        }
    }
}
