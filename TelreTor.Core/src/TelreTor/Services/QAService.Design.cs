using System;
using System.Collections.Generic;

using SysLib.Office.PowerPoint;

using TelreTor.Models;
using TelreTor.Domains;

namespace TelreTor.Services
{
    /// <summary>
    /// Design calls of the QA service: they hand each change to the DesignTime of the slide's
    /// plug-in (which writes the project database), then rebuild the model of the slide shown in
    /// PowerPoint and announce it.
    /// </summary>
    public partial class QAService
    {
        private bool _onRefreshModel = false;
        private QuestionSlide _designTimeModel = null;

        #region service hooks

        /// <summary>
        /// The model follows PowerPoint's scans and the open presentation.
        /// </summary>
        partial void OnStartDesignTime()
        {
            PowerPointService.Instance.ScanningCompleted += new EventHandler(PowerPoint_ScanningCompleted);
            ProjectService.Instance.PresentationChanged += new EventHandler(Project_PresentationChanged);
        }

        partial void OnShutdownDesignTime()
        {
            ProjectService.Instance.PresentationChanged -= new EventHandler(Project_PresentationChanged);
            PowerPointService.Instance.ScanningCompleted -= new EventHandler(PowerPoint_ScanningCompleted);
        }

        private void PowerPoint_ScanningCompleted(object sender, EventArgs e)
        {
            RefreshModel(false);
        }

        private void Project_PresentationChanged(object sender, EventArgs e)
        {
            RefreshModel(true);
        }

        #endregion

        #region Model

        /// <summary>
        /// The manager of the slide's question type; a slide that is not a question yet uses the
        /// current manager.
        /// </summary>
        private IQAServiceManager GetDesignManager(QuestionSlide model)
        {
            IQAServiceManager manager = null;
            if (model != null && model.QuestionType > 0)
            {
                manager = GetManager(model.QuestionType);
            }
            if (manager == null)
            {
                manager = this.CurrentManager;
            }
            return manager;
        }

        private QADesignTime GetDesignTime(QuestionSlide model)
        {
            IQAServiceManager manager = GetDesignManager(model);
            if (manager == null)
                return null;
            return manager.DesignTime;
        }

        /// <summary>
        /// Builds a slide model from the question row of the presentation's slide and its item
        /// rows; a slide without a row comes back unmarked and without items.
        /// </summary>
        private QuestionSlide BuildDbModel(Presentation presentation, string fileName, string slideName)
        {
            QuestionSlide model = new QuestionSlide(fileName, slideName);
            if (presentation == null || !TelreTorDatabase.Instance.IsConnected)
                return model;

            model.PresentationRowID = presentation.PresentationRowID;
            Question question = TelreTorDatabase.Instance.GetQuestion(presentation, slideName);
            if (question != null)
            {
                model.Clone(question);
                List<QuestionItem> rows = TelreTorDatabase.Instance.GetQuestionItems(question);
                if (rows != null)
                {
                    foreach (QuestionItem row in rows)
                    {
                        QuestionSlideItem item = new QuestionSlideItem();
                        item.Clone(row);
                        item.Verified = true;
                        model.Items.Add(item);
                    }
                }
            }
            return model;
        }

        /// <summary>
        /// Loads the stored model of a slide of the presentation file, without its PowerPoint
        /// shapes; null when the file is not the current presentation.
        /// </summary>
        public QuestionSlide LoadDbModel(string fileName, string slideName)
        {
            Presentation presentation = ProjectService.Instance.CurrentPresentation;
            if (presentation == null
                || string.IsNullOrEmpty(slideName)
                || string.Compare(presentation.PPTFullFileName, fileName, true) != 0)
                return null;
            return BuildDbModel(presentation, fileName, slideName);
        }

