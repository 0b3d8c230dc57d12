/*
 * Holds one value of any type together with the time it was last assigned. It reports a timeout
 * once a set number of milliseconds has passed since that time. Only assignments through Value
 * restart the clock, and reading the value does not. On disposal, the held value is disposed too
 * if it implements IDisposable.
 */
using System;

namespace SysLib.Office
{
    /// <summary>
    /// 用于保存一个值，并标记该值上次被修改时间，主要应用在多线程多进程加锁等待上。
    /// </summary>
    /// <example>
    /// ⒈建立TimeoutVar;
    /// TimeoutVar<int> _Count = new TimeoutVar<int>(5);
    /// 
    /// ⒉判断是否已经超时，并赋初值
    /// if (_Count.IsTimeout)
    ///     _Count.Value = 0;
    ///         
    /// ⒊代码执行后读取该值，如果和以前读取不同表示其他线程已经修改了该值，就不能继续执行代码
    /// int currCount = _Count.Value;
    /// ⒋自己工作
    /// 
    /// ⒌如果已经执行完成后，就将当前值设置到TimeoutVar中。
    /// if (currCount == _Count.Value)
    ///     _Count.Value = currCount + 1;
    ///         
    /// if (_Count.Value <= Limit)
    /// </example>
    public class TimeoutVar<T> : IDisposable
    {
        T _value = default(T);
        /// <summary>
        /// Starts at construction time, so a new instance reports no timeout until one full
        /// interval has passed, even if Value was never set.
        /// </summary>
        DateTime _lastSetTime = DateTime.Now;
        /// <summary>
        /// Milliseconds, compared against TotalMilliseconds in IsTimeout.
        /// </summary>
        uint _timeoutInterval = 1000;

        /// <summary>
        /// Kept private, so callers must go through the constructor that names an interval.
        /// </summary>
        TimeoutVar()
        {
        }

        public TimeoutVar(uint timeoutInverval) : this()
        {
            _timeoutInterval = timeoutInverval;
        }

        #region IDisposable 成员

        public void Dispose()
        {
            if (_value != null && _value is IDisposable)
            {
                // Any exception from the held value's Dispose is discarded here.
                try
                {
                    (_value as IDisposable).Dispose();
                }
                catch
                { 
                }
            }
        }

        #endregion

        [System.ComponentModel.Browsable(false)]
        public bool IsTimeout
        {
            get
            {
                TimeSpan t = DateTime.Now - _lastSetTime;
                // With an interval of 5 and the last assignment 7 ms ago, 7 >= 5 gives true;
                // exactly 5 ms also counts as timed out.
                return t.TotalMilliseconds >= this._timeoutInterval;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public uint Interval
        {
            get{return _timeoutInterval;}
            set
            {
                if (_timeoutInterval != value)
                {
                    // Changing the interval leaves the last-set time alone, so IsTimeout at once
                    // measures the new length from the old timestamp.
                    _timeoutInterval = value;
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public DateTime ValueChangedTime
        { 
            get{return _lastSetTime;} 
        }

        [System.ComponentModel.Browsable(false)]
        public T Value
        {
            get { return _value; }
            // Every assignment restarts the timeout, even when the same value is written again.
            set { _value = value; _lastSetTime = DateTime.Now; }
        }
    }
}
