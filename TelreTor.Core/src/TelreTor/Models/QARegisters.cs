/*
 * Keeps the list of answer registers for one QAModel and merges incoming registration data,
 * answers and slides into it, keyed by group and address compared without regard to case. Every
 * Update overload first looks the key up with Find: a miss creates and appends a register and
 * reports Added through the model's collection callback, while a hit either updates fields and
 * reports Updated through the property callback or changes nothing. Reads go through ToArray,
 * which copies the list under the lock, so callers such as QAModel can loop over registers without
 * holding it.
 */
using System;
using System.Collections.Generic;

namespace TelreTor.Models
{
    /// <summary>
    /// QA Register collection, it is a container to store QA register data.
    /// </summary>
    public class QARegisters
    {
        /// <summary>
        /// Back reference that receives change notifications; left null only by the private
        /// constructor, and every callback checks it.
        /// </summary>
        private QAModel _model = null;
        /// <summary>
        /// The field is already initialised, so this lazy branch only runs after __registers has
        /// been set to null, as the finalizer does.
        /// </summary>
        private List<QARegister> _registers
        {
            get
            {
                if (__registers == null)
                {
                    lock (this)
                    {
                        __registers = new List<QARegister>();
                    }
                }
                return __registers;
            }
        }
        private List<QARegister> __registers = new List<QARegister>();

        private QARegisters()
        { }

        public QARegisters(QAModel model): this()
        {
            _model = model;
        }
        ~QARegisters()
        {
            // On finalization, clears the list, which still notifies the model, then drops both
            // references.
            this.Clear();
            __registers = null;
            _model = null;
        }

        private void OnRegisterPropetyChanged(QARegister register)
        {
            if (_model != null)
            {
                _model.OnRegisterPropetyChanged(register);
            }
        }
        private void OnRegisterCollectionChanged()
        {
            if (_model != null)
            {
                _model.OnRegisterCollectionChanged();
            }
        }
        /// <summary>
        /// 清空所有Register
        /// </summary>
        public void Clear()
        {
            _registers.Clear();
            OnRegisterCollectionChanged();
        }
        /// <summary>
        /// 寻找指定群組的特定Register
        /// </summary>
        /// <param name="groupName">指定群組</param>
        /// <param name="address">特定位址</param>
        /// <returns>找到的位址。找不到時為null</returns>
        public QARegister Find(string groupName, string address)
        {
            QARegister value = null;
            lock (this)
            {
                // Returns the first register whose Group and Address both equal the arguments
                // ignoring case, e.g. group "a" with address "01" matches a register stored as "A"
                // and "01"; null when none matches.
                value = _registers.Find(
                    delegate(QARegister val)
                    {
                        bool result1 = String.Compare(val.Group, groupName, true) == 0;
                        bool result2 = String.Compare(val.Address, address, true) == 0;
                        return result1 && result2;
                    });
            }
            return value;
        }
        public List<QARegister> FindAll(string groupName)
        {
            List<QARegister> value = null;
            lock (this)
            {
                // Returns a new list, empty when no register belongs to the group; the comparison
                // ignores case.
                value = _registers.FindAll(
                    delegate(QARegister val)
                    {
                        return String.Compare(val.Group, groupName, true) == 0;
                    });
            }
            return value;
        }
        