        /// <summary>
        /// Builds the model of the slide PowerPoint shows: the stored rows when the slide belongs
        /// to the current presentation, merged with the slide's shapes by shape name and line.
        /// </summary>
        private QuestionSlide BuildDesignTimeModel()
        {
            PowerPointMonitorStatus status = PowerPointService.Instance.Status;
            if (status == null || status.Slide == null)
                return null;

            string fileName = status.Slide.FileName;
            string slideName = status.Slide.SlideName;
            Presentation presentation = ProjectService.Instance.CurrentPresentation;
            if (presentation != null && string.Compare(presentation.PPTFullFileName, fileName, true) != 0)
                presentation = null;

            QuestionSlide model = BuildDbModel(presentation, fileName, slideName);
            foreach (PPTShapeItem shape in status.ActiveShapes.ToArray())
            {
                if (shape == null)
                    continue;
                QuestionSlideItem item = model.Items.Find(shape.ShapeName, (short)shape.LineIndex);
                if (item == null)
                {
                    item = new QuestionSlideItem();
                    // A shape not yet in the database is marked with its own text.
                    item.DisplayText = shape.Text;
                    model.Items.Add(item);
                }
                item.Clone(shape, shape.ShapeName != string.Empty);
            }
            return model;
        }

        public void RefreshModel()
        {
            RefreshModel(false);
        }

        /// <summary>
        /// Rebuilds the model of the shown slide and raises DesignTimeModelUpdated. Outside play
        /// the slide is also handed to QAModel with its plug-in's runtime, and ModelChanged is
        /// raised when the slide changed or force is set.
        /// </summary>
        public void RefreshModel(bool force)
        {
            if (_onRefreshModel)
                return;
            _onRefreshModel = true;
            try
            {
                QuestionSlide model = BuildDesignTimeModel();
                bool changed = (_designTimeModel == null) != (model == null)
                    || (model != null && !model.IsSameSlide(_designTimeModel));
                _designTimeModel = model;

                // A question slide keeps the mode it was marked with.
                if (model != null && model.IsQuestionSlide)
                {
                    IQAServiceManager manager = GetManager(model.QuestionType);
                    if (manager != null)
                    {
                        this.CurrentManager = manager;
                    }
                }

                RaiseDesignTimeModelUpdated(model);

                if (!QAModel.Instance.IsPlayed)
                {
                    QAModel.Instance.RuntimeManager = (model != null && model.IsQuestionSlide) ? GetManager(model.QuestionType) : null;
                    QAModel.Instance.AssignQA(model);
                    if (changed || force)
                    {
                        RaiseModelChanged();
                    }
                }
            }
            finally
            {
                _onRefreshModel = false;
            }
        }

        /// <summary>
        /// True when the current slide has answers in its current answer round.
        /// </summary>
        public bool HasAnswerOnSlide()
        {
            QuestionSlide slide = QAModel.Instance.CurrentSlide;
            if (slide == null || !slide.InDatabase)
                return false;
            return TelreTorDatabase.Instance.HasAnswers(slide.QuestionRowID, slide.CurrentAnswerTimes);
        }

        #endregion

        #region Question Type Methods

        public void MarkAsQuestionSlide(QuestionSlide model, short questionSubType, string questionGroupName)
        {
            QADesignTime designTime = GetDesignTime(model);
            if (model == null || designTime == null)
                return;
            designTime.MarkAsQuestionSlide(model, questionSubType, questionGroupName);
            RefreshModel(true);
        }

        public void UnmarkQuestionSlide(QuestionSlide model)
        {
            QADesignTime designTime = GetDesignTime(model);
            if (model == null || designTime == null)
                return;
            designTime.UnmarkQuestionSlide(model);
            RefreshModel(true);
        }

        #endregion

        #region Item Assignment Methods

        public void ClearQuestionItem(QuestionSlide model)
        {
            QADesignTime designTime = GetDesignTime(model);
            if (model == null || designTime == null)
                return;
            designTime.ClearQuestionItem(model);
            RefreshModel();
        }

        public void ClearChoiceItems(QuestionSlide model, QuestionSlideItem[] items)
        {
            QADesignTime designTime = GetDesignTime(model);
            if (model == null || designTime == null)
                return;
            designTime.ClearChoiceItems(model, items);
            RefreshModel();
        }

        public void ClearAnswerItem(QuestionSlide model, QuestionSlideItem item)
        {
            QADesignTime designTime = GetDesignTime(model);
            if (model == null || designTime == null)
                return;
            designTime.ClearAnswerItem(model, item);
            RefreshModel();
        }

        public void SetAsQuestionItem(QuestionSlide model, QuestionSlideItem item)
        {
            QADesignTime designTime = GetDesignTime(model);
            if (model == null || designTime == null)
                return;
            designTime.SetAsQuestionItem(model, item);
            RefreshModel();
        }

