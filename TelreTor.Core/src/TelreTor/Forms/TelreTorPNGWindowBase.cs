using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using TelreTor.Configs;
using SysLib.Forms;

namespace TelreTor.Forms
{
	public class TelreTorPNGWindowBase : SysLib.Forms.PerPixelAlphaForm, ITelreTorWindow
	{
		bool _needClosed;
		bool _isShown;

        protected bool NeedClosed
        {
            get { return _needClosed; }
        }

        Rectangle _configClientRect = Rectangle.Empty;


		#region 构造函数定义
		public TelreTorPNGWindowBase()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.UpdateStyles();
			this.StartPosition = FormStartPosition.Manual;
			this.TopMost = true;
			this.ShowInTaskbar = false;

			this.Load += new EventHandler(CommandBarWindowBase_Load);
			this.FormClosing += new FormClosingEventHandler(CommandBarWindowBase_FormClosing);
		}
		#endregion

		#region 私有方法
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}

		protected override bool ShowWithoutActivation
		{
			get
			{
				return true;
			}
		}
		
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

		#region ITelreTorWindow 成员
		public void ShowWindow()
		{
			this.Show();
			if (!_isShown)
			{
				_isShown = true;
			}
			else
			{
				RefreshWindow();
			}
		}

		public void HideWindow()
		{
			HideToolTip();
			this.Hide();
		}

		public void CloseWindow()
		{
			HideToolTip();
			_needClosed = true;
			this.Close();
		}

		public bool IsVisible
		{
			get { return this.Visible; }
		}

		public void FocusWindow()
		{
			this.Focus();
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
			if (!object.Equals(_configClientRect, clientRect))
			{
				FormConfigManager.Instance.SaveConfig(this);
				FormConfigManager.Instance.SaveToFile();
				_configClientRect = clientRect;
			}
		}

		#endregion

		#region 私有事件处理
		private void CommandBarWindowBase_Load(object sender, EventArgs e)
		{
#if !MIL_AX
			SystemEvents.DisplaySettingsChanged += new EventHandler(this.SystemEvents_DisplaySettingsChanged);
#endif
			LoadWindowSetting();
		}

		private void CommandBarWindowBase_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (!_needClosed)
			{
				e.Cancel = true;
				return;
			}
			HideToolTip();
			if (_toolTip != null)
				_toolTip.Dispose();
			_toolTip = null;
#if !MIL_AX
			SystemEvents.DisplaySettingsChanged -= new EventHandler(this.SystemEvents_DisplaySettingsChanged);
#endif
			SaveWindowSetting();
			e.Cancel = false;
		}
		#endregion

		#region 保护的虚拟方法
		protected virtual void OnRefreshWindow()
		{
		}
		#endregion

		#region ToolTip操作
		private ToolTip _toolTip;

		public void ShowToolTip(string text)
		{
			if (_toolTip == null)
			{
				var toolTip = new ToolTip();
				toolTip.Active = true;
				_toolTip = toolTip;
			}
			try
			{
				var cursor = PointToClient(Cursor.Position);
				int left = cursor.X - 25;
				int top = cursor.Y - 50;
				_toolTip.Show(text, this, left, top, 5000);
			}
			catch
			{
			}
		}

		public void HideToolTip()
		{
			if (_toolTip == null)
				return;
			try
			{
				_toolTip.Hide(this);
			}
			catch
			{
			}
		}
		#endregion
	}
}
