/*
 * Runs a guarded refresh cycle: Refresh calls the OnRefresh hook between the BeginRefresh and
 * FinishedRefresh events, records start and finish times, and raises property-change notifications
 * for them. Two separate counters can suppress a refresh. An interrupt count is raised by
 * BeginInterrupt, which first waits for any running refresh to end, and lowered by EndInterrupt.
 * An event-lock count is raised by LockEvents and lowered by UnlockEvents. A refresh already in
 * progress also makes further Refresh calls return at once.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SysLib.Office;

public abstract class COMRefreshableObject : COMNotifyPropertyObjectBase
{
    private DateTime __beginRefreshTime = DateTime.Now;
    private DateTime __finishedRefreshTime = DateTime.Now;
    private bool _onRefresh = false;
    private int _interruptCount = 0;
    private object _lock = new object();

    #region 

    /// <summary>
    /// Nesting depth of LockEvents calls; any value above zero makes Refresh return without doing
    /// anything.
    /// </summary>
    private int _lockCounter = 0;

    #endregion

    #region 

    private DateTime _beginRefreshTime
    {
        get { return __beginRefreshTime; }
        set
        {
            if (__beginRefreshTime != value)
            {
                __beginRefreshTime = value;
                this.RaisePropertyChanged("BeginRefreshTime");
            }
        }
    }

    /// <summary>
    /// Also notifies TotalRefreshTime, because that value is derived from both timestamps.
    /// </summary>
    private DateTime _finishedRefreshTime
    {
        get { return __finishedRefreshTime; }
        set
        {
            if (__finishedRefreshTime != value)
            {
                __finishedRefreshTime = value;
                this.RaisePropertyChanged("FinishedRefreshTime");
                this.RaisePropertyChanged("TotalRefreshTime");
            }
        }
    }

    #endregion


    /// <summary>
    /// Hooks for subclasses: OnRefresh does the work inside the guarded section, OnRefreshCompleted
    /// runs after FinishedRefresh, and OnReset runs from Reset.
    /// </summary>
    protected virtual void OnReset()
    { }

    protected virtual void OnRefresh()
    { }

    protected virtual void OnRefreshCompleted()
    { }

    /// <summary>
    /// Clears the in-progress flag before calling the hook, so an object still marked as refreshing
    /// can refresh again.
    /// </summary>
    protected internal void Reset()
    {
        this._onRefresh = false;
        OnReset();
    }

    #region 

    protected bool IsInterrupted
    {
        get { return this._interruptCount > 0; }
    }

    /// <summary>
    /// Raises the interrupt count first so no new refresh can start, then pumps window messages
    /// every 20 ms until the current refresh ends. If the application exits while waiting, it
    /// restores the count and returns false. A true result must be paired with EndInterrupt.
    /// </summary>
    protected bool BeginInterrupt()
    {
        lock(this._lock) 
            _interruptCount ++;

        while (this.IsRefreshing == true && ApplicationManager.Instance.IsExit == false)
        {
            Application.DoEvents();
            ApplicationManager.Wait(20);
        }

        if (ApplicationManager.Instance.IsExit == true)
        {
            this.EndInterrupt();
            return false;
        }

        return true;
    }

    protected void EndInterrupt()
    {
        lock (this._lock)
        {
            _interruptCount --;
            // Clamped so an extra EndInterrupt cannot leave a negative count that would hide the
            // next BeginInterrupt.
            if (_interruptCount < 0)
                _interruptCount = 0;
        }
    }

    #endregion

    #region refresh locks
    /// <summary>
    /// Guarded by a different lock object than the interrupt counter; the two counts are
    /// independent.
    /// </summary>
    public void LockEvents()
    {
        lock (this)
            this._lockCounter++;
    }

    public void UnlockEvents()
    {
        lock (this)
        {
            this._lockCounter--;
            if (this._lockCounter < 0)
                this._lockCounter = 0;
        }
    }

    public void ResetLocks()
    {
        lock (this)
            this._lockCounter = 0;
    }

    [Browsable(false)]
    public int LockCounter
    {
        get { return this._lockCounter; }
    }

    [Browsable(false)]
    public bool IsLockEvents
    {
        get { return this._lockCounter > 0; }
    }

    #endregion

    #region implements

    /// <summary>
    /// Returns silently when interrupted, locked or already running. The flag is cleared in
    /// finally, so an exception from OnRefresh still allows later refreshes. In that case the
    /// exception skips FinishedRefresh, OnRefreshCompleted and the finish timestamp.
    /// </summary>
    public void Refresh()
    {
        if (IsInterrupted)
            return;

        if (this.IsLockEvents == true)
            return;

        if (this._onRefresh == true)
            return;

        this._onRefresh = true;

        try
        {
            this._beginRefreshTime = DateTime.Now;

            if (BeginRefresh != null)
                SysLib.Reflection.DelegateInvoker.Invoke(BeginRefresh, this, EventArgs.Empty);

            OnRefresh();

            this._finishedRefreshTime = DateTime.Now;
        }
        finally
        {
            this._onRefresh = false;
        }

        // Raised after the flag is cleared, so handlers see IsRefreshing as false and may start
        // another refresh.
        if (FinishedRefresh != null)
            SysLib.Reflection.DelegateInvoker.Invoke(FinishedRefresh, this, EventArgs.Empty);

        OnRefreshCompleted();
    }

    [Browsable(false)]
    public DateTime BeginRefreshTime
    {
        get
        {
            return this._beginRefreshTime;
        }
        protected set
        {
            if (this._beginRefreshTime != value)
                this._beginRefreshTime = value;
        }
    }

    [Browsable(false)]
    public DateTime FinishedRefreshTime
    {
        get
        {
            return this._finishedRefreshTime;
        }
        protected set
        {
            if (this._finishedRefreshTime != value)
                this._finishedRefreshTime = value;
        }

    }

    [Browsable(false)]
    public TimeSpan TotalRefreshTime
    {
        get
        {
            // Negative while a refresh is running, because the begin time is updated before the
            // finish time.
            return this._finishedRefreshTime - this._beginRefreshTime;
        }
    }

    [Browsable(false)]
    public bool IsRefreshing
    {
        get { return this._onRefresh; }
    }
    #endregion

    #region event

    [Category("COM")]
    [Description("BeginRefresh event.")]
    public event EventHandler BeginRefresh;

    [Category("COM")]
    [Description("FinishedRefresh event.")]
    public event EventHandler FinishedRefresh;

    #endregion
}
