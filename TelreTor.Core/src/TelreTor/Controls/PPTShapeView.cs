/*
 * A WinForms user control that lists the shapes of the current design-time question slide and lets
 * the user mark them as question, choices or answer. Init applies the dark toolbar styling, binds
 * _objects through pptDataSource to lvPPT, builds the columns and subscribes to two QAService
 * events; Release undoes the subscriptions and frees the extender. On DesignTimeModelUpdated the
 * handler stores the slide in _model, snapshots its items, synchronizes them into _objects, sorts
 * by PPT index at most once per 500 ms and then re-evaluates which buttons and menu items are
 * enabled. Toolbar buttons and context menu items call the five Set/Clear methods, each of which
 * locks PowerPoint events, checks that the active slide belongs to the current presentation, calls
 * QAService and RefreshModel, and unlocks in finally.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using TelreTor;
using TelreTor.Controls;
using SysLib;
using SysLib.Controls;
using SysLib.Controls.ObjectListView;
using SysLib.Controls.Utils;
using SysLib.Reflection;
using SysLib.Services;
using TelreTor.Domains;
using TelreTor.Models;
using TelreTor.Resources;
using TelreTor.Resources.QA;
using TelreTor.Services;
using vtImages = SysLib.Controls.vtImages;

namespace TelreTor.Controls
{
    public class PPTShapeView : UserControl
    {
        /// <summary>
        /// Static, so it is shared by every instance. VerifyGui reads it and disables the toolbar
        /// when it is true. The setter does not refresh any open view, so the change shows only on
        /// the next VerifyGui call.
        /// </summary>
        private static bool _forceDisableShapeView;

        public static bool ForceDisableShapeView
        {
            get
            {
                return _forceDisableShapeView;
            }
            set
            {
                if (_forceDisableShapeView != value)
                {
                    _forceDisableShapeView = value;
                }
            }
        }

        /// <summary>
        /// Only builds the child controls. Styling, binding, columns and event subscriptions wait
        /// until Init is called.
        /// </summary>
        public PPTShapeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reentrancy guard for Instance_DesignTimeModelUpdated. While one model update is being
        /// applied, a nested update is dropped rather than starting a second sync into _objects.
        /// </summary>
        private bool _updating;

        /// <summary>
        /// Rows shown in lvPPT, reached through pptDataSource. UpdatePPTListView syncs into this
        /// same instance in place, so the binding set up once in SetupBindingSource stays valid.
        /// </summary>
        private BindingList<QuestionSlideItem> _objects = new BindingList<QuestionSlideItem>();

        /// <summary>
        /// Set by SetCurrentItem, but VerifyGui overwrites it with the manager for the current
        /// model's QuestionType whenever a model with items is loaded.
        /// </summary>
        private IQAServiceManager _modelManager;

        /// <summary>
        /// Slide from the last DesignTimeModelUpdated and may be null. It is passed to every
        /// QAService mark or clear call.
        /// </summary>
        private QuestionSlide _model;

        /// <summary>
        /// Created in InitializeExtender and disposed in FreeExtender. InitializeToolTips, Carbon
        /// and resetStrip dereference it, so they must run after InitializeExtender.
        /// </summary>
        private vtExtender _vtExtender;
        
        /// <summary>
        /// Throttle state for Sorting. _lastSort is when the list was last actually sorted,
        /// _sortCount counts sort requests still pending, and _sorting blocks reentry because
        /// Sorting pumps messages.
        /// </summary>
        private DateTime _lastSort = DateTime.Now;
        private int _sortCount;
        private bool _sorting;

        private IContainer components;
        private ToolStrip lvTool;
        private ToolStripButton tsSetAsQuestion;
        private ToolStripButton tsSetAsChoice;
        private ToolStripButton tsSetAsAnswer;
        private BindingSource pptDataSource;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem setAsQuestionToolStripMenuItem;
        private ToolStripMenuItem setAsChoiceToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem clearQuestionToolStripMenuItem;
        private ToolStripMenuItem clearChoiceToolStripMenuItem;
        private DataListView lvPPT;
        private Label lbCorrect;
        private ImageList imgs;
        private ToolStripMenuItem setAsAnswerToolStripMenuItem;

        /// <summary>
        /// Dispose errors are swallowed so Release always finishes. The field is nulled either way,
        /// so a second call does nothing.
        /// </summary>
        private void FreeExtender()
        {
            if (_vtExtender != null)
            {
                try
                {
                    _vtExtender.Dispose();
                }
                catch
                {
                }
            }
            _vtExtender = null;
        }

        /// <summary>
        /// Only lvTool is styled by the extender. Tooltips appear after 500 ms and stay for 10 s.
        /// </summary>
        private void InitializeExtender()
        {
            _vtExtender = new vtExtender();
            _vtExtender.Add(lvTool);
            _vtExtender.UseCustomToolTips(lvTool);
            _vtExtender.ToolTipDelayTime = 500;
            _vtExtender.ToolTipVisibleTime = 10000;
        }

        /// <summary>
        /// The Alt shortcuts named here belong to the context menu items set up in
        /// InitializeComponent, not to the buttons themselves.
        /// </summary>
        private void InitializeToolTips()
        {
            _vtExtender.ToolTipTitle(tsSetAsQuestion, "Set as question (Alt+Q).");
            _vtExtender.ToolTipTitle(tsSetAsChoice, "Set as choice (Alt+C).");
            _vtExtender.ToolTipTitle(tsSetAsAnswer, "Set as answer (Alt+A).");
        }

        /// <summary>
        /// Light styling with one blend shared by tool, status and menu strips. Factors pair with
        /// positions: 0 at the start, 0.2 at 40%, 0.5 at the midpoint, full at 80%, then back to
        /// 0.6 at the end, so the gradient peaks near 80% of the strip.
        /// </summary>
        private void resetStrip()
        {
            Blend blend = new Blend();
            blend.Positions = new float[5]
                                  {
                                      0.0f, 0.4f, 0.5f, 0.8f, 1f
                                  };
            blend.Factors = new float[5]
                                {
                                    0, 0.2f, 0.5f, 1f, 0.6f
                                };
            _vtExtender.ToolStripGradientBlend = blend;
            _vtExtender.StatusStripGradientBlend = blend;
            _vtExtender.MenuStripGradientBlend = blend;

            _vtExtender.MenuBackGroundColor = Color.FromArgb(245, 245, 245);
            _vtExtender.MenuForeColor = Color.DarkGray;
            _vtExtender.MenuFocusedForeColor = Color.Black;

            _vtExtender.MenuImageMarginGradientBegin = Color.FromArgb(245, 245, 245);
            _vtExtender.MenuImageMarginGradientEnd = Color.FromArgb(245, 245, 245);
            _vtExtender.MenuItemForeColor = Color.DarkGray;
            _vtExtender.MenuItemFocusedForeColor = Color.Black;

            _vtExtender.MenuStyle = MenuType.Extended;
            _vtExtender.ButtonBorderColor = Color.DarkGray;

            _vtExtender.ButtonGradientBegin = Color.Silver;
            _vtExtender.ButtonGradientEnd = Color.Black;
            _vtExtender.ButtonForeColor = Color.Black;
            _vtExtender.ButtonFocusedForeColor = Color.CornflowerBlue;
        }

        /// <summary>
        /// Dark styling, applied by Init. It replaces the button gradient, menu colours and tooltip
        /// colours and turns on tooltip icons. It then repaints the toolbar so the new colours show
        /// at once.
        /// </summary>
        private void Carbon()
        {
            lvTool.BackgroundImage = vtImages.SystemBlue2;

            _vtExtender.ButtonGradientBegin = Color.Black;
            _vtExtender.ButtonGradientEnd = Color.FromArgb(255, 111, 111, 111);
            _vtExtender.DropArrowColor = Color.White;
            _vtExtender.SeperatorInnerColor = Color.FromArgb(255, Color.Silver);
            _vtExtender.SeperatorOuterColor = Color.FromArgb(255, Color.Silver);
            _vtExtender.MenuStripBorderColor = Color.Silver;
            _vtExtender.ToolStripBorderColor = Color.Silver;
            _vtExtender.StatusStripBorderColor = Color.Silver;
            _vtExtender.MenuStyle = MenuType.Professional;
            _vtExtender.MenuBackGroundColor = Color.FromArgb(255, 74, 74, 74);
            _vtExtender.MenuForeColor = Color.White;
            _vtExtender.MenuFocusedForeColor = Color.LightSkyBlue;
            _vtExtender.MenuImageMarginGradientBegin = Color.FromArgb(255, 42, 42, 42);
            _vtExtender.MenuItemForeColor = Color.White;
            _vtExtender.MenuItemFocusedForeColor = Color.LightSkyBlue;
            _vtExtender.ToolTipUseIcon = true;
            _vtExtender.ToolTipGradientBegin = Color.Silver;
            _vtExtender.ToolTipGradientEnd = Color.Black;
            _vtExtender.ToolTipForeColor = Color.White;

            refreshStrip();
        }

        private void refreshStrip()
        {
            lvTool.Refresh();
        }
        /// <summary>
        /// Log something
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="method"></param>
        private void Info(string msg, MethodBase method)
        {
            // Passes the runtime type, so log entries made from a subclass carry the derived class
            // rather than PPTShapeView.
            Type type = this.GetType();
            DebugManager.Instance.Info(msg, type, method);
        }
        /// <summary>
        /// Log something
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="err"></param>
        /// <param name="method"></param>
        private void Err(string msg, Exception err, MethodBase method)
        {
            // Same pattern as Info: the runtime type and calling method go to ExceptionManager
            // along with the error.
            Type type = this.GetType();
            ExceptionManager.Instance.Report(msg, err, type, method);
        }
        /// <summary>
        /// Check the shapes in the listview, because you can only set one Question, but many Choices.
        /// </summary>
        /// <returns></returns>
        private CheckItemTypeResult CheckItemType()
        {
            // Flags are independent and only ever set to true. For example, one Question row and
            // three ChoiceList rows give HasQuestion and HasChoices true and HasAnswer false. An
            // empty list gives all false, and rows of any other type set nothing. Any exception
            // makes the method return null instead of partial flags.
            CheckItemTypeResult result = new CheckItemTypeResult();

            try
            {
                #region Check if has Question

                if (_objects != null &&
                    _objects.Count > 0)
                {
                    // The scan walks a fixed array copy of _objects, so the loop is not iterating
                    // the bound list itself.
                    QuestionSlideItem[] items = new QuestionSlideItem[_objects.Count];
                    _objects.CopyTo(items, 0);
                    if (items != null &&
                        items.Length > 0)
                    {
                        foreach (QuestionSlideItem item in items)
                        {
                            if (item.ItemType == QAItemType.Question)
                            {
                                result.HasQuestion = true;
                            }
                            else if (item.ItemType == QAItemType.Answer)
                            {
                                result.HasAnswer = true;
                            }
                            else if (item.ItemType == QAItemType.ChoiceList)
                            {
                                result.HasChoices = true;
                            }
                        }
                    }
                }

                #endregion //Check if has Question
            }
            catch
            {
                result = null;
            }
            return result;
        }
        /// <summary>
        /// Check the shapes in the listview, because you can only set one Question, but many Choices.
        /// </summary>
        private class CheckItemTypeResult
        {
            public bool HasQuestion;

            public bool HasAnswer;

            public bool HasChoices;
        }
        /// <summary>
        /// Set mode as question
        /// </summary>
        private void SetAsQuestion()
        {
            // Events stay locked until the finally block. The early return in the guard below
            // still passes through finally, so the lock is always released.
            PowerPointService.Instance.LockEvents();
            try
            {
                var seleveds = lvPPT.GetSelectedObjects();
                if (seleveds != null &&
                    seleveds.Count > 0)
                {
                    // Only the first selected row is used, even if several are selected. A row
                    // already marked as question is left alone.
                    object selected = seleveds[0];
                    if (selected != null &&
                        selected is QuestionSlideItem)
                    {
                        QuestionSlideItem item = selected as QuestionSlideItem;
                        if (item.ItemType != QAItemType.Question)
                        {
                            if (PowerPointService.Instance.Status.Slide != null)
                            {
                                string fileName = PowerPointService.Instance.Status.Slide.FileName;
                                string slideName = PowerPointService.Instance.Status.Slide.SlideName;
                                Presentation presentation = ProjectService.Instance.CurrentPresentation;
                                // Cross-presentation guard. It returns when the slide has a file
                                // and slide name but there is no current presentation, or when the
                                // current presentation's PPTFullFileName differs from the slide's
                                // FileName. With presentation file a.pptx and slide file b.pptx,
                                // nothing is changed.
                                if (
                                    (fileName != String.Empty &&
                                    slideName != String.Empty &&
                                    presentation == null) ||
                                    (presentation != null &&
                                    presentation.PPTFullFileName != fileName))
                                {
                                    return;
                                }

                                // Any existing question is cleared before the new one is set,
                                // matching the single-question rule described for CheckItemType.
                                // RefreshModel follows the change.
                                QAService.Instance.ClearQuestionItem(_model);
                                QAService.Instance.SetAsQuestionItem(_model, item);
                                QAService.Instance.RefreshModel();
                            }
                        }
                    }
                }
            }
            finally
            {
                PowerPointService.Instance.UnlockEvents();
            }
        }
        /// <summary>
        /// Set Mode as Choice
        /// </summary>
        private void SetAsChoices()
        {
            // Unlike SetAsQuestion, this passes every selected row and does not skip rows already
            // marked. It uses the same cross-presentation guard before calling QAService.
            PowerPointService.Instance.LockEvents();
            try
            {
                var items = lvPPT.GetSelectedObjects();
                if (items != null &&
                    items.Count > 0)
                {
                    if (PowerPointService.Instance.Status.Slide != null)
                    {
                        string fileName = PowerPointService.Instance.Status.Slide.FileName;
                        string slideName = PowerPointService.Instance.Status.Slide.SlideName;
                        Presentation presentation = ProjectService.Instance.CurrentPresentation;
                        if (
                            (fileName != String.Empty &&
                            slideName != String.Empty &&
                            presentation == null) ||
                            (presentation != null &&
                            presentation.PPTFullFileName != fileName))
                        {
                            return;
                        }

                        // Copies the selection into a typed array for SetAsChoiceItems.
                        QuestionSlideItem[] choices = (QuestionSlideItem[])items.ToArray(typeof(QuestionSlideItem));
                        QAService.Instance.SetAsChoiceItems(_model, choices);
                        QAService.Instance.RefreshModel();
                    }
                }
            }
            finally
            {
                PowerPointService.Instance.UnlockEvents();
            }
        }
        /// <summary>
        /// Clear Question Item
        /// </summary>
        private void ClearQuestion()
        {
            // The pre-check runs before events are locked, so with no question in the list nothing
            // is locked or changed. The question is cleared on the model whatever rows are
            // selected.
            CheckItemTypeResult checkResult = CheckItemType();
            if (!checkResult.HasQuestion)
            {
                return;
            }

            PowerPointService.Instance.LockEvents();
            try
            {
                if (PowerPointService.Instance.Status.Slide != null)
                {
                    string fileName = PowerPointService.Instance.Status.Slide.FileName;
                    string slideName = PowerPointService.Instance.Status.Slide.SlideName;
                    Presentation presentation = ProjectService.Instance.CurrentPresentation;
                    if (
                        (fileName != String.Empty &&
                        slideName != String.Empty &&
                        presentation == null) ||
                        (presentation != null &&
                        presentation.PPTFullFileName != fileName))
                    {
                        return;
                    }
                    QAService.Instance.ClearQuestionItem(_model);
                    QAService.Instance.RefreshModel();
                }
            }
            finally
            {
                PowerPointService.Instance.UnlockEvents();
            }

        }
        /// <summary>
        /// Clear Choices Items
        /// </summary>
        private void ClearChoices()
        {
            // Goes on if the list holds any choice or any answer. Only the selected rows are
            // cleared, so with nothing selected the guard runs but nothing changes.
            CheckItemTypeResult checkResult = CheckItemType();
            if (
                !checkResult.HasChoices &&
                !checkResult.HasAnswer)
            {
                return;
            }

            PowerPointService.Instance.LockEvents();
            try
            {
                if (PowerPointService.Instance.Status.Slide != null)
                {
                    string fileName = PowerPointService.Instance.Status.Slide.FileName;
                    string slideName = PowerPointService.Instance.Status.Slide.SlideName;
                    Presentation presentation = ProjectService.Instance.CurrentPresentation;
                    if (
                        (fileName != String.Empty &&
                        slideName != String.Empty &&
                        presentation == null) ||
                        (presentation != null &&
                        presentation.PPTFullFileName != fileName))
                    {
                        return;
                    }

                    var items = lvPPT.GetSelectedObjects();
                    if (items != null &&
                        items.Count > 0)
                    {
                        QuestionSlideItem[] choicesItems = (QuestionSlideItem[])items.ToArray(typeof(QuestionSlideItem));
                        QAService.Instance.ClearChoiceItems(_model, choicesItems);
                        QAService.Instance.RefreshModel();
                    }
                }
            }
            finally
            {
                PowerPointService.Instance.UnlockEvents();
            }
        }
        /// <summary>
        /// Set item as answer
        /// </summary>
        private void SetAsAnswer()
        {
            // Like SetAsQuestion, only the first selected row is used and a row already marked as
            // answer is skipped. There is no clear step here, so handling of a previous answer is
            // left to SetAsAnswerItem.
            PowerPointService.Instance.LockEvents();
            try
            {
                var seleveds = lvPPT.GetSelectedObjects();
                if (seleveds != null &&
                    seleveds.Count > 0)
                {
                    object selected = seleveds[0];
                    if (selected != null &&
                        selected is QuestionSlideItem)
                    {
                        QuestionSlideItem item = selected as QuestionSlideItem;
                        if (item.ItemType != QAItemType.Answer)
                        {
                            if (PowerPointService.Instance.Status.Slide != null)
                            {
                                string fileName = PowerPointService.Instance.Status.Slide.FileName;
                                string slideName = PowerPointService.Instance.Status.Slide.SlideName;
                                Presentation presentation = ProjectService.Instance.CurrentPresentation;
                                if (
                                    (fileName != String.Empty &&
                                    slideName != String.Empty &&
                                    presentation == null) ||
                                    (presentation != null &&
                                    presentation.PPTFullFileName != fileName))
                                {
                                    return;
                                }

                                QAService.Instance.SetAsAnswerItem(_model, item);
                                QAService.Instance.RefreshModel();
                            }
                        }
                    }
                }
            }
            finally
            {
                PowerPointService.Instance.UnlockEvents();
            }
        }

        /// <summary>
        /// Stores the manager, enables the toolbar only when one is given, and makes the choice
        /// button follow Options.HasChoices. The closing VerifyGui call may override all of these
        /// from _model.
        /// </summary>
        private void SetCurrentItem(IQAServiceManager manager)
        {
            _modelManager = manager;
            lvTool.Enabled = (manager != null);
            if (manager != null)
            {
                if (tsSetAsChoice.Enabled != manager.Options.HasChoices)
                {
                    tsSetAsChoice.Enabled = manager.Options.HasChoices;
                }
            }
            else
            {
                if (tsSetAsChoice.Enabled)
                {
                    tsSetAsChoice.Enabled = false;
                }
            }
            VerifyGui();
        }

        /// <summary>
        /// Three branches. The first handles no model, no database connection or
        /// ForceDisableShapeView. The second is only reached with a non-null model and a
        /// connection, so in effect it handles a slide with no items. The third evaluates
        /// permissions. The first two leave the answer button's own state untouched but disable the
        /// whole toolbar, and leave every allow flag false.
        /// </summary>
        private void VerifyGui()
        {
            string modeSrc = string.Empty;
            bool allow_mark_question = false;
            bool allow_unmark_question = false;
            bool allow_mark_choice = false;
            bool allow_unmark_choice = false;
            if (_model == null ||
                !TelreTorDatabase.Instance.IsConnected ||
                ForceDisableShapeView)
            {
                if (lvTool.Enabled)
                {
                    lvTool.Enabled = false;
                }
                if (tsSetAsQuestion.Enabled)
                {
                    tsSetAsQuestion.Enabled = false;
                }
                if (tsSetAsChoice.Enabled)
                {
                    tsSetAsChoice.Enabled = false;
                }
            }
            else if (_model == null ||
                        _model.Items.Count <= 0 ||
                        !TelreTorDatabase.Instance.IsConnected)
            {
                if (lvTool.Enabled)
                {
                    lvTool.Enabled = false;
                }
                if (tsSetAsQuestion.Enabled)
                {
                    tsSetAsQuestion.Enabled = false;
                }
                if (tsSetAsChoice.Enabled)
                {
                    tsSetAsChoice.Enabled = false;
                }
            }
            else
            {
                QuestionSlide model = _model;

                // The manager is looked up again from the model's QuestionType on each call,
                // replacing whatever SetCurrentItem stored.
                _modelManager = QAService.Instance.GetManager(model.QuestionType);

                // The toolbar is usable only when a manager exists and the slide is stored in the
                // database. For example, a manager with a slide not InDatabase gives a disabled
                // toolbar.
                bool enabled = (_modelManager != null && model.InDatabase);
                if (lvTool.Enabled != enabled)
                {
                    lvTool.Enabled = enabled;
                }

                // Builds the mode label passed to LicenseService.Verify: Id 1, 2 and 3 get the
                // three labels below, and any other Id leaves the label empty.
                if (_modelManager != null &&
                        _modelManager.Info != null)
                {
                    if (_modelManager.Info.Id == 1)
                    {
                        modeSrc = "Standard Mode";
                    }
                    else if (_modelManager.Info.Id == 2)
                    {
                        modeSrc = "Opened End Mode";
                    }
                    else if (_modelManager.Info.Id == 3)
                    {
                        modeSrc = "2D Mode";
                    }
                }

                // Each permission needs a manager, InDatabase, non-null Options and the matching
                // Allow flag. If any one is missing the permission is false.
                allow_mark_question = _modelManager != null && model.InDatabase && _modelManager.Options != null && _modelManager.Options.AllowMarkQuestion;
                allow_unmark_question = _modelManager != null && model.InDatabase && _modelManager.Options != null && _modelManager.Options.AllowUnmarkQuestion;
                allow_mark_choice = _modelManager != null && model.InDatabase && _modelManager.Options != null && _modelManager.Options.AllowMarkChoice;
                allow_unmark_choice = _modelManager != null && model.InDatabase && _modelManager.Options != null && _modelManager.Options.AllowUnmarkChoice;

                LicenseService.Instance.Verify(modeSrc, tsSetAsQuestion, allow_mark_question);
                // lvTool.Enabled is tested first, so when there is no manager the toolbar is
                // disabled and Options is never read. The answer button depends on
                // Options.HasAnswer and the toolbar state, not on any Allow flag.
                bool hasChoice = (lvTool.Enabled && _modelManager.Options.HasChoices) && allow_mark_choice;
                LicenseService.Instance.Verify(modeSrc, tsSetAsChoice, hasChoice);

                bool hasAnswer = lvTool.Enabled && _modelManager.Options.HasAnswer;
                LicenseService.Instance.Verify(modeSrc, tsSetAsAnswer, hasAnswer);
            }
            // The context menu items copy the button states after Verify has run, so each menu
            // entry matches its button.
            if (setAsQuestionToolStripMenuItem.Enabled != tsSetAsQuestion.Enabled)
            {
                setAsQuestionToolStripMenuItem.Enabled = tsSetAsQuestion.Enabled;
            }
            if (setAsChoiceToolStripMenuItem.Enabled != tsSetAsChoice.Enabled)
            {
                setAsChoiceToolStripMenuItem.Enabled = tsSetAsChoice.Enabled;
            }
            if (setAsAnswerToolStripMenuItem.Enabled != tsSetAsAnswer.Enabled)
            {
                setAsAnswerToolStripMenuItem.Enabled = tsSetAsAnswer.Enabled;
            }

            // The clear items have no toolbar twin and are verified directly from the unmark
            // permissions.
            LicenseService.Instance.Verify(modeSrc, clearQuestionToolStripMenuItem, allow_unmark_question);
            LicenseService.Instance.Verify(modeSrc, clearChoiceToolStripMenuItem, allow_unmark_choice);
        }

        /// <summary>
        /// Completes the chain _objects → pptDataSource → lvPPT. PreparePPTListView sets
        /// lvPPT.DataSource, and Init calls this first.
        /// </summary>
        private void SetupBindingSource()
        {
            pptDataSource.DataSource = _objects;
        }

        /// <summary>
        /// True shows an icon in the type column and hides the header. False shows the MarkStatus
        /// letter with a fixed, non-clickable header.
        /// </summary>
        private bool useImageStatus = true;
        /// <summary>
        /// Load images for ImageList
        /// </summary>
        private void LoadImages()
        {
            // Images are added in the order Q, C, A so their indices 0, 1, 2 match GetImageIndex.
            // This runs on the Load event.
            imgs.Images.Add(QAImages.Q);
            imgs.Images.Add(QAImages.C);
            imgs.Images.Add(QAImages.A);
            SetContextMenuImage();
        }
        /// <summary>
        /// Get imgage index.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private int GetImageIndex(QuestionSlideItem item)
        {
            // MarkStatus "Q" gives 0, "C" gives 1 and "A" gives 2. A null item or any other status
            // gives -1, so no image is drawn.
            int result = -1;
            if (item == null) return result;
            if (item.MarkStatus == "Q")
            {
                result = 0;
            }
            else if (item.MarkStatus == "C")
            {
                result = 1;
            }
            else if (item.MarkStatus == "A")
            {
                result = 2;
            }
            return result;
        }
        /// <summary>
        /// Refresh context menu icon
        /// </summary>
        private void SetContextMenuImage()
        {
            setAsQuestionToolStripMenuItem.Image = QAImages.Q;
            setAsChoiceToolStripMenuItem.Image = QAImages.C;
            setAsAnswerToolStripMenuItem.Image = QAImages.A;
        }
        /// <summary>
        /// Prepare listview column 
        /// </summary>
        private void PreparePPTListView()
        {
            // Rebuilds the columns from scratch with details view and full-row selection. The
            // selection stays highlighted when the list loses focus.
            GUI.Boost(lvPPT);

            lvPPT.UseOverlays = false;
            lvPPT.ShowCommandMenuOnRightClick = false;
            lvPPT.SelectColumnsMenuStaysOpen = false;
            lvPPT.SelectColumnsOnRightClick = false;
            lvPPT.HideSelection = false;
            lvPPT.ShowHeaderInAllViews = true;
            lvPPT.View = System.Windows.Forms.View.Details;
            lvPPT.FullRowSelect = true;

            if (!useImageStatus)
            {
                lvPPT.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            }
            else
            {
                lvPPT.HeaderStyle = ColumnHeaderStyle.None;
            }

            //just a basic clearning of columns
            lvPPT.Columns.Clear();
            //just set the grouping off
            lvPPT.ShowGroups = false;

            // Associate the image list with the list view. 
            lvPPT.SmallImageList = imgs;
            lvPPT.LargeImageList = imgs;

            OLVColumn typeColumn = new OLVColumn();
            typeColumn.Text = "Type";
            typeColumn.DisplayIndex = 0;
            typeColumn.IsVisible = true;
            if (!useImageStatus)
            {
                typeColumn.MinimumWidth = 50;
                typeColumn.MaximumWidth = 50;
                typeColumn.Width = 50;
                typeColumn.TextAlign = HorizontalAlignment.Center;
            }
            else
            {
                typeColumn.MinimumWidth = 28;
                typeColumn.MaximumWidth = 28;
                typeColumn.Width = 28;
                typeColumn.TextAlign = HorizontalAlignment.Center;
            }

            if (useImageStatus)
            {
                // The image getter is only installed in icon mode, and the aspect getter below
                // returns empty text there so only the icon shows.
                typeColumn.ImageGetter = delegate (object rowObj)
                {
                    QuestionSlideItem slide = rowObj as QuestionSlideItem;
                    return GetImageIndex(slide);
                };
            }

            typeColumn.AspectGetter = delegate (object rowObj)
                {
                    if (useImageStatus)
                    {
                        return string.Empty;
                    }
                    if (rowObj == null)
                    {
                        return string.Empty;
                    }
                    QuestionSlideItem item = rowObj as QuestionSlideItem;
                    return item.MarkStatus;
                };

            lvPPT.Columns.Add(typeColumn);

            // The text column shows PPTDisplayText and takes all spare width, never narrower than
            // 100.
            OLVColumn textColumn = new OLVColumn();
            textColumn.Text = "Text";
            textColumn.DisplayIndex = 1;
            textColumn.IsVisible = true;
            textColumn.MinimumWidth = 100;
            textColumn.Width = 100;
            textColumn.FillsFreeSpace = true;

            textColumn.AspectGetter = delegate(object @record)
                {
                    if (@record == null)
                    {
                        return string.Empty;
                    }
                    QuestionSlideItem item = @record as QuestionSlideItem;
                    return item.PPTDisplayText;
                };

            lvPPT.Columns.Add(textColumn);

            OLVColumn markColumn = new OLVColumn();
            markColumn.Text = "";
            markColumn.DisplayIndex = 2;
            markColumn.IsVisible = true;
            markColumn.MinimumWidth = 50;
            markColumn.MaximumWidth = 50;
            markColumn.Width = 50;
            markColumn.TextAlign = HorizontalAlignment.Center;

            // Shows AnswerStatus in a fixed 50-pixel column.
            markColumn.AspectGetter = delegate(object @record)
                {
                    if (@record == null)
                    {
                        return string.Empty;
                    }
                    QuestionSlideItem item = @record as QuestionSlideItem;

                    return item.AnswerStatus;
                };
            // Each cell is drawn in the hidden lbCorrect label's font, so the status text renders
            // in that font. The comparison avoids reassigning a font that is already set.
            markColumn.AspectSubItemFormatter = delegate(object @record, OLVListSubItem item)
                {
                    if (item == null) return false;
                    if (item.Font != lbCorrect.Font)
                    {
                        item.Font = lbCorrect.Font;
                    }
                    return true;
                };

            lvPPT.Columns.Add(markColumn);

            // Hidden column that is never displayed but acts as the primary sort key. Rows are
            // ordered by PPTIndex ascending, so indices 3, 1, 2 display as 1, 2, 3, and rows that
            // yield -1 sort first.
            OLVColumn indexColumn = new OLVColumn();
            indexColumn.Text = "";
            indexColumn.DisplayIndex = -1;
            indexColumn.IsVisible = false;
            indexColumn.Width = 50;
            indexColumn.TextAlign = HorizontalAlignment.Center;

            indexColumn.AspectGetter = delegate(object @record)
                {
                    if (@record == null)
                    {
                        return -1;
                    }

                    QuestionSlideItem obj = @record as QuestionSlideItem;
                    if (obj != null)
                    {
                        return obj.PPTIndex;
                    }
                    return -1;
                };

            lvPPT.PrimarySortColumn = indexColumn;
            lvPPT.PrimarySortOrder = SortOrder.Ascending;
            lvPPT.DataSource = pptDataSource;

            // Grouping by sort order and sort arrows are turned off, since the order is fixed by
            // the hidden index column.
            lvPPT.AlwaysGroupBySortOrder = System.Windows.Forms.SortOrder.None;

            lvPPT.ShowSortIndicators = false;

            lvPPT.UseExplorerTheme = true;

        }

        /// <summary>
        /// Returns when a sort is already running or none is pending. The list is sorted only if
        /// more than 500 ms have passed since the last sort. For example, a change 100 ms after a
        /// sort only leaves _sortCount at 1. Nothing here schedules a retry, so the pending request
        /// waits for the next UpdatePPTListView call that reports changes.
        /// </summary>
        private void Sorting()
        {
            if (_sorting)
            {
                return;
            }
            if (_sortCount <= 0)
            {
                return;
            }
            _sorting = true;
            if ((DateTime.Now - _lastSort).TotalMilliseconds > 500)
            {
                lvPPT.BeginUpdate();
                try
                {
                    lvPPT.Sort();
                }
                finally
                {
                    lvPPT.EndUpdate();
                }
                lvPPT.Refresh();
                // DoEvents pumps messages so the repaint shows, and could re-enter Sorting; the
                // _sorting flag blocks that.
                Application.DoEvents();
                // The pending count is cleared only after an actual sort, never in the throttled
                // case.
                _sortCount = 0;
                _lastSort = DateTime.Now;
            }
            _sorting = false;
        }

        /// <summary>
        /// The update is skipped when the host form is missing, disposing, hidden or minimized, or
        /// when this control is hidden. Updates received then are dropped, and the list catches up
        /// at the next model update. If reading these properties throws, the update goes ahead.
        /// </summary>
        private void UpdatePPTListView(List<QuestionSlideItem> shapes)
        {
            Form form = this.FindForm();
            bool valid = true;
            try
            {
                valid = (
                            form != null &&
                            !form.Disposing &&
                            !form.IsDisposed &&
                            form.Visible &&
                            form.WindowState != FormWindowState.Minimized &&
                            this.Visible
                        );
            }
            catch
            {
                valid = true;
            }
            if (!valid)
            {
                return;
            }

            SynchronizeResult<QuestionSlideItem> result = null;

            // Holds the same lock the model handler takes while copying items.
            lock (this)
            {
                lvPPT.BeginUpdate();
                try
                {
                    // GenericSynchronizer reconciles shapes into _objects. The delegate copies the
                    // source's properties into the existing row only when they differ, and reports
                    // whether it did.
                    result = GenericSynchronizer.Sync(shapes, _objects,
                        delegate(QuestionSlideItem source, QuestionSlideItem target)
                            {
                                if (!target.PropertiesEquals(source))
                                {
                                    target.Clone(source);
                                    return true;
                                }
                                return false;
                            });

                }
                finally
                {
                    lvPPT.EndUpdate();
                }
            }

            if (result != null)
            {
                // Each non-empty category adds a sort request and calls Sorting. If an update both
                // adds and removes rows, the first call can sort and reset the count, while the
                // later ones fall inside the 500 ms window and only leave requests pending.
                int added = result.AddedList.Count;
                if(added > 0)
                {
                    _sortCount++;
                    Sorting();
                }

                int changed = result.ChangeList.Count;
                if (changed > 0)
                {
                    _sortCount++;
                    Sorting();
                }

                int removed = result.RemoveList.Count;
                if (removed>0)
                {
                    _sortCount++;
                    Sorting();
                }
            }
        }

        /// <summary>
        /// Reapplies the toolbar state whenever QAService switches its current manager.
        /// </summary>
        private void Instance_CurrentManagerChanged(object sender, EventArgs e)
        {
            SetCurrentItem(QAService.Instance.CurrentManager);
        }

        /// <summary>
        /// _model is replaced even when UpdatePPTListView then skips the sync because the form is
        /// hidden. VerifyGui runs after the flag is cleared, so it sees the new model.
        /// </summary>
        void Instance_DesignTimeModelUpdated(object sender, QAModelEventArgs e)
        {
            if (_updating)
            {
                return;
            }
            _updating = true;
            List<QuestionSlideItem> shapes = null;
            _model = e.Current;
            if (_model != null)
            {
                lock (this)
                {
                    // Copies the items under the lock so the sync works on a snapshot rather than
                    // on the model's live collection.
                    shapes = new List<QuestionSlideItem>(_model.Items.ToArray());
                }
            }
            UpdatePPTListView(shapes);
            _updating = false;
            VerifyGui();
        }

        /// <summary>
        /// The image list is empty until Load, so icons referenced before then do not appear.
        /// </summary>
        private void PPTShapeView_Load(object sender, EventArgs e)
        {
            LoadImages();
        }

        #region Events
        /// <summary>
        /// Raised when the control needs focus.
        /// </summary>
        public event EventHandler RequiredFocus;
        /// <summary>
        /// Raise required focus event.
        /// </summary>
        private void RaiseRequiredFocusEvent()
        {
            // Raised when the mouse enters the toolbar or the list while the host form does not
            // have focus. Handlers are called through DelegateInvoker.
            Form form = this.FindForm();

            if (
                    !form.Focused &&
                    RequiredFocus != null
                )
            {
                DelegateInvoker.Invoke(RequiredFocus, this, EventArgs.Empty);
            }
        }

        private void lvTool_MouseEnter(object sender, EventArgs e)
        {
            RaiseRequiredFocusEvent();
        }

        private void lvPPT_MouseEnter(object sender, EventArgs e)
        {
            RaiseRequiredFocusEvent();
        }

        /// <summary>
        /// Toolbar buttons and context menu items share the same actions. Clearing is only offered
        /// in the menu.
        /// </summary>
        private void tsSetAsQuestion_Click(object sender, EventArgs e)
        {
            SetAsQuestion();
        }

        private void tsSetAsChoice_Click(object sender, EventArgs e)
        {
            SetAsChoices();
        }

        private void tsSetAsAnswer_Click(object sender, EventArgs e)
        {
            SetAsAnswer();
        }

        private void setAsQuestionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetAsQuestion();
        }

        private void setAsChoiceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetAsChoices();
        }

        private void clearQuestionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ClearQuestion();
        }

        private void clearChoiceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ClearChoices();
        }

        private void setAsAnswerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetAsAnswer();
        }
        #endregion //Events
        #region Init/Release
        /// <summary>
        /// Initialize
        /// </summary>
        public void Init()
        {
            // The order matters: the extender must exist before the tooltips and Carbon, and the
            // binding before the list view is prepared. Subscriptions come last, and VerifyGui
            // then sets the initial enabled states.
            InitializeExtender();
            InitializeToolTips();
            Carbon();
            SetupBindingSource();
            PreparePPTListView();

            QAService.Instance.CurrentManagerChanged += Instance_CurrentManagerChanged;
            QAService.Instance.DesignTimeModelUpdated += Instance_DesignTimeModelUpdated;

            VerifyGui();
        }
        /// <summary>
        /// Release
        /// </summary>
        public void Release()
        {
            // QAService is a shared singleton, so its event lists keep this control referenced
            // until these handlers are removed.
            QAService.Instance.DesignTimeModelUpdated -= Instance_DesignTimeModelUpdated;
            QAService.Instance.CurrentManagerChanged -= Instance_CurrentManagerChanged;

            FreeExtender();
        }
        #endregion //Init/Release

        /// <summary>
        /// Only disposes the components container. Release is not called here, so owners call it
        /// themselves before disposal.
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
        /// Builds a toolbar with three buttons and a context menu with five commands plus a
        /// separator. The Alt+Q/C/A/Delete shortcuts sit on the menu items, and clear choice has
        /// none. lvPPT fills the space under the toolbar, and lbCorrect stays hidden, serving only
        /// as the font source for the mark column.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PPTShapeView));
            this.lvTool = new ToolStrip();
            this.tsSetAsQuestion = new ToolStripButton();
            this.tsSetAsChoice = new ToolStripButton();
            this.tsSetAsAnswer = new ToolStripButton();
            this.pptDataSource = new BindingSource(this.components);
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.setAsQuestionToolStripMenuItem = new ToolStripMenuItem();
            this.setAsChoiceToolStripMenuItem = new ToolStripMenuItem();
            this.setAsAnswerToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.clearQuestionToolStripMenuItem = new ToolStripMenuItem();
            this.clearChoiceToolStripMenuItem = new ToolStripMenuItem();
            this.lvPPT = new DataListView();
            this.lbCorrect = new Label();
            this.imgs = new ImageList(this.components);
            this.lvTool.SuspendLayout();
            ((ISupportInitialize)(this.pptDataSource)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((ISupportInitialize)(this.lvPPT)).BeginInit();
            this.SuspendLayout();
            // 
            // lvTool
            // 
            this.lvTool.BackColor = SystemColors.Control;
            this.lvTool.Items.AddRange(new ToolStripItem[] {
                this.tsSetAsQuestion,
                this.tsSetAsChoice,
                this.tsSetAsAnswer});
            this.lvTool.Location = new Point(0, 0);
            this.lvTool.Name = "lvTool";
            this.lvTool.Size = new Size(459, 25);
            this.lvTool.TabIndex = 15;
            this.lvTool.Text = "toolStrip2";
            this.lvTool.MouseEnter += new EventHandler(this.lvTool_MouseEnter);
            // 
            // tsSetAsQuestion
            // 
            this.tsSetAsQuestion.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsSetAsQuestion.Image = ((Image)(resources.GetObject("tsSetAsQuestion.Image")));
            this.tsSetAsQuestion.ImageTransparentColor = Color.Magenta;
            this.tsSetAsQuestion.Name = "tsSetAsQuestion";
            this.tsSetAsQuestion.Size = new Size(23, 22);
            this.tsSetAsQuestion.Text = "Set As Question";
            this.tsSetAsQuestion.ToolTipText = "Set as question.";
            this.tsSetAsQuestion.Click += new EventHandler(this.tsSetAsQuestion_Click);
            // 
            // tsSetAsChoice
            // 
            this.tsSetAsChoice.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsSetAsChoice.Image = ((Image)(resources.GetObject("tsSetAsChoice.Image")));
            this.tsSetAsChoice.ImageTransparentColor = Color.Magenta;
            this.tsSetAsChoice.Name = "tsSetAsChoice";
            this.tsSetAsChoice.Size = new Size(23, 22);
            this.tsSetAsChoice.Text = "Set As Choice";
            this.tsSetAsChoice.ToolTipText = "Set as choice.";
            this.tsSetAsChoice.Click += new EventHandler(this.tsSetAsChoice_Click);
            // 
            // tsSetAsAnswer
            // 
            this.tsSetAsAnswer.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsSetAsAnswer.Image = ((Image)(resources.GetObject("tsSetAsAnswer.Image")));
            this.tsSetAsAnswer.ImageTransparentColor = Color.Magenta;
            this.tsSetAsAnswer.Name = "tsSetAsAnswer";
            this.tsSetAsAnswer.Size = new Size(23, 22);
            this.tsSetAsAnswer.Text = "Set As Answer";
            this.tsSetAsAnswer.ToolTipText = "Set as answer.";
            this.tsSetAsAnswer.Click += new EventHandler(this.tsSetAsAnswer_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
                this.setAsQuestionToolStripMenuItem,
                this.setAsChoiceToolStripMenuItem,
                this.setAsAnswerToolStripMenuItem,
                this.toolStripMenuItem1,
                this.clearQuestionToolStripMenuItem,
                this.clearChoiceToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(237, 130);
            // 
            // setAsQuestionToolStripMenuItem
            // 
            this.setAsQuestionToolStripMenuItem.Name = "setAsQuestionToolStripMenuItem";
            this.setAsQuestionToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Alt | Keys.Q)));
            this.setAsQuestionToolStripMenuItem.Size = new Size(236, 24);
            this.setAsQuestionToolStripMenuItem.Text = "Set as Question";
            this.setAsQuestionToolStripMenuItem.Click += new EventHandler(this.setAsQuestionToolStripMenuItem_Click);
            // 
            // setAsChoiceToolStripMenuItem
            // 
            this.setAsChoiceToolStripMenuItem.Name = "setAsChoiceToolStripMenuItem";
            this.setAsChoiceToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Alt | Keys.C)));
            this.setAsChoiceToolStripMenuItem.Size = new Size(236, 24);
            this.setAsChoiceToolStripMenuItem.Text = "Set as Choice";
            this.setAsChoiceToolStripMenuItem.Click += new EventHandler(this.setAsChoiceToolStripMenuItem_Click);
            // 
            // setAsAnswerToolStripMenuItem
            // 
            this.setAsAnswerToolStripMenuItem.Name = "setAsAnswerToolStripMenuItem";
            this.setAsAnswerToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Alt | Keys.A)));
            this.setAsAnswerToolStripMenuItem.Size = new Size(236, 24);
            this.setAsAnswerToolStripMenuItem.Text = "Set as Answer";
            this.setAsAnswerToolStripMenuItem.Click += new EventHandler(this.setAsAnswerToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(233, 6);
            // 
            // clearQuestionToolStripMenuItem
            // 
            this.clearQuestionToolStripMenuItem.Name = "clearQuestionToolStripMenuItem";
            this.clearQuestionToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Alt | Keys.Delete)));
            this.clearQuestionToolStripMenuItem.Size = new Size(236, 24);
            this.clearQuestionToolStripMenuItem.Text = "Clear Question";
            this.clearQuestionToolStripMenuItem.Click += new EventHandler(this.clearQuestionToolStripMenuItem_Click);
            // 
            // clearChoiceToolStripMenuItem
            // 
            this.clearChoiceToolStripMenuItem.Name = "clearChoiceToolStripMenuItem";
            this.clearChoiceToolStripMenuItem.Size = new Size(236, 24);
            this.clearChoiceToolStripMenuItem.Text = "Clear Choice";
            this.clearChoiceToolStripMenuItem.Click += new EventHandler(this.clearChoiceToolStripMenuItem_Click);
            // 
            // lvPPT
            // 
            this.lvPPT.ContextMenuStrip = this.contextMenuStrip1;
            this.lvPPT.DataSource = null;
            this.lvPPT.Dock = DockStyle.Fill;
            this.lvPPT.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(222)));
            this.lvPPT.Location = new Point(0, 25);
            this.lvPPT.Margin = new Padding(4);
            this.lvPPT.Name = "lvPPT";
            this.lvPPT.Size = new Size(459, 297);
            this.lvPPT.TabIndex = 17;
            this.lvPPT.UseCompatibleStateImageBehavior = false;
            this.lvPPT.View = System.Windows.Forms.View.Details;
            this.lvPPT.MouseEnter += new EventHandler(this.lvPPT_MouseEnter);
            // 
            // lbCorrect
            // 
            this.lbCorrect.AutoSize = true;
            this.lbCorrect.Font = new Font("Wingdings 2", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(2)));
            this.lbCorrect.Location = new Point(216, 151);
            this.lbCorrect.Margin = new Padding(4, 0, 4, 0);
            this.lbCorrect.Name = "lbCorrect";
            this.lbCorrect.Size = new Size(25, 20);
            this.lbCorrect.TabIndex = 18;
            this.lbCorrect.Text = "P";
            this.lbCorrect.Visible = false;
            // 
            // imgs
            // 
            this.imgs.ColorDepth = ColorDepth.Depth32Bit;
            this.imgs.ImageSize = new Size(16, 16);
            this.imgs.TransparentColor = Color.Transparent;
            // 
            // PPTShapeView
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lbCorrect);
            this.Controls.Add(this.lvPPT);
            this.Controls.Add(this.lvTool);
            this.Margin = new Padding(4);
            this.Name = "PPTShapeView";
            this.Size = new Size(459, 322);
            this.Load += new EventHandler(this.PPTShapeView_Load);
            this.lvTool.ResumeLayout(false);
            this.lvTool.PerformLayout();
            ((ISupportInitialize)(this.pptDataSource)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((ISupportInitialize)(this.lvPPT)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
