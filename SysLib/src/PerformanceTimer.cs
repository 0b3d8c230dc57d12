/*
 * Times intervals with the Windows high-resolution performance counter, read through Kernel32. The
 * constructor reads the counter frequency once. Start records a start tick, and Stop records a
 * stop tick, turns the difference into seconds and folds it into a running average. Reset clears
 * both results, and a value of -1 in the timing fields means nothing has been measured yet.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace SysLib
{
	public sealed class PerformanceTimer
	{
		#region Variables Declaration
        #region Native declarations
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(
            out long lpPerformanceCount);

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(
            out long lpFrequency);
        #endregion
       
        /// <summary>
        /// Counter ticks per second, which Stop uses to convert a tick difference into seconds.
        /// </summary>
        private long freq;
        private long startTime = -1;
        private long stopTime  = -1;
        /// <summary>
        /// Seconds of the latest run and of the running average, both -1 until the first Stop.
        /// </summary>
        private double lastavgtime = -1;
        private double totalavgtime = -1;
        private bool _started = false;
		#endregion

		#region PerformancerTimer Constructure(s) and Destructure(s)
		public PerformanceTimer()
		{
			// Gets the frequency of the timer.
            startTime     = -1;
            stopTime      = -1;
            totalavgtime  = -1;
            lastavgtime   = -1;
            // A false return leaves freq unusable, and Stop divides by it, so construction fails
            // instead.
            if (!QueryPerformanceFrequency(out freq))
                throw new Win32Exception();
        }
		~PerformanceTimer()
		{}
        #endregion

        #region PerformanceTimer Method(s)
        public override string ToString()
		{
			return this.ElapseTime;
		}

        private void RaiseEvent(System.Delegate del, params object[] args)
        {
            if (del == null)
                return;
            SysLib.Reflection.DelegateInvoker.Invoke(del, args);
        }


		public void Reset()
		{
			// A running timer is stopped first, so Stoped fires and that run is recorded before
			// all values are cleared.
			if (_started)
				this.Stop();
            startTime     = -1;
            stopTime      = -1;
            totalavgtime  = -1;
            lastavgtime   = -1;
			if (this.Reseted != null)
				this.RaiseEvent(this.Reseted, this, EventArgs.Empty);
		}
        public void Start()
        {
            // Calling Start again while the timer runs is ignored and keeps the first start tick.
            if (_started)
                return;
            System.Threading.Thread.Sleep(0);
            _started = QueryPerformanceCounter(out startTime);
            if(_started && this.Started != null)
                this.RaiseEvent(this.Started, this, EventArgs.Empty);
            else if(!_started && this.StartFailed!=null)
                this.RaiseEvent(this.StartFailed, this,EventArgs.Empty);
        }
        public void Stop()
        {
            if (!_started)
                return;
            // _started becomes true here only if reading the counter failed, which selects the
            // StopFailed branch; both branches end with _started false.
            _started = !QueryPerformanceCounter(out stopTime);
            if (!_started && this.Stoped!=null)
				this.RaiseEvent(this.Stoped, this, EventArgs.Empty);
            else if (_started)
            {
                if( this.StopFailed!=null)
                    this.RaiseEvent(this.StopFailed, this,EventArgs.Empty);
                _started = false;
            }
            // For example, with freq 10,000,000, startTime 5,000,000 and stopTime 7,500,000, the
            // run took 2,500,000 / 10,000,000 = 0.25 seconds.
            lastavgtime = (double)(stopTime - startTime) / (double)freq;
            // Each new run gets half the weight, so runs of 1, 2 and 3 seconds average to 1.5 and
            // then 2.25, not the plain mean of 2.
            if (totalavgtime == -1)
                totalavgtime = lastavgtime;
            else
                totalavgtime = (totalavgtime + lastavgtime) / 2;
            _started = false;
        }
        #endregion

        #region PerformanceTimer Properties
        public bool IsRunning
        {
            get{ return _started;}
        }
        public double ElapseTimeValue
        {
            get
            {
                // A value of -1 means no run has finished since construction or Reset, and it is
                // reported as 0.
                if (lastavgtime == -1)
                    return 0.0;
                return lastavgtime;
            }
        }
        public double AvgTimeValue
        {
            get
            {
                // Falls back to the last run, which is itself 0.0 when nothing has been timed.
                if (totalavgtime == -1)
                    return this.ElapseTimeValue;
                return totalavgtime;
            }
        }
        public string ElapseTime
        {
            get
            {
                double value = this.ElapseTimeValue;
                // The n8 format gives eight decimals with culture-dependent separators, so 0.25
                // becomes "0.25000000 s." in an English culture.
                return value.ToString("n8") + " s.";
            }
        }
        public string AvgTime
        {
            get
            {
                double value = this.AvgTimeValue;
                return value.ToString("n8") + " s.";
            }
        }
        #endregion

        #region PerformanceTimer Event(s)
        [Category("Counter"),Description("Started event will occur when Start Method is execute succcessfully")]
        public event System.EventHandler Started;


        [Category("Counter"),Description("Started event will occur when Start Method is execute succcessfully")]
        public event System.EventHandler StartFailed;

        [Category("Counter"),Description("Stoped event will occur when Stop Method is execute unsucccessfully")]
        public event System.EventHandler Stoped;

        [Category("Counter"),Description("Stoped event will occur when Stop Method is execute unsucccessfully")]
        public event System.EventHandler StopFailed;

        [Category("Counter"),Description("Reseted event will occur when Reset Method is execute succcessfully")]
        public event System.EventHandler Reseted;

       
       
        #endregion
	}
}
