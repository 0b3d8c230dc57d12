namespace TelreTor.Models
{
    using System;
    using System.ComponentModel;

    using Domains = TelreTor.Domains;

    /// <summary>
    /// One PowerPoint slide as the designer and the runtime see it: the slide's question row (if it
    /// is marked as a question) and its items, merged from the database rows and the slide's shapes.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class QuestionSlide
    {
        #region Private Fields

        private string _questionRowID = string.Empty;
        private string _presentationRowID = string.Empty;
        private string _pptFileName = string.Empty;
        private string _slideName = string.Empty;
        private short _questionType = 0;
        private short _questionSubType = 0;
        private string _questionGroupName = string.Empty;
        private byte _timerType = 0;
        private int _timeInSecond = 0;
        private int _currentAnswerTimes = 0;
        private QuestionSlideItemCollection _items = null;

        #endregion Private Fields

        #region Constructor

        public QuestionSlide()
        {
            _items = new QuestionSlideItemCollection(this);
        }

        public QuestionSlide(string pptFileName, string slideName)
            : this()
        {
            _pptFileName = (pptFileName == null) ? string.Empty : pptFileName;
            _slideName = (slideName == null) ? string.Empty : slideName;
        }

        #endregion Constructor

        #region Public Operations

        /// <summary>
        /// Takes the question row's values; a null question leaves the slide unmarked.
        /// </summary>
        public void Clone(Domains.Question question)
        {
            if (question == null) { return; }
            _questionRowID = question.QuestionRowID;
            _presentationRowID = question.PresentationRowID;
            _slideName = question.SlideName;
            _questionType = question.QuestionType;
            _questionSubType = question.QuestionSubType;
            _questionGroupName = (question.QuestionGroupName == null) ? string.Empty : question.QuestionGroupName;
            _timerType = question.TimerType;
            _timeInSecond = question.TimeInSecond;
            _currentAnswerTimes = question.CurrTimes;
        }

        public QuestionSlide Clone()
        {
            return this.Clone(false);
        }

        /// <summary>
        /// Copies the slide's values; with withItems the items are copied too, into new items owned
        /// by the copy, so later changes to this slide do not reach it.
        /// </summary>
        public QuestionSlide Clone(bool withItems)
        {
            QuestionSlide clone = new QuestionSlide(_pptFileName, _slideName);
            clone._questionRowID = _questionRowID;
            clone._presentationRowID = _presentationRowID;
            clone._questionType = _questionType;
            clone._questionSubType = _questionSubType;
            clone._questionGroupName = _questionGroupName;
            clone._timerType = _timerType;
            clone._timeInSecond = _timeInSecond;
            clone._currentAnswerTimes = _currentAnswerTimes;
            if (withItems)
            {
                foreach (QuestionSlideItem item in _items.ToArray())
                {
                    QuestionSlideItem copy = new QuestionSlideItem();
                    clone.Items.Add(copy);
                    copy.Clone(item);
                    copy.Verified = item.Verified;
                    copy.SetInPowerPoint(item.InPowerPoint);
                    copy.SetIsAutomationError(item.IsAutomationError);
                }
            }
            return clone;
        }

        /// <summary>
        /// Two slides are the same when file and slide name match; a null slide is never the same.
        /// </summary>
        public bool IsSameSlide(QuestionSlide slide)
        {
            if (slide == null) { return false; }
            return string.Compare(_pptFileName, slide.PPTFileName, true) == 0
                && _slideName == slide.SlideName;
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", _pptFileName, _slideName);
        }

        #endregion Public Operations

        #region Properties

        [Category("Database Fields")]
        public string QuestionRowID
        {
            get { return _questionRowID; }
            set { _questionRowID = (value == null) ? string.Empty : value; }
        }

        [Category("Database Fields")]
        public string PresentationRowID
        {
            get { return _presentationRowID; }
            set { _presentationRowID = (value == null) ? string.Empty : value; }
        }

        [Category("Information")]
        public string PPTFileName
        {
            get { return _pptFileName; }
            set { _pptFileName = (value == null) ? string.Empty : value; }
        }

        [Category("Information")]
        public string SlideName
        {
            get { return _slideName; }
            set { _slideName = (value == null) ? string.Empty : value; }
        }

        /// <summary>
        /// 0 while the slide is not a question; otherwise the module id of its plug-in.
        /// </summary>
        [Category("Database Fields")]
        public short QuestionType
        {
            get { return _questionType; }
            set { _questionType = value; }
        }

        [Category("Database Fields")]
        public short QuestionSubType
        {
            get { return _questionSubType; }
            set { _questionSubType = value; }
        }

        [Category("Database Fields")]
        public string QuestionGroupName
        {
            get { return _questionGroupName; }
            set { _questionGroupName = (value == null) ? string.Empty : value; }
        }

        /// <summary>
        /// Stored as a byte, the numbers of TimerType.
        /// </summary>
        [Category("Database Fields")]
        public byte TimerType
        {
            get { return _timerType; }
            set { _timerType = value; }
        }

        [Category("Database Fields")]
        public int TimeInSecond
        {
            get { return _timeInSecond; }
            set { _timeInSecond = value; }
        }

        /// <summary>
        /// The answer round of the question (Question.CurrTimes), starting at 1.
        /// </summary>
        [Category("Database Fields")]
        public int CurrentAnswerTimes
        {
            get { return _currentAnswerTimes; }
            set { _currentAnswerTimes = value; }
        }

        [Browsable(false)]
        public QuestionSlideItemCollection Items
        {
            get { return _items; }
        }

        #endregion Properties

        #region Readonly Property

        /// <summary>
        /// A slide is in the database once it has a question row.
        /// </summary>
        [Category("Readonly")]
        public bool InDatabase
        {
            get { return _questionRowID != string.Empty; }
        }

        [Category("Readonly")]
        public bool IsQuestionSlide
        {
            get { return this.InDatabase && _questionType > 0; }
        }

        /// <summary>
        /// True when any item could not be read from PowerPoint.
        /// </summary>
        [Category("Readonly")]
        public bool IsAutomationError
        {
            get
            {
                foreach (QuestionSlideItem item in _items.ToArray())
                {
                    if (item.IsAutomationError) { return true; }
                }
                return false;
            }
        }

        #endregion Readonly Property
    }
}
