/*
 * A borderless timer window that draws minutes and seconds onto a transparent bitmap sized to its
 * border image. On load it picks a font size by screen DPI, locks the window to the image size and
 * subscribes to QAService status changes and TimerService ticks. A Play status reads the current
 * slide's limit and timer type and restarts the clock, while Pause stops it and silences sounds.
 * Each tick, at most every 150 ms, updates the text for the timer type, may play warning sounds
 * near the limit, pauses the service once the limit passes, and redraws while running. Closing
 * only hides the window unless the application is exiting or NeedClosed is set, in which case it
 * unsubscribes and releases resources.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Media;

using SysLib;
using SysLib.Components;
using SysLib.Drawing;
using SysLib.Controls;

using TelreTor.Models;
using TelreTor.Services;
using TelreTor.Common;

namespace TelreTor.Forms
{
	public class TimerWindow : TelreTorPNGWindowBase
	{
		#region Private Variables
		private Font timerFont1;
		private Font timerFont2;
		private StringFormat sf1;
		private StringFormat sf2;
		/// <summary>
		/// Start of the current run; Instance_Tick measures elapsed time from here.
		/// </summary>
		private DateTime _dtStart = DateTime.Now;
		/// <summary>
		/// Time limit from the current slide; zero, which is forced for Normal, means the tick
		/// never auto-pauses.
		/// </summary>
		private int seconds;
		private TimerType timerType;
		private string minuteText = "00:";
		private string secondText = "00";
		private bool _isRun = false;
		private DateTime _lastUpdate = DateTime.Now;
		/// <summary>
		/// Flipped on every draw while _nearStop is set, so the seconds blink; it also gates the
		/// auto-pause check in Instance_Tick.
		/// </summary>
		private bool drawSecond = true;
		private ImageGenerator imgGen;
		private Bitmap img;
		private bool _nearStop = false;
		private SettingForm Setting = SettingForm.Instance;
		private SoundPlayer startSoundPlayer = new SoundPlayer(TelreTor.Resources.Sound.tik1);
		private SoundPlayer finishSoundPlayer = new SoundPlayer(TelreTor.Resources.Sound.tik2);
		/// <summary>
		/// Set once the start sound has begun, so it plays only once and the finish sound follows
		/// only after it.
		/// </summary>
		private bool _Sound = false;
		/// <summary>
		/// Sounds may play only between a Play and a Pause.
		/// </summary>
		private bool _nf = false;
		#endregion

		private SysLib.Components.ControlDragger dragger;

		public TimerWindow()
		{
			InitializeComponent();
		}

		#region Event Handlers
		private void TimerWindow_Load(object sender, EventArgs e)
		{
			Graphics g = this.CreateGraphics();
			// Above 96 DPI a smaller point size (22 instead of 28) is used, because the window
			// size is fixed by the border bitmap.
			if (g.DpiY <= 96)
			{
				timerFont1 = TTFFontManager.Instance.LoadFont(TTFFontNames.SubWay, 28);
				timerFont2 = TTFFontManager.Instance.LoadFont(TTFFontNames.SubWay, 28);
			}
			else
			{
				timerFont1 = TTFFontManager.Instance.LoadFont(TTFFontNames.SubWay, 22);
				timerFont2 = TTFFontManager.Instance.LoadFont(TTFFontNames.SubWay, 22);
			}
			g.Dispose();
			g = null;

			this.img = new Bitmap(TelreTor.Resources.TimeCounterImages.Border2);
			// Equal minimum and maximum sizes lock the window to the bitmap's dimensions.
			this.MinimumSize = new Size(img.Width, img.Height);
			this.MaximumSize = new Size(img.Width, img.Height);
			this.img.MakeTransparent(Color.White);

			imgGen = new ImageGenerator();
			imgGen.CreateCanvas(this.img.Width, img.Height);
			imgGen.Canvas.Clear(Color.Transparent);

			// Drawing once here shows the border and "00:00" before any tick arrives.
			this.DrawImage(imgGen.Canvas);
			this.SetBitmap(new Bitmap(this.imgGen.GetImageStream()));

			QAService.Instance.RuntimeStatusChanged += new System.EventHandler(Instance_RuntimeStatusChanged);
			TimerService.Instance.Tick += new EventHandler(Instance_Tick);
		}

		private void TimerWindow_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Unless the application is exiting or NeedClosed is set, the close is cancelled and
			// the window only hidden, so fonts, sound players and event subscriptions stay alive
			// for reuse.
			if (!ApplicationManager.Instance.IsExit && !this.NeedClosed)
			{
				e.Cancel = true;
				WindowService.Instance.HideWindow(TelreTor.WindowType.TimeCounter);
			}
			else
			{
				// Removing with a new delegate works because delegate equality compares target and
				// method.
				TimerService.Instance.Tick -= new EventHandler(Instance_Tick);
				QAService.Instance.RuntimeStatusChanged -= new EventHandler(Instance_RuntimeStatusChanged);
				// 解除对Setting单件的引用

				try
				{
					SettingForm.Free();
				}
				catch
				{
				}

				Setting = null;
				if (startSoundPlayer != null)
				{
					startSoundPlayer.Dispose();
				}
				startSoundPlayer = null;
				if (finishSoundPlayer != null)
				{
					finishSoundPlayer.Dispose();
				}
				finishSoundPlayer = null;

				// 资源释放方法。
				if (sf2 != null)
				{
					sf2.Dispose();
				}
				sf2 = null;

				if (sf1 != null)
				{
					sf1.Dispose();
				}
				sf1 = null;

				if (timerFont2 != null)
				{
					try
					{
						timerFont2.Dispose();
					}
					catch
					{
					}
				}

				if (timerFont1 != null)
				{
					try
					{
						timerFont1.Dispose();
					}
					catch
					{
					}
				}

				try
				{
					if (this.imgGen != null)
					{
						this.imgGen.FreeCanvas();

						this.imgGen.Dispose();
					}
				}
				catch
				{
				}

				this.imgGen = null;
			}
		}

		#endregion

		#region Drawing
		private void DrawImage(Graphics canvas)
		{
			Rectangle rect = this.ClientRectangle;
			canvas.DrawImage(img, rect);

			if (sf1 == null)
			{
				sf1 = new StringFormat();
				sf1.Alignment = StringAlignment.Far;
				sf1.LineAlignment = StringAlignment.Center;
			}
			if (sf2 == null)
			{
				sf2 = new StringFormat();
				sf2.Alignment = StringAlignment.Near;
				sf2.LineAlignment = StringAlignment.Center;
			}
			// The width is split into sevenths. For 140 px, 140/7 = 20, so the right-aligned
			// minutes box spans -2 to 78 and the left-aligned seconds box spans 70 to 142, meeting
			// near the centre.
			int w4 = 4 * Convert.ToInt32((rect.Width / 7));
			int w3 = 3 * Convert.ToInt32((rect.Width / 7));
			RectangleF rect4 = new RectangleF(rect.Left - 2, rect.Top, w4, rect.Height);
			RectangleF rect3 = new RectangleF(rect.Left - 10 + w4, rect.Top, w3 + 12, rect.Height);

			Color timerColor = Color.LimeGreen;

			using (SolidBrush brs = new SolidBrush(timerColor))
			{
				canvas.DrawString(minuteText, timerFont1, brs, rect4, sf1);
			}

			// While near the end, each draw flips drawSecond, so the seconds appear on every other
			// redraw.
			if (_nearStop == true)
			{
				drawSecond = !drawSecond;
			}
			if (drawSecond)
			{
				using (SolidBrush brs = new SolidBrush(timerColor))
				{
					canvas.DrawString(secondText, timerFont2, brs, rect3, sf2);
				}
			}
		}

		#endregion

		#region Domain Event Handlers
		private void Instance_RuntimeStatusChanged(object sender, EventArgs e)
		{
			// Only Play with a current slide starts a run; any status other than Play or Pause
			// leaves the state unchanged.
			if (QAService.Instance.RuntimeStatus == RuntimeStatus.Play && QAModel.Instance.CurrentSlide != null)
			{

				seconds = QAModel.Instance.CurrentSlide.TimeInSecond;

				this.timerType = (TimerType)QAModel.Instance.CurrentSlide.TimerType;
				if (this.timerType == TimerType.Normal)
				{
					seconds = 0;
				}
				this._dtStart = DateTime.Now;
				this._isRun = true;
				this._nf = true;

				this._nearStop = false;
				this.drawSecond = true;
				this._Sound = false;
			}
			else if (QAService.Instance.RuntimeStatus == RuntimeStatus.Pause)
			{
				this._isRun = false;
				this._nf = false;
				this._nearStop = false;
				this.drawSecond = true;
				this.startSoundPlayer.Stop();
				this.finishSoundPlayer.Stop();
			}
		}

		private void Instance_Tick(object sender, EventArgs e)
		{
			TimeSpan dt = DateTime.Now - _lastUpdate;
			if (dt.TotalMilliseconds < 150)
			{
				return;
			}

			TimeSpan ts = DateTime.Now - _dtStart;
			// The drawSecond term delays the auto-pause while the seconds are hidden in a blink.
			// With seconds = 60, at 60.2 s elapsed and the digits shown, the run stops and
			// QAService is paused.
			if (seconds > 0 && ts.TotalSeconds >= seconds && this.drawSecond)
			{
				this._isRun = false;
				QAService.Instance.Pause();
			}

			if (timerType == TimerType.Normal)
			{
				// Shows elapsed time: 125.7 s gives "02:" and "05".
				minuteText = string.Format("{0:d2}:", Convert.ToInt32(Math.Truncate(ts.TotalMinutes)));
				secondText = string.Format("{0:d2}", Convert.ToInt32(ts.Seconds));
				this._nearStop = false;
			}
			else if (timerType == TimerType.CountUp)
			{
				minuteText = string.Format("{0:d2}:", Convert.ToInt32(Math.Truncate(ts.TotalMinutes)));
				secondText = string.Format("{0:d2}", Convert.ToInt32(ts.Seconds));
				// CountUp shows elapsed time but warns within the last 5 s before the limit.
				if ((seconds - ts.TotalSeconds) <= 5)
				{
					this._nearStop = true;
				}
				// Convert.ToInt32 rounds the remaining time to the nearest whole number: 4.6 s
				// left gives 5 and starts the warning sound, and 0.4 s left gives 0 and plays the
				// finish sound.
				int tts = Convert.ToInt32(seconds - ts.TotalSeconds);
				if (!this.Setting.Mute && this._nf == true)
				{
					if (tts == 0 & this._Sound == true)
					{
						this.startSoundPlayer.Stop();
						this.finishSoundPlayer.Play();
						this._Sound = false;
					}
					else if (tts <= 5 & tts > 0 & this._Sound == false)
					{
						this.startSoundPlayer.Play();
						this._Sound = true;
					}
				}
			}
			else if (timerType == TimerType.CountDown)
			{
				// Remaining seconds, rounded: with seconds = 90 and 15.3 s elapsed, 74.7 rounds to
				// 75, which shows "01:" and "15".
				int ti = Convert.ToInt32(seconds - ts.TotalSeconds);
				if (ti <= 5)
				{
					this._nearStop = true;
				}
				if (!this.Setting.Mute && this._nf == true)
				{
					if (ti == 0 & this._Sound == true)
					{
						this.startSoundPlayer.Stop();
						this.finishSoundPlayer.Play();
						this._Sound = false;
					}
					else if (ti <= 5 & ti > 0 & this._Sound == false)
					{
						this.startSoundPlayer.Play();
						this._Sound = true;
					}
				}
				// Past the limit the display stays at 00:00 instead of going negative.
				if (ti <= 0)
				{
					this.minuteText = "00:";
					this.secondText = "00";
				}
				else
				{
					minuteText = string.Format("{0:d2}:", Convert.ToInt32(Math.Truncate(ti / 60d)));
					secondText = string.Format("{0:d2}", Convert.ToInt32(ti % 60));
				}
			}

			// The text updates on every tick but is redrawn only while running, so after a pause
			// the last drawn frame stays on screen.
			if (_isRun && imgGen != null)
			{
				DrawImage(imgGen.Canvas);
				this.SetBitmap(new Bitmap(this.imgGen.GetImageStream()));
			}

			_lastUpdate = DateTime.Now;
		}

		#endregion


		#region Code from Windows Form Designer
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
			this.dragger = new SysLib.Components.ControlDragger();
			this.SuspendLayout();
			// 
			// dragger
			// 
			this.dragger.ActiveControl = this;
			this.dragger.AutoChangeWindowState = false;
			// 
			// TimerWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(140, 70);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(140, 70);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(140, 70);
			this.Name = "TimerWindow";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Load += new System.EventHandler(this.TimerWindow_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TimerWindow_FormClosing);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
