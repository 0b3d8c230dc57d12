/*
 * Drives a two-tab designer pane in which tab 0 holds an X-axis question tree and tab 1 holds a
 * Y-axis one. Each designer action is routed to the tree that matches the current slide's
 * QuestionSubType. When the slide has a stored pairing, the partner slide is loaded into the other
 * tree. _QAmodel and _lastSlideName carry the current slide between calls, and OnUpdateModel is
 * the only place that sets _QAmodel, so every other action works on whatever slide it last
 * received. OnInit must run before the trees are used, and OnRelease undoes it in reverse.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SysLib.Office.PowerPoint;
using SysLib.Controls.AdvanceTreeView;

using TelreTor.Models;
using TelreTor.Domains;
using TelreTor.Services;

namespace TelreTor.Controls
{
    /// <summary>
    /// Enabling a tree, and whether the shape view is forced off, both depend on two things: the
    /// slide's subtype and the selected tab. OnUpdateModel and the tab-change handler apply these
    /// rules separately.
    /// </summary>
    public class PiorityDesigner : QADesignerSettingControl
    {
        #region Members

        /// <summary>
        /// Values of QuestionSubType. Every dispatch below treats any other value as neither axis.
        /// </summary>
        private const int QuestionTypeX = 1;
        private const int QuestionTypeY = 2;

        private SysLib.Controls.AdvanceTreeView.NodeStateIcon nodeStateIcon1;
        private SysLib.Controls.AdvanceTreeView.NodeTextBox nodeTextBox1;
        private SysLib.Controls.AdvanceTreeView.NodeTextBox nodeTextBox2;
        private SysLib.Controls.AdvanceTreeView.TreeColumn treeColumn1;
        private SysLib.Controls.AdvanceTreeView.TreeColumn treeColumn2;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private QATree treeX;
        private System.Windows.Forms.TabPage tabPage2;
        private QATree treeY;
        private System.Windows.Forms.ImageList imgs;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The slide currently shown, or null for none. The Do* actions, refresh, clear and the tab
        /// handler read it to pick a tree, and all except DoMarkAsQuestionSlide return early or do
        /// nothing when it is null.
        /// </summary>
        private QuestionSlide _QAmodel = null;
        /// <summary>
        /// Name of the slide that IsSlideChanged last reported; empty means no slide. It is only
        /// compared against, never shown.
        /// </summary>
        private string _lastSlideName = string.Empty;
        private string _questionGroupName = string.Empty;
        #endregion

        #region Constructor

        public PiorityDesigner()
        {
            // This wires the Load and SelectedIndexChanged handlers, but the trees are not ready
            // until OnInit gives them their subtypes.
            InitializeComponent();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Runs on each Load of the control, so the tab icons are rebuilt from the resource bitmaps
        /// every time.
        /// </summary>
        private void LoadImages()
        {
            // Clearing first keeps a repeated Load from appending duplicate images. The ImageIndex
            // values below depend on this add order: 0 is X and 1 is Y.
            imgs.Images.Clear();
            imgs.Images.Add(
                TelreTor.Resources.Piority.PiorityImages.XAxis.ToBitmap());
            imgs.Images.Add(
                TelreTor.Resources.Piority.PiorityImages.YAxis.ToBitmap());

            tabPage1.ImageIndex = 0;
            tabPage2.ImageIndex = 1;
        }

        /// <summary>
        /// Reports whether the incoming slide differs from the last one and records its name as a
        /// side effect, so a second call with the same model returns false. For example, null after
        /// "S1" gives true and resets the name to empty, while null after null gives false.
        /// </summary>
        private bool IsSlideChanged(QuestionSlide model)
        {
            bool ret = false;

            if (model == null)
            {
                if (_lastSlideName != string.Empty)
                {
                    ret = true;
                    _lastSlideName = string.Empty;
                }
            }
            else
            {
                if (_QAmodel != null)
                {
                    if (_lastSlideName != model.SlideName)
                    {
                        ret = true;
                        _lastSlideName = model.SlideName;
                    }
                }
                else
                {
                    // With no previous model, any slide counts as changed, even one whose name
                    // matches _lastSlideName.
                    ret = true;
                    _lastSlideName = model.SlideName;
                }
            }

            return ret;
        }

        /// <summary>
        /// Wired to the Load event in InitializeComponent.
        /// </summary>
        private void QASetupPane_Load(object sender, EventArgs e)
        {
            LoadImages();
        }

        #endregion

        #region Methods

        private void tree_MouseEnter(object sender, EventArgs e)
        {
            this.RaiseRequiredFocusEvent();
        }

        /// <summary>
        /// Only the tab that matches the slide's QuestionSubType is editable. For example, a Y
        /// slide viewed on tab 0 leaves both trees disabled and forces the shape view off. With no
        /// model, or a subtype other than 1 or 2, the pane stays fully disabled.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Despite its name, true means the selected tab matches the slide's axis and the shape
            // view is left on. False, which is also the value for a null model, disables both
            // trees and forces the shape view off.
            bool canForceDisable = false;

            if (_QAmodel == null)
            {
                canForceDisable = false;
            }
            else
            {
                if (tabControl1.SelectedIndex == 0)
                {
                    if (_QAmodel.QuestionSubType == QuestionTypeX)
                    {
                        treeX.EnableControls();
                        treeY.DisableControls();
                        canForceDisable = true;
                    }
                }
                else if (tabControl1.SelectedIndex == 1)
                {
                    if (_QAmodel.QuestionSubType == QuestionTypeY)
                    {
                        treeX.DisableControls();
                        treeY.EnableControls();
                        canForceDisable = true;
                    }
                }
            }

            if (canForceDisable == false)
            {
                treeX.DisableControls();
                treeY.DisableControls();
                PPTShapeView.ForceDisableShapeView = true;
            }
            else
            {
                PPTShapeView.ForceDisableShapeView = false;
            }
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Each tree gets its subtype before Init, and each tree's RequiredFocus is relayed as this
        /// pane's own focus request.
        /// </summary>
        protected override void OnInit()
        {
            treeX.QuestionSubType = QuestionTypeX;
            treeX.Init();
            treeX.RequiredFocus += new EventHandler(treeX_RequiredFocus);

            // OnInit sets treeY to QuestionTypeY here, replacing the value of 1 assigned in
            // InitializeComponent, so both trees must be initialised through OnInit before use.
            treeY.QuestionSubType = QuestionTypeY;
            treeY.Init();
            treeY.RequiredFocus += new EventHandler(treeY_RequiredFocus);
        }

        protected override void OnRelease()
        {
            // The handlers are detached in the reverse order of OnInit. Removing a new
            // EventHandler works because delegates compare equal by target and method.
            treeY.RequiredFocus -= new EventHandler(treeY_RequiredFocus);
            // Release comes after the handler is detached, so a tree being released cannot raise
            // focus back into this pane.
            treeY.Release();

            treeX.RequiredFocus -= new EventHandler(treeX_RequiredFocus);
            treeX.Release();
        }

        /// <summary>
        /// Both tree handlers do the same thing and only pass the focus request up to the pane.
        /// </summary>
        private void treeX_RequiredFocus(object sender, EventArgs e)
        {
            this.RaiseRequiredFocusEvent();
        }

        private void treeY_RequiredFocus(object sender, EventArgs e)
        {
            this.RaiseRequiredFocusEvent();
        }

        /// <summary>
        /// Syncs the tab to the slide's axis, sets tree and shape-view enablement, and then loads
        /// the slide (and its partner, when paired) into the trees. Unlike the tab handler, the
        /// matching tree stays enabled even on the other tab. For example, an X slide viewed on tab
        /// 1 leaves treeX enabled but forces the shape view off.
        /// </summary>
        protected override void OnUpdateModel(Models.QuestionSlide model)
        {
            PiorityModeOption option = null;
            QuestionSlide otherModel = null;

            // This must run before _QAmodel is reassigned below, because IsSlideChanged checks the
            // previous model and keeps _lastSlideName in step with the new model's SlideName.
            bool isSlideChanged = IsSlideChanged(model);

            _QAmodel = model;
            // Empty when no presentation is open. The partner slide is looked up in this file by
            // name.
            string filename = ProjectService.Instance.CurrentPresentation != null ?
                ProjectService.Instance.CurrentPresentation.PPTFullFileName :
                string.Empty;

            if (_QAmodel != null)
            {
                // The tab moves only when the slide changes, so a user who switches tabs on the
                // same slide is not pulled back on each update.
                if (isSlideChanged)
                {
                    if (_QAmodel.QuestionSubType == QuestionTypeX && 
                        tabControl1.SelectedIndex != 0)
                    {
                        // If this raises SelectedIndexChanged, the handler already sees the new
                        // _QAmodel because it was assigned above.
                        tabControl1.SelectedIndex = 0;
                    }
                    else if (_QAmodel.QuestionSubType == QuestionTypeY && 
                        tabControl1.SelectedIndex != 1)
                    {
                        tabControl1.SelectedIndex = 1;
                    }
                }

                if (_QAmodel.QuestionSubType == QuestionTypeX)
                {
                    treeX.EnableControls();
                    treeY.DisableControls();

                    if (tabControl1.SelectedIndex == 0)
                    {
                        PPTShapeView.ForceDisableShapeView = false;
                    }
                    else
                        PPTShapeView.ForceDisableShapeView = true;
                }
                else if (_QAmodel.QuestionSubType == QuestionTypeY)
                {
                    treeX.DisableControls();
                    treeY.EnableControls();

                    if (tabControl1.SelectedIndex == 0)
                    {
                        PPTShapeView.ForceDisableShapeView = true;
                    }
                    else
                        PPTShapeView.ForceDisableShapeView = false;
                }
                else
                {
                    // A slide of any other subtype leaves both trees read-only.
                    treeX.DisableControls();
                    treeY.DisableControls();
                    PPTShapeView.ForceDisableShapeView = true;
                }
            }
            else
            {
                treeX.DisableControls();
                treeY.DisableControls();
                PPTShapeView.ForceDisableShapeView = true;
            }

            // Only X or Y slides look for a partner. Any other slide, or no slide, clears both
            // trees below.
            if (_QAmodel != null && 
                (_QAmodel.QuestionSubType == QuestionTypeX || 
                _QAmodel.QuestionSubType == QuestionTypeY))
            {
                // The option links an X slide to its Y slide by name. Whichever axis this slide
                // is, the partner slide is loaded from the current file so both trees show the
                // pair. For example, on an X slide, treeY gets the model stored under
                // option.SlideNameY.
                option = TelreTorDatabase.Instance.FindPiorityOptions(_QAmodel.SlideName);

                if (option != null)
                {
                    if (_QAmodel.QuestionSubType == QuestionTypeX)
                    {
                        // LoadDbModel's result goes to treeY as it comes back, so the partner tree
                        // shows whatever the database holds under option.SlideNameY.
                        otherModel = QAService.Instance.LoadDbModel(filename, option.SlideNameY);
                        treeX.UpdateModel(model);
                        treeY.UpdateModel(otherModel);
                    }
                    else if (_QAmodel.QuestionSubType == QuestionTypeY)
                    {
                        otherModel = QAService.Instance.LoadDbModel(filename, option.SlideNameX);
                        // On a Y slide the roles swap: the partner goes to treeX and the current
                        // slide to treeY.
                        treeX.UpdateModel(otherModel);
                        treeY.UpdateModel(model);
                    }
                    else
                    {
                        if (tabControl1.SelectedIndex == 0)
                        {
                            treeX.UpdateModel(model);
                            treeY.UpdateModel(null);
                        }
                        else
                        {
                            treeX.UpdateModel(null);
                            treeY.UpdateModel(model);
                        }
                    }
                }
                else
                {
                    // With no pairing stored, only the tree on the selected tab gets the model and
                    // the other tree is cleared to null.
                    if (tabControl1.SelectedIndex == 0)
                    {
                        treeX.UpdateModel(model);
                        treeY.UpdateModel(null);
                    }
                    else
                    {
                        treeX.UpdateModel(null);
                        treeY.UpdateModel(model);
                    }
                }
            }
            else
            {
                // Clearing both trees to null keeps a stale slide from lingering after a switch to
                // a non-axis slide.
                treeX.UpdateModel(null);
                treeY.UpdateModel(null);
            }
        }

        /// <summary>
        /// A slide of unknown subtype clears both trees. A slide of known subtype clears only its
        /// own tree.
        /// </summary>
        protected override void OnClearModel()
        {
            if (_QAmodel == null)
                return;

            if (_QAmodel.QuestionSubType == QuestionTypeX)
            {
                treeX.ClearModel();
            }
            else if (_QAmodel.QuestionSubType == QuestionTypeY)
            {
                treeY.ClearModel();
            }
            else
            {
                treeX.ClearModel();
                treeY.ClearModel();
            }
        }

        /// <summary>
        /// Uses the same dispatch as OnClearModel: a known subtype refreshes only its own tree, and
        /// any other subtype refreshes both.
        /// </summary>
        protected override void OnRefreshModel()
        {
            if (_QAmodel == null)
                return;

            if (_QAmodel.QuestionSubType == QuestionTypeX)
            {
                treeX.RefreshModel();
            }
            else if (_QAmodel.QuestionSubType == QuestionTypeY)
            {
                treeY.RefreshModel();
            }
            else
            {
                treeX.RefreshModel();
                treeY.RefreshModel();
            }
        }

        /// <summary>
        /// The target tree is chosen by the selected tab, not by QuestionSubType, so the tab the
        /// user is on decides which axis tree marks the slide.
        /// </summary>
        protected override void DoMarkAsQuestionSlide()
        {
            // When neither tab is selected (SelectedIndex -1) nothing is marked. The tree is given
            // _QAmodel first, so the mark applies to the current slide even if that tree held a
            // partner slide.
            if (tabControl1.SelectedIndex == 0)
            {
                treeX.UpdateModel(_QAmodel);
                treeX.MarkAsQuestionSlide();
            }
            else if (tabControl1.SelectedIndex == 1)
            {
                treeY.UpdateModel(_QAmodel);
                treeY.MarkAsQuestionSlide();
            }
        }

        /// <summary>
        /// Unlike clear and refresh, a subtype other than X or Y does nothing here. The answer
        /// actions and VerifyGUI below follow the same rule.
        /// </summary>
        protected override void DoUnmarkQuestionSlide()
        {
            if (_QAmodel == null)
                return;

            if (_QAmodel.QuestionSubType == QuestionTypeX)
            {
                treeX.UnmarkQuestionSlide();
            }
            else if (_QAmodel.QuestionSubType == QuestionTypeY)
            {
                treeY.UnmarkQuestionSlide();
            }
        }

        /// <summary>
        /// Answers are set only on the tree of the slide's own axis, never on the partner tree
        /// loaded beside it.
        /// </summary>
        protected override void DoSetAsAnswer()
        {
            if (_QAmodel == null)
                return;

            if (_QAmodel.QuestionSubType == QuestionTypeX)
            {
                treeX.SetAsAnswer();
            }
            else if (_QAmodel.QuestionSubType == QuestionTypeY)
            {
                treeY.SetAsAnswer();
            }
        }

        protected override void DoUnmarkAnswer()
        {
            if (_QAmodel == null)
                return;

            if (_QAmodel.QuestionSubType == QuestionTypeX)
            {
                treeX.UnmarkAnswer();
            }
            else if (_QAmodel.QuestionSubType == QuestionTypeY)
            {
                treeY.UnmarkAnswer();
            }
        }

        /// <summary>
        /// Returns null when there is no model or the subtype is neither X nor Y.
        /// </summary>
        protected override QADesignerSelection DoGetSelection()
        {
            // Stays null unless the subtype selects a tree, so callers must handle a null
            // selection.
            QADesignerSelection ret = null;

            if (_QAmodel == null)
                return ret;

            if (_QAmodel.QuestionSubType == QuestionTypeX)
            {
                ret = treeX.GetSelection();
            }
            else if (_QAmodel.QuestionSubType == QuestionTypeY)
            {
                ret = treeY.GetSelection();
            }

            return ret;
        }

        /// <summary>
        /// Only the current slide's axis tree is verified. The partner tree shown on the other tab
        /// is not checked.
        /// </summary>
        protected override void DoVerifyGUI()
        {
            if (_QAmodel != null)
            {
                if (_QAmodel.QuestionSubType == QuestionTypeX)
                {
                    treeX.VerifyGUI();
                }
                else if (_QAmodel.QuestionSubType == QuestionTypeY)
                {
                    treeY.VerifyGUI();
                }
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// components owns imgs, which was created with the container, so disposing it also
        /// releases the tab image list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tab 0 holds treeX and tab 1 holds treeY. The handlers compare SelectedIndex against
        /// these positions, so reordering the pages would swap the axes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.treeColumn1 = new SysLib.Controls.AdvanceTreeView.TreeColumn();
            this.treeColumn2 = new SysLib.Controls.AdvanceTreeView.TreeColumn();
            this.nodeStateIcon1 = new SysLib.Controls.AdvanceTreeView.NodeStateIcon();
            this.nodeTextBox1 = new SysLib.Controls.AdvanceTreeView.NodeTextBox();
            this.nodeTextBox2 = new SysLib.Controls.AdvanceTreeView.NodeTextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.treeX = new QATree();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.treeY = new QATree();
            this.imgs = new System.Windows.Forms.ImageList(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeColumn1
            // 
            this.treeColumn1.Header = "Text";
            this.treeColumn1.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumn1.TooltipText = null;
            this.treeColumn1.Width = 100;
            // 
            // treeColumn2
            // 
            this.treeColumn2.Header = "Value";
            this.treeColumn2.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumn2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.treeColumn2.TooltipText = null;
            // 
            // nodeStateIcon1
            // 
            this.nodeStateIcon1.DataPropertyName = "NodeImage";
            this.nodeStateIcon1.LeftMargin = 1;
            this.nodeStateIcon1.ParentColumn = this.treeColumn1;
            this.nodeStateIcon1.ScaleMode = SysLib.Controls.AdvanceTreeView.ImageScaleMode.Clip;
            // 
            // nodeTextBox1
            // 
            this.nodeTextBox1.DataPropertyName = "Text";
            this.nodeTextBox1.IncrementalSearchEnabled = true;
            this.nodeTextBox1.LeftMargin = 3;
            this.nodeTextBox1.ParentColumn = this.treeColumn1;
            this.nodeTextBox1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // nodeTextBox2
            // 
            this.nodeTextBox2.DataPropertyName = "Text2";
            this.nodeTextBox2.IncrementalSearchEnabled = true;
            this.nodeTextBox2.LeftMargin = 3;
            this.nodeTextBox2.ParentColumn = this.treeColumn2;
            this.nodeTextBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.ImageList = this.imgs;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(514, 349);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.treeX);
            this.tabPage1.Location = new System.Drawing.Point(4, 23);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(506, 322);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Question for X-Axis";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // treeX
            // 
            this.treeX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeX.Location = new System.Drawing.Point(0, 0);
            this.treeX.Name = "treeX";
            this.treeX.QuestionSubType = 1;
            this.treeX.Size = new System.Drawing.Size(506, 322);
            this.treeX.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.treeY);
            this.tabPage2.Location = new System.Drawing.Point(4, 23);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(506, 322);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Question for Y-Axis";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // treeY
            // 
            this.treeY.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeY.Location = new System.Drawing.Point(0, 0);
            this.treeY.Name = "treeY";
            this.treeY.QuestionSubType = 1;
            this.treeY.Size = new System.Drawing.Size(506, 314);
            this.treeY.TabIndex = 1;
            // 
            // imgs
            // 
            this.imgs.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imgs.ImageSize = new System.Drawing.Size(16, 16);
            this.imgs.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // PiorityDesigner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "PiorityDesigner";
            this.Size = new System.Drawing.Size(514, 349);
            this.Load += new System.EventHandler(this.QASetupPane_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