        public void SetAsChoiceItems(QuestionSlide model, QuestionSlideItem[] items)
        {
            QADesignTime designTime = GetDesignTime(model);
            if (model == null || designTime == null)
                return;
            designTime.SetAsChoiceItems(model, items);
            RefreshModel();
        }

        public void SetAsAnswerItem(QuestionSlide model, QuestionSlideItem item)
        {
            QADesignTime designTime = GetDesignTime(model);
            if (model == null || designTime == null)
                return;
            designTime.SetAsAnswerItem(model, item);
            RefreshModel();
        }

        #endregion

        #region Order Methods

        /// <summary>
        /// Orders the presentation's questions as PowerPoint orders its slides; questions of
        /// slides that are gone are removed. hasError is set when PowerPoint was busy or gave no
        /// slides.
        /// </summary>
        public void ReorderSlides(Presentation presentation, out bool hasError)
        {
            hasError = true;
            if (presentation == null)
                return;

            PPTApplication.Instance.LockEvents();
            try
            {
                bool busy = true;
                List<string> slideNames = new List<string>();
                var slides = PPTApplication.Instance.GetSlides(presentation.PPTFullFileName, out busy);
                if (slides != null && !busy)
                {
                    foreach (var slide in slides)
                    {
                        if (slide == null) continue;
                        if (slide.SlideName == string.Empty) continue;
                        slideNames.Add(slide.SlideName);
                    }
                    TelreTorDatabase.Instance.ReorderQuestions(presentation, slideNames.ToArray());
                    hasError = false;
                }
            }
            finally
            {
                PPTApplication.Instance.UnlockEvents();
            }
            if (!hasError)
            {
                RaiseOnSlideReordered();
            }
        }

        /// <summary>
        /// Stores the items' order as given; items without a row keep their place in the count.
        /// </summary>
        public void ReorderQuestionItems(QuestionSlideItem[] items)
        {
            if (items == null || items.Length == 0)
                return;
            List<string> itemRowIDs = new List<string>();
            foreach (QuestionSlideItem item in items)
            {
                itemRowIDs.Add(item == null ? string.Empty : item.ItemRowID);
            }
            TelreTorDatabase.Instance.ReorderQuestionItems(itemRowIDs);
            RefreshModel();
        }

        #endregion

        #region Configuration Methods

        public void ApplyDefaultRule(QuestionSlide model)
        {
            QADesignTime designTime = GetDesignTime(model);
            if (model == null || designTime == null)
                return;
            designTime.ApplyDefaultRule(model);
            RefreshModel();
        }

        public void ApplyChoiceListRule(QuestionSlide model)
        {
            QADesignTime designTime = GetDesignTime(model);
            if (model == null || designTime == null)
                return;
            designTime.ApplyChoiceListRule(model);
            RefreshModel();
        }

        public void ApplyChoiceValue(QuestionSlide model, QuestionSlideItem item, decimal newValue)
        {
            QADesignTime designTime = GetDesignTime(model);
            if (model == null || designTime == null)
                return;
            designTime.ApplyChoiceValue(model, item, newValue);
            RefreshModel();
        }

        public void ApplyTimerSetting(QuestionSlide model, int timerType, int timeInSecond)
        {
            QADesignTime designTime = GetDesignTime(model);
            if (model == null || designTime == null)
                return;
            designTime.ApplyTimerSetting(model, timerType, timeInSecond);
            RefreshModel();
        }

        public void SetQuestionOptions(QuestionSlide model)
        {
            QADesignTime designTime = GetDesignTime(model);
            if (model == null || designTime == null)
                return;
            designTime.SetQuestionOptions(model);
            RefreshModel();
        }

        /// <summary>
        /// The statistic parameters of an open ended question; null for a slide without a row.
        /// </summary>
        public OpenedModeOption GetStatisticParameters(QuestionSlide model)
        {
            if (model == null || !model.InDatabase)
                return null;
            return TelreTorDatabase.Instance.GetStatisticParameters(model.QuestionRowID);
        }

        public void SetStatisticParameters(QuestionSlide model, decimal classInterval, byte decimalPlaces, decimal minAnswer, decimal maxAnswer)
        {
            if (model == null || !model.InDatabase)
                return;
            TelreTorDatabase.Instance.SetStatisticParameters(model.QuestionRowID, classInterval, decimalPlaces, minAnswer, maxAnswer);
            RaiseOnSetStatisticParameters();
            RefreshModel();
        }

        #endregion
    }
}
