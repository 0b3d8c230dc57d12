/*
 * Starts the device, data and password services when the window is shown and stops them again from
 * the toolbar or on closing. It stops only what it started itself. StartService records in the
 * _required flags each service it had to connect, start or switch into testing mode, and
 * ShutdownService reads those flags back. The toolbars get their look and rich tooltips from one
 * vtExtender. Its image callback pairs the titles list with the imgDevices list by index, so Load
 * must fill both before building the extender and tooltips. SetPassword blocks the UI thread in a
 * polling loop that keeps pumping messages until network registration ends or times out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TelreTor.Services;
using System.Drawing.Drawing2D;
using SysLib.Controls;
using SysLib.Services;
using TelreTor.Devices;
using SysLib.Networks;
using TelreTor.Configs;
using TelreTor.Resources;

namespace TelreTor.Forms
{
	public partial class TelreTorDeviceMonitor : Form
	{
        #region -Variables-
        /// <summary>
        /// Tooltip titles in a fixed order, one per toolbar button. Index i must name the button
        /// whose picture is imgDevices.Images[i], because GetImageAspect pairs a title with an
        /// image only by position.
        /// </summary>
        private List<string> titles = new List<string>();        
        /// <summary>
        /// Set only when StartService itself switched DataBroker into testing mode, so
        /// ShutdownService switches it back only in that case.
        /// </summary>
        private bool _requiredToRestoreTestingMode = false;
        /// <summary>
        /// Set only when StartService itself made the PasswordManager connection; ShutdownService
        /// then disconnects it.
        /// </summary>
        private bool _requiredDisconnectPasswordManager = false;
        /// <summary>
        /// Set only when StartService itself started DataBroker; ShutdownService then shuts it
        /// down.
        /// </summary>
        private bool _requiredShutdownDataBroker = false;
        /// <summary>
        /// Set only when StartService itself started DeviceManager; ShutdownService then shuts it
        /// down.
        /// </summary>
        private bool _requiredShutdownDeviceManager = false;
        /// <summary>
        /// Value of LocalRoomServer.IsUsedLocalRoomServer taken at Load. tsStartLocalServer_Click
        /// can force the setting to true, so FormClosing writes this value back.
        /// </summary>
        private bool _isUsedLocalRoomServer;
        /// <summary>
        /// Null until InitializeExtender runs in Load, and null again after FreeExtender runs on
        /// closing.
        /// </summary>
        private vtExtender _vtExtender = null;
                
        /// <summary>
        /// Re-entrancy guard for SetPassword. That method calls Application.DoEvents, so a second
        /// click or timer event could reach it while the first call is still waiting.
        /// </summary>
        private bool _OnSetPassword = false;        
        #endregion

        #region -Constructor-
		public TelreTorDeviceMonitor()
		{
			InitializeComponent();
        }
       
        #endregion

        #region -Private Methods-
        /// <summary>
        /// Any exception from Dispose is swallowed. The field is cleared in every case, so a later
        /// call finds null and does nothing.
        /// </summary>
        public void FreeExtender()
        {
            if (_vtExtender != null)
            {
                try { _vtExtender.Dispose(); }
                catch {; }
            }
            _vtExtender = null;
        }
        private void InitializeExtender()
        {
            // Registers both toolbars with the extender and turns on its custom tooltips for them;
            // ToolTipTitle calls depend on this.
            _vtExtender = new vtExtender();
            _vtExtender.Add(toolStrip1);
            _vtExtender.Add(toolStrip2);
            _vtExtender.UseCustomToolTips(toolStrip1);
            _vtExtender.UseCustomToolTips(toolStrip2);
            _vtExtender.ToolTipDelayTime = 500;
            _vtExtender.ToolTipVisibleTime = 10000;
            _vtExtender.ToolTipUseCustomIconSize = true;
            _vtExtender.ToolTipCustomIconSize = new Size(32, 32);

            // Image lookup for a tooltip. The title is searched in titles and the image at the
            // same index is returned. Example: "Enable all receivers." is at index 2, so the
            // result is imgDevices.Images[2], the Play picture. A title not in the list, or an
            // index past the loaded images, gives null.
            this._vtExtender.GetImageAspect = (title, caption) =>
            {
                Image ret = null;
                int index = this.titles.IndexOf(title);

                if (index != -1 && index < this.imgDevices.Images.Count)
                {
                    ret = this.imgDevices.Images[index];
                }

                return ret;
            };
        }

        /// <summary>
        /// Reads titles[0] to titles[9]. LoadTitleAndToolTips must have filled the list first, or
        /// this throws ArgumentOutOfRangeException. InitializeExtender must also have run, because
        /// _vtExtender is used.
        /// </summary>
        private void InitializeToolTips()
        {
            _vtExtender.ToolTipTitle(tsStart, titles[0]);
            _vtExtender.ToolTipTitle(tsShutdown, titles[1]);
            _vtExtender.ToolTipTitle(tsPlay, titles[2]);
            _vtExtender.ToolTipTitle(tsPause, titles[3]);
            _vtExtender.ToolTipTitle(tsSetPassword, titles[4]);            
            _vtExtender.ToolTipTitle(tsUseDefault,titles[5]);
            _vtExtender.ToolTipTitle(tsUseLocal,titles[6]);
            _vtExtender.ToolTipTitle(tsStartLocalServer,titles[7]);
            _vtExtender.ToolTipTitle(tsStopLocalServer,titles[8]);
            _vtExtender.ToolTipTitle(tsCyclePorts,titles[9]);
        }
        /// <summary>
        /// Builds one gradient blend for tool, status and menu strips. Positions and Factors are
        /// paired element by element, so both arrays must stay the same length (five here).
        /// </summary>
        private void resetStrip()
        {
            Blend blend = new Blend();
            blend.Positions = new float[] { 0.0f, 0.4f, 0.5f, 0.8f, 1.0f };
            blend.Factors = new float[] { 0.0f, 0.2f, 0.5f, 1.0f, 0.6f };
            this._vtExtender.ToolStripGradientBlend = blend;
            this._vtExtender.StatusStripGradientBlend = blend;
            this._vtExtender.MenuStripGradientBlend = blend;
            
            Color c1 = Color.FromArgb(255, 245, 245, 245);
            Color c2 = Color.DarkGray;
            
            this._vtExtender.MenuBackGroundColor = c1;
            this._vtExtender.MenuForeColor = c2;
            this._vtExtender.MenuFocusedForeColor = Color.Black;

            // Chained assignment: both ends of the image margin gradient get c1, giving a flat
            // margin.
            this._vtExtender.MenuImageMarginGradientBegin =
            this._vtExtender.MenuImageMarginGradientEnd = c1;

            this._vtExtender.MenuItemForeColor = c2;
            this._vtExtender.MenuItemFocusedForeColor = Color.Black;
            this._vtExtender.MenuStyle = MenuType.None;

            this._vtExtender.ButtonBorderColor = c2;
            this._vtExtender.ButtonGradientBegin = Color.Silver;
            this._vtExtender.ButtonGradientEnd = Color.Black;
            this._vtExtender.ButtonForeColor = Color.Black;
            this._vtExtender.ButtonFocusedForeColor = Color.CornflowerBlue;
        }
        /// <summary>
        /// Applies the dark theme to both toolbars and their menus and tooltips. It needs
        /// _vtExtender to exist. It ends by repainting the strips so the new colours appear at
        /// once.
        /// </summary>
        private void Carbon()
        {
            this.toolStrip1.BackgroundImage = vtImages.SystemBlue2;
            this.toolStrip2.BackgroundImage = vtImages.SystemBlue2;                        
            _vtExtender.ButtonGradientBegin = Color.Black;
            _vtExtender.ButtonGradientEnd = Color.FromArgb(255, 111, 111, 111);
            _vtExtender.DropArrowColor = Color.White;
            _vtExtender.SeperatorInnerColor = Color.FromArgb(255, System.Drawing.Color.Silver);
            _vtExtender.SeperatorOuterColor = Color.FromArgb(255, System.Drawing.Color.Silver);
            _vtExtender.MenuStripBorderColor = Color.Silver;
            _vtExtender.ToolStripBorderColor = Color.Silver;
            _vtExtender.StatusStripBorderColor = Color.Silver;

            _vtExtender.MenuStyle = MenuType.Carbon;
            _vtExtender.MenuBackGroundColor = Color.FromArgb(255, 74, 74, 74);
            _vtExtender.MenuForeColor = Color.White;
            _vtExtender.MenuFocusedForeColor = Color.LightSkyBlue;
            _vtExtender.MenuImageMarginGradientBegin = Color.FromArgb(255, 42,42,42);

            _vtExtender.MenuItemForeColor = Color.White;
            _vtExtender.MenuItemFocusedForeColor = Color.LightSkyBlue;
            _vtExtender.ToolTipUseIcon = true;
            _vtExtender.ToolTipGradientBegin = Color.Silver;
            _vtExtender.ToolTipGradientEnd = Color.Black;
            _vtExtender.ToolTipForeColor = Color.White;
            this.refreshStrip();
        }
        private void refreshStrip()
        {
            this.toolStrip1.Refresh();
            this.toolStrip2.Refresh();
        }
        
        /// <summary>
        /// Clearing first keeps the list at exactly ten images, indexes 0 to 9, matching the
        /// titles. The button images are then replaced by these entries, and each button's index
        /// must match its title index in LoadTitleAndToolTips.
        /// </summary>
        private void LoadImages()
        {
            imgDevices.Images.Clear();

            imgDevices.Images.Add(DeviceImages.Connect);
            imgDevices.Images.Add(DeviceImages.Disconnect);
            imgDevices.Images.Add(DeviceImages.Play);
            imgDevices.Images.Add(DeviceImages.Pause);
            imgDevices.Images.Add(DeviceImages.SetPassword);
            imgDevices.Images.Add(DeviceImages.DefaultServer);
            imgDevices.Images.Add(DeviceImages.LocalRoomServer);
            imgDevices.Images.Add(DeviceImages.EnableServer);
            imgDevices.Images.Add(DeviceImages.DisableServer);
            imgDevices.Images.Add(DeviceImages.CyclePorts);

            this.tsStart.Image = this.imgDevices.Images[0];
            this.tsShutdown.Image = this.imgDevices.Images[1];
            this.tsPlay.Image = this.imgDevices.Images[2];
            this.tsPause.Image = this.imgDevices.Images[3];
            this.tsSetPassword.Image = this.imgDevices.Images[4];
            this.tsUseDefault.Image = this.imgDevices.Images[5];
            this.tsUseLocal.Image = this.imgDevices.Images[6];
            this.tsStartLocalServer.Image = this.imgDevices.Images[7];
            this.tsStopLocalServer.Image = this.imgDevices.Images[8];
            this.tsCyclePorts.Image = this.imgDevices.Images[9];
        }
        /// <summary>
        /// Clearing first keeps exactly ten titles, whose order mirrors LoadImages. The separate
        /// ToolTipText values give the body text shown under each title.
        /// </summary>
        private void LoadTitleAndToolTips()
        {
            titles.Clear();
            titles.Add("Start all related service.");
            titles.Add("Shutdown all related service.");
            titles.Add("Enable all receivers.");
            titles.Add("Disable all receivers.");
            titles.Add("Change password.");
            titles.Add("Change to default server name.");
            titles.Add("Change to local server name.");
            titles.Add("Start local room server.");
            titles.Add("Shutdown local room server.");
            titles.Add("Unplug and replug all devices.");

            tsStart.ToolTipText = "Start Device Manager, Password Manager and Data Broker service";
            tsShutdown.ToolTipText = "Shutdown Device Manager, Password Manager and Data Broker service";
            tsPlay.ToolTipText = "Allow all receivers to received register and answer package.";
            tsPause.ToolTipText = "Allow all receivers to received only register package.";
            tsSetPassword.ToolTipText = "Change password and set to all devices/room server.";
            tsUseDefault.ToolTipText = "Change room server name to default network server name.";
            tsUseLocal.ToolTipText = "Change room server name to local server name.";
            tsStartLocalServer.ToolTipText = "Start local room server service. When service started required to set password again.";
            tsStopLocalServer.ToolTipText = "Shutdown local room server service.";
        }
        /// <summary>
        /// Button states come from the live services. Example: DeviceManager is started in Register
        /// mode. Then Start is disabled, Shutdown enabled, Play enabled and Pause disabled, because
        /// the mode is already Register. Each start/stop pair is always mutually exclusive.
        /// </summary>
        private void UpdateServiceStatus()
        {

            tsStart.Enabled = !DeviceManager.Instance.Started;
            tsShutdown.Enabled = !tsStart.Enabled;
            tsPlay.Enabled = !tsStart.Enabled
                && DeviceManager.Instance.Mode != EnableMode.All;
            tsPause.Enabled = !tsStart.Enabled
                && DeviceManager.Instance.Mode != EnableMode.Register;
            tsStartLocalServer.Enabled = !LocalRoomServer.Instance.Started;
            tsStopLocalServer.Enabled = !tsStartLocalServer.Enabled;

            // Set server name
            txtRoomServerName.Text = DataShareProvider.Instance.RoomServerHostName;

            // Set room
            tsRoomNumber.Text = DataShareProvider.Instance.CurrentRoom;
            tsPassword.Text = DataShareProvider.Instance.CurrentPwd;
        }
        /// <summary>
        /// Each step first checks the current state and sets a flag only when it changes that
        /// state. A service that was already running before this form opened is therefore left
        /// running by ShutdownService.
        /// </summary>
        private void StartService()
        {
            if (!PasswordManager.Instance.IsConnected)
            {
                _requiredDisconnectPasswordManager = true;
                PasswordManager.Instance.Connect();
            }
            if (!DataBroker.Instance.TestingMode)
            {
                DataBroker.Instance.TestingMode = true;
                _requiredToRestoreTestingMode = true;
            }
            if (!DataBroker.Instance.IsStarted)
            {
                _requiredShutdownDataBroker = true;
                DataBroker.Instance.Start();
            }
            
            // Start view
            this.deviceView.Start();
            this.rawView.Start();

            // Subscribed before DeviceManager.Start, so a scan that finishes right after starting
            // still refreshes the buttons.
            DeviceManager.Instance.FinishedScanning += new EventHandler(Instance_FinishedScanning);
            if (!DeviceManager.Instance.Started)
            {
                _requiredShutdownDeviceManager = true;
                DeviceManager.Instance.Start();
            }
            this.UpdateServiceStatus();
        }
        private void ShutdownService()
        {
            // A newly created delegate removes the earlier subscription, because delegates with
            // the same target and method compare equal.
            DeviceManager.Instance.FinishedScanning -= new EventHandler(Instance_FinishedScanning);
            // Teardown runs roughly in reverse of StartService: device manager, then views, then
            // data broker, testing mode, and password manager last.
            if (_requiredShutdownDeviceManager)
                DeviceManager.Instance.Shutdown();
            this.rawView.Shutdown();
            this.deviceView.Shutdown();
            if (_requiredShutdownDataBroker)
                DataBroker.Instance.Shutdown();
            if (_requiredToRestoreTestingMode)
                DataBroker.Instance.TestingMode = false;
            if (_requiredDisconnectPasswordManager)
                PasswordManager.Instance.Disconnect();

            this.UpdateServiceStatus();            
        }

        /// <summary>
        /// Raised by DeviceManager at the end of a scan; refreshes the toolbar enable states and
        /// the server, room and password fields.
        /// </summary>
        private void Instance_FinishedScanning(object sender, EventArgs e)
        {
            this.UpdateServiceStatus();            
        }
        
        /// <summary>
        /// Changes the password through DeviceManager using the server name currently in the text
        /// box. It then waits for network registration and shows the new room and password, or
        /// restores the old password if registration failed.
        /// </summary>
        private void SetPassword()
        {
            if (this._OnSetPassword)
                return;
            this._OnSetPassword = true;

            DeviceManager.Instance.HideSummaryStatus();

            bool success = false;
            // Kept so the label can be restored when registration does not succeed.
            string orgPassword = this.tsPassword.Text;
            this.tsPassword.Text = string.Empty;                        
            try
            {
                string password = string.Empty;
                string room = string.Empty;
                string user = string.Empty;
                string serverIP = string.Empty;
                string serverName = txtRoomServerName.Text;
                string localHostName = NetworkUtils.GetLocalHostName();
                
                DeviceManager.Instance.ShowNotifyForm = true;
                // Pumps pending messages so the notify form can appear before the blocking
                // ChangePassword call.
                Application.DoEvents();
                DeviceManager.Instance.ChangePassword(this.FindForm(), true, serverName);

                DateTime sent = DateTime.Now;
                TimeSpan span = DateTime.Now - sent;

                // Polls until registration stops or NetworkTimeout seconds pass. Example: with a
                // timeout of 5, the loop ends once span.TotalSeconds passes 5, even if
                // registration is still running. DoEvents keeps the window responsive during each
                // wait.
                while (span.TotalSeconds <= DeviceManager.Instance.NetworkTimeout && DeviceManager.Instance.IsInRegisteringNetworkProcess)
                {
                    DeviceManager.Instance.Wait(100);
                    Application.DoEvents();
                    span = DateTime.Now - sent;
                }

                // Extra wait after the loop before IsRegisterSuccess is read.
                DeviceManager.Instance.Wait(500);

                success = DeviceManager.Instance.IsRegisterSuccess;
                if (!success)
                {
                    tsPassword.Text = orgPassword;
                }
                else
                {
                    tsRoomNumber.Text = DataShareProvider.Instance.CurrentRoom;
                    tsPassword.Text = DataShareProvider.Instance.CurrentPwd;
                }
            }
            catch (Exception err)
            {
                System.Console.WriteLine(err.ToString());
            }

            // Reached on both success and failure because the catch above swallows exceptions. The
            // summary is shown again and the guard is released.
            DeviceManager.Instance.ShowSummaryStatus(this.FindForm());
            this._OnSetPassword = false;
        }
        #endregion
                        
        #region -Form Events'Handlers-
        /// <summary>
        /// Method handles form load event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TelreTorDeviceMonitor_Load(object sender, EventArgs e)
        {
            // The order matters. Images and titles must exist before the extender builds its image
            // callback and tooltips, and Carbon needs the extender.
            this.LoadImages();
            this.LoadTitleAndToolTips();
            this.InitializeExtender();            
            this.InitializeToolTips();            
            this.Carbon();
            // Backup the local room server setting
            this._isUsedLocalRoomServer = LocalRoomServer.Instance.IsUsedLocalRoomServer;                     
        }

        /// <summary>
        /// Method handles form closing event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TelreTorDeviceMonitor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops whatever StartService started, stops the local room server, restores the saved
            // IsUsedLocalRoomServer value and releases the extender.
            this.ShutdownService();
            LocalRoomServer.Instance.Shutdown();            
            LocalRoomServer.Instance.IsUsedLocalRoomServer = this._isUsedLocalRoomServer;
            this.FreeExtender();

        }

        /// <summary>
        /// Method handles form on shown event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TelreTorDeviceMonitor_Shown(object sender, EventArgs e)
        {
            // Services start only once the window is visible. The following lines show the host,
            // room and password that the started services now hold.
            StartService();
            
            // Set server name
            txtRoomServerName.Text = DataShareProvider.Instance.RoomServerHostName;

            // Set room
            tsRoomNumber.Text = DataShareProvider.Instance.CurrentRoom;
            tsPassword.Text = DataShareProvider.Instance.CurrentPwd;
        }

        /// <summary>
        /// Method handles form on reszie event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TelreTorDeviceMonitor_Resize(object sender, EventArgs e)
        {
            // Forces a full repaint so the custom-drawn toolbars redraw at the new size.
            Refresh();
        }
        private void tsStart_Click(object sender, EventArgs e)
        {
            this.StartService();
        }

        private void tsShutdown_Click(object sender, EventArgs e)
        {
            this.ShutdownService();
        }

        private void tsPlay_Click(object sender, EventArgs e)
        {
            DeviceManager.Instance.Play();
        }

        private void tsPause_Click(object sender, EventArgs e)
        {
            DeviceManager.Instance.Pause();
        }

        private void tsSetPassword_Click(object sender, EventArgs e)
        {
            
            // The button is disabled while SetPassword runs, on top of the _OnSetPassword guard,
            // because SetPassword pumps messages and clicks can still arrive.
            this.tsSetPassword.Enabled = false;
            this.SetPassword();
            this.tsSetPassword.Enabled = true;
            
        }

        private void tsUseDefault_Click(object sender, EventArgs e)
        {
            // DataShareProvider changes here and the text box shows the new name at once.
            DataShareProvider.Instance.RoomServerHostName = TelreTorConfigManager.Instance.Default.Network.RoomServerHostName; 
            txtRoomServerName.Text = DataShareProvider.Instance.RoomServerHostName;
        }

        private void tsUseLocal_Click(object sender, EventArgs e)
        {
            DataShareProvider.Instance.RoomServerHostName = NetworkUtils.GetLocalHostName(); 
            txtRoomServerName.Text = DataShareProvider.Instance.RoomServerHostName;
        }

        private void tsStartLocalServer_Click(object sender, EventArgs e)
        {
            // The local server is marked as in use before it starts. FormClosing restores the
            // value saved at Load.
            if (!LocalRoomServer.Instance.IsUsedLocalRoomServer)
            {                
                LocalRoomServer.Instance.IsUsedLocalRoomServer = true;               
            }
            LocalRoomServer.Instance.Start();
        }

        private void tsStopLocalServer_Click(object sender, EventArgs e)
        {
            LocalRoomServer.Instance.Shutdown();
        }

        private void tsCyclePorts_Click(object sender, EventArgs e)
        {
            // Asks DeviceManager to rescan the devices; the toolbar refreshes when
            // FinishedScanning is raised.
            DeviceManager.Instance.RescanDevices();
        }
        #endregion
	}
}
