/*
 * Holds one responder's register record, answer record and question slide, and exposes their
 * fields as properties that announce changes through RaisePropertyChanged. Each record is created
 * the first time it is read. SyncDbItems copies the slide's question row id and the register's row
 * id into the answer and formats the registration time whenever a record is replaced or reset.
 * Group and Address are normalized together and form the key used by Equals and GetHashCode.
 * AnswerText turns the raw answer into decimal, int and display forms. NeedToSaveRegister and
 * NeedToSaveAnswer decide from these fields whether anything should be stored.
 */
using System;

using SysLib;
using SysLib.Utils;
using TelreTor.Domains;

namespace TelreTor.Models
{
    /// <summary>
    /// 對答物件資料模型
    /// </summary>
    public class QARegister : QAModelBase
    {
        /// <summary>
        /// Register record behind Group, Address, IDCard and the other register properties;
        /// DbRegister creates it on first read.
        /// </summary>
        private Register _dbRegister = null;
        /// <summary>
        /// Answer record behind the answer properties; DbAnswer creates it on first read.
        /// </summary>
        private Answer _dbAnswer = null;
        /// <summary>
        /// Slide whose QuestionRowID SyncDbItems copies into the answer.
        /// </summary>
        private QuestionSlide _qslide = null;
        /// <summary>
        /// Copy of the slide's QuestionRowID, or empty when there is no slide.
        /// </summary>
        private string _questionRowId = String.Empty;

        /// <summary>
        /// Register LastUpdated as "yyyy/MM/dd HH:mm:ss.fff" text, kept empty while the register
        /// has neither a card id nor a full name.
        /// </summary>
        private string _registerDateTime = String.Empty;
        /// <summary>
        /// Raw answer text as set, and the form shown to users derived from it by AnswerText.
        /// </summary>
        private string _answer = String.Empty;
        private string _displayText = string.Empty;

        private bool _block = false;
        private bool _outofrange = false;
        /// <summary>
        /// Numeric forms of the answer; both are zero when the text is not numeric.
        /// </summary>
        private decimal _dAnswer = 0m;
        private int _iAnswer = 0;

        /// <summary>
        /// 資料模型
        /// </summary>
        public QARegister()
        {
        }

        /// <summary>
        /// 釋放資源
        /// </summary>
        ~QARegister()
        {
            _qslide = null;
            _dbRegister = null;
            _dbAnswer = null;
        }

        /// <summary>
        /// 是否相同
        /// </summary>
        /// <param name="obj">對答物件</param>
        /// <returns>傳回true為相同、false為不同</returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            // Any object whose hash code matches counts as equal; for example, two registers in
            // group "A" at address "01" compare equal whatever their other fields hold.
            return this.GetHashCode() == obj.GetHashCode();
        }

        /// <summary>
        /// 取得雜湊值
        /// </summary>
        /// <returns>傳回雜湊值</returns>
        public override int GetHashCode()
        {
            // Example key "A_01". Reading Group and Address creates the register record if it is
            // missing.
            string hashKey = String.Format("{0}_{1}", this.Group, this.Address);
            return hashKey.GetHashCode();
        }

