/*
 * Builds a two-axis answer report from question, choice and answer records. Setup groups questions
 * of one type into QuestionSets, one per group with a matching PiorityModeOption. It binds each
 * set's X and Y QuestionAxis to the questions named by the option's SlideNameX and SlideNameY. It
 * then folds the answers into one Register2DRow per respondent, holding Answer2DDataSets keyed by
 * question row and Answer2DData keyed by answer number, while counting each axis answer in that
 * axis's per-pair counters. The built lists replace the model's lists under a lock, and Clear
 * empties them and their contents.
 */
using System;
using System.Collections.Generic;
using TelreTor.Domains;

namespace TelreTor.Models
{
    /// <summary>
    /// 這個模型用來儲存 "抵換輪數" 的明細報表。
    /// </summary>
    public class Report2DModel
    {
        #region Constructor & Destructor

        public Report2DModel()
        {
        }

        ~Report2DModel()
        {
            this._rows = null;
            this._groups = null;
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Rebuilds the whole report from scratch: new lists are filled locally, and the old lists
        /// stay in place until the swap at the end. Questions are processed before answers because
        /// the answer pass looks up axes in questionAxisDict, which the question pass fills.
        /// </summary>
        public void Setup( short questionType
                         , List<PiorityModeOption> options
                         , List<Question> questions
                         , List<QuestionItem> items
                         , List<RegisterAnswer> registers)
        {
            // Maps a question row ID to the axis it feeds, so the answer pass can find the
            // counters for each answer.
            Dictionary<string, QuestionAxis> questionAxisDict = new
                Dictionary<string, QuestionAxis>();
            List<QuestionSet> setups = new List<QuestionSet>();
            List<Register2DRow> rows = new List<Register2DRow>();
            if (questions != null
                && questions.Count > 0
                        )
            {
                // qNo is the 1-based position in the questions list. It also counts questions of
                // other types, but not skipped ones with an empty group, slide name or row ID.
                // setNo numbers groups in the order they are first seen.
                int qNo = 1, setNo = 1;
                string questionID = string.Empty
                     , groupName = string.Empty
                     , questionRowID = string.Empty;
                QuestionSet currentSet = null;
                PiorityModeOption option = null;
                foreach(Question q in questions)
                {
                    if (q.QuestionType == questionType)
                    {
                        groupName = q.QuestionGroupName;
                        questionID = q.SlideName;
                        questionRowID = q.QuestionRowID;
                        if (groupName == string.Empty
                            || questionID == string.Empty
                            || questionRowID == string.Empty
                           )
                        {
                            continue;
                        }
                        // Groups are matched ignoring case here, but the option lookup below
                        // compares group names exactly. A group with no option creates no set, so
                        // its questions add nothing to the report.
                        currentSet = setups.Find(
                            delegate(QuestionSet value)
                            {
                                return string.Compare(
                                    value.GroupName, groupName, true) == 0;
                            });
                        if (currentSet == null)
                        {
                            option = options.Find(
                                delegate(PiorityModeOption value)
                                {
                                    return value.QuestionGroupName == groupName;
                                });
                            if (option != null)
                            {
                                currentSet = new QuestionSet(groupName);
                                currentSet.No = setNo;
                                currentSet.Option = option;
                                setups.Add(currentSet);
                                setNo++;
                            }
                        }
                        if (currentSet != null
                            && currentSet.Option != null
                            )
                        {
                            QuestionAxis axis = null;
                            // A question becomes the X or Y axis when its slide name equals the
                            // option's; other questions in the group are ignored. If several
                            // questions match the same slide name, each later one overwrites the
                            // axis row ID and number.
                            if (currentSet.Option.SlideNameX == questionID)
                            {
                                currentSet.X.QuestionRowID = questionRowID;
                                currentSet.X.No = qNo;
                                axis = currentSet.X;
                            }
                            else if (currentSet.Option.SlideNameY == questionID)
                            {
                                currentSet.Y.QuestionRowID = questionRowID;
                                currentSet.Y.No = qNo;
                                axis = currentSet.Y;
                            }
                            else
                            {
                                axis = null;
                            }
                            if (axis != null)
                            {
                                // Only the first axis registered for a row ID is kept in the map.
                                if (!questionAxisDict.ContainsKey(axis.QuestionRowID))
                                {
                                    questionAxisDict.Add(axis.QuestionRowID, axis);
                                }
                                // The axis choices are the items of that question whose ItemType
                                // is not 1. Their count decides the pairs, and assigning Pairs
                                // resets and rebuilds the axis counters. With no such items, the
                                // axis keeps its previous pairs.
                                List<QuestionItem> list = items.FindAll(
                                    delegate(QuestionItem value)
                                    {
                                        return (value != null && value.ItemType != 1) 
                                            && value.QuestionRowID == axis.QuestionRowID;
                                    });
                                if (list != null && list.Count > 0)
                                {
                                    axis.Pairs = VisibleChoiceIndexPair.GetChoiceIndexPairs(
                                        list.Count
                                    );
                                }
                            }
                        }
                    }
                    qNo++;
                }
            }
            if (registers != null
                && registers.Count > 0
                )
            {
                // Rows are numbered from 1 in the order each RegisterRowID first appears.
                int no = 1;
                Register2DRow row = null;
                foreach (RegisterAnswer register in registers)
                {
                    if (register == null
                        || register.RegisterRowID == string.Empty
                        )
                    {
                        continue;
                    }
                    // All answers with the same RegisterRowID collect into one row, found by a
                    // linear search over the rows built so far.
                    row = rows.Find(
                        delegate(Register2DRow value)
                        {
                            return value != null 
                                && value.RegisterRowID == register.RegisterRowID;
                        });
                    if (row == null)
                    {
                        row = new Register2DRow();
                        row.No = no;
                        row.RegisterRowID = register.RegisterRowID;
                        row.Address = register.Address;
                        row.CardID = register.CardID;
                        row.ClientID = register.ClientID;
                        row.FullName = register.FullName;
                        rows.Add(row);
                        no++;
                    }
                    if (row != null)
                    {
                        Answer2DDataSet dataS = null;
                        // Each row holds one data set per question row ID, created on the first
                        // answer to that question.
                        if (!row.Contains(register.QuestionRowID))
                        {
                            dataS = new Answer2DDataSet();
                            dataS.QuestionRowID = register.QuestionRowID;
                            row.Add(dataS);
                        }
                        else
                        {
                            dataS = row[register.QuestionRowID];
                        }
                        // The first answer with a given AnswerNo is kept and later duplicates are
                        // skipped. Answer2DDataSet.Add also drops answers with an AnswerNo of 0 or
                        // less.
                        if (dataS != null
                            && !dataS.Contains(register.AnswerNo)
                            )
                        {
                            Answer2DData data = new Answer2DData();
                            data.RegisterAnswerItem = register;
                            dataS.Add(data);
                        }
                    }
                    // Answers to axis questions also update counters. AnswerNo selects the pair,
                    // and the answer value, formatted by DecimalUtils and parsed as an integer,
                    // selects the choice within that pair. This runs for every answer, including
                    // duplicates skipped above.
                    if (questionAxisDict.ContainsKey(register.QuestionRowID)
                        && questionAxisDict[register.QuestionRowID] != null
                        )
                    {
                        QuestionAxis axis = questionAxisDict[register.QuestionRowID];
                        int answerNo = register.AnswerNo;
                        int answerVal = Convert.ToInt32(
                            DecimalUtils.GetProperValue(register.AnswerValue).ToString()
                        );
                        axis.IncreaseCounter(answerNo, answerVal);
                    }
                }
            }
            // Both lists are swapped under the same lock that Clear takes while copying them.
            lock (this)
            {
                this._groups = setups;
                this._rows = rows;
            }
        }

        /// <summary>
        /// Copies each list under the lock and empties it, then clears each set or row outside the
        /// lock. The list objects themselves are kept, so references obtained from Groups or Rows
        /// before the call become empty too.
        /// </summary>
        public void Clear()
        {
            if (this._groups != null)
            {
                QuestionSet[] setups = null;
                lock (this)
                {
                    setups = this._groups.ToArray();
                    this._groups.Clear();
                }
                if (setups != null && setups.Length > 0)
                {
                    foreach (QuestionSet set in setups)
                    {
                        set.Clear();
                    }
                }
            }
            if (this._rows != null)
            {
                Register2DRow[] rows = null;
                lock (this)
                {
                    rows = this._rows.ToArray();
                    this._rows.Clear();
                }
                if (rows != null && rows.Length > 0)
                {
                    foreach (Register2DRow row in rows)
                    {
                        row.Clear();
                    }
                }
            }
        }

        #endregion


        #region Properties

        /// <summary>
        /// Returns the live list, not a copy; each Setup replaces it.
        /// </summary>
        public List<QuestionSet> Groups
        {
            get { return this._groups; }
        }

        public List<Register2DRow> Rows
        {
            get { return this._rows; }
        }

        #endregion


        #region Private Fields

        private List<QuestionSet> _groups
            = new List<QuestionSet>();

        private List<Register2DRow> _rows
            = new List<Register2DRow>();

        #endregion
    }

