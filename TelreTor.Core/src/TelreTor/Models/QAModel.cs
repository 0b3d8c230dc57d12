/*
 * Keeps one shared question-answer model that owns the group and register collections, the
 * statistics counters and the active runtime manager. Callers pick a slide with AssignQA, which
 * prepares the manager's runtime unless play mode is on. Answers then arrive through LoadAnswers,
 * are matched to registers by row id and checked against the runtime's valid range, and the
 * statistic model is fetched again from the runtime. UpdateStatistic walks a snapshot of the
 * registers to recount devices, registrations, answers and blocks. The collections call back into
 * this model so each change bumps a counter in Statistics, and several multi-step updates lock on
 * the model instance.
 */
using System;
using System.Collections.Generic;
using TelreTor.Services;
using TelreTor.Domains;
using SysLib.Maths;

namespace TelreTor.Models
{
    /// <summary>
    /// 問答模型，管理所有Group、Register、QuestionSlide
    /// </summary>
    public class QAModel
    {
        /// <summary>
        /// Private so the only instance comes from Instance.
        /// </summary>
        private QAModel()
        { }
        /// <summary>
        /// On finalization, empties statistics, registers and groups through Clear.
        /// </summary>
        ~QAModel()
        {
            Clear();
        }

        #region 公用屬性
        /// <summary>
        /// 抓取模型類別的單一參考值(Singleton Pattern)
        /// </summary>
        public static QAModel Instance
        {
            get
            {
                // Created lazily on first read; later reads return the same object.
                if (_instance == null)
                {
                    lock (typeof(QAModel))
                    {
                        _instance = new QAModel();
                    }
                }
                return _instance;
            }
        }
        /// <summary>
        /// 目前正被指定在問答模型中的投影片。
        /// 當數據模型刷新後，可以確認顯示在此投影片，但不一定正在播放。
        /// </summary>
        public QuestionSlide CurrentSlide
        {
            // Set only by AssignQA; QARegisters.SyncQuestion reads it to push the slide to every
            // register.
            get { return _currentSlide;; }
        }
        /// <summary>
        /// 最後播放的按投影片
        /// </summary>
        public QuestionSlide LastPlaySlide
        {
            get { return _lastPlaySlide; }
            set { _lastPlaySlide = value; }
        }
        /// <summary>
        /// 目前問答執行器的管理類別
        /// </summary>
        public IQAServiceManager RuntimeManager
        {
            get { return _runtimeManager; }
            set
            {
                // Reassigning the same manager does nothing, so the runtime's Prepare runs only
                // when the reference changes; assigning null just stores it.
                if (_runtimeManager != value)
                {
                    SetRuntimeManager(value);
                }
            }
        }
        /// <summary>
        /// 代表目前問答系統是否正在啟動執行中的狀態
        /// </summary>
        public bool IsPlayed
        {
            // Raised by EnterPlayMode and lowered by ExitPlayMode; while true, AssignQA ignores
            // new slides.
            get { return _isPlayMode; }
        }
        public SysLib.Maths.StatisticModel GetStatisticModel()
        {
            // Returns whatever RebuildStatisticModel left: null before it runs, and null whenever
            // the manager's Info.Id is not 1 or 2.
            return _statModel;
        }
        public QAStatistic2DModel GetStatistic2DModel()
        {
            // Non-null only after RebuildStatisticModel ran with a manager whose Info.Id is 3.
            return _stat2DModel;
        }
        /// <summary>
        ///  重新興建目前正在投影的問題所指派的統計模型
        /// </summary>
        public void RebuildStatisticModel()
        {
            lock (this)
            {
                // Both models are reset first, so a manager that is missing, lacks Info or
                // Runtime, or has another Id leaves both null; at most one of the two is filled.
                _statModel = null;
                _stat2DModel = null;
                if(RuntimeManager!=null && RuntimeManager.Info!=null && RuntimeManager.Runtime!=null )
                {
                    // Id 1 or 2 asks the runtime for the one-dimensional model and Id 3 for the
                    // two-dimensional one; for example, Id 3 leaves GetStatisticModel returning
                    // null.
                    if(RuntimeManager.Info.Id == 1 || RuntimeManager.Info.Id == 2)
                    {
                        _statModel = RuntimeManager.Runtime.GetStatisticModel();
                    }
                    else if (RuntimeManager.Info.Id == 3)
                    {
                        _stat2DModel = RuntimeManager.Runtime.GetStatistic2DModel();                        
                    }
                }
            }
        }
        /// <summary>
        /// 目前Modal的統計資訊容器
        /// </summary>
        public QAStatistics Statistics
        {
            get {return _statistics;}
        }
        /// <summary>
        /// Created on first access and kept, so Statistics and the Clear path never read a null
        /// container.
        /// </summary>
        private QAStatistics _statistics
        {
            get
            {
                if (__statistics == null)
                {
                    __statistics = new QAStatistics();
                }
                return __statistics;
            }
        }
        /// <summary>
        /// Built lazily with a back reference to this model.
        /// </summary>
        public QAGroups _groups
        {
            get
            {
                if (__groups == null)
                {
                    lock (this)
                    {
                        __groups = new QAGroups(this);
                    }
                }
                return __groups;
            }
        }

