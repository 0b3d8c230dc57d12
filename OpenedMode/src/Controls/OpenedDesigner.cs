/*
 * Shows the current question slide as a two-column tree and drives the slide-editing context menu
 * for it. The base class calls OnInit, OnUpdateModel, OnClearModel, OnRefreshModel and the Do*
 * overrides. OnUpdateModel stores the slide in _QAmodel, empties the tree when the slide name
 * changes and calls RefreshTree, which reuses or adds nodes and then prunes stale ones through
 * RemoveUnusedModel. Menu actions read the item in the first selected node's Tag2 and pass the
 * work to QAService, mostly after checking that the PowerPoint slide's file matches the current
 * presentation. DoVerifyGUI works out which menu items apply, shows a message label when there is
 * nothing to edit, and colours the tree by the active manager.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using SysLib.Controls;
using SysLib.Services;
using SysLib.Controls.AdvanceTreeView;
using SysLib.Controls.Utils;

using TelreTor.Models;
using TelreTor.Domains;
using TelreTor.Forms;
using TelreTor.Services;
using TelreTor.License;

namespace TelreTor.Controls
{
  public partial class OpenedDesigner : QADesignerSettingControl
  {
    /// <summary>
    /// Created once by InitModel and bound to tree.Model. Nodes[0] is always the root node for the
    /// question, and answer and choice items are its children.
    /// </summary>
    private TreeModel _treemodel;
    /// <summary>
    /// Re-entrancy guard for OnUpdateModel. While one update runs, a nested call returns at once
    /// instead of rebuilding a tree that is already locked.
    /// </summary>
    private bool _refreshing = false;
    /// <summary>
    /// Slide last passed to OnUpdateModel, which every menu action works on. ReorderItems sets it
    /// to null, and it stays null until the next update.
    /// </summary>
    private QuestionSlide _QAmodel = null;

    /// <summary>
    /// Name of the slide from the last in-database update. When a different name arrives, the tree
    /// is emptied first so nodes from the previous slide are not matched again.
    /// </summary>
    private string _lastSlideName = string.Empty;

    /// <summary>
    /// Result of GetTreeSelectedNodeType: nothing selected, the root node, or any other node.
    /// </summary>
    private enum SelectionNode
    {
      None,
      Root,
      Item
    }

    public OpenedDesigner()
    {
      InitializeComponent();
    }
    /// <summary>
    /// Looks only at the first selected node and compares the Node in its Tag with the model's
    /// first node by reference.
    /// </summary>
    private SelectionNode GetTreeSelectedNodeType()
    {
      if (tree.SelectedNode == null)
        return SelectionNode.None;
      else
      {
        if (tree.SelectedNodes.Count > 0)
        {
          Node root = null;
          // The selection is copied into an array so its first entry can be read by index.
          TreeNodeAdv[] ttn = new TreeNodeAdv[tree.SelectedNodes.Count];
          tree.SelectedNodes.CopyTo(ttn, 0);

          if (_treemodel.Nodes[0] != null)
            root = _treemodel.Nodes[0];

          if (root != null)
          {
            TreeNodeAdv tna = ttn[0];

            if ((tna != null) && ((tna.Tag != null) && (tna.Tag is Node)))
            {
              Node n = (tna.Tag as Node);
              if (n == root)
                return SelectionNode.Root;
              else
                return SelectionNode.Item;
            }
            else
              return SelectionNode.None;
          }
          else
            return SelectionNode.Item; 
        }
        else
          return SelectionNode.None;
      }
    }
    /// <summary>
    /// Searches only the direct children of slideNode and matches on ControlName plus
    /// ParagraphLineIndex rather than on object identity. A new item object from a reloaded model
    /// therefore finds its existing node. The first match wins, and a null element or no match
    /// gives null.
    /// </summary>
    private Node GetElementNode(Node slideNode, QuestionSlideItem element)
    {
      Node ret = null;
      if (element == null)
        return null;
      foreach (Node element_node in slideNode.Nodes)
      {
        QuestionSlideItem q = element_node.Tag2 as QuestionSlideItem;
        if ((element.ControlName == q.ControlName) && element.ParagraphLineIndex == q.ParagraphLineIndex)
        {
          ret = element_node;
          break;
        }
      }
      return ret;
    }
    /// <summary>
    /// Prunes stale children of each top-level node after a refresh. Nodes are collected first and
    /// removed only after the inner loop, because removing from slideNode.Nodes while enumerating
    /// it would break the foreach.
    /// </summary>
    private void RemoveUnusedModel(Dictionary<string, QuestionSlideItem> currentItems)
    {
      if (_treemodel.Nodes.Count > 0)
      {
        foreach (Node slideNode in _treemodel.Nodes)
        {
          List<Node> removedNodes = new List<Node>();
          // The question item held by the top-level node itself, or null when the root still shows
          // the placeholder.
          QuestionSlideItem currentItem = (slideNode.Tag2 != null && slideNode.Tag2 is QuestionSlideItem) ? slideNode.Tag2 as QuestionSlideItem : null; 
          foreach (Node element_node in slideNode.Nodes)
          {

            if (element_node.Tag2 != null && element_node.Tag2 is QuestionSlideItem)
            {
              QuestionSlideItem q = element_node.Tag2 as QuestionSlideItem;
              // && binds tighter than ||, so a child is removed when its row ID is absent from
              // this pass, or when it is present with a different ItemType, or when it has the
              // same row ID as the root's question. For example, a child whose item row was
              // deleted from the slide is never added to currentItems, so the first clause removes
              // it.
              if (!currentItems.ContainsKey(q.ItemRowID) ||
                (currentItems.ContainsKey(q.ItemRowID) &&
                (currentItems[q.ItemRowID].ItemType != q.ItemType) ||
                (currentItem != null && q.ItemRowID == currentItem.ItemRowID)
                ))
              {
                removedNodes.Add(element_node);
              }
            }
          }
          foreach (Node n in removedNodes)
          {
            slideNode.Nodes.Remove(n);
          }
        }
      }
    }
    /// <summary>
    /// Rebuilds the tree from a model. A null model clears everything. A slide that is not in the
    /// database, or that belongs to a file other than the current presentation, empties the nodes.
    /// Otherwise the root is ensured, each in-database item is merged in, and leftovers are pruned.
    /// </summary>
    private void RefreshTree(QuestionSlide model)
    {
      if (model == null)
      {
        ClearModel();
        return;
      }

      string fileName = string.Empty;
      bool isSameFile = false;
      // isSameFile is true only when the status slide has a non-empty file name equal, as an
      // ordinal string, to CurrentPresentation.PPTFullFileName.
      if (PowerPointService.Instance.Status.Slide != null)
        fileName = PowerPointService.Instance.Status.Slide.FileName;
      if (ProjectService.Instance.CurrentPresentation != null && fileName != string.Empty &&
        ProjectService.Instance.CurrentPresentation.PPTFullFileName == fileName)
        isSameFile = true;

      if (model == null || model.InDatabase == false || isSameFile == false)
      {
        _treemodel.Nodes.Clear();
        return;
      }

      // Collects every in-database item seen in this pass, keyed by ItemRowID, for
      // RemoveUnusedModel. Dictionary.Add throws on a repeated ItemRowID. That ends this refresh
      // before pruning, and OnUpdateModel's catch swallows the exception.
      Dictionary<string, QuestionSlideItem> currentItems = new Dictionary<string, QuestionSlideItem>();
      // Holds the model's monitor while reading q.Items, so other code that locks the same
      // QuestionSlide object waits until the merge is done.
      lock (model)
      {
        Node slide = null;
        QuestionSlide q = model;
        // The root is created once with empty text and always stays at index 0.
        if (_treemodel.Nodes.Count <= 0)
          _treemodel.Nodes.Add(new Node(""));

        // Root node.
        if (slide == null)
          slide = _treemodel.Nodes[0];

        // The question icon is assigned only the first time; later refreshes keep it.
        if ((slide != null) && (slide.NodeImage == null))
          slide.NodeImage = ImageService.Question;

        // Each pass resets the root to the placeholder text with no item. A Question item later in
        // the loop overwrites both. If there is none, the root keeps a null Tag2, so menu actions
        // on it find no element.
        if ((slide != null) && (q.InDatabase == true))
        {
          string root = "[Question not set.]";
          slide.Text = root;
          slide.Tag2 = null;
        }
        if (q.InDatabase == true)
        {
          foreach (QuestionSlideItem element in q.Items)
          {
            // Looks for an existing child first, so the node objects of items already shown are
            // updated in place rather than replaced.
            Node element_node = GetElementNode(slide, element);

            // New nodes: Answer and ChoiceList items become children with their icon. A Question
            // item is shown on the root instead of as a child. An item of any other type gets a
            // node that is never added, but its row ID is still recorded.
            if ((element_node == null) && element.InDatabase == true)
            {
              element_node = new Node();
              element_node.Text = element.AutoNumberText;
              element_node.Tag2 = element;
              // Text2 is bound to the right-hand "Value" column, so each item shows its choice
              // value as an integer there.
              element_node.Text2 = element.ChoiceValueInt32.ToString();
              currentItems.Add(element.ItemRowID, element);
              if (element.ItemType == QAItemType.Answer)
              {
                element_node.NodeImage = ImageService.Answer;
                slide.Nodes.Add(element_node);
              }
              else if (element.ItemType == QAItemType.ChoiceList)
              {
                element_node.NodeImage = ImageService.Choice;
                slide.Nodes.Add(element_node);
              }
              else if (element.ItemType == QAItemType.Question)
              {
                slide.Text = element.AutoNumberText;
                slide.Tag2 = element;
              }
            }
            else if (element_node != null && element.InDatabase == true)
            {
              // An existing node has its text, item and value refreshed, and its icon reset by
              // type. A Question match again moves its text onto the root.
              element_node.Text = element.AutoNumberText;
              element_node.Tag2 = element;
              element_node.Text2 = element.ChoiceValueInt32.ToString();
              currentItems.Add(element.ItemRowID, element);
              (element_node.Tag2 as QuestionSlideItem).ChoiceValue = element.ChoiceValue;
              if (element.ItemType == QAItemType.Answer)
              {
                element_node.NodeImage = ImageService.Answer;
              }
              else if (element.ItemType == QAItemType.ChoiceList)
              {
                element_node.NodeImage = ImageService.Choice;
              }
              else if (element.ItemType == QAItemType.Question)
              {
                slide.Text = element.AutoNumberText;
                slide.Tag2 = element;
              }
            }
          }
        }
      }

      // Pruning runs after the lock is released, against the row IDs gathered above.
      RemoveUnusedModel(currentItems);
    }
    /// <summary>
    /// Safe to call repeatedly. Both OnInit and OnUpdateModel call it, so the model exists
    /// whichever runs first.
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

    /// <summary>
    /// Must be paired with UnlockTree. OnUpdateModel and OnClearModel bracket their node changes
    /// with the pair.
    /// </summary>
    private void LockTree()
    {
      tree.BeginUpdate();
    }
    private void UnlockTree()
    {
      tree.EndUpdate();
    }
    /// <summary>
    /// Menu images are set at load time from ImageService rather than in the designer.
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
    /// Runs the reorder with PowerPoint events locked. The finally block unlocks them even when the
    /// service call throws.
    /// </summary>
    private void ReorderItems(QuestionSlideItem[] newChoiceLists)
    {
      PowerPointService.Instance.LockEvents();
      try
      {
        string fileName = string.Empty;
        string slideName = string.Empty;

        if (PowerPointService.Instance.Status.Slide != null)
        {
          fileName = PowerPointService.Instance.Status.Slide.FileName;
          slideName = PowerPointService.Instance.Status.Slide.SlideName;
        }
        Presentation presentation = ProjectService.Instance.CurrentPresentation as Presentation;

        // Returns when a slide is known but there is no current presentation, and returns below
        // when the presentation belongs to another file.
        if (fileName != string.Empty && slideName != string.Empty && presentation == null)
          return;

        if (presentation.PPTFullFileName != fileName)
          return;

        // The cached model is dropped before reordering, so most menu actions do nothing until
        // OnUpdateModel supplies the slide again.
        _QAmodel = null;
        QAService.Instance.ReorderQuestionItems(newChoiceLists);
      }
      finally
      {
        PowerPointService.Instance.UnlockEvents();
      }

    }
    /// <summary>
    /// Only the root's Question item can get a timer, and only when the model has a non-empty
    /// QuestionRowID. The file check is skipped when the status slide's file or slide name is
    /// empty.
    /// </summary>
    private void SetTimer()
    {
      if (_QAmodel == null)
        return;
      Presentation presentation = ProjectService.Instance.CurrentPresentation as Presentation;
      if (presentation == null)
        return;

      string fileName = string.Empty;
      string slideName = string.Empty;

      if (PowerPointService.Instance.Status.Slide != null)
      {
        fileName = PowerPointService.Instance.Status.Slide.FileName;
        slideName = PowerPointService.Instance.Status.Slide.SlideName;
      }
      if (fileName != string.Empty && slideName != string.Empty && presentation.PPTFullFileName != fileName)
        return;


      if (tree.SelectedNodes.Count > 0)
      {
        TreeNodeAdv selNode = tree.SelectedNodes[0];
        if ((selNode != null) && ((selNode.Tag != null) && (selNode.Tag is Node)))
        {
          Node node = (selNode.Tag as Node);

          #region Element Node Selected.
          QuestionSlideItem element = node.Tag2 as QuestionSlideItem;
          if ((element != null) && (element.ItemType == QAItemType.Question))
          {
            if (_QAmodel != null && _QAmodel.QuestionRowID != string.Empty)
            {
              string qid = _QAmodel.QuestionRowID;
              SetTimerForm frm = new SetTimerForm();
              TimerType tt = TimerType.Normal;
              int time = _QAmodel.TimeInSecond;
              // The form is pre-filled from the model's stored timer type and seconds, and falls
              // back to Normal if the cast throws.
              try { tt = (TimerType)(_QAmodel.TimerType); } catch { tt = TimerType.Normal; }

              frm.Setup(tt, time);
              if (frm.ShowDialog(this.FindForm()) == DialogResult.OK)
              {
                tt = frm.TimerType;
                time = frm.TimeInSecond;

                // The chosen TimerType is stored as its integer value with the chosen number of
                // seconds.
                QAService.Instance.ApplyTimerSetting(_QAmodel,
                  Convert.ToInt32(tt), time);
              }

              // The dialog is disposed whatever the result, and any error from Dispose is ignored.
              try { if (frm != null) frm.Dispose(); }
              catch { }
              frm = null;
            }
          }
          #endregion
        }
      }

    }
    /// <summary>
    /// Edits the value of any selected non-question item. The service is called only when the value
    /// changed: keeping 3 does nothing, while changing 3 to 5 applies 5 with PowerPoint events
    /// locked.
    /// </summary>
    private void SetChoiceValue()
    {
      if (tree.SelectedNode == null)
        return;
      if (tree.SelectedNodes.Count > 0)
      {
        TreeNodeAdv selNode = tree.SelectedNodes[0];
        if ((selNode != null) && ((selNode.Tag != null) && (selNode.Tag is Node)))
        {
          Node node = (selNode.Tag as Node);

          #region Element Node Selected.
          QuestionSlideItem element = node.Tag2 as QuestionSlideItem;

          if (_QAmodel != null && element != null)
          {
            if (element.ItemType == QAItemType.Question)
            {
              // not supported.
            }
            else
            {
              int originalValue = element.ChoiceValueInt32;
              int value = element.ChoiceValueInt32;

              SetValueForm frm = new SetValueForm();

              frm.ChoiceValue = value;
              if (frm.ShowDialog(this.FindForm()) == DialogResult.OK)
              {
                value = frm.ChoiceValue;

                if (originalValue != value)
                {
                  PowerPointService.Instance.LockEvents();
                  try
                  {
                    QAService.Instance.ApplyChoiceValue(_QAmodel, element, value);
                  }
                  finally
                  {
                    PowerPointService.Instance.UnlockEvents();
                  }
                }
              }
              try { if (frm != null) frm.Dispose(); }
              catch { }
              frm = null;
            }
          }
          #endregion
        }
      }
    }
    /// <summary>
    /// Only for question type 2 with the root's Question item selected. It reads the current
    /// options from QAService, edits them in a dialog, and writes them back on OK.
    /// </summary>
    private void SetStatParameters()
    {
      Presentation presentation = ProjectService.Instance.CurrentPresentation as Presentation;
      if (presentation == null)
        return;

      string fileName = string.Empty;
      string slideName = string.Empty;

      if (PowerPointService.Instance.Status.Slide != null)
      {
        fileName = PowerPointService.Instance.Status.Slide.FileName;
        slideName = PowerPointService.Instance.Status.Slide.SlideName;
      }

      if (fileName != string.Empty && slideName != string.Empty && presentation.PPTFullFileName != fileName)
        return;


      if (_QAmodel == null || _QAmodel.QuestionType != 2)
        return;
      if (tree.SelectedNodes.Count > 0)
      {
        TreeNodeAdv selNode = tree.SelectedNodes[0];
        if ((selNode != null) && ((selNode.Tag != null) && (selNode.Tag is Node)))
        {
          Node node = (selNode.Tag as Node);

          #region Element Node Selected.
          QuestionSlideItem element = node.Tag2 as QuestionSlideItem;
          if ((element != null) && (element.ItemType == QAItemType.Question))
          {
            // It is a question.
            // It can set parameters and choice lists.
            OpenedModeOption opt = QAService.Instance.GetStatisticParameters(_QAmodel);
            if (opt != null)
            {
              SetStatParametersForm frm = new SetStatParametersForm();
              Decimal interval = opt.ClassInterval;
              Byte decimalPlaces = opt.DecimalPlaces;
              // The names are crossed relative to the properties: minValue holds MaxAnswer and
              // maxValue holds MinAnswer. Setup and SetStatisticParameters both receive maxValue
              // before minValue, so each gets the MinAnswer figure first and the MaxAnswer figure
              // second.
              Decimal minValue = opt.MaxAnswer;
              Decimal maxValue = opt.MinAnswer;

              // Each window's visibility is recorded before hiding it, so only windows that were
              // showing are shown again after the dialog.
              bool hidedAddIn1 = WindowService.Instance.IsVisible(WindowType.AddIn1);
              WindowService.Instance.HideWindow(WindowType.AddIn1);

              bool hidedScratchpad = WindowService.Instance.IsVisible(WindowType.Scratchpad);
              WindowService.Instance.HideWindow(WindowType.Scratchpad);

              frm.Setup(interval, decimalPlaces, maxValue, minValue);

              if (frm.ShowDialog(this.FindForm()) == DialogResult.OK)
              {
                interval = frm.ClassInterval;
                decimalPlaces = frm.DecimalPlaces;
                maxValue = frm.MinAnswer;
                minValue = frm.MaxAnswer;
                QAService.Instance.SetStatisticParameters(_QAmodel,
                  interval, decimalPlaces, maxValue, minValue);
              }

              try { if (frm != null) frm.Dispose(); }
              catch { }
              frm = null;

              if (hidedAddIn1)
                WindowService.Instance.ShowWindow(WindowType.AddIn1);
              if (hidedScratchpad)
                WindowService.Instance.ShowWindow(WindowType.Scratchpad);

            }
          }
          #endregion
        }
      }
    }
    /// <summary>
    /// Applies the answer-point rule to the whole question, and only when the root's Question item
    /// is selected.
    /// </summary>
    private void ApplyDefaultRule()
    {
      if (tree.SelectedNodes.Count > 0)
      {
        TreeNodeAdv selNode = tree.SelectedNodes[0];
        if ((selNode != null) && ((selNode.Tag != null) && (selNode.Tag is Node)))
        {
          Node node = (selNode.Tag as Node);

          #region Element Node Selected.
          QuestionSlideItem element = node.Tag2 as QuestionSlideItem;

          if (_QAmodel != null && element != null)
          {
            if (element.ItemType == QAItemType.Question)
            {
              QAService.Instance.ApplyDefaultRule(_QAmodel);
            }
          }
          #endregion
        }
      }
    }
    /// <summary>
    /// Same guard as ApplyDefaultRule, but applies the choice-weight rule.
    /// </summary>
    private void ApplyChoiceListRule()
    {
      if (tree.SelectedNodes.Count > 0)
      {
        TreeNodeAdv selNode = tree.SelectedNodes[0];
        if ((selNode != null) && ((selNode.Tag != null) && (selNode.Tag is Node)))
        {
          Node node = (selNode.Tag as Node);

          #region Element Node Selected.
          QuestionSlideItem element = node.Tag2 as QuestionSlideItem;

          if (_QAmodel != null && element != null)
          {
            if (element.ItemType == QAItemType.Question)
            {
              QAService.Instance.ApplyChoiceListRule(_QAmodel);
            }
          }
          #endregion
        }
      }
    }
    /// <summary>
    /// Same guard again. The menu item that calls this starts hidden and is shown or hidden through
    /// DoVerifyGUI's flag.
    /// </summary>
    private void SetQuestionOptions()
    {
      if (tree.SelectedNodes.Count > 0)
      {
        TreeNodeAdv selNode = tree.SelectedNodes[0];
        if ((selNode != null) && ((selNode.Tag != null) && (selNode.Tag is Node)))
        {
          Node node = (selNode.Tag as Node);

          #region Element Node Selected.
          QuestionSlideItem element = node.Tag2 as QuestionSlideItem;

          if (_QAmodel != null && element != null)
          {
            if (element.ItemType == QAItemType.Question)
            {
              QAService.Instance.SetQuestionOptions(_QAmodel);
            }
          }
          #endregion
        }
      }
    }

    /// <summary>
    /// Prepares the tree with GUI.Boost and assigns the menu images once the control loads.
    /// </summary>
    private void QASetupPane_Load(object sender, EventArgs e)
    {
      GUI.Boost(tree);
      SetContextMenuImages();
    }

    /// <summary>
    /// The menu handlers below only forward to the matching action method.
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
            
    // Tree events.
    private void tree_MouseEnter(object sender, EventArgs e)
    {
      // Entering the tree with the mouse raises the base focus request.
      RaiseRequiredFocusEvent();
    }
    private void tree_ItemDrag(object sender, ItemDragEventArgs e)
    {
    }
    private void tree_DragOver(object sender, DragEventArgs e)
    {
    }
    private void tree_DragDrop(object sender, DragEventArgs e)
    {
    }
    /// <summary>
    /// Double-clicking is a shortcut for Set Choice Value. It first creates a result object, passes
    /// it to LicenseService.Verify with true, and stops when the result reports IsExpired.
    /// </summary>
    private void tree_DoubleClick(object sender, EventArgs e)
    {
      string logPosition = "Opened End Mode";
      TelreTorLicenseValidateResult result = new TelreTorLicenseValidateResult();
      LicenseService.Instance.Verify(
        logPosition,
        new object[] { result, true });

      if (result.IsExpired)
        return;

      // Following code can be execute only when license is valid.
      SetChoiceValue();
    }

    /// <summary>
    /// Keeps the value column at its width and gives the text column the rest, minus 24 pixels, but
    /// never less than 100. For example, width 298 with a value column of 60 gives 214, while width
    /// 150 gives 66 and is raised to 100.
    /// </summary>
    private void tree_SizeChanged(object sender, EventArgs e)
    {
      try
      {
        if (tree.Columns.Count >= 2)
        {
          int colw = tree.Width - tree.Columns[1].Width - 24;
          if (colw > 100)
            tree.Columns[0].Width = colw;
          else
            tree.Columns[0].Width = 100;
        }
      }
      catch
      {
      }

    }

    /// <summary>
    /// Creates and binds the tree model when the base control initialises.
    /// </summary>
    protected override void OnInit()
    {
      InitModel();
    }
    protected override void OnRelease()
    {
    }
    /// <summary>
    /// The single entry point for showing a slide. It runs once at a time, and every exception is
    /// swallowed, so _refreshing is always reset at the end.
    /// </summary>
    protected override void OnUpdateModel(QuestionSlide model)
    {
      if (_refreshing == true)
        return;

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
            if (_QAmodel.InDatabase == true)
            {
              string tmpSlideName = _QAmodel.SlideName;
              // Moving from slide A to slide B empties the tree, so B's items cannot be matched to
              // A's nodes that share a ControlName and ParagraphLineIndex.
              if (_lastSlideName != tmpSlideName)
              {
                if (_treemodel != null)
                  _treemodel.Nodes.Clear();
                _lastSlideName = tmpSlideName;
              }
            }

            RefreshTree(_QAmodel);
            tree.ExpandAll();
          }
          catch
          {
          }
          // Placed after the inner catch, so EndUpdate still runs when RefreshTree throws.
          UnlockTree();
        }
        else
        {
          ClearModel();
        }

        // Menu and label state is recomputed after every update, including a null model.
        VerifyGUI();
      }
      catch
      {
      }

      _refreshing = false;
    }
    /// <summary>
    /// Clears inside a BeginUpdate/EndUpdate pair, and does nothing before InitModel has run.
    /// </summary>
    protected override void OnClearModel()
    {
      if (_treemodel != null)
      {
        LockTree();
        _treemodel.Nodes.Clear();
        UnlockTree();
      }
    }
    /// <summary>
    /// Re-runs the update path with the cached slide.
    /// </summary>
    protected override void OnRefreshModel()
    {
      UpdateModel(_QAmodel);
    }

    protected override void DoMarkAsQuestionSlide()
    {
      // Marks the cached slide with 0 and an empty string as the extra arguments.
      QAService.Instance.MarkAsQuestionSlide(_QAmodel, 0, string.Empty);
    }
    protected override void DoUnmarkQuestionSlide()
    {
      QAService.Instance.UnmarkQuestionSlide(_QAmodel);
    }
    /// <summary>
    /// Acts on any selected item that is not already an answer. It calls the service only when the
    /// status slide has a non-empty file and slide name and the file matches the presentation; an
    /// empty name means no call.
    /// </summary>
    protected override void DoSetAsAnswer()
    {
      if (_QAmodel == null)
        return;

      if (tree.SelectedNodes.Count > 0)
      {
        TreeNodeAdv selNode = tree.SelectedNodes[0];
        if ((selNode != null) && ((selNode.Tag != null) && (selNode.Tag is Node)))
        {
          Node node = (selNode.Tag as Node);

          #region Element Node Selected.

          QuestionSlideItem element = node.Tag2 as QuestionSlideItem;
          if ((element != null) && (element.ItemType != QAItemType.Answer))
          {
            Presentation presentation = ProjectService.Instance.CurrentPresentation as Presentation;
            if (presentation == null)
              return;

            string fileName = string.Empty;
            string slideName = string.Empty;

            if (PowerPointService.Instance.Status.Slide != null)
            {
              fileName = PowerPointService.Instance.Status.Slide.FileName;
              slideName = PowerPointService.Instance.Status.Slide.SlideName;
            }

            if (fileName != string.Empty && slideName != string.Empty && presentation.PPTFullFileName == fileName)
              QAService.Instance.SetAsAnswerItem(_QAmodel, element);

          }
          #endregion
        }
      }
    }
    /// <summary>
    /// Mirror of DoSetAsAnswer: only an Answer item is cleared, under the same file and slide
    /// checks.
    /// </summary>
    protected override void DoUnmarkAnswer()
    {
      if (_QAmodel == null)
        return;

      if (tree.SelectedNodes.Count > 0)
      {
        TreeNodeAdv selNode = tree.SelectedNodes[0];
        if ((selNode != null) && ((selNode.Tag != null) && (selNode.Tag is Node)))
        {
          Node node = (selNode.Tag as Node);

          #region Element Node Selected.
          QuestionSlideItem element = node.Tag2 as QuestionSlideItem;

          if ((element != null) && (element.ItemType == QAItemType.Answer))
          {
            Presentation presentation = ProjectService.Instance.CurrentPresentation as Presentation;
            if (presentation == null)
              return;

            string fileName = string.Empty;
            string slideName = string.Empty;

            if (PowerPointService.Instance.Status.Slide != null)
            {
              fileName = PowerPointService.Instance.Status.Slide.FileName;
              slideName = PowerPointService.Instance.Status.Slide.SlideName;
            }

            if (fileName != string.Empty && slideName != string.Empty && presentation.PPTFullFileName == fileName)
              QAService.Instance.ClearAnswerItem(_QAmodel, element);
          }


          #endregion

        }
      }
    }
    /// <summary>
    /// Reports the selection only for a question slide. A selected root without an item still sets
    /// HasSelection but leaves the type flags as constructed. Answer items count as choices too,
    /// with IsAnswerSelected also set.
    /// </summary>
    protected override QADesignerSelection DoGetSelection()
    {
      QADesignerSelection ret = new QADesignerSelection();
      bool isSlideOk = (_QAmodel != null);
      bool isQuestionSlide = (isSlideOk == true && _QAmodel.InDatabase == true);
      if (tree.SelectedNodes.Count > 0 &&
        isSlideOk == true && isQuestionSlide == true)
      {
        TreeNodeAdv selNode = tree.SelectedNodes[0];
        if ((selNode != null) && (selNode.Tag != null) && (selNode.Tag is Node))
        {
          ret.HasSelection = true;
          Node node = (selNode.Tag as Node);

          #region Element Node Selected.
          QuestionSlideItem element = node.Tag2 as QuestionSlideItem;
          if ((element != null) && (element.ItemType == QAItemType.Question))
          {
            ret.IsQusetionSelected = true;
            ret.IsChoiceSelected = false;
            ret.IsAnswerSelected = false;
          }
          else if ((element != null) && (element.ItemType != QAItemType.Question))
          {
            ret.IsQusetionSelected = false;
            ret.IsChoiceSelected = true;
            ret.IsAnswerSelected = (element.ItemType == QAItemType.Answer);
          }
          #endregion
        }
      }

      return ret;
    }

    /// <summary>
    /// Recomputes the label, menu flags and colours from the database connection, the current
    /// manager, the cached slide and the selection.
    /// </summary>
    protected override void DoVerifyGUI()
    {
      // Shape view is re-enabled every time this control verifies its state.
      PPTShapeView.ForceDisableShapeView = false;

      IQAServiceManager manager = QAService.Instance.CurrentManager;
      bool isDatabaseOpened = TelreTorDatabase.Instance.IsConnected;
      string logPosition = "Opened End Mode";

      int mode = 0;
      bool isManagerOk = (manager != null);
      bool isSlideOk = (_QAmodel != null);
      bool isQuestionSlide = (isSlideOk == true && _QAmodel.InDatabase == true);
      bool isAddInSlide = (isSlideOk == true && isQuestionSlide == false);
      // isChoiceSlide always equals isQuestionSlide, and it gates the Unmark Question Slide item.
      bool isChoiceSlide = (isSlideOk == true && isQuestionSlide == true);
      bool isAnswerSlide = isAddInSlide;
      // Each permission needs a manager with Options, a loaded slide that is in the database, and
      // the matching option flag. Options is also the object read for MaxQuestions.
      bool isAllowChoice = (isManagerOk == true && isSlideOk == true && isQuestionSlide == true
        && manager.Options != null && manager.Options.HasChoiceValues == true);
      bool isAllowAnswer = (isManagerOk == true && isSlideOk == true && isQuestionSlide == true
        && manager.Options != null && manager.Options.HasAnswer == true);
      bool isAllowSetStatistic = (isManagerOk == true && isSlideOk == true && isQuestionSlide == true
        && manager.Options != null && manager.Options.AllowSetStatistic == true);
      bool isAllowSetOptions = (isManagerOk == true && isSlideOk == true && isQuestionSlide == true
        && manager.Options != null && manager.Options.MaxQuestions > 1);
      bool isSelected = false;
      bool isSelectQuestion = false;
      bool isSelectChoice = false;
      bool isSelectAnswer = false;

      // The label covers the tree when any precondition fails. Its text reports the first failure
      // in the order database, manager, slide, question slide. For example, connected, with a
      // manager but no model, gives the busy message.
      bool isLbVisible = (!isDatabaseOpened || !isManagerOk || !isSlideOk || !isQuestionSlide);
      if (lbUnmarked.Visible != isLbVisible)
        lbUnmarked.Visible = isLbVisible;


      if (isDatabaseOpened == false && isLbVisible == true)
      {
        lbUnmarked.Text = "No database opened.";
      }
      else if (isManagerOk == false && isLbVisible == true)
      {
        lbUnmarked.Text = "No add-ins selected.";
      }
      else if (isSlideOk == false && isLbVisible == true)
      {
        lbUnmarked.Text = "Power Point service is busy.";
      }
      else if (isQuestionSlide == false && isLbVisible == true)
      {
        lbUnmarked.Text = "This slide is not marked as question slide.";
      }

      // The colour mode comes from the current manager's Info.Id, then the default manager's, and
      // is otherwise 0.
      if (isManagerOk == true)
      {
        mode = manager.Info.Id;
      }
      else
      {
        if (QAService.Instance.DefaultManager != null)
          mode = QAService.Instance.DefaultManager.Info.Id;
        else
          mode = 0;
      }

      // Selection flags are used only for a loaded question slide; otherwise they all stay false.
      QADesignerSelection selection = GetSelection();

      if (selection != null && selection.HasSelection == true
        && isSlideOk == true && isQuestionSlide == true)
      {
        // refresh true states.
        isSelected = selection.HasSelection;
        isSelectQuestion = selection.IsQusetionSelected;
        isSelectChoice = selection.IsChoiceSelected;
        isSelectAnswer = selection.IsAnswerSelected;
      }

      bool isenabledMarkAnswer = (
        (isSlideOk && isQuestionSlide && isSelected && isSelectQuestion == false && isSelectAnswer == false) &&
        (isAllowAnswer == true));

      // Each menu item is passed to LicenseService.Verify together with its computed flag and the
      // log position.
      LicenseService.Instance.Verify(logPosition, new object[] { unmarkAsQuestionSlideToolStripMenuItem, isChoiceSlide });
      // Mark as Answer needs HasAnswer and a selected non-question item that is not already an
      // answer. Selecting an answer item makes isSelectAnswer true, which turns the flag off.
      bool menuMarkAnswer = (isAllowAnswer == true && isSelectQuestion == false) && (isSelected && !isSelectAnswer);
      LicenseService.Instance.Verify(logPosition, new object[] { markAnswerToolStripMenuItem, menuMarkAnswer });
      bool menuUnmarkAnswer = (isAllowAnswer == false && isSelectQuestion == false && isSelected && isSelectAnswer);
      LicenseService.Instance.Verify(logPosition, new object[] { unmarkAnswerToolStripMenuItem, menuUnmarkAnswer });
      bool menuChoiceAndAnswer = (isSelected && isAllowChoice == true && isSelectChoice == true);
      LicenseService.Instance.Verify(logPosition, new object[] { setChoiceValueToolStripMenuItem, menuChoiceAndAnswer });
      // Both rule items share one flag: choice values allowed and the question root selected.
      bool menuApplyRule = (isSelected && isAllowChoice == true && isSelectQuestion == true);
      LicenseService.Instance.Verify(logPosition, new object[] { tsApplyDefaultRule, menuApplyRule });
      LicenseService.Instance.Verify(logPosition, new object[] { tsApplyChoiceListRule, menuApplyRule });

      bool menutimersetting = (isSelected && isSelectQuestion == true);
      LicenseService.Instance.Verify(logPosition, new object[] { setTimerToolStripMenuItem, menutimersetting });

      // Statistics need AllowSetStatistic, and question options need MaxQuestions above 1. Both
      // need the question selected.
      bool menustatistic = (isQuestionSlide && isSelected && isQuestionSlide && isSelectQuestion == true && isAllowSetStatistic == true);
      LicenseService.Instance.Verify(logPosition, new object[] { setStatisticParametersToolStripMenuItem, menustatistic });

      bool menuoption = (isQuestionSlide && isSelected && isQuestionSlide && isSelectQuestion == true && isAllowSetOptions == true);
      LicenseService.Instance.Verify(logPosition, new object[] { questionOptionsToolStripMenuItem, menuoption });

      // Colour by mode: 1 is white, 2 is a light yellow, 3 is a light green, and any other value
      // is the system control colour. Each colour is compared first, so a property is written only
      // when it changes.
      switch (mode)
      {
        case 1: // default
          if (tree.BackColor != Color.White)
            tree.BackColor = Color.White;
          if (tree.ForeColor != Color.Black)
            tree.ForeColor = Color.Black;
          break;
        case 2: // weight
          if (tree.BackColor != Color.FromArgb(255, 255, 255, 100))
            tree.BackColor = Color.FromArgb(255, 255, 255, 100);
          if (tree.ForeColor != Color.Black)
            tree.ForeColor = Color.Black;
          break;
        case 3: // opened end
          if (tree.BackColor != Color.FromArgb(255, 196, 255, 196))
            tree.BackColor = Color.FromArgb(255, 196, 255, 196);
          if (tree.ForeColor != Color.Black)
            tree.ForeColor = Color.Black;
          break;
        default:
          if (tree.BackColor != SystemColors.Control)
            tree.BackColor = SystemColors.Control;
          if (tree.ForeColor != Color.Black)
            tree.ForeColor = Color.Black;
          break;
      }

      // The label is docked over the same area and added before the tree, so it sits in front.
      // Matching its background to the tree keeps the two looking like one surface.
      if (lbUnmarked.BackColor != tree.BackColor)
        lbUnmarked.BackColor = tree.BackColor;
    }

  }
}
