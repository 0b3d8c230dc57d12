/*
 * Holds one full set of program settings (timer, scoring, charts, network, password and program
 * options) and reports each property assignment to the TelreTorConfigManager singleton. The
 * isDefault flag, fixed at construction, decides whether that report goes to DefaultConfigChanged
 * or CurrentConfigChanged. To change several sections with one notification, callers Lock, assign,
 * Unlock, then call RaiseEvent.
 */
using System;

namespace TelreTor.Configs {
    public class TelreTorConfig {
        /// <summary>
        /// 是否锁定进度的修改事件, lock 是保留字.
        /// 用于一次改变多个配置后, 先lock, 再根据配置进行修改, 最后unlock
        /// 这样可以避免因为一个修改事件而引起的进度改变事件.
        /// </summary>
        private bool _lockEvents;
        /// <summary>
        /// Set only by the public constructor and never changed, so an instance always reports to
        /// the same manager method.
        /// </summary>
        private bool _isdefault;

        private TimerConfig _timerCfg;
        private ScoreRuleConfig _scoreCfg;

        private BarChartConfig _barCfg;
        private PieChartConfig _pieCfg;

        private NetworkConfig _netCfg;
        private PasswordConfig _pwdCfg;
        private ProgramOptionsConfig _progOptCfg;
        #region 构造和析构函数
        private TelreTorConfig() {
            /// <summary>
            /// 默认构造函数私有化.
            /// </summary>
        }

        public TelreTorConfig(bool isDefault) {
            _isdefault = isDefault;
        }

        ~TelreTorConfig() {
        }
        #endregion
        #region 函数
        /// <summary>
        /// While locked this returns without notifying, and nothing is queued, so changes made
        /// under Lock go unreported unless RaiseEvent is called after Unlock.
        /// </summary>
        private void RaiseChangeEvent() {
            if (_lockEvents) {
                return;
            }
            if (_isdefault) {
                TelreTorConfigManager.Instance.DefaultConfigChanged();
            } else {
                TelreTorConfigManager.Instance.CurrentConfigChanged();
            }
        }

        public void Lock() {
            _lockEvents = true;
        }

        /// <summary>
        /// Only clears the flag; it raises no event for assignments made while locked.
        /// </summary>
        public void Unlock() {
            _lockEvents = false;
        }

        public Boolean IsLock {
            get {
                return _lockEvents;
            }
        }

        /// <summary>
        /// Public route to the same check as the setters, so it also does nothing while still
        /// locked.
        /// </summary>
        public void RaiseEvent() {
            RaiseChangeEvent();
        }
        #endregion
        #region 属性
        public bool IsDefault {
            get {
                return _isdefault;
            }
        }

        public TimerConfig Timer {
            set {
                // The reference is stored as given, null included, and the manager is notified
                // even when the new value equals the old one.
                _timerCfg = value;
                RaiseChangeEvent();
            }
            get {
                return _timerCfg;
            }
        }

        public ScoreRuleConfig ScoreRule {
            set {
                _scoreCfg = value;
                RaiseChangeEvent();
            }
            get {
                return _scoreCfg;
            }
        }

        public BarChartConfig BarChart {
            set {
                _barCfg = value;
                RaiseChangeEvent();
            }
            get {
                return _barCfg;
            }
        }

        public PieChartConfig PieChart {
            set {
                _pieCfg = value;
                RaiseChangeEvent();
            }
            get {
                return _pieCfg;
            }
        }

        public NetworkConfig Network {
            set {
                _netCfg = value;
                RaiseChangeEvent();
            }
            get {
                return _netCfg;
            }
        }

        public PasswordConfig Password {
            set {
                _pwdCfg = value;
                RaiseChangeEvent();
            }
            get {
                return _pwdCfg;
            }
        }

        public ProgramOptionsConfig ProgramOptions {
            set {
                _progOptCfg = value;
                RaiseChangeEvent();
            }
            get {
                return _progOptCfg;
            }
        }
        #endregion
    }
}