        internal void OnGroupPropetyChanged(QAGroup group)
        {
            // Group notifications only bump the group change counter in Statistics; the group
            // argument is not used.
            this.Statistics.IncreaseGroupChangeCounter();
        }
        internal void OnGroupCollectionChanged()
        {
            this.Statistics.IncreaseGroupChangeCounter();
        }
        public QAGroups Groups
        {
            get
            {
                return _groups;
            }
        }
        /// <summary>
        /// Same lazy pattern as groups; QARegisters forwards its property and collection changes to
        /// the two register callbacks below.
        /// </summary>
        private QARegisters _registers
        {
            get
            {
                if (__registers == null)
                {
                    lock (this)
                    {
                        __registers = new QARegisters(this);
                    }
                }
                return __registers;
            }
        }
        internal void OnRegisterPropetyChanged(QARegister register)
        {
            // Called by QARegisters after an Update changes an existing register; increments the
            // register change counter.
            this.Statistics.IncreaseRegisterChangeCounter();
        }
        internal void OnRegisterCollectionChanged()
        {
            // Called by QARegisters after adding, removing or clearing registers.
            this.Statistics.IncreaseRegisterChangeCounter();
        }
        /// <summary>
        /// 同步問題，讓問題影像化輸出到Register容器
        /// </summary>
        public void UpdateQuestion()
        {
            // Copies CurrentSlide onto every register, so AssignQA has to run first for the
            // registers to get the new slide.
            _registers.SyncQuestion();
        }

