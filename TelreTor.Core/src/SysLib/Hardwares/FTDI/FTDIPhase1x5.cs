/*
 * Defines one device model with a lazily created shared instance. Its private constructor
 * registers the three ack composers inherited from FTDIPhase1xBase. Its port setting (1152000
 * baud, even parity) and its command bytes are the same as the SubModel 0 class; only the reported
 * SubModel, 5, differs. Each command is 252, then a selector (3, 5, 7 or 0), then 222. The
 * password check returns no command.
 */
using System.IO.Ports;

namespace SysLib.Hardwares.FTDI
{
    /// <summary>
    /// 16/32 Group + Dot 7 Segment 門禁, RS485 通訊介面
    /// </summary>
    public class FTDIPhase1x5 : FTDIPhase1xBase
    {
        #region Singleton
        private static FTDIPhase1x5 _instance = null;
        /// <summary>
        /// 模式實體物件
        /// </summary>
        public static FTDIPhase1x5 Instance
        {
            get
            {
                // The instance is created on first access and reused afterwards. Because the
                // constructor is private, this property is the only way to get one.
                if (_instance == null)
                    lock (typeof(FTDIPhase1x5))
                        _instance = new FTDIPhase1x5();
                return _instance;
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// 建構
        /// </summary>
        private FTDIPhase1x5()
            : base()
        {
            // Registers the base-class builders for group, register and answer acks as package
            // composers, in that order.
            this.Register(new FTDIPackageComposer(BuildGroupAck));
            this.Register(new FTDIPackageComposer(BuildRegisterAck));
            this.Register(new FTDIPackageComposer(BuildAnswerAck));
        }
        ~FTDIPhase1x5() { }
        #endregion

        #region Properties
        /// <summary>
        /// 子模式
        /// </summary>
        public override int SubModel { get { return 5; } }
        #endregion

        #region Interface Methods
        /// <summary>
        /// 取得連線參數
        /// </summary>
        /// <returns></returns>
        public override FTDIPortConfig GetConfig()
        {
            FTDIPortConfig config = new FTDIPortConfig();
            // Only BaudRate and Parity are set on the new config; every other field keeps its
            // default.
            config.BaudRate = 1152000;
            config.Parity = (byte)Parity.Even;
            return config;
        }

        /// <summary>
        /// 取得讀取註冊資料命令
        /// </summary>
        /// <param name="para">參數</param>
        /// <returns>完整命令</returns>
        public override byte[] GetEnableRegisterCommand(FTDICommandParameter para)
        {
            // Frame layout: head 252, one selector byte, trailing 222. The parameter is ignored,
            // and each call returns a new array.
            byte[] command = new byte[3];
            command[0] = 252; // Head
            command[1] = 3;
            command[2] = 222;
            return command;
        }

        /// <summary>
        /// 取得讀取回答資料命令
        /// </summary>
        /// <param name="para">參數</param>
        /// <returns>完整命令</returns>
        public override byte[] GetEnableAnswerCommand(FTDICommandParameter para)
        {
            byte[] command = new byte[3];
            command[0] = 252; // Head
            command[1] = 5;
            command[2] = 222;
            return command;
        }

        /// <summary>
        /// 取得讀取註冊及回答資料命令
        /// </summary>
        /// <param name="para">參數</param>
        /// <returns>完整命令</returns>
        public override byte[] GetEnableAllCommand(FTDICommandParameter para)
        {
            byte[] command = new byte[3];
            command[0] = 252; // Head
            command[1] = 7;
            command[2] = 222;
            return command;
        }

        /// <summary>
        /// 取得離線命令
        /// </summary>
        /// <param name="para">參數</param>
        /// <returns>完整命令</returns>
        public override byte[] GetDisableCommand(FTDICommandParameter para)
        {
            byte[] command = new byte[3];
            command[0] = 252; // Head
            command[1] = 0;
            command[2] = 222;
            return command;
        }

        /// <summary>
        /// 取得檢查密碼命令
        /// </summary>
        /// <param name="para">參數</param>
        /// <returns>完整命令</returns>
        public override byte[] GetCheckPasswordCommand(FTDICommandParameter para)
        {
            // Null means no password command exists for this model. Callers need to check for null
            // instead of sending the result.
            byte[] command = null; // 不提供密碼相關命令
            return command;
        }

        #endregion
    }
}
