/*
 * Keeps a checked list of group names in step with the shared group visibility model, in both
 * directions. FillGroups rebuilds the items whenever the group collection changes.
 * SyncVisibleGroups runs on every timer tick, copies model state onto the checkboxes and tells the
 * broker when any box changed. chkGroups_ItemCheck pushes user clicks back into the model. The
 * _onLoad and _onSync flags keep these paths from re-entering each other, because setting a
 * checkbox from code also raises ItemCheck.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using SysLib.Controls;
using TelreTor.Models;
using TelreTor.Services;

namespace TelreTor.Controls
{
    public partial class GroupSelectionBar : BaseBrokerControl
    {
        public GroupSelectionBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True only while FillGroups rebuilds the items; together with _onSync it makes
        /// chkGroups_ItemCheck ignore check changes made by code.
        /// </summary>
        bool _onLoad = false;
        bool _onSync = false;

        protected override void OnStart()
        {
            TimerService.Instance.Tick += new System.EventHandler(Instance_Tick);
        }

        protected override void OnStop()
        {
            // A freshly built delegate still removes the earlier subscription, since delegates
            // compare equal by target and method.
            TimerService.Instance.Tick -= new System.EventHandler(Instance_Tick);
        }

        protected override void OnGroupCollctionChanged()
        {
            FillGroups();
        }

        /// <summary>
        /// In show-all mode, index 0 ("All") is checked and every other item is cleared; otherwise
        /// each item is checked exactly when its name appears in the model's visible list.
        /// </summary>
        private void SyncVisibleGroups()
        {
            if (_onSync) return;
            var update = false;
            _onSync = true;
            try
            {
                if (chkGroups.Items.Count > 0)
                {
                    bool all = QAModel.Instance.Groups.IsShowAll();
                    if (all)
                    {
                        bool state = chkGroups.GetItemChecked(0);
                        // First item must be 'All'
                        if (!state)
                        {
                            chkGroups.SetItemChecked(0, true);
                            update = true;
                        }

                        // Uncheck the rest
                        for (int i = 1; i < chkGroups.Items.Count; i++)
                        {
                            state = chkGroups.GetItemChecked(i);
                            if (state)
                            {
                                chkGroups.SetItemChecked(i, false);
                                update = true;
                            }
                        }
                    }
                    else
                    {
                        var state = false;
                        List<string> visibleGroups = QAModel.Instance.Groups.GetVisibleGroupNames();
                        for (int i = 0; i < chkGroups.Items.Count; i++)
                        {
                            string group = chkGroups.Items[i].ToString();
                            // "#" entries are skipped here just as FillGroups leaves them out of
                            // the list.
                            if (group == "#") continue;
                            if (visibleGroups.Contains(group))
                            {
                                state = chkGroups.GetItemChecked(i);
                                if (!state)
                                {
                                    chkGroups.SetItemChecked(i, true);
                                    update = true;
                                }
                            }
                            else
                            {
                                state = chkGroups.GetItemChecked(i);
                                if (state)
                                {
                                    chkGroups.SetItemChecked(i, false);
                                    update = true;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // The broker is told only when at least one checkbox actually changed, so quiet
                // ticks cause no update.
                if (update) DataBroker.Instance.UpdateGroups(true);
            }
            _onSync = false;
        }

        /// <summary>
        /// Keeps earlier choices across a rebuild: names checked before are checked again if still
        /// visible. Example: checked {A} and visible [A, B] gives All unchecked, A checked and B
        /// unchecked.
        /// </summary>
        private void FillGroups()
        {
            // Is initialized currently ?
            if (_onLoad) return;
            // Is syncing visible groups ?
            if (_onSync) return;
            
            _onLoad = true;
            
            // BeginUpdate and EndUpdate keep the list from redrawing once per added item during
            // the rebuild.
            chkGroups.BeginUpdate();

            try
            {
                // Get performed groups
                List<string> performedGroups = new List<string>();
                for (int i = 0; i < chkGroups.Items.Count; i++)
                {
                    bool state = chkGroups.GetItemChecked(i);
                    if (state)
                    {
                        performedGroups.Add(chkGroups.Items[i].ToString());
                    }
                }

                // Record new items list
                chkGroups.Items.Clear();

                // Get visible groups
                List<string> visibleGroups = QAModel.Instance.Groups.GetVisibleGroupNames();
                // Set when any rebuilt item gets its check back; if none did and groups exist,
                // "All" is checked so the bar never shows an empty choice.
                bool anyChecked = false;

                chkGroups.Items.Add("All", false);

                for (int i = 0; i < visibleGroups.Count; i++)
                {
                    string group = visibleGroups[i];
                    if (group == "#") continue;

                    if (performedGroups.Contains(group))
                    {
                        chkGroups.Items.Add(group, true);
                        if (!anyChecked) anyChecked = true;
                    }
                    else
                    {
                        chkGroups.Items.Add(group, false);
                    }
                }

                // Double check if there any check state
                if (!anyChecked && visibleGroups.Count > 0) chkGroups.SetItemChecked(0, true);
            }
            finally
            {
                chkGroups.EndUpdate();
            }

            _onLoad = false;
        }

        private void Instance_Tick(object sender, System.EventArgs e)
        {
            SyncVisibleGroups();
        }

        private void chkGroups_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the box changes, so the handler reads the coming state from
            // e.NewValue rather than from the list.
            if (_onLoad || _onSync || chkGroups.Items.Count <= 0) return;

            string group = chkGroups.Items[e.Index].ToString();
            if (group == "All")
            {
                // Toggling "All" either way ends in the same parameterless Show call.
                if (e.NewValue == CheckState.Checked) QAModel.Instance.Groups.Show();
                else if (e.NewValue == CheckState.Unchecked) QAModel.Instance.Groups.Show();
            }
            else
            {
                if (e.NewValue == CheckState.Checked)
                {
                    // Checking one group while everything is shown first calls Hide(), so the
                    // model moves from all groups to only that group.
                    if (QAModel.Instance.Groups.IsShowAll()) QAModel.Instance.Groups.Hide();
                    QAModel.Instance.Groups.Show(new string[] { group });
                }
                else if (e.NewValue == CheckState.Unchecked)
                {
                    QAModel.Instance.Groups.Hide(new string[] { group });
                    // If hiding this group leaves none shown, Show() is called, so clearing the
                    // last group falls back to showing all.
                    if (QAModel.Instance.Groups.IsHideAll()) QAModel.Instance.Groups.Show();
                }
            }
        }
    }
}