    /// <summary>
    /// Pairs an X and a Y axis for one question group with the PiorityModeOption that names which
    /// questions feed each axis.
    /// </summary>
    public class QuestionSet
    {
        #region Constructor & Destructor

        private QuestionSet()
        {
        }

        public QuestionSet(string groupName)
        {
            this._groupName = groupName;
            this._x = new QuestionAxis(this, "X");
            this._y = new QuestionAxis(this, "Y");
        }

        ~QuestionSet()
        {
            this._x = null;
            this._y = null;
        }

        #endregion


        #region Operator Methods

        /// <summary>
        /// Two sets are equal when the hash codes of their group names match, so equality is
        /// case-sensitive even though Setup groups names ignoring case.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is QuestionSet))
            {
                return false;
            }
            return this.GetHashCode() == obj.GetHashCode();
        }

        public override int GetHashCode()
        {
            string tobeHashed = string.Format("{0}", this._groupName);
            return tobeHashed.GetHashCode();
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Empties the pairs and counters of both axes; the group name, number and option are kept.
        /// </summary>
        public void Clear()
        {
            if (this._x != null)
            {
                this._x.Clear();
            }
            if (this._y != null)
            {
                this._y.Clear();
            }
        }

        #endregion


        #region Public Properties

        public QuestionAxis X
        {
            get { return this._x; }
        }

        public QuestionAxis Y
        {
            get { return this._y; }
        }

        public string GroupName
        {
            get { return this._groupName; }
        }

        /// <summary>
        /// Setup sets this to the group's 1-based order of first appearance.
        /// </summary>
        public int No
        {
            get { return this._qNo; }
            set { this._qNo = value; }
        }

        public PiorityModeOption Option
        {
            get { return this._option; }
            set { this._option = value; }
        }

        #endregion


        #region Private Fields

        private int _qNo = 0;

        private string _groupName = string.Empty;
        private QuestionAxis _x = null;
        private QuestionAxis _y = null;

        private PiorityModeOption _option = null;

        #endregion
    }

