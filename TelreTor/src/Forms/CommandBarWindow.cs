/*
 * Reflects the quiz runtime state on a command bar, and turns both command-bar clicks and hardware
 * button acknowledgements into play/pause and show/hide actions on the tool windows. A shared
 * timer tick, subscribed on Load, drives the window: it runs UpdateUI normally, or
 * WaitForConfirmation once a play request has set _neddConfirm. Starting play from ProcessCommand
 * or ProcessButton only re-enters play mode and raises that flag. The next tick does the license
 * check, may ask the user before overwriting existing answers, and then calls Play or CancelPlay.
 * The private flags are guards shared by these paths so that refreshing, command handling and
 * confirmation never overlap.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SysLib;
using TelreTor;
using TelreTor.License;
using TelreTor.Models;
using TelreTor.Services;
using TelreTor.Devices;
using SysLib.Services;

namespace TelreTor.Forms
{
	/// <summary>
	/// Summary description for CommandBarWindow.
	/// </summary>
	public class CommandBarWindow : CommandBarWindowBase
	{
    /// <summary>
    /// Reset by UpdateUI once more than 3 seconds have passed since the last reset; nothing else
    /// reads it.
    /// </summary>
    private DateTime dtLastUpdate = DateTime.Now;
    /// <summary>
    /// Gates the periodic topmost call in UpdateUI. With a 1-second tick, roughly every fourth tick
    /// sees more than 3 seconds elapsed, brings the window topmost and restarts the interval.
    /// </summary>
    private DateTime dtLastCoreUpdate = DateTime.Now;
    /// <summary>
    /// True while UpdateUI walks the commands. UpdateUI itself and ProcessCommand both return at
    /// once while it is set.
    /// </summary>
    private bool _updating = false;
    /// <summary>
    /// True while ProcessCommand runs, so a tick arriving in between skips UpdateUI instead of
    /// overwriting command states mid-change.
    /// </summary>
    private bool _onProcessCommand = false;
    /// <summary>
    /// Mirrors IsVisible through OnVisibleChanged. UpdateUI and ProcessButton do nothing while it
    /// is false.
    /// </summary>
    private bool _shown = false;
    /// <summary>
    /// Set when play is requested and cleared by WaitForConfirmation. While it is true, every tick
    /// goes to WaitForConfirmation, UpdateUI is skipped, and ProcessButton ignores the buttons.
    /// </summary>
    private bool _neddConfirm = false;
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Shared settings instance, read for Hide_Time and Hide_ID when play starts. It is freed and
    /// cleared when the window really closes.
    /// </summary>
    private SettingForm Setting = SettingForm.Instance;

    public CommandBarWindow(MenuCommandBar commandBar)
      : base(commandBar)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
    }

    #region UpdateUI
    /// <summary>
    /// Pulls the current state from QAService, WindowService and QAModel into the command controls,
    /// so the bar follows changes made elsewhere. It returns without doing anything while hidden,
    /// while a command or confirmation is in progress, or when it is re-entered.
    /// </summary>
    private void UpdateUI()
    {
      if (!_shown)
        return;
      if (_onProcessCommand)
        return;
      if (_updating)
        return;
      if (_neddConfirm)
        return;

      _updating = true;
      bool bTopmost = false;

      TimeSpan tsUpdate = DateTime.Now - this.dtLastUpdate;
      TimeSpan tsUpdateCore = DateTime.Now - this.dtLastCoreUpdate;
      // Only elapsed time is compared, so a tick rate slower than 3 seconds would make every call
      // pass both checks.
      if (tsUpdate.TotalSeconds > 3)
      {
        this.dtLastUpdate = DateTime.Now;
      }
      if (tsUpdateCore.TotalSeconds > 3)
      {
        bTopmost = true;
        this.dtLastCoreUpdate = DateTime.Now;
      }

      bool confirm = false;

      // Command states are refreshed only while the bar exists and this form is visible. The guard
      // flag is still cleared below either way.
      if (this.CommandBar != null && this.Visible)
      {
        if (bTopmost)
        {
          InternalBringTopMost();
        }

        foreach (MenuCommand cmd in this.CommandBar.Commands)
        {
          // Every command control is raised to the front on every refresh, not just those whose
          // state changes.
          cmd.BringToFront();

          //PlayPause Command
          if (cmd.CommandText == CommandConsts.PlayPause)
          {
            if (cmd is CycleMenuCommand)
            {
              // Index 0 stands for paused and index 1 for playing. Any other runtime status leaves
              // the index as it is.
              if (QAService.Instance.RuntimeStatus == RuntimeStatus.Pause)
              {
                (cmd as CycleMenuCommand).CurrentIndex = 0;
              }
              else if (QAService.Instance.RuntimeStatus == RuntimeStatus.Play)
              {
                (cmd as CycleMenuCommand).CurrentIndex = 1;
              }
            }
          }
          //Receiver Command
          else if (cmd.CommandText == CommandConsts.Receiver)
          {
            if (cmd is ToggleMenuCommand)
            {
              // The toggle is taken from the real window visibility, so a window closed by other
              // means reads Off on the next refresh.
              bool show = WindowService.Instance.IsVisible(WindowType.Receiver);
              (cmd as ToggleMenuCommand).Status = (show ? ToggleStatus.On : ToggleStatus.Off);
            }
          }
          //Graph Command
          else if (cmd.CommandText == CommandConsts.Graph)
          {
            if (cmd is ToggleMenuCommand)
            {
              bool show = WindowService.Instance.IsVisible(WindowType.Graph);
              (cmd as ToggleMenuCommand).Status = (show ? ToggleStatus.On : ToggleStatus.Off);
            }
          }
          //WaitList Command
          else if (cmd.CommandText == CommandConsts.WaitList)
          {
            if (cmd is ToggleMenuCommand)
            {
              bool show = WindowService.Instance.IsVisible(WindowType.WaitingList);
              (cmd as ToggleMenuCommand).Status = (show ? ToggleStatus.On : ToggleStatus.Off);
            }
          }
          //Statistic Command
          else if (cmd.CommandText == CommandConsts.Statistic)
          {
            if (cmd is ToggleMenuCommand)
            {
              bool show = WindowService.Instance.IsVisible(WindowType.Statistic);
              (cmd as ToggleMenuCommand).Status = (show && !confirm ? ToggleStatus.On : ToggleStatus.Off);
            }
          }
          //Report Command
          else if (cmd.CommandText == CommandConsts.Report)
          {
            if (cmd is ToggleMenuCommand)
            {
              bool show = WindowService.Instance.IsVisible(WindowType.Report);
              (cmd as ToggleMenuCommand).Status = (show && !confirm ? ToggleStatus.On : ToggleStatus.Off);
            }
          }
          //Contest Command
          else if (cmd.CommandText == CommandConsts.Contest)
          {
            if (cmd is ToggleMenuCommand)
            {
              bool show = WindowService.Instance.IsVisible(WindowType.Contest);
              (cmd as ToggleMenuCommand).Status = (show && !confirm ? ToggleStatus.On : ToggleStatus.Off);
            }
          }
          else if (cmd.CommandText == CommandConsts.Info)
          {
            if (cmd is InfoMenuCommand)
            {
              string t1 = (cmd as InfoMenuCommand).Text;

              //Update UI
              QAStatistics qaStatistics = QAModel.Instance.Statistics;
              // Blocked devices are left out of the device count, and the answer count is
              // corrected for out-of-range and blocked answers. Example: Devices 30 and Blocks 2
              // give d = 28. Answers 25, OutOfRanges 3, Blocks 2 and AnswerWithBlocks 1 give a =
              // 21, shown as "21/28".
              int d = qaStatistics.Devices - qaStatistics.Blocks;
              int a = qaStatistics.Answers - qaStatistics.OutOfRanges - qaStatistics.Blocks + qaStatistics.AnswerWithBlocks;

              string t = string.Format("{0:d}/{1:d}", a, d);
              // The text is assigned only when it differs, so an unchanged count is not rewritten
              // on every tick.
              if (t1 != t)
              {
                (cmd as InfoMenuCommand).Text = t;
              }
            }
          }
        }
      }

      _updating = false;
    }
    #endregion

    #region WaitForConfirmation
    /// <summary>
    /// Runs on the tick that follows a play request. It checks the license for the current mode,
    /// asks for confirmation when the slide already holds answers, and then plays or cancels. Both
    /// the expired-license return and the normal end clear _neddConfirm.
    /// </summary>
    private void WaitForConfirmation()
    {
      bool play = false;


      //檢查目前問答題的類型，是否與授權的類型相符
      if (QAModel.Instance.CurrentSlide != null && QAModel.Instance.RuntimeManager != null && QAModel.Instance.RuntimeManager.Info != null)
      {
        string moduleName = string.Empty;
        // Runtime manager Ids 1, 2 and 3 select the module name handed to the license check.
        if (QAModel.Instance.RuntimeManager.Info.Id == 1)
        {
          moduleName = "Standard Mode";
        }
        else if (QAModel.Instance.RuntimeManager.Info.Id == 2)
        {
          moduleName = "Opened End Mode";
        }
        else if (QAModel.Instance.RuntimeManager.Info.Id == 3)
        {
          moduleName = "2D Mode";
        }

        //檢查
        TelreTorLicenseValidateResult result = new TelreTorLicenseValidateResult();

        // Verify fills the result object; only IsExpired is acted on here.
        LicenseService.Instance.Verify(moduleName, result, true);

        //授權已過期
        if (result.IsExpired)
        {
          //取消播放
          QAService.Instance.CancelPlay();
          //確認結束
          _neddConfirm = false;

          string msg = string.Empty;
          msg += "The License is expired." + Environment.NewLine;
          msg += "Cannot do Play command on current slide.";
          NotifyMessageForm.ShowMessage(msg);
          return;
        }
      }

      // The dialog appears only when the current slide already has answers. Otherwise play goes
      // ahead at once.
      if (QAModel.Instance.CurrentSlide != null && QAService.Instance.HasAnswerOnSlide())
      {
        //備份原始狀態
        QAService.Instance.BackupWindowStates();

        // The slide identity is captured so the wait loop can stop if the presentation moves to
        // another slide.
        string fileName = QAModel.Instance.CurrentSlide.PPTFileName;
        string slideName = QAModel.Instance.CurrentSlide.SlideName;

        // While HasDialog is true, every command and button branch is skipped, because each one
        // tests !HasDialog.
        TelreTorDialogOptions.HasDialog = true;
        ConfirmOverwrite confirm = new ConfirmOverwrite();
        if (this.CommandBar != null)
        {
          // The bar is disabled and the dialog is parented to its window. Both are undone after
          // the wait.
          this.CommandBar.Disable();
          confirm.Show(CommandBar.Window);
        }
        else
        {
          confirm.Show();
        }

        confirm.Focus();
        confirm.Capture = true;
        Application.DoEvents();
        confirm.Capture = false;
        // Pumps messages every 250 ms until the app exits, the dialog is disposed, a choice is
        // made, PowerPoint leaves presentation mode, or the slide changes. Any exit other than a
        // Yes choice leads to CancelPlay below.
        while (!ApplicationManager.Instance.IsExit &&
          confirm != null && !confirm.IsDisposed && confirm.SelectionResult == DialogResult.None &&
          PowerPointService.Instance.Status != null && PowerPointService.Instance.Status.DisplayMode == SysLib.Office.PowerPoint.DisplayMode.Presentation &&
          PowerPointService.Instance.Status.Slide != null && PowerPointService.Instance.Status.Slide.FileName == fileName && PowerPointService.Instance.Status.Slide.SlideName == slideName)
        {
          ApplicationManager.Wait(250);
          Application.DoEvents();
        }

        if (confirm != null)
        {
          confirm.Hide();
          // The choice is read before Close, while the dialog object still holds it.
          play = (confirm.SelectionResult == DialogResult.Yes);
          confirm.Close();
        }
        confirm = null;

        TelreTorDialogOptions.HasDialog = false;
        if (this.CommandBar != null)
        {
          this.CommandBar.Enable();
        }

        //還原為原始狀態
        QAService.Instance.RestoreWindowStates();

      }
      else
      {
        play = true;
      }

      // Play also requires the slide to still exist. Cancelled or declined requests fall to
      // CancelPlay.
      if (play && QAModel.Instance.CurrentSlide != null)
      {
        QAService.Instance.Play(Setting.Hide_Time, Setting.Hide_ID);
      }
      else
      {
        QAService.Instance.CancelPlay();
      }

      //設定不需確認
      _neddConfirm = false;
    }
    #endregion

    #region ProcessCommand
    /// <summary>
    /// Handles a click on a command-bar command, using the command's new toggle status or cycle
    /// index as the wanted state. It returns at once while another call or an UI refresh is
    /// running.
    /// </summary>
    public void ProcessCommand(MenuCommand command)
    {
      if (_onProcessCommand)
        return;
      if (_updating)
        return;

      _onProcessCommand = true;

      // Any status other than Pause counts as running, which blocks opening the statistic, report
      // and contest windows.
      bool isRunningMode = (QAService.Instance.RuntimeStatus != RuntimeStatus.Pause);
      bool canPlayContestBoard = false;
      // Ids 1 and 2 allow the contest board; Id 3 and any other Id do not.
      if (QAService.Instance.CurrentManager.Info.Id == 1)
      {
        canPlayContestBoard = true;
      }
      else if (QAService.Instance.CurrentManager.Info.Id == 2)
      {
        canPlayContestBoard = true;
      }
      else if (QAService.Instance.CurrentManager.Info.Id == 3)
      {
        canPlayContestBoard = false;
      }

      if (command != null)
      {
        //PlayPause Command
        if (command.CommandText == CommandConsts.PlayPause && !TelreTorDialogOptions.HasDialog)
        {
          if (command is CycleMenuCommand)
          {
            // Index 0 pauses. Index 1 resets play mode and leaves the actual Play call to
            // WaitForConfirmation on the next tick.
            if ((command as CycleMenuCommand).CurrentIndex == 0)
            {
              QAService.Instance.Pause();
            }
            else if ((command as CycleMenuCommand).CurrentIndex == 1)
            {
              QAModel.Instance.ExitPlayMode();
              if (QAModel.Instance.RuntimeManager != null && QAModel.Instance.RuntimeManager.Runtime != null)
              {
                QAModel.Instance.RuntimeManager.Runtime.EnterPlayMode();
              }

              _neddConfirm = true;
            }
          }
        }
        //Receiver Command
        else if (command.CommandText == CommandConsts.Receiver && !TelreTorDialogOptions.HasDialog)
        {
          if (command is ToggleMenuCommand)
          {
            // The toggle status after the click is the wanted visibility.
            bool show = (command as ToggleMenuCommand).Status == ToggleStatus.On;
            if (show)
            {
              WindowService.Instance.ShowWindow(WindowType.Receiver);
            }
            else
            {
              WindowService.Instance.HideWindow(WindowType.Receiver);
            }
          }
        }
        //Graph Command
        else if (command.CommandText == CommandConsts.Graph && !TelreTorDialogOptions.HasDialog)
        {
          if (command is ToggleMenuCommand)
          {
            bool show = (command as ToggleMenuCommand).Status == ToggleStatus.On;
            if (show)
            {
              WindowService.Instance.ShowWindow(WindowType.Graph);
            }
            else
            {
              WindowService.Instance.HideWindow(WindowType.Graph);
            }
          }
        }
        //WaitList Command
        else if (command.CommandText == CommandConsts.WaitList && !TelreTorDialogOptions.HasDialog)
        {
          if (command is ToggleMenuCommand)
          {
            bool show = (command as ToggleMenuCommand).Status == ToggleStatus.On;
            if (show)
            {
              WindowService.Instance.ShowWindow(WindowType.WaitingList);
            }
            else
            {
              WindowService.Instance.HideWindow(WindowType.WaitingList);
            }
          }
        }
        //Statistic Command
        else if (command.CommandText == CommandConsts.Statistic && !TelreTorDialogOptions.HasDialog)
        {
          if (command is ToggleMenuCommand)
          {
            bool show = (command as ToggleMenuCommand).Status == ToggleStatus.On;
            // The window opens only while paused. Asking for it while running hides it and shows
            // the waiting message instead.
            if (show && !isRunningMode)
            {
              WindowService.Instance.ShowWindow(WindowType.Statistic);
            }
            else
            {
              WindowService.Instance.HideWindow(WindowType.Statistic);
            }
            if (show && isRunningMode)
            {
              string msg = string.Empty;
              msg = msg + "The system is waiting for answer." + Environment.NewLine;
              msg += "Can not open this statistic window";
              NotifyMessageForm.ShowMessage(msg);
            }
          }
        }
        //Report Command
        else if (command.CommandText == CommandConsts.Report && !TelreTorDialogOptions.HasDialog)
        {
          if (command is ToggleMenuCommand)
          {
            bool show = (command as ToggleMenuCommand).Status == ToggleStatus.On;
            if (show && !isRunningMode)
            {
              WindowService.Instance.ShowWindow(WindowType.Report);
            }
            else
            {
              WindowService.Instance.HideWindow(WindowType.Report);
            }
            if (show && isRunningMode)
            {
              string msg = string.Empty;
              msg = msg + "The system is waiting for answer." + Environment.NewLine;
              msg += "Can not open this report window";
              NotifyMessageForm.ShowMessage(msg);
            }
          }
        }
        //Contest Command
        else if (command.CommandText == CommandConsts.Contest && !TelreTorDialogOptions.HasDialog)
        {
          if (command is ToggleMenuCommand)
          {
            bool show = (command as ToggleMenuCommand).Status == ToggleStatus.On;
            // Opening needs both pause and a mode that allows the contest board. When the mode
            // does not allow it, the 2D message is shown whether the toggle went on or off.
            if (show && !isRunningMode && canPlayContestBoard)
            {
              WindowService.Instance.ShowWindow(WindowType.Contest);
            }
            else
            {
              WindowService.Instance.HideWindow(WindowType.Contest);
            }
            if (show && isRunningMode && canPlayContestBoard)
            {
              string msg = string.Empty;
              msg = msg + "The system is waiting for answer." + Environment.NewLine;
              msg += "Cannot open this contest window";
              NotifyMessageForm.ShowMessage(msg);
            }
            else if (!canPlayContestBoard)
            {
              string msg = string.Empty;
              msg += "In 2D Question not allow to display contest window.";
              NotifyMessageForm.ShowMessage(msg);
            }
          }
        }
      }

      _onProcessCommand = false;
    }
    #endregion

    #region ProcessButton
    /// <summary>
    /// Handles hardware button acknowledgements. Unlike ProcessCommand, it toggles each window
    /// against its current visibility rather than a command status. It sets Handled so that no
    /// later handler acts on the same press, and it does nothing while hidden or when the press is
    /// already handled.
    /// </summary>
    private void ProcessButton(ButtonAckEventArgs e)
    {
      if (_shown)
      {
        if (!e.Handled)
        {
          // Same running and contest-board rules as in ProcessCommand.
          bool isRunningMode = (QAService.Instance.RuntimeStatus != RuntimeStatus.Pause);
          bool canPlayContestBoard = false;
          if (QAService.Instance.CurrentManager.Info.Id == 1)
          {
            canPlayContestBoard = true;
          }
          else if (QAService.Instance.CurrentManager.Info.Id == 2)
          {
            canPlayContestBoard = true;
          }
          else if (QAService.Instance.CurrentManager.Info.Id == 3)
          {
            canPlayContestBoard = false;
          }

          //PlayPause Command
          if (e.ButtonType == TelreTorButtonType.PlayPause && !TelreTorDialogOptions.HasDialog)
          {
            // During a pending confirmation, PlayPause returns without marking the event handled,
            // while the other buttons are marked handled and ignored.
            if (_neddConfirm)
            {
              return;
            }

            // The press flips the state: running pauses, paused starts a new play request.
            if (isRunningMode)
            {
              QAService.Instance.Pause();
            }
            else
            {
              QAModel.Instance.ExitPlayMode();
              if (QAModel.Instance.RuntimeManager != null && QAModel.Instance.RuntimeManager.Runtime != null)
              {
                QAModel.Instance.RuntimeManager.Runtime.EnterPlayMode();
              }

              _neddConfirm = true;
            }
            e.Handled = true;
            return;
          }
          //Graph Command
          else if (e.ButtonType == TelreTorButtonType.Graph && !TelreTorDialogOptions.HasDialog)
          {
            if (_neddConfirm)
            {
              e.Handled = true;
              return;
            }

            // Each press flips the current visibility of the graph window.
            bool show = WindowService.Instance.IsVisible(WindowType.Graph);
            if (!show)
            {
              WindowService.Instance.ShowWindow(WindowType.Graph);
            }
            else
            {
              WindowService.Instance.HideWindow(WindowType.Graph);
            }
            e.Handled = true;
            return;
          }
            //Contest Command
          else if (e.ButtonType == TelreTorButtonType.Contest && !TelreTorDialogOptions.HasDialog)
          {
            if (_neddConfirm)
            {
              e.Handled = true;
              return;
            }

            bool show = WindowService.Instance.IsVisible(WindowType.Contest);
            // When the window is hidden and the system is running, the press keeps it hidden
            // without a message. When it is visible and running, the press hides it and shows the
            // waiting message.
            if (!show && !isRunningMode && canPlayContestBoard)
            {
              WindowService.Instance.ShowWindow(WindowType.Contest);
            }
            else
            {
              WindowService.Instance.HideWindow(WindowType.Contest);
            }
            e.Handled = true;

            if (show && isRunningMode && canPlayContestBoard)
            {
              string msg = string.Empty;
              msg = msg + "The system is waiting for answer." + Environment.NewLine;
              msg += "Cannot open this contest window";
              NotifyMessageForm.ShowMessage(msg);
              return;
            }
            else if (!canPlayContestBoard)
            {
              string msg = string.Empty;
              msg += "In 2D Question not allow to display contest window.";
              NotifyMessageForm.ShowMessage(msg);
              return;
            }
          }
          else if (e.ButtonType == TelreTorButtonType.Report && !TelreTorDialogOptions.HasDialog)
          {
            if (_neddConfirm)
            {
              e.Handled = true;
              return;
            }

            bool show = WindowService.Instance.IsVisible(WindowType.Report);
            // Follows the contest rules without the mode check. A visible report pressed while
            // running is hidden, and the waiting message is shown.
            if (!show && !isRunningMode)
            {
              WindowService.Instance.ShowWindow(WindowType.Report);
            }
            else
            {
              WindowService.Instance.HideWindow(WindowType.Report);
            }
            e.Handled = true;

            if (show && isRunningMode)
            {
              string msg = string.Empty;
              msg = msg + "The system is waiting for answer." + Environment.NewLine;
              msg += "Can not open this report window";
              NotifyMessageForm.ShowMessage(msg);
            }
          }
        }
      }
    }

    /// <summary>
    /// Raised by DeviceManager and forwarded unchanged to ProcessButton.
    /// </summary>
    private void Instance_OnButtonAck(object sender, ButtonAckEventArgs e)
    {
      ProcessButton(e);
    }
    #endregion

    #region CommandBarWindow_Load
    /// <summary>
    /// Both subscriptions last for the window's life and are removed in FormClosing only on a real
    /// close.
    /// </summary>
    private void CommandBarWindow_Load(object sender, EventArgs e)
    {
      TimerService.Instance.Tick += new EventHandler(Instance_Tick);
      DeviceManager.Instance.OnButtonAck += new ButtonAckEventHandler(Instance_OnButtonAck);
    }
    #endregion

    #region CommandBarWindow_FormClosing
    /// <summary>
    /// A close request only hides the window through WindowService, unless the app is exiting or
    /// the base class marks it as needing to close. Only a real close detaches the handlers and
    /// releases the settings.
    /// </summary>
    private void CommandBarWindow_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (!ApplicationManager.Instance.IsExit && !base.NeedClosed)
      {
        e.Cancel = true;
        WindowService.Instance.HideWindow(WindowType.CommandBar);
      }
      else
      {
        DeviceManager.Instance.OnButtonAck -= new ButtonAckEventHandler(Instance_OnButtonAck);

        TimerService.Instance.Tick -= new EventHandler(Instance_Tick);

        // Exceptions from Free are swallowed so the close still completes.
        try
        {
          SettingForm.Free();
        }
        catch
        {
        }

        Setting = null;
      }
    }
    #endregion

    /// <summary>
    /// Keeps the command bar's visibility in step with this window and records it in _shown, which
    /// the tick handlers check.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
		{
			if (IsVisible)
				CommandBar.Show();
			else
				CommandBar.Hide();

      _shown = IsVisible;
		}

    #region Event
    /// <summary>
    /// A pending confirmation takes priority, so no UI refresh runs until WaitForConfirmation
    /// clears the flag.
    /// </summary>
    private void Instance_Tick(object sender, EventArgs e)
    {
      if (_neddConfirm)
      {
        WaitForConfirmation();
      }
      else
      {
        UpdateUI();
      }
    }
    #endregion

    #region Dispose
    /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is only set if designer components are added; InitializeComponent here
			// creates none.
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.SuspendLayout();
      // 
      // CommandBarWindow
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(0, 0);
      this.ControlBox = false;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Location = new System.Drawing.Point(100, 700);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CommandBarWindow";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Load += new System.EventHandler(this.CommandBarWindow_Load);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CommandBarWindow_FormClosing);
      this.ResumeLayout(false);

		}
		#endregion
	}
}