        /// <summary>
        /// 更新指定群組與位址的Register
        /// </summary>
        /// <param name="group">指定群組</param>
        /// <param name="address">指定位址</param>
        /// <param name="updateMode">異動模式。回傳異動(新增或更新)結果</param>
        /// <returns>異動的Register</returns>
        public QARegister Update(string group, string address, out ItemUpdateMode updateMode)
        {
            // This overload never changes an existing register: a hit returns it with updateMode
            // None, and a miss appends a register with only Group and Address set.
            updateMode = ItemUpdateMode.None;
            QARegister qaRegister = null;
            qaRegister = this.Find(group, address);

            if (qaRegister == null)
            {
                qaRegister = new QARegister();
                qaRegister.Group = group;
                qaRegister.Address = address;
                lock (this)
                {
                    _registers.Add(qaRegister);
                }
                updateMode = ItemUpdateMode.Added;

                this.OnRegisterCollectionChanged();
            }
            return qaRegister;
        }
        /// <summary>
        /// 更新指定群組與位址的Register
        /// </summary>
        /// <param name="group">指定群組</param>
        /// <param name="address">指定位址</param>
        /// <param name="idCard">身份證號</param>
        /// <param name="gender">性別</param>
        /// <param name="name">姓名</param>
        /// <param name="registerDateTime">被登錄的時間</param>
        /// <param name="updateMode">異動模式。回傳異動(新增或更新)結果</param>
        /// <returns>異動的Register</returns>
        public QARegister Update(string group, string address, string idCard, string gender, string name, string registerDateTime, out ItemUpdateMode updateMode)
        {
            updateMode = ItemUpdateMode.None;
            QARegister qaRegister = null;
            qaRegister = this.Find(group, address);

            if (qaRegister == null)
            {
                qaRegister = new QARegister();
                qaRegister.Group = group;
                qaRegister.Address = address;
                qaRegister.IDCard = idCard;
                // A null or empty gender is stored as "0", and the same normalised value is
                // compared on update, so an empty gender is no change against a stored "0".
                qaRegister.Gender = (gender == null || gender == string.Empty ? "0" : gender);
                qaRegister.Name = name;
                qaRegister.RegisterDateTime = registerDateTime;
                lock (this)
                {
                    _registers.Add(qaRegister);
                }
                updateMode = ItemUpdateMode.Added;

                this.OnRegisterCollectionChanged();
            }
            else
            {
                // Counts the fields that differ while the register is locked; only a non-zero
                // count reports Updated and notifies the model, so identical data yields None.
                int count = 0;
                lock (qaRegister)
                {
                    if (qaRegister.IDCard != idCard)
                    {
                        qaRegister.IDCard = idCard;
                        count++;
                    }
                    string gender_checked = (gender == null || gender == string.Empty ? "0" : gender);
                    if (qaRegister.Gender != gender_checked)
                    {
                        qaRegister.Gender = gender_checked;
                        count++;
                    }
                    if (qaRegister.Name != name)
                    {
                        qaRegister.Name = name;
                        count++;
                    }
                    if (qaRegister.RegisterDateTime != registerDateTime)
                    {
                        qaRegister.RegisterDateTime = registerDateTime;
                        count++;
                    }
                }
                if (count > 0)
                {
                    updateMode = ItemUpdateMode.Updated;
                    this.OnRegisterPropetyChanged(qaRegister);
                }


            }
            return qaRegister;
        }
        /// <summary>
        /// 更新指定群組與位址的Register
        /// </summary>
        /// <param name="group">指定群組</param>
        /// <param name="address">指定位址</param>
        /// <param name="answerText">問題的答案</param>
        /// <param name="answerDateTime">問題被回答時間</param>
        /// <param name="start">問題開始時間</param>
        /// <param name="updateMode">異動模式。回傳異動(新增或更新)結果</param>
        /// <returns>異動的Register</returns>
        public QARegister Update(string group, string address, string answerText, string answerDateTime, TimeSpan start, out ItemUpdateMode updateMode)
        {
            updateMode = ItemUpdateMode.None;
            QARegister qaRegister = null;

            // Only the time of day of the answer is used: the gap to start in seconds is formatted
            // with three integer and three decimal digits, e.g. answered at 10:00:05.25 with start
            // 10:00:00 gives "005.250".
            TimeSpan current_time = Convert.ToDateTime(answerDateTime).TimeOfDay;
            string timeLog = (current_time - start).TotalSeconds.ToString("000.000");

            qaRegister = this.Find(group, address);

            if (qaRegister == null)
            {
                qaRegister = new QARegister();
                qaRegister.Group = group;
                qaRegister.Address = address;
                qaRegister.AnswerText = answerText;
                qaRegister.AnswerDateTime = answerDateTime;
                qaRegister.Difftime = timeLog;
                lock (this)
                {
                    _registers.Add(qaRegister);
                }
                updateMode = ItemUpdateMode.Added;

                this.OnRegisterCollectionChanged();
            }
            else
            {
                int count = 0;
                // Same change counting as the registration overload, over the answer text, the
                // answer time and the computed gap.
                lock (qaRegister)
                {
                    if (qaRegister.AnswerText != answerText)
                    {
                        qaRegister.AnswerText = answerText;
                        count++;
                    }
                    if (qaRegister.AnswerDateTime != answerDateTime)
                    {
                        qaRegister.AnswerDateTime = answerDateTime;
                        count++;
                    }
                    if (qaRegister.Difftime != timeLog)
                    {
                        qaRegister.Difftime = timeLog;
                        count++;
                    }
                }
                if (count > 0)
                {
                    updateMode = ItemUpdateMode.Updated;
                    this.OnRegisterPropetyChanged(qaRegister);
                }
            }
            return qaRegister;
        }

