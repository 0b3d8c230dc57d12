/*
 * Defines one device model with a lazily created shared instance. Its private constructor
 * registers the three ack composers inherited from FTDIPhase1xBase. Its command bytes match the
 * SubModel 0 and 5 classes, but its port setting is 500000 baud with no parity, and it reports
 * SubModel 1. Each command is three bytes: 252, then a selector (3, 5, 7 or 0), then 222. Password
 * checks return no command.
 */
using System.IO.Ports;

namespace SysLib.Hardwares.FTDI
{
    /// <summary>
    /// 16/32 Group 2035 7 Segment 門禁, RS485 通訊介面
    /// </summary>
    public class FTDIPhase1x1 : FTDIPhase1xBase
    {
        #region Singleton
        private static FTDIPhase1x1 _instance = null;
        /// <summary>
        /// 模式實體物件
        /// </summary>
        public static FTDIPhase1x1 Instance
        {
            get
            {
                // The instance is created on first access and reused afterwards. The private
                // constructor leaves this property as the only way to get one.
                if (_instance == null)
                    lock (typeof(FTDIPhase1x1))
                        _instance = new FTDIPhase1x1();
                return _instance;
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// 建構
        /// </summary>
        private FTDIPhase1x1()
            : base()
        {
            // Registers the base-class builders for group, register and answer acks as package
            // composers, in that order.
            this.Register(new FTDIPackageComposer(BuildGroupAck));
            this.Register(new FTDIPackageComposer(BuildRegisterAck));
            this.Register(new FTDIPackageComposer(BuildAnswerAck));
        }
        ~FTDIPhase1x1() { }
        #endregion

        #region Properties
        /// <summary>
        /// 子模式
        /// </summary>
        public override int SubModel { get { return 1; } }
        #endregion

        #region Interface Methods
        /// <summary>
        /// 取得連線參數
        /// </summary>
        /// <returns></returns>
        public override FTDIPortConfig GetConfig()
        {
            FTDIPortConfig config = new FTDIPortConfig();
            // These are the only settings in this model that differ from the SubModel 0 and 5
            // classes. Every other config field keeps its default.
            config.BaudRate = 500000;
            config.Parity = (byte)Parity.None;
            return config;
        }

        /// <summary>
        /// 取得讀取註冊資料命令
        /// </summary>
        /// <param name="para">參數</param>
        /// <returns>完整命令</returns>
        public override byte[] GetEnableRegisterCommand(FTDICommandParameter para)
        {
            // Frame layout: head 252, one selector byte, trailing 222. The parameter is not read,
            // so the result is always the same three bytes in a new array.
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
            // Returns null rather than an empty array to show that no password command exists.
            // Callers must test for null before writing to the port.
            byte[] command = null; // 不提供密碼相關命令
            return command;
        }

        #endregion
    }
}