        /// <summary>
        /// 同步DB模型中相對的資料欄位
        /// </summary>
        private void SyncDbItems()
        {
            // QARegister
            _questionRowId = _qslide == null ? String.Empty : _qslide.QuestionRowID;

            // 會員識別資訊
            if (_dbRegister != null)
            {
                // SyncDbItems reads the fields, not the lazy properties, so syncing never creates
                // a missing record. The registration time is shown only once a card id or full
                // name exists.
                if ((!string.IsNullOrEmpty(_dbRegister.CardID)) ||
                   (!string.IsNullOrEmpty(_dbRegister.FullName)))
                {
                    _registerDateTime = _dbRegister.LastUpdated.ToString("yyyy/MM/dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                }
                else
                {
                    _registerDateTime = string.Empty;
                }
            }

            // 會員對答資訊
            if (_dbAnswer != null)
            {
                // The answer always follows the current slide; with no slide its question row id
                // becomes empty.
                if (_dbAnswer.QuestionRowID != _questionRowId)
                {
                    _dbAnswer.QuestionRowID = _questionRowId;
                }

                if (_dbRegister != null)
                {
                    if (_dbAnswer.RegisterRowID != _dbRegister.RegisterRowID)
                    {
                        _dbAnswer.RegisterRowID = _dbRegister.RegisterRowID;
                    }
                }
                else
                {
                    // With no register the answer's register link is cleared; _registerDateTime
                    // keeps its last value.
                    _dbAnswer.RegisterRowID = String.Empty;
                }
            }
        }

        /// <summary>
        /// 比較兩物件是否具有相同屬性值
        /// 不比較ID相關的
        /// </summary>
        /// <param name="source">QARegister物件來源</param>
        /// <returns>結果</returns>
        public bool PropertiesEquals(QARegister source)
        {
            // Sixteen properties are compared, including the id and row id fields; reading them
            // creates any missing records on both objects.
            if (source == null) return false;

            int result = 0;

            // Each difference adds one, so the result is true only when the count stays zero.
            if (this.Address != source.Address) result++;
            if (this.AnswerDateTime != source.AnswerDateTime) result++;
            if (this.Difftime != source.Difftime) result++;
            if (this.AnswerText != source.AnswerText) result++;
            if (this.Blocked != source.Blocked) result++;
            if (this.OutOfRange != source.OutOfRange) result++;
            if (this.Gender != source.Gender) result++;
            if (this.IDCard != source.IDCard) result++;
            if (this.Name != source.Name) result++;
            if (this.RegisterDateTime != source.RegisterDateTime) result++;
            if (this.QuestionRowID != source.QuestionRowID) result++;
            if (this.AnswerID != source.AnswerID) result++;
            if (this.AnswerNo != source.AnswerNo) result++;
            if (this.RegisterRowID != source.RegisterRowID) result++;
            if (this.RegisterID != source.RegisterID) result++;
            if (this.Teams != source.Teams) result++;

            return result == 0;
        }

        /// <summary>
        /// 複製資料
        /// </summary>
        /// <param name="source">QARegister物件來源</param>
        public void Clone(QARegister source)
        {
            // Group is copied before Address, so the copied address is formatted against the
            // source's group.
            this.Group = source.Group;
            this.Address = source.Address;
            this.AnswerDateTime = source.AnswerDateTime;
            this.Difftime = source.Difftime;
            // AnswerText is copied before Blocked, so if this register is already blocked the text
            // is not copied.
            this.AnswerText = source.AnswerText;
            this.Blocked = source.Blocked;
            this.OutOfRange = source.OutOfRange;
            // Gender passes through its string form, so the byte value round-trips through
            // Convert.ToByte.
            this.Gender = source.Gender;
            this.IDCard = source.IDCard;
            this.Name = source.Name;
            this.RegisterDateTime = source.RegisterDateTime;
            // The QuestionRowID setter writes _dbAnswer directly; the AnswerDateTime and Difftime
            // setters above have already created it through DbAnswer.
            this.QuestionRowID = source.QuestionRowID;
            this.AnswerID = source.AnswerID;
            this.AnswerNo = source.AnswerNo;
            this.RegisterRowID = source.RegisterRowID;
            this.RegisterID = source.RegisterID;
            this.Teams = source.Teams;
        }

        /// <summary>
        /// 依群組型態來回復位址字串
        /// </summary>
        /// <param name="group">群組</param>
        /// <param name="address">位址</param>
        /// <returns>新的位址字串</returns>
        public string ReformatAddress(string group, string address)
        {
            string result = address;
            if (string.IsNullOrEmpty(group) ||
                group == "-" ||
                string.IsNullOrEmpty(address) ||
                address == "-")
            {
                // A null, empty or "-" group or address is returned unchanged.
                return result;
            }

            // This tests the stored group, not the group argument; in the Group and Address
            // setters both hold the same value.
            if (this.Group == "X")
            {
                return result;
            }
            else if (group == "N")
            {
                // Group "N" pads short integers to three digits: "7" becomes "007" and "12"
                // becomes "012", while "123" stays as it is.
                if (address.Length < 3 && StringUtils.IsInteger(address))
                {
                    result = Convert.ToInt32(address).ToString("D3");
                }
            }
            else
            {
                if (address.Length < 2 && StringUtils.IsInteger(address))
                {
                    // Other groups pad to two digits: "7" becomes "07" and "12" stays. The group
                    // tests here are case-sensitive.
                    result = Convert.ToInt32(address).ToString("D2");
                }
            }

            return result;
        }

        /// <summary>
        /// 更新資料模型，ID相關欄位
        /// </summary>
        /// <param name="slide">QuestionSlide物件</param>
        public void Update(QuestionSlide slide)
        {
            lock (this)
            {
                _qslide = slide;
            }
            // The sync refreshes the cached question row id and pushes it into the answer; a null
            // slide clears it.
            SyncDbItems();
        }

        /// <summary>
        /// 更新資料模型，ID相關欄位
        /// </summary>
        /// <param name="register">Register物件</param>
        public void Update(Register register)
        {
            lock (this)
            {
                _dbRegister = register;
            }
            // The sync reformats the registration time and links the answer to this register's row
            // id.
            SyncDbItems();
        }

        /// <summary>
        /// 更新資料模型，ID相關欄位
        /// </summary>
        /// <param name="answer">Answer物件</param>
        public void Update(Answer answer)
        {
            lock (this)
            {
                _dbAnswer = answer;
            }
            // No sync is run here, so the new answer's question and register row ids are not
            // refreshed until a later sync. The text write is ignored while Blocked.
            if (_dbAnswer != null)
            {
                this.AnswerText = _dbAnswer.AnswerValue.ToString();
            }
            else
            {
                this.AnswerText = string.Empty;
            }
        }


        /// <summary>
        /// 重設序號
        /// 產生新單前
        /// </summary>
        public void ResetId()
        {
            //---------------------------------------------------
            // 清答案序號
            //---------------------------------------------------
            if (this.DbRegister != null)
            {
                // DbRegister and DbAnswer create any missing record, so both exist afterwards.
                // Only counters and times are cleared; row ids stay.
                _dbRegister.RegisterID = 0;
            }
            if (this.DbAnswer != null)
            {
                _dbAnswer.AnswerID = 0;
                _dbAnswer.AnswerNo = 0;

                _dbAnswer.AnswerDateTime = String.Empty;
                _dbAnswer.Difftime = String.Empty;
            }

            //---------------------------------------------------
            // 強制更新
            //---------------------------------------------------
            SyncDbItems();
        }

        /// <summary>
        /// 清除答案
        /// 答案歸零
        /// </summary>
        public void ClearAnswer()
        {
            //---------------------------------------------------
            // 清答案序號
            //---------------------------------------------------
            if (this.DbAnswer != null)
            {
                // The same answer fields as in ResetId are cleared, but the register id is kept.
                _dbAnswer.AnswerID = 0;
                _dbAnswer.AnswerNo = 0;

                _dbAnswer.AnswerDateTime = String.Empty;
                _dbAnswer.Difftime = String.Empty;
            }

            // Ignored while Blocked. Empty text always takes the non-numeric path, because
            // Convert.ToDecimal throws on an empty string, so the stored AnswerValue keeps its old
            // value.
            AnswerText = String.Empty;
            
            //---------------------------------------------------
            // 強制更新
            //---------------------------------------------------
            SyncDbItems();
        }

        /// <summary>
        /// Register
        /// 會員識別信息
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Register DbRegister
        {
            get
            {
                if (_dbRegister == null)
                {
                    lock (this)
                    {
                        // Every new register gets a fresh GUID row id.
                        _dbRegister = ObjectFactory.Create<Register>();
                        _dbRegister.RegisterRowID = Guid.NewGuid().ToString();
                    }
                    // The sync runs after the row id is set, so an existing answer picks up this
                    // register's row id.
                    SyncDbItems();
                }

                return _dbRegister;
            }
        }

        /// <summary>
        /// Answer
        /// 會員對答信息
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Answer DbAnswer
        {
            get
            {
                if (_dbAnswer == null)
                {
                    lock (this)
                    {
                        _dbAnswer = ObjectFactory.Create<Answer>();
                    }
                    // The sync fills the new answer's question and register row ids from the slide
                    // and register it already has.
                    SyncDbItems();
                }

                return _dbAnswer;
            }
        }

        /// <summary>
        /// QuestionSlide
        /// 詴題卡片信息
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public QuestionSlide QuestionSlide
        {
            get
            {
                if (_qslide == null)
                {
                    lock (this)
                    {
                        _qslide = new QuestionSlide();
                    }
                    // The sync reads the new slide's QuestionRowID into the cache and the answer.
                    SyncDbItems();
                }

                return _qslide;
            }
        }

        /// <summary>
        /// db.Register.GroupName
        /// </summary>
        public string Group
        {
            get
            {
                return this.DbRegister.GroupName;
            }
            set
            {
                // Nothing happens when the value is unchanged, including no notification.
                if (this.DbRegister.GroupName != value)
                {
                    this.DbRegister.GroupName = value;
                    // The group is stored before the address is reformatted, so padding follows
                    // the new group; for example group "N" turns address "7" into "007", and
                    // Address may raise its own notification.
                    this.Address = ReformatAddress(value, this.DbRegister.Address);
                    // ClientID is refreshed after the address so it holds the final Group+Address
                    // value, for example "N007".
                    this.DbRegister.ClientID = this.TelreTorID;
                    this.RaisePropertyChanged("Group");
                }

            }
        }

        /// <summary>
        /// db.Register.Address
        /// </summary>
        public string Address
        {
            get
            {
                return this.DbRegister.Address;
            }
            set
            {
                // The comparison uses the padded value, so setting "3" on an "A" register already
                // holding "03" changes nothing.
                string newAddress = this.ReformatAddress(this.DbRegister.GroupName, value);
                if (this.DbRegister.Address != newAddress)
                {
                    this.DbRegister.Address = newAddress;
                    // Example: group "A" with "3" stores "03" and sets ClientID to "A03".
                    this.DbRegister.ClientID = this.TelreTorID;
                    this.RaisePropertyChanged("Address");
                }
            }
        }

        /// <summary>
        /// db.Register.CardID
        /// </summary>
        public string IDCard
        {
            get
            {
                return this.DbRegister.CardID;
            }
            set
            {
                if (this.DbRegister.CardID != value)
                {
                    this.DbRegister.CardID = value;
                    this.RaisePropertyChanged("IDCard");
                }
            }
        }

        /// <summary>
        /// db.Register.Teams
        /// </summary>
        public string Teams
        {
            get
            {
                return this.DbRegister.Teams;
            }
            set
            {
                if (this.DbRegister.Teams != value)
                {
                    this.DbRegister.Teams = value;
                    this.RaisePropertyChanged("Teams");
                }

            }
        }

        /// <summary>
        /// db.Register.Gender
        /// </summary>
        public string Gender
        {
            get
            {
                // The byte is exposed as its decimal text.
                return this.DbRegister.Gender.ToString();
            }
            set
            {
                // Convert.ToByte turns null into 0 and throws on text that is not a whole number
                // from 0 to 255.
                byte sex = Convert.ToByte(value);
                if (this.DbRegister.Gender != sex)
                {
                    this.DbRegister.Gender = sex;
                    this.RaisePropertyChanged("Gender");
                }
            }
        }

        /// <summary>
        /// db.Register.FullName
        /// 全名
        /// </summary>
        public string Name
        {
            get
            {
                return this.DbRegister.FullName;
            }
            set
            {
                if (this.DbRegister.FullName != value)
                {
                    this.DbRegister.FullName = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// ID 組合 = Group + Address 顯示用
        /// 字串組合
        /// </summary>
        public string TelreTorID
        {
            get
            {
                // Plain concatenation of the stored group and the padded address, for example "N"
                // + "007".
                return this.Group + this.Address;
            }
        }

        /// <summary>
        /// db.Register.LastUpdated
        /// </summary>
        public string RegisterDateTime
        {
            get
            {
                return _registerDateTime;
            }
            set
            {
                // This setter raises no property change, and a later SyncDbItems may replace the
                // text with the register's formatted LastUpdated.
                if (_registerDateTime != value)
                {
                    _registerDateTime = value;
                    // Only an existing register is updated; this setter never creates one.
                    if (_dbRegister != null && _registerDateTime != string.Empty)
                    {
                        try
                        {
                            // 依先前開發指定的時間格式解析
                            _dbRegister.LastUpdated = DateTime.ParseExact(_registerDateTime, "yyyy/MM/dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        }
                        catch
                        {
                            // 若無法解析 就先當做現時時間回復
                            _dbRegister.LastUpdated = DateTime.Now;
                            // Unparseable text, null included, ends as the current time in the
                            // same format.
                            _registerDateTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// db.Register.RegisterID
        /// </summary>
        public int RegisterID
        {
            get
            {
                return this.DbRegister.RegisterID;
            }
            private set
            {
                // The private id setters raise no notifications; Clone uses them to copy ids.
                if (this.DbRegister.RegisterID != value)
                {
                    this.DbRegister.RegisterID = value;
                }
            }
        }

        /// <summary>
        /// db.Register.RegisterRowID
        /// </summary>
        public string RegisterRowID
        {
            get
            {
                return this.DbRegister.RegisterRowID;
            }
            private set
            {
                if (this.DbRegister.RegisterRowID != value)
                {
                    this.DbRegister.RegisterRowID = value;
                }
            }
        }

        /// <summary>
        /// db.Answer.QuestionRowID
        /// </summary>
        public string QuestionRowID
        {
            get
            {
                // Creates the answer if it is missing, like the other answer properties.
                return this.DbAnswer.QuestionRowID;
            }
            private set
            {
                // This setter uses _dbAnswer directly rather than DbAnswer.
                if (_dbAnswer.QuestionRowID != value)
                {
                    _dbAnswer.QuestionRowID = value;
                }
            }
        }

        /// <summary>
        /// db.Answer.AnswerID
        /// </summary>
        public int AnswerID
        {
            get
            {
                return this.DbAnswer.AnswerID;
            }
            private set
            {
                if (this.DbAnswer.AnswerID != value)
                {
                    this.DbAnswer.AnswerID = value;
                }
            }
        }

        /// <summary>
        /// db.Answer.AnswerNo
        /// </summary>
        public int AnswerNo
        {
            get
            {
                return this.DbAnswer.AnswerNo;
            }
            private set
            {
                if (this.DbAnswer.AnswerNo != value)
                {
                    this.DbAnswer.AnswerNo = value;
                }
            }
        }

        /// <summary>
        /// db.Answer.AnswerDateTime
        /// </summary>
        public string AnswerDateTime
        {
            get
            {
                return this.DbAnswer.AnswerDateTime;
            }
            set
            {
                // AnswerDateTime and Difftime raise no property change.
                if (this.DbAnswer.AnswerDateTime != value)
                {
                    this.DbAnswer.AnswerDateTime = value;
                }
            }
        }

        /// <summary>
        /// db.Answer.Difftime
        /// </summary>
        public string Difftime
        {
            get
            {
                return this.DbAnswer.Difftime;
            }
            set
            {
                if (this.DbAnswer.Difftime != value)
                {
                    this.DbAnswer.Difftime = value;
                }
            }
        }

        /// <summary>
        /// db.Answer.AnswerValue 答題內容讀寫
        /// I/O 0/1
        /// DB result要是數字欄位
        /// 先做轉型判斷，若非數字，就直接以字串方式處理
        /// </summary>
        public string AnswerText
        {
            get
            {
                return _answer;
            }
            set
            {
                // 監控到封鎖就離開
                if (Blocked) return;

                // Only a change of raw text reparses and notifies.
                if (_answer != value)
                {
                    _answer = value;

                    bool isNumber = false;
                    // Text that passes IsNumber but still fails Convert.ToDecimal falls back to
                    // the non-numeric path.
                    if (SysLib.Utils.StringUtils.IsNumber(_answer))
                    {
                        try
                        {
                            _dAnswer = Convert.ToDecimal(_answer);
                            isNumber = true;
                        }
                        catch (Exception)
                        {
                            _dAnswer = 0m;
                            isNumber = false;
                        }

                    }
                    if (isNumber)
                    {
                        _iAnswer = 0;
                        // Convert.ToInt32 rounds to the nearest even integer, so "2.5" gives 2 and
                        // "3.5" gives 4, and a value outside the int range throws here.
                        _iAnswer = Convert.ToInt32(_dAnswer);
                        // "5.0" equals 5 after rounding, so 5 is displayed; "2.5" does not equal
                        // 2, so GetProperValue formats the decimal.
                        if (_iAnswer == _dAnswer)
                        {
                            _displayText = _iAnswer.ToString();
                            this.RaisePropertyChanged("DisplayText");
                        }
                        else
                        {
                            _displayText = DecimalUtils.GetProperValue(_dAnswer).ToString();
                            this.RaisePropertyChanged("DisplayText");
                        }

                        // The stored AnswerValue is taken from the display text, not the raw text,
                        // so "5.0" is saved as 5.
                        decimal value1 = Convert.ToDecimal(_displayText);
                        if (value1 != this.DbAnswer.AnswerValue)
                        {
                            this.DbAnswer.AnswerValue = value1;
                        }
                    }
                    else
                    {
                        // Non-numeric text is shown as it is, and AnswerValue is left untouched.
                        _dAnswer = 0m;
                        _iAnswer = 0;

                        _displayText = _answer;
                        this.RaisePropertyChanged("DisplayText");
                    }
                    this.RaisePropertyChanged("AnswerText");
                }
            }
        }

        /// <summary>
        /// 以 decimal 方式取得答案內容
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public decimal AnswerAsDecimal
        {
            // 0 whenever the last accepted text was not numeric.
            get { return _dAnswer; }
        }

        /// <summary>
        /// 以 int 方式取得答案內容
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int AnswerAsInt
        {
            // The rounded value for fractional answers; 0 for non-numeric ones.
            get { return _iAnswer; }
        }

        /// <summary>
        /// 取得回應時顯示的答案內容
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string DisplayText
        {
            get { return _displayText; }
        }

        /// <summary>
        /// 識別中
        /// register.blocked=1
        /// </summary>
        public bool Blocked
        {
            get
            {
                return _block;
            }
            set
            {
                // While true, every AnswerText write is dropped, including those from ClearAnswer,
                // Update(Answer) and Clone.
                if (_block != value)
                {
                    _block = value;
                    this.RaisePropertyChanged("Blocked");
                }
            }
        }

        /// <summary>
        /// 逾時
        /// register.outofrange=1
        /// </summary>
        public bool OutOfRange
        {
            get
            {
                return _outofrange;
            }
            set
            {
                if (_outofrange != value)
                {
                    _outofrange = value;
                    this.RaisePropertyChanged("OutOfRange");
                }
            }
        }

        /// <summary>
        /// 是否需要儲存個人識別信息
        /// 當部分欄位存在時
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool NeedToSaveRegister
        {
            get
            {
                // A blank or "-" group or address never needs saving.
                if (this.Group == "-" ||
                    this.Group.Trim() == String.Empty)
                {
                    return false;
                }

                if (this.Address == "-" ||
                    this.Address.Trim() == String.Empty)
                {
                    return false;
                }

                // Groups "X" and "N", in any letter case, always need saving once they have an
                // address.
                if (this.Group.ToUpper() == "X" ||
                    this.Group.ToUpper() == "N")
                {
                    return true;
                }

                // Any other group needs saving when at least one of card id, name or answer is
                // non-blank and not "-"; for example, group "A", address "03", name "-", empty
                // card and answer "1" gives true.
                bool result = this.IDCard != "-" && this.IDCard.Trim() != String.Empty;
                result |= this.Name != "-" && this.Name.Trim() != String.Empty;
                result |= this.AnswerText != "-" && this.AnswerText.Trim() != String.Empty;

                return result;
            }
        }

        /// <summary>
        /// 是否需要儲存個人對答記錄
        /// 需要儲存個人識別資料作為前提條件
        /// 答案欄位存在時
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool NeedToSaveAnswer
        {
            get
            {
                // For example, group "X" with address "001" and an empty answer needs its register
                // saved but not an answer.
                if (!this.NeedToSaveRegister)
                {
                    return false;
                }

                if (this.AnswerText == "-" ||
                    this.AnswerText.Trim() == String.Empty)
                {
                    return false;
                }

                return true;
            }
        }
    }
}
