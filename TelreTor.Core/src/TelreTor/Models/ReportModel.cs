/*
 * Builds a scoring report for one question type: one column per question of that type, one row per
 * registrant, and a score for each answer. Setup sorts the items into each column's question,
 * answer and choice items, then groups the flat answer list into RegisterRow objects keyed by
 * RegisterRowID. It then walks every column against every row to set each AnswerData's Score and
 * add it to the row's TotalScore. Columns and Rows return the lists from the latest Setup;
 * AnswerData reads its question ID, answer value and time difference through the wrapped
 * RegisterAnswer.
 */
using System;
using System.Collections.Generic;
using TelreTor.Domains;

namespace TelreTor.Models
{
    /// <summary>
    /// Before any Setup call, Columns and Rows return the empty lists created with the fields.
    /// </summary>
    public class ReportModel
    {        

        private List<QuestionColumn> _columns = new List<QuestionColumn>();
        private List<RegisterRow> _rows = new List<RegisterRow>();

        public ReportModel()
        { }
        ~ReportModel()
        {
            _rows = null;
            _columns = null;
        }
        /// <summary>
        /// 建立報表
        /// </summary>
        /// <param name="questionType">提問類型</param>
        /// <param name="questions">問題</param>
        /// <param name="items">問項</param>
        /// <param name="registers">註冊者答題資料</param>
        public void Setup(short questionType, List<Question> questions, List<QuestionItem> items, List<RegisterAnswer> registers)
        {
            // Both lists are built locally and stored in the fields only at the very end, so a
            // Setup that throws partway leaves the previous report in Columns and Rows.
            List<QuestionColumn> columns = new List<QuestionColumn>();
            List<RegisterRow> rows = new List<RegisterRow>();

            //Column setup
            if (questions != null && questions.Count > 0)
            {
                // no counts every question, including those of other types, so column numbers
                // follow the position in the full question list and can skip values.
                int no = 1;
                foreach (Question question in questions)
                {
                    if (question.QuestionType == questionType)
                    {
                        QuestionColumn qCol = new QuestionColumn();
                        qCol.No = no;
                        qCol.Question = question;
                        // items must not be null when any question matches questionType, or this
                        // throws.
                        List<QuestionItem> qCols = items.FindAll(
                            delegate(QuestionItem value) { return value != null ? value.QuestionRowID == qCol.QuestionRowID : false; });
                        if (qCols != null && qCols.Count > 0)
                        {
                            // Items were matched to this column by QuestionRowID with ==, so the
                            // match is case-sensitive.
                            foreach (QuestionItem item in qCols)
                            {
                                // ItemType 1 is the question item, 2 the answer item and 0 a
                                // choice. If an item type repeats, the last one wins.
                                if (item.ItemType == 1)
                                {
                                    qCol.QuestionItem = item;
                                }
                                else if (item.ItemType == 2)
                                {
                                    qCol.AnswerItem = item;
                                }
                                else if (item.ItemType == 0)
                                {
                                    qCol.ChoiceItems.Add(item);
                                }
                            }
                        }
                        // A matching question gets a column even when no items belong to it; every
                        // answer to it then scores 0.
                        columns.Add(qCol);
                    }
                    no++;
                }
            }

            //Rows setup
            if (registers != null && registers.Count > 0)
            {
                // Row numbers start at 1 and grow only when a new RegisterRowID appears, so No
                // follows the order in which each ID first shows up in registers.
                int no = 1;
                RegisterRow row = null;
                foreach (RegisterAnswer register  in registers)
                {
                    // Rows with an empty RegisterRowID are skipped. A null ID passes this test.
                    if (register == null || register.RegisterRowID == string.Empty) { continue; }
                    // Answers are grouped into one row per RegisterRowID. Searching with Find
                    // makes this quadratic in the number of answers.
                    row = rows.Find(
                        delegate(RegisterRow value) { return value != null ? value.RegisterRowID == register.RegisterRowID : false; });
                    // The row lookup compares RegisterRowID with ==, so IDs that differ only in
                    // case make separate rows. A new row copies its address, card, client, name
                    // and team from the first answer seen for that ID; later answers with the same
                    // ID do not change them.
                    if (row == null)
                    {
                        row = new RegisterRow();
                        row.No = no;
                        row.RegisterRowID = register.RegisterRowID;
                        row.Address = register.Address;
                        row.CardID = register.CardID;
                        row.ClientID = register.ClientID;
                        row.FullName = register.FullName;
                        // TotalScore stays zero here and is only raised in the scoring pass below.
                        row.TotalScore = decimal.Zero;
                        row.Teams = register.Teams;
                        rows.Add(row);                        
                        no++;
                    }                   
                    AnswerData data = new AnswerData();
                    data.RegisterAnswer = register;
                    data.Score = decimal.Zero;
                    // RegisterRow.Add ignores data whose question ID is empty and replaces an
                    // earlier answer to the same question, so only the last answer per question in
                    // each row gets scored.
                    row.Add(data);
                }
            }

            //Asigned score value;
            foreach (QuestionColumn column in columns)
            {
                string questionID = column.QuestionRowID;
                foreach (RegisterRow row in rows)
                {
                    bool result = false;
                    // A row with no answer to this column's question gets nothing for it and its
                    // total is left as it was.
                    if (row.Contains(questionID))
                    {
                        // Each answer gets one score, taken from the first rule that matches. The
                        // AnswerItem's ChoiceValue is used when the answer equals its SortOrder,
                        // else the first choice whose SortOrder equals the answer, else the
                        // QuestionItem's ChoiceValue, else zero. For example, with an AnswerItem
                        // at SortOrder 3 and a choice at SortOrder 1, answer 3 scores the
                        // AnswerItem value, 1 the choice value and 5 the QuestionItem value. Both
                        // sides go through Convert.ToInt32, which rounds a decimal to the nearest
                        // integer with ties to even, so 2.5 compares as 2.
                        AnswerData data = row[questionID];
                        if (data != null)
                        {
                            //Answer item
                            if (column.AnswerItem != null && Convert.ToInt32(data.Answer) == Convert.ToInt32(column.AnswerItem.SortOrder))
                            {
                                data.Score = column.AnswerItem.ChoiceValue;
                                result = true;
                            }

                            //Choice items
                            if (!result && column.ChoiceItems != null && column.ChoiceItems.Count > 0)
                            {
                                foreach (QuestionItem item in column.ChoiceItems)
                                {
                                    // The loop stops at the first hit, so if two choice items
                                    // share a SortOrder, the one earlier in the item list sets the
                                    // score.
                                    if (Convert.ToInt32(data.Answer) == Convert.ToInt32(item.SortOrder))
                                    {
                                        data.Score = item.ChoiceValue;
                                        result = true;
                                        break;
                                    }
                                }
                            }

                            //Ask item
                            if (!result && column.QuestionItem != null)
                            {
                                // Reached only when neither the answer item nor any choice
                                // matched. With no QuestionItem either, Score keeps the zero it
                                // was given when the AnswerData was created.
                                data.Score = column.QuestionItem.ChoiceValue;
                                result = true;
                            }
                            // The total adds every scored answer, including 0s, only for questions
                            // of the requested type.
                            row.TotalScore += data.Score;

                        }
                    }
                }
            }

            // Both fields are replaced together in one locked step; the getters return whichever
            // lists are current at the time of the call.
            lock (this)
            {
                _columns = columns;
                _rows = rows;
            }

        }

