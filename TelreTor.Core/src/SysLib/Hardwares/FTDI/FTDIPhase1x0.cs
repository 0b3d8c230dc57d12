/*
 * Defines one device model with a lazily created shared instance. Its private constructor
 * registers the three ack composers inherited from FTDIPhase1xBase. The model uses a port setting
 * of 1152000 baud with even parity and reports SubModel 0. Every command is three bytes: it starts
 * with 252, ends with 222, and carries 3, 5, 7 or 0 in the middle. The password check returns no
 * command.
 */
using System.IO.Ports;

namespace SysLib.Hardwares.FTDI
{
    /// <summary>
    /// 16/32 Group 2033/2034 7 Segment 門禁, RS485 通訊介面
    /// </summary>
    public class FTDIPhase1x0 : FTDIPhase1xBase
    {
        #region Singleton
        private static FTDIPhase1x0 _instance = null;
        /// <summary>
        /// 模式實體物件
        /// </summary>
        public static FTDIPhase1x0 Instance
        {
            get
            {
                // The instance is built on first access and reused afterwards. Because the
                // constructor is private, this property is the only way to get one.
                if (_instance == null)
                    lock (typeof(FTDIPhase1x0))
                        _instance = new FTDIPhase1x0();
                return _instance;
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// 建構
        /// </summary>
        private FTDIPhase1x0()
            : base()
        {
            // Registers the base-class builders for group, register and answer acks as package
            // composers, in that order, before the instance is handed out.
            this.Register(new FTDIPackageComposer(BuildGroupAck));
            this.Register(new FTDIPackageComposer(BuildRegisterAck));
            this.Register(new FTDIPackageComposer(BuildAnswerAck));
        }
        ~FTDIPhase1x0() { }
        #endregion

        #region Properties
        /// <summary>
        /// 子模式
        /// </summary>
        public override int SubModel { get { return 0; } }
        #endregion

        #region Interface Methods
        /// <summary>
        /// 取得連線參數
        /// </summary>
        /// <returns></returns>
        public override FTDIPortConfig GetConfig()
        {
            FTDIPortConfig config = new FTDIPortConfig();
            // These values go straight into the returned FTDIPortConfig. Only BaudRate and Parity
            // are set; every other field keeps its default.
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
            // Each command frame has the same layout: head 252, one selector byte, then 222. The
            // parameter is ignored, so every call returns a new, identical array.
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
            // Null, rather than an empty array, is how this model reports that it has no password
            // command, so callers have to check for null before sending.
            byte[] command = null; // 不提供密碼相關命令
            return command;
        }

        #endregion
    }
}