    /// <summary>
    /// One side of a QuestionSet: the question row it reads answers from, and a counter for each
    /// choice pair.
    /// </summary>
    public class QuestionAxis
    {
        #region Constructor & Destructor

        private QuestionAxis()
        {
        }

        public QuestionAxis(QuestionSet owner, string axisText) : this()
        {
            this._owner = owner;
            this._axisText = axisText;
        }

        ~QuestionAxis()
        {
            this._owner = null;
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Creates one counter per pair, keyed by the 1-based pair number. Each counter holds the
        /// two choices of its pair, keyed by their 1-based choice numbers and starting at 0.
        /// Example: a second pair with Index1 0 and Index2 2 gives counter 2 with keys 1 and 3.
        /// With null or empty pairs, nothing is built.
        /// </summary>
        private void BuildCounters()
        {
            if ( _pairs != null 
                 && _pairs.Count > 0
               )
            {
                if (_counters == null)
                {
                    _counters = new Dictionary<int, Dictionary<int, int>>();
                }
                else
                {
                    _counters.Clear();
                }
                Dictionary<int, int> counter = null;
                VisibleChoiceIndexPair pair = null;
                for (int i = 1; i <= _pairs.Count; i++)
                {
                    pair = _pairs[i-1];
                    counter = new Dictionary<int, int>();
                    counter.Add(pair.Index1 + 1, 0);
                    counter.Add(pair.Index2 + 1, 0);
                    _counters.Add(i, counter);
                }
            }
        }

        #endregion
        

        #region Operator Methods

        /// <summary>
        /// Equality compares the hash codes of the question row IDs, so axes bound to the same row
        /// are treated as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is QuestionAxis))
            {
                return false;
            }
            return this.GetHashCode() == obj.GetHashCode();
        }

