/*
 * Base WinForms window that shows without taking activation, refuses to close until CloseWindow is
 * called, and remembers its position and size through FormConfigManager. On Load it subscribes to
 * display-setting changes and restores the saved bounds. On a permitted close it unsubscribes and
 * saves the bounds if they moved. ShowWindow, HideWindow and FocusWindow pass to the inherited
 * Internal* methods, and a repeat ShowWindow also calls the OnRefreshWindow hook that subclasses
 * override. After each bounds load or display change, a window whose corner sits outside the
 * combined screen working area is pulled back.
 */
using System;
using System.Windows.Forms;
using TelreTor.Configs;


namespace TelreTor.Forms
{
    public class TelreTorBaseForm :  SysLib.Forms.NoActivateFormBase, ITelreTorWindow
    {
        #region Constructor

        public TelreTorBaseForm()
        {
            InitializeComponent();
        }

        #endregion


        #region InitializeComponent & Event Handler
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TelreTorBaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(282, 264);
            this.Name = "TelreTorBaseForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TelreTorBaseForm_FormClosing);
            this.Load += new EventHandler(this.TelreTorBaseForm_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Fires when monitors are added, removed or resized, so the window is clamped again to the
        /// new screen area.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            this.VerifySceenInformation();
        }
        #endregion


        #region Public Methods

        /// <summary>
        /// The first call only marks the window as shown, and each later call also refreshes its
        /// content. _isShown also gates SaveWindowSetting, so bounds are not written before the
        /// first show.
        /// </summary>
        public void ShowWindow()
        {
            this.InternalShowWindow();
            this.InternalBringTopMost();
            if (!this._isShown)
            {
                this._isShown = true;
                return;
            }
            this.RefreshWindow();
        }

        public void HideWindow()
        {
            this.InternalHideWindow();
        }

        /// <summary>
        /// Setting _needClosed before Close is what lets the FormClosing handler allow this close;
        /// any other close request is cancelled.
        /// </summary>
        public void CloseWindow()
        {
            this._needClosed = true;
            this.Close();
        }

        #endregion


        #region Public Properties

        public bool IsVisible
        {
            get { return this.Visible; }
        }
        #endregion


        #region ITelreTorWindow Member

        public void FocusWindow()
        {
            this.InternalFocusWindow();
        }

        public void RefreshWindow()
        {
            this.OnRefreshWindow();
        }

        #endregion


        #region Window Setting

        /// <summary>
        /// Reloads the config file, then reads this form's entry; if none exists, the current
        /// bounds are saved as a new entry and read back. The applied bounds, after clamping,
        /// become the baseline that SaveWindowSetting compares against.
        /// </summary>
        public void LoadWindowSetting()
        {
            FormConfigManager.Instance.LoadFromFile();
            FormConfig config = FormConfigManager.Instance.GetConfig(this);
            if (config == null)
            {
                FormConfigManager.Instance.SaveConfig(this);
                config = FormConfigManager.Instance.GetConfig(this);
            }
            this.Left = config.Position.Left;
            this.Top = config.Position.Top;
            this.Width = config.Position.Width;
            this.Height = config.Position.Height;
            this.VerifySceenInformation();
            this._configClientRect = new System.Drawing.Rectangle(
                                             this.Left
                                           , this.Top
                                           , this.Width
                                           , this.Height
                                           );
        }

        #endregion

        /// <summary>
        /// Writes the config only after the window has been shown and only when the bounds differ
        /// from the last loaded or saved rectangle. It then makes the current rectangle the new
        /// baseline, so an unchanged close writes nothing.
        /// </summary>
        public void SaveWindowSetting()
        {
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(
                                             this.Left
                                           , this.Top
                                           , this.Width
                                           , this.Height
                                           );
            if (this._isShown && !this._configClientRect.Equals(rect))
            {
                FormConfigManager.Instance.SaveConfig(this);
                FormConfigManager.Instance.SaveToFile();
                this._configClientRect = rect;
            }
        }

        #region protected
        /// <summary>
        /// Keeps the window from taking focus when it is shown.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        protected bool NeedClosed
        {
            get { return _needClosed; }
        }
        #endregion

        #region private
        private void TelreTorBaseForm_Load(object sender, EventArgs e)
        {
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged +=
                new EventHandler(SystemEvents_DisplaySettingsChanged);
            this.LoadWindowSetting();
        }

        /// <summary>
        /// Any close not started by CloseWindow, such as the user clicking the close box, is
        /// cancelled and the window stays open. The unsubscribe passes a new delegate, which still
        /// removes the earlier handler because delegates with the same target and method compare
        /// equal.
        /// </summary>
        private void TelreTorBaseForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!this._needClosed)
            {
                e.Cancel = true;
            }
            else
            {
                Microsoft.Win32.SystemEvents.DisplaySettingsChanged -=
                    new EventHandler(SystemEvents_DisplaySettingsChanged);
                this.SaveWindowSetting();
                e.Cancel = false;
            }
        }

        private bool _isShown = false;

        private bool _needClosed = false;

        private System.Drawing.Rectangle _configClientRect
            = System.Drawing.Rectangle.Empty;

        #endregion


        #region Protected Methods

        protected virtual void OnRefreshWindow()
        {
        }

        /// <summary>
        /// Sums the working-area width and height of all screens and moves the window so that Left
        /// and Top stay at least 50 pixels below those totals. Example: two screens 1920 wide give
        /// 3840, so a Left of 3820 becomes 3790. A change is saved at once through
        /// SaveWindowSetting, and any exception is swallowed.
        /// </summary>
        private void VerifySceenInformation()
        {
            try
            {
                int totalEffectsWidth = 0, totalEffectsHeight = 0;
                System.Windows.Forms.Screen[] screens = System.Windows.Forms.Screen.AllScreens;
                foreach (System.Windows.Forms.Screen screen in screens)
                {
                    totalEffectsWidth += screen != null ? screen.WorkingArea.Width : 0;
                    totalEffectsHeight += screen != null ? screen.WorkingArea.Height : 0;
                }
                if (totalEffectsWidth > 0 && totalEffectsHeight > 0)
                {
                    bool changed = false;
                    if (this.Left + 50 > totalEffectsWidth)
                    {
                        this.Left = totalEffectsWidth - 50;
                        changed = true;
                    }

                    if (this.Top + 50 > totalEffectsHeight)
                    {
                        this.Top = totalEffectsHeight - 50;
                        changed = true;
                    }
                    if (changed)
                    {
                        this.SaveWindowSetting();
                    }
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
