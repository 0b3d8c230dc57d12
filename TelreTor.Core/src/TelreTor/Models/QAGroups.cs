/*
 * Keeps the list of answer groups for a QAModel, creating a group the first time a device reports
 * under a new name and passing group and collection changes on to the model. A scan is wrapped in
 * BeginInitDevices and EndInitDevices calls. The outermost begin stamps the scan time, and
 * collection-change notifications are held back while the nesting count is above zero. The
 * outermost end drops groups left empty by stale-device removal, then raises one collection change
 * if anything was added, updated or removed. Reads and visibility changes take a snapshot of the
 * list under a lock on this instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Reflection;

using SysLib;
using TelreTor.Domains;

namespace TelreTor.Models
{
    /// <summary>
    /// 分組清單物件
    /// </summary>
    public class QAGroups
    {
        /// <summary>
        /// Model that receives group and collection notifications; when it is null those
        /// notifications are skipped.
        /// </summary>
        private QAModel _model;
        /// <summary>
        /// Backing list, read through _groups so a null list is recreated, and guarded by locking
        /// on this instance.
        /// </summary>
        private List<QAGroup> __groups = new List<QAGroup>();

        /// <summary>
        /// Set by the outermost BeginInitDevices and exposed as InitTime; it is written onto each
        /// updated group and passed to the groups when stale devices are removed.
        /// </summary>
        private DateTime _scanTime = DateTime.Now;
        /// <summary>
        /// Nesting depth of BeginInitDevices/EndInitDevices pairs; any value above zero holds back
        /// collection-change notifications.
        /// </summary>
        private int _lockCount = 0;

        /// <summary>
        /// Additions, device updates and group removals counted during the current scan;
        /// EndInitDevices uses them to decide on one deferred notification and then resets them.
        /// </summary>
        private int _addItemCnt = 0;
        private int _updateItemCnt = 0;
        private int _removeItemCnt = 0;

        /// <summary>
        /// 分組清單物件
        /// </summary>
        private QAGroups()
            : base()
        {
        }

        /// <summary>
        /// 分組清單物件
        /// </summary>
        /// <param name="model">QAModel物件</param>
        public QAGroups(QAModel model)
            : this()
        {
            _model = model;
        }

        ~QAGroups()
        {
            // Clear also passes a collection change to the model if a model is still set and no
            // scan is open.
            this.Clear();
            __groups = null;
            _model = null;
        }

        /// <summary>
        /// 分組集合
        /// </summary>
        private List<QAGroup> _groups
        {
            get
            {
                // The finalizer sets the list to null, so the list is rebuilt here and callers
                // never receive null.
                if (__groups == null)
                {
                    lock (this)
                    {
                        __groups = new List<QAGroup>();
                    }
                }
                return __groups;
            }
        }

        private void Info(string msg, MethodBase method)
        {
            Type type = this.GetType();
            // Debug output is tagged with the runtime type and the calling method.
            DebugManager.Instance.Info(msg, type, method);
        }

        private void Err(string msg, Exception err, MethodBase method)
        {
            Type type = this.GetType();
            // Errors go through the shared exception manager with ExceptionMode.None, tagged like
            // Info.
            ExceptionManager.Instance.Report(msg, err, ExceptionMode.None, type, method);
        }

        /// <summary>
        /// 設置每個分組物件的可見性
        /// </summary>
        /// <param name="visible">可見性</param>
        private void SetVisibleCore(bool visible)
        {
            // Visibility is applied to a snapshot, so a group added after the snapshot keeps its
            // own visibility.
            QAGroup[] groups = this.ToArray();
            if (groups == null || groups.Length <= 0)
            {
                return;
            }

            lock (this) // 設定所有群組可見時使用
            {
                //---------------------------------------------------
                // 設定群組的可見性
                //---------------------------------------------------
                foreach (QAGroup group in groups)
                {
                    group.Visible = visible;
                }
            }
        }

        /// <summary>
        /// 設置特定分組物件的可見性
        /// </summary>
        /// <param name="visible">可見性</param>
        /// <param name="groupNames">分組名稱清單</param>
        private void SetVisibleCore(bool visible, params string[] groupNames)
        {
            // With no names given nothing changes, even when groups exist.
            if (groupNames == null || groupNames.Length <= 0)
            {
                return;
            }

            QAGroup[] groups = this.ToArray();
            if (groups == null || groups.Length <= 0)
            {
                return;
            }

            lock (this) // 僅部分群組時使用
            {
                List<string> nameList = new List<string>(groupNames);

                //---------------------------------------------------
                // 設定群組的可見性
                //---------------------------------------------------
                foreach (QAGroup group in groups)
                {
                    // Names match by exact, case-sensitive equality, unlike Find, which ignores
                    // case; "abc" leaves a group named "ABC" untouched.
                    if (nameList.Contains(group.GroupName))
                    {
                        group.Visible = visible;
                    }
                }
                nameList.Clear();
                nameList = null;

            }
        }

        /// <summary>
        /// 移除已經沒有更新的舊元件
        /// </summary>
        /// <returns>移除計數</returns>
        private int RemoveDevices()
        {
            int result = 0;

            #region 移除舊元件和舊群組
            QAGroup[] groups = this.ToArray();
            List<QAGroup> oldGroups = new List<QAGroup>();
            foreach (QAGroup group in groups)
            {
                // Each group removes the devices it judges stale against the scan time and reports
                // how many it removed.
                int removeDeviceCnt = group.RemoveDevices(this.InitTime);
                // A group is dropped only when this pass removed at least one device and left it
                // empty; a group that was already empty and removed nothing stays.
                if (removeDeviceCnt > 0 && group.Devices.Count <= 0)
                {
                    oldGroups.Add(group);
                }
            }
            // The result counts removed groups, not removed devices.
            result = oldGroups.Count;

            lock (this) // 大幅度的刪除時使用
            {
                foreach (QAGroup group in oldGroups)
                {
                    _groups.Remove(group);
                }
            }
            #endregion

            return result;
        }

        /// <summary>
        /// 元件狀態變更時引發事件
        /// </summary>
        /// <param name="group">狀態變更的元件物件</param>
        private void OnGroupPropetyChanged(QAGroup group)
        {
            if (_model != null)
            {
                // Property changes are forwarded even during a scan; only collection changes are
                // deferred.
                _model.OnGroupPropetyChanged(group);
            }
        }

        /// <summary>
        /// 群組集合變更時引發事件
        /// </summary>
        private void OnGroupCollectionChanged()
        {
            // During a scan this is suppressed, and EndInitDevices raises a single notification
            // when the outermost scan closes.
            if (_model != null && !this.IsLockEvents)
            {
                _model.OnGroupCollectionChanged();
            }
        }

        /// <summary>
        /// 初始化的時間
        /// </summary>
        [Browsable(false)]
        public DateTime InitTime
        {
            get
            {
                return _scanTime;
            }
        }

        /// <summary>
        /// 開始初始化分組集合
        /// </summary>
        public void BeginInitDevices()
        {
            // Only the outermost begin stamps the time, so nested scans share one scan time.
            if (_lockCount == 0)
            {
                _scanTime = DateTime.Now;
            }
            _lockCount++;
        }

        /// <summary>
        /// 結束初始化分組集合
        /// </summary>
        /// <returns>是否有更新</returns>
        public bool EndInitDevices()
        {
            bool result = false;

            // An end call with no matching begin returns false and leaves the counters alone.
            if (_lockCount == 0)
            {
                return result;
            }

            _lockCount--;

            // Example: Begin, Begin, Update adds a group (_addItemCnt 1), End takes the count to 1
            // and does nothing, then End takes it to 0, removes stale groups, resets the counters,
            // returns true and notifies.
            if (_lockCount == 0)
            {
                _removeItemCnt = this.RemoveDevices();
                if (_addItemCnt > 0 || _updateItemCnt > 0 || _removeItemCnt > 0)
                {
                    _addItemCnt = 0;
                    _updateItemCnt = 0;
                    _removeItemCnt = 0;
                    result = true;

                    // The lock count is already zero here, so OnGroupCollectionChanged is not
                    // suppressed.
                    this.OnGroupCollectionChanged();
                }
            }

            return result;
        }

        /// <summary>
        /// 是否為鎖定事件狀態
        /// </summary>
        [Browsable(false)]
        public bool IsLockEvents
        {
            get
            {
                return _lockCount > 0;
            }
        }

        /// <summary>
        /// 清除所有群組元件
        /// </summary>
        public void Clear()
        {
            _groups.Clear();
            // The notification is sent even when the list was already empty, unless a scan is
            // open.
            this.OnGroupCollectionChanged();
        }

        /// <summary>
        /// 以群組名稱尋找元件
        /// </summary>
        /// <param name="groupName">分組名稱</param>
        /// <returns>QAGroup物件</returns>
        public QAGroup Find(string groupName)
        {
            QAGroup result = null;

            lock (this)
            {
                result = _groups.Find(delegate(QAGroup value)
                {
                    // Case-insensitive comparison; the first matching group is returned.
                    return String.Compare(value.GroupName, groupName, true) == 0;
                });
            }

            return result;
        }

        /// <summary>
        /// 更新群組集合
        /// 新增、存在更新、存在無更新
        /// </summary>
        /// <param name="groupName">分組名稱</param>
        /// <param name="deviceSerialNumber">設備序號</param>
        /// <param name="isError">設備連線異常</param>
        /// <param name="updateMode">ItemUpdateMode</param>
        public void Update(string groupName, string deviceSerialNumber, bool isError, out ItemUpdateMode updateMode)
        {
            MethodBase info = MethodInfo.GetCurrentMethod();

            //---------------------------------------------------
            // 從控制端更新上來的資料
            // 應該在這裡進行分組區分與過濾
            // Scan_Time          QARepeater1   I/O裝置          
            //                            群組1     實際元件  
            //                                         權限是否唯讀
            //                                         實際顯示
            // 2013/05/28 09:02:00   隨機盤查   (X00)    001  (正常)  
            // 2013/05/28 09:01:00   隨機盤查   (Y00)    002   異常
            // 2013/05/28 09:00:00   抽選組    (X01)     003   正常
            // 2013/05/28 09:00:00   抽選組    (Y01)     004   異常
            //---------------------------------------------------
            Info("Update device is calling.", info);
            updateMode = ItemUpdateMode.None;

            // Null, empty or "-" for either the name or the serial number leaves updateMode at
            // None and changes nothing.
            if (string.IsNullOrEmpty(groupName) ||
                string.IsNullOrEmpty(deviceSerialNumber) ||
                groupName == "-" ||
                deviceSerialNumber == "-")
            {
                Info("Group Name is invalid. Group Name : " + groupName, info);
                return;
            }

            QAGroup group = this.Find(groupName);
            if (group == null)
            {
                Info("Detected New Group Name. Group Name : " + groupName, info);
                group = new QAGroup(groupName);
                lock (this)
                {
                    _groups.Add(group);
                }
                // Additions outside a scan are not counted, because their notification goes out at
                // once.
                if (this.IsLockEvents)
                {
                    _addItemCnt++;
                }
                updateMode = ItemUpdateMode.Added;

                this.OnGroupCollectionChanged();

            }
            else
            {
                Info("Group Name Exists. Group Name : " + groupName, info);
            }

            if (group != null)
            {
                // Every valid call stamps the group with the scan time, whether or not the device
                // changed; outside a scan this is the time of the last begin or of construction.
                group.LastUpdate = _scanTime;
                // The group decides whether the device changed; only a true result counts as an
                // update.
                bool deviceIsUpdate = group.UpdateDevice(deviceSerialNumber, isError);
                if (deviceIsUpdate)
                {
                    if (this.IsLockEvents)
                    {
                        _updateItemCnt++;
                    }
                    // Updated replaces Added, so a new group whose device update reports a change
                    // returns Updated.
                    updateMode = ItemUpdateMode.Updated;

                    this.OnGroupPropetyChanged(group);
                }
            }
        }

        /// <summary>
        /// 轉回陣列物件
        /// </summary>
        /// <returns>QAGroup陣列</returns>
        public QAGroup[] ToArray()
        {
            QAGroup[] result = null;

            lock (this)
            {
                // A copy taken under the lock, so callers can iterate while the list changes.
                result = _groups.ToArray();
            }

            return result;
        }

        /// <summary>
        /// 顯示所有分組控制項
        /// </summary>
        public void Show()
        {
            this.SetVisibleCore(true);
        }

        /// <summary>
        /// 顯示特定分組控制項
        /// </summary>
        /// <param name="groupNames">分組名稱清單</param>
        public void Show(params string[] groupNames)
        {
            this.SetVisibleCore(true, groupNames);
        }

        /// <summary>
        /// 隱藏所有分組控制項
        /// </summary>
        public void Hide()
        {
            this.SetVisibleCore(false);
        }

        /// <summary>
        /// 隱藏特定分組控制項
        /// </summary>
        /// <param name="groupNames">分組名稱清單</param>
        public void Hide(params string[] groupNames)
        {
            this.SetVisibleCore(false, groupNames);
        }

        /// <summary>
        /// 各群組為可見時
        /// </summary>
        /// <returns>是否為全部可見</returns>
        public bool IsShowAll()
        {
            bool result = false;
            int visibleCount = 0;

            QAGroup[] groups = this.ToArray();
            if (groups != null && groups.Length > 0)
            {
                lock (this)
                {
                    foreach (QAGroup group in groups)
                    {
                        if (group.Visible)
                        {
                            visibleCount++;
                        }
                    }
                }

                // An empty collection returns false; 3 groups with 2 visible also give false.
                if (visibleCount == groups.Length)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// 各群組為不可見時
        /// </summary>
        /// <returns>是否為全部隱藏</returns>
        public bool IsHideAll()
        {
            bool result = false;
            int hideCount = 0;

            QAGroup[] groups = this.ToArray();
            if (groups != null && groups.Length > 0)
            {
                lock (this)
                {
                    foreach (QAGroup group in groups)
                    {
                        if (!group.Visible)
                        {
                            hideCount++;
                        }
                    }
                }

                // An empty collection returns false here too, so with no groups both IsShowAll and
                // IsHideAll are false.
                if (hideCount == groups.Length)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// 取得當下可見的群組名稱集合
        /// </summary>
        /// <returns>分組名稱清單</returns>
        public List<string> GetVisibleGroupNames()
        {
            List<string> result = new List<string>();

            QAGroup[] groups = this.ToArray();
            if (groups != null && groups.Length > 0)
            {
                lock (this)
                {
                    foreach (QAGroup group in groups)
                    {
                        // Null groups, groups with a device error and hidden groups are skipped;
                        // repeated names are listed once, in list order, compared
                        // case-sensitively.
                        if (group != null && !group.DeviceError && group.Visible)
                        {
                            if (!result.Contains(group.GroupName))
                            {
                                result.Add(group.GroupName);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same filter as GetVisibleGroupNames without the visibility test, so hidden groups
        /// without a device error are included.
        /// </summary>
        public List<string> GetGroupNames()
        {
            List<string> result = new List<string>();

            QAGroup[] groups = this.ToArray();
            if (groups != null && groups.Length > 0)
            {
                lock (this)
                {
                    foreach (QAGroup group in groups)
                    {
                        if (group != null && !group.DeviceError)
                        {
                            if (!result.Contains(group.GroupName))
                            {
                                result.Add(group.GroupName);
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