        public override int GetHashCode()
        {
            string tobeHashed = string.Format("{0}", this._questionRowID);
            return tobeHashed.GetHashCode();
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Clears the pairs list in place, so the list object that was passed to Pairs is emptied
        /// as well.
        /// </summary>
        public void Clear()
        {
            if (this._pairs != null)
            {
                this._pairs.Clear();
            }
            if (this._counters != null)
            {
                this._counters.Clear();
            }
        }

        /// <summary>
        /// Adds one to choice answerVal within pair answerNo; an unknown pair number, or a choice
        /// outside that pair, is ignored. Example: with counter 2 holding keys 1 and 3,
        /// IncreaseCounter(2, 3) raises choice 3 from 0 to 1, while IncreaseCounter(2, 2) does
        /// nothing.
        /// </summary>
        public void IncreaseCounter(int answerNo, int answerVal)
        {
            if (this._counters != null)
            {
                Dictionary<int, int> counter = null;
                this._counters.TryGetValue(answerNo, out counter);
                if (counter != null && counter.ContainsKey(answerVal))
                {
                    counter[answerVal]++;
                }
            }
        }

        /// <summary>
        /// Returns -1 rather than 0 when the pair or choice does not exist, so callers can tell an
        /// absent cell from a zero count.
        /// </summary>
        public int GetCounter(int answerNo, int answerVal)
        {
            int counter = -1;
            if (this._counters != null)
            {
                Dictionary<int, int> c = null;
                this._counters.TryGetValue(answerNo, out c);
                if (c != null && c.ContainsKey(answerVal))
                {
                    counter = c[answerVal];
                }
            }
            return counter;
        }

        #endregion


        #region Public Properties

        public string AxisText
        {
            get { return this._axisText; }
            set 
            {
                if (this._axisText != value)
                {
                    this._axisText = value;
                }
            }
        }

        /// <summary>
        /// A null value is stored as an empty string, which keeps the row ID usable as a key in
        /// Setup's axis map.
        /// </summary>
        public string QuestionRowID
        {
            get { return this._questionRowID; }
            set
            {
                if (this._questionRowID != value)
                {
                    this._questionRowID = value;
                    if (this._questionRowID == null)
                    {
                        this._questionRowID = string.Empty;
                    }
                }
            }
        }

        public int No
        {
            get { return this._qNo; }
            set { this._qNo = value; }
        }

        public QuestionSet Owner
        {
            get { return this._owner; }
        }

        /// <summary>
        /// Setting clears the old pairs and counters, then rebuilds counters for the new list.
        /// </summary>
        public List<VisibleChoiceIndexPair> Pairs
        {
            get { return this._pairs; }
            set
            {
                this.Clear();
                this._pairs = value;
                this.BuildCounters();
            }
        }

        #endregion


        #region Private Fields

        private int _qNo = 0;

        private string _axisText = string.Empty;

        private string _questionRowID = string.Empty;
        private QuestionSet _owner = null;
        private List<VisibleChoiceIndexPair> _pairs = null;

        private Dictionary<int, Dictionary<int, int>> _counters
            = new Dictionary<int, Dictionary<int, int>>();

        #endregion
    }

    /// <summary>
    /// One respondent's answers, keyed by question row ID, with respondent details copied from
    /// their first answer record.
    /// </summary>
    public class Register2DRow
    {
        #region Constructors & Destructor

        public Register2DRow()
        {
        }