        /// <summary>
        /// 問題欄
        /// </summary>
        public List<QuestionColumn> Columns
        {
            get { return _columns; }
        }
        /// <summary>
        /// 註冊者答題列
        /// </summary>
        public List<RegisterRow> Rows
        {
            get { return _rows; }
        }
    }

    /// <summary>
    /// 問題欄包含一個問題集合
    /// </summary>
    public class QuestionColumn
    {
        /// <summary>
        /// No is the question's position in the full question list passed to Setup, starting at 1,
        /// not its position among the columns.
        /// </summary>
        private int _no;        
        private Question _qustion;
        private QuestionItem _qustionItem;
        private QuestionItem _answerItem;

        /// <summary>
        /// Created empty with the column and exposed without a setter. Setup adds to it the items
        /// whose ItemType is 0, in the order they appear in the item list.
        /// </summary>
        private List<QuestionItem> _choiceItems = new List<QuestionItem>();
        
        public QuestionColumn()
        { }
        ~QuestionColumn()
        {
            _qustion = null;
            _qustionItem = null;
            _choiceItems = null;
            _answerItem = null;
        }

        /// <summary>
        /// 題項列序
        /// </summary>
        public int No
        {
            get { return _no; }
            set { _no = value; }
        }
        /// <summary>
        /// 題項代號
        /// </summary>
        public string QuestionRowID
        {
            // Derived from the assigned Question rather than stored, so it is empty until Question
            // is set and changes along with Question.
            get
            {
                if (_qustion == null)
                {
                    return string.Empty;
                }
                else
                {
                    return _qustion.QuestionRowID;
                }
            }
        }
        /// <summary>
        /// 問題
        /// </summary>
        public Question Question
        {
            get { return _qustion; }
            set { _qustion = value; }
        }
        /// <summary>
        /// 問項
        /// </summary>
        public QuestionItem QuestionItem
        {
            get { return _qustionItem; }
            set { _qustionItem = value; }
        }
        public QuestionItem AnswerItem
        {
            get { return _answerItem; }
            set { _answerItem = value; }
        }
        public List<QuestionItem> ChoiceItems
        {
            get { return _choiceItems; }
        }
    }
    /// <summary>
    /// 問題行包含一個答題結果集合
    /// </summary>
    public class RegisterRow
    {
        /// <summary>
        /// No, the identity fields and TotalScore are filled in by ReportModel.Setup. The string
        /// fields start as empty strings rather than null.
        /// </summary>
        private int _no;
        private decimal _totalScore;
        private string _fullName = string.Empty;  
        private string _cardId = string.Empty;
        private string _clientID = string.Empty;
        private string _address = string.Empty;
        private string _registerRowID = string.Empty;
        private string _teams = string.Empty;

