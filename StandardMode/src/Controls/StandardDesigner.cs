using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using SysLib.Controls.AdvanceTreeView;
using SysLib.Controls.Utils;
using SysLib.Services;

using TelreTor.Domains;
using TelreTor.Forms;
using TelreTor.License;
using TelreTor.Models;
using TelreTor.Services;

namespace TelreTor.Controls
{
    /// <summary>
    /// Designer pane of the multiple choice mode, built as the other modes' panes (OpenedDesigner,
    /// QATree): the slide's question is the root row and its choices and answer are the children,
    /// with their values in the second column. The context menu unmarks the slide, marks or unmarks
    /// the answer, sets the timer, a choice value and the score rule; dragging a choice reorders
    /// the choices. Every menu entry goes through the "Standard Mode" licence.
    /// </summary>
    public class StandardDesigner : QADesignerSettingControl
    {
        #region Members

        private const string LicenseSignature = "Standard Mode";

        private TreeModel _treemodel = null;
        /// <summary>
        /// Guards OnUpdateModel against re-entry.
        /// </summary>
        private bool _refreshing = false;
        private string _lastSlideName = string.Empty;
        /// <summary>
        /// The slide shown in the pane; null when there is none, and the actions then do nothing.
        /// </summary>
        private QuestionSlide _QAmodel = null;

        private ContextMenuStrip treeMenu;
        private ToolStripMenuItem unmarkAsQuestionSlideToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem markAnswerToolStripMenuItem;
        private ToolStripMenuItem unmarkAnswerToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem setTimerToolStripMenuItem;
        private ToolStripMenuItem setChoiceValueToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem tsApplyDefaultRule;
        private ToolStripMenuItem tsApplyChoiceListRule;
        private TreeViewAdv tree;
        private NodeStateIcon nodeStateIcon1;
        private NodeTextBox nodeTextBox1;
        private NodeTextBox nodeTextBox2;
        private TreeColumn treeColumn1;
        private TreeColumn treeColumn2;
        private Label lbUnmarked;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructor

        public StandardDesigner()
        {
            InitializeComponent();
        }

        #endregion

        #region Tree

        private void InitModel()
        {
            if (_treemodel == null)
            {
                _treemodel = new TreeModel();
                tree.Model = _treemodel;
                tree.AllowDrop = true;
            }
        }

        /// <summary>
        /// The item of the first selected row, or null.
        /// </summary>
        private QuestionSlideItem GetSelectedItem()
        {
            if (tree.SelectedNodes.Count > 0)
            {
                TreeNodeAdv selNode = tree.SelectedNodes[0];
                if (selNode != null && selNode.Tag is Node)
                {
                    return (selNode.Tag as Node).Tag2 as QuestionSlideItem;
                }
            }
            return null;
        }

