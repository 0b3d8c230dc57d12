/*
 * Holds a timer's mode, counter direction and duration in minutes and seconds, and converts to and
 * from a compact byte type plus a total in seconds. The mode setters keep the pair consistent,
 * with None as the direction in Normal mode and a real direction in Counter mode.
 */
using System;
using System.ComponentModel;

namespace TelreTor.Configs
{
	/// <summary>
	/// 
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class TimerConfig
	{
		#region Members
		private TimerMode _timerMode;
		private CounterMode _counterMode;
		private uint _min;
		private uint _sec;

		/// <summary>
		/// 
		/// </summary>
		public static readonly TimerConfig Default = new TimerConfig( ( byte ) 0, 30 );
		#endregion

		#region Constructors/Destructor
		/// <summary>
		/// 
		/// </summary>
		public TimerConfig() {
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="timerType"></param>
		/// <param name="timeInSecond"></param>
		public TimerConfig( byte timerType, uint timeInSecond )
			: this() {
			Assign( timerType, timeInSecond );
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// 
		/// </summary>
		/// <param name="timerType"></param>
		/// <param name="timeInSecond"></param>
		public void Assign( byte timerType, uint timeInSecond ) {
			// Type 0 means Normal with no counter, 1 means a countdown, and any other value a
			// count-up counter.
			if ( timerType == ( byte ) 0 ) {
				_timerMode = TimerMode.Normal;
				_counterMode = CounterMode.None;
			} else if ( timerType == ( byte ) 1 ) {
				_timerMode = TimerMode.Counter;
				_counterMode = CounterMode.CountDown;
			} else {
				_timerMode = TimerMode.Counter;
				_counterMode = CounterMode.CountUp;
			}

			// Total seconds are split into minutes and a remainder, e.g. 95 gives 1 minute 35
			// seconds, and Default's 30 gives 0 and 30.
			_min = Convert.ToUInt32( timeInSecond / 60 );
			_sec = Convert.ToUInt32( timeInSecond % 60 );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public byte GetTimeType() {
			if ( _timerMode == TimerMode.Normal ) {
				return ( byte ) 0;
			}
			if ( _counterMode == CounterMode.CountDown ) {
				return ( byte ) 1;
			}
			// Any Counter mode that is not CountDown maps to 2, matching Assign's fallback.
			return ( byte ) 2;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public uint GetTimeInSecond() {
			// Minutes and Seconds are set independently and without limits, so Seconds may exceed
			// 59; 1 minute with 75 seconds returns 135.
			return _min * 60 + _sec;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// 
		/// </summary>
		[Category( "Timers" )]
		[Description( "Setting Timer mode." )]
		public TimerMode TimerMode {
			get {
				return _timerMode;
			}
			set {
				if ( _timerMode != value ) {
					_timerMode = value;

					// Switching to Normal clears the counter direction; switching to Counter with
					// no direction set picks CountDown.
					if ( _timerMode == TimerMode.Normal ) {
						_counterMode = CounterMode.None;
					} else if ( _counterMode == CounterMode.None ) {
						_counterMode = CounterMode.CountDown;
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category( "Timers" )]
		[Description( "Setting Counter mode." )]
		public CounterMode CounterMode {
			get {
				return _counterMode;
			}
			set {
				// In Normal mode any value is discarded and the direction forced to None; in
				// Counter mode None is ignored, so a direction stays set.
				if ( _timerMode == TimerMode.Normal ) {
					_counterMode = CounterMode.None;
					return;
				}

				if ( value == CounterMode.None ) { return; }

				if ( _counterMode != value ) {
					_counterMode = value;
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category( "Timers" )]
		[Description( "Setting Counter minutes." )]
		public uint Minutes {
			get {
				return _min;
			}
			set {
				if ( _min != value  ) {
					_min = value;
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category( "Timers" )]
		[Description( "Setting Counter seconds." )]
		public uint Seconds {
			get {
				return _sec;
			}
			set {
				if ( _sec != value ) {
					_sec = value;
				}
			}
		}
		#endregion
	}
}
