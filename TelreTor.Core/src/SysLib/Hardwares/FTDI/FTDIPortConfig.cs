/*
 * Holds serial-port settings as mutable fields with defaults; each property reads or writes its
 * field directly, with no range or consistency checks, so callers must supply values the device
 * accepts.
 */
using System;


namespace SysLib.Hardwares.FTDI
{
    public class FTDIPortConfig
    {
        private UInt32 _baudRate = 1152000;
        private byte _dataBits = 0x08;
        private byte _stopBits = 0;
        private byte _parity = 0x02;
        private ushort _flow_control = 0;
        /// <summary>
        /// These have no initializer, so both characters start as 0 until they are set.
        /// </summary>
        private byte _Xon, _Xoff;
        private UInt32 _writeTimeout = 16;
        private UInt32 _readTimeout = 16;        
        
        /// <summary>
        /// Each accessor stores exactly what it is given, so a baud rate or data-bit count of zero
        /// is kept as is.
        /// </summary>
        public UInt32 BaudRate { get { return this._baudRate; } set { this._baudRate = value; } }
        public byte DataBits { get { return this._dataBits; } set { this._dataBits = value; } }
        public byte StopBits { get { return this._stopBits; } set { this._stopBits = value; } }
        public byte Parity { get { return this._parity; } set { this._parity = value; } }
        public ushort FlowControl { get { return this._flow_control; } set { this._flow_control = value; } }
        public byte XOn { get { return this._Xon; } set { this._Xon = value; } }
        public byte XOff { get { return this._Xoff; } set { this._Xoff = value; } }
        public UInt32 WriteTimeout { get { return this._writeTimeout; } set { this._writeTimeout = value; } }
        public UInt32 ReadTimeout { get { return this._readTimeout; } set { this._readTimeout = value; } }
    }
}
