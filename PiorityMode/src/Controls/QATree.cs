/*
 * Displays one question slide as a two-column tree: a single top node stands for the question, its
 * children are the answer and choice items, and each item's choice value sits in the second
 * column. A host pushes a QuestionSlide into UpdateModel. That method patches the nodes through
 * RefreshTree and RemoveUnusedModel, then calls VerifyGUI to set the message label, the condition
 * for each context-menu item and the tree colours. Menu clicks, double-clicks and drops act on the
 * first selected node and hand the change to QAService. Most of them first compare the current
 * presentation with the file PowerPoint reports as active. Apart from a drop, which moves nodes
 * itself, the tree shows the result only when UpdateModel or RefreshModel runs again. _treemodel
 * stays null until Init or UpdateModel calls InitModel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using SysLib.Controls.Utils;
using SysLib.Controls.AdvanceTreeView;
using SysLib.Reflection;
using SysLib.Services;

using TelreTor.Domains;
using TelreTor.Forms;
using TelreTor.License;
using TelreTor.Models;
using TelreTor.Services;

namespace TelreTor.Controls
{
    public class QATree : UserControl
    {
        /// <summary>
        /// Context menu of the tree. DisableControls detaches it and EnableControls reattaches it,
        /// and VerifyGUI passes each of its items to the license check.
        /// </summary>
        private ContextMenuStrip treeMenu;
        private ToolStripMenuItem unmarkAsQuestionSlideToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem markAnswerToolStripMenuItem;
        private ToolStripMenuItem unmarkAnswerToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem setTimerToolStripMenuItem;
        private ToolStripMenuItem setChoiceValueToolStripMenuItem;
        private ToolStripMenuItem setStatisticParametersToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem tsApplyDefaultRule;
        private ToolStripMenuItem tsApplyChoiceListRule;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem questionOptionsToolStripMenuItem;

        /// <summary>
        /// Multi-column tree: the first column shows the icon and item text, and the second shows
        /// the choice value.
        /// </summary>
        private TreeViewAdv tree;
        private NodeStateIcon nodeStateIcon1;
        private NodeTextBox nodeTextBox1;
        private NodeTextBox nodeTextBox2;
        private TreeColumn treeColumn1;
        private TreeColumn treeColumn2;
        /// <summary>
        /// Message panel shown in place of the tree when there is nothing to display; VerifyGUI
        /// sets its text and visibility.
        /// </summary>
        private Label lbUnmarked;

        /// <summary>
        /// Backing model of the tree, created once by InitModel. Its first node is treated
        /// everywhere as the question node, and every item node hangs directly under it.
        /// </summary>
        private TreeModel _treemodel = null;
        /// <summary>
        /// Re-entrancy guard for UpdateModel: while it is set, further calls return at once without
        /// touching _QAmodel or the nodes.
        /// </summary>
        private bool _refreshing = false;
        /// <summary>
        /// Slide name seen on the last refresh of a stored model. A different name makes
        /// UpdateModel clear all nodes, so items from another slide are never merged into the tree.
        /// </summary>
        private string _lastSlideName = string.Empty;
        /// <summary>
        /// Model that every menu action works on; when it is null those actions return without
        /// doing anything.
        /// </summary>
        private QuestionSlide _QAmodel = null;
        /// <summary>
        /// Default subtype, reachable only through the QuestionSubType property.
        /// </summary>
        private short _questionSubType = (short)QASubType.Option;
        private System.ComponentModel.IContainer components = null;

        public QATree()
        {
            InitializeComponent();
        }

        private void QATree_Load(object sender, EventArgs e)
        {
            // boost the drawing progress
            GUI.Boost(tree);

            // set images for tooltip
            SetContextMenuImages();
        }

        /// <summary>
        /// Classifies the first selected node. It returns None when nothing is selected or the
        /// node's tag is not a model Node, Root when the tag is the model's first node, and Item
        /// otherwise, including when the model's first entry is null. Only the first element of the
        /// copied selection is inspected, so a multi-selection is classified by whichever node the
        /// tree lists first.
        /// </summary>
        private SelectionNode GetTreeSelectedNodeType()
        {
            if (tree.SelectedNode == null)
            {
                return SelectionNode.None;
            }
            else if(tree.SelectedNodes.Count > 0)
            {
                // find root node
                Node root = null;

                // copy selected nodes to new array
                TreeNodeAdv[] adv_nodes = new TreeNodeAdv[tree.SelectedNodes.Count];
                // The copy gives indexed access to the selection; only adv_nodes[0] is read below.
                tree.SelectedNodes.CopyTo(adv_nodes, 0);

                // find root node 
                if( _treemodel.Nodes[0] != null )
                {
                    root = _treemodel.Nodes[0];
                }

                if (root != null)
                {
                    TreeNodeAdv node = adv_nodes[0];
                    if (node != null)
                    {
                        if (node.Tag != null && node.Tag is Node)
                        {
                            Node tmpNode = node.Tag as Node;
                            if (tmpNode == root)
                            {
                                return SelectionNode.Root;
                            }
                            else return SelectionNode.Item;
                        }
                        else
                        {
                            return SelectionNode.None;
                        }
                    }
                }
                else return SelectionNode.Item;
            }
            else return SelectionNode.None;

            return SelectionNode.None;
        }
        /// <summary>
        /// Finds the child of slideNode that represents element by matching ControlName and
        /// ParagraphLineIndex rather than ItemRowID, so an item keeps its node across refreshes as
        /// long as those two values stay the same. It returns null for a null element or when no
        /// child matches. The question item never matches, because it is kept on slideNode rather
        /// than among its children. Every child is expected to carry a QuestionSlideItem in Tag2,
        /// which is the only kind of child RefreshTree adds.
        /// </summary>
        private Node GetElementNode(Node slideNode, QuestionSlideItem element)
        {
            Node res = null;
            if (element == null) return null;

            // search child nodes in the root
            foreach (Node node in slideNode.Nodes)
            {
                QuestionSlideItem item = node.Tag2 as QuestionSlideItem;
                if (element.ControlName == item.ControlName
                    && element.ParagraphLineIndex == item.ParagraphLineIndex)
                {
                    res = node;
                    break;
                }
            }

            return res;
        }
        /// <summary>
        /// Prunes child nodes whose items did not come through the latest refresh. Under each top
        /// node, a child is dropped when its ItemRowID is missing from currentItems, when the item
        /// stored under that ID now has a different ItemType, or when it shares the ItemRowID of
        /// the question item held by the top node. Children whose Tag2 is not a QuestionSlideItem
        /// are kept. Example: currentItems holds r1 as Choice; children tagged r1 Choice and r2
        /// Answer leave only r1, because r2 is gone.
        /// </summary>
        private void RemoveUnusedModel(Dictionary<string, QuestionSlideItem> currentItems)
        {
            if (_treemodel.Nodes.Count <= 0) return;

            foreach (Node root in _treemodel.Nodes)
            {
                // Removals are collected first and applied after the loop, so root.Nodes is never
                // changed while it is being enumerated.
                List<Node> removedNodes = new List<Node>();
                QuestionSlideItem title = root.Tag2 != null
                    && root.Tag2 is QuestionSlideItem ? root.Tag2 as QuestionSlideItem : null;

                foreach (Node node in root.Nodes)
                {
                    if (node.Tag2 != null && node.Tag2 is QuestionSlideItem)
                    {
                        QuestionSlideItem item = node.Tag2 as QuestionSlideItem;

                        if (!currentItems.ContainsKey(item.ItemRowID)
                            || currentItems[item.ItemRowID].ItemType != item.ItemType
                            || (title != null && item.ItemRowID == title.ItemRowID))
                        {
                            removedNodes.Add(node);
                        }
                    }
                }

                foreach (Node node in removedNodes) root.Nodes.Remove(node);
            }
        }
        /// <summary>
        /// Brings the tree in line with model. This happens only when the model is stored in the
        /// database and the open presentation's PPTFullFileName equals the file name PowerPoint
        /// reports for the active slide; in every other case all nodes are removed. It ensures one
        /// top node exists and resets it to a placeholder, then walks model.Items. Existing
        /// children are updated in place, new answer and choice items get new child nodes, and a
        /// question item sets the top node's text and Tag2. Items not in the database are skipped.
        /// Each stored item is recorded in currentItems by ItemRowID, and RemoveUnusedModel then
        /// drops children not recorded there.
        /// </summary>
        private void RefreshTree(QuestionSlide model)
        {
            if (model == null)
            {
                // A null model empties the tree instead of leaving the previous slide's nodes in
                // place.
                ClearModel();
                return;
            }

            // find the active slide
            string activeSlideName = string.Empty;
            bool isActiveSlide = false;
            if (PowerPointService.Instance.Status.Slide != null)
            {
                activeSlideName = PowerPointService.Instance.Status.Slide.FileName;
            }
            if (ProjectService.Instance.CurrentPresentation != null && activeSlideName != string.Empty)
            {
                if (ProjectService.Instance.CurrentPresentation.PPTFullFileName == activeSlideName)
                {
                    isActiveSlide = true;
                }
            }

            if (model != null && model.InDatabase && isActiveSlide)
            {
                Dictionary<string, QuestionSlideItem> currentItems = new Dictionary<string, QuestionSlideItem>();
                // The model instance is locked while its items are read, so the walk cannot
                // overlap other code that locks the same instance.
                lock (model)
                {
                    // get tag slide node 
                    Node slideNode = null;
                    QuestionSlide newmodel = model;

                    // make sure if root node is already made
                    if (_treemodel.Nodes.Count <= 0)
                    {
                        _treemodel.Nodes.Add(new Node(""));
                    }

                    // make slide node
                    if (slideNode == null)
                    {
                        slideNode = _treemodel.Nodes[0];
                    }

                    // assign base image for slide node
                    if (slideNode != null && slideNode.NodeImage == null)
                    {
                        slideNode.NodeImage = ImageService.Question;
                    }

                    // assign slide information if available for active slide
                    if (slideNode != null)
                    {
                        if (newmodel.InDatabase)
                        {
                            // The placeholder text and null Tag2 are written on every refresh.
                            // They remain only if no Question item follows in model.Items, and
                            // that is the case in which GetSelection reports a selection carrying
                            // no item.
                            string txt = "[Question not set.]";
                            slideNode.Text = txt;
                            slideNode.Tag2 = null;
                        }
                    }

                    // assign each items to slide node
                    if (newmodel.InDatabase)
                    {
                        foreach (QuestionSlideItem element in newmodel.Items)
                        {
                            // get child node
                            Node subnode = GetElementNode(slideNode, element);

                            // create new node as child if node is not exist
                            // and inserted into tree
                            if (subnode == null && element.InDatabase)
                            {
                                // A question item also takes this branch on every refresh, because
                                // GetElementNode never finds it among the children. Its new node
                                // is never added, and only the top node changes. Answer and Choice
                                // nodes are appended after the existing children, so new items
                                // appear at the end until a reorder.
                                subnode = new Node();
                                subnode.Text = element.AutoNumberText;
                                subnode.Tag2 = element;

                                // assign choice value
                                subnode.Text2 = element.ChoiceValueInt32.ToString();

                                // Dictionary.Add throws on a repeated ItemRowID. The exception
                                // ends the refresh and is swallowed in UpdateModel, which leaves
                                // the nodes built so far and skips RemoveUnusedModel; the tree is
                                // still unlocked and VerifyGUI still runs.
                                currentItems.Add(element.ItemRowID, element);
                                if (element.ItemType == (short)QADetailType.Answer)
                                {
                                    subnode.NodeImage = ImageService.Answer;
                                    slideNode.Nodes.Add(subnode);
                                }
                                else if (element.ItemType == (short)QADetailType.Choice)
                                {
                                    subnode.NodeImage = ImageService.Choice;
                                    slideNode.Nodes.Add(subnode);
                                }
                                else if (element.ItemType == (short)QADetailType.Question)
                                {
                                    slideNode.Text = element.AutoNumberText;
                                    slideNode.Tag2 = element;
                                }
                            }
                            // else to update slide node or child node
                            else if (subnode != null && element.InDatabase)
                            {
                                // For an existing node, the text, value and item reference are
                                // replaced with the current element. If an item's type changed to
                                // Question, the top node is updated below, and RemoveUnusedModel
                                // then removes this child because it shares the question's
                                // ItemRowID.
                                subnode.Text = element.AutoNumberText;
                                subnode.Tag2 = element;
                                subnode.Text2 = element.ChoiceValueInt32.ToString();

                                currentItems.Add(element.ItemRowID, element);
                                (subnode.Tag2 as QuestionSlideItem).ChoiceValue = element.ChoiceValue;

                                // update image
                                if (element.ItemType == (short)QADetailType.Answer)
                                {
                                    subnode.NodeImage = ImageService.Answer;
                                }
                                else if (element.ItemType == (short)QADetailType.Choice)
                                {
                                    subnode.NodeImage = ImageService.Choice;
                                }
                                else if (element.ItemType == (short)QADetailType.Question)
                                {
                                    slideNode.Text = element.AutoNumberText;
                                    slideNode.Tag2 = element;
                                }
                            }
                        }
                    }
                }

                // rearrange the tree by removing all unused model
                RemoveUnusedModel(currentItems);
            }
            else
            {
                // The model is not stored or the presentation is not the active one, so every node
                // is removed; repainting is suspended by the caller, UpdateModel.
                _treemodel.Nodes.Clear();
            }
        }

        #region Initialization & finalization

        /// <summary>
        /// Creates the tree model once and binds it to the tree. Later calls do nothing, which lets
        /// UpdateModel call it on every update.
        /// </summary>
        private void InitModel()
        {
            if (_treemodel == null)
            {
                _treemodel = new TreeModel();
                tree.Model = _treemodel;
                tree.AllowDrop = true;
            }
        }

        #endregion

        #region Tree manipulations


        /// <summary>
        /// LockTree and UnlockTree wrap BeginUpdate and EndUpdate to suspend repainting while many
        /// nodes change; every LockTree needs a matching UnlockTree.
        /// </summary>
        private void LockTree()
        {
            tree.BeginUpdate();
        }
        private void UnlockTree()
        {
            tree.EndUpdate();
        }

        #endregion

        #region  Tree interactions

        /// <summary>
        /// Sets the menu icons from ImageService; the unmark-answer and question-options items get
        /// none.
        /// </summary>
        private void SetContextMenuImages()
        {
            markAnswerToolStripMenuItem.Image = ImageService.A;
            unmarkAsQuestionSlideToolStripMenuItem.Image = ImageService.Unmark;
            setTimerToolStripMenuItem.Image = ImageService.Timer;
            setChoiceValueToolStripMenuItem.Image = ImageService.SetValue;
            setStatisticParametersToolStripMenuItem.Image = ImageService.Calc;
            tsApplyDefaultRule.Image = ImageService.Rule1;
            tsApplyChoiceListRule.Image = ImageService.Rule2;
        }
        /// <summary>
        /// Stores a new item order through QAService inside a PowerPoint LockEvents/UnlockEvents
        /// pair. The unlock sits in finally, so it runs after the early return and after any
        /// exception. Nothing is stored when there is no current presentation or its file name
        /// differs from the active slide's. _QAmodel is cleared first, so actions that need it
        /// return early until UpdateModel supplies a model again.
        /// </summary>
        private void ReorderItems(QuestionSlideItem[] newChoiceLists)
        {
            PowerPointService.Instance.LockEvents();

            try
            {
                string activeSlideName = string.Empty;
                if (PowerPointService.Instance.Status.Slide != null)
                {
                    activeSlideName = PowerPointService.Instance.Status.Slide.FileName;
                }

                Presentation pres = ProjectService.Instance.CurrentPresentation;

                if (pres == null || pres.PPTFullFileName != activeSlideName) return;

                this._QAmodel = null;
                QAService.Instance.ReorderQuestionItems(newChoiceLists);
            }
            finally
            {
                PowerPointService.Instance.UnlockEvents();
            }
        }
        /// <summary>
        /// Opens the timer dialog for the question node and stores the result through QAService. It
        /// goes ahead only with a model whose QuestionRowID is not empty, a current presentation,
        /// and a first selected node that holds a Question item. The slide check rejects a mismatch
        /// only when PowerPoint reports both a file name and a slide name; if either is empty the
        /// action still goes ahead. Cancelling the dialog changes nothing.
        /// </summary>
        private void SetTimer()
        {
            if (_QAmodel == null) return;

            Presentation pres = ProjectService.Instance.CurrentPresentation;
            if (pres == null) return;

            string activeSlideName = string.Empty;
            string activeSlide = string.Empty;
            if (PowerPointService.Instance.Status.Slide != null)
            {
                activeSlideName = PowerPointService.Instance.Status.Slide.FileName;
                activeSlide = PowerPointService.Instance.Status.Slide.SlideName;
            }
            if (activeSlideName != string.Empty && activeSlide != string.Empty)
                if (pres.PPTFullFileName != activeSlideName) return;

            if (tree.SelectedNodes.Count > 0)
            {
                TreeNodeAdv node = tree.SelectedNodes[0];
                if (node != null && node.Tag != null && node.Tag is Node)
                {

                    Node mynode = node.Tag as Node;
                    QuestionSlideItem item = mynode.Tag2 as QuestionSlideItem;

                    if (item != null && item.ItemType == (short)QADetailType.Question)
                    {
                        if (_QAmodel != null)
                        {
                            if (_QAmodel.QuestionRowID != string.Empty)
                            {
                                using (SetTimerForm frm = new SetTimerForm())
                                {
                                    TimerType currentType = TimerType.Normal;
                                    int currentTime = _QAmodel.TimeInSecond;
                                    try { currentType = (TimerType)_QAmodel.TimerType; }
                                    catch { currentType = TimerType.Normal; }

                                    // setup form to get result
                                    frm.Setup(currentType, currentTime);
                                    if (frm.ShowDialog(this.FindForm()) == DialogResult.OK)
                                    {
                                        currentType = frm.TimerType;
                                        currentTime = frm.TimeInSecond;
                                        // The enum is converted back to its integer value before
                                        // it is passed on for storage.
                                        QAService.Instance.ApplyTimerSetting(_QAmodel, Convert.ToInt32(currentType), currentTime);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Opens the value dialog for any selected item other than the question. When the entered
        /// value differs from the current ChoiceValueInt32, the method applies it through QAService
        /// inside a PowerPoint event lock. No presentation or active-slide check is made here.
        /// Example: a choice at 3 left at 3 makes no call, while one edited to 5 calls
        /// ApplyChoiceValue with 5. The tree shows the new value only after a later refresh.
        /// </summary>
        private void SetChoiceValue()
        {

            if (tree.SelectedNode == null)
            {
                return;
            }
            else if (tree.SelectedNodes.Count > 0)
            {

                TreeNodeAdv node = tree.SelectedNodes[0];

                if (node != null && node.Tag != null && node.Tag is Node)
                {

                    Node mynode = node.Tag as Node;
                    QuestionSlideItem item = mynode.Tag2 as QuestionSlideItem;


                    if (_QAmodel != null && item != null && item.ItemType != (short)QADetailType.Question)
                    {

                        int currentValue = item.ChoiceValueInt32;
                        int newValue = item.ChoiceValueInt32;

                        using (SetValueForm frm = new SetValueForm())
                        {
                            frm.ChoiceValue = newValue;
                            if (frm.ShowDialog(this.FindForm()) == DialogResult.OK)
                            {
                                newValue = frm.ChoiceValue;
                                if (currentValue != newValue)
                                {
                                    PowerPointService.Instance.LockEvents();
                                    try
                                    {
                                        QAService.Instance.ApplyChoiceValue(_QAmodel, item, newValue);
                                    }
                                    finally
                                    {
                                        PowerPointService.Instance.UnlockEvents();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Edits the class interval, decimal places and answer range of a statistic question. It
        /// needs a current presentation, a model whose QuestionType is Statistic and a selected
        /// question node, and it uses the same lenient slide check as SetTimer. The starting values
        /// come from QAService.GetStatisticParameters; when that returns null, no dialog opens.
        /// </summary>
        private void SetStatParameters()
        {
            Presentation pres = ProjectService.Instance.CurrentPresentation;
            if (pres == null) return;

            string activeSlideName = string.Empty;
            string activeSlide = string.Empty;
            if (PowerPointService.Instance.Status.Slide != null)
            {
                activeSlideName = PowerPointService.Instance.Status.Slide.FileName;
                activeSlide = PowerPointService.Instance.Status.Slide.SlideName;
            }
            if (activeSlideName != string.Empty && activeSlide != string.Empty)
                if (pres.PPTFullFileName != activeSlideName) return;


            if (_QAmodel == null || _QAmodel.QuestionType != (short)ModeType.Statistic) return;

            if (tree.SelectedNodes.Count > 0)
            {

                TreeNodeAdv node = tree.SelectedNodes[0];

                if (node != null && node.Tag != null && node.Tag is Node)
                {

                    Node mynode = node.Tag as Node;
                    QuestionSlideItem item = mynode.Tag2 as QuestionSlideItem;

                    if (item != null && item.ItemType == (short)QADetailType.Question)
                    {
                        // open the document
                        OpenedModeOption opts = QAService.Instance.GetStatisticParameters(_QAmodel);
                        if (opts != null)
                        {
                            using (SetStatParametersForm frm = new SetStatParametersForm())
                            {
                                // setup currents
                                byte precision = opts.DecimalPlaces;
                                decimal classintv = opts.ClassInterval;
                                decimal minnum = opts.MinAnswer;
                                decimal maxnum = opts.MaxAnswer;

                                // close existing report window
                                bool isWindowOpened = WindowService.Instance.IsVisible(WindowType.Report);
                                // The report and statistic windows are hidden while the dialog is
                                // open. Each is shown again afterwards only if it was visible
                                // before, whether the dialog ended with OK or not.
                                WindowService.Instance.HideWindow(WindowType.Report);

                                // close statistic form
                                bool isStatOpened = WindowService.Instance.IsVisible(WindowType.Statistic);
                                WindowService.Instance.HideWindow(WindowType.Statistic);

                                // setup currents
                                frm.Setup(classintv, precision, minnum, maxnum);

                                // evaluate result
                                DialogResult res = frm.ShowDialog(this.FindForm());
                                if (res == DialogResult.OK)
                                {
                                    // retrieve & update the model...
                                    classintv = frm.ClassInterval;
                                    precision = frm.DecimalPlaces;
                                    minnum = frm.MinAnswer;
                                    maxnum = frm.MaxAnswer;

                                    // Only an OK result stores the edited values; any other result
                                    // keeps the stored parameters as they were.
                                    QAService.Instance.SetStatisticParameters(_QAmodel, classintv, precision, minnum, maxnum);
                                }

                                // reopen earlier report window
                                if (isWindowOpened) WindowService.Instance.ShowWindow(WindowType.Report);
                                if (isStatOpened) WindowService.Instance.ShowWindow(WindowType.Statistic);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// ApplyDefaultRule, ApplyChoiceListRule and SetQuestionOptions share one gate: a model is
        /// loaded and the first selected node carries the Question item. They make no slide check
        /// and pass only the model to QAService.
        /// </summary>
        private void ApplyDefaultRule()
        {
            if (tree.SelectedNodes.Count > 0)
            {
                TreeNodeAdv node = tree.SelectedNodes[0];
                if (node != null && node.Tag != null && node.Tag is Node)
                {

                    Node mynode = node.Tag as Node;
                    QuestionSlideItem item = mynode.Tag2 as QuestionSlideItem;

                    if (_QAmodel != null && item != null && item.ItemType == (short)QADetailType.Question)
                    {
                        QAService.Instance.ApplyDefaultRule(_QAmodel);
                    }
                }
            }
        }
        /// <summary>
        /// Same gate as ApplyDefaultRule; only the QAService call differs.
        /// </summary>
        private void ApplyChoiceListRule()
        {
            if (tree.SelectedNodes.Count > 0)
            {
                TreeNodeAdv node = tree.SelectedNodes[0];
                if (node != null && node.Tag != null && node.Tag is Node)
                {

                    Node mynode = node.Tag as Node;
                    QuestionSlideItem item = mynode.Tag2 as QuestionSlideItem;

                    if (_QAmodel != null && item != null && item.ItemType == (short)QADetailType.Question)
                    {
                        QAService.Instance.ApplyChoiceListRule(_QAmodel);
                    }
                }
            }
        }
        /// <summary>
        /// Same gate as ApplyDefaultRule; the options themselves are handled entirely inside
        /// QAService.
        /// </summary>
        private void SetQuestionOptions()
        {
            if (tree.SelectedNodes.Count > 0)
            {

                TreeNodeAdv node = tree.SelectedNodes[0];

                if (node != null && node.Tag != null && node.Tag is Node)
                {

                    Node mynode = node.Tag as Node;
                    QuestionSlideItem item = mynode.Tag2 as QuestionSlideItem;

                    if (_QAmodel != null && item != null && item.ItemType == (short)QADetailType.Question)
                    {
                        QAService.Instance.SetQuestionOptions(_QAmodel);
                    }
                }
            }
        }
        #endregion

        #region Tree user interface

        /// <summary>
        /// Raises RequiredFocus through DelegateInvoker when the pointer enters the tree while the
        /// parent form does not have focus, and only if a handler is attached.
        /// </summary>
        private void tree_MouseEnter(object sender, EventArgs e)
        {
            Form frm = this.FindForm();
            if (!frm.Focused)
            {
                if (RequiredFocus != null)
                {
                    // raise event
                    DelegateInvoker.Invoke(RequiredFocus, this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Starts a move drag that carries a copy of the current selection as a TreeNodeAdv array,
        /// the data type that tree_DragOver and tree_DragDrop look for. Nothing is dragged while
        /// the model is missing or empty.
        /// </summary>
        private void tree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (_treemodel == null) return;

            if (_treemodel.Nodes.Count <= 0) return;

            // copy selected nodes to new array
            TreeNodeAdv[] nodes = new TreeNodeAdv[tree.SelectedNodes.Count];
            tree.SelectedNodes.CopyTo(nodes, 0);

            DoDragDrop(nodes, DragDropEffects.Move);
        }

        /// <summary>
        /// Allows a drop only when the data is a TreeNodeAdv array and the target is a node other
        /// than the top node, so items can be placed among the children but never onto the
        /// question.
        /// </summary>
        private void tree_DragOver(object sender, DragEventArgs e)
        {
            if (_treemodel == null || _treemodel.Nodes.Count <= 0)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            if (e.Data.GetDataPresent(typeof(TreeNodeAdv[])) && tree.DropPosition.Node != null && tree.DropPosition.Node.Tag as Node != _treemodel.Nodes[0])
            {
                e.Effect = e.AllowedEffect;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Moves the dragged item nodes to the drop position among the top node's children, then
        /// stores the resulting order through ReorderItems. The drop is ignored when the license
        /// check for the feature reports it expired.
        /// </summary>
        private void tree_DragDrop(object sender, DragEventArgs e)
        {
            if (_treemodel == null) return;

            if (_treemodel.Nodes.Count <= 0) return;

            // check if the license is expired
            string featureName = "2D Mode";

            TelreTorLicenseValidateResult res = new TelreTorLicenseValidateResult();
            LicenseService.Instance.Verify(featureName, res, true);
            if (res.IsExpired) return;

            TreeNodeAdv[] nodes = (TreeNodeAdv[])e.Data.GetData(typeof(TreeNodeAdv[]));

            Node rootNode = _treemodel.Nodes[0];
            Node dropNode = tree.DropPosition.Node.Tag as Node;
            Node copyNode = dropNode;

            // temporary extract the nodes from tree
            foreach (TreeNodeAdv n in nodes)
            {
                // The top node is skipped so the question is never detached. Every other dragged
                // node is first removed from its parent, so the IndexOf call below sees the list
                // without them.
                if ((n.Tag as Node) == rootNode) continue; // don't mess with root
                (n.Tag as Node).Parent = null;
            }

            // find index of paste position
            int idx = -1;
            // Index of the drop target among the remaining children. It is -1 when the target is
            // not such a child, including when the target was itself one of the dragged nodes.
            idx = rootNode.Nodes.IndexOf(copyNode);

            // re-inserts the nodes and create array of model
            foreach (TreeNodeAdv n in nodes)
            {
                Node copiedNode = n.Tag as Node;

                if (copiedNode == rootNode) continue;

                // Nodes are inserted one after another at idx, which advances so they keep their
                // selection order ahead of the target; with -1 they are appended. Example: with
                // children A, B, C, D and D dragged onto B, D is detached, idx is 1, and the
                // result is A, D, B, C. Dragging B onto itself gives A, C, D, B.
                if (idx == -1) rootNode.Nodes.Add(copiedNode);
                else
                {
                    rootNode.Nodes.Insert(idx, copiedNode);
                    idx++;
                }
            }


            // prepare creating new array to context model
            QuestionSlideItem[] result2 = new QuestionSlideItem[rootNode.Nodes.Count];
            // The array follows the new child order; a child whose Tag2 is not a QuestionSlideItem
            // contributes a null entry.
            for (int i = 0; i < rootNode.Nodes.Count; i++)
            {
                Node subnode = rootNode.Nodes[i];
                result2[i] = subnode.Tag2 as QuestionSlideItem;
            }

            ReorderItems(result2);
        }

        /// <summary>
        /// A double-click edits the choice value of the selected node, behind the same license
        /// check as a drop.
        /// </summary>
        private void tree_DoubleClick(object sender, EventArgs e)
        {
            // check if the license is expired
            string featureName = "2D Mode";

            TelreTorLicenseValidateResult res = new TelreTorLicenseValidateResult();
            LicenseService.Instance.Verify(featureName, res, true);
            if (res.IsExpired) return;

            SetChoiceValue();
        }

        /// <summary>
        /// Keeps the text column filling the space left by the value column less 24 pixels, with a
        /// floor of 100. Example: a 413-pixel tree with an 80-pixel value column gives 413 - (80 +
        /// 24) = 309, while a 150-pixel tree gives 46, so 100 is used. The handler runs on the
        /// control's own SizeChanged, and any exception raised during resizing is ignored.
        /// </summary>
        private void tree_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                if (tree.Columns.Count < 2) return;
                int width = (tree.Width) - ((tree.Columns[1].Width) + 24);
                if (width > 100) tree.Columns[0].Width = width;
                else tree.Columns[0].Width = 100;
            }
            catch { }
        }

        #endregion

        #region Menu handler

        /// <summary>
        /// The menu handlers only forward to the matching action, and each action checks its own
        /// preconditions. A click on an item whose preconditions fail therefore makes no service
        /// call.
        /// </summary>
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
        private void setStatisticParametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetStatParameters();
        }
        private void tsApplyDefaultRule_Click(object sender, EventArgs e)
        {
            ApplyDefaultRule();
        }
        private void tsApplyChoiceListRule_Click(object sender, EventArgs e)
        {
            ApplyChoiceListRule();
        }

        private void questionOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetQuestionOptions();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Creates the tree model; UpdateModel also does this on demand.
        /// </summary>
        public void Init()
        {
            InitModel();
        }
        public void Release()
        {
        }

        /// <summary>
        /// Main entry point for the host. It stores model as the current model and clears every
        /// node when a stored model's SlideName differs from the previous one. It then rebuilds
        /// through RefreshTree with repainting suspended, expands every node and runs VerifyGUI. A
        /// null model empties the tree. Exceptions from the refresh are swallowed, and a call made
        /// during a running refresh returns without replacing _QAmodel.
        /// </summary>
        public void UpdateModel(QuestionSlide model)
        {
            if (_refreshing) return;

            // re-check the treemodel
            InitModel();


            _refreshing = true;
            try
            {
                _QAmodel = model;
                if (_QAmodel != null)
                {
                    LockTree();
                    try
                    {
                        if (_QAmodel.InDatabase)
                        {
                            string tmp = _QAmodel.SlideName;
                            if (_lastSlideName != tmp)
                            {
                                if (_treemodel != null)
                                {
                                    _treemodel.Nodes.Clear();
                                }
                                _lastSlideName = tmp;
                            }
                        }

                        // refresh tree view
                        RefreshTree(_QAmodel);
                        tree.ExpandAll();
                    }
                    catch { }
                    // This call sits after the inner catch, so the tree is unlocked even when
                    // RefreshTree throws.
                    UnlockTree();
                }
                else
                {
                    ClearModel();
                }

                // verify the tree
                VerifyGUI();
            }
            catch { }
            // The flag is reset outside the outer try, so a failure in VerifyGUI cannot leave the
            // guard set and block every later update.
            _refreshing = false;
        }
        /// <summary>
        /// Removes every node inside a BeginUpdate/EndUpdate pair; _QAmodel is left as it is.
        /// </summary>
        public void ClearModel()
        {
            if (_treemodel != null)
            {
                LockTree();
                _treemodel.Nodes.Clear();
                UnlockTree();
            }
        }
        /// <summary>
        /// Runs UpdateModel again with the model already held; with no model it empties the tree.
        /// </summary>
        public void RefreshModel()
        {
            UpdateModel(_QAmodel);
        }

        /// <summary>
        /// Mark slide as a question
        /// </summary>
        public void MarkAsQuestionSlide()
        {
            if (_QAmodel == null)
            {
                return;
            }
        }

        /// <summary>
        /// Unmark the question slide
        /// </summary>
        public void UnmarkQuestionSlide()
        {
            if (_QAmodel == null) return;

            // No selection or slide check is made here; the whole current model is handed over.
            QAService.Instance.UnmarkQuestionSlide(_QAmodel);
        }

        /// <summary>
        /// Mark current selection as an answer
        /// </summary>
        public void SetAsAnswer()
        {
            if (_QAmodel == null) return;
            if (tree.SelectedNodes.Count > 0)
            {

                TreeNodeAdv node = tree.SelectedNodes[0];

                if (node != null && node.Tag != null && node.Tag is Node)
                {

                    Node mynode = node.Tag as Node;
                    QuestionSlideItem item = mynode.Tag2 as QuestionSlideItem;


                    // This applies to any item that is not already an answer, the question item
                    // included. Unlike SetTimer, it needs PowerPoint to report both names and the
                    // file names to match before calling QAService.
                    if (item != null && item.ItemType != (short)QADetailType.Answer)
                    {
                        Presentation pres = ProjectService.Instance.CurrentPresentation;
                        if (pres == null) return;

                        string activeSlideName = string.Empty;
                        string activeSlide = string.Empty;
                        if (PowerPointService.Instance.Status.Slide != null)
                        {
                            activeSlideName = PowerPointService.Instance.Status.Slide.FileName;
                            activeSlide = PowerPointService.Instance.Status.Slide.SlideName;
                        }
                        if (activeSlideName != string.Empty && activeSlide != string.Empty)
                            if (pres.PPTFullFileName == activeSlideName)
                            {
                                QAService.Instance.SetAsAnswerItem(_QAmodel, item);
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Get selected answer at current selection an unmark it
        /// </summary>
        public void UnmarkAnswer()
        {
            if (_QAmodel == null) return;

            if (tree.SelectedNodes.Count > 0)
            {

                TreeNodeAdv node = tree.SelectedNodes[0];

                if (node != null && node.Tag != null && node.Tag is Node)
                {

                    Node mynode = node.Tag as Node;
                    QuestionSlideItem item = mynode.Tag2 as QuestionSlideItem;


                    // Only answer items can be cleared, under the same strict slide check as
                    // SetAsAnswer.
                    if (item != null && item.ItemType == (short)QADetailType.Answer)
                    {
                        Presentation pres = ProjectService.Instance.CurrentPresentation;
                        if (pres == null) return;

                        string activeSlideName = string.Empty;
                        string activeSlide = string.Empty;
                        if (PowerPointService.Instance.Status.Slide != null)
                        {
                            activeSlideName = PowerPointService.Instance.Status.Slide.FileName;
                            activeSlide = PowerPointService.Instance.Status.Slide.SlideName;
                        }
                        if (activeSlideName != string.Empty && activeSlide != string.Empty)
                            if (pres.PPTFullFileName == activeSlideName)
                            {
                                QAService.Instance.ClearAnswerItem(_QAmodel, item);
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Get current selection
        /// </summary>
        /// <returns></returns>
        public QADesignerSelection GetSelection()
        {

            // HasSelection is set as soon as the first selected node carries a model Node, even
            // when that node holds no item. The top node still showing its placeholder yields
            // HasSelection true with all three kinds false. Nothing is reported unless a stored
            // model is loaded.
            QADesignerSelection res = new QADesignerSelection();
            bool isHasModel = _QAmodel != null;
            bool isHasModel2 = isHasModel && _QAmodel.InDatabase;

            if (tree.SelectedNodes.Count > 0 & isHasModel & isHasModel2)
            {
                TreeNodeAdv node = tree.SelectedNodes[0];

                if (node != null && node.Tag != null && node.Tag is Node)
                {
                    // it has selection
                    res.HasSelection = true;


                    Node mynode = node.Tag as Node;
                    QuestionSlideItem item = mynode.Tag2 as QuestionSlideItem;


                    // check if qusetion is selected
                    if (item != null && item.ItemType == (short)QADetailType.Question)
                    {
                        res.IsQusetionSelected = true;
                        res.IsChoiceSelected = false;
                        res.IsAnswerSelected = false;
                    }
                    else if (item != null && item.ItemType != (short)QADetailType.Question)
                    {
                        res.IsQusetionSelected = false;
                        // Any item other than the question counts as a choice, so a selected
                        // answer sets both IsChoiceSelected and IsAnswerSelected.
                        res.IsChoiceSelected = true;

                        res.IsAnswerSelected = item.ItemType == (short)QADetailType.Answer;
                    }
                }
            }

            return res;
        }
        /// <summary>
        /// Works out the message label, a condition for each menu item and the tree colours from
        /// the current manager, the database connection, the model and the selection. It changes no
        /// nodes.
        /// </summary>
        public void VerifyGUI()
        {
            IQAServiceManager man = QAService.Instance.CurrentManager;
            bool isDbConnected = TelreTorDatabase.Instance.IsConnected;
            string featurename = "2D Mode";
            int mode = 0;
            bool hasAddIns = man != null;
            bool hasModel = _QAmodel != null;
            bool hasModel2 = hasModel && _QAmodel.InDatabase;




            // Each option flag needs a manager, a stored model and non-null manager options. The
            // question-options condition additionally needs MaxQuestions above 1.
            bool hasChoiceValueOption = hasAddIns && hasModel && hasModel2
                && man.Options != null && man.Options.HasChoiceValues;
            bool hasAnswerOption = hasAddIns && hasModel && hasModel2
                && man.Options != null && man.Options.HasAnswer;
            bool hasStatisticOption = hasAddIns && hasModel && hasModel2
                && man.Options != null && man.Options.AllowSetStatistic;
            bool hasItemConfiguratorOption = hasAddIns && hasModel && hasModel2
                && man.Options != null && man.Options.MaxQuestions > 1;

            // show the message panel when nothing can be displayed
            bool showUnmarked = !(isDbConnected && hasAddIns && hasModel) || !hasModel2;
            // showUnmarked is true when the database is disconnected, no manager is selected, no
            // model is loaded or the model is not stored. Visible is assigned only when it
            // differs.
            if (lbUnmarked.Visible != showUnmarked) lbUnmarked.Visible = showUnmarked;

            // update message for workspace
            if (!isDbConnected & showUnmarked)
            {
                // The messages are tried in this order, and only the first failing check is
                // reported. For example, with no database and no manager, the database message is
                // the one shown.
                lbUnmarked.Text = "No database opened.";
            }
            else if (!hasAddIns & showUnmarked)
            {
                lbUnmarked.Text = "No add-ins selected.";
            }
            else if (!hasModel & showUnmarked)
            {
                lbUnmarked.Text = "Power Point service is busy.";
            }
            else if (!hasModel2 & showUnmarked)
            {
                lbUnmarked.Text = "This slide is not marked as question slide.";
            }

            // evaluate add-ins mode selected
            if (hasAddIns)
            {
                // Mode comes from the selected manager's Info.Id, else from the default manager's,
                // else it is 0. It only picks the tree colours below.
                mode = man.Info.Id;
            }
            else if (QAService.Instance.DefaultManager != null)
            {
                mode = QAService.Instance.DefaultManager.Info.Id;
            }
            else
            {
                mode = 0;
            }



            // evaluate current selection
            QADesignerSelection curSelection = GetSelection();
            bool hasSelection = false;
            bool isQuestionSelected = false;
            bool isChoiceSelected = false;
            bool isAnswerSelected = false;

            // Selection flags are copied only when a stored model is loaded; otherwise all of them
            // stay false, which makes every selection-based condition false.
            if (curSelection != null && curSelection.HasSelection && hasModel && hasModel2)
            {
                hasSelection = curSelection.HasSelection;
                isQuestionSelected = curSelection.IsQusetionSelected;
                isChoiceSelected = curSelection.IsChoiceSelected;
                isAnswerSelected = curSelection.IsAnswerSelected;
            }


            // GUI :::::::::::::

            //  menus part
            bool is_marked =  hasModel && hasModel2;
            // Each menu item is passed to LicenseService.Verify together with the feature name and
            // the condition computed for it.
            SysLib.Services.LicenseService.Instance.Verify(featurename, 
                unmarkAsQuestionSlideToolStripMenuItem, is_marked);

            // Marking needs the answer option and a selected item that is neither the question nor
            // already an answer.
            bool is_mark_ans = hasAnswerOption && !isQuestionSelected && hasSelection && !isAnswerSelected;
            SysLib.Services.LicenseService.Instance.Verify(featurename,
                markAnswerToolStripMenuItem, is_mark_ans);

            bool is_unmark_ans = !hasAnswerOption && !isQuestionSelected && hasSelection && isAnswerSelected;
            SysLib.Services.LicenseService.Instance.Verify(featurename,
                unmarkAnswerToolStripMenuItem, is_unmark_ans);
            
            bool is_set_value = hasSelection && hasChoiceValueOption && isChoiceSelected;
            SysLib.Services.LicenseService.Instance.Verify(featurename,
                setChoiceValueToolStripMenuItem, is_set_value);

            // Both rule items share one condition: choice values are allowed and the question node
            // is selected.
            bool is_sel_prefix = hasSelection && hasChoiceValueOption && isQuestionSelected;
            SysLib.Services.LicenseService.Instance.Verify(featurename,
                tsApplyDefaultRule, is_sel_prefix);
            SysLib.Services.LicenseService.Instance.Verify(featurename,
                tsApplyChoiceListRule, is_sel_prefix);

            // The timer item needs only a selected question node, with no manager option involved.
            bool is_set_time = hasSelection && isQuestionSelected;
            SysLib.Services.LicenseService.Instance.Verify(featurename,
                setTimerToolStripMenuItem, is_set_time);

            bool is_sel_stat = hasModel && hasModel2 && hasSelection 
                && hasAddIns && isQuestionSelected && hasStatisticOption;
            SysLib.Services.LicenseService.Instance.Verify(featurename, 
                setStatisticParametersToolStripMenuItem, is_sel_stat);

            bool is_qa_set = hasModel && hasModel2 && hasSelection && hasAddIns && isQuestionSelected && hasItemConfiguratorOption;
            SysLib.Services.LicenseService.Instance.Verify(featurename,
                questionOptionsToolStripMenuItem, is_qa_set);

            //  TreeView part
            switch (mode)
            {
                // Mode 1 gives white, 2 a light yellow, 3 a light green, and any other value the
                // system control colour; the foreground is black in every case. Each colour is
                // written only when it differs from the current one.
                case 1:
                    if (tree.BackColor != Color.White) tree.BackColor = Color.White;
                    if (tree.ForeColor != Color.Black) tree.ForeColor = Color.Black;
                    break;

                case 2:
                    if (tree.BackColor != Color.FromArgb(255, 255, 255, 100))
                        tree.BackColor = Color.FromArgb(255, 255, 255, 100);
                    if (tree.ForeColor != Color.Black) tree.ForeColor = Color.Black;
                    break;

                case 3:
                    if (tree.BackColor != Color.FromArgb(255, 196, 255, 196))
                        tree.BackColor = Color.FromArgb(255, 196, 255, 196);
                    if (tree.ForeColor != Color.Black) tree.ForeColor = Color.Black;
                    break;

                default:
                    if (tree.BackColor != SystemColors.Control) tree.BackColor = SystemColors.Control;
                    if (tree.ForeColor != Color.Black) tree.ForeColor = Color.Black;
                    break;
            }

            // synchronize colour between lbUnmarked and tree
            if (lbUnmarked.BackColor != tree.BackColor) lbUnmarked.BackColor = tree.BackColor;
        }

        /// <summary>
        /// Reattaches the context menu and enables the tree. DisableControls undoes both, so no
        /// menu opens on a disabled tree.
        /// </summary>
        public void EnableControls()
        {
            tree.ContextMenuStrip = treeMenu;
            tree.Enabled = true;
        }
        public void DisableControls()
        {
            tree.ContextMenuStrip = null;
            tree.Enabled = false;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Stored and returned as set, starting at QASubType.Option; Browsable(false) keeps it out
        /// of the designer's property grid.
        /// </summary>
        [Browsable(false)]
        public short QuestionSubType { get { return _questionSubType; } set { _questionSubType = value; } }
        #endregion

        #region Designs


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout. The three node controls bind by DataPropertyName to each Node's
        /// NodeImage, Text and Text2, so RefreshTree fills both columns just by setting those
        /// properties. The label is added to Controls before the tree, which places it in front and
        /// lets it cover the tree while visible. The question-options item and its separator start
        /// hidden.
        /// </summary>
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
            this.setStatisticParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsApplyDefaultRule = new System.Windows.Forms.ToolStripMenuItem();
            this.tsApplyChoiceListRule = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.questionOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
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
            this.setStatisticParametersToolStripMenuItem,
            this.toolStripMenuItem3,
            this.tsApplyDefaultRule,
            this.tsApplyChoiceListRule,
            this.toolStripMenuItem4,
            this.questionOptionsToolStripMenuItem});
            this.treeMenu.Name = "treeMenu";
            this.treeMenu.Size = new System.Drawing.Size(234, 248);
            // 
            // unmarkAsQuestionSlideToolStripMenuItem
            // 
            this.unmarkAsQuestionSlideToolStripMenuItem.Name = "unmarkAsQuestionSlideToolStripMenuItem";
            this.unmarkAsQuestionSlideToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.U | System.Windows.Forms.Keys.Alt)));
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
            // setStatisticParametersToolStripMenuItem
            // 
            this.setStatisticParametersToolStripMenuItem.Name = "setStatisticParametersToolStripMenuItem";
            this.setStatisticParametersToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
            this.setStatisticParametersToolStripMenuItem.Text = "Set Statistic parameters";
            this.setStatisticParametersToolStripMenuItem.Click += new System.EventHandler(this.setStatisticParametersToolStripMenuItem_Click);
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
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(230, 6);
            this.toolStripMenuItem4.Visible = false;
            // 
            // questionOptionsToolStripMenuItem
            // 
            this.questionOptionsToolStripMenuItem.Name = "questionOptionsToolStripMenuItem";
            this.questionOptionsToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
            this.questionOptionsToolStripMenuItem.Text = "Question Options";
            this.questionOptionsToolStripMenuItem.Visible = false;
            this.questionOptionsToolStripMenuItem.Click += new System.EventHandler(this.questionOptionsToolStripMenuItem_Click);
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
            this.tree.Size = new System.Drawing.Size(413, 318);
            this.tree.TabIndex = 17;
            this.tree.UseColumns = true;
            this.tree.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tree_ItemDrag);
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
            this.lbUnmarked.Size = new System.Drawing.Size(413, 318);
            this.lbUnmarked.TabIndex = 18;
            this.lbUnmarked.Text = "Slide is not marked as question slide";
            this.lbUnmarked.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.lbUnmarked.Visible = false;
            // 
            // QATree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbUnmarked);
            this.Controls.Add(this.tree);
            this.Name = "QATree";
            this.Size = new System.Drawing.Size(413, 318);
            this.Load += new System.EventHandler(this.QATree_Load);
            this.SizeChanged += new System.EventHandler(this.tree_SizeChanged);
            this.treeMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Result kinds of GetTreeSelectedNodeType.
        /// </summary>
        private enum SelectionNode
        {
            None, Root, Item,
        }

        /// <summary>
        /// Raised from tree_MouseEnter, with EventArgs.Empty, when the pointer enters the tree
        /// while the parent form lacks focus.
        /// </summary>
        public event EventHandler RequiredFocus;
    }
}