        /// <summary>
        /// One AnswerData per question row ID. A second answer for the same question replaces the
        /// first.
        /// </summary>
        private Dictionary<string, AnswerData> _caches = new Dictionary<string, AnswerData>();

        public RegisterRow()
        { }
        ~RegisterRow()
        {
            if (_caches != null)
            {
                _caches.Clear();
            }
            _caches = null;
        }
        /// <summary>
        /// 加入答題資料
        /// </summary>
        /// <param name="value"></param>
        public void Add(AnswerData value) 
        {
            // Data with no question ID is ignored. A finalized row has null caches and silently
            // takes nothing.
            if (value == null || value.QuestionRowID == string.Empty || _caches==null) { return; }
            if (!_caches.ContainsKey(value.QuestionRowID))
            {
                _caches.Add(value.QuestionRowID, value);
            }
            else
            {
                _caches[value.QuestionRowID] = value;
            }
        }
        /// <summary>
        /// 清空所有答題資料
        /// </summary>
        public void Clear()
        {
            if (_caches != null)
            {
                _caches.Clear();
            }
        }
        /// <summary>
        /// 確認是否已包含指定題
        /// </summary>
        /// <param name="questionRowID">題項代號</param>
        /// <returns>真假值</returns>
        public bool Contains(string questionRowID)
        {
            // After the finalizer has cleared the caches, every ID reads as absent instead of
            // throwing.
            if (_caches == null)
            {
                return false;
            }
            return _caches.ContainsKey(questionRowID);
        }
        /// <summary>
        /// 排序號碼
        /// </summary>
        public int No
        {
            get { return _no; }
            set { _no = value; }
        }
        /// <summary>
        /// 全名
        /// </summary>
        public string FullName
        {
            get { return _fullName; }
            set { _fullName = value; }
        }
        /// <summary>
        /// 卡片代號
        /// </summary>
        public string CardID
        {
            get { return _cardId; }
            set { _cardId = value; }
        }
        /// <summary>
        /// 客戶代號
        /// </summary>
        public string ClientID
        {
            get { return _clientID; }
            set { _clientID = value; }
        }
        /// <summary>
        /// 設備位址
        /// </summary>
        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }
        /// <summary>
        /// 客戶註冊代號
        /// </summary>
        public string RegisterRowID
        {
            get { return _registerRowID; }
            set { _registerRowID = value; }
        }
        /// <summary>
        /// 總分
        /// </summary>
        public decimal TotalScore
        {
            get { return _totalScore; }
            set { _totalScore = value; }
        }
        /// <summary>
        /// 小組名稱
        /// </summary>
        public string Teams
        {
            get { return _teams; }
            set { _teams = value; }
        }
        /// <summary>
        /// 單項答題
        /// </summary>
        /// <param name="questionRowID">題項代號</param>
        /// <returns></returns>
        public AnswerData this[string questionRowID] 
        {
            get 
            {
                // Unlike Contains, this does not check for null caches.
                if (!_caches.ContainsKey(questionRowID))
                {
                    // A question this row never answered reads as null, which is why Setup checks
                    // the result for null as well as calling Contains.
                    return null;
                }
                return _caches[questionRowID]; 
            }
        }
    }

    /// <summary>
    /// Pairs one RegisterAnswer with the score given to it. QuestionRowID, Answer and Difftime are
    /// read through to that answer on each access and return an empty string or zero while no
    /// answer is set.
    /// </summary>
    public class AnswerData
    {
        private RegisterAnswer _registerItem;
        /// <summary>
        /// Defaults to zero. Nothing in this class computes it; ReportModel.Setup writes it during
        /// scoring.
        /// </summary>
        private decimal _score;
        
        public AnswerData()
        { }
        ~AnswerData()
        {
            _registerItem = null;
        }
        public RegisterAnswer RegisterAnswer
        {
            get { return _registerItem; }
            set { _registerItem = value; }
        }
        public string QuestionRowID
        {
            get {
                if (_registerItem == null)
                {
                    return string.Empty;
                }
                return _registerItem.QuestionRowID; 
            }
        }
        public decimal Answer
        {
            get {
                if (_registerItem == null)
                {
                    // Missing answer data reads as answer 0, which then scores against any item
                    // whose SortOrder is 0.
                    return decimal.Zero;
                }
                return _registerItem.AnswerValue; 
            }
        }
        public string Difftime
        {
            get {
                if (_registerItem == null)
                {
                    return string.Empty;
                }
                return _registerItem.Difftime ;
            }
        }
        public decimal Score
        {
            get { return _score; }
            set { _score = value; }
        }
    }
}