        ~Register2DRow()
        {
            if (this._caches != null)
            {
                this._caches.Clear();
            }
            this._caches = null;
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Ignores null sets and sets with an empty QuestionRowID; a set for a row ID already held
        /// replaces the old one.
        /// </summary>
        public void Add(Answer2DDataSet value)
        {
            if (value == null
                || value.QuestionRowID == string.Empty
                || this._caches == null
                )
            {
                return;
            }
            if (!this._caches.ContainsKey(value.QuestionRowID))
            {
                this._caches.Add(value.QuestionRowID, value);
            }
            else
            {
                this._caches[value.QuestionRowID] = value;
            }
        }

        public void Clear()
        {
            if (this._caches != null)
            {
                this._caches.Clear();
            }
        }

        public bool Contains(string questionRowID)
        {
            if (this._caches == null)
            {
                return false;
            }
            return this._caches.ContainsKey(questionRowID);
        }

        #endregion


        #region Public Properties

        public int No
        {
            get { return this._no; }
            set { this._no = value; }
        }

        public string FullName
        {
            get { return this._fullName; }
            set { this._fullName = value; }
        }

        public string CardID
        {
            get { return this._cardId; }
            set { this._cardId = value; }
        }

        public string ClientID
        {
            get { return this._clientID; }
            set { this._clientID = value; }
        }

        public string Address
        {
            get { return this._address; }
            set { this._address = value; }
        }

        public string RegisterRowID
        {
            get { return this._registerRowID; }
            set { this._registerRowID = value; }
        }

        /// <summary>
        /// Returns null when the row holds no set for that question.
        /// </summary>
        public Answer2DDataSet this[string questionRowID]
        {
            get 
            {
                if (!this._caches.ContainsKey(questionRowID))
                {
                    return null;
                }
                return this._caches[questionRowID];
            }
        }

        #endregion


        #region Private Fields

        private int _no = 0;
        private string _fullName = string.Empty;
        private string _cardId = string.Empty;
        private string _clientID = string.Empty;
        private string _address = string.Empty;

        private string _registerRowID = string.Empty;

        private Dictionary<string, Answer2DDataSet> _caches
            = new Dictionary<string, Answer2DDataSet>();
   
        #endregion
    }

    /// <summary>
    /// One respondent's answers to one question, keyed by AnswerNo.
    /// </summary>
    public class Answer2DDataSet
    {
        #region Construtors & Destructor

        public Answer2DDataSet()
        {
        }

        ~Answer2DDataSet()
        {
            this.Clear();
            this._caches = null;
        }

        #endregion

        
        #region Public Methods

        /// <summary>
        /// Rejects null data, data with no question row ID, and an AnswerNo of 0 or less; a
        /// repeated AnswerNo replaces the earlier entry.
        /// </summary>
        public void Add(Answer2DData value)
        {
            if (value == null
                || value.QuestionRowID == string.Empty
                || value.AnswerNo <= 0
                || this._caches == null
                )
            {
                return;
            }
            if (!this._caches.ContainsKey(value.AnswerNo))
            {
                this._caches.Add(value.AnswerNo, value);
            }
            else
            {
                this._caches[value.AnswerNo] = value;
            }
        }

        public void Clear()
        {
            if (this._caches != null)
            {
                lock (this)
                {
                    this._caches.Clear();
                }
            }
        }

        public bool Contains(int answerNo)
        {
            if (this._caches == null)
            {
                return false;
            }
            return this._caches.ContainsKey(answerNo);
        }

        #endregion


        #region Public Properties

        public string QuestionRowID
        {
            get { return this._questionRowID; }
            set { this._questionRowID = value; }
        }

        public Answer2DData this[int answerNo]
        {
            get 
            {
                if (!this._caches.ContainsKey(answerNo))
                {
                    return null;
                }
                return this._caches[answerNo];
            }
        }

        #endregion


        #region Private Fields

        private string _questionRowID = string.Empty;
        private Dictionary<int, Answer2DData> _caches
            = new Dictionary<int, Answer2DData>();

        #endregion
    }

    /// <summary>
    /// Wraps one RegisterAnswer and exposes its fields, returning an empty string, 0 or 0m when no
    /// answer is attached.
    /// </summary>
    public class Answer2DData
    {
        #region Constructor & Destructor

        public Answer2DData()
        {
        }

        ~Answer2DData()
        {
            this._registerItem = null;
        }

        #endregion


        #region Public Properties

        public RegisterAnswer RegisterAnswerItem
        {
            get { return this._registerItem; }
            set { this._registerItem = value; }
        }

        public string QuestionRowID
        {
            get 
            {
                if (this._registerItem == null)
                {
                    return string.Empty;
                }
                return this._registerItem.QuestionRowID;
            }
        }

        public int AnswerNo
        {
            get
            {
                if (this._registerItem == null)
                {
                    return 0;
                }
                return this._registerItem.AnswerNo;
            }
        }

        public decimal Answer
        {
            get 
            {
                if (this._registerItem == null)
                {
                    return 0m;
                }
                return this._registerItem.AnswerValue;
            }
        }

        #endregion


        #region Private Fields

        private RegisterAnswer _registerItem = null;

        #endregion
    }
}
