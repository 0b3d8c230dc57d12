using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using TelreTor.Configs;

namespace TelreTor.Forms
{
	public class TelreTorBaseForm2 : System.Windows.Forms.Form, ITelreTorWindow
	{
		bool _isShown;
		bool _needClosed;
		Rectangle _configClientRect = Rectangle.Empty;

		#region Constructor define
		public TelreTorBaseForm2()
		{
			InitializeComponent();
		}
		#endregion

		#region Component definition
		void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// TelreTorBaseForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 264);
			this.Name = "TelreTorBaseForm";
			this.Load += new System.EventHandler(this.TelreTorBaseForm_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TelreTorBaseForm_FormClosing);
			this.ResumeLayout(false);

		}
		#endregion

		#region Private methods
		private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
		{
			VerifySceenInformation();
		}

		void VerifySceenInformation()
		{
			try
			{
				int screenWidth = 0;
				int screenHeight = 0;
				foreach(var screen in Screen.AllScreens)
				{
					screenWidth += screen != null ? screen.WorkingArea.Width : 0;
					screenHeight += screen != null ? screen.WorkingArea.Height : 0;
				}

				if (screenWidth > 0 && screenHeight > 0)
				{
					var configChanged = false;
					if (this.Left + 50 > screenWidth)
					{
						this.Left = screenWidth - 50;
						configChanged = true;
					}

					if (this.Top + 50 > screenHeight)
					{
						this.Top = screenHeight - 50;
						configChanged = true;
					}

					if (configChanged)
						SaveWindowSetting();
				}
			}
			catch
			{
			}
		}
		#endregion

		#region ITelreTorWindow interface implement
		public void ShowWindow()
		{
			try
			{
				base.Show();
				if (!_isShown)
				{
					_isShown = true;
				}
				else
				{
					RefreshWindow();
				}
			}
			catch (System.ObjectDisposedException)
			{
			}
		}

		public void HideWindow()
		{
			try
			{
				this.Hide();
			}
			catch (System.ObjectDisposedException)
			{
			}
		}

		public void CloseWindow()
		{
			_needClosed = true;
            this.Close();
		}

		public bool IsVisible
		{
			get { return this.Visible; }
		}

		public void FocusWindow()
		{
			try
			{
				this.Focus();
			}
			catch (System.ObjectDisposedException)
			{
			}
		}

		public void RefreshWindow()
		{
			OnRefreshWindow();
		}

		/// <summary>
		/// 从配置文件载入窗口位置和大小设置
		/// </summary>
		public void LoadWindowSetting()
		{
			FormConfigManager.Instance.LoadFromFile();
			FormConfig formConfig = FormConfigManager.Instance.GetConfig(this);
			if (formConfig == null)
			{
				FormConfigManager.Instance.SaveConfig(this);
				formConfig = FormConfigManager.Instance.GetConfig(this);
			}
			this.Left = formConfig.Position.Left;
			this.Top = formConfig.Position.Top;
			this.Width = formConfig.Position.Width;
			this.Height = formConfig.Position.Height;
			VerifySceenInformation();
			_configClientRect = new Rectangle(this.Left, this.Top, this.Width, this.Height);
		}
		
		/// <summary>
		/// 用当前的窗口位置和大小设置更新配置文件
		/// </summary>
		public void SaveWindowSetting()
		{
			Rectangle clientRect = new Rectangle(this.Left, this.Top, this.Width, this.Height);
			if (_isShown && !Equals(_configClientRect, clientRect))
			{
				FormConfigManager.Instance.SaveConfig(this);
				FormConfigManager.Instance.SaveToFile();
				_configClientRect = clientRect;
			}
		}

		#endregion

		#region Protected properties
		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		protected bool NeedClosed
		{
			get { return _needClosed; }
		}
		#endregion

		#region Private event handler
		private void TelreTorBaseForm_Load(object sender, EventArgs e)
		{
#if !MIL_AX
			SystemEvents.DisplaySettingsChanged += new EventHandler(this.SystemEvents_DisplaySettingsChanged);
#endif
			LoadWindowSetting();
		}

		private void TelreTorBaseForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if (!_needClosed)
			{
				e.Cancel = true;
				return;
			}
#if !ISQP
			SystemEvents.DisplaySettingsChanged -= new EventHandler(this.SystemEvents_DisplaySettingsChanged);
#endif
			SaveWindowSetting();
			e.Cancel = false;
		}
		#endregion

		
		#region Protected methods
		protected virtual void OnRefreshWindow()
		{
		}
		#endregion

	}
}
