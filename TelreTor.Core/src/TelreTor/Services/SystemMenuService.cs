/*
 * Builds the tray icon's context menu from the command list returned by SystemCommandManager and
 * keeps its check and enable states in step with window visibility. OnStart subscribes to
 * WindowService's visibility event, builds the menu, and attaches the menu and the default icon to
 * the SystemTray; OnShutdown undoes these steps. Each command item carries its ISystemCommand in
 * Tag, and an EventWrapper per command, held in callbacks, routes clicks back through the
 * singleton to the command's OnExecute. The public methods search top-level items and one level of
 * group submenus by WindowType, then hand the found item to helpers that marshal onto the menu's
 * thread when needed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using TelreTor.Common;
using TelreTor.Resources.TrayIcons;
using SysLib;
using SysLib.Reflection;
using SysLib.Services;
using SysLib.Threads.IOCP;

namespace TelreTor.Services
{
	public class SystemMenuService : ServiceBase
	{
		#region Fields
		/// <summary>
		/// The setter and getter signatures let the helpers re-invoke themselves through
		/// Control.Invoke on the menu's thread.
		/// </summary>
		private delegate void SetBoolHandler(ToolStripMenuItem target, bool value);
		private delegate bool GetBoolHandler(ToolStripMenuItem target);

		private static SystemMenuService _instance;
		private ContextMenuStrip contextMenu;
		/// <summary>
		/// Holds one wrapper per command added to the menu; Execute searches this list by command
		/// text.
		/// </summary>
		private List<EventWrapper> callbacks = new List<EventWrapper>();
		private SetBoolHandler SetItemCheck;
		private SetBoolHandler SetItemEnable;
		private GetBoolHandler GetItemCheck;
		private bool _started = false;
		#endregion

		#region Constructor
		private SystemMenuService()
		{
			InitHandlers();
		}
		#endregion

		#region Properties
		public static SystemMenuService Instance
		{
			get
			{
				if (null == _instance)
				{
					lock (typeof(SystemMenuService))
					{
						_instance = new SystemMenuService();
					}
				}
				return _instance;
			}
		}
		#endregion


		#region Internal Methods
		/// <summary>
		/// Runs the wrapper's callback, which is the command's OnExecute, through DelegateInvoker;
		/// a null wrapper or callback does nothing.
		/// </summary>
		internal void ExecuteCallback(EventWrapper wrapper)
		{
			if (wrapper != null && wrapper.Callback != null)
			{
				DelegateInvoker.Invoke(wrapper.Callback);
			}
		}

		private void FreeCallbacks()
		{
			if (callbacks != null)
				callbacks.Clear();
		}
		/// <summary>
		/// callbacks is emptied either way, but the menu is built only when none exists yet.
		/// </summary>
		private void InitContextMenu()
		{
			if (callbacks == null)
			{
				callbacks = new List<EventWrapper>();
			}
			else
			{
				FreeCallbacks();
			}

			if (contextMenu == null)
			{
				contextMenu = new ContextMenuStrip();
				contextMenu.RenderMode = ToolStripRenderMode.System;

				List<ISystemCommand> commands = SystemCommandManager.GetCommands();
				Dictionary<string, ToolStripMenuItem> parents = new Dictionary<string, ToolStripMenuItem>();

				if (commands != null && commands.Count > 0)
				{
					// A separator goes in wherever the category changes, except before the first
					// item. For commands in categories X, X, Y the menu reads X, X, separator, Y.
					// A change at the very first command only records the category, because
					// firstSeperatorSkip is still true.
					bool firstSeperatorSkip = true;

					int sepCounter = 0;
					SystemCommandCategory savedCategory = SystemCommandCategory.Windows;

					foreach (ISystemCommand command in commands)
					{
						if (savedCategory != command.Category)
						{
							if (!firstSeperatorSkip)
							{
								Utils.ContextMenuUtils.AddSeperator(contextMenu, "tsSeperator" + sepCounter);
								sepCounter++;
							}
							savedCategory = command.Category;
						}

						// The callback is the command's own OnExecute, so a click and Execute both
						// end in the same method.
						EventWrapper wrapper = new EventWrapper(command, command.OnExecute);

						// A command with an empty GroupText goes on the top level; any other
						// command goes under a submenu named by its GroupText.
						if (command.GroupText == string.Empty)
						{
							Utils.ContextMenuUtils.AddMenu(contextMenu, "ts" + command.Text.Replace(" ", ""), command.Text, command,
								wrapper.EventHandler);
						}
						else
						{
							ToolStripMenuItem parentMenu = null;
							// One parent is created per distinct GroupText, matched exactly.
							// Parents get no Tag and no handler, so a WindowType search never
							// matches them.
							if (!parents.ContainsKey(command.GroupText))
							{
								parentMenu = Utils.ContextMenuUtils.AddMenu(contextMenu, "ts" + command.GroupText.Replace(" ", ""), command.GroupText, null, null);
								parents.Add(command.GroupText, parentMenu);
							}
							parentMenu = parents[command.GroupText];

							Utils.ContextMenuUtils.AddMenu(parentMenu, "ts" + command.Text.Replace(" ", ""), command.Text, command,
								wrapper.EventHandler);
						}
						callbacks.Add(wrapper);
						firstSeperatorSkip = false;
					}
				}
			}
		}

		/// <summary>
		/// Clearing and disposing are wrapped so that a failure still leaves contextMenu null.
		/// </summary>
		private void ReleaseContextMenu()
		{
			FreeCallbacks();
			callbacks = null;
			if (contextMenu != null)
			{
				try
				{
					contextMenu.Items.Clear();
					contextMenu.Dispose();
				}
				catch
				{
				}
			}
			contextMenu = null;
		}

		private void Instance_WindowVisibleChanged(object sender, WindowVisibleChangedEventArgs e)
		{
			SetChecked(e.WindowType, e.Visible);
		}

		/// <summary>
		/// Compares the item's Text exactly. It returns false before the menu's handle is created,
		/// and also for a disposed item or when there is no MainForm.
		/// </summary>
		private bool _isMatch(ToolStripMenuItem target, string text)
		{
			if (target == null || contextMenu == null || target.IsDisposed || MainForm == null) return false;
			bool result = false;

			//MainForm에서 Invoke를 해주지 않으면 (contextMenu.IsHandleCreated일 경우)
			//InvalidOperationException : Invoke or BeginInvoke cannot be called on a control until the window handle has been created.
			//경고 발생함.

			if (contextMenu.IsHandleCreated && contextMenu.InvokeRequired)
			{
				// MainForm.Invoke runs the comparison synchronously on the UI thread, so result is
				// set before the method returns.
				MainForm.Invoke(new MethodInvoker(() =>
				{
					try
					{
						result = (target.Text == text);

					}
					catch (Exception e)
					{
						throw e;
					}
				}));
			}
			else if (contextMenu.IsHandleCreated)
			{
				try
				{
					result = (target.Text == text);

				}
				catch (Exception e)
				{
					throw e;
				}
			}

			return result;
		}

		private bool _isMatch(ToolStripMenuItem target, WindowType type)
		{
			if (target == null || contextMenu == null || target.IsDisposed || MainForm == null) return false;
			bool result = false;
			//MainForm에서 Invoke를 해주지 않으면 (contextMenu.IsHandleCreated일 경우)
			//InvalidOperationException : Invoke or BeginInvoke cannot be called on a control until the window handle has been created.
			//경고 발생함.
			if (contextMenu.IsHandleCreated && contextMenu.InvokeRequired)
			{
				MainForm.Invoke(new MethodInvoker(() =>
				{
					try
					{
						// Matches only items whose Tag is an ISystemCommand with this WindowType.
						ISystemCommand command = target.Tag as ISystemCommand;
						if (command != null && command.WindowType == type)
						{
							result = true;
						}
						else
						{
							result = false;
						}

					}
					catch (Exception e)
					{
						throw e;
					}
				}));
			}
			else if (contextMenu.IsHandleCreated)
			{
				try
				{
					ISystemCommand command = target.Tag as ISystemCommand;
					if (command != null && command.WindowType == type)
					{
						result = true;
					}
					else
					{
						result = false;
					}
				}
				catch (Exception e)
				{
					throw e;
				}
			}

			return result;
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// The delegates point back at the same methods, so a call marshalled through Invoke
		/// re-enters them on the menu's thread, where InvokeRequired is false and the direct branch
		/// runs.
		/// </summary>
		private void InitHandlers()
		{
			SetItemCheck = _SetCheck;
			SetItemEnable = _SetEnable;
			GetItemCheck = _GetCheck;
		}

		/// <summary>
		/// Reads Checked directly on the menu's thread; from any other thread it invokes itself
		/// there through waitableasync. result stays false if the handle is missing or anything
		/// throws, because every exception is swallowed.
		/// </summary>
		private bool _GetCheck(ToolStripMenuItem target)
		{
			if (target == null || contextMenu == null || target.IsDisposed || MainForm == null) return false;
			bool result = false;
			if (contextMenu != null && contextMenu.IsHandleCreated)
			{
				try
				{
					if (contextMenu.InvokeRequired)
					{
						waitableasync waiter = new waitableasync(new AsyncDelegate(() =>
						{
							try
							{
								if (contextMenu != null)
								{
									result = (bool)contextMenu.Invoke(GetItemCheck, new object[] { target });
								}
							}
							catch { }
						}));

						waiter.Wait(50);
					}
					else
					{
						result = target.Checked;
					}
				}
				catch { }
			}
			return result;
		}
		/// <summary>
		/// Same marshalling as _GetCheck, but it writes Checked and fails silently.
		/// </summary>
		private void _SetCheck(ToolStripMenuItem target, bool value)
		{
			if (target == null || contextMenu == null || target.IsDisposed || MainForm == null) return;
			if (contextMenu != null && contextMenu.IsHandleCreated)
			{
				try
				{
					if (contextMenu.InvokeRequired)
					{
						waitableasync waiter = new waitableasync(new AsyncDelegate(() =>
						{
							try
							{
								if (contextMenu != null)
								{
									contextMenu.Invoke(SetItemCheck, new object[] { target, value });
								}
							}
							catch { }
						}));

						waiter.Wait(50);
					}
					else
					{
						target.Checked = value;
					}
				}
				catch { }
			}
		}
		/// <summary>
		/// Same pattern as _SetCheck, applied to Enabled.
		/// </summary>
		private void _SetEnable(ToolStripMenuItem target, bool value)
		{
			if (target == null || contextMenu == null || target.IsDisposed || MainForm == null) return;
			if (contextMenu != null && contextMenu.IsHandleCreated)
			{
				try
				{
					if (contextMenu.InvokeRequired)
					{
						waitableasync waiter = new waitableasync(new AsyncDelegate(() =>
						{
							try
							{
								if (contextMenu != null)
								{
									contextMenu.Invoke(SetItemEnable, new object[] { target, value });
								}
							}
							catch { }
						}));

						waiter.Wait(50);
					}
					else
					{
						target.Enabled = value;
					}
				}
				catch { }
			}
		}
		#endregion

		#region ServiceBase Members

		/// <summary>
		/// Reports Running only between OnStart and OnShutdown, as tracked by _started.
		/// </summary>
		protected override ServiceState GetServiceState()
		{
			if (_started)
				return ServiceState.Running;
			return ServiceState.Stop;
		}

		protected override void OnStart()
		{
			_started = true;
			// Subscribing before the menu exists is harmless, because SetChecked returns at once
			// while contextMenu is null.
			WindowService.Instance.WindowVisibleChanged += new WindowVisibleChangedEventHandler(Instance_WindowVisibleChanged);

			InitContextMenu();
			if (ApplicationManager.Instance.SystemTray != null)
			{
				ApplicationManager.Instance.SystemTray.ContextMenuStrip = contextMenu;
				ApplicationManager.Instance.SystemTray.Icon = TrayIcons.TelreTorDefaultIcon;
			}
		}

		/// <summary>
		/// The menu is detached from the tray before it is disposed, so the tray never holds a
		/// disposed strip.
		/// </summary>
		protected override void OnShutdown()
		{
			if (ApplicationManager.Instance.SystemTray != null)
			{
				ApplicationManager.Instance.SystemTray.ContextMenuStrip = null;
				ApplicationManager.Instance.SystemTray.Icon = null;
			}
			ReleaseContextMenu();
			// A new delegate instance still removes the handler, because delegates compare by
			// target and method.
			WindowService.Instance.WindowVisibleChanged -= new WindowVisibleChangedEventHandler(Instance_WindowVisibleChanged);
			_started = false;
		}
		#endregion

		#region External Methods
		/// <summary>
		/// Returns the check state of the first item whose command has this WindowType, searching
		/// top-level items in order and the children of each group. It returns false when nothing
		/// matches.
		/// </summary>
		public bool GetChecked(WindowType type)
		{
			if (contextMenu == null) return false;
			foreach (ToolStripItem item in contextMenu.Items)
			{
				if (item is ToolStripMenuItem)
				{
					ToolStripMenuItem targetMenu = item as ToolStripMenuItem;
					if (targetMenu.DropDownItems.Count <= 0)
					{
						if (!this._isMatch(targetMenu, type)) continue;
						return this._GetCheck(targetMenu);
					}
					else
					{
						ToolStripMenuItem parentMenu = item as ToolStripMenuItem;
						foreach (ToolStripItem child in parentMenu.DropDownItems)
						{
							if (child is ToolStripMenuItem)
							{
								ToolStripMenuItem childMenu = child as ToolStripMenuItem;
								if (this._isMatch(childMenu, type))
								{
									return this._GetCheck(childMenu);
								}
							}
						}
					}
				}
			}
			return false;
		}
		public void SetChecked(WindowType type, bool value)
		{
			if (contextMenu == null) return;
			foreach (ToolStripItem item in contextMenu.Items)
			{
				if (item is ToolStripMenuItem)
				{
					ToolStripMenuItem targetMenu = item as ToolStripMenuItem;
					if (targetMenu.DropDownItems.Count <= 0)
					{
						// A matching top-level item ends the whole search with the return below.
						if (!this._isMatch(targetMenu, type)) continue;
						this._SetCheck(targetMenu, value);
						return;
					}
					else
					{
						ToolStripMenuItem parentMenu = item as ToolStripMenuItem;
						foreach (ToolStripItem child in parentMenu.DropDownItems)
						{
							if (child is ToolStripMenuItem)
							{
								ToolStripMenuItem childMenu = child as ToolStripMenuItem;
								if (this._isMatch(childMenu, type))
								{
									this._SetCheck(childMenu, value);
									// This break leaves only the submenu loop, so the search goes
									// on through later top-level items: each group can have one
									// match set.
									break;
								}
							}
						}
					}
				}
			}
		}

		public void SetEnable(WindowType type, bool value)
		{
			if (contextMenu == null) return;
			try
			{
				foreach (ToolStripItem item in contextMenu.Items)
				{
					if (item is ToolStripMenuItem)
					{
						ToolStripMenuItem targetMenu = item as ToolStripMenuItem;
						if (targetMenu.DropDownItems.Count <= 0)
						{
							if (!this._isMatch(targetMenu, type)) continue;
							this._SetEnable(targetMenu, value);
							// Unlike SetChecked, a top-level match here breaks the outer loop; a
							// match inside a group still stops only that group.
							break;
						}
						else
						{
							ToolStripMenuItem parentMenu = item as ToolStripMenuItem;
							foreach (ToolStripItem child in parentMenu.DropDownItems)
							{
								if (child is ToolStripMenuItem)
								{
									ToolStripMenuItem childMenu = child as ToolStripMenuItem;
									if (this._isMatch(childMenu, type))
									{
										this._SetEnable(childMenu, value);
										break;
									}
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{

			}
		}
		/// <summary>
		/// Changes only items that have submenus; top-level command items are left as they are.
		/// </summary>
		public void SetEnableGroups(bool value)
		{
			if (contextMenu == null) return;
			try
			{
				foreach (ToolStripItem item in contextMenu.Items)
				{
					if (item is ToolStripMenuItem)
					{
						ToolStripMenuItem targetMenu = item as ToolStripMenuItem;
						if (targetMenu.DropDownItems.Count > 0)
						{
							this._SetEnable(targetMenu, value);
						}
					}
				}
			}
			catch (Exception)
			{

			}
		}
		/// <summary>
		/// Runs every command whose Text equals menuText exactly, calling OnExecute directly and
		/// showing any exception in a message box. The contextMenu check also covers callbacks
		/// being null after ReleaseContextMenu.
		/// </summary>
		public void Execute(string menuText)
		{
			if (contextMenu == null) return;
			foreach (EventWrapper wrapper in callbacks)
			{
				if (wrapper.Command != null && wrapper.Command.Text == menuText)
				{
					try
					{
						wrapper.Command.OnExecute();
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.ToString());
					}
				}
			}
		}
		#endregion

		#region Classes
		/// <summary>
		/// Pairs a command with its callback so the menu item's click handler can reach both.
		/// </summary>
		internal class EventWrapper
		{
			public delegate void EventCallback();
			private EventCallback _callback;
			private ISystemCommand _command;

			private EventWrapper()
			{
			}
			public EventWrapper(ISystemCommand command, EventCallback callback)
				: this()
			{
				_callback = callback;
				_command = command;
			}

			~EventWrapper()
			{
				_callback = null;
				_command = null;
			}

			/// <summary>
			/// Routes the click through the singleton rather than calling the callback here, so it
			/// goes through ExecuteCallback's null checks and DelegateInvoker.
			/// </summary>
			public void EventHandler(object sender, EventArgs evt)
			{
				SystemMenuService.Instance.ExecuteCallback(this);
			}

			public EventCallback Callback
			{
				get
				{
					return _callback;
				}
			}
			public ISystemCommand Command
			{
				get
				{
					return _command;
				}
			}
		}
		#endregion
	}
}