        private Node GetElementNode(Node slideNode, QuestionSlideItem element)
        {
            foreach (Node node in slideNode.Nodes)
            {
                QuestionSlideItem item = node.Tag2 as QuestionSlideItem;
                if (item != null && element.ControlName == item.ControlName
                    && element.ParagraphLineIndex == item.ParagraphLineIndex)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// True when the slide shown in PowerPoint belongs to the open presentation; with
        /// requireKnown false an unknown slide passes too, as the timer dialog allows.
        /// </summary>
        private bool IsCurrentFile(bool requireKnown)
        {
            Presentation presentation = ProjectService.Instance.CurrentPresentation;
            if (presentation == null)
                return false;

            string fileName = string.Empty;
            string slideName = string.Empty;
            if (PowerPointService.Instance.Status.Slide != null)
            {
                fileName = PowerPointService.Instance.Status.Slide.FileName;
                slideName = PowerPointService.Instance.Status.Slide.SlideName;
            }
            if (fileName == string.Empty || slideName == string.Empty)
                return !requireKnown;
            return presentation.PPTFullFileName == fileName;
        }

        /// <summary>
        /// Rebuilds the tree in place: the question becomes the root, answers and choices its
        /// children in slide order; nodes whose rows are gone or changed type are dropped. The
        /// tree is cleared unless the slide is marked and belongs to the open presentation.
        /// </summary>
        private void RefreshTree(QuestionSlide model)
        {
            string fileName = PowerPointService.Instance.Status.Slide != null ?
                PowerPointService.Instance.Status.Slide.FileName : string.Empty;
            bool isSameFile = ProjectService.Instance.CurrentPresentation != null && fileName != string.Empty
                && ProjectService.Instance.CurrentPresentation.PPTFullFileName == fileName;

            if (!model.InDatabase || !isSameFile)
            {
                _treemodel.Nodes.Clear();
                return;
            }

            Dictionary<string, QuestionSlideItem> currentItems = new Dictionary<string, QuestionSlideItem>();
            lock (model)
            {
                if (_treemodel.Nodes.Count <= 0)
                    _treemodel.Nodes.Add(new Node(""));

                Node slideNode = _treemodel.Nodes[0];
                if (slideNode.NodeImage == null)
                    slideNode.NodeImage = ImageService.Question;
                slideNode.Text = "[Question not set.]";
                slideNode.Tag2 = null;

                foreach (QuestionSlideItem element in model.Items.ToArray())
                {
                    if (!element.InDatabase)
                        continue;

                    currentItems[element.ItemRowID] = element;
                    if (element.ItemType == QAItemType.Question)
                    {
                        slideNode.Text = element.AutoNumberText;
                        slideNode.Tag2 = element;
                        continue;
                    }
                    if (element.ItemType != QAItemType.ChoiceList && element.ItemType != QAItemType.Answer)
                        continue;

                    Node node = GetElementNode(slideNode, element);
                    if (node == null)
                    {
                        node = new Node();
                        slideNode.Nodes.Add(node);
                    }
                    node.Text = element.AutoNumberText;
                    node.Tag2 = element;
                    node.Text2 = element.ChoiceValueInt32.ToString();
                    node.NodeImage = element.ItemType == QAItemType.Answer ? ImageService.Answer : ImageService.Choice;
                }

                List<Node> removedNodes = new List<Node>();
                foreach (Node node in slideNode.Nodes)
                {
                    QuestionSlideItem item = node.Tag2 as QuestionSlideItem;
                    if (item == null || !currentItems.ContainsKey(item.ItemRowID)
                        || currentItems[item.ItemRowID] != item || item.ItemType == QAItemType.Question)
                    {
                        removedNodes.Add(node);
                    }
                }
                foreach (Node node in removedNodes)
                {
                    slideNode.Nodes.Remove(node);
                }
            }
        }

        private void ReorderItems(QuestionSlideItem[] newChoiceLists)
        {
            PowerPointService.Instance.LockEvents();
            try
            {
                if (!IsCurrentFile(true))
                    return;
                _QAmodel = null;
                QAService.Instance.ReorderQuestionItems(newChoiceLists);
            }
            finally
            {
                PowerPointService.Instance.UnlockEvents();
            }
        }

        #endregion

        #region Menu actions

        /// <summary>
        /// Timer of the question row; the service stores it with the question.
        /// </summary>
        private void SetTimer()
        {
            if (_QAmodel == null || _QAmodel.QuestionRowID == string.Empty || !IsCurrentFile(false))
                return;

            QuestionSlideItem element = GetSelectedItem();
            if (element == null || element.ItemType != QAItemType.Question)
                return;

            using (SetTimerForm frm = new SetTimerForm())
            {
                TimerType tt = TimerType.Normal;
                try { tt = (TimerType)_QAmodel.TimerType; }
                catch { tt = TimerType.Normal; }

                frm.Setup(tt, _QAmodel.TimeInSecond);
                if (frm.ShowDialog(this.FindForm()) == DialogResult.OK)
                {
                    QAService.Instance.ApplyTimerSetting(_QAmodel, Convert.ToInt32(frm.TimerType), frm.TimeInSecond);
                }
            }
        }

        /// <summary>
        /// Value of a choice or answer row, the weight the choice list rule scores by.
        /// </summary>
        private void SetChoiceValue()
        {
            QuestionSlideItem element = GetSelectedItem();
            if (_QAmodel == null || element == null || element.ItemType == QAItemType.Question)
                return;

            int originalValue = element.ChoiceValueInt32;
            using (SetValueForm frm = new SetValueForm())
            {
                frm.ChoiceValue = originalValue;
                if (frm.ShowDialog(this.FindForm()) == DialogResult.OK && frm.ChoiceValue != originalValue)
                {
                    PowerPointService.Instance.LockEvents();
                    try
                    {
                        QAService.Instance.ApplyChoiceValue(_QAmodel, element, frm.ChoiceValue);
                    }
                    finally
                    {
                        PowerPointService.Instance.UnlockEvents();
                    }
                }
            }
        }

        private void ApplyDefaultRule()
        {
            QuestionSlideItem element = GetSelectedItem();
            if (_QAmodel != null && element != null && element.ItemType == QAItemType.Question)
                QAService.Instance.ApplyDefaultRule(_QAmodel);
        }

        private void ApplyChoiceListRule()
        {
            QuestionSlideItem element = GetSelectedItem();
            if (_QAmodel != null && element != null && element.ItemType == QAItemType.Question)
                QAService.Instance.ApplyChoiceListRule(_QAmodel);
        }

        private bool IsLicenseExpired()
        {
            TelreTorLicenseValidateResult result = new TelreTorLicenseValidateResult();
            LicenseService.Instance.Verify(LicenseSignature, new object[] { result, true });
            return result.IsExpired;
        }

        #endregion

        #region Event handlers

        private void StandardDesigner_Load(object sender, EventArgs e)
        {
            GUI.Boost(tree);

            markAnswerToolStripMenuItem.Image = ImageService.A;
            unmarkAsQuestionSlideToolStripMenuItem.Image = ImageService.Unmark;
            setTimerToolStripMenuItem.Image = ImageService.Timer;
            setChoiceValueToolStripMenuItem.Image = ImageService.SetValue;
            tsApplyDefaultRule.Image = ImageService.Rule1;
            tsApplyChoiceListRule.Image = ImageService.Rule2;
        }

        private void unmarkAsQuestionSlideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UnmarkQuestionSlide();
        }
        private void markAnswerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetAsAnswer();
        }
        private void unmarkAnswerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UnmarkAnswer();
        }
        private void setTimerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetTimer();
        }
        private void setChoiceValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetChoiceValue();
        }
        private void tsApplyDefaultRule_Click(object sender, EventArgs e)
        {
            ApplyDefaultRule();
        }
        private void tsApplyChoiceListRule_Click(object sender, EventArgs e)
        {
            ApplyChoiceListRule();
        }

        private void tree_MouseEnter(object sender, EventArgs e)
        {
            RaiseRequiredFocusEvent();
        }

        /// <summary>
        /// A double-click sets the choice value without the menu, so the licence is checked here.
        /// </summary>
        private void tree_DoubleClick(object sender, EventArgs e)
        {
            if (IsLicenseExpired())
                return;
            SetChoiceValue();
        }

        private void tree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (_treemodel == null || _treemodel.Nodes.Count <= 0)
                return;
            TreeNodeAdv[] nodes = new TreeNodeAdv[tree.SelectedNodes.Count];
            tree.SelectedNodes.CopyTo(nodes, 0);
            DoDragDrop(nodes, DragDropEffects.Move);
        }

        private void tree_DragOver(object sender, DragEventArgs e)
        {
            if (_treemodel != null && _treemodel.Nodes.Count > 0
                && e.Data.GetDataPresent(typeof(TreeNodeAdv[]))
                && tree.DropPosition.Node != null && tree.DropPosition.Node.Tag as Node != _treemodel.Nodes[0])
            {
                e.Effect = e.AllowedEffect;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Moves the dragged choices before the drop row (to the end when the drop row is one of
        /// them) and hands the new order of all choices to the service.
        /// </summary>
        private void tree_DragDrop(object sender, DragEventArgs e)
        {
            if (_treemodel == null || _treemodel.Nodes.Count <= 0 || IsLicenseExpired())
                return;

            TreeNodeAdv[] nodes = (TreeNodeAdv[])e.Data.GetData(typeof(TreeNodeAdv[]));
            Node rootNode = _treemodel.Nodes[0];
            Node dropNode = tree.DropPosition.Node != null ? tree.DropPosition.Node.Tag as Node : null;
            if (nodes == null || dropNode == null)
                return;

            foreach (TreeNodeAdv n in nodes)
            {
                if ((n.Tag as Node) != rootNode)
                    (n.Tag as Node).Parent = null;
            }

            int idx = rootNode.Nodes.IndexOf(dropNode);
            foreach (TreeNodeAdv n in nodes)
            {
                Node node = n.Tag as Node;
                if (node == rootNode)
                    continue;
                if (idx == -1)
                {
                    rootNode.Nodes.Add(node);
                }
                else
                {
                    rootNode.Nodes.Insert(idx, node);
                    idx++;
                }
            }

            QuestionSlideItem[] items = new QuestionSlideItem[rootNode.Nodes.Count];
            for (int i = 0; i < rootNode.Nodes.Count; i++)
            {
                items[i] = rootNode.Nodes[i].Tag2 as QuestionSlideItem;
            }
            ReorderItems(items);
        }

        /// <summary>
        /// The text column takes the width the value column leaves, but at least 100 pixels.
        /// </summary>
        private void tree_SizeChanged(object sender, EventArgs e)
        {
            if (tree.Columns.Count >= 2)
            {
                int width = tree.Width - tree.Columns[1].Width - 24;
                tree.Columns[0].Width = width > 100 ? width : 100;
            }
        }

        #endregion

        #region Override Methods

        protected override void OnInit()
        {
            InitModel();
        }

        protected override void OnRelease()
        {
        }

        /// <summary>
        /// Refreshes the tree for the slide. A change of slide clears the tree first, so rows of
        /// the last slide are not matched by control name. Errors leave the tree as it is.
        /// </summary>
        protected override void OnUpdateModel(QuestionSlide model)
        {
            if (_refreshing)
                return;

            InitModel();
            _refreshing = true;
            try
            {
                _QAmodel = model;
                if (_QAmodel != null)
                {
                    tree.BeginUpdate();
                    try
                    {
                        if (_QAmodel.InDatabase && _lastSlideName != _QAmodel.SlideName)
                        {
                            _treemodel.Nodes.Clear();
                            _lastSlideName = _QAmodel.SlideName;
                        }
                        RefreshTree(_QAmodel);
                        tree.ExpandAll();
                    }
                    catch
                    {
                    }
                    tree.EndUpdate();
                }
                else
                {
                    ClearModel();
                }

                VerifyGUI();
            }
            catch
            {
            }
            _refreshing = false;
        }

        protected override void OnClearModel()
        {
            if (_treemodel != null)
            {
                tree.BeginUpdate();
                _treemodel.Nodes.Clear();
                tree.EndUpdate();
            }
        }

        protected override void OnRefreshModel()
        {
            UpdateModel(_QAmodel);
        }

        protected override void DoMarkAsQuestionSlide()
        {
            QAService.Instance.MarkAsQuestionSlide(_QAmodel, 0, string.Empty);
        }

        protected override void DoUnmarkQuestionSlide()
        {
            if (_QAmodel != null)
                QAService.Instance.UnmarkQuestionSlide(_QAmodel);
        }

        /// <summary>
        /// Marks the selected choice as the answer; the question and an answer are left alone.
        /// </summary>
        protected override void DoSetAsAnswer()
        {
            QuestionSlideItem element = GetSelectedItem();
            if (_QAmodel != null && element != null && element.ItemType == QAItemType.ChoiceList && IsCurrentFile(true))
                QAService.Instance.SetAsAnswerItem(_QAmodel, element);
        }

        protected override void DoUnmarkAnswer()
        {
            QuestionSlideItem element = GetSelectedItem();
            if (_QAmodel != null && element != null && element.ItemType == QAItemType.Answer && IsCurrentFile(true))
                QAService.Instance.ClearAnswerItem(_QAmodel, element);
        }

        protected override QADesignerSelection DoGetSelection()
        {
            QADesignerSelection ret = new QADesignerSelection();
            if (_QAmodel == null || !_QAmodel.InDatabase || tree.SelectedNodes.Count <= 0)
                return ret;

            TreeNodeAdv selNode = tree.SelectedNodes[0];
            if (selNode != null && selNode.Tag is Node)
            {
                ret.HasSelection = true;
                QuestionSlideItem element = (selNode.Tag as Node).Tag2 as QuestionSlideItem;
                if (element != null)
                {
                    ret.IsQusetionSelected = element.ItemType == QAItemType.Question;
                    ret.IsChoiceSelected = element.ItemType != QAItemType.Question;
                    ret.IsAnswerSelected = element.ItemType == QAItemType.Answer;
                }
            }
            return ret;
        }

        /// <summary>
        /// Shows why the pane cannot edit (first failing check: database, mode, slide, mark),
        /// enables the menu entries from the selection and the mode's options through the licence,
        /// and colours the tree by the mode as the other designers do.
        /// </summary>
        protected override void DoVerifyGUI()
        {
            PPTShapeView.ForceDisableShapeView = false;

            IQAServiceManager manager = QAService.Instance.CurrentManager;
            bool isDatabaseOpened = TelreTorDatabase.Instance.IsConnected;
            bool isManagerOk = manager != null && manager.Options != null;
            bool isSlideOk = _QAmodel != null;
            bool isQuestionSlide = isSlideOk && _QAmodel.InDatabase;

            bool isLbVisible = !isDatabaseOpened || manager == null || !isSlideOk || !isQuestionSlide;
            if (lbUnmarked.Visible != isLbVisible)
                lbUnmarked.Visible = isLbVisible;
            if (!isDatabaseOpened)
                lbUnmarked.Text = "No database opened.";
            else if (manager == null)
                lbUnmarked.Text = "No add-ins selected.";
            else if (!isSlideOk)
                lbUnmarked.Text = "Power Point service is busy.";
            else if (!isQuestionSlide)
                lbUnmarked.Text = "This slide is not marked as question slide.";

            QADesignerSelection selection = GetSelection();
            bool isSelected = isQuestionSlide && selection != null && selection.HasSelection;
            bool isSelectQuestion = isSelected && selection.IsQusetionSelected;
            bool isSelectChoice = isSelected && selection.IsChoiceSelected;
            bool isSelectAnswer = isSelected && selection.IsAnswerSelected;

            bool isAllowAnswer = isQuestionSlide && isManagerOk && manager.Options.HasAnswer;
            bool isAllowChoice = isQuestionSlide && isManagerOk && manager.Options.HasChoiceValues;
            bool isAllowScore = isQuestionSlide && isManagerOk && manager.Options.AllowSetScore;

            LicenseService.Instance.Verify(LicenseSignature, new object[] { unmarkAsQuestionSlideToolStripMenuItem, isQuestionSlide });
            LicenseService.Instance.Verify(LicenseSignature, new object[] { markAnswerToolStripMenuItem, isAllowAnswer && isSelectChoice && !isSelectAnswer });
            LicenseService.Instance.Verify(LicenseSignature, new object[] { unmarkAnswerToolStripMenuItem, isSelectAnswer });
            LicenseService.Instance.Verify(LicenseSignature, new object[] { setTimerToolStripMenuItem, isSelectQuestion });
            LicenseService.Instance.Verify(LicenseSignature, new object[] { setChoiceValueToolStripMenuItem, isAllowChoice && isSelectChoice });
            LicenseService.Instance.Verify(LicenseSignature, new object[] { tsApplyDefaultRule, isAllowScore && isSelectQuestion });
            LicenseService.Instance.Verify(LicenseSignature, new object[] { tsApplyChoiceListRule, isAllowScore && isAllowChoice && isSelectQuestion });

            int mode = 0;
            if (manager != null)
                mode = manager.Info.Id;
            else if (QAService.Instance.DefaultManager != null)
                mode = QAService.Instance.DefaultManager.Info.Id;

            Color backColor = SystemColors.Control;
            switch (mode)
            {
                case 1:
                    backColor = Color.White;
                    break;
                case 2:
                    backColor = Color.FromArgb(255, 255, 255, 100);
                    break;
                case 3:
                    backColor = Color.FromArgb(255, 196, 255, 196);
                    break;
            }
            if (tree.BackColor != backColor)
                tree.BackColor = backColor;
            if (tree.ForeColor != Color.Black)
                tree.ForeColor = Color.Black;
            if (lbUnmarked.BackColor != tree.BackColor)
                lbUnmarked.BackColor = tree.BackColor;
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.treeMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.unmarkAsQuestionSlideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.markAnswerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unmarkAnswerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.setTimerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setChoiceValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsApplyDefaultRule = new System.Windows.Forms.ToolStripMenuItem();
            this.tsApplyChoiceListRule = new System.Windows.Forms.ToolStripMenuItem();
            this.tree = new SysLib.Controls.AdvanceTreeView.TreeViewAdv();
            this.treeColumn1 = new SysLib.Controls.AdvanceTreeView.TreeColumn();
            this.treeColumn2 = new SysLib.Controls.AdvanceTreeView.TreeColumn();
            this.nodeStateIcon1 = new SysLib.Controls.AdvanceTreeView.NodeStateIcon();
            this.nodeTextBox1 = new SysLib.Controls.AdvanceTreeView.NodeTextBox();
            this.nodeTextBox2 = new SysLib.Controls.AdvanceTreeView.NodeTextBox();
            this.lbUnmarked = new System.Windows.Forms.Label();
            this.treeMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeMenu
            // 
            this.treeMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.unmarkAsQuestionSlideToolStripMenuItem,
            this.toolStripMenuItem1,
            this.markAnswerToolStripMenuItem,
            this.unmarkAnswerToolStripMenuItem,
            this.toolStripMenuItem2,
            this.setTimerToolStripMenuItem,
            this.setChoiceValueToolStripMenuItem,
            this.toolStripMenuItem3,
            this.tsApplyDefaultRule,
            this.tsApplyChoiceListRule});
            this.treeMenu.Name = "treeMenu";
            this.treeMenu.Size = new System.Drawing.Size(234, 176);
            // 
            // unmarkAsQuestionSlideToolStripMenuItem
            // 
            this.unmarkAsQuestionSlideToolStripMenuItem.Name = "unmarkAsQuestionSlideToolStripMenuItem";
            this.unmarkAsQuestionSlideToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.U)));
            this.unmarkAsQuestionSlideToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
            this.unmarkAsQuestionSlideToolStripMenuItem.Text = "Unmark Question Slide";
            this.unmarkAsQuestionSlideToolStripMenuItem.Click += new System.EventHandler(this.unmarkAsQuestionSlideToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(230, 6);
            // 
            // markAnswerToolStripMenuItem
            // 
            this.markAnswerToolStripMenuItem.Name = "markAnswerToolStripMenuItem";
            this.markAnswerToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
            this.markAnswerToolStripMenuItem.Text = "Mark as Answer";
            this.markAnswerToolStripMenuItem.Click += new System.EventHandler(this.markAnswerToolStripMenuItem_Click);
            // 
            // unmarkAnswerToolStripMenuItem
            // 
            this.unmarkAnswerToolStripMenuItem.Name = "unmarkAnswerToolStripMenuItem";
            this.unmarkAnswerToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
            this.unmarkAnswerToolStripMenuItem.Text = "Unmark Answer";
            this.unmarkAnswerToolStripMenuItem.Click += new System.EventHandler(this.unmarkAnswerToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(230, 6);
            // 
            // setTimerToolStripMenuItem
            // 
            this.setTimerToolStripMenuItem.Name = "setTimerToolStripMenuItem";
            this.setTimerToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
            this.setTimerToolStripMenuItem.Text = "Set Timer";
            this.setTimerToolStripMenuItem.Click += new System.EventHandler(this.setTimerToolStripMenuItem_Click);
            // 
            // setChoiceValueToolStripMenuItem
            // 
            this.setChoiceValueToolStripMenuItem.Name = "setChoiceValueToolStripMenuItem";
            this.setChoiceValueToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
            this.setChoiceValueToolStripMenuItem.Text = "Set Choice Value";
            this.setChoiceValueToolStripMenuItem.Click += new System.EventHandler(this.setChoiceValueToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(230, 6);
            // 
            // tsApplyDefaultRule
            // 
            this.tsApplyDefaultRule.Name = "tsApplyDefaultRule";
            this.tsApplyDefaultRule.Size = new System.Drawing.Size(233, 22);
            this.tsApplyDefaultRule.Text = "Use Answer Point Setting";
            this.tsApplyDefaultRule.Click += new System.EventHandler(this.tsApplyDefaultRule_Click);
            // 
            // tsApplyChoiceListRule
            // 
            this.tsApplyChoiceListRule.Name = "tsApplyChoiceListRule";
            this.tsApplyChoiceListRule.Size = new System.Drawing.Size(233, 22);
            this.tsApplyChoiceListRule.Text = "Use Choice Weight Setting";
            this.tsApplyChoiceListRule.Click += new System.EventHandler(this.tsApplyChoiceListRule_Click);
            // 
            // tree
            // 
            this.tree.AutoRowHeight = true;
            this.tree.BackColor = System.Drawing.SystemColors.Control;
            this.tree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tree.Columns.Add(this.treeColumn1);
            this.tree.Columns.Add(this.treeColumn2);
            this.tree.ContextMenuStrip = this.treeMenu;
            this.tree.Cursor = System.Windows.Forms.Cursors.Default;
            this.tree.DefaultToolTipProvider = null;
            this.tree.DisplayDraggingNodes = true;
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.DragDropMarkColor = System.Drawing.Color.Black;
            this.tree.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.tree.FullRowSelect = true;
            this.tree.LineColor = System.Drawing.SystemColors.ControlDark;
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.Model = null;
            this.tree.Name = "tree";
            this.tree.NodeControls.Add(this.nodeStateIcon1);
            this.tree.NodeControls.Add(this.nodeTextBox1);
            this.tree.NodeControls.Add(this.nodeTextBox2);
            this.tree.RowHeight = 18;
            this.tree.SelectedNode = null;
            this.tree.ShowLines = false;
            this.tree.ShowPlusMinus = false;
            this.tree.Size = new System.Drawing.Size(298, 241);
            this.tree.TabIndex = 14;
            this.tree.UseColumns = true;
            this.tree.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tree_ItemDrag);
            this.tree.SizeChanged += new System.EventHandler(this.tree_SizeChanged);
            this.tree.DragDrop += new System.Windows.Forms.DragEventHandler(this.tree_DragDrop);
            this.tree.DragOver += new System.Windows.Forms.DragEventHandler(this.tree_DragOver);
            this.tree.DoubleClick += new System.EventHandler(this.tree_DoubleClick);
            this.tree.MouseEnter += new System.EventHandler(this.tree_MouseEnter);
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
            // lbUnmarked
            // 
            this.lbUnmarked.BackColor = System.Drawing.Color.Transparent;
            this.lbUnmarked.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbUnmarked.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbUnmarked.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.lbUnmarked.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lbUnmarked.Location = new System.Drawing.Point(0, 0);
            this.lbUnmarked.Name = "lbUnmarked";
            this.lbUnmarked.Size = new System.Drawing.Size(298, 241);
            this.lbUnmarked.TabIndex = 15;
            this.lbUnmarked.Text = "Slide is not marked as question slide";
            this.lbUnmarked.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.lbUnmarked.Visible = false;
            // 
            // StandardDesigner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbUnmarked);
            this.Controls.Add(this.tree);
            this.Name = "StandardDesigner";
            this.Size = new System.Drawing.Size(298, 241);
            this.Load += new System.EventHandler(this.StandardDesigner_Load);
            this.treeMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
