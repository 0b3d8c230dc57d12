/*
 * Wraps late-bound Automation work so that each object creation, method call, property read,
 * property write or collection lookup comes back as a COMInstance instead of throwing. The static
 * Call, Read, Get, Write and GetItem helpers invoke members by name through reflection and time
 * the call. They then pass either the returned object or the caught exception to Create. The
 * instance methods of the same names forward the held object to those helpers, so calls can chain
 * from one wrapper to the next. Each wrapper joins a static registry keyed by its Guid when built
 * and leaves it in Free when disposed; this drives the create and release counters, the optional
 * change event and Reclaim's sweep of old wrappers. Every returned wrapper, error wrappers
 * included, needs disposing or a Reclaim sweep, because disposal is what releases the held COM
 * reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Reflection;

namespace SysLib.Office
{
    /// <summary>
    /// Class of COM instance
    /// </summary>  
    public class COMInstance : COMDisposableBase, IDisposable
    {
        /// <summary>
        /// Name given to the RuntimeDebugger that InitDebugger creates.
        /// </summary>
        private const string DEBUGGER_NAME = "COMInstance";
        /// <summary>
        /// HRESULT values compared with COMException.ErrorCode in the exception constructor to set
        /// the IsRPCBusy, IsRPCUnavaliable, IsRPCRejectedCall and IsMonikerUnavaliable flags; they
        /// are written as negative ints because ErrorCode is a signed int.
        /// </summary>
        private const int RPC_E_SERVERCALL_RETRYLATER = -2147417846;
        private const int RPC_S_SERVER_UNAVAILABLE = -2147023174;
        private const int RPC_E_CALL_REJECTED = -2147418111;
        private const int MK_E_UNAVAILABLE = -2147221021;
        /// <summary>
        /// Last object id handed out by GetNextCounter; the first wrapper gets 1.
        /// </summary>
        private static ulong _objCounter = 0;
        /// <summary>
        /// Stays null until InitDebugger runs; while it is null, Info writes nothing.
        /// </summary>
        private static RuntimeDebugger _debugger = null;

        /// <summary>
        /// Gates only the MonitorCollectionChanged event; registration and both counters run
        /// whether it is set or not.
        /// </summary>
        private static bool _monitor = false;
        /// <summary>
        /// Registry of live wrappers keyed by ObjectGuid. Because it holds a reference to each
        /// registered wrapper, a wrapper stays reachable, and its finalizer cannot run, until Free
        /// removes it.
        /// </summary>
        private static Dictionary<Guid, COMInstance> _objects = new Dictionary<Guid, COMInstance>();
        /// <summary>
        /// Counts registry additions and removals; both counters wrap around before reaching
        /// ulong.MaxValue.
        /// </summary>
        private static ulong _createCount = 0;
        private static ulong _freeCount = 0;
        /// <summary>
        /// Set while Reclaim sweeps, so a nested Reclaim call, for example from an event handler,
        /// returns at once.
        /// </summary>
        private static bool _onReclaim = false;
        /// <summary>
        /// Backing delegate of MonitorCollectionChanged, changed only through the compare-exchange
        /// loops in add and remove.
        /// </summary>
        private static EventHandler rh;

        /// <summary>
        /// Field initializers run only in the private constructor, which both public constructors
        /// chain to, so each object gets exactly one id and one Guid.
        /// </summary>
        private ulong _objectId = GetNextCounter();

        /// <summary>
        /// Registry key; a fresh Guid per object means Register's duplicate check does not reject a
        /// new wrapper.
        /// </summary>
        private Guid _objectGuid = System.Guid.NewGuid();

        /// <summary>
        /// Com 物件-建立時間
        /// </summary>
        private DateTime _beginExecute = DateTime.Now;

        /// <summary>
        /// Com 物件=結束時間
        /// </summary>
        private DateTime _endExecute = DateTime.Now;

        /// <summary>
        /// Com Com Member
        /// </summary>
        private string _memberName = string.Empty;

        /// <summary>
        /// Com 物件 Instance
        /// </summary>
        private object _comInstance;

        /// <summary>
        /// 執行錯誤例外
        /// </summary>
        private Exception _err;

        /// <summary>
        /// 執行 Com 方法型態
        /// </summary>
        private COMCallType _callType;

        /// <summary>
        /// 是否有錯誤
        /// </summary>
        private bool _hasError;

        /// <summary>
        /// 是否為 Com 錯誤
        /// </summary>
        private bool _isCOMError;

        /// <summary>
        /// 原始 Com 錯誤物件
        /// </summary>
        private COMException _COMErr;

        /// <summary>
        /// 錯誤碼
        /// </summary>
        private int _hResult = -1;

        /// <summary>
        /// 伺服器忙碌
        /// </summary>
        private bool _isRPCBusy;

        /// <summary>
        /// 伺服器無法使用
        /// </summary>
        private bool _isRPCUnavaliable;

        /// <summary>
        /// 呼叫被拒絕
        /// </summary>
        private bool _isRPCRejectedCall;

        /// <summary>
        /// Moniker 無法使用
        /// </summary>
        private bool _isMKUnavaliable;

        /// <summary>
        /// Private, so every wrapper is built through a public constructor that registers it.
        /// </summary>
        private COMInstance()
        {
        }

        /// <summary>
        /// 建構
        /// </summary>
        /// <param name="instance">COM Instance</param>
        /// <param name="callType">呼叫型態</param>
        /// <param name="memberName">方法名稱</param>
        /// <param name="beginTime">開始時間</param>
        /// <param name="finishedTime">完成時間</param>
        public COMInstance(object instance, COMCallType callType, string memberName, DateTime beginTime, DateTime finishedTime)
            : this()
        {
            // Logs from the parameters, since the fields are only filled by the following lines.
            Info("[Constructor]", this._objectId, callType, memberName);
            this._callType = callType;
            this._memberName = memberName;
            this._comInstance = instance;
            this._beginExecute = beginTime;
            this._endExecute = finishedTime;
            // Registration comes last, so an event handler or a Reclaim sweep only ever sees a
            // fully filled wrapper.
            Register(this);
        }

        /// <summary>
        /// 建構
        /// </summary>
        /// <param name="err">錯誤例外</param>
        /// <param name="callType">呼叫型態</param>
        /// <param name="memberName">方法名稱</param>
        /// <param name="beginTime">開始時間</param>
        /// <param name="finishedTime">完成時間</param>
        public COMInstance(Exception err, COMCallType callType, string memberName, DateTime beginTime, DateTime finishedTime)
            : this()
        {
            this._err = err;
            this._callType = callType;
            this._memberName = memberName;
            this._beginExecute = beginTime;
            this._endExecute = finishedTime;

            // ArgumentException, which includes the ArgumentNullException made by the null-target
            // paths, skips the log line, and Free applies the same test. A null err, as passed
            // after a successful Write, still logs.
            if (this._err == null || ((this._err is System.ArgumentException) == false))
            {
                Info("[Constructor]", this._objectId, callType, memberName);
            }

            // HasError follows from err alone. IsCOMException is true only when the exception
            // itself is a COMException, not some other type that wraps one, and HResult stays -1
            // otherwise. Example: an InvalidCastException gives HasError true, IsCOMException
            // false and HResult -1.
            this._hasError = null == _err ? false : true;
            this._isCOMError = null == _err ? false : (this._err is System.Runtime.InteropServices.COMException);
            this._COMErr = false == _isCOMError ? null : this._err as System.Runtime.InteropServices.COMException;
            this._hResult = null == _COMErr ? -1 : _COMErr.ErrorCode;

            // The constants are distinct, so at most one of the four flags becomes true. Example:
            // ErrorCode equal to RPC_E_CALL_REJECTED sets only IsRPCRejectedCall; any other code
            // leaves all four false.
            if (this._COMErr != null)
            {
                _isRPCBusy = (this._COMErr.ErrorCode == RPC_E_SERVERCALL_RETRYLATER);
                _isRPCUnavaliable = (this._COMErr.ErrorCode == RPC_S_SERVER_UNAVAILABLE);
                _isRPCRejectedCall = (this._COMErr.ErrorCode == RPC_E_CALL_REJECTED);
                _isMKUnavaliable = (this._COMErr.ErrorCode == MK_E_UNAVAILABLE);
            }

            // Error wrappers register as well, so they count in ObjectCount and need disposing
            // like any other wrapper.
            Register(this);
        }

        /// <summary>
        /// 解構子
        /// </summary>
        ~COMInstance()
        {
            // Reached only after Free has taken the wrapper out of the static registry, because
            // the registry keeps every registered wrapper reachable.
            Dispose();
        }

        /// <summary>
        /// 釋放
        /// </summary>
        private void Free()
        {
            // Same ArgumentException test as the constructor, so null-target wrappers stay silent
            // both when created and when released.
            if (this._err == null || ((this._err is System.ArgumentException) == false))
            {
                Info("[  Release  ]", this._objectId, this.CallType, this.MemberName);
            }

            if (null != this._comInstance)
            {
                try
                {
                    // Only runtime-callable wrappers pass IsCOMObject. Plain values such as a
                    // string or a boxed int from a property read are left to the garbage
                    // collector. ReleaseComObject lowers the wrapper's reference count, and any
                    // exception from it is swallowed so that unregistering still happens.
                    Type T = this._comInstance.GetType();
                    if (null != T && T.IsCOMObject == true)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this._comInstance);
                    }
                }
                catch { }
            }
            // Cleared after the release, so IsNull then returns true and As returns its default,
            // and a later Free finds nothing to release.
            this._comInstance = null;
            this._err = null;

            // Unregistering last raises the release counter and, when monitoring is on, the change
            // event.
            Unregister(this);
        }

        /// <summary>
        /// 釋放資源
        /// </summary>
        /// <param name="disposing">釋放旗標</param>
        protected override void Dispose(bool disposing)
        {
            // Free runs whether disposing is true or false. On a repeat call the instance is
            // already null and the registry lookup fails, so nothing is released or counted twice;
            // only the log line repeats.
            Free();
            base.Dispose(disposing);
        }

        /// <summary>
        /// 轉型
        /// </summary>
        /// <typeparam name="T">類別</typeparam>
        /// <returns>結果</returns>
        public T As<T>()
        {
            // default(T) is 0 for int and null for reference types, so failure cannot be told from
            // a real zero here.
            T defaultValue = default(T);
            return As<T>(defaultValue);
        }

        /// <summary>
        /// 轉型
        /// </summary>
        /// <typeparam name="T">類別</typeparam>
        /// <param name="defaultValue">預設</param>
        /// <returns>結果</returns>
        public T As<T>(T defaultValue)
        {
            // Starts at defaultValue, which is returned when no object is held or the conversion
            // throws.
            T res = defaultValue;
            if (this._comInstance == null)
            {
                return res;
            }
            try
            {
                Type type = typeof(T);
                // Enums take an unboxing cast, because Convert.ChangeType does not convert to enum
                // types. The runtime lets a boxed int unbox into an int-based enum, so a property
                // that returns 2 becomes the enum value 2.
                if (type.IsEnum == true)
                {
                    res = (T)_comInstance;
                }
                else
                {
                    // Convert.ChangeType handles IConvertible values; for example, a boxed double
                    // 3.7 asked for as int becomes 4. A value that is not IConvertible converts
                    // only to its own exact type, and any other target lands in the catch.
                    res = (T)Convert.ChangeType(this._comInstance, type);
                }
            }
            catch
            {
                // Every conversion failure ends here; no exception reaches the caller, and
                // HasError is not changed by it.
                res = defaultValue;
            }
            return res;
        }

        /// <summary>
        /// 檢查是否為 null
        /// </summary>
        /// <returns>是否</returns>
        public bool IsNull()
        {
            // Also true after disposal, and for successful Write wrappers, which hold no object.
            return (null == _comInstance);
        }

        /// <summary>
        /// 檢查是否不為 null
        /// </summary>
        /// <returns>是否</returns>
        public bool IsNotNull()
        {
            return (null != _comInstance);
        }

        /// <summary>
        /// 檢查是否有效
        /// </summary>
        /// <returns>是否</returns>
        public bool IsValid()
        {
            // Shares the static rule: an object must be held and no error recorded.
            return COMInstance.IsValid(this);
        }

        #region -----Methodology-----
        /// <summary>
        /// 執行方法
        /// </summary>
        /// <param name="methodName">方法名稱</param>
        /// <returns>結果</returns>
        public COMInstance Call(string methodName)
        {
            // A null parameter array makes InvokeMember call the member with no arguments.
            return this.Call(methodName, null);
        }

        /// <summary>
        /// 執行方法
        /// </summary>
        /// <param name="methodName">方法名稱</param>
        /// <param name="parameters">參數</param>
        /// <returns>結果</returns>
        public COMInstance Call(string methodName, params object[] parameters)
        {
            // When this wrapper holds nothing, for example after an error or disposal, the static
            // Call returns an ArgumentNullException wrapper instead of throwing, so a chain of
            // calls keeps going without exceptions.
            return COMInstance.Call(this._comInstance, methodName, parameters);
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <param name="propertyName">屬性名稱</param>
        /// <returns>結果</returns>
        public COMInstance Read(string propertyName)
        {
            // Passes no arguments, which is a plain property read.
            return this.Read(propertyName, null);
        }
        /// <summary>
        /// 讀取
        /// </summary>
        /// <param name="propertyName">屬性名稱</param>
        /// <param name="parameters">參數</param>
        /// <returns>結果</returns>
        public COMInstance Read(string propertyName, params object[] parameters)
        {
            return COMInstance.Read(this._comInstance, propertyName, parameters);
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <typeparam name="T">類別</typeparam>
        /// <param name="propertyName">屬性名稱</param>
        /// <param name="hasError">錯誤與否</param>
        /// <returns>結果</returns>
        public T Read<T>(string propertyName, out bool hasError)
        {
            // The temporary wrapper is used and disposed inside this method; the caller gets only
            // the converted value and the error flag.
            COMInstance inst = Read(propertyName);
            T res;
            hasError = (inst == null) ? true : inst.HasError;
            // Checks run in order: error gives default(T), a null value gives default(T), and
            // otherwise As<T> runs, which also falls back to default(T). So hasError false with a
            // default result can mean either a null property or a failed conversion.
            res = (inst == null) ? default(T) : ((inst.HasError) ? default(T) : ((inst.IsNull()) ? default(T) : inst.As<T>()));
            if (inst != null)
            {
                // Disposing releases the COM reference when the property value was a COM object,
                // so this overload yields usable results only for plain values.
                inst.Dispose();
            }
            inst = null;
            return res;
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <typeparam name="T">類別</typeparam>
        /// <param name="propertyName">屬性名稱</param>
        /// <param name="defaultValue">預設值</param>
        /// <param name="hasError">錯誤與否</param>
        /// <returns>結果</returns>
        public T Read<T>(string propertyName, T defaultValue, out bool hasError)
        {
            COMInstance inst = Read(propertyName);
            T res;
            hasError = (inst == null) ? true : inst.HasError;
            // The error and null cases return defaultValue, but the conversion step calls the
            // parameterless As<T>, so a value that fails to convert gives default(T) instead.
            res = (inst == null) ? defaultValue : ((inst.HasError) ? defaultValue : ((inst.IsNull()) ? defaultValue : inst.As<T>()));
            if (inst != null)
            {
                inst.Dispose();
            }
            inst = null;
            return res;
        }

        /// <summary>
        /// 寫入
        /// </summary>
        /// <param name="propertyName">屬性名稱</param>
        /// <param name="value">值</param>
        /// <returns>結果</returns>
        public COMInstance Write(string propertyName, object value)
        {
            // The static overload wraps the single value in a one-element array; a null value
            // gives an error wrapper without touching the COM object.
            return COMInstance.Write(this._comInstance, propertyName, value);
        }

        /// <summary>
        /// 寫入
        /// </summary>
        /// <param name="propertyName">屬性名稱</param>
        /// <param name="parameters">值</param>
        /// <returns>結果</returns>
        public COMInstance Write(string propertyName, params object[] parameters)
        {
            // The whole array goes to InvokeMember with SetProperty, against the object this
            // wrapper holds.
            return COMInstance.Write(this._comInstance, propertyName, parameters);
        }

        /// <summary>
        /// 寫入
        /// </summary>
        /// <typeparam name="T">類別</typeparam>
        /// <param name="propertyName">屬性名稱</param>
        /// <param name="value">值</param>
        /// <param name="hasError">錯誤與否</param>
        public void Write<T>(string propertyName, T value, out bool hasError)
        {
            // With T unconstrained, this call binds to the static Write(object, string, object),
            // so a null value is reported as an error with no call made. The result wrapper is
            // disposed at once, and only its error flag survives.
            COMInstance inst = Write(this._comInstance, propertyName, value);
            hasError = (inst == null) ? true : inst.HasError;

            if (inst != null)
            {
                inst.Dispose();
            }
            inst = null;
        }

        /// <summary>
        /// 取得
        /// </summary>
        /// <param name="propertyName">屬性名稱</param>
        /// <returns>結果</returns>
        public COMInstance Get(string propertyName)
        {
            // Differs from Read only in the COMCallType recorded on the result; both use
            // GetProperty.
            return this.Get(propertyName, null);
        }

        /// <summary>
        /// 取得
        /// </summary>
        /// <param name="propertyName">屬性名稱</param>
        /// <param name="parameters">參數</param>
        /// <returns>結果</returns>
        public COMInstance Get(string propertyName, params object[] parameters)
        {
            return COMInstance.Get(this._comInstance, propertyName, parameters);
        }

        /// <summary>
        /// 由集合取得元件
        /// </summary>
        /// <param name="index">索引</param>
        /// <returns>結果</returns>
        public COMInstance GetItem(int index)
        {
            // The static overload adds one to the index before calling Item.
            return COMInstance.GetItem(this._comInstance, index);
        }

        /// <summary>
        /// 由集合取得元件
        /// </summary>
        /// <param name="key">索引值</param>
        /// <returns>結果</returns>
        public COMInstance GetItem(object key)
        {
            // An int argument picks the int overload above, with its +1 shift; any other key, such
            // as a string name, is passed to Item unchanged.
            return COMInstance.GetItem(this._comInstance, key);
        }

        /// <summary>
        /// COM 物件
        /// </summary>
        [Browsable(false)]
        public object Instance
        {
            // The raw held object. Dispose releases it, so the reference may no longer be usable
            // after the wrapper is disposed.
            get { return _comInstance; }
        }

        /// <summary>
        /// 執行錯誤例外
        /// </summary>
        [Browsable(false)]
        public Exception Exception
        {
            get { return _err; }
        }

        /// <summary>
        /// 是否有錯誤
        /// </summary>
        [Browsable(false)]
        public bool HasError
        {
            get { return _hasError; }
        }

        /// <summary>
        /// 呼叫型態
        /// </summary>
        [Browsable(false)]
        public COMCallType CallType
        {
            get { return _callType; }
        }

        /// <summary>
        /// 成員名稱
        /// </summary>
        [Browsable(false)]
        public string MemberName
        {
            get { return _memberName; }
        }

        /// <summary>
        /// 開始時間
        /// </summary>
        [Browsable(false)]
        public DateTime BeginTime
        {
            get { return _beginExecute; }
        }

        /// <summary>
        /// 完成時間
        /// </summary>
        [Browsable(false)]
        public DateTime FinishedTime
        {
            get { return _endExecute; }
        }

        /// <summary>
        /// 執行時間
        /// </summary>
        [Browsable(false)]
        public TimeSpan ExecuteTime
        {
            // Measures only the invoke itself. Example: begin 10:00:00.000 and finish 10:00:00.250
            // give 250 ms.
            get { return _endExecute - _beginExecute; }
        }

        /// <summary>
        /// 物件序號
        /// </summary>
        [Browsable(false)]
        public ulong ObjectId
        {
            get { return _objectId; }
        }

        /// <summary>
        /// 物件識別碼
        /// </summary>
        [Browsable(false)]
        public Guid ObjectGuid
        {
            get { return _objectGuid; }
        }

        /// <summary>
        /// 是否為 Com 錯誤
        /// </summary>
        [Browsable(false)]
        public bool IsCOMException
        {
            get { return _isCOMError; }
        }

        /// <summary>
        /// 原始 Com 錯誤物件
        /// </summary>
        [Browsable(false)]
        public COMException COMException
        {
            get { return _COMErr; }
        }

        /// <summary>
        /// 錯誤碼
        /// </summary>
        [Browsable(false)]
        public int HResult
        {
            // -1 both when there is no error and when the exception is not a COMException.
            get { return _hResult; }
        }

        /// <summary>
        /// 伺服器忙碌
        /// </summary>
        [Browsable(false)]
        public bool IsRPCBusy
        {
            get { return _isRPCBusy; }
        }

        /// <summary>
        /// 伺服器無法使用
        /// </summary>
        [Browsable(false)]
        public bool IsRPCUnavaliable
        {
            get { return _isRPCUnavaliable; }
        }

        /// <summary>
        /// 呼叫被拒絕
        /// </summary>
        public bool IsRPCRejectedCall
        {
            get { return _isRPCRejectedCall; }
        }

        /// <summary>
        /// Moniker 無法使用
        /// </summary>
        [Browsable(false)]
        public bool IsMonikerUnavaliable
        {
            get { return _isMKUnavaliable; }
        }

        /// <summary>
        /// 建立
        /// </summary>
        /// <param name="comInstance">COM Instance</param>
        /// <param name="callType">呼叫型態</param>
        /// <param name="memberName">方法名稱</param>
        /// <param name="beginTime">開始時間</param>
        /// <param name="finishedTime">完成時間</param>
        /// <returns>結果</returns>
        public static COMInstance Create(object comInstance, COMCallType callType, string memberName, DateTime beginTime, DateTime finishedTime)
        {
            // Every static helper builds its result through Create. A null literal argument binds
            // to the Exception overload as the more specific one, which is what a successful Write
            // relies on.
            COMInstance inst = new COMInstance(comInstance, callType, memberName, beginTime, finishedTime);
            return inst;
        }

        /// <summary>
        /// 建立
        /// </summary>
        /// <param name="err">錯誤例外</param>
        /// <param name="callType">呼叫型態</param>
        /// <param name="memberName">方法名稱</param>
        /// <param name="beginTime">開始時間</param>
        /// <param name="finishedTime">完成時間</param>
        /// <returns>結果</returns>
        public static COMInstance Create(Exception err, COMCallType callType, string memberName, DateTime beginTime, DateTime finishedTime)
        {
            COMInstance inst = new COMInstance(err, callType, memberName, beginTime, finishedTime);
            return inst;
        }

        /// <summary>
        /// 建立 Automation 物件
        /// </summary>
        /// <param name="progID">ProgID</param>
        /// <returns>結果</returns>
        public static COMInstance CreateAutomation(string progID)
        {
            COMInstance inst = null;
            // Taken before the object is created, so ExecuteTime covers the creation call.
            DateTime beginTime = DateTime.Now;

            try
            {
                // CreateObject makes the COM object on Windows, and under Mono (which has no
                // GetTypeFromProgID) a loaded .NET class whose [ProgId] fits. An unknown ProgID
                // throws, which becomes an error wrapper.
                object objComObject = Microsoft.VisualBasic.Interaction.CreateObject(progID, string.Empty);
                inst = Create(objComObject, COMCallType.NewAutomation, progID, beginTime, DateTime.Now);
            }
            catch (Exception eX)
            {
                // The error wrapper keeps the ProgID as MemberName, so the log and WriteErrorLog
                // can show which creation failed.
                inst = Create(eX, COMCallType.NewAutomation, progID, beginTime, DateTime.Now);
            }
            return inst;
        }

        /// <summary>
        /// 取得執行中的 Automation 物件
        /// </summary>
        /// <param name="progID">ProgID</param>
        /// <returns>結果</returns>
        public static COMInstance GetActiveAutomation(string progID)
        {
            COMInstance inst = null;
            DateTime beginTime = DateTime.Now;

            try
            {
                // Marshal.GetActiveObject attaches to a server already registered as running under
                // this ProgID and does not start one. When none is found, the thrown COMException
                // is wrapped here, and its HResult stays available through the flags and HResult.
                object objComObject = System.Runtime.InteropServices.Marshal.GetActiveObject(progID);
                inst = Create(objComObject, COMCallType.GetAutomation, progID, beginTime, DateTime.Now);
            }
            catch (Exception eX)
            {
                inst = Create(eX, COMCallType.GetAutomation, progID, beginTime, DateTime.Now);
            }
            return inst;
        }

        /// <summary>
        /// 執行方法
        /// </summary>
        /// <param name="target">collection</param>
        /// <param name="methodName">方法名稱</param>
        /// <returns>結果</returns>
        public static COMInstance Call(object target, string methodName)
        {
            // A null array means the method is called with no arguments.
            return COMInstance.Call(target, methodName, null);
        }

        /// <summary>
        /// 執行方法
        /// </summary>
        /// <param name="target">collection</param>
        /// <param name="methodName">方法名稱</param>
        /// <param name="parameters">參數</param>
        /// <returns>結果</returns>
        public static COMInstance Call(object target, string methodName, params object[] parameters)
        {
            COMInstance inst = null;
            DateTime beginTime = DateTime.Now;

            // A null target becomes an ArgumentNullException wrapper; because of the
            // ArgumentException test, such wrappers write no log lines.
            if (target != null)
            {
                try
                {
                    // InvokeMember resolves the name at run time, through IDispatch when the
                    // target is a COM object. An unknown name and an exception thrown by the
                    // member itself both end in the catch.
                    object objComObject = target.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod, null, target, parameters);
                    // A method with no return value gives a wrapper that has IsNull true and
                    // HasError false.
                    inst = Create(objComObject, COMCallType.Call, methodName, beginTime, DateTime.Now);
                }
                catch (Exception eX)
                {
                    inst = Create(eX, COMCallType.Call, methodName, beginTime, DateTime.Now);
                }
            }
            else
            {
                string strMSG = "Call Error : target is null";
                inst = Create(new System.ArgumentNullException(strMSG), COMCallType.Call, methodName, beginTime, DateTime.Now);
            }
            return inst;
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <param name="target">COM object</param>
        /// <param name="propertyName">屬性名稱</param>
        /// <returns>結果</returns>
        public static COMInstance Read(object target, string propertyName)
        {
            return COMInstance.Read(target, propertyName, null);
        }

        /// <summary>
        /// 讀取屬性
        /// </summary>
        /// <param name="target">collection</param>
        /// <param name="propertyName">屬性名稱</param>
        /// <param name="parameters">參數</param>
        /// <returns>結果</returns>
        public static COMInstance Read(object target, string propertyName, params object[] parameters)
        {
            COMInstance inst = null;
            DateTime beginTime = DateTime.Now;

            if (target != null)
            {
                try
                {
                    // GetProperty with parameters also reads parameterized properties; a null
                    // array reads a plain property.
                    object objComObject = target.GetType().InvokeMember(propertyName, BindingFlags.GetProperty, null, target, parameters);
                    inst = Create(objComObject, COMCallType.Read, propertyName, beginTime, DateTime.Now);
                }
                catch (Exception eX)
                {
                    inst = Create(eX, COMCallType.Read, propertyName, beginTime, DateTime.Now);
                }
            }
            else
            {
                string strMSG = "Read property value Error : target is null";
                inst = Create(new System.ArgumentNullException(strMSG), COMCallType.Read, propertyName, beginTime, DateTime.Now);
            }
            return inst;
        }

        /// <summary>
        /// 寫入
        /// </summary>
        /// <param name="target">collection</param>
        /// <param name="propertyName">屬性名稱</param>
        /// <param name="value">值</param>
        /// <returns>結果</returns>
        public static COMInstance Write(object target, string propertyName, object value)
        {
            COMInstance inst = null;
            DateTime beginTime = DateTime.Now;

            // Forwards only when both target and value are non-null; otherwise the
            // ArgumentNullException below is returned.
            if (target != null && value != null)
            {
                // Returns the forwarded call's wrapper directly, so no second wrapper is built
                // here.
                return Write(target, propertyName, new object[] { value });
            }
            else
            {
                string strMSG = "Write proeprty value Error : value is null";
                inst = Create(new System.ArgumentNullException(strMSG), COMCallType.Write, propertyName, beginTime, DateTime.Now);
            }
            return inst;
        }
        
        /// <summary>
        /// 寫入
        /// </summary>
        /// <param name="target">collection</param>
        /// <param name="propertyName">屬性名稱</param>
        /// <param name="parameters">值</param>
        /// <returns>結果</returns>
        public static COMInstance Write(object target, string propertyName, params object[] parameters)
        {
            COMInstance inst = null;
            DateTime beginTime = DateTime.Now;

            if (target != null)
            {
                try
                {
                    // The return value of the set is discarded, so a successful write returns a
                    // wrapper with a null Instance, HasError false and IsValid false. Check
                    // HasError, not IsValid, after a write.
                    target.GetType().InvokeMember(propertyName, BindingFlags.SetProperty, null, target, parameters);
                    inst = Create(null, COMCallType.Write, propertyName, beginTime, DateTime.Now);
                }
                catch (Exception eX)
                {
                    inst = Create(eX, COMCallType.Write, propertyName, beginTime, DateTime.Now);
                }
            }
            else
            {
                string strMSG = "Write proeprty value Error : target is null";
                inst = Create(new System.ArgumentNullException(strMSG), COMCallType.Write, propertyName, beginTime, DateTime.Now);
            }
            return inst;
        }

        /// <summary>
        /// 取得
        /// </summary>
        /// <param name="target">collection</param>
        /// <param name="propertyName">屬性名稱</param>
        /// <returns>結果</returns>
        public static COMInstance Get(object target, string propertyName)
        {
            return COMInstance.Get(target, propertyName, null);
        }
        
        /// <summary>
        /// 取得
        /// </summary>
        /// <param name="target">collection</param>
        /// <param name="propertyName">屬性名稱</param>
        /// <param name="parameters">參數</param>
        /// <returns>結果</returns>
        public static COMInstance Get(object target, string propertyName, params object[] parameters)
        {
            COMInstance inst = null;
            DateTime beginTime = DateTime.Now;

            if (target != null)
            {
                try
                {
                    // Same invoke as the static Read; only the recorded call type differs.
                    object objComObject = target.GetType().InvokeMember(propertyName, BindingFlags.GetProperty, null, target, parameters);
                    inst = COMInstance.Create(objComObject, COMCallType.Get, propertyName, beginTime, DateTime.Now);
                }
                catch (Exception eX)
                {
                    inst = COMInstance.Create(eX, COMCallType.Get, propertyName, beginTime, DateTime.Now);
                }
            }
            else
            {
                string strMSG = "Get object from propety Error : target is null";
                inst = COMInstance.Create(new System.ArgumentNullException(strMSG), COMCallType.Get, propertyName, beginTime, DateTime.Now);
            }
            return inst;
        }

        /// <summary>
        /// 由集合取得元件
        /// </summary>
        /// <param name="target">collection</param>
        /// <param name="index">索引</param>
        /// <returns>結果</returns>
        public static COMInstance GetItem(object target, int index)
        {
            // Turns the zero-based index into the one-based position passed to Item: index 0 calls
            // Item(1), and index 2 calls Item(3).
            COMInstance inst = COMInstance.Call(target, "Item", index + 1);
            return inst;
        }

        /// <summary>
        /// 由集合取得元件
        /// </summary>
        /// <param name="target">collection</param>
        /// <param name="key">索引值</param>
        /// <returns>結果</returns>
        public static COMInstance GetItem(object target, object key)
        {
            // The key goes through unchanged, so a numeric key given as a boxed object is not
            // shifted by one.
            COMInstance inst = COMInstance.Call(target, "Item", key);
            return inst;
        }

        /// <summary>
        /// 檢查是否有效
        /// </summary>
        /// <param name="inst">物件中介層</param>
        /// <returns>是否</returns>
        public static bool IsValid(COMInstance inst)
        {
            // False for a null wrapper, a wrapper holding nothing (including successful writes and
            // void calls) and any wrapper with an error.
            if (inst == null || inst.IsNull()) return false;
            return (inst.HasError == false);
        }

        /// <summary>
        /// Release COM Object
        /// </summary>
        /// <param name="comObject">obj</param>
        public static void ReleaseObject(object comObject)
        {
            // Null and non-COM objects are skipped, and release failures are swallowed, so this
            // method always returns normally.
            if (null != comObject)
            {
                try
                {
                    Type T = comObject.GetType();
                    if (null != T && T.IsCOMObject == true)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(comObject);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Release COM Objects
        /// </summary>
        /// <param name="comObjects">objs</param>
        public static void ReleaseObjects(params object[] comObjects)
        {
            // A null or empty array does nothing; each element goes through ReleaseObject, which
            // skips null entries.
            if (null != comObjects)
            {
                if (comObjects.Length > 0)
                {
                    for (int i = 0; i < comObjects.Length; i++)
                    {
                        COMInstance.ReleaseObject(comObjects[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Release COM Objects
        /// </summary>
        /// <param name="comObjects">objs</param>
        public static void ReleaseObjects(System.Collections.Generic.List<object> comObjects)
        {
            // The list keeps its entries after the release; only each COM reference count is
            // lowered.
            if (null != comObjects)
            {
                if (comObjects.Count > 0)
                {
                    for (int i = 0; i < comObjects.Count; i++)
                    {
                        COMInstance.ReleaseObject(comObjects[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Wraps before overflow: when _objCounter is ulong.MaxValue - 1, it resets to 0 and 1 is
        /// returned, so ids run from 1 to ulong.MaxValue - 1 and 0 is never handed out.
        /// </summary>
        private static ulong GetNextCounter()
        {
            if ((_objCounter + 1) >= ulong.MaxValue)
            {
                _objCounter = 0;
            }
            ulong counter = _objCounter + (ulong)1;
            _objCounter = counter;
            return counter;
        }

        /// <summary>
        /// Builds one DebugInfo per message, and only while a debugger is set.
        /// </summary>
        private static void Info(string message)
        {
            if (null != _debugger)
            {
                DebugInfo info = new DebugInfo();
                info.Info(message);
                _debugger.Debug(info);
            }
        }

        private static void Info(string methodName, ulong objectId, COMCallType callType, string memberName)
        {
            // Produces lines such as "[Constructor]:42:Call:Item:" followed by the time of
            // logging, not BeginTime. The "/" in the custom format is replaced by the culture's
            // date separator.
            string data = string.Format("{0}:{1}:{2}:{3}:{4:yyyy/MM/dd HH:mm:ss.fff}", methodName, objectId, callType, memberName, DateTime.Now);
            Info(data);
        }


        /// <summary>
        /// 除錯器
        /// </summary>
        public static RuntimeDebugger Debugger
        {
            // Null until InitDebugger runs, and again after ReleaseDebugger.
            get { return _debugger; }
        }

        /// <summary>
        /// Each call replaces any existing debugger with a new one.
        /// </summary>
        public static void InitDebugger()
        {
            lock (typeof(COMInstance))
            {
                _debugger = new RuntimeDebugger(DEBUGGER_NAME);
            }
        }

        /// <summary>
        /// From now on, Info drops every message.
        /// </summary>
        public static void ReleaseDebugger()
        {
            lock (typeof(COMInstance))
            {
                _debugger = null;
            }
        }

        /// <summary>
        /// 啟動監控
        /// </summary>
        public static void EnableMonitor()
        {
            // Affects only whether MonitorCollectionChanged is raised; registration and counting
            // go on regardless.
            _monitor = true;
        }

        /// <summary>
        /// 停用監控
        /// </summary>
        public static void DisableMonitor()
        {
            _monitor = false;
        }

        /// <summary>
        /// 加入監控
        /// </summary>
        private static void Register(COMInstance instance)
        {
            if (null == _objects) return;
            if (null != instance)
            {
                bool added = false;
                lock (typeof(COMInstance))
                {
                    // The duplicate check keeps the create counter from rising twice for one
                    // wrapper.
                    if (false == _objects.ContainsKey(instance.ObjectGuid))
                    {
                        // Same wrap rule as GetNextCounter: at ulong.MaxValue - 1, the counter
                        // resets to 0 and the increment makes it 1.
                        if ((_createCount + 1) >= ulong.MaxValue)
                        {
                            _createCount = 0;
                        }
                        _createCount++;
                        _objects.Add(instance.ObjectGuid, instance);
                        added = true;
                    }
                }
                // Raised outside the lock with a null sender and EventArgs.Empty, and only when
                // something was actually added.
                if (added && _monitor && rh != null)
                {
                    SysLib.Reflection.DelegateInvoker.Invoke(rh, new Object[] { null, EventArgs.Empty });
                }
            }
        }

        /// <summary>
        /// 解除監測
        /// </summary>
        private static void Unregister(COMInstance instance)
        {
            // An empty registry returns early, so nothing is counted for a wrapper that was never
            // registered.
            if (null != _objects && _objects.Count > 0)
            {
                if (null != instance)
                {
                    bool removed = false;
                    lock (typeof(COMInstance))
                    {
                        if (true == _objects.ContainsKey(instance.ObjectGuid))
                        {
                            if ((_freeCount + 1) >= ulong.MaxValue)
                            {
                                _freeCount = 0;
                            }
                            _freeCount++;
                            // Removal is what lets the garbage collector reclaim the wrapper.
                            _objects.Remove(instance.ObjectGuid);
                            removed = true;
                        }
                    }
                    // Raised outside the lock, and only when an entry was actually removed.
                    if (removed && _monitor && rh != null)
                    {
                        SysLib.Reflection.DelegateInvoker.Invoke(rh, new Object[] { null, EventArgs.Empty });
                    }
                }
            }
        }

        /// <summary>
        /// 強迫回收
        /// </summary>
        public static void Reclaim(int timeout)
        {
            // Returns early during a sweep already in progress and when no wrappers are
            // registered; in those cases no garbage collection is requested either.
            if (_onReclaim == true)
            {
                return;
            }

            if (null == _objects || _objects.Count <= 0)
            {
                return;
            }

            _onReclaim = true;

            try
            {
                COMInstance[] fs = null;
                lock (typeof(COMInstance))
                {
                    // Works on a snapshot, because Dispose reaches Unregister, which removes
                    // entries; enumerating the live dictionary while disposing would throw
                    // InvalidOperationException.
                    fs = new COMInstance[_objects.Count];
                    _objects.Values.CopyTo(fs, 0);
                }

                if (null != fs)
                {
                    foreach (COMInstance f in fs)
                    {
                        // timeout is in milliseconds, measured from FinishedTime. With timeout
                        // 5000, a wrapper that finished 6 s ago is disposed and one that finished
                        // 3 s ago is kept.
                        TimeSpan span = DateTime.Now - f.FinishedTime;
                        if (span.TotalMilliseconds > timeout)
                        {
                            f.Dispose();
                        }
                    }
                }
            }
            finally
            {
                // Cleared in finally, so an exception from one Dispose does not leave later
                // Reclaim calls returning early.
                _onReclaim = false;
            }
            // Runs after every sweep that got past the early returns; Optimized mode lets the
            // runtime decide whether a collection is worthwhile.
            System.GC.Collect(GC.MaxGeneration, GCCollectionMode.Optimized);
        }

        /// <summary>
        /// 取得目前物件數
        /// </summary>
        public static int ObjectCount
        {
            get
            {
                if (null != _objects)
                {
                    // Live wrappers that have not been freed. Until either counter wraps, this
                    // equals CreateCounter minus ReleaseCounter.
                    return _objects.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// 取得物件建立數量
        /// </summary>
        public static ulong CreateCounter
        {
            get
            {
                // Raised once per wrapper added to the registry.
                return _createCount;
            }
        }

        /// <summary>
        /// 取得物件釋放數量
        /// </summary>
        public static ulong ReleaseCounter
        {
            get
            {
                // Raised once per wrapper removed from the registry, so repeated Dispose calls do
                // not inflate it.
                return _freeCount;
            }
        }

        /// <summary>
        /// 註冊監控回應
        /// </summary>
        public static event EventHandler MonitorCollectionChanged
        {
            add
            {
                // Compare-exchange loop: combine against the last seen delegate and store it only
                // if rh is still that delegate, otherwise retry. Concurrent subscribers therefore
                // cannot overwrite each other's handlers.
                EventHandler handler = rh;
                EventHandler original;
                do
                {
                    original = handler;
                    EventHandler combined = (EventHandler)Delegate.Combine(original, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref rh, combined, original);
                } while (!object.ReferenceEquals(handler, original));
            }
            remove
            {
                // Same loop for removal; removing a handler that is not subscribed leaves rh
                // unchanged.
                EventHandler handler = rh;
                EventHandler original;
                do
                {
                    original = handler;
                    EventHandler removed = (EventHandler)Delegate.Remove(original, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref rh, removed, original);
                } while (!object.ReferenceEquals(handler, original));
            }
        }

        #endregion -----Methodology-----

        /// <summary>
        /// 寫入錯誤記錄
        /// </summary>
        public static void WriteErrorLog(object caller, System.Reflection.MethodBase callingMethod, COMInstance obj)
        {
            // Any null argument returns silently; otherwise the caller's runtime type is passed
            // on.
            if (null == caller) return;
            if (null == callingMethod) return;
            if (null == obj) return;            

            COMInstance.WriteErrorLog(caller.GetType(), callingMethod, obj);
        }

        /// <summary>
        /// 寫入錯誤記錄
        /// </summary>
        public static void WriteErrorLog(Type callerType, System.Reflection.MethodBase callingMethod, COMInstance obj)
        {
            if (null == callerType) return;
            if (null == callingMethod) return;
            // Must run before the wrapper is disposed: Free clears the stored exception while
            // HasError stays true, and the IsDisposed test skips such wrappers.
            if ((null != obj)  &&  (obj.IsDisposed == false)  &&  (true == obj.HasError))
            {
                ExceptionManager.Instance.Report(obj.Exception, ExceptionMode.Ignore, callerType, callingMethod);
            }
        }
    }
}
