/*
 * Shows contest answers in a grouped list view, where each distinct register DisplayText becomes a
 * group and each register becomes a row with icon, time, device, name and ID. Each broker
 * notification except stop calls RefreshAll. RefreshAll rebuilds the list from a snapshot of
 * QAModel.Instance.Registers: it creates and sorts the groups, adds the rows, then sorts the rows
 * inside each group by the time column. Registers whose group is unknown to QAModel or flagged
 * with a device error are left out. The five columns come from the Load handler and line up with
 * the five cells of each row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TelreTor.Models;
using SysLib;
using SysLib.Controls.Utils;
using System.Collections.Generic;

namespace TelreTor.Controls {
    public partial class ContestView : BaseBrokerControl {
        public ContestView() {
            InitializeComponent();
        }


        /// <summary>
        /// Re-entry guard, set while RefreshAll runs, so a notification raised during a rebuild
        /// does not start a nested one.
        /// </summary>
        private bool _lockRefresh = false;

        private Font SpecialFont { get { return lbFont.Font; } }

        /// <summary>
        /// Clears groups, columns and items, then adds five columns whose order matches the cell
        /// order built in AddNewListViewItem: answer, time, device, name, ID. BeginUpdate/EndUpdate
        /// make the control repaint once.
        /// </summary>
        private void InitHeaders() {
            lv.BeginUpdate();
            lv.Groups.Clear();
            lv.Columns.Clear();
            lv.Items.Clear();

            var ch = lv.Columns.Add("Answer");
            ch.Width = 120;

            ch = lv.Columns.Add("Time");
            ch.Width = 125;

            ch = lv.Columns.Add("Device");
            ch.Width = 80;

            ch = lv.Columns.Add("Name");
            ch.Width = 150;

            ch = lv.Columns.Add("ID");
            ch.Width = 120;

            lv.ShowGroups = true;

            lv.EndUpdate();
        }
        /// <summary>
        /// Groups cannot be reordered in place, so they are copied out, the collection is cleared,
        /// and they are added back sorted by Tag text, ignoring case. A null Tag sorts as an empty
        /// string, ahead of any non-empty text.
        /// </summary>
        private void SortGroups() {
            ListViewGroup[] lvgs = new ListViewGroup[lv.Groups.Count];
            for (int i = 0; i < lvgs.Length; i++) {
                lvgs[i] = lv.Groups[i];
            }
            lv.Groups.Clear();

            var list = new List<ListViewGroup>(lvgs);
            list.Sort((lvg1, lvg2) => {
                var s1 = lvg1.Tag == null ? string.Empty : lvg1.Tag.ToString();
                var s2 = lvg2.Tag == null ? string.Empty : lvg2.Tag.ToString();
                return string.Compare(s1, s2, true);
            });

            lv.Groups.AddRange(list.ToArray());

            list.Clear(); list = null;
            lvgs = null;
        }
        /// <summary>
        /// Reorders a group's rows by the text of sub-item 1, the time column, ignoring case. The
        /// comparison is textual, so "9.5" sorts after "10.2".
        /// </summary>
        private void RedrawGroupItems(ListViewGroup group) {
            if (group == null) return;
            int column = 1;

            ListViewItem[] lvis = new ListViewItem[group.Items.Count];
            for (int i = 0; i < lvis.Length; i++) lvis[i] = group.Items[i];


            // Setting Group to null removes the item from group.Items, so Count drops by one each
            // pass and the loop ends once the group is empty. The items stay in the list view
            // itself.
            while (group.Items.Count > 0) {
                group.Items[0].Group = null;
            }

            var list = new List<ListViewItem>(lvis);
            list.Sort((lvi1, lvi2) => {
                var s1 = lvi1.SubItems[column].Text;
                var s2 = lvi2.SubItems[column].Text;
                return string.Compare(s1, s2, true);
            });

            // Adding the rows back in sorted order makes the group display them in that order.
            foreach (var lvi in list) group.Items.Add(lvi);


            list.Clear(); list = null;
            lvis = null;
        }

        private bool IsAnswer(QARegister item) {
            bool isAnswer = false;
            if (item == null || item.DisplayText == string.Empty || item.DisplayText == "-") {
                isAnswer = false;
            }
            return isAnswer;
        }

        /// <summary>
        /// Creates a group keyed by the register's DisplayText and appends it to the list view.
        /// Returns null without adding anything for a null register or empty text. The Tag holds
        /// the key that FindListViewGroup and SortGroups compare.
        /// </summary>
        private ListViewGroup AddListViewGroup(QARegister value) {
            ListViewGroup lvg = null;
            if (value == null) return lvg;
            string s = value.DisplayText;
            if (s == string.Empty) return lvg;

            lvg = new ListViewGroup();
            lvg.Tag = s;

            if (IsAnswer(value)) {
                lvg.Header = "Choice : " + lvg.Tag.ToString() + " [Answer]";
            } else {
                lvg.Header = "Choice : " + lvg.Tag.ToString();
            }
            lv.Groups.Add(lvg);
            return lvg;
        }
        /// <summary>
        /// Linear search for the group whose Tag text equals DisplayText exactly, case included.
        /// Returns null when none matches or the text is empty.
        /// </summary>
        private ListViewGroup FindListViewGroup(QARegister value) {

            ListViewGroup lvg = null;
            if (value == null) return lvg;
            string s = value.DisplayText;
            if (s == string.Empty) return lvg;

            foreach (ListViewGroup lvgtmp in lv.Groups) {
                if (lvgtmp.Tag.ToString() == s) {
                    lvg = lvgtmp;
                    break;
                }
            }
            return lvg;
        }
        /// <summary>
        /// Registers with no group, no device address, or an address of "-" get no row.
        /// </summary>
        private ListViewItem AddNewListViewItem(QARegister value, ListViewGroup group) {
            ListViewItem lvi = null;

            // 无值
            if (value == null) {
                return lvi;
            }
            // Group 不正确
            if (group == null) {
                return lvi;
            }

            // Choice 不正确
            if (value.Group.Trim() == string.Empty) {
                return lvi;
            }

            // DeviceAddress 不正确
            if (value.Address.Trim() == string.Empty) {
                return lvi;
            }

            // DeviceAddress 不正确
            string addr = string.Empty;
            try {
                addr = value.Address.Trim();
            } catch {
                addr = string.Empty;
            }
            if (addr == string.Empty || addr == "-") {
                return lvi;
            }

            // Each gender branch starts at a base image, and later checks override earlier ones,
            // so out-of-range wins over blocked, which wins over answered. For example, Gender "2"
            // that is both answered and blocked goes 3, then 5, then 4, and shows image 4. With
            // OutOfRange also set it shows 9, the image keyed Warning.png.
            int imageIndex = -1;
            bool isStop = value.Blocked;
            bool isAnswer = value.DisplayText.Trim() != string.Empty;
            bool outOfRange = value.OutOfRange;

            if (value.Gender == "1") {
                imageIndex = 0;
                if (isAnswer) {
                    imageIndex = 2;
                }
                if (isStop) {
                    imageIndex = 1;
                }
                if (outOfRange) {
                    imageIndex = 9;
                }
            } else if (value.Gender == "2" || value.Gender == "3") {
                imageIndex = 3;
                if (isAnswer) {
                    imageIndex = 5;
                }
                if (isStop) {
                    imageIndex = 4;
                }
                if (outOfRange) {
                    imageIndex = 9;
                }
            } else {
                imageIndex = 6;
                if (isAnswer) {
                    imageIndex = 8;
                }
                if (isStop) {
                    imageIndex = 7;
                }
                if (outOfRange) {
                    imageIndex = 9;
                }
            }
            // When Difftime is null, the time cell shows AnswerDateTime from character index 10
            // onward. Otherwise it shows Difftime itself, with blank text shown as empty.
            string difftime = string.Empty;
            if (value.Difftime == null) {
                difftime = value.AnswerDateTime.Trim() != string.Empty ? value.AnswerDateTime.Substring(10) : string.Empty;
            } else {
                difftime = value.Difftime.Trim() != string.Empty ? value.Difftime : string.Empty;
            }
            lvi = new ListViewItem(new string[] { value.DisplayText.Trim(), difftime, value.TelreTorID, value.Name, value.IDCard }, imageIndex);
            // Turned off so the per-cell colors set below take effect instead of the row color.
            lvi.UseItemStyleForSubItems = false;

            // The time and device cells share one color: navy for an answer in range, red whenever
            // out of range, and black when there is no answer.
            if (isAnswer && !outOfRange) {
                lvi.SubItems[1].ForeColor = Color.Navy;
            } else if (outOfRange) {
                lvi.SubItems[1].ForeColor = Color.Red;
            } else {
                lvi.SubItems[1].ForeColor = Color.Black;
            }
            lvi.SubItems[2].ForeColor = lvi.SubItems[1].ForeColor;

            lvi.Tag = value.TelreTorID;

            // The row joins the list view before its group, which the group needs in order to
            // display it.
            lv.Items.Add(lvi);
            group.Items.Add(lvi);

            return null;
        }

        /// <summary>
        /// Returns true when the register's group is not found in QAModel or has DeviceError set,
        /// so registers in unknown groups are excluded just like those in error groups.
        /// </summary>
        private bool IsInErrorGroup(QARegister item) {
            QAGroup group = QAModel.Instance.Groups.Find(item.Group);
            if (group != null && !group.DeviceError) return false;
            return true;
        }
        private void RefreshAll() {
            if (_lockRefresh) return;
            if (this.Broker == null) return;
            _lockRefresh = true;
            lv.BeginUpdate();
            try {
                lv.Groups.Clear();
                lv.Items.Clear();

                QARegister[] registers = null;
                // Copying the model to an array up front lets both passes work on one fixed set of
                // registers.
                lock (this) {
                    registers = QAModel.Instance.Registers.ToArray();
                }
                if (registers != null && registers.Length > 0) {
                    foreach (var reg in registers) {
                        if (!IsInErrorGroup(reg)) {
                            ListViewGroup lvgDst = this.FindListViewGroup(reg);
                            if (lvgDst == null) {
                                lvgDst = this.AddListViewGroup(reg);
                            }
                        }
                    }
                    // Groups are created and sorted before any row is added, so rows attach to
                    // groups that are already in their final order.
                    SortGroups();

                    foreach (var reg in registers) {
                        if (!IsInErrorGroup(reg)) {
                            ListViewGroup lvgDst = this.FindListViewGroup(reg);
                            if (lvgDst != null) {
                                this.AddNewListViewItem(reg, lvgDst);
                            }
                        }
                    }
                }
                // A failure while sorting one group is swallowed so the remaining groups still get
                // sorted. The finally block always ends the update and clears the guard, even if
                // the rebuild throws.
                foreach (ListViewGroup lvg in lv.Groups) {
                    try {
                        RedrawGroupItems(lvg);
                    } catch {
                    }
                }
            } finally {
                lv.EndUpdate();
                _lockRefresh = false;
            }
        }


        /// <summary>
        /// Headers are built once, on load. Later rebuilds keep the columns and clear only groups
        /// and items.
        /// </summary>
        private void ContestView_Load(object sender, EventArgs e) {
            lv.Boost();
            InitHeaders();
        }

        /// <summary>
        /// Each model, group, register and statistics notification triggers a full rebuild, while
        /// stopping leaves the current rows on screen.
        /// </summary>
        protected override void OnStart() {
            RefreshAll();
        }
        protected override void OnStop() {
        }
        protected override void OnGroupCollctionChanged() {
            RefreshAll();
        }
        protected override void OnModelChanged() {
            RefreshAll();
        }
        protected override void OnRegisterCollectionChanged() {
            RefreshAll();
        }
        protected override void OnRegisterPropertyChanged() {
            RefreshAll();
        }
        protected override void OnStatisticParametersChanged() {
            RefreshAll();
        }


    }
}