        /// <summary>
        /// 從註冊資料啟動註冊器
        /// </summary>
        /// <param name="registers">註冊資料</param>
        public void LoadRegisters(List<TelreTor.Domains.Register> registers)
        {
            lock (this)
            {
                //Register ID reset
                QARegister[] oldRegisters = _registers.ToArray();
                if (oldRegisters != null)
                {
                    // Every existing register gets ResetId before the new data is merged in, even
                    // when registers is null or empty.
                    foreach (QARegister register in oldRegisters)
                    {
                        register.ResetId();
                    }
                }

                if (registers != null && registers.Count > 0)
                {
                    //load Register
                    QARegister qaRegister = null;
                    ItemUpdateMode updateMode = ItemUpdateMode.None;
                    // Each domain register is merged by group and address: a new QARegister is
                    // added when none matches, otherwise the existing one is updated from it.
                    foreach (TelreTor.Domains.Register register in registers)
                    {
                        qaRegister = _registers.Update(register, out updateMode);
                    }
                    if (oldRegisters != null)
                    {
                        // The old registers then go through the QARegister overload, which adds an
                        // instance only when no register with the same group and address is in the
                        // list and otherwise leaves the list as it is.
                        foreach (QARegister register in oldRegisters)
                        {
                            qaRegister = _registers.Update(register, out updateMode);                           
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 清除所有答案
        /// </summary>
        public void ClearAnswers()
        {
            _registers.ClearAnswers();
            // The statistic model is fetched again from the runtime after every clear.
            RebuildStatisticModel();
        }
        /// <summary>
        /// 載入答案
        /// </summary>
        /// <param name="answers">Answers</param>
        public void LoadAnswers(List<Answer> answers)
        {
            string timeLog = string.Empty;
            // Writes a timestamp to the console at the start, at each phase and at the end.
            timeLog = string.Format("Load answers process begin at : {0:HH:mm:ss.ffff}", DateTime.Now);
            Console.WriteLine(timeLog);
            

            if (answers != null && answers.Count > 0)
            {
                timeLog = string.Format("Load Answer Build cache at {0:HH:mm:ss.ffff}", DateTime.Now);
                Console.WriteLine(timeLog);

              

                // Works on one snapshot of the registers indexed by RegisterRowID; when two
                // registers share a row id, only the first is indexed and can receive an answer.
                QARegister[] registers = _registers.ToArray();
                Dictionary<string, QARegister> caches = new Dictionary<string, QARegister>();
                List<string> RegisterRowIDs = new List<string>();
                foreach (QARegister qaRegister in registers)
                {
                    if (!caches.ContainsKey(qaRegister.RegisterRowID))
                    {
                        caches.Add(qaRegister.RegisterRowID, qaRegister);                       
                    }                   
                }

                timeLog = string.Format("Load Answer assigned answers at {0:HH:mm:ss.ffff}", DateTime.Now);
                Console.WriteLine(timeLog);

                //Assigned Answers
                foreach (Answer answer in answers)
                {
                    QARegister register = null;
                    // Answers whose row id matches no register are skipped; a match is updated,
                    // checked against the runtime range and remembered as answered.
                    caches.TryGetValue(answer.RegisterRowID, out register);
                    if (register != null)
                    {
                        register.Update(answer);
                        this.CheckAnswer(register);
                        
                        RegisterRowIDs.Add(answer.RegisterRowID);
                    }
                }

                timeLog = string.Format("Load Answer clear unassigned answers at {0:HH:mm:ss.ffff}", DateTime.Now);
                Console.WriteLine(timeLog);

                //clear answers
                foreach (QARegister register in registers)
                {
                    // Any register that got no answer in this batch has its previous answer
                    // cleared, so the list passed in replaces the whole answer set; e.g. with
                    // registers R1 and R2 and a single answer for R1, R2 ends up with no answer.
                    if (!RegisterRowIDs.Contains(register.RegisterRowID))
                    {
                        register.ClearAnswer();
                    }
                }
                RegisterRowIDs.Clear();
                caches.Clear();

                timeLog = string.Format("Load Answer cache clear at {0:HH:mm:ss.ffff}", DateTime.Now);
                Console.WriteLine(timeLog);
                
                // Only this non-empty path fetches the statistic model again; a null or empty list
                // only clears the answers.
                RebuildStatisticModel();
            }
            else
            {
                //Clear answers
                _registers.ClearAnswers();
            }

            timeLog = string.Format("Load answers finished at : {0:HH:mm:ss.ffff}", DateTime.Now);
            Console.WriteLine(timeLog);
        }
        /// <summary>
        /// 检查测试的答案是否超过了合理范围，该范围通过了Runtime的定义来检查.
        /// </summary>
        /// <param name="register"></param>
        public void CheckAnswer(QARegister register)
        {
            // A null register is ignored.
            if (register == null) return;
            // An empty answer or "-" is never out of range; any other answer is out of range
            // unless the runtime accepts its decimal value, e.g. answer "7" with no runtime set
            // gives OutOfRange true.
            if (String.IsNullOrEmpty(register.AnswerText) || register.AnswerText == "-")
            {
                register.OutOfRange = false;
            }

            //check if OutOfRange
            else if (Instance.RuntimeManager != null && Instance.RuntimeManager.Runtime != null)
            {
                // Reads the manager through Instance, which is this same object because the
                // constructor is private.
                register.OutOfRange = !Instance.RuntimeManager.Runtime.IsValidAnswerValue(register.AnswerAsDecimal);
            }
            else
            {
                register.OutOfRange = true;
            }
        }
         /// <summary>
        /// 测试答案统计
        /// </summary>
        public void CheckAnswers()
        {
            string timeLog = string.Empty;
           
            timeLog = string.Format("Check answers process begin at : {0:HH:mm:ss.ffff}", DateTime.Now);
            Console.WriteLine(timeLog);
            
            // Checks run on a snapshot under the model lock, so a LoadRegisters call on this model
            // waits until all registers are checked.
            lock (this)
            {
                //Assigned Answers
                QARegister[] registers = _registers.ToArray();
                if (registers != null)
                {
                    foreach (QARegister register in registers)
                    {
                        CheckAnswer(register);
                    }
                }
            }

            timeLog = string.Format("Check answers finished at : {0:HH:mm:ss.ffff}", DateTime.Now);
            Console.WriteLine(timeLog);
        }
        /// <summary>
        /// 取得報名管理器 QURegisters
        /// </summary>
        public QARegisters Registers
        {
            get { return _registers; }
        }
        #endregion

        #region 功能方法

        /// <summary>
        /// 清空所有QAModel的動態物件
        /// </summary>
        public void Clear()
        {
            // Statistics are cleared first; clearing the registers then calls back into
            // OnRegisterCollectionChanged, which bumps the register counter on the just-cleared
            // Statistics.
            ClearStatistics();            
            ClearRegisters();
            ClearGroups();
        }
        private void ClearStatistics()
        {
            _statistics.Clear();
        }
        private void ClearGroups()
        {
            _groups.Clear();
        }
        private void ClearRegisters()
        {
            _registers.Clear();
        }
        /// <summary>
        /// 更新物件群組資訊
        /// </summary>
        private void RefreshGroups()
        {
            
        }
        private void RefreshStatics()
        {
            // Passes true so the counters are rebuilt even when Statistics does not report
            // NeedToRecalculate.
            UpdateStatistic(true);
        }
        /// <summary>
        /// 刷新數據模型
        /// </summary>
        public void Refresh()
        {
            RefreshGroups();
            RefreshStatics();
        }

        /// <summary>
        /// 設定執行管理員，刷新之後問題就會出現在目前執行管理者所指定顯示的投影片
        ///                     同時將問題分派到指定的設備群組。
        /// </summary>
        /// <param name="manager">指定的執行管理員</param>
        private void SetRuntimeManager(IQAServiceManager manager)
        {
            // Stored before BuildRuntimeInfo so Prepare runs on the new manager's runtime.
            _runtimeManager = manager;
            
            BuildRuntimeInfo();            
        }
        /// <summary>
        /// 根據執行管理員執行刷新
        /// </summary>
        private void BuildRuntimeInfo()
        {
            lock (this)
            {
                if (_runtimeManager != null && _runtimeManager.Runtime != null)
                {
                    // Prepare runs under the model lock and is skipped when there is no manager or
                    // no runtime.
                    _runtimeManager.Runtime.Prepare();
                }
            }
        }
        /// <summary>
        /// 將正在影像化的問題指派到問答系統執行
        /// </summary>
        /// <param name="slide"></param>
        public void AssignQA(QuestionSlide slide)
        {
            // While play mode is on the current slide cannot change; the call returns without
            // preparing the runtime.
            if (_isPlayMode) return;
            _currentSlide = slide;            
            BuildRuntimeInfo();
        }
        
        
        /// <summary>
        /// 設定執行模式為問答播放。執行模式會在問答播放開啟後被設為開啟，問答播放關閉後設為關閉。
        /// </summary>
        public void EnterPlayMode()
        {
            _isPlayMode = true;

        }
        /// <summary>
        /// 設定執行模式為關閉問答播放，也就是離開問答播放
        /// </summary>
        public void ExitPlayMode()
        {
            _isPlayMode = false;
        }
        #endregion

        #region 統計方法
        public void UpdateStatistic(bool force)
        {
            // A call made while a count is in progress returns at once without counting.
            if (_onCalculation) return;
            _onCalculation = true;
            // Non-short-circuit OR: recount when Statistics asks for it or the caller forces it;
            // otherwise the previous counts stay.
            if (this.Statistics.NeedToRecalculate | force)
            {
                // Counters restart from the cleared state and are rebuilt only from registers
                // whose group is found by name and is not in device error.
                this.Statistics.Clear();
                QAGroup group;
                QARegister[] registers = this.Registers.ToArray();
                if (registers != null && registers.Length > 0)
                {
                    foreach (QARegister register in registers)
                    {
                        group = this.Groups.Find(register.Group);

                        if (group != null && !group.DeviceError)
                        {
                            // Each test treats an empty string or "-" as no value; e.g. a register
                            // with an address, an IDCard, Name "-", answer "3", not blocked and
                            // out of range adds one each to Devices, Registers,
                            // RegisterWithoutBlocks, Answers and OutOfRanges.
                            if (register.Address != string.Empty && register.Address != "-")
                            {
                                this.Statistics.Devices++;
                            }
                            if ((register.Name != string.Empty && register.Name != "-") || (register.IDCard != string.Empty && register.IDCard != "-"))
                            {
                                this.Statistics.Registers++;
                                if (!register.Blocked)
                                {
                                    this.Statistics.RegisterWithoutBlocks++;
                                }
                            }
                            if (register.AnswerText != string.Empty && register.AnswerText != "-")
                            {
                                this.Statistics.Answers++;
                                // Out-of-range answers from blocked registers are not counted.
                                if (register.OutOfRange && !register.Blocked)
                                {
                                    this.Statistics.OutOfRanges++;
                                }
                            }
                            if (register.Blocked)
                            {
                                this.Statistics.Blocks++;
                            }
                            // A blocked register with no answer also counts in AnswerWithBlocks,
                            // so a blocked register with answer "-" adds one to Blocks and one to
                            // AnswerWithBlocks.
                            if (register.Blocked)
                            {
                                if (register.AnswerText == string.Empty || register.AnswerText == "-")
                                {
                                    this.Statistics.AnswerWithBlocks++;
                                }
                            }
                        }
                    }
                }
            }
            // Reset even when no recount was needed, so the next call can run.
            _onCalculation = false;
        }

        #endregion

        #region 内部物件
        /// <summary>
        /// 目前执行者所设置的QuestionSlide
        /// </summary>
        private QuestionSlide _currentSlide;
        
        /// <summary>
        /// 記錄最後一次播放的投影片
        /// </summary>
        private QuestionSlide _lastPlaySlide;
        /// <summary>
        /// 目前的執行管理員
        /// </summary>
        private IQAServiceManager _runtimeManager;
        /// <summary>
        /// 代表目前是否進入問答模式的狀態
        /// </summary>
        private bool _isPlayMode;

        /// <summary>
        /// Filled by RebuildStatisticModel when the manager's Info.Id is 1 or 2, otherwise null.
        /// </summary>
        private SysLib.Maths.StatisticModel _statModel;
        /// <summary>
        /// Filled by RebuildStatisticModel when the manager's Info.Id is 3, otherwise null.
        /// </summary>
        private QAStatistic2DModel _stat2DModel;
        #endregion

        #region 欄位

        /// <summary>
        /// Single shared instance handed out by Instance.
        /// </summary>
        private static QAModel _instance;
        /// <summary>
        /// Backing field for the lazy _statistics property; read through that property.
        /// </summary>
        private QAStatistics __statistics;
        private QAGroups __groups;
        private QARegisters __registers;
        /// <summary>
        /// Reentry guard for UpdateStatistic.
        /// </summary>
        private bool _onCalculation;
        #endregion
    }
}
