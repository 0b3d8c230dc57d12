/*
 * Shows the received registers in a list that is filtered by team, and lets the operator act on
 * the selected rows: block, allow, unregister, delete, clear answers, and add to or remove from
 * teams. It also edits the bonus of the chosen team. The base broker class calls the OnRegister…
 * and OnStatisticParametersChanged overrides, and they call UpdateRegisterListView. That method
 * syncs the model's visible registers for the team filter tcb into allItems, which the grid reads
 * through registerDataSource. Sorting is deferred: changes raise _sortCount, and Sorting runs on
 * each flush but sorts at most once every 500 ms. OnBeginSyncModel and OnFinishedSyncModel must
 * come as a pair: the first detaches the data and sets onSync, and the second reattaches the data
 * and restores the selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using SysLib;
using SysLib.Controls.ObjectListView;
using TelreTor.Services;
using TelreTor.Models;
using TelreTor.Domains;
using System.Collections;
using TelreTor.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Media;
using System.Drawing.Drawing2D;


namespace TelreTor.Controls
{
    public partial class ReceiverRealtimeView : BaseBrokerControl
    {
        /// <summary>
        /// Mirrors the Win32 RECT. Sequential layout keeps the fields in the order Left, Top,
        /// Right, Bottom, so GetWindowRect fills them correctly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }
        /// <summary>
        /// Callback for EnumChildWindows: returning false stops the enumeration after the current
        /// child.
        /// </summary>
        private delegate bool EnumWinCallBack(IntPtr hwnd, IntPtr lParam);
        /// <summary>
        /// lvItemMenu_Opening uses these two imports on Windows to measure the list view's first
        /// child window, which the code treats as the column header.
        /// </summary>
        [DllImport("user32.Dll", CharSet = CharSet.Unicode)]
        private static extern int EnumChildWindows(IntPtr hWndParent, EnumWinCallBack callBackFunc, IntPtr lParam);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        /// <summary>
        /// The collection the grid is bound to. UpdateRegisterListView syncs into it in place,
        /// cloning new values into existing objects, so a row keeps its object across updates.
        /// </summary>
        private BindingList<QARegister> allItems = new BindingList<QARegister>();
        /// <summary>
        /// Chooses which slice of RegisterDateTime the Reg. time column shows; nothing shown here
        /// changes it from false.
        /// </summary>
        private bool IsShowTimeInMs = false;
        /// <summary>
        /// True between OnBeginSyncModel and OnFinishedSyncModel. While it is set, the data source
        /// is detached, so list updates are skipped.
        /// </summary>
        private bool onSync = false;
        /// <summary>
        /// Re-entry guard. Application.DoEvents inside the sync delegate can pump messages that ask
        /// for another update while one is running; such a request only sets _updatePending, and
        /// the running update replays it once at its end.
        /// </summary>
        private bool _updating = false;
        private bool _updatePending = false;
        /// <summary>
        /// Screen rectangle of the list header, rewritten on every context-menu opening before it
        /// is tested.
        /// </summary>
        private Rectangle _headerRect = new Rectangle();
        /// <summary>
        /// Number of change batches since the last sort; Sorting does nothing while it is zero or
        /// less.
        /// </summary>
        private int _sortCount = 0;
        private DateTime _lastSort = DateTime.Now;
        /// <summary>
        /// Stops Sorting from re-entering through the DoEvents call it makes itself.
        /// </summary>
        private bool _sorting = false;
        /// <summary>
        /// Rows that were selected when a model sync began, restored by OnFinishedSyncModel.
        /// </summary>
        private ArrayList selections = null;

        /// <summary>
        /// Team records from the database. Entries 0 to 9 supply the texts of the ten "Add to
        /// Teams" items and of combo items 1 to 10, so at least ten teams are expected.
        /// </summary>
        private List<Teams> Teamname;
        /// <summary>
        /// Fallback names used when the database is unreachable, one for each of the ten team
        /// slots.
        /// </summary>
        private string[] DefaultTeamname = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J" };
        
        public ReceiverRealtimeView()
            : base()
        {
            InitializeComponent();

            // Index 0 is "ALL". Moving from the initial -1 fires Teamscb_SelectedIndexChanged,
            // which sets tcb, disables bonus editing and runs a first list update.
            this.Teamscb.SelectedIndex = 0;
        }

        /// <summary>
        /// Puts each header at the slot given by its DisplayIndex, so the array follows the
        /// on-screen order even after the user drags columns. For example, a column created first
        /// but dragged to the third position ends up in headers[2]. DisplayIndex values must cover
        /// 0 to Count-1 exactly.
        /// </summary>
        private static ColumnHeader[] GetOrderedHeaders(ListView lv)
        {
            ColumnHeader[] headers = new ColumnHeader[lv.Columns.Count];
            foreach (ColumnHeader ch in lv.Columns)
                headers[ch.DisplayIndex] = ch;
            return headers;
        }

        /// <summary>
        /// Stores the window rectangle of the first child reported, or Empty if the call fails,
        /// then returns false so no other child is visited.
        /// </summary>
        private bool EnumWindowCallBack(IntPtr hwnd, IntPtr lParam)
        {
            RECT rect;
            if (!GetWindowRect(hwnd, out rect))
                _headerRect = Rectangle.Empty;
            else
                _headerRect = new Rectangle(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top);
            return false;
        }

        /// <summary>
        /// Column visibility can only change by rebuilding all columns, so each toggle in the
        /// header menu redoes the whole setup.
        /// </summary>
        private void UpdateHeaderLayout()
        {
            PrepareRegisterListView();
        }

        /// <summary>
        /// GetImageIndex relies on the order of these calls: 0 DeviceAnswered, 1 DeviceBlock, 2
        /// DeviceNormal, 3 FemaleAnswered, 4 FemaleBlock, 5 FemaleNormal, 6 InvalidState, 7
        /// MaleAnswered, 8 MaleBlock, 9 MaleNormal. Inserting or moving an image shifts every later
        /// index.
        /// </summary>
        private void LoadImages()
        {
            this.imgDevices.Images.Add(Resources.RegisterStateImages.DeviceAnswered);
            this.imgDevices.Images.Add(Resources.RegisterStateImages.DeviceBlock);
            this.imgDevices.Images.Add(Resources.RegisterStateImages.DeviceNormal);

            this.imgDevices.Images.Add(Resources.RegisterStateImages.FemaleAnswered);
            this.imgDevices.Images.Add(Resources.RegisterStateImages.FemaleBlock);
            this.imgDevices.Images.Add(Resources.RegisterStateImages.FemaleNormal);

            this.imgDevices.Images.Add(Resources.RegisterStateImages.InvalidState);

            this.imgDevices.Images.Add(Resources.RegisterStateImages.MaleAnswered);
            this.imgDevices.Images.Add(Resources.RegisterStateImages.MaleBlock);
            this.imgDevices.Images.Add(Resources.RegisterStateImages.MaleNormal);
            
            SetContextMenuImages();
        }

        /// <summary>
        /// Picks the row icon by state in this order: blocked, then no answer, then out of range,
        /// then answered. Gender "1" uses the male images, "2" and "3" the female ones, and
        /// anything else the device ones. Out of range always gives InvalidState, whatever the
        /// gender, and null gives -1. Example: an unblocked item with answer "B", in range, gender
        /// "2" gets index 3 (FemaleAnswered).
        /// </summary>
        private int GetImageIndex(QARegister item)
        {
            int imageIndex = -1;
            if (item == null)
                return imageIndex;

            if (item.Blocked)
            {
                if (item.Gender == "1")
                    imageIndex = 8;
                else if (item.Gender == "2")
                    imageIndex = 4;
                else if (item.Gender == "3")
                    imageIndex = 4;
                else
                    imageIndex = 1;
            }
            else if (item.AnswerText == null || item.AnswerText == string.Empty)
            {
                if (item.Gender == "1")
                    imageIndex = 9;
                else if (item.Gender == "2")
                    imageIndex = 5;
                else if (item.Gender == "3")
                    imageIndex = 5;
                else
                    imageIndex = 2;
            }
            else if (item.OutOfRange)
            {
                imageIndex = 6;
            }
            else
            {
                if (item.Gender == "1")
                    imageIndex = 7;
                else if (item.Gender == "2")
                    imageIndex = 3;
                else if (item.Gender == "3")
                    imageIndex = 3;
                else
                    imageIndex = 0;
            }

            return imageIndex;
        }

        /// <summary>
        /// Called from LoadImages, so the icons appear once the control has loaded.
        /// </summary>
        private void SetContextMenuImages()
        {
            this.blockToolStripMenuItem.Image = TelreTor.Resources.OpsImages.BlockSender;
            this.unblockToolStripMenuItem.Image = TelreTor.Resources.OpsImages.AllowSender;
            this.unregisterToolStripMenuItem.Image = TelreTor.Resources.OpsImages.ResetSender;
            this.deleteSenderToolStripMenuItem.Image = TelreTor.Resources.OpsImages.DeleteSender;
            this.resetAnswerToolStripMenuItem.Image = TelreTor.Resources.OpsImages.DeleteAnswer;
        }
        private void SetupBindingSource()
        {
            registerDataSource.DataSource = allItems;
        }
        /// <summary>
        /// Colours every cell of a row the same way. Blocked rows are dark gray whatever else
        /// holds. Answered rows are red when out of range and dark green otherwise. Unanswered rows
        /// are navy if a Name or IDCard is set, else black. The method always returns false.
        /// </summary>
        private bool RegisterSubItemFormatter(object rowObj, OLVListSubItem subitem)
        {
            bool handled = false;
            QARegister info = rowObj as QARegister;
            if (info != null)
            {
                bool isBlocked = info.Blocked;
                bool isRegister = ((!string.IsNullOrEmpty(info.Name)) || (!string.IsNullOrEmpty(info.IDCard)));
                // An answer of "-" counts as no answer here, while GetImageIndex only tests for
                // null or empty.
                bool isHasAnswered = ((!string.IsNullOrEmpty(info.AnswerText)) && (info.AnswerText != "-"));
                bool isOutofRange = info.OutOfRange;

                if (isBlocked)
                    subitem.ForeColor = Color.DarkGray;
                else if (isRegister)
                {
                    if (isHasAnswered)
                    {
                        if (isOutofRange)
                            subitem.ForeColor = Color.Red;
                        else
                            subitem.ForeColor = Color.DarkGreen;
                    }
                    else
                    {
                        subitem.ForeColor = Color.Navy;
                    }
                }
                else
                {
                    if (isHasAnswered)
                    {
                        if (isOutofRange)
                            subitem.ForeColor = Color.Red;
                        else
                            subitem.ForeColor = Color.DarkGreen;
                    }
                    else
                    {
                        subitem.ForeColor = Color.Black;
                    }
                }
            }
            return handled;
        }
        /// <summary>
        /// Rebuilds every column. Address and Reg. time are always present; Name, IDCard, Answer
        /// and Teams are added only while their header-menu item is checked. Load calls it, and so
        /// does each header-menu toggle.
        /// </summary>
        private void PrepareRegisterListView()
        {
            this.lvRegister.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(222)));
            SysLib.Controls.Utils.GUI.Boost(this.lvRegister);
            lvRegister.SortGroupItemsByPrimaryColumn = false;
            lvRegister.UseOverlays = false;
            lvRegister.ShowCommandMenuOnRightClick = false;
            lvRegister.SelectColumnsOnRightClick = false;
            lvRegister.SelectColumnsMenuStaysOpen = false;
            lvRegister.HideSelection = false;
            lvRegister.ShowHeaderInAllViews = true;
            lvRegister.View = System.Windows.Forms.View.Details;
            lvRegister.FullRowSelect = true;
            lvRegister.HeaderStyle = ColumnHeaderStyle.Clickable;
            // The columns are cleared first, so a rebuild never doubles them.
            lvRegister.Columns.Clear();
            lvRegister.ShowGroups = false;
            // The Address column's ImageGetter returns indexes into this list, so LoadImages must
            // fill it before rows are drawn.
            lvRegister.SmallImageList = this.imgDevices;
            lvRegister.LargeImageList = this.imgDevices;

            OLVColumn address = new OLVColumn();
            address.Text = "Address";
            address.DisplayIndex = 0;
            address.IsVisible = true;
            address.MinimumWidth = 80;
            address.Width = 80;
            address.ImageGetter = delegate(object rowObj)
            {
                QARegister model = rowObj as QARegister;
                if (model != null)
                {
                    GetImageIndex(null);
                }

                return GetImageIndex(model);
            };
            address.AspectGetter = delegate(object rowObj)
            {
                QARegister info = rowObj as QARegister;
                if (info != null)
                    return info.TelreTorID;
                return string.Empty;
            };
            address.AspectSubItemFormatter = RegisterSubItemFormatter;
            address.GroupKeyGetter = delegate(object rowObj)
            {
                QARegister info = rowObj as QARegister;
                // The group key is the first character of TelreTorID.
                if (info != null)
                    return info.TelreTorID.Substring(0, 1);
                return string.Empty;
            };
            lvRegister.Columns.Add(address);

            OLVColumn registerTime = new OLVColumn();
            registerTime.Text = "Reg. time";
            registerTime.DisplayIndex = 1;
            registerTime.IsVisible = true;
            registerTime.MinimumWidth = 80;
            registerTime.Width = 80;
            // Cuts the time out of RegisterDateTime by length alone. For a 23-character
            // "yyyy-MM-dd HH:mm:ss.fff" text, Substring(11, 12) gives "HH:mm:ss.fff". For 19 or
            // more characters, Substring(10, 9) gives the separator at index 10 plus "HH:mm:ss".
            // Shorter texts give an empty cell, and any exception, such as a null
            // RegisterDateTime, shows "ERR".
            registerTime.AspectGetter = delegate(object rowObj)
            {
                try
                {
                    string result = string.Empty;
                    QARegister model = rowObj as QARegister;
                    if (model == null)
                        return "NULL";
                    if (IsShowTimeInMs)
                    {
                        if (model.RegisterDateTime.Length >= 23)
                        {
                            result = model.RegisterDateTime.Substring(11, 12);
                        }
                        else if (model.RegisterDateTime.Length >= 19)
                        {
                            result = model.RegisterDateTime.Substring(10, 9);
                        }
                        else
                        {
                            result = string.Empty;
                        }
                    }
                    else
                    {
                        if (model.RegisterDateTime.Length >= 19)
                        {
                            result = model.RegisterDateTime.Substring(10, 9);
                        }
                        else
                        {
                            if (model.Address.EndsWith("01"))
                            {
                                System.Console.WriteLine("empty");
                            }
                            result = string.Empty;
                        }
                    }

                    return result;
                }
                catch
                {
                    return "ERR";
                }
            };
            registerTime.AspectSubItemFormatter = RegisterSubItemFormatter;
            // In both branches a text of 19 or more characters counts as "Registered"; anything
            // shorter, or a null row, counts as "Unregistered".
            registerTime.GroupKeyGetter = delegate(object rowObj)
            {
                QARegister info = rowObj as QARegister;
                if (IsShowTimeInMs)
                {
                    if (info != null && info.RegisterDateTime.Length >= 23)
                        return "Registered";
                    else if (info != null && info.RegisterDateTime.Length >= 19)
                        return "Registered";
                    else
                        return "Unregistered";
                }
                else
                {
                    if (info != null && info.RegisterDateTime.Length >= 19)
                        return "Registered";
                    else
                        return "Unregistered";
                }
            };

            lvRegister.Columns.Add(registerTime);

            // The default order is by the Reg. time column, descending, so the most recent
            // registrations come first.
            lvRegister.PrimarySortColumn = registerTime;
            lvRegister.PrimarySortOrder = SortOrder.Descending;

            if (IsShowName)
            {
                OLVColumn name = new OLVColumn();
                name.Text = "Name";
                name.DisplayIndex = 2;
                name.IsVisible = true;
                name.MinimumWidth = 80;
                name.Width = 100;
                name.AspectGetter = delegate(object rowObj)
                {
                    QARegister info = rowObj as QARegister;
                    if (info != null)
                        return info.Name;
                    return string.Empty;
                };
                name.AspectSubItemFormatter = RegisterSubItemFormatter;
                name.GroupKeyGetter = delegate(object rowObj)
                {
                    QARegister info = rowObj as QARegister;
                    // A row counts as registered when its Name is non-empty, or, when any team
                    // other than ALL is selected, as soon as Name is not null.
                    if (info != null && info.Name != null && (info.Name != string.Empty || this.Teamscb.SelectedIndex != 0))
                        return "Registered";
                    else
                        return "Unregistered";
                };
                lvRegister.Columns.Add(name);
            }

            if (IsShowID)
            {
                OLVColumn idCard = new OLVColumn();
                idCard.Text = "IDCard";
                idCard.DisplayIndex = 3;
                idCard.IsVisible = true;
                idCard.MinimumWidth = 100;
                idCard.Width = 100;
                idCard.AspectGetter = delegate(object rowObj)
                {
                    QARegister info = rowObj as QARegister;
                    if (info != null)
                    {
                        // A sender who answered without an ID card shows "Unregistered"; otherwise
                        // IDCard is shown as it is, even when empty.
                        if ((info.IDCard == null || info.IDCard == string.Empty) && (info.AnswerText != null && info.AnswerText != string.Empty))
                            return "Unregistered";
                        else
                            return info.IDCard;
                    }
                    return "Unregistered";
                };
                idCard.AspectSubItemFormatter = RegisterSubItemFormatter;
                idCard.GroupKeyGetter = delegate(object rowObj)
                {
                    QARegister info = rowObj as QARegister;
                    if (info != null && info.IDCard != null && info.IDCard != string.Empty)
                        return "Registered";
                    else
                        return "Unregistered";
                };
                lvRegister.Columns.Add(idCard);
            }
            if (IsShowAnswer)
            {
                OLVColumn answer = new OLVColumn();
                answer.Text = "Answer";
                answer.DisplayIndex = 4;
                answer.IsVisible = true;
                answer.MinimumWidth = 70;
                answer.Width = 70;
                answer.AspectGetter = delegate(object rowObj)
                {
                    QARegister info = rowObj as QARegister;
                    // The column shows DisplayText, not AnswerText, so what appears can differ
                    // from the raw answer the colours are based on.
                    if (info != null)
                        return info.DisplayText;
                    return string.Empty;
                };
                answer.AspectSubItemFormatter = RegisterSubItemFormatter;
                answer.GroupKeyGetter = delegate(object rowObj)
                {
                    QARegister info = rowObj as QARegister;
                    if (info != null && (info.DisplayText != null && info.DisplayText != string.Empty))
                        return "Answered";
                    else
                        return "No answered";
                };
                lvRegister.Columns.Add(answer);
            }

            if (IsShowTeam)
            {
                OLVColumn Team = new OLVColumn();
                Team.Text = "Teams";
                Team.DisplayIndex = 5;
                Team.IsVisible = true;
                Team.MinimumWidth = 70;
                Team.Width = 70;
                Team.AspectGetter = delegate(object rowObj)
                {
                    QARegister info = rowObj as QARegister;
                    if (info != null)
                        return info.Teams;
                    return string.Empty;
                };

                Team.AspectSubItemFormatter = RegisterSubItemFormatter;
                lvRegister.Columns.Add(Team);
            }

            lvRegister.AlwaysGroupBySortOrder = SortOrder.None;
            lvRegister.ShowSortIndicators = true;
            lvRegister.UseExplorerTheme = true;
        }

        /// <summary>
        /// Pulls the registers visible for the current team filter tcb and merges them into
        /// allItems. hasChanged is set if anything was added, changed or removed. Each non-empty
        /// result list raises _sortCount by one, so the next flush sorts. It returns at once, with
        /// hasChanged false, during a model sync or while another update runs.
        /// </summary>
        private void UpdateRegisterListView(out bool hasChanged)
        {
            hasChanged = false;
            if (onSync)
                return;
            if (_updating)
            {
                _updatePending = true;
                return;
            }

            // lock is re-entrant on the same thread, so the replay of a pending update from inside
            // this block does not deadlock.
            lock (this)
            {
                _updating = true;
                // remove the data source first, so dont do refresh
                lvRegister.BeginUpdate();
                // With the data source detached, the grid does not repaint for each item the sync
                // touches. The finally block reattaches it even if GetVisibleRegisters or Sync
                // throws.
                lvRegister.DataSource = null;

                SynchronizeResult<QARegister> result = null;
                try
                {
                    // tcb is "ALL", a team name, or an empty string when "None" is selected, as
                    // set in Teamscb_SelectedIndexChanged.
                    List<QARegister> ds = QAModel.Instance.Registers.GetVisibleRegisters(tcb);

                    // Items matched between ds and allItems go to the delegate. It copies source
                    // into the existing target only when their properties differ, and returns true
                    // so the item is counted in ChangeList.
                    result = GenericSynchronizer.Sync<QARegister>(
                        ds,
                        this.allItems,
                        delegate(QARegister source, QARegister target)
                        {
                            // to avoid lockdown
                            Application.DoEvents();

                            if (!target.PropertiesEquals(source))
                            {
                                target.Clone(source);
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        });
                }
                finally
                {
                    lvRegister.DataSource = registerDataSource;
                    lvRegister.EndUpdate();
                    // _updating is cleared before the pending replay below, so the nested call
                    // does the work instead of just setting the flag again.
                    _updating = false;
                }

                if (result != null)
                {
                    int count = result.AddedList.Count;
                    if (count > 0)
                    {
                        _sortCount++;
                        hasChanged = true;
                    }

                    count = result.ChangeList.Count;
                    if (count > 0)
                    {
                        _sortCount++;
                        hasChanged = true;
                    }

                    count = result.RemoveList.Count;
                    if (count > 0)
                    {
                        _sortCount++;
                        hasChanged = true;
                    }
                }

                // Runs one more pass for a request that arrived during this update. That pass can
                // replay again if still more requests came meanwhile, and its change flag is
                // merged into this call's result.
                if (_updatePending)
                {
                    _updatePending = false;
                    bool pendingChanged;
                    UpdateRegisterListView(out pendingChanged);
                    if (pendingChanged)
                        hasChanged = true;
                }
            }
        }
        /// <summary>
        /// Sorts only when changes are waiting and more than 500 ms have passed since the last
        /// sort. Example: a flush 300 ms after the last sort does nothing but keeps _sortCount, so
        /// a later flush past 500 ms sorts. The counter and the time are reset only after a sort
        /// actually runs.
        /// </summary>
        private void Sorting()
        {
            if (this._sorting)
                return;
            if (this._sortCount <= 0)
                return;

            this._sorting = true;

            if (System.DateTime.Now.Subtract(_lastSort).TotalMilliseconds > 500)
            {
                lvRegister.BeginUpdate();
                try
                {
                    lvRegister.Sort();
                }
                finally
                {
                    lvRegister.EndUpdate();
                }

                lvRegister.Refresh();
                System.Windows.Forms.Application.DoEvents();

                this._sortCount = 0;
                _lastSort = DateTime.Now;
            }

            this._sorting = false;
        }

        /// <summary>
        /// 使用指定的确认操作的模式进行操作。
        /// </summary>
        /// <param name="ops"></param>
        private void DoOperations(ConfirmOperation ops)
        {
            // One option, ConfirmResetAnswer, decides whether any of the three operations is
            // confirmed. The dialog's AlwerAskMe value is written back to that option, and
            // HasDialog is true only while the dialog is open.
            bool goOk = false;

            if (TelreTorDialogOptions.ConfirmResetAnswer)
            {
                TelreTorDialogOptions.HasDialog = true;
                ConfirmRegisterProcess form = new ConfirmRegisterProcess();
                form.Setup(ops, true);
                if (form.ShowDialog(this.FindForm()) == DialogResult.Yes)
                {
                    TelreTorDialogOptions.ConfirmResetAnswer = form.AlwerAskMe;
                    goOk = true;
                }
                else
                    goOk = false;
                TelreTorDialogOptions.HasDialog = false;
            }
            else
                goOk = true;

            if (!goOk)
                return;

            // Works only on the selected rows; with no selection nothing is sent. Clearing answers
            // and unregistering pass the current slide's CurrentAnswerTimes, or -1 when there is
            // no slide; deleting senders takes no count.
            ArrayList selectedItems = lvRegister.GetSelectedObjects();
            if (selectedItems != null && selectedItems.Count > 0)
            {
                List<QARegister> qaRegisterList = new List<QARegister>();
                foreach (QARegister item in selectedItems)
                    qaRegisterList.Add(item);

                if (qaRegisterList != null && qaRegisterList.Count > 0)
                {
                    if (ops == ConfirmOperation.ResetAnswer)
                    {
                        if (QAModel.Instance.CurrentSlide != null)
                            DataBroker.Instance.ClearAnswers(qaRegisterList.ToArray(), (int)QAModel.Instance.CurrentSlide.CurrentAnswerTimes);
                        else
                            DataBroker.Instance.ClearAnswers(qaRegisterList.ToArray(), -1);
                    }
                    else if (ops == ConfirmOperation.DeleteSender)
                    {
                        DataBroker.Instance.DeleteSenders(qaRegisterList.ToArray());
                    }
                    else if (ops == ConfirmOperation.ResetSender)
                    {
                        if (QAModel.Instance.CurrentSlide != null)
                            DataBroker.Instance.Unregisters(qaRegisterList.ToArray(), QAModel.Instance.CurrentSlide.CurrentAnswerTimes);
                        else
                            DataBroker.Instance.Unregisters(qaRegisterList.ToArray(), -1);
                    }
                }
            }
        }

        /// <summary>
        /// 当 Register 集合发生更改时。
        /// </summary>
        protected override void OnRegisterCollectionChanged()
        {
            if (onSync)
                return;

            bool hasChanged;
            // hasChanged is not used here. Any change already raised _sortCount, so the next flush
            // sorts.
            UpdateRegisterListView(out hasChanged);
        }

        /// <summary>
        /// 当 Register 的属性发生更改时。
        /// </summary>
        protected override void OnRegisterPropertyChanged()
        {
            bool hasChanged;
            UpdateRegisterListView(out hasChanged);

            // A property update that produced no change, or was skipped because another update was
            // running, still asks for a sort, so changed values can reorder the rows on the next
            // flush.
            if (!hasChanged)
                this._sortCount++;
        }

        /// <summary>
        /// 当持续行为 Flushing 时。
        /// </summary>
        protected override void OnRegisterFlushing()
        {
            // Flushing is the only caller of Sorting, so new rows settle into order on the next
            // flush that falls outside the 500 ms window.
            Sorting();
        }

        /// <summary>
        /// 当模型开始同步时。
        /// </summary>
        protected override void OnBeginSyncModel()
        {
            // Without this guard a second begin would overwrite the saved selection with the empty
            // selection of the detached grid.
            if (onSync)
                return;

            // The selection is read before the data source is cleared, while the rows are still
            // bound. onSync is set last.
            selections = lvRegister.GetSelectedObjects();
            registerDataSource.SuspendBinding();
            registerDataSource.DataSource = null;
            registerDataSource.ResumeBinding();

            onSync = true;
        }

        /// <summary>
        /// 当模型完成同步时。
        /// </summary>
        protected override void OnFinishedSyncModel()
        {
            // onSync is cleared before reattaching so later notifications update the list again.
            // No update runs during the sync, so allItems still holds the same objects and the
            // saved selection can be reapplied directly.
            onSync = false;

            registerDataSource.SuspendBinding();
            registerDataSource.DataSource = allItems;
            registerDataSource.ResumeBinding();

            lvRegister.BeginUpdate();
            lvRegister.SelectObjects(selections);
            lvRegister.EndUpdate();

            selections = null;
        }

        /// <summary>
        /// 当改变统计参数时。
        /// </summary>
        protected override void OnStatisticParametersChanged()
        {
            if (onSync)
                return;

            bool hasChanged;
            UpdateRegisterListView(out hasChanged);
        }

        /// <summary>
        /// Images must be loaded before the columns are built, because the Address column draws
        /// from imgDevices. The grid is bound only after its columns exist.
        /// </summary>
        private void ReceiverRealtimeView_Load(object sender, EventArgs e)
        {
            LoadImages();
            SetupBindingSource();
            PrepareRegisterListView();
            registerDataSource.DataSource = allItems;
            lvRegister.DataSource = registerDataSource;
        }

        private void lvItemMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ListView lv = lvRegister;
            // EnumChildWindows runs the callback synchronously, so _headerRect is current before
            // the test. It and Control.MousePosition are both in screen coordinates. Off Windows
            // (Mono) there is no user32: there the header is the list's top strip, one line of its
            // font and a 5-pixel margin high, as Mono lays it out.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                EnumChildWindows(lv.Handle, EnumWindowCallBack, IntPtr.Zero);
            else
                _headerRect = lv.RectangleToScreen(new Rectangle(0, 0, lv.ClientSize.Width, lv.Font.Height + 5));
            if (_headerRect.Contains(Control.MousePosition))
            {
                e.Cancel = true;
                // x is measured from the left edge of the header. Column widths are added in
                // display order, and the header menu appears only when the click falls inside a
                // column. Example: widths 80, 80 and 100 give running totals 80, 160 and 260, so a
                // click at x = 200 shows the menu, while one at x = 300 shows neither menu because
                // the item menu is already cancelled.
                int x = Control.MousePosition.X - _headerRect.Left;
                int width = 0;
                foreach (ColumnHeader ch in GetOrderedHeaders(lv))
                {
                    width += ch.Width;
                    if (width > x)
                    {
                        headerMenu.Show(Control.MousePosition);
                        break;
                    }
                }
            }
            // The names in the team drop-down are refreshed every time the menu opens, even when
            // the header menu is shown instead. GetAllTeam must return at least ten entries.
            if (TelreTorDatabase.Instance.CheckConnection())
            {
                Teamname = TelreTorDatabase.Instance.GetAllTeam();
                for (int i = 0; i < 10; i++)
                {
                    addTeam.DropDownItems[i].Text = Teamname[i].TeamName;
                }
            }
            else
            {
                for (int i = 0; i < 10; i++)
                {
                    addTeam.DropDownItems[i].Text = DefaultTeamname[i];
                }
            }

        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            lvRegister.SelectAll();
        }

        private void blockToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ArrayList selectedItems = lvRegister.GetSelectedObjects();
            // Sets Blocked directly on the selected row objects, then asks the broker to recompute
            // the statistics once for the whole batch.
            if (selectedItems != null && selectedItems.Count > 0)
            {
                foreach (QARegister item in selectedItems)
                    item.Blocked = true;

                // update statistic
                DataBroker.Instance.UpdateStatistic();
            }
        }

        private void unblockToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ArrayList selectedItems = lvRegister.GetSelectedObjects();
            if (selectedItems != null && selectedItems.Count > 0)
            {
                foreach (QARegister item in selectedItems)
                    item.Blocked = false;

                // update statistic
                DataBroker.Instance.UpdateStatistic();
            }
        }

        private void unregisterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DoOperations(ConfirmOperation.ResetSender);
        }
        private void deleteSenderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DoOperations(ConfirmOperation.DeleteSender);
        }

        private void resetAnswerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DoOperations(ConfirmOperation.ResetAnswer);
        }




        /// <summary>
        /// The check marks of the header-menu items are the only source of column visibility that
        /// PrepareRegisterListView reads.
        /// </summary>
        private bool IsShowName
        {
            get { return this.nameToolStripMenuItem.Checked; }
        }
        private bool IsShowID
        {
            get { return this.iDToolStripMenuItem.Checked; }
        }
        private bool IsShowAnswer
        {
            get { return this.answerToolStripMenuItem.Checked; }
        }
        private bool IsShowTeam
        {
            get { return this.teamsToolStripMenuItem.Checked; }
        }

        private void nameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The items are not set to check themselves on click, so each handler flips Checked
            // itself before rebuilding the columns.
            this.nameToolStripMenuItem.Checked = !this.nameToolStripMenuItem.Checked;
            UpdateHeaderLayout();
        }

        private void iDToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.iDToolStripMenuItem.Checked = !this.iDToolStripMenuItem.Checked;
            UpdateHeaderLayout();
        }

        private void answerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.answerToolStripMenuItem.Checked = !this.answerToolStripMenuItem.Checked;
            UpdateHeaderLayout();
        }

        private void teamsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.teamsToolStripMenuItem.Checked = !this.teamsToolStripMenuItem.Checked;
            UpdateHeaderLayout();
        }

        private void lvRegister_MouseDown(object sender, MouseEventArgs e)
        {
            
        }

        private void lvRegister_MouseUp(object sender, MouseEventArgs e)
        {
           
        }
        /// <summary>
        /// Closes any open wait form first, so at most one is shown. The new one is modeless and
        /// owned by this control.
        /// </summary>
        private void ShowWaitForm()
        {
            if (waitForm != null)
                CloseWaitform();

            waitForm = new WaitingforUpdateTeams();
            waitForm.Show(this);
        }

        /// <summary>
        /// Errors from closing are swallowed, and the field is cleared in every case so the next
        /// ShowWaitForm starts afresh.
        /// </summary>
        private void CloseWaitform()
        {
            if (waitForm != null)
            {
                try
                {
                    waitForm.Close();
                }
                catch
                {
                }
            }

            waitForm = null;
        }

        private void addGroupToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The position of the clicked item in the drop-down selects the team. Its text, set
            // from the database or the defaults when the menu opened, is the name sent to
            // AddtoTeams.
            ToolStripMenuItem tmpItem = (ToolStripMenuItem)sender;
            int selectedIndex = tmpItem.DropDownItems.IndexOf(e.ClickedItem);
            string addteam = addTeam.DropDownItems[selectedIndex].Text;
            ArrayList selectedItems = lvRegister.GetSelectedObjects();
            if (selectedItems != null && selectedItems.Count > 0)
            {
                ShowWaitForm();
                // Lets the wait form paint before the broker call, which runs on this thread.
                System.Windows.Forms.Application.DoEvents();
                List<QARegister> qaRegisterList = new List<QARegister>();
                foreach (QARegister item in selectedItems)
                    qaRegisterList.Add(item);

                if (qaRegisterList != null && qaRegisterList.Count > 0)
                {
                    DataBroker.Instance.AddtoTeams(qaRegisterList.ToArray(), addteam);
                }
                CloseWaitform();
            }
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ArrayList selectedItems = lvRegister.GetSelectedObjects();
            if (selectedItems != null && selectedItems.Count > 0)
            {
                // Same flow as adding to a team, but no team name is needed: the selected senders
                // are removed from their team.
                ShowWaitForm();
                System.Windows.Forms.Application.DoEvents();
                List<QARegister> qaRegisterList = new List<QARegister>();
                foreach (QARegister item in selectedItems)
                    qaRegisterList.Add(item);

                if (qaRegisterList != null && qaRegisterList.Count > 0)
                {
                    DataBroker.Instance.DeletefromTeams(qaRegisterList.ToArray());
                }
                CloseWaitform();
            }
        }

        /// <summary>
        /// Any change of team resets the bonus editor to its read-only "Edit" state. "None" filters
        /// with an empty string, and every other choice, including "ALL", filters with its own
        /// text. Items 1 to 10 load that team's bonus with index minus one, so selecting item 3
        /// calls GetBonus(2). "ALL" (0) and "None" (11) have no bonus, so editing is disabled. The
        /// list is then rebuilt for the new filter.
        /// </summary>
        private void Teamscb_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Apbt.Text = "Edit";
            this.wsctb.ReadOnly = true;
            this.Delbt.Enabled = false;
            if (Teamscb.Text == "None")
            {
                tcb = string.Empty;
            }
            else
            {
                tcb = Teamscb.Text;
            }
            if (this.Teamscb.SelectedIndex != 0 && this.Teamscb.SelectedIndex != 11)
            {
                string wstr = TelreTorDatabase.Instance.GetBonus(this.Teamscb.SelectedIndex - 1);
                this.wsctb.Text = wstr;
                this.Delbt.Enabled = false;
                this.Apbt.Enabled = true;
            }
            else
            {
                this.wsctb.Text = "";
                this.Delbt.Enabled = false;
                this.Apbt.Enabled = false;
            }
            bool hasChanged;
            UpdateRegisterListView(out hasChanged);
        }

        private void scoretb_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Allows only numeric characters and backspace (char 8); the designer limits the box
            // to three characters.
            e.Handled = !(Char.IsNumber(e.KeyChar) || e.KeyChar == 8);
        }

        /// <summary>
        /// One button with two states. In "Edit" it unlocks the box and enables Cancel. In "Apply"
        /// it locks the box and saves: an empty value or "0" is replaced by "1" first. The value is
        /// then read back from the database so the box shows what was stored, and the broker
        /// refreshes its team lists.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (Apbt.Text == "Edit")
            {
                this.Apbt.Text = "Apply";
                this.wsctb.ReadOnly = false;
                this.Delbt.Enabled = true;
            }
            else
            {
                this.Apbt.Text = "Edit";
                this.wsctb.ReadOnly = true;
                this.Delbt.Enabled = false;
                if (Teamscb.SelectedIndex != 0 && Teamscb.SelectedIndex != 11)
                {
                    if (this.wsctb.Text == "0" || this.wsctb.Text == string.Empty)
                    {
                        this.wsctb.Text = "1";
                    }
                    DataBroker.Instance.AddtoBonus(this.Teamscb.Text, this.wsctb.Text);
                    string wstr = TelreTorDatabase.Instance.GetBonus(this.Teamscb.SelectedIndex - 1);
                    this.wsctb.Text = wstr;
                    DataBroker.Instance.refcombo();
                }
            }

        }

        /// <summary>
        /// Cancel is enabled only in edit mode, which can only be entered for items 1 to 10.
        /// SelectedIndex - 1 is therefore 0 to 9, and reloading the stored bonus throws away the
        /// edit.
        /// </summary>
        private void Delbt_Click(object sender, EventArgs e)
        {
            this.Apbt.Text = "Edit";
            this.wsctb.ReadOnly = true;
            this.Delbt.Enabled = false;
            string wstr = TelreTorDatabase.Instance.GetBonus(this.Teamscb.SelectedIndex - 1);
            this.wsctb.Text = wstr;
        }

        private void renameTeamsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Resets the filter to ALL before the modal rename dialog opens. If another team was
            // selected, this also rebuilds the list and disables bonus editing.
            this.Teamscb.SelectedIndex = 0;
            RenameTeams Teamform = new RenameTeams();
            Teamform.StartPosition = FormStartPosition.CenterParent;
            Teamform.TopMost = true;
            Teamform.ShowDialog();
        }

        /// <summary>
        /// Refreshes the texts of items 1 to 10 on each click, so the filter sent through tcb uses
        /// the current team names. "ALL" and "None" are never renamed, which keeps the index checks
        /// elsewhere valid.
        /// </summary>
        private void Teamscb_Click(object sender, EventArgs e)
        {
            if (TelreTorDatabase.Instance.CheckConnection())
            {
                Teamname = TelreTorDatabase.Instance.GetAllTeam();
                for (int i = 0; i < 10; i++)
                {
                    Teamscb.Items[i + 1] = Teamname[i].TeamName;
                }
            }
            else
            {
                for (int i = 0; i < 10; i++)
                {
                    Teamscb.Items[i + 1] = DefaultTeamname[i];
                }
            }
        }
        
        /// <summary>
        /// Teamscb 中选定的队伍，用于筛选显示的 Register
        /// </summary>
        private string tcb;
      
        /// <summary>
        /// 更新队伍时显示的等待窗口
        /// </summary>
        private WaitingforUpdateTeams waitForm;

    }
}