        /// <summary>
        /// 製作QARegister陣列
        /// </summary>
        /// <returns>QARegister陣列</returns>
        public QARegister[] ToArray()
        {
            // Copy taken under the lock; later list changes do not affect the returned array,
            // though it holds the same register objects.
            QARegister[] values = null;
            lock (this)
            {
                values = _registers.ToArray();
            }
            return values;
        }
        /// <summary>
        /// Keeps registers whose group name is in the model's visible group list, compared with
        /// case, and whose Teams equals strTeams; passing "ALL" skips the team test. Returns an
        /// empty list when there are no registers or no model.
        /// </summary>
        public List<QARegister> GetVisibleRegisters(string strTeams)
        {
            List<QARegister> collection = new List<QARegister>();
            QARegister[] values = ToArray();
            if (values != null && values.Length > 0)
            {
                if (_model != null)
                {
                    List<String> visibleGroupName = _model.Groups.GetVisibleGroupNames();
                    foreach (QARegister register in values)
                    {
                        if (register != null)
                        {
                            if (visibleGroupName.Contains(register.Group))
                            {
                                if (register.Teams == strTeams || strTeams =="ALL")
                                {
                                    collection.Add(register);
                                }
                            }
                        }
                    }
                }
            }
            return collection;
        }
        public QARegister[] GetRegister()
        {
            // Same snapshot as ToArray.
            QARegister[] values = ToArray();
            return values;
        }
        /// <summary>
        /// 從容器中移除相符特定的Register
        /// </summary>
        /// <param name="group">指定群組</param>
        /// <param name="address">指定位址</param>
        public void Remove(string group, string address)
        {
            // Removes only the first match for the group and address, and notifies the model only
            // when something was removed.
            QARegister item = Find(group, address);
            if (item != null)
            {
                lock (this)
                {
                    _registers.Remove(item);
                }
                this.OnRegisterCollectionChanged();
            }
        }
        /// <summary>
        /// 同步問題，讓問題影像化輸出到Register容器
        ///         或是將正在顯示的問題指派的Register容器
        /// </summary>
        public void SyncQuestion()
        {
            // Each register gets the model's CurrentSlide, or null when there is no model; the
            // loop runs under the collection lock.
            if (_registers != null && _registers.Count > 0)
            {
                QuestionSlide slide = _model != null ? _model.CurrentSlide : null;
                lock (this)
                {
                    foreach (QARegister register in _registers)
                    {
                        register.Update(slide);
                    }
                }
            }
        }
        /// <summary>
        /// 依註冊代號尋找Register
        /// </summary>
        /// <param name="registerRowID">註冊代號</param>
        /// <returns>找到的Register。找不到時為null</returns>
        public QARegister Find(string registerRowID) 
        {
            // Looks up by RegisterRowID ignoring case; returns the first match or null.
            QARegister value = null;
            lock (this)
            {
                value = _registers.Find(
                    delegate(QARegister val)
                    {
                        return String.Compare(val.RegisterRowID, registerRowID, true) == 0;
                    });
            }
            return value;
        }

        /// <summary>
        /// 清空所有答案
        /// </summary>
        public void ClearAnswers()
        {
            // Clears the answer on every register under the lock; unlike Clear, it sends no change
            // notification to the model.
            if (_registers != null && _registers.Count > 0)
            {
                QuestionSlide slide = _model != null ? _model.CurrentSlide : null;
                lock (this)
                {
                    foreach (QARegister register in _registers)
                    {
                        register.ClearAnswer();
                    }
                }
            }
        }

        /// <summary>
        /// Merges a domain register by GroupName and Address. Unlike the field-comparing overloads,
        /// a hit is always reported as Updated and notified, even when no value changed; a null
        /// input returns null with None.
        /// </summary>
        public QARegister Update(TelreTor.Domains.Register register, out ItemUpdateMode updateMode)
        {
            QARegister qaRegister = null;
            updateMode = ItemUpdateMode.None;
            if (register == null) return qaRegister;
            qaRegister = this.Find(register.GroupName, register.Address);

            if (qaRegister == null)
            {
                qaRegister = new QARegister();
                qaRegister.Update(register);
                lock (this)
                {
                    _registers.Add(qaRegister);
                }
                updateMode = ItemUpdateMode.Added;

                this.OnRegisterCollectionChanged();
            }
            else
            {
                qaRegister.Update(register);
                updateMode = ItemUpdateMode.Updated;
                this.OnRegisterPropetyChanged(qaRegister);
            }
            return qaRegister;
        }
        /// <summary>
        /// Adds the given instance itself, not a copy, when no register with its Group and Address
        /// exists; otherwise returns the existing register untouched with updateMode None.
        /// </summary>
        public QARegister Update(QARegister register, out ItemUpdateMode updateMode)
        {
            QARegister qaRegister = null;
            updateMode = ItemUpdateMode.None;
            if (register == null) return qaRegister;
            qaRegister = this.Find(register.Group, register.Address);

            if (qaRegister == null)
            {
                qaRegister = register;
                lock (this)
                {
                    _registers.Add(qaRegister);
                }
                updateMode = ItemUpdateMode.Added;

                this.OnRegisterCollectionChanged();
            }
            return qaRegister;
        }
    }
}
